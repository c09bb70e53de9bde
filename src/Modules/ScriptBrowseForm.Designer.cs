namespace CANcreate.Modules
{
  partial class ScriptBrowseForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.browseButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.fileNameComboBox = new System.Windows.Forms.ComboBox();
      this.openViewCheckBox = new System.Windows.Forms.CheckBox();
      this.listView = new System.Windows.Forms.ListView();
      this.filterLabel = new System.Windows.Forms.Label();
      this.manualCheckBox = new System.Windows.Forms.CheckBox();
      this.openDrawingButton = new System.Windows.Forms.Button();
      this.databaseStatusLabel = new System.Windows.Forms.Label();
      this.reloadButton = new System.Windows.Forms.Button();
      this.filterTextBox = new System.Windows.Forms.TextBox();
      this.testButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // browseButton
      // 
      this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.browseButton.Location = new System.Drawing.Point(1049, 684);
      this.browseButton.Name = "browseButton";
      this.browseButton.Size = new System.Drawing.Size(90, 27);
      this.browseButton.TabIndex = 2;
      this.browseButton.Text = "Browse...";
      this.browseButton.UseVisualStyleBackColor = true;
      this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(1049, 723);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(90, 27);
      this.cancelButton.TabIndex = 4;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // okButton
      // 
      this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(953, 723);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(90, 27);
      this.okButton.TabIndex = 3;
      this.okButton.Text = "Run";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // fileNameComboBox
      // 
      this.fileNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.fileNameComboBox.FormattingEnabled = true;
      this.fileNameComboBox.Location = new System.Drawing.Point(15, 687);
      this.fileNameComboBox.Name = "fileNameComboBox";
      this.fileNameComboBox.Size = new System.Drawing.Size(1028, 23);
      this.fileNameComboBox.TabIndex = 1;
      // 
      // openViewCheckBox
      // 
      this.openViewCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.openViewCheckBox.AutoSize = true;
      this.openViewCheckBox.Location = new System.Drawing.Point(15, 731);
      this.openViewCheckBox.Name = "openViewCheckBox";
      this.openViewCheckBox.Size = new System.Drawing.Size(180, 19);
      this.openViewCheckBox.TabIndex = 5;
      this.openViewCheckBox.Text = "Open Script Debug View";
      this.openViewCheckBox.UseVisualStyleBackColor = true;
      // 
      // listView
      // 
      this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.listView.FullRowSelect = true;
      this.listView.Location = new System.Drawing.Point(15, 45);
      this.listView.Name = "listView";
      this.listView.Size = new System.Drawing.Size(1124, 608);
      this.listView.TabIndex = 0;
      this.listView.UseCompatibleStateImageBehavior = false;
      this.listView.View = System.Windows.Forms.View.Details;
      this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
      this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
      this.listView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseClick);
      // 
      // filterLabel
      // 
      this.filterLabel.AutoSize = true;
      this.filterLabel.Location = new System.Drawing.Point(12, 18);
      this.filterLabel.Name = "filterLabel";
      this.filterLabel.Size = new System.Drawing.Size(56, 15);
      this.filterLabel.TabIndex = 6;
      this.filterLabel.Text = "Search:";
      // 
      // manualCheckBox
      // 
      this.manualCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.manualCheckBox.AutoSize = true;
      this.manualCheckBox.Location = new System.Drawing.Point(15, 663);
      this.manualCheckBox.Name = "manualCheckBox";
      this.manualCheckBox.Size = new System.Drawing.Size(194, 19);
      this.manualCheckBox.TabIndex = 8;
      this.manualCheckBox.Text = "Manual Script File Name:";
      this.manualCheckBox.UseVisualStyleBackColor = true;
      this.manualCheckBox.CheckedChanged += new System.EventHandler(this.manualCheckBox_CheckedChanged);
      // 
      // openDrawingButton
      // 
      this.openDrawingButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.openDrawingButton.Location = new System.Drawing.Point(984, 12);
      this.openDrawingButton.Name = "openDrawingButton";
      this.openDrawingButton.Size = new System.Drawing.Size(155, 27);
      this.openDrawingButton.TabIndex = 9;
      this.openDrawingButton.Text = "Open Drawing...";
      this.openDrawingButton.UseVisualStyleBackColor = true;
      this.openDrawingButton.Click += new System.EventHandler(this.openDrawingButton_Click);
      // 
      // databaseStatusLabel
      // 
      this.databaseStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.databaseStatusLabel.Location = new System.Drawing.Point(477, 17);
      this.databaseStatusLabel.Name = "databaseStatusLabel";
      this.databaseStatusLabel.Size = new System.Drawing.Size(501, 17);
      this.databaseStatusLabel.TabIndex = 10;
      this.databaseStatusLabel.Text = "label1";
      this.databaseStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // reloadButton
      // 
      this.reloadButton.Location = new System.Drawing.Point(396, 12);
      this.reloadButton.Name = "reloadButton";
      this.reloadButton.Size = new System.Drawing.Size(75, 27);
      this.reloadButton.TabIndex = 11;
      this.reloadButton.Text = "Reload";
      this.reloadButton.UseVisualStyleBackColor = true;
      this.reloadButton.Click += new System.EventHandler(this.reloadButton_Click);
      // 
      // filterTextBox
      // 
      this.filterTextBox.Location = new System.Drawing.Point(74, 15);
      this.filterTextBox.Name = "filterTextBox";
      this.filterTextBox.Size = new System.Drawing.Size(226, 21);
      this.filterTextBox.TabIndex = 12;
      this.filterTextBox.TextChanged += new System.EventHandler(this.filterTextBox_TextChanged);
      // 
      // testButton
      // 
      this.testButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.testButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.testButton.Location = new System.Drawing.Point(774, 723);
      this.testButton.Name = "testButton";
      this.testButton.Size = new System.Drawing.Size(90, 27);
      this.testButton.TabIndex = 13;
      this.testButton.Text = "Test";
      this.testButton.UseVisualStyleBackColor = true;
      this.testButton.Click += new System.EventHandler(this.testButton_Click);
      // 
      // ScriptBrowseForm
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(1151, 762);
      this.Controls.Add(this.testButton);
      this.Controls.Add(this.filterTextBox);
      this.Controls.Add(this.reloadButton);
      this.Controls.Add(this.databaseStatusLabel);
      this.Controls.Add(this.openDrawingButton);
      this.Controls.Add(this.manualCheckBox);
      this.Controls.Add(this.filterLabel);
      this.Controls.Add(this.listView);
      this.Controls.Add(this.openViewCheckBox);
      this.Controls.Add(this.fileNameComboBox);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.browseButton);
      this.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new System.Windows.Forms.Padding(4);
      this.Name = "ScriptBrowseForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Select Script";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScriptBrowseForm_FormClosing);
      this.Shown += new System.EventHandler(this.ScriptBrowseForm_Shown);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Button browseButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.ComboBox fileNameComboBox;
    private System.Windows.Forms.CheckBox openViewCheckBox;
    private System.Windows.Forms.ListView listView;
    private System.Windows.Forms.Label filterLabel;
    private System.Windows.Forms.CheckBox manualCheckBox;
    private System.Windows.Forms.Button openDrawingButton;
    private System.Windows.Forms.Label databaseStatusLabel;
    private System.Windows.Forms.Button reloadButton;
    private System.Windows.Forms.TextBox filterTextBox;
    private System.Windows.Forms.Button testButton;
  }
}
