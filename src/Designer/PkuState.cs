/*
 * Holds one state's condition, style and colour settings, converts them to and from three packed
 * bytes through paired Get/Set methods, and builds a readable label using the owning design's
 * colours.
 */
using System.Linq;
using System.Text;

namespace CANcreate.Designer
{
	class PkuState
	{
		public PkuDesign design;
		public int index = -1;
		public PkuCondition transmitCondition = PkuCondition.DontCare;
		public PkuCondition receiveCondition = PkuCondition.DontCare;
		public ushort appliesToSwitch = 0;
		public int primaryColor = 0;
		public int style = 0;
		public int speed = 0;
		public int alternateColor = 0;
		public bool polarity = false;
		public bool useBacklightBrightness = false;

		public PkuState(PkuDesign design, int index)
		{
			this.design = design;
			this.index = index;
		}

		public byte GetCondition()
		{
			// Transmit condition fills the low nibble and receive condition the high nibble, which
			// SetCondition splits back apart.
			return (byte)((int)transmitCondition | (int)receiveCondition << 4);
		}

		public void SetCondition(byte value)
		{
			transmitCondition = (PkuCondition)(value & 0x0F);
			receiveCondition = (PkuCondition)((value & 0xF0) >> 4);
		}

		public byte GetStyle()
		{
			// Bits 0-2 hold style, bit 3 polarity and bits 4-7 speed; for example, style 3,
			// inverted, speed 2 gives 3|8|0x20 = 0x2B.
			return (byte)((style) | (polarity ? 8 : 0) | (speed << 4));
		}

		public void SetStyle(byte value)
		{
			style = value & 0x07;
			polarity = (value & 8) != 0;
			speed = value >> 4;
		}

		public byte GetBacklight()
		{
			byte value = (byte)alternateColor;
			if (useBacklightBrightness) value |= 0x20;
			return value;
		}

		public void SetBacklight(byte value)
		{
			// The low five bits carry the alternate colour index and bit 5 the brightness flag,
			// matching GetBacklight.
			alternateColor = value & 0x1F;
			useBacklightBrightness = (value & 0x20) != 0;
		}
		
		public string GetDescription()
		{
			StringBuilder description = new StringBuilder();

			// Style and invert words are added only when a primary colour is set.
			if (primaryColor != 0)
			{
				if (polarity) description.Append("Invert ");
				description.AppendFormat("{0} ", (PkuStateStyle)style);
			}

			PkuColor primary = null, alternate = null;
			if (design != null)
			{
				primary = design.GetColor(primaryColor);
				if (primary == null)
					description.AppendFormat("Color #{0}", primaryColor);
				else
					description.Append(primary.description);
			}

			if (design != null)
			{
				alternate = design.GetColor(alternateColor);
				// The alternate colour is shown only when it exists, isn't black and a non-zero
				// style is chosen.
				if (alternate != null && !alternate.isBlack && style != 0)
					description.AppendFormat("/{0}", alternate.description);
			}

			return description.ToString();
		}

		public override string ToString()
		{
			// The index is zero-based, so it is shown plus one.
			return string.Format("State #{0}, {1}", index + 1, GetDescription());
		}
	}
}
