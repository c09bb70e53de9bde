using System;

namespace CANcreate
{
	/// <summary>
	/// A colour with XNA's packed layout (R in the low byte, A in the high one), so Render can
	/// copy PackedValue straight across.
	/// </summary>
	struct MyColor
	{
		public byte R;
		public byte G;
		public byte B;
		public byte A;

		public MyColor(int r, int g, int b) : this(r, g, b, 255)
		{
		}

		public MyColor(int r, int g, int b, int a)
		{
			R = Clamp(r);
			G = Clamp(g);
			B = Clamp(b);
			A = Clamp(a);
		}

		static byte Clamp(int value)
		{
			return (byte)Math.Max(0, Math.Min(255, value));
		}

		public uint PackedValue
		{
			get { return (uint)(R | (G << 8) | (B << 16) | (A << 24)); }
			set
			{
				R = (byte)value;
				G = (byte)(value >> 8);
				B = (byte)(value >> 16);
				A = (byte)(value >> 24);
			}
		}

		public static MyColor White { get { return new MyColor(255, 255, 255); } }
		public static MyColor Black { get { return new MyColor(0, 0, 0); } }
		public static MyColor Yellow { get { return new MyColor(255, 255, 0); } }
		public static MyColor Magenta { get { return new MyColor(255, 0, 255); } }
		public static MyColor Lime { get { return new MyColor(0, 255, 0); } }
		public static MyColor Blue { get { return new MyColor(0, 0, 255); } }
		public static MyColor Gray { get { return new MyColor(128, 128, 128); } }

		/// <summary>
		/// Scales every channel, alpha included, as colours are premultiplied.
		/// </summary>
		public static MyColor operator *(MyColor color, float scale)
		{
			return new MyColor((int)(color.R * scale), (int)(color.G * scale), (int)(color.B * scale), (int)(color.A * scale));
		}
	}
}
