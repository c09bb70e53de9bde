namespace CANcreate
{
    partial class ModuleWICDForm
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
            this.joinMode = new System.Windows.Forms.RadioButton();
            this.hotspotMode = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.enableCommandButton = new System.Windows.Forms.Button();
            this.messageListBox = new System.Windows.Forms.ListBox();
            this.sendCommandTextBox = new System.Windows.Forms.TextBox();
            this.sendButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ipAddressTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.portTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.netMaskTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gatewayTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.ssidTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.keyTextBox = new System.Windows.Forms.TextBox();
            this.requestButton = new System.Windows.Forms.Button();
            this.commandMode = new System.Windows.Forms.CheckBox();
            this.joinComboBox = new System.Windows.Forms.ComboBox();
            this.authComboBox = new System.Windows.Forms.ComboBox();
            this.dhcpComboBox = new System.Windows.Forms.ComboBox();
            this.writeSettingsButton = new System.Windows.Forms.Button();
            this.keyNumberTextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.rebootButton = new System.Windows.Forms.Button();
            this.setBaud9600 = new System.Windows.Forms.Button();
            this.setBaud115 = new System.Windows.Forms.Button();
            this.configureBaud115 = new System.Windows.Forms.Button();
            this.phraseTextBox = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.setBaud500 = new System.Windows.Forms.Button();
            this.configureBaud500 = new System.Windows.Forms.Button();
            this.disableCommandButton = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.messagesReceivedLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // joinMode
            // 
            this.joinMode.Location = new System.Drawing.Point(16, 28);
            this.joinMode.Name = "joinMode";
            this.joinMode.Size = new System.Drawing.Size(109, 19);
            this.joinMode.TabIndex = 0;
            this.joinMode.TabStop = true;
            this.joinMode.Text = "Join Mode";
            this.joinMode.UseVisualStyleBackColor = true;
            this.joinMode.Click += new System.EventHandler(this.joinMode_Click);
            // 
            // hotspotMode
            // 
            this.hotspotMode.Location = new System.Drawing.Point(16, 53);
            this.hotspotMode.Name = "hotspotMode";
            this.hotspotMode.Size = new System.Drawing.Size(125, 16);
            this.hotspotMode.TabIndex = 1;
            this.hotspotMode.TabStop = true;
            this.hotspotMode.Text = "Hotspot Mode";
            this.hotspotMode.UseVisualStyleBackColor = true;
            this.hotspotMode.Click += new System.EventHandler(this.hotspotMode_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.hotspotMode);
            this.groupBox1.Controls.Add(this.joinMode);
            this.groupBox1.Location = new System.Drawing.Point(11, 115);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(153, 92);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Quick Configure:";
            // 
            // enableCommandButton
            // 
            this.enableCommandButton.Location = new System.Drawing.Point(12, 13);
            this.enableCommandButton.Name = "enableCommandButton";
            this.enableCommandButton.Size = new System.Drawing.Size(166, 25);
            this.enableCommandButton.TabIndex = 3;
            this.enableCommandButton.Text = "Enable Command Mode";
            this.enableCommandButton.UseVisualStyleBackColor = true;
            this.enableCommandButton.Click += new System.EventHandler(this.enableCommandButton_Click);
            // 
            // messageListBox
            // 
            this.messageListBox.FormattingEnabled = true;
            this.messageListBox.ItemHeight = 14;
            this.messageListBox.Location = new System.Drawing.Point(14, 420);
            this.messageListBox.Name = "messageListBox";
            this.messageListBox.Size = new System.Drawing.Size(784, 242);
            this.messageListBox.TabIndex = 4;
            // 
            // sendCommandTextBox
            // 
            this.sendCommandTextBox.Location = new System.Drawing.Point(12, 394);
            this.sendCommandTextBox.Name = "sendCommandTextBox";
            this.sendCommandTextBox.Size = new System.Drawing.Size(705, 20);
            this.sendCommandTextBox.TabIndex = 5;
            // 
            // sendButton
            // 
            this.sendButton.Location = new System.Drawing.Point(723, 393);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(75, 23);
            this.sendButton.TabIndex = 6;
            this.sendButton.Text = "Send";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(236, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 14);
            this.label1.TabIndex = 7;
            this.label1.Text = "IP Address:";
            // 
            // ipAddressTextBox
            // 
            this.ipAddressTextBox.Location = new System.Drawing.Point(326, 15);
            this.ipAddressTextBox.Name = "ipAddressTextBox";
            this.ipAddressTextBox.Size = new System.Drawing.Size(113, 20);
            this.ipAddressTextBox.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(457, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 14);
            this.label2.TabIndex = 9;
            this.label2.Text = "Port:";
            // 
            // portTextBox
            // 
            this.portTextBox.Location = new System.Drawing.Point(505, 15);
            this.portTextBox.Name = "portTextBox";
            this.portTextBox.Size = new System.Drawing.Size(64, 20);
            this.portTextBox.TabIndex = 10;
            this.portTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(250, 44);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 14);
            this.label3.TabIndex = 11;
            this.label3.Text = "Net Mask:";
            // 
            // netMaskTextBox
            // 
            this.netMaskTextBox.Location = new System.Drawing.Point(326, 41);
            this.netMaskTextBox.Name = "netMaskTextBox";
            this.netMaskTextBox.Size = new System.Drawing.Size(113, 20);
            this.netMaskTextBox.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(257, 70);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 14);
            this.label4.TabIndex = 13;
            this.label4.Text = "Gateway:";
            // 
            // gatewayTextBox
            // 
            this.gatewayTextBox.Location = new System.Drawing.Point(326, 67);
            this.gatewayTextBox.Name = "gatewayTextBox";
            this.gatewayTextBox.Size = new System.Drawing.Size(113, 20);
            this.gatewayTextBox.TabIndex = 14;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(278, 96);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(42, 14);
            this.label5.TabIndex = 15;
            this.label5.Text = "DHCP:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(278, 150);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 14);
            this.label6.TabIndex = 17;
            this.label6.Text = "SSID:";
            // 
            // ssidTextBox
            // 
            this.ssidTextBox.Location = new System.Drawing.Point(326, 147);
            this.ssidTextBox.Name = "ssidTextBox";
            this.ssidTextBox.Size = new System.Drawing.Size(113, 20);
            this.ssidTextBox.TabIndex = 18;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(243, 176);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(77, 14);
            this.label7.TabIndex = 19;
            this.label7.Text = "Join Mode:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(208, 202);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(112, 14);
            this.label8.TabIndex = 22;
            this.label8.Text = "Authentication:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(285, 228);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 14);
            this.label9.TabIndex = 23;
            this.label9.Text = "Key:";
            // 
            // keyTextBox
            // 
            this.keyTextBox.Location = new System.Drawing.Point(326, 225);
            this.keyTextBox.Name = "keyTextBox";
            this.keyTextBox.Size = new System.Drawing.Size(190, 20);
            this.keyTextBox.TabIndex = 24;
            // 
            // requestButton
            // 
            this.requestButton.Location = new System.Drawing.Point(11, 234);
            this.requestButton.Name = "requestButton";
            this.requestButton.Size = new System.Drawing.Size(131, 23);
            this.requestButton.TabIndex = 25;
            this.requestButton.Text = "Request Info";
            this.requestButton.UseVisualStyleBackColor = true;
            this.requestButton.Click += new System.EventHandler(this.requestButton_Click);
            // 
            // commandMode
            // 
            this.commandMode.AutoSize = true;
            this.commandMode.Location = new System.Drawing.Point(12, 75);
            this.commandMode.Name = "commandMode";
            this.commandMode.Size = new System.Drawing.Size(166, 18);
            this.commandMode.TabIndex = 26;
            this.commandMode.Text = "Command Mode Enabled";
            this.commandMode.UseVisualStyleBackColor = true;
            // 
            // joinComboBox
            // 
            this.joinComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.joinComboBox.FormattingEnabled = true;
            this.joinComboBox.Location = new System.Drawing.Point(326, 173);
            this.joinComboBox.Name = "joinComboBox";
            this.joinComboBox.Size = new System.Drawing.Size(113, 22);
            this.joinComboBox.TabIndex = 27;
            // 
            // authComboBox
            // 
            this.authComboBox.DropDownHeight = 200;
            this.authComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.authComboBox.FormattingEnabled = true;
            this.authComboBox.IntegralHeight = false;
            this.authComboBox.Location = new System.Drawing.Point(326, 199);
            this.authComboBox.Name = "authComboBox";
            this.authComboBox.Size = new System.Drawing.Size(113, 22);
            this.authComboBox.TabIndex = 28;
            this.authComboBox.SelectionChangeCommitted += new System.EventHandler(this.authComboBox_SelectionChangeCommitted);
            // 
            // dhcpComboBox
            // 
            this.dhcpComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dhcpComboBox.FormattingEnabled = true;
            this.dhcpComboBox.Location = new System.Drawing.Point(326, 93);
            this.dhcpComboBox.Name = "dhcpComboBox";
            this.dhcpComboBox.Size = new System.Drawing.Size(113, 22);
            this.dhcpComboBox.TabIndex = 29;
            // 
            // writeSettingsButton
            // 
            this.writeSettingsButton.Location = new System.Drawing.Point(11, 264);
            this.writeSettingsButton.Name = "writeSettingsButton";
            this.writeSettingsButton.Size = new System.Drawing.Size(131, 23);
            this.writeSettingsButton.TabIndex = 30;
            this.writeSettingsButton.Text = "Write Settings";
            this.writeSettingsButton.UseVisualStyleBackColor = true;
            this.writeSettingsButton.Click += new System.EventHandler(this.writeSettingsButton_Click);
            // 
            // keyNumberTextBox
            // 
            this.keyNumberTextBox.Location = new System.Drawing.Point(584, 225);
            this.keyNumberTextBox.Name = "keyNumberTextBox";
            this.keyNumberTextBox.Size = new System.Drawing.Size(45, 20);
            this.keyNumberTextBox.TabIndex = 31;
            this.keyNumberTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(522, 228);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(56, 14);
            this.label10.TabIndex = 32;
            this.label10.Text = "Number:";
            // 
            // rebootButton
            // 
            this.rebootButton.Location = new System.Drawing.Point(11, 293);
            this.rebootButton.Name = "rebootButton";
            this.rebootButton.Size = new System.Drawing.Size(131, 23);
            this.rebootButton.TabIndex = 33;
            this.rebootButton.Text = "Reboot Module";
            this.rebootButton.UseVisualStyleBackColor = true;
            this.rebootButton.Click += new System.EventHandler(this.rebootButton_Click);
            // 
            // setBaud9600
            // 
            this.setBaud9600.Location = new System.Drawing.Point(21, 29);
            this.setBaud9600.Name = "setBaud9600";
            this.setBaud9600.Size = new System.Drawing.Size(133, 23);
            this.setBaud9600.TabIndex = 34;
            this.setBaud9600.Text = "Set 9600 BAUD";
            this.setBaud9600.UseVisualStyleBackColor = true;
            this.setBaud9600.Click += new System.EventHandler(this.setBaud9600_Click);
            // 
            // setBaud115
            // 
            this.setBaud115.Location = new System.Drawing.Point(21, 87);
            this.setBaud115.Name = "setBaud115";
            this.setBaud115.Size = new System.Drawing.Size(133, 23);
            this.setBaud115.TabIndex = 35;
            this.setBaud115.Text = "Set 115.2K BAUD";
            this.setBaud115.UseVisualStyleBackColor = true;
            this.setBaud115.Click += new System.EventHandler(this.setBaud115_Click);
            // 
            // configureBaud115
            // 
            this.configureBaud115.Location = new System.Drawing.Point(21, 58);
            this.configureBaud115.Name = "configureBaud115";
            this.configureBaud115.Size = new System.Drawing.Size(133, 23);
            this.configureBaud115.TabIndex = 36;
            this.configureBaud115.Text = "Configure 115.2K";
            this.configureBaud115.UseVisualStyleBackColor = true;
            this.configureBaud115.Click += new System.EventHandler(this.configureBaud115_Click);
            // 
            // phraseTextBox
            // 
            this.phraseTextBox.Location = new System.Drawing.Point(326, 251);
            this.phraseTextBox.Name = "phraseTextBox";
            this.phraseTextBox.Size = new System.Drawing.Size(190, 20);
            this.phraseTextBox.TabIndex = 37;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(264, 254);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(56, 14);
            this.label11.TabIndex = 38;
            this.label11.Text = "Phrase:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.setBaud500);
            this.groupBox2.Controls.Add(this.configureBaud500);
            this.groupBox2.Controls.Add(this.setBaud115);
            this.groupBox2.Controls.Add(this.setBaud9600);
            this.groupBox2.Controls.Add(this.configureBaud115);
            this.groupBox2.Location = new System.Drawing.Point(624, 13);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(174, 182);
            this.groupBox2.TabIndex = 39;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Factory Config:";
            // 
            // setBaud500
            // 
            this.setBaud500.Location = new System.Drawing.Point(21, 145);
            this.setBaud500.Name = "setBaud500";
            this.setBaud500.Size = new System.Drawing.Size(133, 23);
            this.setBaud500.TabIndex = 37;
            this.setBaud500.Text = "Set 500K BAUD";
            this.setBaud500.UseVisualStyleBackColor = true;
            this.setBaud500.Click += new System.EventHandler(this.setBaud500_Click);
            // 
            // configureBaud500
            // 
            this.configureBaud500.Location = new System.Drawing.Point(21, 116);
            this.configureBaud500.Name = "configureBaud500";
            this.configureBaud500.Size = new System.Drawing.Size(133, 23);
            this.configureBaud500.TabIndex = 38;
            this.configureBaud500.Text = "Configure 500K";
            this.configureBaud500.UseVisualStyleBackColor = true;
            this.configureBaud500.Click += new System.EventHandler(this.configureBaud500_Click);
            // 
            // disableCommandButton
            // 
            this.disableCommandButton.Location = new System.Drawing.Point(12, 44);
            this.disableCommandButton.Name = "disableCommandButton";
            this.disableCommandButton.Size = new System.Drawing.Size(166, 25);
            this.disableCommandButton.TabIndex = 40;
            this.disableCommandButton.Text = "Disable Command Mode";
            this.disableCommandButton.UseVisualStyleBackColor = true;
            this.disableCommandButton.Click += new System.EventHandler(this.disableCommandButton_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(12, 351);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(133, 14);
            this.label12.TabIndex = 41;
            this.label12.Text = "Messages Received:";
            // 
            // messagesReceivedLabel
            // 
            this.messagesReceivedLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.messagesReceivedLabel.Location = new System.Drawing.Point(151, 345);
            this.messagesReceivedLabel.Name = "messagesReceivedLabel";
            this.messagesReceivedLabel.Size = new System.Drawing.Size(88, 26);
            this.messagesReceivedLabel.TabIndex = 42;
            this.messagesReceivedLabel.Text = "-";
            this.messagesReceivedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ModuleWICDForm
            // 
            this.AcceptButton = this.sendButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(810, 675);
            this.Controls.Add(this.messagesReceivedLabel);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.disableCommandButton);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.phraseTextBox);
            this.Controls.Add(this.rebootButton);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.keyNumberTextBox);
            this.Controls.Add(this.writeSettingsButton);
            this.Controls.Add(this.dhcpComboBox);
            this.Controls.Add(this.authComboBox);
            this.Controls.Add(this.joinComboBox);
            this.Controls.Add(this.commandMode);
            this.Controls.Add(this.requestButton);
            this.Controls.Add(this.keyTextBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.ssidTextBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.gatewayTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.netMaskTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.portTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ipAddressTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.sendCommandTextBox);
            this.Controls.Add(this.messageListBox);
            this.Controls.Add(this.enableCommandButton);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModuleWICDForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "568WICD";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModuleWICDForm_FormClosing);
            this.Shown += new System.EventHandler(this.ModuleWICDForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton joinMode;
        private System.Windows.Forms.RadioButton hotspotMode;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button enableCommandButton;
        private System.Windows.Forms.ListBox messageListBox;
        private System.Windows.Forms.TextBox sendCommandTextBox;
        private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox ipAddressTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox portTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox netMaskTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox gatewayTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox ssidTextBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox keyTextBox;
        private System.Windows.Forms.Button requestButton;
        private System.Windows.Forms.CheckBox commandMode;
        private System.Windows.Forms.ComboBox joinComboBox;
        private System.Windows.Forms.ComboBox authComboBox;
        private System.Windows.Forms.ComboBox dhcpComboBox;
        private System.Windows.Forms.Button writeSettingsButton;
        private System.Windows.Forms.TextBox keyNumberTextBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button rebootButton;
        private System.Windows.Forms.Button setBaud9600;
        private System.Windows.Forms.Button setBaud115;
        private System.Windows.Forms.Button configureBaud115;
        private System.Windows.Forms.TextBox phraseTextBox;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button disableCommandButton;
        private System.Windows.Forms.Button setBaud500;
        private System.Windows.Forms.Button configureBaud500;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label messagesReceivedLabel;
    }
}
