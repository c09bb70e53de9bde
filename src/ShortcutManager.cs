/*
 * Replaces the desktop shortcuts for the installed programs: Run deletes any of four known .lnk
 * files from the current user's desktop, then creates new CANconnect and PKP485 shortcuts through
 * the Windows Script Host COM library, pointing at Installer.canConnectFolder. No step throws to
 * the caller; each catches its exception, records the message with ErrorForm.AddMessage and
 * returns false, and Run only summarises the outcome in a message box.
 */
using System;
using System.Windows.Forms;
using System.IO;

using IWshRuntimeLibrary;

namespace CANcreate
{
    class ShortcutManager
    {
        public static void Run(bool quiet = false)
        {
            // Cleaning runs first, so the CANconnect and PKP485 links it deletes are then created
            // fresh below.
            bool shortcutsRemoved = CleanShortcuts();

            bool success = true;

            if (!CreateCANconnectShortcut())
            {
                success = false;
            }

            if (!CreatePKP485Shortcut())
            {
                success = false;
            }

            // success is true only if both shortcuts were created; with one failure the box
            // reports only the removal, and with nothing removed and a failure no box is shown,
            // leaving only the ErrorForm messages.
            if (shortcutsRemoved || success)
            {
                string message = "";
                if (shortcutsRemoved)
                {
                    message += "Old shortcuts removed.";
                }
                if (success)
                {
                    if (message != "")
                    {
                        message += "\n\n";
                    }
                    message += "New shortcuts created.";
                }

                // quiet hides only the box; shortcuts are still removed and created.
                if (!quiet)
                {
                    MessageBox.Show(message, "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        public static bool CreateCANconnectShortcut()
        {
            try
            {
                // Create shortcut for CANconnect
                WshShell shell = new WshShellClass();

                string linkFileName = "CANconnect.lnk";
                string shortcutLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + linkFileName;

                // The shortcut object lives in memory until Save below writes the .lnk file.
                IWshShortcut shortcut = ((IWshShell3)shell).CreateShortcut(shortcutLocation) as IWshShortcut;
                shortcut.TargetPath = Installer.canConnectFolder + "\\CANconnect.exe";
                shortcut.WindowStyle = 1;
                shortcut.Description = "CANconnect";
                // Working directory is the install folder, so the program starts there rather than
                // on the desktop.
                shortcut.WorkingDirectory = Installer.canConnectFolder;
                shortcut.Save();

                return true;
            }
            catch (Exception e)
            {
                ErrorForm.AddMessage("Error creating CANconnect shortcut:");
                ErrorForm.AddMessage(e.Message);

                return false;
            }
        }

        public static bool CreatePKP485Shortcut()
        {
            try
            {
                // Create shortcut for PKP485
                WshShell shell = new WshShellClass();

                string linkFileName = "PKP485.lnk";
                string shortcutLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + linkFileName;

                IWshShortcut shortcut = ((IWshShell3)shell).CreateShortcut(shortcutLocation) as IWshShortcut;
                shortcut.TargetPath = Installer.canConnectFolder + "\\PKP485.exe";
                shortcut.WindowStyle = 1;
                shortcut.Description = "PKP485";
                shortcut.WorkingDirectory = Installer.canConnectFolder;
                shortcut.Save();

                return true;
            }
            catch (Exception e)
            {
                ErrorForm.AddMessage("Error creating PKP485 shortcut:");
                ErrorForm.AddMessage(e.Message);

                return false;
            }
        }

        public static bool CleanShortcuts()
        {
            bool shortcutsRemoved = false;

            // Each link is tried in its own if, so every one is removed even after an earlier
            // match, and the result is true if any was deleted.
            if (RemoveLink("CANcreate.lnk"))
            {
                shortcutsRemoved = true;
            }
            if (RemoveLink("CANconnect.lnk"))
            {
                shortcutsRemoved = true;
            }
            if (RemoveLink("Boot650.lnk"))
            {
                shortcutsRemoved = true;
            }
            if (RemoveLink("PKP485.lnk"))
            {
                shortcutsRemoved = true;
            }

            return shortcutsRemoved;
        }
        public static bool RemoveLink(string fileName)
        {
            try
            {
                string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + fileName;
                // A missing file is not an error: it returns false without logging.
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                // A delete that throws, e.g. on a read-only or locked file, is logged and counted
                // as not removed.
                ErrorForm.AddMessage("Error removing link: {0}", fileName);
                ErrorForm.AddMessage(e.Message);
                return false;
            }
        }
    }
}
