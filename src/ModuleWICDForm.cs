/*
 * Configures a wireless module over CAN by sending text commands as chunked CAN frames, rebuilding
 * the module's text replies into lines, and copying NAME=value replies into the form's fields. A
 * 10 ms UI timer drives everything: it drains incoming frames into receivedMessageList and unpacks
 * their bytes into receiveText. Each finished line, ended by a newline or by 250 ms of silence,
 * goes to ProcessReceivedString. The timer then sends at most one entry from commandList once
 * commandDelay has passed since the previous one. Most buttons only enqueue strings, but the Send
 * and Set BAUD buttons transmit at once, and SetCommandMode decides whether the request, write and
 * reboot buttons can be used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using Peak.Can.Basic;

using TPCANHandle = System.UInt16;

namespace CANcreate
{
    public partial class ModuleWICDForm : Form
    {
        /// <summary>
        /// A WinForms timer raises Tick on the UI thread, so every handler it drives can touch
        /// controls directly. It is started in the Shown handler.
        /// </summary>
        private Timer updateTimer = new Timer();
        /// <summary>
        /// Restarted whenever a character is buffered and reset on each newline. Reset also stops
        /// it, so it only counts after a partial line has arrived.
        /// </summary>
        private Stopwatch flushTimer = new Stopwatch();
        /// <summary>
        /// Measures the time since the last queued command went out and is compared against
        /// commandDelay.
        /// </summary>
        private Stopwatch commandTimer = new Stopwatch();
        private Stopwatch sendTimer = new Stopwatch();
        /// <summary>
        /// Holds the characters of the reply line being assembled, which may span several frames.
        /// </summary>
        private StringBuilder receiveText = new StringBuilder();
        /// <summary>
        /// FIFO of pending commands. The entries "enableconfig" and "disableconfig" are intercepted
        /// by UpdateCommand and sent as binary frames. Every other entry is sent as text.
        /// </summary>
        public List<string> commandList = new List<string>();
        private bool highSpeedMode;
        /// <summary>
        /// Text-bearing frames waiting to be unpacked. The list is cleared after each unpack and
        /// before each outgoing string.
        /// </summary>
        private List<TCLightMsg> receivedMessageList = new List<TCLightMsg>();
        /// <summary>
        /// Counts every line handed to ProcessReceivedString, including empty ones, and is shown in
        /// messagesReceivedLabel.
        /// </summary>
        private int messagesReceived;
        /// <summary>
        /// Set from the info reply. writeSettingsButton_Click checks it to decide whether the
        /// apmode commands are queued.
        /// </summary>
        public ModuleID moduleID;
        /// <summary>
        /// Minimum gap in milliseconds between two queued commands.
        /// </summary>
        private int commandDelay = 500;

        public ModuleWICDForm()
        {
            // Only builds the controls. Timers, combo contents and defaults are set up in the
            // Shown handler.
            InitializeComponent();
        }

        private void ModuleWICDForm_Shown(object sender, EventArgs e)
        {
            // Assume we're connected if we got this far.
            if(!Connect.active)
            {
                // Handles the case where the connection is not yet active, and refreshes the main
                // form's indicators so they match.
                Connect.Toggle();   // Toggle the connection state to CONNECT.
                Program.mainForm.UpdateConnectIndicators();
            }

            // Populate the combo boxes with valid values.
            for (int i = 0; i < 10; i++)
            {
                // Only codes that map to a real name are added, so each box lists its names in
                // numeric order. The join box gets MANUAL, JOIN, ANY, ADHOC, SOFTAP; the auth box
                // gets nine entries; the DHCP box gets five.
                string value = ConvertJoinToText(i);
                if (value != "???")
                {
                    joinComboBox.Items.Add(value);
                }
                value = ConvertAuthToText(i);
                if (value != "???")
                {
                    authComboBox.Items.Add(value);
                }
                value = ConvertDhcpToText(i);
                if (value != "???")
                {
                    dhcpComboBox.Items.Add(value);
                }
            }

            // Set default combo box items (since I can't set the Text or SelectedItem value above).
            joinComboBox.SelectedIndex = 0;     // "MANUAL"
            // Index 0 is valid because each box always has at least its code-0 entry.
            authComboBox.SelectedIndex = 0;     // "OPEN"
            dhcpComboBox.SelectedIndex = 0;     // "OFF"

            // Startup our 10 ms timer.
            updateTimer.Interval = 10;
            // The handler is attached only here, so no polling or sending happens before the form
            // is shown.
            updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            updateTimer.Start();
            // Starting the stopwatch now makes the first queued command wait until 500 ms after
            // the form appeared.
            commandTimer.Start();

            // Configure the "Check" button to always be "disabled".
            commandMode.AutoCheck = false;

            // Set the factory default options.
            SetCommandMode(false);
            AutoConfigure(true);            // (ENSURE THIS IS AFTER SetCommandMode() so it will work!)
            // With high speed off, Configure 115.2K is enabled and both 500K buttons are disabled
            // until an info reply from a newer module changes that.
            SetHighSpeedMode(false);        // Factory default.

            // Startup notes.
            AddMessage("Ready.");
        }

        private void joinMode_Click(object sender, EventArgs e)
        {
            // Overwrites the network fields with the join-mode defaults. Nothing is sent until
            // Write Settings is pressed.
            AutoConfigure(true);
        }

        private void hotspotMode_Click(object sender, EventArgs e)
        {
            AutoConfigure(false);
        }

        private void enableCommandButton_Click(object sender, EventArgs e)
        {
            // Discards buffered frames so stale text is not parsed as a reply to the new commands.
            FlushReceivedMessages();

            // Send commands to enter command mode.
            commandList.Add("enableconfig");
            // UpdateCommand sends these three entries 500 ms apart: first a binary frame, then the
            // two strings. SendCanString leaves "$$$" and the bare CRLF unchanged, without adding
            // another line ending.
            commandList.Add("$$$");
            commandList.Add("\r\n");
        }

        private void disableCommandButton_Click(object sender, EventArgs e)
        {
            FlushReceivedMessages();

            // Send commands to exit command mode.
            commandList.Add("exit");
            // "exit" goes out as text with CRLF appended. The binary frame follows 500 ms later.
            commandList.Add("disableconfig");
        }

        private void UpdateCAN()        // Check for ALL CAN messages, even ones from other modules.
        {
            TCLightMsg _msg;
            // Drains every frame queued for this form. ProcessCanMessage keeps only those with the
            // command ID.
            while (Connect.ReceiveMessage(out _msg, QueueType.WICDForm))
            {
                ProcessCanMessage(_msg);
            }
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // Order per tick: drain frames, unpack text, flush an idle partial line, send one
            // queued command, then drain again. The second drain catches frames that arrived
            // during sending, which are unpacked on the next tick.
            UpdateCAN();

            UpdateReceivedMessageList();

            // A partial line that gets no newline within 250 ms of its last character is treated
            // as complete, so prompts without line endings still reach the parser.
            if(flushTimer.ElapsedMilliseconds >= 250)
            {
                if(receiveText.Length > 0)
                {
                    ProcessReceivedString(receiveText.ToString());
                    receiveText.Clear();
                }

                flushTimer.Reset();
            }

            UpdateCommand();
            UpdateSend();

            UpdateCAN();
        }

        /// <summary>
        /// The first data byte selects the handling: 19 is the info reply (version in bytes 1 and
        /// 2, module ID in byte 3), and 18 acknowledges leaving command mode. Values below 16 carry
        /// text. Every other value, such as 16, 17 or 20, is dropped.
        /// </summary>
        private void ProcessCanMessage(TCLightMsg msg)
        {
            if(msg.ID != CAN.commandID)        // GENERIC USERID.
            {
                return;
            }

            // Byte 0 is the "Command" byte.  If it's 19, then it's the GET_INFO response... otherwise, it's something for FIFO.
            if(msg.Data[0] == 19)
            {
                moduleID = (ModuleID)msg.Data[3];
                AddMessage("{0} Responded: v{1}.{2}", Database.GetModuleName(moduleID), msg.Data[1], msg.Data[2]);

                if(moduleID == ModuleID.WICD568 || moduleID == ModuleID.WCBI577)
                {
                    // For WICD568, version 1.3 or later enables high speed. For example, v1.3 and
                    // v2.0 give true while v1.2 gives false. For WCBI577, highSpeedMode is left as
                    // it was.
                    if(moduleID == ModuleID.WICD568)
                    {
                        // Is this a high speed module?  Only required for WICD568, since WCBI577 is ALWAYS high speed.
                        if(msg.Data[1] > 1 || (msg.Data[1] == 1 && msg.Data[2] >= 3))
                        {
                            SetHighSpeedMode(true);
                        }
                        else
                        {
                            SetHighSpeedMode(false);
                        }
                    }
                
                    // Because the "get info" command is a top-level command, we know for a fact we're in config mode.
                    SetCommandMode(true);
                }
                // Info replies from any other module are logged but change neither mode.
                return;
            }
            else if(msg.Data[0] == 18)
            {
                AddMessage("Command mode disable acknowledged.");

                // Received command mode disable.
                SetCommandMode(false);
                return;
            }

            // Don't allow any commands (should always be less than 16) to be added, but we could have miscounted when dealing with carriage returns and such.
            if(msg.Data[0] < 16)
            {
                receivedMessageList.Add(msg);
            }
        }

        /// <summary>
        /// Switches which factory buttons can be used. Set 9600 and Set 115.2K stay enabled in both
        /// modes.
        /// </summary>
        private void SetHighSpeedMode(bool value)
        {
            highSpeedMode = value;
            if(highSpeedMode)
            {
                configureBaud115.Enabled = false;
                configureBaud500.Enabled = true;
                setBaud500.Enabled = true;
            }
            else
            {
                configureBaud115.Enabled = true;
                configureBaud500.Enabled = false;
                setBaud500.Enabled = false;
            }
        }

        private char GetPrintable(byte value)
        {
            // Bytes 32 to 127 come back unchanged as characters. For example, 65 gives 'A', while
            // 10 or 200 give a space.
            if (value < 32 || value > 127)
            {
                return ' ';
            }
            else
            {
                return (char)value;
            }
        }

        private void WriteMessageDebug(TCLightMsg msg)
        {
        }

        private void UpdateReceivedMessageList()
        {
            // Data bytes 1 to Len-1 of each frame are characters; byte 0 is skipped. For example,
            // a frame with Len 5 holding 'O','K','\r','\n' produces the line "OK". Clearing the
            // list afterwards ensures each frame is unpacked only once.
            for(int i = 0;i < receivedMessageList.Count;i++)
            {
                TCLightMsg _newMessage = receivedMessageList[i];

                WriteMessageDebug(_newMessage);

                // The first byte is not part of the string.  Ignore it.
                for(int j = 0;j < _newMessage.Len - 1;j++)
                {
                    // Each byte is cast straight to a char with no filtering, so any value reaches
                    // the line buffer.
                    char value = (char)_newMessage.Data[1 + j];
                    if (value == '\r')
                    {
                        // Ignore it.
                    }
                    else if (value == '\n')
                    {
                        // A CRLF with no text before it still sends an empty line, which raises
                        // the counter but is not logged.
                        ProcessReceivedString(receiveText.ToString());
                        receiveText.Clear();

                        flushTimer.Reset();
                    }
                    else
                    {
                        receiveText.Append(value);

                        flushTimer.Restart();
                    }
                }
            }

            FlushReceivedMessages();
        }

        private void ProcessReceivedString(string text)
        {
            // The counter rises for every line, including empty ones and lines the parser ignores.
            messagesReceived++;
            messagesReceivedLabel.Text = messagesReceived.ToString();

            AddMessage(text);

            // Did we read our NEW_PARAM command?
            string[] split = text.Split(new char[] {'='});
            if(split.Length >= 2)
            {
                switch(split[0].ToUpper())      // Always compare in Uppercase, just in case the module gets reset and just returns data in lowercase/uppercase.
                {
                    case "IP":
                    {
                        string[] ipSplit = split[1].Split(new char[] { ':' });
                        // Split always returns at least one element, so the address is always
                        // written. The port is written only when a ':' is present.
                        if(ipSplit.Length >= 1)
                        {
                            ipAddressTextBox.Text = ipSplit[0];
                        }
                        if(ipSplit.Length >= 2)
                        {
                            portTextBox.Text = ipSplit[1];
                        }
                        break;
                    }

                    case "NM":
                    {
                        netMaskTextBox.Text = split[1];
                        break;
                    }

                    case "GW":
                    {
                        gatewayTextBox.Text = split[1];
                        break;
                    }

                    case "DHCP":
                    {
                        SetDhcpBoxFromText(split[1]);
                        break;
                    }

                    case "SSID":
                    {
                        ssidTextBox.Text = split[1];
                        break;
                    }

                    case "JOIN":
                    {
                        // The numeric reply is turned into its name before matching. For example,
                        // "7" gives SOFTAP and checks the hotspot radio. An unknown code gives
                        // "???", which matches no item and leaves the selection unchanged.
                        SetJoinBoxFromText(ConvertJoinToText(Global.Atoi(split[1])));
                        if((string)joinComboBox.SelectedItem == "SOFTAP")
                        {
                            hotspotMode.Checked = true;
                        }
                        else if((string)joinComboBox.SelectedItem == "JOIN")
                        {
                            joinMode.Checked = true;
                        }
                        break;
                    }

                    case "AUTH":
                    {
                        // Unlike the key, this value is matched exactly against the item names, so
                        // letter case must agree.
                        SetAuthBoxFromText(split[1]);
                        break;
                    }

                    case "KEY":
                    {
                        keyTextBox.Text = split[1].Replace(" ", "").ToUpper();      // Remove all of the white space and ensure it's UpperCase.
                        break;
                    }

                    case "KEYNUM":
                    {
                        keyNumberTextBox.Text = split[1];
                        break;
                    }

                    case "PASSPHRASE":
                    {
                        phraseTextBox.Text = split[1];
                        break;
                    }
                }
            }
            else if(split.Length == 1)
            {
                // Split returns one element whenever the line has no '=', so every such line is
                // compared whole in upper case. For example, "cmd" turns command mode on.
                switch(split[0].ToUpper())
                {
                    case "ERR: ?-CMD":
                    {
                        // This error message occurs if we attempt to send a CMD command while we're already in command mode.
                        AddMessage("Already in command mode.");
                        SetCommandMode(true);
                        break;
                    }

                    case "CMD":
                    {
                        SetCommandMode(true);
                        break;
                    }

                    // Either reply means the module left command mode, so the buttons that need it
                    // are disabled.
                    case "REBOOT":
                    case "EXIT":
                    {
                        SetCommandMode(false);
                        break;
                    }
                }
            }
        }

        private void SetJoinBoxFromText(string text)
        {
            // Exact, case-sensitive linear search. Without a match, the current selection stays.
            for(int i = 0;i < joinComboBox.Items.Count;i++)
            {
                if((string)joinComboBox.Items[i] == text)
                {
                    joinComboBox.SelectedIndex = i;
                    return;
                }
            }
        }

        private void SetAuthBoxFromText(string text)
        {
            for(int i = 0;i < authComboBox.Items.Count;i++)
            {
                if((string)authComboBox.Items[i] == text)
                {
                    authComboBox.SelectedIndex = i;

                    // Changing SelectedIndex in code does not raise SelectionChangeCommitted, so
                    // the key and phrase boxes are refreshed here directly.
                    UpdateAuthEnable();
                    return;
                }
            }
        }

        private void SetDhcpBoxFromText(string text)
        {
            // Same exact search as the join box. Replies such as "on" in lower case leave the
            // selection unchanged.
            for(int i = 0;i < dhcpComboBox.Items.Count;i++)
            {
                if((string)dhcpComboBox.Items[i] == text)
                {
                    dhcpComboBox.SelectedIndex = i;
                    return;
                }
            }
        }

        private void SetCommandMode(bool enabled)
        {
            bool enable;
            if(enabled)
            {
                // The checkbox has AutoCheck off, so it only displays the state set here. The
                // three buttons below need command mode.
                commandMode.Checked = true;
                enable = true;
            }
            else
            {
                commandMode.Checked = false;
                enable = false;
            }
            requestButton.Enabled = enable;
            writeSettingsButton.Enabled = enable;
            rebootButton.Enabled = enable;
        }

        private void AddMessage(string format, params object[] args)
        {
            // Formats with String.Format, so braces in format must be escaped and args must cover
            // every placeholder.
            AddMessage(String.Format(format, args));
        }

        private void AddMessage(string text)
        {
            // Empty or whitespace-only lines are dropped before they reach the list.
            if(String.IsNullOrWhiteSpace(text))
            {
                return;
            }

            messageListBox.Items.Add(text);
            // Keeps at most the 200 newest entries by removing the oldest.
            if (messageListBox.Items.Count > 200)
            {
                messageListBox.Items.RemoveAt(0);
            }
            // Selecting the last entry scrolls it into view.
            messageListBox.SelectedIndex = messageListBox.Items.Count - 1;
            messageListBox.SelectedIndex = -1;  // Causes the selected item to be invisible.
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            SendUserCommand();
        }

        private void SendUserCommand()
        {
            // Sends at once, bypassing commandList and its 500 ms spacing. Selecting the text lets
            // the next typed command replace it.
            SendCanString(sendCommandTextBox.Text);
            sendCommandTextBox.SelectAll();
        }

        private void FlushReceivedMessages()
        {
            receivedMessageList.Clear();
        }

        private void SendCanString(string text)
        {
            // Every other string gets CRLF, so even an empty entry goes out as a bare CRLF.
            if(text != "$$$" && text != "\r\n")
            {
                text += "\r\n";
            }
            FlushReceivedMessages();

            // Frame layout: byte 0 is the value 1, followed by up to 7 characters. For example,
            // "get ip" plus CRLF is 8 characters, sent as "get ip\r" with Len 8 and then "\n" with
            // Len 2.
            Stopwatch _loopTimer = new Stopwatch();

            TCLightMsg _msg = new TCLightMsg();
            _msg.ID = CAN.commandID;     // GENERIC USERID.
            _msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
            _msg.Data[0] = (byte)1; // CMD_CHARS_TO_UART

            int writeIndex = 0;
            bool firstMessage = true;
            for(int i = 0;i < text.Length;i++)
            {
                // The same message object is reused for every frame. Bytes left over from an
                // earlier, longer frame lie beyond Len.
                _msg.Data[1 + writeIndex] = (byte)text[i];
                writeIndex++;
                if(writeIndex >= 7 || i == text.Length - 1)
                {
                    _msg.Len = (byte)(1 + writeIndex);

                    // Because we're looping several sendings which are processed in real-time, it's possible that we're so enamored with updating text
                    // and things that we're no longer sending commands (even if we're sending the command immediately following the previous one).

                    // Ignore the first message because we need the response immediately if possible.
                    if (firstMessage)
                    {
                        firstMessage = false;
                    }
                    else
                    {
                        // We need to delay between messages.
                        _loopTimer.Restart();
                        // A 50 ms busy wait between frames keeps draining incoming CAN traffic so
                        // replies are not lost. It blocks the UI thread for 50 ms per extra frame.
                        while(_loopTimer.ElapsedMilliseconds < 50)
                        {
                            UpdateCAN();
                        }
                        _loopTimer.Stop();
                    }

                    int tries;
                    for (tries = 0; tries < 3; tries++)
                    {
                        if (Connect.TransmitMessage(_msg))
                        {
                            break;
                        }
                    }
                    // tries reaches 3 only when all three attempts failed. The rest of the string
                    // is then abandoned.
                    if (tries == 3)
                    {
                        AddMessage("Error sending CAN messages.");
                        return;
                    }
                    else if (tries > 0)
                    {
                        // tries is the index of the successful attempt, so success on the second
                        // attempt gives tries 1 and logs "Send Tries: 2".
                        AddMessage("Send Tries: {0}", tries + 1);
                    }

                    writeIndex = 0;
                }
            }
        }

        private void requestButton_Click(object sender, EventArgs e)
        {
            // Send a list of commands used to query all of the controls.
            commandList.Add("get ip");
            // The replies come back as NAME=value lines, which ProcessReceivedString copies into
            // the fields.
            commandList.Add("get wlan");
        }

        private void UpdateCommand()
        {
            // Sends at most one entry per tick, and only when commandDelay has passed since the
            // previous send.
            if(commandList.Count == 0)
            {
                return;
            }

            if(commandTimer.ElapsedMilliseconds < commandDelay)
            {
                return;
            }

            string text = commandList[0];

            // Some commands are structured differently and require special handling.
            switch(text)
            {
                case "enableconfig":
                {
                    SendConfigMode(true);
                    break;
                }

                case "disableconfig":
                {
                    SendConfigMode(false);
                    break;
                }

                default:
                {
                    SendCanString(text);
                    break;
                }
            }

            // The entry is removed whether or not the transmit succeeded, and the returned results
            // are not checked.
            commandList.RemoveAt(0);
            commandTimer.Restart();
        }

        private void UpdateSend()
        {
        }

        private bool SendConfigMode(bool enabled)
        {
            TCLightMsg _msg = new TCLightMsg();
            _msg.ID = CAN.commandID;     // GENERIC USERID.
            _msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;

            if(enabled)
            {
                // Enter config mode.
                _msg.Len = 8;
                // The enable frame is a fixed 8-byte sequence. The disable frame is the single
                // byte 16.
                _msg.Data[0] = (byte)228; // CMD_ENTER_CONFIG_MODE
                _msg.Data[1] = (byte)219;
                _msg.Data[2] = (byte)158;
                _msg.Data[3] = (byte)226;
                _msg.Data[4] = (byte)213;
                _msg.Data[5] = (byte)150;
                _msg.Data[6] = (byte)204;
                _msg.Data[7] = (byte)103;
            }
            else
            {
                _msg.Len = 1;
                _msg.Data[0] = (byte)16; // CMD_EXIT_CONFIG_MODE
            }

            // Returns whether the transmit call reported success.
            return Connect.TransmitMessage(_msg);
        }

        /// <summary>
        /// Converts the given value to a text value to display to the user.
        /// </summary>
        private string ConvertJoinToText(int joinMode)
        {
            // Codes with no case here, such as 3, 5, 6, 8 and 9, return "???", which the Shown
            // loop uses to skip them.
            switch (joinMode)
            {
                case 0:
                    return "MANUAL";

                case 1:
                    return "JOIN";

                case 2:
                    return "ANY";

                case 4:
                    return "ADHOC";

                case 7:
                    return "SOFTAP";
            }

            return "???";
        }

        /// <summary>
        /// Converts the given text to a value to send to the device.
        /// </summary>
        private int ConvertTextToJoin(string text)
        {
            text = text.ToUpper();      // Ensure we're analyzing correct strings.
            // Reverse lookup over codes 0 to 7. For example, "softap" becomes SOFTAP and returns
            // 7. Unknown text returns 0.
            for (int i = 0; i < 8; i++)
            {
                if (ConvertJoinToText(i) == text)
                {
                    return i;
                }
            }
            return 0;       // Default to none.
        }

        /// <summary>
        /// Converts the given value to a text value to display to the user.
        /// </summary>
        private string ConvertAuthToText(int authMode)
        {
            switch (authMode)
            {
                case 0:
                    return "OPEN";

                case 1:
                    return "WEP";

                case 2:
                    return "WPA2";

                case 3:
                    return "WPA1";

                case 4:
                    return "MIXED";

                case 5:
                    return "ADHOC";

                case 6:
                    return "PEAP";

                case 7:
                    return "ANY";

                case 8:
                    return "WEP64";
            }

            return "???";
        }

        /// <summary>
        /// Converts the given text to a value to send to the device.
        /// </summary>
        private int ConvertTextToAuth(string text)
        {
            text = text.ToUpper();      // Ensure we're analyzing correct strings.
            // Codes 0 to 8 cover every auth name. Unknown text returns 0, which is OPEN.
            for (int i = 0; i < 9; i++)
            {
                if (ConvertAuthToText(i) == text)
                {
                    return i;
                }
            }
            return 0;       // Default to none.
        }

        /// <summary>
        /// Converts the given value to a text value to display to the user.
        /// </summary>
        private string ConvertDhcpToText(int dhcpMode)
        {
            switch (dhcpMode)
            {
                case 0:
                    return "OFF";

                case 1:
                    return "ON";

                case 2:
                    return "AUTOIP";

                case 3:
                    return "CACHE";

                case 4:
                    return "SERVER";
            }

            return "???";
        }

        /// <summary>
        /// Converts the given text to a value to send to the device.
        /// </summary>
        private int ConvertTextToDhcp(string text)
        {
            text = text.ToUpper();      // Ensure we're analyzing correct strings.
            // Codes 0 to 4 cover every DHCP name. Unknown text returns 0, which is OFF.
            for (int i = 0; i < 5; i++)
            {
                if (ConvertDhcpToText(i) == text)
                {
                    return i;
                }
            }
            return 0;       // Default to none.
        }

        private void writeSettingsButton_Click(object sender, EventArgs e)
        {
            // Queues 12 commands, or 14 when the module is not WCBI577, sent 500 ms apart. Text
            // boxes are sent verbatim even when disabled. Combo selections are converted back to
            // their numeric codes.
            commandList.Add(String.Format("set ip address {0}", ipAddressTextBox.Text));
            commandList.Add(String.Format("set ip localport {0}", portTextBox.Text));
            commandList.Add(String.Format("set ip netmask {0}", netMaskTextBox.Text));
            commandList.Add(String.Format("set ip gateway {0}", gatewayTextBox.Text));
            commandList.Add(String.Format("set ip dhcp {0}", ConvertTextToDhcp((string)dhcpComboBox.SelectedItem)));
            commandList.Add(String.Format("set wlan ssid {0}", ssidTextBox.Text));
            commandList.Add(String.Format("set wlan join {0}", ConvertTextToJoin((string)joinComboBox.SelectedItem)));
            commandList.Add(String.Format("set wlan auth {0}", ConvertTextToAuth((string)authComboBox.SelectedItem)));
            commandList.Add(String.Format("set wlan number {0}", keyNumberTextBox.Text));
            commandList.Add(String.Format("set wlan key {0}", keyTextBox.Text));
            commandList.Add(String.Format("set wlan phrase {0}", phraseTextBox.Text));
            if(moduleID != ModuleID.WCBI577)
            {
                commandList.Add(String.Format("set apmode ssid {0}", ssidTextBox.Text));
                commandList.Add(String.Format("set apmode passphrase {0}", phraseTextBox.Text));
            }
            // "save" goes last so it follows every set command.
            commandList.Add("save");
        }

        private void rebootButton_Click(object sender, EventArgs e)
        {
            // "save" is queued ahead of "reboot".
            commandList.Add("save");
            commandList.Add("reboot");
        }

        private void setBaud9600_Click(object sender, EventArgs e)
        {
            // The three Set BAUD buttons pass 0, 1 and 2 in button order. The frame is sent at
            // once, outside the command queue.
            SetBaudRate(0);
        }

        private void setBaud115_Click(object sender, EventArgs e)
        {
            SetBaudRate(1);
        }

        private void setBaud500_Click(object sender, EventArgs e)
        {
            SetBaudRate(2);
        }

        private bool SetBaudRate(int value)
        {
            TCLightMsg _msg = new TCLightMsg();
            _msg.ID = CAN.commandID;     // GENERIC USERID.
            _msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
            // A two-byte frame: the command byte, then the button's value.
            _msg.Len = 2;

            _msg.Data[0] = (byte)17; // CMD_BAUD_RATE
            _msg.Data[1] = (byte)value;

            return Connect.TransmitMessage(_msg);
        }

        private void configureBaud115_Click(object sender, EventArgs e)
        {
            // These four commands are queued in order and sent 500 ms apart. This button is only
            // enabled while highSpeedMode is false.
            commandList.Add("set uart baud 115200");
            commandList.Add("set uart flow 0x01");      // Set "hardware flow control" to reduce the chance of losing data at high speed.
            commandList.Add("save");
            commandList.Add("reboot");
        }

        private void configureBaud500_Click(object sender, EventArgs e)
        {
            // Same sequence as the 115.2K button. It is only enabled while highSpeedMode is true.
            commandList.Add("set uart raw 500000");
            commandList.Add("set uart flow 0x01");      // Set "hardware flow control" to reduce the chance of losing data at high speed.
            commandList.Add("save");
            commandList.Add("reboot");
        }

        private void AutoConfigure(bool joinMode)
        {
            // Both modes share the address, mask, gateway, SSID and port values. Only the DHCP,
            // join and auth choices differ. Hotspot mode leaves the key number box unchanged.
            ipAddressTextBox.Text = "1.2.3.4";
            netMaskTextBox.Text = "255.255.255.0";
            gatewayTextBox.Text = "0.0.0.0";
            ssidTextBox.Text = "WICD";

            if(joinMode)
            {
                // We want to CONNECT to a "JOIN" device.
                dhcpComboBox.SelectedItem = "ON";
                joinComboBox.SelectedItem = "JOIN";
                // Setting Text on a drop-down list picks the item with that text.
                authComboBox.Text = "WEP";
                keyNumberTextBox.Text = "1";
            }
            else
            {
                // We want the wireless module to be a hotspot so other devices can connect to it.
                dhcpComboBox.SelectedItem = "SERVER";
                joinComboBox.SelectedItem = "SOFTAP";
                authComboBox.Text = "WPA2";
            }

            portTextBox.Text = "42360";

            // Programmatic selection does not raise SelectionChangeCommitted, so the enable states
            // are refreshed here.
            UpdateAuthEnable();
        }

        private void ModuleWICDForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping the timer ends polling and sending once the form closes.
            updateTimer.Stop();
            updateTimer = null;
        }

        private void UpdateAuthEnable()
        {
            // ANY enables all three boxes, WEP and WEP64 enable the key and key number, and WPA1
            // and WPA2 enable only the phrase. OPEN, MIXED, ADHOC and PEAP disable all three.
            switch (authComboBox.Text)
            {
                case "ANY":
                    {
                        phraseTextBox.Enabled = true;
                        keyNumberTextBox.Enabled = true;
                        keyTextBox.Enabled = true;
                        break;
                    }

                case "WEP":
                case "WEP64":
                    {
                        phraseTextBox.Enabled = false;
                        keyNumberTextBox.Enabled = true;
                        keyTextBox.Enabled = true;
                        break;
                    }

                case "WPA1":
                case "WPA2":
                    {
                        phraseTextBox.Enabled = true;
                        keyNumberTextBox.Enabled = false;
                        keyTextBox.Enabled = false;
                        break;
                    }

                default:
                    {
                        phraseTextBox.Enabled = false;
                        keyNumberTextBox.Enabled = false;
                        keyTextBox.Enabled = false;
                        break;
                    }
            }
        }

        private void authComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Raised only by user selection. Changes made in code call UpdateAuthEnable
            // themselves.
            UpdateAuthEnable();
        }
    }
}
