/*
 * Lists every library image except "[None]" with its folder, texture size, where it is marked used
 * and its publish name. The caller sets enableExport before showing; the list is filled on Shown,
 * so the used flags must already be set. Export copies the selected files into a chosen folder,
 * overwriting files of the same name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>
	/// Lists the image library with where each image is used; Export copies the selected image
	/// files to a folder.
	/// </summary>
	internal class LibraryForm : Form
	{
		public bool enableExport;
		private ListView listView;
		private Button exportButton;
		private Button closeButton;

		public LibraryForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.listView = new ListView();
			this.exportButton = new Button();
			this.closeButton = new Button();
			this.SuspendLayout();
			this.listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.Location = new Point(12, 12);
			this.listView.Size = new Size(661, 385);
			this.listView.View = View.Details;
			this.listView.Columns.Add("Name:", 200);
			this.listView.Columns.Add("Folder:", 150);
			this.listView.Columns.Add("Size:", 90);
			this.listView.Columns.Add("Used:", 110);
			this.listView.Columns.Add("Publish Name:", 100);
			this.exportButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.exportButton.Location = new Point(517, 405);
			this.exportButton.Size = new Size(75, 23);
			this.exportButton.Text = "Export...";
			this.exportButton.Click += new EventHandler(this.exportButton_Click);
			this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.closeButton.DialogResult = DialogResult.OK;
			this.closeButton.Location = new Point(598, 405);
			this.closeButton.Size = new Size(75, 23);
			this.closeButton.Text = "Close";
			this.AcceptButton = this.closeButton;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(685, 440);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.exportButton);
			this.Controls.Add(this.closeButton);
			this.Name = "LibraryForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Image Library";
			this.Shown += new EventHandler(this.LibraryForm_Shown);
			this.ResumeLayout(false);
		}

		private void LibraryForm_Shown(object sender, EventArgs e)
		{
			exportButton.Enabled = enableExport;
			foreach (MyImage image in Library.imageCollection)
			{
				// The placeholder is skipped by name.
				if (image.name == "[None]") continue;
				int width, height;
				image.GetTextureSize(out width, out height);
				ListViewItem item = listView.Items.Add(image.simpleName);
				item.Tag = image;
				item.SubItems.Add(image.folder);
				item.SubItems.Add(string.Format("{0} x {1}", width, height));
				item.SubItems.Add(image.usedSchematic ? (image.usedCode ? "Schematic, code" : "Schematic") : (image.usedCode ? "Code" : ""));
				item.SubItems.Add(image.publishFilename);
			}
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			// With nothing selected, no folder is asked for.
			if (listView.SelectedItems.Count == 0) return;
			FolderBrowserDialog folderDialog = new FolderBrowserDialog();
			if (folderDialog.ShowDialog() != DialogResult.OK) return;
			foreach (ListViewItem item in listView.SelectedItems)
			{
				MyImage image = (MyImage)item.Tag;
				try
				{
					File.Copy(image.filename, Path.Combine(folderDialog.SelectedPath, Path.GetFileName(image.filename)), true);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Export", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// The first failed copy stops the export; files already copied stay.
					return;
				}
			}
		}
	}
}
