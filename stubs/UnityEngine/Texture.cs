// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite (Unity's renderer is not
// here). A Texture2D holds real pixels (row 0 at the bottom, as Unity), so drawing and
// cleaning code computes on them; EncodeToPNG and LoadImage read and write real PNG files (8-bit
// RGBA out; 8-bit grey, RGB and RGBA, with or without alpha, non-interlaced in). Nothing is drawn
// here, so ReadPixels reads a blank screen or render texture: transparent black.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public partial class Texture : Object
	{
		internal int m_Width, m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public partial class Texture2D : Texture
	{
		Color32[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// textureFormat and mipChain are ignored in this stub: the pixels are always kept as one
		/// level of Color32, whereas Unity allocates the asked format and, when mipChain is true, a
		/// mipmap chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color32[width * height];
		}

		/// <summary>
		/// Out-of-range coordinates are always clamped to the nearest edge in this stub, whereas
		/// Unity clamps or repeats them according to the texture's wrap mode.
		/// </summary>
		int Index(int x, int y) { return Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1); }

		public Color GetPixel(int x, int y) { return m_Pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color; }

		public Color[] GetPixels()
		{
			Color[] result = new Color[m_Pixels.Length];
			for (int i = 0; i < result.Length; i++) result[i] = m_Pixels[i];
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < colors.Length; i++) m_Pixels[i] = colors[i];
		}

		public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }

		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, m_Pixels, colors.Length);
		}

		/// <summary>
		/// Empty in this stub, because the pixels are only held in memory; Unity uploads the
		/// changed pixels to the GPU here.
		/// </summary>
		public void Apply() { }

		/// <summary>Reads a block of the active render texture or the screen into the texture at (destX, destY): all transparent black here.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
		}

		public byte[] EncodeToPNG() { return Png.Encode(m_Width, m_Height, m_Pixels); }

		/// <summary>
		/// Only PNG data is read in this stub. JPG data, which Unity's LoadImage also accepts,
		/// gives false and leaves the texture unchanged.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			Color32[] pixels = Png.Decode(data, out w, out h);
			if (pixels == null) return false;
			m_Width = w;
			m_Height = h;
			m_Pixels = pixels;
			return true;
		}

		protected override Object CloneAsset()
		{
			Texture2D copy = (Texture2D)base.CloneAsset();
			copy.m_Pixels = (Color32[])m_Pixels.Clone();
			return copy;
		}
	}

	public partial class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }

		/// <summary>
		/// The value is only stored in this stub: setting it changes no render target, and
		/// ReadPixels never reads it.
		/// </summary>
		public static RenderTexture active { get; set; }
	}

	public partial class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		// pivot is given as a fraction of the rect and kept in pixels, as Unity does
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
		}
	}

	/// <summary>PNG files: 8-bit RGBA written with zlib (no filter); 8-bit grey, grey+alpha, RGB and RGBA, non-interlaced, read with all five row filters.</summary>
	static class Png
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] s_Crc;

		internal static byte[] Encode(int w, int h, Color32[] pixels)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * 4];
				for (int y = h - 1; y >= 0; y--)
				{
					for (int x = 0; x < w; x++)
					{
						Color32 c = pixels[y * w + x];
						row[1 + x * 4] = c.r; row[2 + x * 4] = c.g; row[3 + x * 4] = c.b; row[4 + x * 4] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(Signature, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, w);
			PutInt(ihdr, 4, h);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		internal static Color32[] Decode(byte[] data, out int w, out int h)
		{
			w = h = 0;
			if (data == null || data.Length < 8) return null;
			for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return null;
			int depth = 0, colorType = 0, interlace = 0;
			MemoryStream idat = new MemoryStream();
			for (int p = 8; p + 8 <= data.Length;)
			{
				int len = GetInt(data, p);
				string type = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
				if (type == "IHDR")
				{
					w = GetInt(data, p + 8);
					h = GetInt(data, p + 12);
					depth = data[p + 16];
					colorType = data[p + 17];
					interlace = data[p + 20];
				}
				else if (type == "IDAT") idat.Write(data, p + 8, len);
				else if (type == "IEND") break;
				p += 12 + len;
			}
			int channels = colorType == 0 ? 1 : colorType == 4 ? 2 : colorType == 2 ? 3 : colorType == 6 ? 4 : 0;
			if (depth != 8 || channels == 0 || interlace != 0 || w <= 0 || h <= 0) return null;

			int stride = w * channels;
			byte[] raw = new byte[(stride + 1) * h];
			idat.Position = 0;
			using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
			{
				int read = 0, n;
				while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0) read += n;
				if (read < raw.Length) return null;
			}

			Color32[] pixels = new Color32[w * h];
			byte[] prev = new byte[stride], cur = new byte[stride];
			for (int y = 0; y < h; y++)
			{
				int filter = raw[y * (stride + 1)];
				Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
					int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
					cur[i] = (byte)(cur[i] + add);
				}
				for (int x = 0; x < w; x++)
				{
					int o = x * channels;
					Color32 col;
					if (channels == 1) col = new Color32(cur[o], cur[o], cur[o], 255);
					else if (channels == 2) col = new Color32(cur[o], cur[o], cur[o], cur[o + 1]);
					else if (channels == 3) col = new Color32(cur[o], cur[o + 1], cur[o + 2], 255);
					else col = new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]);
					pixels[(h - 1 - y) * w + x] = col;
				}
				byte[] t = prev; prev = cur; cur = t;
			}
			return pixels;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static void Chunk(Stream s, string type, byte[] body)
		{
			byte[] head = new byte[8];
			PutInt(head, 0, body.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(body, 0, body.Length);
			uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
			crc = Crc(crc, body, 0, body.Length) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte[] buf, int start, int len)
		{
			if (s_Crc == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				s_Crc = table;
			}
			for (int i = start; i < start + len; i++) crc = s_Crc[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}

		static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static int GetInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
	}
}
