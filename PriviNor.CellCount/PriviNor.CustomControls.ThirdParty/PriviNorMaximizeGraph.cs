using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

namespace PriviNor.CustomControls.ThirdParty
{
    /// <summary>
    /// A ZedGraph control with one pane: curves, vertical bars the user can drag, shaded
    /// rectangles, stored default scales and a custom context menu.
    /// </summary>
    public class PriviNorMaximizeGraph : ZedGraphControl
    {
        /// <summary>Which items the custom context menu shows.</summary>
        public enum CustomContextMenuStyles
        {
            /// <summary>Copy image, save image, print and reset zoom.</summary>
            ContextMenu,
            /// <summary>Reset zoom only.</summary>
            ResetOnly
        }

        /// <summary>Scale settings that RestoreScaleToDefault puts back after a zoom.</summary>
        private sealed class ScaleDefaults
        {
            public double Min, Max;
            public bool MinAuto = true, MaxAuto = true;

            public void ApplyTo(Scale scale)
            {
                // Assigning Min or Max clears the auto flag, so the flags come last.
                scale.Min = Min;
                scale.Max = Max;
                scale.MinAuto = MinAuto;
                scale.MaxAuto = MaxAuto;
            }
        }

        /// <summary>How near to a bar, in pixels, the mouse must be to grab it.</summary>
        private const int c_BarGrabPixels = 4;

        protected GraphPane m_Pane;

        private readonly ScaleDefaults m_XScale = new ScaleDefaults();
        private readonly ScaleDefaults m_YScale = new ScaleDefaults();
        private readonly List<string> m_DraggableBarIds = new List<string>();
        private string m_DraggedBarId;
        private Rectangle m_ZoomFrame = Rectangle.Empty;
        private Point m_ZoomStart;
        private bool m_IsZooming;
        private ToolTip m_BarToolTip;
        private string m_ChartTitle = string.Empty;
        private bool m_ChartTitleHasBeenManuallySet;
        private string m_ManuallySetChartTitle = string.Empty;

        public PriviNorMaximizeGraph()
        {
            m_Pane = GraphPane;
            MouseDownEvent += SafeMouseDownEvent;
            MouseMoveEvent += SafeMouseMoveEvent;
            MouseUpEvent += SafeMouseUpEvent;
            ContextMenuBuilder += BuildCustomContextMenu;
            // Save Image As starts on PNG: ZedGraph's default, EMF, fails under Mono's GDI+.
            SaveFileDialog.FilterIndex = 2;
        }

        #region Properties
        /// <summary>The ZedGraph control that draws the chart: this control.</summary>
        protected ZedGraphControl Graph
        {
            get { return this; }
        }

        /// <summary>The title shown unless a manual title is set.</summary>
        public string ChartTitle
        {
            get { return m_Pane.Title.Text; }
            set
            {
                m_ChartTitle = value;
                UpdateTitle();
            }
        }

        public bool ChartTitleHasBeenManuallySet
        {
            get { return m_ChartTitleHasBeenManuallySet; }
            set
            {
                m_ChartTitleHasBeenManuallySet = value;
                UpdateTitle();
            }
        }

        public string ManuallySetChartTitle
        {
            get { return m_ManuallySetChartTitle; }
            set
            {
                m_ManuallySetChartTitle = value;
                UpdateTitle();
            }
        }

        public string AxisXLabel
        {
            get { return m_Pane.XAxis.Title.Text; }
            set { m_Pane.XAxis.Title.Text = value; }
        }

        public string AxisYLabel
        {
            get { return m_Pane.YAxis.Title.Text; }
            set { m_Pane.YAxis.Title.Text = value; }
        }

        /// <summary>Setting a limit turns its auto-scale flag off, as ZedGraph's Scale does.</summary>
        public double MinXAxis
        {
            get { return m_XScale.Min; }
            set { m_XScale.Min = value; m_XScale.MinAuto = false; ApplyScale(); }
        }

        public double MaxXAxis
        {
            get { return m_XScale.Max; }
            set { m_XScale.Max = value; m_XScale.MaxAuto = false; ApplyScale(); }
        }

        public double MinYAxis
        {
            get { return m_YScale.Min; }
            set { m_YScale.Min = value; m_YScale.MinAuto = false; ApplyScale(); }
        }

        public double MaxYAxis
        {
            get { return m_YScale.Max; }
            set { m_YScale.Max = value; m_YScale.MaxAuto = false; ApplyScale(); }
        }

        public bool XAxisAutoScaleMin
        {
            get { return m_XScale.MinAuto; }
            set { m_XScale.MinAuto = value; ApplyScale(); }
        }

        public bool XAxisAutoScaleMax
        {
            get { return m_XScale.MaxAuto; }
            set { m_XScale.MaxAuto = value; ApplyScale(); }
        }

        public bool YAxisAutoScaleMin
        {
            get { return m_YScale.MinAuto; }
            set { m_YScale.MinAuto = value; ApplyScale(); }
        }

        public bool YAxisAutoScaleMax
        {
            get { return m_YScale.MaxAuto; }
            set { m_YScale.MaxAuto = value; ApplyScale(); }
        }

        public double XAxisScaleMinGrace
        {
            get { return m_Pane.XAxis.Scale.MinGrace; }
            set { m_Pane.XAxis.Scale.MinGrace = value; }
        }

        public double XAxisScaleMaxGrace
        {
            get { return m_Pane.XAxis.Scale.MaxGrace; }
            set { m_Pane.XAxis.Scale.MaxGrace = value; }
        }

        public double YAxisScaleMinGrace
        {
            get { return m_Pane.YAxis.Scale.MinGrace; }
            set { m_Pane.YAxis.Scale.MinGrace = value; }
        }

        public double YAxisScaleMaxGrace
        {
            get { return m_Pane.YAxis.Scale.MaxGrace; }
            set { m_Pane.YAxis.Scale.MaxGrace = value; }
        }

        public bool XLogarithmic
        {
            get { return m_Pane.XAxis.Type == AxisType.Log; }
            set { m_Pane.XAxis.Type = value ? AxisType.Log : AxisType.Linear; }
        }

        public bool YLogarithmic
        {
            get { return m_Pane.YAxis.Type == AxisType.Log; }
            set { m_Pane.YAxis.Type = value ? AxisType.Log : AxisType.Linear; }
        }

        public bool ShowLegend
        {
            get { return m_Pane.Legend.IsVisible; }
            set { m_Pane.Legend.IsVisible = value; }
        }

        public bool ShowContextMenu
        {
            get { return IsShowContextMenu; }
            set { IsShowContextMenu = value; }
        }

        /// <summary>When true, the context menu holds the custom items instead of ZedGraph's own.</summary>
        public bool ShowCustomMenuItems { get; set; }

        public CustomContextMenuStyles CustomContextMenuStyle { get; set; }

        public bool ZoomEnable
        {
            get { return IsEnableHZoom || IsEnableVZoom; }
            set { IsEnableZoom = value; }
        }

        /// <summary>Lets the user drag the bars added as draggable.</summary>
        public bool AllowBarDrag { get; set; }

        /// <summary>Shows the value of a bar in a tooltip while it is dragged.</summary>
        public bool ShowBarToolTips { get; set; }
        #endregion

        #region Curves, bars and rectangles
        /// <summary>Removes every curve, bar and rectangle.</summary>
        public void ClearGraph()
        {
            m_Pane.CurveList.Clear();
            m_Pane.GraphObjList.Clear();
            m_DraggableBarIds.Clear();
            Invalidate();
        }

        /// <summary>
        /// Adds a line without symbols; id goes in the curve's Tag.
        /// </summary>
        public void AddFastGraphCurve(string id, string label, double[] x, double[] y, Color color, bool showInLegend, int lineWidth)
        {
            LineItem curve = m_Pane.AddCurve(label, x, y, color, SymbolType.None);
            curve.Tag = id;
            curve.Line.Width = lineWidth;
            curve.Label.IsVisible = showInLegend;
            Invalidate();
        }

        /// <summary>
        /// Adds a vertical bar at x from yMin to yMax, tagged with id. A draggable bar can be moved
        /// with the left mouse button while AllowBarDrag is true; OnBarValueChanged reports each move.
        /// </summary>
        public void AddVerticalBar(string id, string label, double x, double yMin, double yMax, Color color, bool showInLegend, bool draggable)
        {
            LineItem bar = m_Pane.AddCurve(label, new double[] { x, x }, new double[] { yMin, yMax }, color, SymbolType.None);
            bar.Tag = id;
            bar.Line.Width = 2;
            bar.Label.IsVisible = showInLegend;
            if (draggable)
            {
                m_DraggableBarIds.Add(id);
            }
            Invalidate();
        }

        /// <summary>
        /// Adds a filled rectangle behind the curves, in axis units: (x, yTop) is its top-left corner.
        /// </summary>
        public void AddRectangle(string id, double x, double yTop, double width, double height, Color fill)
        {
            BoxObj box = new BoxObj(x, yTop, width, height, Color.Empty, fill);
            box.Tag = id;
            box.Border.IsVisible = false;
            box.ZOrder = ZOrder.E_BehindCurves;
            m_Pane.GraphObjList.Add(box);
            Invalidate();
        }

        /// <summary>Curves with at least one point inside the rectangle given by its min and max corners.</summary>
        public List<CurveItem> FindIntersectingCurves(PriviNor.Common.Common.Duple<PriviNor.Common.Common.Duple<double, double>, PriviNor.Common.Common.Duple<double, double>> rect)
        {
            double minX = rect.First.First, minY = rect.First.Second;
            double maxX = rect.Second.First, maxY = rect.Second.Second;
            List<CurveItem> found = new List<CurveItem>();
            foreach (CurveItem curve in m_Pane.CurveList)
            {
                for (int i = 0; i < curve.Points.Count; i++)
                {
                    PointPair p = curve.Points[i];
                    if (p.X >= minX && p.X <= maxX && p.Y >= minY && p.Y <= maxY)
                    {
                        found.Add(curve);
                        break;
                    }
                }
            }
            return found;
        }
        #endregion

        #region Axes and scales
        public void SetXAxis(string title, double min, double max, double majorStep, double minorStep)
        {
            SetAxis(m_Pane.XAxis, m_XScale, title, min, max, majorStep, minorStep);
        }

        public void SetYAxis(string title, double min, double max, double majorStep, double minorStep)
        {
            SetAxis(m_Pane.YAxis, m_YScale, title, min, max, majorStep, minorStep);
        }

        /// <summary>
        /// Sets the title; min not below max makes both ends automatic, and a step of 0 or less
        /// makes that step automatic.
        /// </summary>
        private void SetAxis(Axis axis, ScaleDefaults defaults, string title, double min, double max, double majorStep, double minorStep)
        {
            axis.Title.Text = title;
            defaults.MinAuto = defaults.MaxAuto = min >= max;
            if (min < max)
            {
                defaults.Min = min;
                defaults.Max = max;
            }
            if (majorStep > 0) axis.Scale.MajorStep = majorStep;
            else axis.Scale.MajorStepAuto = true;
            if (minorStep > 0) axis.Scale.MinorStep = minorStep;
            else axis.Scale.MinorStepAuto = true;
            ApplyScale();
        }

        public void SetMajorGridLinesVisible(bool visible)
        {
            m_Pane.XAxis.MajorGrid.IsVisible = visible;
            m_Pane.YAxis.MajorGrid.IsVisible = visible;
            Invalidate();
        }

        public void SetMinorTicsVisible(bool visible)
        {
            m_Pane.XAxis.MinorTic.IsAllTics = visible;
            m_Pane.YAxis.MinorTic.IsAllTics = visible;
            Invalidate();
        }

        /// <summary>
        /// Drops any zoom and puts back the stored limits and auto-scale flags, then rescales and redraws.
        /// </summary>
        public void RestoreScaleToDefault()
        {
            m_Pane.ZoomStack.Clear();
            ApplyScale();
        }

        private void ApplyScale()
        {
            m_XScale.ApplyTo(m_Pane.XAxis.Scale);
            m_YScale.ApplyTo(m_Pane.YAxis.Scale);
            m_Pane.AxisChange();
            Invalidate();
        }
        #endregion

        #region Title
        protected virtual string GetDefaultChartTitle()
        {
            return m_ChartTitle;
        }

        private void UpdateTitle()
        {
            m_Pane.Title.Text = m_ChartTitleHasBeenManuallySet ? m_ManuallySetChartTitle : GetDefaultChartTitle();
            Invalidate();
        }
        #endregion

        #region Bar dragging
        /// <summary>
        /// Called as a bar is dragged, with the bar's id and new x value. The default moves the bar
        /// to args.Value; an override may change the value or redraw the chart.
        /// </summary>
        protected virtual void OnBarValueChanged(BarValueChangedEventArg args)
        {
            CurveItem bar = FindCurve(args.Id);
            if (bar == null) return;
            for (int i = 0; i < bar.Points.Count; i++)
            {
                bar.Points[i].X = args.Value;
            }
        }

        public void RemoveBarToolTip()
        {
            if (m_BarToolTip != null)
            {
                m_BarToolTip.Hide(this);
            }
        }

        private CurveItem FindCurve(string id)
        {
            return m_Pane.CurveList.FirstOrDefault(c => id.Equals(c.Tag));
        }

        /// <summary>The draggable bar within grab distance of the point, or null.</summary>
        private string FindDraggableBar(Point location)
        {
            RectangleF chartRect = m_Pane.Chart.Rect;
            if (location.Y < chartRect.Top || location.Y > chartRect.Bottom) return null;
            string nearest = null;
            float nearestDistance = c_BarGrabPixels + 1;
            foreach (string id in m_DraggableBarIds)
            {
                CurveItem bar = FindCurve(id);
                if (bar == null || bar.Points.Count == 0) continue;
                PointF p = m_Pane.GeneralTransform(bar.Points[0].X, bar.Points[0].Y, CoordType.AxisXYScale);
                float distance = Math.Abs(p.X - location.X);
                if (distance < nearestDistance)
                {
                    nearest = id;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }

        /// <summary>Starts a bar drag; true (handled) stops ZedGraph from zooming.</summary>
        protected virtual bool SafeMouseDownEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && AllowBarDrag)
            {
                m_DraggedBarId = FindDraggableBar(e.Location);
                if (m_DraggedBarId != null) return true;
            }
            // ZedGraph starts a rectangle zoom here. Its frame is drawn through gdi32, which Mono
            // lacks, so the frame is drawn in OnPaint instead and ZedGraph only sees the mouse-up.
            m_IsZooming = e.Button == ZoomButtons && ModifierKeys == ZoomModifierKeys && ZoomEnable && m_Pane.Chart.Rect.Contains(e.Location);
            m_ZoomStart = e.Location;
            return false;
        }

        /// <summary>
        /// Updates the zoom frame, or moves the dragged bar to the mouse's x value, or shows the
        /// split cursor over a bar.
        /// </summary>
        protected virtual bool SafeMouseMoveEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if (m_IsZooming)
            {
                Rectangle chartRect = Rectangle.Round(m_Pane.Chart.Rect);
                Point end = new Point(Math.Max(chartRect.Left, Math.Min(e.X, chartRect.Right)), Math.Max(chartRect.Top, Math.Min(e.Y, chartRect.Bottom)));
                m_ZoomFrame = Rectangle.FromLTRB(Math.Min(m_ZoomStart.X, end.X), Math.Min(m_ZoomStart.Y, end.Y),
                    Math.Max(m_ZoomStart.X, end.X), Math.Max(m_ZoomStart.Y, end.Y));
                Invalidate();
                return true;
            }
            if (m_DraggedBarId == null)
            {
                if (!AllowBarDrag || e.Button != MouseButtons.None || FindDraggableBar(e.Location) == null) return false;
                Cursor = Cursors.VSplit;
                return true;
            }
            double x, y;
            m_Pane.ReverseTransform(new PointF(e.X, e.Y), out x, out y);
            BarValueChangedEventArg args = new BarValueChangedEventArg(m_DraggedBarId, x);
            OnBarValueChanged(args);
            if (ShowBarToolTips)
            {
                if (m_BarToolTip == null) m_BarToolTip = new ToolTip();
                m_BarToolTip.Show(args.Value.ToString("0.##"), this, e.X + 12, e.Y);
            }
            Cursor = Cursors.VSplit;
            Invalidate();
            return true;
        }

        /// <summary>Ends a zoom frame or a bar drag; after a drag, rescales to the final bars.</summary>
        protected virtual bool SafeMouseUpEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if (m_IsZooming)
            {
                m_IsZooming = false;
                m_ZoomFrame = Rectangle.Empty;
                Invalidate();
            }
            if (m_DraggedBarId == null) return false;
            m_DraggedBarId = null;
            RemoveBarToolTip();
            m_Pane.AxisChange();
            Invalidate();
            return true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_ZoomFrame.IsEmpty) return;
            using (Pen pen = new Pen(Color.Gray))
            {
                pen.DashStyle = DashStyle.Dash;
                e.Graphics.DrawRectangle(pen, m_ZoomFrame);
            }
        }
        #endregion

        #region Context menu
        /// <summary>Called before the context menu is shown.</summary>
        protected virtual void OnContextMenuOpening()
        {
        }

        /// <summary>
        /// Adds the custom items after ZedGraph's own when ShowCustomMenuItems is set; ResetOnly
        /// replaces ZedGraph's items. Only ToolStripMenuItems are added, since handlers after this
        /// one cast every item to that type.
        /// </summary>
        private void BuildCustomContextMenu(ZedGraphControl sender, ContextMenuStrip menuStrip, Point mousePt, ContextMenuObjectState objState)
        {
            OnContextMenuOpening();
            if (!IsShowContextMenu || !ShowCustomMenuItems) return;
            if (CustomContextMenuStyle == CustomContextMenuStyles.ResetOnly) menuStrip.Items.Clear();
            if (CustomContextMenuStyle == CustomContextMenuStyles.ContextMenu)
            {
                AddMenuItem(menuStrip, "Copy Image", "copy_image", delegate { Copy(false); });
                AddMenuItem(menuStrip, "Save Image As...", "save_image", delegate { SaveAs(); });
                AddMenuItem(menuStrip, "Print...", "print_image", delegate { DoPrint(); });
            }
            AddMenuItem(menuStrip, "Reset Zoom", "reset_zoom", delegate { RestoreScaleToDefault(); });
        }

        private static void AddMenuItem(ContextMenuStrip menuStrip, string text, string tag, EventHandler onClick)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            item.Tag = tag;
            item.Click += onClick;
            menuStrip.Items.Add(item);
        }
        #endregion
    }
}
