/*
 * Holds application-wide state as static fields: open form instances, the drawing tool mode and
 * part placement settings, and log pagination counters. It also supplies small helpers used across
 * the program. Its parsers return 0 instead of throwing, and the version helpers read the
 * executing assembly. The log writers append to Settings.logFileName, mirror each line to the
 * production log and insert centered page labels through CountLines. Its file and process helpers
 * swallow their errors, and the numeric helpers clamp, interpolate and build masks.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace CANcreate {
	internal static class Global {
		public const string serverPath = @"\\files.example\share";
		public static MessageForm messageForm = null;
		public static TerminalForm terminalForm = null;
		public static MessageLogForm messageLogForm = null;
		public static ModuleWICDForm moduleWICDForm = null;
		public static ModuleVPCForm moduleVPCForm = null;
		public static TraceForm traceForm = null;
		public static ModuleBLEForm moduleBLEForm = null;
		public static ModuleDesignerForm modulePKUForm = null;
		public static ModuleProgramForm moduleProgramForm = null;
		public static ModuleHubForm moduleHubForm = null;
		public static ModuleBatchForm moduleBatchForm = null;
		public static CanPlayerForm canPlayerForm = null;
		public static ModuleSwitchForm modulePKRForm = null;
		public static ModulePKP485Form modulePKP485Form = null;
		public static ModuleCRMForm moduleCRMForm = null;
		public static ModuleCANopenForm moduleCANopenForm = null;
		public static ModuleTestForm moduleTestForm = null;
		public static ModuleDorreviaForm moduleDorreviaForm = null;
		public static ModuleNMEAForm moduleNMEAForm = null;
		public static ModuleDisplayForm moduleDisplayForm = null;
		public static Module632MIPForm moduleMIPForm = null;
		public static BatchMappingForm batchMappingForm = null;
		public static Module publishModule = Module.Module516CAND;
		public static bool autoIncrementWires = false;
		public static bool showSimulateError = false;
		public static bool isXnaInstalled = false;

		/// <summary>
		/// Backing field for toolMode; assigning it directly skips the main form updates done by
		/// the setter.
		/// </summary>
		static ToolMode	saveToolMode = ToolMode.Select;
		public static BasePart selectedPart = null;
		public static int placePartRotation = 0;
		public static bool placePartFlip = false;
		/// <summary>
		/// Shared by both log writers, so only the first failed log write shows a message box;
		/// later failures go to AddMessage only.
		/// </summary>
		static bool firstLogError = true;

		// pagination
		public static int logFileLines = 0;
		public static int logFilePage = 0;

		/// <summary>
		/// Shared by StartStopwatch and StopStopwatch, so nested timings restart the same watch.
		/// </summary>
		static Stopwatch debugStopwatch = new Stopwatch();

		public static bool MaximizeNewDocForm() {
			// if any current child form is maximized, return true
			// if other child forms exist, return false
			// otherwise, return true only if mainForm is maximized
			if (Program.mainForm.MdiChildren != null) {
				foreach (Form childForm in Program.mainForm.MdiChildren) {
					// Every MDI child is cast to DocForm, so the loop assumes all children are
					// document forms.
					DocForm docForm = (DocForm)childForm;
					if (docForm.WindowState == FormWindowState.Maximized) {
						return true;
					}
				}
				if (Program.mainForm.MdiChildren.Length > 0) {
					return false;
				}
			}
			return Program.mainForm.WindowState == FormWindowState.Maximized;
		}

		public static bool Init() {
			Settings.Init();
			return Database.LoadDatabase();
		}

		// useful properties
		public static string ApplicationPath { get { return Path.GetDirectoryName(Application.ExecutablePath); } }

		/// <summary>
		/// Clamps percent to 0..100 and returns early when unchanged. Otherwise it steps the bar
		/// one past the target and back down, so 42 is set as 43 then 42. At 100 there is no room
		/// above, so Maximum is raised to 101 for the extra step and then restored, because Value
		/// may not exceed Maximum.
		/// </summary>
		public static void SetProgressBarFast(ProgressBar progressBar, int percent) {
			percent = Math.Max(0, Math.Min(100, percent));
			if (progressBar.Value == percent) return;
			if (percent < 100) {
				progressBar.Value = percent + 1;
				progressBar.Value = percent;
			}
			else {
				progressBar.Maximum = 101;
				progressBar.Value = 101;
				progressBar.Value = 100;
				progressBar.Maximum = 100;
			}
		}

		/// <summary>
		/// Calls to this and the other Conditional("DEBUG") methods, argument expressions included,
		/// are removed when DEBUG is not defined.
		/// </summary>
		[Conditional("DEBUG")]
		public static void WriteDebug(string format, params Object[] args) {
		}

		[Conditional("DEBUG")]
		public static void WriteDebug(string text) {
			DateTime now = DateTime.Now;
			string s = string.Format("{0:00}.{1:000} [{2}] - {3}", now.Second, now.Millisecond, Thread.CurrentThread.Name, text);
		}

		public static void WriteStackTrace() {
			StackTrace stackTrace = new StackTrace();
			System.Diagnostics.StackFrame[] frames = stackTrace.GetFrames();
			foreach (System.Diagnostics.StackFrame frame in frames) {
			}
		}

		/// <summary>
		/// Appends to Debug.txt in the current directory, or recreates it when append is false.
		/// Write errors are ignored, and show opens the file afterwards through ShowFile.
		/// </summary>
		[Conditional("DEBUG")]
		public static void WriteDebugFile(string text, bool append = true, bool show = false) { 
			try {
				FileStream fileStream = new FileStream("Debug.txt", append ? FileMode.Append : FileMode.Create, FileAccess.Write);
				TextWriter writer = new StreamWriter(fileStream);
				writer.WriteLine(text);
				writer.Close();
				fileStream.Close();
			}
			catch { }
			if (show) {
				ShowFile("Debug.txt");
			}
		}

		/// <summary>
		/// Overwrites debug.txt in the temp folder with the text and opens it in Notepad; any
		/// failure is ignored.
		/// </summary>
		public static void DebugString(string text) { 
			try {
				string path = Path.GetTempPath() + @"\debug.txt";
				FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
				TextWriter writer = new StreamWriter(fileStream);
				writer.Write(text);
				writer.Close();
				fileStream.Close();
				Process.Start("notepad.exe", path);
			}
			catch (Exception) { }
		}

		public static ToolMode	toolMode {
			get { return saveToolMode; }
			// The value is stored before the main form is updated, so the getter already returns
			// the new mode during those calls. The part selector is visible only in DrawPart mode.
			set {
				saveToolMode = value;
				Program.mainForm.UpdateSelection();
				if (saveToolMode == ToolMode.DrawPart) {
					Program.mainForm.ShowPartSelector();
				}
				else {
					Program.mainForm.HidePartSelector();
				}
			}
		}

		public static int placePart { get { return Program.mainForm.GetSelectedPart(); } }

		// convert  string to integer; 0 on error
		public static int Atoi(string text) {
			if (string.IsNullOrWhiteSpace(text)) {
				return 0;
			}
			int value = 0;
			int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		// convert  string to int64; 0 on error
		public static Int64 Atol(string text) {
			if (string.IsNullOrWhiteSpace(text)) {
				return 0L;
			}
			Int64 value = 0L;
			Int64.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		// convert  string to float; 0.0 on error
		public static float Atof(string text) {
			if (string.IsNullOrWhiteSpace(text)) {
				return 0f;
			}
			float value = 0f;
			float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return value;
		}

		// convert  string to unsigned integer; 0 on error
		public static UInt32 AtoUInt32(string text) {
			if (string.IsNullOrWhiteSpace(text)) {
				return 0;
			}
			UInt32 value = 0;
			UInt32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		// convert  hexadecimal string to uint32; 0 on error
		public static UInt32 Hextoi(string text) {
			if (string.IsNullOrWhiteSpace(text)) {
				return 0;
			}
			UInt32 value = 0;
			try {
				value = Convert.ToUInt32(text, 16);
			}
			catch {
			}
			return value;
		}

		public static Version GetVersion() {
			return Assembly.GetExecutingAssembly().GetName().Version;
		}

		/// <summary>
		/// Reads the first line of Build.ini beside the executable. A missing file or a non-numeric
		/// line falls back to a fixed number.
		/// </summary>
		public static int GetBuildNumber() {
			try {
				StreamReader reader = new StreamReader(ApplicationPath + @"\Build.ini");
				int result = int.Parse(reader.ReadLine());
				reader.Close();
				return result;
			}
			catch {
				return 3085;
			}
		}

		/// <summary>
		/// The third shown part is Version.Revision, not Version.Build, so assembly version 2.3.x.7
		/// shows as v2.3.7.
		/// </summary>
		public static string GetVersionString(bool includeBuild=true) {
			Version version = GetVersion();
			if (includeBuild) {
				return string.Format("v{0}.{1}.{2}   Build {3}", version.Major, version.Minor, version.Revision, GetBuildNumber());
			}
			else {
				return string.Format("v{0}.{1}.{2}", version.Major, version.Minor, version.Revision);
			}
		}

		// convert major, minor, revision to bit mask for simple error checking
		public static int GetVersionCode() {
			Version version = GetVersion();
			return (version.Major << 20) ^ (version.Minor << 10) ^ version.Revision;
		}

		// return a mask for a number of bits
		public static int CreateBitMask(int bits) {
			int result = 0;
			for (int i = 0; i < bits; i++) {
				result |= 1 << i;
			}
			return result;
		}

		// return true if the label is in the form Array[index]
		public static bool IsArray(string label, out int index, out string variable) {
			index = 0;
			variable = label;
			if (label.Length < 4) {
				return false;
			}
			if (label[label.Length - 1] != ']') {
				return false;
			}
			int scale = 1;
			for (int i = label.Length - 2; i > 0; i--) {
				char c = label[i];
				if (c == '[') {
					if (i == label.Length - 2) return false;
					variable = label.Substring(0, i);
					return true;
				}
				else if (c >= '0' && c <= '9') {
					index += (c - '0') * scale;
					scale *= 10;
				}
				else return false;
			}
			return false;
		}

		/// <summary>
		/// Starts the file through its associated program. Failures are reported in a message box
		/// only when showErrorMessage is true.
		/// </summary>
		public static void ShowFile(string fileName, bool showErrorMessage=false) {
			ProcessStartInfo psi = new ProcessStartInfo(fileName);
			Process process = new Process();
			process.StartInfo = psi;
			try {
				process.Start();
			}
			catch (Exception ex) {
				if (showErrorMessage) {
					MessageBox.Show(string.Format("Opening {0}:\n\n{1}", fileName, ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Opens Explorer on the file's folder with the file selected; a path that does not exist
		/// is ignored.
		/// </summary>
		public static void SelectFile(string filePath) {
			if (!File.Exists(filePath)) return;
			string argument = @"/select,""" + filePath + @"""";
			Process.Start("explorer.exe", argument);
		}

		public static void AddMessage(string text) {
		}

		public static void AddMessage(string format, params Object[] args) {
			AddMessage(string.Format(format, args));
		}

		public static void ShowErrorWindow(string message) {
			MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Prefixes month-day-two-digit-year and 24-hour time, each field zero-padded to two
		/// digits, followed by " :: ".
		/// </summary>
		public static string AddTimeStamp(string text) {
			DateTime now = DateTime.Now;
			StringBuilder builder = new StringBuilder();
			builder.AppendFormat("{0:00}-{1:00}-{2:00} {3:00}:{4:00}:{5:00} :: ", now.Month, now.Day, now.Year % 100, now.Hour, now.Minute, now.Second);
			builder.Append(text);
			return builder.ToString();
		}

		/// <summary>
		/// Appends a timestamped line, creating the file if needed. It then counts the line for
		/// pagination and copies it to the production log. Returns false for null text or a write
		/// failure.
		/// </summary>
		public static bool WriteLog(string text) {
			if (text == null) return false;
			try {
				text = AddTimeStamp(text);
				using (StreamWriter writer = new StreamWriter(Settings.logFileName, true)) {
					writer.WriteLine(text);
					writer.Close();
				}
				CountLines(text);
				Production.AddLogMessage(text);
				return true;
			}
			catch (Exception ex) {
				if (firstLogError) {
					firstLogError = false;
					MessageBox.Show(ex.Message, "Error Writing Log File", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				AddMessage("Error writing log file:");
				AddMessage(ex.Message);
				return false;
			}
		}

		public static bool WriteLog(string format, params Object[] args) {
			return WriteLog(string.Format(format, args));
		}

		/// <summary>
		/// The file line carries no timestamp, but the production log copy does. CountLines passes
		/// countLines false for its own blank and label lines, so they are not counted and cannot
		/// trigger another page label.
		/// </summary>
		public static bool WriteLogNoTime(string text, bool countLines=true) {
			if (text == null) return false;
			try {
				using (StreamWriter writer = new StreamWriter(Settings.logFileName, true)) {
					writer.WriteLine(text);
					writer.Close();
				}
				if (countLines) CountLines(text);
				Production.AddLogMessage(AddTimeStamp(text));
				return true;
			}
			catch (Exception ex) {
				if (firstLogError) {
					firstLogError = false;
					MessageBox.Show(ex.Message, "Error Writing Log File", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				AddMessage("Error writing log file:");
				AddMessage(ex.Message);
				return false;
			}
		}

		// add to the production log only when production is enabled
		public static bool ProductionLog(string text) {
			if (string.IsNullOrWhiteSpace(text)) {
				return false;
			}
			if (!Production.enabled) {
				return false;
			}
			Production.AddLogMessage(AddTimeStamp(text));
			return true;
		}

		public static bool ProductionLog(string format, params Object[] args) {
			return ProductionLog(string.Format(format, args));
		}

		public static void ResetPage() {
			logFileLines = 0;
			logFilePage = 0;
		}

		/// <summary>
		/// Counts one line per entry and a second for text over 100 characters. When the count
		/// reaches Settings.addPageLabelsLines, it writes a blank line and a "Page n" label
		/// centered in 100 columns. "Page 3" has 6 characters and gets (100-6)/2 = 47 leading
		/// spaces. The counter is reset before those writes.
		/// </summary>
		public static void CountLines(string text) {
			if (!Settings.addPageLabels) return;
			logFileLines++;
			if (text.Length > 100) logFileLines++;
			if (logFileLines < Settings.addPageLabelsLines) return;
			logFileLines = 0;
			Global.WriteLogNoTime("", false);				// blank line to avoid page overlap
			StringBuilder pageString = new StringBuilder();
			logFilePage++;
			pageString.AppendFormat("Page {0}", logFilePage);
			// center the page
			int indenting = Math.Max(0, (100 - pageString.Length) / 2);
			for (int i = 0; i < indenting; i++) {
				pageString.Insert(0, ' ');
			}
			Global.WriteLogNoTime(pageString.ToString(), false);
		}

		[Conditional("DEBUG")]
		public static void StartStopwatch() {
			debugStopwatch.Restart();
		}

		[Conditional("DEBUG")]
		public static void StopStopwatch(string text) {
			debugStopwatch.Stop();
		}

		[Conditional("DEBUG")]
		public static void StopStopwatch(string format, params Object[] args) {
		}

		public static bool isShiftPressed { get { return (Control.ModifierKeys & Keys.Shift) != 0; } }

		// increment the digits of a string, like "A1" to "A2" or "19" to "20"
		public static string IncrementString(string text) {
			if (string.IsNullOrWhiteSpace(text)) {
				return "1";
			}
			// A non-digit is copied as is and the carry passes on to the left, so "1-9" becomes
			// "2-0".
			StringBuilder buffer = new StringBuilder(text);
			bool carry = true;
			// Index of the leftmost 9 turned to 0 so far; the new digit is inserted there.
			int firstDigit = 0;
			for (int i = buffer.Length - 1; i >= 0 && carry; i--) {
				char c = buffer[i];
				if (c >= '0' && c <= '9') {
					if (c == '9') {
						c = '0';
						firstDigit = i;
					}
					else {
						c++;
						carry = false;
					}
				}
				buffer[i] = c;
			}
			// A carry left over after every digit has been set to 0 adds a new digit before the
			// first of them, for example "99" to "100" and "A9" to "A10".
			if (carry) {
				buffer.Insert(firstDigit, '1');
			}
			return buffer.ToString();
		}

		/// <summary>
		/// Overwrites CrashReport.txt in the current directory with a header, the local time, the
		/// version with build and the message, then opens it. Any failure is ignored.
		/// </summary>
		public static void WriteCrashReport(string message) {
			try {
				string path = "CrashReport.txt";
				DateTime now = DateTime.Now;
				FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
				TextWriter writer = new StreamWriter(fileStream);
				writer.WriteLine("Sorry, CANcreate has crashed!");
				writer.WriteLine("");
				writer.WriteLine("Please send this report to support@vendor.example");
				writer.WriteLine("");
				writer.WriteLine(now.ToLongDateString() + "  " + now.ToLongTimeString());
				writer.WriteLine("CANcreate " + GetVersionString(true));
				writer.WriteLine(message);
				writer.Close();
				fileStream.Close();
				Global.ShowFile(path);
			}
			catch { }
		}


		/// <summary>
		/// Throws only in DEBUG builds; elsewhere the call is removed and execution continues.
		/// </summary>
		[Conditional("DEBUG")]
		public static void ThrowDebugException(string message) {
			throw new Exception(message);
		}

		// check to see if the current string ends with another string, ignoring differences in case
		public static bool RightEquals(this string text, string value) {
			if (text.Length < value.Length) return false;
			string substring = text.Substring(text.Length - value.Length, value.Length);
			return substring.Equals(value, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Bounds default to 0..1. When min exceeds max, min wins, so Clamp(5, 10, 3) returns 10.
		/// </summary>
		public static int Clamp(int value, int min = 0, int max = 1) {
			return (Math.Max(min, Math.Min(max, value)));
		}

		public static float Clamp(float value, float min = 0.0f, float max = 1.0f) {
			return (Math.Max(min, Math.Min(max, value)));
		}

		/// <summary>
		/// Always creates a new hub form, closing and disposing any existing one first, and shows
		/// it owned by the main form.
		/// </summary>
		public static void OpenModuleHubForm() {
			if (moduleHubForm != null) {
				moduleHubForm.Close();
				moduleHubForm.Dispose();
				moduleHubForm = null;
			}
			moduleHubForm = new ModuleHubForm();
			moduleHubForm.Show(Program.mainForm);
		}

		/// <summary>
		/// Any exception from CheckAssembly.TestXna is treated as unavailable and gives false.
		/// </summary>
		public static bool TestXna() {
			try {
				CheckAssembly.TestXna();
				return true;
			}
			catch (Exception) {
			}
			return false;
		}

		/// <summary>
		/// Numbers days from Sunday as 0, as DayOfWeek does. Any index outside 0..6 also gives
		/// "Sun".
		/// </summary>
		public static string GetWeekdayText(int index) {
			switch (index) {
				case 0:
				default:
					return "Sun";
				case 1:
					return "Mon";
				case 2:
					return "Tue";
				case 3:
					return "Wed";
				case 4:
					return "Thr";
				case 5:
					return "Fri";
				case 6:
					return "Sat";
			}
		}

		/// <summary>
		/// The scalar is clamped to 0..1, so the result never leaves the range between the two
		/// values. Math.Round rounds halves to even, so Lerp(0, 5, 0.5) gives 2, not 3.
		/// </summary>
		public static int Lerp(int value0, int value1, float scalar) {
			scalar = Global.Clamp(scalar, 0.0f, 1.0f);
			return (value0 + (int)Math.Round((value1 - value0) * scalar));
		}

		/// <summary>
		/// Clamped like the integer version, but the result is not rounded.
		/// </summary>
		public static float Lerp(float value0, float value1, float scalar) {
			scalar = Global.Clamp(scalar, 0.0f, 1.0f);
			return (value0 + (value1 - value0) * scalar);
		}
	}
}
