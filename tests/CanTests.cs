/*
 * Runs the program's CAN code against the virtual bus and its module. The fixture starts one bus
 * on a free port for the whole class, and every test gets a fresh class instance whose constructor
 * opens the program's connection at 250 kbit/s. A second PCAN channel acts as another adapter,
 * used to inject frames or watch what the program sends. Program state is static, so tests that
 * change shared state (module ID, filters, queues, simulator flag) put it back in finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Peak.Can.Basic;
using Xunit;

namespace CANcreate.Tests
{
	/// <summary>The virtual bus with its stand-in module, started once for the CAN tests.</summary>
	public class CanBusFixture : IDisposable
	{
		public CanBus.Bus bus;

		public CanBusFixture()
		{
			// A free port of its own, so other tests and programs on this machine keep their bus.
			bus = new CanBus.Bus(0, new CanBus.Module());
			bus.Start();
			// Must follow Start, which replaces the requested port 0 with the one the listener was
			// actually given.
			Environment.SetEnvironmentVariable("CANBUS_PORT", bus.port.ToString());
			// The module list is loaded once per process; a missing entry for 0x10 is taken to
			// mean it has not been read yet.
			if (ModuleInfo.Get(0x10) == null)
			{
				// ModuleInfo reads Content\Modules.xml from the working folder, as beside the program.
				string folder = Environment.CurrentDirectory;
				Environment.CurrentDirectory = Global.ApplicationPath;
				ModuleInfo.InitModuleList();
				Environment.CurrentDirectory = folder;
			}
		}

		public void Dispose()
		{
			// The program's connection is closed before the bus stops, so its adapter leaves while
			// the bus is still running.
			Connect.Close(false);
			MessageQueue.Clear();
			bus.Stop();
		}
	}

	public class CanTests : IClassFixture<CanBusFixture>
	{
		CanBusFixture fixture;

		public CanTests(CanBusFixture fixture)
		{
			this.fixture = fixture;
			// The speed must be set before Init, which opens the connection with it.
			Settings.connectionSpeed = 250;
			Assert.True(Connect.Init());
		}

		/// <summary>A second adapter on the bus, as another program would have.</summary>
		static ushort OpenListener()
		{
			ushort channel = (ushort)(PCANBasic.PCAN_USBBUS1 + 7);
			Assert.Equal(TPCANStatus.PCAN_ERROR_OK, PCANBasic.Initialize(channel, TPCANBaudrate.PCAN_BAUD_250K));
			// The bus adds a new link on its accept thread, so frames sent before that happens
			// would never reach this channel.
			Thread.Sleep(50);
			return channel;
		}

		static TPCANMsg ReadListener(ushort channel)
		{
			TPCANMsg msg;
			Stopwatch stopwatch = Stopwatch.StartNew();
			// Polls every millisecond and fails after 2 s without a frame.
			while (PCANBasic.Read(channel, out msg) != TPCANStatus.PCAN_ERROR_OK)
			{
				Assert.True(stopwatch.ElapsedMilliseconds < 2000, "no frame reached the listener");
				Thread.Sleep(1);
			}
			return msg;
		}

		[Fact]
		public void RegistersRoundTripAndFailWithoutAConnection()
		{
			Assert.Equal(1, CAN.WriteRegister(300, 0xCAFE1234));
			// 0xCAFE1234 reads back as a negative int, so the expected value is the same bit
			// pattern, cast unchecked.
			Assert.Equal(unchecked((int)0xCAFE1234), CAN.ReadRegister(300));
			Assert.Equal(1, CAN.WriteRegister(300, 7));
			Assert.Equal(7, CAN.ReadRegister(300));

			// With the connection closed, the write reports 0 and the read -1; the next test's
			// constructor opens it again.
			Connect.Close(false);
			Assert.Equal(0, CAN.WriteRegister(300, 1));
			Assert.Equal(-1, CAN.ReadRegister(300));
		}

		[Fact]
		public void InterrogateFindsTheModuleInTheModuleList()
		{
			Assert.True(CAN.InterrogateModule());
			Assert.Equal(0x10, CAN.moduleID);
			Assert.Equal("PKR2400 Relay Keypad", CAN.GetModuleDescription());

			// Only the bus side's ID changes, so RetroInterrogate has to learn 0x21 from the
			// reply; finally restores 0x10 for the other tests.
			fixture.bus.module.moduleID = 0x21;
			try
			{
				Assert.True(CAN.RetroInterrogate());
				Assert.Equal(0x21, CAN.moduleID);
				Assert.Equal("750MDI Display", CAN.GetModuleDescription());
			}
			finally
			{
				fixture.bus.module.moduleID = 0x10;
			}
		}

		[Fact]
		public void SerialNumberIsWrittenAndReadBack()
		{
			// Set explicitly because a previous test may have left CAN.moduleID at 0x21.
			CAN.moduleID = 0x10;
			Assert.True(CAN.WriteSerialNumber("SN-000123"));
			string text;
			Assert.True(CAN.ReadSerialNumber(out text));
			Assert.Equal("SN-000123", text);
			// The sixteen-character case checks a full-length serial number, read back with the
			// module ID given explicitly.
			Assert.True(CAN.WriteSerialNumber("1234567890ABCDEF"));
			Assert.True(CAN.ReadSerialNumber(out text, 0x10));
			Assert.Equal("1234567890ABCDEF", text);
		}

		[Fact]
		public void EveryOpenQueueGetsEachFrame()
		{
			MessageQueue.Clear();
			MessageQueue switchQueue = MessageQueue.GetQueue(QueueType.SwitchForm);
			MessageQueue testQueue = MessageQueue.GetQueue(QueueType.TestForm);
			TCLightMsg first, second;
			// Drains frames left from earlier tests so that only the interrogation reply is
			// counted.
			while (Connect.ReceiveMessage(out first, QueueType.Server)) { }
			switchQueue.Flush();
			testQueue.Flush();

			Assert.True(CAN.InterrogateModule());

			Assert.True(Connect.ReceiveMessage(out first, QueueType.SwitchForm));
			Assert.True(Connect.ReceiveMessage(out second, QueueType.TestForm));
			Assert.Equal("Ext 1FFFFFFF - 4 - 13 01 00 10", first.ToString());
			Assert.Equal(first.ToString(), second.ToString());
			// Empty queues after one read each show that each queue got exactly one copy.
			Assert.Equal(0, switchQueue.Count);
			Assert.Equal(0, testQueue.Count);
		}

		[Fact]
		public void ServerRelaysATcpLineAndSendsTheReplyBack()
		{
			Assert.Equal(1, CAN.WriteRegister(301, 0x11223344));
			// The client is handed to the server as its listen thread does, on a free port, so
			// another program holding port 42360 does not matter.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Server.Init();
			try
			{
				using (TcpClient client = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port))
				{
					Server.CreateClient(listener.AcceptTcpClient());
					NetworkStream stream = client.GetStream();
					// A line with an odd number of data digits is sent without its last digit.
					byte[] line = Encoding.ASCII.GetBytes("T18FF001184DEADBEEF\r\nT1FFFFFFF3A02D01\r\n");
					stream.Write(line, 0, line.Length);

					StringBuilder received = new StringBuilder();
					Stopwatch stopwatch = Stopwatch.StartNew();
					// Server.Update is pumped by hand until a whole reply line arrives or 3 s
					// pass.
					while (!received.ToString().Contains("\n") && stopwatch.ElapsedMilliseconds < 3000)
					{
						Server.Update();
						while (stream.DataAvailable) received.Append((char)stream.ReadByte());
					}
					Assert.Equal("R1FFFFFFF7A02D0144332211\r\n", received.ToString());
				}
			}
			finally
			{
				Server.Close();
				listener.Stop();
			}
		}

		[Fact]
		public void CanopenExpeditedReadWriteAndErrors()
		{
			int length;
			byte[] buffer;
			Assert.Equal(Result.Success, CANopen.ReadDictionaryObject(1, 0x1000, 0, out length, out buffer));
			Assert.Equal(4, length);

			Assert.Equal(Result.Success, CANopen.WriteDictionaryObject(1, 0x2000, 5, 4, new byte[] { 1, 2, 3, 4 }));
			Assert.Equal(Result.Success, CANopen.ReadDictionaryObject(1, 0x2000, 5, out length, out buffer));
			Assert.Equal(new byte[] { 1, 2, 3, 4 }, buffer);
			// Object 0x2000 subindex 5 lands in register 5, with the first byte as the lowest:
			// 1,2,3,4 becomes 0x04030201.
			Assert.Equal(0x04030201, CAN.ReadRegister(5));

			Assert.Equal(Result.ReadOnly, CANopen.WriteDictionaryObject(1, 0x1000, 0, 4, new byte[4]));
			Assert.Equal(Result.UnknownIndex, CANopen.ReadDictionaryObject(1, 0x3000, 0, out length, out buffer));
			// No node 9 answers, so the request ends in a timeout instead of an abort code.
			Assert.Equal(Result.TimeOut, CANopen.ReadDictionaryObject(9, 0x1000, 0, out length, out buffer));
		}

		[Theory]
		[InlineData(7)]
		[InlineData(14)]
		[InlineData(10)]
		public void CanopenSegmentedUpload(int size)
		{
			// Values start at 'A'. Every size is over the 4 bytes an expedited transfer holds.
			// With 7 bytes per segment, 7 fills one segment, 14 fills two and 10 leaves the second
			// segment partly filled.
			byte[] value = Enumerable.Range(0x41, size).Select(i => (byte)i).ToArray();
			fixture.bus.module.SetObject(0x2001, 0, value);

			int length;
			byte[] buffer;
			Assert.Equal(Result.Success, CANopen.ReadDictionaryObject(1, 0x2001, 0, out length, out buffer));
			Assert.Equal(size, length);
			Assert.Equal(value, buffer);
		}

		[Fact]
		public void CanLogParsesAFileAndStepsOneFrameAtATime()
		{
			string path = Path.Combine(Path.GetTempPath(), "CanTests.log");
			// Three frames: a ';' comment line and a blank line are skipped, and a comma works as
			// a separator. Times 0, 10 and 20 make totalTime 20.
			File.WriteAllText(path, "; a comment\n0 123 2 01 02\n\n10 18FF0001 3 AA BB CC\n20,7FF,0\n");
			ushort listener = OpenListener();
			try
			{
				CanLog.fileName = path;
				Assert.True(CanLog.Init());
				Assert.Equal(3, CanLog.messageList.Count);
				// The time is right-aligned to six characters, and an ID over 0x7FF is sent as
				// extended.
				Assert.Equal("    10 18FF0001 3 AA BB CC", CanLog.messageList[1].ToString());
				Assert.Equal(TPCANMessageType.PCAN_MESSAGE_EXTENDED, CanLog.messageList[1].message.MsgType);
				Assert.All(CanLog.messageList, m => Assert.Equal(1, m.message.Port));
				Assert.Equal(20, CanLog.totalTime);

				CanLog.enableTransmit = false;
				foreach (uint id in new uint[] { 0x123, 0x18FF0001 })
				{
					// One step sends one frame; the loop runs Update until the step is used up.
					CanLog.stepForward = 1;
					Stopwatch stopwatch = Stopwatch.StartNew();
					while (CanLog.stepForward > 0 && stopwatch.ElapsedMilliseconds < 2000)
					{
						CanLog.Update();
						Thread.Sleep(1);
					}
					Assert.Equal(id, ReadListener(listener).ID);
				}
				// After two steps, replay stands at the third entry (index 2).
				Assert.Equal(2, CanLog.currentMessage);
			}
			finally
			{
				CanLog.stepForward = 0;
				// Forces the next replay to read its file again instead of reusing this one.
				CanLog.needsInit = true;
				PCANBasic.Uninitialize(listener);
			}
		}

		[Fact]
		public void GeneratedReceiveCodeDecodesAFrameFromTheBusWhileSimulating()
		{
			EditorTests.LoadPartsAndRenderer();
			Design design = new Design();
			DesignMessage message = new DesignMessage();
			message.Type = DesignMessageType.Receive;
			message.ID = 0x18FF0020;
			// Bits 8 to 23 are data bytes 1 and 2, read low byte first: 0x34, 0x12 gives 0x1234.
			message.valueList.Add(new DesignValue { Label = "SPEED", BitOffset = 8, BitCount = 16 });
			message.valueList.Add(new DesignValue { Label = "LEVEL", BitOffset = 28, BitCount = 6 });
			design.messageList.Add(message);
			Wire speed = PublishTests.Input(design, PublishTests.AddPart(design, "VALUE", 300, 100).pinList[0]);
			speed.label = "SPEED";
			Wire level = PublishTests.Input(design, PublishTests.AddPart(design, "VALUE", 300, 300).pinList[0]);
			level.label = "LEVEL";
			Assert.True(DesignMessage.CompileDesignMessages(design));
			Assert.True(Publish.Route(design, null));
			Assert.True(CodeScript.CodeControl.Compile(design, null));

			ushort listener = OpenListener();
			Simulator.active = true;
			try
			{
				PublishTests.Step(design);
				// LEVEL takes the top four bits of 0x50 (0101) and the low two bits of 0xFB (11),
				// giving 110101 = 0x35.
				TPCANMsg msg = new TPCANMsg { ID = 0x18FF0020, MSGTYPE = TPCANMessageType.PCAN_MESSAGE_EXTENDED, LEN = 8, DATA = new byte[] { 0, 0x34, 0x12, 0x50, 0xFB, 0, 0, 0 } };
				Assert.Equal(TPCANStatus.PCAN_ERROR_OK, PCANBasic.Write(listener, ref msg));
				Stopwatch stopwatch = Stopwatch.StartNew();
				// The generated code sees the frame only after the main form has been stepped and
				// the design run again, so both are repeated until SPEED decodes.
				while (speed.simulatorValue != 0x1234 && stopwatch.ElapsedMilliseconds < 2000)
				{
					Simulator.StepMainForm();
					PublishTests.Step(design);
				}
				Assert.Equal(0x1234, speed.simulatorValue);
				// Six bits from bit 28: the top of byte 3 and the bottom of byte 4.
				Assert.Equal(0x35, level.simulatorValue);
			}
			finally
			{
				Simulator.active = false;
				Connect.scriptMessageList.Clear();
				PCANBasic.Uninitialize(listener);
			}
		}

		[Fact]
		public void ScriptFiltersPickFramesByPortAndMask()
		{
			ushort listener = OpenListener();
			Connect.scriptFilterList.Clear();
			Connect.scriptMessageList.Clear();
			try
			{
				// The port 1 filter compares id & 0x780 with 0x180: 0x181 and 0x18A pass, while
				// 0x201 gives 0x200 and is refused.
				Connect.scriptFilterList.Add(new MessageFilter(1, 0x180, 0x780));
				Connect.scriptFilterList.Add(new MessageFilter(2, 0, 0));
				foreach (uint id in new uint[] { 0x181, 0x201, 0x18A })
				{
					TPCANMsg msg = new TPCANMsg { ID = id, MSGTYPE = TPCANMessageType.PCAN_MESSAGE_STANDARD, LEN = 1, DATA = new byte[] { (byte)id, 0, 0, 0, 0, 0, 0, 0 } };
					Assert.Equal(TPCANStatus.PCAN_ERROR_OK, PCANBasic.Write(listener, ref msg));
				}
				Stopwatch stopwatch = Stopwatch.StartNew();
				while (Connect.scriptMessageList.Count < 2 && stopwatch.ElapsedMilliseconds < 2000)
					Connect.StepSimulator();
				// A final step after a pause catches any late frame, so the False checks show that
				// nothing more was queued.
				Thread.Sleep(50);
				Connect.StepSimulator();

				uint id1;
				int bytes;
				byte[] data = new byte[8];
				Assert.True(Simulator.ReceiveCANMessage(1, out id1, out bytes, data));
				Assert.Equal(0x181u, id1);
				Assert.True(Simulator.ReceiveCANMessage(1, out id1, out bytes, data));
				Assert.Equal(0x18Au, id1);
				Assert.Equal(0x8A, data[0]);
				Assert.False(Simulator.ReceiveCANMessage(1, out id1, out bytes, data));
				Assert.False(Simulator.ReceiveCANMessage(2, out id1, out bytes, data));
				// The frame that no filter took still shows up in the general received list.
				Assert.Contains(Connect.receivedMessageList, m => m.ID == 0x201);
			}
			finally
			{
				Connect.scriptFilterList.Clear();
				Connect.receivedMessageList.Clear();
				PCANBasic.Uninitialize(listener);
			}
		}
	}
}
