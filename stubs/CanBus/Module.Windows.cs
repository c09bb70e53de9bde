// Stand-in for the module's answers to the frames CANcreate's module windows send of their own
// (besides the CAN class protocol in Module.cs): the 568WICD's WiFi command text, PLUS+1
// identifiers, the 750MDI clock, NMEA 2000 requests and Commanded Address, and the BLE commands.
// Each answer comes from what was written to the module.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CanBus
{
	public partial class Module
	{
		// Source address on NMEA 2000 and PLUS+1 (a Commanded Address changes it) and the NAME it claims with.
		public byte sourceAddress = 0x11;
		public byte[] nmeaName = { 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x80 };

		bool ReceiveWindowFrame(Frame frame)
		{
			if (frame.Type != Frame.Extended) return false;
			byte[] d = frame.Data;
			if (frame.ID == 0x7FF && frame.Len == 8)
			{
				Plus1Request(d);
				return true;
			}
			if (frame.ID != commandID) return J1939Frame(frame);
			switch (frame.Len > 0 ? d[0] : -1)
			{
				case 1: case 16: case 17: case 228: WifiCommand(frame); return true;
				case 0x40: case 0x41: ClockCommand(d); return true;
				case 0x55: BleCommand(d); return true;
			}
			return false;
		}

		#region 568WICD: 228 enters config mode (answered with the module's info), 16 leaves it, 17 sets the UART baud code, 1 carries UART text (7 characters a frame)

		static readonly byte[] configKey = { 219, 158, 226, 213, 150, 204, 103 };
		static readonly string[] dhcpNames = { "OFF", "ON", "AUTOIP", "CACHE", "SERVER" };
		static readonly string[] authNames = { "OPEN", "WEP", "WPA2", "WPA1", "MIXED", "ADHOC", "PEAP", "ANY", "WEP64" };
		public int wifiBaud;
		bool wifiCommandMode;
		StringBuilder wifiLine = new StringBuilder();
		Dictionary<string, string> wifi = new Dictionary<string, string>();

		void WifiCommand(Frame frame)
		{
			byte[] d = frame.Data;
			switch (d[0])
			{
				case 228:
					if (frame.Len == 8 && d.Skip(1).SequenceEqual(configKey)) Transmit(commandID, 19, major, minor, (byte)moduleID);
					break;
				case 16:
					wifiCommandMode = false;
					Transmit(commandID, 18);
					break;
				case 17:
					wifiBaud = d[1];
					break;
				case 1:
					for (int i = 1; i < frame.Len; i++) WifiCharacter((char)d[i]);
					break;
			}
		}

		// "$$$" enters command mode without a line end; in command mode each line is a command.
		void WifiCharacter(char c)
		{
			if (c == '\r') return;
			if (c != '\n')
			{
				wifiLine.Append(c);
				if (wifiLine.ToString() != "$$$") return;
				WifiReply(wifiCommandMode ? "ERR: ?-Cmd" : "CMD");
				wifiCommandMode = true;
			}
			else if (wifiCommandMode && wifiLine.Length > 0)
				WifiReply(WifiLine(wifiLine.ToString()));
			wifiLine.Clear();
		}

		string WifiLine(string line)
		{
			string[] words = line.Split(new[] { ' ' }, 4);
			switch (words[0])
			{
				case "get":
					if (words.Length > 1 && words[1] == "ip")
						return String.Format("IP={0}:{1}\r\nNM={2}\r\nGW={3}\r\nDHCP={4}", Wifi("ip address"), Wifi("ip localport"),
							Wifi("ip netmask"), Wifi("ip gateway"), WifiName(dhcpNames, "ip dhcp"));
					if (words.Length > 1 && words[1] == "wlan")
						return String.Format("SSID={0}\r\nJOIN={1}\r\nAUTH={2}\r\nKEYNUM={3}\r\nKEY={4}\r\nPASSPHRASE={5}", Wifi("wlan ssid"),
							Wifi("wlan join"), WifiName(authNames, "wlan auth"), Wifi("wlan number"), Wifi("wlan key"), Wifi("wlan phrase"));
					break;
				case "set":
					if (words.Length < 3) break;
					wifi[words[1] + " " + words[2]] = (words.Length > 3) ? words[3] : "";
					return "AOK";
				case "save":
					return "Storing in config";
				case "reboot":
					wifiCommandMode = false;
					return "Reboot";
				case "exit":
					wifiCommandMode = false;
					return "EXIT";
			}
			return "ERR: Bad Args";
		}

		string Wifi(string key)
		{
			string value;
			return wifi.TryGetValue(key, out value) ? value : "";
		}

		string WifiName(string[] names, string key)
		{
			int n;
			return (int.TryParse(Wifi(key), out n) && n >= 0 && n < names.Length) ? names[n] : Wifi(key);
		}

		void WifiReply(string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text + "\r\n");
			for (int offset = 0; offset < bytes.Length; offset += 7)
				Transmit(commandID, new byte[] { 1 }.Concat(bytes.Skip(offset).Take(7)).ToArray());
		}

		#endregion

		#region PLUS+1: [3 + length, 0x22 read / 0x2E write, ID(2, high first), value] on 0x7FF, answered from (sourceAddress << 11) | 0xF1

		Dictionary<int, byte[]> plus1IDs = new Dictionary<int, byte[]>();

		/// <summary>
		/// This stub answers only single-frame requests, so a stored value is capped at 4 bytes.
		/// Under ISO 15765-2, longer data identifiers travel in multi-frame transfers, which are
		/// not handled here.
		/// </summary>
		void Plus1Request(byte[] d)
		{
			int id = (d[2] << 8) | d[3];
			uint reply = ((uint)sourceAddress << 11) | 0xF1;
			byte[] value;
			if (d[1] == 0x2E && d[0] > 3)
			{
				plus1IDs[id] = d.Skip(4).Take(Math.Min(4, d[0] - 3)).ToArray();
				Transmit(reply, 3, 0x6E, d[2], d[3], 0, 0, 0, 0);
			}
			else if (d[1] == 0x22 && plus1IDs.TryGetValue(id, out value))
				Transmit(reply, new byte[] { (byte)(3 + value.Length), 0x62, d[2], d[3] }.Concat(value).Concat(new byte[4 - value.Length]).ToArray());
			else
				// Negative response: an identifier never written (0x31), or another service (0x11).
				Transmit(reply, 3, 0x7F, d[1], (byte)((d[1] == 0x22) ? 0x31 : 0x11), 0, 0, 0, 0);
		}

		#endregion

		#region 750MDI clock: 0x41 sets it [41, year - 2000, month, day, hour, minute, second, weekday]; 0x40 reads it in that layout

		DateTime clockSet = new DateTime(2000, 1, 1);    // never set: 1 January 2000, a Saturday
		DateTime clockSetAt = DateTime.Now;
		int clockWeekday = 6;

		void ClockCommand(byte[] d)
		{
			if (d[0] == 0x41)
			{
				try { clockSet = new DateTime(2000 + d[1], d[2], d[3], d[4], d[5], d[6]); }
				catch (ArgumentOutOfRangeException) { return; }
				clockSetAt = DateTime.Now;
				clockWeekday = d[7];
				return;
			}
			DateTime now = clockSet + (DateTime.Now - clockSetAt);
			int weekday = (clockWeekday + (now.Date - clockSet.Date).Days) % 7;
			Transmit(commandID, 0x40, (byte)(now.Year - 2000), (byte)now.Month, (byte)now.Day, (byte)now.Hour, (byte)now.Minute, (byte)now.Second, (byte)weekday);
		}

		#endregion

		#region NMEA 2000: requests (0xEA00) and transport broadcasts (0xEC00 announce, 0xEB00 data) to sourceAddress or to all

		static readonly uint[] transmitPgns = { 0xEE00, 0xE800, 0x1EE00 }, receivePgns = { 0xEA00, 0xEC00, 0xEB00, 0xFED8 };
		int bamSource = -1, bamSize, fastPacketSequence;
		uint bamPgn;
		List<byte> bamData = new List<byte>();

		bool J1939Frame(Frame frame)
		{
			uint pf = (frame.ID >> 16) & 0x1FF, ps = (frame.ID >> 8) & 0xFF;
			byte source = (byte)frame.ID;
			byte[] d = frame.Data;
			// Only the broadcast form of the SAE J1939 transport protocol is handled here (control
			// byte 32, BAM). A connection-mode request to send (control byte 16) gets no
			// clear-to-send from this stub, whereas a J1939 node answers it.
			if ((pf != 0xEA && pf != 0xEC && pf != 0xEB) || (ps != sourceAddress && ps != 0xFF)) return false;

			if (pf == 0xEA && frame.Len >= 3)
				Request((uint)(d[0] | (d[1] << 8) | (d[2] << 16)), source, ps != 0xFF);
			else if (pf == 0xEC && d[0] == 32)
			{
				bamSource = source;
				bamSize = d[1] | (d[2] << 8);
				bamPgn = (uint)(d[5] | (d[6] << 8) | (d[7] << 16));
				bamData.Clear();
			}
			else if (pf == 0xEB && source == bamSource)
			{
				// The sequence number in byte 0 of each transport data frame is not checked in
				// this stub. Frames are appended in arrival order, while J1939 numbers each packet
				// so a receiver can place it.
				bamData.AddRange(d.Skip(1).Take(7));
				if (bamData.Count < bamSize) return true;
				bamSource = -1;
				// Commanded Address: the NAME that must match, then the new address.
				if (bamPgn == 0xFED8 && bamSize >= 9 && bamData.Take(8).SequenceEqual(nmeaName))
				{
					sourceAddress = bamData[8];
					AddressClaim();
				}
			}
			return true;
		}

		void Request(uint pgn, byte source, bool toModule)
		{
			if (pgn == 0xEE00)
				AddressClaim();
			else if (pgn == 0x1EE00)
			{
				// The PGN lists: transmitted (function 0), then received (function 1), to the requester.
				uint id = 0x19EE0000u | ((uint)source << 8) | sourceAddress;
				SendFastPacket(id, PgnList(0, transmitPgns));
				SendFastPacket(id, PgnList(1, receivePgns));
			}
			else if (toModule)
				Transmit(0x18E8FF00u | sourceAddress, 1, 0xFF, 0xFF, 0xFF, source, (byte)pgn, (byte)(pgn >> 8), (byte)(pgn >> 16));
		}

		/// <summary>
		/// This stub only sends its own claim and never reacts to claims from other nodes, since
		/// PGN 0xEE00 frames from the bus are not handled. Under J1939 address claiming, a node
		/// whose NAME loses a contest for the same address must give the address up.
		/// </summary>
		void AddressClaim()
		{
			Transmit(0x18EEFF00u | sourceAddress, nmeaName);
		}

		static byte[] PgnList(byte function, uint[] pgns)
		{
			return new[] { function }.Concat(pgns.SelectMany(p => new[] { (byte)p, (byte)(p >> 8), (byte)(p >> 16) })).ToArray();
		}

		// Frame 0: [sequence | 0, count, 6 bytes]; frame n: [sequence | n, 7 bytes]; padded with 0xFF.
		void SendFastPacket(uint id, byte[] data)
		{
			int sequence = (fastPacketSequence++ & 7) << 5;
			byte[] bytes = new[] { (byte)data.Length }.Concat(data).ToArray();
			for (int n = 0; n * 7 < bytes.Length; n++)
				Transmit(id, new[] { (byte)(sequence | n) }.Concat(bytes.Skip(n * 7).Concat(Enumerable.Repeat((byte)0xFF, 7)).Take(7)).ToArray());
		}

		#endregion

		// BLE: [55, command text zero padded] (ADV, CLOSE, UNPAIR), acknowledged by sending the text
		// back one character a frame on 0x18FFFFFE, then CR.
		void BleCommand(byte[] d)
		{
			foreach (char c in Encoding.ASCII.GetString(d, 1, 7).TrimEnd('\0') + "\r")
				Transmit(0x18FFFFFE, (byte)c);
		}
	}
}
