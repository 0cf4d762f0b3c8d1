/*
 * Plots a size histogram as one curve per cell type, with an optional draggable gate drawn over
 * it. HistogramDatabin supplies counts keyed by cell type and size bin, and
 * SetMinMaxRectangleheight supplies the gate's vertical extent. DrawBar then clears the pane, adds
 * the curves, and adds two vertical bars with a translucent rectangle between them when gating is
 * on. Dragging a bar reaches OnBarValueChanged, which keeps start below end, clamps both to
 * gateMin/gateMax through setBarValues, redraws and raises GateSizeChanged, so setGateMinMaxValues
 * must come before any gate move. Separately, a right-button drag draws a selection rectangle and
 * reports the curves it intersects.
 */
#region Includes
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;
using System.ComponentModel;
using PriviNor.Common;
using PriviNor.BioscienceSource.Instrumentation;
using PriviNor.Mathematics;
using PriviNor.CustomControls.ThirdParty;
#endregion




namespace TC10_Image_Analyzer
{
    /// <summary>
    /// Signature of GateSizeChanged, raised after a gate bar has been moved and the chart redrawn.
    /// </summary>
    public delegate void GateSizeChangedEvent(object sender, EventArgs e);

    #region DraggableBoxChart
    #region DraggableBoxChart definition
    public class DraggableBoxChart : PriviNorMaximizeGraph
    {

        #region Declarations
        /// <summary>Standard size for historyChart symbols</summary>
        protected const int c_SymbolSize = 8;

        /// <summary>
        /// Palette for cell types without a fixed colour; GetNewRandomColor walks it in order and
        /// resolves each entry with Color.FromName.
        /// </summary>
        private string[] m_NameObjectColors =
            { 
                "Green", "Magenta", "SkyBlue", "OrangeRed", "Lime", "Blue", "Cyan", "SteelBlue",
                "Red", "DeepPink", "HotPink", "Tan", "Pink", "DarkOrange", "SandyBrown", "Orange",
                "MediumBlue", "RoyalBlue", "Fuchsia", "CornflowerBlue", "Gold", "DodgerBlue", "DimGray",
                "MidnightBlue", "LightSlateGray", "PowderBlue", "BlueViolet", "SlateBlue", "Gray", "LightSteelBlue", "DarkGray", 
                "DarkViolet", "DarkGreen"
            };


        /// <summary>
        /// Curves inside the right-drag box at the last mouse move; kept so OnCurvesDragBoxed fires
        /// only when the set actually changes.
        /// </summary>
        private List<CurveItem> m_CurrentDragBoxedCurves = new List<CurveItem>();

        /// <summary>
        /// Next palette index for GetNewRandomColor; DrawBar resets it first, so the same cell-type
        /// order yields the same colours on every redraw.
        /// </summary>
        private int m_ColorCount;

        /// <summary>
        /// When true, the next OnMouseLeave clears this flag and returns early without removing the
        /// bar tooltip.
        /// </summary>
        protected bool m_MouseLeavingForContextMenu;

        // Drag Box Properties
        protected List<ChartElementId> m_MousedOverChartElementIds = new List<ChartElementId>();
        private bool m_DoRightClickDragBoxing;
        /// <summary>
        /// Point.Empty in these two fields means no selection rectangle is on screen, which the
        /// Update, Toggle and Erase methods all test for.
        /// </summary>
        private Point m_DragBoxRectStartPoint = Point.Empty;
        private Point m_DragBoxRectEndPoint = Point.Empty;
        private bool m_IgnoreSelections;

        private bool m_IsReportable = true;
        // alternative default title
        private string m_DefaultTitle = string.Empty;

        /// <summary>
        /// Fill colour for the gate rectangle, built in the constructor.
        /// </summary>
        private Color m_RectWindowColor;

        /// <summary>
        /// Bottom and top of the gate bars and rectangle, in y data units, set through
        /// SetMinMaxRectangleheight.
        /// </summary>
        private double minRectangleHeight;
        private double maxRectangleHeight;
        /// <summary>
        /// Current gate positions on the x axis; setBarValues keeps them within gateMin..gateMax.
        /// </summary>
        private double gateStart;
        private double gateEnd;
        /// <summary>
        /// Name of the curve to emphasise; AddCurve draws a matching curve black with width 2.
        /// </summary>
        private string m_Reference = string.Empty;

        /// <summary>
        /// Counts per cell type, keyed by size bin; sizeKey lists the x positions every curve is
        /// plotted at.
        /// </summary>
        private Dictionary<string, Dictionary<int, int>> dataBin = new Dictionary<string, Dictionary<int, int>>();
        private List<int> sizeKey = new List<int>();
        /// <summary>
        /// Limits used by setBarValues to clamp the gate positions.
        /// </summary>
        private double gateMin;
        private double gateMax;

        /// <summary>
        /// Chooses whether the parameterless DrawBar draws the gate overlay.
        /// </summary>
        private bool m_isGated = true;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DraggableBoxChart()
        {
            InitializeComponent();
            Color gateColor = Color.Green;
            // Same green with alpha 255/5 = 51 in integer division, so the curves stay visible
            // beneath the gate rectangle.
            m_RectWindowColor = Color.FromArgb(gateColor.A/5, gateColor.R, gateColor.G, gateColor.B);
            // Lets Graph_ContextMenuBuilder hide items each time ZedGraph builds its context menu.
            Graph.ContextMenuBuilder += new ZedGraphControl.ContextMenuBuilderEventHandler(Graph_ContextMenuBuilder);
        }
        #endregion

        public string Reference
        {
            get { return this.m_Reference; }
            set { this.m_Reference = value; }
        }

        public bool Gated
        {
            get { return this.m_isGated; }
            set { this.m_isGated = value; }
        }

        /// <summary>
        /// Sets the lower clamp bound directly; unlike setGateMinMaxValues it is named as a
        /// property, but neither re-clamps the current gate nor redraws.
        /// </summary>
        public double StartGateMin
        {
            get { return this.gateMin; }
            set { this.gateMin = value; }
        }

        public double EndGateMax
        {
            get { return this.gateMax; }
            set { this.gateMax = value; }

        }
        /// <summary>
        /// Writes gateStart without the clamping of setBarValues and without a redraw; the change
        /// shows at the next DrawBar.
        /// </summary>
        public double StartGateSize
        {
            get
            {
                return this.gateStart;
            }
            set
            {
                this.gateStart = value;
            }
        }
        public double EndGateSize
        {
            get
            {
                return this.gateEnd;
            }
            set
            {
                this.gateEnd = value;
            }
        }



        #region Public Properties

        /// <summary>Get/set DoRightClickDragBoxing.</summary>
        [Browsable(false)]
        public bool DoRightClickDragBoxing
        {
            get { return this.m_DoRightClickDragBoxing; }
            set { this.m_DoRightClickDragBoxing = value; }
        }

        [DefaultValue(true)]
        public bool IsReportable
        {
            get { return m_IsReportable; }
            set { m_IsReportable = value; }
        }

        /// <summary>Set the title for the chart</summary>
        public string ChartTitle
        {
            get
            {
                return base.ChartTitle;
            }
            set
            {
                // A null title is stored as empty, so GetDefaultChartTitle never hands back null.
                if (value == null) value = string.Empty;
                m_DefaultTitle = value;
                base.ChartTitle = value;
            }
        }
        /// <summary>Get/set MousedOverChartElementIds.</summary>
        public List<ChartElementId> MousedOverChartElementIds
        {
            get { return this.m_MousedOverChartElementIds; }
            private set { this.m_MousedOverChartElementIds = value; }
        }

        /// <summary>Get/set IgnoreSelections flag.</summary>
        [DefaultValue(false)]
        public bool IgnoreSelections
        {
            get { return this.m_IgnoreSelections; }
            set { this.m_IgnoreSelections = value; }
        }
        #endregion

        #region Public Methods,Context Menu
        #region protected override bool OnContextMenuOpening()

        protected override void OnContextMenuOpening()
        {
            base.OnContextMenuOpening();
        }

        /// <summary>
        /// Used to adjust the menu items, cause we dont
        /// want to show the entire menu every time
        /// </summary>
        private void Graph_ContextMenuBuilder(ZedGraphControl sender, ContextMenuStrip menuStrip, Point mousePt, ZedGraphControl.ContextMenuObjectState objState)
        {
            // If ZedGraph's menu is switched off, its items are left untouched.
            if (!sender.IsShowContextMenu) return;

            string strTag ;
            // Can not access ZedGraph menu items by name so use this more generic mechanism to find and change their
            // visibilities
            foreach (ToolStripMenuItem item in menuStrip.Items)
            {
                strTag = item.Tag as string;
                // Menu items are found by their Tag string; the one tagged "show_val" is hidden,
                // and string.Compare treats a null tag as non-matching.
                if (string.Compare("show_val", strTag) == 0)
                {
                    item.Visible = false;
                }
            }
        }
        #endregion
        #endregion

        public void ResetColor()
        {
            m_ColorCount = 0;
        }

        public void SetMinMaxRectangleheight(double min, double max)
        {
            minRectangleHeight = min;
            maxRectangleHeight = max;
        }

        /// <summary>
        /// Loads the data that is to be ditributed into the bar graph 
        /// </summary>
        public void HistogramDatabin(Dictionary<string, Dictionary<int, int>> databin,List<int> sizeBin)
        {
            // Stores the caller's dictionary and list themselves, so later changes the caller
            // makes to them show up at the next DrawBar.
            dataBin = databin;
            sizeKey = sizeBin;
        }

        private void AddCurve(string id, List<double> xR, List<double> yR)
        {
            Color cl=Color.Blue; 
            // The named cell types get fixed colours, and any other id takes the next palette
            // colour, which also advances m_ColorCount.
            switch (id)
            {
                case "Total Cells":
                case "Non-trypan Cell":
                    cl = Color.Blue;
                    break;
                case "Live Cells":
                    cl = Color.Green;
                    break;
                case "Dead Cells":
                    cl = Color.Red;
                    break;
                default:
                    cl = GetNewRandomColor();
                    break;
            }

            // add it with a bolded width of 2
            if (!string.IsNullOrEmpty(m_Reference) && string.Compare(m_Reference, id, false) == 0)
            {
                base.AddFastGraphCurve(id, id, xR.ToArray(), yR.ToArray(), Color.Black , true, 2);
                return;
            }

            //add it with a normal width of 1
            base.AddFastGraphCurve(id, id, xR.ToArray(), yR.ToArray(), cl , true, 1);
        }

        /// <summary>
        /// The loop condition first holds at i = m_ColorCount % maxCount, so this returns palette
        /// entry m_ColorCount mod 33 and advances the count; for example a count of 34 gives index
        /// 1, "Magenta". PaleGreen is returned only if the palette were empty.
        /// </summary>
        private Color GetNewRandomColor()
        {
            Color pickedColor = Color.PaleGreen;
            int maxCount = m_NameObjectColors.Length;
            for (int i = 0; i < maxCount; i++)
            {
                if (m_ColorCount % maxCount <= i)
                {
                    pickedColor = Color.FromName(m_NameObjectColors[i]);
                    m_ColorCount++;
                    break;
                }
            }
            return pickedColor;
        }

        #region private InitializeGraph()
        /// <summary>
        /// Sets the X axis to 0–60 and the Y axis to 0–100, sets a title through ChartTitle so the
        /// default title follows, enables zoom, hides the Y zero line and adds a 2% grace below the
        /// Y minimum.
        /// </summary>
        private void InitializeGraph()
        {
            base.SetXAxis("ChartXAxisLabel", 0, 60, 0, 0);
            base.SetYAxis("ChartYAxisLabel", 0, 100 , 0, 0);
            UpdateChartTitle("new title");
            base.ZoomEnable = true;
            m_Pane.YAxis.MajorGrid.IsZeroLine = false;
            m_Pane.YAxis.Scale.MinGrace=0.02;
        }
        #endregion private InitializeCharts()

       
        /// <summary>
        /// Fixes both scales with major step 2 and minor step 1, Y 0–100 and X 0–200; Mag = 0 keeps
        /// ZedGraph from labelling the axes with a power-of-ten multiplier.
        /// </summary>
        public void SetBlankChartDefaultScale()
        {
            m_Pane.YAxis.Scale.MajorStep = 2;
            m_Pane.YAxis.Scale.MinorStep = 1;
            m_Pane.YAxis.Scale.Mag = 0;
            m_Pane.YAxis.Scale.Max = 100.0;
            m_Pane.YAxis.Scale.Min = 0.0;

            m_Pane.XAxis.Scale.MajorStep = 2;
            m_Pane.XAxis.Scale.MinorStep = 1;
            m_Pane.XAxis.Scale.Mag = 0;
            m_Pane.XAxis.Scale.Max = 200.0;
            m_Pane.XAxis.Scale.Min = 0.0;

            base.SetMajorGridLinesVisible(false);

        }




        #region private UpdateChartTitle(string title)
        private void UpdateChartTitle(string title)
        {
            // Going through the property also updates m_DefaultTitle, not only the base title.
            this.ChartTitle = title;
        }
        #endregion private UpdateChartTitle(string title)





        private void LoadGraph()
        {
            base.ClearGraph();
        }

     

        #region private OnDragBoxAdjuster(ZedGraphControl sender, MouseEventArgs e)
        /// <summary>
        /// Clamps the requested gate, then rebuilds the whole chart through DrawBar(), so the
        /// overlay appears only when Gated is true.
        /// </summary>
        public void SetBarValues(double start, double end)
        {
            setBarValues(start, end);
            DrawBar();
        }

        /// <summary>
        /// Clamps each end separately; with gateMin 0 and gateMax 100, a start of -5 becomes 0 and
        /// an end of 120 becomes 100. Keeping start below end is left to the caller, and
        /// OnBarValueChanged handles this for drags.
        /// </summary>
        private void setBarValues(double start, double end)
        {
            if (start <= gateMin)
            {
                gateStart = gateMin;
            }
            else
            {
                gateStart = start;
            }

            if (end >= gateMax)
            {
                gateEnd = gateMax;
            }
            else
            {
                gateEnd = end;
            }
        }

        /// <summary>
        /// The new bounds take effect at the next setBarValues call; the current gateStart and
        /// gateEnd are not re-clamped here.
        /// </summary>
        public void setGateMinMaxValues(double min, double max)
        {
            this.gateMin = min;
            this.gateMax = max;
        }

        /// <summary>
        /// Rebuilds everything from scratch: the graph is cleared and colours are reset so the
        /// palette restarts, then each cell type becomes one curve.
        /// </summary>
        public void DrawBar(bool box)
        {
            base.ClearGraph();

            this.ResetColor();
            List<double> xR = new List<double>();
            List<double> yR = new List<double>();
            // This looks at the total number of entires for cell type
            foreach (string cellType in this.dataBin.Keys)
            {
                // The same two lists are reused for each cell type; AddCurve hands ToArray copies
                // to the graph, so clearing them does not alter curves already added.
                xR.Clear();
                yR.Clear();
                // This looks at the individual size entries for the cell type
                foreach (int key in this.sizeKey)
                {
                    xR.Add(key);
                    // Every curve gets one point per entry in sizeKey, and bins with no count for
                    // this cell type are plotted as 0.
                    if (this.dataBin[cellType].ContainsKey(key))
                    {
                        yR.Add(this.dataBin[cellType][key]);
                    }
                    else
                    {
                        yR.Add(0.0);
                    }

                }
                this.AddCurve(cellType, xR, yR);
            }
            if (box)
            {
                // The ids "startGate" and "endGate" are what OnBarValueChanged matches when a bar
                // is dragged.
                base.AddVerticalBar("startGate", "", gateStart, minRectangleHeight, maxRectangleHeight, Color.Green, false, true);
                base.AddVerticalBar("endGate", "", gateEnd, minRectangleHeight, maxRectangleHeight, Color.Green, false, true);
                // The rectangle is given by its top-left corner plus width and height; a gate of
                // 10–40 with heights 0–500 gives the corner (10, 500), width 30 and height 500.
                base.AddRectangle("box", gateStart, maxRectangleHeight, gateEnd - gateStart, maxRectangleHeight - minRectangleHeight, m_RectWindowColor);
            }
        }

        public void DrawBar()
        {
            // Uses the Gated flag to decide whether the gate overlay is drawn.
            DrawBar(this.m_isGated);
        }
        #endregion

        #region protected override bool OnMouseLeave(SystemEventArgs e)

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Added to catch context menu mouse leaves which don't
            // have an event of their own, unlike other mouse actions
            if (m_MouseLeavingForContextMenu)
            {
                m_MouseLeavingForContextMenu = false;
                return;
            }


            // The tool tip will bring up a mouse leave for our control, apparently right before
            // it explodes into existence. Therefore, it's not possible to tell if our control
            // has lost focus. Rather, we must trigger off of actual mouse events.
            base.RemoveBarToolTip();
        }
        #endregion

        #region protected override void OnVisibleChanged(EventArgs e)
        protected override void OnVisibleChanged(EventArgs e)
        {
            // In the designer the base visibility handling is skipped altogether.
            if (DesignMode)
            {
                return;
            }
            else
            {
                base.OnVisibleChanged(e);
            }
        }
        #endregion



        #region public Bitmap GetReportData(SizeF dimensionsInInches, float targetPPI)
        public Bitmap GetReportData(SizeF dimensionsInInches, float targetPPI)
        {
            Bitmap bm = null;
            // Pixel size is inches times PPI, truncated by the int cast; for example 4 × 3 inches
            // at 300 PPI gives a 1200 × 900 image.
            bm = (Bitmap)m_Pane.GetImage((int)(dimensionsInInches.Width * targetPPI), (int)(dimensionsInInches.Height * targetPPI), targetPPI);
            return bm;
        }
        #endregion







        #region Pick objects






        #region private DrawDragRect(Point point1, Point point2)
        private void DrawDragRect(Point point1, Point point2)
        {
            // Draws the rectangle on the ZedGraph control with a line width of 2. Drawing the same
            // rectangle a second time removes it, which the erase and update methods rely on.
            DragRect.DrawDragRect(point1, point2, 2, base.Graph);
        }
        #endregion

        #region Drag box handling methods

        #region protected void InitiateSelectionRect(Point startPoint, Point endPoint)
        /// <summary>
        /// Instruct the control to display the selection rect
        /// </summary>
        protected void InitiateSelectionRect(Point startPoint, Point endPoint)
        {
            // Ensure no rects currently exist in the pane
            this.EraseSelectionRect();

            // Chart points must never be from a point outside the chart, so bound them.
            startPoint = this.BoundPointToDataRect(startPoint);
            endPoint = this.BoundPointToDataRect(endPoint);

            // The rectangle is drawn before its corners are stored, and the stored corners are the
            // bounded ones, so a later redraw for erasure hits exactly the same pixels.
            this.DrawDragRect(startPoint, endPoint);

            this.m_DragBoxRectStartPoint = startPoint;
            this.m_DragBoxRectEndPoint = endPoint;
        }
        #endregion

        #region protected void UpdateSelectionRect(Point newEndPoint)
        /// <summary>
        /// Correct the current selection rect points; ignore if no selection rect is currently displayed
        /// </summary>
        protected void UpdateSelectionRect(Point newEndPoint)
        {
            // Drawing the old rectangle again removes it, and only then is the new one drawn;
            // swapping these two calls would leave a stale outline on screen.
            if (m_DragBoxRectStartPoint.Equals(Point.Empty) || m_DragBoxRectEndPoint.Equals(Point.Empty)) return;

            // Chart points must never be from a point outside the chart, so bound them.
            newEndPoint = this.BoundPointToDataRect(newEndPoint);

            this.DrawDragRect(m_DragBoxRectStartPoint, m_DragBoxRectEndPoint);
            this.DrawDragRect(m_DragBoxRectStartPoint, newEndPoint);

            m_DragBoxRectEndPoint = newEndPoint;
        }
        #endregion

        #region protected void ToggleSelectionRect()
        /// <summary>
        /// Toggle the selection on and off.
        /// </summary>
        protected void ToggleSelectionRect()
        {
            // Each call flips the visible state of the stored rectangle without changing its
            // corners.
            if (m_DragBoxRectStartPoint.Equals(Point.Empty)) return;
            this.DrawDragRect(m_DragBoxRectStartPoint, m_DragBoxRectEndPoint);
        }
        #endregion

        #region protected void EraseSelectionRect()
        /// <summary>
        /// Instruct the control to remove the currently displayed selection rect
        /// </summary>
        protected void EraseSelectionRect()
        {
            if (m_DragBoxRectStartPoint.Equals(Point.Empty)) return;
            DrawDragRect(m_DragBoxRectStartPoint, m_DragBoxRectEndPoint);

            // Clearing both corners marks that no rectangle remains, so later erase, update or
            // toggle calls do nothing.
            m_DragBoxRectStartPoint = m_DragBoxRectEndPoint = Point.Empty;
        }
        #endregion
        #endregion

        #region protected Point BoundPointToDataRect(Point p)
        /// <summary>
        /// Clamps a pixel point into the pane's chart area, rounded to whole pixels, using
        /// Interpolation.BoundNumber against the rectangle's left/right and top/bottom edges.
        /// </summary>
        protected Point BoundPointToDataRect(Point p)
        {
            Rectangle dataRect = Rectangle.Round(m_Pane.Chart.Rect);
            int x = p.X;
            int y = p.Y;

            x = Interpolation.BoundNumber(x, dataRect.X, dataRect.X + dataRect.Width);
            y = Interpolation.BoundNumber(y, dataRect.Y, dataRect.Y + dataRect.Height);

            return new Point(x, y);
        }
        #endregion
        #endregion


        #region OnDataBrowserCurvesDragBoxedEvent
        #region protected override string GetDefaultChartTitle()
        protected override string GetDefaultChartTitle()
        {
            // Returns the last title set through ChartTitle, or empty if none was set.
            return m_DefaultTitle;
        }
        #endregion

        #region protected virtual ChartElementId GetChartElementId(string idAsString)
        protected virtual ChartElementId GetChartElementId(string idAsString)
        {
            // Overridable hook; this base version maps every id to null.
            return null;
        }
        #endregion
        #endregion
        #endregion

        #region event handlers


        #region protected override bool OnMouseDownEvent()



        protected override bool SafeMouseDownEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            // A right press with boxing enabled starts a zero-size rectangle at the click; the
            // base handler is always called and its result returned.
            if (e.Button == MouseButtons.Right && this.DoRightClickDragBoxing)
            {
                this.InitiateSelectionRect(e.Location, e.Location);
            }
            return base.SafeMouseDownEvent(sender, e);
        }
        #endregion
        #region protected override bool OnMouseMoveEvent()
        protected override bool SafeMouseMoveEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            // The pixel corners are converted to data coordinates and sorted into min/max, since
            // the drag may run in any direction, before asking the base class which curves cross
            // the box.
            if (e.Button == MouseButtons.Right && this.DoRightClickDragBoxing)
            {
                this.UpdateSelectionRect(e.Location);
                PointF pGraphLeft = new PointF(m_DragBoxRectStartPoint.X, m_DragBoxRectStartPoint.Y);
                PointF pGraphRight = new PointF(m_DragBoxRectEndPoint.X, m_DragBoxRectEndPoint.Y);
                double dLDataX, dLDataY, dRDataX, dRDataY, dTemp;
                m_Pane.ReverseTransform(pGraphLeft, out dLDataX, out dLDataY);
                m_Pane.ReverseTransform(pGraphRight, out dRDataX, out dRDataY);

                double minX = Math.Min(dLDataX, dRDataX);
                double maxX = Math.Max(dLDataX, dRDataX);
                double minY = Math.Min(dLDataY, dRDataY);
                double maxY = Math.Max(dLDataY, dRDataY);

                PriviNor.Common.Common.Duple<PriviNor.Common.Common.Duple<double, double>, PriviNor.Common.Common.Duple<double, double>> dragBoxRect =
                    new PriviNor.Common.Common.Duple<PriviNor.Common.Common.Duple<double, double>, PriviNor.Common.Common.Duple<double, double>>(
                        new PriviNor.Common.Common.Duple<double, double>(minX, minY), new PriviNor.Common.Common.Duple<double, double>(maxX, maxY));

                List<CurveItem> selectedCurves = base.FindIntersectingCurves(dragBoxRect);
                // OnCurvesDragBoxed fires only when the set differs by tag from the previous one,
                // not on every mouse move.
                bool curveSelectionChanged = false == this.AreCurveItemCollectionsEqual(m_CurrentDragBoxedCurves, selectedCurves);
                if (curveSelectionChanged)
                {
                    m_CurrentDragBoxedCurves = selectedCurves;
                    this.OnCurvesDragBoxed(selectedCurves);
                }
            }
            else if (this.DoRightClickDragBoxing && m_CurrentDragBoxedCurves.Count > 0)
            {
                m_CurrentDragBoxedCurves.Clear();
                this.OnCurvesDragBoxed(m_CurrentDragBoxedCurves);
            }
            return base.SafeMouseMoveEvent(sender, e);
        }
        #endregion
        #region private bool AreCurveItemCollectionsEqual(ICollection<CurveItem> a, ICollection<CurveItem> b)
        /// <summary>
        /// Compares two collections by the string form of each curve's Tag, ignoring order: equal
        /// counts, then every tag of b must occur in a. The tags within a must be distinct, because
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        private bool AreCurveItemCollectionsEqual(ICollection<CurveItem> a, ICollection<CurveItem> b)
        {
            if (a.Count != b.Count) return false;
            Dictionary<string, object> key1Dict = new Dictionary<string, object>();
            // Load first collection keys into a dictionary
            foreach (CurveItem curveItem in a)
            {
                key1Dict.Add(curveItem.Tag.ToString(), new object());
            }

            // Check all the second collection items against the dictionary
            foreach (CurveItem curveItem in b)
            {
                if (false == key1Dict.ContainsKey(curveItem.Tag.ToString()))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region OnHistorySummaryGraphCurvesDragBoxedEvent
        public void PropagateHighlights(SelectionItems highlights)
        {

        }
        #endregion

        #region protected virtual void OnCurvesDragBoxed(List<CurveItem> boxedCurves)
        /// <summary>
        /// Called from SafeMouseMoveEvent whenever the boxed set changes; this base version passes
        /// an empty SelectionItems to PropagateHighlights.
        /// </summary>
        protected virtual void OnCurvesDragBoxed(List<CurveItem> boxedCurves)
        {
            this.PropagateHighlights(new SelectionItems());
        }
        #endregion
        #endregion


        /// <summary>
        /// Handler for the move of the gate
        /// </summary>
        protected override void OnBarValueChanged(PriviNor.CustomControls.ThirdParty.BarValueChangedEventArg args)
        {
            // A start dragged to or past the end is pushed to one data unit left of it, so with
            // gateEnd 40 a start of 45 becomes 39. The adjusted value is written back into args,
            // then SetBarValues clamps it to gateMin and redraws.
            if (string.Compare(args.Id, "startGate") == 0)
            {
                if (args.Value >= gateEnd)
                {
                    args.Value = gateEnd - 1;
                }
                SetBarValues(args.Value, gateEnd);
            }
            else if (string.Compare(args.Id, "endGate") == 0)
            {
                // Mirror case for the end bar: with gateStart 10, an end of 5 becomes 11 before
                // clamping to gateMax.
                if (args.Value <= gateStart)
                {
                    args.Value = gateStart + 1;
                }
                SetBarValues(gateStart, args.Value);
            }
            // Raised after any bar value change, including ids other than the two gates.
            if (GateSizeChanged != null)
            {
                GateSizeChanged(this, new EventArgs());
            }
        }





        #region protected override bool OnMouseUpEvent(MouseEventArgs e)
        protected override bool SafeMouseUpEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            // Releasing the right button removes the selection rectangle from the screen.
            if (e.Button == MouseButtons.Right && this.DoRightClickDragBoxing)
            {
                this.EraseSelectionRect();
            }
            return base.SafeMouseUpEvent(sender, e);

        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Standard idispoable method implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on explicit disposal, before the base
            // class cleans up.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        private System.ComponentModel.IContainer components;

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DraggableBoxChart));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            // 
            // AnalysisViewGraph
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AnalysisViewGraph";
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Raised by OnBarValueChanged after the gate has been adjusted and the chart redrawn.
        /// </summary>
        public event GateSizeChangedEvent GateSizeChanged;
    }
    #endregion DraggableBoxChart
}
