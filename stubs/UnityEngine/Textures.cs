// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. Textures and sprites as sizes (no pixels), and a minimal
// PNG writer/reader for screenshots.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Takes a PNG's size from its header; false (and unchanged) for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!Png.ReadSize(data, out w, out h)) return false;
			width = w; height = h;
			return true;
		}
	}

	public class Sprite : Object
	{
		public Rect textureRect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { textureRect = rect, name = texture.name };
		}
	}

	internal static class Png
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		internal static bool ReadSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
			if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return width > 0 && height > 0;
		}

		/// <summary>A valid black RGB PNG.</summary>
		internal static byte[] Blank(int width, int height)
		{
			var png = new MemoryStream();
			png.Write(Signature, 0, 8);
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, width); BigEndian(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 2;   // 8 bits, RGB
			Chunk(png, "IHDR", ihdr);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			var tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}
}
