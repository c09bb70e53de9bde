/*
 * Routes a schematic design and publishes it as a text script, plus exported images and optionally
 * compiled code. PublishDesign calls Route, which runs RouteParts to give every part a position in
 * evaluation order and then AssignMemory to give wires and parts slots in a boolean and an integer
 * memory space. WritePartScript then emits one line per part in that order through WritePart. All
 * of this shares static state: the current design, the open script writer, the inverter scratch
 * base, the last emitted font, the route counter, the message list and the list of images to
 * export. Image names are registered in publishedImageList while parts are written and exported
 * afterwards by PublishImages, so the script must be written before images are published.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using System.Windows.Forms;

namespace CANcreate
{
    static class Publish
    {
        /// <summary>
        /// The design every routine here works on. PublishDesign passes this field to Route before
        /// RouteDesign reassigns it, so a caller must set it before publishing.
        /// </summary>
        public static Design design = null;
        /// <summary>
        /// PublishDesign and PublishImages write to this bar without a null check, so it must be
        /// assigned before publishing. SetProgressText does check progressLabel for null.
        /// </summary>
        public static ProgressBar progressBar = null;
        public static Label progressLabel = null;
        /// <summary>
        /// Open only between the StreamWriter call in PublishDesign and the Close calls after
        /// WritePartScript; WritePart and WritePartScript write through it, so they need it open.
        /// </summary>
        private static TextWriter textWriter = null;

        /// <summary>
        /// Set true only when compiling or publishing the code script fails, so a caller can tell a
        /// code failure from a routing or file failure; PublishDesign clears it first.
        /// </summary>
        public static bool compileError = false;

        /// <summary>
        /// First boolean slot of the scratch block used for inverted pins, or -1 when no connected
        /// pin is inverted. WritePart adds a per-part counter to it.
        /// </summary>
        public static int invertTempMemory = -1;

        /// <summary>
        /// Last font written with an FNT line, so WritePart emits FNT only when the font changes.
        /// WritePartScript sets it to Large first, so a part using Large before any FNT line writes
        /// none.
        /// </summary>
        public static DisplayFont previousFont = DisplayFont.Begin;

        // Position of current Part to route.
        public static int routePosition = 0;

        /// <summary>
        /// Messages from routing and memory assignment. RouteParts clears the list, so messages
        /// added by AssignMemory and the publishing steps stay until the next routing run.
        /// </summary>
        public static List<ResultText> resultTextList = new List<ResultText>();

        /// <summary>
        /// Images named while parts are written; used to reuse an identical entry, to avoid file
        /// name clashes, and finally as the export list for PublishImages. PublishDesign clears it
        /// before writing the script.
        /// </summary>
        public static List<PublishedImage> publishedImageList = new List<PublishedImage>();

        /// <summary>
        /// Stores the outcome in design.routed as well as returning it, so the design itself
        /// records whether its current route and memory indexes are valid.
        /// </summary>
        public static bool Route(Design design, DocForm form)
        {
            bool success = RouteDesign(design, form);

            design.routed = success;

            return success;
        }

        // Route design and do checks prior to publishing.
        private static bool RouteDesign(Design design, DocForm form)
        {
            // Helpers such as RouteParts and AssignMemory read the static field, not a parameter,
            // so it is set before any of them run.
            Publish.design = design;

            if (Settings.autoSaveBeforeRoute == true)
            {
                form.Save(true, true);
            }

            // Routing below rewrites part route positions and wire memory indexes, so the design
            // is marked changed and the simulator is flagged for a reset.
            design.DocumentChanged();

            design.simulatorNeedsReset = true;

            // The display module sets the publish module, which in turn decides image extensions.
            switch (design.displayModule)
            {
                // An unmatched module string leaves Global.publishModule at its previous value;
                // GetPublishedImage reads it to pick PNG or BMP/BMT extensions.
                case "516CAND":
                    Global.publishModule = Module.Module516CAND;
                    break;
                case "550MDI":
                    Global.publishModule = Module.Module550MDI;
                    break;
                case "700MDI":
                    Global.publishModule = Module.Module700MDI;
                    break;
                case "750MDI":
                    Global.publishModule = Module.Module750MDI;
                    break;
                case "Mobile":
                    Global.publishModule = Module.ModuleMobile;
                    break;
                case "PKD":
                    Global.publishModule = Module.ModulePKD;
                    break;
                case "Embedded":
                    Global.publishModule = Module.ModuleEmbedded;
                    break;
                case "SAMC21":
                    Global.publishModule = Module.ModuleSAMC21;
                    break;
                default:
                    break;
            }


            // RouteParts fails only on a critical error, such as a sprite without a size; parts
            // that cannot be routed give warnings but do not fail here.
            if (RouteParts() == false)
            {
                AddMessage("There was an error routing your design!", "");
                return false;
            }

            // Needs the route done first. It fails on a memory type conflict, an array element
            // without a zero-index base, or a memory limit exceeded; a wire with no valid type
            // only adds a warning.
            if (AssignMemory() == false)
            {
                AddMessage("There was an error routing your design!", "");
                return false;
            }

            // Reached only when routing and memory assignment both succeeded.
            if (Settings.autoSaveAfterRoute == true)
            {
                form.Save(true, true);
            }

            return true;
        }

        // Publish design to the compiler.
        public static bool PublishDesign(DocForm form)
        {
            compileError = false;

            // Publishing always re-routes first, so the script uses fresh route positions and
            // memory indexes.
            if (Route(design, form) == false)
            {
                return false;
            }

            // The code is compiled before the script file is opened, so a compile failure returns
            // before any new script is written.
            if (design.publishCodeScript)
            {
                CodeScript.Compile.compileForRelease = true;

                if (CodeScript.CodeControl.Compile(design, form) == false)
                {
                    compileError = true;
                    return false;
                }
            }

            publishedImageList.Clear();

            SetProgressText("Publishing script...");
            // Placeholder range for the script phase; PublishImages later sets the maximum to the
            // total pixel count.
            progressBar.Maximum = 1;
            progressBar.Value = 0;

            String scriptFilename;

            try
            {
                scriptFilename = design.publishFileName;

                if (design.truncateFileName == true)
                {
                    // Only the last path segment is upper-cased, e.g. C:\Work\Dash.txt becomes
                    // C:\Work\DASH.TXT.
                    scriptFilename = Path.Combine(Path.GetDirectoryName(scriptFilename), Path.GetFileName(scriptFilename).ToUpperInvariant());
                }

                // Only the file name has its case changed, so the folder is found on a
                // case-sensitive file system. An existing file is overwritten.
                textWriter = new StreamWriter(scriptFilename);
            }
            catch (Exception e)
            {
                // A file that cannot be opened is reported in a message box and returns false with
                // compileError left false.
                MessageBox.Show("Unable to open file for writing!\n\n" + e.Message);
                return false;
            }

            // The header comes first: a comment line, then the display resolution, e.g. "#RES
            // 800,480".
            textWriter.WriteLine("; CANcreate Script File");

            textWriter.WriteLine("#RES {0},{1}", design.displayWidth, design.displayHeight);

            // Only these two modules get a connect address line.
            if (design.displayModule == "Mobile" || design.displayModule == "750MDI")
            {
                textWriter.WriteLine("#CON {0}", design.connectAddress);
            }

            // The code heap size and code file name are written only when code is published and
            // the script reports at least two user methods; the code file is named without its
            // folder and in upper case.
            if (design.publishCodeScript && design.script.GetUserMethodCount() >= 2)
            {
                textWriter.WriteLine("#MEM {0}", design.codeHeapMemorySize);
                textWriter.WriteLine("#CODE {0}", Path.GetFileName(design.publishCodeFilename).ToUpper());
            }

            // Email settings are written as three header lines, one value each, before any part
            // lines.
            if (design.enableEmail)
            {
                textWriter.WriteLine("#EMU {0}", design.emailUserName);
                textWriter.WriteLine("#EMP {0}", design.emailPassword);
                textWriter.WriteLine("#EMF {0}", design.emailFromAddress);
            }

            // Write part data to script file.
            if (WritePartScript() == false)
            {
                // The writer is closed on failure too, so the handle is released; whatever was
                // written before the failure stays in the file.
                textWriter.Close();
                return false;
            }

            textWriter.Close();

            // Runs after the script is written because WritePart's GetImageFileName calls are what
            // fill publishedImageList with the images to export.
            if (design.publishImages)
            {
                PublishImages();
            }

            if (design.publishCodeScript)
            {
                // The code is published after the script and images; a failure here sets
                // compileError and skips the hex conversion.
                SetProgressText("Publishing code...");

                if (CodeScript.CodeControl.PublishCode(design) == false)
                {
                    compileError = true;
                    return false;
                }

                // Do extra conversions as needed.
                if (design.displayModule == "Embedded")
                {
                    // The hex file sits next to the code file with the same base name, e.g.
                    // C:\Out\app.bin gives C:\Out\app.hex.
                    String intelHexFile = Path.GetDirectoryName(design.publishCodeFilename) + "\\" + Path.GetFileNameWithoutExtension(design.publishCodeFilename) + ".hex";

                    // The third argument differs between the two hex-producing modules: 16384 here
                    // and 40960 in the branch below.
                    Embedded.BinaryToIntelHex(design.publishCodeFilename, intelHexFile, 16384);

                    PublishCombined(intelHexFile);
                    // Recent list must be populated after script and code are published...
                    Settings.recentFlashFiles.AddItem(intelHexFile);
                }
                // A separate if rather than else-if, but displayModule holds one value, so at most
                // one of the two hex branches runs.
                if (design.displayModule == "SAMC21")
                {
                    String intelHexFile = Path.GetDirectoryName(design.publishCodeFilename) + "\\" + Path.GetFileNameWithoutExtension(design.publishCodeFilename) + ".hex";

                    Embedded.BinaryToIntelHex(design.publishCodeFilename, intelHexFile, 40960);

                    PublishCombined(intelHexFile);
                    // Recent list must be populated after script and code are published...
                    Settings.recentFlashFiles.AddItem(intelHexFile);
                }
            }

            // Hack - make progress bar visible before image processing.
            progressBar.Value = progressBar.Maximum;

            return true;
        }

        public static bool PublishCombined(string userHexFile)
        {
            return false;
        }

        // assigns memory to wires.  returns false on error.
        public static bool AssignMemory()
        {
            // Works in phases: clear per-pin and per-wire state, spread memory types from pins to
            // wires until stable, place labeled arrays as contiguous blocks, give every other wire
            // one slot, reserve each part's own memory, reserve the inverter scratch block, then
            // check totals against the limits. Any error makes the result false but the later
            // phases still run.
            bool noErrorsFlag = true;
            // Largest count of connected inverted pins on one part. WritePart reuses the same
            // scratch block for each part, so the block needs this maximum, not a sum: parts with
            // 2 and 3 inverted pins need 3 slots.
            int tempBoolCount = 0;
            foreach (Part part in design.partList)
            {
                if (part.isDeleted)
                {
                    continue;
                }

                foreach (Pin pin in part.pinList)
                {
                    // Cleared so each pin reports a type mismatch at most once, although the
                    // propagation loop below may visit it several times.
                    pin.errorMessageFlag = false;
                }
            }

            foreach (Wire wire in design.wireList)
            {
                if (wire.isDeleted)
                {
                    continue;
                }

                // Cleared so types and indexes from an earlier routing run cannot leak into this
                // one.
                wire.memoryType = MemoryType.None;
                wire.memoryIndex = -1;
            }

            bool loopFlag = true;
            // Loop through all pins and find undefined wires.  Assign
            // memory types to wires based on the pins.  If a wire does
            // not have any output pins assigned to it, its memory type
            // will remain None.  If a wire has more than one output pin
            // assigned to it with a conflicting memory type, a zero will
            // be assigned to both pins as the "undefined" type and stay
            // None and a warning message will be printed later.
            while (loopFlag == true)
            {
                // Another pass is requested only when an output pin writes to a wire that was
                // still None, because a part earlier in partList may have an Auto input on that
                // wire that could now take its type.
                loopFlag = false;

                foreach (Part part in design.partList)
                {
                    if (part.isDeleted)
                    {
                        continue;
                    }

                    // Type taken from the most recent Auto input pin's wire on this part; Auto
                    // output pins later in pinList inherit it. Example: an Auto input on an Int32
                    // wire makes a following Auto output type its wire as Int32. Pin order matters
                    // here.
                    MemoryType lastOutMemoryType = MemoryType.None;
                    int inverterCount = 0;

                    foreach (Pin pin in part.pinList)
                    {
                        Wire wire = pin.connectedWire;
                        if (wire == null)
                        {
                            continue;
                        }

                        MemoryType wireMemoryType = wire.memoryType;
                        MemoryType pinMemoryType = pin.memoryType;

                        if (pin.isInverted)
                        {
                            ++inverterCount;
                        }

                        // Input pins with a fixed type seed an untyped wire; an input that meets a
                        // wire of a different type is an error reported once per pin.
                        if (pin.isInput == true)
                        {
                            if (pinMemoryType == MemoryType.Auto)
                            {
                                // If the input wire is still None, lastOutMemoryType becomes None
                                // and later Auto outputs of this part wait for another pass.
                                lastOutMemoryType = wire.memoryType;
                            }
                            else if (wireMemoryType == MemoryType.None)
                            {
                                // Typing a wire from an input does not set loopFlag, so it only
                                // causes another pass if an output elsewhere does.
                                wire.memoryType = pinMemoryType;
                            }
                            else if (wireMemoryType != pinMemoryType)
                            {
                                if (pin.errorMessageFlag == false)
                                {
                                    string message = String.Format("Error: Part {0} {1} pin {2} wire {3} memory type does not match pin!  ({4} vs {5})",
                                        part.name, part.refDesText,
                                        pin.pin + 1,
                                        wire.label, pinMemoryType, wireMemoryType);

                                    AddMessage(message, wire.label);
                                }
                                pin.errorMessageFlag = true;

                                noErrorsFlag = false;
                            }
                        }
                        else
                        {
                            if (pinMemoryType == MemoryType.Auto)
                            {
                                // An Auto output with no known type is left alone this pass; it
                                // can be resolved once an Auto input of the part gets a typed
                                // wire.
                                if (lastOutMemoryType == MemoryType.None)
                                {
                                    continue;
                                }
                                else
                                {
                                    pinMemoryType = lastOutMemoryType;
                                }
                            }

                            switch (wire.memoryType)
                            {
                                case MemoryType.None:
                                    loopFlag = true;
                                    break;
                                default:
                                    // Two outputs disagreeing on a wire's type is an error; the
                                    // assignment below still runs, so the last output visited
                                    // decides the type.
                                    if (wire.memoryType != pinMemoryType)
                                    {
                                        string message = String.Format("Error: Reassigning wire {0} memory type from {1} to {2}.", wire.label, wire.memoryType, pinMemoryType);
                                        AddMessage(message, wire.label);

                                        noErrorsFlag = false;
                                    }
                                    break;
                            }

                            wire.memoryType = pinMemoryType;
                        }
                    }

                    // Math.Max keeps the count the same however many propagation passes run.
                    tempBoolCount = Math.Max(tempBoolCount, inverterCount);
                }
            }

            // Next free index in each memory space; after the last phase they are also the totals
            // compared with the limits.
            int boolMax = 0;
            int intMax = 0;

            // Wires must be grouped first then allocated linearly.

            foreach (Wire wire in design.wireList)
            {
                // Only labeled wires that are not yet placed take part; elements placed with an
                // earlier array base already have an index and are skipped.
                if (wire.isDeleted)
                {
                    continue;
                }
                if (wire.hasLabel == false)
                {
                    continue;
                }
                if (wire.memoryIndex != -1)
                {
                    continue;
                }

                int index;
                string arrayName;

                // An array label splits into a name and an index; the base is the element with
                // index zero, written like name[0] as the error text below shows.
                if (Global.IsArray(wire.label, out index, out arrayName) == true)
                {
                    MemoryType memoryType = wire.memoryType;

                    // An element reached before its base is only checked for a matching base with
                    // the same name and memory type; its slot is assigned when the base itself is
                    // processed.
                    if (index != 0)
                    {
                        // If base of an array is not found, show error.
                        bool handledFlag = false;

                        // Scans for another labeled wire with the same type, the same array name
                        // and index 0; finding one is enough.
                        foreach (Wire mapWire in design.wireList)
                        {
                            if (wire == mapWire)
                            {
                                continue;
                            }
                            if (mapWire.isDeleted)
                            {
                                continue;
                            }
                            if (mapWire.hasLabel == false)
                            {
                                continue;
                            }
                            if (mapWire.memoryType != memoryType)
                            {
                                continue;
                            }

                            int otherIndex;
                            string otherName;

                            if (Global.IsArray(mapWire.label, out otherIndex, out otherName) == false)
                            {
                                continue;
                            }

                            if (otherName != arrayName)
                            {
                                continue;
                            }
                            if (otherIndex != 0)
                            {
                                continue;
                            }

                            handledFlag = true;
                            break;
                        }

                        if (handledFlag == false)
                        {
                            AddMessage(String.Format("Error: Schematic array {0} needs a parent wire with a zero index!  (i.e. {1}[0])", wire.label, arrayName), wire.label);
                            noErrorsFlag = false;
                        }
                    }
                    else
                    {
                        // For a base, first find the highest index used by the same-named wires of
                        // the same type; it starts at 0, so a lone base reserves one slot.
                        int maxArrayIndex = 0;

                        foreach (Wire mapWire in design.wireList)
                        {
                            if (wire == mapWire)
                            {
                                continue;
                            }
                            if (mapWire.isDeleted)
                            {
                                continue;
                            }
                            if (mapWire.hasLabel == false)
                            {
                                continue;
                            }
                            if (mapWire.memoryType != memoryType)
                            {
                                continue;
                            }

                            int otherIndex;
                            string otherName;

                            if (Global.IsArray(mapWire.label, out otherIndex, out otherName) == false)
                            {
                                continue;
                            }

                            if (otherName != arrayName)
                            {
                                continue;
                            }
                            if (otherIndex <= maxArrayIndex)
                            {
                                continue;
                            }

                            maxArrayIndex = otherIndex;
                        }

                        // The base is not skipped here, so it gets block start + 0 along with
                        // every member; two wires with the same name and index share a slot.
                        foreach (Wire mapWire in design.wireList)
                        {
                            if (mapWire.isDeleted)
                            {
                                continue;
                            }
                            if (mapWire.hasLabel == false)
                            {
                                continue;
                            }
                            if (mapWire.memoryType != memoryType)
                            {
                                continue;
                            }

                            int otherIndex;
                            string otherName;

                            if (Global.IsArray(mapWire.label, out otherIndex, out otherName) == false)
                            {
                                continue;
                            }
                            if (otherName != arrayName)
                            {
                                continue;
                            }

                            // Only Boolean and Int32 arrays are placed; members of other types
                            // keep -1 and get the warning in the next loop.
                            if (memoryType == MemoryType.Boolean)
                            {
                                mapWire.memoryIndex = boolMax + otherIndex;
                            }
                            else if (memoryType == MemoryType.Int32)
                            {
                                mapWire.memoryIndex = intMax + otherIndex;
                            }
                        }

                        // The block reserves maxArrayIndex + 1 slots even if indexes are missing.
                        // Example: Boolean a[0] and a[3] with boolMax 5 give a[0]=5, a[3]=8, slots
                        // 6 and 7 unused, boolMax becomes 9.
                        if (memoryType == MemoryType.Boolean)
                        {
                            boolMax += maxArrayIndex + 1;
                        }
                        else if (memoryType == MemoryType.Int32)
                        {
                            intMax += maxArrayIndex + 1;
                        }
                    }
                }
            }

            // Every remaining wire, labeled or not, gets the next slot of its type; a wire with no
            // valid type gets a warning, not an error, and keeps index -1.
            foreach (Wire wire in design.wireList)
            {
                if (wire.isDeleted)
                {
                    continue;
                }

                if (wire.memoryIndex == -1)
                {
                    switch (wire.memoryType)
                    {
                        case MemoryType.Boolean:
                            wire.memoryIndex = boolMax;
                            boolMax++;
                            break;
                        case MemoryType.Int32:
                            wire.memoryIndex = intMax;
                            intMax++;
                            break;
                        default:
                            {
                                string message = String.Format("Warning: Wire {0} does not have a valid memory type. ({1})", wire.label, wire.memoryType);
                                AddMessage(message, wire.label);
                            }
                            break;
                    }
                }
            }

            // Part-private memory comes after all wire memory: each part takes its base part's
            // boolean count and analog count as contiguous blocks, or keeps -1 when the count is
            // zero.
            foreach (Part part in design.partList)
            {
                if (!part.isDeleted)
                {
                    part.memoryIndex = -1;
                    part.analogMemoryIndex = -1;
                    BasePart basePart = Database.partList[part.basePartIndex];

                    if (basePart.memory > 0)
                    {
                        part.memoryIndex = boolMax;
                        boolMax += basePart.memory;
                    }

                    if (basePart.analogMemory > 0)
                    {
                        part.analogMemoryIndex = intMax;
                        intMax += basePart.analogMemory;
                    }
                }
            }

            // Memory index for inversion only.  Does not cross part boundaries.
            // uses min memory necessary.
            if (tempBoolCount > 0)
            {
                // The scratch block comes last, after wire and part memory, so it never overlaps
                // them.
                invertTempMemory = boolMax;
                boolMax += tempBoolCount;
                AddMessage(String.Format("Temporary pin invert memory: {0}", tempBoolCount), "");
            }
            else
            {
                invertTempMemory = -1;
            }

            // 512 integer slots and 8 times as many boolean slots, 4096. Integer division
            // truncates the percentage: 1000 booleans show as 1000*100/4096 = 24%.
            int intLimit = 512;
            int boolLimit = intLimit * 8;

            AddMessage(string.Format("Boolean Memory: {0}/{1} ({2}%)", boolMax, boolLimit, boolMax * 100 / boolLimit), "");
            AddMessage(string.Format("Analog Memory: {0}/{1} ({2}%)", intMax, intLimit, intMax * 100 / intLimit), "");

            // Exceeding either limit is an error, but both usage messages are already written.
            if (boolMax > boolLimit || intMax > intLimit)
            {
                AddMessage("Error: Wire memory limits exceeded!", "");
                noErrorsFlag = false;
            }

            return noErrorsFlag;
        }

        // Write the script file.  Return false on critical error.
        public static bool WritePartScript()
        {
            // Emits parts in route order by scanning the whole list once per position, so
            // positions 0 up to partList.Count-1 come out in ascending order; parts that were
            // never routed follow, in list order.
            int i;
            int count = design.partList.Count;

            // The Large font is taken as the starting font, so a part using Large writes no FNT
            // line until another font appears.
            previousFont = DisplayFont.Large;

            for (i = 0; i < count; i++)
            {
                foreach (Part part in design.partList)
                {
                    if (part.isDeleted)
                    {
                        continue;
                    }

                    // Route positions come from a counter that starts at 0 for each routing run; a
                    // value at or beyond the list size aborts writing with a critical message.
                    if (part.route >= design.partList.Count)
                    {
                        AddMessage(String.Format("Critical Error: Part {0} route position exceeds total part list count.", part.refDesText), part.refDesText);
                        return false;
                    }
                    if (part.route != i)
                    {
                        continue;
                    }

                    WritePart(part);
                }
            }

            // Parts that could not be routed (route -1) are still written, after all routed parts,
            // so they appear in the script.
            foreach (Part part in design.partList)
            {
                if (part.isDeleted)
                {
                    continue;
                }
                if (part.route != -1)
                {
                    continue;
                }

                WritePart(part);
            }

            return true;
        }

        // Writes out a single part and its connections to the script file.
        public static void WritePart(Part part)
        {
            // Writes any FNT line, then NOT lines for inverted inputs, then the part line (script
            // name, pin memory indexes, part memory, type-specific fields), then NOT lines for
            // inverted outputs.
            BasePart basePart = Database.partList[part.basePartIndex];

            if (basePart.name == "PUBLISH")
            {
                // A PUBLISH part only registers its image at the part's size for export; it writes
                // a line only if its base part is marked for publishing.
                GetImageFileName(part.image, part.transparent, part.width, part.height);
            }

            // Base parts not marked for publishing add no script line, though the PUBLISH case
            // above has already registered its image.
            if (basePart.publish == false)
            {
                return;
            }

            if (basePart.enableFont)
            {
                if (part.font != previousFont)
                {
                    // The font is written as its integer enum value.
                    textWriter.WriteLine("FNT {0}", (int)part.font);
                    previousFont = part.font;
                }
            }

            // The line is built here; postList collects NOT lines for inverted outputs, which must
            // come after the part line that fills their scratch slots.
            StringBuilder stringBuilder = new StringBuilder();
            List<string> postList = new List<string>();

            if (part.name == "BUFFER")
            {
                bool arrayMode = false;

                // A buffer whose first pin carries an Int32 wire is written as BUA, otherwise
                // (including an unconnected first pin) as BUF.
                if (part.pinList[0].connectedWire != null && part.pinList[0].connectedWire.memoryType == MemoryType.Int32)
                {
                    arrayMode = true;
                }
                if (arrayMode == true)
                {
                    stringBuilder.Append("BUA");
                }
                else
                {
                    stringBuilder.Append("BUF");
                }
            }
            else
            {
                stringBuilder.Append(Database.GetScriptName(part.basePartIndex));
            }

            // Counts connected inverted pins on this part in pin order, matching the count
            // AssignMemory used. Example: invertTempMemory 100 with pins 0 and 2 inverted gives
            // slots 100 and 101.
            int inverterCount = 0;

            foreach (Pin pin in part.pinList)
            {
                Wire wire = pin.connectedWire;

                // An unconnected pin writes -1, so each pin keeps its place on the line.
                if (wire == null)
                    stringBuilder.Append(" -1");
                else if (pin.isInverted)
                {
                    int inverterIndex = invertTempMemory + inverterCount;

                    // For an inverted input, "NOT wire temp" is written before the part line and
                    // the part reads the temp slot; for an inverted output, the part writes the
                    // temp slot and "NOT temp wire" follows it.
                    if (pin.isInput)
                    {
                        textWriter.WriteLine("NOT {0} {1}", wire.memoryIndex, inverterIndex);
                    }
                    else
                    {
                        postList.Add(string.Format("NOT {0} {1}", inverterIndex, wire.memoryIndex));
                    }
                    stringBuilder.AppendFormat(" {0}", inverterIndex);
                    ++inverterCount;
                }
                else
                    stringBuilder.AppendFormat(" {0}", wire.memoryIndex);
            }

            // Part-private boolean and analog indexes follow the pin indexes, only when the part
            // has them.
            if (part.memoryIndex != -1)
            {
                stringBuilder.Append(string.Format(" {0}", part.memoryIndex));
            }

            if (part.analogMemoryIndex != -1)
            {
                stringBuilder.Append(string.Format(" {0}", part.analogMemoryIndex));
            }

            // specific extras

            if (basePart.name == "BITMAP")
            {
                // A bitmap is exported at the part's size; a zero width or height makes
                // GetPublishedImage use the image's own size.
                string imageFilename = GetImageFileName(part.image, part.transparent, part.width, part.height);

                stringBuilder.Append(String.Format(" {0} {1} {2} {3}",
                    part.draw.X, part.draw.Y, part.drawPage, imageFilename));
            }

            if (basePart.name == "SPRITE")
            {
                // The sprite image is exported at its source size while the part's width and
                // height go on the line; RouteParts rejects a sprite with either of them zero.
                string imageFilename = GetImageFileName(part.image, part.transparent, 0, 0);

                stringBuilder.Append(String.Format(" {0} {1} {2} {3} {4} {5}",
                    part.draw.X, part.draw.Y, part.width, part.height, part.drawPage, imageFilename));
            }

            if (basePart.name == "PROGRESS")
            {
                int sourceWidth = part.width;
                int sourceHeight = part.height;

                // A zero size is taken from the image, halving the width for a vertical bar or the
                // height for a horizontal one; if the image is missing both stay zero.
                if (sourceWidth == 0 || sourceHeight == 0)
                {
                    MyImage img = Library.GetImageWithName(part.image);
                    if (img != null)
                    {
                        if (sourceWidth == 0)
                        {
                            sourceWidth = img.sourceImage.Width;
                            if (part.vertical)
                                sourceWidth /= 2;
                        }

                        if (sourceHeight == 0)
                        {
                            sourceHeight = img.sourceImage.Height;
                            if (!part.vertical)
                                sourceHeight /= 2;
                        }
                    }
                }

                // The exported image is double the part size along one axis. Example: a horizontal
                // part with no size and a 200x60 image gives 200x30 on the line and a 200x60
                // export; a vertical one with a 40x100 image gives 20x100 and 40x100.
                int publishWidth = sourceWidth;
                int publishHeight = sourceHeight;
                if (part.vertical)
                    publishWidth *= 2;
                else
                    publishHeight *= 2;

                string imageFilename = GetImageFileName(part.image, part.transparent, publishWidth, publishHeight);

                stringBuilder.Append(String.Format(" {0} {1} {2} {3} {4} {5} {6} {7}",
                    part.draw.X, part.draw.Y, part.drawPage, sourceWidth, sourceHeight, part.constant, part.vertical ? 1 : 0, imageFilename));
            }

            if (basePart.name == "BACKGROUND")
            {
                // Backgrounds are exported at the display's resolution, whatever the image's own
                // size.
                string imageFilename = GetImageFileName(part.image, part.transparent, design.displayWidth, design.displayHeight);

                stringBuilder.Append(String.Format(" {0} {1}",
                    part.drawPage, imageFilename));
            }

            if (basePart.name == "TEXT")
            {
                // When transparent, the background value is replaced outright by 65536 (bit 16),
                // not combined with the colour; customText is appended as-is at the end of the
                // line.
                int pixel = Render.ColorToPixel(part.background);

                if (part.transparent)
                {
                    pixel = 65536;
                }

                stringBuilder.Append(String.Format(" {0} {1} {2} {3} {4} {5}", part.draw.X, part.draw.Y, part.drawPage, Render.ColorToPixel(part.color), pixel, part.customText));
            }

            if (basePart.name == "NOTIFY")
            {
                stringBuilder.Append(String.Format(" {0}", part.customText));
            }

            if (basePart.name == "PAGE")
            {
                stringBuilder.Append(String.Format(" {0}", Render.ColorToPixel(part.background)));
            }

            if (basePart.name == "VALUE")
            {
                // With no width set, the field is sized from the font's character width: 4
                // characters with tenths, 3 without. Example: charWidth 8 gives 32 or 24.
                int width = part.width;

                Int32 charWidth;
                Int32 charHeight;

                Render.MeasureCharacter(part.font, out charWidth, out charHeight);

                if (width == 0)
                {
                    if (part.tenths)
                    {
                        width = charWidth * 4;
                    }
                    else
                    {
                        width = charWidth * 3;
                    }
                }

                // Options are packed above the colour: bit 16 transparent, bit 17 zero padding,
                // decimalPos from bit 18. Shift binds tighter than |. Example: colour 31,
                // transparent, padded, decimalPos 2 gives 31|65536|131072|524288 = 720927.
                int pixel = Render.ColorToPixel(part.background);

                if (part.transparent)
                {
                    pixel = pixel | 65536;
                }

                if (part.padZeros)
                {
                    pixel = pixel | 131072;
                }

                if (part.decimalPos > 0)
                {
                    pixel = pixel | part.decimalPos << 18;
                }

                stringBuilder.Append(String.Format(" {0} {1} {2} {3} {4} {5}", part.draw.X, part.draw.Y, part.drawPage, width, Render.ColorToPixel(part.color), pixel));
            }

            if (basePart.name == "NEEDLE")
            {
                // Only the transparency bit (bit 16) is added to the needle's background value.
                int pixel = Render.ColorToPixel(part.background);

                if (part.transparent)
                {
                    pixel = pixel | 65536;
                }

                stringBuilder.Append(String.Format(" {0} {1} {2} {3} {4} {5} {6}",
                        part.draw.X, part.draw.Y, part.drawPage,
                        part.width, part.height,
                        Render.ColorToPixel(part.color), pixel));
            }

            if (basePart.name == "TOUCH")
            {
                // Touch, touch-capture and clear parts share one rectangle format: position, page,
                // width, height.
                stringBuilder.Append(String.Format(" {0} {1} {2} {3} {4}",
                        part.draw.X, part.draw.Y, part.drawPage,
                        part.width, part.height));
            }

            if (basePart.name == "TOUCHCAPTURE")
            {
                stringBuilder.Append(String.Format(" {0} {1} {2} {3} {4}",
                        part.draw.X, part.draw.Y, part.drawPage,
                        part.width, part.height));
            }

            if (basePart.name == "CLEAR")
            {
                stringBuilder.Append(String.Format(" {0} {1} {2} {3} {4}",
                            part.draw.X, part.draw.Y, part.drawPage,
                        part.width, part.height));
            }

            if (basePart.name == "CANRX" || basePart.name == "CANRX2" || basePart.name == "WIFIRX")
            {
                // Receive parts carry an ID and a mask; the transmit parts below carry only the
                // ID.
                stringBuilder.Append(String.Format(" {0} {1}", part.canID, part.canMask));
            }

            if (basePart.name == "CANTX" || basePart.name == "CANTX2" || basePart.name == "WIFITX")
            {
                stringBuilder.Append(String.Format(" {0}", part.canID));
            }

            if (basePart.name == "CONSTANT")
            {
                // These parts append their numeric fields in a fixed order after the memory
                // indexes; the counter adds options and the timer counter adds the timer between
                // constant and options.
                stringBuilder.Append(String.Format(" {0}", part.constant));
            }

            if (basePart.name == "MEMORY")
            {
                stringBuilder.Append(String.Format(" {0}", part.constant));
            }

            if (basePart.name == "RECORD")
            {
                stringBuilder.Append(String.Format(" {0}", part.customText));
            }

            if (basePart.name == "COUNTER")
            {
                stringBuilder.Append(String.Format(" {0} {1}", part.constant, part.options));
            }

            if (basePart.name == "TIMERCOUNTER")
            {
                stringBuilder.Append(String.Format(" {0} {1} {2}", part.constant, part.timer, part.options));
            }

            if (basePart.name == "AVERAGE")
            {
                stringBuilder.Append(String.Format(" {0}", part.constant));
            }

            if (basePart.name == "DELAYON" || basePart.name == "DELAYOFF" || basePart.name == "TIMER")
            {
                stringBuilder.Append(String.Format(" {0}", part.timer));
            }

            if (basePart.name == "EXECUTE")
            {
                // File-based parts append part.filename as-is; the two write parts add customText
                // after it.
                stringBuilder.Append(String.Format(" {0}", part.filename));
            }

            if (basePart.name == "CONNECT")
            {
                stringBuilder.Append(String.Format(" {0}", part.customText));
            }

            if (basePart.name == "SOUND")
            {
                stringBuilder.Append(String.Format(" {0}", part.filename));
            }

            if (basePart.name == "TABLE")
            {
                stringBuilder.Append(String.Format(" {0}", part.filename));
            }

            if (basePart.name == "ERASE")
            {
                stringBuilder.Append(String.Format(" {0}", part.filename));
            }

            if (basePart.name == "WRITEFORMAT")
            {
                stringBuilder.Append(String.Format(" {0} {1}", part.filename, part.customText));
            }

            if (basePart.name == "WRITETEXT")
            {
                stringBuilder.Append(String.Format(" {0} {1}", part.filename, part.customText));
            }

            // Inverted-input NOT lines were already written during the pin loop, so they precede
            // this line.
            textWriter.WriteLine(stringBuilder.ToString());

            // Must happen after 'BUF'...
            foreach (string post in postList)
            {
                // These NOT lines read the scratch slots the part line writes, so they must follow
                // it.
                textWriter.WriteLine(post);
            }
        }



        public static void AddMessage(string text, string find)
        {
            // The second argument is kept with the message; callers pass a wire label or reference
            // designator, or an empty string for general messages.
            resultTextList.Add(new ResultText(text, find));
        }

        // Sort all parts in the order they should be routed in.
        // Returns false on critical error.
        public static bool RouteParts()
        {
            // Both the route counter and the message list are reset, so route positions start at 0
            // and each routing run begins a new message list.
            routePosition = 0;

            resultTextList.Clear();

            AddMessage("Routing design...", "");

            int i = 0;

            // Initialize all wire routing vars.
            foreach (Wire wire in design.wireList)
            {
                // Deleted wires keep their old state; live wires get indexes numbered from 0 with
                // no gaps.
                if (wire.isDeleted == false)
                {
                    wire.isRouted = false;
                    wire.outputs = 0;
                    wire.inputs = 0;
                    wire.index = i;

                    i++;
                }
            }

            // Initialize all part routing vars and print error messages for
            // parts that are not supported for a specific display module.
            i = 0;
            foreach (Part part in design.partList)
            {
                if (part.isDeleted == false)
                {
                    // route -1 marks a part as not yet routed; every later loop tests for it.
                    part.index = i;
                    part.route = -1;

                    bool warningFlag = false;
                    string message;

                    // Parts that this module cannot run only produce a warning; routing carries
                    // on.
                    if (design.displayModule == "516CAND")
                    {
                        if (part.name == "ANALOGINPUT")
                        {
                            warningFlag = true;
                        }
                        if (part.name == "BUTTONS")
                        {
                            warningFlag = true;
                        }
                        if (part.name == "CANRX2")
                        {
                            warningFlag = true;
                        }
                        if (part.name == "CANTX2")
                        {
                            warningFlag = true;
                        }
                        if (part.name == "SOUND")
                        {
                            warningFlag = true;
                        }
                        if (part.name == "TEMPERATURE")
                        {
                            warningFlag = true;
                        }
                        if (part.name == "VIDEO")
                        {
                            warningFlag = true;
                        }
                        if (part.name == "VIDEOINPUT")
                        {
                            warningFlag = true;
                        }
                    }

                    if (design.displayModule == "550MDI")
                    {
                        if (part.name == "VIDEOINPUT")
                        {
                            warningFlag = true;
                        }
                    }

                    if (design.displayModule == "700MDI")
                    {
                        if (part.name == "ANALOGINPUT")
                        {
                            warningFlag = true;
                        }
                    }

                    if (warningFlag)
                    {
                        message = String.Format("Warning: Part {0} {1} is not supported by the {2}.",
                                part.name, part.refDesText, design.displayModule);

                        AddMessage(message, part.refDesText);
                    }

                    if (part.name == "SPRITE")
                    {
                        // A sprite with a zero width or height is a critical error that ends
                        // routing at once.
                        if (part.width == 0 || part.height == 0)
                        {
                            message = String.Format("Error: Sprite sheet {0} must specify a width and a height.",
                                    part.refDesText);

                            AddMessage(message, part.refDesText);
                            return false;
                        }
                    }

                    i++;
                }
            }

            // Force option route source parts to begin routing.
            foreach (Part part in design.partList)
            {
                // Parts that are route sources are placed first, in list order, whatever their
                // inputs, so they get the lowest positions.
                if (part.isDeleted)
                {
                    continue;
                }
                if (part.route != -1)
                {
                    continue;
                }
                if (Database.GetPartIsRouteSource(part.basePartIndex) == false)
                {
                    continue;
                }

                ActivateOutputs(part);
            }

            // Keep going through all unrouted parts until everything is
            // routed...
            bool repetitionFlag = true; // First time through, display elements are held back.
            // Each pass places every unrouted part whose connected inputs are all routed; a part
            // placed in a pass lets later parts in the same pass use its outputs. Phase one skips
            // display elements. When phase one finishes or stalls, PAGE and BACKGROUND parts are
            // forced and phase two routes the rest, display elements included, ending when
            // everything is placed or nothing more can be.
            while (true)
            {
                bool allRoutedFlag = true;
                bool outputsActivated = false;

                foreach (Part part in design.partList)
                {
                    if (part.isDeleted)
                    {
                        continue;
                    }
                    if (part.route != -1)
                    {
                        continue;
                    }

                    // Holding display elements back in phase one places all non-display logic that
                    // can be placed before any display element.
                    if (repetitionFlag == true && part.isDisplayElement == true)
                    {
                        continue;
                    }

                    if (AreInputsAvailable(part) == false)
                    {
                        allRoutedFlag = false;
                        continue;
                    }
                    
                    ActivateOutputs(part);
                    outputsActivated = true;
                }

                // In phase one, being done only ends the phase; the loop exits only once phase two
                // finds nothing left.
                if (allRoutedFlag == true)
                {
                    if (repetitionFlag == false)
                    {
                        break;
                    }
                }
                else
                {
                    if (outputsActivated == false)
                    {
                        // Searches the design for parts that can be fulfilled with already known inputs.
                        bool invertRouted = InvertRoute();

                        // InvertRoute breaks one feedback loop by forcing a part; normal routing
                        // is then retried, since that part's outputs may unblock others.
                        if (invertRouted == true)
                        {
                            continue;
                        }

                        // A loop has been detected and cannot be routed.
                        if (repetitionFlag == false)
                        {
                            // No progress and no loop to break in phase two means the remaining
                            // parts cannot be routed; they are reported below.
                            break;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                // Page and background routing must be forced after regular
                // routing is done.
                if(repetitionFlag == true)
                {
                    // Forced regardless of inputs, so pages and backgrounds come after phase-one
                    // logic and before the display elements routed in phase two.
                    ForceRoute("PAGE");
                    ForceRoute("BACKGROUND");
                }
                repetitionFlag = false;
            }

            // Go through any remaining unrouted parts and print warnings
            // for each one.
            foreach (Part part in design.partList)
            {
                // The rest of this loop runs for every live part, routed or not.
                if (part.isDeleted)
                {
                    continue;
                }

                // A part that cannot be routed is only a warning; WritePartScript still writes it
                // after the routed parts.
                if (part.route == -1)
                {
                    string message = String.Format("Warning: Unable to route {0} {1}.",
                        part.name, part.refDesText);

                    AddMessage(message, part.refDesText);
                }

                // Here, count the number of parts that each part is used by
                // in each of its pins.
                foreach (Pin pin in part.pinList)
                {
                    // These counts feed AddWireUsageWarnings; they were zeroed at the start of
                    // this method.
                    Wire wire = pin.connectedWire;

                    if (wire != null)
                    {
                        if (pin.isInput == true)
                        {
                            wire.inputs++;
                        }
                        else
                        {
                            // A buffer output adds a source only while the wire has none yet, so a
                            // buffer driving a wire that already has a source, from itself or
                            // another part, is not counted as an extra source.
                            if (part.name == "BUFFER" && wire.outputs > 0)
                            {
                                // Don't count extra outs for buffer part.
                            }
                            else
                            {
                                wire.outputs++;
                            }
                        }
                    }
                }
            }

            AddMessage("Routing completed.", "");

            return true;
        }

        /// <summary>
        /// Needs the counts from RouteParts. Only the first matching case is reported: no inputs
        /// and no outputs, no source, more than one source, then a source with no reader. Example:
        /// outputs 2 and inputs 0 reports two sources, not the unused case.
        /// </summary>
        public static void AddWireUsageWarnings(List<ResultText> resultList)
        {
            foreach (Wire wire in design.wireList)
            {
                if (wire.isDeleted)
                {
                    continue;
                }

                if (wire.inputs == 0 && wire.outputs == 0)
                {
                    resultList.Add(new ResultText(
                        String.Format("Warning: Wire {0} is never used.", wire.label, wire.outputs), wire.label));
                }
                else if (wire.outputs == 0)
                {
                    resultList.Add(new ResultText(
                        String.Format("Warning: Wire {0} has no source.", wire.label, wire.outputs), wire.label));
                }
                else if (wire.outputs > 1)
                {
                    resultList.Add(new ResultText(
                        String.Format("Warning: Wire {0} has {1} sources.", wire.label, wire.outputs), wire.label));
                }
                else if (wire.inputs == 0)
                {
                    resultList.Add(new ResultText(
                        String.Format("Warning: Wire {0} has a source but is never used.", wire.label, wire.outputs), wire.label));
                }
            }
        }

        public static void DisplayWireUsageWarnings()
        {
            // Warnings are built in a separate list, then copied into resultTextList through
            // AddMessage.
            List<ResultText> resultList = new List<ResultText>();

            AddWireUsageWarnings(resultList);

            for (int i = 0; i < resultList.Count; ++i)
            {
                AddMessage(resultList[i].text, resultList[i].find);
            }
        }

        // Forces parts with the given name to be active in routing.
        public static void ForceRoute(string name)
        {
            // Places every unrouted part with the given name, in list order, without checking its
            // inputs.
            foreach (Part part in design.partList)
            {
                if (part.isDeleted)
                {
                    continue;
                }
                if (part.name != name)
                {
                    continue;
                }
                if (part.route != -1)
                {
                    continue;
                }
                ActivateOutputs(part);
            }
        }

        // Route output wires of the part and assign a position index to it.
        public static void ActivateOutputs(Part part)
        {
            // Positions come from the shared counter, so they are unique and ascending in call
            // order within one routing run.
            part.route = routePosition;
            routePosition++;

            foreach (Pin pin in part.pinList)
            {
                // Only output wires are marked routed; parts reading them can then pass
                // AreInputsAvailable.
                if (pin.isInput == false)
                {
                    Wire wire = pin.connectedWire;
                    if (wire != null)
                    {
                        wire.isRouted = true;
                    }
                }
            }
        }

        // Returns true if all inputs are routed for the given part.
        public static bool AreInputsAvailable(Part part)
        {
            // Unconnected inputs count as available, so a part with no connected inputs is placed
            // on the first pass that reaches it.
            foreach (Pin pin in part.pinList)
            {
                if (pin.isInput == true)
                {
                    if (pin.connectedWire != null)
                    {
                        if (pin.connectedWire.isRouted == false)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        // Returns true if any inputs are routed for the given part.
        public static bool AnyInputsAvailable(Part part)
        {
            // False for a part with no connected inputs, so InvertRoute's first pass skips such
            // parts.
            foreach (Pin pin in part.pinList)
            {
                if (pin.isInput == true)
                {
                    if (pin.connectedWire != null)
                    {
                        if (pin.connectedWire.isRouted == true)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        // Returns true if all parts are routed.
        public static bool AreAllPartsRouted()
        {
            // Deleted parts are ignored; with no live parts it returns true.
            foreach (Part part in design.partList)
            {
                if (part.isDeleted)
                {
                    continue;
                }
                if (part.route == -1)
                {
                    return false;
                }
            }

            return true;
        }

        // Returns true if all parts matching name are routed.
        public static bool AreAllPartsRouted(string name)
        {
            foreach (Part part in design.partList)
            {
                if (part.isDeleted)
                {
                    continue;
                }
                if (part.name != name)
                {
                    continue;
                }
                if (part.route == -1)
                {
                    return false;
                }
            }

            return true;
        }

        // Search the design for parts that can be fulfilled with already known
        // inputs.  When none can be found, return false.
        public static bool InvertRoute()
        {
            // Pass 0 only tries parts that already have at least one routed input; pass 1 tries
            // every unrouted part. The first part forced ends the search, so list order decides
            // which part breaks a loop.
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (Part part in design.partList)
                {
                    if (part.isDeleted)
                    {
                        continue;
                    }
                    if (part.route != -1)
                    {
                        continue;
                    }

                    // On first pass, require an input to be routed to continue.
                    if (pass == 0)
                    {
                        if (AnyInputsAvailable(part) == false)
                        {
                            continue;
                        }
                    }

                    if (InvertRoutePart(part))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // Returns true if the part is forcibly routed, or false if its output
        // is in a loop relying on its input.
        public static bool InvertRoutePart(Part part)
        {
            // Floods forward from the part's unrouted output wires through every part that has a
            // flooded input. Only if the flood reaches one of the part's own inputs is the part
            // placed and true returned. Example: P drives w1 into Q, Q drives w2 back into P; w1
            // then w2 flood, so P is placed first.
            foreach (Wire wire in design.wireList)
            {
                if (wire.isDeleted)
                {
                    continue;
                }
                // Flood marks are reset on every call so a previous search cannot affect this one.
                wire.flood = false;
            }

            FloodPins(part, true);

            bool complete = true;

            // Repeats until a full pass floods no new wire; marks only go from false to true, so
            // it stops.
            while (complete == true)
            {
                complete = false;

                foreach (Part testPart in design.partList)
                {
                    if (testPart.isDeleted)
                    {
                        continue;
                    }
                    if (AreAnyInputsFlooded(testPart))
                    {
                        if (FloodPins(testPart, true))
                        {
                            complete = true;
                        }
                    }
                }
            }

            // Only input wires count here; a flood that never returns to this part leaves it
            // unrouted.
            if (AreAnyInputsFlooded(part))
            {
                ActivateOutputs(part);
                return true;
            }

            return false;
        }

        // Returns true if any inputs are flooded for the given part.
        public static bool AreAnyInputsFlooded(Part part)
        {
            foreach (Pin pin in part.pinList)
            {
                if (pin.isInput == true)
                {
                    Wire wire = pin.connectedWire;
                    if (wire != null)
                    {
                        if (wire.flood == true)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        // Floods all pins of the given part.
        public static bool FloodPins(Part part, bool outputs)
        {
            // With outputs true it picks pins whose isInput is false; routed wires are never
            // flooded, so the flood stops at parts that are already placed.
            bool changeFlag = false;

            foreach (Pin pin in part.pinList)
            {
                Wire wire = pin.connectedWire;
                if (wire == null)
                {
                    continue;
                }

                if (pin.isInput != outputs)
                {
                    if (wire.isRouted == false)
                    {
                        if (wire.flood == false)
                        {
                            wire.flood = true;
                            changeFlag = true;
                        }
                    }
                }
            }

            return changeFlag;
        }

        // Returns the name of the file to be saved.  Returns NOIMAGE.BMP
        // on error.
        public static string GetImageFileName(string imageName, bool transparent, int width, int height)
        {
            // A missing library image gives the placeholder name and registers nothing for export.
            PublishedImage pii = GetPublishedImage(imageName, transparent, width, height);

            if (pii == null)
            {
                return "NOIMAGE.BMP";
            }

            return pii.publishFilename;
        }

        public static bool AnyPublishedImageWithName(string imageName)
        {
            // Matches on the image name alone, ignoring size and transparency; PublishImages uses
            // it to skip images that a part already registered.
            foreach (PublishedImage pii in publishedImageList)
            {
                if (pii.imageName == imageName)
                {
                    return true;
                }
            }

            return false;
        }

        // Returns the PublishedImage object of the image, adding it to the
        // published list if it is not there yet.
        public static PublishedImage GetPublishedImage(string imageName, bool transparent, int width, int height)
        {
            // Entries match on name, transparency, width and height, so the same image used at two
            // sizes is exported twice under different names.
            MyImage img = Library.GetImageWithName(imageName);

            if (img == null)
            {
                return null;
            }

            // A zero in either dimension replaces both with the source size: width 100 with height
            // 0 still uses the full source width.
            if (width == 0 || height == 0)
            {
                width = img.sourceImage.Width;
                height = img.sourceImage.Height;
            }

            // First, look through the list for a match;
            foreach (PublishedImage pii in publishedImageList)
            {
                // A matching entry is returned and reused; a new entry is created only when none
                // matches.
                if (pii.imageName != imageName)
                {
                    continue;
                }
                if (pii.transparent != transparent)
                {
                    continue;
                }
                if (pii.width != width || pii.height != height)
                {
                    continue;
                }

                return pii;
            }

            // If none are found, make one...
            PublishedImage published = new PublishedImage();
            published.image = img;
            published.imageName = imageName;
            published.transparent = transparent;
            published.width = width;
            published.height = height;

            // Next, dupe check its file name and find a free index.
            string exportName = "NOIMAGE.BMP";
            // The first try uses the image's own publish name; on a clash a counter is added,
            // cutting the base so base plus digits stay within 8 characters. Example: GAUGEFAC
            // becomes GAUGEFA1, then at 10 GAUGEF10; DIAL becomes DIAL1.
            for (int i = 0; ; ++i)
            {
                if (i > 0)
                {
                    string iString = i.ToString();

                    exportName = img.publishFilename;

                    if (exportName.Length + iString.Length > 8)
                    {
                        exportName = exportName.Remove(8 - iString.Length);
                    }

                    exportName = exportName + iString;
                }
                else
                {
                    exportName = img.publishFilename;
                }

                // The check below compares full names with extension, so transparent and opaque
                // copies of one image (.BMT and .BMP) do not clash and both keep the plain name.
                if (Global.publishModule == Module.ModuleMobile || Global.publishModule == Module.Module750MDI)
                {
                    exportName = exportName + ".PNG";
                }
                else
                {
                    if (transparent == true)
                    {
                        exportName = exportName + ".BMT";
                    }
                    else
                    {
                        exportName = exportName + ".BMP";
                    }
                }

                if (ImageFilenameInUse(exportName) == false)
                {
                    break;
                }
            }

            // The entry is added only after its name is chosen, so ImageFilenameInUse sees it on
            // the next call.
            published.publishFilename = exportName;

            publishedImageList.Add(published);

            return published;
        }

        public static void SetProgressText(string text)
        {
            // With no label assigned the text is dropped.
            if (progressLabel == null)
            {
                return;
            }

            progressLabel.Text = text;
            // Invalidate then Update repaints the label at once, so the new text shows while the
            // publish keeps running in the same call.
            progressLabel.Invalidate();
            progressLabel.Update();
        }

        // Exports all the images in all of the image parts.
        public static void PublishImages()
        {
            // First registers every library image flagged usedCode that no part registered, as
            // transparent at its texture size, then sizes the bar to the total pixel count and
            // exports every entry.
            SetProgressText("Publishing images...");
            progressBar.Value = 0;

            foreach (MyImage img in Library.imageCollection)
            {
                if (img.usedCode == false)
                {
                    continue;
                }
                if (AnyPublishedImageWithName(img.name))
                {
                    continue;
                }

                int width;
                int height;

                img.GetTextureSize(out width, out height);

                GetPublishedImage(img.name, true, width, height);
            }

            // Example: entries of 100x50 and 320x240 give 5000 + 76800 = 81800 as the bar maximum.
            int pixelCount = 0;
            foreach (PublishedImage pii in publishedImageList)
            {
                pixelCount += pii.width * pii.height;
            }

            progressBar.Maximum = pixelCount;

            foreach (PublishedImage pii in publishedImageList)
            {
                PublishImage(pii.image, pii.publishFilename, pii.transparent, pii.width, pii.height);
            }

            progressBar.Value = pixelCount;
        }

        // Returns true if the image is saved.
        public static bool PublishImage(MyImage image, string filename, bool transparent, int width, int height)
        {
            // Images are saved in the same folder as the script file, under their chosen publish
            // name.
            string dir = Path.GetDirectoryName(design.publishFileName);

            string publishPathName = dir + "\\" + filename;

            return Library.SaveBitmapImage(image, publishPathName, transparent, width, height);
        }

        // Returns true if the image has been published to a file name.
        public static bool ImageFilenameInUse(string filename)
        {
            // Exact, case-sensitive comparison against names chosen in this publish only; files
            // already on disk are not checked.
            foreach (PublishedImage pii in publishedImageList)
            {
                if (pii.publishFilename == filename)
                {
                    return true;
                }
            }

            return false;
        }
    }

}
