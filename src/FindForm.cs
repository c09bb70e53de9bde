/*
 * Lets the user pick or type a name to find; the caller sets design, calls Init before showing,
 * then reads result and partialMatch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>
	/// Asks for the text to find; the list offers the design's wire labels and part names.
	/// </summary>
	internal class FindForm : DialogForm
	{
		public Design design;
		public CheckBox partialMatch;
		public string result = "";
		private ComboBox findCombo;

		public FindForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.InitRowDialog(324);
			this.findCombo = this.AddRow("Find what:", new ComboBox());
			this.partialMatch = this.AddRow("Partial match:", new CheckBox());
			Button okButton = this.AddOkCancel(this.rowTop + 8, 75, 23, DialogResult.OK);
			okButton.Text = "Find";
			okButton.Click += new EventHandler(this.okButton_Click);
			this.Name = "FindForm";
			this.Text = "Find";
			this.ResumeLayout(false);
		}

		public void Init()
		{
			List<string> names = new List<string>();
			foreach (Wire wire in design.wireList)
			{
				// Contains keeps each name once, even when a wire label matches a part name.
				if (!wire.isDeleted && wire.hasLabel && !names.Contains(wire.label)) names.Add(wire.label);
			}
			foreach (Part part in design.partList)
			{
				if (!part.isDeleted && !names.Contains(part.name)) names.Add(part.name);
			}
			names.Sort();
			findCombo.Items.AddRange(names.ToArray());
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Set only on Find, so result stays "" after Cancel.
			result = findCombo.Text;
		}
	}
}
