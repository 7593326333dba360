// Stands in for the Unity engine: a plain rendering with textures that hold pixels, sprites, and a
// screen that reads blank.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24, ARGB32, RGBA32 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// The format and mipChain are ignored here. Every texture holds one float Color per pixel,
		/// with no mip levels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
			{
				Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			}
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, pixels, pixels.Length);
		}

		/// <summary>Copies from the screen, which the stand-in leaves blank (black).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int row = 0; row < (int)source.height && destY + row < height; row++)
			{
				for (int col = 0; col < (int)source.width && destX + col < width; col++)
				{
					pixels[(destY + row) * width + destX + col] = Color.black;
				}
			}
		}

		/// <summary>
		/// This is an empty body here because pixels live only in this array. SetPixels shows at
		/// once, with no upload to the GPU as in Unity.
		/// </summary>
		public void Apply()
		{
		}

		/// <summary>The pixels as an 8-bit RGBA PNG file.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] line = new byte[1 + width * 4];
				for (int row = height - 1; row >= 0; row--)
				{
					for (int col = 0; col < width; col++)
					{
						Color c = pixels[row * width + col];
						line[1 + col * 4] = Byte(c.r);
						line[2 + col * 4] = Byte(c.g);
						line[3 + col * 4] = Byte(c.b);
						line[4 + col * 4] = Byte(c.a);
					}
					z.Write(line, 0, line.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float f)
		{
			return (byte)Math.Round(Mathf.Clamp01(f) * 255);
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[12 + data.Length];
			BigEndian(chunk, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
			{
				chunk[4 + i] = (byte)type[i];
			}
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			BigEndian(chunk, 8 + data.Length, ~crc);
			s.Write(chunk, 0, chunk.Length);
		}
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }

		/// <summary>
		/// The pivot is ignored and not stored here.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}
}
