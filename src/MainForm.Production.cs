/*
 * Adds the EEPROM configurator and keypad designer to Tools, the PKP485 window to Modules, and the
 * Program and Batch windows to Production. Every item but the configurator goes through
 * ShowModuleForm, which allows one window of each at a time.
 */
using System;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>The Tools menu's configurator and keypad designer, the PKP485 window and the Production menu.</summary>
	partial class MainForm
	{
		partial void AddProductionMenus()
		{
			// A new configurator is created on each click, so several can be open at once.
			toolsMenu.DropDownItems.Add("&EEPROM Configurator...", null, delegate { new EepConfigForm().Show(this); });
			toolsMenu.DropDownItems.Add("&Keypad Designer...", null, delegate { Global.modulePKUForm = ShowModuleForm(Global.modulePKUForm, () => Global.modulePKUForm = null); });
			modulesMenu.DropDownItems.Add("PKP&485 Keypad...", null, delegate { Global.modulePKP485Form = ShowModuleForm(Global.modulePKP485Form, () => Global.modulePKP485Form = null); });
			productionMenu.DropDownItems.Add("&Program...", null, delegate { Global.moduleProgramForm = ShowModuleForm(Global.moduleProgramForm, () => Global.moduleProgramForm = null); });
			productionMenu.DropDownItems.Add("&Batch...", null, delegate { Global.moduleBatchForm = ShowModuleForm(Global.moduleBatchForm, () => Global.moduleBatchForm = null); });
		}
	}
}
