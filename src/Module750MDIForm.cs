/*
 * Drives a test module over CAN from a Windows Forms window. Each button builds an 8-byte frame
 * whose first byte selects a command and sends it to CAN.commandID with Connect.TransmitMessage.
 * Some handlers then poll Connect.ReceiveMessage on the ProgramForm queue for up to 250 ms,
 * waiting for a reply whose first byte matches. Results go to a list box capped at 128 lines and,
 * through Global.WriteLog, to the log file. While the checkbox is checked, a 100 ms timer keeps
 * the time, date and weekday fields in step with the local clock. The timers are created on Shown
 * and disposed on FormClosing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CANcreate
{
    public partial class Module750MDIForm : Form
    {
        /// <summary>
        /// Only builds the controls. The timers, the connection and the first clock fill all wait
        /// for Shown.
        /// </summary>
        public Module750MDIForm()
        {
            InitializeComponent();
        }

        private void Module750MDIForm_Shown(object sender, EventArgs e)
        {

            // The timers are created here rather than in the designer, so FormClosing must stop
            // and dispose them.
            updateTimer = new Timer();
            updateTimer.Interval = 20;
            updateTimer.Tick += new EventHandler(updateTimer_Tick);
            updateTimer.Start();

            slowTimer = new Timer();
            slowTimer.Interval = 100;
            slowTimer.Tick += new EventHandler(slowTimer_Tick);
            slowTimer.Start();

            // Init runs only when no connection is active, so a window opened again reuses the
            // live connection.
            if (!Connect.active)
            {
                Connect.Init();
            }

            // Gives the combo a selection before SetToCurrentTime, which changes it only when the
            // checkbox is checked.
            weekdayComboBox.SelectedIndex = 0;
            SetToCurrentTime();
            // The checkbox starts checked in the designer, so the manual time fields start
            // disabled.
            UpdateEnables();

            // These banner lines mark the start of each window session in the shared log file.
            Global.WriteLog("----------------------------------------------------------");
            Global.WriteLog("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
            Global.WriteLog("----------------------------------------------------------");
            Global.WriteLog("CANcreate 750MDI Window Opened");
            Global.WriteLog("Computer: {0}", System.Environment.MachineName);
            Global.WriteLog("User: {0}", System.Environment.UserName);
            Global.WriteLog("CANcreate: {0}", Global.GetVersionString(true));

            AddMessage("Ready.");
        }

        /// <summary>
        /// SetToCurrentTime returns early when the checkbox is unchecked, so hand-entered values
        /// are not overwritten.
        /// </summary>
        private void slowTimer_Tick(object sender, EventArgs e)
        {
            SetToCurrentTime();
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// A null text is dropped before it reaches either the log or the list.
        /// </summary>
        private void AddMessageAndLog(string text)
        {
            if (text == null)
            {
                return;
            }
            Global.WriteLog(text);
            AddMessage(text);
        }
        private void AddMessageAndLog(string format, params object[] args)
        {
            AddMessageAndLog(string.Format(format, args));
        }
        /// <summary>
        /// Writes to the log only; nothing appears on screen.
        /// </summary>
        private void AddLogMessage(string text)
        {
            Global.WriteLog(text);
        }
        private void AddLogMessage(string format, params object[] args)
        {
            AddLogMessage(string.Format(format, args));
        }
        /// <summary>
        /// Because of the Conditional attribute, calls and their argument evaluation are removed
        /// from builds without DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugMessage(string format, params object[] args)
        {
            AddMessage("DEBUG: " + string.Format(format, args));
        }
        private void AddMessage(string text)
        {
            if (text == null)
            {
                return;
            }
            messageBox.Items.Add(text);

            // The list holds at most 128 entries; adding the 129th removes the oldest.
            if (messageBox.Items.Count > 128)
            {
                messageBox.Items.RemoveAt(0);
            }

            // Selecting the last item scrolls it into view, and clearing the selection afterwards
            // leaves no highlight.
            messageBox.SelectedIndex = messageBox.Items.Count - 1;
            messageBox.SelectedIndex = -1;
        }
        private void AddMessage(string format, params object[] args)
        {
            AddMessage(string.Format(format, args));
        }

        private void interrogateButton_Click(object sender, EventArgs e)
        {
            // A blank entry separates this action's output from earlier messages.
            AddMessage(" ");
            if (!CAN.InterrogateModule())
            {
                AddMessage("Unable to interrogate module!");
                return;
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Module Interrogated As: {0}", CAN.GetModuleDescription());
            AddMessageAndLog(sb.ToString());
        }

        private void readSerialButton_Click(object sender, EventArgs e)
        {
            AddMessage(" ");
            string text;
            if (!CAN.ReadSerialNumber(out text, -1))
            {
                AddMessage("Unable to read serial number!");
                return;
            }
            // Filling the box lets the value be edited and written back with writeSerialButton.
            serialNumberTextBox.Text = text;
            AddMessageAndLog("Serial number read as: {0}", text);
        }

        private void writeSerialButton_Click(object sender, EventArgs e)
        {
            // The text is passed on unchecked; CAN.WriteSerialNumber decides whether it is
            // accepted.
            string text = serialNumberTextBox.Text;
            AddMessage(" ");
            if (!CAN.WriteSerialNumber(text))
            {
                AddMessage("Unable to write serial number!");
                return;
            }
            AddMessageAndLog("Serial number written as: {0}", text);
        }

        private void useCurrentCheckBox_Click(object sender, EventArgs e)
        {
            UpdateEnables();
        }
        private void UpdateEnables()
        {
            timeTextBox.Enabled = !useCurrentCheckBox.Checked;
            dateTextBox.Enabled = !useCurrentCheckBox.Checked;
            weekdayComboBox.Enabled = !useCurrentCheckBox.Checked;
        }

        private void SetToCurrentTime()
        {
            if (!useCurrentCheckBox.Checked)
            {
                return;
            }
            DateTime now = DateTime.Now;
            string text;
            // Gives an unpadded hour, e.g. 9:05:07, which writeTimeButton_Click splits on ':' into
            // three fields.
            text = string.Format("{0}:{1:00}:{2:00}", now.Hour, now.Minute, now.Second);
            // Comparing first avoids rewriting the text, and resetting the edit box, on every 100
            // ms tick.
            if (timeTextBox.Text != text) timeTextBox.Text = text;

            // Gives month-day-year, e.g. 3-7-2026, in the order writeTimeButton_Click reads back
            // after splitting on '-'.
            text = string.Format("{0}-{1}-{2}", now.Month, now.Day, now.Year);
            if (dateTextBox.Text != text) dateTextBox.Text = text;

            // DayOfWeek runs from Sunday = 0 to Saturday = 6, the same order as the combo items;
            // the clamp keeps the index in range.
            int ind = Global.Clamp((int)now.DayOfWeek, 0, 6);
            if (weekdayComboBox.SelectedIndex != ind) weekdayComboBox.SelectedIndex = ind;
        }

        /// <summary>
        /// Setting each timer to null after disposal makes a second closing pass skip it.
        /// </summary>
        private void Module750MDIForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (updateTimer != null)
            {
                updateTimer.Stop();
                updateTimer.Dispose();
                updateTimer = null;
            }
            if (slowTimer != null)
            {
                slowTimer.Stop();
                slowTimer.Dispose();
                slowTimer = null;
            }
        }

        private void readTimeButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[8];
            // The request frame is 0x40 followed by seven zero bytes.
            buffer[0] = 0x40;
            AddMessage("");
            Connect.TransmitMessage(1, CAN.commandID, 8, buffer);

            TCLightMsg msg = new TCLightMsg();
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Busy-waits on the UI thread for up to 250 ms. Frames with another ID or another
            // first byte are taken off the queue and discarded.
            do
            {
                if (sw.ElapsedMilliseconds > 250)
                {
                    AddMessage("Time out reading time!");
                    sw.Stop();
                    return;
                }
            } while (!Connect.ReceiveMessage(out msg, QueueType.ProgramForm) || (msg.ID != CAN.commandID || msg.Data[0] != 0x40));
            sw.Stop();
            AddMessageAndLog("Module time read:");
            // Reply layout: Data[1] is years after 2000, Data[2] the month, Data[3] the day,
            // Data[4..6] hour, minute and second, and Data[7] the weekday. For example, Data[1] =
            // 26 shows as 2026.
            AddMessageAndLog("Date: {0:00}/{1:00}/{2:0000} {3}", msg.Data[2], msg.Data[3], msg.Data[1] + 2000, Global.GetWeekdayText(msg.Data[7]));
            AddMessageAndLog("Time: {0:00}:{1:00}:{2:00}", msg.Data[4], msg.Data[5], msg.Data[6]);
        }

        private void writeTimeButton_Click(object sender, EventArgs e)
        {
            // Every value is overwritten before the frame is sent, since both splits must yield
            // three fields to reach the transmit.
            int year = 2026;
            int month = 1;
            int day = 1;
            int hour = 0;
            int minute = 0;
            int second = 0;
            int wday = 0;

            string[] fields;
            fields = timeTextBox.Text.Split(new[] { ':' });
            if (fields.Length != 3)
            {
                AddMessage("Time in invalid format!");
                return;
            }
            hour = Global.Atoi(fields[0]);
            minute = Global.Atoi(fields[1]);
            second = Global.Atoi(fields[2]);

            fields = dateTextBox.Text.Split(new[] { '-' });
            if (fields.Length != 3)
            {
                AddMessage("Date in invalid format!");
                return;
            }
            month = Global.Atoi(fields[0]);
            day = Global.Atoi(fields[1]);
            year = Global.Atoi(fields[2]);
            wday = weekdayComboBox.SelectedIndex;

            // The frame mirrors the read reply with 0x41 in front. Each byte cast keeps only the
            // low 8 bits, e.g. year 2026 becomes 26.
            Connect.TransmitMessage(1, CAN.commandID, 8, new byte[] { 0x41, (byte)(year - 2000), (byte)month, (byte)day, (byte)hour, (byte)minute, (byte)second, (byte)wday });
            AddMessage("");
            AddMessage("Set time command sent.");
            // Nothing is awaited, so the log records what was sent, not what the module accepted.
            AddLogMessage("Time set to: {0} {1} {2}", timeTextBox.Text, dateTextBox.Text, weekdayComboBox.Text);
        }

        private void testTouchButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[8];
            buffer[0] = 0x42;
            // This is a one-way command; no reply is read.
            Connect.TransmitMessage(1, CAN.commandID, 8, buffer);
            AddMessage("");
            AddMessageAndLog("Touch screen verification command sent.");
        }

        private void openLogFileMenuItem_Click(object sender, EventArgs e)
        {
            Global.ShowFile(Settings.logFileName, false);
        }

        private void openSetClockButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[8];
            buffer[0] = 0x43;
            Connect.TransmitMessage(1, CAN.commandID, 8, buffer);
            AddMessage("");
            AddMessageAndLog("Open set clock command sent.");
        }

        private void testUsbButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[8];
            buffer[0] = 0x44;
            AddMessage("");
            // The request carries 0x44, but the loop waits for a reply whose first byte is 0x45.
            Connect.TransmitMessage(1, CAN.commandID, 8, buffer);

            TCLightMsg msg = new TCLightMsg();
            Stopwatch sw = new Stopwatch();
            sw.Start();
            do
            {
                if (sw.ElapsedMilliseconds > 250)
                {
                    AddMessageAndLog("Time out reading usb test!");
                    sw.Stop();
                    return;
                }
            } while (!Connect.ReceiveMessage(out msg, QueueType.ProgramForm) || (msg.ID != CAN.commandID || msg.Data[0] != 0x45));
            sw.Stop();
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < 8; i++)
            {
                // Bytes 1..7 are clamped into 32..127 before becoming characters, so 0x0A shows as
                // a space and 0xC8 as character 127.
                sb.Append((char)Global.Clamp(msg.Data[i], 32, 127));
            }
            AddMessageAndLog("Module USB test.txt Read: \"{0}\"", sb.ToString());
        }

        /// <summary>
        /// The reply spans several frames, each starting with 0x47. The upper nibble of Data[1]
        /// gives the frame count, e.g. 0x30 means 3 frames, or up to 18 characters.
        /// </summary>
        private void readPiSerialButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[8];
            buffer[0] = 0x46;
            AddMessage("");
            Connect.TransmitMessage(1, CAN.commandID, 8, buffer);

            TCLightMsg msg = new TCLightMsg();
            Stopwatch sw = new Stopwatch();
            sw.Start();
            List<TCLightMsg> msgs = new List<TCLightMsg>();
            int len = 0;
            do
            {
                if (sw.ElapsedMilliseconds > 250)
                {
                    AddMessageAndLog("Time out reading Pi Serial Numberr!");
                    sw.Stop();
                    return;
                }
                if (Connect.ReceiveMessage(out msg, QueueType.ProgramForm))
                {
                    if (msg.ID == CAN.commandID)
                    {
                        if (msg.Data[0] == 0x47)
                        {
                            msgs.Add(msg);
                            // The count is re-read from each frame. A count of 0 ends the loop
                            // after the first frame, since 1 >= 0.
                            len = msg.Data[1] >> 4;
                            if (msgs.Count >= len)
                            {
                                break;
                            }
                        }
                    }
                }
            } while (true);
            StringBuilder sb = new StringBuilder();
            for (int j = 0; j < msgs.Count; j++)
            {
                msg = msgs[j];
                // Each frame carries up to six characters in Data[2..7]. The first byte outside
                // 32..127 ends that frame's part, and the next frame continues the text,
                // uppercased.
                for (int i = 0; i < 6; i++)
                {
                    char c = (char)msg.Data[2 + i];
                    if (c < 32 || c > 127)
                    {
                        break;
                    }
                    c = Char.ToUpperInvariant(c);
                    sb.Append(c);
                }
            }
            AddMessageAndLog("Read Pi Serial Number: \"{0}\"", sb.ToString());
            // On timeout the method returns earlier, so the box keeps its old value.
            piSerialNumberTextBox.Text = sb.ToString();
        }

        private void rebootButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[8];
            buffer[0] = 0x48;
            // Sent without an on-screen or log message.
            Connect.TransmitMessage(1, CAN.commandID, 8, buffer);
        }

        private void splashButton_Click(object sender, EventArgs e)
        {
            byte[] buffer = new byte[8];
            buffer[0] = 0x49;
            // Only the command byte is sent; the path shown in label4 is not part of the frame.
            Connect.TransmitMessage(1, CAN.commandID, 8, buffer);
            AddMessage("");
            AddMessage("Update splash command sent. Wait 30 seconds before rebooting.");
        }
    }
}
