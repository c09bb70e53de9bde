using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>
	/// Names a wire (an empty name removes the clicked segment's label) and sets its simulator
	/// value. The name list offers the labels already in the design.
	/// </summary>
	internal class WireProperties : DialogForm
	{
		public Design design;
		public string name = "";
		public Label details;
		public TextBox simulatorValue;
		private ComboBox nameCombo;

		public WireProperties()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.InitRowDialog(324);
			this.nameCombo = this.AddRow("Name:", new ComboBox());
			this.simulatorValue = this.AddRow("Simulator value:", new TextBox());
			this.details = this.AddRow("Memory:", new Label());
			this.AddOkCancel(this.rowTop + 8, 75, 23, DialogResult.OK).Click += new EventHandler(this.okButton_Click);
			this.Name = "WireProperties";
			this.Text = "Wire Properties";
			this.ResumeLayout(false);
		}

		public void Init()
		{
			List<string> labels = new List<string>();
			foreach (Wire wire in design.wireList)
			{
				if (!wire.isDeleted && wire.hasLabel && !labels.Contains(wire.label)) labels.Add(wire.label);
			}
			labels.Sort();
			nameCombo.Items.AddRange(labels.ToArray());
			nameCombo.Text = name;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			name = nameCombo.Text.Trim();
			if (!design.allowLowerCase) name = name.ToUpperInvariant();
		}
	}
}
