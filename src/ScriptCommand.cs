/*
 * Holds one script line as indent, command and parameter, and turns it back into text. StackItem
 * pairs a type with top and bottom indexes, both -1 until assigned.
 */
using System;
using System.Text;

namespace CANcreate
{
	public class ScriptCommand
	{
		public int indent;
		public string command;
		public string parameter;
		public object tag;

		// Overrides
		public override String ToString()
		{
			return String.Format("{0}:{1}:{2}",
				indent,
				command == null ? "[null]" : command,
				parameter == null ? "[null]" : parameter);
		}

		/// <summary>
		/// Cuts the parameter at the first ';' and trims trailing spaces, so "5 ; x" becomes "5". A
		/// parameter without ';' is unchanged.
		/// </summary>
		public void TrimComment()
		{
			if (parameter == null)
				return;

			for (int i = 0; i < parameter.Length; i++)
			{
				if (parameter[i] == ';')
				{
					parameter = parameter.Substring(0, i).TrimEnd();
					break;
				}
			}
		}

		public string GetCommandText()
		{
			if (command == null)
				return "";

			// Commands beginning with ':' are returned as is, without indent spaces.
			if (command[0] == ':')
				return command;

			var line = new StringBuilder();
			for (int i = 0; i < indent; i++)
				line.Append(' ');
			line.Append(command);

			return line.ToString();
		}

		public string GetParameterText()
		{
			if (parameter == null)
				return "";

			return parameter;
		}
	}

	public class StackItem
	{
		public StackItemType type;
		public int topIndex = -1;
		public int bottomIndex = -1;
	}
}
