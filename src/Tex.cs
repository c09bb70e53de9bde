/*
 * Holds the application's shared textures in static fields so drawing code anywhere can reach
 * them. LoadTextures must run before those fields are used, since until then each one is null. It
 * reads each image from the Content folder through Render.LoadTexture, then initializes
 * Render.font1. StringToTexture turns a part-category name into the matching sheet.
 */
using System;

using Microsoft.Xna.Framework.Graphics;

namespace CANcreate
{
  static class Tex
  {
    public static Texture2D buttons;
    public static Texture2D control;
    public static Texture2D disk;
    public static Texture2D display;
    public static Texture2D extended;
    public static Texture2D flops;
    public static Texture2D gates;
    public static Texture2D grid;
    public static Texture2D largeFont;
    public static Texture2D math;
    public static Texture2D mediumFont;
    public static Texture2D notDot;
    public static Texture2D selector;
    public static Texture2D smallFont;
    public static Texture2D special;
    public static Texture2D symbols;
    public static Texture2D target;
    public static Texture2D timers;
    public static Texture2D unavailable;
    public static Texture2D video;
    public static Texture2D white;

    static Tex()
    {
    }

    /// <summary>
    /// Each field is assigned from its own PNG in the Content folder. Render.font1.Init runs only
    /// after every texture field has been set.
    /// </summary>
    public static void LoadTextures()
    {
      buttons = LoadTexture(@"Content\Buttons.png");
      control = LoadTexture(@"Content\Control.png");
      disk = LoadTexture(@"Content\Disk.png");
      display = LoadTexture(@"Content\Display.png");
      extended = LoadTexture(@"Content\Extended.png");
      flops = LoadTexture(@"Content\Flops.png");
      gates = LoadTexture(@"Content\Gates.png");
      grid = LoadTexture(@"Content\Grid.png");
      largeFont = LoadTexture(@"Content\LargeFont.png");
      math = LoadTexture(@"Content\Math.png");
      mediumFont = LoadTexture(@"Content\MediumFont.png");
      notDot = LoadTexture(@"Content\NotDot.png");
      selector = LoadTexture(@"Content\Selector.png");
      smallFont = LoadTexture(@"Content\SmallFont.png");
      special = LoadTexture(@"Content\Special.png");
      symbols = LoadTexture(@"Content\Symbols.png");
      target = LoadTexture(@"Content\Target.png");
      timers = LoadTexture(@"Content\Timers.png");
      video = LoadTexture(@"Content\Video.png");
      unavailable = LoadTexture(@"Content\Unavailable.png");
      white = LoadTexture(@"Content\White.png");

      Render.font1.Init();
    }

    /// <summary>
    /// Forwards to Render.LoadTexture and always passes false as its second argument.
    /// </summary>
    public static Texture2D LoadTexture(string filename)
    {
      return Render.LoadTexture(filename, false);
    }

    /// <summary>
    /// The match ignores case through ToUpperInvariant, so "gates" and "Gates" both give the gates
    /// texture. Only the ten category sheets are listed; any other name, such as "GRID", gives
    /// null. Null text throws before the switch.
    /// </summary>
    public static object StringToTexture(string text)
    {
      switch (text.ToUpperInvariant())
      {
        case "GATES": return gates;
        case "SPECIAL": return special;
        case "MATH": return math;
        case "DISPLAY": return display;
        case "FLOPS": return flops;
        case "TIMERS": return timers;
        case "DISK": return disk;
        case "VIDEO": return video;
        case "EXTENDED": return extended;
        case "CONTROL": return control;
      }

      return null;
    }
  }
}
