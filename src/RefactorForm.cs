using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>
	/// Renames a labelled wire; names are upper case unless the design allows lower case.
	/// </summary>
	internal class RefactorForm : Form
	{
		public bool allowLowerCase;
		public TextBox wireName;
		private Button okButton;
		private Button cancelButton;

		public RefactorForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			int top = 12;
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(324, 75);
			this.wireName = PartProperties.AddRow(this, ref top, "New name:", new TextBox());
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(156, top + 8);
			this.okButton.Size = new Size(75, 23);
			this.okButton.Text = "OK";
			this.okButton.Click += new EventHandler(this.okButton_Click);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(237, top + 8);
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.Text = "Cancel";
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RefactorForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Refactor Wire";
			this.ResumeLayout(false);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			wireName.Text = wireName.Text.Trim();
			if (!allowLowerCase) wireName.Text = wireName.Text.ToUpperInvariant();
			if (wireName.Text == "")
			{
				MessageBox.Show("Enter a name.", "Refactor", MessageBoxButtons.OK, MessageBoxIcon.Error);
				DialogResult = DialogResult.None;
			}
		}
	}
}
