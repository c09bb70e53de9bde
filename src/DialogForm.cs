using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>A fixed dialog laid out in rows of a label and its control, with OK and Cancel at the bottom right.</summary>
	class DialogForm : Form
	{
		protected int rowTop = 12;

		public DialogForm()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>Puts a label and its control on a row of a fixed grid.</summary>
		protected void AddRow(int row, string text, Control control, int width, int labelWidth = 80)
		{
			Label label = new Label();
			label.Text = text;
			label.SetBounds(12, 15 + row * 28, labelWidth, 20);
			control.SetBounds(15 + labelWidth, 12 + row * 28, width, 20);
			Controls.Add(label);
			Controls.Add(control);
		}

		/// <summary>Starts a dialog of rows added by AddRow(text, control): font scaled, no icon, not in the taskbar.</summary>
		protected void InitRowDialog(int width)
		{
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(width, 75);
			ShowIcon = false;
			ShowInTaskbar = false;
		}

		/// <summary>Puts a label and its control on the next row at rowTop and grows the dialog to fit.</summary>
		protected T AddRow<T>(string text, T control) where T : Control
		{
			Label label = new Label();
			label.Text = text;
			label.Location = new Point(12, rowTop + 3);
			label.AutoSize = true;
			control.Location = new Point(128, rowTop);
			if (!(control is CheckBox || control is Button)) control.Width = ClientSize.Width - 140;
			Controls.Add(label);
			Controls.Add(control);
			rowTop += 27;
			ClientSize = new Size(ClientSize.Width, rowTop + 40);
			return control;
		}

		protected TextBox AddText(string text, string value)
		{
			TextBox textBox = new TextBox();
			textBox.Text = value;
			return AddRow(text, textBox);
		}

		protected CheckBox AddCheck(string text, bool value)
		{
			CheckBox checkBox = new CheckBox();
			checkBox.Checked = value;
			return AddRow(text, checkBox);
		}

		/// <summary>Puts a message's eight data bytes, two hex digits each, on a row of the grid.</summary>
		protected void AddDataRow(int row, TextBox[] dataBoxes)
		{
			for (int i = 0; i < 8; i++)
			{
				dataBoxes[i] = new TextBox();
				dataBoxes[i].MaxLength = 2;
			}
			AddRow(row, "Data (hex):", dataBoxes[0], 30);
			for (int i = 1; i < 8; i++)
			{
				dataBoxes[i].SetBounds(95 + i * 34, 12 + row * 28, 30, 20);
				Controls.Add(dataBoxes[i]);
			}
		}

		/// <summary>Reads the first len data boxes into data; false, after telling the user, when one is not hex.</summary>
		protected bool ReadData(TextBox[] dataBoxes, int len, byte[] data)
		{
			for (int i = 0; i < len; i++)
			{
				if (!byte.TryParse(dataBoxes[i].Text, NumberStyles.HexNumber, null, out data[i]))
				{
					MessageBox.Show(this, string.Format("Data byte {0} must be a hex number up to FF.", i), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}

		/// <summary>The number typed in the box: Mono may leave it uncommitted when the focus goes to another box.</summary>
		protected static int Number(NumericUpDown box)
		{
			decimal value;
			if (decimal.TryParse(box.Text, out value))
				box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, Math.Round(value)));
			return (int)box.Value;
		}

		/// <summary>Puts OK and Cancel at the right of the dialog at top; OK sets okResult, Cancel cancels. Returns OK.</summary>
		protected Button AddOkCancel(int top, int width, int height, DialogResult okResult)
		{
			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = okResult;
			okButton.SetBounds(ClientSize.Width - 168, top, width, height);
			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.SetBounds(ClientSize.Width - 162 + width, top, width, height);
			okButton.Anchor = cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			return okButton;
		}
	}
}
