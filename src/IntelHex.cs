/*
 * Holds a sparse byte image keyed by absolute address and reads and writes it as Intel HEX text.
 * LoadIntelHexFile checks each record's length and, if asked, its checksum, then stores data bytes
 * under the current extended linear address. SaveIntelHexFile walks the sorted addresses, grouping
 * consecutive ones into data records and writing an extended address record whenever the upper 16
 * bits change. The Get and Set helpers map EEPROM-relative addresses through MapAddress by
 * default, while the file routines use raw addresses. Multi-byte values are little-endian.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CANcreate
{
    /// <summary>
    /// An Intel HEX image (records 00 data, 01 end, 04 extended linear address), byte by byte.
    /// With eepromOffset an address skips the reserved EEPROM bytes 0 and 511, as
    /// MemoryCompareForm.CalculateCRC does: 0..509 are bytes 1..510, 510 on is 512 on.
    /// </summary>
    public class IntelHex
    {
        public SortedDictionary<int, byte> contents = new SortedDictionary<int, byte>();

        /// <summary>
        /// Example with eepromOffset: 0 gives 1, 509 gives 510, and 510 becomes 511 and then 512,
        /// skipping 511.
        /// </summary>
        static int MapAddress(int address, bool eepromOffset)
        {
            if (!eepromOffset) return address;
            address++;
            if (address >= 511) address++;
            return address;
        }

        /// <summary>
        /// An unset byte reads as erased memory, 0xFF.
        /// </summary>
        public byte GetByte(int address, bool eepromOffset = true)
        {
            byte value;
            if (contents.TryGetValue(MapAddress(address, eepromOffset), out value)) return value;
            return 0xFF;
        }

        public void SetByte(int address, byte value, bool eepromOffset = true)
        {
            contents[MapAddress(address, eepromOffset)] = value;
        }

        public UInt16 GetUInt16(int address)
        {
            // The low byte sits at address, and each byte is mapped on its own, so a value at 509
            // lands at raw 510 and 512.
            return (UInt16)(GetByte(address) | GetByte(address + 1) << 8);
        }

        public UInt32 GetUInt32(int address)
        {
            // Bytes 78 56 34 12 at address..address+3 give 0x12345678.
            return GetUInt16(address) | (UInt32)GetUInt16(address + 2) << 16;
        }

        public void SetUInt16(int address, UInt16 value)
        {
            SetByte(address, (byte)value);
            SetByte(address + 1, (byte)(value >> 8));
        }

        public void SetUInt32(int address, UInt32 value)
        {
            SetUInt16(address, (UInt16)value);
            SetUInt16(address + 2, (UInt16)(value >> 16));
        }

        /// <summary>
        /// Reads through FileCache; returns null on a missing file, a bad line or (with
        /// checkChecksum) a bad checksum, after showing why when showErrors is set.
        /// </summary>
        public static IntelHex LoadIntelHexFile(string fileName, bool showErrors = true, bool checkChecksum = true)
        {
            IntelHex intelHex = new IntelHex();
            int lineNumber = 0;
            try
            {
                StreamReader reader = new StreamReader(FileCache.GetMemoryStream(fileName), Encoding.ASCII);
                int upper = 0;
                for (string line; (line = reader.ReadLine()) != null; )
                {
                    lineNumber++;
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    // The shortest record, colon plus count, address, type and checksum, is 11
                    // characters; a colon followed by whole hex bytes makes the length odd.
                    if (line[0] != ':' || line.Length < 11 || (line.Length & 1) == 0) throw new FormatException("not a record");
                    byte[] record = new byte[(line.Length - 1) / 2];
                    byte sum = 0;
                    for (int i = 0; i < record.Length; i++)
                    {
                        record[i] = Convert.ToByte(line.Substring(1 + i * 2, 2), 16);
                        sum += record[i];
                    }
                    // A record holds the count, two address bytes, the type, count data bytes and
                    // the checksum: count + 5 bytes.
                    if (record.Length != record[0] + 5) throw new FormatException("wrong length");
                    // The bytes, checksum included, must add to 0 in byte arithmetic.
                    if (checkChecksum && sum != 0) throw new FormatException("bad checksum");
                    int address = record[1] << 8 | record[2];
                    switch (record[3])
                    {
                        case 0x00:
                            // Upper 0x0001 with address 0xFFF0 stores the first byte at 0x1FFF0; a
                            // repeated address keeps the later value.
                            for (int i = 0; i < record[0]; i++)
                                intelHex.contents[(upper << 16) + address + i] = record[4 + i];
                            break;
                        case 0x01:
                            // The end record stops reading, so any lines after it are ignored.
                            return intelHex;
                        case 0x04:
                            upper = record[4] << 8 | record[5];
                            break;
                        default:
                            throw new FormatException(String.Format("record type {0:X2} not supported", record[3]));
                    }
                }
                // A file without an end record still returns what was read.
                return intelHex;
            }
            catch (Exception e)
            {
                // lineNumber is the line being read when the error arose.
                if (showErrors)
                    MessageBox.Show(String.Format("Unable to load {0} (line {1}):\n{2}", fileName, lineNumber, e.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// With eepromOffset the whole image from 0 to its last byte is written, unset bytes (the
        /// reserved ones too) as 0xFF; without it only the bytes set are written.
        /// </summary>
        public bool SaveIntelHexFile(string fileName, bool eepromOffset = true)
        {
            // SortedDictionary gives its keys in ascending order, which the grouping loop relies
            // on.
            List<int> addresses = new List<int>(contents.Keys);
            if (eepromOffset && addresses.Count > 0)
            {
                // Every address from 0 to the highest key is listed; GetByte fills each gap with
                // 0xFF.
                int last = addresses[addresses.Count - 1];
                addresses.Clear();
                for (int address = 0; address <= last; address++) addresses.Add(address);
            }
            try
            {
                using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.ASCII))
                {
                    writer.NewLine = "\r\n";
                    int upper = 0;
                    for (int index = 0; index < addresses.Count; )
                    {
                        int start = addresses[index];
                        int count = 1;
                        // A record holds up to 16 consecutive bytes and never crosses a 64K boundary.
                        while (count < 16 && index + count < addresses.Count && addresses[index + count] == start + count && ((start + count) & 0xFFFF) != 0)
                            count++;
                        // Images below 0x10000 get no 04 record, as upper starts at 0; a run
                        // starting at 0x10000 first writes 04 with data 00 01.
                        if ((start >> 16) != upper)
                        {
                            upper = start >> 16;
                            WriteRecord(writer, 0, 0x04, new byte[] { (byte)(upper >> 8), (byte)upper });
                        }
                        byte[] data = new byte[count];
                        for (int i = 0; i < count; i++) data[i] = GetByte(start + i, false);
                        WriteRecord(writer, start & 0xFFFF, 0x00, data);
                        index += count;
                    }
                    WriteRecord(writer, 0, 0x01, new byte[0]);
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format("Unable to save {0}:\n{1}", fileName, e.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// The checksum is the two's complement of the low byte of the sum, e.g. the end record
        /// sums to 1 and is written ":00000001FF".
        /// </summary>
        static void WriteRecord(StreamWriter writer, int address, int type, byte[] data)
        {
            StringBuilder line = new StringBuilder();
            line.AppendFormat(":{0:X2}{1:X4}{2:X2}", data.Length, address, type);
            int sum = data.Length + (address >> 8) + (address & 0xFF) + type;
            foreach (byte value in data)
            {
                line.AppendFormat("{0:X2}", value);
                sum += value;
            }
            line.AppendFormat("{0:X2}", (byte)-sum);
            writer.WriteLine(line.ToString());
        }
    }
}
