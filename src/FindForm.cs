using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>
	/// Asks for the text to find; the list offers the design's wire labels and part names.
	/// </summary>
	internal class FindForm : Form
	{
		public Design design;
		public CheckBox partialMatch;
		public string result = "";
		private ComboBox findCombo;
		private Button okButton;
		private Button cancelButton;

		public FindForm()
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
			this.findCombo = PartProperties.AddRow(this, ref top, "Find what:", new ComboBox());
			this.partialMatch = PartProperties.AddRow(this, ref top, "Partial match:", new CheckBox());
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(156, top + 8);
			this.okButton.Size = new Size(75, 23);
			this.okButton.Text = "Find";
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
			this.Name = "FindForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Find";
			this.ResumeLayout(false);
		}

		public void Init()
		{
			List<string> names = new List<string>();
			foreach (Wire wire in design.wireList)
			{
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
			result = findCombo.Text;
		}
	}
}
