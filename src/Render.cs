/*
 * Provides static drawing helpers over an XNA SpriteBatch and GraphicsDevice held in shared
 * fields. The Draw overloads convert the application's colour and rectangle types to XNA ones.
 * Lines, boxes, needles and nine-slice borders are built from stretched or rotated copies of
 * Tex.white or a border texture. Text is drawn from bitmap glyph sheets, and helpers measure and
 * word-wrap it. Further helpers convert colours to 16-bit pixels in a layout chosen by
 * Global.publishModule, ease angles, vectors and values toward targets, and load textures with
 * premultiplied alpha.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Text;

namespace CANcreate
{
	static class Render
	{
		public static RuntimeFont font1 = new RuntimeFont();
		/// <summary>
		/// Both are null until assigned elsewhere, and every drawing helper dereferences them.
		/// </summary>
		public static SpriteBatch spriteBatch = null;
		public static GraphicsDevice graphicsDevice = null;
		public static object graphicsDeviceLock = new object();
		public static Design activeDrawDesign = null;

		/// <summary>
		/// Deferred mode queues sprites in call order and submits them at End. Every Draw, DrawLine
		/// and DrawString call must sit between a Begin variant and End.
		/// </summary>
		public static void Begin()
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
		}

		public static void BeginOpaque()
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
		}

		/// <summary>
		/// The matrix transforms every sprite in this batch, for example to scale or offset a whole
		/// design.
		/// </summary>
		public static void Begin(BlendState blendState, Matrix matrix)
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, blendState, null, null, null, null, matrix);
		}

		/// <summary>
		/// The colour is carried over through its packed value and tints the texture stretched over
		/// target.
		/// </summary>
		public static void Draw(Texture2D texture, Rectangle target, MyColor color)
		{
			Microsoft.Xna.Framework.Color xnaColor = new Microsoft.Xna.Framework.Color();
			xnaColor.PackedValue = color.PackedValue;
			Microsoft.Xna.Framework.Rectangle xnaTarget = new Microsoft.Xna.Framework.Rectangle(target.X, target.Y, target.Width, target.Height);
			spriteBatch.Draw(texture, xnaTarget, xnaColor);
		}

		/// <summary>
		/// A null source draws the whole texture; otherwise only that texel region is stretched
		/// onto target.
		/// </summary>
		public static void Draw(Texture2D texture, Rectangle target, Rectangle? source, MyColor color)
		{
			Microsoft.Xna.Framework.Color xnaColor = new Microsoft.Xna.Framework.Color();
			xnaColor.PackedValue = color.PackedValue;
			Microsoft.Xna.Framework.Rectangle xnaTarget = new Microsoft.Xna.Framework.Rectangle(target.X, target.Y, target.Width, target.Height);
			if (source == null)
			{
				spriteBatch.Draw(texture, xnaTarget, null, xnaColor);
			}
			else
			{
				Microsoft.Xna.Framework.Rectangle xnaSource = new Microsoft.Xna.Framework.Rectangle(source.Value.X, source.Value.Y, source.Value.Width, source.Value.Height);
				spriteBatch.Draw(texture, xnaTarget, xnaSource, xnaColor);
			}
		}

		/// <summary>
		/// Rotation is in radians about origin, which XNA measures in source texel coordinates.
		/// </summary>
		public static void Draw(Texture2D texture, Rectangle target, Rectangle? source, MyColor color, float rotation, Vector2 origin)
		{
			Microsoft.Xna.Framework.Color xnaColor = new Microsoft.Xna.Framework.Color();
			xnaColor.PackedValue = color.PackedValue;
			Microsoft.Xna.Framework.Vector2 xnaOrigin = new Microsoft.Xna.Framework.Vector2(origin.X, origin.Y);
			Microsoft.Xna.Framework.Rectangle xnaTarget = new Microsoft.Xna.Framework.Rectangle(target.X, target.Y, target.Width, target.Height);
			if (source == null)
			{
				spriteBatch.Draw(texture, xnaTarget, null, xnaColor, rotation, xnaOrigin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);
			}
			else
			{
				Microsoft.Xna.Framework.Rectangle xnaSource = new Microsoft.Xna.Framework.Rectangle(source.Value.X, source.Value.Y, source.Value.Width, source.Value.Height);
				spriteBatch.Draw(texture, xnaTarget, xnaSource, xnaColor, rotation, xnaOrigin, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);
			}
		}

		/// <summary>
		/// MySpriteEffects is cast straight to SpriteEffects, so its numeric values must match
		/// XNA's flip flags.
		/// </summary>
		public static void Draw(Texture2D texture, Rectangle target, Rectangle? source, MyColor color, float rotation, Vector2 origin, MySpriteEffects effects)
		{
			Microsoft.Xna.Framework.Color xnaColor = new Microsoft.Xna.Framework.Color();
			xnaColor.PackedValue = color.PackedValue;
			Microsoft.Xna.Framework.Vector2 xnaOrigin = new Microsoft.Xna.Framework.Vector2(origin.X, origin.Y);
			Microsoft.Xna.Framework.Rectangle xnaTarget = new Microsoft.Xna.Framework.Rectangle(target.X, target.Y, target.Width, target.Height);
			if (source == null)
			{
				spriteBatch.Draw(texture, xnaTarget, null, xnaColor, rotation, xnaOrigin, (SpriteEffects)effects, 0);
			}
			else
			{
				Microsoft.Xna.Framework.Rectangle xnaSource = new Microsoft.Xna.Framework.Rectangle(source.Value.X, source.Value.Y, source.Value.Width, source.Value.Height);
				spriteBatch.Draw(texture, xnaTarget, xnaSource, xnaColor, rotation, xnaOrigin, (SpriteEffects)effects, 0);
			}
		}

		public static void End()
		{
			spriteBatch.End();
		}

		public static void Clear(MyColor color)
		{
			Microsoft.Xna.Framework.Color xnaColor = new Microsoft.Xna.Framework.Color();
			xnaColor.PackedValue = color.PackedValue;
			graphicsDevice.Clear(xnaColor);
		}

		public static void SetRenderTarget(RenderTarget2D renderTarget)
		{
			graphicsDevice.SetRenderTarget(renderTarget);
		}

		public static void DrawLine(Position start, Position finish, MyColor color)
		{
			DrawLine(start.X, start.Y, finish.X, finish.Y, color, 1);
		}

		public static void DrawLine(Position start, Position finish, MyColor color, int width)
		{
			DrawLine(start.X, start.Y, finish.X, finish.Y, color, width);
		}

		/// <summary>
		/// Draws eight lines to finish, one from each neighbour of start around a 3x3 block, giving
		/// a needle that is thick at start and narrows to one pixel at finish. The centre line
		/// itself is not drawn.
		/// </summary>
		public static void DrawNeedle(Vector2 start, Vector2 finish, MyColor color)
		{
			int x1 = (int)start.X;
			int y1 = (int)start.Y;
			int x2 = (int)finish.X;
			int y2 = (int)finish.Y;
			int width = 1;

			DrawLine(x1 - 1, y1 - 1, x2, y2, color, width);
			DrawLine(x1, y1 - 1, x2, y2, color, width);
			DrawLine(x1 + 1, y1 - 1, x2, y2, color, width);
			DrawLine(x1 - 1, y1, x2, y2, color, width);
			DrawLine(x1 + 1, y1, x2, y2, color, width);
			DrawLine(x1 - 1, y1 + 1, x2, y2, color, width);
			DrawLine(x1, y1 + 1, x2, y2, color, width);
			DrawLine(x1 + 1, y1 + 1, x2, y2, color, width);
		}

		public static void DrawLine(int x1, int y1, int x2, int y2, MyColor color)
		{
			DrawLine(x1, y1, x2, y2, color, 1);
		}

		public static void DrawLine(int x1, int y1, int x2, int y2, MyColor color, int width)
		{
			int temp;

			// A horizontal line is one filled rectangle. The +1 makes both ends inclusive, so
			// (2,5) to (6,5) is 5 pixels. (width-1)/2 centres the thickness, so width 3 covers
			// rows 4 to 6.
			if (y1 == y2)
			{
				if (x2 < x1)
				{
					temp = x1;
					x1 = x2;
					x2 = temp;
				}
				Draw(Tex.white, new Rectangle(x1, y1 - ((width - 1) / 2), x2 - x1 + 1, width), color);
				return;
			}

			if (x1 == x2)
			{
				if (y2 < y1)
				{
					temp = y1;
					y1 = y2;
					y2 = temp;
				}
				Draw(Tex.white, new Rectangle(x1 - ((width - 1) / 2), y1, width, y2 - y1 + 1), color);
				return;
			}

			// Any other slope becomes a rectangle rotated to the line's angle. The length gets +1
			// like the axis cases, so (0,0) to (3,4) draws 6 pixels.
			Vector2 vector = new Vector2((float)x2, (float)y2) - new Vector2((float)x1, (float)y1);
			float angle = GetAngleFromVector(vector);
			float length = vector.Length() + 1.0f;
			Draw(Tex.white, new Rectangle(x1, y1, (int)length, width), null, color, MathHelper.ToRadians(angle), new Vector2(0, 32));
		}

		/// <summary>
		/// Each edge runs from one of the two given corners to a derived corner, so any pair of
		/// opposite corners works.
		/// </summary>
		public static void DrawBox(Position point1, Position point2, MyColor color, int width)
		{
			DrawLine(point1, new Position(point2.X, point1.Y), color, width);
			DrawLine(point2, new Position(point2.X, point1.Y), color, width);
			DrawLine(point1, new Position(point1.X, point2.Y), color, width);
			DrawLine(point2, new Position(point1.X, point2.Y), color, width);
		}

		public static void DrawString(RuntimeFont font, String text, Vector2 position, MyColor color)
		{
			DrawString(font, text, position, color, 1.0f);
		}

		/// <summary>
		/// The glyph index is the character code minus 32. Characters outside the font's range are
		/// skipped without advancing. Scale sets both the glyph's drawn size and the advance.
		/// </summary>
		public static void DrawString(RuntimeFont font, String text, Vector2 position, MyColor color, float scale)
		{
			for (int i = 0; i < text.Length; i++)
			{
				int c = (int)text[i] - 32;

				if ((c >= 0) && (c < font.charCount))
				{
					Rectangle target = new Rectangle((int)position.X, (int)position.Y, (int)(font.characterWidth[c] * scale), (int)(font.fontHeight * scale));
					Rectangle source = new Rectangle(font.characterX[c], font.characterY[c], font.characterWidth[c], font.fontHeight);
					Draw(font.characters, target, source, color);
					position.X += (font.characterWidth[c] * scale);
				}
			}
		}

		public static void DrawString(DisplayFont font, String text, Vector2 position, MyColor color)
		{
			// Any value other than Small or Medium, including Huge, is drawn with the large sheet.
			switch (font)
			{
				case DisplayFont.Small:
					DrawStringSmall(text, position, color);
					break;
				case DisplayFont.Medium:
					DrawStringMedium(text, position, color);
					break;
				case DisplayFont.Large:
					DrawStringLarge(text, position, color);
					break;
				default:
					DrawStringLarge(text, position, color);
					break;
			}
		}

		/// <summary>
		/// The sheet holds 16 cells per row, each 6x8 with a 5x7 glyph. For example 'A' (65) is in
		/// column 1, row 4, so its source is (6,32).
		/// </summary>
		public static void DrawStringSmall(String text, Vector2 position, MyColor color)
		{
			for (int i = 0; i < text.Length; i++)
			{
				int c = (int)text[i];

				if ((c >= 0) && (c < 128))
				{
					Rectangle target = new Rectangle((int)position.X, (int)position.Y, 5, 7);
					Rectangle source = new Rectangle((c % 16) * 6, (c / 16) * 8, 5, 7);
					Draw(Tex.smallFont, target, source, color);
					position.X += 6;
				}
			}
		}

		/// <summary>
		/// Cells are 8x16 with a 7x15 glyph, so 'A' reads from (8,64).
		/// </summary>
		public static void DrawStringMedium(String text, Vector2 position, MyColor color)
		{
			for (int i = 0; i < text.Length; i++)
			{
				int c = (int)text[i];

				if ((c >= 0) && (c < 256))
				{
					Draw(Tex.mediumFont, new Rectangle((int)position.X, (int)position.Y, 7, 15), new Rectangle((c % 16) * 8, (c / 16) * 16, 7, 15), color);
					position.X += 8;
				}
			}
		}

		/// <summary>
		/// Cells are 16x24 and the whole cell is drawn, so 'A' reads from (16,96).
		/// </summary>
		public static void DrawStringLarge(String text, Vector2 position, MyColor color)
		{
			for (int i = 0; i < text.Length; i++)
			{
				int c = (int)text[i];

				if ((c >= 0) && (c < 256))
				{
					Draw(Tex.largeFont, new Rectangle((int)position.X, (int)position.Y, 16, 24), new Rectangle((c % 16) * 16, (c / 16) * 24, 16, 24), color);
					position.X += 16;
				}
			}
		}

		/// <summary>
		/// Returns the unscaled width, summed over the same characters DrawString draws, and the
		/// font height.
		/// </summary>
		public static Vector2 MeasureString(RuntimeFont font, String text)
		{
			Vector2 result = Vector2.Zero;
			result.Y = font.fontHeight;

			for (int i = 0, length = text.Length; i < length; i++)
			{
				int c = (int)text[i] - 32;

				if ((c >= 0) && (c < font.charCount))
				{
					result.X += font.characterWidth[c];
				}
			}

			return result;
		}

		/// <summary>
		/// Reports the cell advance and line height, not the drawn glyph: the Small glyph is 5x7
		/// inside a 6x8 cell.
		/// </summary>
		public static void MeasureCharacter(DisplayFont font, out int width, out int height)
		{
			switch (font)
			{
				case DisplayFont.Small:
					width = 6;
					height = 8;
					break;
				case DisplayFont.Medium:
					width = 8;
					height = 16;
					break;
				case DisplayFont.Large:
					width = 16;
					height = 24;
					break;
				case DisplayFont.Huge:
					width = 32;
					height = 48;
					break;
				default:
					width = 16;
					height = 24;
					break;
			}
		}

		/// <summary>
		/// Every character has the same width, so "ABC" in Medium measures (24,16).
		/// </summary>
		public static Vector2 MeasureString(DisplayFont font, String text)
		{
			int width;
			int height;
			MeasureCharacter(font, out width, out height);
			return new Vector2(text.Length * width, height);
		}

		/// <summary>
		/// Splits at single spaces, and the end of the text closes the last word. A word moves to a
		/// new line when the line plus word would exceed maxWidth. For example, with maxWidth 40,
		/// Small and scale 1, "ab cd efg" gives "ab cd" (30) and then "efg". The joining space is
		/// not measured, and long words are never split. If the first word alone is too wide, an
		/// empty line comes first.
		/// </summary>
		public static List<String> WrapText(String text, DisplayFont font, float scale, int maxWidth)
		{
			List<String> strings = new List<String>();
			StringBuilder wordString = new StringBuilder();
			StringBuilder line = new StringBuilder();

			for (int i = 0; i < text.Length + 1; i++)
			{
				if ((i == text.Length) || (text[i] == ' '))
				{
					// Get measurements
					Vector2 lineMeasure = MeasureString(font, line.ToString()) * scale;
					Vector2 wordMeasure = MeasureString(font, wordString.ToString()) * scale;

					if (lineMeasure.X + wordMeasure.X > maxWidth)
					{
						// The line is done
						strings.Add(line.ToString());
						line = wordString;
						wordString = new StringBuilder();
					}
					else
					{
						// Add the word
						if (line.Length > 0)
						{
							line.Append(' ');
						}
						line.Append(wordString);
						wordString.Clear();
					}
				}
				else
				{
					wordString.Append(text[i]);
				}
			}

			if (line.Length > 0)
			{
				strings.Add(line.ToString());
			}

			return strings;
		}

		/// <summary>
		/// Works like the DisplayFont overload but measures proportional widths from the
		/// RuntimeFont.
		/// </summary>
		public static List<String> WrapText(String text, RuntimeFont font, float scale, int maxWidth)
		{
			List<String> strings = new List<String>();
			StringBuilder wordString = new StringBuilder();
			StringBuilder line = new StringBuilder();

			for (int i = 0; i < text.Length + 1; i++)
			{
				if ((i == text.Length) || (text[i] == ' '))
				{
					// Get measurements
					Vector2 lineMeasure = MeasureString(font, line.ToString()) * scale;
					Vector2 wordMeasure = MeasureString(font, wordString.ToString()) * scale;

					if (lineMeasure.X + wordMeasure.X > maxWidth)
					{
						// The line is done
						strings.Add(line.ToString());
						line = wordString;
						wordString = new StringBuilder();
					}
					else
					{
						// Add the word
						if (line.Length > 0)
						{
							line.Append(' ');
						}
						line.Append(wordString);
						wordString.Clear();
					}
				}
				else
				{
					wordString.Append(text[i]);
				}
			}

			if (line.Length > 0)
			{
				strings.Add(line.ToString());
			}

			return strings;
		}

		/// <summary>
		/// The 550MDI and 700MDI modules use 5-5-5 bits; other modules use 5-6-5. Each channel
		/// keeps its top bits, so white gives 0x7FFF in 5-5-5 and 0xFFFF in 5-6-5.
		/// </summary>
		public static UInt16 ColorToPixel(MyColor color)
		{
			UInt16 pixel;
			if ((Global.publishModule == Module.Module550MDI) ||
				(Global.publishModule == Module.Module700MDI))
			{
				pixel = (UInt16)((color.R << 7) & 0x7c00);
				pixel |= (UInt16)((color.G << 2) & 0x3e0);
				pixel |= (UInt16)((color.B >> 3) & 0x1f);
			}
			else
			{
				pixel = (UInt16)((color.R << 8) & 0xf800);
				pixel |= (UInt16)((color.G << 3) & 0x7e0);
				pixel |= (UInt16)((color.B >> 3) & 0x1f);
			}

			return pixel;
		}

		/// <summary>
		/// Each field is shifted back to the top of an 8-bit channel. When a channel's top bit is
		/// set, its empty low bits are filled, so a full 5-bit red of 0xF8 becomes 0xFF.
		/// </summary>
		public static MyColor PixelToColor(UInt16 pixel)
		{
			int red;
			int green;
			int blue;

			if ((Global.publishModule == Module.Module550MDI) || 
				(Global.publishModule == Module.Module700MDI))
			{
				red = (pixel & 0x7c00) >> 7;
				green = (pixel & 0x3e0) >> 2;
				blue = (pixel & 0x1f) << 3;

				// Fill in bit fields
				if ((red & 0x80) != 0)
				{
					red |= 0x07;
				}

				if ((green & 0x80) != 0)
				{
					green |= 0x07;
				}

				if ((blue & 0x80) != 0)
				{
					blue |= 0x07;
				}
			}
			else
			{
				red = (pixel & 0xf800) >> 8;
				green = (pixel & 0x7e0) >> 3;
				blue = (pixel & 0x1f) << 3;

				// Fill in bit fields
				if ((red & 0x80) != 0)
				{
					red |= 0x07;
				}

				if ((green & 0x80) != 0)
				{
					green |= 0x03;
				}

				if ((blue & 0x80) != 0)
				{
					blue |= 0x07;
				}
			}

			return new MyColor(red, green, blue);
		}

		/// <summary>
		/// The bytes are read as blue (lowest), then green, then red, and the top byte is ignored,
		/// so 0x00FF8000 gives R 255, G 128, B 0.
		/// </summary>
		public static MyColor UIntToColor(UInt32 pixel)
		{
			int red;
			int green;
			int blue;

			blue = (int)pixel & 0xff;
			pixel >>= 8;
			green = (int)pixel & 0xff;
			pixel >>= 8;
			red = (int)pixel & 0xff;

			return new MyColor(red, green, blue);
		}

		/// <summary>
		/// Draws a border from 8-pixel slices of the texture's top-left 24x24 area. When both sizes
		/// are at most 24, the whole texture is stretched. When only the height is at most 24,
		/// three full-height columns are drawn with a stretched middle. Otherwise nine patches are
		/// drawn: 8x8 corners, stretched edges and centre, and the centre is skipped for
		/// Tex.selector.
		/// </summary>
		public static void DrawBorder(int x, int y, int cx, int cy, MyColor color, Texture2D texture)
		{
			if (cy <= 24)
			{
				if (cx <= 24)
				{
					Draw(texture, new Rectangle(x, y, cx, cy), color);
				}
				else
				{
					Draw(texture, new Rectangle(x, y, 8, cy), new Rectangle(0, 0, 8, 24), color);
					Draw(texture, new Rectangle(x + 8, y, cx - 16, cy), new Rectangle(8, 0, 8, 24), color);
					Draw(texture, new Rectangle(x + cx - 8, y, 8, cy), new Rectangle(16, 0, 8, 24), color);
				}
			}
			else
			{
				for (int j = 0; j < 3; j++)
				{
					for (int i = 0; i < 3; i++)
					{
						if ((texture != Tex.selector) || (i != 1) || (j != 1))
						{
							int tx;
							int ty;
							int tcx;
							int tcy;
							int sx;
							int sy;

							if (i == 0)
							{
								tx = x;
								tcx = 8;
								sx = 0;
							}
							else if (i == 1)
							{
								tx = x + 8;
								tcx = cx - 16;
								sx = 8;
							}
							else
							{
								tx = x + cx - 8;
								tcx = 8;
								sx = 16;
							}

							if (j == 0)
							{
								ty = y;
								tcy = 8;
								sy = 0;
							}
							else if (j == 1)
							{
								ty = y + 8;
								tcy = cy - 16;
								sy = 8;
							}
							else
							{
								ty = y + cy - 8;
								tcy = 8;
								sy = 16;
							}

							Draw(texture, new Rectangle(tx, ty, tcx, tcy), new Rectangle(sx, sy, 8, 8), color);
						}
					}
				}
			}
		}

		/// <summary>
		/// Angle is in degrees; returns the unit vector (cos, sin).
		/// </summary>
		public static Vector2 GetNormalFromAngle(float angle)
		{
			return new Vector2((float)Math.Cos(MathHelper.ToRadians(angle)), (float)Math.Sin(MathHelper.ToRadians(angle)));
		}

		/// <summary>
		/// Atan2 gives -180 to 180, which is shifted into 0 to 360, so (0,-1) gives 270.
		/// </summary>
		public static float GetAngleFromVector(Vector2 vector)
		{
			float angle = MathHelper.ToDegrees((float)Math.Atan2(vector.Y, vector.X));
			if (angle < 0.0f)
			{
				angle += 360.0f;
			}
			return angle;
		}

		/// <summary>
		/// Turns source toward target by speed degrees along the shorter arc. When the plain
		/// difference is over 180, the shorter way crosses 0/360, so the step direction flips. For
		/// example, 350 toward 10 at speed 5 gives 355, then 0, then 5. The result is snapped to
		/// target once the remaining arc is at most speed, and wrapped once into [0, 360).
		/// </summary>
		public static float SeekRotation(float source, float target, float speed)
		{
			float delta = target - source;
			float absDelta = Math.Abs(delta);
			if (absDelta > 180.0f)
			{
				if (absDelta >= 360.0f - speed)
				{
					source = target;
				}
				else
				{
					if (source < target)
					{
						source -= speed;
					}
					else
					{
						source += speed;
					}
				}
			}
			else
			{
				if (absDelta <= speed)
				{
					source = target;
				}
				else
				{
					if (source < target)
					{
						source += speed;
					}
					else
					{
						source -= speed;
					}
				}
			}

			if (source < 0.0f)
			{
				source += 360.0f;
			}

			if (source >= 360.0f)
			{
				source -= 360.0f;
			}

			return source;
		}

		/// <summary>
		/// Moves at most amount along the straight line. A zero distance returns early before the
		/// division, and source (0,0) to target (3,4) with amount 2 gives (1.2, 1.6).
		/// </summary>
		public static Vector2 SeekVector(Vector2 source, Vector2 target, float amount)
		{
			Vector2 direction;

			// Calculate the delta vector
			direction = target - source;

			// Normalize the vector
			float length = direction.Length();
			if (length == 0)
			{
				return source;
			}
			direction /= length;

			// Add this vector to the source vector
			if (length <= amount)
			{
				source = target;
			}
			else
			{
				source = source + (direction * amount);
			}

			return source;
		}

		public static Microsoft.Xna.Framework.Vector3 SeekVector(Microsoft.Xna.Framework.Vector3 source, Microsoft.Xna.Framework.Vector3 target, float amount)
		{
			Microsoft.Xna.Framework.Vector3 direction;

			// Calculate the delta vector
			direction = target - source;

			// Normalize the vector
			float length = direction.Length();
			if (length == 0)
			{
				return source;
			}
			direction /= length;

			// Add this vector to the source vector
			if (length <= amount)
			{
				source = target;
			}
			else
			{
				source = source + (direction * amount);
			}

			return source;
		}

		/// <summary>
		/// Steps by amount toward target, snapping to target when within amount so it does not
		/// overshoot.
		/// </summary>
		public static float SeekValue(float source, float target, float amount)
		{
			float length = Math.Abs(target - source);

			if (length <= amount)
			{
				source = target;
			}
			else if (source < target)
			{
				source += amount;
			}
			else
			{
				source -= amount;
			}

			return source;
		}

		/// <summary>
		/// The design being drawn takes priority; otherwise the active MDI child is used, and 0 is
		/// returned when there is none.
		/// </summary>
		public static int displayWidth
		{
			get
			{
				if (activeDrawDesign != null)
				{
					return activeDrawDesign.displayWidth;
				}

				DocForm doc = (DocForm)Program.mainForm.ActiveMdiChild;
				if (doc == null)
				{
					return 0;
				}

				return doc.displayWidth;
			}
		}

		public static int displayHeight
		{
			get
			{
				if (activeDrawDesign != null)
				{
					return activeDrawDesign.displayHeight;
				}

				DocForm doc = (DocForm)Program.mainForm.ActiveMdiChild;
				if (doc == null)
				{
					return 0;
				}

				return doc.displayHeight;
			}
		}

		/// <summary>
		/// A relative filename is resolved under Global.ApplicationPath. Any failure while loading
		/// returns null.
		/// </summary>
		public static Texture2D LoadTexture(string filename, bool absolutePath)
		{
			System.IO.FileStream stream = null;

			if (!absolutePath)
			{
				filename = Global.ApplicationPath + "\\" + filename;
			}

			Texture2D texture;

			try
			{
				// Load texture
				using (stream = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
				{
					texture = Texture2D.FromStream(graphicsDevice, stream);
					stream.Close();
				}

				// Premultiply alpha data
				Microsoft.Xna.Framework.Color[] data = new Microsoft.Xna.Framework.Color[texture.Width * texture.Height];
				texture.GetData<Microsoft.Xna.Framework.Color>(data);
				for (int i = 0; i < data.Length; i++)
				{
					data[i] = new Microsoft.Xna.Framework.Color(
						(data[i].R * data[i].A) / 255,
                        (data[i].G * data[i].A) / 255,
                        (data[i].B * data[i].A) / 255,
						(int)data[i].A);
				}
				texture.SetData<Microsoft.Xna.Framework.Color>(data);
			}
			catch
			{
				return null;
			}
			
			return texture;
		}
	}
}
