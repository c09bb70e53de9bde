/*
 * A value-type integer rectangle with edge properties, an overlap test and an implicit conversion
 * to XNA's rectangle, so it can be handed straight to drawing calls.
 */
namespace CANcreate
{
	/// <summary>
	/// An area in whole units; Right and Bottom lie just outside it.
	/// </summary>
	struct Rectangle
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public static readonly Rectangle Empty = new Rectangle(0, 0, 0, 0);

		public Rectangle(int x, int y, int width, int height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public int Left { get { return X; } }
		public int Top { get { return Y; } }
		public int Right { get { return X + Width; } }
		public int Bottom { get { return Y + Height; } }

		public bool Intersects(Rectangle value)
		{
			// The comparisons are strict, so rectangles that only touch do not intersect: for
			// (0,0,10,10) and (10,0,5,5), Right is 10 and value.Left is 10, and 10 < 10 fails.
			return value.Left < Right && Left < value.Right && value.Top < Bottom && Top < value.Bottom;
		}

		public static implicit operator Microsoft.Xna.Framework.Rectangle(Rectangle r) { return new Microsoft.Xna.Framework.Rectangle(r.X, r.Y, r.Width, r.Height); }
	}
}
