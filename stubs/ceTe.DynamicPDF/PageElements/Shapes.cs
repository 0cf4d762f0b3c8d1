// Stand-in for the commercial ceTe DynamicPDF library (only the members the report engine calls,
// written from its callers; drawing is handed on to PDFsharp 6.2.4). This file: Line, Rectangle
// and Image.
using System;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;

namespace ceTe.DynamicPDF.PageElements
{
    /// <summary>
    /// A black line 1 pt wide.
    /// </summary>
    public class Line : PageElement
    {
        private readonly float m_X1;
        private readonly float m_Y1;
        private readonly float m_X2;
        private readonly float m_Y2;

        public Line(float x1, float y1, float x2, float y2)
        {
            m_X1 = x1;
            m_Y1 = y1;
            m_X2 = x2;
            m_Y2 = y2;
        }

        internal override void Draw(DrawContext context)
        {
            context.Graphics.DrawLine(new XPen(XColors.Black, 1), m_X1, m_Y1, m_X2, m_Y2);
        }
    }

    /// <summary>
    /// A rectangle filled with FillColor (if set) and bordered in black BorderWidth points wide;
    /// a border width of 0 draws no border.
    /// </summary>
    public class Rectangle : PageElement
    {
        private readonly float m_X;
        private readonly float m_Y;
        private readonly float m_Width;
        private readonly float m_Height;

        public Rectangle(float x, float y, float width, float height)
        {
            m_X = x;
            m_Y = y;
            m_Width = width;
            m_Height = height;
            BorderWidth = 1f;
        }

        public float BorderWidth { get; set; }
        public RgbColor FillColor { get; set; }

        internal override void Draw(DrawContext context)
        {
            XPen pen = BorderWidth > 0 ? new XPen(XColors.Black, BorderWidth) : null;
            XBrush brush = FillColor != null ? new XSolidBrush(FillColor.XColor) : null;
            if (pen != null || brush != null)
            {
                context.Graphics.DrawRectangle(pen, brush, m_X, m_Y, m_Width, m_Height);
            }
        }
    }

    /// <summary>
    /// A bitmap, copied as PNG when the element is made (so the caller may dispose it). Its size
    /// starts as the pixel size at the bitmap's resolution (pixels x 72 / dpi) in points.
    /// </summary>
    public class Image : PageElement
    {
        private readonly byte[] m_Png;

        public Image(System.Drawing.Bitmap bitmap, float x, float y)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                m_Png = stream.ToArray();
            }
            X = x;
            Y = y;
            Width = bitmap.Width * 72f / Resolution(bitmap.HorizontalResolution);
            Height = bitmap.Height * 72f / Resolution(bitmap.VerticalResolution);
        }

        // libgdiplus reports 0 dpi for bitmaps made in memory; 96 is the usual GDI+ screen value.
        private static float Resolution(float dpi)
        {
            return dpi > 0 ? dpi : 96f;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; private set; }
        public float Height { get; private set; }

        /// <summary>
        /// Scales the image, keeping its aspect ratio, to the largest size within width x height.
        /// </summary>
        public void SetBounds(float width, float height)
        {
            float scale = Math.Min(width / Width, height / Height);
            Width = Width * scale;
            Height = Height * scale;
        }

        internal override void Draw(DrawContext context)
        {
            XImage image;
            if (!context.Images.TryGetValue(this, out image))
            {
                image = XImage.FromStream(new MemoryStream(m_Png));
                context.Images.Add(this, image);
            }
            context.Graphics.DrawImage(image, X, Y, Width, Height);
        }
    }
}
