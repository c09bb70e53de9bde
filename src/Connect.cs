using System;
using System.Collections.Generic;
using Peak.Can.Basic;
using TPCANHandle = System.UInt16;

namespace CANcreate
{
	/// <summary>
	/// The CAN adapter (a PCAN-Basic channel) and the fan-out of what it receives: every frame read
	/// goes to each open MessageQueue, to the TCP server's clients and, where a script filter
	/// matches, to scriptMessageList; while the simulator runs, a port with no script filter
	/// passes every frame there.
	/// </summary>
	public static class Connect
	{
		public static bool active = false;
		public static int forceChannel = -1;
		public static bool enableForceChannel { get { return forceChannel >= 0; } }

		public static List<TCLightMsg> receivedMessageList = new List<TCLightMsg>();
		public static List<TCLightMsg> scriptMessageList = new List<TCLightMsg>();
		public static List<MessageFilter> scriptFilterList = new List<MessageFilter>();

		static TPCANHandle channel = PCANBasic.PCAN_USBBUS1;

		public static bool Init()
		{
			if (active) return true;

			channel = (TPCANHandle)(PCANBasic.PCAN_USBBUS1 + Math.Max(0, forceChannel));
			TPCANStatus status = PCANBasic.Initialize(channel, GetBaudrate(Settings.connectionSpeed));
			if (status != TPCANStatus.PCAN_ERROR_OK)
			{
				Global.AddMessage("Unable to connect to CAN channel {0} at {1} kbit/s ({2}).", channel - PCANBasic.PCAN_USBBUS1 + 1, Settings.connectionSpeed, status);
				return false;
			}

			active = true;
			Global.AddMessage("Connected to CAN channel {0} at {1} kbit/s.", channel - PCANBasic.PCAN_USBBUS1 + 1, Settings.connectionSpeed);
			return true;
		}

		public static void Toggle()
		{
			if (active)
				Close(true);
			else
				Init();
		}

		public static void Close(bool showMessage)
		{
			if (!active) return;

			PCANBasic.Uninitialize(channel);
			active = false;
			if (showMessage) Global.AddMessage("CAN connection closed.");
		}

		public static void ResetIfError()
		{
			if (active && PCANBasic.GetStatus(channel) != TPCANStatus.PCAN_ERROR_OK)
				PCANBasic.Reset(channel);
		}

		static TPCANBaudrate GetBaudrate(int kbits)
		{
			switch (kbits)
			{
				case 1000: return TPCANBaudrate.PCAN_BAUD_1M;
				case 800: return TPCANBaudrate.PCAN_BAUD_800K;
				case 500: return TPCANBaudrate.PCAN_BAUD_500K;
				case 250: return TPCANBaudrate.PCAN_BAUD_250K;
				case 125: return TPCANBaudrate.PCAN_BAUD_125K;
				case 100: return TPCANBaudrate.PCAN_BAUD_100K;
				case 50: return TPCANBaudrate.PCAN_BAUD_50K;
				case 20: return TPCANBaudrate.PCAN_BAUD_20K;
				case 10: return TPCANBaudrate.PCAN_BAUD_10K;
				case 5: return TPCANBaudrate.PCAN_BAUD_5K;
			}
			// Not a rate the adapter knows: Initialize rejects it.
			return (TPCANBaudrate)0;
		}

		public static bool TransmitMessage(TCLightMsg msg)
		{
			if (!active) return false;

			TPCANMsg pcanMsg = new TPCANMsg();
			pcanMsg.ID = msg.ID;
			pcanMsg.MSGTYPE = msg.MsgType;
			pcanMsg.LEN = msg.Len;
			pcanMsg.DATA = new byte[8];
			Array.Copy(msg.Data, pcanMsg.DATA, Math.Min(8, msg.Data.Length));

			return PCANBasic.Write(channel, ref pcanMsg) == TPCANStatus.PCAN_ERROR_OK;
		}

		public static bool TransmitMessage(int port, UInt32 ID, int len, byte[] data)
		{
			TCLightMsg msg = new TCLightMsg();
			msg.Port = port;
			msg.ID = ID;
			msg.MsgType = (ID > 0x7FF) ? TPCANMessageType.PCAN_MESSAGE_EXTENDED : TPCANMessageType.PCAN_MESSAGE_STANDARD;
			msg.Len = (byte)len;
			Array.Copy(data, msg.Data, len);

			return TransmitMessage(msg);
		}

		/// <summary>
		/// Reads every frame waiting in the adapter and hands each on, then gives the next message
		/// of the queue for this type. QueueType.Server has no queue: it gets each frame as it is
		/// read, and false once the adapter is empty.
		/// </summary>
		public static bool ReceiveMessage(out TCLightMsg msg, QueueType type)
		{
			MessageQueue queue = MessageQueue.GetQueue(type);
			TPCANMsg pcanMsg;

			while (active && PCANBasic.Read(channel, out pcanMsg) == TPCANStatus.PCAN_ERROR_OK)
			{
				TCLightMsg received = new TCLightMsg(pcanMsg);
				received.Port = 1;

				MessageQueue.Enqueue(received);
				Server.SendMessage(received);
				if (Simulator.active && !Simulator.paused && !scriptFilterList.Exists(f => f.Port == received.Port))
					scriptMessageList.Add(received);
				else foreach (MessageFilter filter in scriptFilterList)
				{
					if (filter.Port == received.Port && (received.ID & (uint)filter.Mask) == ((uint)filter.ID & (uint)filter.Mask))
					{
						scriptMessageList.Add(received);
						break;
					}
				}

				if (queue == null)
				{
					msg = received;
					return true;
				}
			}

			if (queue == null || queue.Count == 0)
			{
				msg = null;
				return false;
			}

			msg = queue.Dequeue();
			return true;
		}

		public static void AddReceivedMessage(TCLightMsg msg)
		{
			receivedMessageList.Add(new TCLightMsg(msg));
		}

		// The simulator's CANRX parts read receivedMessageList: each step brings in the frames the
		// bus delivered since the last one.
		public static void StepSimulator()
		{
			TCLightMsg msg;
			while (ReceiveMessage(out msg, QueueType.Simulator))
				receivedMessageList.Add(msg);
		}
	}
}
