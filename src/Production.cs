/*
 * Queues production log lines from any thread and appends them in batches to a per-day,
 * per-machine text file under a remapped server path, and loads the part database so parts can be
 * looked up by part number. AddLogMessage adds text to a shared list under its lock. The
 * background thread started by Init drains that list every 500 ms and writes the batch outside the
 * lock. Clearing enabled, by Close or by a "network path not found" error, stops both queueing and
 * the thread loop. PartInfo keeps parsed parts sorted by part number so Get can binary search
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Management;
using System.Xml.Serialization;
using System.ComponentModel.Design;

namespace CANcreate
{
	class FindInfo
	{
		public int    index   = 0;
		public bool  lastIsDigit = false;
		public bool   isFound    = false;
		public bool   isFirst    = false;
		public int    line       = 0;
		public int    column     = 0;
		public int    count      = 0;
		public string text       = "";

		/// <summary>
		/// Clears only the match result and position counters; index, lastIsDigit, isFirst and text
		/// keep their values across a Reset.
		/// </summary>
		public void Reset()
		{
			isFound = false;
			line    = 0;
			column  = 0;
			count   = 0;
		}
	}

	/// <summary>
	/// Static logger whose state is shared by callers and the background writer thread; Init must
	/// run before any queued messages reach disk.
	/// </summary>
	static class Production
	{
		/// <summary>
		/// Read by the writer loop and by AddLogMessage; false makes new messages get dropped and
		/// lets the thread exit after its current pass.
		/// </summary>
		public static bool enabled = true;
		private static Thread thread = null;
		private static string scriptPartNumber = null;
		/// <summary>
		/// Also serves as the lock object guarding itself, so every access must happen inside lock
		/// (logMessageList).
		/// </summary>
		private static List<string> logMessageList = new List<string>();

		/// <summary>
		/// Re-enables logging after Close or a network failure. A new thread is made only when none
		/// is running; if the old one is still alive in its sleep, it keeps looping because enabled
		/// is true again.
		/// </summary>
		public static void Init()
		{
			enabled = true;
			if (thread == null || !thread.IsAlive) {
				thread = new Thread(ProductionThread);
				thread.IsBackground = true;
				thread.Start();
			}
		}

		/// <summary>
		/// Strips characters that are illegal in file names from both ends only, so "\"1234\""
		/// becomes "1234", while illegal characters inside the text stay. Null, empty or blank text
		/// clears the stored value.
		/// </summary>
		public static void SetScriptPartNumber(string text)
		{
			if (string.IsNullOrWhiteSpace(text)) {
				scriptPartNumber = null;
				return;
			}
			text = text.Trim(Path.GetInvalidFileNameChars());
			scriptPartNumber = text;
		}

		public static void Close()
		{
			enabled = false;
		}

		public static void Update()
		{
			if (!enabled)
				return;
		}

		/// <summary>
		/// Copies the pending messages under the lock and then writes them with the lock released,
		/// so slow file or network I/O never blocks threads calling AddLogMessage. The local list
		/// is reused across passes.
		/// </summary>
		private static void ProductionThread()
		{
			List<string> list = new List<string>();
			while (enabled) {
				Thread.Sleep(500);
				list.Clear();
				lock (logMessageList) {
					if (logMessageList.Count > 0) {
						list.AddRange(logMessageList);
						logMessageList.Clear();
					}
				}
				// Skips file access entirely on passes with nothing queued.
				if (list.Count > 0) {
					WriteLogMessageList(list);
				}
			}
		}

		/// <summary>
		/// Rebuilt from the current clock on every read, so logging moves to a new year-month-day
		/// folder once the date changes.
		/// </summary>
		private static string logPath {
			get {
				string path;
				DateTime date = DateTime.Now;
				path = string.Format(@"\\fileserver.example\Products\CANcreate\Production\Logs\{0:0000}-{1:00}-{2:00}", date.Year, date.Month, date.Day);
				path = Settings.RemapServerPath(path);
				return path;
			}
		}

		/// <summary>
		/// Forced channel numbers are shown one-based: forceChannel 2 gives
		/// "&lt;machine&gt;-Chan3-&lt;root&gt;.txt", otherwise the name is
		/// "&lt;machine&gt;-&lt;root&gt;.txt".
		/// </summary>
		private static string logFileName {
			get {
				if (Connect.enableForceChannel)
					return string.Format("{0}-Chan{1}-{2}.txt", Environment.MachineName, Connect.forceChannel + 1, Settings.selectServerRoot);
				else
					return string.Format("{0}-{1}.txt", Environment.MachineName, Settings.selectServerRoot);
			}
		}

		private static string fullLogFilePath {
			get {
				return string.Format(@"{0}\{1}", logPath, logFileName);
			}
		}

		/// <summary>
		/// Appends the batch to the existing file instead of overwriting it. On any failure the
		/// batch is lost, because the thread already removed it from the queue.
		/// </summary>
		private static void WriteLogMessageList(List<string> messageList)
		{
			try {
				if (!Directory.Exists(logPath))
					Directory.CreateDirectory(logPath);
				using (StreamWriter writer = new StreamWriter(fullLogFilePath, true)) {
					for (int i = 0; i < messageList.Count; ++i)
						writer.WriteLine(messageList[i]);
					writer.Close();
				}
			}
			catch (Exception ex) {
				Console.WriteLine("Production.WriteLogMessage()");
				Console.WriteLine(ex.Message);
				// Only an unreachable network path turns production logging off; other errors are
				// printed and the next batch is tried again.
				if (ex.Message.StartsWith("The network path was not found.")) {
					Console.WriteLine("Production features disabled.");
					enabled = false;
				}
			}
		}

		/// <summary>
		/// Messages sent while logging is disabled are discarded, not kept for later.
		/// </summary>
		public static void AddLogMessage(string text)
		{
			if (!enabled)
				return;
			lock (logMessageList) {
				logMessageList.Add(text);
			}
		}

		/// <summary>
		/// string.Format throws if the format string refers to more arguments than are supplied.
		/// </summary>
		public static void AddLogMessage(string format, params object[] args)
		{
			AddLogMessage(string.Format(format, args));
		}
	}

	/// <summary>
	/// One entry from the part database, ordered by part number so the static list can be binary
	/// searched.
	/// </summary>
	public class PartInfo: IComparable<PartInfo>
	{
		static public readonly string databaseFileName = @"\\fileserver.example\Products\CANcreate\Production\Parts.xml";
		/// <summary>
		/// Kept sorted by partNumber through inserts in LoadParts; Get depends on that order.
		/// </summary>
		static public List<PartInfo> partInfoList = new List<PartInfo>();
		/// <summary>
		/// Last-write time of the database file recorded at the most recent successful load.
		/// </summary>
		static public DateTime databaseTime = default(DateTime);

		public string partNumber;
		public string customerPartNumber;
		public string customerName;
		public string moduleName;
		public string moduleRevision;
		public string moduleStatus;
		public string firmwareName;
		public string firmwareVersion;
		public string firmwareStatus;
		public string firmwareFile;
		public string drawingFile;
		public string designFile;
		public string scriptFile;
		public string description;
		public string category;
		public string firmwareCRC;
		public string designCRC;
		public string pendingDrawing;
		public bool hasCustomFirmware;

		/// <summary>
		/// Fills every field from the element Parse is currently positioned on. Path fields are
		/// then passed through RemapServerPath, and in test-module mode known generic script names
		/// are swapped for their "Test" counterparts.
		/// </summary>
		public void FromParse()
		{
			partNumber       = Parse.ReadString ("PartNumber");
			customerPartNumber = Parse.ReadString("CustomerPartNumber");
			customerName     = Parse.ReadString ("CustomerName");
			moduleName       = Parse.ReadString ("ModuleName");
			moduleRevision   = Parse.ReadString ("ModuleRevision");
			moduleStatus     = Parse.ReadString ("ModuleStatus");
			firmwareName     = Parse.ReadString ("FirmwareName");
			firmwareVersion  = Parse.ReadString ("FirmwareVersion");
			firmwareStatus   = Parse.ReadString ("FirmwareStatus");
			firmwareFile     = Parse.ReadString ("FirmwareFile");
			drawingFile      = Parse.ReadString ("DrawingFile");
			designFile       = Parse.ReadString ("DesignFile");
			scriptFile       = Parse.ReadString ("ScriptFile");
			description      = Parse.ReadString ("Description");
			category         = Parse.ReadString ("Category");
			firmwareCRC      = Parse.ReadString ("FirmwareCRC");
			designCRC        = Parse.ReadString ("DesignCRC");
			pendingDrawing   = Parse.ReadString ("PendingDrawing");
			hasCustomFirmware= Parse.ReadBoolean("CustomFirmware");
			firmwareFile     = Settings.RemapServerPath(firmwareFile);
			drawingFile      = Settings.RemapServerPath(drawingFile);
			designFile       = Settings.RemapServerPath(designFile);
			scriptFile       = Settings.RemapServerPath(scriptFile);
			pendingDrawing   = Settings.RemapServerPath(pendingDrawing);
			if (Settings.testModuleInScript) {
				scriptFile = scriptFile.Replace(@"PKU Generic 250 or 500.txt", @"PKU Generic Test 250 or 500.txt");
				scriptFile = scriptFile.Replace(@"PKU Generic 250 or 500 Blank EEPROM.txt", @"PKU Generic Test 250 or 500 Blank EEPROM.txt");
				scriptFile = scriptFile.Replace(@"PKU Generic 250 or 125.txt", @"PKU Generic Test 250 or 125.txt");
				scriptFile = scriptFile.Replace(@"PKU Generic 250 or 125 Blank EEPROM.txt", @"PKU Generic Test 250 or 125 Blank EEPROM.txt");
				scriptFile = scriptFile.Replace(@"482 Generic 250 or 500.txt", @"482 Generic Test 250 or 500.txt");
				scriptFile = scriptFile.Replace(@"482 Generic 250 or 125.txt", @"482 Generic Test 250 or 125.txt");
				scriptFile = scriptFile.Replace(@"482 Generic 250 or 500 Blank EEPROM.txt", @"482 Generic Test 250 or 500 Blank EEPROM.txt");
			}
		}

		/// <summary>
		/// Custom firmware shows the name alone; otherwise name and version are joined by a space,
		/// so "X" and "1.0" give "X 1.0".
		/// </summary>
		public string firmwareDescription {
			get {
				if (hasCustomFirmware)
					return firmwareName;
				else
					return string.Format("{0} {1}", firmwareName, firmwareVersion);
			}
		}

		/// <summary>
		/// A null target compares as greater, so this instance sorts before it.
		/// </summary>
		public int CompareTo(PartInfo target)
		{
			if (target == null)
				return -1;
			return partNumber.CompareTo(target.partNumber);
		}

		public override string ToString()
		{
			return partNumber;
		}

		/// <summary>
		/// Searches with a throwaway instance holding only the part number, because CompareTo looks
		/// at nothing else. If duplicates exist, any one of the matching entries may be returned.
		/// </summary>
		public static PartInfo Get(string partNumber)
		{
			PartInfo find = new PartInfo();
			find.partNumber = partNumber;
			int index = partInfoList.BinarySearch(find);
			if (index >= 0)
				return partInfoList[index];
			else
				return null;
		}

		//
		// Load Parts.xml from the server.
		// Returns true if the load was successful.
		//
		public static bool LoadParts(bool onlyIfNeeded = false)
		{
			// With onlyIfNeeded, an already loaded list is kept and the server is not read.
			if (onlyIfNeeded && partInfoList.Count > 0)
				return true;
			string fileName = Settings.RemapServerPath(PartInfo.databaseFileName);
			if (!Parse.ParseDocument(fileName))
				return false;
			PartInfo.databaseTime = File.GetLastWriteTime(fileName);
			// Cleared only after the document parsed, so a failed load keeps the previous list and
			// timestamp.
			partInfoList.Clear();
			Parse.ReadStartDocument();
			Parse.ReadStartElement("Parts");
			while (Parse.ReadStartElement("Part")) {
				PartInfo partInfo = new PartInfo();
				partInfo.FromParse();
				// A non-negative index means the part number already exists; inserting there
				// places the duplicate beside its match and keeps the list sorted. A negative
				// result's complement is the insertion point that keeps the order.
				int index = partInfoList.BinarySearch(partInfo);
				if (index >= 0) {
					ErrorForm.AddMessage("Production Warning: Duplicate part number: {0}", partInfo.partNumber);
					partInfoList.Insert(index, partInfo);
				}
				else
					partInfoList.Insert(~index, partInfo);
				Parse.ReadEndElement("Part");
			}
			Parse.ReadEndElement("Parts");
			return true;
		}

		/// <summary>
		/// Compares the given path against a fixed set of known firmware paths in order and returns
		/// the remapped replacement for the first match. Blank input or no match gives null. The
		/// 547CRM entries map Rev B to Rev D and Rev D back to Rev B.
		/// </summary>
		public static string GetAlternateFirmwarePath(string defaultFirmware)
		{
			if (string.IsNullOrWhiteSpace(defaultFirmware))
				return null;
			if (defaultFirmware.RightEquals(@"\Modules\482CRM\482CRM Rev B\Firmware\v2.7 revB\482CRM-FW-v2.7-revB.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Modules\482CRM\482CRM Rev D\Firmware\v2.10 revD\482CRM-FW-v2.10-revD.hex");
			if (defaultFirmware.RightEquals(@"\Modules\482CRM\482CRM Rev B\Firmware\v2.8 revB\482CRM-FW-v2.8-revB.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Modules\482CRM\482CRM Rev D\Firmware\v2.10 revD\482CRM-FW-v2.10-revD.hex");
			if (defaultFirmware.RightEquals(@"\Modules\482CRM\482CRM Rev B\Firmware\v2.9 revB\482CRM-FW-v2.9-revB.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Modules\482CRM\482CRM Rev D\Firmware\v2.10 revD\482CRM-FW-v2.10-revD.hex");
			if (defaultFirmware.RightEquals(@"\Projects\Lakeland Production\482 Config Folder\Calbedor\SmartRocker_V1_5.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Projects\Lakeland Production\482 Config Folder\Calbedor\SmartRocker_V1_6_Rev_D.hex");
			if (defaultFirmware.RightEquals(@"\Projects\Customer Specific Firmware\CustomerB\482CRM\482TV v2.7 revB BETA2 No5Bit.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Projects\Customer Specific Firmware\CustomerB\482CRM\482TV v2.8 revD.hex");
			if (defaultFirmware.RightEquals(@"\Projects\Customer Specific Firmware\Ixdedex\482CRM\482CRM v2.8 revB Ixdedex Specific With Boot.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Projects\Customer Specific Firmware\Ixdedex\482CRM\482CRM v2.8 revD Ixdedex Specific With Boot.hex");
			if (defaultFirmware.RightEquals(@"\Projects\Lakeland Production\482 Config Folder\CustomerC\482CRMCustCv1-0WithBoot.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Projects\Lakeland Production\482 Config Folder\CustomerC\482CRMCustCv1-1RevDWithBoot.hex");
			if (defaultFirmware.RightEquals(@"\Projects\Lakeland Production\482 Config Folder\CustomerC\482CRMCustCv1-1WithBoot.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Projects\Lakeland Production\482 Config Folder\CustomerC\482CRMCustCv1-1RevDWithBoot.hex");
			if (defaultFirmware.RightEquals(@"\Modules\531CRM\531CRM Rev B\Firmware\v2.6 revB\531CRM-FW-v2.6-revB.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Modules\531CRM\531CRM Rev D\Firmware\v2.10 revD\531CRM-FW-v2.10-revD.hex");
			if (defaultFirmware.RightEquals(@"\Modules\531CRM\531CRM Rev B\Firmware\v2.8 revB\531CRM-FW-v2.8-revB.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Modules\531CRM\531CRM Rev D\Firmware\v2.10 revD\531CRM-FW-v2.10-revD.hex");
			if (defaultFirmware.RightEquals(@"\modules\547CRM\547CRM Rev B\Firmware\v1.4 revB\547CRM-FW-v1.4-revB.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\modules\547CRM\547CRM Rev D\Firmware\v1.5 revD\547CRM-FW-v1.5-revD.hex");
			if (defaultFirmware.RightEquals(@"\modules\547CRM\547CRM Rev D\Firmware\v1.5 revD\547CRM-FW-v1.5-revD.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\modules\547CRM\547CRM Rev B\Firmware\v1.4 revB\547CRM-FW-v1.4-revB.hex");
			if (defaultFirmware.RightEquals(@"\Modules\616CRM\Firmware\v2.8 revB\616CRMWithBoot.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Modules\616CRM\Firmware\v2.10 revD\616CRMv2-10RevDWithBoot.hex");
			if (defaultFirmware.RightEquals(@"\Modules\616CRM\Firmware\v2.9 revB\616CRMv2-9WithBoot.hex"))
				return Settings.RemapServerPath(@"\\fileserver.example\Modules\616CRM\Firmware\v2.10 revD\616CRMv2-10RevDWithBoot.hex");
			return null;
		}

		/// <summary>
		/// True when "pending" appears anywhere in the drawing path, ignoring case, for example a
		/// file inside a "Pending" folder.
		/// </summary>
		public bool isDrawingFilePending {
			get
			{
				if (string.IsNullOrWhiteSpace(drawingFile))
					return false;
				string lower = drawingFile.ToLowerInvariant();
				if (lower.Contains("pending"))
					return true;
				return false;
			}
		}
	}
}
