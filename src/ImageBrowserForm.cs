/*
 * Lets the user pick a library image by folder. The left tree is built from each image's
 * backslash-separated folder path, and the right list shows large previews of the selected
 * folder's images. On first show it builds the tree, preselects acceptImage or browseFolder, and
 * only then sets isReady so tree selection refreshes the list. OK stores the chosen image in
 * acceptImage and its folder in browseFolder for the next browse. The "[None]" entry has no tree
 * node and is listed under every folder.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CANcreate
{
	class ImageBrowserForm : System.Windows.Forms.Form
	{
		#region WINFORM STUFF

	 	protected override void Dispose(bool disposing)
		{
		    if (disposing && (components != null))
			{
		        components.Dispose();
			}
		    base.Dispose(disposing);
		}

	 	private void InitializeComponent()
		{
			splitContainer = new System.Windows.Forms.SplitContainer();
			treeView = new System.Windows.Forms.TreeView();
			okButton = new System.Windows.Forms.Button();
			cancelButton = new System.Windows.Forms.Button();
			listView = new System.Windows.Forms.ListView();
			((System.ComponentModel.ISupportInitialize)(splitContainer)).BeginInit();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			splitContainer.Cursor = System.Windows.Forms.Cursors.Default;
			splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			splitContainer.Location = new System.Drawing.Point(0,0);
			splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			splitContainer.Panel1.Controls.Add(treeView);
			// 
			// splitContainer.Panel2
			// 
			splitContainer.Panel2.Controls.Add(okButton);
			splitContainer.Panel2.Controls.Add(cancelButton);
			splitContainer.Panel2.Controls.Add(listView);
			splitContainer.Size = new System.Drawing.Size(1026,658);
			splitContainer.SplitterDistance = 241;
			splitContainer.TabIndex = 0;
			// 
			// treeView
			// 
			treeView.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			treeView.Cursor = Cursors.Default;
			treeView.HideSelection = false;
			treeView.Location = new Point(12,12);
			treeView.Name = "treeView";
			treeView.Size = new Size(226,605);
			treeView.TabIndex = 0;
			treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			// 
			// okButton
			// 
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(613,623);
			okButton.Name = "okButton";
			okButton.Size = new Size(75,23);
			okButton.TabIndex = 2;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(694,623);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75,23);
			cancelButton.TabIndex = 1;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			// 
			// listView
			// 
			listView.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			listView.Cursor = Cursors.Default;
			listView.HideSelection = false;
			listView.Location = new Point(3,12);
			listView.Name = "listView";
			listView.ShowItemToolTips = true;
			listView.Size = new Size(766,605);
			listView.TabIndex = 1;
			listView.UseCompatibleStateImageBehavior = false;
			listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
			// 
			// ImageBrowserForm
			// 
			this.AcceptButton = okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = cancelButton;
			ClientSize = new System.Drawing.Size(1026,658);
			this.Controls.Add(splitContainer);
			MinimizeBox = false;
			this.Name = "ImageBrowserForm";
			ShowIcon = false;
			StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Image Browser";
			this.Shown += new System.EventHandler(this.ImageBrowserForm_Shown);
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(splitContainer)).EndInit();
			splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private const int previewWidth = 128;
		private const int previewHeight = 72;

	 	private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		
	 	public string browseFolder = "";
		public MyImage acceptImage;
		
	 	/// <summary>
	 	/// Stays false during the initial build and preselection, so AfterSelect does not rebuild
	 	/// the list then; SelectPath refreshes the list itself.
	 	/// </summary>
	 	private bool isReady;

	 	public ImageBrowserForm()
		{
			InitializeComponent();
		}

		private void ImageBrowserForm_Shown(object sender, System.EventArgs e)
		{
			foreach (var img in Library.imageCollection)
			{
				// "[None]" and images with an empty folder get no tree node.
				if (img.name == "[None]")
					continue;
				if (img.folder == "")
					continue;
				var ss = img.folder.Split('\\');
				if (ss.Length < 1)
					continue;
				AddPath(ss);
			}

			if (acceptImage != null)
				SelectImage(acceptImage);
			else
				SelectPath(browseFolder);
			isReady = true;
		}

		/// <summary>
		/// Descends level by level, reusing a child whose text matches the segment or adding one,
		/// so shared prefixes share nodes: "a\\b" then "a\\c" give one "a" node with children "b"
		/// and "c".
		/// </summary>
		private void AddPath(string[] subpath)
		{
			var node = (System.Windows.Forms.TreeNode)null;
			var nodeCollection = treeView.Nodes;

			for (int p = 0; p < subpath.Length; p++)
			{
				bool found = false;
				for (int i = 0; i < nodeCollection.Count; i++)
				{
					node = nodeCollection[i];
					if (node.Text == subpath[p])
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					nodeCollection = node.Nodes;
					continue;
				}

				//  new
				node = nodeCollection.Add(subpath[p]);
				nodeCollection = node.Nodes;
			}
		}

		/// <summary>
		/// Selecting the folder rebuilds the list; then only items whose Tag is this same image
		/// object are selected. Returns false when nothing matched, such as when the folder is not
		/// in the tree.
		/// </summary>
		private bool SelectImage(MyImage image)
		{
			if (image.name == "[None]")
				SelectPath(browseFolder);
			else
				SelectPath(image.folder);

			bool found = false;
			foreach (System.Windows.Forms.ListViewItem item in listView.Items)
			{
				if ((MyImage)item.Tag == image)
				{
					item.Selected = true;
					found = true;
				}
				else
				{
					item.Selected = false;
				}
			}

			return found;
		}

		/// <summary>
		/// Matches each segment against the children of the previous match. On the first segment
		/// with no match it returns false and leaves the tree selection and list untouched.
		/// </summary>
		private bool SelectPath(string path)
		{
			var ss = path.Split('\\');
			var node = (System.Windows.Forms.TreeNode)null;
			var nodeCollection = treeView.Nodes;
			for (int j = 0; j < ss.Length; j++)
			{
				bool found = false;
				for (int i = 0; i < nodeCollection.Count; i++)
				{
					node = nodeCollection[i];
					if (node.Text == ss[j])
					{
						found = true;
						break;
					}
				}
				if (!found)
					return false;
				nodeCollection = node.Nodes;
			}
			if (node == null)
				return false;

			treeView.SelectedNode = node;
			UpdateListView();
			return true;
		}

		/// <summary>
		/// Inverse of AddPath: it walks from the selected node up to the root, prefixing each
		/// parent. For example, "c" under "b" under "a" yields "a\\b\\c". With no selection it
		/// returns "".
		/// </summary>
		string selectedFolder {
			get {
				var node = treeView.SelectedNode;
				if (node == null)
					return "";

				string path = "";
				do {
					if (path.Length == 0)
					    path = node.Text;
					else
					    path = node.Text + "\\" + path;
				    node = node.Parent;
				} while (node != null);
				return path;
			}
		}

		/// <summary>
		/// Draws the file centred on a white canvas of the target size. It shrinks the image,
		/// keeping its aspect ratio, only when it exceeds either bound; smaller images keep their
		/// size. Returns null if loading or drawing throws.
		/// </summary>
		public static Bitmap AspectCorrectBitmap(string filename, int targetWidth, int targetHeight)
		{
			try
			{
				Image sourceImage = Image.FromFile(filename);
				var resizedImage = new Bitmap(targetWidth, targetHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				var gr = Graphics.FromImage(resizedImage);
				gr.Clear(Color.White);
				gr.InterpolationMode = InterpolationMode.NearestNeighbor;

				int resizedWidth = sourceImage.Width;
				int resizedHeight = sourceImage.Height;
				if (resizedWidth > targetWidth || resizedHeight > targetHeight)
				{
					// Compares aspect ratios in integer math. For 256x72 into 128x72: 256 >
					// 72*128/72 = 128, so width limits. Height becomes 72*128/256 = 36 and width
					// becomes 128, and the image is then centred at y = 18.
					if (resizedWidth > resizedHeight * targetWidth / targetHeight)
					{
						resizedHeight = resizedHeight * targetWidth / resizedWidth;
						resizedWidth = targetWidth;
					}
					else
					{
						resizedWidth = resizedWidth * targetHeight / resizedHeight;
						resizedHeight = targetHeight;
					}
				}

				int xPos = (targetWidth - resizedWidth) / 2;
				int yPos = (targetHeight - resizedHeight) / 2;
				var destRect = new System.Drawing.Rectangle(xPos, yPos, resizedWidth, resizedHeight);

				gr.DrawImage(sourceImage, destRect);
				gr.Dispose();
				sourceImage.Dispose();

				return resizedImage;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Reuses one image list at preview size, clearing it on each rebuild. imageIndex counts
		/// only bitmaps actually added, so an item whose file fails to load gets no picture and
		/// later items keep correct indices.
		/// </summary>
		private void UpdateListView()
		{
			listView.Items.Clear();
			if (listView.LargeImageList == null)
			{
				listView.LargeImageList = new System.Windows.Forms.ImageList();
				listView.LargeImageList.ImageSize = new Size(previewWidth, previewHeight);
			}
			else
			{
				listView.LargeImageList.Images.Clear();
			}

			string folder = selectedFolder;
			int imageIndex = 0;

			foreach (var img in Library.imageCollection)
			{
				if (img.name != "[None]" && img.folder != folder)
					continue;

				var item = new System.Windows.Forms.ListViewItem(img.simpleName);
				item.Tag = img;
				
				if (img.name != "[None]")
				{
					var bitmap = AspectCorrectBitmap(img.filename, previewWidth, previewHeight);
					if (bitmap != null)
					{
						listView.LargeImageList.Images.Add(bitmap);
						item.ImageIndex = imageIndex;
						imageIndex++;
					}
				}
				
				// The tooltip reports the stored source image's dimensions, not the preview's.
				item.ToolTipText = string.Format("Size: {0} x {1}{2}",
					img.sourceImage.Width,
					img.sourceImage.Height,
					img.anyTransparent ? "\nTransparent" : "");
				listView.Items.Add(item);
			}

			listView.View = System.Windows.Forms.View.LargeIcon;
		}

		/// <summary>
		/// Ignored during setup; see isReady.
		/// </summary>
		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (isReady)
				UpdateListView();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// With nothing selected, OK still closes the dialog, but acceptImage becomes null and
			// browseFolder is kept.
			if (listView.SelectedItems.Count > 0)
			{
				acceptImage = (MyImage)listView.SelectedItems[0].Tag;
				if (acceptImage.name != "[None]")
					browseFolder = acceptImage.folder;
				else
					browseFolder = selectedFolder;
			}
			else
			{
				acceptImage = null;
			}
		}

		private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Clicking the accept button runs okButton_Click and its OK result, so a double-click
			// acts exactly like OK.
			this.AcceptButton.PerformClick();
		}
	}
}
