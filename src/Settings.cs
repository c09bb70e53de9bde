/*
 * Holds application settings as static fields with built-in defaults, loaded from and saved to one
 * registry key under the current user. Init first sets path defaults under the startup folder and
 * then reads the registry over them; on first run it also creates a GUID and saves it. Each read
 * keeps the field's current value when the entry is missing or does not parse, so ReadRegistry
 * overrides only what is stored. Every value is written as a string, and the script file names are
 * stored as a numbered run of entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CANcreate
{
	/// <summary>
	/// User settings, kept in the registry under HKEY_CURRENT_USER\Software\CANcreate (Mono keeps
	/// that key in a file in the user's profile).
	/// </summary>
	static class Settings
	{
		/// <summary>
		/// Relative to HKEY_CURRENT_USER; every read and write opens this key afresh.
		/// </summary>
		public static string registryKey = @"Software\CANcreate";

		/// <summary>
		/// Given their defaults under Application.StartupPath in Init, before the registry is read.
		/// </summary>
		public static string logFileName;
		public static string messageLogFileName;
		public static string defaultMessageFile = "*.xml";
		public static string defaultPKUFile = "";
		public static string scriptBrowseFilter = "";
		public static string scriptPartNumber = "";
		public static string selectServerRoot = "Local";
		/// <summary>The local folder that stands for the file server's shares (see RemapServerPath).</summary>
		public static string serverRootFolder;
		public static bool openScriptView = false;
		public static bool testModuleInScript = false;
		public static bool canConnectStaticFolder = false;
		public static bool guidedTestHighBrightness = false;
		public static bool guidedTestInvertSwitches = false;
		public static bool showAllEndPoints = false;
		public static bool showAllLabels = false;
		public static bool autoSave = false;
		public static int autoSaveMinutes = 5;
		public static bool autoSaveBeforeRoute = false;
		public static bool autoSaveAfterRoute = false;
		public static bool addPageLabels = false;
		public static int addPageLabelsLines = 60;
		public static int simulatorStepsPerUpdate = 1;
		public static int maxUndo = 50;
		/// <summary>CAN bit rate in kbit/s.</summary>
		public static int connectionSpeed = 250;
		public static Guid guid = Guid.Empty;
		public static RecentlyUsed recentDesignFiles = new RecentlyUsed("");
		public static RecentlyUsed recentFlashFiles = new RecentlyUsed("");
		public static List<string> scriptFileNames = new List<string>();

		public static void Init()
		{
			// These must be set before ReadRegistry, which uses the current values as fallbacks.
			logFileName = Path.Combine(Application.StartupPath, "Log.txt");
			messageLogFileName = Path.Combine(Application.StartupPath, "MessageLog.txt");
			serverRootFolder = Path.Combine(Application.StartupPath, "Server");
			ReadRegistry();
			// An empty GUID after reading means none was stored or the stored one failed to parse;
			// a new one is made and saved at once, so later runs read it back.
			if (guid == Guid.Empty)
			{
				guid = Guid.NewGuid();
				WriteRegistry();
			}
		}

		public static void ReadRegistry()
		{
			logFileName = ReadRegistryString("LogFileName", logFileName);
			messageLogFileName = ReadRegistryString("MessageLogFileName", messageLogFileName);
			defaultMessageFile = ReadRegistryString("DefaultMessageFile", defaultMessageFile);
			defaultPKUFile = ReadRegistryString("DefaultPKUFile", defaultPKUFile);
			scriptBrowseFilter = ReadRegistryString("ScriptBrowseFilter", scriptBrowseFilter);
			scriptPartNumber = ReadRegistryString("ScriptPartNumber", scriptPartNumber);
			selectServerRoot = ReadRegistryString("SelectServerRoot", selectServerRoot);
			serverRootFolder = ReadRegistryString("ServerRootFolder", serverRootFolder);
			openScriptView = ReadRegistryBool("OpenScriptView", openScriptView);
			testModuleInScript = ReadRegistryBool("TestModuleInScript", testModuleInScript);
			canConnectStaticFolder = ReadRegistryBool("CanConnectStaticFolder", canConnectStaticFolder);
			guidedTestHighBrightness = ReadRegistryBool("GuidedTestHighBrightness", guidedTestHighBrightness);
			guidedTestInvertSwitches = ReadRegistryBool("GuidedTestInvertSwitches", guidedTestInvertSwitches);
			showAllEndPoints = ReadRegistryBool("ShowAllEndPoints", showAllEndPoints);
			showAllLabels = ReadRegistryBool("ShowAllLabels", showAllLabels);
			autoSave = ReadRegistryBool("AutoSave", autoSave);
			autoSaveMinutes = ReadRegistryInt("AutoSaveMinutes", autoSaveMinutes);
			autoSaveBeforeRoute = ReadRegistryBool("AutoSaveBeforeRoute", autoSaveBeforeRoute);
			autoSaveAfterRoute = ReadRegistryBool("AutoSaveAfterRoute", autoSaveAfterRoute);
			addPageLabels = ReadRegistryBool("AddPageLabels", addPageLabels);
			addPageLabelsLines = ReadRegistryInt("AddPageLabelsLines", addPageLabelsLines);
			// Clamped to at least 1, so a stored 0 or a negative value becomes 1.
			simulatorStepsPerUpdate = Math.Max(1, ReadRegistryInt("SimulatorStepsPerUpdate", simulatorStepsPerUpdate));
			maxUndo = Math.Max(1, ReadRegistryInt("MaxUndo", maxUndo));
			connectionSpeed = ReadRegistryInt("ConnectionSpeed", connectionSpeed);
			// On failure TryParse sets guid to Guid.Empty, which is the value Init checks for.
			Guid.TryParse(ReadRegistryString("Guid", ""), out guid);
			recentDesignFiles.FromRegistry("RecentDesignFile");
			recentFlashFiles.FromRegistry("RecentFlashFile");
			// Cleared first so that reading again does not duplicate entries.
			scriptFileNames.Clear();
			// Reads ScriptFileName0, ScriptFileName1 and so on until the first missing index.
			// Because Count grows with each add, a gap ends the list: ScriptFileName0 and
			// ScriptFileName2 without 1 load only the first.
			for (string name; (name = ReadRegistryString("ScriptFileName" + scriptFileNames.Count, null)) != null; )
				scriptFileNames.Add(name);
		}

		public static void WriteRegistry()
		{
			WriteRegistryString("LogFileName", logFileName);
			WriteRegistryString("MessageLogFileName", messageLogFileName);
			WriteRegistryString("DefaultMessageFile", defaultMessageFile);
			WriteRegistryString("DefaultPKUFile", defaultPKUFile);
			WriteRegistryString("ScriptBrowseFilter", scriptBrowseFilter);
			WriteRegistryString("ScriptPartNumber", scriptPartNumber);
			WriteRegistryString("SelectServerRoot", selectServerRoot);
			WriteRegistryString("ServerRootFolder", serverRootFolder);
			// Booleans and integers are stored as their ToString text, which ReadRegistryBool and
			// ReadRegistryInt parse back.
			WriteRegistryString("OpenScriptView", openScriptView.ToString());
			WriteRegistryString("TestModuleInScript", testModuleInScript.ToString());
			WriteRegistryString("CanConnectStaticFolder", canConnectStaticFolder.ToString());
			WriteRegistryString("GuidedTestHighBrightness", guidedTestHighBrightness.ToString());
			WriteRegistryString("GuidedTestInvertSwitches", guidedTestInvertSwitches.ToString());
			WriteRegistryString("ShowAllEndPoints", showAllEndPoints.ToString());
			WriteRegistryString("ShowAllLabels", showAllLabels.ToString());
			WriteRegistryString("AutoSave", autoSave.ToString());
			WriteRegistryString("AutoSaveMinutes", autoSaveMinutes.ToString());
			WriteRegistryString("AutoSaveBeforeRoute", autoSaveBeforeRoute.ToString());
			WriteRegistryString("AutoSaveAfterRoute", autoSaveAfterRoute.ToString());
			WriteRegistryString("AddPageLabels", addPageLabels.ToString());
			WriteRegistryString("AddPageLabelsLines", addPageLabelsLines.ToString());
			WriteRegistryString("SimulatorStepsPerUpdate", simulatorStepsPerUpdate.ToString());
			WriteRegistryString("MaxUndo", maxUndo.ToString());
			WriteRegistryString("ConnectionSpeed", connectionSpeed.ToString());
			WriteRegistryString("Guid", guid.ToString());
			recentDesignFiles.ToRegistry("RecentDesignFile");
			recentFlashFiles.ToRegistry("RecentFlashFile");
			// Writes ScriptFileName0 upward without gaps, which is the form ReadRegistry stops at.
			for (int i = 0; i < scriptFileNames.Count; i++)
				WriteRegistryString("ScriptFileName" + i, scriptFileNames[i]);
		}

		public static string ReadRegistryString(string name, string defaultValue)
		{
			// OpenSubKey opens the key read-only and returns null when it does not exist yet, as
			// on first run; the using statement releases the handle after each single read.
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey))
			{
				if (key == null) return defaultValue;
				object value = key.GetValue(name);
				// Any stored value type is converted to text with ToString.
				return (value == null) ? defaultValue : value.ToString();
			}
		}

		public static void WriteRegistryString(string name, string value)
		{
			// CreateSubKey opens the key for writing and creates it when it is missing.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKey))
			{
				// A null value is stored as an empty string, because SetValue does not accept
				// null.
				key.SetValue(name, value ?? "");
			}
		}

		static bool ReadRegistryBool(string name, bool defaultValue)
		{
			bool value;
			// A missing entry passes null to TryParse, which fails and returns the default; "True"
			// and "false" parse whatever their case.
			return bool.TryParse(ReadRegistryString(name, null), out value) ? value : defaultValue;
		}

		static int ReadRegistryInt(string name, int defaultValue)
		{
			int value;
			// A missing entry, a non-numeric one or one outside the int range gives the default.
			return int.TryParse(ReadRegistryString(name, null), out value) ? value : defaultValue;
		}

		/// <summary>
		/// Maps a path on the file server's shares ("\\server\share\rest") to the same rest under
		/// serverRootFolder, so nothing reaches for a network share. Other paths are returned as
		/// they are.
		/// </summary>
		public static string RemapServerPath(string path)
		{
			// Only paths beginning with two backslashes are remapped.
			if (path == null || !path.StartsWith(@"\\")) return path;
			// Finds the backslash that ends the host name; starting the search at 2 skips the
			// leading pair. For \\srv\share\a.txt, hostEnd is 5 and the result is serverRootFolder
			// + \share\a.txt.
			int hostEnd = path.IndexOf('\\', 2);
			// A bare \\host with no further backslash maps to the root folder itself.
			if (hostEnd < 0) return serverRootFolder;
			return serverRootFolder + path.Substring(hostEnd);
		}
	}
}
