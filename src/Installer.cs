using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CANcreate
{
	static class Installer
	{
		/// <summary>
		/// Static mode uses a fixed folder; otherwise it uses the folder beside the executable,
		/// which is also the copy source.
		/// </summary>
		public static string canConnectFolder {
			get {
				if (Settings.canConnectStaticFolder)
					return "C:\\ZalleTro";
				return Application.StartupPath + "\\CANconnect";
			}
		} // canConnectFolder

		/// <summary>
		/// Returns true only when an install ran and succeeded. Any missing or differing file
		/// triggers a full reinstall of every file.
		/// </summary>
		public static bool CheckForUpdate() {
			if (!Settings.canConnectStaticFolder)
				return false;

			// Check for the first use
			if (!Directory.Exists(canConnectFolder))
				return Install();

			// The manifest must be rebuilt before the loop, because fileList is shared and
			// persists between calls.
			CreateManifest();

			// See if any files need to be updated
			foreach (ManifestFile mf in fileList) {
				if (!File.Exists(mf.target))
					return Install();
				FileInfo fiSource = new FileInfo(mf.source);
				FileInfo fiTarget = new FileInfo(mf.target);
				if (!FilesAreEqual(fiSource, fiTarget))
					return Install();
			} // foreach
			return false;
		} // CheckForUpdate

		public static void ShowErrorMessage(string message) {
			MessageBox.Show(message, "CANconnect Install Error",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		} // ShowErrorMessage

		public static bool Install() {
			// Check CANconnect files in the local directory against the static location
			// Verify if any [new] files are out of date
			if (!Settings.canConnectStaticFolder)
				return false;

			if (!CreateFolder(canConnectFolder))
				return false;
			// The User folder is created but not listed in the manifest, so its contents are never
			// overwritten.
			if (!CreateFolder(canConnectFolder + "\\User"))
				return false;

			CreateManifest();

			// Copy missing or out of date files
			foreach (ManifestFile mf in fileList) {
				// Stops at the first failed copy, leaving the files copied so far in place and
				// skipping shortcut creation.
				if (!CopyFile(mf.source, mf.target))
					return false;
			} // foreach

			// Check if Shortcuts need to be created
			ShortcutManager.Run(true);

			return true;
		} // Install

		// CreateFolder - Creates a folder on disk
		//		Returns true on success
		//		Returns false on failure
		public static bool CreateFolder(string path) {
			try {
				if (!Directory.Exists(path))
					Directory.CreateDirectory(path);
			} catch (Exception e) {
				ShowErrorMessage(string.Format("Unable to create folder {0}:\n\n{1}", path, e.Message));
				return false;
			} // catch
			return true;
		} // CreateFolder

		// CopyFile - Copies a single file to disk
		//		Returns true on success
		//		Returns false on failure
		public static bool CopyFile(string source, string target) {
			try {
				// Overwrites without comparing, so every manifest file is copied on each install.
				File.Copy(source, target, true);
			} catch (Exception ex) {
				ShowErrorMessage(string.Format("Unable to copy file \"{0}\":\n\n{1}", source, ex.Message));
				return false;
			} // catch
			return true;
		} // CopyFile

		// CreateManifest - Creates a list of files that need to be copied from the local folder
		private static List<ManifestFile> fileList = new List<ManifestFile>();
		public static void CreateManifest() {
			fileList.Clear();
			// Only top-level files are listed. Subfolders of the source are not copied.
			string[] filenames = Directory.GetFiles(Application.StartupPath + "\\CANconnect");
			foreach (string filename in filenames) {
				fileList.Add(new ManifestFile(Path.GetFileName(filename)));
			} // foreach
		} // CreateManifest

		// FilesAreEqual - Compares two files and returns true if they are the same
		private static bool FilesAreEqual(FileInfo first, FileInfo second) {
			if (first.Length != second.Length)
				return false;

			// Same path means same file, so no read is needed.
			if (first.FullName == second.FullName)
				return true;

			try {
				// Reads in 8-byte chunks. For example, 20 bytes take 3 iterations, and the last
				// chunk keeps stale trailing bytes from the previous read in both buffers.
				int iterations = (int)Math.Ceiling((double)first.Length / (double)BYTES_TO_READ);

				using (FileStream fsFirst = first.OpenRead()) {
					using (FileStream fsSecond = second.OpenRead()) {

						byte[] one = new byte[BYTES_TO_READ];
						byte[] two = new byte[BYTES_TO_READ];

						for (int i = 0; i < iterations; i++) {
							fsFirst.Read(one, 0, BYTES_TO_READ);
							fsSecond.Read(two, 0, BYTES_TO_READ);

							if (BitConverter.ToInt64(one, 0) != BitConverter.ToInt64(two, 0))
								return false;
						} // for
					} // using
				} // using
			} catch {
				// Any read failure counts as a difference, which leads to a reinstall.
				return false;
			} // try
			return true;
		} // FilesAreEqual

		private const int BYTES_TO_READ = 8;
	} // Installer class

	class ManifestFile
	{
		public string source;
		public string target;

		public ManifestFile(string source, string target) {
			this.source = source;
			this.target = target;
		} // New ManifestFile
		public ManifestFile(string file) {
			this.source = Application.StartupPath + "\\CANconnect\\" + file;
			this.target = Installer.canConnectFolder + "\\" + file;
		} // New ManifestFile
	} // ManifestFile class
} // CANcreate namespace
