/*
 * A test window that sends short text commands over CAN and shows text streamed back one character
 * per frame. A 10 ms timer drains the VPCForm receive queue. Each frame from ID 0x18FFFFFE carries
 * one byte in Data[0], which is added to a buffer. The buffer becomes a list line on a carriage
 * return, or once 100 ms pass with no new character. A tab byte clears the list.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Peak.Can.Basic;

namespace CANcreate
{
    public partial class ModuleBLEForm : Form
    {
        public Timer updateTimer = new Timer();
        public Timer receiveTimer = new Timer();
        /// <summary>
        /// Characters received since the last committed line; filled by ProcessCanMessage and
        /// emptied by CommitText.
        /// </summary>
        StringBuilder textBuilder = new StringBuilder();

        public ModuleBLEForm()
        {
            InitializeComponent();
        }

        private void ModuleBLEForm_Shown(object sender, EventArgs e)
        {
            updateTimer.Interval = 10;
            updateTimer.Tick += updateTimer_Tick;
            updateTimer.Start();

            receiveTimer.Interval = 100;
            // Not started here; ProcessCanMessage restarts it on each character, so it works as an
            // idle timeout.
            receiveTimer.Tick += receiveTimer_Tick;

            AddMessage("Ready.");
        }

        void AddMessage(string format, params object[] args)
        {
            AddMessage(string.Format(format, args));
        }

        void AddMessage(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return;

            messageListBox.Items.Add(text);

            // Keeps at most 200 lines by dropping the oldest.
            if (messageListBox.Items.Count > 200)
                messageListBox.Items.RemoveAt(0);

            // Selecting the last item scrolls it into view, and clearing the selection afterwards
            // leaves no row highlighted.
            messageListBox.SelectedIndex = messageListBox.Items.Count - 1;
            messageListBox.SelectedIndex = -1;
        }

        void advertiseButton_Click(object sender, EventArgs e)
        {
            SendMessage("ADV");
        }

        void closeButton_Click(object sender, EventArgs e)
        {
            SendMessage("CLOSE");
        }

        void unbondButton_Click(object sender, EventArgs e)
        {
            SendMessage("UNPAIR");
        }

        void SendMessage(string text)
        {
            TCLightMsg msg = new TCLightMsg();
            msg.ID = CAN.commandID;
            msg.Len = 8;
            msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
            // Byte 0 is 0x55, followed by the text's characters and zero padding up to byte 7; for
            // example, "ADV" fills bytes 1–3 and zeroes bytes 4–7.
            msg.Data[0] = 0x55;

            int i = 0;

            for (; i < text.Length; i++)
                msg.Data[1+i] = (byte) text[i];

            for (; i < 7; i++)
                msg.Data[1+i] = 0;

            if (!Connect.TransmitMessage(msg))
                AddMessage("Error: Unable to transmit command!");
        }

        void updateTimer_Tick(object sender, EventArgs e)
        {
            UpdateCan();
        }

        void UpdateCan()
        {
            TCLightMsg received;

            // Drains every queued frame on each tick.
            while (Connect.ReceiveMessage(out received, QueueType.VPCForm))
                ProcessCanMessage(received);
        }

        void ProcessCanMessage(TCLightMsg msg)
        {
            if (msg.ID != 0x18FFFFFE)
                return;

            if (msg.Data[0] == 0x0A)
                return;

            if (msg.Data[0] == 0x0D)
            {
                CommitText();
                return;
            }

            if (msg.Data[0] == 0x09)
            {
                messageListBox.Items.Clear();
                return;
            }

            char c;

            // Control bytes show as '.', and bytes above 127 as '+'.
            if (msg.Data[0] < 32)
                c = '.';
            else if (msg.Data[0] > 127)
                c = '+';
            else
                c = (char) msg.Data[0];

            textBuilder.Append(c);

            // Restarting resets the 100 ms countdown, so a line is committed only after characters
            // stop arriving.
            receiveTimer.Stop();
            receiveTimer.Start();
        }

        void receiveTimer_Tick(object sender, EventArgs e)
        {
            CommitText();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            updateTimer.Stop();
            receiveTimer.Stop();
            updateTimer.Dispose();
            receiveTimer.Dispose();
            base.OnFormClosed(e);
        }

        void CommitText()
        {
            if (textBuilder.Length > 0)
            {
                AddMessage(textBuilder.ToString());
                textBuilder.Clear();
            }

            // Stopping here covers the carriage-return path too, so the idle timer waits until the
            // next character starts it again.
            receiveTimer.Stop();
        }
    }
}
