/*
 * Groups several overlays so that a caller holding one IMaskOverlay can zoom, hit-test and draw
 * them all at once. Every call is passed on to each member in list order. ZoomFactor is pushed to
 * the members when it is set, and BoundaryRect is built from the members' rectangles. OutBound is
 * only stored. A member added after the zoom was set keeps its own zoom until ZoomFactor is set
 * again.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PriviNor.Masks
{
    /// <summary>
    /// A list of overlays drawn together; each call goes to every member.
    /// </summary>
    public class CollectionMaskOverlay : IMaskOverlay
    {
        /// <summary>
        /// Members in drawing order, so later members are drawn over earlier ones on the same
        /// Graphics.
        /// </summary>
        protected List<IMaskOverlay> m_MaskOverlayList;
        private float m_ZoomFactor = 1F;

        public CollectionMaskOverlay()
        {
            m_MaskOverlayList = new List<IMaskOverlay>();
        }

        public CollectionMaskOverlay(IMaskOverlay[] arrayMask)
        {
            // Copies the array's references into a new list, so later changes to the array do not
            // reach the collection.
            m_MaskOverlayList = new List<IMaskOverlay>(arrayMask);
        }

        public CollectionMaskOverlay(List<IMaskOverlay> maskList)
        {
            // Keeps the caller's list itself, so adding to it from either side shows in both.
            m_MaskOverlayList = maskList;
        }

        public List<IMaskOverlay> MaskOverlayList
        {
            get { return m_MaskOverlayList; }
        }

        public void Add(IMaskOverlay item)
        {
            // The new member keeps its own ZoomFactor; it is not given this collection's.
            m_MaskOverlayList.Add(item);
        }

        /// <summary>
        /// Setting the zoom sets it on every member, since each member draws with its own.
        /// </summary>
        public float ZoomFactor
        {
            get { return m_ZoomFactor; }
            set
            {
                m_ZoomFactor = value;
                foreach (IMaskOverlay item in m_MaskOverlayList)
                    item.ZoomFactor = value;
            }
        }

        /// <summary>
        /// The union of the members' rectangles.
        /// </summary>
        public Rectangle BoundaryRect
        {
            get
            {
                // An empty list gives Rectangle.Empty. The first member's rectangle starts the
                // union, so (0,0,10,10) then (20,5,5,5) gives (0,0,25,10).
                Rectangle union = Rectangle.Empty;
                foreach (IMaskOverlay item in m_MaskOverlayList)
                    union = union.IsEmpty ? item.BoundaryRect : Rectangle.Union(union, item.BoundaryRect);
                return union;
            }
        }

        /// <summary>
        /// Stored only; it is not passed on to the members, which each keep their own.
        /// </summary>
        public Rectangle OutBound { get; set; }

        public bool Contains(Point p)
        {
            // Stops at the first member that contains the point; an empty list contains nothing.
            foreach (IMaskOverlay item in m_MaskOverlayList)
                if (item.Contains(p))
                    return true;
            return false;
        }

        public virtual void Draw(Graphics g)
        {
            foreach (IMaskOverlay item in m_MaskOverlayList)
                item.Draw(g);
        }

        /// <summary>
        /// The same shift goes to every member, so the members keep their places relative to each
        /// other.
        /// </summary>
        public virtual void Draw(Graphics g, Color color, int shift_x, int shift_y)
        {
            foreach (IMaskOverlay item in m_MaskOverlayList)
                item.Draw(g, color, shift_x, shift_y);
        }

        public virtual void Draw(Graphics g, int penSize)
        {
            foreach (IMaskOverlay item in m_MaskOverlayList)
                item.Draw(g, penSize);
        }

        public virtual void Draw(Graphics g, Color color)
        {
            foreach (IMaskOverlay item in m_MaskOverlayList)
                item.Draw(g, color);
        }

        public virtual void Draw(Graphics g, Color color, int penSize)
        {
            foreach (IMaskOverlay item in m_MaskOverlayList)
                item.Draw(g, color, penSize);
        }
    }
}
