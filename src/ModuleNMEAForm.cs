/*
 * A Windows Forms tool that talks to one module over an NMEA 2000 CAN connection: it polls a
 * message queue on a 10 ms timer, decodes incoming frames into readable lines, and sends requests
 * and commands built from the text boxes. Incoming frames flow from updateTimer_Tick through
 * UpdateMessage to a decoder chosen by the frame ID. Multi-frame replies are rebuilt in
 * fastPacketBuffer before they are shown. Outgoing multi-frame payloads go through
 * SendMultipacketData. Command Address reuses the NAME bytes saved by the last address claim, so a
 * claim must be received first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Peak.Can.Basic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;

namespace CANcreate
{
    public partial class ModuleNMEAForm : Form
    {
        /// <summary>
        /// Picks the NMEA2000 receive queue; the same value is used to read frames and to close the
        /// queue when the form closes.
        /// </summary>
        private QueueType queueType;

        byte[] nameData = new byte[8];

        /// <summary>
        /// 241 (0xF1) is placed in the low byte of every transmitted ID.
        /// </summary>
        private int toolAddress = 241;

        /// <summary>
        /// Fast-packet reassembly state, shared by every PGN routed to ProcessFastPacket.
        /// lastSequence starts at -1 so the first frame always starts a fresh buffer.
        /// </summary>
        private List<byte> fastPacketBuffer = new List<byte>();
        private int fastPacketCount;
        private int lastSequence = -1;

        public ModuleNMEAForm()
        {
            queueType = CANcreate.QueueType.NMEA2000;

            InitializeComponent();
        }

        private void ModuleNMEAForm_Shown(object sender, EventArgs e)
        {
            if (!Connect.active)
            {
                // Opens the connection only if no other form has, then refreshes the main form's
                // indicators to match.
                Connect.Init();
                Program.mainForm.UpdateConnectIndicators();
            }

            pgnComboBox.Items.Add(new PgnItem("Address Claim", 60928));
            pgnComboBox.Items.Add(new PgnItem("Product Information", 126996));
            pgnComboBox.Items.Add(new PgnItem("Configuration Information", 126998));
            pgnComboBox.Items.Add(new PgnItem("Group Function", 126208));
            pgnComboBox.Items.Add(new PgnItem("Acknowledgment", 59392));
            pgnComboBox.Items.Add(new PgnItem("Request PGN", 59904));
            pgnComboBox.Items.Add(new PgnItem("Request PGN List", 126464));
            pgnComboBox.Items.Add(new PgnItem("Heartbeat", 126993));
            pgnComboBox.Items.Add(new PgnItem("Commanded Address", 65240));
            // Selecting index 0 raises SelectedIndexChanged, which fills pgnTextBox with 60928 as
            // "EE00".
            pgnComboBox.SelectedIndex = 0;

            // The timer is created here rather than in the designer, so FormClosing can stop it
            // only after Shown has run.
            updateTimer = new System.Windows.Forms.Timer();
            updateTimer.Interval = 10;
            updateTimer.Tick += new EventHandler(updateTimer_Tick);
            updateTimer.Start();

            AddMessage("Ready.");
        }

        void updateTimer_Tick(object sender, EventArgs e)
        {
            TCLightMsg msg;

            // Drains every queued frame on each tick, so a burst is handled in one tick instead of
            // one frame per 10 ms.
            while (Connect.ReceiveMessage(out msg, queueType))
            {
                if (showCanMessages.Checked)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("{0:X8} - {1} -", msg.ID, msg.Len);
                    for (int i = 0; i < msg.Len; i++)
                    {
                        sb.AppendFormat(" {0:X2}", msg.Data[i]);
                    }
                    AddMessage(sb.ToString());
                }

                UpdateMessage(msg);
            }
        }

        /// <summary>
        /// Selecting the last item and then clearing the selection scrolls the list to the newest
        /// line without leaving it highlighted. One old line is removed per add, so the list stays
        /// at 500 lines.
        /// </summary>
        public void AddMessage(string text)
        {
            messageListBox.Items.Add(text);
            messageListBox.SelectedIndex = messageListBox.Items.Count - 1;
            messageListBox.SelectedIndex = -1;
            if (messageListBox.Items.Count > 500) messageListBox.Items.RemoveAt(0);
        }

        public void AddMessage(string format, params object[] args)
        {
            AddMessage( string.Format(format, args) );
        }

        private void ModuleNMEAForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MessageQueue.CloseQueue(queueType);
            updateTimer.Stop();
        }

        /// <summary>
        /// Mask 0x03FF0000 keeps ID bits 16–25, and 0x03FFFF00 keeps bits 8–25. Each constant
        /// matches a PGN in the combo box. For example, 0x00EE0000 gives 0xEE00 = 60928 (Address
        /// Claim), and 0x01F01400 gives 0x1F014 = 126996 (Product Information). 0x1F016 is 126998,
        /// 0x1EE00 is 126464, 0x1ED00 is 126208, 0xE800 is 59392, and 0x1F011 is 126993.
        /// </summary>
        private void UpdateMessage(TCLightMsg msg)
        {
            if ((msg.ID & 0x03FF0000) == 0x00EE0000)
                ProcessAddressClaim(msg);
            else if ((msg.ID & 0x03FFFF00) == 0x01F01400)
                ProcessFastPacket(msg);
            else if ((msg.ID & 0x03FFFF00) == 0x01F01600)
                ProcessFastPacket(msg);
            else if ((msg.ID & 0x03FF0000) == 0x01EE0000)
                ProcessFastPacket(msg);
            else if ((msg.ID & 0x03FF0000) == 0x01ED0000)
                ProcessFastPacket(msg);
            else if ((msg.ID & 0x03FF0000) == 0x00E80000)
                ProcessAcknowlegment(msg);
            else if ((msg.ID & 0x03FFFF00) == 0x01F01100)
                ProcessHeartbeat(msg);
        }

        private void ProcessAddressClaim(TCLightMsg msg)
        {
            int i;

            // Keeps all 8 data bytes so commandAddressButton_Click can send them back unchanged.
            for (i = 0; i < 8; i++)
            {
                nameData[i] = msg.Data[i];
            }

            UInt32 serialNumber;

            // The serial number is the low 21 bits: byte 0, byte 1, then only the low 5 bits of
            // byte 2. For example, bytes 34 12 E5 give 0x051234.
            serialNumber = (uint)nameData[0];
            serialNumber |= (uint)nameData[1] << 8;
            serialNumber |= (uint)(nameData[2] & 0x1f) << 16;

            AddMessage("Received address claim from {0:X2}.", msg.ID & 0xFF);

            AddMessage("Device Instance = {0:X2} ({0})", msg.Data[4]);
            AddMessage("System Instance = {0:X2} ({0})", msg.Data[7] & 0x0F);
            AddMessage("Serial Number = {0}", serialNumber);
        }

        private void requestPgnButton_Click(object sender, EventArgs e)
        {
            UInt32 pgn = Global.Hextoi(pgnTextBox.Text);

            int moduleAddress = GetCanAddress();

            TCLightMsg msg = new TCLightMsg();
            msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
            // The module address goes into bits 8–15 and the tool address into the low byte. With
            // module 0x11, the ID is 0x18EA11F1.
            msg.ID = (0x18EA0000 | (UInt32)(toolAddress) | (UInt32)(moduleAddress) << 8);
            msg.Len = 3;
            // The PGN is sent little-endian in three bytes: 126996 (0x1F014) becomes 14 F0 01.
            msg.Data[0] = (byte)(pgn);
            msg.Data[1] = (byte)(pgn >> 8);
            msg.Data[2] = (byte)(pgn >> 16);

            Boolean ok = Connect.TransmitMessage(msg);

            AddMessage("");
            AddMessage("Requesting PGN {0:X6} from address {1:X2}...", (int)pgn, moduleAddress);

            if (!ok)
                AddMessage("Error transmitting request!");
        }

        private int GetCanAddress()
        {
            // The byte cast keeps only the low 8 bits of the parsed value, so the address is
            // always 0–255.
            return (byte)Global.Hextoi(canAddressTextBox.Text);
        }

        private void pgnComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            PgnItem item = pgnComboBox.SelectedItem as PgnItem;
            if (item == null)
                return;

            // X4 is a minimum width, so PGNs above 0xFFFF print five digits, such as "1F014".
            // Global.Hextoi reads this text back.
            pgnTextBox.Text = String.Format("{0:X4}", item.pgn);
        }

        public class PgnItem
        {
            public UInt32 pgn;
            public string description;

            public PgnItem(string description, UInt32 pgn)
            {
                this.pgn = pgn;
                this.description = description;
            }

            public override string ToString()
            {
                return String.Format("{0}  {1:X4}", description, pgn);
            }
        }

        private void ProcessFastPacket(TCLightMsg msg)
        {
            // The top 3 bits of byte 0 are a sequence id and the low 5 bits are the frame number.
            int sequence = (msg.Data[0] & 0xe0) >> 5;
            int framenum = (msg.Data[0] & 0x1F);

            if (framenum == 0)
            {
                // Only frame 0 carries the total byte count, which is kept in the field for the
                // frames that follow.
                fastPacketCount = msg.Data[1];
                AddMessage("Count:{0}", fastPacketCount);
            }

            // A new sequence id or a new frame 0 discards any partial payload.
            if ((sequence != lastSequence) || (framenum == 0))
            {
                lastSequence = sequence;
                fastPacketBuffer.Clear();
            }

            // Frame 0 holds 6 payload bytes (2–7); later frames hold 7 (1–7). Filling stops at the
            // count. For example, a count of 10 takes 6 bytes from frame 0 and 4 from frame 1, and
            // the buffer is then shown.
            if (framenum == 0)
            {
                for (int i = 2; i < 8; i++)
                {
                    if (fastPacketBuffer.Count >= fastPacketCount)
                        break;

                    fastPacketBuffer.Add(msg.Data[i]);
                }
            }
            else
            {
                for (int i = 1; i < 8; i++)
                {
                    if (fastPacketBuffer.Count >= fastPacketCount)
                        break;

                    fastPacketBuffer.Add(msg.Data[i]);
                }
            }

            if (fastPacketBuffer.Count >= fastPacketCount)
            {
                ShowByteBuffer(msg, fastPacketBuffer);
            }
        }

        private void ShowByteBuffer(TCLightMsg msg, List<byte> buffer)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < buffer.Count; i++)
            {
                // When checked, bytes are shown as spaced hex. Otherwise printable ASCII (space to
                // '~') is shown and every other byte becomes '.'.
                if (showBinaryCheckBox.Checked)
                {
                    if (i != 0)
                        sb.Append(' ');

                    sb.AppendFormat("{0:X2}", buffer[i]);
                }
                else
                {
                    char c = (char)(buffer[i]);
                    if (c < ' ' || c > '~')
                        c = '.';
                    sb.Append(c);
                }
            }

            AddMessage("Received {0:X8} - {1} - {2}", msg.ID, buffer.Count, sb.ToString());

        }

        private void ProcessAcknowlegment(TCLightMsg msg)
        {
            // The sender's address is taken from the low byte of the ID.
            int address = (int)msg.ID & 0xFF;

            string text;

            switch (msg.Data[0])
            {
                case 0:
                    text = "Positive";
                    break;
                case 1:
                    text = "Negative";
                    break;
                case 2:
                    text = "Denied";
                    break;
                default:
                    text = String.Format("Status={0:X2}", msg.Data[0]);
                    break;
            }

            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("Received Acknowledge from address {0:X2}: {1}", address, text);

            // 0xFF in byte 1 means no group is reported, so the group is left out of the line.
            if (msg.Data[1] != 0xFF)
                sb.AppendFormat("  (Group={0:X2})", msg.Data[1]);

            AddMessage(sb.ToString());
        }

        private void commandAddressButton_Click(object sender, EventArgs e)
        {
            int newAddress = (int)Global.Hextoi(commandAddressTextBox.Text);

            List<byte> buffer = new List<byte>();

            // The payload is the 8 NAME bytes from the last address claim plus the new address: 9
            // bytes, sent in two frames under 0xFED8 (65240, Commanded Address).
            for (int i = 0; i < 8; i++)
            {
                buffer.Add(nameData[i]);
            }

            buffer.Add((byte)newAddress);

            AddMessage("");
            AddMessage("Commading module to address {0:X2}...", newAddress);

            SendMultipacketData(0xFED8, buffer);
        }

		private void SendMultipacketData(UInt32 pgn, List<byte> buffer)
		{
			int byteCount = buffer.Count;
			int dataPos = 0;

			TCLightMsg msg = new TCLightMsg();

			// The frame count rounds up to whole 7-byte frames: 9 bytes gives (9 + 6) / 7 = 2.
			int frames = (byteCount + 6) / 7;

			int moduleAddress = GetCanAddress();

			msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
			// First an announce frame: byte 0 is 32, bytes 1–2 hold the payload length
			// little-endian, byte 3 the frame count, and bytes 5–7 the PGN.
			msg.ID = (0x18EC0000 | ((uint)moduleAddress << 8) | (uint)toolAddress);
			msg.Len = 8;
			msg.Data[0] = 32;
			msg.Data[1] = (byte)byteCount;
			msg.Data[2] = (byte)(byteCount >> 8);
			msg.Data[3] = (byte)(frames);
			msg.Data[4] = 0xFF;
			msg.Data[5] = (byte)(pgn);
			msg.Data[6] = (byte)(pgn >> 8);
			msg.Data[7] = (byte)(pgn >> 16);

			Boolean ok = Connect.TransmitMessage(msg);
			if(!ok)
				AddMessage("Error sending broadcast announce message!");

			// The data frames reuse the same msg object with only the ID base changed; byte 0
			// carries the frame number, starting at 1.
			msg.ID = (0x18EB0000 | ((uint)moduleAddress << 8) | (uint)toolAddress);

			for (int i = 0; i < frames; i++)
			{
				msg.Data[0] = (byte)(i + 1);

				for (int j = 1; j < 8; j++)
				{
					// Bytes past the end of the payload are padded with 0xFF. In a 9-byte payload,
					// frame 2 carries 2 data bytes and 5 pad bytes.
					if (dataPos < buffer.Count)
						msg.Data[j] = buffer[dataPos];
					else
						msg.Data[j] = 0xFF;

					dataPos++;
				}

				// The 50 ms pause before each data frame runs on the UI thread, so the form and
				// its receive timer are held for frames × 50 ms.
				Thread.Sleep(50);
				ok = Connect.TransmitMessage(msg);
				if (!ok)
					AddMessage("Error sending broadcast data message!");
			}
		}

        private void broadcastDataButton_Click(object sender, EventArgs e)
        {
            // Splits on single spaces only, and each token is parsed as one byte, so "01 A2 FF"
            // sends three bytes.
            string[] textBytes = broadcastDataTextBox.Text.Split(' ');

            List<byte> buffer = new List<byte>();

            for (int i = 0; i < textBytes.Length; i++)
            {
                buffer.Add((byte)Global.Hextoi(textBytes[i]));
            }

            UInt32 pgn = Global.Hextoi(pgnTextBox.Text);

            AddMessage("");
            AddMessage("Broadcasting {0} bytes of data with pgn {1:X4}...", buffer.Count, pgn);

            SendMultipacketData(pgn, buffer);
        }
      
        private void ProcessHeartbeat(TCLightMsg msg)
        {
            // The period is little-endian in bytes 0–1 and the counter is byte 2.
            int period = (int)msg.Data[0];
            period |= (int)msg.Data[1] << 8;

            int counter = (int)msg.Data[2];

            AddMessage("");
            AddMessage("Received heartbeat message with period {0} and counter {1}.", period, counter);
        }

        private void interrogateButton_Click(object sender, EventArgs e)
        {
			AddMessage("");

			if (!CAN.InterrogateModule())
			{
	            AddMessage("No response interrogating module!");
			}
			else
			{
				AddMessage("Module Interrogated As: {0}", CAN.GetModuleDescription());
			}
		}

        private void requestGroupButton_Click(object sender, EventArgs e)
        {
            UInt32 pgn = Global.Hextoi(pgnTextBox.Text);

            List<byte> buffer = new List<byte>();

            // A 10-byte Group Function payload (0x1ED00 = 126208): a 0x00 byte, the target PGN in
            // three bytes, then six 0xFF bytes, sent in two frames.
            buffer.Add(0x00);
            buffer.Add((byte)pgn);
            buffer.Add((byte)(pgn >> 8));
            buffer.Add((byte)(pgn >> 16));
            buffer.Add(0xFF);
            buffer.Add(0xFF);
            buffer.Add(0xFF);
            buffer.Add(0xFF);
            buffer.Add(0xFF);
            buffer.Add(0xFF);

            SendMultipacketData(0x1ED00, buffer);
        }

        private void commandGroupButton_Click(object sender, EventArgs e)
        {
            UInt32 pgn = Global.Hextoi(pgnTextBox.Text);

            List<byte> buffer = new List<byte>();

            // An 8-byte Group Function payload: a 0x01 byte, the target PGN in three bytes, 0xFF,
            // 0x01, then the field and value, each cut to one byte.
            buffer.Add(0x01);
            buffer.Add((byte)pgn);
            buffer.Add((byte)(pgn >> 8));
            buffer.Add((byte)(pgn >> 16));
            buffer.Add(0xFF);
            buffer.Add(0x01);
            buffer.Add((byte)Global.Atoi(groupFieldTextBox.Text));
            buffer.Add((byte)Global.Atoi(groupValueTextBox.Text));

            SendMultipacketData(0x1ED00, buffer);
        }
    }
}
