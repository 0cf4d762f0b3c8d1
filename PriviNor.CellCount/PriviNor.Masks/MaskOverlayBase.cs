/*
 * Holds one shape's rectangle in image pixels and turns it into a zoomed, shifted rectangle for
 * drawing, so a subclass only supplies DrawShape and its XML element name. All five Draw overloads
 * go through DrawWith, which uses red and a one-pixel pen where the caller gives none. Saving
 * builds ToStateDictionary and writes one attribute per key on an element named by
 * GetSerializationId. Loading reads the attributes back into a dictionary and passes it to
 * FromStateDictionary, so a subclass that overrides one side needs a matching override on the
 * other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using PriviNor.Common;
using PriviNor.Common.Xml;

namespace PriviNor.Masks
{
    /// <summary>
    /// A single shape in a bounding rectangle: geometry, zoomed drawing and XML state. Subclasses
    /// draw the shape itself.
    /// </summary>
    public abstract class MaskOverlayBase : IMaskOverlay, IOverlay
    {
        /// <summary>
        /// Written as the Version attribute of every saved element.
        /// </summary>
        private const int c_SerializationVersion = 1;
        private static readonly Color c_DefaultColor = Color.Red;

        /// <summary>
        /// In image pixels; the zoom is applied only when drawing.
        /// </summary>
        private Rectangle m_BoundaryRect;
        private float m_ZoomFactor = 1F;

        protected MaskOverlayBase()
        {
        }

        protected MaskOverlayBase(Rectangle rect)
        {
            m_BoundaryRect = rect;
        }

        public float ZoomFactor
        {
            get { return m_ZoomFactor; }
            set { m_ZoomFactor = value; }
        }

        public Rectangle BoundaryRect
        {
            get { return m_BoundaryRect; }
            set { m_BoundaryRect = value; }
        }

        public Rectangle OutBound { get; set; }

        /// <summary>
        /// The top-left corner of BoundaryRect.
        /// </summary>
        public Point StartPoint
        {
            get { return m_BoundaryRect.Location; }
        }

        public virtual bool Contains(Point p)
        {
            // Rectangle.Contains leaves out the right and bottom edges: (0,0,10,10) contains (9,9)
            // but not (10,10).
            return m_BoundaryRect.Contains(p);
        }

        /// <summary>
        /// Draws the shape in the given (already zoomed) rectangle.
        /// </summary>
        protected abstract void DrawShape(Graphics g, Pen pen, Rectangle rect);

        private Rectangle ZoomedRect(int shift_x, int shift_y)
        {
            // Scales first and then adds the shift, so the shift is in view pixels. The casts
            // truncate: X 7 and width 7 at zoom 1.5 both give 10 before the shift.
            return new Rectangle((int)(m_BoundaryRect.X * m_ZoomFactor) + shift_x,
                                 (int)(m_BoundaryRect.Y * m_ZoomFactor) + shift_y,
                                 (int)(m_BoundaryRect.Width * m_ZoomFactor),
                                 (int)(m_BoundaryRect.Height * m_ZoomFactor));
        }

        private void DrawWith(Graphics g, Color color, int penSize, int shift_x, int shift_y)
        {
            // A new pen for each draw, disposed as soon as the shape is drawn.
            using (Pen pen = new Pen(color, penSize))
            {
                DrawShape(g, pen, ZoomedRect(shift_x, shift_y));
            }
        }

        public virtual void Draw(Graphics g)
        {
            DrawWith(g, c_DefaultColor, 1, 0, 0);
        }

        public virtual void Draw(Graphics g, Color color, int shift_x, int shift_y)
        {
            DrawWith(g, color, 1, shift_x, shift_y);
        }

        public virtual void Draw(Graphics g, int penSize)
        {
            DrawWith(g, c_DefaultColor, penSize, 0, 0);
        }

        public virtual void Draw(Graphics g, Color color)
        {
            DrawWith(g, color, 1, 0, 0);
        }

        public virtual void Draw(Graphics g, Color color, int penSize)
        {
            DrawWith(g, color, penSize, 0, 0);
        }

        #region serialization
        /// <summary>
        /// The name of the XML element that holds this overlay.
        /// </summary>
        protected abstract string GetSerializationId { get; }

        protected virtual Dictionary<string, string> ToStateDictionary()
        {
            // Each key becomes an attribute name in ToXmlElement, so each must be a valid XML
            // name.
            Dictionary<string, string> state = new Dictionary<string, string>();
            state["Version"] = XMLUtility.IntToXml(c_SerializationVersion);
            state["X"] = XMLUtility.IntToXml(m_BoundaryRect.X);
            state["Y"] = XMLUtility.IntToXml(m_BoundaryRect.Y);
            state["Width"] = XMLUtility.IntToXml(m_BoundaryRect.Width);
            state["Height"] = XMLUtility.IntToXml(m_BoundaryRect.Height);
            return state;
        }

        protected virtual void FromStateDictionary(ref Dictionary<string, string> state)
        {
            // Reads only the four geometry keys; if one is missing, the dictionary indexer throws
            // KeyNotFoundException.
            m_BoundaryRect = new Rectangle(XMLUtility.XmlToInt(state["X"]), XMLUtility.XmlToInt(state["Y"]),
                                           XMLUtility.XmlToInt(state["Width"]), XMLUtility.XmlToInt(state["Height"]));
        }

        /// <summary>
        /// One element named by GetSerializationId, with the state as attributes.
        /// </summary>
        public XmlElement ToXmlElement(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(GetSerializationId);
            foreach (KeyValuePair<string, string> pair in ToStateDictionary())
            {
                element.SetAttribute(pair.Key, pair.Value);
            }
            return element;
        }

        public void FromXmlElement(XmlElement element)
        {
            Dictionary<string, string> state = new Dictionary<string, string>();
            // Every attribute, known or not, goes into the dictionary; FromStateDictionary picks
            // out the keys it needs.
            foreach (XmlAttribute attribute in element.Attributes)
            {
                state[attribute.Name] = attribute.Value;
            }
            FromStateDictionary(ref state);
        }

        /// <summary>
        /// Writes this overlay as an XML file.
        /// </summary>
        public virtual Results Save(string filename)
        {
            Results results = new Results();
            try
            {
                XmlDocument doc = new XmlDocument();
                // The element becomes the document's root, so the file holds this one overlay.
                doc.AppendChild(ToXmlElement(doc));
                doc.Save(filename);
                results.SetSuccess();
            }
            catch (Exception ex)
            {
                // Any exception, from building or writing, ends up here; the method still returns
                // normally, and SetSuccess has not been called.
                results.Message = ex.Message;
            }
            return results;
        }
        #endregion
    }
}
