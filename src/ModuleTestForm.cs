/*
 * Runs a guided test of one module over the CAN connection, with messages and buttons for an
 * operator. When the form is shown, it starts two timers. A 10 ms timer reads received messages,
 * passes each one to every test, then updates the tests and the buttons. A 100 ms timer refreshes
 * the progress bar, counts down the 612PKT heartbeat and completion timers, sends the 612PKT
 * control frame and calls each test's periodic hooks. Start interrogates the module, handles its
 * serial number, builds the test list from its ModuleInfo and the menu options, then calls Init on
 * each test. Any callback can clear inProgress through CancelTest, so every loop over the tests
 * checks it again after each call.
 */
using Peak.Can.Basic;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace CANcreate {
	// ################################################################################## //
	internal partial class ModuleTestForm : Form {
		// ############################################################################ //
		// ################################################################# CONSTANTS ## //

		// ############################################################################ //
		// ##################################################################### DATA ## //
		// data --------------------------------------------------------------------= //
		private const int maxRetries = 3;

		/// <summary>
		/// Names this form's receive queue. ReceiveMessage reads from it and FormClosing closes it.
		/// </summary>
		private QueueType queueType = QueueType.TestForm;
		/// <summary>
		/// Created and started in the Shown handler, then stopped and disposed in FormClosing.
		/// </summary>
		private Timer updateTimer;
		private Timer cycleTimer;
		/// <summary>
		/// True from a successful StartTest until CancelTest or TestComplete clears it.
		/// </summary>
		private bool inProgress;
		/// <summary>
		/// The last serial number written in this session. For a module with no serial number,
		/// Global.IncrementString of this value is offered as the default.
		/// </summary>
		private string serialNumber = "000000";
		/// <summary>
		/// Null until StartTest finds the module ID. TransmitPKTControl and WaitForBackgroundTests
		/// do nothing while it is null.
		/// </summary>
		public ModuleInfo moduleInfo;
		private List<ModuleTest> testList = new List<ModuleTest>();
		/// <summary>
		/// Heartbeat state. Each 0x18FFFF02 frame resets the counter to 30 cycle ticks. At 100 ms
		/// per tick, the 612PKT counts as lost after about 3 s without a frame.
		/// </summary>
		private bool isPKTResponding;
		private int pktRespondingTimer;
		/// <summary>
		/// Set true by StartTest and cleared after the first full WaitForBackgroundTests pass. It
		/// is public, so tests can read it.
		/// </summary>
		public bool firstWaitPass;

		/// <summary>
		/// Counts down in 100 ms cycle ticks after a test completes. While it is above zero the
		/// progress bar shows 100%.
		/// </summary>
		private int testCompleteTimer;
		// -------------------------------------------------------------------------= //

		// ############################################################################ //
		// ################################################################## METHODS ## //
		// constructor -------------------------------------------------------------= //
		public ModuleTestForm() {
			this.InitializeComponent();
		}
		// shown -------------------------------------------------------------------= //
		private void ModuleTestForm_Shown(object sender, EventArgs e) {
			// The connection is set up only if it is not already active, and the main form's
			// indicators are refreshed to match.
			if (!Connect.active) {
				Connect.Init();
				Program.mainForm.UpdateConnectIndicators();
			}

			// Both timers run their Tick handlers on the UI thread, so they never overlap with
			// button clicks or with each other.
			this.updateTimer = new Timer();
			this.updateTimer.Interval = 10;
			this.updateTimer.Tick += this.updateTimer_Tick;
			this.updateTimer.Start();

			this.cycleTimer = new Timer();
			this.cycleTimer.Interval = 100;
			this.cycleTimer.Tick += this.cycleTimer_Tick;
			this.cycleTimer.Start();

			// Stays disabled until a test sets enableConfirmButton during UpdateTests.
			this.confirmButton.Enabled = false;

			// Restores the options saved in Settings. FormClosing writes them back.
			this.highBrightnessToolStripMenuItem.Checked = Settings.guidedTestHighBrightness;
			this.invertSwitchStatesToolStripMenuItem.Checked = Settings.guidedTestInvertSwitches;

			Global.WriteLog("----------------------------------------------------------");
			Global.WriteLog("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
			Global.WriteLog("----------------------------------------------------------");
			Global.WriteLog("Guided Diagnostics Window Opened");
			Global.WriteLog("Computer: {0}", System.Environment.MachineName);
			Global.WriteLog("User: {0}", System.Environment.UserName);
			Global.WriteLog("CANcreate: {0}", Global.GetVersionString(true));
			Global.WriteLog("Invert Switches: {0}", Settings.guidedTestInvertSwitches);

			this.AddMessage("Ready.");
		}
		// update timer tick -------------------------------------------------------= //
		private void updateTimer_Tick(object sender, EventArgs e) {
			// Read messages from queue
			TCLightMsg msg;
			// Handles at most 64 messages per tick so a burst cannot freeze the UI. The rest stay
			// queued for the next tick.
			for (int i = 0; i < 64; ++i) {
				if (!Connect.ReceiveMessage(out msg, this.queueType))
					break;
				this.ProcessMessage(msg);
			}

			// Runs on every tick, even when no message arrived, so tests and buttons keep
			// updating.
			this.UpdateTests();
		}
		// update progress bar -----------------------------------------------------= //
		private void UpdateProgressBar() {
			// Each test's progressPercent is averaged and scaled by 100, then clamped to 0..100.
			// For example, three tests at 1.0, 0.5 and 0 give 1.5 × 100 / 3 = 50%.
			int percentage = 0;
			if (this.testCompleteTimer > 0) {
				percentage = 100;
			} else if (this.inProgress) {
				float sum = 0F;
				foreach (ModuleTest test in this.testList)
					sum += test.progressPercent;
				percentage = Math.Max(0, Math.Min(100, (int)Math.Round((double)(sum * 100F / this.testList.Count))));
			}
			Global.SetProgressBarFast(this.progressBar, percentage);
		}


		// process message ---------------------------------------------------------= //
		private void ProcessMessage(TCLightMsg msg) {

			// This ID is treated as the 612PKT heartbeat. The message is logged only when the
			// 612PKT goes from not responding to responding.
			if (msg.ID == 0x18FFFF02) {
				if (!this.isPKTResponding) {
					this.AddLogMessage("The 612PKT is responding.");
				}
				this.isPKTResponding = true;
				this.pktRespondingTimer = 30;
			}

			// Every message goes to every test, whatever its ID. Each test filters for itself.
			foreach (ModuleTest test in this.testList)
				test.ProcessMessage(msg);
		}
		// form closing ------------------------------------------------------------= //
		private void ModuleTestForm_FormClosing(object sender, FormClosingEventArgs e) {
			// Saves the two persisted menu options to the registry, then closes the queue and
			// releases the timers.
			Settings.guidedTestHighBrightness = this.highBrightnessToolStripMenuItem.Checked;
			Settings.guidedTestInvertSwitches = this.invertSwitchStatesToolStripMenuItem.Checked;
			Settings.WriteRegistry();
			MessageQueue.CloseQueue(this.queueType);
			this.updateTimer.Stop();
			this.updateTimer.Dispose();
			this.cycleTimer.Stop();
			this.cycleTimer.Dispose();
		}
		// add message -------------------------------------------------------------= //
		public void AddMessage(string text) {
			// Selecting the last item scrolls it into view, and clearing the selection removes the
			// highlight. The list is kept to 500 entries by dropping the oldest.
			this.messageListBox.Items.Add(text);
			this.messageListBox.SelectedIndex = this.messageListBox.Items.Count - 1;
			this.messageListBox.SelectedIndex = -1;
			if (this.messageListBox.Items.Count > 500) {
				this.messageListBox.Items.RemoveAt(0);
			}
		}
		// add message -------------------------------------------------------------= //
		public void AddMessage(string format, params object[] args) {
			this.AddMessage(String.Format(format, args));
		}
		// add log message ---------------------------------------------------------= //
		public void AddLogMessage(string text) {
			this.AddMessage(text);
			// Shows the text in the message list and also writes it to the log file.
			Global.WriteLog(text);
		}
		// add log message ---------------------------------------------------------= //
		public void AddLogMessage(string format, params object[] args) {
			this.AddLogMessage(String.Format(format, args));
		}
		// add debug message -------------------------------------------------------= //
		[Conditional("DEBUG")]
		public void DebugMessage(string text) {
			// The Conditional attribute removes calls to this method unless DEBUG is defined.
			this.debugMessageListBox.Items.Add(text);
			this.debugMessageListBox.SelectedIndex = this.debugMessageListBox.Items.Count - 1;
			this.debugMessageListBox.SelectedIndex = -1;
			if (this.debugMessageListBox.Items.Count > 500) {
				this.debugMessageListBox.Items.RemoveAt(0);
			}
		}
		// add debug message -------------------------------------------------------= //
		[Conditional("DEBUG")]
		public void DebugMessage(string format, params object[] args) {
		}
		// confirm clicked ---------------------------------------------------------= //
		private void confirmButton_Click(object sender, EventArgs e) {
			// The click goes to every test. Each test decides whether it is waiting for a
			// confirmation.
			foreach (ModuleTest test in this.testList)
				test.ConfirmClicked();
		}
		// start clicked -----------------------------------------------------------= //
		private void startButton_Click(object sender, EventArgs e) {
			// One button does both jobs: StartTest sets its text to "Cancel", and CancelTest and
			// TestComplete set it back to "Start".
			if (inProgress)
				this.CancelTest();
			else
				this.StartTest();
		}
		// start test --------------------------------------------------------------= //
		private void StartTest() {
			// The blank line separates runs in the message list and the log.
			this.AddLogMessage("");

			// Interrogate module
			if (!CAN.InterrogateModule() && !CAN.RetroInterrogate()) {
				// RetroInterrogate runs only if InterrogateModule fails. Both must fail before the
				// start is aborted.
				this.AddLogMessage("Unable to interrogate module.");
				return;
			}
			this.AddLogMessage("Module interrogated as {0}.", CAN.GetModuleDescription());

			// These sleeps block the UI thread, so timers and clicks wait until they finish.
			this.Sleep(50);

			// Each early return here happens before inProgress or the test list changes, so a
			// failed start leaves the form idle.
			if (!CAN.DisableFailSafe()) {
				this.AddLogMessage("Unable to disable flash failsafe. Unable to continue test.");
				return;
			}

			this.Sleep(50);

			// The log text calls this a disable-demo-mode command. Any response other than 1 only
			// logs a warning.
			if (CAN.WriteRegister(5, 0x00000001) != 1)
				this.AddLogMessage("Warning: No response from disable demo mode command!");

			// Get ModuleInfo
			this.moduleInfo = ModuleInfo.Get(CAN.moduleID);
			// Looks up CAN.moduleID as set by the interrogation. An unknown ID stops the start.
			if (this.moduleInfo == null) {
				this.AddLogMessage("Unrecognized module ID. Unable to continue test.");
				return;
			}

			this.Sleep(10);

			// Read serial number
			string systemSerialNumber;
			if (!CAN.ReadSerialNumber(out systemSerialNumber, this.moduleInfo.moduleID)) {
				this.AddLogMessage("Unable to read serial number!");
				return;
			}

			// Prompt for new serial number
			if (String.IsNullOrWhiteSpace(systemSerialNumber)) {
				// A blank serial number offers the next number after the last one written in this
				// session, starting from "000000".
				this.AddLogMessage("Module has no serial number.");
				// ShowSerialNumberForm returns true when the dialog is dismissed. Only a failed
				// write stops the start.
				if (!this.ShowSerialNumberForm(Global.IncrementString(this.serialNumber)))
					return;
			} else {
				this.AddLogMessage("Module serial number: {0}", systemSerialNumber);
				// With "Always Set Serial Number" checked, the dialog opens with the module's
				// current serial number filled in.
				if (this.alwaysSetSerialNumber && !this.ShowSerialNumberForm(systemSerialNumber))
					return;
			}

			// The old list is cleared only after every pre-check has passed, so earlier tests
			// remain until a start succeeds.
			this.testList.Clear();

			// Initialize test state
			this.startButton.Text = "Cancel";
			this.firstWaitPass = true;
			this.inProgress = true;
			this.testCompleteTimer = 0;

			// Create tests
			this.testList.Add(new SwitchAndLEDTest(this));
			// With "Continue Without 612PKT" checked, SwitchAndLEDTest is the only test created.
			if (!this.continueWithout612PKT) {
				if (this.moduleInfo.auxIO != AuxIOType.None) {
					this.testList.Add(new AddOnKeyTest(this));
					this.testList.Add(new AuxOutputTest(this));
				}
				if (this.moduleInfo.rs485)
					this.testList.Add(new RS485Test(this));
				// Asks the tests just created whether any needs the 612PKT. CancelTest then calls
				// TestCanceled on tests whose Init never ran.
				if (this.enablePKTTests && !this.isPKTResponding) {
					this.AddLogMessage("A 612PKT is required to test this module but it is not responding.");
					this.CancelTest();
					return;
				}
			}

			// Start test
			this.AddLogMessage("Test started.");
			// Tests are started in list order, with SwitchAndLEDTest first.
			foreach (ModuleTest test in this.testList)
				test.Init();

		}
		// show serial number form -------------------------------------------------= //
		private bool ShowSerialNumberForm(string previous) {

			SerialNumberForm snForm = new SerialNumberForm();
			snForm.serialNumber = previous;

			// Returning true on a dismissed dialog lets the test go on with the serial number
			// unchanged.
			if (snForm.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
				return true; // no change

			// After a successful write, the number is recorded in the production log and kept as
			// the base for the next increment.
			if (CAN.WriteSerialNumber(snForm.serialNumber)) {
				Global.ProductionLog("ModuleTestForm() Write Serial Number");
				this.serialNumber = snForm.serialNumber;
				this.AddLogMessage("Serial number written to {0}.", this.serialNumber);
				return true;
			} else {
				this.AddLogMessage("Unable to write serial number!");
				return false;
			}
		}
		// cancel test -------------------------------------------------------------= //
		private void CancelTest() {
			// Called from several places, including test callbacks, so a second call only shows a
			// message.
			if (!this.inProgress) {
				this.AddMessage("No test is in progress.");
				return;
			}

			this.AddLogMessage("Test canceled.");
			this.startButton.Text = "Start";
			this.inProgress = false;

			// Tests are told after inProgress is cleared, so loops that check inProgress stop once
			// this returns.
			foreach (ModuleTest test in this.testList)
				test.TestCanceled();
		}
		// test complete -----------------------------------------------------------= //
		private void TestComplete() {

			// Counts tests that set overridden. The test still ends as completed, and the log
			// reports how many were overridden.
			int overrideCount = 0;
			foreach (ModuleTest test in this.testList) {
				if (test.overridden) {
					++overrideCount;
				}
			}

			if (overrideCount > 0) {
				this.AddLogMessage("Completed successfully with {0} of {1} tests overridden.", overrideCount, this.testList.Count);
			} else {
				this.AddLogMessage("Test completed successfully.");
			}

			// Checked by default in the designer. A failure to set burn-in mode is only logged.
			if (this.enableLEDBurninModeToolStripMenuItem.Checked) {
				if (CAN.SetLedBurnInMode(true)) {
					this.AddLogMessage("LED burn-in mode enabled.");
				} else {
					this.AddLogMessage("Unable to set LED burn-in.");
				}
			}

			this.startButton.Text = "Start";
			// 10 cycle ticks keep the progress bar at 100% for about one second.
			this.testCompleteTimer = 10;
			this.inProgress = false;

			foreach (ModuleTest test in this.testList)
				test.TestComplete();
		}
		// ------------------------------------------------------------------------- //
		public bool WriteRegisterVerify(int address, UInt32 value) {
			// Tries up to maxRetries (3) times, 50 ms apart. Only a response of 1 counts as
			// success. After the last failure, it logs that response, cancels the test and returns
			// false.
			int response = 0;
			for (int i = 0; i < maxRetries; ++i) {
				response = CAN.WriteRegister(address, value);
				if (response == 1) {
					return true;
				}
				this.Sleep(50);

			}

			this.AddLogMessage("Unable to write module register {0}! Test canceled. ({1})", address, response);
			this.CancelTest();

			return false;
		}
		// read register verify ----------------------------------------------------= //
		public int ReadRegisterVerify(int address) {
			// A negative value counts as a failed read. After three failures the test is cancelled
			// and -1 is returned, so callers must check for it.
			for (int i = 0; i < maxRetries; ++i) {
				this.Sleep(1);
				int value = CAN.ReadRegister(address);
				if (value >= 0)
					return value;
				this.Sleep(50);
			}
			this.AddLogMessage("Unable to read module register {0}! Test canceled.", address);
			this.CancelTest();
			return -1;
		}
		// sleep -------------------------------------------------------------------= //
		public void Sleep(int milliseconds) {
			// Blocks the UI thread. Timers and button clicks wait until the sleep ends.
			System.Threading.Thread.Sleep(milliseconds);
		}
		// update tests ------------------------------------------------------------= //
		private void UpdateTests() {

			// When no test is running, all three buttons end up disabled.
			bool overrideButtonEnabled = false;
			bool confirmButtonEnabled = false;
			bool failButtonEnabled = false;

			if (this.inProgress) {
				bool anyActiveUserTests = false;
				// Fail stays enabled for the whole run.
				failButtonEnabled = true;

				foreach (ModuleTest test in this.testList) {
					test.Update();
					// A test's Update may have cancelled the run. Returning at once skips the
					// other tests and leaves the button states as they are until the next tick.
					if (!this.inProgress)
						return;

					if (test.isActiveUserTest) {
						anyActiveUserTests = true;
					}
					if (test.enableConfirmButton) {
						confirmButtonEnabled = true;
					}
					if (test.enableOverrideButton) {
						overrideButtonEnabled = true;
					}

				}
				// Only in wait loops
				if (!anyActiveUserTests) {
					// Checks for completion on every 10 ms tick, but only while no test is waiting
					// on the operator.
					this.WaitForBackgroundTests();
				}
			}

			// Assigns Enabled only when it changes, to avoid extra work on every 10 ms tick.
			if (this.confirmButton.Enabled != confirmButtonEnabled) {
				this.confirmButton.Enabled = confirmButtonEnabled;
			}
			if (this.overrideButton.Enabled != overrideButtonEnabled) {
				this.overrideButton.Enabled = overrideButtonEnabled;
			}
			if (this.failButton.Enabled != failButtonEnabled) {
				this.failButton.Enabled = failButtonEnabled;
			}
		}
		// ------------------------------------------------------------------------- //
		private bool enablePKTTests {
			// True if any test in the list needs the 612PKT. An empty list gives false.
			get {
				foreach (ModuleTest test in this.testList) {
					if (test.enablePKTTests)
						return true;
				}
				return false;
			}
		}

		// cycle timer tick --------------------------------------------------------= //
		private void cycleTimer_Tick(object sender, EventArgs e) {
			this.UpdateProgressBar();

			if (this.testCompleteTimer > 0) {
				--this.testCompleteTimer;
			}
			// When the counter runs out, a message is logged only if some test needs the 612PKT.
			// The run is cancelled only if it is in progress and "Continue Without 612PKT" is
			// unchecked.
			if (this.isPKTResponding) {
				this.pktRespondingTimer--;
				if (this.pktRespondingTimer <= 0) {
					if (this.enablePKTTests) {
						this.AddLogMessage("The 612PKT has stopped responding!");
						if (this.inProgress && !this.continueWithout612PKT) {
							this.CancelTest();
						}
					}
					this.isPKTResponding = false;
				}
				// Inside the heartbeat branch, so the control frame is sent only while the 612PKT
				// responds, including the tick on which it is marked lost.
				this.TransmitPKTControl();
			}
			// Each test's Update100ms runs, then its TransmitControl. The loop stops as soon as
			// either call cancels the run.
			if (this.inProgress) {
				foreach (ModuleTest test in this.testList) {
					test.Update100ms();
					if (!this.inProgress)
						break;
					test.TransmitControl();
					if (!this.inProgress)
						break;
				}
			}
		}
		// transmit control --------------------------------------------------------= //
		private void TransmitPKTControl() {
			if (this.moduleInfo == null)
				return;
			// Send control message
			TCLightMsg msg = new TCLightMsg();
			msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
			// An extended frame with ID 0x18FF0200 and 8 zeroed data bytes. Each test may set
			// bytes through SetPKTControlBytes in list order, so a later test can overwrite an
			// earlier one.
			msg.ID = 0x18FF0200;
			msg.Len = 8;
			msg.Data[0] = 0x00;
			msg.Data[1] = 0x00;
			msg.Data[2] = 0x00;
			msg.Data[3] = 0x00;
			msg.Data[4] = 0x00;
			msg.Data[5] = 0x00;
			msg.Data[6] = 0x00;
			msg.Data[7] = 0x00;
			foreach (ModuleTest test in this.testList)
				test.SetPKTControlBytes(msg.Data);

			Connect.TransmitMessage(msg);
		}
		// wait for background tests -----------------------------------------------= //
		private void WaitForBackgroundTests() {
			if (this.moduleInfo == null)
				return;
			if (!this.inProgress)
				return;

			// Completed tests are visited first, then incomplete ones. complete stays true only if
			// every test reports isComplete, and only then is TestComplete called.
			bool complete = true;

			foreach (ModuleTest test in this.testList) {
				if (test.isComplete) {
					test.WaitForBackgroundTest();
					if (!this.inProgress) {
						return;
					}
				}
			}
			foreach (ModuleTest test in this.testList) {
				if (!test.isComplete) {
					test.WaitForBackgroundTest();
					if (!this.inProgress) {
						return;
					}
					complete = false;
				}
			}
			// Cleared only after a pass in which no test cancelled the run.
			this.firstWaitPass = false;

			if (complete) {
				this.TestComplete();
			}
		}
		// override clicked --------------------------------------------------------= //
		private void overrideButton_Click(object sender, EventArgs e) {
			foreach (ModuleTest test in this.testList)
				test.OverrideClicked();
		}

		// open log file clicked ---------------------------------------------------= //
		private void openLogFileToolStripMenuItem_Click(object sender, EventArgs e) {
			Global.ShowFile(Settings.logFileName, false);
		}

		// always set serial number clicked ----------------------------------------= //
		private void alwaysSetSerialNumberToolStripMenuItem_Click(object sender, EventArgs e) {
			// Read at the next StartTest through alwaysSetSerialNumber.
			this.alwaysSetSerialNumberToolStripMenuItem.Checked = !this.alwaysSetSerialNumberToolStripMenuItem.Checked;
		}
		// high brightness menu item clicked ---------------------------------------= //
		private void highBrightnessToolStripMenuItem_Click(object sender, EventArgs e) {
			// Saved to Settings right away, and written to the registry when the form closes.
			this.highBrightnessToolStripMenuItem.Checked = !this.highBrightnessToolStripMenuItem.Checked;
			Settings.guidedTestHighBrightness = this.highBrightnessToolStripMenuItem.Checked;
		}
		// cycle test all colors menu item clicked ---------------------------------= //
		private void cycleTestAllColorsToolStripMenuItem_Click(object sender, EventArgs e) {
			// Exposed to the tests through cycleTestAllColors.
			this.cycleTestAllColorsToolStripMenuItem.Checked = !this.cycleTestAllColorsToolStripMenuItem.Checked;
		}
		// continue without 612 PKT menu item clicked ------------------------------= //
		private void continueWithout612PKTToolStripMenuItem_Click(object sender, EventArgs e) {
			// Read in StartTest and again when the 612PKT heartbeat is lost.
			this.continueWithout612PKTToolStripMenuItem.Checked = !this.continueWithout612PKTToolStripMenuItem.Checked;
		}
		// enable LED burn in mode on completion clicked ---------------------------= //
		private void enableLEDBurninModeToolStripMenuItem_Click(object sender, EventArgs e) {
			// Read in TestComplete to decide whether to turn on burn-in mode.
			this.enableLEDBurninModeToolStripMenuItem.Checked = !this.enableLEDBurninModeToolStripMenuItem.Checked;
		}

		// invert switch states menu item clicked ----------------------------------= //
		private void invertSwitchStatesToolStripMenuItem_Click(object sender, EventArgs e) {
			// The change is saved to Settings and logged right away.
			this.invertSwitchStatesToolStripMenuItem.Checked = !this.invertSwitchStatesToolStripMenuItem.Checked;
			Settings.guidedTestInvertSwitches = this.invertSwitchStatesToolStripMenuItem.Checked;
			Global.WriteLog("Changed Guided Test Invert Switches to {0}",Settings.guidedTestInvertSwitches);

		}

		// any failure clicked -----------------------------------------------------= //
		private void failButton_Click(object sender, EventArgs e) {
			// A manual fail is a logged cancel. The tests get TestCanceled, not a separate failure
			// call.
			this.AddLogMessage("Test manually failed by user!");
			this.CancelTest();
		}

		// members -----------------------------------------------------------------= //
		public bool InProgress() {
			return this.inProgress;
		}
		public bool cycleTestAllColors {
			get { return this.cycleTestAllColorsToolStripMenuItem.Checked; }
		}
		// always set serial number property ---------------------------------------= //
		private bool alwaysSetSerialNumber {
			get { return this.alwaysSetSerialNumberToolStripMenuItem.Checked; }
		}
		// led brightness ----------------------------------------------------------= //
		public int ledBrightness {
			get {
				if (this.highBrightnessToolStripMenuItem.Checked) {
					// Tests read this value: 0x80 when High Brightness is checked, otherwise 10.
					return 0x80;
				}
				return 10;
			}
		}
		// continue without 612PKT -------------------------------------------------= //
		private bool continueWithout612PKT {
			get { return this.continueWithout612PKTToolStripMenuItem.Checked; }
		}

	}
}
