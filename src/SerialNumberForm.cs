using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Asks for a module's serial number; serialNumber holds it in and out.</summary>
	class SerialNumberForm : Form
	{
		public string serialNumber = "";
		TextBox serialTextBox = new TextBox();

		public SerialNumberForm()
		{
			Text = "Serial Number";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 80);
			serialTextBox.SetBounds(12, 12, 236, 20);
			Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			okButton.SetBounds(92, 44, 75, 23);
			cancelButton.SetBounds(173, 44, 75, 23);
			Controls.AddRange(new Control[] { serialTextBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			serialTextBox.Text = serialNumber;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			serialNumber = serialTextBox.Text.Trim();
			base.OnFormClosing(e);
		}
	}
}
