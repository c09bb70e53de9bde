/*
 * Shows a dialog of rows for a Design's display, script, publish and email settings and copies the
 * edited values back into that design when OK is clicked. The caller must set the design field
 * before the form loads, because the Load handler fills every row from it and the OK handler
 * writes into it. Rows are built in Load rather than in the constructor, so the dialog reaches its
 * final height only as it is shown. Cancel has no handler, so it leaves the design as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>
	/// Edits the design's own settings that are saved in its .ccs file.
	/// </summary>
	internal class DesignForm : DialogForm
	{
		public Design design;
		private ComboBox moduleCombo;
		private TextBox widthText, heightText, addressText, heapText, targetText, revisionText, scriptFileText, combinedText;
		private TextBox emailUserText, emailPasswordText, emailFromText;
		private CheckBox lowerCaseCheck, importCheck, combinedCheck, emailCheck;

		public DesignForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// OK and Cancel go at top 40 of a 75-high client area; each later AddRow grows the client
		/// height to rowTop + 40, and the bottom-right anchor moves the buttons down with it.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.InitRowDialog(384);
			this.AddOkCancel(40, 75, 23, DialogResult.OK).Click += new EventHandler(this.okButton_Click);
			this.Name = "DesignForm";
			this.Text = "Design Properties";
			this.Load += new EventHandler(this.DesignForm_Load);
			this.ResumeLayout(false);
		}

		private void DesignForm_Load(object sender, EventArgs e)
		{
			moduleCombo = new ComboBox();
			// Text is set from the design after the list is filled, so a module name not in the
			// list still shows, as the combo box accepts free text.
			moduleCombo.Items.AddRange(new object[] { "516CAND", "550MDI", "700MDI", "750MDI", "Mobile", "PKD", "Embedded", "SAMC21" });
			moduleCombo.Text = design.displayModule;
			AddRow("Display module:", moduleCombo);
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
			// Only the display is masked; the box text and the design field keep the password as
			// typed.
			emailPasswordText.UseSystemPasswordChar = true;
			emailFromText = AddText("Email from:", design.emailFromAddress);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			design.displayModule = moduleCombo.Text;
			// Width and height are kept at least 1, e.g. an entry of 0 or -5 is stored as 1.
			design.displayWidth = Math.Max(1, Global.Atoi(widthText.Text));
			design.displayHeight = Math.Max(1, Global.Atoi(heightText.Text));
			design.connectAddress = addressText.Text;
			// Unlike width and height, the heap size has no lower bound.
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
			// Runs only after every field has been written.
			design.DocumentChanged();
		}
	}
}
