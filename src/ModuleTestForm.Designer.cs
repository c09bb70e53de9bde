namespace CANcreate {
	partial class ModuleTestForm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.messageListBox = new System.Windows.Forms.ListBox();
			this.debugMessageListBox = new System.Windows.Forms.ListBox();
			this.confirmButton = new System.Windows.Forms.Button();
			this.startButton = new System.Windows.Forms.Button();
			this.overrideButton = new System.Windows.Forms.Button();
			this.failButton = new System.Windows.Forms.Button();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openLogFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.alwaysSetSerialNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.highBrightnessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cycleTestAllColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.enableLEDBurninModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.continueWithout612PKTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.invertSwitchStatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// messageListBox
			// 
			this.messageListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.messageListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.messageListBox.FormattingEnabled = true;
			this.messageListBox.ItemHeight = 25;
			this.messageListBox.Location = new System.Drawing.Point(12, 68);
			this.messageListBox.Name = "messageListBox";
			this.messageListBox.Size = new System.Drawing.Size(969, 529);
			this.messageListBox.TabIndex = 3;
			// 
			// debugMessageListBox
			// 
			this.debugMessageListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.debugMessageListBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.debugMessageListBox.FormattingEnabled = true;
			this.debugMessageListBox.ItemHeight = 16;
			this.debugMessageListBox.Location = new System.Drawing.Point(14, 647);
			this.debugMessageListBox.Name = "debugMessageListBox";
			this.debugMessageListBox.Size = new System.Drawing.Size(969, 148);
			this.debugMessageListBox.TabIndex = 2;
			// 
			// confirmButton
			// 
			this.confirmButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.confirmButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.confirmButton.Location = new System.Drawing.Point(869, 27);
			this.confirmButton.Name = "confirmButton";
			this.confirmButton.Size = new System.Drawing.Size(114, 31);
			this.confirmButton.TabIndex = 1;
			this.confirmButton.Text = "Confirm";
			this.confirmButton.UseVisualStyleBackColor = true;
			this.confirmButton.Click += new System.EventHandler(this.confirmButton_Click);
			// 
			// startButton
			// 
			this.startButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.startButton.Location = new System.Drawing.Point(12, 27);
			this.startButton.Name = "startButton";
			this.startButton.Size = new System.Drawing.Size(114, 31);
			this.startButton.TabIndex = 4;
			this.startButton.Text = "Start";
			this.startButton.UseVisualStyleBackColor = true;
			this.startButton.Click += new System.EventHandler(this.startButton_Click);
			// 
			// overrideButton
			// 
			this.overrideButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.overrideButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.overrideButton.Location = new System.Drawing.Point(9, 607);
			this.overrideButton.Name = "overrideButton";
			this.overrideButton.Size = new System.Drawing.Size(114, 31);
			this.overrideButton.TabIndex = 5;
			this.overrideButton.Text = "Override";
			this.overrideButton.UseVisualStyleBackColor = true;
			this.overrideButton.Click += new System.EventHandler(this.overrideButton_Click);
			// 
			// failButton
			// 
			this.failButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.failButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.failButton.Location = new System.Drawing.Point(867, 607);
			this.failButton.Name = "failButton";
			this.failButton.Size = new System.Drawing.Size(114, 31);
			this.failButton.TabIndex = 6;
			this.failButton.Text = "Fail";
			this.failButton.UseVisualStyleBackColor = true;
			this.failButton.Click += new System.EventHandler(this.failButton_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolsToolStripMenuItem,
			this.optionsToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(993, 24);
			this.menuStrip1.TabIndex = 7;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.openLogFileToolStripMenuItem});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
			this.toolsToolStripMenuItem.Text = "Tools";
			// 
			// openLogFileToolStripMenuItem
			// 
			this.openLogFileToolStripMenuItem.Name = "openLogFileToolStripMenuItem";
			this.openLogFileToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.openLogFileToolStripMenuItem.Text = "Open Log File...";
			this.openLogFileToolStripMenuItem.Click += new System.EventHandler(this.openLogFileToolStripMenuItem_Click);
			// 
			// optionsToolStripMenuItem
			// 
			this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.alwaysSetSerialNumberToolStripMenuItem,
			this.highBrightnessToolStripMenuItem,
			this.cycleTestAllColorsToolStripMenuItem,
			this.enableLEDBurninModeToolStripMenuItem,
			this.continueWithout612PKTToolStripMenuItem,
			this.invertSwitchStatesToolStripMenuItem});
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
			this.optionsToolStripMenuItem.Text = "Options";
			// 
			// alwaysSetSerialNumberToolStripMenuItem
			// 
			this.alwaysSetSerialNumberToolStripMenuItem.Name = "alwaysSetSerialNumberToolStripMenuItem";
			this.alwaysSetSerialNumberToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
			this.alwaysSetSerialNumberToolStripMenuItem.Text = "Always Set Serial Number";
			this.alwaysSetSerialNumberToolStripMenuItem.Click += new System.EventHandler(this.alwaysSetSerialNumberToolStripMenuItem_Click);
			// 
			// highBrightnessToolStripMenuItem
			// 
			this.highBrightnessToolStripMenuItem.Name = "highBrightnessToolStripMenuItem";
			this.highBrightnessToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
			this.highBrightnessToolStripMenuItem.Text = "High Brightness";
			this.highBrightnessToolStripMenuItem.Click += new System.EventHandler(this.highBrightnessToolStripMenuItem_Click);
			// 
			// cycleTestAllColorsToolStripMenuItem
			// 
			this.cycleTestAllColorsToolStripMenuItem.Name = "cycleTestAllColorsToolStripMenuItem";
			this.cycleTestAllColorsToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
			this.cycleTestAllColorsToolStripMenuItem.Text = "Cycle Test All Colors";
			this.cycleTestAllColorsToolStripMenuItem.Click += new System.EventHandler(this.cycleTestAllColorsToolStripMenuItem_Click);
			// 
			// enableLEDBurninModeToolStripMenuItem
			// 
			this.enableLEDBurninModeToolStripMenuItem.Checked = true;
			this.enableLEDBurninModeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.enableLEDBurninModeToolStripMenuItem.Name = "enableLEDBurninModeToolStripMenuItem";
			this.enableLEDBurninModeToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
			this.enableLEDBurninModeToolStripMenuItem.Text = "Enable LED Burn-in Mode On Completion";
			this.enableLEDBurninModeToolStripMenuItem.Click += new System.EventHandler(this.enableLEDBurninModeToolStripMenuItem_Click);
			// 
			// continueWithout612PKTToolStripMenuItem
			// 
			this.continueWithout612PKTToolStripMenuItem.Name = "continueWithout612PKTToolStripMenuItem";
			this.continueWithout612PKTToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
			this.continueWithout612PKTToolStripMenuItem.Text = "Continue Without 612PKT";
			this.continueWithout612PKTToolStripMenuItem.Click += new System.EventHandler(this.continueWithout612PKTToolStripMenuItem_Click);
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(132, 31);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(731, 23);
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar.TabIndex = 8;
			// 
			// invertSwitchStatesToolStripMenuItem
			// 
			this.invertSwitchStatesToolStripMenuItem.Name = "invertSwitchStatesToolStripMenuItem";
			this.invertSwitchStatesToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
			this.invertSwitchStatesToolStripMenuItem.Text = "Invert Switch States";
			this.invertSwitchStatesToolStripMenuItem.Click += new System.EventHandler(this.invertSwitchStatesToolStripMenuItem_Click);
			// 
			// ModuleTestForm
			// 
			this.AcceptButton = this.confirmButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(993, 810);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.failButton);
			this.Controls.Add(this.overrideButton);
			this.Controls.Add(this.startButton);
			this.Controls.Add(this.confirmButton);
			this.Controls.Add(this.debugMessageListBox);
			this.Controls.Add(this.messageListBox);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "ModuleTestForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Guided Tester";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModuleTestForm_FormClosing);
			this.Shown += new System.EventHandler(this.ModuleTestForm_Shown);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ListBox messageListBox;
		private System.Windows.Forms.ListBox debugMessageListBox;
		private System.Windows.Forms.Button confirmButton;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Button overrideButton;
		private System.Windows.Forms.Button failButton;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem alwaysSetSerialNumberToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openLogFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem highBrightnessToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cycleTestAllColorsToolStripMenuItem;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.ToolStripMenuItem continueWithout612PKTToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem enableLEDBurninModeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem invertSwitchStatesToolStripMenuItem;
	}
}
