using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Edits a design message's value in place.</summary>
	class NewDesignValueForm : Form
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
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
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

			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.SetBounds(132, 214, 76, 26);
			okButton.Click += okButton_Click;
			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.SetBounds(214, 214, 76, 26);
			cancelButton.DialogResult = DialogResult.Cancel;
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		void AddRow(int row, string text, Control control, int width)
		{
			Label label = new Label();
			label.Text = text;
			label.SetBounds(12, 15 + row * 28, 80, 20);
			control.SetBounds(95, 12 + row * 28, width, 20);
			Controls.Add(label);
			Controls.Add(control);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			labelBox.Text = acceptValue.Label;
			bitOffsetBox.Value = Math.Max(0, Math.Min(63, acceptValue.BitOffset));
			bitCountBox.Value = Math.Max(1, Math.Min(32, acceptValue.BitCount));
			bigEndianBox.Checked = acceptValue.BigEndian;
			offsetBox.Text = acceptValue.Offset.ToString();
			scaleBox.Text = acceptValue.Scale.ToString();
			unitsBox.Text = acceptValue.Units;
		}

		/// <summary>The number typed in the box: Mono may leave it uncommitted when the focus goes to another box.</summary>
		static int Number(NumericUpDown box)
		{
			decimal value;
			if (decimal.TryParse(box.Text, out value))
				box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, Math.Round(value)));
			return (int)box.Value;
		}

		void okButton_Click(object sender, EventArgs e)
		{
			float offset, scale;
			if (labelBox.Text.Trim() == "")
			{
				MessageBox.Show(this, "The value needs a label.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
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
