using System;

namespace CANcreate {
    /// <summary>
    /// Message details used in Trace and Graph windows
    /// </summary>
    internal class LogMessage
    {
        public float time;
        public uint messageID;
        public int bytes;
        public byte[] data = new byte[8];
        public string dateText;         // only used in log playback window
        public string timeText;         // only used in log playback window
        public Peak.Can.Basic.TPCANMessageType type;
        public MessageSource source = MessageSource.User1; // identifies msg within trace source

        public LogMessage()
        {
        }

        /// <summary>
        /// Translate raw data in message to HEX ASCII string
        /// </summary>
        public string DataToString()
        {
            // Returns an empty string when bytes is zero.
            string text = "";
            // Only the first bytes entries are shown; bytes must not exceed the data array length,
            // which starts at eight.
            for (int i = 0; i < bytes; i++) {
                if (i > 0)
                    text += " ";
                // Each byte is two uppercase hex digits joined by single spaces, so bytes 0x0A and
                // 0xFF give "0A FF".
                text += String.Format("{0:X2}", data[i]);
            }
            return text;
        }
    }
}
