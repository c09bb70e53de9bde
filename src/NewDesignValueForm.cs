/*
 * Dialog that edits one DesignValue handed in through acceptValue, which the caller must set
 * before the form loads. OnLoad copies its fields into the controls, and okButton_Click checks the
 * label and the two numbers before writing every field back and setting DialogResult to OK. The
 * object is changed only on an accepted OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Edits a design message's value in place.</summary>
	class NewDesignValueForm : DialogForm
	{
		public DesignValue acceptValue;

		TextBox labelBox = new TextBox();
		NumericUpDown bitOffsetBox = new NumericUpDown();
		NumericUpDown bitCountBox = new NumericUpDown();
		CheckBox bigEndianBox = new CheckBox();
		TextBox offsetBox = new TextBox();
		TextBox scaleBox = new TextBox();
		TextBox unitsBox = new TextBox();

		public NewDesignValueForm()
		{
			Text = "Design Value";
			ClientSize = new Size(300, 250);

			bitOffsetBox.Maximum = 63;
			bitCountBox.Minimum = 1;
			bitCountBox.Maximum = 32;
			bigEndianBox.Text = "Big endian";

			AddRow(0, "Label:", labelBox, 180);
			AddRow(1, "Bit offset:", bitOffsetBox, 60);
			AddRow(2, "Bit count:", bitCountBox, 60);
			AddRow(3, "", bigEndianBox, 180);
			AddRow(4, "Offset:", offsetBox, 90);
			AddRow(5, "Scale:", scaleBox, 90);
			AddRow(6, "Units:", unitsBox, 90);
			// With DialogResult.None passed here, okButton_Click is what closes the dialog, by
			// setting DialogResult to OK once the checks pass; an early return leaves the form
			// open with the user's edits.
			AddOkCancel(214, 76, 26, DialogResult.None).Click += okButton_Click;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			labelBox.Text = acceptValue.Label;
			// A NumericUpDown throws when Value is set outside its Minimum..Maximum, so stored
			// numbers are clamped first: a BitOffset of 70 shows as 63 and a BitCount of 0 shows
			// as 1.
			bitOffsetBox.Value = Math.Max(0, Math.Min(63, acceptValue.BitOffset));
			bitCountBox.Value = Math.Max(1, Math.Min(32, acceptValue.BitCount));
			bigEndianBox.Checked = acceptValue.BigEndian;
			offsetBox.Text = acceptValue.Offset.ToString();
			scaleBox.Text = acceptValue.Scale.ToString();
			unitsBox.Text = acceptValue.Units;
		}

		void okButton_Click(object sender, EventArgs e)
		{
			float offset, scale;
			if (labelBox.Text.Trim() == "")
			{
				MessageBox.Show(this, "The value needs a label.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Both numbers are parsed with the current culture, and nothing is written to
			// acceptValue until both parse, so a failed OK leaves the value untouched.
			if (!float.TryParse(offsetBox.Text, out offset) || !float.TryParse(scaleBox.Text, out scale))
			{
				MessageBox.Show(this, "Offset and scale must be numbers.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			acceptValue.Label = labelBox.Text.Trim();
			acceptValue.BitOffset = Number(bitOffsetBox);
			acceptValue.BitCount = Number(bitCountBox);
			acceptValue.BigEndian = bigEndianBox.Checked;
			acceptValue.Offset = offset;
			acceptValue.Scale = scale;
			acceptValue.Units = unitsBox.Text;
			DialogResult = DialogResult.OK;
		}
	}
}
