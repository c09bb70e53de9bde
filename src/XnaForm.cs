using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CANcreate
{
	/// <summary>
	/// A form whose client area is drawn through the shared renderer: BeginDraw sizes the back
	/// buffer to the client area, EndDraw shows it.
	/// </summary>
	class XnaForm : Form
	{
		string errorMessage = "";

		public XnaForm()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque, true);
		}

		// Mono leaves no control focused after a modal dialog closes; a click takes the keys back.
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}

		public bool BeginDraw()
		{
			try
			{
				int width = Math.Max(1, ClientSize.Width);
				int height = Math.Max(1, ClientSize.Height);
				if (Render.graphicsDevice == null)
				{
					Render.graphicsDevice = new GraphicsDevice(width, height);
				}
				if (Render.spriteBatch == null)
				{
					Render.spriteBatch = new SpriteBatch(Render.graphicsDevice);
				}
				Render.graphicsDevice.PresentationParameters.BackBufferWidth = width;
				Render.graphicsDevice.PresentationParameters.BackBufferHeight = height;
				Render.SetRenderTarget(null);
				return true;
			}
			catch (Exception e)
			{
				errorMessage = e.Message;
				return false;
			}
		}

		public void EndDraw()
		{
			using (System.Drawing.Graphics graphics = CreateGraphics())
			{
				Render.graphicsDevice.Present(graphics);
			}
		}

		public void ShowErrorMessage()
		{
			using (System.Drawing.Graphics graphics = CreateGraphics())
			{
				graphics.Clear(System.Drawing.SystemColors.Window);
				graphics.DrawString("Unable to draw: " + errorMessage, Font, System.Drawing.SystemBrushes.WindowText, 10, 10);
			}
		}

		/// <summary>
		/// Design to window: scale by the zoom, then shift by the scroll position, the inverse of
		/// DocForm.GetMouseRawPos.
		/// </summary>
		public Matrix GetTransformationMatrix(float zoom)
		{
			return Matrix.CreateScale(zoom) * Matrix.CreateTranslation(AutoScrollPosition.X, AutoScrollPosition.Y, 0);
		}
	}
}
