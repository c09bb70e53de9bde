/*
 * Shows a one-box dialog filled from serialNumber and copies the trimmed text back to it when the
 * dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Asks for a module's serial number; serialNumber holds it in and out.</summary>
	class SerialNumberForm : DialogForm
	{
		public string serialNumber = "";
		TextBox serialTextBox = new TextBox();

		public SerialNumberForm()
		{
			Text = "Serial Number";
			ClientSize = new Size(260, 80);
			serialTextBox.SetBounds(12, 12, 236, 20);
			Controls.Add(serialTextBox);
			AddOkCancel(44, 75, 23, DialogResult.OK);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Filled in OnLoad rather than in the constructor, so a serialNumber set after
			// construction is shown.
			serialTextBox.Text = serialNumber;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Runs on every close, Cancel included, so the caller must check DialogResult before
			// using serialNumber.
			serialNumber = serialTextBox.Text.Trim();
			base.OnFormClosing(e);
		}
	}
}
