using System;
using System.Windows.Forms;
using System.Drawing;

namespace CANcreate
{
    internal class TraceForm : Form
    {
        public void AddMessage(string text)
        {
            throw new NotImplementedException("Script language: parse, compile, run and edit a design's script (CodeScript), with its trace window");
        }
    }
}
