using System;
using System.Drawing;

namespace CANcreate
{
	/// <summary>
	/// One LED's colour as the module's LED register holds it: red, green, blue and white levels
	/// 0-255 packed in bytes 0 to 3 (as SwitchAndLEDTest.SetSwitchColor packs them). The *100
	/// properties give each level as 0-100.
	/// </summary>
	struct LedColor
	{
		public byte red, green, blue, white;

		public static readonly LedColor Off = new LedColor(0u);
		public static readonly LedColor Gray = new LedColor(0x00404040u);
		public static readonly LedColor AllOn = new LedColor(0xFFFFFFFFu);
		public static readonly LedColor AllOnHalf = new LedColor(0x80808080u);

		public LedColor(uint packed)
		{
			red = (byte)packed;
			green = (byte)(packed >> 8);
			blue = (byte)(packed >> 16);
			white = (byte)(packed >> 24);
		}

		public uint ToUInt32()
		{
			return red | ((uint)green << 8) | ((uint)blue << 16) | ((uint)white << 24);
		}

		static int To100(byte level) { return (level * 100 + 127) / 255; }
		static byte From100(int value) { return (byte)((Math.Max(0, Math.Min(100, value)) * 255 + 50) / 100); }

		public int Red100 { get { return To100(red); } set { red = From100(value); } }
		public int Green100 { get { return To100(green); } set { green = From100(value); } }
		public int Blue100 { get { return To100(blue); } set { blue = From100(value); } }
		public int White100 { get { return To100(white); } set { white = From100(value); } }

		/// <summary>The colour shown on screen: white light adds to all three channels.</summary>
		public Color ToColor()
		{
			return Color.FromArgb(Math.Min(255, red + white), Math.Min(255, green + white), Math.Min(255, blue + white));
		}

		/// <summary>True when the shown colour is light enough to want black text on it.</summary>
		public bool BlackBackground
		{
			get { Color c = ToColor(); return c.R * 299 + c.G * 587 + c.B * 114 >= 128000; }
		}
	}
}
