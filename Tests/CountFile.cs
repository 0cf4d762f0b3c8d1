using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace PriviNor.Tests
{
    /// <summary>
    /// Test helper: builds count image files by the byte layout the library reads, a real small
    /// JPEG followed by a count-data header and one record per cell. Integers are uint16
    /// little-endian, text is ASCII padded with NUL.
    /// </summary>
    public static class CountFile
    {
        public const string Date = "March 19, 2012, - 10:54 PM";

        /// <summary>One V2 cell: number, top-left corner, diameter (pixels), size, live or dead.</summary>
        public sealed class Cell
        {
            public readonly int Number, X, Y, Diameter, Size;
            public readonly bool Live;

            public Cell(int number, int x, int y, int diameter, int size, bool live)
            {
                Number = number; X = x; Y = y; Diameter = diameter; Size = size; Live = live;
            }
        }

        /// <summary>A new file name in the temp folder.</summary>
        public static string NewPath(string extension)
        {
            string dir = Path.Combine(Path.GetTempPath(), "PriviNorTests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>The bytes of a real grey JPEG image.</summary>
        public static byte[] Jpeg(int width = 32, int height = 24)
        {
            using (Bitmap bmp = new Bitmap(width, height))
            using (MemoryStream ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(Color.Gray);
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// A V2 header (130 bytes), or with a note an edited (V2Modified) header of 258 bytes whose
        /// marker ends in '!'. Calibration factor 1.0.
        /// </summary>
        public static byte[] V2Header(string sampleName = "SAMPLE01", int lowGate = 0, int highGate = 0,
            bool trypan = true, bool gateEnabled = true, string date = Date, string serial = "SN12345", string note = null)
        {
            byte[] h = new byte[note == null ? 130 : 258];
            Text(h, 0, note == null ? "***COUNT DATA***" : "***COUNT DATA**!");
            Text(h, 16, serial);
            Text(h, 32, "FW1.2");
            h[78] = (byte)lowGate;
            h[79] = (byte)highGate;
            Text(h, 82, sampleName);
            h[91] = (byte)((trypan ? 1 : 0) | (gateEnabled ? 2 : 0));
            BitConverter.GetBytes(1.0f).CopyTo(h, 94);
            Text(h, 98, date);
            if (note != null)
                Text(h, 130, note);
            return h;
        }

        /// <summary>An 18-byte V2 record; bit 0x4000 of the number marks a live cell.</summary>
        public static byte[] V2Record(Cell c)
        {
            byte[] r = new byte[18];
            Word(r, 0, c.Number | (c.Live ? 0x4000 : 0));
            Word(r, 2, c.X);
            Word(r, 4, c.Y);
            Word(r, 6, c.Diameter);
            Word(r, 8, c.Size);
            return r;
        }

        /// <summary>A 48-byte V1 header.</summary>
        public static byte[] V1Header(string serial = "SN12345")
        {
            byte[] h = new byte[48];
            Text(h, 0, "***DEBUG INFO***");
            Text(h, 16, serial);
            return h;
        }

        /// <summary>A 16-byte V1 record; plot is byte 11 (0x02 live, 0x04 dead), exclusion byte 15.</summary>
        public static byte[] V1Record(int number, int x, int y, int width, int height, byte plot, byte exclusion = 0)
        {
            byte[] r = new byte[16];
            Word(r, 0, number);
            Word(r, 2, x);
            Word(r, 4, y);
            Word(r, 6, width);
            Word(r, 8, height);
            r[11] = plot;
            r[15] = exclusion;
            return r;
        }

        /// <summary>Writes a JPEG followed by the given parts to a new .jpg file; returns its path.</summary>
        public static string Write(params byte[][] parts)
        {
            string path = NewPath(".jpg");
            using (FileStream fs = File.Create(path))
            {
                byte[] jpeg = Jpeg();
                fs.Write(jpeg, 0, jpeg.Length);
                foreach (byte[] part in parts)
                    fs.Write(part, 0, part.Length);
            }
            return path;
        }

        /// <summary>A V2 count file with the given header and one record per cell.</summary>
        public static string WriteV2(byte[] header, params Cell[] cells)
        {
            byte[][] parts = new byte[cells.Length + 1][];
            parts[0] = header;
            for (int i = 0; i < cells.Length; i++)
                parts[i + 1] = V2Record(cells[i]);
            return Write(parts);
        }

        public static string WriteV2(params Cell[] cells)
        {
            return WriteV2(V2Header(), cells);
        }

        private static void Word(byte[] b, int at, int value)
        {
            b[at] = (byte)(value & 0xFF);
            b[at + 1] = (byte)(value >> 8);
        }

        private static void Text(byte[] b, int at, string s)
        {
            Encoding.ASCII.GetBytes(s).CopyTo(b, at);
        }
    }
}
