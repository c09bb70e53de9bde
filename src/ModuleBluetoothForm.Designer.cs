namespace CANcreate {
    /// <summary>
    /// Dialog for module bluetooth.
    /// </summary>
    partial class ModuleBluetoothForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.messageListBox = new System.Windows.Forms.ListBox();
            this.interrogateButton = new System.Windows.Forms.Button();
            this.commandTextBox = new System.Windows.Forms.TextBox();
            this.sendCommandButton = new System.Windows.Forms.Button();
            this.showReceivedMessages = new System.Windows.Forms.CheckBox();
            this.commandMode = new System.Windows.Forms.CheckBox();
            this.connectedCheckBox = new System.Windows.Forms.CheckBox();
            this.debugTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.resetButton = new System.Windows.Forms.Button();
            this.versionButton = new System.Windows.Forms.Button();
            this.statusCountTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nameButton = new System.Windows.Forms.Button();
            this.disconnectButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.setNameButton = new System.Windows.Forms.Button();
            this.dataModeButton = new System.Windows.Forms.Button();
            this.dataModeTextBox = new System.Windows.Forms.TextBox();
            this.setDataModeButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.listenCanIDTextBox = new System.Windows.Forms.TextBox();
            this.listenCanFlagsTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.listenFlagsLabel = new System.Windows.Forms.Label();
            this.pausedCheckBox = new System.Windows.Forms.CheckBox();
            this.enableDebugButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageListBox
            // 
            this.messageListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.messageListBox.FormattingEnabled = true;
            this.messageListBox.ItemHeight = 16;
            this.messageListBox.Location = new System.Drawing.Point(14, 459);
            this.messageListBox.Name = "messageListBox";
            this.messageListBox.Size = new System.Drawing.Size(911, 180);
            this.messageListBox.TabIndex = 0;
            // 
            // interrogateButton
            // 
            this.interrogateButton.Location = new System.Drawing.Point(14, 12);
            this.interrogateButton.Name = "interrogateButton";
            this.interrogateButton.Size = new System.Drawing.Size(135, 28);
            this.interrogateButton.TabIndex = 1;
            this.interrogateButton.Text = "Interrogate";
            this.interrogateButton.UseVisualStyleBackColor = true;
            this.interrogateButton.Click += new System.EventHandler(this.interrogateButton_Click);
            // 
            // commandTextBox
            // 
            this.commandTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.commandTextBox.Location = new System.Drawing.Point(14, 431);
            this.commandTextBox.Name = "commandTextBox";
            this.commandTextBox.Size = new System.Drawing.Size(801, 22);
            this.commandTextBox.TabIndex = 2;
            this.commandTextBox.Text = "AT";
            this.commandTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.commandTextBox_KeyDown);
            // 
            // sendCommandButton
            // 
            this.sendCommandButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sendCommandButton.Location = new System.Drawing.Point(821, 431);
            this.sendCommandButton.Name = "sendCommandButton";
            this.sendCommandButton.Size = new System.Drawing.Size(104, 23);
            this.sendCommandButton.TabIndex = 3;
            this.sendCommandButton.Text = "Send";
            this.sendCommandButton.UseVisualStyleBackColor = true;
            this.sendCommandButton.Click += new System.EventHandler(this.sendCommandButton_Click);
            // 
            // showReceivedMessages
            // 
            this.showReceivedMessages.AutoSize = true;
            this.showReceivedMessages.Location = new System.Drawing.Point(722, 20);
            this.showReceivedMessages.Name = "showReceivedMessages";
            this.showReceivedMessages.Size = new System.Drawing.Size(203, 20);
            this.showReceivedMessages.TabIndex = 4;
            this.showReceivedMessages.Text = "Show Received Messages";
            this.showReceivedMessages.UseVisualStyleBackColor = true;
            // 
            // commandMode
            // 
            this.commandMode.AutoSize = true;
            this.commandMode.Checked = true;
            this.commandMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.commandMode.Location = new System.Drawing.Point(802, 405);
            this.commandMode.Name = "commandMode";
            this.commandMode.Size = new System.Drawing.Size(123, 20);
            this.commandMode.TabIndex = 5;
            this.commandMode.Text = "Command Mode";
            this.commandMode.UseVisualStyleBackColor = true;
            // 
            // connectedCheckBox
            // 
            this.connectedCheckBox.AutoSize = true;
            this.connectedCheckBox.Location = new System.Drawing.Point(72, 238);
            this.connectedCheckBox.Name = "connectedCheckBox";
            this.connectedCheckBox.Size = new System.Drawing.Size(99, 20);
            this.connectedCheckBox.TabIndex = 6;
            this.connectedCheckBox.Text = "Connected";
            this.connectedCheckBox.UseVisualStyleBackColor = true;
            // 
            // debugTextBox
            // 
            this.debugTextBox.Location = new System.Drawing.Point(179, 275);
            this.debugTextBox.Name = "debugTextBox";
            this.debugTextBox.Size = new System.Drawing.Size(100, 22);
            this.debugTextBox.TabIndex = 7;
            this.debugTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(69, 278);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 16);
            this.label1.TabIndex = 8;
            this.label1.Text = "Debug Value:";
            // 
            // resetButton
            // 
            this.resetButton.Location = new System.Drawing.Point(14, 80);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(101, 28);
            this.resetButton.TabIndex = 9;
            this.resetButton.Text = "Reset";
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // versionButton
            // 
            this.versionButton.Location = new System.Drawing.Point(121, 80);
            this.versionButton.Name = "versionButton";
            this.versionButton.Size = new System.Drawing.Size(101, 28);
            this.versionButton.TabIndex = 10;
            this.versionButton.Text = "Version";
            this.versionButton.UseVisualStyleBackColor = true;
            this.versionButton.Click += new System.EventHandler(this.versionButton_Click);
            // 
            // statusCountTextBox
            // 
            this.statusCountTextBox.Location = new System.Drawing.Point(821, 46);
            this.statusCountTextBox.Name = "statusCountTextBox";
            this.statusCountTextBox.Size = new System.Drawing.Size(100, 22);
            this.statusCountTextBox.TabIndex = 11;
            this.statusCountTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(679, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 16);
            this.label2.TabIndex = 12;
            this.label2.Text = "Status Messages:";
            // 
            // nameButton
            // 
            this.nameButton.Location = new System.Drawing.Point(228, 80);
            this.nameButton.Name = "nameButton";
            this.nameButton.Size = new System.Drawing.Size(101, 28);
            this.nameButton.TabIndex = 13;
            this.nameButton.Text = "Name";
            this.nameButton.UseVisualStyleBackColor = true;
            this.nameButton.Click += new System.EventHandler(this.nameButton_Click);
            // 
            // disconnectButton
            // 
            this.disconnectButton.Location = new System.Drawing.Point(335, 80);
            this.disconnectButton.Name = "disconnectButton";
            this.disconnectButton.Size = new System.Drawing.Size(101, 28);
            this.disconnectButton.TabIndex = 14;
            this.disconnectButton.Text = "Disconnect";
            this.disconnectButton.UseVisualStyleBackColor = true;
            this.disconnectButton.Click += new System.EventHandler(this.disconnectButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(820, 218);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(101, 28);
            this.saveButton.TabIndex = 15;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(789, 145);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(132, 22);
            this.nameTextBox.TabIndex = 16;
            this.nameTextBox.Text = "PKU2601M";
            this.nameTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // setNameButton
            // 
            this.setNameButton.Location = new System.Drawing.Point(682, 142);
            this.setNameButton.Name = "setNameButton";
            this.setNameButton.Size = new System.Drawing.Size(101, 28);
            this.setNameButton.TabIndex = 17;
            this.setNameButton.Text = "Set Name:";
            this.setNameButton.UseVisualStyleBackColor = true;
            this.setNameButton.Click += new System.EventHandler(this.setNameButton_Click);
            // 
            // dataModeButton
            // 
            this.dataModeButton.Location = new System.Drawing.Point(442, 80);
            this.dataModeButton.Name = "dataModeButton";
            this.dataModeButton.Size = new System.Drawing.Size(101, 28);
            this.dataModeButton.TabIndex = 18;
            this.dataModeButton.Text = "Data Mode";
            this.dataModeButton.UseVisualStyleBackColor = true;
            this.dataModeButton.Click += new System.EventHandler(this.dataModeButton_Click);
            // 
            // dataModeTextBox
            // 
            this.dataModeTextBox.Location = new System.Drawing.Point(789, 179);
            this.dataModeTextBox.Name = "dataModeTextBox";
            this.dataModeTextBox.Size = new System.Drawing.Size(132, 22);
            this.dataModeTextBox.TabIndex = 19;
            this.dataModeTextBox.Text = "120";
            this.dataModeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // setDataModeButton
            // 
            this.setDataModeButton.Location = new System.Drawing.Point(682, 176);
            this.setDataModeButton.Name = "setDataModeButton";
            this.setDataModeButton.Size = new System.Drawing.Size(101, 28);
            this.setDataModeButton.TabIndex = 20;
            this.setDataModeButton.Text = "Set Data:";
            this.setDataModeButton.UseVisualStyleBackColor = true;
            this.setDataModeButton.Click += new System.EventHandler(this.setDataModeButton_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(51, 318);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 16);
            this.label3.TabIndex = 21;
            this.label3.Text = "Listen CAN ID:";
            // 
            // listenCanIDTextBox
            // 
            this.listenCanIDTextBox.Location = new System.Drawing.Point(179, 315);
            this.listenCanIDTextBox.Name = "listenCanIDTextBox";
            this.listenCanIDTextBox.Size = new System.Drawing.Size(129, 22);
            this.listenCanIDTextBox.TabIndex = 22;
            this.listenCanIDTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // listenCanFlagsTextBox
            // 
            this.listenCanFlagsTextBox.Location = new System.Drawing.Point(179, 343);
            this.listenCanFlagsTextBox.Name = "listenCanFlagsTextBox";
            this.listenCanFlagsTextBox.Size = new System.Drawing.Size(75, 22);
            this.listenCanFlagsTextBox.TabIndex = 23;
            this.listenCanFlagsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(59, 346);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(112, 16);
            this.label4.TabIndex = 24;
            this.label4.Text = "Listen Flags:";
            // 
            // listenFlagsLabel
            // 
            this.listenFlagsLabel.AutoSize = true;
            this.listenFlagsLabel.Location = new System.Drawing.Point(273, 346);
            this.listenFlagsLabel.Name = "listenFlagsLabel";
            this.listenFlagsLabel.Size = new System.Drawing.Size(16, 16);
            this.listenFlagsLabel.TabIndex = 25;
            this.listenFlagsLabel.Text = "-";
            // 
            // pausedCheckBox
            // 
            this.pausedCheckBox.AutoSize = true;
            this.pausedCheckBox.Location = new System.Drawing.Point(230, 238);
            this.pausedCheckBox.Name = "pausedCheckBox";
            this.pausedCheckBox.Size = new System.Drawing.Size(75, 20);
            this.pausedCheckBox.TabIndex = 26;
            this.pausedCheckBox.Text = "Paused";
            this.pausedCheckBox.UseVisualStyleBackColor = true;
            // 
            // enableDebugButton
            // 
            this.enableDebugButton.Location = new System.Drawing.Point(155, 12);
            this.enableDebugButton.Name = "enableDebugButton";
            this.enableDebugButton.Size = new System.Drawing.Size(135, 28);
            this.enableDebugButton.TabIndex = 27;
            this.enableDebugButton.Text = "Enable Debug";
            this.enableDebugButton.UseVisualStyleBackColor = true;
            this.enableDebugButton.Click += new System.EventHandler(this.enableDebugButton_Click);
            // 
            // ModuleBluetoothForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(939, 653);
            this.Controls.Add(this.enableDebugButton);
            this.Controls.Add(this.pausedCheckBox);
            this.Controls.Add(this.listenFlagsLabel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.listenCanFlagsTextBox);
            this.Controls.Add(this.listenCanIDTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.setDataModeButton);
            this.Controls.Add(this.dataModeTextBox);
            this.Controls.Add(this.dataModeButton);
            this.Controls.Add(this.setNameButton);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.disconnectButton);
            this.Controls.Add(this.nameButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.statusCountTextBox);
            this.Controls.Add(this.versionButton);
            this.Controls.Add(this.resetButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.debugTextBox);
            this.Controls.Add(this.connectedCheckBox);
            this.Controls.Add(this.commandMode);
            this.Controls.Add(this.showReceivedMessages);
            this.Controls.Add(this.sendCommandButton);
            this.Controls.Add(this.commandTextBox);
            this.Controls.Add(this.interrogateButton);
            this.Controls.Add(this.messageListBox);
            this.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ModuleBluetoothForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bluetooth";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModuleBluetoothForm_FormClosing);
            this.Shown += new System.EventHandler(this.ModuleBluetoothForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox messageListBox;
        private System.Windows.Forms.Button interrogateButton;
        private System.Windows.Forms.TextBox commandTextBox;
        private System.Windows.Forms.Button sendCommandButton;
        private System.Windows.Forms.CheckBox showReceivedMessages;
        private System.Windows.Forms.CheckBox commandMode;
        private System.Windows.Forms.CheckBox connectedCheckBox;
        private System.Windows.Forms.TextBox debugTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.Button versionButton;
        private System.Windows.Forms.TextBox statusCountTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button nameButton;
        private System.Windows.Forms.Button disconnectButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Button setNameButton;
        private System.Windows.Forms.Button dataModeButton;
        private System.Windows.Forms.TextBox dataModeTextBox;
        private System.Windows.Forms.Button setDataModeButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox listenCanIDTextBox;
        private System.Windows.Forms.TextBox listenCanFlagsTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label listenFlagsLabel;
        private System.Windows.Forms.CheckBox pausedCheckBox;
        private System.Windows.Forms.Button enableDebugButton;
    }
}
