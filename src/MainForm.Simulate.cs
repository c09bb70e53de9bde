/*
 * Runs the simulator from the Simulate menu and a 50 ms timer. Start toggles Simulator.active,
 * clears the paused and touch state, reinitialises every design window, and before Simulator.Init
 * routes the active design if it is not routed yet; Pause only flips Simulator.paused. Each tick
 * steps Simulator and the active design window unless the simulator is stopped or paused.
 * UpdateSimulatorStatus keeps the Start/Stop text, the Pause check and the status label in step
 * with these flags.
 */
using System;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>The Simulate menu, its timer, and the Design menu's Route, Publish and Messages items.</summary>
	partial class MainForm
	{
		Timer simulatorTimer = new Timer();
		ToolStripMenuItem simulateStartItem;
		ToolStripMenuItem simulatePauseItem;

		partial void AddSimulateMenus()
		{
			designMenu.DropDownItems.Add(new ToolStripSeparator());
			designMenu.DropDownItems.Add("&Route", null, delegate { DocFormCommand(d => d.RouteDesign(true)); });
			designMenu.DropDownItems.Add("&Publish...", null, delegate { DocFormCommand(d => d.PublishDesign()); });
			designMenu.DropDownItems.Add("&Messages...", null, delegate { DocFormCommand(d => d.OpenDesignMessageForm()); });

			simulateStartItem = Item("&Start", Keys.F5, delegate { StartStopSimulator(); });
			simulatePauseItem = Item("&Pause", Keys.F6, delegate { PauseSimulator(); });
			simulateMenu.DropDownItems.Add(simulateStartItem);
			simulateMenu.DropDownItems.Add(simulatePauseItem);
			simulateMenu.DropDownItems.Add("&Reset", null, delegate { DocFormCommand(d => d.ResetSimulator()); });

			simulatorTimer.Interval = 50;
			simulatorTimer.Tick += simulatorTimer_Tick;
			simulatorTimer.Start();
			UpdateSimulatorStatus();
		}

		/// <summary>
		/// Commands act on the active MDI child only, and nothing happens when there is none or it
		/// is not a DocForm.
		/// </summary>
		void DocFormCommand(Action<DocForm> command)
		{
			DocForm docForm = ActiveMdiChild as DocForm;
			if (docForm != null)
				command(docForm);
		}

		void StartStopSimulator()
		{
			Simulator.active = !Simulator.active;
			Simulator.touchSimulateEnable = Simulator.active;
			Simulator.paused = false;
			Simulator.touchSimulate = new Position(-1);
			foreach (Form form in MdiChildren)
				((DocForm)form).InitSimulator();
			if (Simulator.active)
			{
				// An unrouted active design is routed before Simulator.Init starts the run.
				DocFormCommand(d => { if (!d.designRouted) d.RouteDesign(false); });
				Simulator.Init();
			}
			else
			{
				DocFormCommand(d => d.Draw());
			}
			UpdateSimulatorStatus();
		}

		void PauseSimulator()
		{
			Simulator.paused = !Simulator.paused;
			UpdateSimulatorStatus();
		}

		void UpdateSimulatorStatus()
		{
			simulateStartItem.Text = Simulator.active ? "&Stop" : "&Start";
			simulatePauseItem.Checked = Simulator.paused;
			// Three states are shown, and paused is reported only while the simulator is active.
			statusBarSimulator.Text = !Simulator.active ? "Simulator stopped" : Simulator.paused ? "Simulator paused" : "Simulating";
		}

		void simulatorTimer_Tick(object sender, EventArgs e)
		{
			// The design window's hover text clears the status when the mouse leaves a wire.
			if (statusBarSimulator.Text == "")
				UpdateSimulatorStatus();
			if (!Simulator.active)
				return;
			if (Simulator.paused)
			{
				// Time does not run while paused.
				Simulator.lastTick = Environment.TickCount;
				return;
			}
			Simulator.StepMainForm();
			DocFormCommand(d => d.Simulate());
		}
	}
}
