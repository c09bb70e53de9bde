/*
 * Tests the script language end to end. Sample programs are compiled into a design, reset, and run
 * through Init and a number of Update calls, and their System.Trace output is read from a fresh
 * TraceForm. Other tests read globals straight from script memory and check the error text, line
 * and column of failed compiles. One exports a compiled script to a file, imports it into a new
 * Script and runs it there.
 */
using System.IO;
using System.Linq;
using CodeScript;
using Xunit;

namespace CANcreate.Tests
{
	public class ScriptTests
	{
		/// <summary>
		/// Init traces total 1+4+9+16+25 = 55 and 5! = 120. Five Updates then trace less, less,
		/// three, more, more as count goes from 1 to 5.
		/// </summary>
		const string Sample1 = @"#define LIMIT 5
int count = 0, total;
char buf[32];
int Square(int v) { return v * v; }
int Fact(int n) { if (n <= 1) return 1; return n * Fact(n - 1); }
void Init() { int i; total = 0; for (i = 1; i <= LIMIT; i++) { total += Square(i); }
  Text.Format(buf, ""total=%d fact=%d"", total, Fact(5)); System.Trace(buf); }
void Update() { count++; if (count == 3) System.Trace(""three""); else if (count > 3) System.Trace(""more""); else System.Trace(""less""); }
";

		/// <summary>
		/// a = 2+6+8+10 = 26, as continue skips i = 4, and b = 10+20-1 = 29. c = 5 from the goto
		/// loop, d = 7, and e = 0x13 &lt;&lt; 1 = 38.
		/// </summary>
		const string Sample2 = @"#define STEP 2
int a, b, c, d, e; char msg[40];
int Classify(int v) { switch (v) { case 1: return 10; case 2: case 3: return 20; default: break; } return -1; }
void Init() { int i = 0; do { i += STEP; if (i == 4) continue; a += i; } while (i < 10);
  b = Classify(1) + Classify(3) + Classify(7); i = 0;
again: i++; if (i < 5) goto again; c = i;
  while (1) { d++; if (d >= 7) break; } e = (0x10 | 3) << 1;
  Text.Format(msg, ""a=%d b=%d c=%d d=%d e=%d"", a, b, c, d, e); System.Trace(msg); }
void Update() { }
";

		/// <summary>Compiles as Design > Compile does, then runs Init once and Update as each simulator step does.</summary>
		static Design Run(string code, int updates, out string[] trace)
		{
			Design design = new Design();
			design.codeScript = code;
			Global.traceForm = new TraceForm();
			try
			{
				// The assert message lists every result text, so a failed compile shows why.
				Assert.True(CodeControl.Compile(design, null), string.Join("\n", Results.resultTextList.Select(r => r.text)));
				Assert.True(CodeControl.SimulateReset(design));
				Assert.True(CodeControl.SimulateScript(design, "Init"));
				for (int i = 0; i < updates; i++)
					Assert.True(CodeControl.SimulateScript(design, "Update"));
				trace = Global.traceForm.messageList.Items.Cast<string>().ToArray();
			}
			finally
			{
				Global.traceForm.Dispose();
				Global.traceForm = null;
			}
			return design;
		}

		static int GlobalValue(Design design, string name)
		{
			Variable variable = design.script.globalScope.GetVariableWithName(name, false);
			// Reads typeSize bytes at the variable's address.
			return design.script.memory.GetValue(variable.address, variable.typeSize);
		}

		[Fact]
		public void SampleProgramsTraceTheirResults()
		{
			Run(Sample1, 5, out string[] trace);
			Assert.Equal(new[] { "total=55 fact=120", "less", "less", "three", "more", "more" }, trace);
			Run(Sample2, 1, out trace);
			Assert.Equal(new[] { "a=26 b=29 c=5 d=7 e=38" }, trace);
		}

		[Fact]
		public void IncrementsWhileAndChainedAssignmentsGiveTheirValues()
		{
			Design design = Run(@"int x=10,y,z; int n, k; int a, b, c, q, r; char buf[8];
void Init() { char* p = buf; y = x++; z = ++x; n=3; while (n--) k++; a = b = c = 7; if ((q = 5) == 5) r = 1; p[1] = 'Y'; p[0] = 'X'; }
void Update() { }", 0, out _);
			// y takes x before x++ (10) and z after ++x (12). while (n--) runs for 3, 2 and 1, so
			// k is 3 and n ends at -1.
			foreach (var expected in new[] { ("x", 12), ("y", 10), ("z", 12), ("k", 3), ("n", -1), ("a", 7), ("b", 7), ("c", 7), ("q", 5), ("r", 1) })
				Assert.True(expected.Item2 == GlobalValue(design, expected.Item1), expected.Item1 + " = " + GlobalValue(design, expected.Item1));
			Variable buf = design.script.globalScope.GetVariableWithName("buf", false);
			// Two bytes from buf, read low byte first, give 'X' | 'Y' << 8, and the third byte is
			// still 0.
			Assert.Equal('X' | 'Y' << 8, design.script.memory.GetValue(buf.address, 2));
			Assert.Equal(0, design.script.memory.GetValue(buf.address + 2, 1));
		}

		[Fact]
		public void SyntaxErrorIsReportedWithItsLineAndColumn()
		{
			Design design = new Design();
			design.codeScript = "int a;\nvoid Init() {\n  a = 3 +;\n}\nvoid Update() { }\n";
			Assert.False(CodeControl.Compile(design, null));
			Assert.False(design.compiled);
			// Simulate and Publish find no half-built script to run.
			Assert.Null(design.script);
			ResultText error = Results.resultTextList.First(r => r.error);
			// Column 5, counted from 1, is the = in "  a = 3 +;".
			Assert.Equal("Error: Assignment missing right value [Line 3, Column 5]", error.text);
			Assert.Equal(3, error.line);
			Assert.Equal(5, error.column);

			// A semicolon inside an open parenthesis: the missing ")" is reported on its own line.
			design.codeScript = "int fib[4];\nvoid Init() {\n  fib[1] = (1;\n  fib[2] = 1;\n}\nvoid Update() { }\n";
			Assert.False(CodeControl.Compile(design, null));
			error = Results.resultTextList.First(r => r.error);
			// Column 14 is the semicolon in "  fib[1] = (1;".
			Assert.Equal("Error: Expecting \")\" [Line 3, Column 14]", error.text);

			// A decimal constant past 32 bits is an error, not a zero.
			design.codeScript = "int a;\nvoid Init() { a = 4294967296; }\nvoid Update() { }\n";
			Assert.False(CodeControl.Compile(design, null));
			// 4294967296 is 2^32, one past the largest 32-bit unsigned value.
			Assert.StartsWith("Error: Invalid decimal constant!", Results.resultTextList.First(r => r.error).text);
		}

		[Fact]
		public void ExportedScriptImportsAndRuns()
		{
			Design design = Run(Sample1, 0, out _);
			Assert.True(Interpret.InitScript(design.script));
			string file = Path.GetTempFileName();
			try
			{
				Assert.True(Export.ExportScript(design.script, file));
				// exportSize must match the bytes actually written.
				Assert.Equal(new FileInfo(file).Length, Export.exportSize);
				Script script = new Script(null);
				Assert.True(Export.ImportScript(script, file));
				// Names are sorted on both sides, so the method order in the imported script does
				// not matter.
				Assert.Equal(new[] { "Square", "Fact", "Init", "Update" }.OrderBy(n => n), script.methodList.Select(m => m.name).OrderBy(n => n));
				Global.traceForm = new TraceForm();
				foreach (string name in new[] { "Init", "Update", "Update", "Update" })
					Assert.True(Interpret.CallMethod(script, script.methodList.Find(m => m.name == name), script.memory, new Frame(0), false));
				// Init and three Updates give the same first four lines as the compiled run.
				Assert.Equal(new[] { "total=55 fact=120", "less", "less", "three" }, Global.traceForm.messageList.Items.Cast<string>());
			}
			finally
			{
				File.Delete(file);
				// traceForm can still be null here when a check fails before the new form is made.
				Global.traceForm?.Dispose();
				Global.traceForm = null;
			}
		}
	}
}
