using System;
using System.IO;

namespace CodeScript
{
    static class Export
    {
        public static int exportSize;

        public static bool ExportScript(Script script, string fileName)
        {
            throw new NotImplementedException("Script language: parse, compile, run and edit a design's script (CodeScript), with its trace window");
        }

        public static bool ImportScript(Script script, string fileName)
        {
            throw new NotImplementedException("Script language: parse, compile, run and edit a design's script (CodeScript), with its trace window");
        }
    }
}
