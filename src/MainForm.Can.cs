/*
 * Builds the CAN menu and ties the Server to the main window's life: Load calls Server.Init and
 * starts a 100 ms timer, each tick calls Server.Update and refreshes the connection label, and
 * FormClosed stops the timer before Server.Close. Connect and Disconnect are enabled from
 * Connect.active each time the menu opens, so only the action that applies can be picked.
 */
using System;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>The CAN menu, and the TCP bridge: started on load, updated from a timer, closed on exit.</summary>
	partial class MainForm
	{
		Timer serverTimer = new Timer();
		ToolStripMenuItem connectItem;
		ToolStripMenuItem disconnectItem;

		partial void AddCanMenus()
		{
			connectItem = new ToolStripMenuItem("&Connect", null, delegate { ConnectCan(); });
			// Disconnect calls Connect.Close(true) and refreshes the status bar label at once
			// instead of leaving it to the next timer tick.
			disconnectItem = new ToolStripMenuItem("&Disconnect", null, delegate { Connect.Close(true); UpdateConnectIndicators(); });
			canMenu.DropDownItems.Add(connectItem);
			canMenu.DropDownItems.Add(disconnectItem);
			canMenu.DropDownItems.Add(new ToolStripSeparator());
			canMenu.DropDownItems.Add("&Raw Messages...", null, delegate { Global.messageForm = ShowModuleForm(Global.messageForm, () => Global.messageForm = null); });
			canMenu.DropDownItems.Add("&Log Player...", null, delegate { Global.canPlayerForm = ShowModuleForm(Global.canPlayerForm, () => Global.canPlayerForm = null); });
			canMenu.DropDownItems.Add("CAN&open...", null, delegate { Global.moduleCANopenForm = ShowModuleForm(Global.moduleCANopenForm, () => Global.moduleCANopenForm = null); });
			canMenu.DropDownOpening += delegate
			{
				connectItem.Enabled = !Connect.active;
				disconnectItem.Enabled = Connect.active;
			};

			serverTimer.Interval = 100;
			serverTimer.Tick += delegate
			{
				Server.Update();
				UpdateConnectIndicators();
			};
			Load += delegate
			{
				Server.Init();
				serverTimer.Start();
			};
			FormClosed += delegate
			{
				// The timer is stopped first so that no later tick calls Server.Update after
				// Server.Close.
				serverTimer.Stop();
				Server.Close();
			};
		}

		void ConnectCan()
		{
			// The channel shown is Connect.forceChannel plus one, with negative values shown as
			// channel 1; e.g. -1 and 0 both read as channel 1.
			if (!Connect.Init())
				MessageBox.Show(this, string.Format("Unable to connect to CAN channel {0} at {1} kbit/s.", Math.Max(0, Connect.forceChannel) + 1, Settings.connectionSpeed),
					"CANcreate", MessageBoxButtons.OK, MessageBoxIcon.Error);
			UpdateConnectIndicators();
		}
	}
}
