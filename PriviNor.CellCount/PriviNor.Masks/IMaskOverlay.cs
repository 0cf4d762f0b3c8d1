using System.Drawing;
using System.Xml;

namespace PriviNor.Masks
{
    /// <summary>
    /// A shape laid over an image. Its BoundaryRect is in image pixels; it draws scaled by
    /// ZoomFactor.
    /// </summary>
    public interface IMaskOverlay
    {
        float ZoomFactor { get; set; }
        Rectangle BoundaryRect { get; }

        /// <summary>
        /// The area, in image pixels, that the shape must stay in when it is moved.
        /// </summary>
        Rectangle OutBound { get; set; }

        bool Contains(Point p);
        void Draw(Graphics g);
        void Draw(Graphics g, Color color, int shift_x, int shift_y);
        void Draw(Graphics g, int penSize);
        void Draw(Graphics g, Color color);
        void Draw(Graphics g, Color color, int penSize);
    }

    /// <summary>
    /// An overlay that saves itself as an XML element.
    /// </summary>
    public interface IOverlay
    {
        XmlElement ToXmlElement(XmlDocument doc);
    }
}
