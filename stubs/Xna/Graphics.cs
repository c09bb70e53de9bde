// Stand-in for Microsoft XNA Framework (renderer): the Microsoft.Xna.Framework.Graphics members the project calls,
// over System.Drawing. A texture is a 32-bit premultiplied ARGB Bitmap; the device draws into its back-buffer Bitmap,
// or into the render target set; a sprite is Graphics.DrawImage under the Begin matrix, tinted by a ColorMatrix.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using SD = System.Drawing;

namespace Microsoft.Xna.Framework.Graphics
{
	public enum SpriteSortMode { Deferred }

	public enum SpriteEffects { None = 0, FlipHorizontally = 1, FlipVertically = 2 }

	public enum SurfaceFormat { Color }

	public enum DepthFormat { None }

	public enum RenderTargetUsage { PreserveContents = 1 }

	public class BlendState
	{
		internal bool opaque;

		public static readonly BlendState AlphaBlend = new BlendState();
		public static readonly BlendState Opaque = new BlendState { opaque = true };
	}

	public class PresentationParameters
	{
		public int BackBufferWidth { get; set; }
		public int BackBufferHeight { get; set; }
		public SurfaceFormat BackBufferFormat { get; set; }
		public DepthFormat DepthStencilFormat { get; set; }
		public int MultiSampleCount { get; set; }
	}

	public class GraphicsDevice
	{
		SD.Bitmap backBuffer;
		internal RenderTarget2D renderTarget;

		public PresentationParameters PresentationParameters { get; private set; }

		public GraphicsDevice(int width, int height)
		{
			PresentationParameters = new PresentationParameters { BackBufferWidth = width, BackBufferHeight = height };
		}

		/// <summary>The frame drawn with no render target set; made anew (blank) when PresentationParameters' size changes.</summary>
		public SD.Bitmap BackBuffer
		{
			get
			{
				PresentationParameters pp = PresentationParameters;
				if (backBuffer == null || backBuffer.Width != pp.BackBufferWidth || backBuffer.Height != pp.BackBufferHeight)
				{
					if (backBuffer != null) backBuffer.Dispose();
					backBuffer = new SD.Bitmap(pp.BackBufferWidth, pp.BackBufferHeight, PixelFormat.Format32bppPArgb);
				}
				return backBuffer;
			}
		}

		internal SD.Bitmap Target { get { return renderTarget != null ? renderTarget.bitmap : BackBuffer; } }

		public void Clear(Color color)
		{
			using (SD.Graphics g = SD.Graphics.FromImage(Target))
			{
				g.Clear(SD.Color.FromArgb(color.A, color.R, color.G, color.B));
			}
		}

		/// <summary>Null draws to the back buffer again.</summary>
		public void SetRenderTarget(RenderTarget2D renderTarget)
		{
			this.renderTarget = renderTarget;
		}

		public void Present(SD.Graphics g)
		{
			SD.Bitmap frame = BackBuffer;
			g.DrawImage(frame, new SD.Rectangle(0, 0, frame.Width, frame.Height));
		}
	}

	/// <summary>The bitmap has a border of one texel copied from the edge, for XNA's clamped sampling: Mono's
	/// libgdiplus always filters bilinearly and would fade a stretched texture to transparent at its edges.</summary>
	public class Texture2D : IDisposable
	{
		internal SD.Bitmap bitmap;
		int width, height;

		public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
		{
			// As XNA: Design.InitDisplayRenderTarget catches this for an empty display.
			if (width <= 0 || height <= 0) throw new ArgumentOutOfRangeException();
			this.width = width;
			this.height = height;
			bitmap = new SD.Bitmap(width + 2, height + 2, PixelFormat.Format32bppPArgb);
		}

		public int Width { get { return width; } }
		public int Height { get { return height; } }
		public bool IsDisposed { get; private set; }

		/// <summary>Keeps the file's colours as they are (not premultiplied), as XNA does.</summary>
		public static Texture2D FromStream(GraphicsDevice graphicsDevice, Stream stream)
		{
			using (SD.Bitmap source = new SD.Bitmap(stream))
			{
				Texture2D texture = new Texture2D(graphicsDevice, source.Width, source.Height);
				texture.Store(ReadPixels(source, PixelFormat.Format32bppArgb));
				return texture;
			}
		}

		public void GetData<T>(T[] data) where T : struct
		{
			Color[] colors = (Color[])(object)data;
			int[] pixels = Interior();
			for (int i = 0; i < colors.Length; i++) colors[i].PackedValue = SwapRB((uint)pixels[i]);
		}

		public void SetData<T>(T[] data) where T : struct
		{
			Color[] colors = (Color[])(object)data;
			int[] pixels = new int[width * height];
			for (int i = 0; i < colors.Length; i++) pixels[i] = (int)SwapRB(colors[i].PackedValue);
			Store(pixels);
		}

		public void Dispose()
		{
			bitmap.Dispose();
			IsDisposed = true;
		}

		internal void RestoreBorder() { Store(Interior()); }

		// Bitmap pixels are 0xAARRGGBB, XNA's are 0xAABBGGRR.
		static uint SwapRB(uint v) { return (v & 0xFF00FF00) | ((v >> 16) & 0xFF) | ((v & 0xFF) << 16); }

		static int[] ReadPixels(SD.Bitmap source, PixelFormat format)
		{
			BitmapData locked = source.LockBits(new SD.Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, format);
			int[] pixels = new int[source.Width * source.Height];
			Marshal.Copy(locked.Scan0, pixels, 0, pixels.Length);
			source.UnlockBits(locked);
			return pixels;
		}

		int[] Interior()
		{
			int[] padded = ReadPixels(bitmap, PixelFormat.Format32bppPArgb);
			int[] pixels = new int[width * height];
			for (int y = 0; y < height; y++) Array.Copy(padded, (y + 1) * (width + 2) + 1, pixels, y * width, width);
			return pixels;
		}

		void Store(int[] pixels)
		{
			int[] padded = new int[(width + 2) * (height + 2)];
			for (int y = 0; y < height + 2; y++)
				for (int x = 0; x < width + 2; x++)
					padded[y * (width + 2) + x] = pixels[Math.Min(Math.Max(y - 1, 0), height - 1) * width + Math.Min(Math.Max(x - 1, 0), width - 1)];
			BitmapData locked = bitmap.LockBits(new SD.Rectangle(0, 0, width + 2, height + 2), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
			Marshal.Copy(padded, 0, locked.Scan0, padded.Length);
			bitmap.UnlockBits(locked);
		}
	}

	/// <summary>A Bitmap never loses its contents, so ContentLost is never raised.</summary>
	public class RenderTarget2D : Texture2D
	{
		public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat preferredFormat,
			DepthFormat preferredDepthFormat, int preferredMultiSampleCount, RenderTargetUsage usage)
			: base(graphicsDevice, width, height)
		{
		}

		public event EventHandler<EventArgs> ContentLost { add { } remove { } }
	}

	public class SpriteBatch
	{
		GraphicsDevice device;
		SD.Graphics graphics;
		SD.Drawing2D.Matrix transform;
		RenderTarget2D target;

		public SpriteBatch(GraphicsDevice graphicsDevice)
		{
			device = graphicsDevice;
		}

		public void Begin(SpriteSortMode sortMode, BlendState blendState)
		{
			Begin(sortMode, blendState, null, null, null, null, Matrix.Identity);
		}

		/// <summary>Sprites are drawn at once, in call order, as Deferred gives. The four states have no System.Drawing
		/// counterpart; the project passes null.</summary>
		public void Begin(SpriteSortMode sortMode, BlendState blendState, object samplerState, object depthStencilState,
			object rasterizerState, object effect, Matrix transformMatrix)
		{
			Matrix m = transformMatrix;
			graphics = SD.Graphics.FromImage(device.Target);
			graphics.CompositingMode = blendState.opaque ? CompositingMode.SourceCopy : CompositingMode.SourceOver;
			graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
			graphics.PixelOffsetMode = PixelOffsetMode.Half;
			// Applied to the corners in Draw: Mono's DrawImage onto points ignores Graphics.Transform.
			transform = new SD.Drawing2D.Matrix(m.M11, m.M12, m.M21, m.M22, m.M41, m.M42);
			target = device.renderTarget;
			if (target != null) transform.Translate(1, 1, MatrixOrder.Append);
		}

		public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
		{
			Draw(texture, destinationRectangle, null, color, 0, new Vector2(), SpriteEffects.None, 0);
		}

		public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
		{
			Draw(texture, destinationRectangle, sourceRectangle, color, 0, new Vector2(), SpriteEffects.None, 0);
		}

		/// <summary>The origin, in source pixels, lands on the destination's X, Y; the sprite turns about it.</summary>
		public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color,
			float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
		{
			Rectangle d = destinationRectangle;
			Rectangle s = sourceRectangle ?? new Rectangle(0, 0, texture.Width, texture.Height);
			// Nothing shows (and GDI+ would refuse an empty rectangle).
			if (d.Width == 0 || d.Height == 0 || s.Width == 0 || s.Height == 0 || color.A == 0) return;

			float x0 = -origin.X * d.Width / s.Width, y0 = -origin.Y * d.Height / s.Height;
			float x1 = x0 + d.Width, y1 = y0 + d.Height, t;
			if ((effects & SpriteEffects.FlipHorizontally) != 0) { t = x0; x0 = x1; x1 = t; }
			if ((effects & SpriteEffects.FlipVertically) != 0) { t = y0; y0 = y1; y1 = t; }
			float cos = (float)Math.Cos(rotation), sin = (float)Math.Sin(rotation);
			SD.PointF[] corners = {
				new SD.PointF(d.X + x0 * cos - y0 * sin, d.Y + x0 * sin + y0 * cos),
				new SD.PointF(d.X + x1 * cos - y0 * sin, d.Y + x1 * sin + y0 * cos),
				new SD.PointF(d.X + x0 * cos - y1 * sin, d.Y + x0 * sin + y1 * cos) };
			transform.TransformPoints(corners);
			using (ImageAttributes attributes = Tint(color))
			{
				graphics.DrawImage(texture.bitmap, corners, new SD.RectangleF(s.X + 1, s.Y + 1, s.Width, s.Height), SD.GraphicsUnit.Pixel, attributes);
			}
		}

		/// <summary>XNA multiplies each premultiplied texel by the colour; GDI+ applies the matrix to unpremultiplied
		/// colour, so red, green and blue are divided by the alpha that also scales the texel's alpha.</summary>
		static ImageAttributes Tint(Color c)
		{
			if (c.PackedValue == 0xFFFFFFFF) return null;
			float a = c.A / 255f;
			ImageAttributes attributes = new ImageAttributes();
			attributes.SetColorMatrix(new ColorMatrix { Matrix00 = c.R / 255f / a, Matrix11 = c.G / 255f / a, Matrix22 = c.B / 255f / a, Matrix33 = a });
			return attributes;
		}

		public void End()
		{
			graphics.Dispose();
			transform.Dispose();
			graphics = null;
			if (target != null) target.RestoreBorder();
		}
	}
}
