/*
 * Holds the parameters of one drawing command: a DrawType tag picks the kind, and rectangles,
 * text, texture, font, colours, background mode and two positions supply its data, defaulting to
 * empty rectangles, white on black, opaque background.
 */
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace CANcreate
{
	enum DrawType {None, DrawImage, DrawText, DrawNumber, DrawIntro, AlterImage, Bitmap, BitmapSource, BitmapSourceRotation, Text, Line, Fill, Erase}
	class Draw
	{
		public DrawType type;
		public Rectangle target = Rectangle.Empty;
		public Rectangle source = Rectangle.Empty;
		public string text = "";
		public Texture2D texture;
		public DisplayFont font = DisplayFont.Large;
		public Color foreColor = Color.White;
		public Color backColor = Color.Black;
		public BackgroundMode backgroundMode = BackgroundMode.Opaque;
		public Position position1 = Position.Zero;
		public Position position2 = Position.Zero;

		}
}
