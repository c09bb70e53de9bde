/*
 * Loads a CAN message log from a text file and replays it through Connect, timed by a stopwatch,
 * and can also write a per-second message-count report as CSV. All state is held in static fields.
 * Init parses fileName into messageList and resets the timing fields. Update is meant to be called
 * repeatedly: it runs Init when needsInit is set, then sends every message whose timestamp the
 * replay clock has reached. The enableTransmit, stepForward and enableLoop flags decide whether a
 * call sends anything and whether replay wraps around for another pass.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Peak.Can.Basic;

namespace CANcreate
{
	static class CanLog
	{
		public static bool enableTransmit = false;
		public static bool enableLoop = false;
		/// <summary>
		/// Number of messages still to send in single-step mode; Update decrements it once per
		/// message sent and stops that call when it reaches zero.
		/// </summary>
		public static int stepForward = 0;
		public static List<CanLogMessage> messageList = new List<CanLogMessage>();

		public static string fileName = "";
		/// <summary>
		/// While true, the next active Update reloads the file through Init, which clears the flag.
		/// </summary>
		public static bool needsInit = true;
		public static Stopwatch stopwatch = new Stopwatch();
		/// <summary>
		/// Index of the next message to send; it goes back to 0 after the last message of a pass.
		/// </summary>
		public static int currentMessage = 0;
		/// <summary>
		/// Replay clock in log milliseconds. It starts at startTime and grows by the measured
		/// wall-clock time, so a message is due once its timeMS is at or below this value.
		/// </summary>
		public static double ellapsedTime = 0;
		public static double totalTime = 0;
		/// <summary>
		/// Completed passes over the list; once it is above 0 and looping is off, Update sends
		/// nothing more.
		/// </summary>
		public static int playCount = 0;
		public static double startTime = 0;
		public static double finishTime = 0;

		/// <summary>
		/// CreateReport clears this after its first report, and nothing here sets it back to true.
		/// </summary>
		public static bool createReport = true;

		public class CanLogMessage
		{
			/// <summary>
			/// Formats as time, hex ID and length, then the data bytes, e.g. timeMS 12.5, ID
			/// 0x18FF, Len 2, Data {0x01, 0xAB} gives "  12.5     18FF 2 01 AB".
			/// </summary>
			public override string ToString()
			{
				StringBuilder stringBuilder = new StringBuilder();

				stringBuilder.AppendFormat("{0,6}", timeMS);
				stringBuilder.AppendFormat(" {0,8:X}", message.ID);
				stringBuilder.AppendFormat(" {0}", message.Len);
				for (int i = 0; i < message.Len; i++)
				{
					stringBuilder.AppendFormat(" {0:X2}", message.Data[i]);
				}

				return stringBuilder.ToString();
			}

			public double timeMS;
			public TCLightMsg message;
		}

		/// <summary>
		/// Returns false only when the file cannot be opened, after showing the error in a message
		/// box. Lines that are blank or start with ';' are skipped. Each remaining line is split on
		/// space, comma, tab, '-' and '&gt;', and lines with fewer than three fields are skipped.
		/// For example "100 -&gt; 123 3 01 02" gives the fields 100, 123, 3, 01 and 02.
		/// </summary>
		public static bool Init()
		{
			needsInit = false;
			playCount = 0;

			messageList.Clear();
			finishTime = 0;
			startTime = 0;
			currentMessage = 0;
			// With the stopwatch stopped, the next Update takes its restart path and timing begins
			// again from the new startTime.
			stopwatch.Stop();

			StreamReader streamReader = null;
			try
			{
				streamReader = new System.IO.StreamReader(fileName);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				streamReader = null;
			}

			if (streamReader == null)
			{
				return false;
			}

			string line;
			bool first = true;
			while ((line = streamReader.ReadLine()) != null)
			{
				if ((line.Length == 0) || (line[0] == ';'))
				{
					continue;
				}

				string[] fields = line.Split(new Char[] {' ', ',', '\t', '-', '>' }, StringSplitOptions.RemoveEmptyEntries);
				if (fields.Length < 3)
				{
					continue;
				}

				CanLogMessage newCanLogMessage = new CanLogMessage();
				TCLightMsg tcLightMsg = new TCLightMsg();
				tcLightMsg.Port = 1;

				newCanLogMessage.timeMS = Global.Atof(fields[0]);
				tcLightMsg.ID = Global.Hextoi(fields[1]);
				// Standard CAN identifiers are 11 bits, so any ID above 0x7FF is marked extended.
				tcLightMsg.MsgType = (tcLightMsg.ID > 0x7FF) ? TPCANMessageType.PCAN_MESSAGE_EXTENDED : TPCANMessageType.PCAN_MESSAGE_STANDARD;
				tcLightMsg.Len = (byte)Global.Atoi(fields[2]);
				// Data fields missing from a short line leave those bytes at their initial values.
				for (int i = 0; i < tcLightMsg.Len; i++)
				{
					int index = 3 + i;
					if (index < fields.Length)
					{
						tcLightMsg.Data[i] = (byte)Global.Hextoi(fields[index]);
					}
				}

				// Timestamps need not be in order, so the code tracks both the minimum and the
				// maximum.
				if (first)
				{
					first = false;
					startTime = newCanLogMessage.timeMS;
					finishTime = newCanLogMessage.timeMS;
				}
				else
				{
					startTime = Math.Min(startTime, newCanLogMessage.timeMS);
					finishTime = Math.Max(finishTime, newCanLogMessage.timeMS);
				}

				newCanLogMessage.message = tcLightMsg;
				messageList.Add(newCanLogMessage);
			}

			streamReader.Close();

			totalTime = finishTime - startTime;
			// Starting the clock at the earliest timestamp makes the first message due on the
			// first call that sends.
			ellapsedTime = startTime;

			return true;
		}

		public static void Update()
		{
			if ((!enableTransmit) && (stepForward == 0))
			{
				stopwatch.Stop();
				return;
			}

			if (needsInit)
			{
				Init();
			}

			if ((playCount > 0) && (!enableLoop))
			{
				stopwatch.Stop();
				return;
			}

			if (!Connect.active)
			{
				if (stopwatch.IsRunning)
				{
					stopwatch.Stop();
				}
				return;
			}

			// The first active call only starts the stopwatch, so the first interval is measured
			// from a known point.
			if (stopwatch.IsRunning == false)
			{
				stopwatch.Restart();
				return;
			}

			if (messageList.Count == 0)
			{
				return;
			}

			stopwatch.Stop();
			ellapsedTime += stopwatch.ElapsedMilliseconds;
			stopwatch.Restart();

			// Messages are sent in list order. The loop stops at the first one that is not yet
			// due, or when TransmitMessage returns false, and leaves currentMessage on it so the
			// next call tries it again.
			do
			{
				CanLogMessage canLogMessage = messageList[currentMessage];

				if (canLogMessage.timeMS > ellapsedTime)
				{
					break;
				}

				TCLightMsg msg = new TCLightMsg();

				msg.ID = canLogMessage.message.ID;
				msg.Len = canLogMessage.message.Len;
				msg.MsgType = canLogMessage.message.MsgType;
				msg.Port = canLogMessage.message.Port;
				// All 8 data bytes are copied regardless of Len, so Data must hold at least 8
				// entries.
				for (int i = 0; i < 8; i++)
				{
					msg.Data[i] = canLogMessage.message.Data[i];
				}

				bool transmit = true;

				if (transmit)
				{
					if (Simulator.active)
					{
						msg.Port = 1;
						Connect.AddReceivedMessage(msg);
					}

					if (!Connect.TransmitMessage(msg))
					{
						break;
					}
				}

				// With stepForward 1, one message is sent, the count drops to 0, the index
				// advances here and the loop ends.
				if (stepForward > 0)
				{
					stepForward--;
					if (stepForward <= 0)
					{
						currentMessage++;
						break;
					}
				}

				currentMessage++;
			} while (currentMessage < messageList.Count);

			// At the end of the list, the clock and index are rewound and the completed pass is
			// counted.
			if (currentMessage == messageList.Count)
			{
				ellapsedTime = startTime;
				currentMessage = 0;
				playCount++;
			}
		}


		/// <summary>
		/// Writes MessageReport.csv with one column per distinct ID and one row per second. Each
		/// row counts the messages whose time falls in [i-1, i) seconds. The number of rows comes
		/// from the last message in the list: at 2500 ms there are 3 rows, and a message at 1000 ms
		/// counts in row 2. Header and rows both walk the IDs dictionary, so their columns match.
		/// </summary>
		public static void CreateReport()
		{
			if (messageList.Count == 0)
			{
				return;
			}

			if (!createReport)
			{
				return;
			}
			createReport = false;

			string reportFilename = "MessageReport.csv";
			StreamWriter report = new StreamWriter(reportFilename);
			Dictionary<uint, int> IDs = new Dictionary<uint, int>();
			List<uint> id_list = new List<uint>();
			foreach (CanLogMessage canLogMessage in messageList)
			{
				IDs[canLogMessage.message.ID] = 0;
				if (!id_list.Contains(canLogMessage.message.ID))
				{
					id_list.Add(canLogMessage.message.ID);
				}
			}

			int numberOfSeconds = (int)Math.Ceiling(messageList[messageList.Count - 1].timeMS / 1000.0);
			report.Write("Time");
			foreach (KeyValuePair<uint, int> kvp in IDs)
			{
				report.Write(',');
				// IDs below 0x800 are standard and get 3 hex digits; other IDs get 8.
				if (kvp.Key < 0x800)
				{
					report.Write("{0:X3}", kvp.Key);
				}
				else
				{
					report.Write("{0:X8}", kvp.Key);
				}
			}
			report.WriteLine();

			for (int i = 1; i <= numberOfSeconds; i++)
			{
				double ts;

				report.Write("{0}", i);
				foreach (uint id in id_list)
				{
					IDs[id] = 0;
				}
				foreach (CanLogMessage canLogMessage in messageList)
				{
					ts = (canLogMessage.timeMS / 1000.0);
					if (!((ts < i - 1) || (ts >= i)))
					{
						IDs[canLogMessage.message.ID] = IDs[canLogMessage.message.ID] + 1;
					}
				}
				foreach (KeyValuePair<uint, int> kvp in IDs)
				{
					report.Write(',');
					report.Write("{0}", kvp.Value);
				}
				report.WriteLine();
			}

			report.Close();

			Global.ShowFile(reportFilename, false);
		}
	}
}
