/*
 * A Windows Forms test panel that drives an addressed switch and LED module over a serial port and
 * shows the module's switch reports. Incoming bytes arrive on the serial port's event thread in
 * serialPort_DataReceived, which drops any expected echo bytes and queues the rest under a lock on
 * receiveQueue. Every 50 ms, updateTimer_Tick drains that queue on the UI thread, logs each byte
 * and lets ProcessData turn byte pairs into switch checkbox states. Outgoing commands are small
 * byte frames sent through WriteSerialData, and repeatTimer and the cycle tests resend LED
 * patterns on their own schedule. Form_Shown must fill the lists before ReadRegistry restores the
 * port settings, and it opens the port last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CANcreate
{
    public class ModulePKP485Form : System.Windows.Forms.Form
    {
    	/// <summary>
    	/// Size of switchList; SetSwitchState drops any decoded switch number outside 0..11.
    	/// </summary>
    	const      int           MaxSwitch = 12;

    	const      string        mainRegistryRoot = @"Software\HMI Systems\PKP485\Settings";

    	/// <summary>
    	/// Caps how many bytes one DataReceived call reads; any further bytes stay unread in the
    	/// port for that call.
    	/// </summary>
    	const      int           receiveBufferSize = 512;

        System.ComponentModel.IContainer components;
        System.Windows.Forms.Button connectButton;
        System.Windows.Forms.TextBox baudRate;
        System.Windows.Forms.ComboBox comPort;
        System.Windows.Forms.ListBox messageListBox;
        System.Windows.Forms.GroupBox groupBox1;
        System.Windows.Forms.CheckBox switch2;
        System.Windows.Forms.CheckBox switch1;
        System.Windows.Forms.CheckBox switch12;
        System.Windows.Forms.CheckBox switch11;
        System.Windows.Forms.CheckBox switch10;
        System.Windows.Forms.CheckBox switch9;
        System.Windows.Forms.CheckBox switch8;
        System.Windows.Forms.CheckBox switch7;
        System.Windows.Forms.CheckBox switch6;
        System.Windows.Forms.CheckBox switch5;
        System.Windows.Forms.CheckBox switch4;
        System.Windows.Forms.CheckBox switch3;
        System.Windows.Forms.GroupBox groupBox2;
        System.Windows.Forms.ComboBox selectLED;
        System.Windows.Forms.ComboBox ledState;
        System.Windows.Forms.Button sendBacklightButton;
        System.Windows.Forms.Button sendBrightnessButton;
        System.Windows.Forms.ComboBox selectBacklight;
        System.Windows.Forms.ComboBox selectBrightness;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.Label label3;
        System.Windows.Forms.TextBox addressTextBox;
        System.Windows.Forms.Button setAddressButton;
        System.Windows.Forms.Button requestIDButton;
        System.Windows.Forms.CheckBox repeatCheckBox;
        System.Windows.Forms.Button sendBothButton;
        System.Windows.Forms.CheckBox cancelRepeatCheckBox;
        System.Windows.Forms.ComboBox ledCountComboBox;
        System.Windows.Forms.Label label4;
        System.Windows.Forms.CheckBox randomDelayCheckBox;
        System.Windows.Forms.Button repeatOnceButton;
        System.Windows.Forms.Label label5;
        System.Windows.Forms.Button sendBacklightColorButton;
        System.Windows.Forms.ComboBox selectBacklightColor;
        System.Windows.Forms.Label bytesToWrite;
        System.Windows.Forms.CheckBox enableCycleTest;
        System.Windows.Forms.CheckBox echoCheckBox;
        System.Windows.Forms.Button testButton;
        System.Windows.Forms.Button testColorsButton;
        System.Windows.Forms.CheckBox cycleV1CheckBox;
        System.Windows.Forms.Button interrogateButton;
        System.Windows.Forms.CheckBox autoSendCheckBox;
        System.Windows.Forms.ComboBox sendTypeComboBox;
        System.Windows.Forms.Button sendCommandButton;
        /// <summary>
        /// Null while closed or after a failed open, so every user checks both null and IsOpen.
        /// </summary>
        SerialPort serialPort;
        /// <summary>
        /// A Forms timer, so its ticks and everything they call run on the UI thread.
        /// </summary>
        Timer updateTimer = new Timer();
        Timer repeatTimer = new Timer();
        /// <summary>
        /// Restarted on every received byte; ProcessData discards undecoded bytes once 200 ms pass
        /// with no new byte.
        /// </summary>
        Stopwatch receiveTimeoutTimer = new Stopwatch();
        /// <summary>
        /// Maps zero-based switch numbers to checkboxes; the constructor fills it so index 0 is
        /// switch1.
        /// </summary>
        CheckBox[] switchList = new CheckBox[MaxSwitch];

        /// <summary>
        /// Set by the brightness, backlight and colour buttons; repeatTimer_Tick honours it after
        /// one more repeat pass.
        /// </summary>
        bool cancelRepeat;
        int receiveCounter;
        int repeatIndex;
        int cycleIndex;
        int cycleDelay;
        /// <summary>
        /// Count of incoming bytes still to discard as echo; the UI thread adds to it and the
        /// serial thread consumes it, both under the receiveQueue lock.
        /// </summary>
        int ignoreBytes;

        /// <summary>
        /// Frames are sent with this value ORed with 0x10, so 0x21 goes out as 0x31, but incoming
        /// reports must start with the plain value.
        /// </summary>
        int moduleAddress = 0x21;
        Random random = new Random();

        /// <summary>
        /// Parallel to ledCountComboBox items, so a combo index is an index into this array.
        /// </summary>
        int[] ledCountList = {4, 8, 12, 16, 28, 40};
        /// <summary>
        /// Received bytes not yet decoded; touched only on the UI thread.
        /// </summary>
        List<byte> processByteList = new List<byte>();

        /// <summary>
        /// Runs 1..3; its two low bits pick the two states UpdateCycleTest sends.
        /// </summary>
        int cycleState = 1;

        byte[] receiveBuffer = new byte[receiveBufferSize];
        /// <summary>
        /// Also serves as the lock object shared by the receive handler, the dequeue helpers and
        /// WriteSerialData.
        /// </summary>
        Queue<byte> receiveQueue = new Queue<byte>();
        RegistryKey registryRoot;

        /// <summary>
        /// Step counters for the two test buttons: toggleTest wraps at 28 and colorTest at 77.
        /// </summary>
        int toggleTest;
        int colorTest;

        /// <summary>
        /// Spaces UpdateCycleTestV1 sends at least 250 ms apart.
        /// </summary>
        Stopwatch cycleV1Stopwatch= new Stopwatch();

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModulePKP485Form));
            this.connectButton = new System.Windows.Forms.Button();
            this.baudRate = new System.Windows.Forms.TextBox();
            this.comPort = new System.Windows.Forms.ComboBox();
            this.messageListBox = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.switch12 = new System.Windows.Forms.CheckBox();
            this.switch11 = new System.Windows.Forms.CheckBox();
            this.switch10 = new System.Windows.Forms.CheckBox();
            this.switch9 = new System.Windows.Forms.CheckBox();
            this.switch8 = new System.Windows.Forms.CheckBox();
            this.switch7 = new System.Windows.Forms.CheckBox();
            this.switch6 = new System.Windows.Forms.CheckBox();
            this.switch5 = new System.Windows.Forms.CheckBox();
            this.switch4 = new System.Windows.Forms.CheckBox();
            this.switch3 = new System.Windows.Forms.CheckBox();
            this.switch2 = new System.Windows.Forms.CheckBox();
            this.switch1 = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.autoSendCheckBox = new System.Windows.Forms.CheckBox();
            this.sendTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.sendBacklightColorButton = new System.Windows.Forms.Button();
            this.selectBacklightColor = new System.Windows.Forms.ComboBox();
            this.sendBothButton = new System.Windows.Forms.Button();
            this.sendBacklightButton = new System.Windows.Forms.Button();
            this.sendBrightnessButton = new System.Windows.Forms.Button();
            this.selectBacklight = new System.Windows.Forms.ComboBox();
            this.selectBrightness = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ledState = new System.Windows.Forms.ComboBox();
            this.selectLED = new System.Windows.Forms.ComboBox();
            this.sendCommandButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.addressTextBox = new System.Windows.Forms.TextBox();
            this.setAddressButton = new System.Windows.Forms.Button();
            this.requestIDButton = new System.Windows.Forms.Button();
            this.repeatCheckBox = new System.Windows.Forms.CheckBox();
            this.cancelRepeatCheckBox = new System.Windows.Forms.CheckBox();
            this.ledCountComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.randomDelayCheckBox = new System.Windows.Forms.CheckBox();
            this.repeatOnceButton = new System.Windows.Forms.Button();
            this.bytesToWrite = new System.Windows.Forms.Label();
            this.enableCycleTest = new System.Windows.Forms.CheckBox();
            this.echoCheckBox = new System.Windows.Forms.CheckBox();
            this.testButton = new System.Windows.Forms.Button();
            this.testColorsButton = new System.Windows.Forms.Button();
            this.cycleV1CheckBox = new System.Windows.Forms.CheckBox();
            this.interrogateButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // connectButton
            // 
            this.connectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.connectButton.Location = new System.Drawing.Point(982, 679);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(87, 25);
            this.connectButton.TabIndex = 11;
            this.connectButton.Text = "Connect";
            this.connectButton.UseVisualStyleBackColor = true;
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            // 
            // baudRate
            // 
            this.baudRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.baudRate.Location = new System.Drawing.Point(883, 681);
            this.baudRate.Name = "baudRate";
            this.baudRate.Size = new System.Drawing.Size(93, 20);
            this.baudRate.TabIndex = 10;
            // 
            // comPort
            // 
            this.comPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comPort.FormattingEnabled = true;
            this.comPort.Location = new System.Drawing.Point(795, 680);
            this.comPort.Name = "comPort";
            this.comPort.Size = new System.Drawing.Size(80, 22);
            this.comPort.TabIndex = 9;
            // 
            // messageListBox
            // 
            this.messageListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.messageListBox.FormattingEnabled = true;
            this.messageListBox.ItemHeight = 14;
            this.messageListBox.Location = new System.Drawing.Point(12, 12);
            this.messageListBox.Name = "messageListBox";
            this.messageListBox.Size = new System.Drawing.Size(434, 690);
            this.messageListBox.TabIndex = 12;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.switch12);
            this.groupBox1.Controls.Add(this.switch11);
            this.groupBox1.Controls.Add(this.switch10);
            this.groupBox1.Controls.Add(this.switch9);
            this.groupBox1.Controls.Add(this.switch8);
            this.groupBox1.Controls.Add(this.switch7);
            this.groupBox1.Controls.Add(this.switch6);
            this.groupBox1.Controls.Add(this.switch5);
            this.groupBox1.Controls.Add(this.switch4);
            this.groupBox1.Controls.Add(this.switch3);
            this.groupBox1.Controls.Add(this.switch2);
            this.groupBox1.Controls.Add(this.switch1);
            this.groupBox1.Location = new System.Drawing.Point(466, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(187, 339);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Switch Status:";
            // 
            // switch12
            // 
            this.switch12.AutoSize = true;
            this.switch12.Location = new System.Drawing.Point(23, 297);
            this.switch12.Name = "switch12";
            this.switch12.Size = new System.Drawing.Size(96, 18);
            this.switch12.TabIndex = 11;
            this.switch12.Text = "Switch #12";
            this.switch12.UseVisualStyleBackColor = true;
            // 
            // switch11
            // 
            this.switch11.AutoSize = true;
            this.switch11.Location = new System.Drawing.Point(23, 273);
            this.switch11.Name = "switch11";
            this.switch11.Size = new System.Drawing.Size(96, 18);
            this.switch11.TabIndex = 10;
            this.switch11.Text = "Switch #11";
            this.switch11.UseVisualStyleBackColor = true;
            // 
            // switch10
            // 
            this.switch10.AutoSize = true;
            this.switch10.Location = new System.Drawing.Point(23, 249);
            this.switch10.Name = "switch10";
            this.switch10.Size = new System.Drawing.Size(96, 18);
            this.switch10.TabIndex = 9;
            this.switch10.Text = "Switch #10";
            this.switch10.UseVisualStyleBackColor = true;
            // 
            // switch9
            // 
            this.switch9.AutoSize = true;
            this.switch9.Location = new System.Drawing.Point(23, 225);
            this.switch9.Name = "switch9";
            this.switch9.Size = new System.Drawing.Size(89, 18);
            this.switch9.TabIndex = 8;
            this.switch9.Text = "Switch #9";
            this.switch9.UseVisualStyleBackColor = true;
            // 
            // switch8
            // 
            this.switch8.AutoSize = true;
            this.switch8.Location = new System.Drawing.Point(23, 201);
            this.switch8.Name = "switch8";
            this.switch8.Size = new System.Drawing.Size(89, 18);
            this.switch8.TabIndex = 7;
            this.switch8.Text = "Switch #8";
            this.switch8.UseVisualStyleBackColor = true;
            // 
            // switch7
            // 
            this.switch7.AutoSize = true;
            this.switch7.Location = new System.Drawing.Point(23, 177);
            this.switch7.Name = "switch7";
            this.switch7.Size = new System.Drawing.Size(89, 18);
            this.switch7.TabIndex = 6;
            this.switch7.Text = "Switch #7";
            this.switch7.UseVisualStyleBackColor = true;
            // 
            // switch6
            // 
            this.switch6.AutoSize = true;
            this.switch6.Location = new System.Drawing.Point(23, 153);
            this.switch6.Name = "switch6";
            this.switch6.Size = new System.Drawing.Size(89, 18);
            this.switch6.TabIndex = 5;
            this.switch6.Text = "Switch #6";
            this.switch6.UseVisualStyleBackColor = true;
            // 
            // switch5
            // 
            this.switch5.AutoSize = true;
            this.switch5.Location = new System.Drawing.Point(23, 129);
            this.switch5.Name = "switch5";
            this.switch5.Size = new System.Drawing.Size(89, 18);
            this.switch5.TabIndex = 4;
            this.switch5.Text = "Switch #5";
            this.switch5.UseVisualStyleBackColor = true;
            // 
            // switch4
            // 
            this.switch4.AutoSize = true;
            this.switch4.Location = new System.Drawing.Point(23, 105);
            this.switch4.Name = "switch4";
            this.switch4.Size = new System.Drawing.Size(89, 18);
            this.switch4.TabIndex = 3;
            this.switch4.Text = "Switch #4";
            this.switch4.UseVisualStyleBackColor = true;
            // 
            // switch3
            // 
            this.switch3.AutoSize = true;
            this.switch3.Location = new System.Drawing.Point(23, 81);
            this.switch3.Name = "switch3";
            this.switch3.Size = new System.Drawing.Size(89, 18);
            this.switch3.TabIndex = 2;
            this.switch3.Text = "Switch #3";
            this.switch3.UseVisualStyleBackColor = true;
            // 
            // switch2
            // 
            this.switch2.AutoSize = true;
            this.switch2.Location = new System.Drawing.Point(23, 57);
            this.switch2.Name = "switch2";
            this.switch2.Size = new System.Drawing.Size(89, 18);
            this.switch2.TabIndex = 1;
            this.switch2.Text = "Switch #2";
            this.switch2.UseVisualStyleBackColor = true;
            // 
            // switch1
            // 
            this.switch1.AutoSize = true;
            this.switch1.Location = new System.Drawing.Point(23, 33);
            this.switch1.Name = "switch1";
            this.switch1.Size = new System.Drawing.Size(89, 18);
            this.switch1.TabIndex = 0;
            this.switch1.Text = "Switch #1";
            this.switch1.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.autoSendCheckBox);
            this.groupBox2.Controls.Add(this.sendTypeComboBox);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.sendBacklightColorButton);
            this.groupBox2.Controls.Add(this.selectBacklightColor);
            this.groupBox2.Controls.Add(this.sendBothButton);
            this.groupBox2.Controls.Add(this.sendBacklightButton);
            this.groupBox2.Controls.Add(this.sendBrightnessButton);
            this.groupBox2.Controls.Add(this.selectBacklight);
            this.groupBox2.Controls.Add(this.selectBrightness);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.ledState);
            this.groupBox2.Controls.Add(this.selectLED);
            this.groupBox2.Controls.Add(this.sendCommandButton);
            this.groupBox2.Location = new System.Drawing.Point(670, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(337, 375);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "LED Control:";
            // 
            // autoSendCheckBox
            // 
            this.autoSendCheckBox.AutoSize = true;
            this.autoSendCheckBox.Location = new System.Drawing.Point(22, 105);
            this.autoSendCheckBox.Name = "autoSendCheckBox";
            this.autoSendCheckBox.Size = new System.Drawing.Size(159, 18);
            this.autoSendCheckBox.TabIndex = 15;
            this.autoSendCheckBox.Text = "Send LEDs on change";
            this.autoSendCheckBox.UseVisualStyleBackColor = true;
            // 
            // sendTypeComboBox
            // 
            this.sendTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sendTypeComboBox.FormattingEnabled = true;
            this.sendTypeComboBox.Location = new System.Drawing.Point(22, 70);
            this.sendTypeComboBox.Name = "sendTypeComboBox";
            this.sendTypeComboBox.Size = new System.Drawing.Size(134, 22);
            this.sendTypeComboBox.TabIndex = 14;
            this.sendTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.sendTypeComboBox_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(19, 276);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(119, 14);
            this.label5.TabIndex = 13;
            this.label5.Text = "Backlight Color:";
            // 
            // sendBacklightColorButton
            // 
            this.sendBacklightColorButton.Location = new System.Drawing.Point(178, 293);
            this.sendBacklightColorButton.Name = "sendBacklightColorButton";
            this.sendBacklightColorButton.Size = new System.Drawing.Size(86, 23);
            this.sendBacklightColorButton.TabIndex = 12;
            this.sendBacklightColorButton.Text = "Send";
            this.sendBacklightColorButton.UseVisualStyleBackColor = true;
            this.sendBacklightColorButton.Click += new System.EventHandler(this.sendBacklightColorButton_Click);
            // 
            // selectBacklightColor
            // 
            this.selectBacklightColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectBacklightColor.FormattingEnabled = true;
            this.selectBacklightColor.Items.AddRange(new object[] {
            "Red",
            "Green",
            "Amber",
            "Blue",
            "Cyan",
            "Magenta",
            "White"});
            this.selectBacklightColor.Location = new System.Drawing.Point(22, 293);
            this.selectBacklightColor.Name = "selectBacklightColor";
            this.selectBacklightColor.Size = new System.Drawing.Size(134, 22);
            this.selectBacklightColor.TabIndex = 11;
            // 
            // sendBothButton
            // 
            this.sendBothButton.Location = new System.Drawing.Point(178, 336);
            this.sendBothButton.Name = "sendBothButton";
            this.sendBothButton.Size = new System.Drawing.Size(86, 23);
            this.sendBothButton.TabIndex = 10;
            this.sendBothButton.Text = "Send All";
            this.sendBothButton.UseVisualStyleBackColor = true;
            this.sendBothButton.Click += new System.EventHandler(this.sendBothButton_Click);
            // 
            // sendBacklightButton
            // 
            this.sendBacklightButton.Location = new System.Drawing.Point(178, 244);
            this.sendBacklightButton.Name = "sendBacklightButton";
            this.sendBacklightButton.Size = new System.Drawing.Size(86, 23);
            this.sendBacklightButton.TabIndex = 9;
            this.sendBacklightButton.Text = "Send";
            this.sendBacklightButton.UseVisualStyleBackColor = true;
            this.sendBacklightButton.Click += new System.EventHandler(this.sendBacklightButton_Click);
            // 
            // sendBrightnessButton
            // 
            this.sendBrightnessButton.Location = new System.Drawing.Point(178, 197);
            this.sendBrightnessButton.Name = "sendBrightnessButton";
            this.sendBrightnessButton.Size = new System.Drawing.Size(86, 23);
            this.sendBrightnessButton.TabIndex = 8;
            this.sendBrightnessButton.Text = "Send";
            this.sendBrightnessButton.UseVisualStyleBackColor = true;
            this.sendBrightnessButton.Click += new System.EventHandler(this.sendBrightnessButton_Click);
            // 
            // selectBacklight
            // 
            this.selectBacklight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectBacklight.FormattingEnabled = true;
            this.selectBacklight.Location = new System.Drawing.Point(22, 245);
            this.selectBacklight.Name = "selectBacklight";
            this.selectBacklight.Size = new System.Drawing.Size(134, 22);
            this.selectBacklight.TabIndex = 7;
            // 
            // selectBrightness
            // 
            this.selectBrightness.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectBrightness.FormattingEnabled = true;
            this.selectBrightness.Location = new System.Drawing.Point(22, 197);
            this.selectBrightness.Name = "selectBrightness";
            this.selectBrightness.Size = new System.Drawing.Size(134, 22);
            this.selectBrightness.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 228);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 14);
            this.label2.TabIndex = 5;
            this.label2.Text = "Backlight:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 180);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 14);
            this.label1.TabIndex = 4;
            this.label1.Text = "Brightness:";
            // 
            // ledState
            // 
            this.ledState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ledState.FormattingEnabled = true;
            this.ledState.Location = new System.Drawing.Point(178, 31);
            this.ledState.Name = "ledState";
            this.ledState.Size = new System.Drawing.Size(134, 22);
            this.ledState.TabIndex = 2;
            this.ledState.SelectedIndexChanged += new System.EventHandler(this.ledState_SelectedIndexChanged);
            // 
            // selectLED
            // 
            this.selectLED.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectLED.FormattingEnabled = true;
            this.selectLED.Location = new System.Drawing.Point(22, 31);
            this.selectLED.Name = "selectLED";
            this.selectLED.Size = new System.Drawing.Size(134, 22);
            this.selectLED.TabIndex = 0;
            this.selectLED.SelectedIndexChanged += new System.EventHandler(this.selectLED_SelectedIndexChanged);
            // 
            // sendCommandButton
            // 
            this.sendCommandButton.Location = new System.Drawing.Point(216, 70);
            this.sendCommandButton.Name = "sendCommandButton";
            this.sendCommandButton.Size = new System.Drawing.Size(96, 41);
            this.sendCommandButton.TabIndex = 1;
            this.sendCommandButton.Text = "Send";
            this.sendCommandButton.UseVisualStyleBackColor = true;
            this.sendCommandButton.Click += new System.EventHandler(this.sendCommandButton_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(496, 410);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 14);
            this.label3.TabIndex = 15;
            this.label3.Text = "Switch Address:";
            // 
            // addressTextBox
            // 
            this.addressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.addressTextBox.Location = new System.Drawing.Point(614, 407);
            this.addressTextBox.Name = "addressTextBox";
            this.addressTextBox.Size = new System.Drawing.Size(70, 20);
            this.addressTextBox.TabIndex = 16;
            this.addressTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.addressTextBox.TextChanged += new System.EventHandler(this.addressTextBox_TextChanged);
            // 
            // setAddressButton
            // 
            this.setAddressButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.setAddressButton.Location = new System.Drawing.Point(721, 406);
            this.setAddressButton.Name = "setAddressButton";
            this.setAddressButton.Size = new System.Drawing.Size(137, 23);
            this.setAddressButton.TabIndex = 17;
            this.setAddressButton.Text = "Set New Address";
            this.setAddressButton.UseVisualStyleBackColor = true;
            this.setAddressButton.Click += new System.EventHandler(this.setAddressButton_Click);
            // 
            // requestIDButton
            // 
            this.requestIDButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.requestIDButton.Location = new System.Drawing.Point(499, 456);
            this.requestIDButton.Name = "requestIDButton";
            this.requestIDButton.Size = new System.Drawing.Size(150, 23);
            this.requestIDButton.TabIndex = 18;
            this.requestIDButton.Text = "Request Module ID";
            this.requestIDButton.UseVisualStyleBackColor = true;
            this.requestIDButton.Click += new System.EventHandler(this.requestIDButton_Click);
            // 
            // repeatCheckBox
            // 
            this.repeatCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.repeatCheckBox.AutoSize = true;
            this.repeatCheckBox.Location = new System.Drawing.Point(499, 544);
            this.repeatCheckBox.Name = "repeatCheckBox";
            this.repeatCheckBox.Size = new System.Drawing.Size(138, 18);
            this.repeatCheckBox.TabIndex = 19;
            this.repeatCheckBox.Text = "Repeat Broadcast";
            this.repeatCheckBox.UseVisualStyleBackColor = true;
            // 
            // cancelRepeatCheckBox
            // 
            this.cancelRepeatCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelRepeatCheckBox.AutoSize = true;
            this.cancelRepeatCheckBox.Location = new System.Drawing.Point(499, 570);
            this.cancelRepeatCheckBox.Name = "cancelRepeatCheckBox";
            this.cancelRepeatCheckBox.Size = new System.Drawing.Size(292, 18);
            this.cancelRepeatCheckBox.TabIndex = 20;
            this.cancelRepeatCheckBox.Text = "Cancel Repeat After Brightness Command";
            this.cancelRepeatCheckBox.UseVisualStyleBackColor = true;
            // 
            // ledCountComboBox
            // 
            this.ledCountComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ledCountComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ledCountComboBox.FormattingEnabled = true;
            this.ledCountComboBox.Location = new System.Drawing.Point(581, 618);
            this.ledCountComboBox.Name = "ledCountComboBox";
            this.ledCountComboBox.Size = new System.Drawing.Size(68, 22);
            this.ledCountComboBox.TabIndex = 11;
            this.ledCountComboBox.SelectedIndexChanged += new System.EventHandler(this.ledCountComboBox_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(498, 621);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 14);
            this.label4.TabIndex = 21;
            this.label4.Text = "LED Count:";
            // 
            // randomDelayCheckBox
            // 
            this.randomDelayCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.randomDelayCheckBox.AutoSize = true;
            this.randomDelayCheckBox.Location = new System.Drawing.Point(499, 594);
            this.randomDelayCheckBox.Name = "randomDelayCheckBox";
            this.randomDelayCheckBox.Size = new System.Drawing.Size(222, 18);
            this.randomDelayCheckBox.TabIndex = 22;
            this.randomDelayCheckBox.Text = "Enable Random Transmit Delay";
            this.randomDelayCheckBox.UseVisualStyleBackColor = true;
            // 
            // repeatOnceButton
            // 
            this.repeatOnceButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.repeatOnceButton.Location = new System.Drawing.Point(646, 541);
            this.repeatOnceButton.Name = "repeatOnceButton";
            this.repeatOnceButton.Size = new System.Drawing.Size(120, 23);
            this.repeatOnceButton.TabIndex = 23;
            this.repeatOnceButton.Text = "Repeat Once";
            this.repeatOnceButton.UseVisualStyleBackColor = true;
            this.repeatOnceButton.Click += new System.EventHandler(this.repeatOnceButton_Click);
            // 
            // bytesToWrite
            // 
            this.bytesToWrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bytesToWrite.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.bytesToWrite.Location = new System.Drawing.Point(498, 678);
            this.bytesToWrite.Name = "bytesToWrite";
            this.bytesToWrite.Size = new System.Drawing.Size(77, 23);
            this.bytesToWrite.TabIndex = 24;
            this.bytesToWrite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // enableCycleTest
            // 
            this.enableCycleTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.enableCycleTest.AutoSize = true;
            this.enableCycleTest.Location = new System.Drawing.Point(499, 520);
            this.enableCycleTest.Name = "enableCycleTest";
            this.enableCycleTest.Size = new System.Drawing.Size(96, 18);
            this.enableCycleTest.TabIndex = 25;
            this.enableCycleTest.Text = "Cycle Test";
            this.enableCycleTest.UseVisualStyleBackColor = true;
            // 
            // echoCheckBox
            // 
            this.echoCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.echoCheckBox.AutoSize = true;
            this.echoCheckBox.Location = new System.Drawing.Point(795, 655);
            this.echoCheckBox.Name = "echoCheckBox";
            this.echoCheckBox.Size = new System.Drawing.Size(243, 18);
            this.echoCheckBox.TabIndex = 26;
            this.echoCheckBox.Text = "Ignore USB to CAN transmit echo";
            this.echoCheckBox.UseVisualStyleBackColor = true;
            // 
            // testButton
            // 
            this.testButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.testButton.Location = new System.Drawing.Point(929, 510);
            this.testButton.Name = "testButton";
            this.testButton.Size = new System.Drawing.Size(128, 23);
            this.testButton.TabIndex = 27;
            this.testButton.Text = "Test V1 PKU1000";
            this.testButton.UseVisualStyleBackColor = true;
            this.testButton.Click += new System.EventHandler(this.testButton_Click);
            // 
            // testColorsButton
            // 
            this.testColorsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.testColorsButton.Location = new System.Drawing.Point(929, 539);
            this.testColorsButton.Name = "testColorsButton";
            this.testColorsButton.Size = new System.Drawing.Size(128, 23);
            this.testColorsButton.TabIndex = 28;
            this.testColorsButton.Text = "Test Colors";
            this.testColorsButton.UseVisualStyleBackColor = true;
            this.testColorsButton.Click += new System.EventHandler(this.testColorsButton_Click);
            // 
            // cycleV1CheckBox
            // 
            this.cycleV1CheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cycleV1CheckBox.AutoSize = true;
            this.cycleV1CheckBox.Location = new System.Drawing.Point(919, 486);
            this.cycleV1CheckBox.Name = "cycleV1CheckBox";
            this.cycleV1CheckBox.Size = new System.Drawing.Size(138, 18);
            this.cycleV1CheckBox.TabIndex = 29;
            this.cycleV1CheckBox.Text = "Cycle V1 PKU1000";
            this.cycleV1CheckBox.UseVisualStyleBackColor = true;
            // 
            // interrogateButton
            // 
            this.interrogateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.interrogateButton.Location = new System.Drawing.Point(664, 456);
            this.interrogateButton.Name = "interrogateButton";
            this.interrogateButton.Size = new System.Drawing.Size(162, 23);
            this.interrogateButton.TabIndex = 30;
            this.interrogateButton.Text = "Interrogate on CAN";
            this.interrogateButton.UseVisualStyleBackColor = true;
            this.interrogateButton.Click += new System.EventHandler(this.interrogateButton_Click);
            // 
            // ModulePKP485Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1081, 716);
            this.Controls.Add(this.interrogateButton);
            this.Controls.Add(this.cycleV1CheckBox);
            this.Controls.Add(this.testColorsButton);
            this.Controls.Add(this.testButton);
            this.Controls.Add(this.echoCheckBox);
            this.Controls.Add(this.enableCycleTest);
            this.Controls.Add(this.bytesToWrite);
            this.Controls.Add(this.repeatOnceButton);
            this.Controls.Add(this.randomDelayCheckBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ledCountComboBox);
            this.Controls.Add(this.cancelRepeatCheckBox);
            this.Controls.Add(this.repeatCheckBox);
            this.Controls.Add(this.requestIDButton);
            this.Controls.Add(this.setAddressButton);
            this.Controls.Add(this.addressTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.messageListBox);
            this.Controls.Add(this.connectButton);
            this.Controls.Add(this.baudRate);
            this.Controls.Add(this.comPort);
            this.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ModulePKP485Form";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "PKP RS-485 Interface";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.Shown += new System.EventHandler(this.Form_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        #endregion Windows Form Designer generated code

        public ModulePKP485Form()
        {
            InitializeComponent();

            switchList[0x0] = switch1;
            switchList[0x1] = switch2;
            switchList[0x2] = switch3;
            switchList[0x3] = switch4;
            switchList[0x4] = switch5;
            switchList[0x5] = switch6;
            switchList[0x6] = switch7;
            switchList[0x7] = switch8;
            switchList[0x8] = switch9;
            switchList[0x9] = switch10;
            switchList[0xa] = switch11;
            switchList[0xb] = switch12;
        }

        /// <summary>
        /// Returns 0 for blank text and for text that does not parse, since TryParse leaves result
        /// at 0 on failure.
        /// </summary>
        int Atoi(string text)
        {
            if (String.IsNullOrWhiteSpace(text)) return 0;

            int result;

            Int32.TryParse(text, out result);

            return result;
        }

        /// <summary>
        /// Parses hexadecimal text such as "1F" to 31; blank, invalid or out-of-range text gives 0
        /// because the exception is swallowed.
        /// </summary>
        uint Hextoi(string text)
        {
            if (String.IsNullOrWhiteSpace(text)) return 0;

            uint result = 0;

            try
            {
                result = Convert.ToUInt32(text, 16);
            }
            catch
            {
                // No error
            }

            return result;
        }

		void Form_Shown(object sender, EventArgs e)
  		{
            // Update the connection state
			if (!Connect.active)
			{
                Connect.Toggle();
                Program.mainForm.UpdateConnectIndicators();
			}

            // Generate the COM1->COM30 options
            for (int i = 1; i <= 30; i++)
			{
				// ReadRegistry later selects a port by index, so these items must exist before it
				// runs.
				comPort.Items.Add(String.Format("COM{0}", i));
			}

            // Always offers 36 LEDs, whatever LED count is selected.
            for (int i = 0; i < 36; i++)
            {
                selectLED.Items.Add(String.Format("LED #{0}", (i + 1)));
            }
            selectLED.SelectedIndex = 0;
            selectBacklightColor.SelectedIndex = 0;

            for (int i = 0; i < ledCountList.Length; i++)
            {
                int n = ledCountList[i];
                int index = ledCountComboBox.Items.Add(n.ToString());

                // Selects 8 as the default LED count.
                if (n == 8) ledCountComboBox.SelectedIndex = index;
            }

            // With flatten false the loops add 7 colours times 3 modes after "Off", so the list
            // index is the state byte: 0 Off, 1 Red On, 2 Red Blink, 3 Red Blink Alt, 4 Green On,
            // and so on. With flatten true only three uncoloured entries follow "Off".
            bool flatten = false;

            StringBuilder builder = new StringBuilder();

            ledState.Items.Add("Off");

            for (int j = 0; j < (flatten ? 1 : 7); j++)
            {
                for (int k = 0; k < 3; k++)
                {
                    builder.Clear();

                    switch (j)
                    {
                        case 0: if (!flatten) builder.Append("Red ");     break;
                        case 1: builder.Append("Green ");   break;
                        case 2: builder.Append("Amber ");   break;
                        case 3: builder.Append("Blue ");    break;
                        case 4: builder.Append("Cyan ");    break;
                        case 5: builder.Append("Magenta "); break;
                        case 6: builder.Append("White ");   break;
                    }

                    switch (k)
                    {
                        case 0: builder.Append("On");        break;
                        case 1: builder.Append("Blink");     break;
                        case 2: builder.Append("Blink Alt"); break;
                    }

                    ledState.Items.Add(builder.ToString());
                }
            }

            ledState.SelectedIndex = 0;

            for (int j = 0; j < 16; j++)
            {
                // Entries 0..14 show j×100/16 rounded, while entry 15 uses 16 so the last label
                // reads 100%; for example j = 8 gives 50%. The index 0..15 is what gets sent.
                String s = String.Format("{0:0.}%", (j < 15 ? j : j + 1) * 100.0f / 16.0f);
                selectBrightness.Items.Add(s);
                selectBacklight.Items.Add(s);
            }

            selectBrightness.SelectedIndex = 15;
            selectBacklight.SelectedIndex = 0;

            // The index doubles as the multiplier for SendAll, so "All x2" sends to ledCount × 2
            // LEDs.
            sendTypeComboBox.Items.Add("Single");
            sendTypeComboBox.Items.Add("All x1");
            sendTypeComboBox.Items.Add("All x2");
            sendTypeComboBox.Items.Add("All x3");

            sendTypeComboBox.SelectedIndex = 0;

            // Setting Text fires addressTextBox_TextChanged, which parses "21" back into
            // moduleAddress.
            addressTextBox.Text = String.Format("{0:X2}", moduleAddress);

            ReadRegistry();

            updateTimer.Interval = 50;
            updateTimer.Tick += updateTimer_Tick;
            updateTimer.Start();

            repeatTimer.Tick += repeatTimer_Tick;
            // Runs even while Repeat Broadcast is unchecked; the tick does nothing then.
            StartRepeatTimer();

            receiveTimeoutTimer.Restart();

            OpenSerialPort();
		}

        /// <summary>
        /// Falls back to 8 when nothing is selected or the index is out of range.
        /// </summary>
        int ledCount
        {
            get
            {
                int index = ledCountComboBox.SelectedIndex;

                if (index < 0 || index >= ledCountList.Length) return 8;

                return ledCountList[index];
            }
        }

        /// <summary>
        /// Stopping first makes the new interval count from now; the interval is 20 ms per LED, so
        /// 8 LEDs give 160 ms and 40 give 800 ms.
        /// </summary>
        void StartRepeatTimer()
        {
            repeatTimer.Stop();
            repeatTimer.Interval = ledCount * 20;
            repeatTimer.Start();
        }

        /// <summary>
        /// Drains the whole queue each tick, logging a running counter, the hex value and the
        /// character when it is printable ASCII (32..127).
        /// </summary>
        void updateTimer_Tick(object sender, EventArgs e)
        {
            while (IsDataAvailable())
            {
                byte b = GetReceiveByte();

                processByteList.Add(b);

                char c = ' ';

                if (b >= 32 && b < 128 ) c = (char)b;

                AddMessage("{0,4} : {1:X2} {2}", receiveCounter++, b, c);

                receiveTimeoutTimer.Restart();
            }

            ProcessData();

            if (serialPort != null && serialPort.IsOpen)
            {
                bytesToWrite.Text = serialPort.BytesToWrite.ToString();
            }

            // Both tests can run in the same tick if both boxes are checked.
            if (cycleV1CheckBox.Checked) UpdateCycleTestV1();
            if (enableCycleTest.Checked) UpdateCycleTest();
        }

        /// <summary>
        /// When a button has set cancelRepeat, this tick still sends one full pass and then
        /// unchecks the repeat box.
        /// </summary>
        void repeatTimer_Tick(object sender, EventArgs e)
        {
            if (repeatCheckBox.Checked)
            {
                UpdateRepeat();

                if (cancelRepeat)
                {
                    cancelRepeat = false;
                    repeatCheckBox.Checked = false;
                }
            }
        }

        /// <summary>
        /// Does nothing while earlier output is still queued, so passes cannot pile up. For each
        /// LED it sends to indices i, ledCount + i and 2 × ledCount + i, with bits 0, 1 and 2 of
        /// repeatIndex giving each group state 0 or 1. For example, repeatIndex 5 (binary 101) sets
        /// the first and third groups to 1. repeatIndex then steps through 0..7.
        /// </summary>
        void UpdateRepeat()
        {
            if (serialPort == null) return;
            if (!serialPort.IsOpen) return;
            if (serialPort.BytesToWrite > 0) return;

            for (int i = 0; i < ledCount; i++)
            {
                // Test current
                int currentIndex = i;
                int currentState = ((repeatIndex & 1) == 0) ? 0x00 : 0x01;
                SendLedCommand(currentIndex, currentState);

                // Test intensity
                int intensityIndex = ledCount + i;
                int intensityState = ((repeatIndex & 2) == 0) ? 0x00 : 0x01;
                SendLedCommand(intensityIndex, intensityState);

                // Test alternate
                int alternateIndex = ledCount * 2 + i;
                int alternateState = ((repeatIndex & 4) == 0) ? 0x00 : 0x01;
                SendLedCommand(alternateIndex, alternateState);
            }

            repeatIndex = (repeatIndex + 1) % 8;
        }

        /// <summary>
        /// Called every 50 ms tick, but cycleDelay 4 makes it send only on every fifth tick, about
        /// 250 ms apart. Each pass lights only LED cycleIndex modulo ledCount and clears the rest.
        /// cycleState 1, 2 and 3 give state pairs (1,0), (0,1) and (1,1), and it advances after
        /// each full sweep of ledCount LEDs.
        /// </summary>
        void UpdateCycleTest()
        {
            if (cycleDelay > 0)
            {
                cycleDelay--;
                return;
            }

            cycleDelay = 4;

            for (int i = 0; i < ledCount; i++)
            {
                // Send command
                int state1;
                int state2;

                if (cycleIndex % ledCount == i)
                {
                    state1 = ((cycleState & 1) == 0) ? 0x00 : 0x01;
                    state2 = ((cycleState & 2) == 0) ? 0x00 : 0x01;
                }
                else
                {
                    state1 = 0x00;
                    state2 = 0x00;
                }

                SendLedCommand(i, state1);
                SendLedCommand(ledCount + i, state2);
            }

            cycleIndex++;

            if (cycleIndex >= ledCount)
            {
                cycleIndex = 0;
                cycleState++;

                if (cycleState > 0x03)
                {
                    cycleState = 0x01;
                }
            }
        }

        /// <summary>
        /// SerialPort raises this on a worker thread, so the handler touches no controls directly;
        /// its error path marshals to the UI with BeginInvoke.
        /// </summary>
        void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort port = (SerialPort)sender;

            if (!port.IsOpen) return;

            int numBytesRead = Math.Min(receiveBufferSize, port.BytesToRead);

            if (numBytesRead <= 0) return;

            try
            {
                port.Read(receiveBuffer, 0, numBytesRead);
            }

            catch(Exception exception)
            {
                // AddMessage and CloseSerialPort are passed to the UI thread.
                string message = exception.Message;
                BeginInvoke((MethodInvoker)delegate
                {
                    AddMessage("Error reading serial data:");
                    AddMessage(message);
                    CloseSerialPort();
                });
                return;
            }

            // Echo bytes are dropped before any queueing, so the first ignoreBytes bytes received
            // after a write never reach the log or ProcessData.
            lock (receiveQueue)
            {
            	for (int i = 0; i < numBytesRead; i++)
            	{
            		if (ignoreBytes > 0)
            		{
            			ignoreBytes--;
            		}
            		else
            		{
            			receiveQueue.Enqueue(receiveBuffer[i]);
                    }
                }
            }
        }

        bool IsDataAvailable()
        {
            bool result;

            lock (receiveQueue)
            {
                result = receiveQueue.Count > 0;
            }

            return result;
        }

        /// <summary>
        /// Dequeue throws on an empty queue; updateTimer_Tick calls this only after IsDataAvailable
        /// returned true, and it is the only dequeuer.
        /// </summary>
        public byte GetReceiveByte()
        {
            byte result;

            lock (receiveQueue)
            {
                result = receiveQueue.Dequeue();
            }

            return result;
        }

        /// <summary>
        /// Keeps at most 128 lines. Selecting the last item and then clearing the selection scrolls
        /// to the bottom without leaving a highlight.
        /// </summary>
        void AddMessage(string text)
        {
            messageListBox.Items.Add(text);

            if (messageListBox.Items.Count > 128)
            {
                messageListBox.Items.RemoveAt(0);
            }

            messageListBox.SelectedIndex = messageListBox.Items.Count - 1;
            messageListBox.SelectedIndex = -1;
        }

        void AddMessage(string format, params object[] args)
        {
            AddMessage(String.Format(format, args));
        }

        /// <summary>
        /// A baud rate that does not parse becomes 0; any exception from construction or Open lands
        /// in the catch, which leaves serialPort null and logs the reason.
        /// </summary>
        void OpenSerialPort()
        {
            CloseSerialPort();
            // Resets the echo count so bytes owed from the old port do not swallow data on the new
            // one.
            ignoreBytes = 0;
            try
            {
                int n;
                Int32.TryParse(baudRate.Text, out n);

                serialPort = new SerialPort((string)comPort.SelectedItem, n, Parity.None, 8, StopBits.One);
                serialPort.RtsEnable = true;
                serialPort.DtrEnable = true;
                // The handler is attached before Open so no incoming data is missed.
                serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                serialPort.Open();
                AddMessage("Serial port {0} opened at {1}bps.", (string)comPort.SelectedItem, baudRate.Text);
            }
            catch (Exception exception)
            {
                serialPort = null;
                AddMessage("Unable to open serial port:");
                AddMessage(exception.Message);
            }
        }

        /// <summary>
        /// Close errors are ignored; the field always ends up null.
        /// </summary>
        void CloseSerialPort()
        {
            if (serialPort == null) return;

            try
            {
                serialPort.Close();
                serialPort.Dispose();
            }
            catch
            {
                // No issue
            }

            serialPort = null;
        }

        void ShowFile(string fileName)
        {
            ProcessStartInfo info = new ProcessStartInfo(fileName);
            Process process = new Process();
            process.StartInfo = info;

            try
            {
                process.Start();
            }
            catch (Exception e)
            {
                MessageBox.Show("Error launching file:\n\n" + e.ToString());
            }
        }

        /// <summary>
        /// Reopens with the current port and baud selection, then saves them.
        /// </summary>
        void connectButton_Click(object sender, EventArgs e)
        {
        	CloseSerialPort();

        	OpenSerialPort();

            WriteRegistry();
        }

        void ReadRegistry()
        {
            // CreateSubKey ensures the key exists, so the writable OpenSubKey that follows
            // normally succeeds; the read and write helpers below all use registryRoot.
            Registry.CurrentUser.CreateSubKey(mainRegistryRoot);
			registryRoot = Registry.CurrentUser.OpenSubKey(mainRegistryRoot, true);
			if (registryRoot == null) return;

            // Defaults are index 0 (COM1) and 115200 baud when nothing is stored.
            comPort.SelectedIndex = ReadRegistryInt32("ComPort", 0);
            baudRate.Text         = ReadRegistryString("BaudRate", "115200");

            echoCheckBox.Checked  = ReadRegistryBoolean("Echo", false);
        }

        public void WriteRegistry()
        {
            Registry.CurrentUser.CreateSubKey(mainRegistryRoot);
			registryRoot = Registry.CurrentUser.OpenSubKey(mainRegistryRoot, true);
			if (registryRoot == null) return;

            WriteRegistryInt32("ComPort", comPort.SelectedIndex);
            WriteRegistryString("BaudRate", baudRate.Text);

            WriteRegistryBoolean("Echo", echoCheckBox.Checked);
        }

		int ReadRegistryInt32(string name, int defaultValue)
		{
			object temp = registryRoot.GetValue(name);
			if (temp == null) return defaultValue;

			return (int)temp;
		}

		string ReadRegistryString(string name, string defaultValue)
		{
			object temp = registryRoot.GetValue(name);
			if (temp == null) return defaultValue;

			return (string)temp;
		}

		/// <summary>
		/// Expects a DWORD; any nonzero value reads as true.
		/// </summary>
		bool ReadRegistryBoolean(string name, bool defaultValue)
		{
			object temp = registryRoot.GetValue(name);
			if (temp == null) return defaultValue;

			if ((int)temp == 0) return false;

			return true;
		}

		void WriteRegistryString(string name, string val)
		{
			registryRoot.SetValue(name, val, RegistryValueKind.String);
		}

		void WriteRegistryInt32(string name, int val)
		{
			registryRoot.SetValue(name, val, RegistryValueKind.DWord);
		}

		void WriteRegistryBoolean(string name, bool val)
		{
			// Booleans are stored as DWORD 1 or 0, matching ReadRegistryBoolean.
			registryRoot.SetValue(name, val ? 1 : 0, RegistryValueKind.DWord);
		}

        void SetSwitchState(int index, bool state)
        {
            if (index <  0) return;
            if (index >= MaxSwitch) return;
            switchList[index].Checked = state;
        }

        /// <summary>
        /// Decodes one two-byte report per call: the first byte must equal moduleAddress, and the
        /// second minus 0x41 is the switch number. Values of 32 and up mean the switch is off after
        /// subtracting 32. With address 0x21, pair 21 43 checks switch3, while 21 63 gives 34 − 32
        /// = 2 and unchecks it. Further pairs wait for later ticks.
        /// </summary>
        void ProcessData()
        {
            if (processByteList.Count >= 2 && (processByteList[0] == moduleAddress))
            {
                bool state = true;
                int switchNumber = processByteList[1] - 0x41;

                // 32-63
                if (switchNumber >= 32)
                {
                    switchNumber -= 32;
                    state = false;
                }

                SetSwitchState(switchNumber, state);

                processByteList.RemoveRange(0, 2);
            }

            // A leading byte that is not the address is never consumed above, so the list is
            // cleared only after 200 ms pass with no new byte.
            if (processByteList.Count > 0 && receiveTimeoutTimer.ElapsedMilliseconds >= 200)
            {
                processByteList.Clear();
                return;
            }
        }

        void sendCommandButton_Click(object sender, EventArgs e)
        {
            SendSelectedLedCommand();
        }

        /// <summary>
        /// Index 0 ("Single") sends to the chosen LED; other indices are used directly as the
        /// SendAll multiplier.
        /// </summary>
        void SendSelectedLedCommand()
        {
            int index = sendTypeComboBox.SelectedIndex;

            if (index == 0)
            {
                SendLedCommand();
                return;
            }

            SendAll(sendTypeComboBox.SelectedIndex);
        }

        /// <summary>
        /// Sends the current ledState selection to LEDs 0 through ledCount × multiplier − 1.
        /// </summary>
        void SendAll(int multiplier)
        {
            for (int i = 0; i < ledCount * multiplier; i++)
            {
                SendLedCommand(i);
            }
        }

        /// <summary>
        /// The default −1 means the LED chosen in selectLED.
        /// </summary>
        void SendLedCommand(int index = -1)
        {
            if (index == -1) index = selectLED.SelectedIndex;
            int state = ledState.SelectedIndex;
            SendLedCommand(index, state);
        }

        /// <summary>
        /// Frame is [address|0x10, 0x80, LED index + 1, state]; for example, address 0x21, index 0
        /// and state 4 give 31 80 01 04. The optional random delay blocks the UI thread for 0..7 ms
        /// per command.
        /// </summary>
        void SendLedCommand(int index, int state)
        {
            byte[] buffer = new byte[4];
            buffer[0] = (byte)(moduleAddress | 0x10);
            buffer[1] = (byte)0x80;
            buffer[2] = (byte)(index + 1);
            buffer[3] = (byte)state;
            WriteSerialData(buffer, 0, buffer.Length);

            if (randomDelayCheckBox.Checked)
            {
                // Wait a random time of up to 7ms
                System.Threading.Thread.Sleep(random.Next(8));
            }
        }

        /// <summary>
        /// Adding the echo count and writing under the receive lock means the count is in place
        /// before the receive handler can filter any echoed byte.
        /// </summary>
        void WriteSerialData(byte[] buffer, int offset, int count)
        {
            if (serialPort == null) return;
            if (!serialPort.IsOpen) return;

            bool echo = echoCheckBox.Checked;

            lock (receiveQueue)
            {
                if (echo) ignoreBytes += count;
                serialPort.Write(buffer, offset, count);
            }
        }

        /// <summary>
        /// Command byte 0x77 carries the brightness index 0..15.
        /// </summary>
        void sendBrightnessButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[4];
            byte data = (byte)selectBrightness.SelectedIndex;
            buffer[0] = (byte)(moduleAddress | 0x10);
            buffer[1] = (byte)(0x80);
            buffer[2] = (byte)(0x77);
            buffer[3] = data;
            WriteSerialData(buffer, 0, buffer.Length);
            cancelRepeat = cancelRepeatCheckBox.Checked;
        }

        /// <summary>
        /// Same frame as brightness, but with command byte 0x78 and the backlight index.
        /// </summary>
        void sendBacklightButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[4];
            byte data = (byte)selectBacklight.SelectedIndex;
            buffer[0] = (byte)(moduleAddress | 0x10);
            buffer[1] = (byte)(0x80);
            buffer[2] = (byte)(0x78);
            buffer[3] = data;
            WriteSerialData(buffer, 0, buffer.Length);
            cancelRepeat = cancelRepeatCheckBox.Checked;
        }

        /// <summary>
        /// Invalid hex leaves the address at 0 until the text parses again.
        /// </summary>
        void addressTextBox_TextChanged(object sender, EventArgs e)
        {
            moduleAddress = (int)Hextoi(addressTextBox.Text);
        }

        /// <summary>
        /// Sends 'Z' 'P' 'A' plus the new address ORed with 0x10. The log strips 0x10 again, so
        /// "25" sends 0x35 and shows 25; moduleAddress already tracks the text box.
        /// </summary>
        void setAddressButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[4];
            buffer[0] = (byte)'Z';
            buffer[1] = (byte)'P';
            buffer[2] = (byte)'A';
            buffer[3] = (byte)(Hextoi(addressTextBox.Text) | 0x10);
            WriteSerialData(buffer, 0, buffer.Length);
            AddMessage("");
            AddMessage("Address changed to {0:X2}.", buffer[3] & ~ 0x10);
        }

        /// <summary>
        /// A 'Z' 'M' frame with two zero bytes; any reply appears only in the byte log.
        /// </summary>
        void requestIDButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[4];
            buffer[0] = (byte)'Z';
            buffer[1] = (byte)'M';
            buffer[2] = (byte)0x00;
            buffer[3] = (byte)0x00;
            WriteSerialData(buffer, 0, buffer.Length);
            AddMessage("");
            AddMessage("Requesting module ID...");
        }

        /// <summary>
        /// PerformClick runs the three handlers in this order, each sending its own frame.
        /// </summary>
        void sendBothButton_Click(object sender, EventArgs e)
        {
            sendBrightnessButton.PerformClick();
            sendBacklightButton.PerformClick();
            sendBacklightColorButton.PerformClick();
        }

        /// <summary>
        /// Unchecking stops the timer-driven repeats; this single pass still advances repeatIndex.
        /// </summary>
        void repeatOnceButton_Click(object sender, EventArgs e)
        {
            repeatCheckBox.Checked = false;
            UpdateRepeat();
        }

        /// <summary>
        /// Recomputes the repeat interval for the new LED count.
        /// </summary>
        void ledCountComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            StartRepeatTimer();
        }

        void sendBacklightColorButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[4];
            byte data = (byte)selectBacklightColor.SelectedIndex;
            buffer[0] = (byte)(moduleAddress | 0x10);
            buffer[1] = (byte)(0x80);
            buffer[2] = (byte)(0x7d);
            buffer[3] = data;
            WriteSerialData(buffer, 0, buffer.Length);
            cancelRepeat = cancelRepeatCheckBox.Checked;
        }

        /// <summary>
        /// Saves the settings first, then releases the port and stops the timers so no tick touches
        /// a closed port.
        /// </summary>
        void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
        	WriteRegistry();
        	CloseSerialPort();

            updateTimer.Stop();
            updateTimer.Dispose();

            repeatTimer.Stop();
            repeatTimer.Dispose();

            cycleV1Stopwatch.Stop();
        }

        /// <summary>
        /// The first call sends at once because the stopwatch is not yet running.
        /// </summary>
        public void UpdateCycleTestV1()
        {
            if (cycleV1Stopwatch.IsRunning && cycleV1Stopwatch.ElapsedMilliseconds < 250) return;

            cycleV1Stopwatch.Restart();
            testButton_Click(null, null);
        }

        /// <summary>
        /// Sets one LED bit per step: bit toggleTest % 6 of byte 1 + toggleTest / 6, with bits 1
        /// and 0 of toggleTest adding flags 0x10 and 0x20 in byte 5, and then 0x40 is ORed into
        /// every data byte. For toggleTest 7 the frame is '1' 40 42 40 40 70. Steps 24..27 set
        /// their LED bit in byte 5 alongside the flags.
        /// </summary>
        void testButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[6];

            // Command is 49 xx yy zz 1q
            buffer[0] = (byte)'1';
            buffer[1] = 0;
            buffer[2] = 0;
            buffer[3] = 0;
            buffer[4] = 0;
            buffer[5] = 0;

            // LEDS
            buffer[1 + (toggleTest / 6)] ^= (byte)(1 << (toggleTest % 6));

            // Brightness
            if ((toggleTest & 0x2) != 0) buffer[5] |= (byte)(1 << 4);

            // Blink
            if ((toggleTest & 0x1) != 0) buffer[5] |= (byte)(1 << 5);

            for (int i = 1; i < buffer.Length; i++)
            {
                buffer[i] |= 0x40;
            }

            WriteSerialData(buffer, 0, buffer.Length);

            toggleTest++;
            if (toggleTest >= 28) toggleTest = 0;
        }

        /// <summary>
        /// Splits colorTest 0..76 into colour 0..6 and state 0..10, then sends 32 + colour × 16 +
        /// state as the state byte. For example, colorTest 25 gives colour 2, state 3 and command
        /// 67.
        /// </summary>
        void testColorsButton_Click(object sender, EventArgs e)
        {
            int ledIndex = selectLED.SelectedIndex;

            int colorIndex = colorTest / 11;
            int stateIndex = colorTest % 11;

            // Update command
            int command = 32 + (colorIndex << 4) + stateIndex;

            SendLedCommand(ledIndex, command);

            colorTest++;
            if (colorTest >= 77) colorTest = 0;
        }

        /// <summary>
        /// After a successful interrogation, if the ModuleInfo's switch count matches an
        /// ledCountList entry, that entry is selected, which also restarts the repeat timer. With
        /// no match, the selection is left as it is.
        /// </summary>
        void interrogateButton_Click(object sender, EventArgs e)
        {
            bool result = CAN.InterrogateModule();

            AddMessage("");

            if (!result)
            {
                AddMessage("Error: Unable to interrogate module!");
                return;
            }

            AddMessage("Module Interrogated As: {0}", CAN.GetModuleDescription());

            ModuleInfo moduleInfo = ModuleInfo.Get(CAN.moduleID);

            if (moduleInfo == null) return;

            for (int i = 0; i < ledCountList.Length; i++)
            {
                if (ledCountList[i] == moduleInfo.switches)
                {
                    if (ledCountComboBox.SelectedIndex != i)
                    {
                        ledCountComboBox.SelectedIndex = i;
                        AddMessage("Auto selected {0} switches.", moduleInfo.switches);
                    }
                    return;
                }
            }
        }

        void ledState_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Form_Shown sets the selections while this box is still unchecked, so nothing is sent
            // during setup.
            if (autoSendCheckBox.Checked) SendSelectedLedCommand();
        }

        void selectLED_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (autoSendCheckBox.Checked) SendSelectedLedCommand();
        }

        void sendTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The LED picker only matters for single sends, so it is disabled for the All modes.
            selectLED.Enabled = sendTypeComboBox.SelectedIndex == 0;
        }
    }
}
