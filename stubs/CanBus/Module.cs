// Stand-in for a module on the CAN bus: answers the module command protocol of CANcreate's CAN
// class (see src/CAN.cs), the file commands of ModuleFileForm and CANopen SDO requests, from what
// was written to it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;

namespace CanBus
{
	public partial class Module
	{
		public const uint commandID = 0x1FFFFFFF;
		// Registers a read answers from the module's inputs (voltage, temperature, light sensor,
		// relay PWM, switches, relay feedback, add-on keys), not from what was written there.
		public static readonly int[] inputAddresses = { 16, 17, 18, 19, 20, 21, 22 };

		public int moduleID = 0x10;
		public byte major = 1, minor = 0;
		public int node = 1;
		public bool failSafe = true, burnIn = false;
		public byte debug = 0;

		internal Bus bus;
		Dictionary<int, uint> registers = new Dictionary<int, uint>();
		Dictionary<int, uint> inputs = inputAddresses.ToDictionary(a => a, a => 0u);
		BlockingCollection<Frame> output = new BlockingCollection<Frame>();
		volatile bool running;

		public void Start()
		{
			running = true;
			foreach (ThreadStart loop in new ThreadStart[] { SendLoop, HeartbeatLoop })
			{
				Thread thread = new Thread(loop);
				thread.IsBackground = true;
				thread.Start();
			}
		}

		public void Stop()
		{
			running = false;
			output.CompleteAdding();
		}

		void Transmit(uint id, params byte[] data)
		{
			if (!output.IsAddingCompleted) output.Add(new Frame(id, data));
		}

		// About two frames a millisecond, as on a real bus, so a long reply does not arrive at once.
		void SendLoop()
		{
			int sent = 0;
			foreach (Frame frame in output.GetConsumingEnumerable())
			{
				bus.SendFromModule(frame);
				if (++sent % 2 == 0) Thread.Sleep(1);
			}
		}

		public void Receive(Frame frame)
		{
			lock (this)
			{
				if (frame.Type == Frame.Rtr || ReceiveWindowFrame(frame)) return;
				if (expect != Expect.None && frame.Type == Frame.Standard)
					ReceiveFileData(frame);
				else if (frame.Type == Frame.Standard && frame.ID == 0x600 + node && frame.Len == 8)
					ReceiveSdo(frame);
				else if (frame.ID == commandID && frame.Len > 0)
					ReceiveCommand(frame);
			}
		}

		#region Registers and commands

		public uint ReadRegister(int address)
		{
			lock (this)
			{
				uint value;
				if (inputs.TryGetValue(address, out value)) return value;
				registers.TryGetValue(address, out value);
				return value;
			}
		}

		public void SetInput(int address, uint value)
		{
			lock (this) inputs[address] = value;
		}

		public Dictionary<int, uint> GetRegisters()
		{
			lock (this) return new Dictionary<int, uint>(registers);
		}

		void ReceiveCommand(Frame frame)
		{
			byte[] d = frame.Data;
			int address = d[1] | (d[2] << 8);
			switch (d[0])
			{
				case 0x13:
					Transmit(commandID, 0x13, major, minor, (byte)moduleID);
					break;
				case 0xA2:
					Transmit(commandID, 0xA2, (byte)moduleID);
					break;
				case 0xA0:
					if (frame.Len != 3) break;
					Transmit(commandID, new byte[] { 0xA0, d[1], d[2] }.Concat(BitConverter.GetBytes(ReadRegister(address))).ToArray());
					break;
				case 0xA1:
					if (frame.Len != 7) break;
					registers[address] = BitConverter.ToUInt32(d, 3);
					Transmit(commandID, new byte[] { 0xA1, d[1], d[2] }.Concat(BitConverter.GetBytes(registers[address])).ToArray());
					break;
				case 0xA3:
					failSafe = d[1] != 0;
					Transmit(commandID, 0xA3, (byte)(failSafe ? 1 : 0));
					break;
				case 0xA4:
					burnIn = d[1] != 0;
					Transmit(commandID, 0xA4, (byte)(burnIn ? 1 : 0));
					break;
				case 0xA5:
					debug = d[1];
					// Status: flags (bit 5 connected, bit 6 paused), debug, listen flags, listen ID.
					Transmit(commandID, (byte)'S', 0, debug, 0, 0, 0, 0, 0);
					break;
				case 0xA6:
					// The UART echoes what it is sent, in command mode (0x80) or not.
					int count = Math.Min(6, d[1] & 0x7F);
					Transmit(commandID, new byte[] { (byte)'R', (byte)count }.Concat(d.Skip(2).Take(count)).ToArray());
					break;
				case 0xC1:
					if (frame.Len == 8) FileCommand(d);
					break;
			}
		}

		#endregion

		#region Files

		// ModuleFileForm's reply codes (CANcreate.Response); 0 acknowledges a command.
		const byte Acknowledge = 0, ReadyForContents = 1, WriteComplete = 2, SendFileContents = 4, SendRemotePath = 5, InvalidPath = 6;

		class ModuleFile
		{
			public byte[] data;
			public DateTime modified;
		}

		enum Expect { None, WriteName, WriteContents, ReadName, Path }

		public bool filesEnabled = false;
		public string remotePath = "";
		Dictionary<string, ModuleFile> files = new Dictionary<string, ModuleFile>();
		Expect expect = Expect.None;
		byte[] incoming;
		int incomingCount;
		long incomingPage;
		uint lastIncomingID;
		string writeName;
		int writeSize;

		string FullName(string name)
		{
			return remotePath + "/" + name;
		}

		void FileReply(byte response, int value = 0)
		{
			byte[] v = BitConverter.GetBytes(value);
			Transmit(commandID, 0xC2, response, v[0], v[1], v[2], v[3], 0, 0);
		}

		void Expecting(Expect what, int count)
		{
			expect = what;
			incoming = new byte[count];
			incomingCount = 0;
			incomingPage = 0;
			lastIncomingID = 0;
			if (count == 0) DataComplete();
		}

		// Commands: 1 enable (d[2] = on), 2 list the remote folder, 3 write (d[2] name length,
		// d[3..6] size), 6 read (d[2] name length), 8 set remote path (d[2] length). Names, paths and
		// contents follow as standard frames, ID = (byte offset / 8) modulo 0x800. With transfers
		// disabled only 1 is answered.
		void FileCommand(byte[] d)
		{
			int command = d[1];
			if (command != 1 && !filesEnabled) return;
			switch (command)
			{
				case 1:
					filesEnabled = d[2] != 0;
					FileReply(Acknowledge, filesEnabled ? 1 : 0);
					break;
				case 2:
					StringBuilder list = new StringBuilder();
					foreach (KeyValuePair<string, ModuleFile> pair in files)
					{
						string name = pair.Key.Substring(pair.Key.LastIndexOf('/') + 1);
						if (pair.Key != FullName(name)) continue;
						list.AppendFormat("{0}|{1}|{2:yyyy-MM-dd HH:mm}|", name, pair.Value.data.Length, pair.Value.modified);
					}
					byte[] bytes = Encoding.ASCII.GetBytes(list.ToString());
					FileReply(Acknowledge, bytes.Length);
					SendData(bytes);
					break;
				case 3:
					writeSize = BitConverter.ToInt32(d, 3);
					FileReply(Acknowledge, writeSize);
					Expecting(Expect.WriteName, d[2]);
					break;
				case 6:
					FileReply(Acknowledge);
					Expecting(Expect.ReadName, d[2]);
					break;
				case 8:
					FileReply(Acknowledge);
					Expecting(Expect.Path, d[2]);
					break;
			}
		}

		void ReceiveFileData(Frame frame)
		{
			// IDs wrap at 0x800 (16 KB); frames come in order, so a smaller ID starts the next page.
			if (frame.ID < lastIncomingID) incomingPage += 0x800 * 8;
			lastIncomingID = frame.ID;
			long offset = incomingPage + (long)frame.ID * 8;
			for (int i = 0; i < frame.Len && offset + i < incoming.Length; i++)
			{
				incoming[offset + i] = frame.Data[i];
				incomingCount++;
			}
			if (incomingCount >= incoming.Length) DataComplete();
		}

		void DataComplete()
		{
			Expect done = expect;
			string text = Encoding.ASCII.GetString(incoming);
			expect = Expect.None;
			switch (done)
			{
				case Expect.WriteName:
					writeName = text;
					FileReply(ReadyForContents);
					Expecting(Expect.WriteContents, writeSize);
					break;
				case Expect.WriteContents:
					files[FullName(writeName)] = new ModuleFile { data = incoming, modified = DateTime.Now };
					FileReply(WriteComplete, incoming.Length);
					break;
				case Expect.ReadName:
					ModuleFile file;
					if (!files.TryGetValue(FullName(text), out file))
					{
						FileReply(InvalidPath);
						break;
					}
					FileReply(SendFileContents, file.data.Length);
					SendData(file.data);
					break;
				case Expect.Path:
					remotePath = text.TrimEnd('/');
					FileReply(SendRemotePath, text.Length);
					break;
			}
		}

		// Standard frames, ID = (offset / 8) modulo 0x800, as ModuleFileForm pages them.
		void SendData(byte[] data)
		{
			for (int offset = 0; offset < data.Length; offset += 8)
				Transmit((uint)((offset / 8) & 0x7FF), data.Skip(offset).Take(8).ToArray());
		}

		#endregion

		#region CANopen

		// Objects: 0x1000:00 device type (UInt32, read only), 0x1017:00 heartbeat period in ms
		// (UInt16; the module sends 0x700 + node [05] at that period; 0, the default, = none), 0x2000:nn register
		// nn (UInt32), 0x2001:00 a domain of any length.
		const uint UnknownIndex = 0x06020000, UnknownSubIndex = 0x06090011, ReadOnly = 0x06010002,
			LengthMismatch = 0x06070010, ToggleNotAlternated = 0x05030000, BadCommand = 0x05040001;

		class SdoObject
		{
			public byte[] value;
			public bool writable;
			public int size;    // 0: any length
		}

		Dictionary<int, SdoObject> objects = new Dictionary<int, SdoObject>
		{
			{ 0x100000, new SdoObject { value = new byte[4], size = 4 } },
			{ 0x101700, new SdoObject { value = BitConverter.GetBytes((ushort)0), writable = true, size = 2 } },
			{ 0x200100, new SdoObject { value = new byte[0], writable = true } },
		};

		bool uploading, downloading;
		int sdoIndex, sdoSub, sdoOffset, sdoToggle, downloadSize;
		byte[] uploadData;
		List<byte> downloadData = new List<byte>();

		uint ReadObject(int index, int sub, out byte[] value)
		{
			value = null;
			if (index == 0x2000)
			{
				value = BitConverter.GetBytes(ReadRegister(sub));
				return 0;
			}
			SdoObject obj;
			if (!objects.TryGetValue((index << 8) | sub, out obj))
				return objects.Keys.Any(k => (k >> 8) == index) ? UnknownSubIndex : UnknownIndex;
			value = (byte[])obj.value.Clone();
			return 0;
		}

		uint WriteObject(int index, int sub, byte[] value)
		{
			if (index == 0x2000)
			{
				if (value.Length != 4) return LengthMismatch;
				registers[sub] = BitConverter.ToUInt32(value, 0);
				return 0;
			}
			SdoObject obj;
			if (!objects.TryGetValue((index << 8) | sub, out obj))
				return objects.Keys.Any(k => (k >> 8) == index) ? UnknownSubIndex : UnknownIndex;
			if (!obj.writable) return ReadOnly;
			if (obj.size != 0 && value.Length != obj.size) return LengthMismatch;
			obj.value = value;
			return 0;
		}

		public void SetObject(int index, int sub, byte[] value)
		{
			lock (this)
			{
				SdoObject obj;
				if (!objects.TryGetValue((index << 8) | sub, out obj))
					objects[(index << 8) | sub] = obj = new SdoObject { writable = true };
				obj.value = value;
			}
		}

		void SdoReply(byte command, params byte[] data)
		{
			byte[] frame = new byte[8];
			frame[0] = command;
			Array.Copy(data, 0, frame, 1, data.Length);
			Transmit((uint)(0x580 + node), frame);
		}

		void SdoAbort(uint code)
		{
			uploading = downloading = false;
			byte[] c = BitConverter.GetBytes(code);
			SdoReply(0x80, (byte)sdoIndex, (byte)(sdoIndex >> 8), (byte)sdoSub, c[0], c[1], c[2], c[3]);
		}

		void ReceiveSdo(Frame frame)
		{
			byte[] d = frame.Data;
			byte command = d[0];
			uint abort;
			if ((command >> 5) == 1 || (command >> 5) == 2)
			{
				sdoIndex = d[1] | (d[2] << 8);
				sdoSub = d[3];
				uploading = downloading = false;
			}
			switch (command >> 5)
			{
				case 2:     // initiate upload
					byte[] value;
					abort = ReadObject(sdoIndex, sdoSub, out value);
					if (abort != 0) { SdoAbort(abort); break; }
					if (value.Length >= 1 && value.Length <= 4)
					{
						byte[] reply = new byte[7];
						Array.Copy(d, 1, reply, 0, 3);
						Array.Copy(value, 0, reply, 3, value.Length);
						SdoReply((byte)(0x43 | ((4 - value.Length) << 2)), reply);
						break;
					}
					byte[] size = BitConverter.GetBytes(value.Length);
					SdoReply(0x41, d[1], d[2], d[3], size[0], size[1], size[2], size[3]);
					uploadData = value;
					sdoOffset = 0;
					sdoToggle = 0;
					uploading = true;
					break;

				case 3:     // upload segment
					if (!uploading) { SdoAbort(BadCommand); break; }
					if (((command >> 4) & 1) != sdoToggle) { SdoAbort(ToggleNotAlternated); break; }
					int n = Math.Min(7, uploadData.Length - sdoOffset);
					bool last = sdoOffset + n >= uploadData.Length;
					SdoReply((byte)((sdoToggle << 4) | ((7 - n) << 1) | (last ? 1 : 0)), uploadData.Skip(sdoOffset).Take(n).ToArray());
					sdoOffset += n;
					sdoToggle ^= 1;
					uploading = !last;
					break;

				case 1:     // initiate download
					if ((command & 0x02) != 0)
					{
						int length = ((command & 0x01) != 0) ? 4 - ((command >> 2) & 3) : 4;
						abort = WriteObject(sdoIndex, sdoSub, d.Skip(4).Take(length).ToArray());
						if (abort != 0) SdoAbort(abort);
						else SdoReply(0x60, d[1], d[2], d[3]);
						break;
					}
					downloadSize = ((command & 0x01) != 0) ? BitConverter.ToInt32(d, 4) : -1;
					downloadData.Clear();
					sdoToggle = 0;
					downloading = true;
					SdoReply(0x60, d[1], d[2], d[3]);
					break;

				case 0:     // download segment
					if (!downloading) { SdoAbort(BadCommand); break; }
					if (((command >> 4) & 1) != sdoToggle) { SdoAbort(ToggleNotAlternated); break; }
					downloadData.AddRange(d.Skip(1).Take(7 - ((command >> 1) & 7)));
					if ((command & 0x01) != 0)
					{
						downloading = false;
						abort = (downloadSize >= 0 && downloadSize != downloadData.Count) ? LengthMismatch : WriteObject(sdoIndex, sdoSub, downloadData.ToArray());
						if (abort != 0) { SdoAbort(abort); break; }
					}
					SdoReply((byte)(0x20 | (sdoToggle << 4)));
					sdoToggle ^= 1;
					break;

				case 4:     // abort from the client
					uploading = downloading = false;
					break;

				// The CiA 301 block upload and block download command specifiers (5 and 6) end up
				// here and get the BadCommand abort. This stub serves only expedited and segmented
				// transfers.
				default:
					SdoAbort(BadCommand);
					break;
			}
		}

		/// <summary>
		/// This stub always reports state 0x05 (operational), sends no boot-up message and leaves
		/// NMT commands unanswered. A CANopen device sends a boot-up frame (state 0x00) after reset
		/// and changes state on NMT commands. The period is checked only every 10 ms, so a
		/// heartbeat can come up to about that much late.
		/// </summary>
		void HeartbeatLoop()
		{
			Stopwatch stopwatch = Stopwatch.StartNew();
			while (running)
			{
				Thread.Sleep(10);
				int period;
				lock (this) period = BitConverter.ToUInt16(objects[0x101700].value, 0);
				if (period == 0 || stopwatch.ElapsedMilliseconds < period) continue;
				stopwatch.Restart();
				Transmit((uint)(0x700 + node), 0x05);
			}
		}

		#endregion
	}
}
