/*
 * Edits one PkuDesign through three panels: the module header, the switch list with the selected
 * switch's transmit and receive settings, and that switch's state list with its colors and style.
 * Loading runs top down: LoadDesign fills the header and calls FillSwitchList, which calls
 * LoadSwitch, then FillStateList, then LoadState, each keeping a valid row selected. Edits run
 * back through HeaderChanged, SwitchChanged and StateChanged, which write control values into the
 * design and set design.modified. The shared updating flag stops these handlers from writing back
 * while controls are being filled, and the file commands call ConfirmDiscard before a modified
 * design is replaced or the window closes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using CANcreate.Designer;

namespace CANcreate
{
    /// <summary>
    /// The keypad designer: edits one PkuDesign (an .eep image) - its header, switches, states.
    /// </summary>
    internal class ModuleDesignerForm : Form
    {
        /// <summary>
        /// The design being edited; New, Open and the recent list replace it as a whole, then
        /// LoadDesign refreshes every control.
        /// </summary>
        private PkuDesign design = new PkuDesign();
        /// <summary>
        /// False until the design has been opened from or saved to a file; while false, Save always
        /// shows the save dialog.
        /// </summary>
        private bool hasFileName = false;
        /// <summary>
        /// True while code fills controls; every change handler returns at once while it is set, so
        /// filling is not taken as an edit.
        /// </summary>
        private bool updating = false;

        private ComboBox recentComboBox = new ComboBox();
        private TextBox moduleIdTextBox = new TextBox();
        private NumericUpDown switchCountUpDown = new NumericUpDown();
        private ComboBox canSpeedComboBox = new ComboBox();
        private TextBox transmitIdTextBox = new TextBox();
        private NumericUpDown transmitBytesUpDown = new NumericUpDown();
        private NumericUpDown transmitPeriodUpDown = new NumericUpDown();
        private NumericUpDown transmitOnChangeUpDown = new NumericUpDown();
        private TextBox receiveIdTextBox = new TextBox();
        private TextBox receiveMaskTextBox = new TextBox();

        private ListBox switchListBox = new ListBox();
        private ComboBox transmitTypeComboBox = new ComboBox();
        private ComboBox receiveTypeComboBox = new ComboBox();
        private NumericUpDown transmitIndexUpDown = new NumericUpDown();
        private NumericUpDown receiveIndexUpDown = new NumericUpDown();

        private ListBox stateListBox = new ListBox();
        private ComboBox receiveConditionComboBox = new ComboBox();
        private ComboBox transmitConditionComboBox = new ComboBox();
        private ComboBox primaryColorComboBox = new ComboBox();
        private ComboBox styleComboBox = new ComboBox();
        private CheckBox invertCheckBox = new CheckBox();
        private NumericUpDown speedUpDown = new NumericUpDown();
        private ComboBox alternateColorComboBox = new ComboBox();
        private CheckBox backlightCheckBox = new CheckBox();

        public ModuleDesignerForm()
        {
            Text = "Keypad Designer";
            ClientSize = new Size(900, 470);
            StartPosition = FormStartPosition.CenterScreen;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("&New", null, newMenuItem_Click);
            fileMenu.DropDownItems.Add("&Open...", null, openMenuItem_Click);
            fileMenu.DropDownItems.Add("&Save", null, saveMenuItem_Click);
            fileMenu.DropDownItems.Add("Save &As...", null, saveAsMenuItem_Click);
            fileMenu.DropDownItems.Add("&Export Text...", null, exportMenuItem_Click);
            fileMenu.DropDownItems.Add(new ToolStripSeparator());
            fileMenu.DropDownItems.Add("&Close", null, delegate { Close(); });
            menu.Items.Add(fileMenu);
            MainMenuStrip = menu;

            Label recentLabel = new Label();
            recentLabel.Text = "Recent:";
            recentLabel.Location = new Point(10, 33);
            recentLabel.AutoSize = true;
            recentComboBox.Location = new Point(70, 30);
            recentComboBox.Size = new Size(820, 21);
            recentComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            recentComboBox.SelectionChangeCommitted += recentComboBox_SelectionChangeCommitted;
            Controls.AddRange(new Control[] { recentLabel, recentComboBox });

            // Rows in a group start at y 20 and AddRow moves y down 27 pixels through ref; e.g.
            // the nine header rows end at y 263.
            GroupBox headerGroup = AddGroup("Module", 10, 60, 280, 400);
            int y = 20;
            AddRow(headerGroup, "Module ID (hex):", moduleIdTextBox, ref y);
            AddRow(headerGroup, "Switch Count:", SetRange(switchCountUpDown, 1, PkuDesign.MaxSwitches), ref y);
            AddRow(headerGroup, "CAN Speed:", canSpeedComboBox, ref y);
            AddRow(headerGroup, "Transmit ID (hex):", transmitIdTextBox, ref y);
            AddRow(headerGroup, "Transmit Bytes:", SetRange(transmitBytesUpDown, 0, 8), ref y);
            AddRow(headerGroup, "Transmit Period (ms):", SetRange(transmitPeriodUpDown, 0, 65535), ref y);
            AddRow(headerGroup, "Transmit On Change (ms):", SetRange(transmitOnChangeUpDown, 0, 65535), ref y);
            AddRow(headerGroup, "Receive ID (hex):", receiveIdTextBox, ref y);
            AddRow(headerGroup, "Receive Mask (hex):", receiveMaskTextBox, ref y);
            foreach (CanSpeeds speed in Enum.GetValues(typeof(CanSpeeds))) canSpeedComboBox.Items.Add(speed);
            // Labels are passed to HookChanged too, but it only hooks text boxes, up-downs, combo
            // boxes and check boxes.
            foreach (Control control in headerGroup.Controls) HookChanged(control, HeaderChanged);

            GroupBox switchGroup = AddGroup("Switches", 300, 60, 260, 400);
            switchListBox.Location = new Point(10, 20);
            switchListBox.Size = new Size(240, 230);
            switchListBox.SelectedIndexChanged += delegate { LoadSwitch(); };
            switchGroup.Controls.Add(switchListBox);
            y = 260;
            AddRow(switchGroup, "Transmit Type:", transmitTypeComboBox, ref y);
            AddRow(switchGroup, "Transmit Bit:", SetRange(transmitIndexUpDown, 0, 63), ref y);
            AddRow(switchGroup, "Receive Type:", receiveTypeComboBox, ref y);
            AddRow(switchGroup, "Receive Bit:", SetRange(receiveIndexUpDown, 0, 63), ref y);
            // The type names come from a scratch PkuSwitch given each code 0 to 3 as both its
            // transmit and receive states, so a combo index equals the two-bit code that
            // LoadSwitch and SwitchChanged use.
            PkuSwitch names = new PkuSwitch();
            for (int code = 0; code < 4; code++)
            {
                names.transmitStates = names.receiveStates = code;
                transmitTypeComboBox.Items.Add(names.GetTransmitType());
                receiveTypeComboBox.Items.Add(names.GetReceiveType());
            }
            HookChanged(transmitTypeComboBox, SwitchChanged);
            HookChanged(transmitIndexUpDown, SwitchChanged);
            HookChanged(receiveTypeComboBox, SwitchChanged);
            HookChanged(receiveIndexUpDown, SwitchChanged);

            GroupBox stateGroup = AddGroup("States", 570, 60, 320, 400);
            stateListBox.Location = new Point(10, 20);
            stateListBox.Size = new Size(300, 147);
            stateListBox.SelectedIndexChanged += delegate { LoadState(); };
            stateGroup.Controls.Add(stateListBox);
            y = 175;
            AddRow(stateGroup, "Receive Condition:", receiveConditionComboBox, ref y);
            AddRow(stateGroup, "Transmit Condition:", transmitConditionComboBox, ref y);
            AddRow(stateGroup, "Color:", primaryColorComboBox, ref y);
            AddRow(stateGroup, "Style:", styleComboBox, ref y);
            AddRow(stateGroup, "Invert:", invertCheckBox, ref y);
            AddRow(stateGroup, "Speed:", SetRange(speedUpDown, 0, 15), ref y);
            AddRow(stateGroup, "Alternate Color:", alternateColorComboBox, ref y);
            AddRow(stateGroup, "Backlight Brightness:", backlightCheckBox, ref y);
            // Both condition combos list PkuCondition values in enum order, and StateChanged packs
            // the selected value's integer, so the enum's numbers are the stored codes.
            foreach (PkuCondition condition in Enum.GetValues(typeof(PkuCondition)))
            {
                receiveConditionComboBox.Items.Add(condition);
                transmitConditionComboBox.Items.Add(condition);
            }
            // StateChanged and LoadState use the style combo's index, not the enum value, so the
            // list order must match the stored style numbers starting at 0.
            foreach (PkuStateStyle style in Enum.GetValues(typeof(PkuStateStyle))) styleComboBox.Items.Add(style);
            // The state list box is not one of the hooked control types, so picking a state calls
            // only LoadState.
            foreach (Control control in stateGroup.Controls) HookChanged(control, StateChanged);

            Controls.Add(menu);
            FormClosing += ModuleDesignerForm_FormClosing;

            // The recent list is filled before LoadDesign shows the new empty design.
            Settings.recentDesignFiles.InitComboBox(recentComboBox);
            LoadDesign();
        }

        private GroupBox AddGroup(string text, int x, int y, int width, int height)
        {
            GroupBox group = new GroupBox();
            group.Text = text;
            group.Location = new Point(x, y);
            group.Size = new Size(width, height);
            Controls.Add(group);
            return group;
        }

        private void AddRow(GroupBox group, string text, Control control, ref int y)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(10, y + 3);
            label.AutoSize = true;
            // Each control is placed 120 pixels in from its group's right edge and is 110 wide;
            // e.g. in the 280-wide header group it starts at x 160.
            control.Location = new Point(group.Width - 120, y);
            control.Size = new Size(110, 21);
            // Drop-down lists accept no typed text, so every combo value read later is one of the
            // items added here.
            if (control is ComboBox) ((ComboBox)control).DropDownStyle = ComboBoxStyle.DropDownList;
            group.Controls.Add(label);
            group.Controls.Add(control);
            y += 27;
        }

        private static NumericUpDown SetRange(NumericUpDown upDown, int minimum, int maximum)
        {
            upDown.Minimum = minimum;
            upDown.Maximum = maximum;
            return upDown;
        }

        private static void HookChanged(Control control, EventHandler handler)
        {
            if (control is TextBox) control.TextChanged += handler;
            if (control is NumericUpDown) ((NumericUpDown)control).ValueChanged += handler;
            if (control is ComboBox) ((ComboBox)control).SelectedIndexChanged += handler;
            if (control is CheckBox) ((CheckBox)control).CheckedChanged += handler;
        }

        private static uint ReadHex(TextBox textBox, uint value)
        {
            uint result;
            // Text that is not valid hex keeps the old value, so an empty or half-typed box does
            // not clear the field; e.g. 1F0 gives 0x1F0, while 0x1F0 fails on its prefix and keeps
            // the value passed in.
            return uint.TryParse(textBox.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result) ? result : value;
        }

        private void UpdateTitle()
        {
            // The trailing asterisk marks unsaved changes, e.g. "Keypad Designer - keypad.eep *".
            Text = String.Format("Keypad Designer - {0}{1}", Path.GetFileName(design.fileName), design.modified ? " *" : "");
        }

        /// <summary>
        /// Shows the whole design: header, switch list (first switch selected), palettes.
        /// </summary>
        private void LoadDesign()
        {
            // updating stays set while the header fills and is cleared before FillSwitchList,
            // whose LoadSwitch and LoadState set it again around their own fills.
            updating = true;
            moduleIdTextBox.Text = String.Format("{0:X4}", design.moduleID);
            // Setting a NumericUpDown outside its range throws, so the count is clamped to
            // 1..MaxSwitches and transmit bytes to at most 8; e.g. a stored count of 0 shows as 1.
            switchCountUpDown.Value = Math.Max(1, Math.Min(PkuDesign.MaxSwitches, design.switchCount));
            canSpeedComboBox.SelectedItem = design.canSpeed;
            transmitIdTextBox.Text = String.Format("{0:X8}", design.transmitCanID);
            transmitBytesUpDown.Value = Math.Min(8, design.transmitBytes);
            transmitPeriodUpDown.Value = design.transmitPeriod;
            transmitOnChangeUpDown.Value = design.transmitOnChange;
            receiveIdTextBox.Text = String.Format("{0:X8}", design.receiveCanID);
            receiveMaskTextBox.Text = String.Format("{0:X8}", design.receiveCanMask);
            // Both color lists are refilled by the design on each load, and LoadState and
            // StateChanged take their indices as the stored color numbers.
            design.FillPaletteList(primaryColorComboBox);
            design.FillPaletteList(alternateColorComboBox);
            updating = false;
            FillSwitchList();
            UpdateTitle();
        }

        private void FillSwitchList()
        {
            // The selection is kept across refills and clamped to the new count; e.g. with switch
            // 5 selected and the count lowered to 3, switch 3 is selected. An empty list ends with
            // no selection.
            int selected = Math.Max(0, switchListBox.SelectedIndex);
            switchListBox.Items.Clear();
            for (int index = 0; index < design.switchCount && index < PkuDesign.MaxSwitches; index++)
                switchListBox.Items.Add(String.Format("Switch #{0}", index + 1));
            switchListBox.SelectedIndex = Math.Min(selected, switchListBox.Items.Count - 1);
            // Called directly as well, so the panels refresh even when the selected index does not
            // change, as with an empty list.
            LoadSwitch();
        }

        private void LoadSwitch()
        {
            // When GetSwitch returns null the switch and state panels keep their previous
            // contents.
            PkuSwitch pkuSwitch = design.GetSwitch(switchListBox.SelectedIndex);
            if (pkuSwitch == null) return;
            updating = true;
            // Only the low two bits of each states field pick a type and the low six bits a bit
            // number, matching the four type items and the 0 to 63 ranges; e.g. receiveIndex 0x47
            // shows as 7.
            transmitTypeComboBox.SelectedIndex = pkuSwitch.transmitStates & 3;
            transmitIndexUpDown.Value = pkuSwitch.transmitIndex & 0x3F;
            receiveTypeComboBox.SelectedIndex = pkuSwitch.receiveStates & 3;
            receiveIndexUpDown.Value = pkuSwitch.receiveIndex & 0x3F;
            updating = false;
            FillStateList();
        }

        private void FillStateList()
        {
            // Same clamped selection as FillSwitchList; the states listed depend on the switch
            // selected now.
            int selected = Math.Max(0, stateListBox.SelectedIndex);
            stateListBox.Items.Clear();
            foreach (PkuState state in design.GetSwitchStateList(switchListBox.SelectedIndex))
                stateListBox.Items.Add(state);
            stateListBox.SelectedIndex = Math.Min(selected, stateListBox.Items.Count - 1);
            LoadState();
        }

        private void LoadState()
        {
            PkuState state = stateListBox.SelectedItem as PkuState;
            if (state == null) return;
            // Without the flag each assignment would fire StateChanged and rebuild the state's
            // bytes from a partly loaded panel.
            updating = true;
            receiveConditionComboBox.SelectedItem = state.receiveCondition;
            transmitConditionComboBox.SelectedItem = state.transmitCondition;
            // A stored color or style number past the end of its list throws, so those lists must
            // cover every stored value.
            primaryColorComboBox.SelectedIndex = state.primaryColor;
            styleComboBox.SelectedIndex = state.style;
            invertCheckBox.Checked = state.polarity;
            speedUpDown.Value = state.speed;
            alternateColorComboBox.SelectedIndex = state.alternateColor;
            backlightCheckBox.Checked = state.useBacklightBrightness;
            updating = false;
        }

        private void HeaderChanged(object sender, EventArgs e)
        {
            if (updating) return;
            // Every header field is re-read on any change, not only the one that fired. The module
            // ID is cut to 16 bits; e.g. 12345 typed gives 0x2345.
            design.moduleID = (int)ReadHex(moduleIdTextBox, (uint)design.moduleID) & 0xFFFF;
            design.canSpeed = (CanSpeeds)canSpeedComboBox.SelectedItem;
            design.transmitCanID = ReadHex(transmitIdTextBox, design.transmitCanID);
            design.transmitBytes = (int)transmitBytesUpDown.Value;
            design.transmitPeriod = (int)transmitPeriodUpDown.Value;
            design.transmitOnChange = (int)transmitOnChangeUpDown.Value;
            design.receiveCanID = ReadHex(receiveIdTextBox, design.receiveCanID);
            design.receiveCanMask = ReadHex(receiveMaskTextBox, design.receiveCanMask);
            design.modified = true;
            // switchCount is written only when the count control fired, then FillSwitchList trims
            // or extends the list and keeps the selection in range.
            if (sender == switchCountUpDown)
            {
                design.switchCount = (int)switchCountUpDown.Value;
                FillSwitchList();
            }
            UpdateTitle();
        }

        private void SwitchChanged(object sender, EventArgs e)
        {
            // A fill in progress and a missing switch both skip the write.
            PkuSwitch pkuSwitch = design.GetSwitch(switchListBox.SelectedIndex);
            if (updating || pkuSwitch == null) return;
            // Combo indices are stored as the type codes 0 to 3 and the up-downs as bit numbers 0
            // to 63.
            pkuSwitch.transmitStates = transmitTypeComboBox.SelectedIndex;
            pkuSwitch.transmitIndex = (int)transmitIndexUpDown.Value;
            pkuSwitch.receiveStates = receiveTypeComboBox.SelectedIndex;
            pkuSwitch.receiveIndex = (int)receiveIndexUpDown.Value;
            design.modified = true;
            // The receive type decides which states the switch lists.
            if (sender == receiveTypeComboBox) FillStateList();
            UpdateTitle();
        }

        private void StateChanged(object sender, EventArgs e)
        {
            PkuState state = stateListBox.SelectedItem as PkuState;
            if (updating || state == null) return;
            // The condition byte holds the transmit condition in the low nibble and the receive
            // condition in the high nibble; e.g. transmit 2 and receive 1 give 0x12.
            state.SetCondition((byte)((int)transmitConditionComboBox.SelectedItem | (int)receiveConditionComboBox.SelectedItem << 4));
            state.primaryColor = primaryColorComboBox.SelectedIndex;
            // Style byte: style index in the low bits, invert as 8, speed 0 to 15 in the high
            // nibble; e.g. style 2, inverted, speed 5 gives 2|8|0x50 = 0x5A.
            state.SetStyle((byte)(styleComboBox.SelectedIndex | (invertCheckBox.Checked ? 8 : 0) | (int)speedUpDown.Value << 4));
            // Backlight byte: alternate color index in the low bits and the brightness flag as
            // 0x20; e.g. color 3 with the box checked gives 0x23.
            state.SetBacklight((byte)(alternateColorComboBox.SelectedIndex | (backlightCheckBox.Checked ? 0x20 : 0)));
            design.modified = true;
            // Re-adding the item refreshes its text.
            int index = stateListBox.SelectedIndex;
            updating = true;
            stateListBox.Items[index] = state;
            updating = false;
            UpdateTitle();
        }

        /// <summary>
        /// False when the user cancels; a modified design is saved first on Yes.
        /// </summary>
        private bool ConfirmDiscard()
        {
            // An unmodified design needs no prompt.
            if (!design.modified) return true;
            DialogResult result = MessageBox.Show(String.Format("Save changes to {0}?", Path.GetFileName(design.fileName)), "Keypad Designer", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Cancel) return false;
            if (result == DialogResult.No) return true;
            // Yes returns the save result, so cancelling the save dialog or a failed save also
            // stops the pending action.
            return Save(false);
        }

        private void OpenDesign(string fileName)
        {
            // The file loads into a separate PkuDesign, so a failed open leaves the current design
            // and its controls as they were.
            PkuDesign newDesign = new PkuDesign();
            // IntelHex has already shown why a load failed.
            if (!newDesign.OpenFile(fileName)) return;
            design = newDesign;
            hasFileName = true;
            // The recent list is rebuilt from Settings after each successful open and save.
            Settings.recentDesignFiles.InitComboBox(recentComboBox);
            LoadDesign();
        }

        private bool Save(bool saveAs)
        {
            // The dialog appears for Save As and for a design with no file yet, starting from
            // design.fileName; cancelling returns false with nothing written.
            if (saveAs || !hasFileName)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Title = "Save Keypad Design";
                dialog.Filter = "EEP Files (*.eep)|*.eep";
                dialog.FileName = design.fileName;
                if (dialog.ShowDialog(this) != DialogResult.OK) return false;
                design.fileName = dialog.FileName;
            }
            // hasFileName and the title change only after SaveFile succeeds, so a failed first
            // save still asks for a name next time.
            if (!design.SaveFile()) return false;
            hasFileName = true;
            Settings.recentDesignFiles.InitComboBox(recentComboBox);
            UpdateTitle();
            return true;
        }

        private void newMenuItem_Click(object sender, EventArgs e)
        {
            // The design is replaced only after ConfirmDiscard agrees; clearing hasFileName makes
            // the next Save ask for a name.
            if (!ConfirmDiscard()) return;
            design = new PkuDesign();
            hasFileName = false;
            LoadDesign();
        }

        private void openMenuItem_Click(object sender, EventArgs e)
        {
            if (!ConfirmDiscard()) return;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Open Keypad Design";
            dialog.Filter = "EEP Files (*.eep)|*.eep";
            // A stored default file, when set, seeds the dialog's file name and folder.
            if (!String.IsNullOrWhiteSpace(Settings.defaultPKUFile))
            {
                dialog.FileName = Path.GetFileName(Settings.defaultPKUFile);
                dialog.InitialDirectory = Path.GetDirectoryName(Settings.defaultPKUFile);
            }
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            OpenDesign(dialog.FileName);
        }

        private void recentComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted is raised by user choices, not by code refilling the list,
            // so a refill does not open a file.
            string fileName = recentComboBox.SelectedItem as string;
            if (String.IsNullOrWhiteSpace(fileName) || !ConfirmDiscard()) return;
            OpenDesign(fileName);
        }

        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            Save(false);
        }

        private void saveAsMenuItem_Click(object sender, EventArgs e)
        {
            Save(true);
        }

        private void exportMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "Export Keypad Design";
            dialog.Filter = "Text Files (*.txt)|*.txt";
            // The export name is the design's name with .txt as its extension, e.g. keypad.eep
            // becomes keypad.txt.
            dialog.FileName = Path.ChangeExtension(design.fileName, ".txt");
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            // Write errors are shown in a message box, and the using block closes the file either
            // way.
            try
            {
                using (StreamWriter writer = new StreamWriter(dialog.FileName))
                {
                    design.ExportToText(writer);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Export Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ModuleDesignerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled when the user picks Cancel or the save does not complete.
            if (!ConfirmDiscard()) e.Cancel = true;
        }
    }
}
