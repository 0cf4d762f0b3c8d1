using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

using PriviNor.Common;
using PriviNor.Masks;
using PriviNor.CellCount;

namespace PriviNor.OverlayControls
{
    /// <summary>
    /// Shows an image at ZoomFactor (view pixels per image pixel) and, while MaskOverlayShowMode is
    /// on, draws MaskOverlay over it at the same zoom. The view can be zoomed, fitted and moved to a
    /// region of the image; each such change raises ImageDisplayChangeEvent.
    /// With IsThumbNail the Image is taken as already scaled: it is drawn as it is, and ZoomFactor
    /// only scales the overlay, which stays in the coordinates of the full image.
    /// </summary>
    public class ZoomableOverlayPictureBox : Control
    {
        private const float c_ZoomStep = 1.25F;
        private const float c_MaxZoom = 8F;

        private Image m_Image;
        private float m_ZoomFactor = 1F;
        private int m_OffsetX;
        private int m_OffsetY;
        private bool m_IsFitted;
        private IMaskOverlay m_MaskOverlay;
        private bool m_MaskOverlayShowMode;

        /// <summary>
        /// Raised when zooming, fitting, moving to a region or resizing changes the visible
        /// region. Setting Image does not raise it.
        /// </summary>
        public event EventHandler ImageDisplayChangeEvent;

        public ZoomableOverlayPictureBox()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        #region Properties
        public Image Image
        {
            get { return m_Image; }
            set
            {
                m_Image = value;
                Invalidate();
            }
        }

        /// <summary>
        /// View pixels per image pixel.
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

        /// <summary>
        /// How far, in view pixels, the zoomed image is scrolled to the left. Kept between 0 and
        /// the part of the zoomed image that does not fit.
        /// </summary>
        public int OffsetX
        {
            get { return m_OffsetX; }
            set
            {
                m_OffsetX = value;
                Invalidate();
            }
        }

        /// <summary>
        /// How far, in view pixels, the zoomed image is scrolled up.
        /// </summary>
        public int OffsetY
        {
            get { return m_OffsetY; }
            set
            {
                m_OffsetY = value;
                Invalidate();
            }
        }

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

        public bool IsThumbNail { get; set; }

        // Set by the designer; this view has no overlay editing.
        public bool IsSelectionMode { get; set; }
        public bool MaskEditable { get; set; }
        public IMaskOverlay SelectedMaskOverlay { get; set; }

        /// <summary>
        /// The area of the control the picture is drawn in.
        /// </summary>
        public Rectangle PictureClientRectangle
        {
            get { return ClientRectangle; }
        }

        /// <summary>
        /// The part of the image that is visible, in image pixels.
        /// </summary>
        public Rectangle DispalyRegion
        {
            get
            {
                if (m_Image == null || m_ZoomFactor <= 0)
                    return Rectangle.Empty;
                Rectangle view = PictureClientRectangle;
                Point origin = ImageOrigin();
                RectangleF region = new RectangleF((view.X - origin.X) / m_ZoomFactor, (view.Y - origin.Y) / m_ZoomFactor,
                                                   view.Width / m_ZoomFactor, view.Height / m_ZoomFactor);
                return Rectangle.Intersect(Rectangle.Round(region), new Rectangle(Point.Empty, m_Image.Size));
            }
        }
        #endregion

        #region View changes
        public void FitInWindow()
        {
            m_ZoomFactor = FitZoom();
            m_OffsetX = 0;
            m_OffsetY = 0;
            m_IsFitted = true;
            OnImageDisplayChange();
        }

        public void ZoomIn()
        {
            ZoomAroundCenter(m_ZoomFactor * c_ZoomStep);
        }

        public void ZoomOut()
        {
            ZoomAroundCenter(m_ZoomFactor / c_ZoomStep);
        }

        /// <summary>
        /// Shows the given region of the image (in image pixels) as large as it fits, centred.
        /// </summary>
        public void ZoomSourceImage(Rectangle imageRect)
        {
            if (m_Image == null || imageRect.Width <= 0 || imageRect.Height <= 0)
                return;
            Rectangle view = PictureClientRectangle;
            float zoom = Math.Min((float)view.Width / imageRect.Width, (float)view.Height / imageRect.Height);
            SetZoom(zoom, new PointF(imageRect.X + imageRect.Width / 2F, imageRect.Y + imageRect.Height / 2F));
        }

        /// <summary>
        /// Redraws after the image, the overlay or its gating changed; the view stays where it is.
        /// </summary>
        public void UpdateViewPort()
        {
            ClampOffsets();
            Invalidate();
        }

        /// <summary>
        /// The image pixel under a point of the control.
        /// </summary>
        public Point ViewToPhysical(Point viewPoint)
        {
            if (m_ZoomFactor <= 0)
                return viewPoint;
            Point origin = ImageOrigin();
            return new Point((int)Math.Floor((viewPoint.X - origin.X) / m_ZoomFactor),
                             (int)Math.Floor((viewPoint.Y - origin.Y) / m_ZoomFactor));
        }

        private float FitZoom()
        {
            Rectangle view = PictureClientRectangle;
            if (m_Image == null || view.Width <= 0 || view.Height <= 0)
                return m_ZoomFactor;
            return Math.Min((float)view.Width / m_Image.Width, (float)view.Height / m_Image.Height);
        }

        private void ZoomAroundCenter(float zoom)
        {
            if (m_Image == null)
                return;
            Rectangle view = PictureClientRectangle;
            Point origin = ImageOrigin();
            PointF center = new PointF((view.X + view.Width / 2F - origin.X) / m_ZoomFactor,
                                       (view.Y + view.Height / 2F - origin.Y) / m_ZoomFactor);
            SetZoom(zoom, center);
        }

        /// <summary>
        /// Sets the zoom, between the fitting zoom and c_MaxZoom, and scrolls so that the given
        /// image point is at the centre of the view.
        /// </summary>
        private void SetZoom(float zoom, PointF imageCenter)
        {
            float fit = FitZoom();
            m_ZoomFactor = Math.Max(fit, Math.Min(c_MaxZoom, zoom));
            Rectangle view = PictureClientRectangle;
            m_OffsetX = (int)Math.Round(imageCenter.X * m_ZoomFactor - view.Width / 2F);
            m_OffsetY = (int)Math.Round(imageCenter.Y * m_ZoomFactor - view.Height / 2F);
            m_IsFitted = false;
            OnImageDisplayChange();
        }

        private void ClampOffsets()
        {
            if (m_Image == null || IsThumbNail)
                return;
            Rectangle view = PictureClientRectangle;
            int maxX = Math.Max(0, (int)(m_Image.Width * m_ZoomFactor) - view.Width);
            int maxY = Math.Max(0, (int)(m_Image.Height * m_ZoomFactor) - view.Height);
            m_OffsetX = Math.Max(0, Math.Min(maxX, m_OffsetX));
            m_OffsetY = Math.Max(0, Math.Min(maxY, m_OffsetY));
        }

        /// <summary>
        /// Where image pixel (0, 0) lies in the control. A zoomed image smaller than the view is
        /// centred in it; a larger one is scrolled by the offsets.
        /// </summary>
        private Point ImageOrigin()
        {
            Rectangle view = PictureClientRectangle;
            if (m_Image == null || IsThumbNail)
                return view.Location;
            ClampOffsets();
            int width = (int)(m_Image.Width * m_ZoomFactor);
            int height = (int)(m_Image.Height * m_ZoomFactor);
            int x = width <= view.Width ? view.X + (view.Width - width) / 2 : view.X - m_OffsetX;
            int y = height <= view.Height ? view.Y + (view.Height - height) / 2 : view.Y - m_OffsetY;
            return new Point(x, y);
        }

        private void OnImageDisplayChange()
        {
            ClampOffsets();
            Invalidate();
            if (ImageDisplayChangeEvent != null)
                ImageDisplayChangeEvent(this, EventArgs.Empty);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (m_Image != null && !IsThumbNail)
            {
                float fit = FitZoom();
                if (m_IsFitted || m_ZoomFactor < fit)
                    m_ZoomFactor = fit;
            }
            OnImageDisplayChange();
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_Image == null)
                return;
            Graphics g = e.Graphics;
            Point origin = ImageOrigin();
            g.SetClip(PictureClientRectangle);
            if (IsThumbNail)
            {
                g.DrawImage(m_Image, new Rectangle(origin, m_Image.Size));
            }
            else
            {
                g.InterpolationMode = m_ZoomFactor < 1F ? InterpolationMode.HighQualityBilinear : InterpolationMode.NearestNeighbor;
                g.PixelOffsetMode = PixelOffsetMode.Half;
                g.DrawImage(m_Image, new Rectangle(origin.X, origin.Y, (int)(m_Image.Width * m_ZoomFactor), (int)(m_Image.Height * m_ZoomFactor)));
                g.PixelOffsetMode = PixelOffsetMode.Default;
            }
            if (m_MaskOverlayShowMode && m_MaskOverlay != null)
            {
                // Set every time: a collection passes its zoom on to its members only when set,
                // so a cell added to it later would still carry its own.
                m_MaskOverlay.ZoomFactor = m_ZoomFactor;
                m_MaskOverlay.Draw(g, Color.Red, origin.X, origin.Y);
            }
            g.ResetClip();
        }

        #region Context menu
        /// <summary>
        /// Adds an item to the control's context menu, making the menu when there is none. The
        /// item's Tag is the given action.
        /// </summary>
        public ToolStripItem AddContextMenuItem(string text, CellActions tag, EventHandler onClick)
        {
            if (ContextMenuStrip == null)
                ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, onClick);
            item.Tag = tag;
            ContextMenuStrip.Items.Add(item);
            return item;
        }
        #endregion

        #region Printing
        /// <summary>
        /// Prints the image, with the overlay when it is shown, fitted to the page, after the
        /// user picks a printer.
        /// </summary>
        public void DoPrint()
        {
            if (m_Image == null)
                return;
            try
            {
                using (PrintDocument document = CreatePrintDocument())
                using (PrintDialog dialog = new PrintDialog())
                {
                    dialog.Document = document;
                    dialog.UseEXDialog = true;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        document.Print();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private PrintDocument CreatePrintDocument()
        {
            PrintDocument document = new PrintDocument();
            Image printImage = null;
            document.BeginPrint += delegate
            {
                printImage = (m_MaskOverlayShowMode && m_MaskOverlay != null)
                    ? ImageUtility.DrawOverlayImage(m_Image, m_MaskOverlay)
                    : (Image)m_Image.Clone();
            };
            document.PrintPage += delegate(object sender, PrintPageEventArgs e)
            {
                Rectangle page = e.MarginBounds;
                float scale = Math.Min((float)page.Width / printImage.Width, (float)page.Height / printImage.Height);
                Size size = new Size((int)(printImage.Width * scale), (int)(printImage.Height * scale));
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                e.Graphics.DrawImage(printImage, new Rectangle(page.X + (page.Width - size.Width) / 2, page.Y, size.Width, size.Height));
                e.HasMorePages = false;
            };
            document.EndPrint += delegate
            {
                if (printImage != null)
                    printImage.Dispose();
                printImage = null;
            };
            return document;
        }
        #endregion
    }
}
