// Stand-in for Unity's Texture, Texture2D, RenderTexture and Sprite (UnityEngine); no pixels are kept: LoadImage
// reads a PNG's size and EncodeToPNG writes a blank PNG of the texture's size.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Takes the size from a PNG's IHDR chunk; other data is refused (false) and the size stays.
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage also accepts JPG data; this stub refuses it, because it checks
            // only a few PNG signature and IHDR bytes.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[12] != (byte)'I' || data[13] != (byte)'H')
                return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            var ihdr = new byte[13];
            WriteBigEndian(ihdr, 0, width);
            WriteBigEndian(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 2; // 8 bits per channel, RGB
            Chunk(png, "IHDR", ihdr);
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3]; // filter byte 0, then black pixels
                for (int y = 0; y < height; y++) z.Write(row);
            }
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
        static void WriteBigEndian(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            var tail = new byte[4];
            WriteBigEndian(tail, 0, (int)~crc);
            s.Write(tail);
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        /// <summary>
        /// Does nothing here; in Unity, Release frees the texture's GPU memory.
        /// </summary>
        public void Release() { }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored here; Unity uses them as the sprite's area of the
            // texture and its pivot.
            return new Sprite { name = texture != null ? texture.name : "" };
        }
    }
}
