/*
 * Integer point on the design canvas with value equality and plain arithmetic. Conversions to and
 * from Vector2 round or widen each component, and OpposingVectors tests two offsets with a cross
 * and a dot product.
 */
using System;

namespace CANcreate
{
	/// <summary>
	/// A point on the design canvas in whole units.
	/// </summary>
	struct Position
	{
		public int X;
		public int Y;

		public static readonly Position Zero = new Position(0, 0);

		public Position(int x, int y)
		{
			X = x;
			Y = y;
		}

		public Position(int value) : this(value, value)
		{
		}

		/// <summary>
		/// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
		/// </summary>
		public Position(Vector2 vector) : this((int)Math.Round(vector.X), (int)Math.Round(vector.Y))
		{
		}

		public int Length()
		{
			// Squares are taken in double so they cannot overflow int; the root is truncated, so
			// (3, 4) gives 5 and (1, 1) gives 1.
			return (int)Math.Sqrt((double)X * X + (double)Y * Y);
		}

		public Vector2 ToVector2()
		{
			return new Vector2(X, Y);
		}

		/// <summary>
		/// True when both vectors lie on one line and point in opposite directions.
		/// </summary>
		public static bool OpposingVectors(Position a, Position b)
		{
			if (a == Zero || b == Zero) return false;
			// A zero cross product means parallel, a negative dot product means opposite: (2, 0)
			// and (-3, 0) give 0 and -6, so true.
			return a.X * b.Y == a.Y * b.X && a.X * b.X + a.Y * b.Y < 0;
		}

		public static Position operator +(Position a, Position b) { return new Position(a.X + b.X, a.Y + b.Y); }
		public static Position operator -(Position a, Position b) { return new Position(a.X - b.X, a.Y - b.Y); }
		/// <summary>
		/// Integer division truncates toward zero: (-5, 5) / 2 gives (-2, 2).
		/// </summary>
		public static Position operator /(Position a, int divisor) { return new Position(a.X / divisor, a.Y / divisor); }
		public static bool operator ==(Position a, Position b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(Position a, Position b) { return !(a == b); }

		public override bool Equals(object obj) { return obj is Position && this == (Position)obj; }
		public override int GetHashCode() { return X * 31 + Y; }
		public override string ToString() { return string.Format("{0}, {1}", X, Y); }
	}
}
