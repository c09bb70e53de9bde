/*
 * Runs a Windows Forms window that monitors and controls a CAN-connected switch module through
 * numbered registers. The constructor gathers the designer's controls into arrays laid out as a
 * 4-row by 10-column grid, where a slot's index is row * MaxColumn + column. When the form is
 * shown, it sets up the connection, zeroes registers 10 through 49 and starts a 25 ms timer. Each
 * tick either runs the simulator or drains incoming messages, reads one status register into the
 * UI and sends any pending writes. Control handlers only raise request flags, so every register
 * write happens from the timer, in a fixed order, and is retried after a failure.
 */
using System;
using System.Threading;
using System.Windows.Forms;
namespace CANcreate
{
	public partial class ModuleSwitchForm : Form
	{
		/// <summary>
		/// MaxSwitch equals MaxRow times MaxColumn, so the switch, LED button, LED color and LED
		/// label arrays hold one entry per grid slot rather than one per physical switch.
		/// </summary>
		public const int MaxSwitch = 40;
		public const int MaxRow = 4;
		public const int MaxColumn = 10;
		public const int MaxRelay = 16;
		public const int MaxAddOnKey = 3;

		/// <summary>
		/// Names this form's message queue: UpdateReceive drains it and ModuleSwitchForm_FormClosed
		/// closes it.
		/// </summary>
		QueueType queueType = QueueType.SwitchForm;

		System.Windows.Forms.Timer updateTimer;

		/// <summary>
		/// switchCount limits which logical switches map to checkboxes and which status bits
		/// SetSwitchStatus applies.
		/// </summary>
		int switchCount = 8;
		int ledCount = 8;
		/// <summary>
		/// outputCount limits which relays GetRelayControl packs, which current registers are
		/// polled, which feedback combos get a state and which relay checkboxes are enabled.
		/// </summary>
		int outputCount = 8;
		int ledsPerSwitch = 3;

		/// <summary>
		/// Next register UpdateReadRegisters polls; it only advances after a good read, so a
		/// failing register is retried on every tick.
		/// </summary>
		int registerIndex = 0;

		int selectedLedIndex = -1;
		CheckBox[] switchList = new CheckBox[MaxSwitch];
		Button[] ledControlList = new Button[MaxSwitch];

		LedColor[] ledColorList = new LedColor[MaxSwitch];

		Label[] ledLabelList = new Label[MaxSwitch];

		CheckBox[] addOnKeyList = new CheckBox[MaxAddOnKey];
		CheckBox[] relayList = new CheckBox[MaxRelay];
		ComboBox[] feedbackList = new ComboBox[MaxRelay];
		NumericUpDown[] currentList = new NumericUpDown[MaxRelay];

		/// <summary>
		/// Active grid width that GetSwitchCheckBox uses to split a logical switch number into a
		/// row and a column.
		/// </summary>
		int width = 4;
		int height = 2;

		/// <summary>
		/// Pending-write flags set by handlers and cleared by UpdateWriteRegisters only after the
		/// matching register write succeeds.
		/// </summary>
		bool requestRelayWrite = false;
		bool requestBacklightWrite = false;
		bool requestActiveHighWrite = false;
		bool requestBrightnessWrite = false;
		int auxInputs = 0;
		bool mixedLedsPerSwitch = false;
		/// <summary>
		/// Any value other than None makes polling skip the per-relay current registers and adds
		/// register 22 to the cycle.
		/// </summary>
		AuxIOType enableAuxIO = AuxIOType.None;
		bool enableBacklight = false;
		/// <summary>
		/// Counts consecutive failed reads; the first failure in a run stays silent, each later one
		/// logs a message, and any good read resets the count to zero.
		/// </summary>
		int readErrorCounter = 0;
		bool suppressColorChanges = false;

		Label label1;
		Label moduleVoltageLabel;
		ListBox messageListBox;
		Label moduleTemperatureLabel;
		Label label2;
		Label label3;
		Label lightSensorLabel;
		Label label4;
		Label relayPwmLabel;
		CheckBox relayCheckBox1;
		CheckBox relayCheckBox2;
		CheckBox relayCheckBox3;
		CheckBox relayCheckBox4;
		CheckBox relayCheckBox8;
		CheckBox relayCheckBox7;
		CheckBox relayCheckBox6;
		CheckBox relayCheckBox5;
		CheckBox switchCheckBox1;
		GroupBox groupBox1;
		CheckBox switchCheckBox12;
		CheckBox switchCheckBox11;
		CheckBox switchCheckBox10;
		CheckBox switchCheckBox9;
		CheckBox switchCheckBox8;
		CheckBox switchCheckBox7;
		CheckBox switchCheckBox6;
		CheckBox switchCheckBox5;
		CheckBox switchCheckBox4;
		CheckBox switchCheckBox3;
		CheckBox switchCheckBox2;
		CheckBox relayCheckBox12;
		CheckBox relayCheckBox11;
		CheckBox relayCheckBox10;
		CheckBox relayCheckBox9;
		Button ledControl12;
		Button ledControl11;
		Button ledControl10;
		Button ledControl9;
		Button ledControl8;
		Button ledControl7;
		Button ledControl6;
		Button ledControl5;
		Button ledControl4;
		Button ledControl3;
		Button ledControl2;
		Button ledControl1;
		TrackBar redTrackBar;
		Label label5;
		TrackBar greenTrackBar;
		TrackBar blueTrackBar;
		TrackBar whiteTrackBar;
		Label label6;
		Label label7;
		Label label8;
		TextBox redTextBox;
		TextBox greenTextBox;
		TextBox blueTextBox;
		TextBox whiteTextBox;
		CheckBox pauseCommunications;
		Label ledLabel12;
		Label ledLabel11;
		Label ledLabel10;
		Label ledLabel9;
		Label ledLabel8;
		Label ledLabel7;
		Label ledLabel6;
		Label ledLabel5;
		Label ledLabel4;
		Label ledLabel3;
		Label ledLabel2;
		Label ledLabel1;
		Button allOffButton;
		Button allOnButton;
		Button allSameButton;
		Label ledLabel16;
		Label ledLabel15;
		Label ledLabel14;
		Label ledLabel13;
		CheckBox switchCheckBox16;
		CheckBox switchCheckBox15;
		CheckBox switchCheckBox14;
		CheckBox switchCheckBox13;
		Button ledControl16;
		Button ledControl15;
		Button ledControl14;
		Button ledControl13;
		CheckBox relayCheckBox13;
		CheckBox relayCheckBox14;
		CheckBox relayCheckBox15;
		CheckBox relayCheckBox16;
		Label label9;
		ComboBox moduleComboBox;
		Button interrogateModuleButton;
		Label ledLabel24;
		Label ledLabel23;
		Label ledLabel22;
		Label ledLabel21;
		CheckBox switchCheckBox24;
		CheckBox switchCheckBox23;
		CheckBox switchCheckBox22;
		CheckBox switchCheckBox21;
		Button ledControl24;
		Button ledControl23;
		Button ledControl22;
		Button ledControl21;
		Label ledLabel20;
		Label ledLabel19;
		Label ledLabel18;
		Label ledLabel17;
		Button ledControl20;
		Button ledControl19;
		Button ledControl18;
		Button ledControl17;
		CheckBox switchCheckBox20;
		CheckBox switchCheckBox19;
		CheckBox switchCheckBox18;
		CheckBox switchCheckBox17;
		CheckBox simulatorModeCheckBox;
		NumericUpDown currentUpDown1;
		NumericUpDown currentUpDown2;
		NumericUpDown currentUpDown3;
		NumericUpDown currentUpDown4;
		NumericUpDown currentUpDown8;
		NumericUpDown currentUpDown7;
		NumericUpDown currentUpDown6;
		NumericUpDown currentUpDown5;
		NumericUpDown currentUpDown12;
		NumericUpDown currentUpDown11;
		NumericUpDown currentUpDown10;
		NumericUpDown currentUpDown9;
		NumericUpDown currentUpDown16;
		NumericUpDown currentUpDown15;
		NumericUpDown currentUpDown14;
		NumericUpDown currentUpDown13;
		ComboBox feedbackCombo1;
		ComboBox feedbackCombo2;
		ComboBox feedbackCombo3;
		ComboBox feedbackCombo4;
		ComboBox feedbackCombo8;
		ComboBox feedbackCombo7;
		ComboBox feedbackCombo6;
		ComboBox feedbackCombo5;
		ComboBox feedbackCombo12;
		ComboBox feedbackCombo11;
		ComboBox feedbackCombo10;
		ComboBox feedbackCombo9;
		ComboBox feedbackCombo16;
		ComboBox feedbackCombo15;
		ComboBox feedbackCombo14;
		ComboBox feedbackCombo13;
		CheckBox addOnKey1;
		CheckBox addOnKey2;
		CheckBox addOnKey3;
		NumericUpDown backlightControl;
		Label label10;
		Label label11;
		CheckBox activeHigh1;
		CheckBox activeHigh2;
		CheckBox activeHigh3;
		MenuStrip menuStrip1;
		ToolStripMenuItem toolsToolStripMenuItem;
		ToolStripMenuItem analogCalibrationToolStripMenuItem;
		Button disableDemoButton;
		Button readSerialButton;
		CheckBox switchCheckBoxC9R3;
		CheckBox switchCheckBoxC9R2;
		CheckBox switchCheckBoxC9R1;
		Label ledLabelC9R3;
		Label ledLabelC9R2;
		Label ledLabelC9R1;
		Button ledControlC9R3;
		Button ledControlC9R2;
		Button ledControlC9R1;
		CheckBox switchCheckBoxC10R3;
		CheckBox switchCheckBoxC10R2;
		CheckBox switchCheckBoxC10R1;
		Label ledLabelC10R3;
		Label ledLabelC10R2;
		Label ledLabelC10R1;
		Button ledControlC10R3;
		Button ledControlC10R2;
		Button ledControlC10R1;
		NumericUpDown brightnessControl;
		Label label12;
		Label label13;
		Label ledLabelC10R4;
		Label ledLabelC9R4;
		Label ledLabelC8R4;
		Label ledLabelC7R4;
		Label ledLabelC6R4;
		Label ledLabelC5R4;
		Label ledLabelC4R4;
		Label ledLabelC3R4;
		Label ledLabelC2R4;
		Label ledLabelC1R4;
		CheckBox switchCheckBoxC10R4;
		CheckBox switchCheckBoxC9R4;
		CheckBox switchCheckBoxC8R4;
		CheckBox switchCheckBoxC7R4;
		CheckBox switchCheckBoxC6R4;
		CheckBox switchCheckBoxC5R4;
		CheckBox switchCheckBoxC4R4;
		CheckBox switchCheckBoxC3R4;
		CheckBox switchCheckBoxC2R4;
		CheckBox switchCheckBoxC1R4;
		Button ledControlC10R4;
		Button ledControlC9R4;
		Button ledControlC8R4;
		Button ledControlC7R4;
		Button ledControlC6R4;
		Button ledControlC5R4;
		Button ledControlC4R4;
		Button ledControlC3R4;
		Button ledControlC2R4;
		Button ledControlC1R4;

		public ModuleSwitchForm()
		{
			// Designer setup must run first, because the arrays below copy its control fields.
			InitializeComponent();

			// cache arrays

			switchList[0] = switchCheckBox1;
			switchList[1] = switchCheckBox2;
			switchList[2] = switchCheckBox3;
			switchList[3] = switchCheckBox4;
			switchList[4] = switchCheckBox5;
			switchList[5] = switchCheckBox6;
			switchList[6] = switchCheckBox7;
			switchList[7] = switchCheckBox8;
			// Slots 8 and 9 of each ten-slot row take the column 9 and 10 controls, so row 1 spans
			// indices 0 to 9, row 2 spans 10 to 19, and row 4 spans 30 to 39.
			switchList[8] = switchCheckBoxC9R1;
			switchList[9] = switchCheckBoxC10R1;
			switchList[10] = switchCheckBox9;
			switchList[11] = switchCheckBox10;
			switchList[12] = switchCheckBox11;
			switchList[13] = switchCheckBox12;
			switchList[14] = switchCheckBox13;
			switchList[15] = switchCheckBox14;
			switchList[16] = switchCheckBox15;
			switchList[17] = switchCheckBox16;
			switchList[18] = switchCheckBoxC9R2;
			switchList[19] = switchCheckBoxC10R2;
			switchList[20] = switchCheckBox17;
			switchList[21] = switchCheckBox18;
			switchList[22] = switchCheckBox19;
			switchList[23] = switchCheckBox20;
			switchList[24] = switchCheckBox21;
			switchList[25] = switchCheckBox22;
			switchList[26] = switchCheckBox23;
			switchList[27] = switchCheckBox24;
			switchList[28] = switchCheckBoxC9R3;
			switchList[29] = switchCheckBoxC10R3;
			switchList[30] = switchCheckBoxC1R4;
			switchList[31] = switchCheckBoxC2R4;
			switchList[32] = switchCheckBoxC3R4;
			switchList[33] = switchCheckBoxC4R4;
			switchList[34] = switchCheckBoxC5R4;
			switchList[35] = switchCheckBoxC6R4;
			switchList[36] = switchCheckBoxC7R4;
			switchList[37] = switchCheckBoxC8R4;
			switchList[38] = switchCheckBoxC9R4;
			switchList[39] = switchCheckBoxC10R4;

			// The relay, feedback and current arrays are plain lists indexed by relay number, with
			// no grid layout.
			relayList[0] = relayCheckBox1;
			relayList[1] = relayCheckBox2;
			relayList[2] = relayCheckBox3;
			relayList[3] = relayCheckBox4;
			relayList[4] = relayCheckBox5;
			relayList[5] = relayCheckBox6;
			relayList[6] = relayCheckBox7;
			relayList[7] = relayCheckBox8;
			relayList[8] = relayCheckBox9;
			relayList[9] = relayCheckBox10;
			relayList[10] = relayCheckBox11;
			relayList[11] = relayCheckBox12;
			relayList[12] = relayCheckBox13;
			relayList[13] = relayCheckBox14;
			relayList[14] = relayCheckBox15;
			relayList[15] = relayCheckBox16;

			feedbackList[0] = feedbackCombo1;
			feedbackList[1] = feedbackCombo2;
			feedbackList[2] = feedbackCombo3;
			feedbackList[3] = feedbackCombo4;
			feedbackList[4] = feedbackCombo5;
			feedbackList[5] = feedbackCombo6;
			feedbackList[6] = feedbackCombo7;
			feedbackList[7] = feedbackCombo8;
			feedbackList[8] = feedbackCombo9;
			feedbackList[9] = feedbackCombo10;
			feedbackList[10] = feedbackCombo11;
			feedbackList[11] = feedbackCombo12;
			feedbackList[12] = feedbackCombo13;
			feedbackList[13] = feedbackCombo14;
			feedbackList[14] = feedbackCombo15;
			feedbackList[15] = feedbackCombo16;

			currentList[0] = currentUpDown1;
			currentList[1] = currentUpDown2;
			currentList[2] = currentUpDown3;
			currentList[3] = currentUpDown4;
			currentList[4] = currentUpDown5;
			currentList[5] = currentUpDown6;
			currentList[6] = currentUpDown7;
			currentList[7] = currentUpDown8;
			currentList[8] = currentUpDown9;
			currentList[9] = currentUpDown10;
			currentList[10] = currentUpDown11;
			currentList[11] = currentUpDown12;
			currentList[12] = currentUpDown13;
			currentList[13] = currentUpDown14;
			currentList[14] = currentUpDown15;
			currentList[15] = currentUpDown16;

			ledControlList[0] = ledControl1;
			ledControlList[1] = ledControl2;
			ledControlList[2] = ledControl3;
			ledControlList[3] = ledControl4;
			ledControlList[4] = ledControl5;
			ledControlList[5] = ledControl6;
			ledControlList[6] = ledControl7;
			ledControlList[7] = ledControl8;
			ledControlList[8] = ledControlC9R1;
			ledControlList[9] = ledControlC10R1;
			ledControlList[10] = ledControl9;
			ledControlList[11] = ledControl10;
			ledControlList[12] = ledControl11;
			ledControlList[13] = ledControl12;
			ledControlList[14] = ledControl13;
			ledControlList[15] = ledControl14;
			ledControlList[16] = ledControl15;
			ledControlList[17] = ledControl16;
			ledControlList[18] = ledControlC9R2;
			ledControlList[19] = ledControlC10R2;
			ledControlList[20] = ledControl17;
			ledControlList[21] = ledControl18;
			ledControlList[22] = ledControl19;
			ledControlList[23] = ledControl20;
			ledControlList[24] = ledControl21;
			ledControlList[25] = ledControl22;
			ledControlList[26] = ledControl23;
			ledControlList[27] = ledControl24;
			ledControlList[28] = ledControlC9R3;
			ledControlList[29] = ledControlC10R3;
			ledControlList[30] = ledControlC1R4;
			ledControlList[31] = ledControlC2R4;
			ledControlList[32] = ledControlC3R4;
			ledControlList[33] = ledControlC4R4;
			ledControlList[34] = ledControlC5R4;
			ledControlList[35] = ledControlC6R4;
			ledControlList[36] = ledControlC7R4;
			ledControlList[37] = ledControlC8R4;
			ledControlList[38] = ledControlC9R4;
			ledControlList[39] = ledControlC10R4;

			ledLabelList[0] = ledLabel1;
			ledLabelList[1] = ledLabel2;
			ledLabelList[2] = ledLabel3;
			ledLabelList[3] = ledLabel4;
			ledLabelList[4] = ledLabel5;
			ledLabelList[5] = ledLabel6;
			ledLabelList[6] = ledLabel7;
			ledLabelList[7] = ledLabel8;
			ledLabelList[8] = ledLabelC9R1;
			ledLabelList[9] = ledLabelC10R1;
			ledLabelList[10] = ledLabel9;
			ledLabelList[11] = ledLabel10;
			ledLabelList[12] = ledLabel11;
			ledLabelList[13] = ledLabel12;
			ledLabelList[14] = ledLabel13;
			ledLabelList[15] = ledLabel14;
			ledLabelList[16] = ledLabel15;
			ledLabelList[17] = ledLabel16;
			ledLabelList[18] = ledLabelC9R2;
			ledLabelList[19] = ledLabelC10R2;
			ledLabelList[20] = ledLabel17;
			ledLabelList[21] = ledLabel18;
			ledLabelList[22] = ledLabel19;
			ledLabelList[23] = ledLabel20;
			ledLabelList[24] = ledLabel21;
			ledLabelList[25] = ledLabel22;
			ledLabelList[26] = ledLabel23;
			ledLabelList[27] = ledLabel24;
			ledLabelList[28] = ledLabelC9R3;
			ledLabelList[29] = ledLabelC10R3;
			ledLabelList[30] = ledLabelC1R4;
			ledLabelList[31] = ledLabelC2R4;
			ledLabelList[32] = ledLabelC3R4;
			ledLabelList[33] = ledLabelC4R4;
			ledLabelList[34] = ledLabelC5R4;
			ledLabelList[35] = ledLabelC6R4;
			ledLabelList[36] = ledLabelC7R4;
			ledLabelList[37] = ledLabelC8R4;
			ledLabelList[38] = ledLabelC9R4;
			ledLabelList[39] = ledLabelC10R4;

			addOnKeyList[0] = addOnKey1;
			addOnKeyList[1] = addOnKey2;
			addOnKeyList[2] = addOnKey3;

			// Every slot starts Off; SetSwitchLabels later grays the slots that have no switch.
			for (int switchIndex = 0; switchIndex < MaxSwitch; switchIndex++)
			{
				ledColorList[switchIndex] = LedColor.Off;
			}
		}

		void ModuleSwitchForm_Shown(object sender, EventArgs e)
		{
			InitModuleList();

			// force a change event
			ClickLedIndex(0);

			// check to see if we're in simulator mode
			if (Simulator.active)
			{
				// In simulator mode no connection is set up here, and the timer runs
				// UpdateSimulator instead of register traffic.
				simulatorModeCheckBox.Checked = true;
			}
			else if (!Connect.active)
			{
				Connect.Init();
				Program.mainForm.UpdateConnectIndicators();
			}

			// very important - we need to reset the registers if the form is open more than once!
			for (int switchIndex = 0; switchIndex < MaxSwitch; switchIndex++)
			{
				// Writes zero to registers 10 through 49, one per grid slot, and stops at the
				// first write that reports an error.
				if (CAN.WriteRegister(10 + switchIndex, 0) < 0) break;
			}

			updateTimer = new System.Windows.Forms.Timer();
			// Each tick reads at most one register, so with eight outputs and no aux IO a full
			// pass over registers 0-7 and 16-21 takes 14 ticks, about 350 ms.
			updateTimer.Interval = 25;
			updateTimer.Tick += new EventHandler(updateTimer_Tick);
			updateTimer.Start();

			if (Connect.active)
			{
				// flag to read things right away
				requestRelayWrite = true;
				requestBacklightWrite = true;
				requestBrightnessWrite = true;

				Thread.Sleep(25);
				InterrogateModule();

				// request active high states, if they are enabled
				if (enableAuxIO == AuxIOType.Extended)
				{
					ReadActiveHighState();
				}
			}

			// Called directly with null arguments so the handler's logic runs once for the
			// checkbox's current state after setup.
			simulatorModeCheckBox_CheckedChanged(null, null);
		}

		bool disableUpdate = false;

		void updateTimer_Tick(object sender, EventArgs e)
		{
			// While disableUpdate is true, polling, simulation and writes all stop.
			if (disableUpdate) return;

			if (simulatorModeCheckBox.Checked)
			{
				UpdateSimulator();
				return;
			}

			// Incoming messages are still drained while communications are paused; only register
			// reads and writes stop.
			UpdateReceive();

			if (pauseCommunications.Checked) return;

			UpdateReadRegisters();
			UpdateWriteRegisters();
		}

		void ModuleSwitchForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			updateTimer.Stop();
			updateTimer.Dispose();

			MessageQueue.CloseQueue(queueType);
		}

		void UpdateReceive()
		{
			// this flushes out the message queue

			TCLightMsg msg;

			// Received messages are discarded. The loop ends at the first empty receive and
			// handles at most 128 messages, which bounds the time spent in one tick.
			for (int i = 0; i < 128; ++i)
			{
				if (!Connect.ReceiveMessage(out msg, queueType))
				{
					break;
				}
			}
		}

		void AddMessage(string text)
		{
			if (text == null) return;

			messageListBox.Items.Add(text);

			// Keeps at most 128 entries by dropping the oldest.
			if (messageListBox.Items.Count > 128)
			{
				messageListBox.Items.RemoveAt(0);
			}

			// Selecting the last item scrolls it into view, and clearing the selection right after
			// leaves nothing highlighted.
			messageListBox.SelectedIndex = (messageListBox.Items.Count - 1);
			messageListBox.SelectedIndex = -1;
		}

		void AddMessage(string format, params object[] args)
		{
			AddMessage(String.Format(format, args));
		}

		string FormatCurrentValue(int value)
		{
			// The value is in tenths of an amp, so 25 becomes "2.5A".
			return String.Format("{0:0.0}A", value / 10.0f);
		}

		void UpdateReadRegisters()
		{
			// With outputCount 8 and no aux IO, indexes 0-7 read the relay currents, index 8 jumps
			// to 16, and the index wraps to 0 after 21. With aux IO enabled, index 0 jumps
			// straight to 16 and the cycle is 16-22.
			if (registerIndex >= outputCount || enableAuxIO != AuxIOType.None)
			{
				if (registerIndex < 16)
				{
					registerIndex = 16;
				}
			}

			// A result of -1 means a time out, -2 means a data error, and any other value is
			// register data.
			int value = CAN.ReadRegister(registerIndex);

			if (value == -1)
			{
				readErrorCounter++;
				if (readErrorCounter > 1)
				{
					AddMessage("Time out reading register {0}!", registerIndex);
				}
				// Returning without advancing registerIndex makes the same register retry on the
				// next tick.
				return;
			}
			else if (value == -2)
			{
				readErrorCounter++;
				if (readErrorCounter > 1)
				{
					AddMessage("Data error reading register {0}!", registerIndex);
				}
				return;
			}
			else
			{
				readErrorCounter = 0;
			}

			if (registerIndex < 16)
			{
				NumericUpDown control = currentList[registerIndex];
				// The register holds tenths of an amp. The value is clamped to the control's
				// range, because setting a NumericUpDown Value outside Minimum..Maximum throws.
				control.Value = Math.Max(control.Minimum, Math.Min(control.Maximum, value / (decimal)10));
			}

			switch (registerIndex)
			{
				case 16:
					// Full scale 255 maps to 50 V, so a reading of 128 shows as 25.1V.
					moduleVoltageLabel.Text = String.Format("{0:0.0}V", value * 50 / 255.0f);
					break;
				case 17:
					float temperatureC;
					// The byte is read as signed Celsius: 200 becomes -56 °C, shown as "-56°C
					// -69°F".
					if (value >= 128)
						temperatureC = value - 256;
					else
						temperatureC = value;
					float temperatureF = temperatureC * 9.0f / 5.0f + 32.0f;
					moduleTemperatureLabel.Text = String.Format("{0:0.}°C  {1:0.}°F", temperatureC, temperatureF);
					break;
				case 18:
					// Any nonzero value shows as True.
					lightSensorLabel.Text = (value != 0).ToString();
					break;
				case 19:
					// Scales 0-255 to a percentage, so 128 shows as 50%.
					relayPwmLabel.Text = String.Format("{0:0.}%", value * 100.0f / 255.0f);
					break;
				case 20:
					SetSwitchStatus(value);
					break;
				case 21:
					SetRelayFeedbackLabels(value);
					break;

				case 22:
					SetAddOnKeys(value);
					break;
			}

			registerIndex++;

			// The highest register polled is 22 with aux IO and 21 without.
			if (registerIndex > ((enableAuxIO != AuxIOType.None) ? 22 : 21))
			{
				registerIndex = 0;
			}
		}

		/// <summary>
		/// Sets bit i for each checked relay among the first outputCount, so relays 1 and 3 checked
		/// (indices 0 and 2) give 5.
		/// </summary>
		uint GetRelayControl()
		{
			uint data = 0;

			for (int i = 0; i < outputCount; i++)
			{
				if (relayList[i].Checked)
				{
					data |= ((uint)1 << i);
				}
			}

			return data;
		}

		void UpdateWriteRegisters()
		{
			// Writes go in order: relay (register 0), backlight (1), brightness (3), then active
			// high (4). A failure returns at once and leaves that flag and every later one set, so
			// they retry on the next tick in the same order.
			if (requestRelayWrite)
			{
				int writeResult = CAN.WriteRegister(0, GetRelayControl());

				if (writeResult == -1)
				{
					AddMessage("Time out writing relay control register!");
					return;
				}
				else if (writeResult == -2)
				{
					AddMessage("Data error writing relay control register!");
					return;
				}

				requestRelayWrite = false;
			}

			if (requestBacklightWrite)
			{
				// Converts a percentage to 0-255, truncated by the uint cast, so 50 gives 127.5
				// and writes 127.
				int writeResult = CAN.WriteRegister(1, (uint)(backlightControl.Value * 255 / 100.0M));

				if (writeResult == -1)
				{
					AddMessage("Time out writing backlight control register!");
					return;
				}
				else if (writeResult == -2)
				{
					AddMessage("Data error writing backlight control register!");
					return;
				}

				requestBacklightWrite = false;
			}

			if (requestBrightnessWrite)
			{
				int writeResult = CAN.WriteRegister(3, (uint)(brightnessControl.Value * 255 / 100.0M));

				if (writeResult == -1)
				{
					AddMessage("Time out writing brightness control register!");
					return;
				}
				else if (writeResult == -2)
				{
					AddMessage("Data error writing brightness control register!");
					return;
				}

				requestBrightnessWrite = false;
			}

			if (requestActiveHighWrite)
			{
				int writeResult = CAN.WriteRegister(4, (uint)GetActiveHighControl());

				if (writeResult == -1)
				{
					AddMessage("Time out writing active high control register!");
					return;
				}
				else if (writeResult == -2)
				{
					AddMessage("Data error writing active high control register!");
					return;
				}

				requestActiveHighWrite = false;
			}
		}

		/// <summary>
		/// Packs the three active-high boxes into bits 0-2, the layout SetActiveHighControl
		/// unpacks; boxes 1 and 3 checked give 5.
		/// </summary>
		int GetActiveHighControl()
		{
			int data = 0;

			if (activeHigh1.Checked)
			{
				data |= 1;
			}
			if (activeHigh2.Checked)
			{
				data |= 2;
			}
			if (activeHigh3.Checked)
			{
				data |= 4;
			}
			return data;
		}

		void SetActiveHighControl(int value)
		{
			activeHigh1.Checked = ((value & 1) != 0);
			activeHigh2.Checked = ((value & 2) != 0);
			activeHigh3.Checked = ((value & 4) != 0);
		}

		/// <summary>
		/// A set bit selects item 1 and a clear bit item 0; combos at or past outputCount get -1 so
		/// they show no selection.
		/// </summary>
		void SetRelayFeedbackLabels(int value)
		{
			int i = 0;

			for (; i < outputCount; i++)
			{
				if ((value & (1 << i)) != 0)
				{
					feedbackList[i].SelectedIndex = 1;
				}
				else
				{
					feedbackList[i].SelectedIndex = 0;
				}
			}

			for (; i < MaxRelay; i++)
			{
				feedbackList[i].SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Bits 0-2 of the register drive the three add-on key checkboxes in order.
		/// </summary>
		void SetAddOnKeys(int value)
		{
			for (int i = 0; i < MaxAddOnKey; i++)
			{
				addOnKeyList[i].Checked = ((value & (1 << i)) != 0);
			}
		}

		/// <summary>
		/// Returns null for indices outside 0..switchCount-1. Otherwise it maps row-major into the
		/// ten-wide grid: with width 4, switch 5 lands at row 1, column 1, which is slot 11.
		/// </summary>
		CheckBox GetSwitchCheckBox(int index)
		{
			if (index < 0 || index >= switchCount || index >= switchList.Length)
			{
				return null;
			}

			int row = index / width;
			int column = index % width;

			return switchList[row * MaxColumn + column];
		}

		void SetSwitchStatus(int value)
		{
			// Bit i of the register belongs to logical switch i and reaches its grid checkbox
			// through GetSwitchCheckBox.
			for (int i = 0; i < switchCount; i++)
			{
				CheckBox control = GetSwitchCheckBox(i);

				if (control != null)
				{
					control.Checked = ((value & (1 << i)) != 0);
				}
			}
		}

		/// <summary>
		/// Only raises the flag; the timer later sends every relay state together as one bitmask.
		/// </summary>
		void relayCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			requestRelayWrite = true;
		}

		/// <summary>
		/// Walks every grid slot. Slots for which GetSwitchIndexFromMatrixIndex gives -1 are
		/// blanked, disabled and grayed; the rest get an enabled LED button labeled with the
		/// 1-based switch number, such as "#3" for index 2.
		/// </summary>
		void SetSwitchLabels()
		{
			CheckBox switchControl;

			for (int matrixIndex = 0; matrixIndex < MaxSwitch; matrixIndex++)
			{
				switchControl = switchList[matrixIndex];
				Button ledControl = ledControlList[matrixIndex];
				int switchIndex = GetSwitchIndexFromMatrixIndex(matrixIndex);

				if (switchIndex == -1)
				{
					ledControl.Text = "";
					switchControl.Enabled = false;
					ledControl.Enabled = false;
					ledColorList[matrixIndex] = LedColor.Gray;
				}
				else
				{
					ledControl.Text = String.Format("#{0}", switchIndex + 1);
					ledControl.Enabled = true;
					ledColorList[matrixIndex] = LedColor.Off;

					// For this one module name, a slot whose switch number is at or past
					// switchCount keeps its LED button enabled but has its switch checkbox
					// disabled.
					if (moduleName == "PKU1200M" && switchIndex >= switchCount)
					{
						switchControl.Enabled = false;
					}
					else
					{
						switchControl.Enabled = true;
					}
				}

				// Repaints the slot with the color just stored, so gray or off shows at once.
				SetLedColor(matrixIndex);
			}

			for (int i = 0; i < MaxRelay; i++)
			{
				switchControl = relayList[i];
				switchControl.Enabled = (i < outputCount);
			}
		}

		/// <summary>
		/// The LED button handlers pass their grid slot to ClickLedIndex; these four are slots 0-3
		/// of the first row.
		/// </summary>
		void ledControl1_Click(object sender, EventArgs e)
		{
			ClickLedIndex(0);
		}

		void ledControl2_Click(object sender, EventArgs e)
		{
			ClickLedIndex(1);
		}

		void ledControl3_Click(object sender, EventArgs e)
		{
			ClickLedIndex(2);
		}

		void ledControl4_Click(object sender, EventArgs e)
		{
			ClickLedIndex(3);
		}
	}
}
