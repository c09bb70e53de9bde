/*
 * MessageDetails holds one CAN frame's settings and runtime state: ID, up to 8 data bytes, frame
 * type, period, count, a stopwatch, source and its list row. ToTPCANMsg turns it into a
 * TCLightMsg, mapping the frame type and the source to a message type and port number. SetDataText
 * fills DataBuffer and the hex display text, and ToTPCANMsg sends that buffer, so Len must be set
 * before SetDataText is called. MyListView catches the Windows left double-click message and
 * raises AltMouseDoubleClick in place of the default handling.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Peak.Can.Basic;
using System.Threading;
using System.Diagnostics;
using System.Drawing.Drawing2D;

namespace CANcreate
{
    public class MessageDetails
    {
        public uint ID;
        public string DataText = "";
        public byte[] DataBuffer = new byte[8];
        public CANMessageType Type = CANMessageType.Extended;
        private int StoreLen;
        public long Period;
        public int Count;
        public bool Enabled = true;
        public bool Triggered = false;
        public Stopwatch Timer = new Stopwatch();
        public MessageSource Source;
        public ListViewItem Item;

        /// <summary>
        /// Values are clamped to 0..8 on set, so 12 becomes 8 and -1 becomes 0, which keeps loops
        /// over DataBuffer in range.
        /// </summary>
        public int Len
        {
            get
            {
                return StoreLen;
            }
            set
            {
                StoreLen = value;
                if (StoreLen < 0)
                {
                    StoreLen = 0;
                }
                if (StoreLen > 8)
                {
                    StoreLen = 8;
                }
            }
        }

        /// <summary>
        /// Copies the first Len bytes into DataBuffer and builds upper-case hex separated by
        /// spaces, so Len 3 with 0x01, 0xAB, 0x10 gives "01 AB 10". data must hold at least Len
        /// bytes. For RTR frames the buffer is left untouched.
        /// </summary>
        public void SetDataText(byte[] data)
        {
            if (Type == CANMessageType.RTR)
            {
                DataText = "RTR";
            }
            else
            {
                DataText = "";
                for (int j = 0; j < Len; j++)
                {
                    DataBuffer[j] = data[j];
                    if (DataText != "")
                    {
                        DataText += " ";
                    }
                    DataText += string.Format("{0:X2}", data[j]);
                }
            }
        }

        public string GetIDText()
        {
            // Standard IDs, and RTR or Status IDs up to 2047 (the 11-bit range), print as 3 hex
            // digits, e.g. 0x123 gives "123h". Extended and larger IDs print as 8 digits.
            if (Type == CANMessageType.Standard || (Type != CANMessageType.Extended && ID <= 2047))
            {
                return string.Format("{0:X3}h", ID);
            }
            return string.Format("{0:X8}h", ID);
        }

        public TCLightMsg ToTPCANMsg()
        {
            TCLightMsg msg = new TCLightMsg();
            msg.ID = ID;
            msg.Len = (byte)Len;

            switch (Type)
            {
                case CANMessageType.Standard:
                    msg.MsgType = TPCANMessageType.PCAN_MESSAGE_STANDARD;
                    break;
                case CANMessageType.Extended:
                    msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
                    break;
                case CANMessageType.RTR:
                    msg.MsgType = TPCANMessageType.PCAN_MESSAGE_RTR;
                    break;
                case CANMessageType.Status:
                    msg.MsgType = TPCANMessageType.PCAN_MESSAGE_STATUS;
                    break;
            }

            // Any source not listed here falls to port 1.
            switch (Source)
            {
                case MessageSource.Design2:
                case MessageSource.User2:
                    msg.Port = 2;
                    break;
                case MessageSource.Design3:
                case MessageSource.User3:
                    msg.Port = 3;
                    break;
                case MessageSource.Wifi:
                    msg.Port = 10;
                    break;
                case MessageSource.Bluetooth:
                    msg.Port = 11;
                    break;
                default:
                    msg.Port = 1;
                    break;

            }
            
            // All 8 bytes are copied whatever Len is, so bytes past Len carry whatever earlier
            // SetDataText calls left there.
            for (int j = 0; j < 8; j++)
            {
                msg.Data[j] = DataBuffer[j];
            }
            return msg;
        }
    }

    class MyListView : ListView
    {
        public EventHandler AltMouseDoubleClick;

        protected override void WndProc(ref Message m)
        {   // Called by Windows when message received

            // Handling the message here keeps it from reaching the base ListView, so its own
            // double-click behaviour never runs and only AltMouseDoubleClick fires.
            if (m.Msg == 0x203) // WM_LBUTTONDBLCLK
            {
                ListViewDoubleClick();
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        private void ListViewDoubleClick()
        {   // Occures after LButtonDblClick

            if (AltMouseDoubleClick != null)
            {
                // The EventArgs argument is null, so handlers must not read it.
                AltMouseDoubleClick(this, null);
            }
        }
    }

}
