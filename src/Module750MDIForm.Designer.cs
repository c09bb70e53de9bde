namespace CANcreate
{
    partial class Module750MDIForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.messageBox = new System.Windows.Forms.ListBox();
            this.interrogateButton = new System.Windows.Forms.Button();
            this.serialNumberTextBox = new System.Windows.Forms.TextBox();
            this.writeSerialButton = new System.Windows.Forms.Button();
            this.readSerialButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.timeTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dateTextBox = new System.Windows.Forms.TextBox();
            this.weekdayComboBox = new System.Windows.Forms.ComboBox();
            this.useCurrentCheckBox = new System.Windows.Forms.CheckBox();
            this.writeTimeButton = new System.Windows.Forms.Button();
            this.readTimeButton = new System.Windows.Forms.Button();
            this.testTouchButton = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLogFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openSetClockButton = new System.Windows.Forms.Button();
            this.testUsbButton = new System.Windows.Forms.Button();
            this.readPiSerialButton = new System.Windows.Forms.Button();
            this.rebootButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.splashButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.piSerialNumberTextBox = new System.Windows.Forms.TextBox();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // messageBox
            // 
            this.messageBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.messageBox.FormattingEnabled = true;
            this.messageBox.ItemHeight = 25;
            this.messageBox.Location = new System.Drawing.Point(11, 419);
            this.messageBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.messageBox.Name = "messageBox";
            this.messageBox.Size = new System.Drawing.Size(841, 154);
            this.messageBox.TabIndex = 0;
            // 
            // interrogateButton
            // 
            this.interrogateButton.Location = new System.Drawing.Point(12, 39);
            this.interrogateButton.Name = "interrogateButton";
            this.interrogateButton.Size = new System.Drawing.Size(183, 28);
            this.interrogateButton.TabIndex = 1;
            this.interrogateButton.Text = "Interrogate Module";
            this.interrogateButton.UseVisualStyleBackColor = true;
            this.interrogateButton.Click += new System.EventHandler(this.interrogateButton_Click);
            // 
            // serialNumberTextBox
            // 
            this.serialNumberTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.serialNumberTextBox.Location = new System.Drawing.Point(734, 42);
            this.serialNumberTextBox.Name = "serialNumberTextBox";
            this.serialNumberTextBox.Size = new System.Drawing.Size(117, 30);
            this.serialNumberTextBox.TabIndex = 2;
            // 
            // writeSerialButton
            // 
            this.writeSerialButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.writeSerialButton.Location = new System.Drawing.Point(466, 39);
            this.writeSerialButton.Name = "writeSerialButton";
            this.writeSerialButton.Size = new System.Drawing.Size(128, 28);
            this.writeSerialButton.TabIndex = 3;
            this.writeSerialButton.Text = "Write HMI Serial";
            this.writeSerialButton.UseVisualStyleBackColor = true;
            this.writeSerialButton.Click += new System.EventHandler(this.writeSerialButton_Click);
            // 
            // readSerialButton
            // 
            this.readSerialButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.readSerialButton.Location = new System.Drawing.Point(600, 39);
            this.readSerialButton.Name = "readSerialButton";
            this.readSerialButton.Size = new System.Drawing.Size(128, 28);
            this.readSerialButton.TabIndex = 4;
            this.readSerialButton.Text = "Read HMI Serial";
            this.readSerialButton.UseVisualStyleBackColor = true;
            this.readSerialButton.Click += new System.EventHandler(this.readSerialButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 156);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 25);
            this.label1.TabIndex = 5;
            this.label1.Text = "Time:";
            // 
            // timeTextBox
            // 
            this.timeTextBox.Location = new System.Drawing.Point(62, 153);
            this.timeTextBox.Name = "timeTextBox";
            this.timeTextBox.Size = new System.Drawing.Size(97, 30);
            this.timeTextBox.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(208, 156);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 25);
            this.label2.TabIndex = 7;
            this.label2.Text = "Date:";
            // 
            // dateTextBox
            // 
            this.dateTextBox.Location = new System.Drawing.Point(254, 153);
            this.dateTextBox.Name = "dateTextBox";
            this.dateTextBox.Size = new System.Drawing.Size(97, 30);
            this.dateTextBox.TabIndex = 8;
            // 
            // weekdayComboBox
            // 
            this.weekdayComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.weekdayComboBox.FormattingEnabled = true;
            this.weekdayComboBox.Items.AddRange(new object[] {
            "Sunday",
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday"});
            this.weekdayComboBox.Location = new System.Drawing.Point(357, 153);
            this.weekdayComboBox.Name = "weekdayComboBox";
            this.weekdayComboBox.Size = new System.Drawing.Size(121, 33);
            this.weekdayComboBox.TabIndex = 9;
            // 
            // useCurrentCheckBox
            // 
            this.useCurrentCheckBox.AutoSize = true;
            this.useCurrentCheckBox.Checked = true;
            this.useCurrentCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useCurrentCheckBox.Location = new System.Drawing.Point(12, 118);
            this.useCurrentCheckBox.Name = "useCurrentCheckBox";
            this.useCurrentCheckBox.Size = new System.Drawing.Size(244, 29);
            this.useCurrentCheckBox.TabIndex = 10;
            this.useCurrentCheckBox.Text = "Use Current Local Time";
            this.useCurrentCheckBox.UseVisualStyleBackColor = true;
            this.useCurrentCheckBox.Click += new System.EventHandler(this.useCurrentCheckBox_Click);
            // 
            // writeTimeButton
            // 
            this.writeTimeButton.Location = new System.Drawing.Point(13, 191);
            this.writeTimeButton.Name = "writeTimeButton";
            this.writeTimeButton.Size = new System.Drawing.Size(128, 28);
            this.writeTimeButton.TabIndex = 11;
            this.writeTimeButton.Text = "Write Time";
            this.writeTimeButton.UseVisualStyleBackColor = true;
            this.writeTimeButton.Click += new System.EventHandler(this.writeTimeButton_Click);
            // 
            // readTimeButton
            // 
            this.readTimeButton.Location = new System.Drawing.Point(147, 191);
            this.readTimeButton.Name = "readTimeButton";
            this.readTimeButton.Size = new System.Drawing.Size(128, 28);
            this.readTimeButton.TabIndex = 12;
            this.readTimeButton.Text = "Read Time";
            this.readTimeButton.UseVisualStyleBackColor = true;
            this.readTimeButton.Click += new System.EventHandler(this.readTimeButton_Click);
            // 
            // testTouchButton
            // 
            this.testTouchButton.Location = new System.Drawing.Point(13, 269);
            this.testTouchButton.Name = "testTouchButton";
            this.testTouchButton.Size = new System.Drawing.Size(235, 28);
            this.testTouchButton.TabIndex = 13;
            this.testTouchButton.Text = "Start Touch Screen Verification";
            this.testTouchButton.UseVisualStyleBackColor = true;
            this.testTouchButton.Click += new System.EventHandler(this.testTouchButton_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(863, 33);
            this.menuStrip1.TabIndex = 14;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openLogFileMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(65, 29);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // openLogFileMenuItem
            // 
            this.openLogFileMenuItem.Name = "openLogFileMenuItem";
            this.openLogFileMenuItem.Size = new System.Drawing.Size(206, 30);
            this.openLogFileMenuItem.Text = "Open Log File...";
            this.openLogFileMenuItem.Click += new System.EventHandler(this.openLogFileMenuItem_Click);
            // 
            // openSetClockButton
            // 
            this.openSetClockButton.Location = new System.Drawing.Point(13, 303);
            this.openSetClockButton.Name = "openSetClockButton";
            this.openSetClockButton.Size = new System.Drawing.Size(235, 28);
            this.openSetClockButton.TabIndex = 15;
            this.openSetClockButton.Text = "Open Set Clock Interface";
            this.openSetClockButton.UseVisualStyleBackColor = true;
            this.openSetClockButton.Click += new System.EventHandler(this.openSetClockButton_Click);
            // 
            // testUsbButton
            // 
            this.testUsbButton.Location = new System.Drawing.Point(13, 337);
            this.testUsbButton.Name = "testUsbButton";
            this.testUsbButton.Size = new System.Drawing.Size(235, 28);
            this.testUsbButton.TabIndex = 16;
            this.testUsbButton.Text = "Test USB Interface";
            this.testUsbButton.UseVisualStyleBackColor = true;
            this.testUsbButton.Click += new System.EventHandler(this.testUsbButton_Click);
            // 
            // readPiSerialButton
            // 
            this.readPiSerialButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.readPiSerialButton.Location = new System.Drawing.Point(617, 82);
            this.readPiSerialButton.Name = "readPiSerialButton";
            this.readPiSerialButton.Size = new System.Drawing.Size(235, 28);
            this.readPiSerialButton.TabIndex = 17;
            this.readPiSerialButton.Text = "Read Pi Serial Number";
            this.readPiSerialButton.UseVisualStyleBackColor = true;
            this.readPiSerialButton.Click += new System.EventHandler(this.readPiSerialButton_Click);
            // 
            // rebootButton
            // 
            this.rebootButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rebootButton.Location = new System.Drawing.Point(512, 309);
            this.rebootButton.Name = "rebootButton";
            this.rebootButton.Size = new System.Drawing.Size(235, 28);
            this.rebootButton.TabIndex = 18;
            this.rebootButton.Text = "Reboot Display";
            this.rebootButton.UseVisualStyleBackColor = true;
            this.rebootButton.Click += new System.EventHandler(this.rebootButton_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(420, 340);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(432, 56);
            this.label3.TabIndex = 19;
            this.label3.Text = "Reboot display before powering down to ensure all settings are saved.";
            // 
            // splashButton
            // 
            this.splashButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.splashButton.Location = new System.Drawing.Point(617, 182);
            this.splashButton.Name = "splashButton";
            this.splashButton.Size = new System.Drawing.Size(235, 28);
            this.splashButton.TabIndex = 20;
            this.splashButton.Text = "Update Splash From:";
            this.splashButton.UseVisualStyleBackColor = true;
            this.splashButton.Click += new System.EventHandler(this.splashButton_Click);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(585, 213);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(390, 25);
            this.label4.TabIndex = 21;
            this.label4.Text = "/home/hmi/RaspCANvis/Design/splash.png";
            // 
            // piSerialNumberTextBox
            // 
            this.piSerialNumberTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.piSerialNumberTextBox.Location = new System.Drawing.Point(617, 116);
            this.piSerialNumberTextBox.Name = "piSerialNumberTextBox";
            this.piSerialNumberTextBox.Size = new System.Drawing.Size(235, 30);
            this.piSerialNumberTextBox.TabIndex = 22;
            // 
            // Module750MDIForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(863, 640);
            this.Controls.Add(this.piSerialNumberTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.splashButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.rebootButton);
            this.Controls.Add(this.readPiSerialButton);
            this.Controls.Add(this.testUsbButton);
            this.Controls.Add(this.openSetClockButton);
            this.Controls.Add(this.testTouchButton);
            this.Controls.Add(this.readTimeButton);
            this.Controls.Add(this.writeTimeButton);
            this.Controls.Add(this.useCurrentCheckBox);
            this.Controls.Add(this.weekdayComboBox);
            this.Controls.Add(this.dateTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.timeTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.readSerialButton);
            this.Controls.Add(this.writeSerialButton);
            this.Controls.Add(this.serialNumberTextBox);
            this.Controls.Add(this.interrogateButton);
            this.Controls.Add(this.messageBox);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "Module750MDIForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "750MDI Test Interface";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Module750MDIForm_FormClosing);
            this.Shown += new System.EventHandler(this.Module750MDIForm_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer updateTimer;
        private System.Windows.Forms.Timer slowTimer;
        private System.Windows.Forms.ListBox messageBox;
        private System.Windows.Forms.Button interrogateButton;
        private System.Windows.Forms.TextBox serialNumberTextBox;
        private System.Windows.Forms.Button writeSerialButton;
        private System.Windows.Forms.Button readSerialButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox timeTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox dateTextBox;
        private System.Windows.Forms.ComboBox weekdayComboBox;
        private System.Windows.Forms.CheckBox useCurrentCheckBox;
        private System.Windows.Forms.Button writeTimeButton;
        private System.Windows.Forms.Button readTimeButton;
        private System.Windows.Forms.Button testTouchButton;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openLogFileMenuItem;
        private System.Windows.Forms.Button openSetClockButton;
        private System.Windows.Forms.Button testUsbButton;
        private System.Windows.Forms.Button readPiSerialButton;
        private System.Windows.Forms.Button rebootButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button splashButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox piSerialNumberTextBox;
    }
}
