/*
 * Bundles the parameters of one drawing operation: type selects its kind, while texture, source
 * and target rectangles, text, font, colors, background mode, positions, rotation and origin hold
 * its values, defaulting to empty, zero, white-on-black or opaque.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CANcreate
{
  class BatchDraw
  {
    public DrawType type;
    public Texture2D texture;
    public Rectangle target = Rectangle.Empty;
    public Rectangle source = Rectangle.Empty;
    public string text = "";
    public DisplayFont font = DisplayFont.Large;
    public MyColor foreColor = MyColor.White;
    public MyColor backColor = MyColor.Black;
    public BackgroundMode backgroundMode = BackgroundMode.Opaque;
    public Position position1 = Position.Zero;
    public Position position2 = Position.Zero;
    public float rotation = 0.0F;
    public Vector2 origin = Vector2.Zero;

    public BatchDraw()
    {
    }
  }
}
