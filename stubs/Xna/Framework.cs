// Stand-in for Microsoft XNA Framework (renderer): the maths and colour types of Microsoft.Xna.Framework
// that the project calls, written over plain floats; Matrix keeps only its 2-D part (scale, rotation, translation).
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>Packed 0xAABBGGRR: R in the low byte, A in the high one.</summary>
	public struct Color
	{
		public uint PackedValue;

		public Color(int r, int g, int b, int a)
		{
			PackedValue = Clamp(r) | (Clamp(g) << 8) | (Clamp(b) << 16) | (Clamp(a) << 24);
		}

		static uint Clamp(int v) { return (uint)Math.Min(255, Math.Max(0, v)); }

		public byte R { get { return (byte)PackedValue; } }
		public byte G { get { return (byte)(PackedValue >> 8); } }
		public byte B { get { return (byte)(PackedValue >> 16); } }
		public byte A { get { return (byte)(PackedValue >> 24); } }

		public static Color White { get { return new Color(255, 255, 255, 255); } }
		public static Color Black { get { return new Color(0, 0, 0, 255); } }
	}

	public struct Rectangle
	{
		public int X, Y, Width, Height;

		public Rectangle(int x, int y, int width, int height)
		{
			X = x; Y = y; Width = width; Height = height;
		}
	}

	public struct Vector2
	{
		public float X, Y;

		public Vector2(float x, float y) { X = x; Y = y; }
	}

	public struct Vector3
	{
		public float X, Y, Z;

		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

		public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }
		public static Vector3 operator /(Vector3 a, float s) { return new Vector3(a.X / s, a.Y / s, a.Z / s); }
	}

	/// <summary>Row-vector convention as in XNA: a * b applies a first, then b.</summary>
	public struct Matrix
	{
		public float M11, M12, M21, M22, M41, M42;

		public static Matrix Identity { get { return CreateScale(1); } }

		public static Matrix CreateScale(float scale)
		{
			return new Matrix { M11 = scale, M22 = scale };
		}

		public static Matrix CreateTranslation(float x, float y, float z)
		{
			return new Matrix { M11 = 1, M22 = 1, M41 = x, M42 = y };
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			return new Matrix
			{
				M11 = a.M11 * b.M11 + a.M12 * b.M21,
				M12 = a.M11 * b.M12 + a.M12 * b.M22,
				M21 = a.M21 * b.M11 + a.M22 * b.M21,
				M22 = a.M21 * b.M12 + a.M22 * b.M22,
				M41 = a.M41 * b.M11 + a.M42 * b.M21 + b.M41,
				M42 = a.M41 * b.M12 + a.M42 * b.M22 + b.M42
			};
		}
	}

	public static class MathHelper
	{
		public static float ToRadians(float degrees) { return (float)(degrees * Math.PI / 180.0); }
		public static float ToDegrees(float radians) { return (float)(radians * 180.0 / Math.PI); }
	}
}
