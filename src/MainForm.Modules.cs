/*
 * Builds the Modules menu, where each item opens its window through ShowModuleForm so that at most
 * one window of each kind is open. The reference to each open window sits in a Global field or in
 * one of the three fields here, and the closed callback passed with it sets that reference back to
 * null. The next click then creates a new window instead of activating a closed one.
 */
using System;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>The Modules menu: each module window, one at a time.</summary>
	partial class MainForm
	{
		// The windows Global has no field for.
		ModuleBluetoothForm moduleBluetoothForm;
		Module750MDIForm module750MDIForm;
		ModuleFileForm moduleFileForm;

		partial void AddModuleMenus()
		{
			modulesMenu.DropDownItems.Add("&Switch Panel...", null, delegate { Global.modulePKRForm = ShowModuleForm(Global.modulePKRForm, () => Global.modulePKRForm = null); });
			modulesMenu.DropDownItems.Add("&Guided Tester...", null, delegate { Global.moduleTestForm = ShowModuleForm(Global.moduleTestForm, () => Global.moduleTestForm = null); });
			modulesMenu.DropDownItems.Add("&WICD WiFi...", null, delegate { Global.moduleWICDForm = ShowModuleForm(Global.moduleWICDForm, () => Global.moduleWICDForm = null); });
			modulesMenu.DropDownItems.Add("&BLE...", null, delegate { Global.moduleBLEForm = ShowModuleForm(Global.moduleBLEForm, () => Global.moduleBLEForm = null); });
			modulesMenu.DropDownItems.Add("Blue&tooth...", null, delegate { moduleBluetoothForm = ShowModuleForm(moduleBluetoothForm, () => moduleBluetoothForm = null); });
			modulesMenu.DropDownItems.Add("&PLUS+1...", null, delegate { Global.moduleDorreviaForm = ShowModuleForm(Global.moduleDorreviaForm, () => Global.moduleDorreviaForm = null); });
			modulesMenu.DropDownItems.Add("&NMEA 2000...", null, delegate { Global.moduleNMEAForm = ShowModuleForm(Global.moduleNMEAForm, () => Global.moduleNMEAForm = null); });
			modulesMenu.DropDownItems.Add("&632MIP...", null, delegate { Global.moduleMIPForm = ShowModuleForm(Global.moduleMIPForm, () => Global.moduleMIPForm = null); });
			modulesMenu.DropDownItems.Add("&750MDI...", null, delegate { module750MDIForm = ShowModuleForm(module750MDIForm, () => module750MDIForm = null); });
			modulesMenu.DropDownItems.Add("&File Transfer...", null, delegate { moduleFileForm = ShowModuleForm(moduleFileForm, () => moduleFileForm = null); });
		}

		/// <summary>Brings the open window forward, or opens a new one; closed runs when it closes.</summary>
		T ShowModuleForm<T>(T form, Action closed) where T : Form, new()
		{
			// A non-null form is still open, because its FormClosed callback clears the caller's
			// reference; it is only brought forward.
			if (form != null)
			{
				form.Activate();
				return form;
			}
			form = new T();
			form.FormClosed += delegate { closed(); };
			// Show(this) makes the window owned by the main window rather than an MDI child, so it
			// stays above the main window and is not in MdiChildren.
			form.Show(this);
			return form;
		}
	}
}
