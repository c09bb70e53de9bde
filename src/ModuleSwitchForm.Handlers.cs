/*
 * Handles the LED matrix, module selection and simulator events on the switch-module form. Each
 * LED button's click handler passes a fixed matrix index to ClickLedIndex, which loads that entry
 * of ledColorList into the four sliders and text boxes. Slider and text edits write back into
 * ledColorList, recolor the button and send the color over CAN to every LED of the matching
 * switch. Choosing a module sets switchCount, ledCount, ledsPerSwitch, width and height, and these
 * drive the mapping between switch indices and matrix positions. While it is true, the shared
 * suppressColorChanges flag stops control updates from writing back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CANcreate
{
	public partial class ModuleSwitchForm : Form
	{
		void ledControl5_Click(object sender, EventArgs e) { ClickLedIndex(4); }
		void ledControl6_Click(object sender, EventArgs e) { ClickLedIndex(5); }
		void ledControl7_Click(object sender, EventArgs e) { ClickLedIndex(6); }
		void ledControl8_Click(object sender, EventArgs e) { ClickLedIndex(7); }
		void ledControlC9R1_Click(object sender, EventArgs e) { ClickLedIndex(8); }
		void ledControlC10R1_Click(object sender, EventArgs e) { ClickLedIndex(9); }

		void ledControl9_Click(object sender, EventArgs e) { ClickLedIndex(10); }
		void ledControl10_Click(object sender, EventArgs e) { ClickLedIndex(11); }
		void ledControl11_Click(object sender, EventArgs e) { ClickLedIndex(12); }
		void ledControl12_Click(object sender, EventArgs e) { ClickLedIndex(13); }
		void ledControl13_Click(object sender, EventArgs e) { ClickLedIndex(14); }
		void ledControl14_Click(object sender, EventArgs e) { ClickLedIndex(15); }
		void ledControl15_Click(object sender, EventArgs e) { ClickLedIndex(16); }
		void ledControl16_Click(object sender, EventArgs e) { ClickLedIndex(17); }
		void ledControlC9R2_Click(object sender, EventArgs e) { ClickLedIndex(18); }
		void ledControlC10R2_Click(object sender, EventArgs e) { ClickLedIndex(19); }

		void ledControl17_Click(object sender, EventArgs e) { ClickLedIndex(20); }
		void ledControl18_Click(object sender, EventArgs e) { ClickLedIndex(21); }
		void ledControl19_Click(object sender, EventArgs e) { ClickLedIndex(22); }
		void ledControl20_Click(object sender, EventArgs e) { ClickLedIndex(23); }
		void ledControl21_Click(object sender, EventArgs e) { ClickLedIndex(24); }
		void ledControl22_Click(object sender, EventArgs e) { ClickLedIndex(25); }
		void ledControl23_Click(object sender, EventArgs e) { ClickLedIndex(26); }
		void ledControl24_Click(object sender, EventArgs e) { ClickLedIndex(27); }
		void ledControlC9R3_Click(object sender, EventArgs e) { ClickLedIndex(28); }
		void ledControlC10R3_Click(object sender, EventArgs e) { ClickLedIndex(29); }

		void ledControlC1R4_Click(object sender, EventArgs e) { ClickLedIndex(30); }
		void ledControlC2R4_Click(object sender, EventArgs e) { ClickLedIndex(31); }
		void ledControlC3R4_Click(object sender, EventArgs e) { ClickLedIndex(32); }
		void ledControlC4R4_Click(object sender, EventArgs e) { ClickLedIndex(33); }
		void ledControlC5R4_Click(object sender, EventArgs e) { ClickLedIndex(34); }
		void ledControlC6R4_Click(object sender, EventArgs e) { ClickLedIndex(35); }
		void ledControlC7R4_Click(object sender, EventArgs e) { ClickLedIndex(36); }
		void ledControlC8R4_Click(object sender, EventArgs e) { ClickLedIndex(37); }
		void ledControlC9R4_Click(object sender, EventArgs e) { ClickLedIndex(38); }
		void ledControlC10R4_Click(object sender, EventArgs e) { ClickLedIndex(39); }

		/// <summary>
		/// Makes matrixIndex the selected LED and shows its stored color. suppressColorChanges is
		/// raised so the slider and text handlers ignore these programmatic changes and do not
		/// write the same color back to the device. Each stored percentage must lie within its
		/// trackbar's Minimum..Maximum, or the Value assignment throws.
		/// </summary>
		void ClickLedIndex(int matrixIndex)
		{
			selectedLedIndex = matrixIndex;
			LedColor color = ledColorList[matrixIndex];

			suppressColorChanges = true;

			redTrackBar.Value = color.Red100;
			greenTrackBar.Value = color.Green100;
			blueTrackBar.Value = color.Blue100;
			whiteTrackBar.Value = color.White100;

			redTextBox.Text = redTrackBar.Value.ToString();
			greenTextBox.Text = greenTrackBar.Value.ToString();
			blueTextBox.Text = blueTrackBar.Value.ToString();
			whiteTextBox.Text = whiteTrackBar.Value.ToString();

			// Only the selected LED's label shows "O"; every other label is cleared.
			for (int i = 0; i < MaxSwitch; i++)
			{
				ledLabelList[i].Text = (i == matrixIndex) ? "O" : "";
			}

			suppressColorChanges = false;
		}

		/// <summary>
		/// Repaints one LED button from ledColorList. Out-of-range indices are ignored.
		/// </summary>
		void SetLedColor(int matrixIndex)
		{
			if (matrixIndex < 0 || matrixIndex >= MaxSwitch)
			{
				return;
			}

			Button button = ledControlList[matrixIndex];
			LedColor color = ledColorList[matrixIndex];

			Color buttonColor = color.ToColor();

			// The colors are assigned only when the color has changed. BlackBackground picks black
			// text and otherwise white.
			if (button.BackColor != buttonColor)
			{
				button.BackColor = buttonColor;
				if (color.BlackBackground)
				{
					button.ForeColor = Color.Black;
				}
				else
				{
					button.ForeColor = Color.White;
				}
			}
		}

		/// <summary>
		/// Stores the new red level, then mirrors it into the text box. Because suppression is off,
		/// that raises redTextBox_TextChanged, which sets the trackbar to the same value. A
		/// TrackBar does not raise ValueChanged for an unchanged value, so the exchange stops
		/// there. The button is then repainted and the color is sent.
		/// </summary>
		private void redTrackBar_ValueChanged(object sender, EventArgs e)
		{
			if (suppressColorChanges)
			{
				return;
			}
			ledColorList[selectedLedIndex].Red100 = redTrackBar.Value;
			redTextBox.Text = redTrackBar.Value.ToString();
			SetLedColor(selectedLedIndex);
			WriteLedColor(selectedLedIndex);
		}

		private void greenTrackBar_ValueChanged(object sender, EventArgs e)
		{
			if (suppressColorChanges)
			{
				return;
			}
			ledColorList[selectedLedIndex].Green100 = greenTrackBar.Value;
			greenTextBox.Text = greenTrackBar.Value.ToString();
			SetLedColor(selectedLedIndex);
			WriteLedColor(selectedLedIndex);
		}

		private void blueTrackBar_ValueChanged(object sender, EventArgs e)
		{
			if (suppressColorChanges)
			{
				return;
			}
			ledColorList[selectedLedIndex].Blue100 = blueTrackBar.Value;
			blueTextBox.Text = blueTrackBar.Value.ToString();
			SetLedColor(selectedLedIndex);
			WriteLedColor(selectedLedIndex);
		}
		private void whiteTrackBar_ValueChanged(object sender, EventArgs e)
		{
			if (suppressColorChanges)
			{
				return;
			}
			ledColorList[selectedLedIndex].White100 = whiteTrackBar.Value;
			whiteTextBox.Text = whiteTrackBar.Value.ToString();
			SetLedColor(selectedLedIndex);
			WriteLedColor(selectedLedIndex);
		}

		/// <summary>
		/// Clamps the typed number to 0..100, so "150" becomes 100 and "-5" becomes 0. It does not
		/// repaint or send anything itself. Setting the trackbar raises redTrackBar_ValueChanged if
		/// the value differs, and that handler writes the clamped text back and sends the color.
		/// </summary>
		private void redTextBox_TextChanged(object sender, EventArgs e)
		{
			if (suppressColorChanges)
			{
				return;
			}
			int value  = Math.Max(0, Math.Min(100, Global.Atoi(redTextBox.Text)));
			ledColorList[selectedLedIndex].Red100 = value;
			redTrackBar.Value = value;
		}

		private void greenTextBox_TextChanged(object sender, EventArgs e)
		{
			if (suppressColorChanges)
			{
				return;
			}
			int value = Math.Max(0, Math.Min(100, Global.Atoi(greenTextBox.Text)));
			ledColorList[selectedLedIndex].Green100 = value;
			greenTrackBar.Value = value;
		}

		private void blueTextBox_TextChanged(object sender, EventArgs e)
		{
			if (suppressColorChanges)
			{
				return;
			}
			int value = Math.Max(0, Math.Min(100, Global.Atoi(blueTextBox.Text)));
			ledColorList[selectedLedIndex].Blue100 = value;
			blueTrackBar.Value = value;
		}

		private void whiteTextBox_TextChanged(object sender, EventArgs e)
		{
			if (suppressColorChanges)
			{
				return;
			}
			int value = Math.Max(0, Math.Min(100, Global.Atoi(whiteTextBox.Text)));
			ledColorList[selectedLedIndex].White100 = value;
			whiteTrackBar.Value = value;
		}

		/// <summary>
		/// Returns true when there is nothing to send: the index maps to no switch, or
		/// communications are paused. This lets SetAllLeds carry on in those cases. It returns
		/// false as soon as any register write reports a negative result.
		/// </summary>
		bool WriteLedColor(int matrixIndex)
		{
			if (!IsValidSwitch(matrixIndex))
			{
				return true;
			}

			if (pauseCommunications.Checked)
			{
				return true;
			}

			int row = matrixIndex / MaxColumn;
			int column = matrixIndex % MaxColumn;

			LedColor ledColor = ledColorList[matrixIndex];

			// The same packed color is written to every LED the switch owns, at register MaxColumn
			// + ledOffset + i. Example, mixed layout with 8 switches: switch 7 has offset 20 and 2
			// LEDs, so registers MaxColumn+20 and MaxColumn+21 are written.
			int switchIndex = GetSwitchIndexFromMatrixIndex(matrixIndex);
			int ledOffset;
			int ledCount = GetLedsPerSwitch(switchIndex, out ledOffset);
			
			for (int i = 0; i < ledCount; i++)
			{
				int result = CAN.WriteRegister(MaxColumn + ledOffset + i, ledColor.ToUInt32());
				if (result < 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns how many LEDs a switch owns and, through offset, the index of its first LED. On
		/// PKU1200M, switches 0 and 1 each own ledsPerSwitch LEDs starting at 0. Later switches own
		/// one LED each, from offset 4 upward, so switch 3 gets offset 5. On PKM1600 every switch
		/// owns one LED at its own index.
		/// </summary>
		int GetLedsPerSwitch(int switchIndex, out int offset)
		{
			switch (GetModuleInfo().module)
			{
				case "PKU1200M":
					if (switchIndex >= 2)
					{
						offset = 4 + (switchIndex - 2);
						return 1;
					}
					offset = switchIndex * ledsPerSwitch;
					return ledsPerSwitch;

				case "PKM1600":
					offset = switchIndex;
					return 1;
			}

			// In a mixed layout, the last two switches own 2 LEDs each and all the others own 3.
			// With 8 switches, threeLedLimit is 6: switch 5 gets offset 15 and switch 6 gets 6*3+0
			// = 18.
			if (mixedLedsPerSwitch)
			{
				int threeLedLimit = switchCount - 2;
				if (switchIndex < threeLedLimit)
				{
					offset = switchIndex * 3;
					return 3;
				}
				else
				{
					offset = threeLedLimit * 3 + (switchIndex - threeLedLimit) * 2;
					return 2;
				}
			}
				
			offset = switchIndex * ledsPerSwitch;
			return ledsPerSwitch;
		}

		bool IsValidSwitch(int matrixIndex)
		{
			int switchIndex = GetSwitchIndexFromMatrixIndex(matrixIndex);
			return switchIndex >= 0;
		}

		/// <summary>
		/// Finds the inverse of GetMatrixIndexFromSwitchIndex by linear search. Switch indices at
		/// or above ledCount map to -1, so in practice only the first ledCount switches can match.
		/// Returns -1 when no switch sits at matrixIndex.
		/// </summary>
		int GetSwitchIndexFromMatrixIndex(int matrixIndex)
		{
			int maxLedCount = Math.Max(ledCount, switchCount);
			for (int switchIndex = 0; switchIndex < maxLedCount; switchIndex++)
			{
				if (GetMatrixIndexFromSwitchIndex(switchIndex) == matrixIndex)
				{
					return switchIndex;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns the matrix position of a switch's LED button, or -1 when switchIndex is negative
		/// or has no LED. PKU1200M uses the switch index directly as the matrix index.
		/// </summary>
		int GetMatrixIndexFromSwitchIndex(int switchIndex)
		{
			if (switchIndex < 0)
			{
				return -1;
			}

			if (switchIndex >= this.ledCount)
			{
				return -1;
			}

			if (moduleName == "PKU1200M")
			{
				return switchIndex;
			}

			int column, row;
			// The mixed layout splits the three-LED switches evenly between rows 0 and 2, starting
			// at column 1. The two two-LED switches go on row 1 at column 0 and at column half+1.
			// With 8 switches, half is 3: switches 0-2 land on row 0, columns 1-3; switches 3-5 on
			// row 2, columns 1-3; switch 6 on row 1, column 0; and switch 7 on row 1, column 4.
			if (this.mixedLedsPerSwitch)
			{
				int threeLedLimit = this.switchCount - 2;
				if (switchIndex < (threeLedLimit / 2))
				{
					row = 0;
					column = 1 + switchIndex;

				}
				else if (switchIndex < threeLedLimit)
				{
					row = 2;
					column = 1 + switchIndex - (threeLedLimit / 2);
				}
				else
				{
					row = 1;
					column = (switchIndex - threeLedLimit) * ((threeLedLimit / 2) + 1);
				}
			}
			else
			{
				// Other modules fill the matrix row by row, width switches per row. If MaxColumn
				// were 10 and width 4, switch 5 would map to row 1, column 1, which is matrix
				// index 11.
				column = switchIndex % this.width;
				row = switchIndex / this.width;
			}
			int matrixIndex = row * MaxColumn + column;
			return matrixIndex;
		}

		/// <summary>
		/// Applies one color to every matrix position that maps to a switch. The first failed CAN
		/// write stops the loop, which also leaves the remaining entries of ledColorList unchanged.
		/// The selected LED is re-shown at the end so the sliders match the new color.
		/// </summary>
		void SetAllLeds(LedColor color)
		{
			for (int i = 0; i < MaxSwitch; i++)
			{
				if (IsValidSwitch(i))
				{
					ledColorList[i] = color;
					SetLedColor(i);

					if (!WriteLedColor(i))
					{
						break;
					}
				}
			}
			
			ClickLedIndex(selectedLedIndex);
		}

		private void allOffButton_Click(object sender, EventArgs e)
		{
			SetAllLeds(LedColor.Off);
		}

		ModuleInfo GetModuleInfo()
		{
			return moduleComboBox.SelectedItem as ModuleInfo;
		}

		public string moduleName
		{
			get
			{
				ModuleInfo moduleInfo = GetModuleInfo();

				if (moduleInfo == null)
				{
					return "Unknown";
				}

				return moduleInfo.module;
			}
		}

		private void allOnButton_Click(object sender, EventArgs e)
		{
			LedColor color = LedColor.AllOn;
			ModuleInfo moduleInfo = GetModuleInfo();

			// PKU2800MB, matched without regard to case, gets AllOnHalf instead of AllOn.
			if (moduleInfo != null && moduleInfo.module.Equals("PKU2800MB", StringComparison.InvariantCultureIgnoreCase))
			{
				color = LedColor.AllOnHalf;
			}

			SetAllLeds(color);
		}

		private void allSameButton_Click(object sender, EventArgs e)
		{
			SetAllLeds(ledColorList[selectedLedIndex]);
		}

		/// <summary>
		/// Fills the module list from ModuleInfo.infoList. It skips entries with no switches,
		/// moduleID 177, and names already added (compared without regard to case), so only the
		/// first entry with a given name is kept. PKR2400 is preselected by exact name; otherwise
		/// the first item is selected.
		/// </summary>
		void InitModuleList()
		{
			moduleComboBox.Items.Clear();

			ModuleInfo infoSelect = null;

			foreach (ModuleInfo info in ModuleInfo.infoList)
			{
				if (info.switches == 0)
				{
					// Not a CAN input module.
					continue;
				}

				if (info.moduleID == 177)
				{
					continue;
				}

				bool duplicateModule = false;

				foreach (ModuleInfo info2 in moduleComboBox.Items)
				{
					if (info.module.Equals(info2.module, StringComparison.InvariantCultureIgnoreCase))
					{
						duplicateModule = true;
						break;
					}
				}

				if (duplicateModule)
				{
					continue;
				}

				moduleComboBox.Items.Add(info);
				if (info.module == "PKR2400")
				{
					infoSelect = info;
				}
			}

			if (infoSelect != null)
			{
				moduleComboBox.SelectedItem = infoSelect;
			}
			else if (moduleComboBox.Items.Count > 0)
			{
				moduleComboBox.SelectedIndex = 0;
			}
		}

		private void moduleComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			ModuleInfo info;
			info = moduleComboBox.SelectedItem as ModuleInfo;
			if (info == null)
			{
				return;
			}

			// Copies the selected module's layout into the form fields that the LED mapping and
			// simulator code read.
			switchCount = info.switches;
			outputCount = info.outputs;
			ledsPerSwitch = info.ledsPerSwitch;
			mixedLedsPerSwitch = info.mixedLedsPerSwitch;
			enableAuxIO = info.auxIO;
			enableBacklight = info.backlight;
			auxInputs = info.auxInputs;

			// A count of zero is raised to 1, so a switch's first-LED offset (switchIndex *
			// ledsPerSwitch) and UpdateSimulator's i*ledsPerSwitch stay distinct per switch.
			if (ledsPerSwitch == 0)
			{
				ledsPerSwitch = 1;
			}

			switch(info.module)
			{
				case "PKU1200M":
					ledCount = 5;
					break;

				default:
					ledCount = switchCount;
					break;
			}

			// Height comes from the module's row count, capped at MaxRow. Width is switchCount
			// divided by height using integer division, capped at MaxColumn, so 12 switches in 2
			// rows give width 6. Modules with no row count fall back to 4 by 2.
			if (info.rows != 0)
			{
				this.height = info.rows;
				if (height > MaxRow)
				{
					height = MaxRow;
				}
				this.width = switchCount / height;
				if (width > MaxColumn)
				{
					width = MaxColumn;
				}
			}
			else
			{
				this.width = 4;
				this.height = 2;
			}

			SetAddOnKeys(0);

			// With aux IO, analog inputs are enabled up to auxInputs. Outputs are labelled as
			// drives, and their current monitors stay disabled. Without aux IO, outputs are relays
			// whose current monitors are enabled up to outputCount.
			if (enableAuxIO != AuxIOType.None)
			{
				// AIN switches are enabled as per AuxInputs.
				for (int i = 0; i < MaxAddOnKey; i++)
				{
					addOnKeyList[i].Enabled = i < auxInputs;
				}

				// Alternative function is available
				for (int i = 0; i < MaxRelay; i++)
				{
					relayList[i].Text = String.Format("Drive #{0}", i + 1);
					currentList[i].Enabled = false;
					feedbackList[i].Enabled = (i < outputCount);
				}
			}
			else
			{
				// AIN switches are not available
				for (int i = 0; i < MaxAddOnKey; i++)
				{
					addOnKeyList[i].Enabled = false;
				}


				// Alternative function is not available.
				for (int i = 0; i < MaxRelay; i++)
				{
					relayList[i].Text = String.Format("Relay #{0}", i + 1);
					currentList[i].Enabled = (i < outputCount );
					feedbackList[i].Enabled = (i < outputCount);
				}
			}

			// The three active-high checkboxes exist only for Extended aux IO. Each is enabled
			// only if that many aux inputs are present.
			if (enableAuxIO == AuxIOType.Extended)
			{
				activeHigh1.Enabled = auxInputs >= 1;
				activeHigh2.Enabled = auxInputs >= 2;
				activeHigh3.Enabled = auxInputs >= 3;
			}
			else
			{
				activeHigh1.Enabled = false;
				activeHigh2.Enabled = false;
				activeHigh3.Enabled = false;
			}
			
			SetSwitchLabels();
			
			backlightControl.Enabled = enableBacklight;
		}

		private void interrogateModuleButton_Click(object sender, EventArgs e)
		{
			InterrogateModule();
		}

		/// <summary>
		/// RetroInterrogate is tried only when InterrogateModule fails. Success with either one
		/// selects the reported module in the combo box.
		/// </summary>
		void InterrogateModule()
		{
			AddMessage("");
			if (!CAN.InterrogateModule() &&
				!CAN.RetroInterrogate())
			{
				AddMessage("Unable to interrogate module!");
			}
			else
			{
				AddMessage("Module interrogated as: {0}", CAN.GetModuleDescription());
				SelectModuleID(CAN.moduleID);
			}
		}

		/// <summary>
		/// Does nothing when the ID is unknown or the same module name is already selected. If no
		/// combo item has that name, as with modules that InitModuleList filtered out, nothing
		/// changes and nothing is logged.
		/// </summary>
		void SelectModuleID(int moduleID)
		{
			ModuleInfo moduleInfo = ModuleInfo.Get(moduleID);
			if (moduleInfo == null)
			{
				return;
			}

			ModuleInfo ourModuleInfo = moduleComboBox.SelectedItem as ModuleInfo;

			if (ourModuleInfo != null && ourModuleInfo.module.Equals(moduleInfo.module, StringComparison.InvariantCultureIgnoreCase))
			{
				return;
			}

			// Find module in combo box

			foreach (ModuleInfo modItem in moduleComboBox.Items)
			{
				if (modItem.module.Equals(moduleInfo.module, StringComparison.InvariantCultureIgnoreCase))
				{
					moduleComboBox.SelectedItem = modItem;
					AddMessage("Selected module {0}.", modItem.module);
					return;
				}
			}
		}

		/// <summary>
		/// Exchanges state with the Simulator statics. LED colors are pulled in only when
		/// triggerLedUpdate is set, and the flag is cleared first. Each switch takes the color of
		/// its first LED, so with 3 LEDs per switch, switch 2 reads ledColors[6].
		/// </summary>
		void UpdateSimulator()
		{
			if (Simulator.triggerLedUpdate)
			{
				Simulator.triggerLedUpdate = false;
				for (int i = 0; i < ledCount; i++)
				{
					int matrixIndex = GetMatrixIndexFromSwitchIndex(i);
					if (matrixIndex != -1)
					{
						ledColorList[matrixIndex] = new LedColor((uint)Simulator.ledColors[i*ledsPerSwitch]);
						SetLedColor(matrixIndex);
					}
				}
				ClickLedIndex(selectedLedIndex);
			}

			// Rebuilt from zero on every call. Bit n holds switch n's checkbox, which is found at
			// the switch's matrix position.
			Simulator.switchStates = 0;
			for (int switchIndex = 0; switchIndex < switchCount; switchIndex++)
			{
				int matrixIndex = GetMatrixIndexFromSwitchIndex(switchIndex);
				if (matrixIndex != -1)
				{
					if (switchList[matrixIndex].Checked)
					{
						Simulator.switchStates |= 1 << switchIndex;
					}
				}
			}

			// Relay checkboxes mirror relayStates bit by bit. Each output's analog value is its
			// current monitor scaled by MaxColumn. The feedback bit is set when the second
			// feedback choice (index 1) is selected.
			Simulator.feedbackRegister = 0;
			for (int row = 0; row < outputCount; row++)
			{
				relayList[row].Checked = ((Simulator.relayStates & (1<<row)) != 0);
				Simulator.analogValues[row] = (int)(currentList[row].Value * MaxColumn);
				if (feedbackList[row].SelectedIndex == 1)
				{
					Simulator.feedbackRegister |= 1 << row;
				}
			}
		}

		/// <summary>
		/// In simulator mode, a switch's checkbox stays checked only while the mouse button is held
		/// on its LED button. The checkbox is found at that button's matrix index.
		/// </summary>
		private void ledControl_MouseDown(object sender, MouseEventArgs e)
		{
			if (!simulatorModeCheckBox.Checked)
			{
				return;
			}

			int switchIndex = GetSwitchButtonIndex(sender as Button);
			if (switchIndex == -1)
			{
				return;
			}

			switchList[switchIndex].Checked = true;
		}

		private void ledControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (!simulatorModeCheckBox.Checked)
			{
				return;
			}

			int switchIndex = GetSwitchButtonIndex(sender as Button);
			if (switchIndex == -1)
			{
				return;
			}

			switchList[switchIndex].Checked = false;
		}

		/// <summary>
		/// Returns the button's position in ledControlList, which is its matrix index. Returns -1
		/// for null or for a button that is not in the list.
		/// </summary>
		int GetSwitchButtonIndex(Button button)
		{
			if (button == null)
			{
				return -1;
			}
			for (int i = 0; i < MaxSwitch; i++)
			{
				if (ledControlList[i] == button)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Current monitors are editable only in simulator mode, where UpdateSimulator reads them
		/// as analog inputs.
		/// </summary>
		private void simulatorModeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			for (int i = 0; i < MaxRelay; i++)
			{
				NumericUpDown currentMon = currentList[i];
				currentMon.ReadOnly = !simulatorModeCheckBox.Checked;
			}
		}

		/// <summary>
		/// Only records that a write is wanted. This handler and the two below do no CAN traffic
		/// themselves.
		/// </summary>
		private void backlightControl_ValueChanged(object sender, EventArgs e)
		{
			requestBacklightWrite = true;
		}

		private void brightnessControl_ValueChanged(object sender, EventArgs e)
		{
			requestBrightnessWrite = true;
		}

		private void activeHigh_Click(object sender, EventArgs e)
		{
			requestActiveHighWrite = true;
		}

		/// <summary>
		/// -1 and -2 are reported as timeout and data error. Any other result is passed to
		/// SetActiveHighControl.
		/// </summary>
		private void ReadActiveHighState()
		{
			int value = CAN.ReadRegister(26);
			if (value == -1)
			{
				AddMessage("Time out reading active high register.");
				return;
			}
			else if (value == -2)
			{
				AddMessage("Data error reading active high register.");
				return;
			}
			AddMessage("Success reading active high register.");
			SetActiveHighControl(value);
		}

		private void analogCalibrationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// disableUpdate stays set while the calibration dialog is open, because ShowDialog
			// blocks until it closes.
			disableUpdate = true;

			AnalogCalibrationForm CalForm = new AnalogCalibrationForm();
			CalForm.ShowDialog(this);

			disableUpdate = false;

		}

		private void disableDemoButton_Click(object sender, EventArgs e)
		{
			AddMessage("");
			// Only a write that returns 1 is reported as success.
			if (CAN.WriteRegister(5, 1u) != 1)
			{
				AddMessage("Warning: No response from disable demo mode command!");
			}
			else
			{
				AddMessage("Success disabling demo mode.");
			}

		}

		private void readSerialButton_Click(object sender, EventArgs e)
		{
			AddMessage("");

			string text;
			bool result = CAN.ReadSerialNumber(out text, -1);

			if (!result)
			{
				AddMessage("Error: Unable to read serial number.");
				return;
			}

			// The serial number is shown inside quotes, so leading or trailing spaces are visible.
			AddMessage("Serial Number: \"{0}\"", text);
		}

	}
}
