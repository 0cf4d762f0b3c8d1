/*
 * An elliptical overlay: drawing hands the zoomed rectangle to Graphics.DrawEllipse, and
 * hit-testing applies the ellipse equation to the unzoomed BoundaryRect.
 */
using System.Drawing;

namespace PriviNor.Masks
{
    /// <summary>
    /// An ellipse inscribed in its BoundaryRect.
    /// </summary>
    public class MaskOverlayEllipse : MaskOverlayBase
    {
        public MaskOverlayEllipse()
        {
        }

        public MaskOverlayEllipse(Point p, Size s)
            : base(new Rectangle(p, s))
        {
        }

        public MaskOverlayEllipse(Rectangle rect)
            : base(rect)
        {
        }

        protected override string GetSerializationId
        {
            get { return "MaskOverlayEllipse"; }
        }

        /// <summary>
        /// True when the point lies inside the ellipse, edge included.
        /// </summary>
        public override bool Contains(Point p)
        {
            Rectangle r = BoundaryRect;
            // Guards the divisions below; a rectangle with no width or height contains no point.
            if (r.Width <= 0 || r.Height <= 0)
                return false;
            double rx = r.Width / 2.0, ry = r.Height / 2.0;
            // Scales the point so that the ellipse becomes the unit circle. For (0,0,10,4), the
            // point (9,2) gives 0.8² + 0² = 0.64, which is inside; the corner (0,0) gives 2, which
            // is outside.
            double dx = (p.X - (r.X + rx)) / rx, dy = (p.Y - (r.Y + ry)) / ry;
            return dx * dx + dy * dy <= 1.0;
        }

        protected override void DrawShape(Graphics g, Pen pen, Rectangle rect)
        {
            g.DrawEllipse(pen, rect);
        }
    }
}
