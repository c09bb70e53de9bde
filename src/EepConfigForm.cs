/*
 * Reads a layout and a list of variables from Config.xml when the form first appears, builds a
 * label and editor (text box or drop list) for each variable in top-to-bottom columns, and fills
 * each editor with its default. Generate writes each variable's value, least significant byte
 * first, over its byte count starting at its address into a new Intel hex image and saves it; Read
 * loads such a file and rebuilds every value from those same bytes. The list must be loaded before
 * controls are created, because layout, indices and control names come from variableList order.
 * defaultFileName is shared by both file dialogs so each starts from the last file chosen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Collections.Generic;

namespace CANcreate
{
    internal partial class EepConfigForm : Form
    {
        /// <summary>
        /// List order sets each variable's index, which is used in its control names, and the order
        /// in which controls flow down the columns.
        /// </summary>
        public List<EepVariable> variableList = new List<EepVariable>();

        /// <summary>
        /// Layout cursor for the next row; CreateElements resets it and
        /// CreateTextBox/CreateDropList advance it.
        /// </summary>
        private int xPosition;
        private int yPosition;
        /// <summary>
        /// These values are passed as fallbacks to Parse.ReadInt32 when the configuration is read.
        /// </summary>
        private int startX = 10;
        private int startY = 10;
        private int verticalSpacing = 28;
        private int horizontalSpacing = 320;

        /// <summary>
        /// Starts as a bare pattern, for which Path.GetDirectoryName returns an empty string, so
        /// the first dialog opens in the startup directory.
        /// </summary>
        private string defaultFileName = "*.eep";

        public EepConfigForm()
        {
            InitializeComponent();
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            Text = String.Format("Eep Configurator {0}", Global.GetVersionString(false));

            // Shown is raised the first time the form is displayed, so the variable list and its
            // controls are built once.
            LoadVariableList();
        }

        private void LoadVariableList()
        {
            string configFileName = String.Format("{0}\\User\\Config.xml", Global.ApplicationPath);

            // On failure only an error is listed, and no variables or controls are created.
            if (!Parse.ParseDocument(configFileName))
            {
                AddMessage("ERROR: Unable to load {0}: {1}", configFileName, Parse.exceptionMessage);
                return;
            }

            Parse.ReadStartDocument();
            Parse.ReadStartElement("Configuration");
            startX = Parse.ReadInt32("StartX", startX);
            // Adding 60 puts the first row below the button strip, whose buttons span y 11 to 36;
            // a StartY of 10 gives a first row at y 70.
            startY = Parse.ReadInt32("StartY", startY) + 60;
            verticalSpacing = Parse.ReadInt32("VerticalSpacing", verticalSpacing);
            horizontalSpacing = Parse.ReadInt32("HorizontalSpacing", horizontalSpacing);
            int windowWidth = Parse.ReadInt32("WindowWidth", 1600);
            int windowHeight = Parse.ReadInt32("WindowHeight", 900);

            // Resizing happens before CreateElements because the message list box is anchored to
            // the bottom, and its top edge decides where columns wrap.
            if (Size.Width != windowWidth || Size.Height != windowHeight)
            {
                Size = new Size(windowWidth, windowHeight);
            }

            while (Parse.ReadStartElement("Variable"))
            {
                EepVariable variable = new EepVariable();
                // The index is the count before adding, so the first variable gets 0.
                variable.index = variableList.Count;
                variable.FromParse();
                variableList.Add(variable);
                Parse.ReadEndElement("Variable");
            }
            Parse.ReadEndElement("Configuration");

            AddMessage("Loaded {0} variables.", variableList.Count);

            // Overlaps are only reported; loading and control creation go on regardless.
            CheckAddresses();
            CreateElements();
        }

        private void CreateElements()
        {
            xPosition = startX;
            yPosition = startY;

            // Layout is suspended while many controls are added and resumed once all are in place.
            this.SuspendLayout();

            foreach (EepVariable variable in variableList)
            {
                // A variable flagged for a new column starts at the top of the next column even if
                // the current one has room.
                if (variable.isNextColumn)
                {
                    xPosition += horizontalSpacing;
                    yPosition = startY;
                }

                switch (variable.type)
                {
                    case EepVariableType.TextBox:
                        CreateTextBox(variable);
                        break;
                    case EepVariableType.DropList:
                        CreateDropList(variable);
                        break;
                }

                // Every editor starts at the variable's default, the same state the Set Defaults
                // button restores.
                variable.SetValue(variable.defaultValue);
            }

            this.ResumeLayout(false);
        }

        private void CreateTextBox(EepVariable variable)
        {
            // The label is 110 pixels wide and right-aligned, and the editor starts at xPosition +
            // 120, leaving a 10-pixel gap.
            Label label = new Label();
            label.Location = new Point(xPosition, yPosition);
            label.Text = variable.name + ":";
            label.Name = String.Format("label{0}", variable.index);
            label.Size = new Size(110, 20);
            label.TextAlign = ContentAlignment.MiddleRight;
            this.Controls.Add(label);

            TextBox textBox = new TextBox();
            textBox.Location = new Point(xPosition + 120, yPosition);
            textBox.Size = new Size(variable.width, 26);
            textBox.Name = String.Format("variable{0}", variable.index);
            textBox.TextAlign = HorizontalAlignment.Center;
            this.Controls.Add(textBox);
            variable.textBox = textBox;

            if (!String.IsNullOrWhiteSpace(variable.units))
            {
                label = new Label();
                // Units sit 4 pixels right of the editor and 4 pixels lower so the text lines up
                // with the editor's text.
                label.Location = new Point(textBox.Location.X + textBox.Size.Width + 4, yPosition + 4);
                label.Text = variable.units;
                label.Name = String.Format("units{0}", variable.index);
                label.Size = new Size(60, 20);
                label.AutoSize = true;
                label.TextAlign = ContentAlignment.MiddleLeft;
                this.Controls.Add(label);
            }

            yPosition += verticalSpacing;
            // Wraps when one more row would reach the list box top (773 by default). With rows
            // from y 70 at spacing 28, rows at 70 through 742 fit (25 rows); after the last, y
            // becomes 770, 770 + 28 >= 773, so the next row starts a new column.
            if (yPosition + verticalSpacing >= messageListBox.Location.Y)
            {
                yPosition = startY;
                xPosition += horizontalSpacing;
            }
        }

        private void CreateDropList(EepVariable variable)
        {
            Label label = new Label();
            label.Location = new Point(xPosition, yPosition);
            label.Text = variable.name + ":";
            label.Name = String.Format("label{0}", variable.index);
            label.Size = new Size(110, 20);
            label.TextAlign = ContentAlignment.MiddleRight;
            this.Controls.Add(label);

            ComboBox comboBox = new ComboBox();
            comboBox.Location = new Point(xPosition + 120, yPosition);
            comboBox.Size = new Size(variable.width, 26);
            comboBox.Name = String.Format("variable{0}", variable.index);
            // DropDownList lets the user pick only from the added items, not type free text.
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Controls.Add(comboBox);

            comboBox.BeginUpdate();
            for (int i = 0; i < variable.itemList.Count; i++)
            {
                // Items for which CreateItem returns null are skipped, so combo positions need not
                // match itemList positions.
                EepItem item = variable.CreateItem(variable.itemList[i]);
                if (item != null)
                {
                    comboBox.Items.Add(item);
                }
            }
            comboBox.EndUpdate();
            variable.comboBox = comboBox;

            if (!String.IsNullOrWhiteSpace(variable.units))
            {
                label = new Label();
                label.Location = new Point(comboBox.Location.X + comboBox.Size.Width + 4, yPosition + 4);
                label.Text = variable.units;
                label.Name = String.Format("units{0}", variable.index);
                label.Size = new Size(60, 20);
                label.AutoSize = true;
                label.TextAlign = ContentAlignment.MiddleLeft;
                this.Controls.Add(label);
            }

            yPosition += verticalSpacing;
            // Same column wrap rule as for text boxes.
            if (yPosition + verticalSpacing >= messageListBox.Location.Y)
            {
                yPosition = startY;
                xPosition += horizontalSpacing;
            }
        }

        private void AddMessage(string text)
        {
            messageListBox.Items.Add(text);
            // Selecting the newest entry scrolls it into view; clearing the selection then removes
            // the highlight.
            messageListBox.SelectedIndex = messageListBox.Items.Count - 1;
            messageListBox.SelectedIndex = -1;
        }

        private void AddMessage(string format, params object[] args)
        {
            // Uses String.Format placeholders such as {0}.
            AddMessage(String.Format(format, args));
        }

        private void generateButton_Click(object sender, EventArgs e)
        {
            //
            // Create a FIleSaveDialog to request a directory and filename to save the file to.
            //
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Save EEP File";
            // The pattern on first use, then the last file saved or opened.
            saveFileDialog.FileName = defaultFileName;
            saveFileDialog.Filter = "Intel Hex Files|*.eep";
            //
            // Select the file type of .eep
            //
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.AddExtension = true;
            //
            // If no path is specified in the Filename field, use the Applications Origin
            // Directory to store .eep files in. Otherwise, use the last path that was used
            // to store the .eep files in.
            //
            string directoryName = Path.GetDirectoryName(defaultFileName);
            // Empty for a name without a folder, such as the initial pattern.
            if (String.IsNullOrWhiteSpace(directoryName))
            {
                saveFileDialog.InitialDirectory = Application.StartupPath;
            }
            else
            {
                saveFileDialog.InitialDirectory = directoryName;
            }

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            else
            {
            // Remembered so both dialogs start from this file next time.
            defaultFileName = saveFileDialog.FileName;
            GenerateEep(defaultFileName);
            }
        }

        private void readButton_Click(object sender, EventArgs e)
        {
            //
            // Create an OpenFileDialog to request a directory and filename to load the file from.
            //
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Open EEP File";
            openFileDialog.FileName = defaultFileName;
            openFileDialog.Filter = "Intel Hex Files|*.eep";
            //
            // Select the file type of .eep
            //
            openFileDialog.RestoreDirectory = true;
            openFileDialog.AddExtension = true;
            //
            // If no path is specified in the Filename field, use the Applications Origin
            // Directory to load .eep files from. Otherwise, use the last path that was used
            // for .eep files.
            //
            string directoryName = Path.GetDirectoryName(defaultFileName);
            if (String.IsNullOrWhiteSpace(directoryName))
            {
                openFileDialog.InitialDirectory = Application.StartupPath;
            }
            else
            {
                openFileDialog.InitialDirectory = directoryName;
            }

            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            else
            {
            defaultFileName = openFileDialog.FileName;
            OpenEep(defaultFileName);
        }
        }

        private void GenerateEep(string fileName)
        {
            // A fresh image per save, so only bytes covered by variables are set.
            IntelHex intelHex = new IntelHex();

            foreach (EepVariable variable in variableList)
            {
                uint value = variable.GetValue();
                // Writes least significant byte first: value 0x1234 with 2 bytes at address 0x10
                // puts 0x34 at 0x10 and 0x12 at 0x11.
                for (int i = 0; i < variable.bytes; i++)
                {
                    intelHex.SetByte(variable.address + i, (byte)value, false);
                    value >>= 8;
                }
            }

            intelHex.SaveIntelHexFile(fileName, false);
        }

        private void OpenEep(string fileName)
        {
            FileCache.Clear();

            IntelHex intelHex = IntelHex.LoadIntelHexFile(fileName, true, true);
            // A null result leaves all current values unchanged.
            if (intelHex == null)
            {
                return;
            }

            foreach (EepVariable variable in variableList)
            {
                UInt32 value = 0;
                for (int i = 0; i < variable.bytes; i++)
                {
                    // Rebuilds least significant byte first: 0x34 at address and 0x12 at address +
                    // 1 give 0x1234.
                    value |= (UInt32)(intelHex.GetByte(variable.address + i, false)) << (i * 8);
                }

                variable.SetValue(value);
            }
        }

        private void setDefaultsButton_Click(object sender, EventArgs e)
        {
            foreach (EepVariable variable in variableList)
            {
                variable.SetValue(variable.defaultValue);
            }
        }

        public void CheckAddresses()
        {
            // Each pair is compared once, since the inner loop starts after the outer index.
            for (int index1 = 0; index1 < variableList.Count - 1; index1++)
            {
                EepVariable variable1 = variableList[index1];
                for (int index2 = index1 + 1; index2 < variableList.Count; index2++)
                {
                    EepVariable variable2 = variableList[index2];
                    // Inclusive ranges overlap when each starts no later than the other ends: 4 to
                    // 5 and 5 to 5 overlap, 4 to 5 and 6 to 6 do not.
                    if (variable2.address + variable2.bytes - 1 >= variable1.address &&
                        variable2.address <= variable1.address + variable1.bytes - 1)
                    {
                        // Each overlapping pair adds one message; nothing is changed or blocked.
                        AddMessage("ERROR: Variable address of {0} overlaps {1}!", variable1.name, variable2.name);
                    }
                }
            }
        }
    }
}
