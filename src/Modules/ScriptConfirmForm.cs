/*
 * Shows a part's details for confirmation, laid out as one column of labelled rows. The caller
 * fills the public labels and fields before showing. Load copies the description and warning into
 * their labels and sets the customer-number radio and alternate-firmware controls from those
 * fields. Closing copies the checkbox back into useAlternateFirmware, whether the dialog ends with
 * OK or Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
    /// <summary>
    /// Asks to confirm the part chosen in ScriptBrowseForm, which fills the fields before showing it.
    /// </summary>
    internal class ScriptConfirmForm : DialogForm
    {
        public Label partNumberLabel = new Label();
        public Label customerPartNumberLabel = new Label();
        public Label firmwareLabel = new Label();
        public Label designLabel = new Label();
        public Label alternateFirmwareLabel = new Label();
        public RadioButton partNumberRadio1 = new RadioButton();
        public RadioButton partNumberRadio2 = new RadioButton();
        public string description = "";
        public string warning = "";
        public bool enableAlternateFirmware;
        public bool useAlternateFirmware;

        private Label descriptionLabel = new Label();
        private Label warningLabel = new Label();
        private CheckBox alternateFirmwareCheckBox = new CheckBox();

        public ScriptConfirmForm()
        {
            Text = "Confirm Part";
            ClientSize = new Size(480, 290);
            ShowInTaskbar = false;

            // Rows start at 12 and step 27: the five labelled rows land at 12 to 120, the checkbox
            // row at 147, the radios at 174 and 201 and the warning at 228, just above the buttons
            // at 255.
            int y = 12;
            AddRow("Part Number:", partNumberLabel, ref y);
            AddRow("Description:", descriptionLabel, ref y);
            AddRow("Customer Part Number:", customerPartNumberLabel, ref y);
            AddRow("Firmware:", firmwareLabel, ref y);
            AddRow("Design:", designLabel, ref y);
            alternateFirmwareCheckBox.Text = "Alternate Firmware:";
            // Placed before AddRow advances y, so the checkbox sits on the same row as the
            // alternate firmware label.
            alternateFirmwareCheckBox.Location = new Point(12, y - 3);
            alternateFirmwareCheckBox.Width = 165;
            Controls.Add(alternateFirmwareCheckBox);
            AddRow("", alternateFirmwareLabel, ref y);
            // AddRow has already added 27, so y - 27 is that row again; this moves the label from
            // the unlabelled indent of 30 to 180, beside the checkbox.
            alternateFirmwareLabel.Location = new Point(180, y - 27);
            partNumberRadio1.Text = "Log Part Number";
            partNumberRadio2.Text = "Log Customer Part Number";
            AddRow("", partNumberRadio1, ref y);
            AddRow("", partNumberRadio2, ref y);
            warningLabel.ForeColor = Color.Red;
            warningLabel.Location = new Point(12, y);
            warningLabel.AutoSize = true;
            Controls.Add(warningLabel);

            AddOkCancel(255, 75, 23, DialogResult.OK);

            Load += ScriptConfirmForm_Load;
            FormClosing += delegate { useAlternateFirmware = alternateFirmwareCheckBox.Checked; };
        }

        private void AddRow(string text, Control control, ref int y)
        {
            if (text != "")
            {
                Label label = new Label();
                label.Text = text;
                label.Location = new Point(12, y);
                label.AutoSize = true;
                Controls.Add(label);
            }
            // Unlabelled rows indent the control to 30 and make it 280 wide; labelled ones start
            // at 180 with width 290.
            control.Location = new Point(text == "" ? 30 : 180, y);
            control.Size = new Size(text == "" ? 280 : 290, 20);
            Controls.Add(control);
            y += 27;
        }

        private void ScriptConfirmForm_Load(object sender, EventArgs e)
        {
            descriptionLabel.Text = description;
            warningLabel.Text = warning;
            // A part without a customer part number has nothing to log in its place.
            partNumberRadio2.Enabled = !String.IsNullOrWhiteSpace(customerPartNumberLabel.Text);
            alternateFirmwareCheckBox.Enabled = enableAlternateFirmware;
            alternateFirmwareLabel.Enabled = enableAlternateFirmware;
            // Checked only when enabled, so a disabled box never reports true back through
            // FormClosing.
            alternateFirmwareCheckBox.Checked = enableAlternateFirmware && useAlternateFirmware;
        }
    }
}
