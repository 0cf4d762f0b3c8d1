/*
 * Draws one overlay over a PictureBox image and lets the user move or stretch it with the left
 * mouse button. OnPaint and HitTest map the overlay's image-pixel rectangle into control pixels
 * the same way, zoom first and then offset, so what is hit is what is drawn. A drag runs down,
 * moves, up: HitTest picks the mode on mouse down, each move rebuilds the rectangle from the one
 * saved on down, and mouse up ends the drag and reports any change. Only an overlay derived from
 * MaskOverlayBase can be edited, as its BoundaryRect has a setter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PriviNor.Masks;

namespace PriviNor.OverlayControls
{
    /// <summary>
    /// A PictureBox that draws MaskOverlay over its image, scaled by ZoomFactor and shifted by
    /// OffsetX and OffsetY. While IsSelectionMode and MaskEditable are on, the user can drag the
    /// overlay, or drag its right or bottom edge to resize it, within its OutBound; when the drag
    /// ends with a change, OverLayResizedEvent is raised.
    /// </summary>
    public class OverlayPictureBox : PictureBox
    {
        /// <summary>
        /// Width, in control pixels, of the band where a press starts a resize; the band also
        /// reaches this far outside the right and bottom edges.
        /// </summary>
        private const int c_Grip = 4;
        /// <summary>
        /// Smallest width or height, in image pixels, that a resize leaves before OutBound is
        /// applied.
        /// </summary>
        private const int c_MinSize = 4;

        /// <summary>
        /// Flags, so that a press near the bottom-right corner gets Right | Bottom and resizes both
        /// ways.
        /// </summary>
        [Flags]
        private enum DragMode
        {
            None = 0,
            Move = 1,
            Right = 2,
            Bottom = 4,
        }

        private IMaskOverlay m_MaskOverlay;
        private bool m_MaskOverlayShowMode;
        private float m_ZoomFactor = 1F;
        private int m_OffsetX;
        private int m_OffsetY;

        private DragMode m_DragMode = DragMode.None;
        /// <summary>
        /// Mouse position at the press, in control pixels.
        /// </summary>
        private Point m_DragStart;
        /// <summary>
        /// Overlay rectangle at the press, in image pixels. Every move starts again from it, so
        /// rounding does not add up over a drag, and mouse up compares against it.
        /// </summary>
        private Rectangle m_DragStartRect;

        /// <summary>
        /// Raised after the user moved or resized the overlay.
        /// </summary>
        public event EventHandler OverLayResizedEvent;

        #region Properties
        public IMaskOverlay MaskOverlay
        {
            get { return m_MaskOverlay; }
            set
            {
                m_MaskOverlay = value;
                Invalidate();
            }
        }

        public bool MaskOverlayShowMode
        {
            get { return m_MaskOverlayShowMode; }
            set
            {
                m_MaskOverlayShowMode = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Control pixels per overlay pixel.
        /// </summary>
        public float ZoomFactor
        {
            get { return m_ZoomFactor; }
            set
            {
                m_ZoomFactor = value;
                Invalidate();
            }
        }

        public int OffsetX
        {
            get { return m_OffsetX; }
            set
            {
                m_OffsetX = value;
                Invalidate();
            }
        }

        public int OffsetY
        {
            get { return m_OffsetY; }
            set
            {
                m_OffsetY = value;
                Invalidate();
            }
        }

        public bool IsSelectionMode { get; set; }
        public bool MaskEditable { get; set; }

        // Set by the designer; this box does not pan its image.
        public bool IsPanningMode { get; set; }

        /// <summary>
        /// The overlay being dragged, or null.
        /// </summary>
        public IMaskOverlay SelectedMaskOverlay { get; set; }
        #endregion

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (m_MaskOverlayShowMode && m_MaskOverlay != null)
            {
                // Pushes this box's zoom into the overlay before every draw, since the overlay
                // draws with its own zoom.
                m_MaskOverlay.ZoomFactor = m_ZoomFactor;
                m_MaskOverlay.Draw(pe.Graphics, Color.Red, m_OffsetX, m_OffsetY);
            }
        }

        #region Dragging
        private MaskOverlayBase EditableOverlay
        {
            // Null unless both flags are on and the overlay is a MaskOverlayBase; a
            // CollectionMaskOverlay, for one, cannot be edited here.
            get { return (IsSelectionMode && MaskEditable) ? m_MaskOverlay as MaskOverlayBase : null; }
        }

        private Rectangle ViewRect(Rectangle r)
        {
            // Same mapping as the overlay's own drawing, with the offsets as the shift.
            return new Rectangle((int)(r.X * m_ZoomFactor) + m_OffsetX, (int)(r.Y * m_ZoomFactor) + m_OffsetY,
                                 (int)(r.Width * m_ZoomFactor), (int)(r.Height * m_ZoomFactor));
        }

        private DragMode HitTest(Point p)
        {
            MaskOverlayBase overlay = EditableOverlay;
            if (overlay == null)
                return DragMode.None;
            Rectangle r = ViewRect(overlay.BoundaryRect);
            // Example: view rectangle (100,100,30,30) gives grip (96,96,38,38). With min(4, 10) =
            // 4, a press at (128,110) is Right and one at (110,110) is Move.
            Rectangle grip = Rectangle.Inflate(r, c_Grip, c_Grip);
            DragMode mode = DragMode.None;
            if (grip.Contains(p))
            {
                // Inside a small rectangle the grips shrink, so that it can still be moved.
                if (p.X >= r.Right - Math.Min(c_Grip, r.Width / 3))
                    mode |= DragMode.Right;
                if (p.Y >= r.Bottom - Math.Min(c_Grip, r.Height / 3))
                    mode |= DragMode.Bottom;
                // A press in the outer band that is in neither zone, such as left of or above the
                // rectangle, gives None; the left and top edges cannot be dragged.
                if (mode == DragMode.None && r.Contains(p))
                    mode = DragMode.Move;
            }
            return mode;
        }

        private static Cursor CursorFor(DragMode mode)
        {
            switch (mode)
            {
                case DragMode.Move: return Cursors.SizeAll;
                case DragMode.Right: return Cursors.SizeWE;
                case DragMode.Bottom: return Cursors.SizeNS;
                case DragMode.Right | DragMode.Bottom: return Cursors.SizeNWSE;
                // None, and any other value, gets the default cursor.
                default: return Cursors.Default;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Other buttons start no drag.
            if (e.Button != MouseButtons.Left)
                return;
            m_DragMode = HitTest(e.Location);
            if (m_DragMode != DragMode.None)
            {
                // Set only while a drag is under way; mouse up clears it.
                SelectedMaskOverlay = m_MaskOverlay;
                m_DragStart = e.Location;
                m_DragStartRect = m_MaskOverlay.BoundaryRect;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            MaskOverlayBase overlay = EditableOverlay;
            if (m_DragMode == DragMode.None || overlay == null)
            {
                // Without a drag, only the cursor follows what the mouse is over.
                Cursor = CursorFor(HitTest(e.Location));
                return;
            }
            // Converts the mouse travel into image pixels: at zoom 2, a 7-pixel move gives
            // Math.Round(3.5) = 4.
            int dx = (int)Math.Round((e.X - m_DragStart.X) / m_ZoomFactor);
            int dy = (int)Math.Round((e.Y - m_DragStart.Y) / m_ZoomFactor);
            Rectangle r = m_DragStartRect;
            Rectangle bound = overlay.OutBound;
            if (m_DragMode == DragMode.Move)
            {
                r.Offset(dx, dy);
                // An empty OutBound means no limit.
                if (!bound.IsEmpty)
                {
                    // Keeps the whole rectangle inside the bound: for bound (0,0,100,100), width
                    // 30 and X 85, X becomes 70. When the rectangle is wider than the bound,
                    // Math.Max wins and X is bound.X.
                    r.X = Math.Max(bound.X, Math.Min(bound.Right - r.Width, r.X));
                    r.Y = Math.Max(bound.Y, Math.Min(bound.Bottom - r.Height, r.Y));
                }
            }
            else
            {
                if ((m_DragMode & DragMode.Right) == DragMode.Right)
                    r.Width = Math.Max(c_MinSize, r.Width + dx);
                if ((m_DragMode & DragMode.Bottom) == DragMode.Bottom)
                    r.Height = Math.Max(c_MinSize, r.Height + dy);
                if (!bound.IsEmpty)
                {
                    // Cuts the size back at the bound's right and bottom edges; this can leave it
                    // below c_MinSize.
                    r.Width = Math.Min(bound.Right - r.X, r.Width);
                    r.Height = Math.Min(bound.Bottom - r.Y, r.Height);
                }
            }
            // Writes the rectangle on every move, so the overlay follows the mouse during the
            // drag.
            overlay.BoundaryRect = r;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (m_DragMode == DragMode.None)
                return;
            // Cleared before the event is raised, so a handler sees no drag under way.
            m_DragMode = DragMode.None;
            SelectedMaskOverlay = null;
            // A press that changed nothing raises no event; the comparison is with the rectangle
            // saved on mouse down.
            if (m_MaskOverlay != null && m_MaskOverlay.BoundaryRect != m_DragStartRect && OverLayResizedEvent != null)
                OverLayResizedEvent(this, EventArgs.Empty);
        }
        #endregion
    }
}
