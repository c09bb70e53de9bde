/*
 * Supplies the design window's menu images, each a new blank 16 by 16 bitmap.
 */
using System.Drawing;

namespace CANcreate.Properties
{
	/// <summary>The menu images the design window shows: blank placeholders.</summary>
	internal static class Resources
	{
		/// <summary>
		/// Every property read builds a new Bitmap, so two reads never return the same object and
		/// each caller owns, and may dispose, what it gets.
		/// </summary>
		static Bitmap Blank() { return new Bitmap(16, 16); }

		internal static Bitmap Copy { get { return Blank(); } }
		internal static Bitmap Cut { get { return Blank(); } }
		internal static Bitmap Delete { get { return Blank(); } }
		internal static Bitmap DrawDot { get { return Blank(); } }
		internal static Bitmap DrawLabel { get { return Blank(); } }
		internal static Bitmap DrawPart { get { return Blank(); } }
		internal static Bitmap DrawWire { get { return Blank(); } }
		internal static Bitmap Paste { get { return Blank(); } }
		internal static Bitmap SelectArrow { get { return Blank(); } }
		internal static Bitmap ZoomIn { get { return Blank(); } }
		internal static Bitmap ZoomOut { get { return Blank(); } }
	}
}
