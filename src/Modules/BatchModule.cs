/*
 * Holds the live readings for one module in a batch list and formats them as display strings, most
 * of which are empty when the value is zero or unset. The data bytes are shown as hex, or for a
 * control module as temperature and voltage decoded from bytes 6 and 7. GetSwitchesText turns the
 * set and clear masks into a row of switch digits while updating switchesValid.
 */
using System.Text;
using System.Windows.Forms;

namespace CANcreate.Modules
{
    class BatchModule
    {
        public ListViewItem item;
        /// <summary>
        /// -1 means no position, so indexText shows nothing; other values display one-based.
        /// </summary>
        public int index = -1;
        public string description = "";
        public string serialNumber = "000000";

        public float programTimer = 0;
        public int count = 0;
        public int sourceAddress = 0;
        public int canId = 0;
        public int nameId = 0;
        public byte[] data = new byte[8];
        public int length = 0;
        public int changes = 0;
        public int restarts = 0;
        public float burnInTimer = 0;
        public float frequency = 0;

        public bool controlModule = false;
        public bool switchesValid = false;
        public bool ledsEnabled = false;
        public bool refreshLeds = false;

        public uint clearState = 0;
        public uint setState = 0;

        public string indexText { get { return index == -1 ? "" : (index + 1).ToString(); } }
        public override string ToString()
        {
            return string.Format("#{0}", index + 1);
        }
        public string programTimerText
        {
            get
            {
                if (programTimer == 0) return "";
                else return string.Format("{0:0.0}s", programTimer);
            }
        }
        public string countText { get { return count == 0 ? "" : count.ToString(); } }
        public string canIdText { get { return string.Format("{0:X8}", canId); } }
        /// <summary>
        /// Truncates to whole seconds and widens the format at one minute and at one hour, e.g.
        /// 45.7 gives "45s", 125 gives "2:05" and 3725 gives "1:02:05".
        /// </summary>
        public string burnInTimerText
        {
            get
            {
                if (burnInTimer == 0) return "";
                int seconds = (int)burnInTimer;
                if (burnInTimer < 60)
                    return string.Format("{0}s", seconds);
                else if (burnInTimer < 3600)
                    return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
                else
                    return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
            }
        }
        public string dataText
        {
            get
            {
                if (controlModule)
                {
                    return string.Format("{0:0.}°F  {1:0.0}V", temperature, voltage);
                }
                else
                {
                    StringBuilder text = new StringBuilder();
                    // Prints the first length bytes as space-separated hex, so length must not
                    // exceed the 8 bytes of data.
                    for (int index = 0; index < length; index++)
                    {
                        if (index != 0) text.Append(' ');
                        text.AppendFormat("{0:X2}", data[index]);
                    }
                    return text.ToString();
                }
            }
        }

        /// <summary>
        /// Byte 6 is converted as Celsius to Fahrenheit, e.g. 25 gives 77.0. Byte 7 is scaled so
        /// 0xFF is 50, e.g. 128 gives about 25.1.
        /// </summary>
        public float temperature { get { return data[6] * 9.0f / 5.0f + 32.0f; } }
        public float voltage { get { return data[7] * 50.0f / 0xFF; } }
        public string lengthText { get { return length == 0 ? "" : length.ToString(); } }
        public string frequencyText { get { return frequency == 0 ? "" : string.Format("{0:0.0000}/s", frequency); } }
        public string changesText
        {
            get
            {
                if (controlModule) return "";
                // Once any message has been counted, a change count of zero shows as "0" rather
                // than blank.
                return (changes == 0 && count == 0) ? "" : changes.ToString();
            }
        }
        public string restartsText
        {
            get
            {
                return restarts == 0 ? "" : restarts.ToString();
            }
        }

        /// <summary>
        /// Builds one character per bit of the 16-bit masks, bits 0 to 7 and then 8 to 15, each
        /// labeled '1' to '8' by its place in its group. A bit shows its digit only when set in
        /// both setState and clearState; any other shown bit prints '.' and clears switchesValid.
        /// With moduleInfo, bits beyond GetCRMSwitchColumns for their group are skipped and do not
        /// affect validity.
        /// </summary>
        public string GetSwitchesText(ModuleInfo moduleInfo)
        {
            if (controlModule) return "";

            switchesValid = true;

            StringBuilder text = new StringBuilder();
            for (int bit = 0; bit < 16; bit++)
            {
                if (moduleInfo != null)
                {
                    if (bit < 8)
                    {
                        if (bit % 8 >= moduleInfo.GetCRMSwitchColumns(true)) continue;
                    }
                    else
                    {
                        if (bit % 8 >= moduleInfo.GetCRMSwitchColumns(false)) continue;
                    }
                }

                if ((setState & (1 << bit)) != 0 && (clearState & (1 << bit)) != 0)
                {
                    text.Append((char)('1' + (bit % 8)));
                }
                else
                {
                    text.Append('.');
                    switchesValid = false;
                }
            }

            return text.ToString();
        }
    } // end class BatchModule
} // end namespace CANcreate.Modules
