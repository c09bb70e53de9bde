/*
 * Loads hardware module definitions from an XML file through the Parse reader into two shared
 * static collections: a dictionary keyed by module ID for lookups, and a list used for
 * enumeration, reports and writing back out. An older CSV reader fills the list by ID position,
 * and it must run before ReadFromXML. If it has run, the XML pass updates only the dictionary and
 * then compares the two sources. Instance members derive panel layout (columns, LED presence,
 * switch masks) and classify modules. The static helpers look up modules, parse numbers leniently,
 * rewrite the XML and produce text reports in the User folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace CANcreate
{
	public class ModuleInfo
	{
		/// <summary>
		/// Chooses whether ToString returns the part number in module or the longer description.
		/// </summary>
		public static bool showModuleInToString = true;

		/// <summary>
		/// Set only after a full CSV read. It stops ReadFromXML from appending to infoList and
		/// makes it call CompareLists instead.
		/// </summary>
		public static bool listReadFromCSV = false;
		
		/// <summary>
		/// Filled either in XML order, or by CreateModuleInfo so that each index equals its module
		/// ID, with blank padding entries in between.
		/// </summary>
		public static List<ModuleInfo> infoList = new List<ModuleInfo>();
		public static Dictionary<int, ModuleInfo> infoDictionary = new Dictionary<int, ModuleInfo>();
		
		public int moduleID;
		/// <summary>
		/// This default is exactly the text isValid rejects, so an entry created without a
		/// description counts as an empty slot.
		/// </summary>
		public string description="Unknown ID";
		public string module="Unknown";
		public int serialNumberAddress=502;
		public int switches;
		public int rows;
		public int ledsPerSwitch;
		public bool mixedLedsPerSwitch;
		public bool whiteLed;
		public AuxIOType auxIO;
		public bool rs485;
		public int outputs=0;
		public int auxInputs=0;
		public bool backlight=false;
		public bool doubleEepromOffset=false;
		public string processor="";

		// Write the Module into the Parse tree (to be written into Modules.xml)
		public void ToParse()
		{
			// Each third argument is the same default that FromParse uses when reading, so values
			// written and read back match, e.g. Outputs falls back to 6 when auxIO is set and to 0
			// when it is None.
			Parse.WriteHexUInt32("ModuleID", (UInt32)moduleID);
			Parse.WriteString("Description", description);
			Parse.WriteString("Module", module);
			Parse.WriteInt32("SerialNumberAddress", serialNumberAddress);
			Parse.WriteInt32("Switches", switches);
			Parse.WriteInt32("Rows", rows);
			Parse.WriteInt32("LedsPerSwitch", ledsPerSwitch);
			Parse.WriteBoolean("MixedLedsPerSwitch", mixedLedsPerSwitch, false);
			Parse.WriteBoolean("WhiteLed", whiteLed);
			Parse.WriteString("AuxIOType", auxIO.ToString());
			Parse.WriteBoolean("RS485", rs485, false);
			Parse.WriteInt32("Outputs", outputs, (auxIO == AuxIOType.None) ? 0 : 6);
			Parse.WriteInt32("AuxInputs", auxInputs);
			Parse.WriteBoolean("Backlight", backlight);
			Parse.WriteBoolean("DoubleEepromOffset", doubleEepromOffset, false);
			Parse.WriteString("Processor", processor, "");
		}

		// Read Module info from the Parse tree
		public void FromParse()
		{
			// Falls back to the current moduleID, which is 0 on a freshly constructed instance, so
			// an element without ModuleID reads as invalid.
			moduleID = (int)Parse.ReadHexUInt32("ModuleID", (uint) moduleID);
			description = Parse.ReadString("Description", "Unknown ID");
			module = Parse.ReadString("Module", "Unknown");
			serialNumberAddress = Parse.ReadInt32("SerialNumberAddress", 502);
			switches = Parse.ReadInt32("Switches", 0);
			rows = Parse.ReadInt32("Rows", 0);
			ledsPerSwitch = Parse.ReadInt32("LedsPerSwitch", 0);
			mixedLedsPerSwitch = Parse.ReadBoolean("MixedLedsPerSwitch", false);
			whiteLed = Parse.ReadBoolean("WhiteLed", false);
			// A missing or unrecognised AuxIOType becomes None. This must come before Outputs and
			// AuxInputs, whose defaults depend on it.
			auxIO = TextToAuxIOType(Parse.ReadString("AuxIOType", null));
			rs485 = Parse.ReadBoolean("RS485", false);
			outputs = Parse.ReadInt32("Outputs", (auxIO == AuxIOType.None) ? 0 : 6);
			backlight = Parse.ReadBoolean("Backlight", false);
			doubleEepromOffset = Parse.ReadBoolean("DoubleEepromOffset", false);
			processor = Parse.ReadString("Processor", "");

			// A Module element without AuxInputs falls back to this default (3 with aux I/O,
			// 0 without).
			auxInputs = Parse.ReadInt32("AuxInputs", (auxIO == AuxIOType.None) ? 0 : 3);

			// Apply name changes
			description = description.Replace("Delta", "Dorrevia");
			description = description.Replace("Foxtrot", "Syririo");
			description = description.Replace("Tango", "PririNia");
		}

		public string ledsPerSwitchText
		{
			get
			{
				// Mixed takes precedence over the numeric count, which is not meaningful in that
				// case.
				if (mixedLedsPerSwitch)
					return "mixed";

				return ledsPerSwitch.ToString();
			}
		}

		public bool hasLEDs
		{
			get
			{
				// A mixed module counts as having LEDs even when ledsPerSwitch is 0.
				if (mixedLedsPerSwitch)
					return true;

				return ledsPerSwitch > 0;
			}
		}

		public override string ToString()
		{
			if (showModuleInToString)
				return this.module;

			return this.description;
		}

		public bool isValid
		{
			get
			{
				// Blank padding entries from CreateModuleInfo fail here or on the default
				// description, so writers and comparisons can skip them.
				if (this.moduleID == 0)
					return false;

				if (String.IsNullOrWhiteSpace(this.description))
					return false;

				if (this.description == "Unknown ID")
					return false;

				return true;
			}
		}

		public int GetPKUColumns(int row)
		{
			// Zero or one row means all switches sit in one row. Otherwise integer division gives
			// per-row columns, e.g. 12 switches over 2 rows gives 6, and 7 over 2 gives 3.
			if (rows <= 1)
				return switches;

			return switches / rows;
		}

		public int GetCRMSwitchColumns(bool top)
		{
			// Splits switches into two rows, with the top row taking the odd one: 5 switches gives
			// top 3 (6>>1) and bottom 2 (5>>1).
			if (top)
				return (switches + 1) >> 1;

			return (switches) >> 1;
		}

		public byte GetCRMSwitchMask(bool top)
		{
			int columns = GetCRMSwitchColumns(top);
			byte mask = 0;
			// Sets the low bit for each column, e.g. 3 columns give 0x07. The byte cast keeps only
			// the low eight bits, so columns past 8 add nothing.
			for (int i = 0; i < columns; i++)
			{
				mask |= (byte)(1 << i);
			}

			return mask;
		}

		public bool isBootLoader
		{
			get
			{
				// Inclusive range covering the sixteen IDs 0x50 to 0x5F.
				return (moduleID >= 0x50) && (moduleID <= 0x5F);
			}
		}

		public bool isPKU
		{
			get
			{
				// Case-sensitive prefix test on the part number, whereas isCRM tests the
				// description.
				return module.StartsWith("PKU");
			}
		}
        public bool isCRM
        {
            get
            {
                return description.Contains("CRM");
            }
        }
        public bool isSAMC21
		{
			get
			{
				// An empty processor means none was given. Otherwise only an exact, case-sensitive
				// match counts.
				if (String.IsNullOrWhiteSpace(processor))
					return false;

				return processor == "SAMC21";
			}
		}

		// Main entry.  Read modules from XML
		public static bool InitModuleList()
		{
			// Normal implementation.
			if (!ReadFromXML())
				return false;

			return true;
		}

		// Obsolete
		public static bool ReadFromCSV()
		{
			// Any exception while opening or reading is logged and turns into a false return.
			try
			{
				// Open file
				FileStream fs = new FileStream("Modules.csv", FileMode.Open, FileAccess.Read);

				// Create reader 
				StreamReader r = new StreamReader(fs);

				string line;

				//
				// New Format (also accepts old format)
				// moduleID (hex),  description,  SN Address, Switches, LEDs, Rows, White,Blank,Blank,Blank,Blank,Blank
				// Actual data
				// 02, PKU2300-1 Production Diag,  516,4,4,1, 0, 0,0,0,0,0,0

				bool first = true;
				// The first line is a header row. Lines with fewer than three fields are skipped,
				// and trailing columns that are absent leave the existing values untouched.
				while ((line = r.ReadLine()) != null)
				{
					// Ignore first row
					if (first)
					{
						first = false;
						continue;
					}

					// Split into items
					string[] items = line.Split(',');
					if (items.Length < 3)
						continue;

					// Read first item moduleID -is in hex.
					int modid = (int)Hextoi(items[0]);

					// Create structure if it doesn't exist
					ModuleInfo info = ModuleInfo.CreateModuleInfo(modid);

					// Fix the Naming
					string descr = items[1];
					descr = descr.Replace("Delta", "Dorrevia");
					descr = descr.Replace("Foxtrot", "Syririo");
					descr = descr.Replace("Tango", "PririNia");

					// Update defaults
					info.description = descr;
					// The code reads the columns by position: 3 module, 4 switches, 5 LEDs per
					// switch or MIX, 6 rows, 7 white, 8 aux type as an integer, 9 RS485, 10
					// outputs, 11 backlight, 12 double offset, 13 processor.
					info.serialNumberAddress = ModuleInfo.Atoi(items[2]);

					if (items.Length >= 4)
						info.module = items[3];

					if (items.Length >= 5)
						info.switches = ModuleInfo.Atoi(items[4]);

					if (items.Length >= 6)
					{
						// MIX in any case sets the mixed flag and leaves ledsPerSwitch at its
						// existing value.
						if (items[5].Equals("MIX", StringComparison.InvariantCultureIgnoreCase))
							info.mixedLedsPerSwitch = true;
						else
							info.ledsPerSwitch = ModuleInfo.Atoi(items[5]);
					}

					if (items.Length >= 7)
						info.rows = ModuleInfo.Atoi(items[6]);

					if (items.Length >= 8)
						info.whiteLed = ModuleInfo.Atoi(items[7]) != 0;

					if (items.Length >= 9)
						info.auxIO = (AuxIOType)ModuleInfo.Atoi(items[8]);

					if (items.Length >= 10)
						info.rs485 = ModuleInfo.Atoi(items[9]) != 0;

					if (items.Length >= 11)
						info.outputs = ModuleInfo.Atoi(items[10]);

					if (items.Length >= 12)
						info.backlight = ModuleInfo.Atoi(items[11]) != 0;

					if (items.Length >= 13)
						info.doubleEepromOffset = ModuleInfo.Atoi(items[12]) != 0;

					if (items.Length >= 14)
						info.processor = items[13];

					// Finished
				}

				r.Close();
				fs.Close();

				// Signals ReadFromXML to treat infoList as already filled.
				listReadFromCSV = true;
				return true;
			}
			catch (Exception exc)
			{
				WriteDebug("Unable to open Modules.csv:");
				WriteDebug(exc.Message);
			}

			return false;
		}


		// Read ModuleDictionary from external Modules.xml
		public static bool ReadFromXML()
		{
			// Load document
			if (!Parse.ParseDocument("Content\\Modules.xml"))
				return false;

			// Returns false only when the document cannot be loaded. A file with no Module
			// elements still returns true and leaves the collections unchanged.
			Parse.ReadStartDocument();
			Parse.ReadStartElement("Modules");

			// Each Module element gets a new instance. A repeated ID replaces the earlier
			// dictionary entry, so the last one wins, but without the CSV path both copies stay in
			// infoList.
			while (Parse.ReadStartElement("Module"))
			{
				ModuleInfo info = new ModuleInfo();
				info.FromParse();

				// Insert or update module's info
				infoDictionary[info.moduleID] = info;

				// Must follow FromParse so the reader is positioned for the next Module element.
				Parse.ReadEndElement("Module");

				// If we didn't read from the CSV, add modules to the list as they are found.
				if (!listReadFromCSV)
					infoList.Add(info);
			}

			Parse.ReadEndElement("Modules");

			// CompareLists is DEBUG-conditional, so release builds drop this call.
			if (listReadFromCSV)
			{
				// Reconcile modules found in both
				CompareLists();
			}

			return true;
		}

		[Conditional("DEBUG")]
		public static void CompareLists()
		{
			foreach (ModuleInfo info in infoList)
			{
				// Skips padding entries. A valid CSV ID that is missing from the XML makes the
				// dictionary indexer throw KeyNotFoundException.
				if (!info.isValid)
					continue;

				ModuleInfo infoFromDict = infoDictionary[info.moduleID];

				// Compare fields
				int newId = infoFromDict.moduleID;
				int oldId = info.moduleID;

				bool newDescr = (infoFromDict.description != info.description);
				bool newModule = (infoFromDict.module != info.module);

				int newSerial = infoFromDict.serialNumberAddress;
				int oldSerial = info.serialNumberAddress;

				int newSwitches = infoFromDict.switches;
				int oldSwitches = info.switches;

				int newRows = infoFromDict.rows;
				int oldRows = info.rows;

				int newLeds = infoFromDict.ledsPerSwitch;
				int oldLeds = info.ledsPerSwitch;

				bool newMix = infoFromDict.mixedLedsPerSwitch;
				bool oldMix = info.mixedLedsPerSwitch;

				bool newWhite = infoFromDict.whiteLed;
				bool oldWhite = info.whiteLed;

				AuxIOType newAuxType = infoFromDict.auxIO;
				AuxIOType oldAuxType = info.auxIO;

				bool newRs = infoFromDict.rs485;
				bool oldRs = info.rs485;

				bool newBacklight = infoFromDict.backlight;
				bool oldBacklight = info.backlight;

				bool newDouble = infoFromDict.doubleEepromOffset;
				bool oldDouble = info.doubleEepromOffset;

				bool newProc = (infoFromDict.processor != info.processor);
			}
		}

		[Conditional("DEBUG")]
		public static void TestModuleList()
		{
			foreach (ModuleInfo info in infoList)
			{
				// Modules with the double offset are printed and excluded from the description
				// checks.
				if (info.doubleEepromOffset)
				{
					Console.WriteLine("Double={0}", info.description);
					continue;
				}

				bool halt = false;
				// HALT is printed once per module whose description contains any of these markers.
				if (info.description.Contains("Designer")) halt = true;
				if (info.description.Contains("ECS")) halt = true;
				if (info.description.Contains("PKP")) halt = true;
				if (info.description.Contains("IBEX")) halt = true;
				if (info.description.Contains("Dorleren")) halt = true;

				if (halt)
					Console.WriteLine("HALT");
			}
		}

		public static ModuleInfo CreateModuleInfo(int ID)
		{
			// Add entries to the end of the list for unknown modules
			while (infoList.Count <= ID)
			{
				infoList.Add(new ModuleInfo());
			}

			// Remember ID
			infoList[ID].moduleID = ID;

			return infoList[ID];
		}

		public static ModuleInfo Get(int ID)
		{
			ModuleInfo info;
			// Looks only in infoDictionary, so modules known only from the CSV list return null.
			if (!infoDictionary.TryGetValue(ID, out info))
				return null;

			return info;
		}

		public static ModuleInfo GetWithModuleName(string name)
		{
			// Case-insensitive linear search that returns the first match in list order. A null
			// name throws on the Equals call.
			foreach (ModuleInfo info in infoList)
			{
				if (name.Equals(info.module, StringComparison.InvariantCultureIgnoreCase))
					return info;
			}

			return null;
		}

		public static string GetModuleDescription(int ID)
		{
			ModuleInfo info = Get(ID);
			// Formats the ID as two uppercase hex digits, e.g. 10 gives "Unknown ID 0A".
			// GetPartNumber uses the same fallback.
			if (info == null)
				return String.Format("Unknown ID {0:X2}", ID);

			return info.description;
		}

		public static string GetPartNumber(int ID)
		{
			ModuleInfo info = Get(ID);
			if (info == null)
				return String.Format("Unknown ID {0:X2}", ID);

			return info.module;
		}

		public static int Atoi(string text)
		{
			// Special case for null/empty strings
			if (String.IsNullOrWhiteSpace(text))
				return 0;

			int value = 0;
			// A failed parse leaves value at 0, so non-numeric text reads as 0 rather than throwing.
			int.TryParse(text, out value);

			return value;
		}

		public static UInt32 Hextoi(string text)
		{
			// Special case for null/empty strings
			UInt32 value = 0;
			if (text == null)
				return 0;

			if (text == "")
				return 0;

			// Invalid hex digits or values beyond the UInt32 range are swallowed, leaving the
			// result at 0.
			try
			{
				value = Convert.ToUInt32(text, 16);
			}
			catch
			{
			}

			return value;
		}

		// Debug output goes to the console.
		public static void WriteDebug(string text)
		{
			Console.WriteLine(text);
		}

		// Create the file used in production
		// Warning - Likely to crash if there are any errors.
		// Hence the file is produced to User\ for testing.
		// To make production, move file from User\ to Content\
		public static void WriteToXML()
		{
			// Writes to the User folder, not the Content file that ReadFromXML loads, so output
			// does not replace the loaded data.
			string path = "User\\Modules.xml";

			Parse.WriteStartDocument(path);
			Parse.WriteStartElement("Modules");
			foreach (ModuleInfo info in infoList)
			{
				// Ignore empty slots.  
				// Warning - Empty strings cause a Parse error
				if (!info.isValid)
					continue;

				Parse.WriteStartElement("Module");
				info.ToParse();
				Parse.WriteEndElement("Module");
			}

			Parse.WriteEndElement("Modules");
			Parse.WriteEndDocument();

			// Temporary.  Show the file
			Global.ShowFile(path, false);
		}

		// This function has become obsolete.
		public static void VerifyModuleInfo()
		{
			string path = "User\\ModuleTest.txt";
			int errorCount = 0;

			// Creates or overwrites the report file on each run.
			StreamWriter w = new StreamWriter(path);

			foreach (KeyValuePair<int, ModuleInfo> pair in infoDictionary)
			{
				ModuleInfo i1 = pair.Value;
				if (!i1.isValid)
					continue;

				// Check Double bit
				string doubleText = "";
				// Runs once as a breakable block: PKP descriptions are never flagged. Designer,
				// ECS and 632MIP modules on a non-SAMC21 processor are flagged when the double
				// offset is missing. All others are flagged when it is set.
				while (true)
				{
					if (i1.description.Contains("PKP"))
						break;

					if (i1.description.Contains("Designer") ||
						i1.description.Contains("ECS") ||
						i1.description.Contains("632MIP"))
					{
						if (i1.processor != "SAMC21")
						{
							if (!i1.doubleEepromOffset)
								doubleText += "[DOUBLE] ";

							break;
						}
					}

					if (i1.doubleEepromOffset)
						doubleText += "[DOUBLE]";

					break;
				}

				if (!String.IsNullOrWhiteSpace(doubleText))
				{
					w.Write("{0,-40}", String.Format("{0:X2} {1} \"{2}\" != ", i1.moduleID, i1.module, i1.description));
					w.Write("{0}", doubleText);
					w.WriteLine();
				}

				// Compares every ordered pair with the same part number, so one mismatch between A
				// and B is written and counted twice, once from each side.
				foreach (KeyValuePair<int, ModuleInfo> pair2 in infoDictionary)
				{
					ModuleInfo i2 = pair2.Value;

					if (i1 == i2)
						continue;

					if (!i2.isValid)
						continue;

					// Compare Modules
					string text = "";
					if (i1.module.Equals(i2.module, StringComparison.InvariantCultureIgnoreCase))
					{
						// doubleEepromOffset - No Module member has more than one setting
						if (i1.rows != i2.rows)										text += "[ROWS]";
						if (i1.switches != i2.switches)								text += "[SWITCHES]";
						if (i1.serialNumberAddress != i2.serialNumberAddress)		text += "[SERIAL]";

						if (i1.ledsPerSwitch != i2.ledsPerSwitch)					text += "[LEDSPER]";
						if (i1.mixedLedsPerSwitch != i2.mixedLedsPerSwitch)			text += "[MIXED]";
						if (i1.whiteLed != i2.whiteLed)								text += "[WHITE]";

						if (i1.auxIO != i2.auxIO)									text += "[AUXIO]";
						if (i1.rs485 != i2.rs485)									text += "[RS485]";
						if (i1.outputs != i2.outputs)								text += "[OUTPUTS]";

						if (i1.backlight != i2.backlight)							text += "[BACKLIGHT]";
						if (i1.processor != i2.processor)							text += "[PROCESSOR]";
						if (i1.backlight != i2.backlight)							text += "[BACKLIGHT]";
						if (i1.auxInputs != i2.auxInputs)							text += "[AUXINPUTS]";

						if (!String.IsNullOrWhiteSpace(text))
						{
							w.Write("{0,-40}", String.Format("{0:X2} {1} \"{2}\" != ", i1.moduleID, i1.module, i1.description));
							w.Write("{0,-40}", String.Format("{0:X2} {1} \"{2}\" ", i2.moduleID, i2.module, i2.description));
							w.Write("{0}", text);
							w.WriteLine();

							errorCount++;
						}
					}
				}
			}

			// errorCount counts only these pairwise mismatches, not the double-offset flags.
			w.WriteLine("Error Count: {0}", errorCount);
			w.Close();

			// Temporary.  Show the file
			Global.ShowFile(path, false);
		}

		public static List<string> GetModuleList()
		{
			// Generate module list for popup
			// The first entry is "None"
			// Find modules using grep
			// findstr /r /c:"[A-Za-z]" MODULES.XML
			List<string> modules = new List<string>()
			{
				"None",
                "PKA1200",
                "PKA2400",
                "PKE1300",
                "PKE2400",
                "PKE4200",
                "PKE4300",
                "PKM1600",
                "PKR2400",
                "PKU1000",
                "PKU1200M",
                "PKU1400M",
                "PKU1500M",
                "PKU1600M",
                "PKU1800M",
                "PKU2200",
                "PKU2200M",
                "PKU2200MWD",
                "PKU2300M",
                "PKU2400",
                "PKU2400M",
                "PKU2401M",
                "PKU2600",
                "PKU2600M",
                "PKU2601M",
                "PKU2800M",
                "PKU3400M",
                "PKU3500M",
                "SLK1600",
                "610CRM3",
                "610CRM4",
                "610CRM5",
                "610CRM6",
                "610CRM7",
                "610CRM8",
                "610CRM9"
			};

			return modules;
		}

		public static List<string> GetRevisionList()
		{
			List<string> revisions = new List<string>
			{
				"Rev A",
				"Rev B",
				"Rev C",
				"Rev D"
            };
			return revisions;
		}

		public static AuxIOType TextToAuxIOType(string text)
		{
			if (String.IsNullOrWhiteSpace(text))
				return AuxIOType.None;

			// Walks every enum value from None up to but not including Count, comparing names
			// case-insensitively. Unknown text falls back to None.
			for (AuxIOType type = AuxIOType.None; type < AuxIOType.Count; type++)
			{
				if (text.Equals(type.ToString(), StringComparison.InvariantCultureIgnoreCase))
					return type;
			}

			return AuxIOType.None;
		}

		[Conditional("DEBUG")]
		public static void CreateAuxIOReport()
		{
			string path = "User\\AuxIOReport.txt";
			StreamWriter w = new StreamWriter(path);

			List<string> list = new List<string>();

			// Reports only the first entry seen for each part number, and only when it has aux I/O
			// or outputs. The ID is shown as three hex digits.
			foreach (ModuleInfo info in infoList)
			{
				if (list.Contains(info.module))
					continue;

				list.Add(info.module);
				if (info.auxIO != AuxIOType.None || info.outputs != 0)
				{
					w.Write("ID:{0:X3}", info.moduleID);
					w.Write("  {0}", info.description);
					w.Write("  {0}", info.module);
					w.Write("  Aux:{0}", info.auxIO);
					w.Write("  Outputs:{0}", info.outputs);
					w.Write("  AuxInputs:{0}", info.auxInputs);
					w.WriteLine();
				}
			}

			w.Close();

			// Temporary.  Show the file
			Global.ShowFile(path, false);
		}
	}
}
