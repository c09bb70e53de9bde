/*
 * Holds one CAN message's settings (identifier, mask, length, data bytes, count, period) and its
 * list of values, and exposes them as display strings. CompileDesignMessages turns a whole design
 * into script text. It first refreshes every value's Used flag from the design's wires. It then
 * declares globals for the used values and the receive buffers, and writes an Update loop that
 * decodes each used value of each Receive message by matching the message ID. The text is stored
 * in design.codeScript.
 */
using System;
using System.Collections.Generic;

namespace CANcreate {
	class DesignMessage {
		public DesignMessageType Type;
		public uint ID = 0U;
		public uint Mask = 0x1FFFFFFFU;
		public int Len = 8;
		public byte[] Data = new byte[8];
		public int Count = 0;
		public int Period = 1000;

		public DesignMessage() {
		} // New DesignMessage

		// Properties of this class
		public string Field0 {
			// Eight hex digits with leading zeros, so 0x123 shows as 00000123.
			get { return string.Format("{0:X8}", ID); }
		} // Field0
		public string Field1 {
			get { return Type.ToString(); }
		} // Field1
		public string Field2 {
			get { return string.Format("{0}", Len); }
		} // Field2
		public string Field3 {
			get {
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				// Only the first Len bytes are shown, separated by single spaces; Len 3 with bytes
				// 01, AB, FF gives "01 AB FF".
				for (int i = 0; i < Len; i++) {
					if (0 != i)
						builder.Append(' ');
					builder.AppendFormat("{0:X2}", Data[i]);
				} // for
				return builder.ToString();
			}
		} // Field3
		public string Field4 {
			get { return string.Format("{0}", Period); }
		} // Field4
		public string Field5 {
			get { return string.Format("{0}", Count); }
		} // Field5
		public string Field6 {
			get {
				// " No" carries a leading space so both answers are three characters wide.
				if (!Used)
					return " No";
				return "Yes";
			}
		} // Field6

		// Utility methods for this class
		public static DesignMessageType ConvertTextToType(string text) {
			text = text.ToUpper();
			// Steps from None through the enum member numbered 2 and compares names
			// case-insensitively; text that matches none of them yields None.
			for (DesignMessageType mt = DesignMessageType.None; (int)mt < 3; mt++) {
				if (mt.ToString().ToUpper() == text)
					return mt;
			} // for
			return DesignMessageType.None;
		} // ConvertTextToType
		public bool Used {
			get {
				// A message counts as used if any of its values is used, so a message with no
				// values is never used.
				foreach (DesignValue v in valueList) {
					if (v.Used)
						return true;
				} // foreach
				return false;
			}
		} // Used
		public static void UpdateUsedMessages(Design design) {
			foreach (DesignMessage m in design.messageList) {
				foreach (DesignValue v in m.valueList) {
					// A value is used exactly when some wire in the design carries its label.
					v.Used = null != design.FindWireWithLabel(v.Label);
				} // foreach
			} // foreach
		} // UpdateUsedMessages
		public List<DesignValue> valueList = new List<DesignValue>();
		public static bool CompileDesignMessages(Design design) {
			System.Text.StringBuilder script = new System.Text.StringBuilder();

			bool firstMessage = false;

			// Update all of the message's and value's used flags
			UpdateUsedMessages(design);

			// Generate global variables
			foreach (DesignMessage m in design.messageList) {
				// Globals are declared only for values that are used, and the decode code below
				// skips the unused ones too.
				foreach (DesignValue v in m.valueList) {
					if (v.Used) {
						// One-bit values become bool globals and wider ones become int.
						if (1 == v.BitCount) {
							script.AppendFormat("bool {0};\n", v.Label);
						} else {
							script.AppendFormat("int {0};\n", v.Label);
						}
					}
				} // foreach
			} // foreach
			script.Append("\n");

			script.Append("int ID;\n");
			script.Append("int Bytes;\n");
			script.Append("char Data[8];\n");
			script.Append("\n");

			script.Append("void Init()\n{\n");
			script.Append("}\n\n");

			script.Append("void Update()\n{\n");
			// Drains every pending message on each Update call before returning.
			script.Append("\twhile (CAN.ReceiveMessage(1, &ID, &Bytes, Data)) {\n");
			firstMessage = true;
			foreach (DesignMessage m in design.messageList) {
				if (m.Type == DesignMessageType.Receive) {
					if (firstMessage) {
						// The first Receive message opens the if; each later one closes the
						// previous block and adds an else if, building one chain on ID.
						script.AppendFormat("\t\tif (ID == 0x{0:X8}) {{\n", m.ID);
					} else {
						script.AppendFormat("\t\t}} else if (ID == 0x{0:X8}) {{\n", m.ID);
					}
					foreach (DesignValue v in m.valueList) {
						if (!v.Used)
							continue;
						int firstByte, lastByte;
						if (v.BigEndian) {
							// firstByte is always the byte read unshifted. For big-endian values
							// it is the higher index, and the following bytes are counted
							// downward. With offset 12 and 16 bits, little-endian gives bytes 1 to
							// 3, and big-endian gives 3 down to 1.
							firstByte = (v.BitOffset + v.BitCount - 1) / 8;
							lastByte = v.BitOffset / 8;
						} else {
							firstByte = v.BitOffset / 8;
							lastByte = (v.BitOffset + v.BitCount - 1) / 8;
						} // if
						// A value reaching outside the eight data bytes gets no decode line, but
						// its global is still declared.
						if (0 <= firstByte && firstByte <= 7 &&
							0 <= lastByte && lastByte <= 7) {
							// Offset 10 tests Data[1] & 0x04, so the bool holds whether that bit
							// is set.
							if (1 == v.BitCount) {
								// Single bits
								script.AppendFormat("\t\t\t{0} = (Data[{1}] & 0x{2:X2});\n", v.Label, firstByte, 1 << (v.BitOffset % 8));
							} else if (0 == (v.BitOffset % 8)) {
								// Fast byte aligning
								if (8 == v.BitCount) {
									script.AppendFormat("\t\t\t{0} = Data[{1}];\n", v.Label, firstByte);
								} else if (16 == v.BitCount) {
									// The neighbouring byte is one index up for little-endian and
									// one index down for big-endian.
									script.AppendFormat("\t\t\t{0} = Data[{1}] | (Data[{2}] << 8);\n", v.Label, firstByte, firstByte + (v.BigEndian ? -1 : 1));
								} else if (24 == v.BitCount) {
									script.AppendFormat("\t\t\t{0} = Data[{1}] | (Data[{2}] << 8) | (Data[{3}] << 16);\n", v.Label, firstByte, firstByte + (v.BigEndian ? -1 : 1), firstByte + (v.BigEndian ? -2 : 2));
								} else if (32 == v.BitCount) {
									script.AppendFormat("\t\t\t{0} = Data[{1}] | (Data[{2}] << 8) | (Data[{3}] << 16) | (Data[{4}] << 24);\n", v.Label, firstByte, firstByte + (v.BigEndian ? -1 : 1), firstByte + (v.BigEndian ? -2 : 2), firstByte + (v.BigEndian ? -3 : 3));
								} else if (v.BitCount < 8) {
									script.AppendFormat("\t\t\t{0} = Data[{1}] & 0x{2:X2};\n", v.Label, firstByte, Global.CreateBitMask(v.BitCount));
								} else if (v.BitCount < 16) {
									script.AppendFormat("\t\t\t{0} = Data[{1}] | (Data[{2}] << 8) & 0x{3:X4};\n", v.Label, firstByte, firstByte + (v.BigEndian ? -1 : 1), Global.CreateBitMask(v.BitCount));
								} else if (v.BitCount < 24) {
									script.AppendFormat("\t\t\t{0} = Data[{1}] | (Data[{2}] << 8) | (Data[{3}] << 16) & 0x{4:X6};\n", v.Label, firstByte, firstByte + (v.BigEndian ? -1 : 1), firstByte + (v.BigEndian ? -2 : 2), Global.CreateBitMask(v.BitCount));
								} else if (v.BitCount < 32) {
									script.AppendFormat("\t\t\t{0} = Data[{1}] | (Data[{2}] << 8) | (Data[{3}] << 16) | (Data[{4}] << 24) & 0x{5:X8};\n", v.Label, firstByte, firstByte + (v.BigEndian ? -1 : 1), firstByte + (v.BigEndian ? -2 : 2), firstByte + (v.BigEndian ? -3 : 3), Global.CreateBitMask(v.BitCount));
								} // if
							} else {
								// Unaligned fields gather their bytes in the same order, then shift
								// the field down to bit 0 and mask it.
								script.AppendFormat("\t\t\t{0} = (Data[{1}]", v.Label, firstByte);
								// One term per extra byte, each shifted by 8 more. For offset 4
								// and 12 bits little-endian, this builds (Data[0] | (Data[1] <<
								// 8)) >> 4.
								for (int i = 1; i <= Math.Abs(lastByte - firstByte); i++)
									script.AppendFormat(" | (Data[{0}] << {1})", firstByte + (v.BigEndian ? -i : i), 8 * i);
								script.AppendFormat(") >> {0} & 0x{1:X8};\n", v.BitOffset % 8, Global.CreateBitMask(v.BitCount));
							} // if
						} // if
					} // foreach
					// Cleared only after a Receive message's block is written, so later messages
					// take the else-if form.
					firstMessage = false;
				} // if
			} // foreach
			// The chain is closed only when at least one Receive message opened it.
			if (!firstMessage)
				script.Append("\t\t}\n");
			script.Append("\t}\n");
			script.Append("}\n");

			// The result always replaces the design's script, and the method always reports
			// success.
			design.codeScript = script.ToString();
			return true;
		} // CompileDesignMessages
	} // DesignMessage class
} // CANcreate namespace
