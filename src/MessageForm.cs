/*
 * Shows two editable tables of CAN messages, one for received traffic and one for transmitted
 * traffic, and drives the emulated ones on a 10 ms UI timer. Each table is backed by a list of
 * MessageDetails, and each entry keeps its own ListViewItem in Item; the lists are the source of
 * truth, and UpdateMessageList brings the rows into line with them after every change. Hardware
 * frames pulled from Connect are merged into the receive list by ID and source, with the period
 * measured between arrivals. Design and user messages are resent when their period elapses or when
 * Space triggers them. The form can also import or export both lists as XML through Parse and
 * append received frames to a text log.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Peak.Can.Basic;

namespace CANcreate
{
	/// <summary>
	/// Summary description for MessageForm.
	/// </summary>
	public class MessageForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Received and emulated-receive entries; each entry's Item links it to its row in
		/// receiveListView.
		/// </summary>
		private List<MessageDetails> receiveList = new List<MessageDetails>();
		private List<MessageDetails> transmitList = new List<MessageDetails>();
		private System.Windows.Forms.Timer updateTimer = new System.Windows.Forms.Timer();
		private bool enableLogging = false;
		/// <summary>
		/// Set by whichever list view was right-clicked or double-clicked last, so the shared
		/// context menu and edit handlers know which list and view to act on.
		/// </summary>
		private bool clickedOnTransmit = false;

		public MessageForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released here, and only on an explicit Dispose;
			// components owns contextMenuStrip.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void MessageForm_Shown(object sender, EventArgs e)
		{
			// Six columns per view; UpdateMessageList fills sub-items 1 to 5 in this same order,
			// so any column change must be matched there.
			receiveListView.Columns.Add("Message", 100);
			receiveListView.Columns.Add("Length", 72, HorizontalAlignment.Center);
			receiveListView.Columns.Add("Data", 184);
			receiveListView.Columns.Add("Period", 80, HorizontalAlignment.Center);
			receiveListView.Columns.Add("Count", 80, HorizontalAlignment.Center);
			receiveListView.Columns.Add("Source", 80, HorizontalAlignment.Center);

			transmitListView.Columns.Add("Message", 100);
			transmitListView.Columns.Add("Length", 72, HorizontalAlignment.Center);
			transmitListView.Columns.Add("Data", 184);
			transmitListView.Columns.Add("Period", 80, HorizontalAlignment.Center);
			transmitListView.Columns.Add("Count", 80, HorizontalAlignment.Center);
			transmitListView.Columns.Add("Source", 80, HorizontalAlignment.Center);

			SetDoubleBuffered(receiveListView);
			SetDoubleBuffered(transmitListView);

			// The import is skipped when the saved path is still the bare filter pattern or the
			// file no longer exists.
			if (Settings.defaultMessageFile != "*.xml" && File.Exists(Settings.defaultMessageFile))
			{
				DoImport();
			}

			// Add event handlers
            transmitListView.AltMouseDoubleClick += new EventHandler(transmitListView_MouseDoubleClick);

            // A Windows Forms timer raises Tick on the UI thread, so the tick handler and the menu
            // and key handlers never run at the same time over the shared lists.
            updateTimer.Interval = 10;
			updateTimer.Tick += new EventHandler(updateTimer_Tick);
			updateTimer.Start();
		}

		public static void SetDoubleBuffered(Control c)
		{
			// Double buffering is skipped in remote desktop sessions.
			if (System.Windows.Forms.SystemInformation.TerminalServerSession)
				return;

			// DoubleBuffered is protected on Control, so reflection with NonPublic | Instance is
			// needed to set it on a control the form does not subclass.
			System.Reflection.PropertyInfo doubleBufferedProperty = typeof(System.Windows.Forms.Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

			doubleBufferedProperty.SetValue(c, true, null);
		}
		
		private void updateTimer_Tick(object sender, EventArgs e)
		{
			TCLightMsg msg;
			int i;
			bool update;

			// At most 64 queued frames are drained per tick, which bounds the time one tick can
			// take while the queue keeps filling; any remainder is read on later ticks.
			for (i=0; i<64 && Connect.ReceiveMessage(out msg, QueueType.MessageForm); i++)
			{
				AddReceiveMessage(msg, MessageSource.Hardware);
			}

			update = false;
			foreach (MessageDetails message in receiveList)
			{
				// Message is transmitted by the emulator.
				if ((message.Source >= MessageSource.Design1) && (message.Source <= MessageSource.User3))
				{
					// Example: with Period 100 and a 10 ms tick, the message is resent on the
					// first tick at or after 100 ms, so roughly every 100 to 110 ms. Period 0 or
					// an unchecked row disables periodic sending, but a Space trigger still sends
					// once.
					if (((message.Timer.ElapsedMilliseconds >= message.Period) && (message.Period != 0) && message.Item.Checked) || message.Triggered)
					{
						// Restarting here measures the next period from this send, not from the
						// scheduled time, so the timing drifts by up to one tick per send.
						message.Timer.Restart();
						message.Count++;

                        if (Simulator.active)
                        {
                            // The send count increases even when the simulator is inactive and the
                            // frame is not injected.
                            Connect.AddReceivedMessage(message.ToTPCANMsg());
                        }


						update = true;
						message.Triggered = false;
					}
				}
			}
			if (update)
			{
				// Rows are refreshed only when something was sent, which avoids rebuilding the
				// view on every 10 ms tick.
				UpdateMessageList(receiveList, receiveListView);
			}

			update = false;
			foreach (MessageDetails message in transmitList)
			{
				// Message is transmitted by the emulator.
				if ((message.Source >= MessageSource.Design1) && (message.Source <= MessageSource.User3))
				{
					// The same rules as the receive loop, but due messages go out through
					// Connect.TransmitMessage whatever the simulator state.
					if (((message.Timer.ElapsedMilliseconds >= message.Period) && (message.Period != 0) && message.Item.Checked) || message.Triggered)
					{
						message.Timer.Restart();
						message.Count++;
                        Connect.TransmitMessage(message.ToTPCANMsg());

						update = true;
						message.Triggered = false;
					}
				}
			}
			if (update)
			{
				UpdateMessageList(transmitList, transmitListView);
			}
		}

		private void MessageForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Stopping the timer first means no Tick can run against the form once it starts
			// closing.
			updateTimer.Stop();
			updateTimer = null;
		}		

		private void AddReceiveMessage(TCLightMsg msg, MessageSource source)
		{
			AddMessage(msg, source, receiveList, receiveListView, true);
			if (enableLogging)
			{
				// Only frames that come in through this method are logged; transmit-side additions
				// are not.
				LogReceiveMessage(msg, source);
			}
		}
		
		public void AddTransmitMessage(TCLightMsg msg, MessageSource source)
		{
			AddMessage(msg, source, transmitList, transmitListView, true);
		}
	
		/// <summary>
		/// An entry is identified by the pair of ID and source, so the same ID from two sources
		/// gets two rows. Both callers here pass lookForExisting as true.
		/// </summary>
		private void AddMessage(TCLightMsg msg, MessageSource source, List<MessageDetails> messageList, ListView listView, bool lookForExisting)
		{
			MessageDetails message = null;	
		
			if (lookForExisting)
			{
				foreach (MessageDetails test in messageList)
				{
					if (test.ID == msg.ID && test.Source == source)
					{
						message = test;
						break;
					}
				}
			}

			if (message == null)
			{
				message = new MessageDetails();

				message.ID = msg.ID;
				message.Len = msg.Len;
				message.SetDataText(msg.Data);
				// A new entry has no period yet, because that needs two arrivals; its timer starts
				// now so the second arrival can measure the gap.
				message.Period = 0;
				message.Count = 1;
				message.Source = source;				

				message.Timer.Start();

				// Message types not listed leave Type at the default that MessageDetails gives it.
				switch (msg.MsgType)
				{
					case TPCANMessageType.PCAN_MESSAGE_STANDARD:
						message.Type = CANMessageType.Standard;
						break;
					case TPCANMessageType.PCAN_MESSAGE_EXTENDED:
						message.Type = CANMessageType.Extended;
						break;
					case TPCANMessageType.PCAN_MESSAGE_RTR:
						message.Type = CANMessageType.RTR;
						break;
					case TPCANMessageType.PCAN_MESSAGE_STATUS:
						message.Type = CANMessageType.Status;
						break;
				}

				messageList.Add(message);
			}
			else
			{
				message.Timer.Stop();
				// The period is the time between the last two arrivals. Example: arrivals at 0 ms
				// and 250 ms give Period 250, and the timer restarts for the next gap.
				message.Period = message.Timer.ElapsedMilliseconds;
				message.Timer.Reset();
				message.Timer.Start();
				message.Len = msg.Len;
				message.SetDataText(msg.Data);
				message.Count++;
				message.Source = source;

				// Entries whose source IsUserMessage accepts keep the user's checkbox state; the
				// other sources are re-enabled whenever they arrive.
				if (!IsUserMessage(source))
				{
					message.Enabled = true;  // Update the enabled bit to reflect if received.
				}
			}

			UpdateMessageList(messageList, listView);
		}

		private void AddUserMessage(MessageDetails message, List<MessageDetails> messageList, ListView listView)
		{
			// Restarting the timer makes the first periodic send of a new user message due one
			// full period after it is added.
			message.Timer.Restart();
			messageList.Add(message);
			UpdateMessageList(messageList, listView);
		}

		private void UpdateMessageList(List<MessageDetails> messageList, ListView listView)
		{
			bool newItem;
			
			foreach (MessageDetails message in messageList)
			{
				newItem = false;
				if (message != null)
				{
					// A row is created lazily on the first refresh after an entry appears, with
					// five empty sub-items so that indices 1 to 5 exist for the columns.
					if (message.Item == null)
					{
                        message.Item = new ListViewItem();
						message.Item.SubItems.Add("");
						message.Item.SubItems.Add("");
						message.Item.SubItems.Add("");
						message.Item.SubItems.Add("");
						message.Item.SubItems.Add("");
                        message.Item.Checked = message.Enabled;

                        newItem = true;
					}

					message.Item.Text = message.GetIDText();
					// The row's check state is overwritten from Enabled on every refresh, so
					// Enabled, not the checkbox, is what the code treats as the lasting state.
					message.Item.Checked = message.Enabled;
					if (message.Item.SubItems.Count > 5)
					{
						message.Item.SubItems[1].Text = message.Len.ToString();
						message.Item.SubItems[2].Text = message.DataText;
						message.Item.SubItems[3].Text = message.Period.ToString();
						message.Item.SubItems[4].Text = message.Count.ToString();
						message.Item.SubItems[5].Text = MessageSourceToText(message.Source);
					}
						
					if (newItem)
					{
						listView.Items.Add(message.Item);
					}
				}
			}

			// Make sure all items on the list have an associated message.  If not remove them.
			int i, c;
			bool found = false;
			// Rows whose entry was deleted, cleared or replaced by an import are removed here.
			// Example: with rows A, B, C and no entry for B, B is removed at i = 1; i-- and c--
			// make the next pass test C at index 1 with a count of 2.
			for (c = listView.Items.Count, i=0; i<c; i++)
			{
				found = false;
				foreach (MessageDetails message in messageList)
				{
					if (message.Item == listView.Items[i])
					{
						found = true;
						break;
					}
				}
				
				if (!found)
				{
					listView.Items.RemoveAt(i);
					i--;
					c--;
				}
			}

			// Alternate background color.
			bool color = false;
			// Shading follows the current display order, which is sorted ascending by row text, so
			// it is repainted on every refresh rather than stored per entry.
			foreach (ListViewItem item in listView.Items)
			{
				if (!color)
				{
					item.BackColor = System.Drawing.Color.White;
				}
				else
				{
					item.BackColor = System.Drawing.Color.FromArgb(255, 224, 240, 255);

				}
				color = !color;
			}
		}

		private void receiveListView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
				return;
			
			clickedOnTransmit = false;

			// e.X and e.Y are client coordinates, so they are offset by the client area's screen
			// position to place the menu under the cursor.
			System.Drawing.Rectangle r = receiveListView.RectangleToScreen(receiveListView.ClientRectangle);
			contextMenuStrip.Show(r.Left + e.X, r.Top + e.Y);
		}

		private void transmitListView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
				return;

			clickedOnTransmit = true;

			System.Drawing.Rectangle r = transmitListView.RectangleToScreen(transmitListView.ClientRectangle);
			contextMenuStrip.Show(r.Left + e.X, r.Top + e.Y);
		}

		/// <summary>
		/// A linear search that matches by reference; it returns null when the row belongs to the
		/// other list or its entry is gone.
		/// </summary>
		private MessageDetails GetMessageDetails(List<MessageDetails> messageList, ListViewItem listViewItem)
		{
			foreach (MessageDetails message in messageList)
			{
				if (message.Item == listViewItem)
					return message;
			}
			return null;
		}

		private void newMessageToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			List<MessageDetails> messageList = (clickedOnTransmit) ? transmitList : receiveList;
			ListView			 listView    = (clickedOnTransmit) ? transmitListView : receiveListView;
			NewMessageForm message = new NewMessageForm();
			message.Text = "New Message";
			if (message.ShowDialog(this) == DialogResult.OK)
			{
				// AddUserMessage already refreshes the view; the next call refreshes it a second
				// time.
				AddUserMessage(message.message, messageList, listView);
				UpdateMessageList(messageList, listView);
			}
		}

		private void deleteMessageToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			List<MessageDetails> messageList = (clickedOnTransmit) ? transmitList : receiveList;
			ListView			 listView    = (clickedOnTransmit) ? transmitListView : receiveListView;
			MessageDetails       details;
			foreach (ListViewItem item in listView.SelectedItems)
			{
				details = GetMessageDetails(messageList, item);
				if (details != null)
				{
					// Only the backing list is changed inside the loop, which keeps SelectedItems
					// intact while it is enumerated; the rows disappear in the refresh that
					// follows.
					messageList.Remove(details);
				}
			}
			UpdateMessageList(messageList, listView);
		}

		private void editMessageToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			List<MessageDetails> messageList = (clickedOnTransmit) ? transmitList : receiveList;
			ListView			 listView    = (clickedOnTransmit) ? transmitListView : receiveListView;
			bool				 updated     = false;

			foreach (ListViewItem item in listView.SelectedItems)
			{
				MessageDetails details = GetMessageDetails(messageList, item);
				if (details != null)
				{
					NewMessageForm message = new NewMessageForm();
					message.Text = "Edit Message";
					message.message = details;
					// The dialog edits the existing details object, which stays in the list.
					if (message.ShowDialog(this) == DialogResult.OK)
					{
						// Restarting the timer makes the edited period count from the moment the
						// dialog closes.
						details.Timer.Restart();
						updated = true;
					}
				}
			}

			if (updated)
			{
				UpdateMessageList(messageList, listView);
			}
		}

		private void clearAllToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			List<MessageDetails> messageList = (clickedOnTransmit) ? transmitList : receiveList;
			ListView			 listView    = (clickedOnTransmit) ? transmitListView : receiveListView;
			// Both the entries and the rows are cleared, so no reconciliation pass is needed.
			messageList.Clear();
			listView.Items.Clear();
		}

		private void receiveListView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			clickedOnTransmit = false;
			// Passing nulls is possible because the edit handler ignores its arguments and reads
			// only clickedOnTransmit and the selection.
			editMessageToolStripMenuItem_Click(null, null);
		}

		private void importToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Title = "Import CAN Messages";
            openFileDialog.FileName = Path.GetFileName(Settings.defaultMessageFile);
            openFileDialog.Filter = "CAN Messages|*.xml";
            openFileDialog.AddExtension = true;
            openFileDialog.InitialDirectory = Path.GetDirectoryName(Settings.defaultMessageFile);

            if (openFileDialog.ShowDialog() != DialogResult.OK) return;

            // The chosen path is saved as the new default before the import runs, so it is kept
            // even if parsing then fails.
            Settings.defaultMessageFile = openFileDialog.FileName;
            Settings.WriteRegistry();

            DoImport();
        }

        private void DoImport()
        {
            MessageDetails message;

            // Both lists are emptied before the file is opened; their old rows remain in the views
            // until a later UpdateMessageList removes them.
            receiveList.Clear();
            transmitList.Clear();

            if (!Parse.ParseDocument(Settings.defaultMessageFile))
            {
                MessageBox.Show("Unable to open file!", "File Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            //--- Import Receive Messages ---
            Parse.ReadStartDocument();
            Parse.ReadStartElement("Receive");
            while (Parse.ReadStartElement("Message"))
            {
                message = new MessageDetails();
                ReadXmlMessage(message);

                receiveList.Add(message);

                message.Timer.Restart();

                Parse.ReadEndElement("Message");
            }
            Parse.ReadEndElement("Receive");

            //--- Import Transmit Messages ---
            Parse.ReadStartElement("Transmit");
            while (Parse.ReadStartElement("Message"))
            {
                message = new MessageDetails();
                ReadXmlMessage(message);

                transmitList.Add(message);

                message.Timer.Restart();

                Parse.ReadEndElement("Message");
            }
            Parse.ReadEndElement("Transmit");

            // Imported entries have no Item yet, so these refreshes create new rows and remove
            // every row left from before the import.
            UpdateMessageList(receiveList, receiveListView);
            UpdateMessageList(transmitList, transmitListView);
        }

		private void exportToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Title = "Export CAN Messages";
            saveFileDialog.FileName = Path.GetFileName(Settings.defaultMessageFile);
            saveFileDialog.Filter = "CAN Messages|*.xml";
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.AddExtension = true;
            saveFileDialog.InitialDirectory = Path.GetDirectoryName(Settings.defaultMessageFile);

            if (saveFileDialog.ShowDialog() != DialogResult.OK) return;

            // Nothing is written, and the default path is left unchanged, when the output file
            // cannot be opened.
            if (!Parse.WriteStartDocument(saveFileDialog.FileName))
			{
                MessageBox.Show("Unable to open file!", "File Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            Settings.defaultMessageFile = saveFileDialog.FileName;
            Settings.WriteRegistry();

			//--- Export Receive Messages ---
            Parse.WriteStartElement("Receive");
            foreach (MessageDetails message in receiveList)
			{
				Parse.WriteStartElement("Message");
                WriteXmlMessage(message);
				Parse.WriteEndElement("Message");
			}
			Parse.WriteEndElement("Receive");

			//--- Export Transmit Messages ---
            Parse.WriteStartElement("Transmit");
            foreach (MessageDetails message in transmitList)
			{
				Parse.WriteStartElement("Message");
                WriteXmlMessage(message);
				Parse.WriteEndElement("Message");
			}
			Parse.WriteEndElement("Transmit");

            Parse.WriteEndDocument();
		}

		private void WriteXmlMessage(MessageDetails message)
		{
			if (message.Item != null)
			{
				// The checkbox is copied into Enabled before writing, so the file records what the
				// user sees even if no refresh has run since the last click.
				message.Enabled = message.Item.Checked;
			}
			Parse.WriteHexUInt32("ID", message.ID);
			Parse.WriteInt32("Length", message.Len);
			// Period is narrowed to int for the file, and ReadXmlMessage casts it back to uint.
			Parse.WriteInt32("Period", (int) message.Period);
			Parse.WriteInt32("Count", message.Count);
			Parse.WriteString("Source", message.Source.ToString());
			Parse.WriteString("Type", message.Type.ToString());
			Parse.WriteBoolean("Enabled", message.Enabled);
			
			// All eight data bytes are written whatever Len is, so bytes beyond the length are
			// saved as well.
			for (int i=0; i<8; i++)
			{
				Parse.WriteInt32(string.Format("Data{0}", i), message.DataBuffer[i]);
			}
		}

		private void ReadXmlMessage(MessageDetails message)
		{
			message.ID     = Parse.ReadHexUInt32("ID");
			message.Len    = Parse.ReadInt32("Length");
			message.Period = (uint) Parse.ReadInt32("Period");
			message.Count  = Parse.ReadInt32("Count");
			// Source is stored with enum ToString names, and TextToMessageSource parses those
			// names; MessageSourceToText adds spaces and is for display only, so it must not be
			// used for export.
			message.Source = TextToMessageSource(Parse.ReadString("Source"));
			// Type and Enabled are read with a second argument, "Extended" and true.
			// TextToMessageType also maps any unrecognised text to Extended.
			message.Type   = TextToMessageType(Parse.ReadString("Type", "Extended"));
			message.Enabled = Parse.ReadBoolean("Enabled", true);

			for (int i=0; i<8; i++)
			{
				// The (byte) cast keeps only the low 8 bits, so a stored 300 becomes 44.
				message.DataBuffer[i] = (byte) Parse.ReadInt32(string.Format("Data{0}", i));
			}
            // The displayed data text is rebuilt from the buffer because only the raw bytes are
            // stored in the file.
            message.SetDataText(message.DataBuffer);
        }

		private MessageSource TextToMessageSource(string text)
		{
			// "Design" and "Design1" both map to Design1, and any unrecognised or empty text falls
			// back to User1.
			if (text == "Hardware") 
				return MessageSource.Hardware;
			else if (text == "Design") 
				return MessageSource.Design1;
			else if (text == "Design1") 
				return MessageSource.Design1;
			else if (text == "Design2") 
				return MessageSource.Design2;
			else if (text == "Design3") 
				return MessageSource.Design3;
			else if (text == "User1") 
				return MessageSource.User1;
			else if (text == "User2") 
				return MessageSource.User2;
			else if (text == "User3") 
				return MessageSource.User3;
			else if (text == "Wifi") 
				return MessageSource.Wifi;
			else if (text == "Bluetooth") 
				return MessageSource.Bluetooth;
            return MessageSource.User1;
		}

		private string MessageSourceToText(MessageSource source)
		{
			switch (source)
			{
				case MessageSource.Design1: return "Design 1";
				case MessageSource.Design2: return "Design 2";
				case MessageSource.Design3: return "Design 3";
				case MessageSource.User1: return "User 1";
				case MessageSource.User2: return "User 2";
				case MessageSource.User3: return "User 3";
				case MessageSource.Wifi: return "Wifi";
				case MessageSource.Bluetooth: return "Bluetooth";
				// Hardware and any other value fall through to the enum name.
				default: return source.ToString();
			}
		}

		private CANMessageType TextToMessageType(string text)
		{
			switch (text)
			{
				case "Standard": return CANMessageType.Standard;
				case "RTR": return CANMessageType.RTR;
				case "Status": return CANMessageType.Status;
				default: return CANMessageType.Extended;
			}
		}

		private void enableLoggingToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			enableLogging = !enableLogging;
			enableLoggingToolStripMenuItem.Checked = enableLogging;

			// If enabling log, record the reset time.
			if (enableLogging)
			{
				DateTime time = DateTime.Now;
				// The start marker line has the form "SS.mmm,S,M-D-YYYY,H:MM"; example: second 7
				// and millisecond 42 give the prefix "07.042,S,".
				string text = string.Format("{0:00}.{1:000},S,",time.Second, time.Millisecond);
				text += string.Format("{0}-{1}-{2},{3:##}:{4:00}", time.Month, time.Day, time.Year, time.Hour, time.Minute);
				WriteLog(text);
			}
		}

		private void LogReceiveMessage(TCLightMsg msg, MessageSource source)
		{
			string type;
			DateTime time = DateTime.Now;
			// A frame line has the form "SS.mmm,:,ID,Len,bytes...,type,source". Example: hardware
			// extended ID 0x18FF0001 with data 0A FF gives "07.042,:,18FF0001,2,0A,FF,E,H". Only
			// the first Len data bytes are written.
			string text = string.Format("{0:00}.{1:000},:,",time.Second, time.Millisecond);
			
			text += string.Format("{0:X8},", msg.ID);
			text += string.Format("{0},", msg.Len);

			for (int i=0; i<msg.Len; i++)
			{
				text += string.Format("{0:X2},", msg.Data[i]);
			}

			switch (msg.MsgType)
			{
				case TPCANMessageType.PCAN_MESSAGE_EXTENDED: type = "E"; break;
				case TPCANMessageType.PCAN_MESSAGE_RTR: type = "R"; break;
				case TPCANMessageType.PCAN_MESSAGE_STANDARD: type = "S"; break;
				case TPCANMessageType.PCAN_MESSAGE_STATUS: type = "U"; break;
				default: type = "";	break;	
			}
			text += type + ",";

			switch (source)
			{
				case MessageSource.Design1: type = "D1";	break;
				case MessageSource.Design2: type = "D2";	break;
				case MessageSource.Design3: type = "D3";	break;
				case MessageSource.Hardware: type = "H";	break;
				case MessageSource.User1: type = "U1";	break;
				case MessageSource.User2: type = "U2";	break;
				case MessageSource.User3: type = "U3";	break;
				case MessageSource.Wifi: type = "W";	break;
				case MessageSource.Bluetooth: type = "B";	break;
				default: type = "";	break;
			}
			text += type;

			WriteLog(text);
		}

		private void WriteLog(string text)
		{
			try
			{
				// The file is opened in append mode for each line and closed straight after. Any
				// exception is swallowed, so a log failure never interrupts message handling.
				TextWriter output = new StreamWriter(new FileStream(Settings.messageLogFileName, FileMode.Append, FileAccess.Write));
				output.WriteLine(text);
				output.Close();
			}
			catch (Exception)
			{
			}			
		}
		
		private void openLogToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Notepad is launched with the log path as its argument; a failure to start it is
			// shown in a message box instead of being thrown.
			ProcessStartInfo processStartInfo = new ProcessStartInfo("notepad.exe", Settings.messageLogFileName);
			Process process = new Process();
			process.StartInfo = processStartInfo;

			try
			{
				process.Start();
			}
			catch (Exception exception)
			{
				MessageBox.Show("Error openning:\n\n" + exception.ToString());
			}
		}

		private void transmitListView_KeyPress(object sender, KeyPressEventArgs e)
		{
			// A typed Space marks the selected transmit messages for a one-off send on the next
			// timer tick.
			if (e.KeyChar == 32)
			{
				e.Handled = true;
				TriggerSelectedTransmit();
			}
		}

		private void transmitListView_KeyDown(object sender, KeyEventArgs e)
		{
			// Down and up events for Space are also marked handled, which keeps the list view from
			// acting on the key itself.
			if (e.KeyCode == Keys.Space)
			{
				e.Handled = true;
			}
		}

		private void transmitListView_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// This overload matches plain EventHandler and is attached to AltMouseDoubleClick in
		/// MessageForm_Shown; the MouseEventArgs overload below is wired by the designer.
		/// </summary>
		private void transmitListView_MouseDoubleClick(object sender, EventArgs e)
		{
			clickedOnTransmit = true;
			editMessageToolStripMenuItem_Click(null, null);
		}

		private void TriggerSelectedTransmit()
		{
			MessageDetails message;
			foreach (ListViewItem item in transmitListView.SelectedItems)
			{
				message = GetMessageDetails(transmitList, item);
				if (message != null)
				{
					// Triggered is cleared by updateTimer_Tick after the send, but only for
					// sources in the Design1 to User3 range that the tick loop checks.
					message.Triggered = true;
				}
			}
		}

		private void transmitListView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			MessageDetails message;
			// Every row is read back into its entry, not only e.Item, so all Enabled flags match
			// their checkboxes after any check change.
			foreach (ListViewItem item in transmitListView.Items)
			{
				message = GetMessageDetails(transmitList, item);
				if (message != null)
				{
					message.Enabled = item.Checked; 
				}
			}
		}

		private void receiveListView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				e.Handled = true;
			}
		}

		private void receiveListView_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 32)
			{
				e.Handled = true;
				TriggerSelectedReceive();
			}
		}

		private void receiveListView_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				e.Handled = true;
			}
		}

		private void transmitListView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			clickedOnTransmit = true;
			editMessageToolStripMenuItem_Click(null, null);
		}

		private void TriggerSelectedReceive()
		{
			MessageDetails message;
			foreach (ListViewItem item in receiveListView.SelectedItems)
			{
				message = GetMessageDetails(receiveList, item);
				if (message != null)
				{
					// On the receive side a trigger causes a one-off injection through
					// Connect.AddReceivedMessage while the simulator is active.
					message.Triggered = true;
				}
			}
		}

		private void receiveListView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			MessageDetails message;
			foreach (ListViewItem item in receiveListView.Items)
			{
				message = GetMessageDetails(receiveList, item);
				if (message != null)
				{
					message.Enabled = item.Checked; 
				}
			}
		}

		/// <summary>
		/// Sources in this set are user-defined: AddMessage never forces them to enabled when a
		/// matching frame arrives.
		/// </summary>
		public static bool IsUserMessage(MessageSource source)
		{
			switch (source)
			{
				case MessageSource.User1:
				case MessageSource.User2:
				case MessageSource.User3:
				case MessageSource.Wifi:
				case MessageSource.Bluetooth:
					return true;
				default:
					return false;
			}
		}

		#region Windows Form Designer generated code
		
		/// <summary>
		/// The container owns the context menu strip and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView receiveListView;
		/// <summary>
		/// A custom list view type; it supplies the AltMouseDoubleClick event that
		/// MessageForm_Shown subscribes to.
		/// </summary>
		private MyListView transmitListView;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem newMessageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteMessageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editMessageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem enableLoggingToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openLogToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.receiveListView = new System.Windows.Forms.ListView();
			this.transmitListView = new CANcreate.MyListView();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.newMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.enableLoggingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(14, 43);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(63, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "Receive:";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 354);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(70, 15);
			this.label2.TabIndex = 1;
			this.label2.Text = "Transmit:";
			// 
			// receiveListView
			// 
			this.receiveListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.receiveListView.CheckBoxes = true;
			this.receiveListView.FullRowSelect = true;
			this.receiveListView.GridLines = true;
			this.receiveListView.Location = new System.Drawing.Point(14, 61);
			this.receiveListView.Name = "receiveListView";
			this.receiveListView.Size = new System.Drawing.Size(630, 269);
			this.receiveListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.receiveListView.TabIndex = 2;
			this.receiveListView.UseCompatibleStateImageBehavior = false;
			this.receiveListView.View = System.Windows.Forms.View.Details;
			this.receiveListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.receiveListView_ItemChecked);
			this.receiveListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.receiveListView_MouseDoubleClick);
			this.receiveListView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.receiveListView_KeyPress);
			this.receiveListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.receiveListView_KeyDown);
			this.receiveListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.receiveListView_MouseDown);
			this.receiveListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.receiveListView_KeyUp);
			// 
			// transmitListView
			// 
			this.transmitListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.transmitListView.CheckBoxes = true;
			this.transmitListView.FullRowSelect = true;
			this.transmitListView.GridLines = true;
			this.transmitListView.Location = new System.Drawing.Point(14, 372);
			this.transmitListView.Name = "transmitListView";
			this.transmitListView.Size = new System.Drawing.Size(630, 269);
			this.transmitListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.transmitListView.TabIndex = 3;
			this.transmitListView.UseCompatibleStateImageBehavior = false;
			this.transmitListView.View = System.Windows.Forms.View.Details;
			this.transmitListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.transmitListView_ItemChecked);
			this.transmitListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.transmitListView_KeyDown);
			this.transmitListView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.transmitListView_KeyPress);
			this.transmitListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.transmitListView_MouseDoubleClick);
			this.transmitListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.transmitListView_MouseDown);
			this.transmitListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.transmitListView_KeyUp);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMessageToolStripMenuItem,
            this.editMessageToolStripMenuItem,
            this.deleteMessageToolStripMenuItem,
            this.clearAllToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(119, 92);
			// 
			// newMessageToolStripMenuItem
			// 
			this.newMessageToolStripMenuItem.Name = "newMessageToolStripMenuItem";
			this.newMessageToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
			this.newMessageToolStripMenuItem.Text = "New...";
			this.newMessageToolStripMenuItem.Click += new System.EventHandler(this.newMessageToolStripMenuItem_Click);
			// 
			// editMessageToolStripMenuItem
			// 
			this.editMessageToolStripMenuItem.Name = "editMessageToolStripMenuItem";
			this.editMessageToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
			this.editMessageToolStripMenuItem.Text = "Edit...";
			this.editMessageToolStripMenuItem.Click += new System.EventHandler(this.editMessageToolStripMenuItem_Click);
			// 
			// deleteMessageToolStripMenuItem
			// 
			this.deleteMessageToolStripMenuItem.Name = "deleteMessageToolStripMenuItem";
			this.deleteMessageToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
			this.deleteMessageToolStripMenuItem.Text = "Delete";
			this.deleteMessageToolStripMenuItem.Click += new System.EventHandler(this.deleteMessageToolStripMenuItem_Click);
			// 
			// clearAllToolStripMenuItem
			// 
			this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
			this.clearAllToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
			this.clearAllToolStripMenuItem.Text = "Clear All";
			this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
			this.menuStrip1.Size = new System.Drawing.Size(659, 24);
			this.menuStrip1.TabIndex = 4;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.toolStripSeparator1,
            this.enableLoggingToolStripMenuItem,
            this.openLogToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// importToolStripMenuItem
			// 
			this.importToolStripMenuItem.Name = "importToolStripMenuItem";
			this.importToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.importToolStripMenuItem.Text = "&Import...";
			this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
			// 
			// exportToolStripMenuItem
			// 
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			this.exportToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.exportToolStripMenuItem.Text = "&Export...";
			this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(153, 6);
			// 
			// enableLoggingToolStripMenuItem
			// 
			this.enableLoggingToolStripMenuItem.Name = "enableLoggingToolStripMenuItem";
			this.enableLoggingToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.enableLoggingToolStripMenuItem.Text = "Enable Logging";
			this.enableLoggingToolStripMenuItem.Click += new System.EventHandler(this.enableLoggingToolStripMenuItem_Click);
			// 
			// openLogToolStripMenuItem
			// 
			this.openLogToolStripMenuItem.Name = "openLogToolStripMenuItem";
			this.openLogToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.openLogToolStripMenuItem.Text = "Open Log...";
			this.openLogToolStripMenuItem.Click += new System.EventHandler(this.openLogToolStripMenuItem_Click);
			// 
			// MessageForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(659, 658);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.receiveListView);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.transmitListView);
			this.Controls.Add(this.label2);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MessageForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Raw Messages";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MessageForm_FormClosing);
			this.Shown += new System.EventHandler(this.MessageForm_Shown);
			this.contextMenuStrip.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
