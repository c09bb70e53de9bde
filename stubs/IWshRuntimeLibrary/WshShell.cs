// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary), used by
// src/ShortcutManager.cs to make desktop shortcuts. There is no COM here: a shortcut's Save writes
// its fields as "Name=value" lines to the file it names. Only the members ShortcutManager.cs calls.
using System.IO;

namespace IWshRuntimeLibrary
{
	public interface WshShell { }

	public interface IWshShell3 : WshShell
	{
		object CreateShortcut(string pathLink);
	}

	public interface IWshShortcut
	{
		string TargetPath { get; set; }
		int WindowStyle { get; set; }
		string Description { get; set; }
		string WorkingDirectory { get; set; }
		void Save();
	}

	public class WshShellClass : IWshShell3
	{
		public object CreateShortcut(string pathLink) { return new WshShortcut(pathLink); }
	}

	class WshShortcut : IWshShortcut
	{
		readonly string fullName;
		public string TargetPath { get; set; }
		public int WindowStyle { get; set; }
		public string Description { get; set; }
		public string WorkingDirectory { get; set; }

		public WshShortcut(string fullName) { this.fullName = fullName; }

		public void Save()
		{
			File.WriteAllLines(fullName, new[] {
				"TargetPath=" + TargetPath, "WindowStyle=" + WindowStyle,
				"Description=" + Description, "WorkingDirectory=" + WorkingDirectory });
		}
	}
}
