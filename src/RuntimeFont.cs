using Microsoft.Xna.Framework.Graphics;

namespace CANcreate
{
	/// <summary>
	/// A proportional font cut from the medium font sheet (16 glyphs a row in 8x16 cells, indexed
	/// by character code). Glyph c is character c + 32; its width runs to its last inked column
	/// plus one column of spacing.
	/// </summary>
	class RuntimeFont
	{
		const int cellWidth = 8;
		const int cellHeight = 16;

		public Texture2D characters;
		public int charCount;
		public int fontHeight;
		public int[] characterX;
		public int[] characterY;
		public int[] characterWidth;

		public void Init()
		{
			characters = Tex.mediumFont;
			fontHeight = cellHeight;
			charCount = characters.Width / cellWidth * (characters.Height / cellHeight) - 32;
			characterX = new int[charCount];
			characterY = new int[charCount];
			characterWidth = new int[charCount];

			Microsoft.Xna.Framework.Color[] data = new Microsoft.Xna.Framework.Color[characters.Width * characters.Height];
			characters.GetData(data);
			for (int c = 0; c < charCount; c++)
			{
				characterX[c] = (c + 32) % 16 * cellWidth;
				characterY[c] = (c + 32) / 16 * cellHeight;
				int width = cellWidth / 2;
				for (int x = 0; x < cellWidth; x++)
				{
					for (int y = 0; y < cellHeight; y++)
					{
						if (data[(characterY[c] + y) * characters.Width + characterX[c] + x].A != 0)
						{
							width = x + 2;
						}
					}
				}
				characterWidth[c] = System.Math.Min(width, cellWidth);
			}
		}
	}
}
