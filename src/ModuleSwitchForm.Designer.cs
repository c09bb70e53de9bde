namespace CANcreate
{
	partial class ModuleSwitchForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
            this.label1 = new System.Windows.Forms.Label();
            this.moduleVoltageLabel = new System.Windows.Forms.Label();
            this.messageListBox = new System.Windows.Forms.ListBox();
            this.moduleTemperatureLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lightSensorLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.relayPwmLabel = new System.Windows.Forms.Label();
            this.relayCheckBox1 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox2 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox3 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox4 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox8 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox7 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox6 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox5 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox1 = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ledLabelC10R4 = new System.Windows.Forms.Label();
            this.ledLabelC9R4 = new System.Windows.Forms.Label();
            this.ledLabelC8R4 = new System.Windows.Forms.Label();
            this.ledLabelC7R4 = new System.Windows.Forms.Label();
            this.ledLabelC6R4 = new System.Windows.Forms.Label();
            this.ledLabelC5R4 = new System.Windows.Forms.Label();
            this.ledLabelC4R4 = new System.Windows.Forms.Label();
            this.ledLabelC3R4 = new System.Windows.Forms.Label();
            this.ledLabelC2R4 = new System.Windows.Forms.Label();
            this.ledLabelC1R4 = new System.Windows.Forms.Label();
            this.switchCheckBoxC10R4 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC9R4 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC8R4 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC7R4 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC6R4 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC5R4 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC4R4 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC3R4 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC2R4 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC1R4 = new System.Windows.Forms.CheckBox();
            this.ledControlC10R4 = new System.Windows.Forms.Button();
            this.ledControlC9R4 = new System.Windows.Forms.Button();
            this.ledControlC8R4 = new System.Windows.Forms.Button();
            this.ledControlC7R4 = new System.Windows.Forms.Button();
            this.ledControlC6R4 = new System.Windows.Forms.Button();
            this.ledControlC5R4 = new System.Windows.Forms.Button();
            this.ledControlC4R4 = new System.Windows.Forms.Button();
            this.ledControlC3R4 = new System.Windows.Forms.Button();
            this.ledControlC2R4 = new System.Windows.Forms.Button();
            this.ledControlC1R4 = new System.Windows.Forms.Button();
            this.switchCheckBoxC10R3 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC10R2 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC10R1 = new System.Windows.Forms.CheckBox();
            this.ledLabelC10R3 = new System.Windows.Forms.Label();
            this.ledLabelC10R2 = new System.Windows.Forms.Label();
            this.ledLabelC10R1 = new System.Windows.Forms.Label();
            this.ledControlC10R3 = new System.Windows.Forms.Button();
            this.ledControlC10R2 = new System.Windows.Forms.Button();
            this.ledControlC10R1 = new System.Windows.Forms.Button();
            this.switchCheckBoxC9R3 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC9R2 = new System.Windows.Forms.CheckBox();
            this.switchCheckBoxC9R1 = new System.Windows.Forms.CheckBox();
            this.ledLabelC9R3 = new System.Windows.Forms.Label();
            this.ledLabelC9R2 = new System.Windows.Forms.Label();
            this.ledLabelC9R1 = new System.Windows.Forms.Label();
            this.ledControlC9R3 = new System.Windows.Forms.Button();
            this.ledControlC9R2 = new System.Windows.Forms.Button();
            this.ledControlC9R1 = new System.Windows.Forms.Button();
            this.ledLabel24 = new System.Windows.Forms.Label();
            this.ledLabel23 = new System.Windows.Forms.Label();
            this.ledLabel22 = new System.Windows.Forms.Label();
            this.ledLabel21 = new System.Windows.Forms.Label();
            this.switchCheckBox24 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox23 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox22 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox21 = new System.Windows.Forms.CheckBox();
            this.ledControl24 = new System.Windows.Forms.Button();
            this.ledControl23 = new System.Windows.Forms.Button();
            this.ledControl22 = new System.Windows.Forms.Button();
            this.ledControl21 = new System.Windows.Forms.Button();
            this.ledLabel20 = new System.Windows.Forms.Label();
            this.ledLabel19 = new System.Windows.Forms.Label();
            this.ledLabel18 = new System.Windows.Forms.Label();
            this.ledLabel17 = new System.Windows.Forms.Label();
            this.ledControl20 = new System.Windows.Forms.Button();
            this.ledControl19 = new System.Windows.Forms.Button();
            this.ledControl18 = new System.Windows.Forms.Button();
            this.ledControl17 = new System.Windows.Forms.Button();
            this.switchCheckBox20 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox19 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox18 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox17 = new System.Windows.Forms.CheckBox();
            this.ledLabel16 = new System.Windows.Forms.Label();
            this.ledLabel15 = new System.Windows.Forms.Label();
            this.ledLabel14 = new System.Windows.Forms.Label();
            this.ledLabel13 = new System.Windows.Forms.Label();
            this.switchCheckBox16 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox15 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox14 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox13 = new System.Windows.Forms.CheckBox();
            this.ledControl16 = new System.Windows.Forms.Button();
            this.ledControl15 = new System.Windows.Forms.Button();
            this.ledControl14 = new System.Windows.Forms.Button();
            this.ledControl13 = new System.Windows.Forms.Button();
            this.ledLabel12 = new System.Windows.Forms.Label();
            this.ledLabel11 = new System.Windows.Forms.Label();
            this.ledLabel10 = new System.Windows.Forms.Label();
            this.ledLabel9 = new System.Windows.Forms.Label();
            this.ledLabel8 = new System.Windows.Forms.Label();
            this.ledLabel7 = new System.Windows.Forms.Label();
            this.ledLabel6 = new System.Windows.Forms.Label();
            this.ledLabel5 = new System.Windows.Forms.Label();
            this.ledLabel4 = new System.Windows.Forms.Label();
            this.ledLabel3 = new System.Windows.Forms.Label();
            this.ledLabel2 = new System.Windows.Forms.Label();
            this.ledLabel1 = new System.Windows.Forms.Label();
            this.ledControl12 = new System.Windows.Forms.Button();
            this.ledControl11 = new System.Windows.Forms.Button();
            this.ledControl10 = new System.Windows.Forms.Button();
            this.ledControl9 = new System.Windows.Forms.Button();
            this.ledControl8 = new System.Windows.Forms.Button();
            this.ledControl7 = new System.Windows.Forms.Button();
            this.ledControl6 = new System.Windows.Forms.Button();
            this.ledControl5 = new System.Windows.Forms.Button();
            this.ledControl4 = new System.Windows.Forms.Button();
            this.ledControl3 = new System.Windows.Forms.Button();
            this.ledControl2 = new System.Windows.Forms.Button();
            this.ledControl1 = new System.Windows.Forms.Button();
            this.switchCheckBox12 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox11 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox10 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox9 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox8 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox7 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox6 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox5 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox4 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox3 = new System.Windows.Forms.CheckBox();
            this.switchCheckBox2 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox12 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox11 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox10 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox9 = new System.Windows.Forms.CheckBox();
            this.redTrackBar = new System.Windows.Forms.TrackBar();
            this.label5 = new System.Windows.Forms.Label();
            this.greenTrackBar = new System.Windows.Forms.TrackBar();
            this.blueTrackBar = new System.Windows.Forms.TrackBar();
            this.whiteTrackBar = new System.Windows.Forms.TrackBar();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.redTextBox = new System.Windows.Forms.TextBox();
            this.greenTextBox = new System.Windows.Forms.TextBox();
            this.blueTextBox = new System.Windows.Forms.TextBox();
            this.whiteTextBox = new System.Windows.Forms.TextBox();
            this.pauseCommunications = new System.Windows.Forms.CheckBox();
            this.allOffButton = new System.Windows.Forms.Button();
            this.allOnButton = new System.Windows.Forms.Button();
            this.allSameButton = new System.Windows.Forms.Button();
            this.relayCheckBox13 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox14 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox15 = new System.Windows.Forms.CheckBox();
            this.relayCheckBox16 = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.moduleComboBox = new System.Windows.Forms.ComboBox();
            this.interrogateModuleButton = new System.Windows.Forms.Button();
            this.simulatorModeCheckBox = new System.Windows.Forms.CheckBox();
            this.currentUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown2 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown3 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown4 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown8 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown7 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown6 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown5 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown12 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown11 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown10 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown9 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown16 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown15 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown14 = new System.Windows.Forms.NumericUpDown();
            this.currentUpDown13 = new System.Windows.Forms.NumericUpDown();
            this.feedbackCombo1 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo2 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo3 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo4 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo8 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo7 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo6 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo5 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo12 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo11 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo10 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo9 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo16 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo15 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo14 = new System.Windows.Forms.ComboBox();
            this.feedbackCombo13 = new System.Windows.Forms.ComboBox();
            this.addOnKey1 = new System.Windows.Forms.CheckBox();
            this.addOnKey2 = new System.Windows.Forms.CheckBox();
            this.addOnKey3 = new System.Windows.Forms.CheckBox();
            this.backlightControl = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.activeHigh1 = new System.Windows.Forms.CheckBox();
            this.activeHigh2 = new System.Windows.Forms.CheckBox();
            this.activeHigh3 = new System.Windows.Forms.CheckBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analogCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableDemoButton = new System.Windows.Forms.Button();
            this.readSerialButton = new System.Windows.Forms.Button();
            this.brightnessControl = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.redTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.greenTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.blueTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.whiteTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.backlightControl)).BeginInit();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brightnessControl)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Module Voltage:";
            // 
            // moduleVoltageLabel
            // 
            this.moduleVoltageLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.moduleVoltageLabel.Location = new System.Drawing.Point(160, 40);
            this.moduleVoltageLabel.Name = "moduleVoltageLabel";
            this.moduleVoltageLabel.Size = new System.Drawing.Size(115, 25);
            this.moduleVoltageLabel.TabIndex = 1;
            this.moduleVoltageLabel.Text = "-";
            this.moduleVoltageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // messageListBox
            // 
            this.messageListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.messageListBox.FormattingEnabled = true;
            this.messageListBox.ItemHeight = 14;
            this.messageListBox.Location = new System.Drawing.Point(16, 612);
            this.messageListBox.Name = "messageListBox";
            this.messageListBox.Size = new System.Drawing.Size(1100, 144);
            this.messageListBox.TabIndex = 2;
            // 
            // moduleTemperatureLabel
            // 
            this.moduleTemperatureLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.moduleTemperatureLabel.Location = new System.Drawing.Point(160, 70);
            this.moduleTemperatureLabel.Name = "moduleTemperatureLabel";
            this.moduleTemperatureLabel.Size = new System.Drawing.Size(115, 25);
            this.moduleTemperatureLabel.TabIndex = 3;
            this.moduleTemperatureLabel.Text = "-";
            this.moduleTemperatureLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 14);
            this.label2.TabIndex = 4;
            this.label2.Text = "Module Temperature:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 105);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 14);
            this.label3.TabIndex = 5;
            this.label3.Text = "Light Sensor:";
            // 
            // lightSensorLabel
            // 
            this.lightSensorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lightSensorLabel.Location = new System.Drawing.Point(160, 100);
            this.lightSensorLabel.Name = "lightSensorLabel";
            this.lightSensorLabel.Size = new System.Drawing.Size(115, 25);
            this.lightSensorLabel.TabIndex = 6;
            this.lightSensorLabel.Text = "-";
            this.lightSensorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 135);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 14);
            this.label4.TabIndex = 7;
            this.label4.Text = "Relay PWM:";
            // 
            // relayPwmLabel
            // 
            this.relayPwmLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.relayPwmLabel.Location = new System.Drawing.Point(160, 130);
            this.relayPwmLabel.Name = "relayPwmLabel";
            this.relayPwmLabel.Size = new System.Drawing.Size(115, 25);
            this.relayPwmLabel.TabIndex = 8;
            this.relayPwmLabel.Text = "-";
            this.relayPwmLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // relayCheckBox1
            // 
            this.relayCheckBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox1.AutoSize = true;
            this.relayCheckBox1.Location = new System.Drawing.Point(869, 62);
            this.relayCheckBox1.Name = "relayCheckBox1";
            this.relayCheckBox1.Size = new System.Drawing.Size(82, 18);
            this.relayCheckBox1.TabIndex = 17;
            this.relayCheckBox1.Text = "Relay #1";
            this.relayCheckBox1.UseVisualStyleBackColor = true;
            this.relayCheckBox1.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox2
            // 
            this.relayCheckBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox2.AutoSize = true;
            this.relayCheckBox2.Location = new System.Drawing.Point(869, 92);
            this.relayCheckBox2.Name = "relayCheckBox2";
            this.relayCheckBox2.Size = new System.Drawing.Size(82, 18);
            this.relayCheckBox2.TabIndex = 18;
            this.relayCheckBox2.Text = "Relay #2";
            this.relayCheckBox2.UseVisualStyleBackColor = true;
            this.relayCheckBox2.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox3
            // 
            this.relayCheckBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox3.AutoSize = true;
            this.relayCheckBox3.Location = new System.Drawing.Point(869, 122);
            this.relayCheckBox3.Name = "relayCheckBox3";
            this.relayCheckBox3.Size = new System.Drawing.Size(82, 18);
            this.relayCheckBox3.TabIndex = 19;
            this.relayCheckBox3.Text = "Relay #3";
            this.relayCheckBox3.UseVisualStyleBackColor = true;
            this.relayCheckBox3.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox4
            // 
            this.relayCheckBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox4.AutoSize = true;
            this.relayCheckBox4.Location = new System.Drawing.Point(869, 152);
            this.relayCheckBox4.Name = "relayCheckBox4";
            this.relayCheckBox4.Size = new System.Drawing.Size(82, 18);
            this.relayCheckBox4.TabIndex = 20;
            this.relayCheckBox4.Text = "Relay #4";
            this.relayCheckBox4.UseVisualStyleBackColor = true;
            this.relayCheckBox4.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox8
            // 
            this.relayCheckBox8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox8.AutoSize = true;
            this.relayCheckBox8.Location = new System.Drawing.Point(869, 272);
            this.relayCheckBox8.Name = "relayCheckBox8";
            this.relayCheckBox8.Size = new System.Drawing.Size(82, 18);
            this.relayCheckBox8.TabIndex = 32;
            this.relayCheckBox8.Text = "Relay #8";
            this.relayCheckBox8.UseVisualStyleBackColor = true;
            this.relayCheckBox8.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox7
            // 
            this.relayCheckBox7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox7.AutoSize = true;
            this.relayCheckBox7.Location = new System.Drawing.Point(869, 242);
            this.relayCheckBox7.Name = "relayCheckBox7";
            this.relayCheckBox7.Size = new System.Drawing.Size(82, 18);
            this.relayCheckBox7.TabIndex = 31;
            this.relayCheckBox7.Text = "Relay #7";
            this.relayCheckBox7.UseVisualStyleBackColor = true;
            this.relayCheckBox7.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox6
            // 
            this.relayCheckBox6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox6.AutoSize = true;
            this.relayCheckBox6.Location = new System.Drawing.Point(869, 212);
            this.relayCheckBox6.Name = "relayCheckBox6";
            this.relayCheckBox6.Size = new System.Drawing.Size(82, 18);
            this.relayCheckBox6.TabIndex = 30;
            this.relayCheckBox6.Text = "Relay #6";
            this.relayCheckBox6.UseVisualStyleBackColor = true;
            this.relayCheckBox6.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox5
            // 
            this.relayCheckBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox5.AutoSize = true;
            this.relayCheckBox5.Location = new System.Drawing.Point(869, 182);
            this.relayCheckBox5.Name = "relayCheckBox5";
            this.relayCheckBox5.Size = new System.Drawing.Size(82, 18);
            this.relayCheckBox5.TabIndex = 22;
            this.relayCheckBox5.Text = "Relay #5";
            this.relayCheckBox5.UseVisualStyleBackColor = true;
            this.relayCheckBox5.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // switchCheckBox1
            // 
            this.switchCheckBox1.AutoSize = true;
            this.switchCheckBox1.Location = new System.Drawing.Point(28, 56);
            this.switchCheckBox1.Name = "switchCheckBox1";
            this.switchCheckBox1.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox1.TabIndex = 33;
            this.switchCheckBox1.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ledLabelC10R4);
            this.groupBox1.Controls.Add(this.ledLabelC9R4);
            this.groupBox1.Controls.Add(this.ledLabelC8R4);
            this.groupBox1.Controls.Add(this.ledLabelC7R4);
            this.groupBox1.Controls.Add(this.ledLabelC6R4);
            this.groupBox1.Controls.Add(this.ledLabelC5R4);
            this.groupBox1.Controls.Add(this.ledLabelC4R4);
            this.groupBox1.Controls.Add(this.ledLabelC3R4);
            this.groupBox1.Controls.Add(this.ledLabelC2R4);
            this.groupBox1.Controls.Add(this.ledLabelC1R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC10R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC9R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC8R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC7R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC6R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC5R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC4R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC3R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC2R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC1R4);
            this.groupBox1.Controls.Add(this.ledControlC10R4);
            this.groupBox1.Controls.Add(this.ledControlC9R4);
            this.groupBox1.Controls.Add(this.ledControlC8R4);
            this.groupBox1.Controls.Add(this.ledControlC7R4);
            this.groupBox1.Controls.Add(this.ledControlC6R4);
            this.groupBox1.Controls.Add(this.ledControlC5R4);
            this.groupBox1.Controls.Add(this.ledControlC4R4);
            this.groupBox1.Controls.Add(this.ledControlC3R4);
            this.groupBox1.Controls.Add(this.ledControlC2R4);
            this.groupBox1.Controls.Add(this.ledControlC1R4);
            this.groupBox1.Controls.Add(this.switchCheckBoxC10R3);
            this.groupBox1.Controls.Add(this.switchCheckBoxC10R2);
            this.groupBox1.Controls.Add(this.switchCheckBoxC10R1);
            this.groupBox1.Controls.Add(this.ledLabelC10R3);
            this.groupBox1.Controls.Add(this.ledLabelC10R2);
            this.groupBox1.Controls.Add(this.ledLabelC10R1);
            this.groupBox1.Controls.Add(this.ledControlC10R3);
            this.groupBox1.Controls.Add(this.ledControlC10R2);
            this.groupBox1.Controls.Add(this.ledControlC10R1);
            this.groupBox1.Controls.Add(this.switchCheckBoxC9R3);
            this.groupBox1.Controls.Add(this.switchCheckBoxC9R2);
            this.groupBox1.Controls.Add(this.switchCheckBoxC9R1);
            this.groupBox1.Controls.Add(this.ledLabelC9R3);
            this.groupBox1.Controls.Add(this.ledLabelC9R2);
            this.groupBox1.Controls.Add(this.ledLabelC9R1);
            this.groupBox1.Controls.Add(this.ledControlC9R3);
            this.groupBox1.Controls.Add(this.ledControlC9R2);
            this.groupBox1.Controls.Add(this.ledControlC9R1);
            this.groupBox1.Controls.Add(this.ledLabel24);
            this.groupBox1.Controls.Add(this.ledLabel23);
            this.groupBox1.Controls.Add(this.ledLabel22);
            this.groupBox1.Controls.Add(this.ledLabel21);
            this.groupBox1.Controls.Add(this.switchCheckBox24);
            this.groupBox1.Controls.Add(this.switchCheckBox23);
            this.groupBox1.Controls.Add(this.switchCheckBox22);
            this.groupBox1.Controls.Add(this.switchCheckBox21);
            this.groupBox1.Controls.Add(this.ledControl24);
            this.groupBox1.Controls.Add(this.ledControl23);
            this.groupBox1.Controls.Add(this.ledControl22);
            this.groupBox1.Controls.Add(this.ledControl21);
            this.groupBox1.Controls.Add(this.ledLabel20);
            this.groupBox1.Controls.Add(this.ledLabel19);
            this.groupBox1.Controls.Add(this.ledLabel18);
            this.groupBox1.Controls.Add(this.ledLabel17);
            this.groupBox1.Controls.Add(this.ledControl20);
            this.groupBox1.Controls.Add(this.ledControl19);
            this.groupBox1.Controls.Add(this.ledControl18);
            this.groupBox1.Controls.Add(this.ledControl17);
            this.groupBox1.Controls.Add(this.switchCheckBox20);
            this.groupBox1.Controls.Add(this.switchCheckBox19);
            this.groupBox1.Controls.Add(this.switchCheckBox18);
            this.groupBox1.Controls.Add(this.switchCheckBox17);
            this.groupBox1.Controls.Add(this.ledLabel16);
            this.groupBox1.Controls.Add(this.ledLabel15);
            this.groupBox1.Controls.Add(this.ledLabel14);
            this.groupBox1.Controls.Add(this.ledLabel13);
            this.groupBox1.Controls.Add(this.switchCheckBox16);
            this.groupBox1.Controls.Add(this.switchCheckBox15);
            this.groupBox1.Controls.Add(this.switchCheckBox14);
            this.groupBox1.Controls.Add(this.switchCheckBox13);
            this.groupBox1.Controls.Add(this.ledControl16);
            this.groupBox1.Controls.Add(this.ledControl15);
            this.groupBox1.Controls.Add(this.ledControl14);
            this.groupBox1.Controls.Add(this.ledControl13);
            this.groupBox1.Controls.Add(this.ledLabel12);
            this.groupBox1.Controls.Add(this.ledLabel11);
            this.groupBox1.Controls.Add(this.ledLabel10);
            this.groupBox1.Controls.Add(this.ledLabel9);
            this.groupBox1.Controls.Add(this.ledLabel8);
            this.groupBox1.Controls.Add(this.ledLabel7);
            this.groupBox1.Controls.Add(this.ledLabel6);
            this.groupBox1.Controls.Add(this.ledLabel5);
            this.groupBox1.Controls.Add(this.ledLabel4);
            this.groupBox1.Controls.Add(this.ledLabel3);
            this.groupBox1.Controls.Add(this.ledLabel2);
            this.groupBox1.Controls.Add(this.ledLabel1);
            this.groupBox1.Controls.Add(this.ledControl12);
            this.groupBox1.Controls.Add(this.ledControl11);
            this.groupBox1.Controls.Add(this.ledControl10);
            this.groupBox1.Controls.Add(this.ledControl9);
            this.groupBox1.Controls.Add(this.ledControl8);
            this.groupBox1.Controls.Add(this.ledControl7);
            this.groupBox1.Controls.Add(this.ledControl6);
            this.groupBox1.Controls.Add(this.ledControl5);
            this.groupBox1.Controls.Add(this.ledControl4);
            this.groupBox1.Controls.Add(this.ledControl3);
            this.groupBox1.Controls.Add(this.ledControl2);
            this.groupBox1.Controls.Add(this.ledControl1);
            this.groupBox1.Controls.Add(this.switchCheckBox12);
            this.groupBox1.Controls.Add(this.switchCheckBox11);
            this.groupBox1.Controls.Add(this.switchCheckBox10);
            this.groupBox1.Controls.Add(this.switchCheckBox9);
            this.groupBox1.Controls.Add(this.switchCheckBox8);
            this.groupBox1.Controls.Add(this.switchCheckBox7);
            this.groupBox1.Controls.Add(this.switchCheckBox6);
            this.groupBox1.Controls.Add(this.switchCheckBox5);
            this.groupBox1.Controls.Add(this.switchCheckBox4);
            this.groupBox1.Controls.Add(this.switchCheckBox3);
            this.groupBox1.Controls.Add(this.switchCheckBox2);
            this.groupBox1.Controls.Add(this.switchCheckBox1);
            this.groupBox1.Location = new System.Drawing.Point(17, 173);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(826, 287);
            this.groupBox1.TabIndex = 34;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Switches:";
            // 
            // ledLabelC10R4
            // 
            this.ledLabelC10R4.Location = new System.Drawing.Point(765, 212);
            this.ledLabelC10R4.Name = "ledLabelC10R4";
            this.ledLabelC10R4.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC10R4.TabIndex = 155;
            this.ledLabelC10R4.Text = "O";
            this.ledLabelC10R4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC9R4
            // 
            this.ledLabelC9R4.Location = new System.Drawing.Point(685, 212);
            this.ledLabelC9R4.Name = "ledLabelC9R4";
            this.ledLabelC9R4.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC9R4.TabIndex = 154;
            this.ledLabelC9R4.Text = "O";
            this.ledLabelC9R4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC8R4
            // 
            this.ledLabelC8R4.Location = new System.Drawing.Point(605, 212);
            this.ledLabelC8R4.Name = "ledLabelC8R4";
            this.ledLabelC8R4.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC8R4.TabIndex = 153;
            this.ledLabelC8R4.Text = "O";
            this.ledLabelC8R4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC7R4
            // 
            this.ledLabelC7R4.Location = new System.Drawing.Point(525, 212);
            this.ledLabelC7R4.Name = "ledLabelC7R4";
            this.ledLabelC7R4.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC7R4.TabIndex = 152;
            this.ledLabelC7R4.Text = "O";
            this.ledLabelC7R4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC6R4
            // 
            this.ledLabelC6R4.Location = new System.Drawing.Point(447, 212);
            this.ledLabelC6R4.Name = "ledLabelC6R4";
            this.ledLabelC6R4.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC6R4.TabIndex = 151;
            this.ledLabelC6R4.Text = "O";
            this.ledLabelC6R4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC5R4
            // 
            this.ledLabelC5R4.Location = new System.Drawing.Point(368, 212);
            this.ledLabelC5R4.Name = "ledLabelC5R4";
            this.ledLabelC5R4.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC5R4.TabIndex = 150;
            this.ledLabelC5R4.Text = "O";
            this.ledLabelC5R4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC4R4
            // 
            this.ledLabelC4R4.Location = new System.Drawing.Point(289, 212);
            this.ledLabelC4R4.Name = "ledLabelC4R4";
            this.ledLabelC4R4.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC4R4.TabIndex = 149;
            this.ledLabelC4R4.Text = "O";
            this.ledLabelC4R4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC3R4
            // 
            this.ledLabelC3R4.Location = new System.Drawing.Point(210, 212);
            this.ledLabelC3R4.Name = "ledLabelC3R4";
            this.ledLabelC3R4.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC3R4.TabIndex = 148;
            this.ledLabelC3R4.Text = "O";
            this.ledLabelC3R4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC2R4
            // 
            this.ledLabelC2R4.Location = new System.Drawing.Point(131, 212);
            this.ledLabelC2R4.Name = "ledLabelC2R4";
            this.ledLabelC2R4.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC2R4.TabIndex = 147;
            this.ledLabelC2R4.Text = "O";
            this.ledLabelC2R4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC1R4
            // 
            this.ledLabelC1R4.Location = new System.Drawing.Point(52, 212);
            this.ledLabelC1R4.Name = "ledLabelC1R4";
            this.ledLabelC1R4.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC1R4.TabIndex = 146;
            this.ledLabelC1R4.Text = "O";
            this.ledLabelC1R4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // switchCheckBoxC10R4
            // 
            this.switchCheckBoxC10R4.AutoSize = true;
            this.switchCheckBoxC10R4.Location = new System.Drawing.Point(741, 241);
            this.switchCheckBoxC10R4.Name = "switchCheckBoxC10R4";
            this.switchCheckBoxC10R4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC10R4.TabIndex = 145;
            this.switchCheckBoxC10R4.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC9R4
            // 
            this.switchCheckBoxC9R4.AutoSize = true;
            this.switchCheckBoxC9R4.Location = new System.Drawing.Point(661, 241);
            this.switchCheckBoxC9R4.Name = "switchCheckBoxC9R4";
            this.switchCheckBoxC9R4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC9R4.TabIndex = 144;
            this.switchCheckBoxC9R4.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC8R4
            // 
            this.switchCheckBoxC8R4.AutoSize = true;
            this.switchCheckBoxC8R4.Location = new System.Drawing.Point(581, 241);
            this.switchCheckBoxC8R4.Name = "switchCheckBoxC8R4";
            this.switchCheckBoxC8R4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC8R4.TabIndex = 143;
            this.switchCheckBoxC8R4.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC7R4
            // 
            this.switchCheckBoxC7R4.AutoSize = true;
            this.switchCheckBoxC7R4.Location = new System.Drawing.Point(501, 241);
            this.switchCheckBoxC7R4.Name = "switchCheckBoxC7R4";
            this.switchCheckBoxC7R4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC7R4.TabIndex = 142;
            this.switchCheckBoxC7R4.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC6R4
            // 
            this.switchCheckBoxC6R4.AutoSize = true;
            this.switchCheckBoxC6R4.Location = new System.Drawing.Point(423, 241);
            this.switchCheckBoxC6R4.Name = "switchCheckBoxC6R4";
            this.switchCheckBoxC6R4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC6R4.TabIndex = 141;
            this.switchCheckBoxC6R4.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC5R4
            // 
            this.switchCheckBoxC5R4.AutoSize = true;
            this.switchCheckBoxC5R4.Location = new System.Drawing.Point(344, 241);
            this.switchCheckBoxC5R4.Name = "switchCheckBoxC5R4";
            this.switchCheckBoxC5R4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC5R4.TabIndex = 140;
            this.switchCheckBoxC5R4.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC4R4
            // 
            this.switchCheckBoxC4R4.AutoSize = true;
            this.switchCheckBoxC4R4.Location = new System.Drawing.Point(265, 241);
            this.switchCheckBoxC4R4.Name = "switchCheckBoxC4R4";
            this.switchCheckBoxC4R4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC4R4.TabIndex = 139;
            this.switchCheckBoxC4R4.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC3R4
            // 
            this.switchCheckBoxC3R4.AutoSize = true;
            this.switchCheckBoxC3R4.Location = new System.Drawing.Point(186, 241);
            this.switchCheckBoxC3R4.Name = "switchCheckBoxC3R4";
            this.switchCheckBoxC3R4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC3R4.TabIndex = 138;
            this.switchCheckBoxC3R4.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC2R4
            // 
            this.switchCheckBoxC2R4.AutoSize = true;
            this.switchCheckBoxC2R4.Location = new System.Drawing.Point(107, 241);
            this.switchCheckBoxC2R4.Name = "switchCheckBoxC2R4";
            this.switchCheckBoxC2R4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC2R4.TabIndex = 137;
            this.switchCheckBoxC2R4.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC1R4
            // 
            this.switchCheckBoxC1R4.AutoSize = true;
            this.switchCheckBoxC1R4.Location = new System.Drawing.Point(28, 241);
            this.switchCheckBoxC1R4.Name = "switchCheckBoxC1R4";
            this.switchCheckBoxC1R4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC1R4.TabIndex = 136;
            this.switchCheckBoxC1R4.UseVisualStyleBackColor = true;
            // 
            // ledControlC10R4
            // 
            this.ledControlC10R4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC10R4.Location = new System.Drawing.Point(762, 228);
            this.ledControlC10R4.Name = "ledControlC10R4";
            this.ledControlC10R4.Size = new System.Drawing.Size(38, 38);
            this.ledControlC10R4.TabIndex = 135;
            this.ledControlC10R4.Text = "#8";
            this.ledControlC10R4.UseVisualStyleBackColor = false;
            this.ledControlC10R4.Click += new System.EventHandler(this.ledControlC10R4_Click);
            this.ledControlC10R4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC10R4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC9R4
            // 
            this.ledControlC9R4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC9R4.Location = new System.Drawing.Point(682, 228);
            this.ledControlC9R4.Name = "ledControlC9R4";
            this.ledControlC9R4.Size = new System.Drawing.Size(38, 38);
            this.ledControlC9R4.TabIndex = 134;
            this.ledControlC9R4.Text = "#8";
            this.ledControlC9R4.UseVisualStyleBackColor = false;
            this.ledControlC9R4.Click += new System.EventHandler(this.ledControlC9R4_Click);
            this.ledControlC9R4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC9R4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC8R4
            // 
            this.ledControlC8R4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC8R4.Location = new System.Drawing.Point(602, 228);
            this.ledControlC8R4.Name = "ledControlC8R4";
            this.ledControlC8R4.Size = new System.Drawing.Size(38, 38);
            this.ledControlC8R4.TabIndex = 133;
            this.ledControlC8R4.Text = "#8";
            this.ledControlC8R4.UseVisualStyleBackColor = false;
            this.ledControlC8R4.Click += new System.EventHandler(this.ledControlC8R4_Click);
            this.ledControlC8R4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC8R4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC7R4
            // 
            this.ledControlC7R4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC7R4.Location = new System.Drawing.Point(522, 228);
            this.ledControlC7R4.Name = "ledControlC7R4";
            this.ledControlC7R4.Size = new System.Drawing.Size(38, 38);
            this.ledControlC7R4.TabIndex = 132;
            this.ledControlC7R4.Text = "#8";
            this.ledControlC7R4.UseVisualStyleBackColor = false;
            this.ledControlC7R4.Click += new System.EventHandler(this.ledControlC7R4_Click);
            this.ledControlC7R4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC7R4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC6R4
            // 
            this.ledControlC6R4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC6R4.Location = new System.Drawing.Point(444, 228);
            this.ledControlC6R4.Name = "ledControlC6R4";
            this.ledControlC6R4.Size = new System.Drawing.Size(38, 38);
            this.ledControlC6R4.TabIndex = 131;
            this.ledControlC6R4.Text = "#8";
            this.ledControlC6R4.UseVisualStyleBackColor = false;
            this.ledControlC6R4.Click += new System.EventHandler(this.ledControlC6R4_Click);
            this.ledControlC6R4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC6R4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC5R4
            // 
            this.ledControlC5R4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC5R4.Location = new System.Drawing.Point(365, 228);
            this.ledControlC5R4.Name = "ledControlC5R4";
            this.ledControlC5R4.Size = new System.Drawing.Size(38, 38);
            this.ledControlC5R4.TabIndex = 130;
            this.ledControlC5R4.Text = "#8";
            this.ledControlC5R4.UseVisualStyleBackColor = false;
            this.ledControlC5R4.Click += new System.EventHandler(this.ledControlC5R4_Click);
            this.ledControlC5R4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC5R4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC4R4
            // 
            this.ledControlC4R4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC4R4.Location = new System.Drawing.Point(286, 228);
            this.ledControlC4R4.Name = "ledControlC4R4";
            this.ledControlC4R4.Size = new System.Drawing.Size(38, 38);
            this.ledControlC4R4.TabIndex = 129;
            this.ledControlC4R4.Text = "#8";
            this.ledControlC4R4.UseVisualStyleBackColor = false;
            this.ledControlC4R4.Click += new System.EventHandler(this.ledControlC4R4_Click);
            this.ledControlC4R4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC4R4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC3R4
            // 
            this.ledControlC3R4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC3R4.Location = new System.Drawing.Point(207, 228);
            this.ledControlC3R4.Name = "ledControlC3R4";
            this.ledControlC3R4.Size = new System.Drawing.Size(38, 38);
            this.ledControlC3R4.TabIndex = 128;
            this.ledControlC3R4.Text = "#8";
            this.ledControlC3R4.UseVisualStyleBackColor = false;
            this.ledControlC3R4.Click += new System.EventHandler(this.ledControlC3R4_Click);
            this.ledControlC3R4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC3R4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC2R4
            // 
            this.ledControlC2R4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC2R4.Location = new System.Drawing.Point(128, 228);
            this.ledControlC2R4.Name = "ledControlC2R4";
            this.ledControlC2R4.Size = new System.Drawing.Size(38, 38);
            this.ledControlC2R4.TabIndex = 127;
            this.ledControlC2R4.Text = "#8";
            this.ledControlC2R4.UseVisualStyleBackColor = false;
            this.ledControlC2R4.Click += new System.EventHandler(this.ledControlC2R4_Click);
            this.ledControlC2R4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC2R4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC1R4
            // 
            this.ledControlC1R4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC1R4.Location = new System.Drawing.Point(49, 228);
            this.ledControlC1R4.Name = "ledControlC1R4";
            this.ledControlC1R4.Size = new System.Drawing.Size(38, 38);
            this.ledControlC1R4.TabIndex = 126;
            this.ledControlC1R4.Text = "#8";
            this.ledControlC1R4.UseVisualStyleBackColor = false;
            this.ledControlC1R4.Click += new System.EventHandler(this.ledControlC1R4_Click);
            this.ledControlC1R4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC1R4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // switchCheckBoxC10R3
            // 
            this.switchCheckBoxC10R3.AutoSize = true;
            this.switchCheckBoxC10R3.Location = new System.Drawing.Point(741, 179);
            this.switchCheckBoxC10R3.Name = "switchCheckBoxC10R3";
            this.switchCheckBoxC10R3.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC10R3.TabIndex = 125;
            this.switchCheckBoxC10R3.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC10R2
            // 
            this.switchCheckBoxC10R2.AutoSize = true;
            this.switchCheckBoxC10R2.Location = new System.Drawing.Point(741, 117);
            this.switchCheckBoxC10R2.Name = "switchCheckBoxC10R2";
            this.switchCheckBoxC10R2.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC10R2.TabIndex = 124;
            this.switchCheckBoxC10R2.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC10R1
            // 
            this.switchCheckBoxC10R1.AutoSize = true;
            this.switchCheckBoxC10R1.Location = new System.Drawing.Point(741, 56);
            this.switchCheckBoxC10R1.Name = "switchCheckBoxC10R1";
            this.switchCheckBoxC10R1.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC10R1.TabIndex = 123;
            this.switchCheckBoxC10R1.UseVisualStyleBackColor = true;
            // 
            // ledLabelC10R3
            // 
            this.ledLabelC10R3.Location = new System.Drawing.Point(765, 150);
            this.ledLabelC10R3.Name = "ledLabelC10R3";
            this.ledLabelC10R3.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC10R3.TabIndex = 122;
            this.ledLabelC10R3.Text = "O";
            this.ledLabelC10R3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC10R2
            // 
            this.ledLabelC10R2.Location = new System.Drawing.Point(765, 88);
            this.ledLabelC10R2.Name = "ledLabelC10R2";
            this.ledLabelC10R2.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC10R2.TabIndex = 121;
            this.ledLabelC10R2.Text = "O";
            this.ledLabelC10R2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC10R1
            // 
            this.ledLabelC10R1.Location = new System.Drawing.Point(765, 27);
            this.ledLabelC10R1.Name = "ledLabelC10R1";
            this.ledLabelC10R1.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC10R1.TabIndex = 120;
            this.ledLabelC10R1.Text = "O";
            this.ledLabelC10R1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledControlC10R3
            // 
            this.ledControlC10R3.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC10R3.Location = new System.Drawing.Point(762, 166);
            this.ledControlC10R3.Name = "ledControlC10R3";
            this.ledControlC10R3.Size = new System.Drawing.Size(38, 38);
            this.ledControlC10R3.TabIndex = 119;
            this.ledControlC10R3.Text = "#8";
            this.ledControlC10R3.UseVisualStyleBackColor = false;
            this.ledControlC10R3.Click += new System.EventHandler(this.ledControlC10R3_Click);
            this.ledControlC10R3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC10R3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC10R2
            // 
            this.ledControlC10R2.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC10R2.Location = new System.Drawing.Point(762, 104);
            this.ledControlC10R2.Name = "ledControlC10R2";
            this.ledControlC10R2.Size = new System.Drawing.Size(38, 38);
            this.ledControlC10R2.TabIndex = 118;
            this.ledControlC10R2.Text = "#8";
            this.ledControlC10R2.UseVisualStyleBackColor = false;
            this.ledControlC10R2.Click += new System.EventHandler(this.ledControlC10R2_Click);
            this.ledControlC10R2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC10R2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC10R1
            // 
            this.ledControlC10R1.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC10R1.Location = new System.Drawing.Point(762, 43);
            this.ledControlC10R1.Name = "ledControlC10R1";
            this.ledControlC10R1.Size = new System.Drawing.Size(38, 38);
            this.ledControlC10R1.TabIndex = 117;
            this.ledControlC10R1.Text = "#8";
            this.ledControlC10R1.UseVisualStyleBackColor = false;
            this.ledControlC10R1.Click += new System.EventHandler(this.ledControlC10R1_Click);
            this.ledControlC10R1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC10R1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // switchCheckBoxC9R3
            // 
            this.switchCheckBoxC9R3.AutoSize = true;
            this.switchCheckBoxC9R3.Location = new System.Drawing.Point(661, 179);
            this.switchCheckBoxC9R3.Name = "switchCheckBoxC9R3";
            this.switchCheckBoxC9R3.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC9R3.TabIndex = 116;
            this.switchCheckBoxC9R3.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC9R2
            // 
            this.switchCheckBoxC9R2.AutoSize = true;
            this.switchCheckBoxC9R2.Location = new System.Drawing.Point(661, 117);
            this.switchCheckBoxC9R2.Name = "switchCheckBoxC9R2";
            this.switchCheckBoxC9R2.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC9R2.TabIndex = 115;
            this.switchCheckBoxC9R2.UseVisualStyleBackColor = true;
            // 
            // switchCheckBoxC9R1
            // 
            this.switchCheckBoxC9R1.AutoSize = true;
            this.switchCheckBoxC9R1.Location = new System.Drawing.Point(661, 56);
            this.switchCheckBoxC9R1.Name = "switchCheckBoxC9R1";
            this.switchCheckBoxC9R1.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBoxC9R1.TabIndex = 114;
            this.switchCheckBoxC9R1.UseVisualStyleBackColor = true;
            // 
            // ledLabelC9R3
            // 
            this.ledLabelC9R3.Location = new System.Drawing.Point(685, 150);
            this.ledLabelC9R3.Name = "ledLabelC9R3";
            this.ledLabelC9R3.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC9R3.TabIndex = 113;
            this.ledLabelC9R3.Text = "O";
            this.ledLabelC9R3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC9R2
            // 
            this.ledLabelC9R2.Location = new System.Drawing.Point(685, 88);
            this.ledLabelC9R2.Name = "ledLabelC9R2";
            this.ledLabelC9R2.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC9R2.TabIndex = 112;
            this.ledLabelC9R2.Text = "O";
            this.ledLabelC9R2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabelC9R1
            // 
            this.ledLabelC9R1.Location = new System.Drawing.Point(685, 27);
            this.ledLabelC9R1.Name = "ledLabelC9R1";
            this.ledLabelC9R1.Size = new System.Drawing.Size(35, 13);
            this.ledLabelC9R1.TabIndex = 111;
            this.ledLabelC9R1.Text = "O";
            this.ledLabelC9R1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledControlC9R3
            // 
            this.ledControlC9R3.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC9R3.Location = new System.Drawing.Point(682, 166);
            this.ledControlC9R3.Name = "ledControlC9R3";
            this.ledControlC9R3.Size = new System.Drawing.Size(38, 38);
            this.ledControlC9R3.TabIndex = 110;
            this.ledControlC9R3.Text = "#8";
            this.ledControlC9R3.UseVisualStyleBackColor = false;
            this.ledControlC9R3.Click += new System.EventHandler(this.ledControlC9R3_Click);
            this.ledControlC9R3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC9R3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC9R2
            // 
            this.ledControlC9R2.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC9R2.Location = new System.Drawing.Point(682, 104);
            this.ledControlC9R2.Name = "ledControlC9R2";
            this.ledControlC9R2.Size = new System.Drawing.Size(38, 38);
            this.ledControlC9R2.TabIndex = 109;
            this.ledControlC9R2.Text = "#8";
            this.ledControlC9R2.UseVisualStyleBackColor = false;
            this.ledControlC9R2.Click += new System.EventHandler(this.ledControlC9R2_Click);
            this.ledControlC9R2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC9R2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControlC9R1
            // 
            this.ledControlC9R1.BackColor = System.Drawing.SystemColors.Control;
            this.ledControlC9R1.Location = new System.Drawing.Point(682, 43);
            this.ledControlC9R1.Name = "ledControlC9R1";
            this.ledControlC9R1.Size = new System.Drawing.Size(38, 38);
            this.ledControlC9R1.TabIndex = 108;
            this.ledControlC9R1.Text = "#8";
            this.ledControlC9R1.UseVisualStyleBackColor = false;
            this.ledControlC9R1.Click += new System.EventHandler(this.ledControlC9R1_Click);
            this.ledControlC9R1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControlC9R1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledLabel24
            // 
            this.ledLabel24.Location = new System.Drawing.Point(605, 150);
            this.ledLabel24.Name = "ledLabel24";
            this.ledLabel24.Size = new System.Drawing.Size(35, 13);
            this.ledLabel24.TabIndex = 107;
            this.ledLabel24.Text = "O";
            this.ledLabel24.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel23
            // 
            this.ledLabel23.Location = new System.Drawing.Point(525, 150);
            this.ledLabel23.Name = "ledLabel23";
            this.ledLabel23.Size = new System.Drawing.Size(35, 13);
            this.ledLabel23.TabIndex = 106;
            this.ledLabel23.Text = "O";
            this.ledLabel23.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel22
            // 
            this.ledLabel22.Location = new System.Drawing.Point(447, 150);
            this.ledLabel22.Name = "ledLabel22";
            this.ledLabel22.Size = new System.Drawing.Size(35, 13);
            this.ledLabel22.TabIndex = 105;
            this.ledLabel22.Text = "O";
            this.ledLabel22.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel21
            // 
            this.ledLabel21.Location = new System.Drawing.Point(368, 150);
            this.ledLabel21.Name = "ledLabel21";
            this.ledLabel21.Size = new System.Drawing.Size(35, 13);
            this.ledLabel21.TabIndex = 104;
            this.ledLabel21.Text = "O";
            this.ledLabel21.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // switchCheckBox24
            // 
            this.switchCheckBox24.AutoSize = true;
            this.switchCheckBox24.Location = new System.Drawing.Point(581, 179);
            this.switchCheckBox24.Name = "switchCheckBox24";
            this.switchCheckBox24.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox24.TabIndex = 103;
            this.switchCheckBox24.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox23
            // 
            this.switchCheckBox23.AutoSize = true;
            this.switchCheckBox23.Location = new System.Drawing.Point(501, 179);
            this.switchCheckBox23.Name = "switchCheckBox23";
            this.switchCheckBox23.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox23.TabIndex = 102;
            this.switchCheckBox23.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox22
            // 
            this.switchCheckBox22.AutoSize = true;
            this.switchCheckBox22.Location = new System.Drawing.Point(423, 179);
            this.switchCheckBox22.Name = "switchCheckBox22";
            this.switchCheckBox22.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox22.TabIndex = 101;
            this.switchCheckBox22.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox21
            // 
            this.switchCheckBox21.AutoSize = true;
            this.switchCheckBox21.Location = new System.Drawing.Point(344, 179);
            this.switchCheckBox21.Name = "switchCheckBox21";
            this.switchCheckBox21.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox21.TabIndex = 100;
            this.switchCheckBox21.UseVisualStyleBackColor = true;
            // 
            // ledControl24
            // 
            this.ledControl24.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl24.Location = new System.Drawing.Point(602, 166);
            this.ledControl24.Name = "ledControl24";
            this.ledControl24.Size = new System.Drawing.Size(38, 38);
            this.ledControl24.TabIndex = 99;
            this.ledControl24.Text = "#24";
            this.ledControl24.UseVisualStyleBackColor = false;
            this.ledControl24.Click += new System.EventHandler(this.ledControl24_Click);
            this.ledControl24.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl24.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl23
            // 
            this.ledControl23.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl23.Location = new System.Drawing.Point(522, 166);
            this.ledControl23.Name = "ledControl23";
            this.ledControl23.Size = new System.Drawing.Size(38, 38);
            this.ledControl23.TabIndex = 98;
            this.ledControl23.Text = "#23";
            this.ledControl23.UseVisualStyleBackColor = false;
            this.ledControl23.Click += new System.EventHandler(this.ledControl23_Click);
            this.ledControl23.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl23.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl22
            // 
            this.ledControl22.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl22.Location = new System.Drawing.Point(444, 166);
            this.ledControl22.Name = "ledControl22";
            this.ledControl22.Size = new System.Drawing.Size(38, 38);
            this.ledControl22.TabIndex = 97;
            this.ledControl22.Text = "#22";
            this.ledControl22.UseVisualStyleBackColor = false;
            this.ledControl22.Click += new System.EventHandler(this.ledControl22_Click);
            this.ledControl22.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl22.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl21
            // 
            this.ledControl21.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl21.Location = new System.Drawing.Point(365, 166);
            this.ledControl21.Name = "ledControl21";
            this.ledControl21.Size = new System.Drawing.Size(38, 38);
            this.ledControl21.TabIndex = 96;
            this.ledControl21.Text = "#21";
            this.ledControl21.UseVisualStyleBackColor = false;
            this.ledControl21.Click += new System.EventHandler(this.ledControl21_Click);
            this.ledControl21.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl21.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledLabel20
            // 
            this.ledLabel20.Location = new System.Drawing.Point(289, 150);
            this.ledLabel20.Name = "ledLabel20";
            this.ledLabel20.Size = new System.Drawing.Size(35, 13);
            this.ledLabel20.TabIndex = 95;
            this.ledLabel20.Text = "O";
            this.ledLabel20.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel19
            // 
            this.ledLabel19.Location = new System.Drawing.Point(210, 150);
            this.ledLabel19.Name = "ledLabel19";
            this.ledLabel19.Size = new System.Drawing.Size(35, 13);
            this.ledLabel19.TabIndex = 94;
            this.ledLabel19.Text = "O";
            this.ledLabel19.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel18
            // 
            this.ledLabel18.Location = new System.Drawing.Point(131, 150);
            this.ledLabel18.Name = "ledLabel18";
            this.ledLabel18.Size = new System.Drawing.Size(35, 13);
            this.ledLabel18.TabIndex = 93;
            this.ledLabel18.Text = "O";
            this.ledLabel18.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel17
            // 
            this.ledLabel17.Location = new System.Drawing.Point(52, 150);
            this.ledLabel17.Name = "ledLabel17";
            this.ledLabel17.Size = new System.Drawing.Size(35, 13);
            this.ledLabel17.TabIndex = 92;
            this.ledLabel17.Text = "O";
            this.ledLabel17.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledControl20
            // 
            this.ledControl20.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl20.Location = new System.Drawing.Point(286, 166);
            this.ledControl20.Name = "ledControl20";
            this.ledControl20.Size = new System.Drawing.Size(38, 38);
            this.ledControl20.TabIndex = 91;
            this.ledControl20.Text = "#20";
            this.ledControl20.UseVisualStyleBackColor = false;
            this.ledControl20.Click += new System.EventHandler(this.ledControl20_Click);
            this.ledControl20.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl20.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl19
            // 
            this.ledControl19.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl19.Location = new System.Drawing.Point(207, 166);
            this.ledControl19.Name = "ledControl19";
            this.ledControl19.Size = new System.Drawing.Size(38, 38);
            this.ledControl19.TabIndex = 90;
            this.ledControl19.Text = "#19";
            this.ledControl19.UseVisualStyleBackColor = false;
            this.ledControl19.Click += new System.EventHandler(this.ledControl19_Click);
            this.ledControl19.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl19.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl18
            // 
            this.ledControl18.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl18.Location = new System.Drawing.Point(128, 166);
            this.ledControl18.Name = "ledControl18";
            this.ledControl18.Size = new System.Drawing.Size(38, 38);
            this.ledControl18.TabIndex = 89;
            this.ledControl18.Text = "#18";
            this.ledControl18.UseVisualStyleBackColor = false;
            this.ledControl18.Click += new System.EventHandler(this.ledControl18_Click);
            this.ledControl18.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl18.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl17
            // 
            this.ledControl17.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl17.Location = new System.Drawing.Point(49, 166);
            this.ledControl17.Name = "ledControl17";
            this.ledControl17.Size = new System.Drawing.Size(38, 38);
            this.ledControl17.TabIndex = 88;
            this.ledControl17.Text = "#17";
            this.ledControl17.UseVisualStyleBackColor = false;
            this.ledControl17.Click += new System.EventHandler(this.ledControl17_Click);
            this.ledControl17.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl17.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // switchCheckBox20
            // 
            this.switchCheckBox20.AutoSize = true;
            this.switchCheckBox20.Location = new System.Drawing.Point(265, 179);
            this.switchCheckBox20.Name = "switchCheckBox20";
            this.switchCheckBox20.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox20.TabIndex = 87;
            this.switchCheckBox20.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox19
            // 
            this.switchCheckBox19.AutoSize = true;
            this.switchCheckBox19.Location = new System.Drawing.Point(186, 179);
            this.switchCheckBox19.Name = "switchCheckBox19";
            this.switchCheckBox19.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox19.TabIndex = 86;
            this.switchCheckBox19.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox18
            // 
            this.switchCheckBox18.AutoSize = true;
            this.switchCheckBox18.Location = new System.Drawing.Point(107, 179);
            this.switchCheckBox18.Name = "switchCheckBox18";
            this.switchCheckBox18.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox18.TabIndex = 85;
            this.switchCheckBox18.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox17
            // 
            this.switchCheckBox17.AutoSize = true;
            this.switchCheckBox17.Location = new System.Drawing.Point(28, 179);
            this.switchCheckBox17.Name = "switchCheckBox17";
            this.switchCheckBox17.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox17.TabIndex = 84;
            this.switchCheckBox17.UseVisualStyleBackColor = true;
            // 
            // ledLabel16
            // 
            this.ledLabel16.Location = new System.Drawing.Point(605, 88);
            this.ledLabel16.Name = "ledLabel16";
            this.ledLabel16.Size = new System.Drawing.Size(35, 13);
            this.ledLabel16.TabIndex = 83;
            this.ledLabel16.Text = "O";
            this.ledLabel16.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel15
            // 
            this.ledLabel15.Location = new System.Drawing.Point(525, 88);
            this.ledLabel15.Name = "ledLabel15";
            this.ledLabel15.Size = new System.Drawing.Size(35, 13);
            this.ledLabel15.TabIndex = 82;
            this.ledLabel15.Text = "O";
            this.ledLabel15.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel14
            // 
            this.ledLabel14.Location = new System.Drawing.Point(447, 88);
            this.ledLabel14.Name = "ledLabel14";
            this.ledLabel14.Size = new System.Drawing.Size(35, 13);
            this.ledLabel14.TabIndex = 81;
            this.ledLabel14.Text = "O";
            this.ledLabel14.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel13
            // 
            this.ledLabel13.Location = new System.Drawing.Point(368, 88);
            this.ledLabel13.Name = "ledLabel13";
            this.ledLabel13.Size = new System.Drawing.Size(35, 13);
            this.ledLabel13.TabIndex = 80;
            this.ledLabel13.Text = "O";
            this.ledLabel13.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // switchCheckBox16
            // 
            this.switchCheckBox16.AutoSize = true;
            this.switchCheckBox16.Location = new System.Drawing.Point(581, 117);
            this.switchCheckBox16.Name = "switchCheckBox16";
            this.switchCheckBox16.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox16.TabIndex = 79;
            this.switchCheckBox16.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox15
            // 
            this.switchCheckBox15.AutoSize = true;
            this.switchCheckBox15.Location = new System.Drawing.Point(501, 117);
            this.switchCheckBox15.Name = "switchCheckBox15";
            this.switchCheckBox15.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox15.TabIndex = 78;
            this.switchCheckBox15.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox14
            // 
            this.switchCheckBox14.AutoSize = true;
            this.switchCheckBox14.Location = new System.Drawing.Point(423, 117);
            this.switchCheckBox14.Name = "switchCheckBox14";
            this.switchCheckBox14.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox14.TabIndex = 77;
            this.switchCheckBox14.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox13
            // 
            this.switchCheckBox13.AutoSize = true;
            this.switchCheckBox13.Location = new System.Drawing.Point(344, 117);
            this.switchCheckBox13.Name = "switchCheckBox13";
            this.switchCheckBox13.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox13.TabIndex = 76;
            this.switchCheckBox13.UseVisualStyleBackColor = true;
            // 
            // ledControl16
            // 
            this.ledControl16.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl16.Location = new System.Drawing.Point(602, 104);
            this.ledControl16.Name = "ledControl16";
            this.ledControl16.Size = new System.Drawing.Size(38, 38);
            this.ledControl16.TabIndex = 75;
            this.ledControl16.Text = "#16";
            this.ledControl16.UseVisualStyleBackColor = false;
            this.ledControl16.Click += new System.EventHandler(this.ledControl16_Click);
            this.ledControl16.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl16.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl15
            // 
            this.ledControl15.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl15.Location = new System.Drawing.Point(522, 104);
            this.ledControl15.Name = "ledControl15";
            this.ledControl15.Size = new System.Drawing.Size(38, 38);
            this.ledControl15.TabIndex = 74;
            this.ledControl15.Text = "#15";
            this.ledControl15.UseVisualStyleBackColor = false;
            this.ledControl15.Click += new System.EventHandler(this.ledControl15_Click);
            this.ledControl15.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl15.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl14
            // 
            this.ledControl14.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl14.Location = new System.Drawing.Point(444, 104);
            this.ledControl14.Name = "ledControl14";
            this.ledControl14.Size = new System.Drawing.Size(38, 38);
            this.ledControl14.TabIndex = 73;
            this.ledControl14.Text = "#14";
            this.ledControl14.UseVisualStyleBackColor = false;
            this.ledControl14.Click += new System.EventHandler(this.ledControl14_Click);
            this.ledControl14.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl14.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl13
            // 
            this.ledControl13.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl13.Location = new System.Drawing.Point(365, 104);
            this.ledControl13.Name = "ledControl13";
            this.ledControl13.Size = new System.Drawing.Size(38, 38);
            this.ledControl13.TabIndex = 72;
            this.ledControl13.Text = "#13";
            this.ledControl13.UseVisualStyleBackColor = false;
            this.ledControl13.Click += new System.EventHandler(this.ledControl13_Click);
            this.ledControl13.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl13.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledLabel12
            // 
            this.ledLabel12.Location = new System.Drawing.Point(289, 88);
            this.ledLabel12.Name = "ledLabel12";
            this.ledLabel12.Size = new System.Drawing.Size(35, 13);
            this.ledLabel12.TabIndex = 71;
            this.ledLabel12.Text = "O";
            this.ledLabel12.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel11
            // 
            this.ledLabel11.Location = new System.Drawing.Point(210, 88);
            this.ledLabel11.Name = "ledLabel11";
            this.ledLabel11.Size = new System.Drawing.Size(35, 13);
            this.ledLabel11.TabIndex = 70;
            this.ledLabel11.Text = "O";
            this.ledLabel11.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel10
            // 
            this.ledLabel10.Location = new System.Drawing.Point(131, 88);
            this.ledLabel10.Name = "ledLabel10";
            this.ledLabel10.Size = new System.Drawing.Size(35, 13);
            this.ledLabel10.TabIndex = 69;
            this.ledLabel10.Text = "O";
            this.ledLabel10.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel9
            // 
            this.ledLabel9.Location = new System.Drawing.Point(52, 88);
            this.ledLabel9.Name = "ledLabel9";
            this.ledLabel9.Size = new System.Drawing.Size(35, 13);
            this.ledLabel9.TabIndex = 68;
            this.ledLabel9.Text = "O";
            this.ledLabel9.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel8
            // 
            this.ledLabel8.Location = new System.Drawing.Point(605, 27);
            this.ledLabel8.Name = "ledLabel8";
            this.ledLabel8.Size = new System.Drawing.Size(35, 13);
            this.ledLabel8.TabIndex = 67;
            this.ledLabel8.Text = "O";
            this.ledLabel8.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel7
            // 
            this.ledLabel7.Location = new System.Drawing.Point(525, 26);
            this.ledLabel7.Name = "ledLabel7";
            this.ledLabel7.Size = new System.Drawing.Size(35, 13);
            this.ledLabel7.TabIndex = 66;
            this.ledLabel7.Text = "O";
            this.ledLabel7.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel6
            // 
            this.ledLabel6.Location = new System.Drawing.Point(447, 26);
            this.ledLabel6.Name = "ledLabel6";
            this.ledLabel6.Size = new System.Drawing.Size(35, 13);
            this.ledLabel6.TabIndex = 65;
            this.ledLabel6.Text = "O";
            this.ledLabel6.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel5
            // 
            this.ledLabel5.Location = new System.Drawing.Point(368, 26);
            this.ledLabel5.Name = "ledLabel5";
            this.ledLabel5.Size = new System.Drawing.Size(35, 13);
            this.ledLabel5.TabIndex = 64;
            this.ledLabel5.Text = "O";
            this.ledLabel5.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel4
            // 
            this.ledLabel4.Location = new System.Drawing.Point(289, 26);
            this.ledLabel4.Name = "ledLabel4";
            this.ledLabel4.Size = new System.Drawing.Size(35, 13);
            this.ledLabel4.TabIndex = 63;
            this.ledLabel4.Text = "O";
            this.ledLabel4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel3
            // 
            this.ledLabel3.Location = new System.Drawing.Point(210, 26);
            this.ledLabel3.Name = "ledLabel3";
            this.ledLabel3.Size = new System.Drawing.Size(35, 13);
            this.ledLabel3.TabIndex = 62;
            this.ledLabel3.Text = "O";
            this.ledLabel3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel2
            // 
            this.ledLabel2.Location = new System.Drawing.Point(128, 26);
            this.ledLabel2.Name = "ledLabel2";
            this.ledLabel2.Size = new System.Drawing.Size(38, 13);
            this.ledLabel2.TabIndex = 61;
            this.ledLabel2.Text = "O";
            this.ledLabel2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledLabel1
            // 
            this.ledLabel1.Location = new System.Drawing.Point(49, 26);
            this.ledLabel1.Name = "ledLabel1";
            this.ledLabel1.Size = new System.Drawing.Size(38, 13);
            this.ledLabel1.TabIndex = 60;
            this.ledLabel1.Text = "O";
            this.ledLabel1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // ledControl12
            // 
            this.ledControl12.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl12.Location = new System.Drawing.Point(286, 104);
            this.ledControl12.Name = "ledControl12";
            this.ledControl12.Size = new System.Drawing.Size(38, 38);
            this.ledControl12.TabIndex = 58;
            this.ledControl12.Text = "#12";
            this.ledControl12.UseVisualStyleBackColor = false;
            this.ledControl12.Click += new System.EventHandler(this.ledControl12_Click);
            this.ledControl12.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl12.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl11
            // 
            this.ledControl11.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl11.Location = new System.Drawing.Point(207, 104);
            this.ledControl11.Name = "ledControl11";
            this.ledControl11.Size = new System.Drawing.Size(38, 38);
            this.ledControl11.TabIndex = 57;
            this.ledControl11.Text = "#11";
            this.ledControl11.UseVisualStyleBackColor = false;
            this.ledControl11.Click += new System.EventHandler(this.ledControl11_Click);
            this.ledControl11.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl11.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl10
            // 
            this.ledControl10.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl10.Location = new System.Drawing.Point(128, 104);
            this.ledControl10.Name = "ledControl10";
            this.ledControl10.Size = new System.Drawing.Size(38, 38);
            this.ledControl10.TabIndex = 56;
            this.ledControl10.Text = "#10";
            this.ledControl10.UseVisualStyleBackColor = false;
            this.ledControl10.Click += new System.EventHandler(this.ledControl10_Click);
            this.ledControl10.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl10.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl9
            // 
            this.ledControl9.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl9.Location = new System.Drawing.Point(49, 104);
            this.ledControl9.Name = "ledControl9";
            this.ledControl9.Size = new System.Drawing.Size(38, 38);
            this.ledControl9.TabIndex = 55;
            this.ledControl9.Text = "#9";
            this.ledControl9.UseVisualStyleBackColor = false;
            this.ledControl9.Click += new System.EventHandler(this.ledControl9_Click);
            this.ledControl9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl9.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl8
            // 
            this.ledControl8.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl8.Location = new System.Drawing.Point(602, 43);
            this.ledControl8.Name = "ledControl8";
            this.ledControl8.Size = new System.Drawing.Size(38, 38);
            this.ledControl8.TabIndex = 54;
            this.ledControl8.Text = "#8";
            this.ledControl8.UseVisualStyleBackColor = false;
            this.ledControl8.Click += new System.EventHandler(this.ledControl8_Click);
            this.ledControl8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl8.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl7
            // 
            this.ledControl7.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl7.Location = new System.Drawing.Point(522, 43);
            this.ledControl7.Name = "ledControl7";
            this.ledControl7.Size = new System.Drawing.Size(38, 38);
            this.ledControl7.TabIndex = 53;
            this.ledControl7.Text = "#7";
            this.ledControl7.UseVisualStyleBackColor = false;
            this.ledControl7.Click += new System.EventHandler(this.ledControl7_Click);
            this.ledControl7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl7.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl6
            // 
            this.ledControl6.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl6.Location = new System.Drawing.Point(444, 43);
            this.ledControl6.Name = "ledControl6";
            this.ledControl6.Size = new System.Drawing.Size(38, 38);
            this.ledControl6.TabIndex = 52;
            this.ledControl6.Text = "#6";
            this.ledControl6.UseVisualStyleBackColor = false;
            this.ledControl6.Click += new System.EventHandler(this.ledControl6_Click);
            this.ledControl6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl6.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl5
            // 
            this.ledControl5.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl5.Location = new System.Drawing.Point(365, 43);
            this.ledControl5.Name = "ledControl5";
            this.ledControl5.Size = new System.Drawing.Size(38, 38);
            this.ledControl5.TabIndex = 51;
            this.ledControl5.Text = "#5";
            this.ledControl5.UseVisualStyleBackColor = false;
            this.ledControl5.Click += new System.EventHandler(this.ledControl5_Click);
            this.ledControl5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl4
            // 
            this.ledControl4.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl4.Location = new System.Drawing.Point(286, 43);
            this.ledControl4.Name = "ledControl4";
            this.ledControl4.Size = new System.Drawing.Size(38, 38);
            this.ledControl4.TabIndex = 50;
            this.ledControl4.Text = "#4";
            this.ledControl4.UseVisualStyleBackColor = false;
            this.ledControl4.Click += new System.EventHandler(this.ledControl4_Click);
            this.ledControl4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl3
            // 
            this.ledControl3.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl3.Location = new System.Drawing.Point(207, 43);
            this.ledControl3.Name = "ledControl3";
            this.ledControl3.Size = new System.Drawing.Size(38, 38);
            this.ledControl3.TabIndex = 49;
            this.ledControl3.Text = "#3";
            this.ledControl3.UseVisualStyleBackColor = false;
            this.ledControl3.Click += new System.EventHandler(this.ledControl3_Click);
            this.ledControl3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl2
            // 
            this.ledControl2.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl2.Location = new System.Drawing.Point(128, 43);
            this.ledControl2.Name = "ledControl2";
            this.ledControl2.Size = new System.Drawing.Size(38, 38);
            this.ledControl2.TabIndex = 48;
            this.ledControl2.Text = "#2";
            this.ledControl2.UseVisualStyleBackColor = false;
            this.ledControl2.Click += new System.EventHandler(this.ledControl2_Click);
            this.ledControl2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // ledControl1
            // 
            this.ledControl1.BackColor = System.Drawing.SystemColors.Control;
            this.ledControl1.Location = new System.Drawing.Point(49, 43);
            this.ledControl1.Name = "ledControl1";
            this.ledControl1.Size = new System.Drawing.Size(38, 38);
            this.ledControl1.TabIndex = 47;
            this.ledControl1.Text = "#1";
            this.ledControl1.UseVisualStyleBackColor = false;
            this.ledControl1.Click += new System.EventHandler(this.ledControl1_Click);
            this.ledControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseDown);
            this.ledControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ledControl_MouseUp);
            // 
            // switchCheckBox12
            // 
            this.switchCheckBox12.AutoSize = true;
            this.switchCheckBox12.Location = new System.Drawing.Point(265, 117);
            this.switchCheckBox12.Name = "switchCheckBox12";
            this.switchCheckBox12.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox12.TabIndex = 45;
            this.switchCheckBox12.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox11
            // 
            this.switchCheckBox11.AutoSize = true;
            this.switchCheckBox11.Location = new System.Drawing.Point(186, 117);
            this.switchCheckBox11.Name = "switchCheckBox11";
            this.switchCheckBox11.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox11.TabIndex = 44;
            this.switchCheckBox11.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox10
            // 
            this.switchCheckBox10.AutoSize = true;
            this.switchCheckBox10.Location = new System.Drawing.Point(107, 117);
            this.switchCheckBox10.Name = "switchCheckBox10";
            this.switchCheckBox10.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox10.TabIndex = 43;
            this.switchCheckBox10.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox9
            // 
            this.switchCheckBox9.AutoSize = true;
            this.switchCheckBox9.Location = new System.Drawing.Point(28, 117);
            this.switchCheckBox9.Name = "switchCheckBox9";
            this.switchCheckBox9.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox9.TabIndex = 42;
            this.switchCheckBox9.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox8
            // 
            this.switchCheckBox8.AutoSize = true;
            this.switchCheckBox8.Location = new System.Drawing.Point(581, 56);
            this.switchCheckBox8.Name = "switchCheckBox8";
            this.switchCheckBox8.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox8.TabIndex = 41;
            this.switchCheckBox8.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox7
            // 
            this.switchCheckBox7.AutoSize = true;
            this.switchCheckBox7.Location = new System.Drawing.Point(501, 56);
            this.switchCheckBox7.Name = "switchCheckBox7";
            this.switchCheckBox7.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox7.TabIndex = 40;
            this.switchCheckBox7.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox6
            // 
            this.switchCheckBox6.AutoSize = true;
            this.switchCheckBox6.Location = new System.Drawing.Point(423, 56);
            this.switchCheckBox6.Name = "switchCheckBox6";
            this.switchCheckBox6.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox6.TabIndex = 38;
            this.switchCheckBox6.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox5
            // 
            this.switchCheckBox5.AutoSize = true;
            this.switchCheckBox5.Location = new System.Drawing.Point(344, 56);
            this.switchCheckBox5.Name = "switchCheckBox5";
            this.switchCheckBox5.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox5.TabIndex = 37;
            this.switchCheckBox5.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox4
            // 
            this.switchCheckBox4.AutoSize = true;
            this.switchCheckBox4.Location = new System.Drawing.Point(265, 56);
            this.switchCheckBox4.Name = "switchCheckBox4";
            this.switchCheckBox4.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox4.TabIndex = 36;
            this.switchCheckBox4.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox3
            // 
            this.switchCheckBox3.AutoSize = true;
            this.switchCheckBox3.Location = new System.Drawing.Point(186, 56);
            this.switchCheckBox3.Name = "switchCheckBox3";
            this.switchCheckBox3.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox3.TabIndex = 35;
            this.switchCheckBox3.UseVisualStyleBackColor = true;
            // 
            // switchCheckBox2
            // 
            this.switchCheckBox2.AutoSize = true;
            this.switchCheckBox2.Location = new System.Drawing.Point(107, 56);
            this.switchCheckBox2.Name = "switchCheckBox2";
            this.switchCheckBox2.Size = new System.Drawing.Size(15, 14);
            this.switchCheckBox2.TabIndex = 34;
            this.switchCheckBox2.UseVisualStyleBackColor = true;
            // 
            // relayCheckBox12
            // 
            this.relayCheckBox12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox12.AutoSize = true;
            this.relayCheckBox12.Location = new System.Drawing.Point(869, 392);
            this.relayCheckBox12.Name = "relayCheckBox12";
            this.relayCheckBox12.Size = new System.Drawing.Size(89, 18);
            this.relayCheckBox12.TabIndex = 46;
            this.relayCheckBox12.Text = "Relay #12";
            this.relayCheckBox12.UseVisualStyleBackColor = true;
            this.relayCheckBox12.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox11
            // 
            this.relayCheckBox11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox11.AutoSize = true;
            this.relayCheckBox11.Location = new System.Drawing.Point(869, 362);
            this.relayCheckBox11.Name = "relayCheckBox11";
            this.relayCheckBox11.Size = new System.Drawing.Size(89, 18);
            this.relayCheckBox11.TabIndex = 45;
            this.relayCheckBox11.Text = "Relay #11";
            this.relayCheckBox11.UseVisualStyleBackColor = true;
            this.relayCheckBox11.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox10
            // 
            this.relayCheckBox10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox10.AutoSize = true;
            this.relayCheckBox10.Location = new System.Drawing.Point(869, 332);
            this.relayCheckBox10.Name = "relayCheckBox10";
            this.relayCheckBox10.Size = new System.Drawing.Size(89, 18);
            this.relayCheckBox10.TabIndex = 44;
            this.relayCheckBox10.Text = "Relay #10";
            this.relayCheckBox10.UseVisualStyleBackColor = true;
            this.relayCheckBox10.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox9
            // 
            this.relayCheckBox9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox9.AutoSize = true;
            this.relayCheckBox9.Location = new System.Drawing.Point(869, 302);
            this.relayCheckBox9.Name = "relayCheckBox9";
            this.relayCheckBox9.Size = new System.Drawing.Size(82, 18);
            this.relayCheckBox9.TabIndex = 36;
            this.relayCheckBox9.Text = "Relay #9";
            this.relayCheckBox9.UseVisualStyleBackColor = true;
            this.relayCheckBox9.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // redTrackBar
            // 
            this.redTrackBar.AutoSize = false;
            this.redTrackBar.LargeChange = 20;
            this.redTrackBar.Location = new System.Drawing.Point(72, 484);
            this.redTrackBar.Maximum = 100;
            this.redTrackBar.Name = "redTrackBar";
            this.redTrackBar.Size = new System.Drawing.Size(228, 28);
            this.redTrackBar.SmallChange = 5;
            this.redTrackBar.TabIndex = 47;
            this.redTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.redTrackBar.ValueChanged += new System.EventHandler(this.redTrackBar_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(31, 484);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 14);
            this.label5.TabIndex = 48;
            this.label5.Text = "Red:";
            // 
            // greenTrackBar
            // 
            this.greenTrackBar.AutoSize = false;
            this.greenTrackBar.LargeChange = 20;
            this.greenTrackBar.Location = new System.Drawing.Point(72, 511);
            this.greenTrackBar.Maximum = 100;
            this.greenTrackBar.Name = "greenTrackBar";
            this.greenTrackBar.Size = new System.Drawing.Size(228, 28);
            this.greenTrackBar.SmallChange = 5;
            this.greenTrackBar.TabIndex = 49;
            this.greenTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.greenTrackBar.ValueChanged += new System.EventHandler(this.greenTrackBar_ValueChanged);
            // 
            // blueTrackBar
            // 
            this.blueTrackBar.AutoSize = false;
            this.blueTrackBar.LargeChange = 20;
            this.blueTrackBar.Location = new System.Drawing.Point(72, 541);
            this.blueTrackBar.Maximum = 100;
            this.blueTrackBar.Name = "blueTrackBar";
            this.blueTrackBar.Size = new System.Drawing.Size(228, 28);
            this.blueTrackBar.SmallChange = 5;
            this.blueTrackBar.TabIndex = 50;
            this.blueTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.blueTrackBar.ValueChanged += new System.EventHandler(this.blueTrackBar_ValueChanged);
            // 
            // whiteTrackBar
            // 
            this.whiteTrackBar.AutoSize = false;
            this.whiteTrackBar.LargeChange = 20;
            this.whiteTrackBar.Location = new System.Drawing.Point(72, 571);
            this.whiteTrackBar.Maximum = 100;
            this.whiteTrackBar.Name = "whiteTrackBar";
            this.whiteTrackBar.Size = new System.Drawing.Size(228, 28);
            this.whiteTrackBar.SmallChange = 5;
            this.whiteTrackBar.TabIndex = 51;
            this.whiteTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.whiteTrackBar.ValueChanged += new System.EventHandler(this.whiteTrackBar_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(17, 514);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 14);
            this.label6.TabIndex = 52;
            this.label6.Text = "Green:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(24, 544);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(42, 14);
            this.label7.TabIndex = 53;
            this.label7.Text = "Blue:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(17, 574);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 14);
            this.label8.TabIndex = 54;
            this.label8.Text = "White:";
            // 
            // redTextBox
            // 
            this.redTextBox.Location = new System.Drawing.Point(313, 481);
            this.redTextBox.Name = "redTextBox";
            this.redTextBox.Size = new System.Drawing.Size(56, 20);
            this.redTextBox.TabIndex = 55;
            this.redTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.redTextBox.TextChanged += new System.EventHandler(this.redTextBox_TextChanged);
            // 
            // greenTextBox
            // 
            this.greenTextBox.Location = new System.Drawing.Point(313, 511);
            this.greenTextBox.Name = "greenTextBox";
            this.greenTextBox.Size = new System.Drawing.Size(56, 20);
            this.greenTextBox.TabIndex = 56;
            this.greenTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.greenTextBox.TextChanged += new System.EventHandler(this.greenTextBox_TextChanged);
            // 
            // blueTextBox
            // 
            this.blueTextBox.Location = new System.Drawing.Point(313, 541);
            this.blueTextBox.Name = "blueTextBox";
            this.blueTextBox.Size = new System.Drawing.Size(56, 20);
            this.blueTextBox.TabIndex = 57;
            this.blueTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.blueTextBox.TextChanged += new System.EventHandler(this.blueTextBox_TextChanged);
            // 
            // whiteTextBox
            // 
            this.whiteTextBox.Location = new System.Drawing.Point(313, 571);
            this.whiteTextBox.Name = "whiteTextBox";
            this.whiteTextBox.Size = new System.Drawing.Size(56, 20);
            this.whiteTextBox.TabIndex = 58;
            this.whiteTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.whiteTextBox.TextChanged += new System.EventHandler(this.whiteTextBox_TextChanged);
            // 
            // pauseCommunications
            // 
            this.pauseCommunications.AutoSize = true;
            this.pauseCommunications.Location = new System.Drawing.Point(386, 109);
            this.pauseCommunications.Name = "pauseCommunications";
            this.pauseCommunications.Size = new System.Drawing.Size(166, 18);
            this.pauseCommunications.TabIndex = 59;
            this.pauseCommunications.Text = "Pause Communications";
            this.pauseCommunications.UseVisualStyleBackColor = true;
            // 
            // allOffButton
            // 
            this.allOffButton.Location = new System.Drawing.Point(383, 477);
            this.allOffButton.Name = "allOffButton";
            this.allOffButton.Size = new System.Drawing.Size(114, 23);
            this.allOffButton.TabIndex = 60;
            this.allOffButton.Text = "Set All Off";
            this.allOffButton.UseVisualStyleBackColor = true;
            this.allOffButton.Click += new System.EventHandler(this.allOffButton_Click);
            // 
            // allOnButton
            // 
            this.allOnButton.Location = new System.Drawing.Point(383, 506);
            this.allOnButton.Name = "allOnButton";
            this.allOnButton.Size = new System.Drawing.Size(114, 23);
            this.allOnButton.TabIndex = 61;
            this.allOnButton.Text = "Set All On";
            this.allOnButton.UseVisualStyleBackColor = true;
            this.allOnButton.Click += new System.EventHandler(this.allOnButton_Click);
            // 
            // allSameButton
            // 
            this.allSameButton.Location = new System.Drawing.Point(383, 535);
            this.allSameButton.Name = "allSameButton";
            this.allSameButton.Size = new System.Drawing.Size(114, 23);
            this.allSameButton.TabIndex = 62;
            this.allSameButton.Text = "Set All Same";
            this.allSameButton.UseVisualStyleBackColor = true;
            this.allSameButton.Click += new System.EventHandler(this.allSameButton_Click);
            // 
            // relayCheckBox13
            // 
            this.relayCheckBox13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox13.AutoSize = true;
            this.relayCheckBox13.Location = new System.Drawing.Point(869, 422);
            this.relayCheckBox13.Name = "relayCheckBox13";
            this.relayCheckBox13.Size = new System.Drawing.Size(89, 18);
            this.relayCheckBox13.TabIndex = 65;
            this.relayCheckBox13.Text = "Relay #13";
            this.relayCheckBox13.UseVisualStyleBackColor = true;
            this.relayCheckBox13.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox14
            // 
            this.relayCheckBox14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox14.AutoSize = true;
            this.relayCheckBox14.Location = new System.Drawing.Point(869, 453);
            this.relayCheckBox14.Name = "relayCheckBox14";
            this.relayCheckBox14.Size = new System.Drawing.Size(89, 18);
            this.relayCheckBox14.TabIndex = 68;
            this.relayCheckBox14.Text = "Relay #14";
            this.relayCheckBox14.UseVisualStyleBackColor = true;
            this.relayCheckBox14.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox15
            // 
            this.relayCheckBox15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox15.AutoSize = true;
            this.relayCheckBox15.Location = new System.Drawing.Point(869, 484);
            this.relayCheckBox15.Name = "relayCheckBox15";
            this.relayCheckBox15.Size = new System.Drawing.Size(89, 18);
            this.relayCheckBox15.TabIndex = 71;
            this.relayCheckBox15.Text = "Relay #15";
            this.relayCheckBox15.UseVisualStyleBackColor = true;
            this.relayCheckBox15.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // relayCheckBox16
            // 
            this.relayCheckBox16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.relayCheckBox16.AutoSize = true;
            this.relayCheckBox16.Location = new System.Drawing.Point(869, 514);
            this.relayCheckBox16.Name = "relayCheckBox16";
            this.relayCheckBox16.Size = new System.Drawing.Size(89, 18);
            this.relayCheckBox16.TabIndex = 74;
            this.relayCheckBox16.Text = "Relay #16";
            this.relayCheckBox16.UseVisualStyleBackColor = true;
            this.relayCheckBox16.CheckedChanged += new System.EventHandler(this.relayCheckBox_CheckedChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(383, 78);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 14);
            this.label9.TabIndex = 75;
            this.label9.Text = "Module:";
            // 
            // moduleComboBox
            // 
            this.moduleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.moduleComboBox.FormattingEnabled = true;
            this.moduleComboBox.Location = new System.Drawing.Point(444, 74);
            this.moduleComboBox.Name = "moduleComboBox";
            this.moduleComboBox.Size = new System.Drawing.Size(121, 22);
            this.moduleComboBox.Sorted = true;
            this.moduleComboBox.TabIndex = 76;
            this.moduleComboBox.SelectedValueChanged += new System.EventHandler(this.moduleComboBox_SelectedValueChanged);
            // 
            // interrogateModuleButton
            // 
            this.interrogateModuleButton.Location = new System.Drawing.Point(386, 40);
            this.interrogateModuleButton.Name = "interrogateModuleButton";
            this.interrogateModuleButton.Size = new System.Drawing.Size(151, 23);
            this.interrogateModuleButton.TabIndex = 77;
            this.interrogateModuleButton.Text = "Interrogate Module";
            this.interrogateModuleButton.UseVisualStyleBackColor = true;
            this.interrogateModuleButton.Click += new System.EventHandler(this.interrogateModuleButton_Click);
            // 
            // simulatorModeCheckBox
            // 
            this.simulatorModeCheckBox.AutoSize = true;
            this.simulatorModeCheckBox.Location = new System.Drawing.Point(386, 134);
            this.simulatorModeCheckBox.Name = "simulatorModeCheckBox";
            this.simulatorModeCheckBox.Size = new System.Drawing.Size(124, 18);
            this.simulatorModeCheckBox.TabIndex = 78;
            this.simulatorModeCheckBox.Text = "Simulator Mode";
            this.simulatorModeCheckBox.UseVisualStyleBackColor = true;
            this.simulatorModeCheckBox.CheckedChanged += new System.EventHandler(this.simulatorModeCheckBox_CheckedChanged);
            // 
            // currentUpDown1
            // 
            this.currentUpDown1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown1.DecimalPlaces = 1;
            this.currentUpDown1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown1.Location = new System.Drawing.Point(1044, 61);
            this.currentUpDown1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown1.Name = "currentUpDown1";
            this.currentUpDown1.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown1.TabIndex = 79;
            this.currentUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown2
            // 
            this.currentUpDown2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown2.DecimalPlaces = 1;
            this.currentUpDown2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown2.Location = new System.Drawing.Point(1044, 91);
            this.currentUpDown2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown2.Name = "currentUpDown2";
            this.currentUpDown2.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown2.TabIndex = 80;
            this.currentUpDown2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown3
            // 
            this.currentUpDown3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown3.DecimalPlaces = 1;
            this.currentUpDown3.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown3.Location = new System.Drawing.Point(1044, 121);
            this.currentUpDown3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown3.Name = "currentUpDown3";
            this.currentUpDown3.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown3.TabIndex = 81;
            this.currentUpDown3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown4
            // 
            this.currentUpDown4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown4.DecimalPlaces = 1;
            this.currentUpDown4.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown4.Location = new System.Drawing.Point(1044, 151);
            this.currentUpDown4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown4.Name = "currentUpDown4";
            this.currentUpDown4.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown4.TabIndex = 82;
            this.currentUpDown4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown8
            // 
            this.currentUpDown8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown8.DecimalPlaces = 1;
            this.currentUpDown8.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown8.Location = new System.Drawing.Point(1044, 271);
            this.currentUpDown8.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown8.Name = "currentUpDown8";
            this.currentUpDown8.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown8.TabIndex = 86;
            this.currentUpDown8.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown7
            // 
            this.currentUpDown7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown7.DecimalPlaces = 1;
            this.currentUpDown7.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown7.Location = new System.Drawing.Point(1044, 241);
            this.currentUpDown7.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown7.Name = "currentUpDown7";
            this.currentUpDown7.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown7.TabIndex = 85;
            this.currentUpDown7.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown6
            // 
            this.currentUpDown6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown6.DecimalPlaces = 1;
            this.currentUpDown6.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown6.Location = new System.Drawing.Point(1044, 211);
            this.currentUpDown6.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown6.Name = "currentUpDown6";
            this.currentUpDown6.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown6.TabIndex = 84;
            this.currentUpDown6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown5
            // 
            this.currentUpDown5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown5.DecimalPlaces = 1;
            this.currentUpDown5.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown5.Location = new System.Drawing.Point(1044, 181);
            this.currentUpDown5.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown5.Name = "currentUpDown5";
            this.currentUpDown5.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown5.TabIndex = 83;
            this.currentUpDown5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown12
            // 
            this.currentUpDown12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown12.DecimalPlaces = 1;
            this.currentUpDown12.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown12.Location = new System.Drawing.Point(1044, 391);
            this.currentUpDown12.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown12.Name = "currentUpDown12";
            this.currentUpDown12.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown12.TabIndex = 90;
            this.currentUpDown12.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown11
            // 
            this.currentUpDown11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown11.DecimalPlaces = 1;
            this.currentUpDown11.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown11.Location = new System.Drawing.Point(1044, 361);
            this.currentUpDown11.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown11.Name = "currentUpDown11";
            this.currentUpDown11.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown11.TabIndex = 89;
            this.currentUpDown11.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown10
            // 
            this.currentUpDown10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown10.DecimalPlaces = 1;
            this.currentUpDown10.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown10.Location = new System.Drawing.Point(1044, 331);
            this.currentUpDown10.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown10.Name = "currentUpDown10";
            this.currentUpDown10.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown10.TabIndex = 88;
            this.currentUpDown10.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown9
            // 
            this.currentUpDown9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown9.DecimalPlaces = 1;
            this.currentUpDown9.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown9.Location = new System.Drawing.Point(1044, 301);
            this.currentUpDown9.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown9.Name = "currentUpDown9";
            this.currentUpDown9.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown9.TabIndex = 87;
            this.currentUpDown9.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown16
            // 
            this.currentUpDown16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown16.DecimalPlaces = 1;
            this.currentUpDown16.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown16.Location = new System.Drawing.Point(1044, 513);
            this.currentUpDown16.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown16.Name = "currentUpDown16";
            this.currentUpDown16.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown16.TabIndex = 94;
            this.currentUpDown16.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown15
            // 
            this.currentUpDown15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown15.DecimalPlaces = 1;
            this.currentUpDown15.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown15.Location = new System.Drawing.Point(1044, 483);
            this.currentUpDown15.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown15.Name = "currentUpDown15";
            this.currentUpDown15.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown15.TabIndex = 93;
            this.currentUpDown15.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown14
            // 
            this.currentUpDown14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown14.DecimalPlaces = 1;
            this.currentUpDown14.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown14.Location = new System.Drawing.Point(1044, 452);
            this.currentUpDown14.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown14.Name = "currentUpDown14";
            this.currentUpDown14.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown14.TabIndex = 92;
            this.currentUpDown14.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // currentUpDown13
            // 
            this.currentUpDown13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.currentUpDown13.DecimalPlaces = 1;
            this.currentUpDown13.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.currentUpDown13.Location = new System.Drawing.Point(1044, 421);
            this.currentUpDown13.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.currentUpDown13.Name = "currentUpDown13";
            this.currentUpDown13.Size = new System.Drawing.Size(72, 20);
            this.currentUpDown13.TabIndex = 91;
            this.currentUpDown13.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // feedbackCombo1
            // 
            this.feedbackCombo1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo1.FormattingEnabled = true;
            this.feedbackCombo1.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo1.Location = new System.Drawing.Point(961, 60);
            this.feedbackCombo1.Name = "feedbackCombo1";
            this.feedbackCombo1.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo1.TabIndex = 95;
            // 
            // feedbackCombo2
            // 
            this.feedbackCombo2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo2.FormattingEnabled = true;
            this.feedbackCombo2.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo2.Location = new System.Drawing.Point(961, 90);
            this.feedbackCombo2.Name = "feedbackCombo2";
            this.feedbackCombo2.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo2.TabIndex = 96;
            // 
            // feedbackCombo3
            // 
            this.feedbackCombo3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo3.FormattingEnabled = true;
            this.feedbackCombo3.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo3.Location = new System.Drawing.Point(961, 120);
            this.feedbackCombo3.Name = "feedbackCombo3";
            this.feedbackCombo3.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo3.TabIndex = 97;
            // 
            // feedbackCombo4
            // 
            this.feedbackCombo4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo4.FormattingEnabled = true;
            this.feedbackCombo4.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo4.Location = new System.Drawing.Point(961, 150);
            this.feedbackCombo4.Name = "feedbackCombo4";
            this.feedbackCombo4.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo4.TabIndex = 98;
            // 
            // feedbackCombo8
            // 
            this.feedbackCombo8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo8.FormattingEnabled = true;
            this.feedbackCombo8.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo8.Location = new System.Drawing.Point(961, 270);
            this.feedbackCombo8.Name = "feedbackCombo8";
            this.feedbackCombo8.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo8.TabIndex = 102;
            // 
            // feedbackCombo7
            // 
            this.feedbackCombo7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo7.FormattingEnabled = true;
            this.feedbackCombo7.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo7.Location = new System.Drawing.Point(961, 240);
            this.feedbackCombo7.Name = "feedbackCombo7";
            this.feedbackCombo7.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo7.TabIndex = 101;
            // 
            // feedbackCombo6
            // 
            this.feedbackCombo6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo6.FormattingEnabled = true;
            this.feedbackCombo6.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo6.Location = new System.Drawing.Point(961, 210);
            this.feedbackCombo6.Name = "feedbackCombo6";
            this.feedbackCombo6.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo6.TabIndex = 100;
            // 
            // feedbackCombo5
            // 
            this.feedbackCombo5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo5.FormattingEnabled = true;
            this.feedbackCombo5.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo5.Location = new System.Drawing.Point(961, 180);
            this.feedbackCombo5.Name = "feedbackCombo5";
            this.feedbackCombo5.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo5.TabIndex = 99;
            // 
            // feedbackCombo12
            // 
            this.feedbackCombo12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo12.FormattingEnabled = true;
            this.feedbackCombo12.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo12.Location = new System.Drawing.Point(961, 390);
            this.feedbackCombo12.Name = "feedbackCombo12";
            this.feedbackCombo12.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo12.TabIndex = 106;
            // 
            // feedbackCombo11
            // 
            this.feedbackCombo11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo11.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo11.FormattingEnabled = true;
            this.feedbackCombo11.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo11.Location = new System.Drawing.Point(961, 360);
            this.feedbackCombo11.Name = "feedbackCombo11";
            this.feedbackCombo11.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo11.TabIndex = 105;
            // 
            // feedbackCombo10
            // 
            this.feedbackCombo10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo10.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo10.FormattingEnabled = true;
            this.feedbackCombo10.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo10.Location = new System.Drawing.Point(961, 330);
            this.feedbackCombo10.Name = "feedbackCombo10";
            this.feedbackCombo10.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo10.TabIndex = 104;
            // 
            // feedbackCombo9
            // 
            this.feedbackCombo9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo9.FormattingEnabled = true;
            this.feedbackCombo9.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo9.Location = new System.Drawing.Point(961, 300);
            this.feedbackCombo9.Name = "feedbackCombo9";
            this.feedbackCombo9.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo9.TabIndex = 103;
            // 
            // feedbackCombo16
            // 
            this.feedbackCombo16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo16.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo16.FormattingEnabled = true;
            this.feedbackCombo16.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo16.Location = new System.Drawing.Point(961, 511);
            this.feedbackCombo16.Name = "feedbackCombo16";
            this.feedbackCombo16.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo16.TabIndex = 110;
            // 
            // feedbackCombo15
            // 
            this.feedbackCombo15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo15.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo15.FormattingEnabled = true;
            this.feedbackCombo15.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo15.Location = new System.Drawing.Point(961, 481);
            this.feedbackCombo15.Name = "feedbackCombo15";
            this.feedbackCombo15.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo15.TabIndex = 109;
            // 
            // feedbackCombo14
            // 
            this.feedbackCombo14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo14.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo14.FormattingEnabled = true;
            this.feedbackCombo14.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo14.Location = new System.Drawing.Point(961, 451);
            this.feedbackCombo14.Name = "feedbackCombo14";
            this.feedbackCombo14.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo14.TabIndex = 108;
            // 
            // feedbackCombo13
            // 
            this.feedbackCombo13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.feedbackCombo13.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.feedbackCombo13.FormattingEnabled = true;
            this.feedbackCombo13.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.feedbackCombo13.Location = new System.Drawing.Point(961, 421);
            this.feedbackCombo13.Name = "feedbackCombo13";
            this.feedbackCombo13.Size = new System.Drawing.Size(72, 22);
            this.feedbackCombo13.TabIndex = 107;
            // 
            // addOnKey1
            // 
            this.addOnKey1.AutoSize = true;
            this.addOnKey1.Location = new System.Drawing.Point(522, 480);
            this.addOnKey1.Name = "addOnKey1";
            this.addOnKey1.Size = new System.Drawing.Size(117, 18);
            this.addOnKey1.TabIndex = 111;
            this.addOnKey1.Text = "Add-on Key #1";
            this.addOnKey1.UseVisualStyleBackColor = true;
            // 
            // addOnKey2
            // 
            this.addOnKey2.AutoSize = true;
            this.addOnKey2.Location = new System.Drawing.Point(522, 511);
            this.addOnKey2.Name = "addOnKey2";
            this.addOnKey2.Size = new System.Drawing.Size(117, 18);
            this.addOnKey2.TabIndex = 112;
            this.addOnKey2.Text = "Add-on Key #2";
            this.addOnKey2.UseVisualStyleBackColor = true;
            // 
            // addOnKey3
            // 
            this.addOnKey3.AutoSize = true;
            this.addOnKey3.Location = new System.Drawing.Point(522, 540);
            this.addOnKey3.Name = "addOnKey3";
            this.addOnKey3.Size = new System.Drawing.Size(117, 18);
            this.addOnKey3.TabIndex = 113;
            this.addOnKey3.Text = "Add-on Key #3";
            this.addOnKey3.UseVisualStyleBackColor = true;
            // 
            // backlightControl
            // 
            this.backlightControl.Location = new System.Drawing.Point(688, 572);
            this.backlightControl.Name = "backlightControl";
            this.backlightControl.Size = new System.Drawing.Size(49, 20);
            this.backlightControl.TabIndex = 114;
            this.backlightControl.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.backlightControl.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.backlightControl.ValueChanged += new System.EventHandler(this.backlightControl_ValueChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(607, 574);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 14);
            this.label10.TabIndex = 115;
            this.label10.Text = "Backlight:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(740, 574);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(14, 14);
            this.label11.TabIndex = 116;
            this.label11.Text = "%";
            // 
            // activeHigh1
            // 
            this.activeHigh1.AutoSize = true;
            this.activeHigh1.Location = new System.Drawing.Point(651, 480);
            this.activeHigh1.Name = "activeHigh1";
            this.activeHigh1.Size = new System.Drawing.Size(124, 18);
            this.activeHigh1.TabIndex = 117;
            this.activeHigh1.Text = "Active High #1";
            this.activeHigh1.UseVisualStyleBackColor = true;
            this.activeHigh1.Click += new System.EventHandler(this.activeHigh_Click);
            // 
            // activeHigh2
            // 
            this.activeHigh2.AutoSize = true;
            this.activeHigh2.Location = new System.Drawing.Point(651, 511);
            this.activeHigh2.Name = "activeHigh2";
            this.activeHigh2.Size = new System.Drawing.Size(124, 18);
            this.activeHigh2.TabIndex = 118;
            this.activeHigh2.Text = "Active High #2";
            this.activeHigh2.UseVisualStyleBackColor = true;
            this.activeHigh2.Click += new System.EventHandler(this.activeHigh_Click);
            // 
            // activeHigh3
            // 
            this.activeHigh3.AutoSize = true;
            this.activeHigh3.Location = new System.Drawing.Point(651, 540);
            this.activeHigh3.Name = "activeHigh3";
            this.activeHigh3.Size = new System.Drawing.Size(124, 18);
            this.activeHigh3.TabIndex = 119;
            this.activeHigh3.Text = "Active High #3";
            this.activeHigh3.UseVisualStyleBackColor = true;
            this.activeHigh3.Click += new System.EventHandler(this.activeHigh_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1128, 24);
            this.menuStrip1.TabIndex = 120;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.analogCalibrationToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // analogCalibrationToolStripMenuItem
            // 
            this.analogCalibrationToolStripMenuItem.Name = "analogCalibrationToolStripMenuItem";
            this.analogCalibrationToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.analogCalibrationToolStripMenuItem.Text = "Analog Calibration...";
            this.analogCalibrationToolStripMenuItem.Click += new System.EventHandler(this.analogCalibrationToolStripMenuItem_Click);
            // 
            // disableDemoButton
            // 
            this.disableDemoButton.Location = new System.Drawing.Point(598, 40);
            this.disableDemoButton.Name = "disableDemoButton";
            this.disableDemoButton.Size = new System.Drawing.Size(151, 23);
            this.disableDemoButton.TabIndex = 121;
            this.disableDemoButton.Text = "Disable Demo Mode";
            this.disableDemoButton.UseVisualStyleBackColor = true;
            this.disableDemoButton.Click += new System.EventHandler(this.disableDemoButton_Click);
            // 
            // readSerialButton
            // 
            this.readSerialButton.Location = new System.Drawing.Point(598, 69);
            this.readSerialButton.Name = "readSerialButton";
            this.readSerialButton.Size = new System.Drawing.Size(151, 23);
            this.readSerialButton.TabIndex = 122;
            this.readSerialButton.Text = "Read Serial Number";
            this.readSerialButton.UseVisualStyleBackColor = true;
            this.readSerialButton.Click += new System.EventHandler(this.readSerialButton_Click);
            // 
            // brightnessControl
            // 
            this.brightnessControl.Location = new System.Drawing.Point(484, 572);
            this.brightnessControl.Name = "brightnessControl";
            this.brightnessControl.Size = new System.Drawing.Size(49, 20);
            this.brightnessControl.TabIndex = 123;
            this.brightnessControl.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.brightnessControl.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.brightnessControl.ValueChanged += new System.EventHandler(this.brightnessControl_ValueChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(536, 575);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(14, 14);
            this.label12.TabIndex = 124;
            this.label12.Text = "%";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(400, 574);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(84, 14);
            this.label13.TabIndex = 125;
            this.label13.Text = "Brightness:";
            // 
            // ModuleSwitchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1128, 768);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.brightnessControl);
            this.Controls.Add(this.readSerialButton);
            this.Controls.Add(this.disableDemoButton);
            this.Controls.Add(this.activeHigh3);
            this.Controls.Add(this.activeHigh2);
            this.Controls.Add(this.activeHigh1);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.backlightControl);
            this.Controls.Add(this.addOnKey3);
            this.Controls.Add(this.addOnKey2);
            this.Controls.Add(this.addOnKey1);
            this.Controls.Add(this.feedbackCombo16);
            this.Controls.Add(this.feedbackCombo15);
            this.Controls.Add(this.feedbackCombo14);
            this.Controls.Add(this.feedbackCombo13);
            this.Controls.Add(this.feedbackCombo12);
            this.Controls.Add(this.feedbackCombo11);
            this.Controls.Add(this.feedbackCombo10);
            this.Controls.Add(this.feedbackCombo9);
            this.Controls.Add(this.feedbackCombo8);
            this.Controls.Add(this.feedbackCombo7);
            this.Controls.Add(this.feedbackCombo6);
            this.Controls.Add(this.feedbackCombo5);
            this.Controls.Add(this.feedbackCombo4);
            this.Controls.Add(this.feedbackCombo3);
            this.Controls.Add(this.feedbackCombo2);
            this.Controls.Add(this.feedbackCombo1);
            this.Controls.Add(this.currentUpDown16);
            this.Controls.Add(this.currentUpDown15);
            this.Controls.Add(this.currentUpDown14);
            this.Controls.Add(this.currentUpDown13);
            this.Controls.Add(this.currentUpDown12);
            this.Controls.Add(this.currentUpDown11);
            this.Controls.Add(this.currentUpDown10);
            this.Controls.Add(this.currentUpDown9);
            this.Controls.Add(this.currentUpDown8);
            this.Controls.Add(this.currentUpDown7);
            this.Controls.Add(this.currentUpDown6);
            this.Controls.Add(this.currentUpDown5);
            this.Controls.Add(this.currentUpDown4);
            this.Controls.Add(this.currentUpDown3);
            this.Controls.Add(this.currentUpDown2);
            this.Controls.Add(this.currentUpDown1);
            this.Controls.Add(this.simulatorModeCheckBox);
            this.Controls.Add(this.interrogateModuleButton);
            this.Controls.Add(this.moduleComboBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.relayCheckBox16);
            this.Controls.Add(this.relayCheckBox15);
            this.Controls.Add(this.relayCheckBox14);
            this.Controls.Add(this.relayCheckBox13);
            this.Controls.Add(this.allSameButton);
            this.Controls.Add(this.allOnButton);
            this.Controls.Add(this.allOffButton);
            this.Controls.Add(this.pauseCommunications);
            this.Controls.Add(this.whiteTextBox);
            this.Controls.Add(this.blueTextBox);
            this.Controls.Add(this.greenTextBox);
            this.Controls.Add(this.redTextBox);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.whiteTrackBar);
            this.Controls.Add(this.blueTrackBar);
            this.Controls.Add(this.greenTrackBar);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.redTrackBar);
            this.Controls.Add(this.relayCheckBox12);
            this.Controls.Add(this.relayCheckBox11);
            this.Controls.Add(this.relayCheckBox10);
            this.Controls.Add(this.relayCheckBox9);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.relayCheckBox8);
            this.Controls.Add(this.relayCheckBox7);
            this.Controls.Add(this.relayCheckBox6);
            this.Controls.Add(this.relayCheckBox5);
            this.Controls.Add(this.relayCheckBox4);
            this.Controls.Add(this.relayCheckBox3);
            this.Controls.Add(this.relayCheckBox2);
            this.Controls.Add(this.relayCheckBox1);
            this.Controls.Add(this.relayPwmLabel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lightSensorLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.moduleTemperatureLabel);
            this.Controls.Add(this.messageListBox);
            this.Controls.Add(this.moduleVoltageLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "ModuleSwitchForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Switch Panel Test Interface";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ModuleSwitchForm_FormClosed);
            this.Shown += new System.EventHandler(this.ModuleSwitchForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.redTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.greenTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.blueTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.whiteTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentUpDown13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.backlightControl)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brightnessControl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
}
