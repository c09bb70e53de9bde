/*
 * Lets the user pick a script file to run and returns the choice through public fields that the
 * caller reads after the dialog closes. The Shown handler fills the file combo box from Settings,
 * then switches to the compact manual layout, where the path is typed or browsed. The part list
 * path builds rows from PartInfo.partInfoList through InitList, with a timer-delayed rebuild as
 * the filter text changes. Selecting a row copies its script, firmware and design files into the
 * fields through SelectPartInfo, and UpdateEnables decides which buttons may be used. Closing with
 * OK from a selected row opens ScriptConfirmForm, which can still cancel the close.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate.Modules
{
  public partial class ScriptBrowseForm : Form
  {
    /// <summary>
    /// Script path handed back to the caller, set only by okButton_Click with surrounding double
    /// quotes removed.
    /// </summary>
    public string fileName = "";
    public ModuleProgramForm programForm;
    public bool openScriptView;
    public string firmwareFile;
    /// <summary>
    /// Set from the selected row by SelectPartInfo and reset to null by ClearSelection;
    /// UpdateEnables requires both this and firmwareFile to be non-null before Run is enabled in
    /// list mode.
    /// </summary>
    public string designFile;
    public bool manualMode;
    /// <summary>
    /// Created on the first RequestUpdate call and then reused for every later call.
    /// </summary>
    private System.Windows.Forms.Timer requestUpdateTimer;
    public bool enableChangeEvents;

    private ListViewColumnSorter sorter = new ListViewColumnSorter();
    /// <summary>
    /// Part number of the selected row; InitList uses it to reselect the same part after a rebuild
    /// or filter change.
    /// </summary>
    public string selectedPartNumber = "";
    /// <summary>
    /// Preset by the caller, forced to false when the chosen part has no customer part number, and
    /// updated from the confirmation form's second radio button.
    /// </summary>
    public bool logCustomerPartNumber;
    public bool useAlternateFirmware;

    //--------------------------------------------------------------------------
    public ScriptBrowseForm()
    {
      InitializeComponent();
    }//end ScriptBrowseForm

    //--------------------------------------------------------------------------
    private void ScriptBrowseForm_Shown(object sender, EventArgs e)
    {
      // Recent script paths from Settings are listed in order, and the first one is preselected.
      if (Settings.scriptFileNames.Count > 0)
      {
        for (int i = 0; i < Settings.scriptFileNames.Count; i++)
          fileNameComboBox.Items.Add(Settings.scriptFileNames[i]);
        fileNameComboBox.SelectedIndex = 0;
      }//end if
      openViewCheckBox.Checked = Settings.openScriptView;

      // Hides the part list and forces manual mode before UpdateEnables runs, so the combo box and
      // Browse button start enabled.
      HideProduction();

      UpdateEnables();
      enableChangeEvents = true;
    }//end ScriptBrowseForm_Shown

    //--------------------------------------------------------------------------
    private void InitProduction()
    {
      // Sets the starting sort column (index 2, the Customer column) before the sorter is
      // attached, so the first Sort already uses it.
      sorter.ClickColumn(2);
      listView.ListViewItemSorter = sorter;
      listView.Columns.Add("Part Number:", 180);
      listView.Columns.Add("Customer Part Number:", 180);
      listView.Columns.Add("Customer:", 180);
      listView.Columns.Add("Module:", 150);
      listView.Columns.Add("Application:", 150);
      listView.Columns.Add("Design Filename:", 240);
      listView.Columns.Add("Flash Filename:", 240);
      listView.Columns.Add("Script Filename:", 240);
      // If the database fails to load, the error has been shown already, and the list is built
      // from whatever PartInfo.partInfoList holds.
      LoadParts(false);

      filterTextBox.Text = Settings.scriptBrowseFilter;
      InitList();

      manualCheckBox.Checked = manualMode;

      UpdateEnables();
    }//end InitProduction

    //--------------------------------------------------------------------------
    private void InitList()
    {
      ListViewItem viewItem, selectedItem = null;

      // The filter is lowercased and each field is lowercased too, so matching ignores case; the
      // filter is not trimmed, so leading or trailing spaces must appear in the field as well.
      string filter = filterTextBox.Text.ToLowerInvariant();

      databaseStatusLabel.Text = string.Format("Database Date: {0} {1}", PartInfo.databaseTime.ToShortDateString(), PartInfo.databaseTime.ToShortTimeString());
        
      listView.Items.Clear();
      foreach (PartInfo partInfo in PartInfo.partInfoList)
      {
        // Parts with no script file are never listed, whatever the filter.
        if (string.IsNullOrWhiteSpace(partInfo.scriptFile)) continue;
        if (!string.IsNullOrWhiteSpace(filter))
        {
          // A row is kept when the filter is a substring of any one of these nine fields; for
          // example, the filter "ab" keeps a part whose part number is "XAB-1" even if nothing
          // else matches.
          if (
            !partInfo.partNumber.ToLowerInvariant().Contains(filter) &&
            !partInfo.customerPartNumber.ToLowerInvariant().Contains(filter) &&
            !partInfo.customerName.ToLowerInvariant().Contains(filter) &&
            !partInfo.moduleName.ToLowerInvariant().Contains(filter) &&
            !partInfo.firmwareName.ToLowerInvariant().Contains(filter) &&
            !partInfo.moduleRevision.ToLowerInvariant().Contains(filter) &&
            !partInfo.firmwareVersion.ToLowerInvariant().Contains(filter) &&
            !partInfo.designFile.ToLowerInvariant().Contains(filter) &&
            !partInfo.firmwareFile.ToLowerInvariant().Contains(filter)
            )
            continue;
        }//end if

        viewItem = new ListViewItem();
        viewItem.Text = partInfo.partNumber;
        viewItem.Tag = partInfo;
        viewItem.SubItems.Add(partInfo.customerPartNumber);
        viewItem.SubItems.Add(partInfo.customerName);
        viewItem.SubItems.Add(string.Format("{0} {1}", partInfo.moduleName, partInfo.moduleRevision));
        viewItem.SubItems.Add(partInfo.firmwareDescription);
        viewItem.SubItems.Add(Path.GetFileName(partInfo.designFile));
        viewItem.SubItems.Add(Path.GetFileName(partInfo.firmwareFile));
        viewItem.SubItems.Add(Path.GetFileName(partInfo.scriptFile));
        listView.Items.Add(viewItem);

        // Restores the earlier selection; SelectPartInfo also copies that part's files back into
        // the fields and combo box. If several rows share the part number, all are selected and
        // only the last is scrolled to.
        if (partInfo.partNumber == selectedPartNumber)
        {
          SelectPartInfo(partInfo);
          viewItem.Selected = true;
          selectedItem = viewItem;
        }//end if
      }//end foreach

      // Colors are applied after sorting because the banding depends on which rows end up next to
      // each other.
      listView.Sort();
      UpdateListViewColors();

      // Scrolled to after Sort, since sorting moves the row.
      if (selectedItem != null) selectedItem.EnsureVisible();
    }//end InitList

    //--------------------------------------------------------------------------
    private void HideProduction()
    {
      listView.Visible = false;
      filterTextBox.Visible = false;
      filterLabel.Visible = false;
      manualCheckBox.Checked = true;
      openDrawingButton.Visible = false;
      databaseStatusLabel.Visible = false;
      reloadButton.Visible = false;

      // Keeps the current width and cuts the height to 150 pixels, leaving only the
      // bottom-anchored controls in view.
      Size = new Size(Size.Width, 150);
    }//end HideProduction

    //--------------------------------------------------------------------------
    private void okButton_Click(object sender, EventArgs e)
    {
      // Trims double quotes from both ends only, so a pasted path such as "C:\s.txt" in quotes
      // becomes C:\s.txt.
      fileName = fileNameComboBox.Text.Trim(new char[]{'"'});
      openScriptView = openViewCheckBox.Checked;
      manualMode = manualCheckBox.Checked;
      Settings.openScriptView = openViewCheckBox.Checked;
      Settings.scriptBrowseFilter = filterTextBox.Text;
    }//end okButton_Click

    //--------------------------------------------------------------------------
    private void browseButton_Click(object sender, EventArgs e)
    {
      OpenFileDialog openDialog = new OpenFileDialog();
      // With no text, the dialog opens on the *.txt pattern; otherwise it starts in the folder of
      // the typed path.
      if (string.IsNullOrWhiteSpace(fileNameComboBox.Text))
        openDialog.FileName = "*.txt";
      else
      {
        openDialog.FileName = fileNameComboBox.Text;
        openDialog.InitialDirectory = Path.GetDirectoryName(fileNameComboBox.Text);
      }//end else
      openDialog.Filter = "Text Files (*.txt)|*.txt";

      // Cancelling the dialog leaves the combo box text unchanged.
      if (openDialog.ShowDialog(this) != DialogResult.OK)
        return;

      fileNameComboBox.Text = openDialog.FileName;
    }//end browseButton_Click

    //------------------------------------------------------------------------------
    private void listView_MouseClick(object sender, MouseEventArgs e)
    {
      if (listView.SelectedItems.Count == 0) return;
      ListViewItem viewItem = listView.SelectedItems[0];
      // A row whose Tag is not a PartInfo is ignored by SelectPartInfo's null check.
      SelectPartInfo(viewItem.Tag as PartInfo);
    }//end listView_MouseClick

    //------------------------------------------------------------------------------
    private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      // The sorter tracks the clicked column; rows are then re-sorted and recolored, because
      // banding follows row order.
      sorter.ClickColumn(e.Column);
      listView.Sort();
      UpdateListViewColors();
    }//end listView_ColumnClick

    //------------------------------------------------------------------------------
    private void SelectPartInfo(PartInfo partInfo)
    {
      if (partInfo == null) return;
      selectedPartNumber = partInfo.partNumber;
      fileNameComboBox.Text = partInfo.scriptFile;
      firmwareFile = partInfo.firmwareFile;
      designFile = partInfo.designFile;
      // In manual mode UpdateEnables calls ClearSelection, which resets the part number and file
      // fields set just above.
      UpdateEnables();
    }//end SelectPartInfo

    //------------------------------------------------------------------------------
    private void ClearSelection()
    {
      selectedPartNumber = "";
      firmwareFile = null;
      designFile = null;
      // Clearing the selection raises SelectedIndexChanged, which recolors the rows.
      listView.SelectedItems.Clear();
    }//end ClearSelection

    //------------------------------------------------------------------------------
    private void manualCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      // Any change sets the box back to checked, so the form stays in manual mode; the second set
      // causes no further change event because the value is already true.
      manualCheckBox.Checked = true;
      UpdateEnables();
    }//end manualCheckBox_CheckedChanged

    //------------------------------------------------------------------------------
    private void UpdateEnables()
    {
      bool manual = manualCheckBox.Checked;
      fileNameComboBox.Enabled = manual;
      browseButton.Enabled = manual;
      listView.Enabled = !manual;
      if (manual)
      {
        ClearSelection();
        okButton.Enabled = true;
        openDrawingButton.Enabled = false;
        // In manual mode Run is always enabled and Test is hidden; in list mode Run and Open
        // Drawing need a part number plus firmware and design files.
        testButton.Visible = false;
      }
      else
      {
        bool enabled = true;
        if (string.IsNullOrWhiteSpace(selectedPartNumber)) enabled = false;
        if (firmwareFile == null) enabled = false;
        if (designFile == null) enabled = false;
        okButton.Enabled = enabled;
        openDrawingButton.Enabled = enabled;
        testButton.Visible = true;
      }//end else
    }//end UpdateEnables

    //------------------------------------------------------------------------------
    private void UpdateListViewColors()
    {
      ListViewItem viewItem;
      PartInfo partInfo, lastPartInfo = null;
      bool alternateBand = false;
      for (int i = 0; i < listView.Items.Count; i++)
      {
        viewItem = listView.Items[i];
        partInfo = viewItem.Tag as PartInfo;
        // The band color flips when the module name, or failing that the customer name, differs
        // from the row above, compared without case. For example, rows (M1, Acme), (M1, Acme),
        // (M2, Acme) come out white, white, green.
        if (lastPartInfo != null)
        {
          bool newRow = false;
          if (
            !partInfo.moduleName.Equals(lastPartInfo.moduleName, StringComparison.InvariantCultureIgnoreCase)
            ) newRow = true;
          else if (
            !partInfo.customerName.Equals(lastPartInfo.customerName, StringComparison.InvariantCultureIgnoreCase)
            ) newRow = true;
          if (newRow) alternateBand = !alternateBand;
        }//end if
        // Selected rows get the highlight colors, but the band state still advances past them so
        // later rows keep the right color.
        if (viewItem.Selected)
        {
          viewItem.BackColor = Color.FromArgb(51, 153, 255);
          viewItem.ForeColor = Color.White;
        }
        else
        {
          viewItem.BackColor = alternateBand ? Color.FromArgb(215, 255, 215) : Color.White;
          viewItem.ForeColor = Color.Black;
        }//end else
        lastPartInfo = partInfo;
      }//end for
    }//end UpdateListViewColors

    //------------------------------------------------------------------------------
    private void openDrawingButton_Click(object sender, EventArgs e)
    {
      // Looks the part up again by number instead of using the row's Tag.
      PartInfo partInfo = PartInfo.Get(selectedPartNumber);
      if (partInfo == null)
      {
        MessageBox.Show("Unrecognized part number!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }//end if
      if (string.IsNullOrWhiteSpace(partInfo.drawingFile))
      {
        MessageBox.Show("This part number has not been linked to a drawing.", "No Drawing Specified", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }//end if
      if (!string.IsNullOrWhiteSpace(partInfo.pendingDrawing))
      {
        // Yes opens the approved drawingFile, No opens pendingDrawing, and Cancel opens nothing.
        // This prompt is only reached when drawingFile is set.
        DialogResult result = MessageBox.Show("This part number has a pending drawing.\n\nClick YES to open the APPROVED drawing.\n\nClick NO to open the PENDING drawing.", "Warning", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
        if (result == DialogResult.Cancel) return;
        if (result == DialogResult.No)
        {
          Global.ShowFile(partInfo.pendingDrawing, true);
          return;
        }//end if
      }//end if
      Global.ShowFile(partInfo.drawingFile, true);
    }//end openDrawingButton_Click

    //------------------------------------------------------------------------------
    private void reloadButton_Click(object sender, EventArgs e)
    {
      // When loading fails, the current rows stay as they are.
      if (!LoadParts(false)) return;
      InitList();
    }//end reloadButton_Click

    //------------------------------------------------------------------------------
    private bool LoadParts(bool ifNeeded)
    {
      // The ifNeeded flag is passed through unchanged; on failure, the parse exception text is
      // added to the message when present.
      bool valid = PartInfo.LoadParts(ifNeeded);
      if (!valid)
      {
        string message = "Unable to load parts database!";
        if (Parse.exceptionMessage != null)
          message += "\n\n" + Parse.exceptionMessage;
        MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }//end if
      return valid;
    }//end LoadParts

    //------------------------------------------------------------------------------
    private void listView_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateListViewColors();
    }//end listView_SelectedIndexChanged

    //------------------------------------------------------------------------------
    private void filterTextBox_TextChanged(object sender, EventArgs e)
    {
      // The list is emptied at once, while rebuilding waits for the timer, so stale rows are not
      // shown during typing.
      listView.Items.Clear();
      RequestUpdate();
    }//end filterTextBox_TextChanged

    //--------------------------------------------------------------------------
    public void RequestUpdate()
    {
      if (requestUpdateTimer != null)
      {
        // Calls made while the timer is running do not restart it, so the list is rebuilt 300 ms
        // after the first change in a burst, not after the last.
        if (!requestUpdateTimer.Enabled)
          requestUpdateTimer.Enabled = true;
        return;
      }//end if
      requestUpdateTimer = new System.Windows.Forms.Timer();
      requestUpdateTimer.Tick += new EventHandler(requestUpdateTimer_Tick);
      requestUpdateTimer.Interval = 300;
      requestUpdateTimer.Start();
    }//end RequestUpdate

    //------------------------------------------------------------------------------
    private void requestUpdateTimer_Tick(object sender, EventArgs e)
    {
      // Stopped first so each request gives exactly one rebuild; UpdateEnables follows because
      // InitList may have reselected a part.
      requestUpdateTimer.Stop();
      InitList();
      UpdateEnables();
    }//end requestUpdateTimer_Tick

    //------------------------------------------------------------------------------
    private void testButton_Click(object sender, EventArgs e)
    {
      if (listView.SelectedItems.Count == 0)
      {
        MessageBox.Show("Please select a part number to test.");
        return;
      }//end if
      PartInfo partInfo = listView.SelectedItems[0].Tag as PartInfo;
      if (partInfo == null)
      {
        MessageBox.Show("Error: Your selection does not have a PartInfo Tag.");
        return;
      }//end if
      Settings.scriptBrowseFilter = filterTextBox.Text;
      Settings.scriptPartNumber = selectedPartNumber;
      // programForm must be assigned by the caller before Test is used; the part is handed to it
      // here instead of through the return fields.
      programForm.testPartInfo = partInfo;
      // Closing with Cancel makes FormClosing return early, so no confirmation form is shown for a
      // test.
      DialogResult = DialogResult.Cancel;
      Close();
    }//end testButton_Click

    //------------------------------------------------------------------------------
    private void ScriptBrowseForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // The confirmation step runs only for an OK close with a list row selected. In manual mode
      // the list is disabled and its selection is cleared, so a manual Run closes without it.
      if (DialogResult != DialogResult.OK) return;
      if (listView.SelectedItems.Count < 1) return;
		  ListViewItem viewItem = listView.SelectedItems[0];
		  PartInfo partInfo = viewItem.Tag as PartInfo;
		  if (partInfo == null) return;

      if (string.IsNullOrWhiteSpace(partInfo.customerPartNumber))
        logCustomerPartNumber = false;
      // Path.GetFileName returns null for a null path, so a null result means there is no
      // alternate firmware.
      string alternatePath = Path.GetFileName(PartInfo.GetAlternateFirmwarePath(partInfo.firmwareFile));

      ScriptConfirmForm form = new ScriptConfirmForm();
      form.partNumberLabel.Text = partInfo.partNumber;
      form.description = partInfo.description;
      form.customerPartNumberLabel.Text = partInfo.customerPartNumber;
      form.firmwareLabel.Text = Path.GetFileName(partInfo.firmwareFile);
      form.designLabel.Text = Path.GetFileName(partInfo.designFile);
      form.partNumberRadio1.Checked = !logCustomerPartNumber;
      form.partNumberRadio2.Checked = logCustomerPartNumber;
      if (alternatePath == null)
      {
        form.enableAlternateFirmware = false;
      }
      else
      {
        form.enableAlternateFirmware = true;
        form.useAlternateFirmware = useAlternateFirmware;
        form.alternateFirmwareLabel.Text = alternatePath;
      }//end else
      if (!string.IsNullOrWhiteSpace(partInfo.pendingDrawing))
        form.warning = "*** Warning: Pending Drawing Exists! ***";
      // Checked after the pending-drawing test, so when both apply, this warning replaces the
      // other.
      if (partInfo.isDrawingFilePending)
        form.warning = "*** Warning: Drawing is Pending! ***";
      if (form.ShowDialog(this) != DialogResult.OK)
      {
        // Cancelling the confirmation keeps the browse form open with its selection intact.
        e.Cancel = true;
        return;
      }//end if
      logCustomerPartNumber = form.partNumberRadio2.Checked;
      useAlternateFirmware = form.useAlternateFirmware;
    }//end ScriptBrowseForm_FormClosing

  }//end ScriptBrowseForm
}//end namespace
