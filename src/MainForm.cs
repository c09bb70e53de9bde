/*
 * Builds the main MDI window: ten top menus, a three-part status bar and a hidden part list docked
 * at the left, then lets each partial file add its menu items. OnLoad sets up the shared data,
 * graphics and part list that design windows use, and starts a 100 ms timer that hands queued
 * messages to ErrorForm. OnFormClosed stops that timer and closes Production before the FormClosed
 * handlers of the other files run. Design windows call the public methods to refresh the status
 * bar, tool checks and part selector.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;

namespace CANcreate
{
	/// <summary>
	/// The main window: the MDI container of the design windows, with the menus, the part selector
	/// and the status bar. On load it starts what the rest of the program relies on.
	/// </summary>
	partial class MainForm : Form
	{
		MenuStrip menuStrip = new MenuStrip();
		ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
		ToolStripMenuItem editMenu = new ToolStripMenuItem("&Edit");
		ToolStripMenuItem viewMenu = new ToolStripMenuItem("&View");
		ToolStripMenuItem toolsMenu = new ToolStripMenuItem("&Tools");
		ToolStripMenuItem designMenu = new ToolStripMenuItem("&Design");
		ToolStripMenuItem simulateMenu = new ToolStripMenuItem("&Simulate");
		ToolStripMenuItem canMenu = new ToolStripMenuItem("&CAN");
		ToolStripMenuItem modulesMenu = new ToolStripMenuItem("&Modules");
		ToolStripMenuItem productionMenu = new ToolStripMenuItem("&Production");
		ToolStripMenuItem windowMenu = new ToolStripMenuItem("&Window");
		StatusStrip statusStrip = new StatusStrip();
		ToolStripStatusLabel statusBarText = new ToolStripStatusLabel();
		public ToolStripStatusLabel statusBarSimulator = new ToolStripStatusLabel();
		ToolStripStatusLabel statusBarConnect = new ToolStripStatusLabel();
		ListBox partSelector = new ListBox();
		Timer messageTimer = new Timer();

		public MainForm()
		{
			Text = "CANcreate";
			IsMdiContainer = true;
			Size = new Size(1024, 768);

			menuStrip.Items.AddRange(new ToolStripItem[] { fileMenu, editMenu, viewMenu, toolsMenu, designMenu,
				simulateMenu, canMenu, modulesMenu, productionMenu, windowMenu });
			menuStrip.MdiWindowListItem = windowMenu;
			MainMenuStrip = menuStrip;

			statusBarText.Spring = true;
			statusBarText.TextAlign = ContentAlignment.MiddleLeft;
			statusBarSimulator.BorderSides = ToolStripStatusLabelBorderSides.Left;
			statusBarConnect.BorderSides = ToolStripStatusLabelBorderSides.Left;
			statusStrip.Items.AddRange(new ToolStripItem[] { statusBarText, statusBarSimulator, statusBarConnect });

			partSelector.Dock = DockStyle.Left;
			partSelector.Width = 160;
			partSelector.Visible = false;

			// Docking is laid out from the last added control, so the menu takes the top edge,
			// then the status bar the bottom, and the part selector the left strip between them.
			Controls.Add(partSelector);
			Controls.Add(statusStrip);
			Controls.Add(menuStrip);

			// The call order sets the item order in menus filled by several files: Design gets
			// editor items, then the Route group, then the script group; Tools gets the tool modes
			// and a separator before the configurator items.
			AddEditorMenus();
			AddSimulateMenus();
			AddScriptMenus();
			AddCanMenus();
			AddModuleMenus();
			AddProductionMenus();

			messageTimer.Interval = 100;
			// Only hooked here; the timer starts at the end of OnLoad.
			messageTimer.Tick += messageTimer_Tick;
		}

		partial void AddEditorMenus();
		partial void AddSimulateMenus();
		partial void AddScriptMenus();
		partial void AddCanMenus();
		partial void AddModuleMenus();
		partial void AddProductionMenus();

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// A failed Global.Init only shows a message; loading carries on afterwards.
			if (!Global.Init())
			{
				MessageBox.Show(this, "Unable to load the part database " + Global.ApplicationPath + "\\Content\\Database.xml.",
					"CANcreate", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			ModuleInfo.InitModuleList();
			Production.Init();
			Installer.CheckForUpdate();

			Render.graphicsDevice = new GraphicsDevice(1, 1);
			Render.spriteBatch = new SpriteBatch(Render.graphicsDevice);
			Tex.LoadTextures();
			Render.font1.Init();

			foreach (BasePart part in Database.partList)
				partSelector.Items.Add(part.name);
			// Setting SelectedIndex to 0 on an empty ListBox would throw, so the first part is
			// selected only when there are parts.
			if (partSelector.Items.Count > 0)
				partSelector.SelectedIndex = 0;

			UpdateStatusBar();
			UpdateConnectIndicators();
			messageTimer.Start();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The message timer and Production are closed before base.OnFormClosed raises
			// FormClosed, whose handlers in the CAN and module files run after them.
			messageTimer.Stop();
			Production.Close();
			base.OnFormClosed(e);
		}

		void messageTimer_Tick(object sender, EventArgs e)
		{
			ErrorForm.UpdateMessages();
		}

		/// <summary>Shows the active design's state in the status bar.</summary>
		public void UpdateStatusBar()
		{
			DocForm docForm = ActiveMdiChild as DocForm;
			// With no active design window the label reads Ready; otherwise it copies that
			// window's title.
			statusBarText.Text = (docForm == null) ? "Ready" : docForm.Text;
		}

		partial void UpdateToolChecks();

		/// <summary>Checks the menu item of the current tool.</summary>
		public void UpdateSelection()
		{
			UpdateToolChecks();
		}

		public void ShowPartSelector()
		{
			partSelector.Visible = true;
		}

		public void HidePartSelector()
		{
			partSelector.Visible = false;
		}

		/// <summary>The index in Database.partList of the part chosen in the part selector.</summary>
		public int GetSelectedPart()
		{
			// SelectedIndex is -1 when nothing is selected; clamping gives the first part, e.g. -1
			// becomes 0.
			return Math.Max(0, partSelector.SelectedIndex);
		}

		/// <summary>Brings the design window to the top of the Window menu's list.</summary>
		public void PromoteWindowList(DocForm docForm)
		{
			UpdateStatusBar();
		}

		public void RemoveWindowList(DocForm docForm)
		{
			UpdateStatusBar();
		}

		public void UpdateConnectIndicators()
		{
			statusBarConnect.Text = Connect.active ? "Connected" : "Not connected";
		}
	}
}
