namespace CANcreate
{
    partial class ModuleNMEAForm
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
            this.messageListBox = new System.Windows.Forms.ListBox();
            this.showCanMessages = new System.Windows.Forms.CheckBox();
            this.requestPgnButton = new System.Windows.Forms.Button();
            this.pgnTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.canAddressTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pgnComboBox = new System.Windows.Forms.ComboBox();
            this.commandAddressButton = new System.Windows.Forms.Button();
            this.commandAddressTextBox = new System.Windows.Forms.TextBox();
            this.broadcastDataTextBox = new System.Windows.Forms.TextBox();
            this.broadcastDataButton = new System.Windows.Forms.Button();
            this.interrogateButton = new System.Windows.Forms.Button();
            this.showBinaryCheckBox = new System.Windows.Forms.CheckBox();
            this.requestGroupButton = new System.Windows.Forms.Button();
            this.commandGroupButton = new System.Windows.Forms.Button();
            this.groupFieldTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupValueTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // messageListBox
            // 
            this.messageListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.messageListBox.FormattingEnabled = true;
            this.messageListBox.ItemHeight = 16;
            this.messageListBox.Location = new System.Drawing.Point(20, 467);
            this.messageListBox.Margin = new System.Windows.Forms.Padding(4);
            this.messageListBox.Name = "messageListBox";
            this.messageListBox.Size = new System.Drawing.Size(936, 212);
            this.messageListBox.TabIndex = 0;
            // 
            // showCanMessages
            // 
            this.showCanMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.showCanMessages.AutoSize = true;
            this.showCanMessages.Location = new System.Drawing.Point(793, 12);
            this.showCanMessages.Name = "showCanMessages";
            this.showCanMessages.Size = new System.Drawing.Size(163, 20);
            this.showCanMessages.TabIndex = 2;
            this.showCanMessages.Text = "Show CAN Messages";
            this.showCanMessages.UseVisualStyleBackColor = true;
            // 
            // requestPgnButton
            // 
            this.requestPgnButton.Location = new System.Drawing.Point(20, 176);
            this.requestPgnButton.Name = "requestPgnButton";
            this.requestPgnButton.Size = new System.Drawing.Size(119, 42);
            this.requestPgnButton.TabIndex = 3;
            this.requestPgnButton.Text = "Request PGN";
            this.requestPgnButton.UseVisualStyleBackColor = true;
            this.requestPgnButton.Click += new System.EventHandler(this.requestPgnButton_Click);
            // 
            // pgnTextBox
            // 
            this.pgnTextBox.Location = new System.Drawing.Point(127, 99);
            this.pgnTextBox.Name = "pgnTextBox";
            this.pgnTextBox.Size = new System.Drawing.Size(100, 22);
            this.pgnTextBox.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "CAN Address:";
            // 
            // canAddressTextBox
            // 
            this.canAddressTextBox.Location = new System.Drawing.Point(127, 32);
            this.canAddressTextBox.Name = "canAddressTextBox";
            this.canAddressTextBox.Size = new System.Drawing.Size(54, 22);
            this.canAddressTextBox.TabIndex = 6;
            this.canAddressTextBox.Text = "11";
            this.canAddressTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(81, 102);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = "PGN:";
            // 
            // pgnComboBox
            // 
            this.pgnComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pgnComboBox.FormattingEnabled = true;
            this.pgnComboBox.Location = new System.Drawing.Point(243, 99);
            this.pgnComboBox.Name = "pgnComboBox";
            this.pgnComboBox.Size = new System.Drawing.Size(341, 24);
            this.pgnComboBox.TabIndex = 8;
            this.pgnComboBox.SelectedIndexChanged += new System.EventHandler(this.pgnComboBox_SelectedIndexChanged);
            // 
            // commandAddressButton
            // 
            this.commandAddressButton.Location = new System.Drawing.Point(20, 278);
            this.commandAddressButton.Name = "commandAddressButton";
            this.commandAddressButton.Size = new System.Drawing.Size(119, 42);
            this.commandAddressButton.TabIndex = 9;
            this.commandAddressButton.Text = "Command Address";
            this.commandAddressButton.UseVisualStyleBackColor = true;
            this.commandAddressButton.Click += new System.EventHandler(this.commandAddressButton_Click);
            // 
            // commandAddressTextBox
            // 
            this.commandAddressTextBox.Location = new System.Drawing.Point(160, 288);
            this.commandAddressTextBox.Name = "commandAddressTextBox";
            this.commandAddressTextBox.Size = new System.Drawing.Size(54, 22);
            this.commandAddressTextBox.TabIndex = 10;
            this.commandAddressTextBox.Text = "11";
            this.commandAddressTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // broadcastDataTextBox
            // 
            this.broadcastDataTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.broadcastDataTextBox.Location = new System.Drawing.Point(160, 389);
            this.broadcastDataTextBox.Name = "broadcastDataTextBox";
            this.broadcastDataTextBox.Size = new System.Drawing.Size(796, 22);
            this.broadcastDataTextBox.TabIndex = 11;
            // 
            // broadcastDataButton
            // 
            this.broadcastDataButton.Location = new System.Drawing.Point(20, 379);
            this.broadcastDataButton.Name = "broadcastDataButton";
            this.broadcastDataButton.Size = new System.Drawing.Size(119, 42);
            this.broadcastDataButton.TabIndex = 12;
            this.broadcastDataButton.Text = "Broadcast Data";
            this.broadcastDataButton.UseVisualStyleBackColor = true;
            this.broadcastDataButton.Click += new System.EventHandler(this.broadcastDataButton_Click);
            // 
            // interrogateButton
            // 
            this.interrogateButton.Location = new System.Drawing.Point(837, 81);
            this.interrogateButton.Name = "interrogateButton";
            this.interrogateButton.Size = new System.Drawing.Size(119, 42);
            this.interrogateButton.TabIndex = 13;
            this.interrogateButton.Text = "Interrogate Module";
            this.interrogateButton.UseVisualStyleBackColor = true;
            this.interrogateButton.Click += new System.EventHandler(this.interrogateButton_Click);
            // 
            // showBinaryCheckBox
            // 
            this.showBinaryCheckBox.AutoSize = true;
            this.showBinaryCheckBox.Checked = true;
            this.showBinaryCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showBinaryCheckBox.Location = new System.Drawing.Point(746, 38);
            this.showBinaryCheckBox.Name = "showBinaryCheckBox";
            this.showBinaryCheckBox.Size = new System.Drawing.Size(211, 20);
            this.showBinaryCheckBox.TabIndex = 14;
            this.showBinaryCheckBox.Text = "Show Binary Fast Packet";
            this.showBinaryCheckBox.UseVisualStyleBackColor = true;
            // 
            // requestGroupButton
            // 
            this.requestGroupButton.Location = new System.Drawing.Point(414, 176);
            this.requestGroupButton.Name = "requestGroupButton";
            this.requestGroupButton.Size = new System.Drawing.Size(119, 42);
            this.requestGroupButton.TabIndex = 15;
            this.requestGroupButton.Text = "Request Group";
            this.requestGroupButton.UseVisualStyleBackColor = true;
            this.requestGroupButton.Click += new System.EventHandler(this.requestGroupButton_Click);
            // 
            // commandGroupButton
            // 
            this.commandGroupButton.Location = new System.Drawing.Point(414, 236);
            this.commandGroupButton.Name = "commandGroupButton";
            this.commandGroupButton.Size = new System.Drawing.Size(119, 42);
            this.commandGroupButton.TabIndex = 16;
            this.commandGroupButton.Text = "Command Group";
            this.commandGroupButton.UseVisualStyleBackColor = true;
            this.commandGroupButton.Click += new System.EventHandler(this.commandGroupButton_Click);
            // 
            // groupFieldTextBox
            // 
            this.groupFieldTextBox.Location = new System.Drawing.Point(758, 246);
            this.groupFieldTextBox.Name = "groupFieldTextBox";
            this.groupFieldTextBox.Size = new System.Drawing.Size(71, 22);
            this.groupFieldTextBox.TabIndex = 17;
            this.groupFieldTextBox.Text = "1";
            this.groupFieldTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(648, 249);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 16);
            this.label3.TabIndex = 18;
            this.label3.Text = "Group Field:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(648, 285);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 16);
            this.label4.TabIndex = 19;
            this.label4.Text = "Group Value:";
            // 
            // groupValueTextBox
            // 
            this.groupValueTextBox.Location = new System.Drawing.Point(758, 282);
            this.groupValueTextBox.Name = "groupValueTextBox";
            this.groupValueTextBox.Size = new System.Drawing.Size(71, 22);
            this.groupValueTextBox.TabIndex = 20;
            this.groupValueTextBox.Text = "1";
            this.groupValueTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ModuleNMEAForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(969, 692);
            this.Controls.Add(this.groupValueTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupFieldTextBox);
            this.Controls.Add(this.commandGroupButton);
            this.Controls.Add(this.requestGroupButton);
            this.Controls.Add(this.showBinaryCheckBox);
            this.Controls.Add(this.interrogateButton);
            this.Controls.Add(this.broadcastDataButton);
            this.Controls.Add(this.broadcastDataTextBox);
            this.Controls.Add(this.commandAddressTextBox);
            this.Controls.Add(this.commandAddressButton);
            this.Controls.Add(this.pgnComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.canAddressTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pgnTextBox);
            this.Controls.Add(this.requestPgnButton);
            this.Controls.Add(this.showCanMessages);
            this.Controls.Add(this.messageListBox);
            this.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ModuleNMEAForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "NMEA 2000 Interface";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModuleNMEAForm_FormClosing);
            this.Shown += new System.EventHandler(this.ModuleNMEAForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ListBox messageListBox;
        private System.Windows.Forms.CheckBox showCanMessages;
        private System.Windows.Forms.Button requestPgnButton;
        private System.Windows.Forms.TextBox pgnTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox canAddressTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox pgnComboBox;
        private System.Windows.Forms.Button commandAddressButton;
        private System.Windows.Forms.TextBox commandAddressTextBox;
        private System.Windows.Forms.TextBox broadcastDataTextBox;
        private System.Windows.Forms.Button broadcastDataButton;
        private System.Windows.Forms.Button interrogateButton;
        private System.Windows.Forms.CheckBox showBinaryCheckBox;
        private System.Windows.Forms.Button requestGroupButton;
        private System.Windows.Forms.Button commandGroupButton;
        private System.Windows.Forms.TextBox groupFieldTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox groupValueTextBox;
        private System.Windows.Forms.Timer updateTimer;
    }
}
