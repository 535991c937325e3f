// Part of the stand-in of the game's server: blank PNG images under the temp folder, standing in
// for the images the real server serves (captcha, avatars). The client loads them by file URL.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
    public static class Placeholder
    {
        /// <summary>
        /// The file URL of a blank white image of that size, written on first use.
        /// </summary>
        public static string ImageUrl(string name, int width, int height)
        {
            // The name goes only into the file name, so whatever image it asks for, the file
            // written is a plain white one with nothing drawn on it.
            string path = Path.Combine(Path.GetTempPath(), "GameServer-" + name + "-" + width + "x" + height + ".png");
            if (!File.Exists(path))
            {
                string part = path + "." + Guid.NewGuid().ToString("N");
                File.WriteAllBytes(part, Png(width, height));
                File.Move(part, path, true);
            }
            return new Uri(path).AbsoluteUri;
        }

        private static byte[] Png(int width, int height)
        {
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[width + 1];
                for (int x = 1; x <= width; x++)
                {
                    row[x] = 255;
                }
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typed = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
            Array.Copy(data, 0, typed, 4, data.Length);
            byte[] number = new byte[4];
            BigEndian(number, 0, (uint)data.Length);
            png.Write(number, 0, 4);
            png.Write(typed, 0, typed.Length);
            BigEndian(number, 0, Crc(typed));
            png.Write(number, 0, 4);
        }

        private static void BigEndian(byte[] bytes, int at, uint value)
        {
            bytes[at] = (byte)(value >> 24);
            bytes[at + 1] = (byte)(value >> 16);
            bytes[at + 2] = (byte)(value >> 8);
            bytes[at + 3] = (byte)value;
        }

        private static uint Crc(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return ~crc;
        }
    }
}
