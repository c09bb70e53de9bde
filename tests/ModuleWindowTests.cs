/*
 * Drives each module window against a simulated CAN module on a virtual bus, through the windows'
 * own private controls and handlers. The ModuleWindowBus fixture starts the bus once for the
 * class, points the program's connection at its port and shares the module with every test. Tests
 * show a form, then set controls or call handlers by reflection. They poll with WaitFor while
 * pumping messages until the module's registers or the form's message list show the result. Each
 * test closes its form and puts back any module field it changed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CANcreate.Tests
{
	/// <summary>The virtual bus with the stand-in module, and the program connected to it.</summary>
	public class ModuleWindowBus : IDisposable
	{
		public readonly CanBus.Module module = new CanBus.Module();
		readonly CanBus.Bus bus;

		public ModuleWindowBus()
		{
			Settings.registryKey = @"Software\CANcreate.Tests";
			Settings.Init();
			Settings.logFileName = Path.Combine(Path.GetTempPath(), "CANcreate.Tests.Log.txt");
			// A free port of its own, so other tests and programs on this machine keep their bus.
			bus = new CanBus.Bus(0, module);
			bus.Start();
			// Connect.Init reads this variable to find the bus, and closing first drops any
			// connection still open from earlier.
			Environment.SetEnvironmentVariable("CANBUS_PORT", bus.port.ToString());
			Connect.Close(false);
			Assert.True(Connect.Init());
		}

		public void Dispose()
		{
			// The program's connection is closed before the bus stops under it.
			Connect.Close(false);
			bus.Stop();
		}
	}

	/// <summary>Each module window, opened and used through its own code against the stand-in module.</summary>
	public class ModuleWindowTests : IClassFixture<ModuleWindowBus>
	{
		/// <summary>
		/// Reaches the designer's private controls and event handlers by reflection.
		/// </summary>
		const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		readonly CanBus.Module module;

		public ModuleWindowTests(ModuleWindowBus bus)
		{
			module = bus.module;
		}

		/// <summary>Describes the stand-in module to the program, as Modules.xml does, and gives it that ID.</summary>
		void UseModule(int id, Action<ModuleInfo> setup)
		{
			ModuleInfo info = new ModuleInfo { moduleID = id, module = "TEST" + id, description = "Test module " + id };
			setup(info);
			// Any earlier entry for the same ID is replaced in both the dictionary and the list,
			// so running UseModule again leaves one entry.
			ModuleInfo.infoDictionary[id] = info;
			ModuleInfo.infoList.RemoveAll(i => i.moduleID == id);
			ModuleInfo.infoList.Add(info);
			module.moduleID = id;
		}

		static T Open<T>(T form) where T : Form
		{
			form.Show();
			// Pumps messages for 200 ms, so whatever the form queued while loading is handled
			// before the test touches it.
			Pump(200);
			return form;
		}

		static void Pump(int ms)
		{
			// The condition is never true, so this always runs the full time.
			WaitFor(() => false, ms);
		}

		/// <summary>
		/// Polls done while pumping messages every 2 ms. It returns false at the timeout instead of
		/// throwing, which is why callers wrap it in Assert.True.
		/// </summary>
		static bool WaitFor(Func<bool> done, int ms = 3000)
		{
			Stopwatch stopwatch = Stopwatch.StartNew();
			while (!done())
			{
				if (stopwatch.ElapsedMilliseconds > ms) return false;
				Application.DoEvents();
				Thread.Sleep(2);
			}
			return true;
		}

		static T Get<T>(object form, string field)
		{
			// A misspelled field name gives null from GetField and so an exception here.
			return (T)form.GetType().GetField(field, members).GetValue(form);
		}

		static void Click(object form, string handler)
		{
			// Calls the handler as a click would, with a null sender and empty event arguments.
			form.GetType().GetMethod(handler, members).Invoke(form, new object[] { null, EventArgs.Empty });
		}

		static string[] Lines(object form, string listBox = "messageListBox")
		{
			// Items become strings through ToString, so the asserts match the exact text the form
			// added.
			return Get<ListBox>(form, listBox).Items.Cast<object>().Select(item => item.ToString()).ToArray();
		}

		[Fact]
		public void SwitchPanelWritesLedColourAndRelaysAndShowsTheModulesSwitches()
		{
			UseModule(0xF1, info => { info.switches = 8; info.rows = 2; info.ledsPerSwitch = 1; info.outputs = 16; });
			ModuleSwitchForm form = Open(new ModuleSwitchForm());
			try
			{
				// LED #1 is selected when the window opens; full red is 255 in the register's low byte.
				Get<TrackBar>(form, "redTrackBar").Value = 100;
				Assert.Equal(0xFFu, module.ReadRegister(10));

				Get<CheckBox>(form, "relayCheckBox13").Checked = true;
				// Relay 13 is bit 12 of register 0, and 1u << 12 is 0x1000. The test polls for it
				// rather than reading at once.
				Assert.True(WaitFor(() => module.ReadRegister(0) == 1u << 12));

				// Input value 0x05 has bits 0 and 2 set, so switches 1 and 3 show checked and
				// switch 2 does not. The form shows this only as messages are pumped.
				module.SetInput(20, 0x05);
				Assert.True(WaitFor(() => Get<CheckBox>(form, "switchCheckBox3").Checked));
				Assert.True(Get<CheckBox>(form, "switchCheckBox1").Checked);
				Assert.False(Get<CheckBox>(form, "switchCheckBox2").Checked);
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void GuidedTesterWritesTheSerialNumberTypedForABlankModule()
		{
			UseModule(0xF2, info => { info.switches = 2; info.rows = 1; info.ledsPerSwitch = 1; info.serialNumberAddress = 600; });
			ModuleTestForm form = Open(new ModuleTestForm());
			// startButton_Click waits in the serial number dialog, so this timer gives the answer,
			// its ticks running inside that dialog's message loop. Once it finds the dialog, it
			// stops, types the number and closes the dialog with OK.
			System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 20 };
			answer.Tick += delegate
			{
				SerialNumberForm dialog = Application.OpenForms.OfType<SerialNumberForm>().FirstOrDefault();
				if (dialog == null) return;
				answer.Stop();
				dialog.Controls.OfType<TextBox>().Single().Text = "AB1234";
				dialog.DialogResult = DialogResult.OK;
			};
			try
			{
				answer.Start();
				Click(form, "startButton_Click");

				// Registers 600 to 603 give four bytes each in BitConverter's byte order, 16 bytes
				// in all, and trailing zero bytes are trimmed before the compare.
				byte[] serial = Enumerable.Range(600, 4).SelectMany(a => BitConverter.GetBytes(module.ReadRegister(a))).ToArray();
				Assert.Equal("AB1234", Encoding.ASCII.GetString(serial).TrimEnd('\0'));
				Assert.Contains("Serial number written to AB1234.", Lines(form));
				Assert.Contains("Test started.", Lines(form));
				Click(form, "failButton_Click");
				Assert.Contains("Test canceled.", Lines(form));
			}
			finally
			{
				answer.Dispose();
				form.Close();
			}
		}

		[Fact]
		public void WicdEntersCommandModeAndParsesTheSettingsItReadsBack()
		{
			module.moduleID = (int)ModuleID.WICD568;
			module.major = 2;
			ModuleWICDForm form = Open(new ModuleWICDForm());
			try
			{
				// Commands go out 100 ms apart instead of 500, to keep the test short.
				typeof(ModuleWICDForm).GetField("commandDelay", members).SetValue(form, 100);
				Click(form, "enableCommandButton_Click");
				// The form sends the queued commands one per delay. The asserts below expect the
				// values set here back in the settings boxes, with auth 2 shown as WPA2.
				form.commandList.AddRange(new[] { "set ip address 10.1.2.3", "set ip localport 2000", "set wlan ssid Shop", "set wlan auth 2", "get ip", "get wlan" });

				Assert.True(WaitFor(() => (string)Get<ComboBox>(form, "authComboBox").SelectedItem == "WPA2", 5000));
				Assert.Equal("10.1.2.3", Get<TextBox>(form, "ipAddressTextBox").Text);
				Assert.Equal("2000", Get<TextBox>(form, "portTextBox").Text);
				Assert.Equal("Shop", Get<TextBox>(form, "ssidTextBox").Text);
				Assert.True(Get<CheckBox>(form, "commandMode").Checked);
				Assert.Contains("568WICD Responded: v2.0", Lines(form));
				// An ID with no known name shows as Unknown ID and its number in hex, so 0x10
				// gives 10.
				Assert.Equal("Unknown ID 10", Database.GetModuleName((ModuleID)0x10));
				// Firmware 1.3 and later (2.0 here) is a high speed module.
				Assert.True(Get<Button>(form, "setBaud500").Enabled);
			}
			finally
			{
				form.Close();
				// Puts the module back to the major version the other tests expect.
				module.major = 1;
			}
		}

		[Fact]
		public void BleShowsTheModulesAnswerToAdvertise()
		{
			ModuleBLEForm form = Open(new ModuleBLEForm());
			try
			{
				Click(form, "advertiseButton_Click");
				// Lines is read afresh on each poll, since the answer is added to the list as it
				// arrives.
				Assert.True(WaitFor(() => Lines(form).Contains("ADV")));
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void BluetoothShowsUartRepliesAndTheStatusFrame()
		{
			ModuleBluetoothForm form = Open(new ModuleBluetoothForm());
			try
			{
				Click(form, "versionButton_Click");
				// Only the start of the reply line, with the quoted command, is compared.
				Assert.True(WaitFor(() => Lines(form).Any(line => line.StartsWith("Received: \"AT+VERSION?\""))));
				Click(form, "enableDebugButton_Click");
				Assert.True(WaitFor(() => Get<TextBox>(form, "debugTextBox").Text == "1"));
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void Plus1WritesAnIdentifierReadsItBackAndNamesANegativeResponse()
		{
			ModuleDorreviaForm form = Open(new ModuleDorreviaForm());
			try
			{
				ComboBox identifiers = Get<ComboBox>(form, "identifierComboBox");
				TextBox value = Get<TextBox>(form, "valueTextBox");
				identifiers.SelectedIndex = 1;  // Config, 0x102
				Get<TextBox>(form, "lengthTextBox").Text = "2";
				value.Text = "1234";
				Click(form, "writeButton_Click");
				// Cleared so that only the read, not the earlier typed value, can fill the box.
				value.Text = "";
				Click(form, "readButton_Click");

				Assert.Equal("1234", value.Text);
				Assert.Contains("ID 102 written as 1234 to 011.", Lines(form));
				identifiers.SelectedIndex = 2;  // Flash Color, 0x103, never written
				Click(form, "readButton_Click");
				Assert.Contains("Negative response reading ID 103 from 011.", Lines(form));
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void NmeaDecodesTheAddressClaimPgnListAndACommandedAddress()
		{
			// The name bytes and source address 11 are what the module reports in its address
			// claim. The asserted serial number and instances are the form's reading of them.
			module.nmeaName = new byte[] { 0x34, 0x12, 0xE5, 0x00, 0x03, 0x00, 0x00, 0x82 };
			module.sourceAddress = 0x11;
			ModuleNMEAForm form = Open(new ModuleNMEAForm());
			try
			{
				// The window starts on Address Claim (EE00) from address 11.
				Click(form, "requestPgnButton_Click");
				Assert.True(WaitFor(() => Lines(form).Contains("Serial Number = 332340")));
				Assert.Contains("Received address claim from 11.", Lines(form));
				Assert.Contains("Device Instance = 03 (3)", Lines(form));
				Assert.Contains("System Instance = 02 (2)", Lines(form));

				// The PGN list comes back addressed to the tool (F1).
				Get<TextBox>(form, "pgnTextBox").Text = "1EE00";
				Click(form, "requestPgnButton_Click");
				// Only the line's start, with the received frame ID, is compared.
				Assert.True(WaitFor(() => Lines(form).Any(line => line.StartsWith("Received 19EEF111 - 10 - "))));

				Get<TextBox>(form, "commandAddressTextBox").Text = "22";
				Click(form, "commandAddressButton_Click");
				// The module takes the commanded address and claims it, so the finally block puts
				// 11 back for other tests.
				Assert.True(WaitFor(() => Lines(form).Contains("Received address claim from 22.")));
			}
			finally
			{
				form.Close();
				module.sourceAddress = 0x11;
			}
		}

		[Fact]
		public void Mip632LedBoxesWriteTheirRegisters()
		{
			Module632MIPForm form = Open(new Module632MIPForm());
			try
			{
				form.checkBoxList[5].Checked = true;
				Assert.Equal(51u, module.ReadRegister(15));     // brightness 20 of 100
				Click(form, "allOffButton_Click");
				Assert.Equal(0u, module.ReadRegister(15));
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void Mdi750WritesTheTimeAndReadsItBack()
		{
			Module750MDIForm form = Open(new Module750MDIForm());
			try
			{
				// Unchecked so the write uses the typed time and date rather than the computer's
				// clock.
				Get<CheckBox>(form, "useCurrentCheckBox").Checked = false;
				Get<TextBox>(form, "timeTextBox").Text = "9:05:07";
				Get<TextBox>(form, "dateTextBox").Text = "3-4-2025";
				Get<ComboBox>(form, "weekdayComboBox").SelectedIndex = 2;
				Click(form, "writeTimeButton_Click");
				Click(form, "readTimeButton_Click");

				Assert.Contains("Date: 03/04/2025 Tue", Lines(form, "messageBox"));
				// The last seconds digit is left open, so a second passing between the write and
				// the read still matches.
				Assert.Contains(Lines(form, "messageBox"), line => line.StartsWith("Time: 09:05:0"));
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void FileTransferSendsListsAndFetchesAFile()
		{
			// The same temp folders are used on every run, so destination files are deleted first
			// and File.Exists later proves a fresh copy.
			string from = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CANcreate.Tests.Send")).FullName;
			string to = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CANcreate.Tests.Fetch")).FullName;
			File.WriteAllText(Path.Combine(from, "hello.txt"), "Hello from the test, over CAN.\n");
			File.Delete(Path.Combine(to, "hello.txt"));
			ModuleFileForm form = Open(new ModuleFileForm());
			try
			{
				Click(form, "enableButton_Click");
				Get<TextBox>(form, "targetFilePath").Text = "/data";
				Click(form, "setRemotePathButton_Click");
				Assert.True(WaitFor(() => module.remotePath == "/data"));
				// The empty folder's listing must end its receive, or the copy below never starts.
				Click(form, "targetRefresh_Click");

				Get<TextBox>(form, "sourceFilePath").Text = from;
				form.RefreshSourceFiles();
				Get<ListView>(form, "sourceListView").Items[0].Selected = true;
				Click(form, "copyToButton_Click");
				Assert.True(WaitFor(() => Lines(form).Contains("Write file complete successfully.")));

				Click(form, "targetRefresh_Click");
				ListView target = Get<ListView>(form, "targetListView");
				Assert.True(WaitFor(() => target.Items.Count == 1));
				Assert.Equal("hello.txt", target.Items[0].Text);
				// The size column shows the 31 bytes written above: 30 characters and the newline.
				Assert.Equal("31", target.Items[0].SubItems[1].Text);

				Get<TextBox>(form, "sourceFilePath").Text = to;
				target.Items[0].Selected = true;
				Click(form, "copyFromButton_Click");
				Assert.True(WaitFor(() => File.Exists(Path.Combine(to, "hello.txt"))));
				Assert.Equal("Hello from the test, over CAN.\n", File.ReadAllText(Path.Combine(to, "hello.txt")));

				// Over 16 KB the frame IDs wrap at 0x800, as a standard ID must.
				string big = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CANcreate.Tests.Big")).FullName;
				// 20000 bytes in a pattern with period 251, so a block sent twice or out of order
				// would not compare equal.
				byte[] data = Enumerable.Range(0, 20000).Select(i => (byte)(i % 251)).ToArray();
				File.WriteAllBytes(Path.Combine(big, "big.bin"), data);
				File.Delete(Path.Combine(to, "big.bin"));
				Get<TextBox>(form, "sourceFilePath").Text = big;
				form.RefreshSourceFiles();
				Get<ListView>(form, "sourceListView").Items[0].Selected = true;
				Click(form, "copyToButton_Click");
				// The first copy's success line is still in the list, so this waits up to 10 s for
				// a second one.
				Assert.True(WaitFor(() => Lines(form).Count(line => line == "Write file complete successfully.") == 2, 10000));
				Get<TextBox>(form, "sourceFilePath").Text = to;
				Click(form, "targetRefresh_Click");
				// The target now lists hello.txt and big.bin.
				Assert.True(WaitFor(() => target.Items.Count == 2));
				target.Items.Cast<ListViewItem>().Single(item => item.Text == "big.bin").Selected = true;
				Click(form, "copyFromButton_Click");
				Assert.True(WaitFor(() => File.Exists(Path.Combine(to, "big.bin")), 10000));
				Assert.Equal(data, File.ReadAllBytes(Path.Combine(to, "big.bin")));
			}
			finally
			{
				form.Close();
			}
		}
	}
}
