namespace TC10_Image_Analyzer {
    partial class FormCompareHistograms {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (m_ReportChartImage != null) {
                m_ReportChartImage.Dispose();
                m_ReportChartImage = null;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCompareHistograms));
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.AddFileToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_SaveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_SaveAsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_ReportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.GridContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemExportCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_groupBoxTraces = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_checkBoxLive = new System.Windows.Forms.RadioButton();
            this.m_checkBoxTotalCells = new System.Windows.Forms.RadioButton();
            this.m_checkBoxDeadCells = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_radioButtonTimeCourse = new System.Windows.Forms.RadioButton();
            this.m_radioButtonCompareToReference = new System.Windows.Forms.RadioButton();
            this.m_CommonGatingCheckBox = new System.Windows.Forms.CheckBox();
            this.m_RemoveButton = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_dataGridViewFiles = new System.Windows.Forms.DataGridView();
            this.ColumnSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnReferenceCell = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMeanSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SizeChange = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Concentration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.draggableBoxChart = new TC10_Image_Analyzer.DraggableBoxChart();
            this.m_dataGridViewCellData = new System.Windows.Forms.DataGridView();
            this.ColumnDiameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnTotalCells = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLiveCells = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDeadCells = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_CellSizeCountTableLabel = new System.Windows.Forms.Label();
            this.m_toolStrip.SuspendLayout();
            this.GridContextMenuStrip.SuspendLayout();
            this.m_groupBoxTraces.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewCellData)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddFileToolStripButton,
            this.m_SaveToolStripButton,
            this.m_SaveAsToolStripButton,
            this.m_ReportToolStripButton});
            this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.Size = new System.Drawing.Size(990, 31);
            this.m_toolStrip.TabIndex = 1;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // AddFileToolStripButton
            // 
            this.AddFileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddFileToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("AddFileToolStripButton.Image")));
            this.AddFileToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AddFileToolStripButton.Name = "AddFileToolStripButton";
            this.AddFileToolStripButton.Size = new System.Drawing.Size(28, 28);
            this.AddFileToolStripButton.Text = "Add";
            this.AddFileToolStripButton.Click += new System.EventHandler(this.openToolStripButton_Click);
            // 
            // m_SaveToolStripButton
            // 
            this.m_SaveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_SaveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_SaveToolStripButton.Image")));
            this.m_SaveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_SaveToolStripButton.Name = "m_SaveToolStripButton";
            this.m_SaveToolStripButton.Size = new System.Drawing.Size(28, 28);
            this.m_SaveToolStripButton.Text = "Save";
            this.m_SaveToolStripButton.Click += new System.EventHandler(this.m_SaveToolStripButton_Click);
            // 
            // m_SaveAsToolStripButton
            // 
            this.m_SaveAsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_SaveAsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_SaveAsToolStripButton.Image")));
            this.m_SaveAsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_SaveAsToolStripButton.Name = "m_SaveAsToolStripButton";
            this.m_SaveAsToolStripButton.Size = new System.Drawing.Size(28, 28);
            this.m_SaveAsToolStripButton.Text = "Save As";
            this.m_SaveAsToolStripButton.Click += new System.EventHandler(this.m_SaveAsToolStripButton_Click);
            // 
            // m_ReportToolStripButton
            // 
            this.m_ReportToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ReportToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_ReportToolStripButton.Image")));
            this.m_ReportToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ReportToolStripButton.Name = "m_ReportToolStripButton";
            this.m_ReportToolStripButton.Size = new System.Drawing.Size(28, 28);
            this.m_ReportToolStripButton.Text = "Report";
            this.m_ReportToolStripButton.Click += new System.EventHandler(this.m_ReportToolStripButton_Click);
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
            this.ToolStripMenuItemExportCSV.Click += new System.EventHandler(this.ToolStripMenuItemExport_Click);
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.copyToClipboardToolStripMenuItem.Tag = "clipboard";
            this.copyToClipboardToolStripMenuItem.Text = "Copy to Clipboard";
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItemExport_Click);
            // 
            // m_groupBoxTraces
            // 
            this.m_groupBoxTraces.Controls.Add(this.tableLayoutPanel1);
            this.m_groupBoxTraces.Location = new System.Drawing.Point(3, 3);
            this.m_groupBoxTraces.Name = "m_groupBoxTraces";
            this.m_groupBoxTraces.Size = new System.Drawing.Size(285, 44);
            this.m_groupBoxTraces.TabIndex = 8;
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
            this.tableLayoutPanel1.Size = new System.Drawing.Size(279, 25);
            this.tableLayoutPanel1.TabIndex = 4;
            this.tableLayoutPanel1.Tag = "2";
            // 
            // m_checkBoxLive
            // 
            this.m_checkBoxLive.AutoSize = true;
            this.m_checkBoxLive.Location = new System.Drawing.Point(96, 3);
            this.m_checkBoxLive.Name = "m_checkBoxLive";
            this.m_checkBoxLive.Size = new System.Drawing.Size(48, 17);
            this.m_checkBoxLive.TabIndex = 7;
            this.m_checkBoxLive.Tag = "2";
            this.m_checkBoxLive.Text = "Live ";
            this.m_checkBoxLive.UseVisualStyleBackColor = true;
            this.m_checkBoxLive.CheckedChanged += new System.EventHandler(this.RadioButtonCellTypes_CheckedChanged);
            // 
            // m_checkBoxTotalCells
            // 
            this.m_checkBoxTotalCells.AutoSize = true;
            this.m_checkBoxTotalCells.Checked = true;
            this.m_checkBoxTotalCells.Location = new System.Drawing.Point(3, 3);
            this.m_checkBoxTotalCells.Name = "m_checkBoxTotalCells";
            this.m_checkBoxTotalCells.Size = new System.Drawing.Size(49, 17);
            this.m_checkBoxTotalCells.TabIndex = 2;
            this.m_checkBoxTotalCells.TabStop = true;
            this.m_checkBoxTotalCells.Tag = "14";
            this.m_checkBoxTotalCells.Text = "Total";
            this.m_checkBoxTotalCells.UseVisualStyleBackColor = true;
            this.m_checkBoxTotalCells.CheckedChanged += new System.EventHandler(this.RadioButtonCellTypes_CheckedChanged);
            // 
            // m_checkBoxDeadCells
            // 
            this.m_checkBoxDeadCells.AutoSize = true;
            this.m_checkBoxDeadCells.Location = new System.Drawing.Point(188, 3);
            this.m_checkBoxDeadCells.Name = "m_checkBoxDeadCells";
            this.m_checkBoxDeadCells.Size = new System.Drawing.Size(51, 17);
            this.m_checkBoxDeadCells.TabIndex = 1;
            this.m_checkBoxDeadCells.Tag = "4";
            this.m_checkBoxDeadCells.Text = "Dead";
            this.m_checkBoxDeadCells.UseVisualStyleBackColor = true;
            this.m_checkBoxDeadCells.CheckedChanged += new System.EventHandler(this.RadioButtonCellTypes_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_radioButtonTimeCourse);
            this.groupBox1.Controls.Add(this.m_radioButtonCompareToReference);
            this.groupBox1.Location = new System.Drawing.Point(470, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(135, 44);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            // 
            // m_radioButtonTimeCourse
            // 
            this.m_radioButtonTimeCourse.AutoSize = true;
            this.m_radioButtonTimeCourse.Checked = true;
            this.m_radioButtonTimeCourse.Location = new System.Drawing.Point(24, 21);
            this.m_radioButtonTimeCourse.Name = "m_radioButtonTimeCourse";
            this.m_radioButtonTimeCourse.Size = new System.Drawing.Size(84, 17);
            this.m_radioButtonTimeCourse.TabIndex = 1;
            this.m_radioButtonTimeCourse.TabStop = true;
            this.m_radioButtonTimeCourse.Text = "Time Course";
            this.m_radioButtonTimeCourse.UseVisualStyleBackColor = true;
            this.m_radioButtonTimeCourse.CheckedChanged += new System.EventHandler(this.radioButtonTimeCourse_CheckedChanged);
            // 
            // m_radioButtonCompareToReference
            // 
            this.m_radioButtonCompareToReference.AutoSize = true;
            this.m_radioButtonCompareToReference.Location = new System.Drawing.Point(47, 15);
            this.m_radioButtonCompareToReference.Name = "m_radioButtonCompareToReference";
            this.m_radioButtonCompareToReference.Size = new System.Drawing.Size(132, 17);
            this.m_radioButtonCompareToReference.TabIndex = 0;
            this.m_radioButtonCompareToReference.Text = "Compare to Reference";
            this.m_radioButtonCompareToReference.UseVisualStyleBackColor = true;
            // 
            // m_CommonGatingCheckBox
            // 
            this.m_CommonGatingCheckBox.AutoSize = true;
            this.m_CommonGatingCheckBox.Location = new System.Drawing.Point(360, 22);
            this.m_CommonGatingCheckBox.Name = "m_CommonGatingCheckBox";
            this.m_CommonGatingCheckBox.Size = new System.Drawing.Size(152, 17);
            this.m_CommonGatingCheckBox.TabIndex = 17;
            this.m_CommonGatingCheckBox.Text = "Apply Gates to All Samples";
            this.m_CommonGatingCheckBox.UseVisualStyleBackColor = true;
            this.m_CommonGatingCheckBox.CheckedChanged += new System.EventHandler(this.m_CommonGatingCheckBox_CheckedChanged);
            // 
            // m_RemoveButton
            // 
            this.m_RemoveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RemoveButton.Enabled = false;
            this.m_RemoveButton.Location = new System.Drawing.Point(872, 19);
            this.m_RemoveButton.Name = "m_RemoveButton";
            this.m_RemoveButton.Size = new System.Drawing.Size(106, 23);
            this.m_RemoveButton.TabIndex = 18;
            this.m_RemoveButton.Text = "Apply Remove";
            this.m_RemoveButton.UseVisualStyleBackColor = true;
            this.m_RemoveButton.Click += new System.EventHandler(this.m_RemoveButton_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.m_groupBoxTraces);
            this.panel2.Controls.Add(this.m_CommonGatingCheckBox);
            this.panel2.Controls.Add(this.m_RemoveButton);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 31);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(990, 54);
            this.panel2.TabIndex = 19;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 85);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.m_dataGridViewFiles);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer1);
            this.splitContainer2.Size = new System.Drawing.Size(990, 600);
            this.splitContainer2.SplitterDistance = 200;
            this.splitContainer2.TabIndex = 20;
            // 
            // m_dataGridViewFiles
            // 
            this.m_dataGridViewFiles.AllowUserToAddRows = false;
            this.m_dataGridViewFiles.AllowUserToResizeColumns = false;
            this.m_dataGridViewFiles.AllowUserToResizeRows = false;
            this.m_dataGridViewFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridViewFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnSelect,
            this.ColumnReferenceCell,
            this.ColumnName,
            this.ColumnMeanSize,
            this.SizeChange,
            this.Concentration,
            this.ColumnFileName});
            this.m_dataGridViewFiles.ContextMenuStrip = this.GridContextMenuStrip;
            this.m_dataGridViewFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dataGridViewFiles.Location = new System.Drawing.Point(0, 0);
            this.m_dataGridViewFiles.Name = "m_dataGridViewFiles";
            this.m_dataGridViewFiles.RowHeadersVisible = false;
            this.m_dataGridViewFiles.Size = new System.Drawing.Size(990, 200);
            this.m_dataGridViewFiles.TabIndex = 11;
            this.m_dataGridViewFiles.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.m_dataGridViewFiles_CellFormatting);
            this.m_dataGridViewFiles.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dataGridViewFiles_CellValueChanged);
            this.m_dataGridViewFiles.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_dataGridViewFiles_CurrentCellDirtyStateChanged);
            this.m_dataGridViewFiles.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dataGridViewFiles_CurrentCellDirtyStateChanged);
            // 
            // ColumnSelect
            // 
            this.ColumnSelect.HeaderText = "Include";
            this.ColumnSelect.Name = "ColumnSelect";
            this.ColumnSelect.Width = 50;
            // 
            // ColumnReferenceCell
            // 
            this.ColumnReferenceCell.HeaderText = "Ref";
            this.ColumnReferenceCell.Name = "ColumnReferenceCell";
            this.ColumnReferenceCell.Width = 50;
            // 
            // ColumnName
            // 
            this.ColumnName.HeaderText = "Sample Name";
            this.ColumnName.Name = "ColumnName";
            // 
            // ColumnMeanSize
            // 
            this.ColumnMeanSize.HeaderText = "Average Size";
            this.ColumnMeanSize.Name = "ColumnMeanSize";
            this.ColumnMeanSize.ReadOnly = true;
            // 
            // SizeChange
            // 
            this.SizeChange.HeaderText = "Size Change";
            this.SizeChange.Name = "SizeChange";
            this.SizeChange.ReadOnly = true;
            // 
            // Concentration
            // 
            this.Concentration.HeaderText = "Concentration Change";
            this.Concentration.Name = "Concentration";
            this.Concentration.Width = 200;
            // 
            // ColumnFileName
            // 
            this.ColumnFileName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnFileName.HeaderText = "File Name";
            this.ColumnFileName.Name = "ColumnFileName";
            this.ColumnFileName.ReadOnly = true;
            this.ColumnFileName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnFileName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.draggableBoxChart);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_dataGridViewCellData);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new System.Drawing.Size(990, 396);
            this.splitContainer1.SplitterDistance = 485;
            this.splitContainer1.TabIndex = 14;
            // 
            // draggableBoxChart
            // 
            this.draggableBoxChart.AllowBarDrag = true;
            this.draggableBoxChart.AxisXLabel = "X Axis";
            this.draggableBoxChart.AxisYLabel = "Y Axis";
            this.draggableBoxChart.ChartTitle = "Title";
            this.draggableBoxChart.ChartTitleHasBeenManuallySet = false;
            this.draggableBoxChart.CustomContextMenuStyle = PriviNor.CustomControls.ThirdParty.PriviNorMaximizeGraph.CustomContextMenuStyles.ContextMenu;
            this.draggableBoxChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.draggableBoxChart.DoRightClickDragBoxing = false;
            this.draggableBoxChart.EndGateMax = 0D;
            this.draggableBoxChart.EndGateSize = 0D;
            this.draggableBoxChart.Gated = true;
            this.draggableBoxChart.Location = new System.Drawing.Point(0, 0);
            this.draggableBoxChart.ManuallySetChartTitle = "";
            this.draggableBoxChart.MaxXAxis = 2.157231761834779E+307D;
            this.draggableBoxChart.MaxYAxis = 2.157231761834779E+307D;
            this.draggableBoxChart.MinXAxis = 1.4381545078898525E+307D;
            this.draggableBoxChart.MinYAxis = 1.4381545078898525E+307D;
            this.draggableBoxChart.Name = "draggableBoxChart";
            this.draggableBoxChart.Reference = "";
            this.draggableBoxChart.ShowBarToolTips = false;
            this.draggableBoxChart.ShowContextMenu = true;
            this.draggableBoxChart.ShowCustomMenuItems = true;
            this.draggableBoxChart.ShowLegend = true;
            this.draggableBoxChart.Size = new System.Drawing.Size(485, 396);
            this.draggableBoxChart.StartGateMin = 0D;
            this.draggableBoxChart.StartGateSize = 0D;
            this.draggableBoxChart.TabIndex = 0;
            this.draggableBoxChart.XAxisAutoScaleMax = true;
            this.draggableBoxChart.XAxisAutoScaleMin = true;
            this.draggableBoxChart.XAxisScaleMaxGrace = 0.05D;
            this.draggableBoxChart.XAxisScaleMinGrace = 0.05D;
            this.draggableBoxChart.XLogarithmic = false;
            this.draggableBoxChart.YAxisAutoScaleMax = true;
            this.draggableBoxChart.YAxisAutoScaleMin = true;
            this.draggableBoxChart.YAxisScaleMaxGrace = 0.05D;
            this.draggableBoxChart.YAxisScaleMinGrace = 0.05D;
            this.draggableBoxChart.YLogarithmic = false;
            this.draggableBoxChart.ZoomEnable = true;
            this.draggableBoxChart.GateSizeChanged += new TC10_Image_Analyzer.GateSizeChangedEvent(this.draggableBoxChart_GateSizeChanged);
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
            this.m_dataGridViewCellData.Location = new System.Drawing.Point(0, 33);
            this.m_dataGridViewCellData.Name = "m_dataGridViewCellData";
            this.m_dataGridViewCellData.ReadOnly = true;
            this.m_dataGridViewCellData.RowHeadersVisible = false;
            this.m_dataGridViewCellData.Size = new System.Drawing.Size(501, 363);
            this.m_dataGridViewCellData.TabIndex = 10;
            this.m_dataGridViewCellData.Resize += new System.EventHandler(this.m_dataGridViewCellData_SizeChanged);
            // 
            // ColumnDiameter
            // 
            this.ColumnDiameter.HeaderText = "Diameter";
            this.ColumnDiameter.Name = "ColumnDiameter";
            this.ColumnDiameter.ReadOnly = true;
            // 
            // ColumnTotalCells
            // 
            this.ColumnTotalCells.HeaderText = "Total";
            this.ColumnTotalCells.Name = "ColumnTotalCells";
            this.ColumnTotalCells.ReadOnly = true;
            // 
            // ColumnLiveCells
            // 
            this.ColumnLiveCells.HeaderText = "Live";
            this.ColumnLiveCells.Name = "ColumnLiveCells";
            this.ColumnLiveCells.ReadOnly = true;
            // 
            // ColumnDeadCells
            // 
            this.ColumnDeadCells.HeaderText = "Dead";
            this.ColumnDeadCells.Name = "ColumnDeadCells";
            this.ColumnDeadCells.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_CellSizeCountTableLabel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(501, 33);
            this.panel1.TabIndex = 11;
            // 
            // m_CellSizeCountTableLabel
            // 
            this.m_CellSizeCountTableLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_CellSizeCountTableLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_CellSizeCountTableLabel.Location = new System.Drawing.Point(0, 0);
            this.m_CellSizeCountTableLabel.Name = "m_CellSizeCountTableLabel";
            this.m_CellSizeCountTableLabel.Size = new System.Drawing.Size(501, 33);
            this.m_CellSizeCountTableLabel.TabIndex = 0;
            this.m_CellSizeCountTableLabel.Text = "label1";
            this.m_CellSizeCountTableLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormCompareHistograms
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(990, 685);
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.m_toolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormCompareHistograms";
            this.Text = "Compare Histograms";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCompareHistograms_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormCompareHistograms_FormClosed);
            this.Load += new System.EventHandler(this.FormCompareHistograms_Load);
            this.Shown += new System.EventHandler(this.FormCompareHistograms_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FormCompareHistograms_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FormCompareHistograms_DragEnter);
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.GridContextMenuStrip.ResumeLayout(false);
            this.m_groupBoxTraces.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewFiles)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridViewCellData)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

		private System.Drawing.Bitmap m_ReportChartImage;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ToolStrip m_toolStrip;
    private System.Windows.Forms.ToolStripButton AddFileToolStripButton;
    private System.Windows.Forms.GroupBox m_groupBoxTraces;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton m_radioButtonTimeCourse;
    private System.Windows.Forms.RadioButton m_radioButtonCompareToReference;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.RadioButton m_checkBoxLive;
    private System.Windows.Forms.RadioButton m_checkBoxTotalCells;
    private System.Windows.Forms.RadioButton m_checkBoxDeadCells;
    private System.Windows.Forms.ToolStripButton m_ReportToolStripButton;
    private System.Windows.Forms.CheckBox m_CommonGatingCheckBox;
    private System.Windows.Forms.Button m_RemoveButton;
    private System.Windows.Forms.ToolStripButton m_SaveToolStripButton;
    private System.Windows.Forms.ToolStripButton m_SaveAsToolStripButton;
    private System.Windows.Forms.ContextMenuStrip GridContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemExportCSV;
    private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.SplitContainer splitContainer2;
    public System.Windows.Forms.DataGridView m_dataGridViewFiles;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private DraggableBoxChart draggableBoxChart;
    private System.Windows.Forms.DataGridView m_dataGridViewCellData;
    private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnSelect;
    private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnReferenceCell;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMeanSize;
    private System.Windows.Forms.DataGridViewTextBoxColumn SizeChange;
    private System.Windows.Forms.DataGridViewTextBoxColumn Concentration;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFileName;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDiameter;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTotalCells;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLiveCells;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDeadCells;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label m_CellSizeCountTableLabel;
}
}
