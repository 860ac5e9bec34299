// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite: nothing is drawn, but
// sizes are real, LoadImage reads a PNG's size from its header, ReadPixels copies what the active
// render texture was cleared to, and EncodeToPNG writes a valid PNG of the texture's pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] pixels; // RGBA, bottom row first, as the engine orders them

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The mipChain argument is ignored, and the texture holds a single level of pixels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = new byte[w * h * 4];
		}

		public bool LoadImage(byte[] data)
		{
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < signature.Length; i++)
				if (data[i] != signature[i]) return false;
			if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
			format = TextureFormat.RGBA32;
			// Only the size is read from the IHDR header, and the pixels stay as Resize made them,
			// whereas Unity decodes the image data.
			Resize(ReadInt(data, 16), ReadInt(data, 20));
			return true;
		}

		static int ReadInt(byte[] data, int at)
		{
			return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			// Every copied pixel gets the one colour the active render texture was last cleared
			// to. With none active, Unity reads the screen, but this stub writes transparent
			// black.
			byte[] fill = from != null ? from.content : new byte[4];
			int w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					int tx = destX + x, ty = destY + y;
					if (tx < 0 || ty < 0 || tx >= width || ty >= height) continue;
					Array.Copy(fill, 0, pixels, (ty * width + tx) * 4, 4);
				}
			}
		}

		/// <summary>
		/// Does nothing here, whereas Unity uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + width * channels];
				for (int y = height - 1; y >= 0; y--)
				{
					for (int x = 0; x < width; x++)
						Array.Copy(pixels, (y * width + x) * 4, row, 1 + x * channels, channels);
					z.Write(row, 0, row.Length);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] to, int at, int value)
		{
			to[at] = (byte)(value >> 24);
			to[at + 1] = (byte)(value >> 16);
			to[at + 2] = (byte)(value >> 8);
			to[at + 3] = (byte)value;
		}

		static void WriteChunk(Stream to, string type, byte[] data)
		{
			var chunk = new byte[8 + data.Length + 4];
			WriteInt(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
			Array.Copy(data, 0, chunk, 8, data.Length);
			WriteInt(chunk, 8 + data.Length, (int)Crc32(chunk, 4, 4 + data.Length));
			to.Write(chunk, 0, chunk.Length);
		}

		static uint[] crcTable;
		static uint Crc32(byte[] data, int start, int count)
		{
			if (crcTable == null)
			{
				crcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					crcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		internal byte[] content = new byte[4]; // the one colour the texture was last cleared to

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		internal void Clear(Color color)
		{
			content = new[] { ToByte(color.r), ToByte(color.g), ToByte(color.b), ToByte(color.a) };
		}

		static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite
			{
				name = texture != null ? texture.name : "",
			};
		}
	}
}
