// Stand-in for PEAK's PCAN-Basic .NET API (Peak.Can.Basic), only the members CANcreate calls.
// A channel is a TCP link to the virtual CAN bus (stubs/CanBus) on 127.0.0.1, port $CANBUS_PORT
// (default 42370). Each frame is one text line both ways: "IIIIIIII TT L DD..." = ID (8 hex digits),
// MSGTYPE (2 hex digits), LEN (one digit), then LEN data bytes as hex pairs, e.g.
// "1FFFFFFF 02 3 A01000". With no bus listening, Initialize fails as with no adapter plugged in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TPCANHandle = System.UInt16;

namespace Peak.Can.Basic
{
	/// <summary>
	/// Each initialized handle owns one TCP connection to the bus, kept in a dictionary under a
	/// lock. A background thread per connection parses incoming lines into a queue that Read
	/// drains, and lines that do not parse are skipped. Write checks the length and ID, then
	/// formats the frame and flushes it as one line under the writer's lock. Once the reader
	/// reaches end of stream or a socket error, or a write fails, the channel is marked unlinked.
	/// From then on, Read on an empty queue and GetStatus give PCAN_ERROR_ILLHW until Reset opens a
	/// new connection.
	/// </summary>
	[Flags]
	public enum TPCANMessageType : byte
	{
		PCAN_MESSAGE_STANDARD = 0x00,
		PCAN_MESSAGE_RTR = 0x01,
		PCAN_MESSAGE_EXTENDED = 0x02,
		PCAN_MESSAGE_STATUS = 0x80,
	}

	public enum TPCANStatus : uint
	{
		PCAN_ERROR_OK = 0x00000,
		PCAN_ERROR_QRCVEMPTY = 0x00020,
		PCAN_ERROR_ILLHW = 0x01400,
		PCAN_ERROR_ILLPARAMVAL = 0x08000,
		PCAN_ERROR_INITIALIZE = 0x4000000,
	}

	public enum TPCANBaudrate : ushort
	{
		PCAN_BAUD_1M = 0x0014,
		PCAN_BAUD_800K = 0x0016,
		PCAN_BAUD_500K = 0x001C,
		PCAN_BAUD_250K = 0x011C,
		PCAN_BAUD_125K = 0x031C,
		PCAN_BAUD_100K = 0x432F,
		PCAN_BAUD_50K = 0x472F,
		PCAN_BAUD_20K = 0x532F,
		PCAN_BAUD_10K = 0x672F,
		PCAN_BAUD_5K = 0x7F7F,
	}

	public struct TPCANMsg
	{
		public uint ID;
		public TPCANMessageType MSGTYPE;
		public byte LEN;
		public byte[] DATA;
	}

	public static class PCANBasic
	{
		public const TPCANHandle PCAN_USBBUS1 = 0x51;

		class Channel
		{
			public TcpClient client;
			public volatile bool linked = true;
			public StreamWriter writer;
			public ConcurrentQueue<TPCANMsg> received = new ConcurrentQueue<TPCANMsg>();
		}

		static Dictionary<TPCANHandle, Channel> channels = new Dictionary<TPCANHandle, Channel>();

		internal static int BusPort
		{
			get
			{
				int port;
				return int.TryParse(Environment.GetEnvironmentVariable("CANBUS_PORT"), out port) ? port : 42370;
			}
		}

		public static TPCANStatus Initialize(TPCANHandle channel, TPCANBaudrate baudrate)
		{
			if (!Enum.IsDefined(typeof(TPCANBaudrate), baudrate)) return TPCANStatus.PCAN_ERROR_ILLPARAMVAL;
			lock (channels)
			{
				if (channels.ContainsKey(channel)) return TPCANStatus.PCAN_ERROR_INITIALIZE;
				Channel c = Open();
				if (c == null) return TPCANStatus.PCAN_ERROR_ILLHW;
				channels[channel] = c;
			}
			return TPCANStatus.PCAN_ERROR_OK;
		}

		static Channel Open()
		{
			Channel c = new Channel();
			try
			{
				c.client = new TcpClient();
				c.client.NoDelay = true;
				c.client.Connect("127.0.0.1", BusPort);
			}
			catch (SocketException)
			{
				return null;
			}
			c.writer = new StreamWriter(c.client.GetStream(), Encoding.ASCII);
			c.writer.NewLine = "\n";
			Thread thread = new Thread(() => ReadLoop(c));
			thread.IsBackground = true;
			thread.Start();
			return c;
		}

		static void ReadLoop(Channel c)
		{
			try
			{
				StreamReader reader = new StreamReader(c.client.GetStream(), Encoding.ASCII);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					TPCANMsg msg;
					if (ParseFrame(line, out msg)) c.received.Enqueue(msg);
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			c.linked = false;
			c.client.Close();
		}

		public static TPCANStatus Uninitialize(TPCANHandle channel)
		{
			lock (channels)
			{
				Channel c;
				if (!channels.TryGetValue(channel, out c)) return TPCANStatus.PCAN_ERROR_INITIALIZE;
				channels.Remove(channel);
				c.linked = false;
				c.client.Close();
			}
			return TPCANStatus.PCAN_ERROR_OK;
		}

		static Channel Get(TPCANHandle channel)
		{
			lock (channels)
			{
				Channel c;
				channels.TryGetValue(channel, out c);
				return c;
			}
		}

		public static TPCANStatus Read(TPCANHandle channel, out TPCANMsg message)
		{
			message = new TPCANMsg();
			Channel c = Get(channel);
			if (c == null) return TPCANStatus.PCAN_ERROR_INITIALIZE;
			if (c.received.TryDequeue(out message)) return TPCANStatus.PCAN_ERROR_OK;
			return c.linked ? TPCANStatus.PCAN_ERROR_QRCVEMPTY : TPCANStatus.PCAN_ERROR_ILLHW;
		}

		public static TPCANStatus Write(TPCANHandle channel, ref TPCANMsg message)
		{
			Channel c = Get(channel);
			if (c == null) return TPCANStatus.PCAN_ERROR_INITIALIZE;
			if (message.LEN > 8) return TPCANStatus.PCAN_ERROR_ILLPARAMVAL;
			// A standard frame's ID has 11 bits.
			if ((message.MSGTYPE & TPCANMessageType.PCAN_MESSAGE_EXTENDED) == 0 && message.ID > 0x7FF) return TPCANStatus.PCAN_ERROR_ILLPARAMVAL;
			try
			{
				lock (c.writer)
				{
					c.writer.WriteLine(FormatFrame(message));
					c.writer.Flush();
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				c.linked = false;
				return TPCANStatus.PCAN_ERROR_ILLHW;
			}
			return TPCANStatus.PCAN_ERROR_OK;
		}

		// The link to the bus dropped: the adapter reads as unplugged until Reset reconnects it.
		public static TPCANStatus GetStatus(TPCANHandle channel)
		{
			Channel c = Get(channel);
			if (c == null) return TPCANStatus.PCAN_ERROR_INITIALIZE;
			return c.linked ? TPCANStatus.PCAN_ERROR_OK : TPCANStatus.PCAN_ERROR_ILLHW;
		}

		// Empties the receive queue; a channel whose bus link dropped is linked again.
		public static TPCANStatus Reset(TPCANHandle channel)
		{
			lock (channels)
			{
				Channel c;
				if (!channels.TryGetValue(channel, out c)) return TPCANStatus.PCAN_ERROR_INITIALIZE;
				TPCANMsg dropped;
				while (c.received.TryDequeue(out dropped)) { }
				if (c.linked) return TPCANStatus.PCAN_ERROR_OK;
				Channel fresh = Open();
				if (fresh == null) return TPCANStatus.PCAN_ERROR_ILLHW;
				channels[channel] = fresh;
			}
			return TPCANStatus.PCAN_ERROR_OK;
		}

		internal static string FormatFrame(TPCANMsg msg)
		{
			StringBuilder text = new StringBuilder();
			text.AppendFormat("{0:X8} {1:X2} {2}", msg.ID, (byte)msg.MSGTYPE, msg.LEN);
			if (msg.LEN > 0) text.Append(' ');
			for (int i = 0; i < msg.LEN; i++) text.AppendFormat("{0:X2}", msg.DATA[i]);
			return text.ToString();
		}

		internal static bool ParseFrame(string line, out TPCANMsg msg)
		{
			msg = new TPCANMsg();
			msg.DATA = new byte[8];
			string[] parts = line.Trim().Split(' ');
			try
			{
				msg.ID = Convert.ToUInt32(parts[0], 16);
				msg.MSGTYPE = (TPCANMessageType)Convert.ToByte(parts[1], 16);
				msg.LEN = byte.Parse(parts[2]);
				if (msg.LEN > 8) return false;
				for (int i = 0; i < msg.LEN; i++) msg.DATA[i] = Convert.ToByte(parts[3].Substring(i * 2, 2), 16);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is OverflowException)
			{
				return false;
			}
			return true;
		}
	}
}
