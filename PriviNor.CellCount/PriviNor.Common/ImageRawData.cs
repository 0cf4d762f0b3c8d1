using System;
using System.Drawing;

namespace PriviNor.Common
{
    public enum ImageType
    {
        Byte,
    }

    /// <summary>
    /// Pixels of a RAW image. Only named by the RAW load path, which is never taken, so it holds
    /// no more than that code names.
    /// </summary>
    public class ImageRawData
    {
        public ImageRawData(int width, int height, int bitsPerPixel, ImageType imageType)
        {
            Width = width;
            Height = height;
            PBits = new byte[width * height * bitsPerPixel / 8];
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public byte[] PBits { get; private set; }

        public ImageRawData Crop(Rectangle rect)
        {
            throw new NotSupportedException("RAW images are not supported.");
        }
    }
}
