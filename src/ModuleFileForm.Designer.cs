namespace CANcreate
{
    partial class ModuleFileForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.messageListBox = new System.Windows.Forms.ListBox();
            this.sourceListView = new System.Windows.Forms.ListView();
            this.targetListView = new System.Windows.Forms.ListView();
            this.copyToButton = new System.Windows.Forms.Button();
            this.copyFromButton = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.interrogateButton = new System.Windows.Forms.Button();
            this.sourceFilePath = new System.Windows.Forms.TextBox();
            this.targetFilePath = new System.Windows.Forms.TextBox();
            this.sourceBrowseButton = new System.Windows.Forms.Button();
            this.targetBrowseButton = new System.Windows.Forms.Button();
            this.enableButton = new System.Windows.Forms.Button();
            this.disableButton = new System.Windows.Forms.Button();
            this.sourceRefreshButton = new System.Windows.Forms.Button();
            this.targetRefreshButton = new System.Windows.Forms.Button();
            this.setRemotePathButton = new System.Windows.Forms.Button();
            this.slowTransferCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // messageListBox
            // 
            this.messageListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.messageListBox.FormattingEnabled = true;
            this.messageListBox.ItemHeight = 29;
            this.messageListBox.Location = new System.Drawing.Point(18, 688);
            this.messageListBox.Margin = new System.Windows.Forms.Padding(4);
            this.messageListBox.Name = "messageListBox";
            this.messageListBox.Size = new System.Drawing.Size(1465, 120);
            this.messageListBox.TabIndex = 0;
            // 
            // sourceListView
            // 
            this.sourceListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.sourceListView.FullRowSelect = true;
            this.sourceListView.HideSelection = false;
            this.sourceListView.Location = new System.Drawing.Point(18, 108);
            this.sourceListView.Margin = new System.Windows.Forms.Padding(4);
            this.sourceListView.Name = "sourceListView";
            this.sourceListView.Size = new System.Drawing.Size(668, 530);
            this.sourceListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.sourceListView.TabIndex = 1;
            this.sourceListView.UseCompatibleStateImageBehavior = false;
            this.sourceListView.View = System.Windows.Forms.View.Details;
            this.sourceListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.sourceListView_ColumnClick);
            // 
            // targetListView
            // 
            this.targetListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.targetListView.FullRowSelect = true;
            this.targetListView.HideSelection = false;
            this.targetListView.Location = new System.Drawing.Point(815, 108);
            this.targetListView.Margin = new System.Windows.Forms.Padding(4);
            this.targetListView.Name = "targetListView";
            this.targetListView.Size = new System.Drawing.Size(668, 530);
            this.targetListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.targetListView.TabIndex = 2;
            this.targetListView.UseCompatibleStateImageBehavior = false;
            this.targetListView.View = System.Windows.Forms.View.Details;
            this.targetListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.targetListView_ColumnClick);
            // 
            // copyToButton
            // 
            this.copyToButton.Location = new System.Drawing.Point(694, 144);
            this.copyToButton.Margin = new System.Windows.Forms.Padding(4);
            this.copyToButton.Name = "copyToButton";
            this.copyToButton.Size = new System.Drawing.Size(112, 32);
            this.copyToButton.TabIndex = 3;
            this.copyToButton.Text = "-->";
            this.copyToButton.UseVisualStyleBackColor = true;
            this.copyToButton.Click += new System.EventHandler(this.copyToButton_Click);
            // 
            // copyFromButton
            // 
            this.copyFromButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.copyFromButton.Location = new System.Drawing.Point(694, 568);
            this.copyFromButton.Margin = new System.Windows.Forms.Padding(4);
            this.copyFromButton.Name = "copyFromButton";
            this.copyFromButton.Size = new System.Drawing.Size(112, 32);
            this.copyFromButton.TabIndex = 4;
            this.copyFromButton.Text = "<--";
            this.copyFromButton.UseVisualStyleBackColor = true;
            this.copyFromButton.Click += new System.EventHandler(this.copyFromButton_Click);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(18, 648);
            this.progressBar.Margin = new System.Windows.Forms.Padding(4);
            this.progressBar.MarqueeAnimationSpeed = 0;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(1465, 32);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 5;
            // 
            // interrogateButton
            // 
            this.interrogateButton.Location = new System.Drawing.Point(18, 17);
            this.interrogateButton.Margin = new System.Windows.Forms.Padding(4);
            this.interrogateButton.Name = "interrogateButton";
            this.interrogateButton.Size = new System.Drawing.Size(158, 32);
            this.interrogateButton.TabIndex = 6;
            this.interrogateButton.Text = "Interrogate Module";
            this.interrogateButton.UseVisualStyleBackColor = true;
            this.interrogateButton.Click += new System.EventHandler(this.interrogateButton_Click);
            // 
            // sourceFilePath
            // 
            this.sourceFilePath.Location = new System.Drawing.Point(18, 77);
            this.sourceFilePath.Name = "sourceFilePath";
            this.sourceFilePath.Size = new System.Drawing.Size(555, 33);
            this.sourceFilePath.TabIndex = 7;
            this.sourceFilePath.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.sourceFilePath_KeyPress);
            this.sourceFilePath.Leave += new System.EventHandler(this.sourceFilePath_Leave);
            // 
            // targetFilePath
            // 
            this.targetFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.targetFilePath.Location = new System.Drawing.Point(815, 77);
            this.targetFilePath.Name = "targetFilePath";
            this.targetFilePath.Size = new System.Drawing.Size(555, 33);
            this.targetFilePath.TabIndex = 8;
            this.targetFilePath.Text = "/home/hmi/RaspCANvis/Design";
            // 
            // sourceBrowseButton
            // 
            this.sourceBrowseButton.Location = new System.Drawing.Point(579, 72);
            this.sourceBrowseButton.Name = "sourceBrowseButton";
            this.sourceBrowseButton.Size = new System.Drawing.Size(107, 29);
            this.sourceBrowseButton.TabIndex = 9;
            this.sourceBrowseButton.Text = "Browse...";
            this.sourceBrowseButton.UseVisualStyleBackColor = true;
            this.sourceBrowseButton.Click += new System.EventHandler(this.sourceBrowseButton_Click);
            // 
            // targetBrowseButton
            // 
            this.targetBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.targetBrowseButton.Location = new System.Drawing.Point(1376, 72);
            this.targetBrowseButton.Name = "targetBrowseButton";
            this.targetBrowseButton.Size = new System.Drawing.Size(107, 29);
            this.targetBrowseButton.TabIndex = 10;
            this.targetBrowseButton.Text = "Browse...";
            this.targetBrowseButton.UseVisualStyleBackColor = true;
            this.targetBrowseButton.Click += new System.EventHandler(this.targetBrowseButton_Click);
            // 
            // enableButton
            // 
            this.enableButton.Location = new System.Drawing.Point(205, 17);
            this.enableButton.Margin = new System.Windows.Forms.Padding(4);
            this.enableButton.Name = "enableButton";
            this.enableButton.Size = new System.Drawing.Size(106, 32);
            this.enableButton.TabIndex = 11;
            this.enableButton.Text = "Enable";
            this.enableButton.UseVisualStyleBackColor = true;
            this.enableButton.Click += new System.EventHandler(this.enableButton_Click);
            // 
            // disableButton
            // 
            this.disableButton.Location = new System.Drawing.Point(341, 17);
            this.disableButton.Margin = new System.Windows.Forms.Padding(4);
            this.disableButton.Name = "disableButton";
            this.disableButton.Size = new System.Drawing.Size(106, 32);
            this.disableButton.TabIndex = 12;
            this.disableButton.Text = "Disable";
            this.disableButton.UseVisualStyleBackColor = true;
            this.disableButton.Click += new System.EventHandler(this.disableButton_Click);
            // 
            // sourceRefreshButton
            // 
            this.sourceRefreshButton.Location = new System.Drawing.Point(579, 37);
            this.sourceRefreshButton.Name = "sourceRefreshButton";
            this.sourceRefreshButton.Size = new System.Drawing.Size(107, 29);
            this.sourceRefreshButton.TabIndex = 13;
            this.sourceRefreshButton.Text = "Refresh";
            this.sourceRefreshButton.UseVisualStyleBackColor = true;
            this.sourceRefreshButton.Click += new System.EventHandler(this.sourceRefresh_Click);
            // 
            // targetRefreshButton
            // 
            this.targetRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.targetRefreshButton.Location = new System.Drawing.Point(1376, 37);
            this.targetRefreshButton.Name = "targetRefreshButton";
            this.targetRefreshButton.Size = new System.Drawing.Size(107, 29);
            this.targetRefreshButton.TabIndex = 14;
            this.targetRefreshButton.Text = "Refresh";
            this.targetRefreshButton.UseVisualStyleBackColor = true;
            this.targetRefreshButton.Click += new System.EventHandler(this.targetRefresh_Click);
            // 
            // setRemotePathButton
            // 
            this.setRemotePathButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.setRemotePathButton.Location = new System.Drawing.Point(815, 42);
            this.setRemotePathButton.Name = "setRemotePathButton";
            this.setRemotePathButton.Size = new System.Drawing.Size(152, 29);
            this.setRemotePathButton.TabIndex = 15;
            this.setRemotePathButton.Text = "Set Remote Path";
            this.setRemotePathButton.UseVisualStyleBackColor = true;
            this.setRemotePathButton.Click += new System.EventHandler(this.setRemotePathButton_Click);
            // 
            // slowTransferCheckBox
            // 
            this.slowTransferCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.slowTransferCheckBox.AutoSize = true;
            this.slowTransferCheckBox.Location = new System.Drawing.Point(1043, 17);
            this.slowTransferCheckBox.Name = "slowTransferCheckBox";
            this.slowTransferCheckBox.Size = new System.Drawing.Size(257, 33);
            this.slowTransferCheckBox.TabIndex = 16;
            this.slowTransferCheckBox.Text = "Slow Transfer Mode";
            this.slowTransferCheckBox.UseVisualStyleBackColor = true;
            // 
            // ModuleFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(14F, 29F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1501, 854);
            this.Controls.Add(this.slowTransferCheckBox);
            this.Controls.Add(this.setRemotePathButton);
            this.Controls.Add(this.targetRefreshButton);
            this.Controls.Add(this.sourceRefreshButton);
            this.Controls.Add(this.disableButton);
            this.Controls.Add(this.enableButton);
            this.Controls.Add(this.targetBrowseButton);
            this.Controls.Add(this.sourceBrowseButton);
            this.Controls.Add(this.targetFilePath);
            this.Controls.Add(this.sourceFilePath);
            this.Controls.Add(this.interrogateButton);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.copyFromButton);
            this.Controls.Add(this.copyToButton);
            this.Controls.Add(this.targetListView);
            this.Controls.Add(this.sourceListView);
            this.Controls.Add(this.messageListBox);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModuleFileForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CAN File Transfer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModuleFileForm_FormClosing);
            this.Shown += new System.EventHandler(this.ModuleFileForm_Shown);
            this.Resize += new System.EventHandler(this.ModuleFileForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox messageListBox;
        private System.Windows.Forms.ListView sourceListView;
        private System.Windows.Forms.ListView targetListView;
        private System.Windows.Forms.Button copyToButton;
        private System.Windows.Forms.Button copyFromButton;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button interrogateButton;
        private System.Windows.Forms.TextBox sourceFilePath;
        private System.Windows.Forms.TextBox targetFilePath;
        private System.Windows.Forms.Button sourceBrowseButton;
        private System.Windows.Forms.Button targetBrowseButton;
        private System.Windows.Forms.Button enableButton;
        private System.Windows.Forms.Button disableButton;
        private System.Windows.Forms.Button sourceRefreshButton;
        private System.Windows.Forms.Button targetRefreshButton;
        private System.Windows.Forms.Button setRemotePathButton;
        private System.Windows.Forms.CheckBox slowTransferCheckBox;
    }
}
