/*
 * Asks for a new wire name in a one-row dialog and closes with OK only once the trimmed,
 * case-adjusted name is not empty.
 */
using System;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>
	/// Renames a labelled wire; names are upper case unless the design allows lower case.
	/// </summary>
	internal class RefactorForm : DialogForm
	{
		public bool allowLowerCase;
		public TextBox wireName;

		public RefactorForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.InitRowDialog(324);
			this.wireName = this.AddRow("New name:", new TextBox());
			this.AddOkCancel(this.rowTop + 8, 75, 23, DialogResult.None).Click += new EventHandler(this.okButton_Click);
			this.Name = "RefactorForm";
			this.Text = "Refactor Wire";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The OK button is added with DialogResult.None, so an empty name keeps the dialog open;
		/// only the assignment at the end closes it.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			wireName.Text = wireName.Text.Trim();
			if (!allowLowerCase) wireName.Text = wireName.Text.ToUpperInvariant();
			if (wireName.Text == "")
			{
				MessageBox.Show("Enter a name.", "Refactor", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
