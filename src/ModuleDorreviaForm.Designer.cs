namespace CANcreate
{
  partial class ModuleDorreviaForm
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

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.messageListBox = new System.Windows.Forms.ListBox();
      this.showCanMessages = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.ledIndexComboBox = new System.Windows.Forms.ComboBox();
      this.transmitButton = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.colorComboBox = new System.Windows.Forms.ComboBox();
      this.transmitOnChangeCheckBox = new System.Windows.Forms.CheckBox();
      this.label3 = new System.Windows.Forms.Label();
      this.ledTypeComboBox = new System.Windows.Forms.ComboBox();
      this.ledSpeedComboBox = new System.Windows.Forms.ComboBox();
      this.ledInvertComboBox = new System.Windows.Forms.ComboBox();
      this.backlightComboBox = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.redBrightness = new System.Windows.Forms.ComboBox();
      this.greenBrightness = new System.Windows.Forms.ComboBox();
      this.blueBrightness = new System.Windows.Forms.ComboBox();
      this.whiteBrightness = new System.Windows.Forms.ComboBox();
      this.valueTextBox = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.writeButton = new System.Windows.Forms.Button();
      this.readButton = new System.Windows.Forms.Button();
      this.lengthTextBox = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.transmitAllButton = new System.Windows.Forms.Button();
      this.interrogateButton = new System.Windows.Forms.Button();
      this.label11 = new System.Windows.Forms.Label();
      this.backlightLevelTrackBar = new System.Windows.Forms.TrackBar();
      this.saveBacklightButton = new System.Windows.Forms.Button();
      this.saveBrightnessButton = new System.Windows.Forms.Button();
      this.identifierComboBox = new System.Windows.Forms.ComboBox();
      this.label12 = new System.Windows.Forms.Label();
      this.testChangeButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.backlightLevelTrackBar)).BeginInit();
      this.SuspendLayout();
      // 
      // messageListBox
      // 
      this.messageListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.messageListBox.FormattingEnabled = true;
      this.messageListBox.ItemHeight = 16;
      this.messageListBox.Location = new System.Drawing.Point(16, 412);
      this.messageListBox.Margin = new System.Windows.Forms.Padding(4);
      this.messageListBox.Name = "messageListBox";
      this.messageListBox.Size = new System.Drawing.Size(812, 228);
      this.messageListBox.TabIndex = 0;
      // 
      // showCanMessages
      // 
      this.showCanMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.showCanMessages.AutoSize = true;
      this.showCanMessages.Location = new System.Drawing.Point(670, 12);
      this.showCanMessages.Name = "showCanMessages";
      this.showCanMessages.Size = new System.Drawing.Size(163, 20);
      this.showCanMessages.TabIndex = 1;
      this.showCanMessages.Text = "Show CAN Messages";
      this.showCanMessages.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(16, 15);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(88, 16);
      this.label1.TabIndex = 2;
      this.label1.Text = "LED Index:";
      // 
      // ledIndexComboBox
      // 
      this.ledIndexComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ledIndexComboBox.FormattingEnabled = true;
      this.ledIndexComboBox.Location = new System.Drawing.Point(180, 12);
      this.ledIndexComboBox.Name = "ledIndexComboBox";
      this.ledIndexComboBox.Size = new System.Drawing.Size(121, 24);
      this.ledIndexComboBox.TabIndex = 3;
      this.ledIndexComboBox.SelectedIndexChanged += new System.EventHandler(this.ledIndexComboBox_SelectedIndexChanged);
      // 
      // transmitButton
      // 
      this.transmitButton.Location = new System.Drawing.Point(436, 12);
      this.transmitButton.Name = "transmitButton";
      this.transmitButton.Size = new System.Drawing.Size(110, 46);
      this.transmitButton.TabIndex = 4;
      this.transmitButton.Text = "Transmit";
      this.transmitButton.UseVisualStyleBackColor = true;
      this.transmitButton.Click += new System.EventHandler(this.transmitButton_Click);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(16, 45);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(96, 16);
      this.label2.TabIndex = 5;
      this.label2.Text = "Main Color:";
      // 
      // colorComboBox
      // 
      this.colorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.colorComboBox.FormattingEnabled = true;
      this.colorComboBox.Location = new System.Drawing.Point(180, 42);
      this.colorComboBox.Name = "colorComboBox";
      this.colorComboBox.Size = new System.Drawing.Size(190, 24);
      this.colorComboBox.TabIndex = 6;
      this.colorComboBox.SelectedIndexChanged += new System.EventHandler(this.colorComboBox_SelectedIndexChanged);
      // 
      // transmitOnChangeCheckBox
      // 
      this.transmitOnChangeCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.transmitOnChangeCheckBox.AutoSize = true;
      this.transmitOnChangeCheckBox.Location = new System.Drawing.Point(657, 46);
      this.transmitOnChangeCheckBox.Name = "transmitOnChangeCheckBox";
      this.transmitOnChangeCheckBox.Size = new System.Drawing.Size(171, 20);
      this.transmitOnChangeCheckBox.TabIndex = 7;
      this.transmitOnChangeCheckBox.Text = "Transmit On Change";
      this.transmitOnChangeCheckBox.UseVisualStyleBackColor = true;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(16, 75);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(80, 16);
      this.label3.TabIndex = 8;
      this.label3.Text = "LED Type:";
      // 
      // ledTypeComboBox
      // 
      this.ledTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ledTypeComboBox.FormattingEnabled = true;
      this.ledTypeComboBox.Location = new System.Drawing.Point(180, 72);
      this.ledTypeComboBox.Name = "ledTypeComboBox";
      this.ledTypeComboBox.Size = new System.Drawing.Size(121, 24);
      this.ledTypeComboBox.TabIndex = 9;
      this.ledTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.ledTypeComboBox_SelectedIndexChanged);
      // 
      // ledSpeedComboBox
      // 
      this.ledSpeedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ledSpeedComboBox.FormattingEnabled = true;
      this.ledSpeedComboBox.Location = new System.Drawing.Point(180, 102);
      this.ledSpeedComboBox.Name = "ledSpeedComboBox";
      this.ledSpeedComboBox.Size = new System.Drawing.Size(121, 24);
      this.ledSpeedComboBox.TabIndex = 10;
      this.ledSpeedComboBox.SelectedIndexChanged += new System.EventHandler(this.ledSpeedComboBox_SelectedIndexChanged);
      // 
      // ledInvertComboBox
      // 
      this.ledInvertComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ledInvertComboBox.FormattingEnabled = true;
      this.ledInvertComboBox.Location = new System.Drawing.Point(180, 132);
      this.ledInvertComboBox.Name = "ledInvertComboBox";
      this.ledInvertComboBox.Size = new System.Drawing.Size(121, 24);
      this.ledInvertComboBox.TabIndex = 11;
      this.ledInvertComboBox.SelectedIndexChanged += new System.EventHandler(this.ledInvertComboBox_SelectedIndexChanged);
      // 
      // backlightComboBox
      // 
      this.backlightComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.backlightComboBox.FormattingEnabled = true;
      this.backlightComboBox.Location = new System.Drawing.Point(180, 162);
      this.backlightComboBox.Name = "backlightComboBox";
      this.backlightComboBox.Size = new System.Drawing.Size(190, 24);
      this.backlightComboBox.TabIndex = 12;
      this.backlightComboBox.SelectedIndexChanged += new System.EventHandler(this.backlightComboBox_SelectedIndexChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(16, 105);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(88, 16);
      this.label4.TabIndex = 13;
      this.label4.Text = "LED Speed:";
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(16, 135);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(96, 16);
      this.label5.TabIndex = 14;
      this.label5.Text = "LED Invert:";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(16, 165);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(136, 16);
      this.label6.TabIndex = 15;
      this.label6.Text = "Backlight Color:";
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(16, 250);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(128, 16);
      this.label7.TabIndex = 16;
      this.label7.Text = "LED Brightness:";
      // 
      // redBrightness
      // 
      this.redBrightness.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.redBrightness.FormattingEnabled = true;
      this.redBrightness.Location = new System.Drawing.Point(19, 269);
      this.redBrightness.Name = "redBrightness";
      this.redBrightness.Size = new System.Drawing.Size(77, 24);
      this.redBrightness.TabIndex = 17;
      this.redBrightness.SelectedIndexChanged += new System.EventHandler(this.brightness_SelectedIndexChanged);
      // 
      // greenBrightness
      // 
      this.greenBrightness.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.greenBrightness.FormattingEnabled = true;
      this.greenBrightness.Location = new System.Drawing.Point(102, 269);
      this.greenBrightness.Name = "greenBrightness";
      this.greenBrightness.Size = new System.Drawing.Size(77, 24);
      this.greenBrightness.TabIndex = 18;
      this.greenBrightness.SelectedIndexChanged += new System.EventHandler(this.brightness_SelectedIndexChanged);
      // 
      // blueBrightness
      // 
      this.blueBrightness.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.blueBrightness.FormattingEnabled = true;
      this.blueBrightness.Location = new System.Drawing.Point(185, 269);
      this.blueBrightness.Name = "blueBrightness";
      this.blueBrightness.Size = new System.Drawing.Size(77, 24);
      this.blueBrightness.TabIndex = 19;
      this.blueBrightness.SelectedIndexChanged += new System.EventHandler(this.brightness_SelectedIndexChanged);
      // 
      // whiteBrightness
      // 
      this.whiteBrightness.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.whiteBrightness.FormattingEnabled = true;
      this.whiteBrightness.Location = new System.Drawing.Point(268, 269);
      this.whiteBrightness.Name = "whiteBrightness";
      this.whiteBrightness.Size = new System.Drawing.Size(77, 24);
      this.whiteBrightness.TabIndex = 20;
      this.whiteBrightness.SelectedIndexChanged += new System.EventHandler(this.brightness_SelectedIndexChanged);
      // 
      // valueTextBox
      // 
      this.valueTextBox.Location = new System.Drawing.Point(520, 247);
      this.valueTextBox.Name = "valueTextBox";
      this.valueTextBox.Size = new System.Drawing.Size(100, 22);
      this.valueTextBox.TabIndex = 23;
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(459, 250);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(56, 16);
      this.label9.TabIndex = 24;
      this.label9.Text = "Value:";
      // 
      // writeButton
      // 
      this.writeButton.Location = new System.Drawing.Point(520, 275);
      this.writeButton.Name = "writeButton";
      this.writeButton.Size = new System.Drawing.Size(75, 23);
      this.writeButton.TabIndex = 25;
      this.writeButton.Text = "Write";
      this.writeButton.UseVisualStyleBackColor = true;
      this.writeButton.Click += new System.EventHandler(this.writeButton_Click);
      // 
      // readButton
      // 
      this.readButton.Location = new System.Drawing.Point(601, 275);
      this.readButton.Name = "readButton";
      this.readButton.Size = new System.Drawing.Size(75, 23);
      this.readButton.TabIndex = 26;
      this.readButton.Text = "Read";
      this.readButton.UseVisualStyleBackColor = true;
      this.readButton.Click += new System.EventHandler(this.readButton_Click);
      // 
      // lengthTextBox
      // 
      this.lengthTextBox.Location = new System.Drawing.Point(520, 219);
      this.lengthTextBox.Name = "lengthTextBox";
      this.lengthTextBox.Size = new System.Drawing.Size(100, 22);
      this.lengthTextBox.TabIndex = 27;
      this.lengthTextBox.Text = "1";
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(451, 222);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(64, 16);
      this.label10.TabIndex = 28;
      this.label10.Text = "Length:";
      // 
      // transmitAllButton
      // 
      this.transmitAllButton.Location = new System.Drawing.Point(436, 64);
      this.transmitAllButton.Name = "transmitAllButton";
      this.transmitAllButton.Size = new System.Drawing.Size(110, 46);
      this.transmitAllButton.TabIndex = 29;
      this.transmitAllButton.Text = "Transmit All";
      this.transmitAllButton.UseVisualStyleBackColor = true;
      this.transmitAllButton.Click += new System.EventHandler(this.transmitAllButton_Click);
      // 
      // interrogateButton
      // 
      this.interrogateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.interrogateButton.Location = new System.Drawing.Point(707, 80);
      this.interrogateButton.Name = "interrogateButton";
      this.interrogateButton.Size = new System.Drawing.Size(126, 30);
      this.interrogateButton.TabIndex = 30;
      this.interrogateButton.Text = "Interrogate";
      this.interrogateButton.UseVisualStyleBackColor = true;
      this.interrogateButton.Click += new System.EventHandler(this.interrogateButton_Click);
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(16, 332);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(352, 16);
      this.label11.TabIndex = 31;
      this.label11.Text = "Backlight Level: (PKU1000 and PKU1400 Only)";
      // 
      // backlightLevelTrackBar
      // 
      this.backlightLevelTrackBar.Location = new System.Drawing.Point(12, 351);
      this.backlightLevelTrackBar.Maximum = 100;
      this.backlightLevelTrackBar.Name = "backlightLevelTrackBar";
      this.backlightLevelTrackBar.Size = new System.Drawing.Size(356, 45);
      this.backlightLevelTrackBar.TabIndex = 32;
      this.backlightLevelTrackBar.TickFrequency = 10;
      this.backlightLevelTrackBar.Value = 100;
      this.backlightLevelTrackBar.ValueChanged += new System.EventHandler(this.backlightLevelTrackBar_ValueChanged);
      // 
      // saveBacklightButton
      // 
      this.saveBacklightButton.Location = new System.Drawing.Point(374, 351);
      this.saveBacklightButton.Name = "saveBacklightButton";
      this.saveBacklightButton.Size = new System.Drawing.Size(75, 23);
      this.saveBacklightButton.TabIndex = 33;
      this.saveBacklightButton.Text = "Save";
      this.saveBacklightButton.UseVisualStyleBackColor = true;
      this.saveBacklightButton.Click += new System.EventHandler(this.saveBacklightButton_Click);
      // 
      // saveBrightnessButton
      // 
      this.saveBrightnessButton.Location = new System.Drawing.Point(351, 270);
      this.saveBrightnessButton.Name = "saveBrightnessButton";
      this.saveBrightnessButton.Size = new System.Drawing.Size(75, 23);
      this.saveBrightnessButton.TabIndex = 34;
      this.saveBrightnessButton.Text = "Save";
      this.saveBrightnessButton.UseVisualStyleBackColor = true;
      this.saveBrightnessButton.Click += new System.EventHandler(this.saveBrightnessButton_Click);
      // 
      // identifierComboBox
      // 
      this.identifierComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.identifierComboBox.FormattingEnabled = true;
      this.identifierComboBox.Location = new System.Drawing.Point(520, 189);
      this.identifierComboBox.Name = "identifierComboBox";
      this.identifierComboBox.Size = new System.Drawing.Size(313, 24);
      this.identifierComboBox.TabIndex = 35;
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(467, 192);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(48, 16);
      this.label12.TabIndex = 36;
      this.label12.Text = "P1ID:";
      // 
      // testChangeButton
      // 
      this.testChangeButton.Location = new System.Drawing.Point(725, 343);
      this.testChangeButton.Name = "testChangeButton";
      this.testChangeButton.Size = new System.Drawing.Size(103, 62);
      this.testChangeButton.TabIndex = 37;
      this.testChangeButton.Text = "Test Rolling Change";
      this.testChangeButton.UseVisualStyleBackColor = true;
      this.testChangeButton.Click += new System.EventHandler(this.testChangeButton_Click);
      // 
      // ModuleDorreviaForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(845, 656);
      this.Controls.Add(this.testChangeButton);
      this.Controls.Add(this.label12);
      this.Controls.Add(this.identifierComboBox);
      this.Controls.Add(this.saveBrightnessButton);
      this.Controls.Add(this.saveBacklightButton);
      this.Controls.Add(this.backlightLevelTrackBar);
      this.Controls.Add(this.label11);
      this.Controls.Add(this.interrogateButton);
      this.Controls.Add(this.transmitAllButton);
      this.Controls.Add(this.label10);
      this.Controls.Add(this.lengthTextBox);
      this.Controls.Add(this.readButton);
      this.Controls.Add(this.writeButton);
      this.Controls.Add(this.label9);
      this.Controls.Add(this.valueTextBox);
      this.Controls.Add(this.whiteBrightness);
      this.Controls.Add(this.blueBrightness);
      this.Controls.Add(this.greenBrightness);
      this.Controls.Add(this.redBrightness);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.backlightComboBox);
      this.Controls.Add(this.ledInvertComboBox);
      this.Controls.Add(this.ledSpeedComboBox);
      this.Controls.Add(this.ledTypeComboBox);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.transmitOnChangeCheckBox);
      this.Controls.Add(this.colorComboBox);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.transmitButton);
      this.Controls.Add(this.ledIndexComboBox);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.showCanMessages);
      this.Controls.Add(this.messageListBox);
      this.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new System.Windows.Forms.Padding(4);
      this.Name = "ModuleDorreviaForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "PLUS+1 Interface";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModuleDorreviaForm_FormClosing);
      this.Shown += new System.EventHandler(this.ModuleDorreviaForm_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.backlightLevelTrackBar)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ListBox messageListBox;
    private System.Windows.Forms.CheckBox showCanMessages;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox ledIndexComboBox;
    private System.Windows.Forms.Button transmitButton;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox colorComboBox;
    private System.Windows.Forms.CheckBox transmitOnChangeCheckBox;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox ledTypeComboBox;
    private System.Windows.Forms.ComboBox ledSpeedComboBox;
    private System.Windows.Forms.ComboBox ledInvertComboBox;
    private System.Windows.Forms.ComboBox backlightComboBox;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.ComboBox redBrightness;
    private System.Windows.Forms.ComboBox greenBrightness;
    private System.Windows.Forms.ComboBox blueBrightness;
    private System.Windows.Forms.ComboBox whiteBrightness;
    private System.Windows.Forms.TextBox valueTextBox;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Button writeButton;
    private System.Windows.Forms.Button readButton;
    private System.Windows.Forms.TextBox lengthTextBox;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Button transmitAllButton;
    private System.Windows.Forms.Button interrogateButton;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TrackBar backlightLevelTrackBar;
    private System.Windows.Forms.Button saveBacklightButton;
    private System.Windows.Forms.Button saveBrightnessButton;
    private System.Windows.Forms.ComboBox identifierComboBox;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Button testChangeButton;
  }
}
