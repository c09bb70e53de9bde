/*
 * Builds the File, Edit, View, Tools and Design menus. Nearly every item runs through
 * DocFormCommand on the active design window, so these commands do nothing when no design is
 * active. The Tools items set the shared Global.toolMode, and UpdateToolChecks checks the matching
 * item by position. A one-minute timer passes an autosave tick to each open design window. New and
 * Open both end in ShowDocument, which makes the window an MDI child of this form.
 */
using System;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>The design editor's File, Edit, View, Tools and Design menus, and the autosave timer.</summary>
	partial class MainForm
	{
		ToolStripMenuItem[] toolItems;
		Timer autoSaveTimer = new Timer();

		partial void AddEditorMenus()
		{
			fileMenu.DropDownItems.Add(Item("&New", Keys.Control | Keys.N, delegate { NewDocument(); }));
			fileMenu.DropDownItems.Add(Item("&Open...", Keys.Control | Keys.O, delegate { OpenDocument(); }));
			fileMenu.DropDownItems.Add(Item("&Save", Keys.Control | Keys.S, delegate { DocFormCommand(d => d.Save(false, true)); }));
			fileMenu.DropDownItems.Add("Save &As...", null, delegate { DocFormCommand(d => d.SaveAs()); });
			fileMenu.DropDownItems.Add("&Close", null, delegate { DocFormCommand(d => d.Close()); });
			fileMenu.DropDownItems.Add(new ToolStripSeparator());
			fileMenu.DropDownItems.Add("E&xit", null, delegate { Close(); });

			editMenu.DropDownItems.Add(Item("&Undo", Keys.Control | Keys.Z, delegate { DocFormCommand(d => d.Undo()); }));
			editMenu.DropDownItems.Add(new ToolStripSeparator());
			// Cut is Copy then Delete on the same window; reversed, the selection would be deleted
			// before it is copied.
			editMenu.DropDownItems.Add(Item("Cu&t", Keys.Control | Keys.X, delegate { DocFormCommand(d => { d.Copy(); d.Delete(); }); }));
			editMenu.DropDownItems.Add(Item("&Copy", Keys.Control | Keys.C, delegate { DocFormCommand(d => d.Copy()); }));
			editMenu.DropDownItems.Add(Item("&Paste", Keys.Control | Keys.V, delegate { DocFormCommand(d => d.Paste()); }));
			editMenu.DropDownItems.Add(Item("&Delete", Keys.Delete, delegate { DocFormCommand(d => d.Delete()); }));
			editMenu.DropDownItems.Add(new ToolStripSeparator());
			editMenu.DropDownItems.Add(Item("&Find...", Keys.Control | Keys.F, delegate { DocFormCommand(d => d.Find()); }));
			editMenu.DropDownItems.Add(Item("Find &Next", Keys.F3, delegate { DocFormCommand(d => d.FindNext()); }));

			viewMenu.DropDownItems.Add("Zoom &In", null, delegate { DocFormCommand(d => d.ZoomIn(false)); });
			viewMenu.DropDownItems.Add("Zoom &Out", null, delegate { DocFormCommand(d => d.ZoomOut(false)); });
			viewMenu.DropDownItems.Add(new ToolStripSeparator());
			viewMenu.DropDownItems.Add("&Next Page", null, delegate { DocFormCommand(d => d.NextPage()); });
			viewMenu.DropDownItems.Add("&Previous Page", null, delegate { DocFormCommand(d => d.PreviousPage()); });

			// The array order must follow the numeric order of ToolMode, because UpdateToolChecks
			// checks the item whose index equals (int)Global.toolMode; e.g. the item at index 2 is
			// checked when the mode casts to 2.
			toolItems = new ToolStripMenuItem[] {
				new ToolStripMenuItem("&Select", null, delegate { SetTool(ToolMode.Select); }),
				new ToolStripMenuItem("Draw &Wire", null, delegate { SetTool(ToolMode.DrawWire); }),
				new ToolStripMenuItem("Draw D&ot", null, delegate { SetTool(ToolMode.DrawDot); }),
				new ToolStripMenuItem("Draw &Part", null, delegate { SetTool(ToolMode.DrawPart); }),
				new ToolStripMenuItem("Draw &Label", null, delegate { SetTool(ToolMode.DrawLabel); }) };
			toolsMenu.DropDownItems.AddRange(toolItems);
			toolsMenu.DropDownItems.Add(new ToolStripSeparator());

			designMenu.DropDownItems.Add("&Wire List", null, delegate { DocFormCommand(d => d.OpenWireList()); });
			designMenu.DropDownItems.Add("&Image Library...", null, delegate { DocFormCommand(d => d.OpenImageLibrary()); });
			designMenu.DropDownItems.Add("P&roperties...", null, delegate { DocFormCommand(d => d.OpenDesignProperties()); });

			partSelector.SelectedIndexChanged += delegate { DocFormCommand(d => d.Draw()); };
			autoSaveTimer.Interval = 60000;
			autoSaveTimer.Tick += delegate
			{
				// Every MDI child is cast to DocForm, so design windows must be the only MDI
				// children; module windows are shown as owned forms, not children.
				foreach (Form form in MdiChildren)
					((DocForm)form).AutoSaveTimerTick();
			};
			autoSaveTimer.Start();
			// Run once here so the item for the starting tool mode is checked before any tool is
			// picked.
			UpdateToolChecks();
		}

		// Mono's four-argument ToolStripMenuItem constructor drops the shortcut keys.
		static ToolStripMenuItem Item(string text, Keys keys, EventHandler click)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text, null, click);
			item.ShortcutKeys = keys;
			return item;
		}

		partial void UpdateToolChecks()
		{
			// Each index is compared with the mode's integer value, so at most one item is
			// checked, and none when the mode lies outside 0 to 4.
			for (int i = 0; i < toolItems.Length; i++)
				toolItems[i].Checked = (int)Global.toolMode == i;
		}

		/// <summary>
		/// Global.toolMode is shared by every design window; only the active one has its cursor
		/// updated here.
		/// </summary>
		void SetTool(ToolMode toolMode)
		{
			Global.toolMode = toolMode;
			DocFormCommand(d => d.UpdateCursor());
		}

		DocForm NewDocument()
		{
			DocForm docForm = new DocForm();
			ShowDocument(docForm);
			return docForm;
		}

		void ShowDocument(DocForm docForm)
		{
			docForm.MdiParent = this;
			// Mono leaves nothing focused when the last design closes, so the shortcuts stop.
			docForm.FormClosed += delegate { if (MdiChildren.Length == 0) Focus(); };
			docForm.Show();
		}

		void OpenDocument()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = "Open CANcreate Document";
			openFileDialog.Filter = "CANcreate Files|*.ccs";
			if (openFileDialog.ShowDialog() == DialogResult.OK)
				OpenDocument(openFileDialog.FileName);
		}

		/// <summary>
		/// The DocForm gets its file name before Open; on failure it is disposed without being
		/// parented or shown, and the error names the file.
		/// </summary>
		void OpenDocument(string filename)
		{
			DocForm docForm = new DocForm();
			docForm.filename = filename;
			if (!docForm.Open())
			{
				docForm.Dispose();
				MessageBox.Show(this, "Unable to open " + filename, "CANcreate", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			ShowDocument(docForm);
		}
	}
}
