using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

namespace CANcreate {
    /// <summary>
    /// Dialog for module bluetooth.
    /// </summary>
    public partial class ModuleBluetoothForm : Form {
        private Timer timer; // Periodic timer.
        private Stopwatch stopwatch; // Overall stopwatch.
        List<Byte> receiveBuffer = new List<Byte>(); // Buffer for received serial data.
        private double lastAppendTime; // Time of last UART receive append.
        private int statusMessageCounter; // Counter for number of status messages received.

        /// <summary>
        /// Constructor. Initializes all components.
        /// </summary>
        public ModuleBluetoothForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Handle the Shown event of the dialog.
        /// </summary>
        private void ModuleBluetoothForm_Shown(object sender, EventArgs e) {
            // The CAN connection is opened only if it is not already open, and the main form's
            // indicators are refreshed to match.
            if(!Connect.active) {
                Connect.Toggle();
                Program.mainForm.UpdateConnectIndicators();
            }

            timer = new Timer();
            timer.Interval = 10;
            timer.Tick += timer_Tick;
            timer.Start();

            stopwatch = new Stopwatch();
            stopwatch.Start();

            AddMessage("Ready.");
        }

        /// <summary>
        /// Handle the Tick event of the periodic timer.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e) {
            TCLightMsg msg;
            // Each tick reads at most one queued message.
            bool msgAvailable = Connect.ReceiveMessage(out msg, QueueType.Bluetooth);
            if(msgAvailable) {
                if(showReceivedMessages.Checked) {
                    ShowMessage(msg);
                }
                ProcessMessage(msg);
            }

            // If there is data in the received UART buffer, and 500ms passed since the last received character,
            // output the received command.
            if(receiveBuffer.Count > 0) {
                // This flushes replies that never end in a newline, once 500 ms pass with no new
                // byte.
                if(stopwatch.Elapsed.TotalMilliseconds - lastAppendTime > 500) {
                    ShowReceivedCommand();
                }
            }
        }

        /// <summary>
        /// Show a received command from the UART.
        /// </summary>
        void ShowReceivedCommand() {
            // This can be reached from both the newline path and the timer, so an empty buffer
            // produces no line.
            if(receiveBuffer.Count == 0) { return; }

            // Show ASCII first.
            StringBuilder builder = new StringBuilder();

            builder.Append("Received: \"");
            for(int index = 0; index < receiveBuffer.Count; index++) {
                byte b = receiveBuffer[index];

                // CR and LF are dropped from the text view only; the hex view below still shows
                // every byte.
                if(b == '\n') { continue; }
                if(b == '\r') { continue; }
                // Control bytes and bytes above 127 show as '?', so the text view has one
                // character per kept byte.
                if((b < 32) || (b > 127)) {
                    builder.Append('?');
                }
                else {
                    builder.Append((char)b);
                }
            }

            // Then show hex.
            builder.Append("\"  ");
            for(int index = 0; index < receiveBuffer.Count; index++) {
                byte b = receiveBuffer[index];
                builder.AppendFormat(" {0:X2}", b);
            }

            AddMessage(builder.ToString());
            // The buffer is cleared after display so the next reply starts a new line.
            receiveBuffer.Clear();
        }

        /// <summary>
        /// Add a message to the list box.
        /// </summary>
        private void AddMessage(String format, params Object[] args) {
            AddMessage(String.Format(format, args));
        }

        /// <summary>
        /// Add a message to the list box.
        /// </summary>
        private void AddMessage(String text) {
            messageListBox.Items.Add(text);
            // Selecting the last item scrolls it into view, and clearing the selection removes the
            // highlight.
            messageListBox.SelectedIndex = messageListBox.Items.Count - 1; // Scroll to the new message.
            messageListBox.SelectedIndex = -1; // Unselect.
        }

        /// <summary>
        /// Handle the form's closing event.
        /// </summary>
        private void ModuleBluetoothForm_FormClosing(object sender, FormClosingEventArgs e) {
            // The timer is stopped before the queue is closed, so no tick reads a closed queue.
            // The null checks cover a close before Shown has run.
            if(timer != null) {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }

            if(stopwatch != null) {
                stopwatch.Stop();
                stopwatch = null;
            }

            // Close the queue.
            MessageQueue.CloseQueue(QueueType.Bluetooth);
        }

        /// <summary>
        /// Interrogate the module.
        /// </summary>
        private void interrogateButton_Click(object sender, EventArgs e) {
            AddMessage("");

            if(!CAN.InterrogateModule()) {
                AddMessage("Unable to interrogate module!");
                return;
            }

            string text = string.Format("Module interrogated as: {0}", CAN.GetModuleDescription());
            AddMessage(text);
        }

        /// <summary>
        /// Show a raw CAN message.
        /// </summary>
        private void ShowMessage(TCLightMsg msg) {
            StringBuilder text = new StringBuilder();

            // The ID is shown as 8 hex digits and the length in decimal, for example "000001AB - 2
            // - 0A FF".
            text.AppendFormat("{0:X8} - {1}", msg.ID, msg.Len);
            for(int index = 0; index < msg.Len; index++) {
                if(index == 0) {
                    text.Append(" - ");
                }
                else {
                    text.Append(" ");
                }

                text.AppendFormat("{0:X2}", msg.Data[index]);
            }

            AddMessage(text.ToString());
        }

        /// <summary>
        /// Process a command from the module.
        /// </summary>
        private void ProcessMessage(TCLightMsg msg) {
            // Only messages with this exact ID are decoded. Any other message is ignored here,
            // though it is still listed raw when "Show Received Messages" is checked.
            if(msg.ID != CAN.commandID) { return; }

            if(msg.Data[0] == (byte)'R') {
                // UART data message.
                int len = msg.Data[1];
                for(int index = 0; index < len; index++) {
                    byte b = msg.Data[2 + index];

                    receiveBuffer.Add(b);

                    // A newline flushes the buffer at once, and the newline itself goes into the
                    // hex dump. Any other byte restarts the 500 ms quiet period checked in
                    // timer_Tick.
                    if(b == '\n') {
                        ShowReceivedCommand();
                    }
                    else {
                        lastAppendTime = stopwatch.Elapsed.TotalMilliseconds;
                    }
                }
            }

            // Status message.
            if(msg.Data[0] == (byte)'S') {
                statusMessageCounter++;
                statusCountTextBox.Text = statusMessageCounter.ToString();
                // Status byte 1 uses bit 5 for connected and bit 6 for paused; other bits are
                // ignored.
                connectedCheckBox.Checked = ((msg.Data[1] & (1 << 5)) != 0);
                pausedCheckBox.Checked = ((msg.Data[1] & (1 << 6)) != 0);
                debugTextBox.Text = msg.Data[2].ToString();
                listenCanFlagsTextBox.Text = msg.Data[3].ToString("X2");

                StringBuilder builder = new StringBuilder();
                // Bit 0 of the flags byte means Enabled and bit 1 means Available. If neither is
                // set, the label text is empty.
                if((msg.Data[3] & (1 << 0)) != 0) {
                    builder.Append("Enabled  ");
                }
                if((msg.Data[3] & (1 << 1)) != 0) {
                    builder.Append("Available  ");
                }

                // The label is written only when its text changes, so repeated identical status
                // messages leave it alone.
                if(listenFlagsLabel.Text != builder.ToString()) {
                    listenFlagsLabel.Text = builder.ToString();
                }

                // The listen ID is little-endian in bytes 4 to 7. For example, bytes 78 56 34 12
                // give 0x12345678, shown as "12345678".
                UInt32 listenCanID = ((UInt32)msg.Data[4] << 0);
                listenCanID |= ((UInt32)msg.Data[5] << 8);
                listenCanID |= ((UInt32)msg.Data[6] << 16);
                listenCanID |= ((UInt32)msg.Data[7] << 24);
                listenCanIDTextBox.Text = string.Format("{0:X8}", listenCanID);
            }
        }

        /// <summary>
        /// Send a command to the module.
        /// </summary>
        private void sendCommandButton_Click(object sender, EventArgs e) {
            SendCommand();
        }

        /// <summary>
        /// Handle keydown in the command text box.
        /// </summary>
        private void commandTextBox_KeyDown(object sender, KeyEventArgs e) {
            if(e.KeyCode == Keys.Return) {
                // Send the command.
                SendCommand();
            }
        }

        /// <summary>
        /// Send a command to the UART.
        /// </summary>
        private void SendCommand() {
            String text = commandTextBox.Text;
            AddMessage("Sent: \"{0}\"", text);

            // CR LF is appended here. The Command Mode checkbox sets the first argument, while the
            // fixed command buttons always pass true.
            CAN.WriteUart(commandMode.Checked, text + "\r\n");
        }

        /// <summary>
        /// Issue the reset command.
        /// </summary>
        private void resetButton_Click(object sender, EventArgs e) {
            CAN.WriteUart(true, "AT+RESET\r\n");
        }

        /// <summary>
        /// Issue the version command.
        /// </summary>
        private void versionButton_Click(object sender, EventArgs e) {
            CAN.WriteUart(true, "AT+VERSION?\r\n");
        }

        /// <summary>
        /// Issue name query.
        /// </summary>
        private void nameButton_Click(object sender, EventArgs e) {
            CAN.WriteUart(true, "AT+NAME?\r\n");
        }

        /// <summary>
        /// Issue command to disconnect.
        /// </summary>
        private void disconnectButton_Click(object sender, EventArgs e) {
            CAN.WriteUart(true, "AT+DISCON=1\r\n");
        }

        /// <summary>
        /// Issue command to save values.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e) {
            CAN.WriteUart(true, "AT+SAVE=1\r\n");
        }

        /// <summary>
        /// Issue command to set name.
        /// </summary>
        private void setNameButton_Click(object sender, EventArgs e) {
            // The name is inserted into the command exactly as typed.
            CAN.WriteUart(true, string.Format("AT+NAME={0}\r\n", nameTextBox.Text));
        }

        /// <summary>
        /// Issue command to get data mode parser.
        /// </summary>
        private void dataModeButton_Click(object sender, EventArgs e) {
            CAN.WriteUart(true, "AT+DATAMODE?\r\n");
        }

        /// <summary>
        /// Issue command to set data mode parser.
        /// </summary>
        private void setDataModeButton_Click(object sender, EventArgs e) {
            CAN.WriteUart(true, string.Format("AT+DATAMODE={0}\r\n", dataModeTextBox.Text));
        }

        /// <summary>
        /// Turn on debug mode to allow monitoring of UART and Bluetooth.
        /// </summary>
        private void enableDebugButton_Click(object sender, EventArgs e) {
            CAN.EnableDebugMode(true);
        }
    }
}
