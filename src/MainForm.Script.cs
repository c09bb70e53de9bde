/*
 * Adds the script commands to the Design menu, each run on the active design window, and the Trace
 * item to the Simulate menu.
 */
using System;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>The Design menu's script items and the Simulate menu's Trace window.</summary>
	partial class MainForm
	{
		partial void AddScriptMenus()
		{
			designMenu.DropDownItems.Add(new ToolStripSeparator());
			designMenu.DropDownItems.Add("Code &Script...", null, delegate { DocFormCommand(d => d.ShowCodeScript(-1, -1)); });
			designMenu.DropDownItems.Add(Item("&Compile", Keys.F7, delegate { DocFormCommand(d => d.CompileCode()); }));
			designMenu.DropDownItems.Add("Code &Memory...", null, delegate { DocFormCommand(d => d.ShowCodeMemory()); });

			simulateMenu.DropDownItems.Add(new ToolStripSeparator());
			simulateMenu.DropDownItems.Add("&Trace...", null, delegate { ShowTraceForm(); });
		}

		void ShowTraceForm()
		{
			// One trace window is created on first use; later clicks show and activate that same
			// window.
			if (Global.traceForm == null)
				Global.traceForm = new TraceForm();
			Global.traceForm.Show(this);
			Global.traceForm.Activate();
		}
	}
}
