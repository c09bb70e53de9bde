using System;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Replays a CAN log file onto the bus.</summary>
	class CanPlayerForm : Form
	{
	}
}
