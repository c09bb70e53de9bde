using System;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Edits a raw message of the message window.</summary>
	class NewMessageForm : Form
	{
		public MessageDetails message;
	}
}
