/*
 * Dialog that edits a design's publish file name and its image and code script options, then
 * publishes. The Publish button writes changed settings into the design, hands the design and the
 * progress controls to the static Publish class and runs PublishDesign synchronously. Afterwards
 * it shows compile results or publish results and closes only on success.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Edits a design's publish settings and publishes it.</summary>
	class PublishForm : DialogForm
	{
		Design design;
		DocForm docForm;
		TextBox fileNameBox = new TextBox();
		CheckBox imagesBox = new CheckBox();
		CheckBox codeScriptBox = new CheckBox();
		ProgressBar progressBar = new ProgressBar();
		Label progressLabel = new Label();

		public PublishForm(Design design, DocForm docForm)
		{
			this.design = design;
			this.docForm = docForm;

			Text = "Publish " + docForm.Text;
			ClientSize = new Size(480, 200);

			AddRow(0, "Script file:", fileNameBox, 300, 70);
			fileNameBox.Text = design.publishFileName;
			Button browseButton = new Button();
			browseButton.Text = "Browse...";
			// Placed at the right end of the file name row.
			browseButton.SetBounds(392, 10, 76, 24);
			browseButton.Click += browseButton_Click;

			imagesBox.Text = "Publish images";
			imagesBox.SetBounds(85, 42, 300, 20);
			imagesBox.Checked = design.publishImages;
			codeScriptBox.Text = "Publish code script";
			codeScriptBox.SetBounds(85, 66, 300, 20);
			codeScriptBox.Checked = design.publishCodeScript;

			progressLabel.SetBounds(12, 100, 456, 20);
			progressBar.SetBounds(12, 122, 456, 20);

			Button publishButton = new Button();
			publishButton.Text = "Publish";
			publishButton.SetBounds(312, 160, 76, 26);
			publishButton.Click += publishButton_Click;
			Button closeButton = new Button();
			closeButton.Text = "Close";
			closeButton.SetBounds(392, 160, 76, 26);
			// Close ends the dialog with Cancel, and as CancelButton the Escape key does the same.
			closeButton.DialogResult = DialogResult.Cancel;

			Controls.AddRange(new Control[] { browseButton, imagesBox, codeScriptBox,
				progressLabel, progressBar, publishButton, closeButton });
			// Enter runs a publish through the Publish button.
			AcceptButton = publishButton;
			CancelButton = closeButton;
		}

		void browseButton_Click(object sender, EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "Script files (*.csc)|*.csc|All files (*.*)|*.*";
			// Picking an existing script file raises no overwrite warning here.
			dialog.OverwritePrompt = false;
			dialog.FileName = Path.GetFileName(fileNameBox.Text);
			// Only a rooted path gives a starting folder; a relative name passes just its file
			// name to the dialog.
			if (Path.IsPathRooted(fileNameBox.Text))
				dialog.InitialDirectory = Path.GetDirectoryName(fileNameBox.Text);
			if (dialog.ShowDialog(this) == DialogResult.OK)
				fileNameBox.Text = dialog.FileName;
		}

		void publishButton_Click(object sender, EventArgs e)
		{
			// DocumentChanged is called only when one of the three settings differs from the
			// design's.
			if (design.publishFileName != fileNameBox.Text || design.publishImages != imagesBox.Checked ||
				design.publishCodeScript != codeScriptBox.Checked)
			{
				design.publishFileName = fileNameBox.Text;
				design.publishImages = imagesBox.Checked;
				design.publishCodeScript = codeScriptBox.Checked;
				design.DocumentChanged(false);
			}

			// Publish keeps its state in static fields, so they are set on every click before
			// PublishDesign runs.
			Publish.design = design;
			Publish.progressBar = progressBar;
			Publish.progressLabel = progressLabel;
			// PublishDesign runs on the UI thread, so the wait cursor shows until it returns.
			Cursor = Cursors.WaitCursor;
			bool success = Publish.PublishDesign(docForm);
			Cursor = Cursors.Default;
			Publish.SetProgressText(success ? "Published." : "Publishing failed.");
			docForm.Draw();

			// A compile error shows the general results, anything else the publish results.
			if (Publish.compileError)
				docForm.ShowResults();
			else
				docForm.ShowPublishResults();
			// A failed publish leaves the dialog open with its status text shown.
			if (success)
				Close();
		}
	}
}
