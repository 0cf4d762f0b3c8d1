/*
 * Static helpers for the analyzer's forms: checking that a window's start rectangle overlaps a
 * screen, turning cell records or overlays into per-status size histograms, and showing those
 * histograms in a grid and a DraggableBoxChart. They also load and save MultiHistogramPersister
 * files as XML with encryption, and export grid contents to CSV. The CalculateDataBin overloads
 * fill a caller's sizeBin list and raise a caller's maxCount. PopulateDataGrid and
 * DisplaySizeChart then take the same bins, size list and maximum. GetTableOutput turns a grid
 * into rows of strings, which ExportDataGridCSV writes to a file chosen in a save dialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using System.Linq;     //need this for CSV file dump
using System.IO;
using PriviNor.OverlayControls;
using PriviNor.ImageAnnotation;
using PriviNor.CellCount;
using PriviNor.Common.Utilities;
using PriviNor.CellCount.CellCountAnalysis;
using PriviNor.Common;
using PriviNor.Common.Xml;
using PriviNor.Masks;

namespace TC10_Image_Analyzer
{
    public class SolranexUIUtil
    {
        /// <summary>
        /// Edge of the primary screen that GetTaskBarLocation infers the taskbar sits on.
        /// </summary>
        private enum TaskBarLocation
        {
           TOP,
	       BOTTOM,
	       LEFT,
	       RIGHT
         };

       /// <summary>
       /// Infers the edge by comparing the primary screen's working area with its full bounds. A
       /// full-width working area means a horizontal bar: a top above 0 means TOP, otherwise
       /// BOTTOM. A narrower working area means a vertical bar: a left edge above 0 means LEFT,
       /// otherwise RIGHT. For example, bounds of 1920x1080 with a working area of 1920x1040 at top
       /// 0 give BOTTOM. With no bar at all, the area equals the bounds and the default BOTTOM is
       /// returned.
       /// </summary>
       private static TaskBarLocation GetTaskBarLocation()
      {
	     // Default
	     TaskBarLocation location = TaskBarLocation.BOTTOM;
         Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
	     if (workingArea.Width == Screen.PrimaryScreen.Bounds.Width)
	     {
    		if (workingArea.Top > 0)
                {
                       location = TaskBarLocation.TOP;
                }
	     }	
      else
      {
        if (Screen.PrimaryScreen.WorkingArea.Left > 0)
	       {
                location = TaskBarLocation.LEFT;
	       }
        else
	       {
                location = TaskBarLocation.RIGHT;
	       }
	     }
	     return location;
       }

       /// <summary>
       /// Returns true if the rectangle from initialLocation and initialSize overlaps at least one
       /// connected screen, tested against each screen's bounds rather than its working area.
       /// </summary>
       public static bool StartupInDisplayScreens(Point initialLocation, Size initialSize)
      {
        Rectangle startup, current;
	     startup = new Rectangle(initialLocation, initialSize);
         bool inScreens = false;
	     int taskBarOffset = 0;
	     // Only a bottom taskbar is subtracted, and its height comes from the primary screen but
	     // is applied to every screen. With bounds 1080 high and a working area 1040 high, the
	     // offset is 40.
	     if(GetTaskBarLocation() == TaskBarLocation.BOTTOM)
	     {
    	     taskBarOffset = Screen.PrimaryScreen.Bounds.Height - Screen.PrimaryScreen.WorkingArea.Height;
	     }

	   foreach (Screen screen in Screen.AllScreens)
    	    {
	        // Each screen's height is cut by the offset plus 5 pixels, so a rectangle that
	        // overlaps only that bottom strip does not count. With an offset of 40, a 1080-pixel
	        // screen is tested as 1035 pixels high. The 5-pixel cut applies even when the offset
	        // is 0.
	        current = new Rectangle(screen.Bounds.Location, new Size(screen.Bounds.Size.Width, screen.Bounds.Size.Height - (taskBarOffset + 5)));
            inScreens |= current.IntersectsWith(startup);
  	      }
 	    return  inScreens;
       }

        /// <summary>
        /// Fills grid with one row per size in sizeKey that lies within lowGate..highGate
        /// inclusive, with the values size, total, live and dead, then adds a sum row. sizeKey is
        /// used in its given order, which after CalculateDataBin is ascending. A total missing from
        /// dataBin shows as 0. Live and dead show 0 when isTryPan is set and stay blank otherwise.
        /// Sums include only the gated rows.
        /// </summary>
        public static void PopulateDataGrid(DataGridView grid, Dictionary<CellLivingStatus, Dictionary<int, int>> dataBin, List<int> sizeKey, int lowGate, int highGate, bool isTryPan)
        {
            grid.Rows.Clear();
            // All three sums start at 0, so the lookups that build the sum row always find their
            // keys, even when no size passes the gate.
            Dictionary<CellLivingStatus, int> sumRow = new Dictionary<CellLivingStatus, int>();
            sumRow.Add(CellLivingStatus.CellLivingStatusTotalCell, 0);       //total cell
            sumRow.Add(CellLivingStatus.CellLivingStatusLiveCell, 0);        //live cell
            sumRow.Add(CellLivingStatus.CellLivingStatusDeadCell, 0);       //dead cell
            foreach (int size in sizeKey)
            {
                // Example: sizes 5, 10 and 20 with gates 8 and 15 give a single row, for size 10.
                if (size >= lowGate && size <= highGate)
                {
                    string displaySize = size.ToString();
                    string totalCell = "0";
                    if (dataBin.ContainsKey(CellLivingStatus.CellLivingStatusTotalCell) && dataBin[CellLivingStatus.CellLivingStatusTotalCell].ContainsKey(size))
                    {
                        int total = dataBin[CellLivingStatus.CellLivingStatusTotalCell][size];
                        totalCell = total.ToString();
                        if (!sumRow.ContainsKey(CellLivingStatus.CellLivingStatusTotalCell))
                        {
                            sumRow.Add(CellLivingStatus.CellLivingStatusTotalCell, dataBin[CellLivingStatus.CellLivingStatusTotalCell][size]);
                        }
                        else
                        {
                            sumRow[CellLivingStatus.CellLivingStatusTotalCell] = sumRow[CellLivingStatus.CellLivingStatusTotalCell] + dataBin[CellLivingStatus.CellLivingStatusTotalCell][size];
                        }
                    }
                    string liveCell = "";
                    string deadCell = "";
                    if (isTryPan)
                    {
                        liveCell = "0";
                        deadCell = "0";
                    }
                    if (dataBin.ContainsKey(CellLivingStatus.CellLivingStatusLiveCell) && dataBin[CellLivingStatus.CellLivingStatusLiveCell].ContainsKey(size))
                    {
                        int alive = dataBin[CellLivingStatus.CellLivingStatusLiveCell][size];
                        liveCell = alive.ToString();
                        if (!sumRow.ContainsKey(CellLivingStatus.CellLivingStatusLiveCell))
                        {
                            sumRow.Add(CellLivingStatus.CellLivingStatusLiveCell, dataBin[CellLivingStatus.CellLivingStatusLiveCell][size]);
                        }
                        else
                        {
                            sumRow[CellLivingStatus.CellLivingStatusLiveCell] = sumRow[CellLivingStatus.CellLivingStatusLiveCell] + dataBin[CellLivingStatus.CellLivingStatusLiveCell][size];
                        }
                    }
                    if (dataBin.ContainsKey(CellLivingStatus.CellLivingStatusDeadCell) && dataBin[CellLivingStatus.CellLivingStatusDeadCell].ContainsKey(size))
                    {
                        int dead = dataBin[CellLivingStatus.CellLivingStatusDeadCell][size];
                        deadCell = dead.ToString();
                        if (!sumRow.ContainsKey(CellLivingStatus.CellLivingStatusDeadCell))
                        {
                            sumRow.Add(CellLivingStatus.CellLivingStatusDeadCell, dataBin[CellLivingStatus.CellLivingStatusDeadCell][size]);
                        }
                        else
                        {
                            sumRow[CellLivingStatus.CellLivingStatusDeadCell] = sumRow[CellLivingStatus.CellLivingStatusDeadCell] + dataBin[CellLivingStatus.CellLivingStatusDeadCell][size];
                        }
                    }
                    string[] row = new string[] { displaySize, totalCell, liveCell, deadCell };
                    grid.Rows.Add(row);
                }
            }
            // The sum row depends only on sizeKey being non-empty; if every size falls outside the
            // gates, it still appears showing zeros.
            if (sizeKey.Count > 0)
            {
                string[] sumrow = new string[0];
                // Without isTryPan only the total sum is shown; live and dead sums are still
                // accumulated above but left blank here.
                if (isTryPan)
                {
                    sumrow = new string[] { Properties.Resources.GridCountSumHeader, sumRow[CellLivingStatus.CellLivingStatusTotalCell].ToString(), sumRow[CellLivingStatus.CellLivingStatusLiveCell].ToString(), sumRow[CellLivingStatus.CellLivingStatusDeadCell].ToString()};
                }
                else
                {
                    sumrow = new string[] { Properties.Resources.GridCountSumHeader, sumRow[CellLivingStatus.CellLivingStatusTotalCell].ToString(), "", "" }; //assume no alive or dead cell
                }
                grid.Rows.Add(sumrow);
            }
        }

        /// <summary>
        /// Counts records per status and integer size. It returns bins keyed by each status's
        /// string form, plus one aggregate bin keyed by the string form of the three statuses
        /// combined. Each accepted record adds one to its own bin and one to the aggregate, so the
        /// aggregate counts every accepted record once. Null records and records with any other
        /// status are skipped. When isGatedData is true, only sizes within lowGate..highGate
        /// inclusive count. Every counted size is added to sizeBin, which is then sorted.
        /// </summary>
        public static Dictionary<string, Dictionary<int, int>> CalculateDataBin(List<ICellRecord> records, int lowGate, int highGate, ref int maxCount, List<int> sizeBin, bool isGatedData)
        {
            Dictionary<string, Dictionary<int, int>> dataBin = new Dictionary<string, Dictionary<int, int>>();
            if (records != null && records.Count > 0)
            {
                string STATUS = (CellLivingStatus.CellLivingStatusLiveCell | CellLivingStatus.CellLivingStatusDeadCell | CellLivingStatus.CellLivingStatusTotalCell).ToString();
                foreach (ICellRecord record in records)
                {
                    if (record != null)
                    {

                        if (record.Status == CellLivingStatus.CellLivingStatusLiveCell || record.Status == CellLivingStatus.CellLivingStatusDeadCell || record.Status == CellLivingStatus.CellLivingStatusTotalCell)
                        {
                            string typeString = record.Status.ToString();
                            // The size is cast to int for the bin key, while the gate test below
                            // uses the value from CellSize() without the cast.
                            int sizeRecordChecked = (int)record.CellSize();
                            //cell size is within gate or if we are viewing a totally ungated image
                            if (!isGatedData || !(record.CellSize() < lowGate || record.CellSize() > highGate))
                            {
                                if (!dataBin.ContainsKey(STATUS))
                                {
                                    dataBin.Add(STATUS, new Dictionary<int, int>());
                                }
                                if (!dataBin.ContainsKey(typeString))
                                {
                                    dataBin.Add(typeString, new Dictionary<int, int>());
                                }
                                // maxCount is the caller's value and is only ever raised here,
                                // never reset. The comparison runs when an existing bin is
                                // incremented, not when a bin is created at 1.
                                if (dataBin[typeString].ContainsKey(sizeRecordChecked))
                                {
                                    dataBin[typeString][sizeRecordChecked]++;
                                    if (dataBin[typeString][sizeRecordChecked] > maxCount)
                                    {
                                        maxCount = dataBin[typeString][sizeRecordChecked];
                                    }
                                }
                                else
                                {
                                    dataBin[typeString][sizeRecordChecked] = 1;
                                }
                                if (dataBin[STATUS].ContainsKey(sizeRecordChecked))
                                {
                                    dataBin[STATUS][sizeRecordChecked]++;
                                    if (dataBin[STATUS][sizeRecordChecked] > maxCount)
                                    {
                                        maxCount = dataBin[STATUS][sizeRecordChecked];
                                    }
                                }
                                else
                                {
                                    dataBin[STATUS][sizeRecordChecked] = 1;
                                }
                            }
                        }
                    }
                }

            }
            // sizeBin is appended to, not cleared, so sizes already in it stay. Each size found in
            // any bin is added once, then the whole list is sorted ascending so callers can take
            // its first and last entries as the range.
            foreach (string key in dataBin.Keys)
            {
                foreach (int size in dataBin[key].Keys)
                {
                    if (!sizeBin.Contains(size))
                    {
                        sizeBin.Add(size);
                    }
                }

            }
            sizeBin.Sort();
            return dataBin;
        }

        /// <summary>
        /// Counts CellCountOverlay entries per status and size, ignoring other overlay types and
        /// other statuses. No gate is applied, and the aggregate bin here is the TotalCell bin
        /// itself.
        /// </summary>
        public static Dictionary<CellLivingStatus, Dictionary<int, int>> CalculateDataBin(PriviNor.Masks.CollectionMaskOverlay overlays, ref int maxCount, List<int> sizeBin)
        {
            Dictionary<CellLivingStatus, Dictionary<int, int>> dataBin = new Dictionary<CellLivingStatus, Dictionary<int, int>>();
            if (overlays != null && overlays.MaskOverlayList.Count > 0)
            {
                CellLivingStatus STATUS = CellLivingStatus.CellLivingStatusTotalCell;
                foreach (IMaskOverlay overlay in overlays.MaskOverlayList)
                {
                    if (overlay is PriviNor.CellCount.CellCountOverlay)
                    {

                        PriviNor.CellCount.CellCountOverlay record = (CellCountOverlay)overlay;
                        if (record.Status == CellLivingStatus.CellLivingStatusLiveCell || record.Status == CellLivingStatus.CellLivingStatusDeadCell || record.Status == CellLivingStatus.CellLivingStatusTotalCell)
                        {
                            if (!dataBin.ContainsKey(STATUS))
                            {
                                dataBin.Add(STATUS, new Dictionary<int, int>());
                            }
                            if (!dataBin.ContainsKey(record.Status))
                            {
                                dataBin.Add(record.Status, new Dictionary<int, int>());
                            }

                            CellLivingStatus status = record.Status;
                            int sizeRecordChecked = record.CellSize;
                            if (dataBin[status].ContainsKey(sizeRecordChecked))
                            {
                                dataBin[status][sizeRecordChecked]++;
                                if (dataBin[status][sizeRecordChecked] > maxCount)
                                {
                                    maxCount = dataBin[status][sizeRecordChecked];
                                }
                            }
                            else
                            {
                                dataBin[status][sizeRecordChecked] = 1;
                                // A new bin at 1 still raises maxCount to at least 1, so maxCount
                                // is never below 1 once any overlay has been counted.
                                maxCount = Math.Max(maxCount, 1);
                            }
                            // A TotalCell overlay has already been counted in the aggregate bin
                            // above, so it is not added twice. Example: a live and a dead overlay
                            // of size 10 and a total overlay of size 12 give Live {10:1}, Dead
                            // {10:1}, TotalCell {10:2, 12:1}, maxCount 2 and sizeBin [10, 12].
                            if (status != STATUS)
                            {
                                if (dataBin[STATUS].ContainsKey(sizeRecordChecked))
                                {
                                    dataBin[STATUS][sizeRecordChecked]++;
                                    if (dataBin[STATUS][sizeRecordChecked] > maxCount)
                                    {
                                        maxCount = dataBin[STATUS][sizeRecordChecked];
                                    }
                                }
                                else
                                {
                                    dataBin[STATUS][sizeRecordChecked] = 1;
                                }
                            }

                        }
                    }
                }
            }
            // As in the other overload, sizeBin gains each new size once and is sorted ascending.
            foreach (CellLivingStatus key in dataBin.Keys)
            {
                foreach (int size in dataBin[key].Keys)
                {
                    if (!sizeBin.Contains(size))
                    {
                        sizeBin.Add(size);
                    }
                }
            }
            sizeBin.Sort();
            return dataBin;
        }

        /// <summary>
        /// Redraws chart from scratch using bins keyed by display name. With no sizes or no bins,
        /// it shows a blank default scale and stops. Otherwise the x range spans both the data and
        /// the gates: the first and last entries of sizeBin, which must be sorted, are widened to
        /// lowGate and highGate.
        /// </summary>
        public static void DisplaySizeChart(DraggableBoxChart chart, Dictionary<string, Dictionary<int, int>> dataBin, List<int> sizeBin, int maxCount, int lowGate, int highGate, bool commonGated, string chartTitle)
        {
            chart.ClearGraph();
            chart.ResetColor();
            chart.Gated = commonGated;
            chart.ChartTitle = chartTitle;
            chart.SetXAxis("Cell Diameter (" + "µm" + ")", 0, 0, 0, 0);
            chart.SetYAxis("Cell Count", 0, 0, 0, 0);
            // These starting values are replaced before use whenever data exists, and go unused
            // when the chart is blank.
            int minValue = 0;
            int maxValue = 60;
            if (sizeBin.Count != 0 && dataBin.Count != 0)
            {
                minValue = sizeBin[0];
                maxValue = sizeBin[sizeBin.Count - 1];
                // Example: sizes 4 to 18 with gates 5 and 25 give a range of 4 to 25.
                if (maxValue < highGate)
                {
                    maxValue = highGate;
                }
                if (minValue > lowGate)
                {
                    minValue = lowGate;
                }
            }
            else
            {
                chart.SetBlankChartDefaultScale();
                return;
            }
            chart.SetMinMaxRectangleheight(0d, maxCount);
            chart.HistogramDatabin(dataBin, sizeBin);
            chart.XAxisAutoScaleMax = chart.XAxisAutoScaleMin = chart.YAxisAutoScaleMax = chart.YAxisAutoScaleMin = true;
            chart.SetMinorTicsVisible(true);
            chart.MaxXAxis = maxValue;
            // Adds ten percent headroom above the tallest bin: a maxCount of 20 gives 22.
            chart.MaxYAxis = maxCount + (maxCount * .1);
            chart.SetMajorGridLinesVisible(true);
            chart.setGateMinMaxValues(minValue, maxValue);
            chart.SetBarValues(lowGate, highGate);
            chart.RestoreScaleToDefault();
        }

        /// <summary>
        /// Draws the same way as the string-keyed overload, but first turns status keys into legend
        /// text and keeps only the statuses chosen in activecelltypes.
        /// </summary>
        public static void DisplaySizeChart(DraggableBoxChart chart, Dictionary<CellLivingStatus, Dictionary<int, int>> dataBin, List<int> sizeBin, int maxCount, int lowGate, int highGate, bool commonGated, string sampleTitle, CellLivingStatus activecelltypes)
        {
            chart.ClearGraph();
            chart.ResetColor();
            chart.Gated = commonGated;
            chart.ChartTitle = sampleTitle;
            chart.SetXAxis("Cell Diameter (" + "µm" + ")", 0, 0, 0, 0);
            chart.SetYAxis("Cell Count", 0, 0, 0, 0);
            // Shows a blank chart when there is nothing to draw; the range below reads sizeBin[0],
            // so it needs at least one entry.
            if (sizeBin.Count == 0 || dataBin.Count == 0)
            {
                chart.SetBlankChartDefaultScale();
                return;
            }
            int minValue = sizeBin[0];
            int maxValue = sizeBin[sizeBin.Count - 1];
            if (maxValue < highGate)
            {
                maxValue = highGate;
            }
            if (minValue > lowGate)
            {
                minValue = lowGate;
            }
            chart.SetMinMaxRectangleheight(0d, maxCount);
            Dictionary<string, Dictionary<int, int>> displayBin = new Dictionary<string, Dictionary<int, int>>();
            foreach (CellLivingStatus stat in dataBin.Keys)
            {
                // A status passes when all of its bits are within the activecelltypes mask.
                // Example: with Live and Total set, the Live and Total bins are drawn and Dead is
                // left out.
                if ((stat & activecelltypes) == stat)
                {
                    // The key is the CellTypeDisplay label followed by s, for example Live Cells.
                    // Two statuses with the same label would make Add throw; bins from the overlay
                    // overload of CalculateDataBin only hold live, dead and total, whose labels
                    // differ.
                    displayBin.Add(string.Format("{0}s", new CellTypeDisplay(stat)), dataBin[stat]);
                }
            }
            chart.HistogramDatabin(displayBin, sizeBin);
            chart.XAxisAutoScaleMax = chart.XAxisAutoScaleMin = chart.YAxisAutoScaleMax = chart.YAxisAutoScaleMin = true;
            chart.SetMinorTicsVisible(true);
            chart.MaxXAxis =maxValue;
            chart.MaxYAxis = maxCount + (maxCount * .1);
            chart.SetMajorGridLinesVisible(true);
            chart.setGateMinMaxValues(minValue, maxValue);
            chart.SetBarValues(lowGate, highGate);
            chart.RestoreScaleToDefault();
        }

        /// <summary>
        /// Fills the given persister from a plain XML file, with no decryption step, and reports
        /// the outcome in a Results. An empty name or a missing file returns the new Results
        /// untouched, without SetSuccess or a message. Any exception from opening, parsing or
        /// FromXmlElement is caught and its message stored, so SetSuccess is reached only when the
        /// load completes.
        /// </summary>
        public static Results LoadMultiHistogramFile(MultiHistogramPersister persister, string fileName)
        {
            Results result = new Results();
            if (!string.IsNullOrEmpty(fileName))
            {
                if (File.Exists(fileName))
                {
                    try
                    {
                        using (WaitCursor wait = new WaitCursor())
                        {
                            using (FileStream stream = new FileStream(fileName, FileMode.Open))
                            {
                                XmlDocument document = new XmlDocument();
                                // A null XmlResolver stops the parser from fetching external
                                // resources named in the file.
                                document.XmlResolver = null;
                                document.Load(stream);
                                XmlElement element = document.DocumentElement;
                                persister.FromXmlElement(element);
                            }
                        }
                        result.SetSuccess();
                    }
                    catch (XmlSerializationException exception)
                    {
                        result.Message = exception.Message;
                    }
                    catch (Exception exception)
                    {
                        result.Message = exception.Message;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Builds and returns a new persister from fileName, decrypting first when FileCryptor
        /// reports the file as encrypted. A missing file, including an empty or null name, returns
        /// a new persister with nothing loaded. Failures are not captured in a Results as in the
        /// other overload; the exception is passed on to the caller.
        /// </summary>
        public static MultiHistogramPersister LoadMultiHistogramFile(string fileName)
        {
            MultiHistogramPersister persister = null;
            try
            {
                persister = new MultiHistogramPersister();
                using (WaitCursor cursor = new WaitCursor())
                {
                    if (!File.Exists(fileName))
                    {
                        return persister;
                    }
                    using (WaitCursor cursor2 = new WaitCursor())
                    {
                        XmlDocument document = new XmlDocument();
                        document.XmlResolver = null;
                        if (PriviNor.Common.Utilities.FileCryptor.GetInstance.IsXmlFileEncryted(fileName))
                        {
                            // Decrypted text goes to a temporary file, which the finally block
                            // deletes whether or not decryption or loading succeeds.
                            string temp = System.IO.Path.GetTempFileName();
                            try
                            {
                                PriviNor.Common.Utilities.FileCryptor.GetInstance.DecryptFile(fileName, temp);
                                document.Load(temp);
                            }
                            finally
                            {
                                File.Delete(temp);
                            }
                        }
                        else
                        {
                            document.Load(fileName);
                        }
                        XmlElement element = document.DocumentElement;
                        persister.FromXmlElement(element);
                        return persister;
                    }
                }
            }
            catch (Exception exception)
            {
                persister = null;
                throw exception;
            }
        }
        /// <summary>
        /// Writes persister as a UTF-8 XML document with a standalone declaration and no
        /// indentation, then encrypts the file in place, so files saved here are encrypted on disk.
        /// The outcome is returned as a Results: SetSuccess after both steps, or the exception's
        /// message.
        /// </summary>
        public static Results SaveMultiHistogramFile(string fileName, MultiHistogramPersister persister)
        {
            Results result = new Results();
            try
            {
                using (WaitCursor cursor = new WaitCursor())
                {
                    using (XmlTextWriter writer = new XmlTextWriter(fileName, UTF8Encoding.UTF8))
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlElement n = persister.ToXmlElement(doc);
                        doc.AppendChild(n);
                        writer.WriteStartDocument(true);
                        writer.Formatting = Formatting.None;
                        doc.WriteTo(writer);
                        // The writer is closed before encryption so the whole document is flushed
                        // to the file first; the later dispose from using has nothing left to do.
                        writer.Close();
                        //encrypt the saved file in place
                        PriviNor.Common.Utilities.FileCryptor.GetInstance.EncryptFile(fileName, fileName);
                    }
                }
                result.SetSuccess();
            }
            catch (Exception exception)
            {
                result.Message = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Turns a grid into rows of strings. The first row holds the column headers, followed by
        /// one row per data row with each cell as text and NA for a null value. The placeholder new
        /// row of an editable grid is skipped.
        /// </summary>
        public static List<List<string>> GetTableOutput(DataGridView grid)
        {
            List<List<string>> tableOutputList = new List<List<string>>();
            //get headers of columns
            List<string> headerStrings = new List<string>();
            foreach (DataGridViewColumn column in grid.Columns)
            {
                headerStrings.Add(column.HeaderText);
            }
            tableOutputList.Add(headerStrings);
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (!row.IsNewRow)
                {
                    List<string> rowStrings = new List<string>();
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        if (cell.Value != null)
                        {
                            rowStrings.Add(cell.Value.ToString());
                        }
                        else
                        {
                            rowStrings.Add("NA");
                        }
                    }
                    tableOutputList.Add(rowStrings);
                }
            }
            return tableOutputList;
        }

        /// <summary>
        /// Joins each row's strings with demiliter after every value, so each line ends with a
        /// trailing delimiter, and ends each row with the platform newline. Values are not quoted;
        /// instead, any delimiter inside a value is removed. Example with a comma: the row Size,
        /// 1,200 becomes Size,1200, followed by a newline.
        /// </summary>
        public static string ExportDataGridCSVString(List<List<string>> tableOutputList, char demiliter)
        {
            StringBuilder accumulatedString = new StringBuilder();
            string newLine = Environment.NewLine;
            foreach (List<string> columnStrings in tableOutputList)
            {
                foreach (string s in columnStrings)
                {
                    string filtStr = s;
                    if (s.Contains(demiliter))
                    {
                        filtStr = RemoveDemiliter(filtStr, demiliter);
                    }
                    accumulatedString.Append(filtStr);
                    accumulatedString.Append(demiliter);
                }
                accumulatedString.Append(newLine);
            }
            return accumulatedString.ToString();
        }

        /// <summary>
        /// Removes every occurrence of demiliter from s: the ends are trimmed first, then inner
        /// positions are collected and removed one by one. Each removal shifts later characters
        /// left by one, so each stored index is reduced by the count already removed. Example:
        /// ,1,2,3, trims to 1,2,3, and indices 1 and 3 are found. Removing at 1 gives 12,3, and
        /// removing at 3 minus 1 gives 123.
        /// </summary>
        private static string RemoveDemiliter(string s, char demiliter)
        {
            s = s.Trim(demiliter);
            List<int> tobeRemove = new List<int>();

            int start = 0;
            bool found = true;
            while (start < s.Length && found != false)
            {
                int index = s.IndexOf(demiliter, start);
                // After the trim a delimiter cannot sit at index 0, so the scan ends only when
                // IndexOf returns -1.
                if (index > 0)
                {
                    tobeRemove.Add(index);
                    start = index + 1;
                }
                else
                {
                    found = false;
                }
            }
            if (tobeRemove.Count > 0)
            {
                int remain = 0;
                foreach (int remove in tobeRemove)
                {
                    int location = remove;
                    location = location - remain;
                    s = s.Remove(location, 1);
                    remain++;
                }
            }
            return s;
        }

        /// <summary>
        /// Builds the comma-separated text, then asks for a destination with a save dialog that
        /// starts in the folder of fileName and offers its name with a .csv extension. The text is
        /// built before the dialog, even if no destination is chosen.
        /// </summary>
        public static void ExportDataGridCSV(List<List<string>> tableOutputList, string fileName)
        {
            char demiliter = ',';
            string accumulatedString = ExportDataGridCSVString(tableOutputList, demiliter);

            /*show a dialog box for filepath destination*/
            string dest = string.Empty;
            string title = "Export To Excel";
            string filterspec = "CSV File(*.csv)|*.csv";
            int filterindex = 1;
            string initialdir = Path.GetDirectoryName(fileName);
            string dfltfilename = Path.GetFileNameWithoutExtension(fileName);
            string dfltextension = ".csv"; // Default extension
            dest = FileUtilities.ShowFileSaveDialog(title, filterspec, filterindex, initialdir,  dfltfilename, dfltextension, true);
            
            // An empty result from the dialog writes nothing. The file is written as UTF-16, and a
            // write error is shown in a message box instead of being thrown.
            if (dest != string.Empty)
            {
                try
                {
                    System.IO.File.WriteAllText(dest, accumulatedString, Encoding.Unicode);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

        }


        /// <summary>
        /// Works like the other GetTableOutput, but leaves out every column whose index is in
        /// hideColumns from both the headers and the rows, so the two stay aligned. Boolean cells
        /// become * when true and an empty string when false, instead of their text.
        /// </summary>
        public static List<List<string>> GetTableOutput(DataGridView grid, List<int> hideColumns)//also allow to suppress certain columns
        {
            List<List<string>> tableOutputList = new List<List<string>>();
            //get headers of columns
            List<string> headerStrings = new List<string>();
            foreach (DataGridViewColumn column in grid.Columns)
            {
                if (!hideColumns.Contains(column.Index))
                {
                    headerStrings.Add(column.HeaderText);
                }
            }
            tableOutputList.Add(headerStrings);
            
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (!row.IsNewRow)
                {
                    List<string> rowStrings = new List<string>();
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        if (!hideColumns.Contains(cell.ColumnIndex))
                        {
                            if (cell.Value != null)
                            {
                                if (cell.Value.GetType() == typeof(bool))
                                {
                                    bool isChecked = (bool)cell.Value;
                                    if (isChecked)
                                    {
                                        rowStrings.Add("*");
                                    }
                                    else
                                    {
                                        rowStrings.Add("");
                                    }
                                }
                                else
                                {
                                    rowStrings.Add(cell.Value.ToString());
                                }
                            }
                            else
                            {
                                rowStrings.Add("NA");
                            }
                        }
                    }
                    tableOutputList.Add(rowStrings);
                }
            }
            return tableOutputList;
        }
    }
}
