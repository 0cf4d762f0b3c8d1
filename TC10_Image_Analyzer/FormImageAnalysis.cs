/*
 * Loads a cell-count image with its embedded count records and shows it in a zoomable view with a
 * thumbnail navigator. It also turns the records into per-diameter counts for a grid, a draggable
 * histogram chart and a text summary. LoadImageFile fills the shared state that nearly every other
 * method reads: the count header, the record list, two overlays built from the records, the size
 * bins and the low and high gates. Gate changes from the chart or the spinners go through
 * UpdateGating, while context-menu cell edits rebuild records, bins, grid and chart. The
 * m_ChangeUIOnly flag is raised around programmatic control updates so their handlers neither feed
 * back nor mark the data dirty. Saving writes the serialized records into the JPG at the offset
 * found during loading, after an edited TrypanData header is converted to CCEditCountData.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;

using TC10_Image_Analyzer.Properties;
using PriviNor.Masks;
using PriviNor.CellCount;
using PriviNor.OverlayControls;
using PriviNor.Common;

using static PriviNor.CustomControls.ThirdParty.PriviNorMaximizeGraph;

using TC10_Image_Analyzer.Report;
using System.Drawing.Imaging;
using System.Security.AccessControl;
using System.Security.Principal;


namespace TC10_Image_Analyzer
{
    /// <summary>
    /// Implements ISavableDocument so the owning window can ask whether unsaved edits exist, pass
    /// on its closing notice, close the form and run validation through the members near the end of
    /// the class.
    /// </summary>
    public class FormImageAnalysis : System.Windows.Forms.Form, ISavableDocument
    {
        /// <summary>
        /// Write-only link to the owning window. The Save As path and FormClosed cast it straight
        /// to MDIParent, so it has to hold an MDIParent instance before either of them runs.
        /// </summary>
        public Form MainApplicationForm { set { m_MainApplicationForm = value; } }
        /// <summary>
        /// Path of the open image. It is empty until LoadImageFile decodes pixels, and it is
        /// replaced after a Save As to a different name.
        /// </summary>
        public string FileName
        {
            get { return m_fileName; }
        }

        /// <summary>
        /// Byte offset in the JPG where the cell metadata starts, filled by LoadJpgMeta through its
        /// ref argument. SaveData seeks to it, so a load has to set it before any save; -1 is its
        /// value before that.
        /// </summary>
        private int markPos = -1;
        /// <summary>
        /// Receives the bytes StripMeta returns for the metadata position during a metadata load;
        /// it starts as an empty array.
        /// </summary>
        private Byte[] meta = new byte[] { };
        private Form m_MainApplicationForm;

        /// <summary>
        /// Size in pixels of the picture kept after cropping; LoadRaw cuts the sensor frame down to
        /// this width and height.
        /// </summary>
        private const int c_TC20ImageWidth = 2208;
        private const int c_TC20ImageHeight = 1920;

        /// <summary>
        /// Size of the raw sensor frame: LoadRaw reads 2560 × 1920 = 4,915,200 single bytes from
        /// the file before cropping.
        /// </summary>
        private const int c_TC20CCDWidth = 2560;
        private const int c_TC20CCDHeight = 1920;
        /// <summary>
        /// Volume divisor used by CountToConcentration; dividing a count by 0.4E-3 is the same as
        /// multiplying it by 2500.
        /// </summary>
        private const double c_NOMINAL_IMAGING_VOLUME = 0.4E-3;

        private string m_fileName = string.Empty;

        /// <summary>
        /// Image decoded at load and owned by this form. The main picture box works on a clone, the
        /// thumbnail and the overview picture are regenerated from this one, and Dispose releases
        /// it.
        /// </summary>
        private Image m_originalImage;
        /// <summary>
        /// Set by gate changes, cell edits, and sample name and note edits; cleared only by a
        /// successful SaveData. FormClosing reads it to decide on the prompt, and
        /// UpdateCellHeaderVersion reads it to decide whether a TrypanData header is converted
        /// before writing.
        /// </summary>
        private bool m_IsDataDirty = false;
        private bool m_IsAppClosing = false;

        /// <summary>
        /// Cell records read from the file's metadata. Mouse-move hit tests and SerializeCellRecord
        /// read them, and after a context-menu edit the list is rebuilt from the main overlay so it
        /// matches what is drawn.
        /// </summary>
        private List<ICellRecord> m_RecordList = new List<ICellRecord>();
        /// <summary>
        /// Counts keyed first by cell status and then by size; for example m_DataBin[LiveCell][12]
        /// is how many live cells have size 12. OutputImageinfo sums the entries whose size lies
        /// within the gates.
        /// </summary>
        private Dictionary<CellLivingStatus, Dictionary<int, int>> m_DataBin = new Dictionary<CellLivingStatus, Dictionary<int, int>>();
        /// <summary>
        /// Size list filled by CalculateDataBin alongside the bins and passed with them to the grid
        /// and the chart; it is cleared before the bins are rebuilt after a cell edit.
        /// </summary>
        private List<int> m_SizeBin = new List<int>();
        /// <summary>
        /// Bit mask of the traces the chart draws. It starts with the live, dead and BiLivingCell
        /// flags set, and the population checkboxes add or remove single flags.
        /// </summary>
        private CellLivingStatus m_ActiveStatus = CellLivingStatus.LiveCell | CellLivingStatus.DeadCell | CellLivingStatus.BiLivingCell;

        /// <summary>
        /// Width divided by height of the loaded image, set by InitiatePanelsSize. Before a load it
        /// is 0, so a panel resize at that point computes a width of (int)(height × 0 + 0.5) = 0.
        /// </summary>
        private float m_ImageRatio;
        /// <summary>
        /// Raw pixel data, assigned only on the RAW load path.
        /// </summary>
        private ImageRawData m_ImageData = null;
        /// <summary>
        /// Overlay attached to the main picture box. Context-menu edits add, change and remove
        /// cells here, and CalculateDataBin counts from it.
        /// </summary>
        private IMaskOverlay m_MaskOverlay = null;
        /// <summary>
        /// Separate overlay for the overview picture on the histogram tab, built from the same
        /// records. After a cell edit it is rebuilt from the new record list rather than edited in
        /// place.
        /// </summary>
        private IMaskOverlay m_HistogramMaskOverlay = null;
        /// <summary>
        /// Current gates as whole diameters. The summary treats both ends as inclusive, and the
        /// context menu sizes new cells from their midpoint.
        /// </summary>
        private int m_LowGate;
        private int m_HighGate;
        /// <summary>
        /// Passed by reference to CalculateDataBin and reset to 0 before each call; DisplayChart
        /// hands it to the chart.
        /// </summary>
        private int m_MaxCount = 0;
        /// <summary>
        /// Guard flag. While it is true, the name, notes and population handlers return at once,
        /// and the spinner handlers skip the gating call. Code that fills controls can then set
        /// values without marking the file dirty or re-running the gating.
        /// </summary>
        private bool m_ChangeUIOnly = false;

        /// <summary>
        /// Header read from the file's metadata; null until a JPG_Cell load. UpdateGating,
        /// OutputImageinfo, SavingDataFile and the text handlers read it without a null check, so
        /// they rely on that load having run.
        /// </summary>
        private CountDataHeader m_CellCountHeader = null;
        /// <summary>
        /// Overlay image and chart bitmap from the most recent report. Each is disposed before the
        /// next report replaces it, and again in Dispose.
        /// </summary>
        private System.Drawing.Image m_ReportCellImage = null;
        private Bitmap m_ReportChartImage = null;

        /// <summary>
        /// Last pointer position in image coordinates. Mouse-down and every mouse move overwrite
        /// it, and the context-menu actions place, change or remove the cell at this point.
        /// </summary>
        private System.Drawing.Point m_mouseDownPoint = new System.Drawing.Point(0, 0);

        /// <summary>
        /// Outcome of the last LoadImageFile call; FormClosing stores the window placement only
        /// when it is not NoImage.
        /// </summary>
        private ImageLoading m_ImageLoading = ImageLoading.NoImage;

        /// <summary>
        /// Designer constructor. It leaves m_MainApplicationForm unset, so MainApplicationForm must
        /// be assigned before the form closes.
        /// </summary>
        public FormImageAnalysis()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the controls and stores the owning window, which is used for open-file
        /// bookkeeping, help and the close notification.
        /// </summary>
        public FormImageAnalysis(System.Windows.Forms.Form applicationForm)
        {
            InitializeComponent();
            m_MainApplicationForm = applicationForm;
        }

        /// <summary>
        /// Reads a raw one-byte-per-pixel frame, flips it vertically and crops it to the image
        /// width. It returns the cropped data, or null when the file is missing or the read throws;
        /// a read error is shown as a warning.
        /// </summary>
        private ImageRawData LoadRaw(string fileName)
        {
            // A missing file returns null without any message.
            if (File.Exists(fileName))
            {
                // The wait cursor is set back to Default on the successful path just before
                // returning.
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                try
                {
                    // The image is read as a fixed 2560x1920, one byte per pixel. The file must
                    // hold at least that many bytes, or ReadByte throws and the warning is shown.
                    ImageRawData srcRaw = new ImageRawData(c_TC20CCDWidth, c_TC20CCDHeight, 8, ImageType.Byte);
                    // The using block closes the file stream once all rows are read; bytes past
                    // the first 4,915,200 are never read.
                    using (FileStream rf = File.OpenRead(fileName))
                    {
                        BinaryReader breader = new BinaryReader(rf);
                        int p = 0;
                        // The outer loop walks file rows and the inner loop columns; p is the
                        // destination index. For i = 0 and j = 5 it is 1919 × 2560 + 5 =
                        // 4,912,645.
                        for (int i = 0; i < srcRaw.Height; i++)
                        {
                            for (int j = 0; j < srcRaw.Width; j++)
                            {
                                // Rows are stored bottom-up, so file row i lands on image row
                                // Height-1-i. The first file row becomes row 1919.
                                p = (srcRaw.Height - i - 1) * srcRaw.Width + j;
                                srcRaw.PBits[p] = breader.ReadByte();
                            }
                        }
                    }

                    // This cuts a centred 2208-pixel-wide strip out of the 2560-pixel frame. The
                    // offset is (2560-2208)/2 = 176, and the crop starts at x = 177, so it spans
                    // 177..2384.
                    int offsetX = (srcRaw.Width - c_TC20ImageWidth) / 2;
                    Rectangle crop = new Rectangle(offsetX + 1, 0, c_TC20ImageWidth, c_TC20ImageHeight);
                    // Crop returns the centred strip as new data of 2208 × 1920 bytes.
                    ImageRawData aquiredRawData = srcRaw.Crop(crop);
                    // Clearing the local drops this method's reference to the full frame before it
                    // returns.
                    srcRaw = null;
                    Cursor = System.Windows.Forms.Cursors.Default;
                    return aquiredRawData;
                }
                catch (Exception Ex)
                {
                    MessageBox.Show(Ex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds "tag:value" text lines from those EXIF property items of m_originalImage whose Id
        /// matches a value of EXIFTags. An image with no property items yields an empty array.
        /// </summary>
        private string[] ExtractImagePropertyItems(Image source)
        {
            EXIFProperty filter = new EXIFProperty(source);
            List<string> items = new List<string>();
            PropertyItem[] arrayProps = m_originalImage.PropertyItems;
            if (arrayProps.Length > 0)
            {
                string strVal = string.Empty;
                EXIFTags exifTag;
                foreach (PropertyItem prop in arrayProps)
                {
                    // Reset for each item to a value outside the known tags before the inner scan.
                    exifTag = (EXIFTags)ushort.MaxValue;
                    // Each item is compared with every EXIFTags value. A match formats the value
                    // with PropertyItemTostring and names it with EXIFTagExt.
                    foreach (int tagVal in Enum.GetValues(typeof(EXIFTags)))
                    {
                        if (prop.Id == tagVal)
                        {
                            strVal = EXIFProperty.PropertyItemTostring(prop);
                            exifTag = (EXIFTags)prop.Id;
                            items.Add(string.Format("{0}:{1}", new EXIFTagExt(exifTag), strVal));
                        }
                    }
                }
            }

            return items.ToArray();
        }

        #region context menu stuff:

        /// <summary>
        /// Registers the five cell actions on the picture box's context menu, each tagged with its
        /// CellActions value and hidden at first. ContextMeneItemsEnabled later shows the ones that
        /// fit the cell under the pointer. LoadImageFile calls this once per metadata load.
        /// </summary>
        private void AddContextMeneItems()
        {
            ToolStripItem item = null;
            item = m_pictureBox.AddContextMenuItem("Add Live Cell", CellActions.Add_Live, new EventHandler(ContextMenuItem_Click));
            item.Visible = false;
            item = m_pictureBox.AddContextMenuItem("Add Dead Cell", CellActions.Add_Dead, new EventHandler(ContextMenuItem_Click));
            item.Visible = false;
            item = m_pictureBox.AddContextMenuItem("Mark as Live Cell", CellActions.ChangeToLive, new EventHandler(ContextMenuItem_Click));
            item.Visible = false;
            item = m_pictureBox.AddContextMenuItem("Mark as Dead  Cell", CellActions.ChangeToDead, new EventHandler(ContextMenuItem_Click));
            item.Visible = false;
            item = m_pictureBox.AddContextMenuItem("Remove Cell", CellActions.Delete, new EventHandler(ContextMenuItem_Click));
            item.Visible = false;
        }

        /// <summary>
        /// Shows or hides the picture box's menu items for the status under the pointer, as
        /// MouseMoveHandler combines it from all records there.
        /// </summary>
        private void ContextMeneItemsEnabled(CellLivingStatus status)
        {
            // Without a context menu on the picture box there is nothing to update.
            if (m_pictureBox.ContextMenuStrip == null)
                return;

            // The enabled set starts from StarterOption and gains action bits by status below.
            CellActions enableOpts = CellActions.StarterOption;

            bool testMode = true;
            if (testMode)
            {
                // An empty spot allows adding a live or dead cell. A live cell can be made dead or
                // removed, and a dead cell the reverse.
                if (status == CellLivingStatus.None)
                {
                    enableOpts |= CellActions.Add_Live;
                    enableOpts |= CellActions.Add_Dead;
                }
                else if ((status & CellLivingStatus.LiveCell) == CellLivingStatus.LiveCell)
                {
                    // Reached for any status with the LiveCell bit, even when DeadCell is also
                    // set: a point over both a live and a dead cell offers ChangeToDead and
                    // Delete.
                    enableOpts |= CellActions.ChangeToDead;
                    enableOpts |= CellActions.Delete;
                }
                else if ((status & CellLivingStatus.DeadCell) == CellLivingStatus.DeadCell)
                {
                    enableOpts |= CellActions.ChangeToLive;
                    enableOpts |= CellActions.Delete;
                }
                else
                {
                    // Any other status, such as BiLivingCell on its own, ends here and offers the
                    // same two add actions as an empty spot.
                    enableOpts |= CellActions.Add_Dead;
                    enableOpts |= CellActions.Add_Live;
                }
            }

            foreach (ToolStripItem item in m_pictureBox.ContextMenuStrip.Items)
            {
                // Every item on this menu needs a CellActions Tag, as AddContextMeneItems gives
                // them; the cast throws on an item without one.
                CellActions option = (CellActions)item.Tag;
                // An item is shown only when all of its tag's bits are in the enabled set.
                if ((option & enableOpts) == option)
                {
                    item.Visible = true;
                }
                else
                {
                    item.Visible = false;
                }
            }
        }

        #endregion
        /// <summary>
        /// Sets the trace checkboxes, text fields, gate spinners' enabled state, Save button and
        /// tab-dependent toolbar buttons from the loaded header. When the header lacks the
        /// TrypanDataInclude bit, they are disabled instead. The Shown handler runs it once.
        /// </summary>
        private void SetUIControlItems()
        {
            m_ChangeUIOnly = true;
            // Annotations are switched on only when more than two cell records exist.
            if (m_pictureBox.Image != null && m_MaskOverlay != null && m_RecordList != null && m_RecordList.Count > 2)
            {
                // Checking the box raises its CheckedChanged handler, which syncs the overlay zoom
                // and turns the overlay display on.
                m_checkBoxAnnotations.Checked = true;
            }

            // The TrypanDataInclude bit decides whether the counts can be edited. TrypanFlag then
            // decides whether the live and dead traces apply; Total is always checked.
            if (m_CellCountHeader != null && (m_CellCountHeader.versionInfo & versionInfo.TrypanDataInclude) == versionInfo.TrypanDataInclude)
            {
                bool enable = m_CellCountHeader.TrypanFlag;

                m_checkBoxTotalCells.Enabled = enable;
                m_checkBoxLive.Enabled = enable;
                m_checkBoxDeadCells.Enabled = enable;

                // Because m_ChangeUIOnly is set, these Checked changes do not reach
                // m_ActiveStatus, which is left as it was.
                m_checkBoxTotalCells.Checked = true;
                m_checkBoxLive.Checked = enable;
                m_checkBoxDeadCells.Checked = enable;

                m_SampleNameTextBox.Enabled = true;
                // The flag keeps the TextChanged handlers from marking the document dirty while
                // the stored name and notes are loaded.
                m_ChangeUIOnly = true;
                m_SampleNameTextBox.Text = m_CellCountHeader.SampleName;
                m_textBoxNotes.Text = m_CellCountHeader.Note;
                // The guard is cleared here. The assignments after it change only Enabled and
                // Visible, which raise no TextChanged.
                m_ChangeUIOnly = false;
                m_textBoxNotes.Enabled = true;
                saveToolStripButton.Enabled = true;
                // Only the exact TrypanData version hides Save. Save As stays, and SavingDataFile
                // routes such files through its dialog anyway.
                if (m_CellCountHeader.versionInfo == PriviNor.CellCount.versionInfo.TrypanData)
                {
                    saveToolStripButton.Visible = false;
                }
            }
            else
            {
                m_checkBoxTotalCells.Enabled = false;
                m_checkBoxLive.Enabled = false;
                m_checkBoxDeadCells.Enabled = false;

                m_checkBoxTotalCells.Checked = false;
                m_checkBoxLive.Checked = false;
                m_checkBoxDeadCells.Checked = false;

                m_ImageInfoTextBox.Text = string.Empty;

                m_SampleNameTextBox.Enabled = false;
                m_textBoxNotes.Enabled = false;

                m_numericUpDownLowerGate.Enabled = false;
                m_numericUpDownUpperGate.Enabled = false;

                saveToolStripButton.Enabled = false;
            }

            // Tab detection compares the visible text "Histogram" with case. Renaming that tab
            // would leave the zoom buttons enabled on it.
            bool isHistogram = string.Compare(m_tabControl.SelectedTab.Text, "Histogram", false).Equals(0);
            m_ThumbnailPanel.Visible = !isHistogram;
            this.toolStripZoomInButton.Enabled = !isHistogram;
            this.toolStripZoomOutButton.Enabled = !isHistogram;
            this.toolStripFitWindwButton.Enabled = !isHistogram;

            m_ChangeUIOnly = false;

        }

        /// <summary>
        /// Decides the load mode from the file and decodes the pixels. For a JPG with cell metadata
        /// it also builds overlays, bins, gates, grid, chart and summary. A refused file gives
        /// NoImage; an exception is shown as a warning and the mode reached so far is returned.
        /// </summary>
        public ImageLoading LoadImageFile(string fileName)
        {
            m_ImageLoading = ImageLoading.NoImage;
            try
            {
                // GetImageLoadMode picks the mode from the file itself.
                m_ImageLoading = CellCountUtil.GetImageLoadMode(fileName);
                // Only JPG_Cell files go any further; every other load mode ends as NoImage.
                if (m_ImageLoading != ImageLoading.JPG_Cell)
                {
                    m_ImageLoading = ImageLoading.NoImage;
                    return m_ImageLoading;
                }                
                if (m_ImageLoading == ImageLoading.RAW)
                {
                    m_ImageData = LoadRaw(fileName);
                    if (m_ImageData == null)
                    {
                        m_ImageLoading = ImageLoading.NoImage;
                    }
                    else
                    {
                        m_originalImage = ImageUtility.ImageGenerator(m_ImageData);
                    }
                }
                else if (m_ImageLoading == ImageLoading.JPG_Jank 
                    || m_ImageLoading == ImageLoading.JPG_Cell
                    || m_ImageLoading == ImageLoading.JPG_Bright)
                {
                    using (FileStream fs = File.OpenRead(fileName))
                    {                            
                        m_originalImage = new Bitmap(fs);
                        fs.Close();
                    }
                }

                if (m_originalImage == null)
                {
                    m_ImageLoading = ImageLoading.NoImage;
                    return m_ImageLoading;
                }

                if (m_originalImage != null)
                {
                    // The name is kept only after pixels were decoded.
                    m_fileName = fileName;
                    // The picture box gets a clone. The original stays available for thumbnails
                    // and is disposed separately in Dispose.
                    m_pictureBox.Image = (Image)m_originalImage.Clone();
                    // InitiatePanelsSize reads both m_originalImage and m_pictureBox.Image, so it
                    // has to follow the clone.
                    InitiatePanelsSize();
                }               

                if (m_ImageLoading == ImageLoading.JPG_Cell)
                {
                    int metaLength = 0;
                    m_CellCountHeader = new CountDataHeader();
                    // LoadJpgMeta fills the header, returns the records and writes the metadata
                    // offset into markPos.
                    m_RecordList = CellCountUtil.LoadJpgMeta(fileName, out metaLength, ref markPos, m_CellCountHeader, false);
                    // A JPG without cell metadata (version None) is rejected, even though its
                    // pixels loaded.
                    if (m_CellCountHeader.versionInfo == PriviNor.CellCount.versionInfo.None)
                    {
                        m_ImageLoading = ImageLoading.NoImage;
                        return m_ImageLoading;
                    }

                    if (m_CellCountHeader.versionInfo != PriviNor.CellCount.versionInfo.None)
                    {
                        // This keeps the bytes stripped from markPos; markPos was set by
                        // LoadJpgMeta just above.
                        meta = CellCountUtil.StripMeta(fileName, markPos);
                        string ts = m_CellCountHeader.DateTime;
                        // ReportImage is OR'ed onto JPG_Cell, so callers that compare against
                        // NoImage still see a loaded image.
                        m_ImageLoading = m_ImageLoading | ImageLoading.ReportImage;
                        // Two separate overlays are built. Each picture box sets its own zoom
                        // factor on its overlay, so sharing one overlay would make the views fight
                        // over the scale.
                        m_MaskOverlay = CellCountUtil.CellRecordMaskOverlayConversion(m_RecordList, m_CellCountHeader.LowGatingDiameter, m_CellCountHeader.HighGatingDiameter, m_pictureBox.Image.Size);
                        m_HistogramMaskOverlay = CellCountUtil.CellRecordMaskOverlayConversion(m_RecordList, m_CellCountHeader.LowGatingDiameter, m_CellCountHeader.HighGatingDiameter, m_pictureBox.Image.Size);

                        // An overlay's zoom must match its box before it is drawn, or the cell
                        // outlines land at the wrong scale.
                        m_MaskOverlay.ZoomFactor = m_pictureBox.ZoomFactor;
                        m_pictureBox.MaskOverlay = m_MaskOverlay;
                        // The cell edit menu is added only for files whose metadata loaded.
                        AddContextMeneItems();

                        m_ImageOverlayPictureBox.MaskOverlay = m_HistogramMaskOverlay;
                        m_HistogramMaskOverlay.ZoomFactor = m_ImageOverlayPictureBox.ZoomFactor;

                        // The annotations checkbox becomes usable only here, once an overlay
                        // exists.
                        m_checkBoxAnnotations.Enabled = true;

                        // Filled from the main overlay with the smallest and largest measured
                        // diameters; they seed the gates and the spinner range.
                        int minDiameter = 0;
                        int maxDiameter = 0;
                        m_MaxCount = 0;

                        (m_MaskOverlay as CellCollectionMaskOverlay).GetCellMinMaxSize(ref minDiameter, ref maxDiameter);
                        // Returns the status bins, appends the sizes to m_SizeBin and sets
                        // m_MaxCount by reference.
                        m_DataBin = SolranexUIUtil.CalculateDataBin(m_MaskOverlay as CellCollectionMaskOverlay, ref m_MaxCount, m_SizeBin);

                        if ((m_CellCountHeader.versionInfo & versionInfo.TrypanDataInclude) == versionInfo.TrypanDataInclude)
                        {
                            // A zero low or high gate in the header means no gate was stored. The
                            // measured smallest and largest cell diameters are then used, and they
                            // are written back into the header so that a later save keeps them.
                            if (m_CellCountHeader.LowGatingDiameter == 0 || m_CellCountHeader.HighGatingDiameter == 0)
                            {
                                m_LowGate = m_CellCountHeader.LowGatingDiameter = minDiameter;
                                m_HighGate = m_CellCountHeader.HighGatingDiameter = maxDiameter;

                            }
                            else
                            {
                                // Equal stored gates would give an empty range. The high gate is
                                // raised by one, so 10/10 becomes 10/11 and the spinner ordering
                                // rule still holds.
                                if (m_CellCountHeader.LowGatingDiameter == m_CellCountHeader.HighGatingDiameter)
                                {
                                    m_CellCountHeader.HighGatingDiameter += 1;
                                }
                                // Here the stored gates are used as they are and both overlays are
                                // marked Gated. The measured branch above leaves Gated as the
                                // overlays were built.
                                m_LowGate = m_CellCountHeader.LowGatingDiameter;
                                m_HighGate = m_CellCountHeader.HighGatingDiameter;
                                (m_MaskOverlay as CellCollectionMaskOverlay).Gated = true;
                                (m_HistogramMaskOverlay as CellCollectionMaskOverlay).Gated = true;
                            }
                        }

                        // The spinner range is widened to take in the stored gates. NumericUpDown
                        // throws when Value falls outside Minimum..Maximum. For example, cells
                        // measured from 6 to 20 with gates 5..25 give a range of 5..25.
                        if (maxDiameter < m_HighGate)
                        {
                            maxDiameter = m_HighGate;
                        }
                        if (minDiameter > m_LowGate)
                        {
                            // For a file without the TrypanDataInclude bit, both gates are still 0
                            // on a first load, so this drops minDiameter to 0.
                            minDiameter = m_LowGate;
                        }

                        // While this flag is set, the ValueChanged handlers return early. Filling
                        // in the spinners here therefore neither marks the file dirty nor pushes
                        // the values back into the chart.
                        m_ChangeUIOnly = true;
                        // Changing Maximum or Minimum can clamp Value and raise ValueChanged too,
                        // so the guard is set before the range is touched. The ordering checks in
                        // the ValueChanged handlers sit outside the guard and still run; only the
                        // gating call is skipped.
                        m_numericUpDownLowerGate.Maximum = maxDiameter;
                        m_numericUpDownLowerGate.Minimum = minDiameter;
                        m_numericUpDownLowerGate.Value = m_LowGate;

                        m_numericUpDownUpperGate.Maximum = maxDiameter;
                        m_numericUpDownUpperGate.Minimum = minDiameter;
                        // With both gates at 0 and a range wider than one value, the upper
                        // handler's ordering rule lifts this spinner to 1, while m_HighGate stays
                        // 0.
                        m_numericUpDownUpperGate.Value = m_HighGate;
                        m_ChangeUIOnly = false;
                        // Grid rows come from the bins, the gates and TrypanFlag. DataGridColoring
                        // follows each such call so its styles land on the rows just written.
                        SolranexUIUtil.PopulateDataGrid(m_dataGridViewCellData, m_DataBin, m_SizeBin, m_LowGate, m_HighGate, m_CellCountHeader.TrypanFlag);
                        DataGridColoring();
                        // The chart is drawn with the traces currently set in m_ActiveStatus.
                        DisplayChart(m_ActiveStatus);
                        m_ImageInfoTextBox.Lines = OutputImageinfo().ToArray();
                        // Select(0, 0) clears any selection and puts the caret at the start of the
                        // summary.
                        m_ImageInfoTextBox.Select(0, 0);
                        
                    }
                }

                // Reached only for a JPG_Cell file whose metadata loaded; fits the whole image
                // into the main view.
                m_pictureBox.FitInWindow();

            }
            catch (Exception Ex)

            {
                // Any exception from decoding, metadata parsing or control updates ends here.
                MessageBox.Show(Ex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return m_ImageLoading;
        }

        /// <summary>
        /// Greys and centres the first cell of each row and stops users resizing rows. It then
        /// tints every cell of the final row light blue; an empty grid gets no tint.
        /// </summary>
        private void DataGridColoring()

        {
            foreach (DataGridViewRow row in m_dataGridViewCellData.Rows)
            {
                row.Cells[0].Style.BackColor = System.Drawing.SystemColors.Control;
                row.Cells[0].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                row.Resizable = DataGridViewTriState.False;
            }
            if (m_dataGridViewCellData.Rows.Count >= 1)
            {
                foreach (DataGridViewCell cell in m_dataGridViewCellData.Rows[m_dataGridViewCellData.Rows.Count - 1].Cells)
                {
                    cell.Style.BackColor = System.Drawing.Color.LightBlue;
                }
            }
        }

        /// <summary>
        /// Grid column indexes. The designer adds Diameter, Total, Live and Dead in this order, and
        /// InitiateCellCountTableHeaders indexes Columns by these values, so the two orders have to
        /// match.
        /// </summary>
        public enum ColumnDatas
        {
            diameter = 0,
            total = 1,
            live = 2,
            dead = 3,

        }

        /// <summary>
        /// Replaces the designer's header texts, turns off click sorting and centres each header;
        /// the grid must have at least four columns.
        /// </summary>
        private void InitiateCellCountTableHeaders(DataGridView grid)
        {
            Type tableTypes = typeof(ColumnDatas);
            foreach (ColumnDatas col in Enum.GetValues(tableTypes))
            {
                string headerText = string.Empty;
                switch (col)
                {
                    case ColumnDatas.diameter:
                        headerText = Resources.ColumnDiameterHeader;
                        break;
                    case ColumnDatas.live:
                        headerText = "Live Cell Count";
                        break;
                    case ColumnDatas.dead:
                        headerText = "Dead Cell Count";
                        break;
                    case ColumnDatas.total:
                        headerText = "Total Cell Count";
                        break;                    
                }

                grid.Columns[(int)col].HeaderText = headerText;
                grid.Columns[(int)col].SortMode = DataGridViewColumnSortMode.NotSortable;
                grid.Columns[(int)col].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
        }

        /// <summary>
        /// Sizes the overview and thumbnail panels to the image ratio, creates both small pictures
        /// and sets the overview box's zoom and display mode. LoadImageFile calls it after the main
        /// box has its clone.
        /// </summary>
        private void InitiatePanelsSize()
        {
            // The panel keeps the image's aspect ratio. With 2208x1920 the ratio is 1.15, so a
            // 276-pixel-high panel is made 317 pixels wide; the +0.5 rounds to nearest.
            m_ImageRatio = (float)m_originalImage.Width / m_originalImage.Height;
            m_ImagePanel.Width = (int)(m_ImagePanel.Height * m_ImageRatio + 0.5);


            // The thumbnail panel takes its width from the bottom panel's height at the same
            // ratio. The thumbnail is then regenerated at the thumbnail box's client size.
            m_ThumbnailPanel.Width = (int)(m_BottomPanel.Height * m_ImageRatio + 0.5);
            m_ThumbnailPictureBox.Image = ImageUtility.ThumbnailImage(m_originalImage, m_ThumbnailPictureBox.ClientRectangle);

            float pictZoom = (float)m_pictureBox.Image.Width / m_ThumbnailPictureBox.Image.Width;

            m_ImageOverlayPictureBox.Image = ImageUtility.ThumbnailImage(m_originalImage, m_ImageOverlayPictureBox.PictureClientRectangle);

            // The zoom factor maps full-image pixels to the overview box. A 317-pixel-wide box
            // over 2208 pixels gives about 0.144.
            float r = (float)m_ImageOverlayPictureBox.PictureClientRectangle.Width / m_originalImage.Width;
            // The overview box is set up as a non-editable thumbnail with overlay display on, and
            // UpdateViewPort redraws it at the new zoom.
            m_ImageOverlayPictureBox.IsThumbNail = true;
            m_ImageOverlayPictureBox.ZoomFactor = r;
            m_ImageOverlayPictureBox.MaskOverlayShowMode = true;
            m_ImageOverlayPictureBox.MaskEditable = false;
            m_ImageOverlayPictureBox.UpdateViewPort();
        }

        /// <summary>
        /// Applies new gates. It always writes them into the header; when they differ from the
        /// current ones, it also rebuilds the grid, re-gates both overlays and refreshes the
        /// summary. It does not move the chart bars, which NumericUpDownGateChanged does itself.
        /// </summary>
        private void UpdateGating(Dictionary<CellLivingStatus, Dictionary<int, int>> dataBin, List<int> sizeKey, double lowGate, double highGate)
        {
            // The casts truncate toward zero, so 12.9 becomes 12. Callers pass either whole
            // spinner values or chart gate sizes.
            int lowDiameter = (int)lowGate;
            int highDiameter = (int)highGate;

            // The header always takes the new gates, even when they match the current ones and
            // nothing below runs.
            m_CellCountHeader.LowGatingDiameter = lowDiameter;
            m_CellCountHeader.HighGatingDiameter = highDiameter;

            // The grid, the overlays and the summary are rebuilt only when a gate actually
            // changed. An unchanged drag does not mark the file dirty.
            if (m_LowGate != lowDiameter || highDiameter != m_HighGate)
            {
                m_IsDataDirty = true;
                m_LowGate = lowDiameter;
                m_HighGate = highDiameter;
                // The bins are not recalculated; only PopulateDataGrid is re-run with the new
                // gates.
                SolranexUIUtil.PopulateDataGrid(m_dataGridViewCellData, dataBin, sizeKey, m_LowGate, m_HighGate, m_CellCountHeader.TrypanFlag);
                DataGridColoring();
                // Both overlays take the same gates, and each box is redrawn after its overlay
                // changes.
                if (m_MaskOverlay != null && m_MaskOverlay is CellCollectionMaskOverlay)
                {
                    CellCollectionMaskOverlay cellMaskOerlay = m_MaskOverlay as CellCollectionMaskOverlay;
                    cellMaskOerlay.HighGate = highDiameter;
                    cellMaskOerlay.LowGate = lowDiameter;
                    cellMaskOerlay.Gated = true;

                    m_pictureBox.UpdateViewPort();

                    cellMaskOerlay = m_HistogramMaskOverlay as CellCollectionMaskOverlay;
                    cellMaskOerlay.HighGate = highDiameter;
                    cellMaskOerlay.LowGate = lowDiameter;
                    cellMaskOerlay.Gated = true;

                    m_ImageOverlayPictureBox.UpdateViewPort();

                }
                // The summary is recomputed so counts and concentrations reflect the new inclusive
                // range.
                m_ImageInfoTextBox.Lines = OutputImageinfo().ToArray();
                m_ImageInfoTextBox.Select(0, 0);
            }
        }

        /// <summary>
        /// Chooses between Save As and an in-place save by the header version and the saveAs flag,
        /// and runs SaveData. It then updates the title, the parent's file list and the Save
        /// button's visibility.
        /// </summary>
        private Results SavingDataFile(bool saveAs)
        {
            // Returned unchanged when the dialog is cancelled or the version is neither TrypanData
            // nor CCEditCountData.
            Results results = new Results();

            // TrypanData files always go through the Save As dialog, since they cannot be
            // overwritten. CCEditCountData files are saved straight to their current name.
            if (m_CellCountHeader.versionInfo == PriviNor.CellCount.versionInfo.TrypanData || saveAs)
            {
                string source = Path.GetFileNameWithoutExtension(m_fileName);
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.InitialDirectory = Directory.GetCurrentDirectory();
                saveDialog.Title = Resources.SaveAs;
                saveDialog.Filter = Resources.JPGFileFilter;
                saveDialog.FilterIndex = 0;
                saveDialog.RestoreDirectory = true;
                // The proposed name comes from the CopyFileName resource formatted with the
                // current base name.
                saveDialog.FileName = string.Format(Resources.CopyFileName, source);

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    string saveName = saveDialog.FileName;
                    // The chosen folder becomes the current directory, so the next Save As opens
                    // there.
                    Directory.SetCurrentDirectory(Path.GetDirectoryName(saveName));
                    results = SaveData(saveName);
                    // The window title and the parent's open-file list are updated only when the
                    // save succeeded under a different name.
                    if (results.IsSuccess() && string.Compare(saveName, m_fileName, false) != 0)
                    {
                        // The name test above is case-sensitive, so a name differing only in
                        // letter case counts as new. The parent is then told about the old name
                        // with false and the new one with true.
                        this.Text = string.Format("{0} - {1}", Path.GetFileNameWithoutExtension(saveName), Resources.ApplicationName);
                        ((MDIParent)this.m_MainApplicationForm).OpenFileshouseKeeping(m_fileName, false);
                        ((MDIParent)this.m_MainApplicationForm).OpenFileshouseKeeping(saveName, true);
                        m_fileName = saveName;

                    }
                }
            }
            else if (m_CellCountHeader.versionInfo == PriviNor.CellCount.versionInfo.CCEditCountData)
            {
                // An edited file is written over its current name with no dialog.
                results = SaveData(m_fileName);
            }
            // After any save attempt, the plain Save button is shown only for files in the edited
            // format.
            this.saveToolStripButton.Visible = m_CellCountHeader.versionInfo == PriviNor.CellCount.versionInfo.CCEditCountData;
            return results;
        }

        /// <summary>
        /// Writes the header and records into fileName, first copying the open file there when the
        /// name differs. It returns success, or failure with the exception or refusal message.
        /// </summary>
        private Results SaveData(string fileName)
        {
            Results results = new Results();
            try
            {
                if ((m_CellCountHeader.versionInfo & versionInfo.TrypanDataInclude) == versionInfo.TrypanDataInclude)
                {
                    // When the target differs from the open file (case-insensitive, as Windows
                    // paths are), the original is copied first. The copy supplies the image bytes
                    // that the metadata write then lands on.
                    if (string.Compare(fileName, m_fileName, true) != 0)
                    {
                        // File.Copy without the overwrite flag throws when the target exists, so
                        // any existing file at that name is removed first.
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        File.Copy(m_fileName, fileName);
                    }
                    else if (m_CellCountHeader.versionInfo == PriviNor.CellCount.versionInfo.TrypanData)
                    {
                        // Reached only when the target names the open file, so saving a TrypanData
                        // file over itself is refused with a message.
                        results.Message = Resources.NoOverwritingOriginal;
                        results.SetFailed();
                        return results;
                    }

                    // OpenWrite does not truncate the file. Only the bytes from markPos onward
                    // that metadata covers are replaced; everything else stays as copied.
                    using (FileStream fs = File.OpenWrite(fileName))
                    {                                               
                        // This must run before serialization. Otherwise an edited TrypanData
                        // header would be written with its old version.
                        UpdateCellHeaderVersion();
                        // SerializeCellRecord packs the records and the possibly converted header.
                        // An empty result writes nothing but still counts as a save.
                        byte[] metaData = CellCountUtil.SerializeCellRecord(m_RecordList, m_CellCountHeader);
                        if (metaData.Length > 0)
                        {
                            // The metadata block is rewritten in place starting at markPos, which
                            // came from the load. Bytes before markPos, the image itself, are left
                            // untouched.
                            fs.Position = markPos;
                            // The header's own block is laid over the first bytes of the
                            // serialized data, so it is the header block, not the serializer's
                            // copy, that ends up in the file.
                            m_CellCountHeader.Block.CopyTo(metaData, 0);
                            fs.Write(metaData, 0, metaData.Length);
                        }
                        fs.Close();
                    }
                    
                }
                // Files without the TrypanDataInclude bit count as saved even though nothing is
                // written.
                results.SetSuccess();
                // The dirty flag is cleared only after success. On an exception it stays set, and
                // a later close prompts again.
                m_IsDataDirty = false;
            }
            catch (Exception ex)
            {
                results.SetFailed();
                results.Message = ex.Message;
            }

            return results;
        }

        /// <summary>
        /// Builds the summary lines: gated counts per status turned into concentrations, then the
        /// gates, gate mode, acquisition time and serial number.
        /// </summary>
        private List<string> OutputImageinfo()
        {
            List<string> infoText = new List<string>();
            Dictionary<CellLivingStatus, int> binResults = new Dictionary<CellLivingStatus, int>();
            foreach (CellLivingStatus keyCell in m_DataBin.Keys)
            {
                // Each status starts at 0, so a status whose sizes all fall outside the gates
                // still gets a count of 0.
                if (!binResults.ContainsKey(keyCell))
                    binResults.Add(keyCell, 0);

                foreach (int size in m_DataBin[keyCell].Keys)
                {
                    // Both gates are inclusive: with gates 5..20, cells of size 5 and 20 are
                    // counted.
                    if ((size >= m_LowGate) && (size <= m_HighGate))
                        binResults[keyCell] += m_DataBin[keyCell][size];
                }
            }

            double totalConcentration = 0;
            double liveConcentration = 0;
            bool trypanType = false;
            if (m_CellCountHeader != null && m_CellCountHeader.TrypanFlag)
            {
                trypanType = true;
            }

            // The header's calibration factor is passed to GetCellConcentration as the divisor for
            // every population.
            float concentrationDivisor = m_CellCountHeader.ImageCalbrationFactor;

            if (binResults.ContainsKey(CellLivingStatus.BiLivingCell))
            {
                // The total comes from the BiLivingCell bin and the live value from the LiveCell
                // bin. A status absent from m_DataBin leaves its value at 0.
                totalConcentration = CellCountUtil.GetCellConcentration(binResults[CellLivingStatus.BiLivingCell], concentrationDivisor, trypanType);
            }
            if (binResults.ContainsKey(CellLivingStatus.LiveCell))
            {
                liveConcentration = CellCountUtil.GetCellConcentration(binResults[CellLivingStatus.LiveCell], concentrationDivisor, trypanType);
            }
            if (binResults.ContainsKey(CellLivingStatus.DeadCell))
            {
                CellCountUtil.GetCellConcentration(binResults[CellLivingStatus.DeadCell], concentrationDivisor, trypanType);
            }

            double livePercent = 0;
            // When no cells fall inside the gates, the live percentage stays 0 instead of dividing
            // by zero.
            if (totalConcentration != 0.0)
            {
                // For example, a live concentration of 6.0E+05 against a total of 8.0E+05 gives
                // 75, printed as "75" by the F0 format.
                livePercent = ((liveConcentration / totalConcentration) * 100);
            }

            // Concentrations are shown in short scientific form: 1234567 prints as 1.23E+06.
            infoText.Add(string.Format(Resources.TotalCellCount, totalConcentration.ToString("0.##E+00")));
            // Live concentration and live percentage are listed only for samples with TrypanFlag
            // set.
            if (m_CellCountHeader.TrypanFlag)
            {
                infoText.Add(string.Format(Resources.LiveCellCount, liveConcentration.ToString("0.##E+00")));
                infoText.Add(string.Format(Resources.LiveCellPercentage, livePercent.ToString("F0")));
            }
            // Both gates carry the Micrometer suffix. Gates 5 and 20 print as the LowGate text, ":
            // 5", the Micrometer text, then ", ", the HighGate text, ": 20" and the Micrometer
            // text again.
            infoText.Add(string.Format("{0}: {1}{2}, {3}: {4}{2}", Resources.LowGate, m_LowGate, Resources.Micrometer, Resources.HighGate, m_HighGate));
            infoText.Add(string.Format("{0}: {1}", Resources.UserDefinedGates, m_CellCountHeader.GateEnabled ? Resources.Enabled : Resources.Disabled));
            infoText.Add(string.Format("{0}: {1}", Resources.AcquisitionTime, m_CellCountHeader.DateTime));
            infoText.Add(string.Format("Instrument serial number: {0}", m_CellCountHeader.serialNumber));
            return infoText;
        }

        #region Context Menu event handling/delegates
        /// <summary>
        /// Adds one cell of the given status to the main overlay and redraws the main view. Its
        /// diameter is the mean of the rectangle's sides, (13 + 13) / 2 = 13 for a 13-pixel square.
        /// </summary>
        private void addCell(Rectangle cr, CellLivingStatus changingStatus, CellLivingStatus selected)
        {
            CellCountOverlay maskOverlay = new CellCountOverlay(cr, changingStatus, (cr.Width + cr.Height) / 2);
            (m_MaskOverlay as CellCollectionMaskOverlay).Add(maskOverlay);

            m_pictureBox.UpdateViewPort();
        }

        /// <summary>
        /// Gives the first cell whose outline contains the point the new status; with no such cell
        /// nothing changes.
        /// </summary>
        private void changeCell(Point p, CellLivingStatus changingStatus, CellLivingStatus selected)
        {
            CellCountOverlay selectedCell = null;
            foreach (CellCountOverlay cellOverlay in (m_MaskOverlay as CellCollectionMaskOverlay).MaskOverlayList)
            {
                if (cellOverlay.Contains(p))
                {
                    selectedCell = cellOverlay;
                    break;
                }
            }
            if (selectedCell != null)
            {
                selectedCell.Status = changingStatus;
                m_pictureBox.UpdateViewPort();
            }
        }

        #endregion

        /// <summary>
        /// Applies the chosen cell action at the last pointer position. Records, overview overlay,
        /// bins, grid, chart and summary are then rebuilt from the edited main overlay.
        /// </summary>
        private void ContextMenuItem_Click(object sender, EventArgs e)
        {
            // An added cell is a square of the gates' middle size, centred where the menu was
            // opened, so the gates show and count it.
            int size = (m_LowGate + m_HighGate) / 2;
            // With gates 6 and 20 the size is 13, and 13 / 2 = 6, so a click at (400, 300) yields
            // a 13 × 13 square starting at (394, 294).
            Rectangle cellRect = new Rectangle(m_mouseDownPoint.X - size / 2, m_mouseDownPoint.Y - size / 2, size, size);
            // This is the overlay's own list, so removing from it removes the cell from the main
            // view.
            List<IMaskOverlay> cells = (m_MaskOverlay as CellCollectionMaskOverlay).MaskOverlayList;
            switch ((CellActions)((ToolStripItem)sender).Tag)
            {
                case CellActions.Add_Live: addCell(cellRect, CellLivingStatus.LiveCell, CellLivingStatus.None); break;
                case CellActions.Add_Dead: addCell(cellRect, CellLivingStatus.DeadCell, CellLivingStatus.None); break;
                case CellActions.ChangeToLive: changeCell(m_mouseDownPoint, CellLivingStatus.LiveCell, CellLivingStatus.DeadCell); break;
                case CellActions.ChangeToDead: changeCell(m_mouseDownPoint, CellLivingStatus.DeadCell, CellLivingStatus.LiveCell); break;
                // Find returns null when no cell contains the point, and List.Remove(null) then
                // returns false, leaving the list unchanged.
                case CellActions.Delete: cells.Remove(cells.Find(cell => cell.Contains(m_mouseDownPoint))); m_pictureBox.UpdateViewPort(); break;
            }
            // The records, which the menu, the overview and Save read, follow the edited overlay.
            m_RecordList = CellCountUtil.CellOverlayCellRecordConversion(m_MaskOverlay as CellCollectionMaskOverlay);
            // The overview overlay is rebuilt with the current gates and given the main overlay's
            // Gated state, then re-attached with a matching zoom.
            m_HistogramMaskOverlay = CellCountUtil.CellRecordMaskOverlayConversion(m_RecordList, m_LowGate, m_HighGate, m_pictureBox.Image.Size);
            (m_HistogramMaskOverlay as CellCollectionMaskOverlay).Gated = (m_MaskOverlay as CellCollectionMaskOverlay).Gated;
            m_ImageOverlayPictureBox.MaskOverlay = m_HistogramMaskOverlay;
            m_HistogramMaskOverlay.ZoomFactor = m_ImageOverlayPictureBox.ZoomFactor;
            m_IsDataDirty = true;
            // The counts are rebuilt from the edited overlay as the load builds them.
            m_MaxCount = 0;
            m_SizeBin.Clear();
            m_DataBin = SolranexUIUtil.CalculateDataBin(m_MaskOverlay as CellCollectionMaskOverlay, ref m_MaxCount, m_SizeBin);
            SolranexUIUtil.PopulateDataGrid(m_dataGridViewCellData, m_DataBin, m_SizeBin, m_LowGate, m_HighGate, m_CellCountHeader.TrypanFlag);
            DataGridColoring();
            // Grid, chart and summary are refreshed from the rebuilt bins.
            DisplayChart(m_ActiveStatus);
            m_ImageInfoTextBox.Lines = OutputImageinfo().ToArray();
        }

        /// <summary>
        /// Redraws the histogram from the shared bins, size list, maximum count and gates. The
        /// title is the sample name, or a fixed placeholder when none is set.
        /// </summary>
        public void DisplayChart(CellLivingStatus status)
        {
            string sampleName = string.Empty;
            if (m_CellCountHeader != null && !string.IsNullOrEmpty(m_CellCountHeader.SampleName))
            {
                sampleName = m_CellCountHeader.SampleName;
            }
            else
            {
                sampleName = "Sample Name";
            }
            SolranexUIUtil.DisplaySizeChart(draggableBoxChart, m_DataBin, m_SizeBin, m_MaxCount, m_LowGate, m_HighGate, true, sampleName, status);

        }

        private double CountToConcentration(int Count, float CalFactor)
        {
            // Count divided by a volume of 0.4E-3, then scaled: 10 cells give 25000, multiplied by
            // CalFactor.
            double concentration = Count / c_NOMINAL_IMAGING_VOLUME;
            // With CalFactor 2, a count of 10 gives 10 / 0.0004 × 2 = 50,000.
            concentration *= CalFactor;
            return concentration;
        }

        /// <summary>
        /// Restores the window size and position stored at the last close that had an image.
        /// </summary>
        private void FormImageAnalysis_Load(object sender, EventArgs e)
        {
            Size = Settings.Default.ImageAnalysisSize;
            Location = Settings.Default.ImageAnalysisLocation;

            // A saved position that is on no current screen is replaced with a fixed one, so the
            // window never opens out of sight.
            if (!SolranexUIUtil.StartupInDisplayScreens(Location, Size))
            {
                Location = new Point(100, 100);
            }

        }

        /// <summary>
        /// Sets grid headers, control states and the title from whatever LoadImageFile left behind.
        /// </summary>
        private void FormImageAnalysis_Shown(object sender, EventArgs e)
        {
            InitiateCellCountTableHeaders(m_dataGridViewCellData);
            SetUIControlItems();
            // With no loaded name, GetFileNameWithoutExtension returns an empty string, so the
            // title is " - " followed by the application name.
            this.Text = string.Format("{0} - {1}", Path.GetFileNameWithoutExtension(m_fileName), Resources.ApplicationName);
            
        }

        /// <summary>
        /// On a user close, asks about unsaved edits; unless the close was then cancelled, it
        /// stores the window placement.
        /// </summary>
        private void FormImageAnalysis_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user asks about unsaved changes. Other close reasons, such as
            // the parent closing, skip the prompt.
            if ((e.CloseReason == CloseReason.UserClosing))
            {
                if (m_IsDataDirty)
                {
                    DialogResult rtv = MessageBox.Show(string.Format(Resources.SaveChange, m_fileName), Resources.ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (rtv == DialogResult.Yes)
                    {
                        // Yes runs the plain save path, which for a TrypanData file still opens
                        // the Save As dialog.
                        Results result = SavingDataFile(false);
                        if (result.IsFailed())
                        {
                            if (!string.IsNullOrEmpty(result.Message))
                            {
                                MessageBox.Show(result.Message, Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            // A failed save keeps the window open; the error box appears only when
                            // a message was set.
                            e.Cancel = true;
                        }
                        else
                        {
                            e.Cancel = false;
                        }
                    }
                    else if (rtv == DialogResult.Cancel)
                    {
                        // Cancel keeps the form open. Answering No leaves Cancel unset, so the
                        // close goes ahead without saving.
                        e.Cancel = true;
                    }
                }

            }

            // Settings are not touched when the close was cancelled.
            if (e.Cancel)
                return;
            // Restoring the normal state first means the stored size and location are real window
            // bounds, not the minimized ones.
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            // Window placement is stored only when an image was loaded.
            if (m_ImageLoading != ImageLoading.NoImage)
            {
                Settings.Default.ImageAnalysisSize = this.Size;
                Settings.Default.ImageAnalysisLocation = this.Location;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Tells the owning window which file closed; MainApplicationForm has to be an MDIParent
        /// here.
        /// </summary>
        private void FormImageAnalysis_FormClosed(object sender, FormClosedEventArgs e)
        {
            ((MDIParent)this.m_MainApplicationForm).MdiChildFormClosed(m_fileName);
        }

        /// <summary>
        /// Handles a gate drag on the chart: applies the chart's gate sizes, then copies the
        /// resulting whole gates into the spinners.
        /// </summary>
        private void draggableBoxChart_GateSizeChanged(object sender, EventArgs e)
        {
            UpdateGating(m_DataBin, m_SizeBin, draggableBoxChart.StartGateSize, draggableBoxChart.EndGateSize);
            // The spinners are synced to the gates the chart produced. The flag stops their
            // handlers from calling back into the chart and marking the file dirty a second time.
            m_ChangeUIOnly = true;
            double startGate = draggableBoxChart.StartGateSize;
            double endGate = draggableBoxChart.EndGateSize;
            // The spinners get the truncated gates, not the chart's doubles: a drag ending at 12.7
            // and 25.3 shows 12 and 25.
            m_numericUpDownLowerGate.Value = m_LowGate;
            m_numericUpDownUpperGate.Value = m_HighGate;
            m_ChangeUIOnly = false;

        }

        private void m_ImageOverlayPictureBox_Resize(object sender, EventArgs e)
        {
            if (m_originalImage == null)
                return;
            // The overview zoom is recomputed from the box's current width. The overlay's zoom is
            // kept equal to it so the outlines scale with the picture.
            float r = (float)m_ImageOverlayPictureBox.PictureClientRectangle.Width / m_originalImage.Width;

            m_ImageOverlayPictureBox.ZoomFactor = r;
            // Only a cell-collection overlay is re-zoomed and redrawn.
            if (m_HistogramMaskOverlay != null && m_HistogramMaskOverlay is CellCollectionMaskOverlay)
            {

                m_HistogramMaskOverlay.ZoomFactor = m_ImageOverlayPictureBox.ZoomFactor;
                m_ImageOverlayPictureBox.UpdateViewPort();
            }
        }

        private void m_ImagePanel_Resize(object sender, EventArgs e)
        {
            // The panel width follows its height at the image ratio on every resize, then the
            // overview picture is regenerated at the new size.
            this.m_ImagePanel.Width = (int)(this.m_ImagePanel.Height * m_ImageRatio + 0.5);
            if (m_originalImage == null || m_ImageOverlayPictureBox == null)
                return;
            Rectangle r = m_ImageOverlayPictureBox.PictureClientRectangle;

            m_ImageOverlayPictureBox.Image = ImageUtility.ThumbnailImage(m_originalImage, m_ImageOverlayPictureBox.PictureClientRectangle);

        }

        /// <summary>
        /// Help opens through the owning window's own menu handler.
        /// </summary>
        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            (m_MainApplicationForm as MDIParent).HelpContentsToolStripMenuItem_Click(sender, e);
        }

        private void toolStripZoomInButton_Click(object sender, EventArgs e)
        {
            if (m_pictureBox != null)
                m_pictureBox.ZoomIn();
        }

        private void toolStripZoomOutButton_Click(object sender, EventArgs e)
        {
            if (m_pictureBox != null)
                m_pictureBox.ZoomOut();
        }

        private void toolStripFitWindwButton_Click(object sender, EventArgs e)
        {
            if (m_pictureBox != null)
                m_pictureBox.FitInWindow();
        }

        /// <summary>
        /// Shows or hides the main overlay. The overlay's zoom is synced first, since the view may
        /// have zoomed after the overlay was attached.
        /// </summary>
        private void m_checkBoxAnnotations_CheckedChanged(object sender, EventArgs e)
        {
            bool show = m_checkBoxAnnotations.Checked;
            if (m_pictureBox.MaskOverlay != null)
            {
                if (m_pictureBox.ZoomFactor != m_pictureBox.MaskOverlay.ZoomFactor)
                    m_pictureBox.MaskOverlay.ZoomFactor = m_pictureBox.ZoomFactor;
                m_pictureBox.MaskOverlayShowMode = show;
                m_pictureBox.UpdateViewPort();

            }
        }

        /// <summary>
        /// Forces the Save As dialog; an error box appears only when the failure carries a message.
        /// </summary>
        private void SaveAsToolStripButton_Click(object sender, EventArgs e)
        {
            Results result = SavingDataFile(true);
            if (result.IsFailed() && !string.IsNullOrEmpty(result.Message))
            {
                MessageBox.Show(result.Message, Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves in place for an edited file, or through Save As for a TrypanData original, as
        /// SavingDataFile decides.
        /// </summary>
        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            Results result = SavingDataFile(false);
            if (result.IsFailed() && !string.IsNullOrEmpty(result.Message))
            {
                MessageBox.Show(result.Message, Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same tab test as in SetUIControlItems. On the Histogram tab the thumbnail is hidden and
        /// the zoom buttons are disabled, because their handlers act on the main picture box.
        /// </summary>
        private void m_tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isHistogram = string.Compare(m_tabControl.SelectedTab.Text, "Histogram", false).Equals(0);
            m_ThumbnailPanel.Visible = !isHistogram;
            this.toolStripZoomInButton.Enabled = !isHistogram;
            this.toolStripZoomOutButton.Enabled = !isHistogram;
            this.toolStripFitWindwButton.Enabled = !isHistogram;
        }

        /// <summary>
        /// Printing is delegated to the main picture box.
        /// </summary>
        private void printToolStripButton_Click(object sender, EventArgs e)
        {
            m_pictureBox.DoPrint();
        }

        /// <summary>
        /// Converts a dirty TrypanData header into a CCEditCountData one before it is serialized or
        /// reported; any other header is left alone.
        /// </summary>
        private void UpdateCellHeaderVersion()
        {
            // A TrypanData header that has been edited is turned into a CCEditCountData header.
            // Its whole block is copied across, and then byte 15 is set.
            if (m_CellCountHeader.versionInfo == PriviNor.CellCount.versionInfo.TrypanData && m_IsDataDirty)
            {
                // The replacement header is created with the edited version.
                CountDataHeader modifiedHeader = new CountDataHeader(PriviNor.CellCount.versionInfo.CCEditCountData);
                m_CellCountHeader.Block.CopyTo(modifiedHeader.Block, 0);
                // Byte 15 is written after the block copy; done before it, the copy would
                // overwrite it.
                modifiedHeader.Block[15] = 0x21; // 33
                m_CellCountHeader = modifiedHeader;
                // Trimmed notes are carried onto the new header, because the old header object is
                // dropped here.
                string note = m_textBoxNotes.Text.Trim();
                if (!string.IsNullOrEmpty(note))
                {
                    m_CellCountHeader.Note = note;
                }
            }
        }

        /// <summary>
        /// Gathers what the report needs: summary lines, annotated image, chart bitmap and grid
        /// table, using the header that a save would write.
        /// </summary>
        private IReportData GetReportData()
        {
            // The save path tells an original file by its header's version, so the converted
            // header serves the report only and the file's own header is put back below.
            CountDataHeader fileHeader = m_CellCountHeader;
            // For a clean or non-TrypanData file nothing is swapped, so fileHeader and
            // m_CellCountHeader stay the same object and the restore below changes nothing.
            UpdateCellHeaderVersion();
            // Images from an earlier report are disposed before being replaced, so repeated
            // reports do not keep old bitmaps alive.
            if (m_ReportCellImage != null)
            {
                m_ReportCellImage.Dispose();
                m_ReportCellImage = null;
            }

            // The drawn image is kept in a field so the next report or Dispose can dispose it.
            m_ReportCellImage = GetOverlayImage();

            if (m_ReportChartImage != null)
            {
                m_ReportChartImage.Dispose();
                m_ReportChartImage = null;
            }
            Size size = new Size(6, 4);

            // The chart bitmap is produced with these two arguments and kept for later disposal.
            m_ReportChartImage = draggableBoxChart.GetReportData(size, 300);

            ImageReportData imageData = null;

            // The table comes from the grid as displayed, so the report matches the current gates.
            List<List<string>> reportDataGrid = SolranexUIUtil.GetTableOutput(m_dataGridViewCellData);

            // These fields are read after UpdateCellHeaderVersion, so sample name, serial number
            // and notes come from the converted header when one was made. OutputImageinfo runs
            // again for the summary.
            imageData = new ImageReportData
                (
                    Resources.ReportTitleAppName,
                    Resources.ReportSubtitleImage,
                    null,
                    m_fileName,
                    m_CellCountHeader.SampleName,
                    m_CellCountHeader.serialNumber,
                    System.DateTime.Now,
                    m_CellCountHeader.Note,
                    OutputImageinfo(),
                                "",
                    m_ReportCellImage,
                                "",
                    m_ReportChartImage, reportDataGrid
                );

            m_CellCountHeader = fileHeader;

            return imageData;
        }

        /// <summary>
        /// Creates a PDF report beside the image and opens it, after checking the folder for a deny
        /// rule on writing.
        /// </summary>
        private void m_ReportToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                ImageReportEngine imageReportEngine = new ImageReportEngine();

                // The report takes the image path with a .pdf extension, so sample.jpg gives
                // sample.pdf in the same folder.
                string outFileName = Path.ChangeExtension(this.m_fileName, ".pdf");


                DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(outFileName));
                // Only deny rules that include WriteData are checked; allow rules are not
                // evaluated.
                AuthorizationRuleCollection collection = new AuthorizationRuleCollection();
                // Mono has no ACLs and throws PlatformNotSupportedException: there is no rule to check.
                try { collection = directoryInfo.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier)); } catch (PlatformNotSupportedException) { }
                bool denyWriting = false;

                // GetAccessRules(true, true, ...) returns explicit and inherited rules. Rules for
                // any account are checked, so one deny on WriteData for any identity stops the
                // report.
                for (int i = 0; i < collection.Count; ++i)
                {
                    FileSystemAccessRule rule = (FileSystemAccessRule)collection[i];
                    AccessControlType accesslevel = rule.AccessControlType;

                    if (accesslevel == AccessControlType.Deny && (rule.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData)
                    {
                        denyWriting = true;
                        break;
                    }
                }

                // The warning applies only when the folder exists; otherwise report creation
                // reports its own error.
                if (directoryInfo.Exists)
                {
                    if (denyWriting)
                    {
                        MessageBox.Show(" You don't have right to save the report in the current image folder. Please copy the image to local directory where you have the right to save and write.");
                        return;
                    }
                }

                // GetReportData runs only after the permission check, and its header swap is
                // undone before it returns.
                imageReportEngine.CreateReport(GetReportData(), outFileName, true);
                // The finished PDF is opened with the program Windows associates with .pdf.
                Process.Start(outFileName);
            }
            catch (Exception E)
            {
                // Any failure, from the rule read through report creation to starting the viewer,
                // ends in a plain message box.
                MessageBox.Show(E.Message);
            }
        }

        /// <summary>
        /// Draws the main overlay onto the displayed image and returns the result; GetReportData
        /// stores and later disposes it.
        /// </summary>
        private System.Drawing.Image GetOverlayImage()
        {
            return ImageUtility.DrawOverlayImage(m_pictureBox.Image, m_pictureBox.MaskOverlay);
        }

        /// <summary>
        /// Saves the displayed image with its cell outlines drawn in, under a name the user picks.
        /// </summary>
        private void m_ExportJPGToolStripButton_Click(object sender, EventArgs e)
        {
            // An overlay is attached only by a metadata load, so without one there is nothing to
            // annotate.
            if (m_pictureBox.MaskOverlay == null)
            {
                MessageBox.Show(Resources.NoAnnotationExport);
            }
            else
            {
                string source = Path.GetFileNameWithoutExtension(m_fileName);
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.Title = Resources.ExportAnnotatedJPG;
                saveDialog.Filter = Resources.JPGFileFilter;
                saveDialog.FilterIndex = 0;
                saveDialog.RestoreDirectory = true;
                // The proposed name comes from the AnnotatedFileName resource and the current base
                // name.
                saveDialog.FileName = string.Format(Resources.AnnotatedFileName, source);

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    // The export works on a copy of the displayed image, disposed once saved.
                    using (Image image = (Image)m_pictureBox.Image.Clone())
                    {
                        string saveName = saveDialog.FileName;
                        ImageUtility.SaveOverlayImage(image, m_pictureBox.MaskOverlay, saveName);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the rectangle and trims its size to fit within the thumbnail image.
        /// </summary>
        private Rectangle ThumbNailMaskBorderAdjustment(Rectangle box)
        {

            Rectangle zoomRect = new Rectangle(box.Location, box.Size);
            // The view rectangle is clamped to one pixel less than the thumbnail, so its border is
            // drawn inside the thumbnail.
            if (zoomRect.Height >= m_ThumbnailPictureBox.Image.Height)
            {
                // For a 128 × 102 thumbnail, a rectangle 102 high is cut to 101; the position is
                // not changed.
                zoomRect.Height = m_ThumbnailPictureBox.Image.Height - 1;
            }
            if (zoomRect.Width >= m_ThumbnailPictureBox.Image.Width)
            {
                zoomRect.Width = m_ThumbnailPictureBox.Image.Width - 1;
            }
            return zoomRect;
        }

        /// <summary>
        /// Turns a moved or resized thumbnail rectangle into the matching region of the full image
        /// and zooms the main view to it.
        /// </summary>
        private void _thumbNailPictureBox_OverLayResizedEvent(object sender, EventArgs e)
        {
            if (m_pictureBox.Image != null)
            {
                // This is the thumbnail-to-full-image scale: 2208 pixels over a 128-pixel
                // thumbnail gives 17.25. A thumbnail box at x=10 maps to x=173 (172.5 rounded).
                float pictZoom = (float)m_pictureBox.Image.Width / m_ThumbnailPictureBox.Image.Width;

                Rectangle zoomRect = new Rectangle((int)(m_ThumbnailPictureBox.MaskOverlay.BoundaryRect.X * pictZoom + 0.5),
                                       (int)(m_ThumbnailPictureBox.MaskOverlay.BoundaryRect.Y * pictZoom + 0.5),
                                       (int)(m_ThumbnailPictureBox.MaskOverlay.BoundaryRect.Width * pictZoom + 0.5),
                                       (int)(m_ThumbnailPictureBox.MaskOverlay.BoundaryRect.Height * pictZoom + 0.5));

                // ZoomSourceImage shows that region of the image in the main view.
                m_pictureBox.ZoomSourceImage(zoomRect);

            }
        }

        /// <summary>
        /// Runs when the main view's displayed region changes, and redraws the thumbnail marker to
        /// match.
        /// </summary>
        private void _pictureBox_ImageDisplayChangeEvent(object sender, EventArgs e)
        {
            if (m_pictureBox.Image != null)
            {
                // Both handlers divide by the thumbnail image's width, so a thumbnail has to exist
                // once the main box has an image.
                float pictZoom = (float)m_pictureBox.Image.Width / m_ThumbnailPictureBox.Image.Width;
                // This is the inverse mapping: the displayed region of the full image is divided
                // by the same scale to place the thumbnail marker. A region at x=1725 maps to
                // x=100.
                Rectangle zoomRect = new Rectangle((int)(m_pictureBox.DispalyRegion.X / pictZoom + 0.5),
                                        (int)(m_pictureBox.DispalyRegion.Y / pictZoom + 0.5),
                                        (int)(m_pictureBox.DispalyRegion.Width / pictZoom + 0.5),
                                        (int)(m_pictureBox.DispalyRegion.Height / pictZoom + 0.5));

                zoomRect = ThumbNailMaskBorderAdjustment(zoomRect);
                // A fresh selection rectangle is made on every display change, bounded by the
                // thumbnail so it cannot be dragged outside.
                m_ThumbnailPictureBox.MaskOverlay = new MaskOverlayRectangle(zoomRect.Location, zoomRect.Size);
                m_ThumbnailPictureBox.MaskOverlay.OutBound = (new Rectangle(0, 0, m_ThumbnailPictureBox.Image.Width, m_ThumbnailPictureBox.Image.Height));
                m_ThumbnailPictureBox.MaskOverlayShowMode = true;
                // The marker is made editable in selection mode on the thumbnail; changes to it
                // come back through the OverLayResizedEvent handler above.
                m_ThumbnailPictureBox.MaskEditable = true;
                m_ThumbnailPictureBox.IsSelectionMode = true;

                m_ThumbnailPictureBox.Invalidate();

            }
        }

        /// <summary>
        /// Copies the sample name into the header, redraws the chart whose title shows it, and
        /// marks the data dirty.
        /// </summary>
        private void m_SampleNameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (m_ChangeUIOnly)
                return;
            // Sample names are limited to 8 characters. Longer text is cut back with a warning,
            // and the caret is moved to the end.
            int maxLength = 8;
            if (m_SampleNameTextBox.Text.Length > maxLength)
            {
                MessageBox.Show(string.Format(Resources.SampleNameLengthWarning, maxLength));
				// Setting Text here raises TextChanged again. That nested call sees eight
				// characters, passes the check, stores the name and redraws; "ABCDEFGHIJ" ends as
				// "ABCDEFGH".
				m_SampleNameTextBox.Text = m_SampleNameTextBox.Text.Substring(0, maxLength);
                m_SampleNameTextBox.SelectionStart = m_SampleNameTextBox.Text.Length;
            }
            // The chart is redrawn because it shows the sample name as its title.
            m_CellCountHeader.SampleName = m_SampleNameTextBox.Text;
            DisplayChart(m_ActiveStatus);
            m_IsDataDirty = true;
        }

        /// <summary>
        /// Copies the notes into the header and marks the data dirty; unlike the name, notes do not
        /// touch the chart.
        /// </summary>
        private void m_textBoxNotes_TextChanged(object sender, EventArgs e)
        {
            if (m_ChangeUIOnly)
                return;

            // Notes are limited to 128 characters. Longer text is cut back and the caret is placed
            // at the end.
            int maxLength = 128;
            if (m_textBoxNotes.Text.Length > maxLength)
            {
                MessageBox.Show(string.Format(Resources.SampleNoteLengthWarning, maxLength));
                // This assignment re-enters the handler with 128 characters, which passes, so the
                // header is written twice with the same text.
                m_textBoxNotes.Text = m_textBoxNotes.Text.Substring(0, maxLength);
                m_textBoxNotes.SelectionStart = m_textBoxNotes.Text.Length;
            }
            m_IsDataDirty = true;
            m_CellCountHeader.Note = m_textBoxNotes.Text;
        }

        /// <summary>
        /// Applies the spinner values as gates and moves the chart bars to match, unless the guard
        /// flag is set.
        /// </summary>
        private void NumericUpDownGateChanged()
        {
            if (m_ChangeUIOnly)
                return;

            double lower = (double)m_numericUpDownLowerGate.Value;
            double upper = (double)m_numericUpDownUpperGate.Value;

            // Both spinner values are rounded half up to whole micrometres before they reach the
            // gating code. For example, 12.4 becomes 12 and 12.5 becomes 13.
            int lowerInt = (int)(lower + 0.5);
            int upperInt = (int)(upper + 0.5);

            // UpdateGating gets whole numbers here, so its own truncation leaves them unchanged.
            UpdateGating(m_DataBin, m_SizeBin, lowerInt, upperInt);
            draggableBoxChart.SetBarValues(lowerInt, upperInt);
            // The chart bars are moved to the rounded values, so the histogram and the spinners
            // always show the same integers.
            m_IsDataDirty = true;
        }

        private void m_numericUpDownLowerGate_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the lower gate strictly below the upper one. Assigning Value raises this
            // handler again, so the second pass finds the pair in order and goes on to apply it.
            // The check is skipped when Maximum equals Minimum, because the value then has nowhere
            // to move.
            if (m_numericUpDownLowerGate.Value >= m_numericUpDownUpperGate.Value && m_numericUpDownLowerGate.Maximum > m_numericUpDownLowerGate.Minimum)
            {
                // Example: with the upper spinner at 20, entering 20 in the lower one sets it to
                // 19, and the nested call applies 19..20.
                m_numericUpDownLowerGate.Value = m_numericUpDownUpperGate.Value - 1;
            }
            NumericUpDownGateChanged();

        }

        private void numericUpDownUpperGate_ValueChanged(object sender, EventArgs e)
        {
            // Mirrors the lower-gate rule: the upper gate stays at least one above the lower.
            // Assigning Value re-enters this handler once, and that pass applies the gates.
            // Nothing is adjusted when the range has a single value.
            if (m_numericUpDownUpperGate.Value <= m_numericUpDownLowerGate.Value && m_numericUpDownUpperGate.Maximum > m_numericUpDownUpperGate.Minimum)
            {
                // Example: with the lower spinner at 8, moving the upper one down to 8 sets it to
                // 9.
                m_numericUpDownUpperGate.Value = m_numericUpDownLowerGate.Value + 1;
            }

            NumericUpDownGateChanged();

        }

        private void m_dataGridViewCellData_SizeChanged(object sender, EventArgs e)
        {
            // Columns share the grid width equally by integer division. A 465-pixel grid with 4
            // columns gives 116 each, and the 1 leftover pixel is not used.
            int width = m_dataGridViewCellData.Width / m_dataGridViewCellData.ColumnCount;
            foreach (DataGridViewColumn col in m_dataGridViewCellData.Columns)
            {
                col.Width = width;
            }
        }

        /// <summary>
        /// Shows or hides one chart trace when a population checkbox changes.
        /// </summary>
        private void CheckBoxCellTypes_CheckedChanged(object sender, EventArgs e)

        {
            if (m_ChangeUIOnly)
                return;
            else
            {
                CheckBox check = (CheckBox)sender;
                // Each checkbox Tag holds its status flag as text: Live "2", Dead "4", Total "8".
                // A missing or non-numeric Tag makes int.Parse throw.
                CellLivingStatus changedStatus = (CellLivingStatus)int.Parse(check.Tag as string);
                bool enabled = check.Checked;

                if (enabled)
                {
                    // The flag is set or cleared in the active mask, so each trace toggles
                    // independently of the others.
                    m_ActiveStatus |= changedStatus;
                }
                else
                {
                    m_ActiveStatus &= ~changedStatus;
                }

                // Only the chart is redrawn; the grid and summary do not read this mask.
                DisplayChart(m_ActiveStatus);
            }
        }

        /// <summary>
        /// Stores the pressed point after converting it with ViewToPhysical into the image
        /// coordinates the records use.
        /// </summary>
        public void MouseDownHandler(MouseEventArgs e)
        {
            m_mouseDownPoint = m_pictureBox.ViewToPhysical(new Point(e.X, e.Y));
        }

        private void m_pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            MouseDownHandler(e);
        }

        private void m_pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            MouseMoveHandler(e);
        }

        /// <summary>
        /// Finds the records under the pointer and updates the context-menu actions for them.
        /// </summary>
        public void MouseMoveHandler(MouseEventArgs e)
        {
            List<IMaskOverlay> moving = new List<IMaskOverlay>();
            Point mPoint = m_pictureBox.ViewToPhysical(new Point(e.X, e.Y));

            // The stored point follows the pointer, so a menu action uses the last position seen
            // before the menu opened.
            m_mouseDownPoint = mPoint;
            string msgTxt = string.Empty;
            CellLivingStatus status = CellLivingStatus.None;
            // Every record whose rectangle holds the pointer contributes its status, so
            // overlapping cells combine their flags.
            for (int i = 0; i < m_RecordList.Count; i++)
            {
                // Rectangle.Contains includes the left and top edges but not the right and bottom:
                // a 10 × 10 record at (100, 100) holds (109, 109) but not (110, 100).
                Rectangle cellMasks = m_RecordList[i].GetRectagle();
                if (cellMasks.Contains(mPoint))
                {
                    status = (status | m_RecordList[i].Status);

                    msgTxt = string.Format("{0}{1}{2}", msgTxt, m_RecordList[i].OutString(), Environment.NewLine);
                    MaskOverlayRectangle rec = new MaskOverlayRectangle(cellMasks.Location, cellMasks.Size);
                    rec.ZoomFactor = m_pictureBox.ZoomFactor;

                    moving.Add(rec);

                }
            }
            // The context menu is rebuilt on every mouse move from the combined status under the
            // pointer.
            ContextMeneItemsEnabled(status);
        }

        /// <summary>
        /// Handles the grid's context menu. "excel" passes the table and the image name to
        /// ExportDataGridCSV, and "clipboard" copies the table as tab-separated text.
        /// </summary>
        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;

            if (item.Tag != null)
            {
                // The table is read before the tag is checked, even for tags that match no case.
                List<List<string>> gridData = SolranexUIUtil.GetTableOutput(m_dataGridViewCellData);
                // A Tag that is not a string falls through to the default case and does nothing.
                switch (item.Tag as string??string.Empty)
                {
                    case "excel":
                        SolranexUIUtil.ExportDataGridCSV(gridData, m_fileName);
                        break;

                    case "clipboard":
                        // Tab separators make the copied text paste into separate cells of a
                        // spreadsheet.
                        string copyData = SolranexUIUtil.ExportDataGridCSVString(gridData, '\t');
                        System.Windows.Forms.Clipboard.SetText(copyData);
                        break;

                    default:
                        break;
                }
            }
        }

        #region ISavebleDocument interface methods
        /// <summary>
        /// Reports the dirty flag to the owning window.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return m_IsDataDirty;
            }
        }

        /// <summary>
        /// Stores the owning window's closing notice in m_IsAppClosing.
        /// </summary>
        public bool AppClosing
        {
            set
            {
                m_IsAppClosing = value;
            }
        }

        /// <summary>
        /// Runs the form's normal Close, so the FormClosing and FormClosed handlers take part.
        /// </summary>
        void ISavableDocument.Close()
        {
            Close();
        }

        bool ISavableDocument.Validate()
        {
            // ContainerControl.Validate validates the control that last lost focus and returns
            // whether validation succeeded.
            return this.Validate();
        }

        #endregion

        /// <summary>
        /// Releases the designer components and the images this form created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The images this form created are disposed whether or not disposing is true, and each
            // field is nulled so a second call skips it.
            if (m_originalImage != null)
            {
                m_originalImage.Dispose();
                m_originalImage = null;
            }
            if (m_ReportChartImage != null)
            {
                m_ReportChartImage.Dispose();
                m_ReportChartImage = null;
            }
            if (m_ReportCellImage != null)
            {
                m_ReportCellImage.Dispose();
                m_ReportCellImage = null;
            }


            base.Dispose(disposing);
        }

        /// <summary>
        /// Container for designer components, such as the grid's context menu; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripButton printToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripButton toolStripZoomInButton;
        private System.Windows.Forms.ToolStripButton toolStripZoomOutButton;
        private System.Windows.Forms.ToolStripButton toolStripFitWindwButton;
        private System.Windows.Forms.Panel m_MainPanel;
        private System.Windows.Forms.TabControl m_tabControl;
        private System.Windows.Forms.TabPage m_tabPageImage;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Main zoomable view on the Image tab, holding the editable overlay, the cell context menu
        /// and the mouse handlers.
        /// </summary>
        private PriviNor.OverlayControls.ZoomableOverlayPictureBox m_pictureBox;
        private System.Windows.Forms.CheckBox m_checkBoxAnnotations;
        private System.Windows.Forms.TabPage m_tabPageHistogram;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Gate spinners. Their ValueChanged handlers keep lower below upper and route changes to
        /// UpdateGating.
        /// </summary>
        private System.Windows.Forms.NumericUpDown m_numericUpDownUpperGate;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown m_numericUpDownLowerGate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox m_groupBoxTraces;
        /// <summary>
        /// Population checkboxes; each Tag holds the status flag value that
        /// CheckBoxCellTypes_CheckedChanged parses.
        /// </summary>
        private System.Windows.Forms.CheckBox m_checkBoxTotalCells;
        private System.Windows.Forms.CheckBox m_checkBoxDeadCells;
        private System.Windows.Forms.Panel m_BottomPanel;
        private System.Windows.Forms.Panel m_ThumbnailPanel;
        private System.Windows.Forms.Panel m_ImageInfoPanel;
        private System.Windows.Forms.Label m_SampleNameLabel;
        private System.Windows.Forms.TextBox m_SampleNameTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox m_textBoxNotes;
        /// <summary>
        /// Thumbnail navigator in the bottom panel; its rectangle marker drives the main view's
        /// zoom region.
        /// </summary>
        private PriviNor.OverlayControls.OverlayPictureBox m_ThumbnailPictureBox;
        private System.Windows.Forms.ToolStripButton m_ReportToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_ExportJPGToolStripButton;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel m_dataGridPanel;
        private System.Windows.Forms.DataGridView m_dataGridViewCellData;
        private System.Windows.Forms.Panel m_ImagePanel;
        /// <summary>
        /// Overview picture on the histogram tab, drawn with the second overlay at thumbnail scale.
        /// </summary>
        private PriviNor.OverlayControls.ZoomableOverlayPictureBox m_ImageOverlayPictureBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox m_ImageInfoTextBox;
        private System.Windows.Forms.CheckBox m_checkBoxLive;
        /// <summary>
        /// Histogram chart; dragging its gate bars raises GateSizeChanged.
        /// </summary>
        private DraggableBoxChart draggableBoxChart;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDiameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTotalCells;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLiveCells;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDeadCells;
        private System.Windows.Forms.ToolStripButton SaveAsToolStripButton;
        /// <summary>
        /// Grid context menu whose items carry the "excel" and "clipboard" tags.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip GridContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemExportCSV;
        private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;

        /// <summary>
        /// Creates and lays out the controls and wires their events. The Histogram page is added
        /// before the Image page, so with SelectedIndex 0 the window opens on the histogram. The
        /// checkbox Tags "2", "4" and "8", the menu Tags and the tab text "Histogram" are read by
        /// code above, so changing them here changes behaviour there.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImageAnalysis));
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.SaveAsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_ExportJPGToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.printToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_ReportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripZoomInButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripZoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripFitWindwButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.m_MainPanel = new System.Windows.Forms.Panel();
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.m_tabPageHistogram = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_dataGridPanel = new System.Windows.Forms.Panel();
            this.m_dataGridViewCellData = new System.Windows.Forms.DataGridView();
            this.ColumnDiameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnTotalCells = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLiveCells = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDeadCells = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.GridContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemExportCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ImagePanel = new System.Windows.Forms.Panel();
            this.m_ImageOverlayPictureBox = new PriviNor.OverlayControls.ZoomableOverlayPictureBox();
            this.draggableBoxChart = new TC10_Image_Analyzer.DraggableBoxChart();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_groupBoxTraces = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_checkBoxLive = new System.Windows.Forms.CheckBox();
            this.m_checkBoxTotalCells = new System.Windows.Forms.CheckBox();
            this.m_checkBoxDeadCells = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_numericUpDownUpperGate = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.m_numericUpDownLowerGate = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.m_tabPageImage = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_pictureBox = new PriviNor.OverlayControls.ZoomableOverlayPictureBox();
            this.m_checkBoxAnnotations = new System.Windows.Forms.CheckBox();
            this.m_BottomPanel = new System.Windows.Forms.Panel();
            this.m_ImageInfoPanel = new System.Windows.Forms.Panel();
            this.m_ImageInfoTextBox = new System.Windows.Forms.TextBox();
            this.m_SampleNameLabel = new System.Windows.Forms.Label();
            this.m_SampleNameTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_textBoxNotes = new System.Windows.Forms.TextBox();
            this.m_ThumbnailPanel = new System.Windows.Forms.Panel();
            this.m_ThumbnailPictureBox = new PriviNor.OverlayControls.OverlayPictureBox();
            this.m_toolStrip.SuspendLayout();
            this.m_MainPanel.SuspendLayout();
            this.m_tabControl.SuspendLayout();
            this.m_tabPageHistogram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.m_dataGridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewCellData)).BeginInit();
            this.GridContextMenuStrip.SuspendLayout();
            this.m_ImagePanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.m_groupBoxTraces.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDownUpperGate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDownLowerGate)).BeginInit();
            this.m_tabPageImage.SuspendLayout();
            this.panel1.SuspendLayout();
            this.m_BottomPanel.SuspendLayout();
            this.m_ImageInfoPanel.SuspendLayout();
            this.m_ThumbnailPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ThumbnailPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.SaveAsToolStripButton,
            this.m_ExportJPGToolStripButton,
            this.printToolStripButton,
            this.m_ReportToolStripButton,
            this.toolStripSeparator1,
            this.toolStripZoomInButton,
            this.toolStripZoomOutButton,
            this.toolStripFitWindwButton,
            this.toolStripSeparator});
            this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.Size = new System.Drawing.Size(800, 31);
            this.m_toolStrip.TabIndex = 0;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripButton.Image")));
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(28, 28);
            this.saveToolStripButton.Text = "&Save";
            this.saveToolStripButton.ToolTipText = "Save image file";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // SaveAsToolStripButton
            // 
            this.SaveAsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SaveAsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("SaveAsToolStripButton.Image")));
            this.SaveAsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveAsToolStripButton.Name = "SaveAsToolStripButton";
            this.SaveAsToolStripButton.Size = new System.Drawing.Size(28, 28);
            this.SaveAsToolStripButton.Text = "Save As";
            this.SaveAsToolStripButton.ToolTipText = "Save as new Image file";
            this.SaveAsToolStripButton.Click += new System.EventHandler(this.SaveAsToolStripButton_Click);
            // 
            // m_ExportJPGToolStripButton
            // 
            this.m_ExportJPGToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ExportJPGToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_ExportJPGToolStripButton.Image")));
            this.m_ExportJPGToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ExportJPGToolStripButton.Name = "m_ExportJPGToolStripButton";
            this.m_ExportJPGToolStripButton.Size = new System.Drawing.Size(28, 28);
            this.m_ExportJPGToolStripButton.Text = "toolStripButton1";
            this.m_ExportJPGToolStripButton.ToolTipText = "Export Annotated JPG";
            this.m_ExportJPGToolStripButton.Click += new System.EventHandler(this.m_ExportJPGToolStripButton_Click);
            // 
            // printToolStripButton
            // 
            this.printToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("printToolStripButton.Image")));
            this.printToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printToolStripButton.Name = "printToolStripButton";
            this.printToolStripButton.Size = new System.Drawing.Size(28, 28);
            this.printToolStripButton.Text = "&Print Image";
            this.printToolStripButton.Click += new System.EventHandler(this.printToolStripButton_Click);
            // 
            // m_ReportToolStripButton
            // 
            this.m_ReportToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ReportToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_ReportToolStripButton.Image")));
            this.m_ReportToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ReportToolStripButton.Name = "m_ReportToolStripButton";
            this.m_ReportToolStripButton.Size = new System.Drawing.Size(28, 28);
            this.m_ReportToolStripButton.Text = "toolStripButton1";
            this.m_ReportToolStripButton.ToolTipText = "Report";
            this.m_ReportToolStripButton.Click += new System.EventHandler(this.m_ReportToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // toolStripZoomInButton
            // 
            this.toolStripZoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripZoomInButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripZoomInButton.Image")));
            this.toolStripZoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripZoomInButton.Name = "toolStripZoomInButton";
            this.toolStripZoomInButton.Size = new System.Drawing.Size(28, 28);
            this.toolStripZoomInButton.Text = "Zoom In";
            this.toolStripZoomInButton.Click += new System.EventHandler(this.toolStripZoomInButton_Click);
            // 
            // toolStripZoomOutButton
            // 
            this.toolStripZoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripZoomOutButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripZoomOutButton.Image")));
            this.toolStripZoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripZoomOutButton.Name = "toolStripZoomOutButton";
            this.toolStripZoomOutButton.Size = new System.Drawing.Size(28, 28);
            this.toolStripZoomOutButton.Text = "Zoom Out";
            this.toolStripZoomOutButton.Click += new System.EventHandler(this.toolStripZoomOutButton_Click);
            // 
            // toolStripFitWindwButton
            // 
            this.toolStripFitWindwButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripFitWindwButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripFitWindwButton.Image")));
            this.toolStripFitWindwButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripFitWindwButton.Name = "toolStripFitWindwButton";
            this.toolStripFitWindwButton.Size = new System.Drawing.Size(28, 28);
            this.toolStripFitWindwButton.Text = "Fit Window";
            this.toolStripFitWindwButton.ToolTipText = "Fit to Window";
            this.toolStripFitWindwButton.Click += new System.EventHandler(this.toolStripFitWindwButton_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(6, 31);
            // 
            // m_MainPanel
            // 
            this.m_MainPanel.Controls.Add(this.m_tabControl);
            this.m_MainPanel.Controls.Add(this.m_BottomPanel);
            this.m_MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_MainPanel.Location = new System.Drawing.Point(0, 31);
            this.m_MainPanel.Name = "m_MainPanel";
            this.m_MainPanel.Size = new System.Drawing.Size(800, 738);
            this.m_MainPanel.TabIndex = 5;
            // 
            // m_tabControl
            // 
            this.m_tabControl.Controls.Add(this.m_tabPageHistogram);
            this.m_tabControl.Controls.Add(this.m_tabPageImage);
            this.m_tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tabControl.Location = new System.Drawing.Point(0, 0);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            this.m_tabControl.Size = new System.Drawing.Size(800, 636);
            this.m_tabControl.TabIndex = 2;
            this.m_tabControl.SelectedIndexChanged += new System.EventHandler(this.m_tabControl_SelectedIndexChanged);
            // 
            // m_tabPageHistogram
            // 
            this.m_tabPageHistogram.Controls.Add(this.splitContainer1);
            this.m_tabPageHistogram.Controls.Add(this.tableLayoutPanel2);
            this.m_tabPageHistogram.Location = new System.Drawing.Point(4, 22);
            this.m_tabPageHistogram.Name = "m_tabPageHistogram";
            this.m_tabPageHistogram.Padding = new System.Windows.Forms.Padding(3);
            this.m_tabPageHistogram.Size = new System.Drawing.Size(792, 610);
            this.m_tabPageHistogram.TabIndex = 1;
            this.m_tabPageHistogram.Text = "Histogram";
            this.m_tabPageHistogram.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_dataGridPanel);
            this.splitContainer1.Panel1.Controls.Add(this.m_ImagePanel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.draggableBoxChart);
            this.splitContainer1.Size = new System.Drawing.Size(786, 552);
            this.splitContainer1.SplitterDistance = 276;
            this.splitContainer1.TabIndex = 8;
            // 
            // m_dataGridPanel
            // 
            this.m_dataGridPanel.Controls.Add(this.m_dataGridViewCellData);
            this.m_dataGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dataGridPanel.Location = new System.Drawing.Point(321, 0);
            this.m_dataGridPanel.Name = "m_dataGridPanel";
            this.m_dataGridPanel.Size = new System.Drawing.Size(465, 276);
            this.m_dataGridPanel.TabIndex = 1;
            // 
            // m_dataGridViewCellData
            // 
            this.m_dataGridViewCellData.AllowUserToAddRows = false;
            this.m_dataGridViewCellData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridViewCellData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnDiameter,
            this.ColumnTotalCells,
            this.ColumnLiveCells,
            this.ColumnDeadCells});
            this.m_dataGridViewCellData.ContextMenuStrip = this.GridContextMenuStrip;
            this.m_dataGridViewCellData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dataGridViewCellData.Location = new System.Drawing.Point(0, 0);
            this.m_dataGridViewCellData.Name = "m_dataGridViewCellData";
            this.m_dataGridViewCellData.ReadOnly = true;
            this.m_dataGridViewCellData.RowHeadersVisible = false;
            this.m_dataGridViewCellData.Size = new System.Drawing.Size(465, 276);
            this.m_dataGridViewCellData.TabIndex = 7;
            this.m_dataGridViewCellData.SizeChanged += new System.EventHandler(this.m_dataGridViewCellData_SizeChanged);
            // 
            // ColumnDiameter
            // 
            this.ColumnDiameter.HeaderText = "Diameter";
            this.ColumnDiameter.Name = "ColumnDiameter";
            this.ColumnDiameter.ReadOnly = true;
            this.ColumnDiameter.Width = 85;
            // 
            // ColumnTotalCells
            // 
            this.ColumnTotalCells.HeaderText = "Total";
            this.ColumnTotalCells.Name = "ColumnTotalCells";
            this.ColumnTotalCells.ReadOnly = true;
            this.ColumnTotalCells.Width = 85;
            // 
            // ColumnLiveCells
            // 
            this.ColumnLiveCells.HeaderText = "Live";
            this.ColumnLiveCells.Name = "ColumnLiveCells";
            this.ColumnLiveCells.ReadOnly = true;
            this.ColumnLiveCells.Width = 85;
            // 
            // ColumnDeadCells
            // 
            this.ColumnDeadCells.HeaderText = "Dead";
            this.ColumnDeadCells.Name = "ColumnDeadCells";
            this.ColumnDeadCells.ReadOnly = true;
            this.ColumnDeadCells.Width = 280;
            // 
            // GridContextMenuStrip
            // 
            this.GridContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemExportCSV,
            this.copyToClipboardToolStripMenuItem});
            this.GridContextMenuStrip.Name = "GridContextMenuStrip";
            this.GridContextMenuStrip.Size = new System.Drawing.Size(172, 48);
            // 
            // ToolStripMenuItemExportCSV
            // 
            this.ToolStripMenuItemExportCSV.Name = "ToolStripMenuItemExportCSV";
            this.ToolStripMenuItemExportCSV.Size = new System.Drawing.Size(171, 22);
            this.ToolStripMenuItemExportCSV.Tag = "excel";
            this.ToolStripMenuItemExportCSV.Text = "Export To CSV";
            this.ToolStripMenuItemExportCSV.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.copyToClipboardToolStripMenuItem.Tag = "clipboard";
            this.copyToClipboardToolStripMenuItem.Text = "Copy to Clipboard";
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // m_ImagePanel
            // 
            this.m_ImagePanel.Controls.Add(this.m_ImageOverlayPictureBox);
            this.m_ImagePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_ImagePanel.Location = new System.Drawing.Point(0, 0);
            this.m_ImagePanel.Name = "m_ImagePanel";
            this.m_ImagePanel.Size = new System.Drawing.Size(321, 276);
            this.m_ImagePanel.TabIndex = 0;
            this.m_ImagePanel.Resize += new System.EventHandler(this.m_ImagePanel_Resize);
            // 
            // m_ImageOverlayPictureBox
            // 
            this.m_ImageOverlayPictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.m_ImageOverlayPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ImageOverlayPictureBox.Image = null;
            this.m_ImageOverlayPictureBox.IsSelectionMode = false;
            this.m_ImageOverlayPictureBox.IsThumbNail = false;
            this.m_ImageOverlayPictureBox.Location = new System.Drawing.Point(0, 0);
            this.m_ImageOverlayPictureBox.MaskEditable = false;
            this.m_ImageOverlayPictureBox.MaskOverlay = null;
            this.m_ImageOverlayPictureBox.MaskOverlayShowMode = false;
            this.m_ImageOverlayPictureBox.Name = "m_ImageOverlayPictureBox";
            this.m_ImageOverlayPictureBox.OffsetX = 0;
            this.m_ImageOverlayPictureBox.OffsetY = 0;
            this.m_ImageOverlayPictureBox.SelectedMaskOverlay = null;
            this.m_ImageOverlayPictureBox.Size = new System.Drawing.Size(321, 276);
            this.m_ImageOverlayPictureBox.TabIndex = 0;
            this.m_ImageOverlayPictureBox.TabStop = false;
            this.m_ImageOverlayPictureBox.ZoomFactor = 1F;
            this.m_ImageOverlayPictureBox.Resize += new System.EventHandler(this.m_ImageOverlayPictureBox_Resize);
            // 
            // draggableBoxChart
            // 
            this.draggableBoxChart.AllowBarDrag = true;
            this.draggableBoxChart.AxisXLabel = "Cell Diameter (µm)";
            this.draggableBoxChart.AxisYLabel = "Cell Count";
            this.draggableBoxChart.ChartTitle = "Title";
            this.draggableBoxChart.ChartTitleHasBeenManuallySet = false;
            this.draggableBoxChart.CustomContextMenuStyle = PriviNor.CustomControls.ThirdParty.PriviNorMaximizeGraph.CustomContextMenuStyles.ResetOnly;
            this.draggableBoxChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.draggableBoxChart.DoRightClickDragBoxing = false;
            this.draggableBoxChart.EndGateMax = 0D;
            this.draggableBoxChart.EndGateSize = 0D;
            this.draggableBoxChart.Gated = true;
            this.draggableBoxChart.Location = new System.Drawing.Point(0, 0);
            this.draggableBoxChart.ManuallySetChartTitle = "";
            this.draggableBoxChart.MaxXAxis = 100D;
            this.draggableBoxChart.MaxYAxis = 100D;
            this.draggableBoxChart.MinXAxis = 0D;
            this.draggableBoxChart.MinYAxis = 0D;
            this.draggableBoxChart.Name = "draggableBoxChart";
            this.draggableBoxChart.Reference = "";
            this.draggableBoxChart.ShowBarToolTips = false;
            this.draggableBoxChart.ShowContextMenu = true;
            this.draggableBoxChart.ShowCustomMenuItems = true;
            this.draggableBoxChart.ShowLegend = true;
            this.draggableBoxChart.Size = new System.Drawing.Size(786, 272);
            this.draggableBoxChart.StartGateMin = 0D;
            this.draggableBoxChart.StartGateSize = 0D;
            this.draggableBoxChart.TabIndex = 0;
            this.draggableBoxChart.XAxisAutoScaleMax = false;
            this.draggableBoxChart.XAxisAutoScaleMin = false;
            this.draggableBoxChart.XAxisScaleMaxGrace = 0.05D;
            this.draggableBoxChart.XAxisScaleMinGrace = 0.05D;
            this.draggableBoxChart.XLogarithmic = false;
            this.draggableBoxChart.YAxisAutoScaleMax = false;
            this.draggableBoxChart.YAxisAutoScaleMin = false;
            this.draggableBoxChart.YAxisScaleMaxGrace = 0.05D;
            this.draggableBoxChart.YAxisScaleMinGrace = 0.05D;
            this.draggableBoxChart.YLogarithmic = false;
            this.draggableBoxChart.ZoomEnable = true;
            this.draggableBoxChart.GateSizeChanged += new TC10_Image_Analyzer.GateSizeChangedEvent(this.draggableBoxChart_GateSizeChanged);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.m_groupBoxTraces, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.groupBox1, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 555);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(786, 52);
            this.tableLayoutPanel2.TabIndex = 7;
            // 
            // m_groupBoxTraces
            // 
            this.m_groupBoxTraces.Controls.Add(this.tableLayoutPanel1);
            this.m_groupBoxTraces.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_groupBoxTraces.Location = new System.Drawing.Point(3, 3);
            this.m_groupBoxTraces.Name = "m_groupBoxTraces";
            this.m_groupBoxTraces.Size = new System.Drawing.Size(387, 46);
            this.m_groupBoxTraces.TabIndex = 4;
            this.m_groupBoxTraces.TabStop = false;
            this.m_groupBoxTraces.Text = "Cell Population";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.34F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutPanel1.Controls.Add(this.m_checkBoxLive, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_checkBoxTotalCells, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_checkBoxDeadCells, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(381, 27);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // m_checkBoxLive
            // 
            this.m_checkBoxLive.AutoSize = true;
            this.m_checkBoxLive.Location = new System.Drawing.Point(130, 3);
            this.m_checkBoxLive.Name = "m_checkBoxLive";
            this.m_checkBoxLive.Size = new System.Drawing.Size(84, 17);
            this.m_checkBoxLive.TabIndex = 7;
            this.m_checkBoxLive.Tag = "2";
            this.m_checkBoxLive.Text = "Live (Green)";
            this.m_checkBoxLive.UseVisualStyleBackColor = true;
            this.m_checkBoxLive.CheckedChanged += new System.EventHandler(this.CheckBoxCellTypes_CheckedChanged);
            // 
            // m_checkBoxTotalCells
            // 
            this.m_checkBoxTotalCells.AutoSize = true;
            this.m_checkBoxTotalCells.Location = new System.Drawing.Point(3, 3);
            this.m_checkBoxTotalCells.Name = "m_checkBoxTotalCells";
            this.m_checkBoxTotalCells.Size = new System.Drawing.Size(80, 17);
            this.m_checkBoxTotalCells.TabIndex = 2;
            this.m_checkBoxTotalCells.Tag = "8";
            this.m_checkBoxTotalCells.Text = "Total (Blue)";
            this.m_checkBoxTotalCells.UseVisualStyleBackColor = true;
            this.m_checkBoxTotalCells.CheckedChanged += new System.EventHandler(this.CheckBoxCellTypes_CheckedChanged);
            // 
            // m_checkBoxDeadCells
            // 
            this.m_checkBoxDeadCells.AutoSize = true;
            this.m_checkBoxDeadCells.Location = new System.Drawing.Point(256, 3);
            this.m_checkBoxDeadCells.Name = "m_checkBoxDeadCells";
            this.m_checkBoxDeadCells.Size = new System.Drawing.Size(81, 17);
            this.m_checkBoxDeadCells.TabIndex = 1;
            this.m_checkBoxDeadCells.Tag = "4";
            this.m_checkBoxDeadCells.Text = "Dead (Red)";
            this.m_checkBoxDeadCells.UseVisualStyleBackColor = true;
            this.m_checkBoxDeadCells.CheckedChanged += new System.EventHandler(this.CheckBoxCellTypes_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_numericUpDownUpperGate);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.m_numericUpDownLowerGate);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(396, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(387, 46);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Cell Size Gates";
            // 
            // m_numericUpDownUpperGate
            // 
            this.m_numericUpDownUpperGate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_numericUpDownUpperGate.Location = new System.Drawing.Point(335, 17);
            this.m_numericUpDownUpperGate.Name = "m_numericUpDownUpperGate";
            this.m_numericUpDownUpperGate.Size = new System.Drawing.Size(46, 20);
            this.m_numericUpDownUpperGate.TabIndex = 3;
            this.m_numericUpDownUpperGate.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.m_numericUpDownUpperGate.ValueChanged += new System.EventHandler(this.numericUpDownUpperGate_ValueChanged);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(232, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(78, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "High Gate (µm)";
            // 
            // m_numericUpDownLowerGate
            // 
            this.m_numericUpDownLowerGate.Location = new System.Drawing.Point(113, 17);
            this.m_numericUpDownLowerGate.Name = "m_numericUpDownLowerGate";
            this.m_numericUpDownLowerGate.Size = new System.Drawing.Size(43, 20);
            this.m_numericUpDownLowerGate.TabIndex = 1;
            this.m_numericUpDownLowerGate.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.m_numericUpDownLowerGate.ValueChanged += new System.EventHandler(this.m_numericUpDownLowerGate_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(21, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Low Gate (µm)";
            // 
            // m_tabPageImage
            // 
            this.m_tabPageImage.Controls.Add(this.panel1);
            this.m_tabPageImage.Controls.Add(this.m_checkBoxAnnotations);
            this.m_tabPageImage.Location = new System.Drawing.Point(4, 22);
            this.m_tabPageImage.Name = "m_tabPageImage";
            this.m_tabPageImage.Padding = new System.Windows.Forms.Padding(3);
            this.m_tabPageImage.Size = new System.Drawing.Size(792, 610);
            this.m_tabPageImage.TabIndex = 0;
            this.m_tabPageImage.Text = "Image";
            this.m_tabPageImage.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_pictureBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(786, 587);
            this.panel1.TabIndex = 3;
            // 
            // m_pictureBox
            // 
            this.m_pictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.m_pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pictureBox.Image = null;
            this.m_pictureBox.IsSelectionMode = false;
            this.m_pictureBox.IsThumbNail = false;
            this.m_pictureBox.Location = new System.Drawing.Point(0, 0);
            this.m_pictureBox.MaskEditable = false;
            this.m_pictureBox.MaskOverlay = null;
            this.m_pictureBox.MaskOverlayShowMode = false;
            this.m_pictureBox.Name = "m_pictureBox";
            this.m_pictureBox.OffsetX = 0;
            this.m_pictureBox.OffsetY = 0;
            this.m_pictureBox.SelectedMaskOverlay = null;
            this.m_pictureBox.Size = new System.Drawing.Size(786, 587);
            this.m_pictureBox.TabIndex = 2;
            this.m_pictureBox.ZoomFactor = 1F;
            this.m_pictureBox.ImageDisplayChangeEvent += new System.EventHandler(this._pictureBox_ImageDisplayChangeEvent);
            this.m_pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_pictureBox_MouseDown);
            this.m_pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_pictureBox_MouseMove);
            // 
            // m_checkBoxAnnotations
            // 
            this.m_checkBoxAnnotations.AutoSize = true;
            this.m_checkBoxAnnotations.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_checkBoxAnnotations.Enabled = false;
            this.m_checkBoxAnnotations.Location = new System.Drawing.Point(3, 590);
            this.m_checkBoxAnnotations.Name = "m_checkBoxAnnotations";
            this.m_checkBoxAnnotations.Size = new System.Drawing.Size(786, 17);
            this.m_checkBoxAnnotations.TabIndex = 1;
            this.m_checkBoxAnnotations.Text = "Show Annotations";
            this.m_checkBoxAnnotations.UseVisualStyleBackColor = true;
            this.m_checkBoxAnnotations.CheckedChanged += new System.EventHandler(this.m_checkBoxAnnotations_CheckedChanged);
            // 
            // m_BottomPanel
            // 
            this.m_BottomPanel.Controls.Add(this.m_ImageInfoPanel);
            this.m_BottomPanel.Controls.Add(this.m_ThumbnailPanel);
            this.m_BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_BottomPanel.Location = new System.Drawing.Point(0, 636);
            this.m_BottomPanel.Name = "m_BottomPanel";
            this.m_BottomPanel.Size = new System.Drawing.Size(800, 102);
            this.m_BottomPanel.TabIndex = 0;
            // 
            // m_ImageInfoPanel
            // 
            this.m_ImageInfoPanel.Controls.Add(this.m_ImageInfoTextBox);
            this.m_ImageInfoPanel.Controls.Add(this.m_SampleNameLabel);
            this.m_ImageInfoPanel.Controls.Add(this.m_SampleNameTextBox);
            this.m_ImageInfoPanel.Controls.Add(this.label4);
            this.m_ImageInfoPanel.Controls.Add(this.m_textBoxNotes);
            this.m_ImageInfoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ImageInfoPanel.Location = new System.Drawing.Point(0, 0);
            this.m_ImageInfoPanel.Name = "m_ImageInfoPanel";
            this.m_ImageInfoPanel.Size = new System.Drawing.Size(672, 102);
            this.m_ImageInfoPanel.TabIndex = 7;
            // 
            // m_ImageInfoTextBox
            // 
            this.m_ImageInfoTextBox.Location = new System.Drawing.Point(12, 4);
            this.m_ImageInfoTextBox.Multiline = true;
            this.m_ImageInfoTextBox.Name = "m_ImageInfoTextBox";
            this.m_ImageInfoTextBox.ReadOnly = true;
            this.m_ImageInfoTextBox.Size = new System.Drawing.Size(249, 95);
            this.m_ImageInfoTextBox.TabIndex = 0;
            // 
            // m_SampleNameLabel
            // 
            this.m_SampleNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_SampleNameLabel.AutoSize = true;
            this.m_SampleNameLabel.Location = new System.Drawing.Point(284, 7);
            this.m_SampleNameLabel.Name = "m_SampleNameLabel";
            this.m_SampleNameLabel.Size = new System.Drawing.Size(73, 13);
            this.m_SampleNameLabel.TabIndex = 6;
            this.m_SampleNameLabel.Text = "Sample Name";
            // 
            // m_SampleNameTextBox
            // 
            this.m_SampleNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_SampleNameTextBox.Location = new System.Drawing.Point(363, 7);
            this.m_SampleNameTextBox.Name = "m_SampleNameTextBox";
            this.m_SampleNameTextBox.Size = new System.Drawing.Size(95, 20);
            this.m_SampleNameTextBox.TabIndex = 5;
            this.m_SampleNameTextBox.Text = "WWWWWWWW";
            this.m_SampleNameTextBox.TextChanged += new System.EventHandler(this.m_SampleNameTextBox_TextChanged);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(284, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Notes";
            // 
            // m_textBoxNotes
            // 
            this.m_textBoxNotes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_textBoxNotes.Location = new System.Drawing.Point(363, 35);
            this.m_textBoxNotes.Multiline = true;
            this.m_textBoxNotes.Name = "m_textBoxNotes";
            this.m_textBoxNotes.Size = new System.Drawing.Size(303, 62);
            this.m_textBoxNotes.TabIndex = 3;
            this.m_textBoxNotes.TextChanged += new System.EventHandler(this.m_textBoxNotes_TextChanged);
            // 
            // m_ThumbnailPanel
            // 
            this.m_ThumbnailPanel.Controls.Add(this.m_ThumbnailPictureBox);
            this.m_ThumbnailPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_ThumbnailPanel.Location = new System.Drawing.Point(672, 0);
            this.m_ThumbnailPanel.Name = "m_ThumbnailPanel";
            this.m_ThumbnailPanel.Size = new System.Drawing.Size(128, 102);
            this.m_ThumbnailPanel.TabIndex = 5;
            // 
            // m_ThumbnailPictureBox
            // 
            this.m_ThumbnailPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ThumbnailPictureBox.IsPanningMode = false;
            this.m_ThumbnailPictureBox.IsSelectionMode = false;
            this.m_ThumbnailPictureBox.Location = new System.Drawing.Point(0, 0);
            this.m_ThumbnailPictureBox.MaskEditable = false;
            this.m_ThumbnailPictureBox.MaskOverlay = null;
            this.m_ThumbnailPictureBox.MaskOverlayShowMode = false;
            this.m_ThumbnailPictureBox.Name = "m_ThumbnailPictureBox";
            this.m_ThumbnailPictureBox.OffsetX = 0;
            this.m_ThumbnailPictureBox.OffsetY = 0;
            this.m_ThumbnailPictureBox.SelectedMaskOverlay = null;
            this.m_ThumbnailPictureBox.Size = new System.Drawing.Size(128, 102);
            this.m_ThumbnailPictureBox.TabIndex = 0;
            this.m_ThumbnailPictureBox.TabStop = false;
            this.m_ThumbnailPictureBox.ZoomFactor = 1F;
            this.m_ThumbnailPictureBox.OverLayResizedEvent += new System.EventHandler(this._thumbNailPictureBox_OverLayResizedEvent);
            // 
            // FormImageAnalysis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 769);
            this.Controls.Add(this.m_MainPanel);
            this.Controls.Add(this.m_toolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormImageAnalysis";
            this.Text = "FormImageAnalysis";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormImageAnalysis_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormImageAnalysis_FormClosed);
            this.Load += new System.EventHandler(this.FormImageAnalysis_Load);
            this.Shown += new System.EventHandler(this.FormImageAnalysis_Shown);
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.m_MainPanel.ResumeLayout(false);
            this.m_tabControl.ResumeLayout(false);
            this.m_tabPageHistogram.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.m_dataGridPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewCellData)).EndInit();
            this.GridContextMenuStrip.ResumeLayout(false);
            this.m_ImagePanel.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.m_groupBoxTraces.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDownUpperGate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numericUpDownLowerGate)).EndInit();
            this.m_tabPageImage.ResumeLayout(false);
            this.m_tabPageImage.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.m_BottomPanel.ResumeLayout(false);
            this.m_ImageInfoPanel.ResumeLayout(false);
            this.m_ImageInfoPanel.PerformLayout();
            this.m_ThumbnailPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ThumbnailPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
