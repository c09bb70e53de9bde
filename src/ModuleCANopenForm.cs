using System;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Reads and writes a CANopen node's dictionary objects.</summary>
	class ModuleCANopenForm : Form
	{
	}
}
