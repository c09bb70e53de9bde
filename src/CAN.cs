using System;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace CANcreate
{
	/// <summary>
	/// The module command protocol. Requests and replies are extended frames on 0x1FFFFFFF with the
	/// command in Data[0]; numbers are little-endian. A reply is the first frame from the bus with the
	/// expected Data[0] and length within the timeout (replies come through QueueType.CAN).
	///   0x13 get info        [13]                       -> [13, major, minor, moduleID]
	///   0xA2 retro info      [A2]                       -> [A2, moduleID]
	///   0xA0 read register   [A0, addr(2)]              -> [A0, addr(2), value(4)]
	///   0xA1 write register  [A1, addr(2), value(4)]    -> [A1, addr(2), value now held(4)]
	///   0xA3 flash fail-safe [A3, on]                   -> [A3, on]
	///   0xA4 LED burn-in     [A4, on]                   -> [A4, on]
	///   0xA5 debug mode      [A5, on]                   -> status ['S', flags, debug, listen flags, listen ID(4)]
	///   0xA6 UART write      [A6, n | 0x80 if command mode, n bytes (n &lt;= 6)] -> UART bytes ['R', n, bytes]
	///   0xC1 file command    [C1, d0..d6]               -> [C2, response, value(4), ...]
	/// The serial number is 16 ASCII characters, 4 to a register, in the registers from the module's
	/// ModuleInfo.serialNumberAddress on (zero padded). CalculateCRC is CRC-32/MPEG-2 (polynomial
	/// 0x04C11DB7, start 0xFFFFFFFF, not reflected, no final XOR).
	/// </summary>
	public static class CAN
	{
		public const UInt32 commandID = 0x1FFFFFFF;
		public static int moduleID = 0;
		public static int timeoutMS = 100;

		// Sends one command and waits for its reply: 1 with the reply, 0 when the command could not
		// be sent, -1 when no reply came in time.
		static int Command(byte[] data, int len, byte replyCommand, int replyLen, out TCLightMsg reply)
		{
			while (Connect.ReceiveMessage(out reply, QueueType.CAN)) { }

			if (!Connect.TransmitMessage(1, commandID, len, data)) return 0;

			Stopwatch stopwatch = Stopwatch.StartNew();
			while (stopwatch.ElapsedMilliseconds < timeoutMS)
			{
				if (!Connect.ReceiveMessage(out reply, QueueType.CAN))
				{
					Thread.Sleep(1);
					continue;
				}
				if (reply.ID == commandID && reply.Data[0] == replyCommand && reply.Len == replyLen) return 1;
			}
			reply = null;
			return -1;
		}

		public static bool InterrogateModule()
		{
			TCLightMsg reply;
			if (Command(new byte[] { 0x13 }, 1, 0x13, 4, out reply) != 1) return false;

			moduleID = reply.Data[3];
			return true;
		}

		public static bool RetroInterrogate()
		{
			TCLightMsg reply;
			if (Command(new byte[] { 0xA2 }, 1, 0xA2, 2, out reply) != 1) return false;

			moduleID = reply.Data[1];
			return true;
		}

		public static string GetModuleDescription()
		{
			return ModuleInfo.GetModuleDescription(moduleID);
		}

		/// <summary>The register's value, -1 on timeout (or nothing sent), -2 when the reply names another register.</summary>
		public static int ReadRegister(int address)
		{
			TCLightMsg reply;
			if (Command(new byte[] { 0xA0, (byte)address, (byte)(address >> 8) }, 3, 0xA0, 7, out reply) != 1) return -1;

			if ((reply.Data[1] | (reply.Data[2] << 8)) != (address & 0xFFFF)) return -2;
			return BitConverter.ToInt32(reply.Data, 3);
		}

		/// <summary>1 written, 0 not sent, -1 timeout, -2 the reply names another register or value.</summary>
		public static int WriteRegister(int address, UInt32 value)
		{
			byte[] data = new byte[7];
			data[0] = 0xA1;
			data[1] = (byte)address;
			data[2] = (byte)(address >> 8);
			BitConverter.GetBytes(value).CopyTo(data, 3);

			TCLightMsg reply;
			int result = Command(data, 7, 0xA1, 7, out reply);
			if (result != 1) return result;

			for (int i = 1; i < 7; i++)
				if (reply.Data[i] != data[i]) return -2;
			return 1;
		}

		public static bool ReadSerialNumber(out string text, int moduleID = -1)
		{
			text = null;
			ModuleInfo info = ModuleInfo.Get((moduleID < 0) ? CAN.moduleID : moduleID);
			if (info == null) return false;

			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < 4; i++)
			{
				int value = ReadRegister(info.serialNumberAddress + i);
				if (value < 0) return false;
				builder.Append(Encoding.ASCII.GetString(BitConverter.GetBytes(value)));
			}
			text = builder.ToString().Split('\0')[0];
			return true;
		}

		public static bool WriteSerialNumber(string text)
		{
			ModuleInfo info = ModuleInfo.Get(moduleID);
			if (info == null) return false;

			byte[] buffer = new byte[16];
			Encoding.ASCII.GetBytes(text, 0, Math.Min(16, text.Length), buffer, 0);
			for (int i = 0; i < 4; i++)
			{
				if (WriteRegister(info.serialNumberAddress + i, BitConverter.ToUInt32(buffer, i * 4)) != 1) return false;
			}
			return true;
		}

		static bool SetFlag(byte command, bool state)
		{
			TCLightMsg reply;
			byte on = (byte)(state ? 1 : 0);
			return Command(new byte[] { command, on }, 2, command, 2, out reply) == 1 && reply.Data[1] == on;
		}

		public static bool DisableFailSafe()
		{
			return SetFlag(0xA3, false);
		}

		public static bool SetLedBurnInMode(bool state)
		{
			return SetFlag(0xA4, state);
		}

		public static bool EnableDebugMode(bool state)
		{
			TCLightMsg reply;
			return Command(new byte[] { 0xA5, (byte)(state ? 1 : 0) }, 2, (byte)'S', 8, out reply) == 1;
		}

		/// <summary>
		/// Sends the 7 command bytes and copies the reply's Data[1..7] back into them, so data[0] is
		/// the response and data[1..4] the value.
		/// </summary>
		public static bool SendFileCommand(byte[] data)
		{
			byte[] request = new byte[8];
			request[0] = 0xC1;
			Array.Copy(data, 0, request, 1, 7);

			TCLightMsg reply;
			if (Command(request, 8, 0xC2, 8, out reply) != 1) return false;

			Array.Copy(reply.Data, 1, data, 0, 7);
			return true;
		}

		public static bool WriteUart(bool commandMode, string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			for (int offset = 0; offset < bytes.Length; offset += 6)
			{
				int count = Math.Min(6, bytes.Length - offset);
				byte[] data = new byte[8];
				data[0] = 0xA6;
				data[1] = (byte)(count | (commandMode ? 0x80 : 0));
				Array.Copy(bytes, offset, data, 2, count);
				if (!Connect.TransmitMessage(1, commandID, 2 + count, data)) return false;
			}
			return true;
		}

		public static UInt32 CalculateCRC(byte[] buffer, int count)
		{
			UInt32 crc = 0xFFFFFFFF;
			for (int i = 0; i < count; i++)
			{
				crc ^= (UInt32)buffer[i] << 24;
				for (int bit = 0; bit < 8; bit++)
					crc = ((crc & 0x80000000) != 0) ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
			}
			return crc;
		}
	}
}
