using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>
	/// Names a wire (an empty name removes the clicked segment's label) and sets its simulator
	/// value. The name list offers the labels already in the design.
	/// </summary>
	internal class WireProperties : Form
	{
		public Design design;
		public string name = "";
		public Label details;
		public TextBox simulatorValue;
		private ComboBox nameCombo;
		private Button okButton;
		private Button cancelButton;

		public WireProperties()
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
			this.nameCombo = PartProperties.AddRow(this, ref top, "Name:", new ComboBox());
			this.simulatorValue = PartProperties.AddRow(this, ref top, "Simulator value:", new TextBox());
			this.details = PartProperties.AddRow(this, ref top, "Memory:", new Label());
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(156, top + 8);
			this.okButton.Size = new Size(75, 23);
			this.okButton.Text = "OK";
			this.okButton.Click += new EventHandler(this.okButton_Click);
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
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
			this.Name = "WireProperties";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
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
