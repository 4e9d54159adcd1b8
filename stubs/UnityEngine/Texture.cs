// Stand-in for UnityEngine.Texture, Texture2D and the texture enums (Unity engine): a real RGBA pixel buffer, rows bottom-up;
// PNG/JPG are read through StbImageSharp, PNG written through StbImageWriteSharp; ReadPixels reads the stand-in screen, which no renderer fills (blank).
using System;
using System.IO;
namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }
	public enum FilterMode { Point, Bilinear, Trilinear }

	public partial class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public float mipMapBias;
	}

	public partial class Texture2D : Texture
	{
		Color32[] px;
		public TextureFormat format { get; private set; }
		public Texture2D(int w, int h) : this(w, h, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The mipmap argument is ignored here, and only one pixel level is kept, while Unity
		/// allocates a mip chain when it is true.
		/// </summary>
		public Texture2D(int w, int h, TextureFormat format, bool mipmap) { this.format = format; Alloc(w, h); }
		void Alloc(int w, int h) { width = Math.Max(w, 1); height = Math.Max(h, 1); px = new Color32[width * height]; }
		bool HasAlpha => format != TextureFormat.RGB24 && format != TextureFormat.RGB565 && format != TextureFormat.DXT1;
		Color32 Fit(Color32 c) { if (!HasAlpha) c.a = 255; return c; }
		int Index(int x, int y)
		{
			// Out-of-range coordinates always wrap here, so x = -1 on a width of 4 reads column 3.
			// Unity clamps or repeats them according to the texture's wrap mode.
			x = ((x % width) + width) % width; y = ((y % height) + height) % height;
			return y * width + x;
		}
		public Color GetPixel(int x, int y) => px[Index(x, y)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) px[y * width + x] = Fit(c); }
		public Color32[] GetPixels32() => (Color32[])px.Clone();
		public void SetPixels32(Color32[] c) { for (int i = 0; i < Math.Min(c.Length, px.Length); i++) px[i] = Fit(c[i]); }
		/// <summary>
		/// This is empty because the pixel array is already the texture, while Unity's Apply
		/// uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var blank = Fit(new Color32(0, 0, 0, 0));
			int w = Math.Min((int)source.width, Screen.width), h = Math.Min((int)source.height, Screen.height);
			for (int y = Math.Max(destY, 0); y < Math.Min(destY + h, height); y++)
				for (int x = Math.Max(destX, 0); x < Math.Min(destX + w, width); x++) px[y * width + x] = blank;
		}

		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (img == null) return false;
			format = TextureFormat.ARGB32;
			Alloc(img.Width, img.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int s = ((height - 1 - y) * width + x) * 4;
					px[y * width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
				}
			return true;
		}
		public byte[] EncodeToPNG()
		{
			var d = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					var c = px[(height - 1 - y) * width + x];
					int o = (y * width + x) * 4;
					d[o] = c.r; d[o + 1] = c.g; d[o + 2] = c.b; d[o + 3] = c.a;
				}
			using var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(d, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}

		public static Texture2D Placeholder(string name)
		{
			var t = new Texture2D(4, 4, TextureFormat.ARGB32, false) { name = name };
			for (int i = 0; i < t.px.Length; i++) t.px[i] = new Color32(255, 255, 255, 255);
			return t;
		}
		public static Texture2D Decode(string name, byte[] data)
		{
			var t = new Texture2D(2, 2) { name = name };
			return t.LoadImage(data) ? t : null;
		}
	}
}
