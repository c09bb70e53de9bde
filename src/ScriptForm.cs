using System;
using System.Windows.Forms;
using System.Drawing;

namespace CANcreate
{
    internal class ScriptForm : Form
    {
        public bool wasClosed;
        public string document;
        public Design design;
        public DocForm docForm;
        public int seekLine = -1;
        public int seekColumn = -1;

        public void BuildFunctionList()
        {
            throw new NotImplementedException("Script language: parse, compile, run and edit a design's script (CodeScript), with its trace window");
        }

        public void SeekCodeLine(int line, int column)
        {
            throw new NotImplementedException("Script language: parse, compile, run and edit a design's script (CodeScript), with its trace window");
        }

        public void UpdateVariableStatusLabel()
        {
            throw new NotImplementedException("Script language: parse, compile, run and edit a design's script (CodeScript), with its trace window");
        }

        public void UpdateSimulatorButtonState()
        {
            throw new NotImplementedException("Script language: parse, compile, run and edit a design's script (CodeScript), with its trace window");
        }
    }
}
