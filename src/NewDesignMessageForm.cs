using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Edits a design message in place.</summary>
	class NewDesignMessageForm : Form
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
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(380, 250);

			typeBox.DropDownStyle = ComboBoxStyle.DropDownList;
			typeBox.Items.AddRange(new object[] { DesignMessageType.Receive, DesignMessageType.Transmit });
			lenBox.Maximum = 8;
			lenBox.ValueChanged += delegate { UpdateDataBoxes(); };
			periodBox.Maximum = int.MaxValue;
			countBox.Maximum = int.MaxValue;

			AddRow(0, "Type:", typeBox, 120);
			AddRow(1, "ID (hex):", idBox, 120);
			AddRow(2, "Mask (hex):", maskBox, 120);
			AddRow(3, "Length:", lenBox, 60);
			Label dataLabel = new Label();
			dataLabel.Text = "Data (hex):";
			dataLabel.SetBounds(12, 15 + 4 * 28, 80, 20);
			Controls.Add(dataLabel);
			for (int i = 0; i < 8; i++)
			{
				dataBoxes[i] = new TextBox();
				dataBoxes[i].MaxLength = 2;
				dataBoxes[i].SetBounds(95 + i * 34, 12 + 4 * 28, 30, 20);
				Controls.Add(dataBoxes[i]);
			}
			AddRow(5, "Period (ms):", periodBox, 90);
			AddRow(6, "Count:", countBox, 90);

			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.SetBounds(212, 214, 76, 26);
			okButton.Click += okButton_Click;
			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.SetBounds(294, 214, 76, 26);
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

		void UpdateDataBoxes()
		{
			for (int i = 0; i < 8; i++)
				dataBoxes[i].Enabled = i < lenBox.Value;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			typeBox.SelectedItem = acceptMessage.Type == DesignMessageType.Transmit ? DesignMessageType.Transmit : DesignMessageType.Receive;
			idBox.Text = string.Format("{0:X}", acceptMessage.ID);
			maskBox.Text = string.Format("{0:X}", acceptMessage.Mask);
			lenBox.Value = Math.Max(0, Math.Min(8, acceptMessage.Len));
			for (int i = 0; i < 8; i++)
				dataBoxes[i].Text = string.Format("{0:X2}", acceptMessage.Data[i]);
			periodBox.Value = Math.Max(0, acceptMessage.Period);
			countBox.Value = Math.Max(0, acceptMessage.Count);
			UpdateDataBoxes();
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
			uint id, mask;
			int len = Number(lenBox);
			byte[] data = (byte[])acceptMessage.Data.Clone();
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
			for (int i = 0; i < len; i++)
			{
				if (!byte.TryParse(dataBoxes[i].Text, NumberStyles.HexNumber, null, out data[i]))
				{
					MessageBox.Show(this, string.Format("Data byte {0} must be a hex number up to FF.", i), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}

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
