/*
 * Tests production file formats and tools. It covers Intel HEX save and load across 64 KB
 * boundaries with checksum checks, and the EEP configurator's generate, reset and reopen cycle. It
 * also writes PKU designs to hex and reads them back, and checks the indent-keeping script reader.
 * Load clears FileCache before every read of a test file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CANcreate.Designer;
using Xunit;

namespace CANcreate.Tests
{
	public class ProductionTests
	{
		static string TempFile(string name)
		{
			return Path.Combine(Path.GetTempPath(), "ProductionTests." + name);
		}

		static IntelHex Load(string fileName, bool checkChecksum = true)
		{
			FileCache.Clear();
			return IntelHex.LoadIntelHexFile(fileName, false, checkChecksum);
		}

		[Fact]
		public void IntelHexRoundTripsAcross64KAndRejectsABadChecksum()
		{
			string fileName = TempFile("hex");
			IntelHex hex = new IntelHex();
			// Addresses 0x1FFFC to 0x20003 straddle 0x20000, so the saved file needs extended
			// linear address records for upper words 0001 and 0002.
			for (int address = 0x1FFFC; address < 0x20004; address++)
				hex.SetByte(address, (byte)address, false);
			hex.SetUInt32(0, 0x12345678);
			Assert.True(hex.SaveIntelHexFile(fileName, false));

			string[] lines = File.ReadAllLines(fileName);
			// Each record's last byte brings the sum of its bytes to zero modulo 256:
			// 02+00+00+04+00+01 = 07, so the checksum is F9.
			Assert.Contains(":020000040001F9", lines);
			Assert.Contains(":020000040002F8", lines);
			Assert.Equal(":00000001FF", lines.Last());
			IntelHex loaded = Load(fileName);
			Assert.Equal(hex.contents, loaded.contents);
			// The EEPROM offset skips byte 0, so the UInt32 sits at 1..4.
			Assert.Equal(0x78, loaded.GetByte(1, false));

			// Putting 00 in place of the first line's checksum breaks it. A checked load then
			// returns null, while an unchecked one still loads.
			lines[0] = lines[0].Substring(0, lines[0].Length - 2) + "00";
			File.WriteAllLines(fileName, lines);
			Assert.Null(Load(fileName));
			Assert.NotNull(Load(fileName, false));
		}

		[Fact]
		public void EepConfiguratorGeneratesAndReadsBackItsFields()
		{
			string fileName = TempFile("eep");
			EepConfigForm form = new EepConfigForm();
			try
			{
				form.Show();
				Application.DoEvents();
				EepVariable[] variables = form.variableList.ToArray();
				Assert.Contains(variables, v => v.type == EepVariableType.DropList);
				Assert.Equal(33u, variables[0].GetValue());
				foreach (EepVariable variable in variables)
				{
					// Drop lists take their last entry. Text fields take 0x12345678 cut to the
					// variable's size by the shift, so a 2-byte field gets 0x1234 and a 4-byte
					// field the whole value.
					if (variable.type == EepVariableType.DropList)
						variable.comboBox.SelectedIndex = variable.comboBox.Items.Count - 1;
					else
						variable.textBox.Text = "0x" + (0x12345678 >> (32 - variable.bytes * 8)).ToString("X");
				}
				uint[] values = variables.Select(v => v.GetValue()).ToArray();
				Invoke(form, "GenerateEep", fileName);
				// Resetting to defaults between writing and opening proves the values come back
				// from the file, not from the form.
				Invoke(form, "setDefaultsButton_Click", null, EventArgs.Empty);
				Assert.Equal(33u, variables[0].GetValue());
				Invoke(form, "OpenEep", fileName);
				Assert.Equal(values, variables.Select(v => v.GetValue()).ToArray());
				Assert.Equal(0x78, Load(fileName).GetByte(variables.Last().address, false));
			}
			finally
			{
				form.Close();
			}
		}

		static void Invoke(Form form, string method, params object[] args)
		{
			form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
		}

		static string Export(PkuDesign design)
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			design.ExportToText(writer);
			writer.Flush();
			// Lines starting with Date are dropped, so two exports made at different moments
			// compare equal.
			return String.Join("\n", Encoding.UTF8.GetString(stream.ToArray()).Split('\n').Where(line => !line.StartsWith("Date")));
		}

		[Fact]
		public void PkuDesignRoundTripsThroughAHexFile()
		{
			string fileName = TempFile("pku.eep");
			PkuDesign design = new PkuDesign();
			design.moduleID = 0x1234;
			design.transmitCanID = 0x18FF1122;
			design.canSpeed = CanSpeeds.Speed500;
			design.switchCount = 3;
			design.GetSwitch(2).radioControlMask = 0x0A5;
			PkuState state = design.GetState(9);
			state.appliesToSwitch = 0x0004;
			state.transmitCondition = PkuCondition.On2;
			state.primaryColor = 12;
			state.style = (int)PkuStateStyle.Pulse;
			state.useBacklightBrightness = true;
			design.GetColor(20).R = 40;
			design.auxOutput[5] = 3;

			IntelHex hex = new IntelHex();
			Assert.True(design.DesignToHex(hex));
			Assert.True(hex.SaveIntelHexFile(fileName));
			PkuDesign loaded = new PkuDesign();
			Assert.True(loaded.HexToDesign(Load(fileName)));

			Assert.Equal(0x1234, loaded.moduleID);
			Assert.Equal(40, loaded.GetColor(20).R);
			Assert.Equal(state.GetDescription(), loaded.GetState(9).GetDescription());
			// Comparing the full text exports covers every field, not only the ones asserted
			// above.
			Assert.Equal(Export(design), Export(loaded));
		}

		[Fact]
		public void ReadScriptKeepsIndentsAndDropsComments()
		{
			var commands = ModuleProgramForm.ReadScript(new[] {
				"; keypad test",
				"PART 1234-01",
				"  IF PASS ; checked",
				"    SET SPEED 250",
				"",
				"  END" });
			// Each command shows as indent:command:argument. Blank and comment-only lines stay as
			// empty entries with indent 0, and a trailing ; comment is dropped.
			Assert.Equal(new[] { "0:[null]:[null]", "0:PART:1234-01", "2:IF:PASS", "4:SET:SPEED 250", "0:[null]:[null]", "2:END:[null]" },
				commands.Select(c => c.ToString()));
			// GetCommandText puts the indent back in front of the command word.
			Assert.Equal("    SET", commands[3].GetCommandText());
		}
	}
}
