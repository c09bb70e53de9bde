using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
	internal partial class DocForm
	{
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private IContainer components;
		private ContextMenuStrip partContextMenu;
		private ToolStripMenuItem partPropertiesMenuItem;
		private ContextMenuStrip wireContextMenu;
		private ToolStripMenuItem wirePropertiesMenuItem;
		private ToolStripMenuItem rotatePartMenuItem;
		private ToolStripMenuItem flipPartMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem cutToolStripMenuItem;
		private ToolStripMenuItem copyToolStripMenuItem;
		private ToolStripMenuItem deleteToolStripMenuItem;
		private ToolStripMenuItem toolStripMenuItem1;
		private ToolStripMenuItem toolStripMenuItem2;
		private ToolStripMenuItem toolStripMenuItem3;
		private ToolStripSeparator toolStripSeparator3;
		private ContextMenuStrip selectContextMenu;
		private ToolStripMenuItem toolStripMenuItem4;
		private ToolStripMenuItem toolStripMenuItem5;
		private ToolStripMenuItem toolStripMenuItem6;
		private ToolStripMenuItem pasteToolStripMenuItem;
		private ToolStripMenuItem selectMenuItem;
		private ToolStripMenuItem drawWireMenuItem;
		private ToolStripMenuItem drawDotMenuItem;
		private ToolStripMenuItem drawPartMenuItem;
		private ToolStripMenuItem drawLabelMenuItem;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem findPartMenuItem;
		private ToolStripMenuItem findWireMenuItem;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripMenuItem autoStubPinsMenuItem;
		private ToolStripMenuItem zoomInMenuItem;
		private ToolStripMenuItem zoomOutMenuItem;
		private ToolStripSeparator toolStripSeparator6;
		private ToolStripMenuItem toolStripMenuItem9;
		private ToolStripMenuItem toolStripMenuItem10;
		private ToolStripSeparator toolStripSeparator8;
		private ToolStripMenuItem toolStripMenuItem7;
		private ToolStripMenuItem toolStripMenuItem8;
		private ToolStripSeparator toolStripSeparator7;
		private ToolStripMenuItem refactorToolStripMenuItem;
		private ToolStripMenuItem invertPinToolStripMenuItem;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DocForm));
			this.partContextMenu = new ContextMenuStrip(this.components);
			this.rotatePartMenuItem = new ToolStripMenuItem();
			this.flipPartMenuItem = new ToolStripMenuItem();
			this.findPartMenuItem = new ToolStripMenuItem();
			this.autoStubPinsMenuItem = new ToolStripMenuItem();
			this.invertPinToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.toolStripMenuItem9 = new ToolStripMenuItem();
			this.toolStripMenuItem10 = new ToolStripMenuItem();
			this.toolStripSeparator8 = new ToolStripSeparator();
			this.cutToolStripMenuItem = new ToolStripMenuItem();
			this.copyToolStripMenuItem = new ToolStripMenuItem();
			this.deleteToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.partPropertiesMenuItem = new ToolStripMenuItem();
			this.wireContextMenu = new ContextMenuStrip(this.components);
			this.findWireMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator5 = new ToolStripSeparator();
			this.toolStripMenuItem7 = new ToolStripMenuItem();
			this.toolStripMenuItem8 = new ToolStripMenuItem();
			this.toolStripSeparator7 = new ToolStripSeparator();
			this.toolStripMenuItem1 = new ToolStripMenuItem();
			this.toolStripMenuItem2 = new ToolStripMenuItem();
			this.toolStripMenuItem3 = new ToolStripMenuItem();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.refactorToolStripMenuItem = new ToolStripMenuItem();
			this.wirePropertiesMenuItem = new ToolStripMenuItem();
			this.selectContextMenu = new ContextMenuStrip(this.components);
			this.selectMenuItem = new ToolStripMenuItem();
			this.drawWireMenuItem = new ToolStripMenuItem();
			this.drawDotMenuItem = new ToolStripMenuItem();
			this.drawPartMenuItem = new ToolStripMenuItem();
			this.drawLabelMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator4 = new ToolStripSeparator();
			this.zoomInMenuItem = new ToolStripMenuItem();
			this.zoomOutMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator6 = new ToolStripSeparator();
			this.toolStripMenuItem4 = new ToolStripMenuItem();
			this.toolStripMenuItem5 = new ToolStripMenuItem();
			this.pasteToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem6 = new ToolStripMenuItem();
			this.partContextMenu.SuspendLayout();
			this.wireContextMenu.SuspendLayout();
			this.selectContextMenu.SuspendLayout();
			this.SuspendLayout();
			//
			//partContextMenu
			//
			this.partContextMenu.Items.AddRange(new ToolStripItem[] {
			this.rotatePartMenuItem,
			this.flipPartMenuItem,
			this.findPartMenuItem,
			this.autoStubPinsMenuItem,
			this.invertPinToolStripMenuItem,
			this.toolStripSeparator2,
			this.toolStripMenuItem9,
			this.toolStripMenuItem10,
			this.toolStripSeparator8,
			this.cutToolStripMenuItem,
			this.copyToolStripMenuItem,
			this.deleteToolStripMenuItem,
			this.toolStripSeparator1,
			this.partPropertiesMenuItem});
			this.partContextMenu.Name = "partContextMenu";
			this.partContextMenu.Size = new Size(159, 286);
			//
			//rotatePartMenuItem
			//
			this.rotatePartMenuItem.Name = "rotatePartMenuItem";
			this.rotatePartMenuItem.ShortcutKeyDisplayString = "R";
			this.rotatePartMenuItem.Size = new Size(158, 22);
			this.rotatePartMenuItem.Text = "Rotate Part";
			this.rotatePartMenuItem.Click += new System.EventHandler(this.rotatePartMenuItem_Click);
			//
			//flipPartMenuItem
			//
			this.flipPartMenuItem.Name = "flipPartMenuItem";
			this.flipPartMenuItem.ShortcutKeyDisplayString = "F";
			this.flipPartMenuItem.Size = new Size(158, 22);
			this.flipPartMenuItem.Text = "Flip Part";
			this.flipPartMenuItem.Click += new System.EventHandler(this.flipPartMenuItem_Click);
			//
			//findPartMenuItem
			//
			this.findPartMenuItem.Name = "findPartMenuItem";
			this.findPartMenuItem.Size = new Size(158, 22);
			this.findPartMenuItem.Text = "Find Part";
			this.findPartMenuItem.Click += new System.EventHandler(this.findPartMenuItem_Click);
			//
			//autoStubPinsMenuItem
			//
			this.autoStubPinsMenuItem.Name = "autoStubPinsMenuItem";
			this.autoStubPinsMenuItem.Size = new Size(158, 22);
			this.autoStubPinsMenuItem.Text = "Auto Stub Pins";
			this.autoStubPinsMenuItem.Click += new System.EventHandler(this.autoStubPinsMenuItem_Click);
			//
			//invertPinToolStripMenuItem
			//
			this.invertPinToolStripMenuItem.Name = "invertPinToolStripMenuItem";
			this.invertPinToolStripMenuItem.Size = new Size(158, 22);
			this.invertPinToolStripMenuItem.Text = "Invert Pin";
			this.invertPinToolStripMenuItem.Click += new System.EventHandler(this.invertPinToolStripMenuItem_Click);
			//
			//toolStripSeparator2
			//
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size(155, 6);
			//
			//toolStripMenuItem9
			//
			this.toolStripMenuItem9.Image = CANcreate.Properties.Resources.ZoomIn;
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			this.toolStripMenuItem9.ShortcutKeyDisplayString = "+";
			this.toolStripMenuItem9.Size = new Size(158, 22);
			this.toolStripMenuItem9.Text = "Zoom In";
			this.toolStripMenuItem9.Click += new System.EventHandler(this.zoomInMenuItem_Click);
			//
			//toolStripMenuItem10
			//
			this.toolStripMenuItem10.Image = CANcreate.Properties.Resources.ZoomOut;
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			this.toolStripMenuItem10.ShortcutKeyDisplayString = "-";
			this.toolStripMenuItem10.Size = new Size(158, 22);
			this.toolStripMenuItem10.Text = "Zoom Out";
			this.toolStripMenuItem10.Click += new System.EventHandler(this.zoomOutMenuItem_Click);
			//
			//toolStripSeparator8
			//
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new Size(155, 6);
			//
			//cutToolStripMenuItem
			//
			this.cutToolStripMenuItem.Image = CANcreate.Properties.Resources.Cut;
			this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
			this.cutToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+X";
			this.cutToolStripMenuItem.Size = new Size(158, 22);
			this.cutToolStripMenuItem.Text = "Cut";
			this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
			//
			//copyToolStripMenuItem
			//
			this.copyToolStripMenuItem.Image = CANcreate.Properties.Resources.Copy;
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+C";
			this.copyToolStripMenuItem.Size = new Size(158, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			//
			//deleteToolStripMenuItem
			//
			this.deleteToolStripMenuItem.Image = CANcreate.Properties.Resources.Delete;
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.ShortcutKeyDisplayString = "Del";
			this.deleteToolStripMenuItem.Size = new Size(158, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			//
			//toolStripSeparator1
			//
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(155, 6);
			//
			//partPropertiesMenuItem
			//
			this.partPropertiesMenuItem.Name = "partPropertiesMenuItem";
			this.partPropertiesMenuItem.Size = new Size(158, 22);
			this.partPropertiesMenuItem.Text = "Part Properties...";
			this.partPropertiesMenuItem.Click += new System.EventHandler(this.partPropertiesMenuItem_Click);
			//
			//wireContextMenu
			//
			this.wireContextMenu.Items.AddRange(new ToolStripItem[] {
			this.findWireMenuItem,
			this.toolStripSeparator5,
			this.toolStripMenuItem7,
			this.toolStripMenuItem8,
			this.toolStripSeparator7,
			this.toolStripMenuItem1,
			this.toolStripMenuItem2,
			this.toolStripMenuItem3,
			this.toolStripSeparator3,
			this.refactorToolStripMenuItem,
			this.wirePropertiesMenuItem});
			this.wireContextMenu.Name = "wireContextMenu";
			this.wireContextMenu.Size = new Size(161, 220);
			//
			//findWireMenuItem
			//
			this.findWireMenuItem.Name = "findWireMenuItem";
			this.findWireMenuItem.Size = new Size(160, 22);
			this.findWireMenuItem.Text = "Find Wire";
			this.findWireMenuItem.Click += new System.EventHandler(this.findWireMenuItem_Click);
			//
			//toolStripSeparator5
			//
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new Size(157, 6);
			//
			//toolStripMenuItem7
			//
			this.toolStripMenuItem7.Image = CANcreate.Properties.Resources.ZoomIn;
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.ShortcutKeyDisplayString = "+";
			this.toolStripMenuItem7.Size = new Size(160, 22);
			this.toolStripMenuItem7.Text = "Zoom In";
			this.toolStripMenuItem7.Click += new System.EventHandler(this.zoomInMenuItem_Click);
			//
			//toolStripMenuItem8
			//
			this.toolStripMenuItem8.Image = CANcreate.Properties.Resources.ZoomOut;
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			this.toolStripMenuItem8.ShortcutKeyDisplayString = "-";
			this.toolStripMenuItem8.Size = new Size(160, 22);
			this.toolStripMenuItem8.Text = "Zoom Out";
			this.toolStripMenuItem8.Click += new System.EventHandler(this.zoomOutMenuItem_Click);
			//
			//toolStripSeparator7
			//
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new Size(157, 6);
			//
			//toolStripMenuItem1
			//
			this.toolStripMenuItem1.Image = CANcreate.Properties.Resources.Cut;
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.ShortcutKeyDisplayString = "Ctrl+X";
			this.toolStripMenuItem1.Size = new Size(160, 22);
			this.toolStripMenuItem1.Text = "Cut";
			this.toolStripMenuItem1.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
			//
			//toolStripMenuItem2
			//
			this.toolStripMenuItem2.Image = CANcreate.Properties.Resources.Copy;
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.ShortcutKeyDisplayString = "Ctrl+C";
			this.toolStripMenuItem2.Size = new Size(160, 22);
			this.toolStripMenuItem2.Text = "Copy";
			this.toolStripMenuItem2.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			//
			//toolStripMenuItem3
			//
			this.toolStripMenuItem3.Image = CANcreate.Properties.Resources.Delete;
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.ShortcutKeyDisplayString = "Del";
			this.toolStripMenuItem3.Size = new Size(160, 22);
			this.toolStripMenuItem3.Text = "Delete";
			this.toolStripMenuItem3.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			//
			//toolStripSeparator3
			//
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new Size(157, 6);
			//
			//refactorToolStripMenuItem
			//
			this.refactorToolStripMenuItem.Name = "refactorToolStripMenuItem";
			this.refactorToolStripMenuItem.Size = new Size(160, 22);
			this.refactorToolStripMenuItem.Text = "Refactor...";
			this.refactorToolStripMenuItem.Click += new System.EventHandler(this.refactorToolStripMenuItem_Click);
			//
			//wirePropertiesMenuItem
			//
			this.wirePropertiesMenuItem.Name = "wirePropertiesMenuItem";
			this.wirePropertiesMenuItem.Size = new Size(160, 22);
			this.wirePropertiesMenuItem.Text = "Wire Properties...";
			this.wirePropertiesMenuItem.Click += new System.EventHandler(this.wirePropertiesMenuItem_Click);
			//
			//selectContextMenu
			//
			this.selectContextMenu.Items.AddRange(new ToolStripItem[] {
			this.selectMenuItem,
			this.drawWireMenuItem,
			this.drawDotMenuItem,
			this.drawPartMenuItem,
			this.drawLabelMenuItem,
			this.toolStripSeparator4,
			this.zoomInMenuItem,
			this.zoomOutMenuItem,
			this.toolStripSeparator6,
			this.toolStripMenuItem4,
			this.toolStripMenuItem5,
			this.pasteToolStripMenuItem,
			this.toolStripMenuItem6});
			this.selectContextMenu.Name = "selectContextMenu";
			this.selectContextMenu.Size = new Size(142, 258);
			//
			//selectMenuItem
			//
			this.selectMenuItem.Image = CANcreate.Properties.Resources.SelectArrow;
			this.selectMenuItem.Name = "selectMenuItem";
			this.selectMenuItem.ShortcutKeyDisplayString = "S";
			this.selectMenuItem.Size = new Size(141, 22);
			this.selectMenuItem.Text = "Select";
			this.selectMenuItem.Click += new System.EventHandler(this.selectMenuItem_Click);
			//
			//drawWireMenuItem
			//
			this.drawWireMenuItem.Image = CANcreate.Properties.Resources.DrawWire;
			this.drawWireMenuItem.Name = "drawWireMenuItem";
			this.drawWireMenuItem.ShortcutKeyDisplayString = "W";
			this.drawWireMenuItem.Size = new Size(141, 22);
			this.drawWireMenuItem.Text = "Draw Wire";
			this.drawWireMenuItem.Click += new System.EventHandler(this.drawWireMenuItem_Click);
			//
			//drawDotMenuItem
			//
			this.drawDotMenuItem.Image = CANcreate.Properties.Resources.DrawDot;
			this.drawDotMenuItem.Name = "drawDotMenuItem";
			this.drawDotMenuItem.ShortcutKeyDisplayString = "D";
			this.drawDotMenuItem.Size = new Size(141, 22);
			this.drawDotMenuItem.Text = "Draw Dot";
			this.drawDotMenuItem.Click += new System.EventHandler(this.drawDotMenuItem_Click);
			//
			//drawPartMenuItem
			//
			this.drawPartMenuItem.Image = CANcreate.Properties.Resources.DrawPart;
			this.drawPartMenuItem.Name = "drawPartMenuItem";
			this.drawPartMenuItem.ShortcutKeyDisplayString = "P";
			this.drawPartMenuItem.Size = new Size(141, 22);
			this.drawPartMenuItem.Text = "Draw Part";
			this.drawPartMenuItem.Click += new System.EventHandler(this.drawPartMenuItem_Click);
			//
			//drawLabelMenuItem
			//
			this.drawLabelMenuItem.Image = CANcreate.Properties.Resources.DrawLabel;
			this.drawLabelMenuItem.Name = "drawLabelMenuItem";
			this.drawLabelMenuItem.ShortcutKeyDisplayString = "L";
			this.drawLabelMenuItem.Size = new Size(141, 22);
			this.drawLabelMenuItem.Text = "Draw Label";
			this.drawLabelMenuItem.Click += new System.EventHandler(this.drawLabelMenuItem_Click);
			//
			//toolStripSeparator4
			//
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new Size(138, 6);
			//
			//zoomInMenuItem
			//
			this.zoomInMenuItem.Image = CANcreate.Properties.Resources.ZoomIn;
			this.zoomInMenuItem.Name = "zoomInMenuItem";
			this.zoomInMenuItem.ShortcutKeyDisplayString = "+";
			this.zoomInMenuItem.Size = new Size(141, 22);
			this.zoomInMenuItem.Text = "Zoom In";
			this.zoomInMenuItem.Click += new System.EventHandler(this.zoomInMenuItem_Click);
			//
			//zoomOutMenuItem
			//
			this.zoomOutMenuItem.Image = CANcreate.Properties.Resources.ZoomOut;
			this.zoomOutMenuItem.Name = "zoomOutMenuItem";
			this.zoomOutMenuItem.ShortcutKeyDisplayString = "-";
			this.zoomOutMenuItem.Size = new Size(141, 22);
			this.zoomOutMenuItem.Text = "Zoom Out";
			this.zoomOutMenuItem.Click += new System.EventHandler(this.zoomOutMenuItem_Click);
			//
			//toolStripSeparator6
			//
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new Size(138, 6);
			//
			//toolStripMenuItem4
			//
			this.toolStripMenuItem4.Image = CANcreate.Properties.Resources.Cut;
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.ShortcutKeyDisplayString = "Ctrl+X";
			this.toolStripMenuItem4.Size = new Size(141, 22);
			this.toolStripMenuItem4.Text = "Cut";
			this.toolStripMenuItem4.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
			//
			//toolStripMenuItem5
			//
			this.toolStripMenuItem5.Image = CANcreate.Properties.Resources.Copy;
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.ShortcutKeyDisplayString = "Ctrl+C";
			this.toolStripMenuItem5.Size = new Size(141, 22);
			this.toolStripMenuItem5.Text = "Copy";
			this.toolStripMenuItem5.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			//
			//pasteToolStripMenuItem
			//
			this.pasteToolStripMenuItem.Image = CANcreate.Properties.Resources.Paste;
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			this.pasteToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+V";
			this.pasteToolStripMenuItem.Size = new Size(141, 22);
			this.pasteToolStripMenuItem.Text = "Paste";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			//
			//toolStripMenuItem6
			//
			this.toolStripMenuItem6.Image = CANcreate.Properties.Resources.Delete;
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.ShortcutKeyDisplayString = "Del";
			this.toolStripMenuItem6.Size = new Size(141, 22);
			this.toolStripMenuItem6.Text = "Delete";
			this.toolStripMenuItem6.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			//
			//DocForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = SystemColors.Window;
			this.ClientSize = new Size(443, 417);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DocForm";
			this.ShowInTaskbar = false;
			this.Text = "Document";
			this.Activated += new System.EventHandler(this.DocForm_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DocForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DocForm_FormClosed);
			this.Load += new System.EventHandler(this.DocForm_Load);
			this.Shown += new System.EventHandler(this.DocForm_Shown);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Doc_Paint);
			this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DocForm_MouseDoubleClick);
			this.MouseCaptureChanged += new System.EventHandler(this.DocForm_MouseCaptureChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DocForm_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DocForm_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DocForm_MouseUp);
			this.Resize += new System.EventHandler(this.DocForm_Resize);
			this.partContextMenu.ResumeLayout(false);
			this.wireContextMenu.ResumeLayout(false);
			this.selectContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
