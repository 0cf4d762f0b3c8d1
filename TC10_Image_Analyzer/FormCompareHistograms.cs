/*
 * Compares cell-size histograms from several image files in one window. The toolbar and drag-drop
 * hand file names to the MDIParent window, and the public LoadImage and AddCellHistogramFile let
 * callers read and add a file. Each added file is binned by diameter into
 * m_Sample_CellType_Size_Count and shown three ways: a per-file summary grid, a diameter-by-sample
 * count grid and a chart whose gates can be dragged. m_Gated picks between each file's own gates
 * and common gates shared by every sample. Edits to the file grid, the population radio buttons
 * and the gating checkbox rebuild the bins through RefreshDataStore and redraw through RefreshUI,
 * while m_ChangeUIOnly silences the control handlers as code writes to them. The work can be
 * saved, exported or rendered to a PDF report, and the parent is told of name changes and closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TC10_Image_Analyzer {

    public partial class FormCompareHistograms : Form, ISavableDocument {
        /// <summary>
        /// Leaves m_MainApplicationForm null, so MainApplicationForm must be set before any handler
        /// that casts it to MDIParent runs (Shown, saving, adding files, closing).
        /// </summary>
        public FormCompareHistograms() {
            InitializeComponent();
        }

        /// <summary>
        /// Many handlers cast the stored form to MDIParent, so the argument must be an MDIParent or
        /// those casts throw.
        /// </summary>
        public FormCompareHistograms(System.Windows.Forms.Form applicationForm) {
            InitializeComponent();
            m_MainApplicationForm = applicationForm;
        }

        /// <summary>
        /// Header texts indexed by the integer value of ColumnDatas; filled by
        /// InitializeFileTableHeaders.
        /// </summary>
        private string[] c_Headers;
        /// <summary>
        /// Holds each ColumnDatas value at its own index; filled alongside c_Headers.
        /// </summary>
        private object[] c_ColumnTags;

        private System.Windows.Forms.Form m_MainApplicationForm;

        /// <summary>
        /// Placeholder name in the current directory; Shown replaces it with a free "untitled" name
        /// when the document is new.
        /// </summary>
        private string m_fileName = Path.Combine(Directory.GetCurrentDirectory(), string.Format("Untitled{0}", MDIParent.c_HistogramFileExt));

        /// <summary>
        /// Set by every user edit that changes saved content and cleared only after a successful
        /// save; FormClosing reads it to decide whether to prompt.
        /// </summary>
        private bool m_IsDataDirty = false;
        private bool m_IsAppClosing = false;

        private Dictionary<String, Dictionary<int, int>> m_DataBin
            = new Dictionary<String, Dictionary<int, int>>();
        /// <summary>
        /// Diameter values that become the rows of the count grid and the x bins of the chart. It
        /// is handed to the bin helper on each AddCellSizeDataBin call and is cleared together with
        /// the data store in RefreshDataStore.
        /// </summary>
        private List<int> m_SizeBin = new List<int>();

        /// <summary>
        /// Starts high so that LoadImage, for a new document, can lower it to the smallest cell
        /// size found in the first file. For example, a first file with sizes 6 to 30 moves it from
        /// 1000 to 6.
        /// </summary>
        private int m_CommonLowGate = 1000;
        /// <summary>
        /// Starts at the int default of 0, so for a new document LoadImage raises it to the largest
        /// cell size seen in any loaded file.
        /// </summary>
        private int m_CommonHighGate;

        /// <summary>
        /// Largest single bin count; DisplayChart resets and recomputes it from the included
        /// samples before drawing, so the value left by the bin helper is not what the chart scales
        /// to.
        /// </summary>
        private int maxCount = 0;

        /// <summary>
        /// Keyed by sample name: the code indexes Collection by SampleName and matches grid rows to
        /// files through that name.
        /// </summary>
        private CellHistogramFileInfoCollection m_FileInfoTable = new CellHistogramFileInfoCollection();

        /// <summary>
        /// Sample name, then cell-status name as given by CellLivingStatus.ToString(), then
        /// diameter, then count. Lookups always build the middle key with status.ToString(), so the
        /// bin helper's keys must use the same text.
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<int, int>>> m_Sample_CellType_Size_Count
            = new Dictionary<string, Dictionary<string, Dictionary<int, int>>>();

        /// <summary>
        /// Selects which population (total, live, dead) the grids and chart show and which
        /// population the reference changes are computed for.
        /// </summary>
        private PriviNor.CellCount.CellLivingStatus m_ActiveStatus = PriviNor.CellCount.CellLivingStatus.Total;

        /// <summary>
        /// True means each file keeps its own gates; false means the common gates apply to every
        /// sample. The "Apply Gates to All Samples" checkbox holds the opposite value.
        /// </summary>
        private bool m_Gated = true;

        /// <summary>
        /// Write-only way to supply the parent window after using the parameterless constructor.
        /// </summary>
        public System.Windows.Forms.Form MainApplicationForm {
            set { m_MainApplicationForm = value; }
        }


        /// <summary>
        /// Can be set before the form is shown; Shown maps Not_Available to Total and ticks the
        /// matching radio button.
        /// </summary>
        public PriviNor.CellCount.CellLivingStatus ActiveCellStatus {
            get { return m_ActiveStatus; }
            set { m_ActiveStatus = value; }
        }
        /// <summary>
        /// Marks the result successful only when no file of that name is already in the table;
        /// otherwise the result carries the "already exists" message built from the bare file name.
        /// </summary>
        public PriviNor.Common.Results CellHistogramFileExists(string fileName) {
            PriviNor.Common.Results results = new PriviNor.Common.Results();

            if (m_FileInfoTable.FileExists(fileName)) {

                results.Message = string.Format(TC10_Image_Analyzer.Properties.Resources.ImageFileExisted,
                        Path.GetFileNameWithoutExtension(fileName));
            } else {
                results.SetSuccess();
            }

            return results;
        }
       
        /// <summary>
        /// Adds the file to the table first and bins it only if that succeeds, so a duplicate
        /// leaves the data store untouched. In common-gate mode the file's own gates are
        /// overwritten with the common ones before binning.
        /// </summary>
        public PriviNor.Common.Results AddCellHistogramFile(PriviNor.CellCount.CellHistogramFileInfo fileInfo) {
            PriviNor.Common.Results results = new PriviNor.Common.Results();

            results = m_FileInfoTable.AddCellHistogramFile(fileInfo);

            if (results.IsSuccess()) {
                if (!m_Gated) {
                    fileInfo.HighGate = m_CommonHighGate;
                    fileInfo.LowGate = m_CommonLowGate;
                }

                // The file is binned even if its Include flag is false; RefreshDataStore later
                // drops excluded files.
                AddCellSizeDataBin(fileInfo, m_Gated, m_CommonLowGate, m_CommonHighGate);

            }

            return results;
        }
       
        /// <summary>
        /// Exposed so the saved document's common gates can be restored before the form is shown;
        /// UpdateGating and LoadImage also change them.
        /// </summary>
        public int CommonLowGate { get { return m_CommonLowGate; } set { m_CommonLowGate = value; } }
        public int CommonHighGate { get => m_CommonHighGate; set => m_CommonHighGate = value; }

        /// <summary>
        /// Replaces whatever columns the grid has, including those from the designer, with one
        /// column per ColumnDatas value in enum order. Because each column's index equals its enum
        /// value, the rest of the form can read cells with Cells[(int)ColumnDatas.X]. Must run
        /// before PopulateHistogramFileTable adds rows.
        /// </summary>
        private void InitializeFileTableHeaders(DataGridView grid) {
            grid.Columns.Clear();
            grid.Rows.Clear();

            Type columnDatas = typeof(ColumnDatas);
            Array columnDatasArray = Enum.GetValues(columnDatas);

            c_Headers = new string[columnDatasArray.Length];
            c_ColumnTags = new object[columnDatasArray.Length];

            foreach (ColumnDatas columnEnum in Enum.GetValues(columnDatas) ) {

                c_Headers[(int)columnEnum] = new ColumnDatasExt(columnEnum).ToString();
                c_ColumnTags[(int)columnEnum] = columnEnum;
                DataGridViewColumn column = null;
                DataGridViewCheckBoxColumn columnCheckBox = null;
                // Include, Reference and Remove are editable two-state checkboxes; every other
                // column is read-only text filled by code.
                switch (columnEnum) {
                    case ColumnDatas.Include:
                    case ColumnDatas.Reference:
                    case ColumnDatas.Remove:
                        column = new DataGridViewCheckBoxColumn();
                        columnCheckBox = column as DataGridViewCheckBoxColumn;
                        column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                        columnCheckBox.FlatStyle = FlatStyle.Standard;
                        columnCheckBox.ThreeState = false;
                        column.CellTemplate = new DataGridViewCheckBoxCell();
                        column.ReadOnly = false;
                        break;

                    default:
                        column = new DataGridViewColumn();
                        column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                        column.CellTemplate = new DataGridViewTextBoxCell();
                        column.ReadOnly = true;
                        break;
                }

                // The column name is the enum name, which the grid handlers check with
                // Columns.Contains before trusting an index.
                column.Name = columnEnum.ToString();
                column.HeaderText = c_Headers[(int)columnEnum];
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

                grid.Columns.Add(column);
            }
        }

        /// <summary>
        /// Returns null when the file is missing, is not a JPEG by its load mode, lacks the
        /// TrypanDataInclude bit, or throws while loading; a thrown error is also shown as a
        /// warning box. On success it wraps the header and cell records in a new
        /// CellHistogramFileInfo, which the caller then passes to AddCellHistogramFile.
        /// </summary>
        public PriviNor.CellCount.CellHistogramFileInfo LoadImage(string fileName, bool add) {
            PriviNor.CellCount.CellHistogramFileInfo cellHistogramFileInfo = null;
            if (File.Exists(fileName)) {
                PriviNor.CellCount.CountDataHeader headerDataObject = null;
                try {
                    if (PriviNor.CellCount.CellCountUtil.GetImageLoadMode(fileName) == PriviNor.CellCount.ImageLoading.Jpeg ) {
                        int saveConcentration = 0;
                        int appendedbytesCount = 0;

                        headerDataObject = new PriviNor.CellCount.CountDataHeader();

                        List<PriviNor.CellCount.ICellRecord> cellRecords = PriviNor.CellCount.CellCountUtil.LoadJpgMeta(fileName, out saveConcentration, ref appendedbytesCount, headerDataObject, false);

                        // Files without the TrypanDataInclude bit in versionInfo produce no
                        // histogram info, so the caller gets null.
                        if (headerDataObject != null && (headerDataObject.versionInfo & PriviNor.CellCount.versionInfo.TrypanDataInclude) == PriviNor.CellCount.versionInfo.TrypanDataInclude) {

                            cellHistogramFileInfo = new PriviNor.CellCount.CellHistogramFileInfo(new System.IO.FileInfo(fileName), headerDataObject, cellRecords);

                            int lowSize = 0, hightSize = 0;
                            cellHistogramFileInfo.GetCellMinMaxSize(ref lowSize, ref hightSize);

                            // Only a new document widens the common gates to cover every loaded
                            // file. Example: after files with sizes 6..30 and 4..25 the gates are
                            // 4 and 30. A saved document keeps the gates it was given.
                            if (this.NewDatafile) {
                                if (lowSize < m_CommonLowGate)
                                    m_CommonLowGate = lowSize;
                                if (hightSize > m_CommonHighGate)
                                    m_CommonHighGate = hightSize;
                            }

                            // add separates a user adding a file to an open document, which needs
                            // saving, from loading files that a saved document already lists.
                            if (add) {
                                m_IsDataDirty = true;
                            }
                        }
                    }
                } catch (Exception exception) {
                    MessageBox.Show(exception.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            return cellHistogramFileInfo;
        }

        /// <summary>
        /// Picks the file's own gates in per-file mode or the passed common gates otherwise, then
        /// bins the file's cell records by diameter for each cell status.
        /// </summary>
        private void AddCellSizeDataBin(PriviNor.CellCount.CellHistogramFileInfo cellHistogramFileInfo, bool gated, int LowGate, int HightGate) {
            int gateLowSize = 0;
            int gateHighSize = 0;

            if (gated) {
                gateLowSize = cellHistogramFileInfo.LowGate;
                gateHighSize = cellHistogramFileInfo.HighGate;
            } else {
                gateLowSize = LowGate;
                gateHighSize = HightGate;
            }

            Dictionary<string, Dictionary<int, int>> sizeCount =
                SolranexUIUtil.CalculateDataBin(cellHistogramFileInfo.CellRecords,
                    gateLowSize, gateHighSize, ref maxCount, m_SizeBin, gated);
            // Only the first bin set stored for a sample name is kept; a later call for the same
            // name is dropped, which is why RefreshDataStore clears the store before rebinning.
            if (!m_Sample_CellType_Size_Count.ContainsKey(cellHistogramFileInfo.SampleName)) {
                m_Sample_CellType_Size_Count.Add(cellHistogramFileInfo.SampleName, sizeCount);
            }

        }

        /// <summary>
        /// Rewrites only the Ref tick and the two change columns of existing rows, leaving row
        /// order and other cells alone. m_ChangeUIOnly stays set meanwhile so these writes do not
        /// re-enter the grid handlers.
        /// </summary>
        private void RefreshReferenceChanged(CellHistogramFileInfoCollection fileInfoTable) {
            if (fileInfoTable.Count == 0) {
                return;
            }

            m_ChangeUIOnly = true;

            Dictionary<string, double> sizeChange = fileInfoTable.CalculateReferenceSizeChanges(m_ActiveStatus);
            Dictionary<string, double> concentractionChange = fileInfoTable.CalculateReferenceConcentrationChanges(m_ActiveStatus);

            string columnText = string.Empty;

            // Clears every Ref tick first, then re-ticks the row whose sample name matches the
            // reference, compared without case.
            foreach (DataGridViewRow row in m_dataGridViewFiles.Rows) {

                row.Cells[(int)ColumnDatas.Reference].Value = false;

                string sampleName = (string)row.Cells[(int)ColumnDatas.SampleName].Value;

                // Stays true unless this row is the reference sample, in which case it takes that
                // file's TrypanFlag; a reference without the flag shows NA in its own change
                // columns.
                bool terpanFlag = true;
                foreach (PriviNor.CellCount.CellHistogramFileInfo info in fileInfoTable.Collection.Values) {
                    if (info.Reference && string.Compare(info.SampleName, sampleName, true) == 0) {

                        row.Cells[(int)ColumnDatas.Reference].Value = true;
                        terpanFlag = info.Header.TrypanFlag;
                    }
                }

                // F2 gives two decimals: 12.3456 becomes "12.35". Samples missing from the change
                // map show NA.
                if (sizeChange.ContainsKey(sampleName) && terpanFlag != false) {
                    double change = sizeChange[sampleName];
                    columnText = change.ToString("F2");
                } else {
                    columnText = "NA";
                }

                row.Cells[(int)ColumnDatas.SizeChange].Value = columnText;
                if (concentractionChange.ContainsKey(sampleName) && terpanFlag != false) {
                    columnText = concentractionChange[sampleName].ToString("F2");
                } else {
                    columnText = "NA";
                }

                row.Cells[(int)ColumnDatas.ConcentrationChange].Value = columnText;
            }

            m_ChangeUIOnly = false;
        }

        /// <summary>
        /// Rebuilds every row from the file table in collection order, building each row's values
        /// in enum order so that array position i lands in column i.
        /// </summary>
        private void PopulateHistogramFileTable(DataGridView grid, PriviNor.CellCount.CellLivingStatus status, CellHistogramFileInfoCollection fileInfoTable) {
            grid.Rows.Clear();

            if (fileInfoTable.Count == 0) {
                return;
            }

            Dictionary<string, double> sizeChange = fileInfoTable.CalculateReferenceSizeChanges(m_ActiveStatus);
            Dictionary<string, double> concentractionChange = fileInfoTable.CalculateReferenceConcentrationChanges(m_ActiveStatus);
            string defaultText = "NA";
            foreach (PriviNor.CellCount.CellHistogramFileInfo info in fileInfoTable.Collection.Values) {

                Type columnDatas = typeof(ColumnDatas);
                List<Object> cellValues = new List<Object>();

                // A file without TrypanFlag has no live/dead split, so its size, concentration and
                // change values show NA for Live and Dead but are shown for Total.
                bool hideNotTrypanFlaggedData = !info.Header.TrypanFlag && (status == PriviNor.CellCount.CellLivingStatus.Live || status == PriviNor.CellCount.CellLivingStatus.Dead);

                object cellValue = null;
                foreach (ColumnDatas columnEnum in Enum.GetValues(columnDatas) ) {

                    switch (columnEnum) {
                        case ColumnDatas.Include:
                            cellValue = info.Include;
                            break;

                        case ColumnDatas.Reference:
                            cellValue = info.Reference;
                            break;

                        case ColumnDatas.SampleName:
                            cellValue = info.SampleName;
                            break;

                        case ColumnDatas.SizeChange:
                            if (sizeChange.ContainsKey(info.SampleName) && !hideNotTrypanFlaggedData) {
                                double change = sizeChange[info.SampleName];
                                cellValue = change.ToString("F2");
                            } else {
                                cellValue = defaultText;
                            }
                            break;

                        case ColumnDatas.ConcentrationChange:
                            if (concentractionChange.ContainsKey(info.SampleName) && !hideNotTrypanFlaggedData) {
                                double change = concentractionChange[info.SampleName];
                                cellValue = change.ToString("F2");
                            } else {
                                cellValue = defaultText;
                            }
                            break;

                        case ColumnDatas.Concentration:
                            if (hideNotTrypanFlaggedData) {
                                cellValue = defaultText;
                            } else {
                                double concentration = info.GetConcentration(status);
                                // Two significant decimals in scientific form: 1234567 becomes
                                // "1.23E+06".
                                cellValue = concentration.ToString("0.##E+00");
                            }
                            break;

                        case ColumnDatas.AverageSize:

                            if (hideNotTrypanFlaggedData) {
                                cellValue = defaultText;
                            } else {
                                cellValue = info.GetAverageSize(status).ToString("F2");
                            }
                            break;

                        case ColumnDatas.FileName:
                            cellValue = Path.GetFileName(info.FileInfo.FullName);
                            break;

                        case ColumnDatas.TimeStamp:
                            cellValue = info.Header.DateTime;
                            break;

                        case ColumnDatas.Remove:
                            // Remove always starts unticked after a rebuild, so pending removal
                            // ticks are lost by any refresh.
                            cellValue = false;
                            break;


                        default:
                            break;
                    }

                    cellValues.Add(cellValue);
                }

                int index = grid.Rows.Add(cellValues.ToArray());

                grid.Rows[index].Resizable = DataGridViewTriState.False;

                // Colors each row right after adding it, since new rows start with default styles.
                SetFileListDataGridColor(grid.Rows[index], info.Include, info.Reference);
            }
        }

        /// <summary>
        /// Called when a chart gate is dragged. The doubles are truncated toward zero, so 7.9
        /// becomes 7. Only common-gate mode stores the new gates, pushes them to every file and
        /// rebuilds both grids; in per-file mode nothing is rebuilt, yet the document is still
        /// marked dirty.
        /// </summary>
        private void UpdateGating(double lowGate, double highGate) {
            int LowGate = (int)lowGate;
            int HighGate = (int)highGate;

            if (m_Gated == false) {
                if (m_CommonLowGate != LowGate || m_CommonHighGate != HighGate) {
                    m_CommonLowGate = LowGate;
                    m_CommonHighGate = HighGate;
                    m_FileInfoTable.SetCommonGates(m_CommonLowGate, m_CommonHighGate);
                    // Suppresses the file-grid handlers while its rows are rebuilt.
                    m_ChangeUIOnly = true;
                    PopulateHistogramFileTable(m_dataGridViewFiles, m_ActiveStatus, m_FileInfoTable);
                    m_ChangeUIOnly = false;
                    PopulateCellDataGrid(m_ActiveStatus, m_Sample_CellType_Size_Count, m_CommonLowGate, m_CommonHighGate);
                }
            }

            m_IsDataDirty = true;
        }


        /// <summary>
        /// Passes the included samples that have bins for the status to the chart, scaled to the
        /// largest bin count among them. The Include test comes first, so excluded samples, which
        /// RefreshDataStore keeps out of the store, are never looked up in it.
        /// </summary>
        public void DisplayChart(PriviNor.CellCount.CellLivingStatus status, Dictionary<string, Dictionary<string, Dictionary<int, int>>> dataStore) {
            Dictionary<string, Dictionary<string, Dictionary<int, int>>> sampleName_CellType_size_count = dataStore;
            Dictionary<string, Dictionary<int, int>> cellTypeBin = new Dictionary<string, Dictionary<int, int>>();

            string sampleName;
            foreach (var pair in m_FileInfoTable.Collection) {

                sampleName = pair.Value.SampleName;
                if (m_FileInfoTable.Collection[sampleName].Include && sampleName_CellType_size_count[sampleName].ContainsKey(status.ToString())) {
                    cellTypeBin.Add(sampleName, sampleName_CellType_size_count[sampleName][status.ToString()]);
                }
            }

            // Recomputed from the chosen samples only. Example: bins {5:3, 6:10} and {5:7} give
            // 10.
            maxCount = 0;

            foreach (var pair in cellTypeBin) {
                foreach (var subPair in pair.Value) {
                    if (maxCount < subPair.Value) {
                        maxCount = subPair.Value;
                    }
                }
            }

            string lable = string.Format(TC10_Image_Analyzer.Properties.Resources.DistributionCellTypePopulation, new CellTypeDisplay(status));

            // The last flag asks for the common gates to be shown only in common-gate mode.
            SolranexUIUtil.DisplaySizeChart(draggableBoxChart, cellTypeBin, m_SizeBin, maxCount,
                m_CommonLowGate, m_CommonHighGate, !m_Gated, lable);

        }

        /// <summary>
        /// Rebuilds the count grid from scratch: a diameter column, then one column per included
        /// sample in collection order. Then one row per diameter in m_SizeBin, then a light-blue
        /// sum row. In common-gate mode only diameters inside the gates are listed, inclusive at
        /// both ends; in per-file mode every diameter is listed.
        /// </summary>
        public void PopulateCellDataGrid(PriviNor.CellCount.CellLivingStatus status,
            Dictionary<string, Dictionary<string, Dictionary<int, int>>> dataStore, int lowGate, int highGate) {

            Dictionary<string, Dictionary<string, Dictionary<int, int>>> sampleName_CellType_size_count = dataStore;
            DataGridView gridView = m_dataGridViewCellData;

            gridView.Columns.Clear();
            gridView.Rows.Clear();

            int index = gridView.Columns.Add("sizeCoumn", TC10_Image_Analyzer.Properties.Resources.ColumnDiameterHeader);
            gridView.Columns[index].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridView.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;

            Dictionary<string, int> sampleMap_Sum = new Dictionary<string, int>();

            string sampleName;
            string blank = "";
            string zeroCount = "0";

            string columnValue = string.Empty;

            foreach (var pair in m_FileInfoTable.Collection) {

                sampleName = pair.Value.SampleName;
                if (m_FileInfoTable.Collection[sampleName].Include) {
                    index = gridView.Columns.Add(sampleName, sampleName);
                    gridView.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;
                    sampleMap_Sum.Add(sampleName, 0);
                }
            }

            List<string> listvalue = new List<string>();

            foreach (int size in m_SizeBin) {

                // Example: sizes 8, 9, 10 with gates 9 and 10 give rows 9 and 10 in common-gate
                // mode, and all three rows in per-file mode.
                if (m_Gated || (size >= lowGate && size <= highGate)) {

                    listvalue.Clear();
                    listvalue.Add(size.ToString());
                    foreach (var pair in m_FileInfoTable.Collection) {

                        sampleName = pair.Value.SampleName;
                        if (m_FileInfoTable.Collection[sampleName].Include) {

                            // A missing count shows "0", except for a file without TrypanFlag
                            // under Live or Dead, whose cells are left blank because that split is
                            // not available.
                            if (m_FileInfoTable.Collection[sampleName].Header.TrypanFlag == false) {

                                if ((status == PriviNor.CellCount.CellLivingStatus.Live || status == PriviNor.CellCount.CellLivingStatus.Dead)) {
                                    columnValue = blank;
                                } else {
                                    columnValue = zeroCount;
                                }
                            } else {
                                columnValue = zeroCount;
                            }

                            if (sampleName_CellType_size_count[sampleName].ContainsKey(status.ToString()) && sampleName_CellType_size_count[sampleName][status.ToString()].ContainsKey(size)) {
                                listvalue.Add(sampleName_CellType_size_count[sampleName][status.ToString()][size].ToString());

                                // Only counts actually found are summed; blank and "0" cells add
                                // nothing. Counts 3 and 5 for one sample give a sum of 8.
                                if (sampleMap_Sum.ContainsKey(sampleName))
                                    sampleMap_Sum[sampleName] += sampleName_CellType_size_count[sampleName][status.ToString()][size];
                            } else {
                                listvalue.Add(columnValue);
                            }
                        }
                    }
                    gridView.Rows.Add(listvalue.ToArray());
                }
            }

            int rowIndex = -1;

            // The sum row is added only when at least one diameter row exists, so an empty bin
            // list leaves just the headers.
            if (gridView.Rows.Count > 0) {

                List<string> sumListValue = new List<string>();
                sumListValue.Add(TC10_Image_Analyzer.Properties.Resources.GridCountSumHeader);

                foreach (string name in sampleMap_Sum.Keys) {

                    // Files without TrypanFlag get a blank sum under Live or Dead, matching their
                    // blank cells.
                    if (m_FileInfoTable.Collection[name].Header.TrypanFlag == false) {

                        if ((status == PriviNor.CellCount.CellLivingStatus.Live || status == PriviNor.CellCount.CellLivingStatus.Dead)) {
                            sumListValue.Add(blank);
                            continue;
                        }
                    }
                    sumListValue.Add(sampleMap_Sum[name].ToString());
                }

                rowIndex = gridView.Rows.Add(sumListValue.ToArray());

            }

            foreach (DataGridViewRow row in gridView.Rows) {
                // Shades the diameter column of every row, sum row included, as a header-like
                // column.
                row.Cells[0].Style.BackColor = SystemColors.Control;
                row.Cells[0].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                row.Resizable = DataGridViewTriState.False;
            }

            // rowIndex stays -1 when no sum row was added, which skips the highlight.
            if (rowIndex != -1) {
                foreach (DataGridViewCell cell in gridView.Rows[rowIndex].Cells) {
                    cell.Style.BackColor = System.Drawing.Color.LightBlue;
                }
            }

            ResizeDataViewGrid(gridView);

        }

        /// <summary>
        /// Rebinning is needed whenever the gate mode, the included set or the file list changes.
        /// Gates on the files are reset first, to their stored originals or to the common pair, so
        /// that AddCellSizeDataBin reads the right values. Only included files are rebinned.
        /// </summary>
        private void RefreshDataStore() {
            m_Sample_CellType_Size_Count.Clear();

            m_SizeBin.Clear();

            if (m_Gated) {
                m_FileInfoTable.RestoreOriginalGate();
            } else {
                m_FileInfoTable.SetCommonGates(m_CommonLowGate, m_CommonHighGate);
            }

            foreach (var pair in m_FileInfoTable.Collection) {
                if (pair.Value.Include) {
                    AddCellSizeDataBin(pair.Value, m_Gated, m_CommonLowGate, m_CommonHighGate);
                }
            }
        }
        /// <summary>
        /// Packs the file table with the gate mode, common gates, reference sample and active
        /// population into a persister, and hands it to the shared UI helper that writes the file.
        /// </summary>
        private PriviNor.Common.Results SaveData(string fileName) {
            PriviNor.Common.Results results = new PriviNor.Common.Results();

            MultiHistogramPersister persister = new MultiHistogramPersister(m_FileInfoTable);
            persister.ReferenceSample = m_FileInfoTable.ReferenceSample;
            persister.UsingCommonGate = !m_Gated;
            persister.ActiveCellType = m_ActiveStatus;
            persister.CommonLowGate = m_CommonLowGate;
            persister.CommonHighGate = m_CommonHighGate;

            results = TC10_Image_Analyzer.SolranexUIUtil.SaveMultiHistogramFile(fileName, persister);

            return results;
        }
        /// <summary>
        /// With saveAs the user picks a name; without it the current m_fileName is overwritten. A
        /// cancelled dialog returns a failure with no message, so callers show nothing.
        /// </summary>
        private PriviNor.Common.Results SavingDataFile(bool saveAs) {
            PriviNor.Common.Results results = new PriviNor.Common.Results();

            DialogResult result = DialogResult.None;
            string filter = String.Format("{0} Files|*{1}", TC10_Image_Analyzer.Properties.Resources.ComparativeAnalysis,
                MDIParent.c_HistogramFileExt);
            if (saveAs) {
                string fileName = Path.GetFileNameWithoutExtension(m_fileName);
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.InitialDirectory = Directory.GetCurrentDirectory();
                sfd.Title = TC10_Image_Analyzer.Properties.Resources.SaveAs;
                sfd.Filter = filter;
                sfd.FilterIndex = 0;
                sfd.RestoreDirectory = true;
                // An already-saved document suggests a "copy" variant of its own name; a new one
                // suggests the untitled name.
                if (!this.NewDatafile)
                    sfd.FileName = string.Format(TC10_Image_Analyzer.Properties.Resources.CopyFileName, fileName);
                else
                    sfd.FileName = fileName;
                result = sfd.ShowDialog();
                if (result == DialogResult.OK) {
                    string fullFileName = sfd.FileName;
                    // The chosen folder becomes the current directory, which later dialogs and
                    // untitled names start from.
                    Directory.SetCurrentDirectory(Path.GetDirectoryName(fullFileName));

                    // Both checks apply only to a new document whose chosen path is already open
                    // in the application. The first refuses a path that also exists on disk; the
                    // second refuses one that differs, ignoring case, from this form's own name.
                    bool infOpenedUntitledNewFile = this.NewDatafile && ((TC10_Image_Analyzer.MDIParent)m_MainApplicationForm).IsExistingOpenedFile(fullFileName) && File.Exists(fullFileName);
                    bool infOpenedChildFile = this.NewDatafile && ((TC10_Image_Analyzer.MDIParent)m_MainApplicationForm).IsExistingOpenedFile(fullFileName) && ( string.Compare(fullFileName, m_fileName, true) != 0);
                    if (infOpenedUntitledNewFile || infOpenedChildFile) {
                        results.SetFailed();
                        results.Message =  string.Format(TC10_Image_Analyzer.Properties.Resources.CloseExistingOpenedFile, fullFileName);
                        return results;
                    }

                    results = SaveData(fullFileName);
                    // The title, the parent's list of open files and the stored name change only
                    // when the document is new or the name differs, compared with case.
                    if (results.IsSuccess() && (this.NewDatafile || ( string.Compare(fullFileName, m_fileName, false) != 0 ))) {
                        this.Text = string.Format("{0} - {1}", Path.GetFileNameWithoutExtension(fullFileName),
                            TC10_Image_Analyzer.Properties.Resources.ApplicationName);

                        ((TC10_Image_Analyzer.MDIParent)m_MainApplicationForm).OpenFileshouseKeeping(m_fileName, false);
                        ((TC10_Image_Analyzer.MDIParent)m_MainApplicationForm).OpenFileshouseKeeping(fullFileName, true);
                        m_fileName = fullFileName;

                        m_IsDataDirty = false;
                    }
                } else {
                    results.SetFailed();
                    return results;
                }
            } else {
                // Plain save overwrites the current name without any dialog.
                results = SaveData(m_fileName);
                if (results.IsSuccess()) {
                    m_IsDataDirty = false;
                }
            }

            return results;
        }

        public bool IsDirty { get { return m_IsDataDirty; } }
        public bool AppClosing { set { m_IsAppClosing = value; } }

        #region UI Events
        /// <summary>
        /// Restores the last saved size and position, falling back to (100, 100) when that position
        /// is not on any current display.
        /// </summary>
        private void FormCompareHistograms_Load(object sender, EventArgs e) {

            this.Size = TC10_Image_Analyzer.Properties.Settings.Default.HistogramAnalysisSize;
            this.Location = TC10_Image_Analyzer.Properties.Settings.Default.HistogramAnalysisLocation;
            if (!TC10_Image_Analyzer.SolranexUIUtil.StartupInDisplayScreens(this.Location, this.Size)) {
                this.Location = new Point(100, 100);
            }

        }
        /// <summary>
        /// For a new document, picks the first free name, skipping names that exist on disk or are
        /// open in the parent. Example: if "untitled" exists and "untitled_1" is open, the name
        /// becomes "untitled_2". The name is then registered with the parent.
        /// </summary>
        private void FormCompareHistograms_Shown(object sender, EventArgs e) {
            if (m_NewDatafile) {
                string tempName = "untitled";
                int fileIndex = 1;
                m_fileName = Path.Combine(Directory.GetCurrentDirectory(), string.Format("{0}{1}", tempName, MDIParent.c_HistogramFileExt));
                while (File.Exists(m_fileName) || ((TC10_Image_Analyzer.MDIParent)m_MainApplicationForm).IsExistingOpenedFile(m_fileName)) {
                    m_fileName = Path.Combine(Directory.GetCurrentDirectory(),
                        string.Format("{0}_{1}{2}", tempName, fileIndex, MDIParent.c_HistogramFileExt));
                    fileIndex++;
                }

                this.Text = string.Format("{0} - {1}", Path.GetFileNameWithoutExtension(m_fileName),
                    TC10_Image_Analyzer.Properties.Resources.ApplicationName);
                ((TC10_Image_Analyzer.MDIParent)m_MainApplicationForm).OpenFileshouseKeeping(m_fileName, true);
            }

            // Must precede RefreshUI, which fills rows assuming the enum-ordered columns built
            // here.
            InitializeFileTableHeaders(m_dataGridViewFiles);

            // Setting the checkbox and radio buttons below raises their CheckedChanged handlers;
            // this flag makes those handlers return without rebuilding.
            m_ChangeUIOnly = true;

            m_CommonGatingCheckBox.Checked = !m_Gated;

            if (m_ActiveStatus == PriviNor.CellCount.CellLivingStatus.Not_Available) {
                m_ActiveStatus = PriviNor.CellCount.CellLivingStatus.Total;
            }

            switch (m_ActiveStatus) {
                case PriviNor.CellCount.CellLivingStatus.Total:
                    m_checkBoxTotalCells.Checked = true;
                    break;

                case PriviNor.CellCount.CellLivingStatus.Live:
                    m_checkBoxLive.Checked = true;
                    break;

                case PriviNor.CellCount.CellLivingStatus.Dead:
                    m_checkBoxDeadCells.Checked = true;
                    break;

                default:
                    break;
            }

            // Overwrites the title set above, with the analysis name as suffix.
            this.Text = string.Format("{0} - {1}", Path.GetFileNameWithoutExtension(m_fileName),
                  TC10_Image_Analyzer.Properties.Resources.ComparativeAnalysis);

            m_ChangeUIOnly = false;

            // Builds all three views once with the gate mode and population just applied.
            RefreshUI();

        }

        /// <summary>
        /// The chart reports its current start and end gates; only common-gate mode acts on them.
        /// </summary>
        private void draggableBoxChart_GateSizeChanged(object sender, EventArgs e) {
            UpdateGating(draggableBoxChart.StartGateSize, draggableBoxChart.EndGateSize);
        }

        /// <summary>
        /// Shows the designer's reference column only when Time Course is unticked.
        /// </summary>
        private void radioButtonTimeCourse_CheckedChanged(object sender, EventArgs e) {
            ColumnReferenceCell.Visible = !m_radioButtonTimeCourse.Checked;
        }

        /// <summary>
        /// Gives every column the same integer share of the grid width; leftover pixels stay
        /// unused. For example, 501 pixels over 4 columns gives 125 each. The column-count check
        /// avoids dividing by zero on an empty grid.
        /// </summary>
        private void ResizeDataViewGrid(DataGridView grid) {
            if (grid.ColumnCount > 0) {
                int ColumnWidth = grid.Width / grid.ColumnCount;

                foreach (DataGridViewColumn column in grid.Columns) {
                    column.Width = ColumnWidth;
                }
            }
        }

        private void m_dataGridViewCellData_SizeChanged(object sender, EventArgs e) {
            ResizeDataViewGrid(m_dataGridViewCellData);
        }

        /// <summary>
        /// Sets the file-name cell's tooltip to the file's full path. The column-name check skips
        /// formatting while the grid still holds the designer columns, whose names differ from the
        /// enum names.
        /// </summary>
        private void m_dataGridViewFiles_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {

            if (m_dataGridViewFiles.Columns.Contains(ColumnDatas.FileName.ToString()) && e.ColumnIndex == (int)ColumnDatas.FileName && e.Value != null) {
                DataGridViewCell cell = m_dataGridViewFiles.Rows[e.RowIndex].Cells[(int)ColumnDatas.SampleName];
                string sampleName = (string)cell.Value;

                cell = m_dataGridViewFiles.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (m_FileInfoTable.Contains(sampleName)) {
                    cell.ToolTipText = m_FileInfoTable.Collection[sampleName].FileInfo.FullName;
                }
            }
        }

        /// <summary>
        /// True while code, not the user, is writing to the grids or controls; every change handler
        /// returns early while it is set.
        /// </summary>
        bool m_ChangeUIOnly = false;
        /// <summary>
        /// Runs the work that CellValueChanged only flags: a reference change refreshes the change
        /// columns, an include change rebinds and redraws the count grid and chart, and finally
        /// every row is recolored. Reference is handled before include.
        /// </summary>
        private void m_dataGridViewFiles_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
            if (m_ChangeUIOnly) {
                return;
            }

            // Committing at once makes a checkbox click raise CellValueChanged now rather than
            // when the cell loses focus. That handler sets the flags processed below. Mono never
            // raises CurrentCellDirtyStateChanged, so CellContentClick also runs this handler.
            m_dataGridViewFiles.CommitEdit(DataGridViewDataErrorContexts.Commit);
            if (m_referenceChanged) {
                RefreshReferenceChanged(m_FileInfoTable);
                m_referenceChanged = false;
            }

            if (m_includeChanged) {
                RefreshDataStore();

                PopulateCellDataGrid(m_ActiveStatus, m_Sample_CellType_Size_Count, m_CommonLowGate, m_CommonHighGate);
                DisplayChart(m_ActiveStatus, m_Sample_CellType_Size_Count);
                m_includeChanged = false;

            }

            foreach (DataGridViewRow r in m_dataGridViewFiles.Rows) {
                // Assumes both checkbox cells hold bool values, as PopulateHistogramFileTable
                // writes them.
                SetFileListDataGridColor(r, (bool)r.Cells[(int)ColumnDatas.Include].Value, (bool)r.Cells[(int)ColumnDatas.Reference].Value);
            }
        }

        /// <summary>
        /// Set by CellValueChanged and cleared by CurrentCellDirtyStateChanged once the matching
        /// refresh has run.
        /// </summary>
        bool m_includeChanged = false;
        bool m_referenceChanged = false;
        /// <summary>
        /// Applies a checkbox edit to the file table and flags what needs redrawing. Include
        /// updates the file's flag, and excluding the reference sample also clears the reference.
        /// Ref sets or clears the reference and redraws the chart at once. Remove only enables the
        /// Remove button when any row is ticked.
        /// </summary>
        private void m_dataGridViewFiles_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            if (m_ChangeUIOnly) {
                return;
            }

            if (m_dataGridViewFiles.Columns.Contains(ColumnDatas.Include.ToString()) && e.ColumnIndex == (int)ColumnDatas.Include) {
                DataGridViewCell cell = m_dataGridViewFiles.Rows[e.RowIndex].Cells[e.ColumnIndex];
                bool include = (bool)cell.Value;
                cell = m_dataGridViewFiles.Rows[e.RowIndex].Cells[(int)ColumnDatas.SampleName];
                string sampleName = (string)cell.Value;
                if (m_FileInfoTable.Contains(sampleName)) {
                    m_FileInfoTable.Collection[sampleName].Include = include;
                }

                // An excluded sample cannot stay the reference, so the reference is dropped from
                // both the chart and the table.
                if (!include && m_FileInfoTable.Collection[sampleName].Reference) {
                    m_referenceChanged = true;

                    draggableBoxChart.Reference = string.Empty;
                    m_FileInfoTable.ClearReference();

                }

                // Recolors the row at once, before the full recolor in the dirty-state handler.
                DataGridViewRow row = m_dataGridViewFiles.Rows[e.RowIndex];
                bool selected = (bool)row.Cells[(int)ColumnDatas.Include].Value;
                foreach (DataGridViewCell c in row.Cells) {
                    if (!selected) {
                        c.Style.BackColor = Color.LightGray;
                    } else {
                        c.Style.BackColor = Color.White;
                    }
                }

                m_includeChanged = true;
            } else if (m_dataGridViewFiles.Columns.Contains(ColumnDatas.Reference.ToString()) && e.ColumnIndex == (int)ColumnDatas.Reference) {

                DataGridViewCell cell = m_dataGridViewFiles.Rows[e.RowIndex].Cells[e.ColumnIndex];
                bool reference = (bool)cell.Value;

                cell = m_dataGridViewFiles.Rows[e.RowIndex].Cells[(int)ColumnDatas.SampleName];
                string sampleName = (string)cell.Value;
                if (reference) {
                    draggableBoxChart.Reference = sampleName;
                    m_FileInfoTable.SetReference(sampleName);

                } else {
                    draggableBoxChart.Reference = string.Empty;
                    m_FileInfoTable.ClearReference();
                }

                DisplayChart(m_ActiveStatus, m_Sample_CellType_Size_Count);
                m_referenceChanged = true;
            } else if (m_dataGridViewFiles.Columns.Contains(ColumnDatas.Reference.ToString()) && e.ColumnIndex == (int)ColumnDatas.Remove) {

                // Scans all rows so that unticking one of several ticked rows leaves the button
                // enabled.
                bool remove = false;
                foreach (DataGridViewRow r in m_dataGridViewFiles.Rows) {
                    remove |= (bool)r.Cells[(int)ColumnDatas.Remove].Value;
                }

                m_RemoveButton.Enabled = remove;

            }

            // Remove ticks alone do not dirty the document; the removal itself does.
            if (m_referenceChanged || m_includeChanged)
                m_IsDataDirty = true;
        }

        /// <summary>
        /// Excluded rows are gray even if they are the reference; an included reference row is
        /// light blue; all others are white.
        /// </summary>
        private void SetFileListDataGridColor(DataGridViewRow r, bool inclued, bool reference) {

            Color rowColor = Color.White;
            if (!inclued) {
                rowColor = Color.LightGray;
            } else if (reference) {
                rowColor = Color.LightBlue;
            }

            foreach (DataGridViewCell c in r.Cells) {
                c.Style.BackColor = rowColor;
            }
        }

        /// <summary>
        /// Same coloring rule applied to every row, read from the grid's own checkbox values.
        /// </summary>
        private void SetFileListDataGridColor() {
            foreach (DataGridViewRow r in m_dataGridViewFiles.Rows) {
                Color rowColor = Color.White;
                if (!(bool)r.Cells[(int)ColumnDatas.Include].Value) {
                    rowColor = Color.LightGray;
                } else if ((bool)r.Cells[(int)ColumnDatas.Reference].Value) {
                    rowColor = Color.LightBlue;
                }

                foreach (DataGridViewCell c in r.Cells) {
                    c.Style.BackColor = rowColor;
                }
            }
        }

        /// <summary>
        /// Removes every file whose Remove box is ticked, identified by sample name, then rebinds
        /// and redraws. The list may be empty, in which case the table is unchanged and the
        /// document is not marked dirty.
        /// </summary>
        private void m_RemoveButton_Click(object sender, EventArgs e) {

            List<string> removeItemKeyList = new List<string>();

            foreach (DataGridViewRow r in m_dataGridViewFiles.Rows) {
                bool selected = (bool)r.Cells[(int)ColumnDatas.Remove].Value;
                if (selected) {
                    string fName = (string)r.Cells[(int)ColumnDatas.SampleName].Value;
                    removeItemKeyList.Add(fName);
                }
            }

            if (removeItemKeyList.Count > 0) {
                m_IsDataDirty = true;
            }

            m_FileInfoTable.RemoveCellHistogramFiles(removeItemKeyList);
            RefreshDataStore();
            RefreshUI();

            m_RemoveButton.Enabled = false;

        }

        /// <summary>
        /// Redraws all views from current state without rebinning; callers that change gates, the
        /// file set or inclusion call RefreshDataStore first. Common gates are pushed to the files
        /// first so the table shows gated values.
        /// </summary>
        public void RefreshUI() {

            m_ChangeUIOnly = true;

            if (!m_Gated) {
                m_FileInfoTable.SetCommonGates(m_CommonLowGate, m_CommonHighGate);
            }

            PopulateHistogramFileTable(m_dataGridViewFiles, m_ActiveStatus, m_FileInfoTable);

            PopulateCellDataGrid(m_ActiveStatus, m_Sample_CellType_Size_Count, m_CommonLowGate, m_CommonHighGate);
            // The chart's reference is set before it is redrawn so the reference sample is marked
            // in that same pass.
            draggableBoxChart.Reference = m_FileInfoTable.ReferenceSample;
            DisplayChart(m_ActiveStatus, m_Sample_CellType_Size_Count);

            m_CellSizeCountTableLabel.Text = String.Format("{0} Counts", new CellTypeDisplay(m_ActiveStatus));

            m_ChangeUIOnly = false;

            if (m_FileInfoTable.Count == 0)
                m_RemoveButton.Enabled = false;

        }
     
        /// <summary>
        /// A radio group raises CheckedChanged on both the button losing and the button gaining the
        /// check; only the newly checked one acts. Its Tag string is parsed as the integer value of
        /// the population enum.
        /// </summary>
        private void RadioButtonCellTypes_CheckedChanged(object sender, EventArgs e) {

            if (m_ChangeUIOnly) {
                return;
            }

            RadioButton radioButton = (RadioButton)sender;
            if (radioButton.Checked && radioButton.Tag != null) {
                m_ActiveStatus = (PriviNor.CellCount.CellLivingStatus)( int.Parse(radioButton.Tag as string) );

                RefreshUI();

                m_IsDataDirty = true;
            }
        }

        /// <summary>
        /// Ticking the box switches to common gates. The bins depend on the gates, so the store is
        /// rebuilt before redrawing.
        /// </summary>
        private void m_CommonGatingCheckBox_CheckedChanged(object sender, EventArgs e) {
            if (m_ChangeUIOnly) {
                return;
            }
            m_Gated = !m_CommonGatingCheckBox.Checked;
            RefreshDataStore();
            RefreshUI();

            m_IsDataDirty = true;
        }
        /// <summary>
        /// A new document has no chosen name yet, so Save falls through to Save As.
        /// </summary>
        private void m_SaveToolStripButton_Click(object sender, EventArgs e) {

            bool fSaveAs = false;

            if (this.NewDatafile) {
                fSaveAs = true;
            }

            PriviNor.Common.Results rc = SavingDataFile(fSaveAs);
            if (rc.IsFailed()) {
                if (!string.IsNullOrEmpty(rc.Message)) {
                    MessageBox.Show(rc.Message, TC10_Image_Analyzer.Properties.Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            } else {
                // After any successful save the document is no longer new, so later saves go
                // straight to its file.
                this.NewDatafile = false;
            }
        }
        private void m_SaveAsToolStripButton_Click(object sender, EventArgs e) {
            PriviNor.Common.Results rc = SavingDataFile(true);
            if (rc.IsFailed()) {
                if (!string.IsNullOrEmpty(rc.Message)) {
                    MessageBox.Show(rc.Message, TC10_Image_Analyzer.Properties.Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            } else {
                this.NewDatafile = false;
            }
        }
        /// <summary>
        /// Only a user close prompts, and only for a dirty or new document. Yes saves, using Save
        /// As for a new document, and keeps the form open if saving fails. Cancel keeps it open. No
        /// closes without saving.
        /// </summary>
        private void FormCompareHistograms_FormClosing(object sender, FormClosingEventArgs e) {
            if (e.CloseReason == CloseReason.UserClosing) {
                if (m_IsDataDirty || this.NewDatafile) {
                    DialogResult result = MessageBox.Show(String.Format(TC10_Image_Analyzer.Properties.Resources.SaveChange, m_fileName),
                        TC10_Image_Analyzer.Properties.Resources.ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes) {
                        PriviNor.Common.Results rc = SavingDataFile(this.NewDatafile);
                        if (rc.IsFailed()) {
                            if (!string.IsNullOrEmpty(rc.Message)) {
                                MessageBox.Show(rc.Message, TC10_Image_Analyzer.Properties.Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }

                            e.Cancel = true;
                        } else {
                            e.Cancel = false;
                        }
                    } else if (result == DialogResult.Cancel) {
                        e.Cancel = true;
                    }
                }
            }

            if (e.Cancel == true) {
                return;
            }

            // Restored first so the saved size and position are those of a normal window, not of a
            // minimized one.
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;
            TC10_Image_Analyzer.Properties.Settings.Default.HistogramAnalysisSize = this.Size;
            TC10_Image_Analyzer.Properties.Settings.Default.HistogramAnalysisLocation = this.Location;
            TC10_Image_Analyzer.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Frees the last report chart bitmap and tells the parent this document's name is closed.
        /// </summary>
        private void FormCompareHistograms_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_ReportChartImage != null) {
                m_ReportChartImage.Dispose();
                m_ReportChartImage = null;
            }
            ((TC10_Image_Analyzer.MDIParent)m_MainApplicationForm).MdiChildFormClosed(m_fileName);
        } 

        /// <summary>
        /// Accepts several files; the parent does the loading and calls back into this form, and
        /// the document is marked dirty once the dialog is confirmed.
        /// </summary>
        private void openToolStripButton_Click(object sender, EventArgs e) {
            using (OpenFileDialog openFileDialog = new OpenFileDialog()) {
                openFileDialog.Filter = TC10_Image_Analyzer.Properties.Resources.JPGFileFilter;
                openFileDialog.Title = string.Format("Add {0}", TC10_Image_Analyzer.Properties.Resources.TC20ImageFiles);

                openFileDialog.Multiselect = true;
                DialogResult dr = openFileDialog.ShowDialog();
                if (dr == DialogResult.OK) {
                    ((TC10_Image_Analyzer.MDIParent)m_MainApplicationForm).CompareHistogramsLoadingFiles(this, openFileDialog.FileNames, true);
                    m_IsDataDirty = true;
                }
            }
        }

        /// <summary>
        /// Builds a path with an optional numbered suffix: count 0 gives "name.ext", count 2 gives
        /// "name(2).ext", both inside dir.
        /// </summary>
        private string GetFileNameNumber(string dir, string imageTempName, int count, string fileExt) {
            string countString = count > 0 ? string.Format("({0})", count) : string.Empty;
            string fileName = Path.Combine(dir, string.Format("{0}{1}{2}", imageTempName, countString, fileExt));

            return fileName;
        }

        /// <summary>
        /// Renders the chart to a new bitmap kept in m_ReportChartImage, disposing the previous one
        /// first. That bitmap is freed on the next call, on FormClosed or in Dispose. The file grid
        /// is copied without its Remove column, and the notes record the population, the gate mode
        /// and, in common mode only, both gate values.
        /// </summary>
        private TC10_Image_Analyzer.Report.IReportData GetReportData() {

            Size sizeChart = new Size(6, 4);
            if (m_ReportChartImage != null) {
                m_ReportChartImage.Dispose();
                m_ReportChartImage = null;
            }

            m_ReportChartImage = draggableBoxChart.GetReportData(sizeChart, 300.0F);

            TC10_Image_Analyzer.Report.ComparativeReportData reportData = null;

            List<int> ignoreColumList = new List<int>();
            ignoreColumList.Add((int)ColumnDatas.Remove);
            List<List<string>> reportTableData = TC10_Image_Analyzer.SolranexUIUtil.GetTableOutput(m_dataGridViewFiles, ignoreColumList);
            List<List<string>> reportCountGridData = TC10_Image_Analyzer.SolranexUIUtil.GetTableOutput(m_dataGridViewCellData);

            List<string> reportNotes = new List<string>();
            reportNotes.Add(string.Format("Cell population: {0}", new PriviNor.CellCount.CellLivingStatusExt(m_ActiveStatus)));
            reportNotes.Add(string.Format("{0} {1}", TC10_Image_Analyzer.Properties.Resources.ApplyGatesToAll, !m_Gated ? "On" : "Off"));
            if (!m_Gated) {
                // Placeholders: low-gate label, low value, high-gate label, unit, high value; so
                // gates 5 and 40 read as "<low label>: 5<unit>, <high label>: 40<unit>".
                reportNotes.Add(string.Format("{0}: {1}{3}, {2}: {4}{3}",
                    TC10_Image_Analyzer.Properties.Resources.LowGate, m_CommonLowGate,
                    TC10_Image_Analyzer.Properties.Resources.HighGate, TC10_Image_Analyzer.Properties.Resources.Micrometer,
                    m_CommonHighGate));
            }

            reportData = new TC10_Image_Analyzer.Report.ComparativeReportData(
                TC10_Image_Analyzer.Properties.Resources.ReportTitleAppName,
                TC10_Image_Analyzer.Properties.Resources.ReportSubtitleComparative,
                null, m_fileName, DateTime.Now, reportTableData, m_ReportChartImage, reportCountGridData,
                string.Format("{0} Counts", new CellTypeDisplay(m_ActiveStatus)), reportNotes);

            return reportData;

        }
        /// <summary>
        /// Writes the PDF beside the document with its extension changed to .pdf, then opens it
        /// with the system's default handler. Any error, including a failed open, is shown in a
        /// message box.
        /// </summary>
        private void m_ReportToolStripButton_Click(object sender, EventArgs e) {
            try {
                ComparativeReportEngine report = new ComparativeReportEngine();
                string reportName = Path.ChangeExtension(m_fileName, ".pdf");

                report.CreateReport(GetReportData(), reportName, true);

                System.Diagnostics.Process.Start(reportName);
            } catch (Exception exception) {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Forwards to the parent window's help command.
        /// </summary>
        private void helpToolStripButton_Click(object sender, EventArgs e) {
            ((TC10_Image_Analyzer.MDIParent)m_MainApplicationForm).HelpContentsToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Any file list dropped on the form goes to the parent for loading, as the Add button
        /// does; errors are shown over this form.
        /// </summary>
        private void FormCompareHistograms_DragDrop(object sender, DragEventArgs e) {
            try {
                ((TC10_Image_Analyzer.MDIParent)m_MainApplicationForm).CompareHistogramsLoadingFiles(this, (string[])e.Data.GetData(DataFormats.FileDrop), true);
            } catch (Exception exception) {
                MessageBox.Show(this, exception.Message);
            }
        }

        /// <summary>
        /// Only file drops show the copy cursor; anything else is refused.
        /// </summary>
        private void FormCompareHistograms_DragEnter(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false)) {
                e.Effect = DragDropEffects.Copy;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }
        /// <summary>
        /// Shared by both context-menu items; the item's Tag picks CSV export or clipboard copy,
        /// and the menu's SourceControl tells which grid was right-clicked. Tables of fewer than
        /// two rows are not exported. The clipboard text is tab-separated, and the file grid is
        /// exported without its Include and Remove columns.
        /// </summary>
        private void ToolStripMenuItemExport_Click(object sender, EventArgs e) {
            ToolStripMenuItem tsmenuItem = (ToolStripMenuItem)sender;
            if (tsmenuItem.Tag != null) {
                ContextMenuStrip csMenuStrip = tsmenuItem.Owner as ContextMenuStrip;
                List<List<string>> dataTable;
                if (csMenuStrip.SourceControl == m_dataGridViewCellData) {
                    dataTable = TC10_Image_Analyzer.SolranexUIUtil.GetTableOutput(m_dataGridViewCellData);
                    if (dataTable.Count < 2) {
                        return;
                    }
                    switch (tsmenuItem.Tag as string) {
                        case "excel":
                            TC10_Image_Analyzer.SolranexUIUtil.ExportDataGridCSV(dataTable, m_fileName);
                            break;

                        case "clipboard":
                            Clipboard.SetText(TC10_Image_Analyzer.SolranexUIUtil.ExportDataGridCSVString(dataTable, '\t'));
                            break;

                        default:
                            break;
                    }
                } else if (csMenuStrip.SourceControl == m_dataGridViewFiles) {
                    List<int> ignorColumList = new List<int>();
                    ignorColumList.Add((int)ColumnDatas.Include);
                    ignorColumList.Add((int)ColumnDatas.Remove);
                    dataTable = TC10_Image_Analyzer.SolranexUIUtil.GetTableOutput(m_dataGridViewFiles, ignorColumList);

                    if (dataTable.Count < 2) {
                        return;
                    }
                    switch (tsmenuItem.Tag as string) {
                        case "excel":
                            TC10_Image_Analyzer.SolranexUIUtil.ExportDataGridCSV(dataTable, m_fileName);
                            break;

                        case "clipboard":
                            Clipboard.SetText(TC10_Image_Analyzer.SolranexUIUtil.ExportDataGridCSVString(dataTable, '\t'));
                            break;

                        default:
                            break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The integer values double as column indexes in the file grid. Reordering them reorders
        /// the grid's columns.
        /// </summary>
        public enum ColumnDatas : int {
            Include = 0,
            Reference,
            SampleName,
            AverageSize,
            SizeChange,
            Concentration,
            ConcentrationChange,
            TimeStamp,
            FileName,
            /// <summary>
            /// Last column; left out of reports and exports, and reset to unticked on every rebuild
            /// of the file grid.
            /// </summary>
            Remove
        };

        /// <summary>
        /// Turns a ColumnDatas value into its header text, which InitializeFileTableHeaders writes
        /// into the grid.
        /// </summary>
        public class ColumnDatasExt {
            public FormCompareHistograms.ColumnDatas Column {
                get { return _columnDatas; }
                set { _columnDatas = value; }
            }

            public string DisplayName {
                get { return ToString(); }
            }

            private FormCompareHistograms.ColumnDatas _columnDatas;

            public ColumnDatasExt( FormCompareHistograms.ColumnDatas column ) { _columnDatas = column; }
            /// <summary>
            /// Leaves the column at the enum's default value, Include.
            /// </summary>
            public ColumnDatasExt() { }

            /// <summary>
            /// Any value without a case returns an empty string, which would give that column a
            /// blank header.
            /// </summary>
            public override string ToString() {
                string columnText = "";

                switch (_columnDatas) {
                    case FormCompareHistograms.ColumnDatas.Include:
                        columnText = "Include";
                        break;

                    case FormCompareHistograms.ColumnDatas.AverageSize:
                        columnText = string.Format("Avg Cell Diameter ({0})", TC10_Image_Analyzer.Properties.Resources.Micrometer);
                        break;

                    case FormCompareHistograms.ColumnDatas.ConcentrationChange:
                        columnText = "Concentration Change(%)";
                        break;

                    case FormCompareHistograms.ColumnDatas.Concentration:
                        columnText = "Concentration";
                        break;

                    case FormCompareHistograms.ColumnDatas.FileName:
                        columnText = "File Name";
                        break;

                    case FormCompareHistograms.ColumnDatas.TimeStamp:
                        columnText = "Acquisition Time";
                        break;

                    case FormCompareHistograms.ColumnDatas.Reference:
                        columnText = "Ref";
                        break;

                    case FormCompareHistograms.ColumnDatas.SizeChange:
                        columnText = "Cell Diameter Change(%)";
                        break;

                    case FormCompareHistograms.ColumnDatas.SampleName:
                        columnText = "Sample Name";
                        break;

                    case FormCompareHistograms.ColumnDatas.Remove:
                        columnText = "Remove";
                        break;

                    default:
                        break;
                }

                return columnText;
            }
        };

        /// <summary>
        /// Set by the creator for a document not yet saved. It widens common gates in LoadImage,
        /// picks an untitled name in Shown and forces Save As; it is cleared after the first
        /// successful save.
        /// </summary>
        bool m_NewDatafile = false;
        public bool NewDatafile {
            get { return m_NewDatafile; }
            set { m_NewDatafile = value; }
        }

        /// <summary>
        /// Full path of the document; the parent is told of changes to it through
        /// OpenFileshouseKeeping and on close.
        /// </summary>
        public string FileName {
            get { return m_fileName; }
            set { m_fileName = value; }
        }

        /// <summary>
        /// True for per-file gates and false for common gates; set before Shown so the checkbox
        /// starts in the matching state.
        /// </summary>
        public bool Gated {
            get { return m_Gated; }
            set { m_Gated = value; }
        }

        /// <summary>
        /// Explicit interface member that forwards to the form's own Close, so closing goes through
        /// FormClosing and its save prompt.
        /// </summary>
        void ISavableDocument.Close() {
            this.Close();
        }

        /// <summary>
        /// Forwards to the form's own validation of its child controls.
        /// </summary>
        bool ISavableDocument.Validate() {
            return this.Validate();
        }

    }
}
