/*
 * Edits the DesignMessage in acceptMessage, which must be set before the form loads: OnLoad fills
 * the controls from it, and the OK handler writes them back only once every field is valid. OK is
 * added with DialogResult.None so a failed check leaves the dialog open, and the handler sets OK
 * itself.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Edits a design message in place.</summary>
	class NewDesignMessageForm : DialogForm
	{
		public DesignMessage acceptMessage;

		ComboBox typeBox = new ComboBox();
		TextBox idBox = new TextBox();
		TextBox maskBox = new TextBox();
		NumericUpDown lenBox = new NumericUpDown();
		TextBox[] dataBoxes = new TextBox[8];
		NumericUpDown periodBox = new NumericUpDown();
		NumericUpDown countBox = new NumericUpDown();

		public NewDesignMessageForm()
		{
			Text = "Design Message";
			ClientSize = new Size(380, 250);

			typeBox.DropDownStyle = ComboBoxStyle.DropDownList;
			typeBox.Items.AddRange(new object[] { DesignMessageType.Receive, DesignMessageType.Transmit });
			lenBox.Maximum = 8;
			// Changing the length enables just that many data boxes.
			lenBox.ValueChanged += delegate { UpdateDataBoxes(); };
			periodBox.Maximum = int.MaxValue;
			countBox.Maximum = int.MaxValue;

			AddRow(0, "Type:", typeBox, 120);
			AddRow(1, "ID (hex):", idBox, 120);
			AddRow(2, "Mask (hex):", maskBox, 120);
			AddRow(3, "Length:", lenBox, 60);
			AddDataRow(4, dataBoxes);
			AddRow(5, "Period (ms):", periodBox, 90);
			AddRow(6, "Count:", countBox, 90);
			AddOkCancel(214, 76, 26, DialogResult.None).Click += okButton_Click;
		}

		void UpdateDataBoxes()
		{
			// E.g. length 3 enables boxes 0 to 2 and disables the other five.
			for (int i = 0; i < 8; i++)
				dataBoxes[i].Enabled = i < lenBox.Value;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Any type other than Transmit is shown as Receive, since the list holds only those
			// two.
			typeBox.SelectedItem = acceptMessage.Type == DesignMessageType.Transmit ? DesignMessageType.Transmit : DesignMessageType.Receive;
			idBox.Text = string.Format("{0:X}", acceptMessage.ID);
			maskBox.Text = string.Format("{0:X}", acceptMessage.Mask);
			// Clamped because NumericUpDown throws when Value falls outside its minimum and
			// maximum.
			lenBox.Value = Math.Max(0, Math.Min(8, acceptMessage.Len));
			for (int i = 0; i < 8; i++)
				dataBoxes[i].Text = string.Format("{0:X2}", acceptMessage.Data[i]);
			periodBox.Value = Math.Max(0, acceptMessage.Period);
			countBox.Value = Math.Max(0, acceptMessage.Count);
			// Called directly because setting Value to what it already holds raises no
			// ValueChanged.
			UpdateDataBoxes();
		}

		void okButton_Click(object sender, EventArgs e)
		{
			uint id, mask;
			int len = Number(lenBox);
			// A copy, so a data box that fails ReadData leaves the message unchanged.
			byte[] data = (byte[])acceptMessage.Data.Clone();
			// 1FFFFFFF is the largest 29-bit extended CAN identifier.
			if (!uint.TryParse(idBox.Text, NumberStyles.HexNumber, null, out id) || id > 0x1FFFFFFF)
			{
				MessageBox.Show(this, "The ID must be a hex number up to 1FFFFFFF.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (!uint.TryParse(maskBox.Text, NumberStyles.HexNumber, null, out mask) || mask > 0x1FFFFFFF)
			{
				MessageBox.Show(this, "The mask must be a hex number up to 1FFFFFFF.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (!ReadData(dataBoxes, len, data))
				return;

			acceptMessage.Type = (DesignMessageType)typeBox.SelectedItem;
			acceptMessage.ID = id;
			acceptMessage.Mask = mask;
			acceptMessage.Len = len;
			acceptMessage.Data = data;
			acceptMessage.Period = Number(periodBox);
			acceptMessage.Count = Number(countBox);
			DialogResult = DialogResult.OK;
		}
	}
}
