/*
 * Lets the user pick a production script through a browser dialog and keeps that choice in public
 * fields for other code to read. When the browser returns OK, its results are copied back and the
 * file is moved to the head of the recent-scripts list in Settings, which is then saved. When the
 * script view was asked for, the file is also parsed into ScriptCommands. ShowChoice then redraws
 * the summary label and the script listing from those fields, both after construction and after
 * every pass through the browser, whatever its result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CANcreate.Modules;

namespace CANcreate
{
    /// <summary>
    /// The production program window: picks a script through ScriptBrowseForm, keeps the choice
    /// and, with the debug view asked for, lists the script's lines as ScriptCommands.
    /// </summary>
    public class ModuleProgramForm : Form
    {
        public PartInfo testPartInfo;
        public string fileName = "";
        public string partNumber = "";
        public string firmwareFile;
        public string designFile;
        /// <summary>
        /// Passed into each browser and read back on OK, so the mode chosen last is offered next
        /// time.
        /// </summary>
        public bool manualMode = true;
        public bool openScriptView;
        public bool logCustomerPartNumber;
        public bool useAlternateFirmware;
        /// <summary>
        /// Parsed script shown in the list view; left empty when the view is off or the file cannot
        /// be read.
        /// </summary>
        public List<ScriptCommand> commandList = new List<ScriptCommand>();

        private Label choiceLabel = new Label();
        private ListView scriptListView = new ListView();

        public ModuleProgramForm()
        {
            Text = "Program Module";
            ClientSize = new Size(800, 500);

            Button selectButton = new Button();
            selectButton.Text = "Select Script...";
            selectButton.Location = new Point(10, 10);
            selectButton.Size = new Size(120, 25);
            selectButton.Click += selectButton_Click;

            choiceLabel.Location = new Point(140, 10);
            choiceLabel.Size = new Size(650, 80);
            choiceLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            scriptListView.Location = new Point(10, 95);
            scriptListView.Size = new Size(780, 395);
            scriptListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            scriptListView.View = View.Details;
            scriptListView.FullRowSelect = true;
            scriptListView.Font = new Font("Courier New", 9F);
            scriptListView.Columns.Add("Line", 50);
            scriptListView.Columns.Add("Command", 250);
            scriptListView.Columns.Add("Parameter", 450);
            scriptListView.Visible = false;

            Controls.AddRange(new Control[] { selectButton, choiceLabel, scriptListView });
            ShowChoice();
        }

        private void selectButton_Click(object sender, EventArgs e)
        {
            ScriptBrowseForm form = new ScriptBrowseForm();
            form.programForm = this;
            // The browser is 762 high until its Shown handler shrinks it; centred on this smaller
            // window its top would be off screen.
            form.StartPosition = FormStartPosition.CenterScreen;
            form.manualMode = manualMode;
            form.logCustomerPartNumber = logCustomerPartNumber;
            form.useAlternateFirmware = useAlternateFirmware;
            // Cleared before each browse so the label only shows a test part set during this pass.
            testPartInfo = null;
            // Test closes the browser with Cancel after setting testPartInfo.
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                fileName = form.fileName;
                partNumber = form.selectedPartNumber;
                firmwareFile = form.firmwareFile;
                designFile = form.designFile;
                manualMode = form.manualMode;
                openScriptView = form.openScriptView;
                logCustomerPartNumber = form.logCustomerPartNumber;
                useAlternateFirmware = form.useAlternateFirmware;
                // Removing before inserting keeps the file once in the recent list, now first.
                Settings.scriptFileNames.Remove(fileName);
                Settings.scriptFileNames.Insert(0, fileName);
                Settings.WriteRegistry();
                // Cleared first, so a script that fails to read leaves an empty listing rather
                // than the previous script's.
                commandList.Clear();
                if (openScriptView)
                {
                    try
                    {
                        commandList = ReadScript(File.ReadAllLines(fileName));
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Unable to read script", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // Runs on Cancel too, so a test part set by the browser still shows.
            ShowChoice();
        }

        private void ShowChoice()
        {
            choiceLabel.Text = String.Format("Script: {0}\nPart Number: {1}\nFirmware: {2}\nDesign: {3}\nTest Part: {4}",
                fileName, partNumber, firmwareFile, designFile, testPartInfo == null ? "" : testPartInfo.partNumber);
            // The list is rebuilt whether or not it is visible, so it matches commandList when
            // shown.
            scriptListView.Visible = openScriptView;
            scriptListView.BeginUpdate();
            scriptListView.Items.Clear();
            for (int index = 0; index < commandList.Count; index++)
            {
                // Numbers are 1-based and match file lines, since ReadScript keeps a command for
                // every line, blank ones included.
                ListViewItem item = new ListViewItem((index + 1).ToString());
                item.SubItems.Add(commandList[index].GetCommandText());
                item.SubItems.Add(commandList[index].GetParameterText());
                // Tag keeps the command so a selected row leads back to it.
                item.Tag = commandList[index];
                scriptListView.Items.Add(item);
            }
            scriptListView.EndUpdate();
        }

        /// <summary>
        /// One ScriptCommand per line: indent is the count of leading spaces, command the first
        /// word, parameter the rest without its ';' comment. Blank and comment lines keep a null
        /// command, so line numbers still match.
        /// </summary>
        public static List<ScriptCommand> ReadScript(string[] lines)
        {
            List<ScriptCommand> list = new List<ScriptCommand>();
            foreach (string line in lines)
            {
                ScriptCommand command = new ScriptCommand();
                string text = line.TrimEnd();
                // Only spaces count, so a line starting with a tab has indent 0.
                command.indent = text.Length - text.TrimStart(' ').Length;
                text = text.Trim();
                if (text.Length > 0 && text[0] != ';')
                {
                    // E.g. "  WAIT 100 ; pause" has indent 2 and splits at the first space into
                    // command WAIT and parameter "100 ; pause" before TrimComment.
                    int split = text.IndexOfAny(new char[] { ' ', '\t' });
                    command.command = split < 0 ? text : text.Substring(0, split);
                    command.parameter = split < 0 ? null : text.Substring(split + 1).Trim();
                    command.TrimComment();
                }
                list.Add(command);
            }
            return list;
        }
    }
}
