// Stand-in for Unity's textures. No renderer is rebuilt: nothing is drawn, so ReadPixels leaves the
// texture blank and EncodeToPNG gives a real PNG of its size, all black.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
	public enum TextureFormat { RGB24 }

	public class Texture : Object {
		public int width, height;
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }

		public void ReadPixels(Rect source, int destX, int destY) {
		}

		public byte[] EncodeToPNG() {
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) {
				// Each row is a filter byte and three bytes a pixel.
				z.Write(new byte[(width * 3 + 1) * height]);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			MemoryStream header = new MemoryStream();
			header.Write(bigEndian(width));
			header.Write(bigEndian(height));
			header.Write(new byte[] { 8, 2, 0, 0, 0 });
			chunk(png, "IHDR", header.ToArray());
			chunk(png, "IDAT", pixels.ToArray());
			chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void chunk(Stream png, string type, byte[] data) {
			byte[] typed = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
			data.CopyTo(typed, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
				}
			}
			png.Write(bigEndian(data.Length));
			png.Write(typed);
			png.Write(bigEndian((int)~crc));
		}

		static byte[] bigEndian(int v) { return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
	}
}
