using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace CANcreate.Tests
{
	public class EditorTests : IDisposable
	{
		/// <summary>A design window driven by the mouse and key events the program handles.</summary>
		class Doc : DocForm
		{
			public Design Design { get { return (Design)typeof(DocForm).GetField("design", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); } }
			public void MoveTo(int x, int y, MouseButtons button = MouseButtons.None) { OnMouseMove(new MouseEventArgs(button, 0, x, y, 0)); }
			public void Press(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
			public void Release(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
			public void ClickAt(int x, int y) { MoveTo(x, y); Press(x, y); Release(x, y); }
			public void Key(Keys key) { Message msg = new Message(); ProcessCmdKey(ref msg, key); }
			public void Drag(int x1, int y1, int x2, int y2) { MoveTo(x1, y1); Press(x1, y1); MoveTo(x2, y2, MouseButtons.Left); Release(x2, y2); }
		}

		static readonly string twoParts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "TwoParts.ccs");

		public EditorTests()
		{
			LoadPartsAndRenderer();
			Program.mainForm = new MainForm();
			Settings.maxUndo = 50;
			Global.placePartRotation = 0;
			Global.placePartFlip = false;
			Global.toolMode = ToolMode.Select;
		}

		/// <summary>Loads the part database and starts the renderer, as MainForm does, once for all tests.</summary>
		internal static void LoadPartsAndRenderer()
		{
			if (Database.partList.Count == 0)
				Database.LoadDatabase();
			if (Render.graphicsDevice == null)
			{
				Render.graphicsDevice = new Microsoft.Xna.Framework.Graphics.GraphicsDevice(1, 1);
				Render.spriteBatch = new Microsoft.Xna.Framework.Graphics.SpriteBatch(Render.graphicsDevice);
				Tex.LoadTextures();
				Render.font1.Init();
			}
		}

		public void Dispose()
		{
			Program.mainForm.Dispose();
		}

		static Doc Open(string filename)
		{
			Doc doc = new Doc();
			doc.filename = filename;
			Assert.True(doc.Open());
			return doc;
		}

		/// <summary>The live parts (name, place, pins and the wire each pin is on) and wires, one a line.</summary>
		static string Describe(Design design)
		{
			var wires = design.wireList.Where(w => !w.isDeleted).ToList();
			StringBuilder text = new StringBuilder();
			foreach (Part part in design.partList.Where(p => !p.isDeleted))
				text.AppendLine(string.Format("{0} at {1} r{2} f{3}: {4}", part.name, part.position, part.rotation, part.flip,
					string.Join(" ", part.pinList.Select(pin => pin.position + "->" + wires.IndexOf(pin.connectedWire)))));
			foreach (Wire wire in wires)
				text.AppendLine(wire.label + ": " + string.Join(" ", wire.segmentList.Where(s => !s.isDeleted).Select(s => s.start + ".." + s.finish)));
			return text.ToString();
		}

		/// <summary>Every connected pin is on a live wire that has a live segment ending at the pin.</summary>
		static void AssertNetsConsistent(Design design)
		{
			foreach (Part part in design.partList.Where(p => !p.isDeleted))
				foreach (Pin pin in part.pinList.Where(p => p.connectedWire != null))
				{
					Assert.False(pin.connectedWire.isDeleted);
					Assert.Contains(pin.connectedWire.segmentList, s => !s.isDeleted && (s.start == pin.position || s.finish == pin.position));
				}
		}

		[Fact]
		public void OpenSaveAndReopenGiveTheSamePartsPinsAndWires()
		{
			string copy = Path.Combine(Path.GetTempPath(), "EditorTests.TwoParts.ccs");
			using (Doc doc = Open(twoParts))
			{
				Design design = doc.Design;
				Assert.Equal(new[] { "AND2", "NOT" }, design.partList.Select(p => p.name));
				Assert.Single(design.wireList);
				Assert.Same(design.wireList[0], design.partList[0].pinList[2].connectedWire);
				Assert.Same(design.wireList[0], design.partList[1].pinList[0].connectedWire);
				Assert.False(doc.documentChanged);

				doc.filename = copy;
				// A label beyond Latin-1 is saved and read back whole.
				design.wireList[0].label = "Δp";
				Assert.True(doc.Save(false, true));
				using (Doc reopened = Open(copy))
					Assert.Equal(Describe(design), Describe(reopened.Design));

				// A stray close tag after the design is stepped over, not read again forever.
				File.AppendAllText(copy, "</Design>\n");
				Assert.True(System.Threading.Tasks.Task.Run(() => Parse.ParseDocument(copy)).Wait(5000));
				using (Doc reopened = Open(copy))
					Assert.Equal(Describe(design), Describe(reopened.Design));

				// A file saved one byte per char before is still read as Latin-1.
				File.WriteAllText(copy, File.ReadAllText(copy).Replace("Δp", "°p"), Encoding.GetEncoding("iso-8859-1"));
				using (Doc reopened = Open(copy))
					Assert.Equal("°p", reopened.Design.wireList[0].label);
			}
			File.Delete(copy);

			// Routing an untitled design with autosave on writes no file and leaves it changed.
			using (Doc doc = Open(twoParts))
			{
				doc.filename = "Untitled";
				Settings.autoSaveAfterRoute = true;
				try
				{
					Assert.True(Publish.Route(doc.Design, doc));
				}
				finally
				{
					Settings.autoSaveAfterRoute = false;
				}
				Assert.True(doc.documentChanged);
				Assert.False(File.Exists("Untitled"));
			}
		}

		[Fact]
		public void FindCentresTheMatchAtTheZoom()
		{
			using (Doc doc = Open(twoParts))
			{
				doc.ClientSize = new System.Drawing.Size(400, 300);
				doc.Design.zoomLevel = 0.5f;
				doc.SetScrollSizes();
				doc.findText = "NOT";
				doc.ResetFind();
				doc.ConductFind();
				Assert.True(doc.showFind);
				Assert.Equal((int)(doc.showFindPosition.X * 0.5f) - 200, -doc.AutoScrollPosition.X);
			}
		}

		[Fact]
		public void PlacingAPartAndDrawingAWireToItsPinConnectsThem_AndUndoGoesBack()
		{
			using (Doc doc = new Doc())
			{
				Design design = doc.Design;
				Global.toolMode = ToolMode.DrawPart;
				doc.ClickAt(300, 300);
				Part part = design.partList.Single();
				Assert.Equal(Database.partList[0].name, part.name);
				Assert.True(part.IsPointInPart(new Position(300, 300)));
				string placed = Describe(design);

				Pin pin = part.pinList[0];
				Global.toolMode = ToolMode.DrawWire;
				doc.ClickAt(pin.position.X - 50, pin.position.Y);
				doc.ClickAt(pin.position.X, pin.position.Y);
				Assert.Equal(DragMode.None, doc.drawWireMode);
				Wire wire = design.wireList.Single();
				Assert.Same(wire, pin.connectedWire);
				Assert.Contains(wire.segmentList, s => s.start == pin.position || s.finish == pin.position);
				Assert.True(doc.documentChanged);

				doc.Undo();
				Assert.Equal(placed, Describe(design));
				doc.Undo();
				Assert.Equal("", Describe(design));
			}
		}

		[Fact]
		public void CutPasteAndDeleteKeepNetsConsistent()
		{
			using (Doc doc = Open(twoParts))
			{
				Design design = doc.Design;
				doc.Drag(100, 100, 600, 400);
				Assert.True(design.partList.All(p => p.isSelected));

				doc.Copy();
				doc.Delete();
				Assert.Equal("", Describe(design));
				Assert.True(design.partList.All(p => p.isDeleted));

				// The pasted copy follows the mouse until a click drops it, then its pins connect.
				doc.MoveTo(200, 230);
				doc.Paste();
				doc.MoveTo(200, 530);
				doc.ClickAt(200, 530);
				Assert.False(design.pasteMode);
				Part and = design.partList.Single(p => !p.isDeleted && p.name == "AND2");
				Part not = design.partList.Single(p => !p.isDeleted && p.name == "NOT");
				Assert.Equal(new Position(200, 530), and.position);
				Assert.NotNull(and.pinList[2].connectedWire);
				Assert.Same(and.pinList[2].connectedWire, not.pinList[0].connectedWire);
				AssertNetsConsistent(design);

				// Deleting a segment splits the net: the output is left on no wire.
				doc.ClickAt(800, 800);
				doc.ClickAt(300, 540);
				doc.Delete();
				Assert.Null(and.pinList[2].connectedWire);
				AssertNetsConsistent(design);

				// Deleting a part leaves the other one on the wire.
				doc.Undo();
				and = design.partList.Single(p => !p.isDeleted && p.name == "AND2");
				Assert.NotNull(and.pinList[2].connectedWire);
				doc.ClickAt(800, 800);
				doc.ClickAt(220, 545);
				doc.Delete();
				Assert.Equal(new[] { "NOT" }, design.partList.Where(p => !p.isDeleted).Select(p => p.name));
				Assert.NotNull(design.partList.Single(p => !p.isDeleted).pinList[0].connectedWire);
				AssertNetsConsistent(design);
			}
		}

		[Fact]
		public void RotateMovesThePins()
		{
			using (Doc doc = Open(twoParts))
			{
				Part and = doc.Design.partList[0];
				Assert.Equal(new Position(200, 230), and.position);
				doc.MoveTo(220, 245);
				doc.Key(Keys.R);

				// A quarter turn clockwise: the inputs on the left edge go to the top, the output to the bottom.
				Assert.Equal(1, and.rotation);
				Assert.Equal(new[] { new Position(220, 230), new Position(210, 230), new Position(220, 270) }, and.pinList.Select(p => p.position));
				Assert.Null(and.pinList[2].connectedWire);

				for (int i = 0; i < 3; i++)
					doc.Key(Keys.R);
				Assert.Equal(new[] { new Position(200, 240), new Position(200, 250), new Position(240, 240) }, and.pinList.Select(p => p.position));
				Assert.Same(doc.Design.wireList[0], and.pinList[2].connectedWire);
			}
		}
	}
}
