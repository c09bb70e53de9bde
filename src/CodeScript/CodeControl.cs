/*
 * Compiles, publishes and simulates a design's code script. Compile routes the design if needed,
 * builds a new Script, optionally reloads the source text from a file, parses it, registers
 * labeled wires as schematic variables, compiles it, checks heap usage and initializes the
 * interpreter. The outcome is recorded on the design as its compiled flag and its script.
 * PublishCode, SimulateReset, SimulateScript and ShowCodeMemory all work from design.script, so
 * they need an earlier successful Compile and refuse or report when it is null. Messages are
 * collected in Results.resultTextList.
 */
using System;
using System.Windows.Forms;
using System.IO;


namespace CodeScript
{
    static class CodeControl
    {
        /// <summary>
        /// Set on every Compile and CompileDesign call; no code in this class reads it.
        /// </summary>
        public static CANcreate.DocForm docForm;

        #region Compiler
        //------------------------------------------------------------------------------
        // Compile
        //
        public static bool Compile(CANcreate.Design design, CANcreate.DocForm form)
        {
            docForm = form;
            bool result = CompileDesign(design, form);
            // On failure the script is dropped, so later publish and simulate calls see null and
            // refuse to run.
            design.compiled = result;
            if (!result) design.script = null;
            return result;
        }

        //------------------------------------------------------------------------------
        // CompileDesign
        //
        private static bool CompileDesign(CANcreate.Design design, CANcreate.DocForm form)
        {
            docForm = form;

            // Routing runs only for designs not yet routed.
            if (!design.routed)
            {
                // NOTE: if it's already 'routed', the functions will already be checked, thus
                //   ok to eliminate this test.
                if (!CANcreate.Publish.Route(design, form))
                {
                    // Copies the routing messages into the compile results so a route failure
                    // shows up as compile output.
                    Results.resultTextList = new System.Collections.Generic.List<CANcreate.ResultText>(CANcreate.Publish.resultTextList);
                    return false;
                }
            }

            // Set before parsing, so any compile that gets past routing marks the simulator for
            // reset, even if the compile later fails.
            design.simulatorNeedsReset = true;

            // Compile the script plus do type checking. This does not CG the code.
            Results.resultTextList.Clear();
            // A fresh Script replaces the design's previous one before parsing; Compile clears
            // design.script again if this compile fails.
            Script script = new Script(design);
            design.script = script;

            CANcreate.Library.ClearCodeUsedFlags();

            // Auto import the script if that setting is enabled
            if (design.autoImportScript)
            {
                // A failed read only logs a warning, and compilation goes on with whatever text
                // design.codeScript already held.
                try
                {
                    using (FileStream sourceStream = new FileStream(design.codeScriptFilename, FileMode.Open, FileAccess.Read))
                    {
                        TextReader textReader = new StreamReader(sourceStream);
                        design.codeScript = textReader.ReadToEnd();
                        textReader.Close();
                        sourceStream.Close();
                    }
                }
                catch
                {
                    Results.ShowOutputDebug("Warning: Unable to import script file: {0}", design.codeScriptFilename);
                }
            }

            if (!script.ParseScript(design.codeScript)) return false;

            // Add schematic variables that are labeled.
            foreach (CANcreate.Wire wire in design.wireList)
            {
                if (!wire.hasLabel) continue;
                // Wires whose memory type is neither Boolean nor Int32 are registered with
                // VariableType.None.
                VariableType type = VariableType.None;

                switch (wire.memoryType)
                {
                    case CANcreate.MemoryType.Boolean:
                        type = VariableType.Boolean;
                        break;
                    case CANcreate.MemoryType.Int32:
                        type = VariableType.Int;
                        break;
                }

                bool duplicate;
                script.globalScope.AddSchematicVariable(wire.variableName, type, wire.memoryIndex, out duplicate);

                // A labeled wire whose name is already in the global scope stops the compile.
                if (duplicate)
                {
                    return false;
                }
            }

            // Compile the script to create syntax tree and detect errors.
            if (!script.CompileScript()) return false;

            // heapAddress is the end of the allocated memory. For example, 1200 against a buffer
            // of 1024 fails, while 1024 against 1024 passes.
            if (script.memory.heapAddress > script.memory.memoryBufferSize)
            {
                Results.ShowOutput("Error: Heap memory size exceeded. {0} / {1}", script.memory.heapAddress, script.memory.memoryBufferSize);
                return false;
            }
            Results.ShowOutput("Heap memory usage: {0} / {1}", script.memory.heapAddress, script.memory.memoryBufferSize);

            // The result of initialization is ignored here, unlike in PublishCode.
            Interpret.InitScript(script);

            script.globalScope.Dump(script.memory, 0);
            script.constantPool.Dump();
            return true;
        }


        #endregion

        #region Publish

        //------------------------------------------------------------------------------
        // PublishCode
        //
        public static bool PublishCode(CANcreate.Design design)
        {
            Script script = design.script;

            if (script == null)
            {
                CANcreate.Publish.AddMessage("Error: Code script must be compiled before exporting.", "");
                return false;
            }

            // Scripts with fewer than two user methods are rejected before export.
            if (script.GetUserMethodCount() < 2)
            {
                CANcreate.Publish.AddMessage("Error: Code script must contain at least 2 user methods.", "");
                return false;
            }

            // The interpreter state is reinitialized before export, and a failed initialization
            // stops the export.
            if (!Interpret.InitScript(script)) return false;
            if (!Export.ExportScript(script, design.publishCodeFilename)) return false;

            // exportSize is read only after a successful ExportScript.
            string message = String.Format("Exported code script of size {0}.", Export.exportSize);
            CANcreate.Publish.AddMessage(message, "");

            return true;
        }

        #endregion


        #region Simulator
        //------------------------------------------------------------------------------
        // SimulateReset
        //
        public static bool SimulateReset(CANcreate.Design design)
        {
            Script script = design.script;
            if (script == null) return false;

            Interpret.InitScript(script);
            return true;
        }



        //------------------------------------------------------------------------------
        // SimulateScript
        //
        public static bool SimulateScript(CANcreate.Design design, string methodName)
        {
            if (design.script == null) return false;

            Script script = design.script;
            // Each call gets a fresh frame, so no locals carry over between simulated calls.
            Frame frame = new Frame(0);

            bool found = false;
            // The first method whose name matches exactly (case-sensitive) is run, and any later
            // ones with the same name are ignored. A true result only means the method was found,
            // not anything about what it did.
            foreach (Method method in script.methodList)
            {
                if (method.name == methodName)
                {
                    found = true;
                    Interpret.CallMethod(script, method, script.memory, frame, false);
                    break;
                }
            }
            if (!found) return false;

            return true;
        }

        //------------------------------------------------------------------------------
        // ShowCodeMemory
        //
        public static bool ShowCodeMemory(CANcreate.Design design)
        {
            Script script = design.script;
            // Earlier output is cleared even when there is no script. This method returns true in
            // both cases.
            Results.resultTextList.Clear();
            if (script == null)
            {
                Results.ShowOutputDebug("Script must first be compiled!");
            }
            else
            {
                script.globalScope.Dump(script.memory, 0);
                script.constantPool.Dump();
            }
            return true;
        }


        #endregion
    }
}
