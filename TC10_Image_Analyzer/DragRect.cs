/*
 * Draws a rubber-band rectangle frame on a control by applying a pattern raster operation through
 * GDI calls. DrawDragRect creates a Graphics for the control and disposes it afterwards.
 * DrawDragRectAux normalises the corners, builds a frame-shaped region lineThickness wide, clips
 * the device context to it, and runs PatBlt with a white brush and the c_PatInvert operation over
 * the rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TC10_Image_Analyzer
{
    /// <summary>
    /// The following class is implemented to draw a rubber-band rectangle.
    /// </summary>
    public class DragRect
    {
        [DllImport("gdi32.dll")]
        private static extern bool PatBlt(System.IntPtr hdc, int nXLeft, int nYLeft, int nWidth, int nHeight, uint dwRop);

        [DllImport("gdi32.dll")]
        private static extern System.IntPtr SelectObject(System.IntPtr hdc, System.IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        private static extern int SelectClipRgn(System.IntPtr hdc, System.IntPtr hrgn);

        [DllImport("gdi32.dll", SetLastError=true)]
        private static extern System.IntPtr CreateSolidBrush(int crColor);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(System.IntPtr hObject);

        private const uint c_PatInvert = 0x005A0049;
        /// <summary>
        /// Packs the components into a GDI colour value: red in the low byte, green in the next,
        /// blue in the third. For example, RGB(255, 255, 255) is 0x00FFFFFF. The byte casts cut
        /// each component to 8 bits, so 256 becomes 0.
        /// </summary>
        private static int RGB(int r, int g, int b)
        {
            return ((byte)r|(((int) (byte) g) << 8)|(((int) (byte) b) << 16));
        }

        public static void DrawDragRect(Point point1, Point point2, int lineThickness, Control c)
        {
            using (Graphics g = c.CreateGraphics())
            {
                DrawDragRectAux(ref point1, ref point2, lineThickness, g);
            }
        }

        /// <summary>
        /// Sorting each axis makes point1 the top-left and point2 the bottom-right corner, whatever
        /// the drag direction; for example, (50,10) and (20,40) become (20,10) and (50,40). The
        /// normalised points are written back through ref.
        /// </summary>
        private static void DrawDragRectAux(ref Point point1, ref Point point2, int lineThickness, Graphics g)
        {
            // Ensure that p2.x and p2.y are > than p1.x and p1.y
            List<int> xList = new List<int>(new int[] {point1.X, point2.X});
            List<int> yList = new List<int>(new int[] { point1.Y, point2.Y });
            xList.Sort();
            yList.Sort();
            point1 = new Point(xList[0], yList[0]);
            point2 = new Point(xList[1], yList[1]);

            // Draw frame band rectangle
            Size size = new Size(point2.X - point1.X, point2.Y - point1.Y);
            Rectangle mainRect = new Rectangle(point1.X, point1.Y, size.Width, size.Height);
            Region mainRegion = new Region(mainRect);

            // Exclude center
            Rectangle windRect = new Rectangle(point1, size);
            // A negative inflate shrinks the inner rectangle by lineThickness on every side. The
            // Xor then leaves only the frame band in mainRegion.
            windRect.Inflate(-lineThickness, -lineThickness);
            Region windRegion = new Region(windRect);
            mainRegion.Xor(windRegion);

            IntPtr brush = CreateSolidBrush(RGB(255, 255, 255));  // White brush
            // The region handle must be taken before GetHdc, because the Graphics cannot be used
            // between GetHdc and ReleaseHdc.
            IntPtr hrgn = mainRegion.GetHrgn(g);
            IntPtr hdc = g.GetHdc();
            // Clipping to the frame region limits PatBlt, which covers the whole rectangle, to the
            // band.
            SelectClipRgn(hdc, hrgn);
            IntPtr oldBrush = SelectObject(hdc, brush);
            PatBlt(hdc, mainRect.Left, mainRect.Top, mainRect.Width, mainRect.Height, c_PatInvert);
            // The previous brush is selected back before the new brush is deleted, so the brush is
            // no longer in use by the device context when it is freed.
            SelectObject(hdc, oldBrush);
            DeleteObject(brush);
            g.ReleaseHdc();
            windRegion.ReleaseHrgn(hrgn);
            windRegion.Dispose();
            mainRegion.Dispose();
        }
    }
}
