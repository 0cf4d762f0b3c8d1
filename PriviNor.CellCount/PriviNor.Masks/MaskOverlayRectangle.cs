/*
 * A rectangular overlay that draws its zoomed BoundaryRect as an outline and keeps the base
 * class's rectangle hit-test.
 */
using System.Drawing;

namespace PriviNor.Masks
{
    /// <summary>
    /// A rectangle outline, its BoundaryRect.
    /// </summary>
    public class MaskOverlayRectangle : MaskOverlayBase
    {
        public MaskOverlayRectangle()
        {
        }

        public MaskOverlayRectangle(Point location, Size size)
            : base(new Rectangle(location, size))
        {
        }

        protected override string GetSerializationId
        {
            // Used as the XML element name when this overlay is saved.
            get { return "MaskOverlayRectangle"; }
        }

        protected override void DrawShape(Graphics g, Pen pen, Rectangle rect)
        {
            g.DrawRectangle(pen, rect);
        }
    }
}
