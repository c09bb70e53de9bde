/*
 * Loads an image file lazily into two GPU textures, one as read and one with colour channels
 * premultiplied by alpha. Either texture property runs LoadImage on first access and falls back to
 * Tex.unavailable while its texture is null. A failed load sets loadFail, so later calls return at
 * once until that flag is cleared. Dispose frees both textures and clears loaded, so the next
 * access reloads the file.
 */
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Img = System.Drawing.Image;
namespace CANcreate
{
	class MyImage
	{
		public bool loaded = false;
		public bool loadFail = false;
		public bool usedSchematic = false;
		public bool usedCode = false;
		public bool anyTransparent;
		public bool anyUsed { get { return usedSchematic || usedCode; } }
		public string name = "";
		public string filename = "";
		public string simpleName = "";
		public string publishFilename = "";
		public string folder = "";
		public string owner = "";
		public override string ToString() { return simpleName; }

		Texture2D sourceImageStore;
		Texture2D premultImageStore;

		public void LoadImage()
		{
			System.IO.FileStream fSrc = null;
			anyTransparent = false;
			if (loadFail) { return; }
			try
			{
				using (fSrc = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
				{
					sourceImageStore = Texture2D.FromStream(Render.graphicsDevice, fSrc);
					fSrc.Close();
				}
				Color[] clrSrc = new Color[sourceImageStore.Width * sourceImageStore.Height];
				sourceImageStore.GetData(clrSrc);
				for (int q = 0; q < clrSrc.Length; ++q)
				{
					// Integer premultiply, for example R 200 with A 128 gives 200*128/255 = 100,
					// rounded down.
					clrSrc[q] = new Color((clrSrc[q].R * clrSrc[q].A / 255), (clrSrc[q].G * clrSrc[q].A / 255), (clrSrc[q].B * clrSrc[q].A / 255), clrSrc[q].A);
					// Cleared at the start of each load, so it reflects only the latest file.
					if (clrSrc[q].A < 255) { anyTransparent = true; }
				}


				premultImageStore = new Texture2D(Render.graphicsDevice, sourceImageStore.Width, sourceImageStore.Height);

				premultImageStore.SetData(clrSrc);
				loaded = true;
			}
			catch
			{
				loadFail = true;
			}

		}
		public void GetTextureSize(out int width, out int height)
		{
			Texture2D tex = sourceImage;
			if (tex == null) { width = height = 0; return; }
			width = tex.Width; height = tex.Height;
		}
		public Texture2D sourceImage
		{
			get
			{
				if (!loaded)
				{
					LoadImage();
					if (sourceImageStore == null) { return Tex.unavailable; }
				}
				return sourceImageStore;
			}
		}
		public Texture2D premultImage
		{
			get
			{
				if (!loaded)
				{
					LoadImage();
					if (premultImageStore == null) { return Tex.unavailable; }
				}
				return premultImageStore;
			}
		}
		public void Dispose()
		{
			if (sourceImageStore != null)
			{
				if (!sourceImageStore.IsDisposed) { sourceImageStore.Dispose(); }
				sourceImageStore = null;
			}
			if (premultImageStore != null)
			{
				if (!premultImageStore.IsDisposed) { premultImageStore.Dispose(); }
				premultImageStore = null;
			}
			// Leaves loadFail untouched, so a file that failed to load stays failed after
			// disposal.
			loaded = false;
		}
	}
}
