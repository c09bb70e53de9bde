/*
 * Shows two byte buffers side by side as hex dumps, 16 bytes per row, once the form is shown. The
 * caller sets the public buffers, offsets and titles before showing it, and the Shown handler
 * reads them all. Each side gets a details line with its adjusted length, CRC and total size. A
 * cell turns red where its byte differs from the other buffer at the same index, and yellow at the
 * reserved positions (0, and 511 when the offset is above 1). GetAdjustedLength and CalculateCRC
 * share the rule for which positions are left out.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing;

namespace CANcreate
{
    public partial class MemoryCompareForm : Form
    {
        /// <summary>
        /// Both buffers must be set before the form is shown, since the Shown handler reads their
        /// Length with no null check.
        /// </summary>
        public byte[] leftBuffer;
        public byte[] rightBuffer;
        public int leftOffset;
        public int rightOffset;
        public string leftText = "";
        public string rightText = "";

        public MemoryCompareForm()
        {
            InitializeComponent();
        }

        private void MemoryCompareForm_Shown(object sender, EventArgs e)
        {
            ListView lv;
            byte[] buffer1, buffer2;
            int offset;
            Label detailsLabel;
            StringBuilder sb = new StringBuilder();
            leftLabel.Text = leftText;
            rightLabel.Text = rightText;
            // The two passes swap roles, so each side is drawn from its own buffer and compared
            // against the other.
            for (int side = 1; side <= 2; side++)
            {
                if (side == 1)
                {
                    lv = leftListView;
                    buffer1 = leftBuffer;
                    buffer2 = rightBuffer;
                    offset = leftOffset;
                    detailsLabel = leftDetails;
                }
                else
                {
                    lv = rightListView;
                    buffer1 = rightBuffer;
                    buffer2 = leftBuffer;
                    offset = rightOffset;
                    detailsLabel = rightDetails;
                }
                // For example, 1024 bytes with offset 2 gives 1022.
                int length = GetAdjustedLength(buffer1.Length, offset);
                sb.Clear();
                sb.AppendFormat("Length: {0:n0} bytes", length);
                sb.AppendFormat("      CRC: {0:X8}", CalculateCRC(buffer1, buffer1.Length, offset));
                sb.AppendFormat("      (Total {0:n0} bytes)", buffer1.Length);
                detailsLabel.Text = sb.ToString();
                lv.Columns.Add("Addr", 40);
                const int CELL_WIDTH = 30;
                for (int colnum = 0; colnum < 16; colnum++)
                {
                    lv.Columns.Add(string.Format("{0:X}", colnum), CELL_WIDTH, HorizontalAlignment.Center);
                }
                // Rounds up, so 513 bytes gives 33 rows, the last holding one cell.
                int numrows = (buffer1.Length + 15) / 16;
                int pos = 0;
                for (int rownum = 0; rownum < numrows; rownum++)
                {
                    ListViewItem lvi = new ListViewItem(string.Format("{0:X4}", rownum * 16));
                    // Without this, each cell's BackColor would be ignored in favour of the row's
                    // style.
                    lvi.UseItemStyleForSubItems = false;
                    if ((rownum & 1) == 1)
                    {
                        lvi.BackColor = Color.FromArgb(0xC0, 0xFF, 0xC0);
                    }
                    for (int colnum = 0; colnum < 16; colnum++)
                    {
                        if (pos >= buffer1.Length)
                            break;
                        ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
                        subItem.Text = string.Format("{0:X2}", buffer1[pos]);
                        // Each cell starts with its row's stripe colour, so a marker set below
                        // overrides the stripe.
                        subItem.BackColor = lvi.BackColor;
                        if (offset > 0)
                        {
                            if (pos == 0)
                            {
                                subItem.BackColor = Color.FromArgb(0xFF, 0xFF, 0xC0);
                            }
                            if (offset > 1 && pos == 511)
                            {
                                subItem.BackColor = Color.FromArgb(0xFF, 0xFF, 0xC0);
                            }
                        }
                        // Bytes past the end of the shorter buffer are not marked as differences.
                        if (pos < buffer2.Length && buffer1[pos] != buffer2[pos])
                        {
                            subItem.BackColor = Color.FromArgb(0xFF, 0xC0, 0xC0);
                        }
                        lvi.SubItems.Add(subItem);
                        pos++;
                    }
                    lv.Items.Add(lvi);
                }
            }
        }

        /// <summary>
        /// An offset above 0 drops one byte if there is any. An offset above 1 drops a second byte
        /// when the reduced length is still at least 511. For example, 512 with offset 2 becomes
        /// 511 and then 510, while 511 with offset 2 stops at 510.
        /// </summary>
        public int GetAdjustedLength(int length, int eepromOffset)
        {
            if (eepromOffset > 0 && length > 0)
            {
                length--;
            }
            if (eepromOffset > 1 && length >= 511)
            {
                length--;
            }
            return length;
        }

        /// <summary>
        /// With a nonzero offset, the checksum covers a copy of the buffer with the reserved bytes
        /// that GetAdjustedLength drops left out. A zero offset checksums the buffer as is.
        /// </summary>
        public UInt32 CalculateCRC(byte[] mainBuffer, int mainCount, int eepromOffset)
        {
            if (eepromOffset == 0)
            {
                return CAN.CalculateCRC(mainBuffer, mainCount);
            }
            //
            // Create temporary buffer with EEPROM bytes removed.
            //
            int length = GetAdjustedLength(mainCount, eepromOffset);
            // An empty adjusted buffer returns this fixed value without calling CAN.CalculateCRC.
            if (length == 0) return 0xFFFFFFFF;
            byte[] eepromBuffer = new byte[length];
            for (int i = 0; i < length; i++)
            {
                int c = i;
                // Every index moves past position 0, and with an offset above 1 it also moves past
                // position 511 from there on. So with 2, i 0..509 reads bytes 1..510 and i 510 reads
                // byte 512.
                if (c >= 0) c++;
                if (eepromOffset > 1 && c >= 511) c++;
                eepromBuffer[i] = mainBuffer[c];
            }
            return CAN.CalculateCRC(eepromBuffer, length);
        }
    }
}
