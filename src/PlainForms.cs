using System.Windows.Forms;

namespace CANcreate
{
	// Windows that Global.cs holds (and ModuleSwitchForm shows, for AnalogCalibrationForm) but that
	// no line of the program gives any member or content: plain forms.
	class TerminalForm : Form { }
	class MessageLogForm : Form { }
	class ModuleVPCForm : Form { }
	class ModuleCRMForm : Form { }
	class ModuleDisplayForm : Form { }
	class BatchMappingForm : Form { }
	class ModuleHubForm : Form { }
	class AnalogCalibrationForm : Form { }
}
