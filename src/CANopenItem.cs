/*
 * Holds one entry addressed by a 16-bit index and an 8-bit sub-index, with a byte count and a raw
 * data buffer. It renders the entry several ways: as hex bytes, as a little-endian unsigned number
 * and as quoted printable text. ToListViewItem puts these renderings into the columns of a list
 * row.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CANcreate
{
    class CANopenItem
    {
        public int index;
        public int subIndex;
        public int length;
        public byte[] buffer;

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendFormat("{0:X4}", index);
            sb.AppendFormat(" {0:X2}", subIndex);
            // The length is written in decimal, and the trailing dash appears only when data bytes
            // follow, e.g. "1018 01 - 4 - 92 01 00 00".
            sb.AppendFormat(" - {0} {1}", length, (length > 0) ? "-" : "");
            if (buffer != null)
            {
                // This loop reads length bytes, not buffer.Length, so a non-null buffer must hold
                // at least length bytes.
                for (int i=0; i<length; ++i)
                {
                    sb.AppendFormat(" {0:X2}", buffer[i]);
                }
            }
            return sb.ToString();
        }

        public static string BufferToString(byte[] buffer)
        {
            // Unlike DataToString, this covers the whole array whatever its length, e.g. {0x1A,
            // 0x02} gives "1A 02".
            if (buffer == null) return "";

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < buffer.Length; ++i)
            {
                if (i != 0) sb.Append(' ');
                sb.AppendFormat("{0:X2}", buffer[i]);
            }
            return sb.ToString();
        }

        public string DataToString()
        {
            // A zero length returns before buffer is touched, so buffer may be null only in that
            // case.
            if (length == 0) return "";

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < length; ++i)
            {
                if (i != 0) sb.Append(' ');
                sb.AppendFormat("{0:X2}", buffer[i]);
            }
            return sb.ToString();
        }

        public void ToListViewItem(ListViewItem item)
        {
            // The columns are filled in this order: index, sub-index, length, numeric value, hex
            // bytes, text. The item must already have at least six sub-items.
            item.SubItems[0].Text = string.Format("{0:X4}", index);
            item.SubItems[1].Text = string.Format("{0:X2}", subIndex);
            item.SubItems[2].Text = string.Format("{0}", length);
            item.SubItems[3].Text = ToUInt32().ToString();
            item.SubItems[4].Text = DataToString();
            item.SubItems[5].Text = DataToText();
        }

        public uint ToUInt32()
        {
            // This reads from the start of buffer whatever length says, so up to four bytes are
            // used even when length is smaller.
            return FromBuffer(buffer, 0);
        }

        public static uint FromBuffer(byte[] buffer, int offset)
        {
            uint n = 0;

            if (buffer == null) return 0;

            // Bytes are combined little-endian and stop at the end of the buffer, e.g. {0x34,
            // 0x12} at offset 0 gives 0x1234 = 4660.
            for (int i = 0; i < 4; ++i)
            {
                int pos = offset + i;
                if (pos >= buffer.Length) break;
                n |= ((uint)buffer[pos]) << (i * 8);
            }

            return n;
        }

        public string DataToText()
        {
            var sb = new StringBuilder();
            sb.Append('"');
            for (int i = 0; i < length; ++i)
            {
                char ch = (char)buffer[i];
                // Text stops at the first zero byte, and bytes below space or at 127 and above are
                // shown as '?'.
                if (ch == 0) break;
                if (ch < ' ' || ch >= 127)
                {
                    sb.Append('?');
                }
                else
                {
                    sb.Append(ch);
                }
            }
            sb.Append('"');
            return sb.ToString();
        }
    }
}
