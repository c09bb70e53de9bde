using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework.Graphics;

namespace CANcreate
{
	/// <summary>
	/// The image library: every picture under the Library and User folders of rootUserFolder,
	/// after a "[None]" entry. An image's name is its folder and file name without extension,
	/// e.g. "User\Logo".
	/// </summary>
	static class Library
	{
		public static string rootUserFolder = Global.ApplicationPath;
		public static List<MyImage> imageCollection = new List<MyImage>();

		static Library()
		{
			MyImage none = new MyImage();
			none.name = "[None]";
			none.simpleName = "[None]";
			imageCollection.Add(none);
			foreach (string owner in new string[] { "Library", "User" })
			{
				string root = Path.Combine(rootUserFolder, owner);
				if (!Directory.Exists(root)) continue;
				List<string> files = new List<string>(Directory.GetFiles(root, "*.*", SearchOption.AllDirectories));
				files.Sort(StringComparer.OrdinalIgnoreCase);
				foreach (string file in files)
				{
					string extension = Path.GetExtension(file).ToUpperInvariant();
					if (extension != ".PNG" && extension != ".BMP" && extension != ".JPG" && extension != ".GIF") continue;
					MyImage image = new MyImage();
					image.filename = file;
					image.owner = owner;
					image.folder = (owner + Path.GetDirectoryName(file).Substring(root.Length)).Replace('/', '\\');
					image.simpleName = Path.GetFileNameWithoutExtension(file);
					image.name = image.folder + "\\" + image.simpleName;
					image.publishFilename = GetPublishFilename(image.simpleName);
					imageCollection.Add(image);
				}
			}
		}

		/// <summary>
		/// Up to eight upper-case letters and digits, e.g. "Gauge face-2" gives "GAUGEFAC".
		/// </summary>
		static string GetPublishFilename(string simpleName)
		{
			StringBuilder builder = new StringBuilder();
			foreach (char c in simpleName.ToUpperInvariant())
			{
				if (builder.Length < 8 && ((c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '_')) builder.Append(c);
			}
			return builder.Length > 0 ? builder.ToString() : "IMAGE";
		}

		public static MyImage GetImageWithName(string name)
		{
			foreach (MyImage image in imageCollection)
			{
				if (string.Compare(image.name, name, true) == 0) return image;
			}
			return null;
		}

		/// <summary>
		/// As GetImageWithName, but never the "[None]" entry.
		/// </summary>
		public static MyImage GetImageWithNameNoEmpty(string name)
		{
			MyImage image = GetImageWithName(name);
			if (image == imageCollection[0]) return null;
			return image;
		}

		/// <summary>
		/// Finds an image by the file name a script gives, without extension: its publish name or
		/// its own file name.
		/// </summary>
		public static MyImage GetImageFromFilename(string filename)
		{
			for (int i = 1; i < imageCollection.Count; i++)
			{
				MyImage image = imageCollection[i];
				if (string.Compare(image.publishFilename, filename, true) == 0 || string.Compare(image.simpleName, filename, true) == 0) return image;
			}
			return null;
		}

		public static Texture2D GetImagePremultTexture(string name)
		{
			MyImage image;
			return GetImagePremultTexture(name, out image);
		}

		public static Texture2D GetImagePremultTexture(string name, out MyImage image)
		{
			image = GetImageWithNameNoEmpty(name);
			if (image == null) return null;
			return image.premultImage;
		}

		public static void ClearUsedFlags()
		{
			foreach (MyImage image in imageCollection)
			{
				image.usedSchematic = false;
				image.usedCode = false;
			}
		}

		public static void SetUsedFlags(Design design)
		{
			foreach (Part part in design.partList)
			{
				if (part.isDeleted) continue;
				MyImage image = GetImageWithNameNoEmpty(part.image);
				if (image != null) image.usedSchematic = true;
			}
		}

		public static void ClearCodeUsedFlags()
		{
			foreach (MyImage image in imageCollection)
			{
				image.usedCode = false;
			}
		}

		/// <summary>
		/// Marks as used by code every image that a string constant of the script names, e.g.
		/// "LOGO.BMP". The text is left as it is.
		/// </summary>
		public static bool ProcessResources(StringBuilder input)
		{
			int start = -1;
			for (int i = 0; i < input.Length; i++)
			{
				if (input[i] == '\\' && start >= 0)
				{
					i++;
				}
				else if (input[i] == '"')
				{
					if (start < 0)
					{
						start = i + 1;
						continue;
					}
					string text = input.ToString(start, i - start);
					text = text.Substring(Math.Max(text.LastIndexOf('\\'), text.LastIndexOf('/')) + 1);
					if (text.LastIndexOf('.') > 0) text = text.Substring(0, text.LastIndexOf('.'));
					MyImage image = GetImageFromFilename(text);
					if (image != null) image.usedCode = true;
					start = -1;
				}
			}
			return true;
		}

		/// <summary>
		/// Writes the image scaled to width x height: PNG for a .PNG name, else a bitmap, with
		/// alpha when transparent (.BMT) and on black when not.
		/// </summary>
		public static bool SaveBitmapImage(MyImage image, string filename, bool transparent, int width, int height)
		{
			try
			{
				using (System.Drawing.Image source = System.Drawing.Image.FromFile(image.filename))
				using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height, transparent ?
					System.Drawing.Imaging.PixelFormat.Format32bppArgb : System.Drawing.Imaging.PixelFormat.Format24bppRgb))
				using (FileStream stream = new FileStream(filename, FileMode.Create))
				{
					using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
					{
						graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
						// Scaling blends in the pixels around the source, so it is drawn from a copy whose
						// edge repeats two pixels outward (wrap modes are not honoured under Mono).
						using (System.Drawing.Bitmap copy = new System.Drawing.Bitmap(source))
						using (System.Drawing.Bitmap padded = new System.Drawing.Bitmap(source.Width + 4, source.Height + 4))
						{
							for (int y = 0; y < padded.Height; y++)
								for (int x = 0; x < padded.Width; x++)
									padded.SetPixel(x, y, copy.GetPixel(Math.Min(Math.Max(x - 2, 0), copy.Width - 1), Math.Min(Math.Max(y - 2, 0), copy.Height - 1)));
							graphics.DrawImage(padded, new System.Drawing.Rectangle(0, 0, width, height), 2, 2, source.Width, source.Height, System.Drawing.GraphicsUnit.Pixel);
						}
					}
					bitmap.Save(stream, Path.GetExtension(filename).ToUpperInvariant() == ".PNG" ?
						System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Bmp);
				}
				return true;
			}
			catch (Exception e)
			{
				Publish.AddMessage(String.Format("Error: Unable to publish image {0}: {1}", filename, e.Message), "");
				return false;
			}
		}

		/// <summary>
		/// Frees every loaded texture; each image reloads on its next use.
		/// </summary>
		public static void Dispose()
		{
			foreach (MyImage image in imageCollection)
			{
				image.Dispose();
			}
		}
	}
}
