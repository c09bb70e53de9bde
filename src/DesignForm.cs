using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>
	/// Edits the design's own settings that are saved in its .ccs file.
	/// </summary>
	internal class DesignForm : Form
	{
		public Design design;
		private int top = 12;
		private ComboBox moduleCombo;
		private TextBox widthText, heightText, addressText, heapText, targetText, revisionText, scriptFileText, combinedText;
		private TextBox emailUserText, emailPasswordText, emailFromText;
		private CheckBox lowerCaseCheck, importCheck, combinedCheck, emailCheck;
		private Button okButton;
		private Button cancelButton;

		public DesignForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(216, 40);
			this.okButton.Size = new Size(75, 23);
			this.okButton.Text = "OK";
			this.okButton.Click += new EventHandler(this.okButton_Click);
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(297, 40);
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.Text = "Cancel";
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(384, 75);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DesignForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Design Properties";
			this.Load += new EventHandler(this.DesignForm_Load);
			this.ResumeLayout(false);
		}

		private TextBox AddText(string text, string value)
		{
			TextBox textBox = new TextBox();
			textBox.Text = value;
			return PartProperties.AddRow(this, ref top, text, textBox);
		}

		private CheckBox AddCheck(string text, bool value)
		{
			CheckBox checkBox = new CheckBox();
			checkBox.Checked = value;
			return PartProperties.AddRow(this, ref top, text, checkBox);
		}

		private void DesignForm_Load(object sender, EventArgs e)
		{
			moduleCombo = new ComboBox();
			moduleCombo.Items.AddRange(new object[] { "516CAND", "550MDI", "700MDI", "750MDI", "Mobile", "PKD", "Embedded", "SAMC21" });
			moduleCombo.Text = design.displayModule;
			PartProperties.AddRow(this, ref top, "Display module:", moduleCombo);
			widthText = AddText("Display width:", design.displayWidth.ToString());
			heightText = AddText("Display height:", design.displayHeight.ToString());
			addressText = AddText("Connect address:", design.connectAddress);
			heapText = AddText("Script heap size:", design.codeHeapMemorySize.ToString());
			targetText = AddText("Module target:", design.moduleTarget);
			revisionText = AddText("Module revision:", design.moduleRevision);
			lowerCaseCheck = AddCheck("Lower case names:", design.allowLowerCase);
			importCheck = AddCheck("Import script file:", design.autoImportScript);
			scriptFileText = AddText("Script file:", design.codeScriptFilename);
			combinedCheck = AddCheck("Publish combined:", design.publishCombined);
			combinedText = AddText("Combined file:", design.combinedFileName);
			emailCheck = AddCheck("Enable email:", design.enableEmail);
			emailUserText = AddText("Email user name:", design.emailUserName);
			emailPasswordText = AddText("Email password:", design.emailPassword);
			emailPasswordText.UseSystemPasswordChar = true;
			emailFromText = AddText("Email from:", design.emailFromAddress);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			design.displayModule = moduleCombo.Text;
			design.displayWidth = Math.Max(1, Global.Atoi(widthText.Text));
			design.displayHeight = Math.Max(1, Global.Atoi(heightText.Text));
			design.connectAddress = addressText.Text;
			design.codeHeapMemorySize = Global.Atoi(heapText.Text);
			design.moduleTarget = targetText.Text;
			design.moduleRevision = revisionText.Text;
			design.allowLowerCase = lowerCaseCheck.Checked;
			design.autoImportScript = importCheck.Checked;
			design.codeScriptFilename = scriptFileText.Text;
			design.publishCombined = combinedCheck.Checked;
			design.combinedFileName = combinedText.Text;
			design.enableEmail = emailCheck.Checked;
			design.emailUserName = emailUserText.Text;
			design.emailPassword = emailPasswordText.Text;
			design.emailFromAddress = emailFromText.Text;
			design.DocumentChanged();
		}
	}
}
