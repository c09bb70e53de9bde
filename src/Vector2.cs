/*
 * A float 2D vector with component-wise arithmetic, a dot product, a length and exact equality.
 */
using System;

namespace CANcreate
{
	/// <summary>
	/// A point or direction in floating point, converted to XNA's Vector2 only when drawn.
	/// </summary>
	struct Vector2
	{
		public float X;
		public float Y;

		public static readonly Vector2 Zero = new Vector2(0, 0);

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float Length()
		{
			// Euclidean length: (3,4) gives sqrt(9 + 16) = 5.
			return (float)Math.Sqrt(X * X + Y * Y);
		}

		public static float Dot(Vector2 a, Vector2 b)
		{
			return a.X * b.X + a.Y * b.Y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
		/// <summary>
		/// Multiplies component by component, not a dot product: (2,3) * (4,5) is (8,15).
		/// </summary>
		public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.X * b.X, a.Y * b.Y); }
		public static Vector2 operator *(Vector2 a, float scale) { return new Vector2(a.X * scale, a.Y * scale); }
		/// <summary>
		/// Dividing by zero follows float rules and gives infinity or NaN rather than throwing.
		/// </summary>
		public static Vector2 operator /(Vector2 a, float divisor) { return new Vector2(a.X / divisor, a.Y / divisor); }
		/// <summary>
		/// Exact float comparison, so values that differ only by rounding are unequal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public static implicit operator Microsoft.Xna.Framework.Vector2(Vector2 v) { return new Microsoft.Xna.Framework.Vector2(v.X, v.Y); }

		public override bool Equals(object obj) { return obj is Vector2 && this == (Vector2)obj; }
		/// <summary>
		/// Mixes both component hashes, so swapped components such as (1,2) and (2,1) usually hash
		/// differently.
		/// </summary>
		public override int GetHashCode() { return X.GetHashCode() * 31 + Y.GetHashCode(); }
	}
}
