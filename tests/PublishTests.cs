/*
 * Tests routing, simulation, script publishing and image export on small designs built in code.
 * AddPart, Connect and Input place parts and join pins with wires. Publish.Route orders the parts
 * and gives each wire a memory slot, and Step then runs one simulator step over the routed design.
 * The constructor loads the part list and renderer for each test instance first.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CANcreate.Tests
{
	public class PublishTests
	{
		public PublishTests()
		{
			// The simulated display draws through the renderer.
			EditorTests.LoadPartsAndRenderer();
		}

		internal static Part AddPart(Design design, string name, int x, int y)
		{
			Part part = design.CreatePart();
			part.SetName(name);
			part.Init();
			part.position = new Position(x, y);
			return part;
		}

		static Wire Connect(Design design, Pin from, Pin to)
		{
			// Draws one wire from pin to pin, and the assert checks that it joined both.
			design.AddWire(from.position, to.position, DragMode.Horizontal);
			Assert.Same(from.connectedWire, to.connectedWire);
			return from.connectedWire;
		}

		/// <summary>A wire on the input pin with nothing driving it, so a test sets its value.</summary>
		internal static Wire Input(Design design, Pin pin)
		{
			// Starts 20 units left of the pin, so the wire's far end is free and a test sets its
			// value directly.
			design.AddWire(pin.position - new Position(20, 0), pin.position, DragMode.Horizontal);
			return pin.connectedWire;
		}

		[Fact]
		public void RouteOrdersPartsAndAssignsWireMemory()
		{
			Design design = new Design();
			Part value = AddPart(design, "VALUE", 500, 300);
			Part and = AddPart(design, "AND2", 500, 100);
			Part not = AddPart(design, "NOT", 300, 100);
			Part constant = AddPart(design, "CONSTANT", 100, 300);
			Part source = AddPart(design, "TRUE", 100, 100);
			Wire a = Connect(design, source.pinList[0], not.pinList[0]);
			Wire b = Connect(design, not.pinList[1], and.pinList[0]);
			Wire c = Connect(design, constant.pinList[0], value.pinList[0]);

			Assert.True(Publish.Route(design, null));

			// Sources first, then parts whose inputs are ready, display elements last.
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, new[] { constant.route, source.route, not.route, and.route, value.route });
			Assert.Equal(MemoryType.Boolean, a.memoryType);
			Assert.Equal(MemoryType.Int32, c.memoryType);
			// Boolean and Int32 wires are numbered separately: a and b take Boolean 0 and 1, while
			// c takes Int32 0.
			Assert.Equal(new[] { 0, 1, 0 }, new[] { a.memoryIndex, b.memoryIndex, c.memoryIndex });
		}

		internal static void Step(Design design)
		{
			// The simulator steps whichever design is set here.
			Simulator.design = design;
			Simulator.StepDocForm();
		}

		[Fact]
		public void SimulatorGivesAndCounterAndTimerTruth()
		{
			Design design = new Design();
			Part and = AddPart(design, "AND2", 100, 100);
			Part counter = AddPart(design, "COUNTER", 100, 300);
			Part timer = AddPart(design, "TIMER", 100, 500);
			timer.timer = 100;
			Wire a = Input(design, and.pinList[0]), b = Input(design, and.pinList[1]);
			Wire clock = Input(design, counter.pinList[0]), reset = Input(design, counter.pinList[2]);
			Wire andOut = Connect(design, and.pinList[2], AddPart(design, "NOT", 400, 100).pinList[0]);
			Wire count = Connect(design, counter.pinList[5], AddPart(design, "VALUE", 400, 300).pinList[0]);
			Wire pulse = Connect(design, timer.pinList[0], AddPart(design, "NOT", 400, 500).pinList[0]);
			Assert.True(Publish.Route(design, null));
			// Each step advances simulated time by 30 ms, and this first step runs with every
			// input at 0.
			Simulator.timeElapsedPerStep = 30;
			Step(design);

			// With a at 1 and b still 0 the AND gives 0, and once both are 1 it gives 1.
			a.simulatorValue = 1;
			Step(design);
			Assert.Equal(0, andOut.simulatorValue);
			b.simulatorValue = 1;
			Step(design);
			Assert.Equal(1, andOut.simulatorValue);

			// The counter counts rising clock edges only; reset clears it.
			int[] counts = new int[4];
			// The clock goes 1, 0, 1, 0, so rising edges at the first and third steps give counts
			// 1, 1, 2, 2.
			for (int i = 0; i < 4; i++)
			{
				clock.simulatorValue = i % 2 == 0 ? 1 : 0;
				Step(design);
				counts[i] = count.simulatorValue;
			}
			Assert.Equal(new[] { 1, 1, 2, 2 }, counts);
			reset.simulatorValue = 1;
			Step(design);
			Assert.Equal(0, count.simulatorValue);

			// A 100 ms timer stepped by 30 ms pulses on steps 4, 7 and 10; these are steps 9 to 11.
			int[] pulses = new int[3];
			// Eight steps have run so far: one at the start, two for the AND, four for the counter
			// and one for reset.
			for (int i = 0; i < 3; i++)
			{
				Step(design);
				pulses[i] = pulse.simulatorValue;
			}
			Assert.Equal(new[] { 0, 1, 0 }, pulses);
		}

		[Fact]
		public void PublishWritesOneScriptLinePerPartInRouteOrder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "PublishTests");
			Directory.CreateDirectory(folder);
			Design design = new Design();
			Part not = AddPart(design, "NOT", 300, 100);
			Part source = AddPart(design, "TRUE", 100, 100);
			Connect(design, source.pinList[0], not.pinList[0]);
			Connect(design, not.pinList[1], AddPart(design, "NOT", 500, 100).pinList[0]);
			design.publishFileName = Path.Combine(folder, "start.csc");

			Publish.design = design;
			Publish.progressBar = new ProgressBar();
			// PublishDesign reads the design and progress bar from Publish's static fields, set
			// just above.
			Assert.True(Publish.PublishDesign(null));

			// The expected lines follow route order, TRUE then each NOT. The file is read under an
			// upper-case name although publishFileName is lower case.
			Assert.Equal(new[] { "; CANcreate Script File", "#RES 320,240", "TRU 0", "NOT 0 1", "NOT 1 -1" },
				File.ReadAllLines(Path.Combine(folder, "START.CSC")));
		}

		[Fact]
		public void PublishedImagesAreScaledAndWrittenByTheirExtension()
		{
			string folder = Path.Combine(Path.GetTempPath(), "PublishTests");
			Directory.CreateDirectory(folder);
			MyImage image = new MyImage();
			image.filename = Path.Combine(folder, "source.png");
			using (System.Drawing.Bitmap source = new System.Drawing.Bitmap(4, 2))
			{
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(source))
					graphics.Clear(System.Drawing.Color.White);
				source.Save(image.filename, System.Drawing.Imaging.ImageFormat.Png);
			}

			// Only BMT passes true, through name.EndsWith("T"). Each file is scaled from the 4 by
			// 2 source to 8 by 4.
			foreach (string name in new[] { "A.BMP", "A.BMT", "A.PNG" })
			{
				Assert.True(Library.SaveBitmapImage(image, Path.Combine(folder, name), name.EndsWith("T"), 8, 4));
				byte[] bytes = File.ReadAllBytes(Path.Combine(folder, name));
				// PNG files start with byte 0x89 and BMP files with B, so the first byte shows
				// which format was written.
				Assert.Equal(name.EndsWith("PNG") ? 0x89 : (byte)'B', bytes[0]);
				using (System.Drawing.Bitmap written = new System.Drawing.Bitmap(Path.Combine(folder, name)))
				{
					Assert.Equal(new System.Drawing.Size(8, 4), written.Size);
					// A white image stays white up to its corners: nothing from outside it is blended in.
					Assert.Equal(System.Drawing.Color.White.ToArgb(), written.GetPixel(0, 0).ToArgb());
					Assert.Equal(System.Drawing.Color.White.ToArgb(), written.GetPixel(7, 3).ToArgb());
				}
			}
		}
	}
}
