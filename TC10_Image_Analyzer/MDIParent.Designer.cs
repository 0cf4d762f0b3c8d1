namespace TC10_Image_Analyzer
{
    partial class MDIParent
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDIParent));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.compareHistogramsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openCompareHistomgramsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.recentFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ToolStripMenuItemWindows = new System.Windows.Forms.ToolStripMenuItem();
            this.sampleFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.dynamicSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TrialVersionToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.NewComparativeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_LogoToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_openFileDialogSolranexFiles = new System.Windows.Forms.OpenFileDialog();
            this.m_openFileDialogCompareHistograms = new System.Windows.Forms.OpenFileDialog();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.m_ToolStripMenuItemWindows,
            this.helpMenu,
            this.TrialVersionToolStripTextBox});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.MdiWindowListItem = this.m_ToolStripMenuItemWindows;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1024, 27);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "MenuStrip";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.compareHistogramsToolStripMenuItem,
            this.openToolStripMenuItem,
            this.openCompareHistomgramsToolStripMenuItem,
            this.toolStripSeparator3,
            this.recentFilesToolStripMenuItem,
            this.toolStripSeparator5,
            this.exitToolStripMenuItem});
            this.fileMenu.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(37, 23);
            this.fileMenu.Text = "&File";
            // 
            // compareHistogramsToolStripMenuItem
            // 
            this.compareHistogramsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("compareHistogramsToolStripMenuItem.Image")));
            this.compareHistogramsToolStripMenuItem.Name = "compareHistogramsToolStripMenuItem";
            this.compareHistogramsToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.compareHistogramsToolStripMenuItem.Text = "&New Comparative Analysis";
            this.compareHistogramsToolStripMenuItem.Click += new System.EventHandler(this.CompareHistogramsToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripMenuItem.Image")));
            this.openToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.openToolStripMenuItem.Tag = "1";
            this.openToolStripMenuItem.Text = "&Open TC20 Images";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenFileEventHandler);
            // 
            // openCompareHistomgramsToolStripMenuItem
            // 
            this.openCompareHistomgramsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openCompareHistomgramsToolStripMenuItem.Image")));
            this.openCompareHistomgramsToolStripMenuItem.Name = "openCompareHistomgramsToolStripMenuItem";
            this.openCompareHistomgramsToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.openCompareHistomgramsToolStripMenuItem.Tag = "2";
            this.openCompareHistomgramsToolStripMenuItem.Text = "O&pen Comparative Analysis";
            this.openCompareHistomgramsToolStripMenuItem.Click += new System.EventHandler(this.OpenFileEventHandler);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(217, 6);
            // 
            // recentFilesToolStripMenuItem
            // 
            this.recentFilesToolStripMenuItem.Name = "recentFilesToolStripMenuItem";
            this.recentFilesToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.recentFilesToolStripMenuItem.Text = "Recent Files";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(217, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolsStripMenuItem_Click);
            // 
            // m_ToolStripMenuItemWindows
            // 
            this.m_ToolStripMenuItemWindows.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sampleFilesToolStripMenuItem,
            this.toolStripSeparator1,
            this.dynamicSeparator,
            this.closeAllToolStripMenuItem});
            this.m_ToolStripMenuItemWindows.Name = "m_ToolStripMenuItemWindows";
            this.m_ToolStripMenuItemWindows.Size = new System.Drawing.Size(68, 23);
            this.m_ToolStripMenuItemWindows.Text = "&Windows";
            // 
            // sampleFilesToolStripMenuItem
            // 
            this.sampleFilesToolStripMenuItem.Name = "sampleFilesToolStripMenuItem";
            this.sampleFilesToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.sampleFilesToolStripMenuItem.Text = "Sample Files";
            this.sampleFilesToolStripMenuItem.Click += new System.EventHandler(this.sampleFilesToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(136, 6);
            // 
            // dynamicSeparator
            // 
            this.dynamicSeparator.Name = "dynamicSeparator";
            this.dynamicSeparator.Size = new System.Drawing.Size(136, 6);
            this.dynamicSeparator.Visible = false;
            // 
            // closeAllToolStripMenuItem
            // 
            this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
            this.closeAllToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.closeAllToolStripMenuItem.Text = "C&lose All";
            this.closeAllToolStripMenuItem.Click += new System.EventHandler(this.CloseAllToolStripMenuItem_Click);
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.toolStripSeparator8,
            this.aboutToolStripMenuItem});
            this.helpMenu.Name = "helpMenu";
            this.helpMenu.Size = new System.Drawing.Size(44, 23);
            this.helpMenu.Text = "&Help";
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1)));
            this.contentsToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.contentsToolStripMenuItem.Text = "&Contents";
            this.contentsToolStripMenuItem.Click += new System.EventHandler(this.HelpContentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(209, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.aboutToolStripMenuItem.Text = "&About TC20 Data Analyzer";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // TrialVersionToolStripTextBox
            // 
            this.TrialVersionToolStripTextBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.TrialVersionToolStripTextBox.AutoSize = false;
            this.TrialVersionToolStripTextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrialVersionToolStripTextBox.ForeColor = System.Drawing.Color.Red;
            this.TrialVersionToolStripTextBox.Name = "TrialVersionToolStripTextBox";
            this.TrialVersionToolStripTextBox.Size = new System.Drawing.Size(300, 23);
            this.TrialVersionToolStripTextBox.Text = "PRE-BETA FIELD TRIAL VERSION, DO NOT DISTRIBUTE";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripButton,
            this.NewComparativeToolStripButton,
            this.toolStripButton1,
            this.helpToolStripButton,
            this.m_LogoToolStripLabel});
            this.toolStrip.Location = new System.Drawing.Point(0, 27);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1024, 42);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "ToolStrip";
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripButton.Image")));
            this.openToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Size = new System.Drawing.Size(28, 39);
            this.openToolStripButton.Tag = "1";
            this.openToolStripButton.Text = "Open TC20 Images";
            this.openToolStripButton.Click += new System.EventHandler(this.OpenFileEventHandler);
            // 
            // NewComparativeToolStripButton
            // 
            this.NewComparativeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.NewComparativeToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("NewComparativeToolStripButton.Image")));
            this.NewComparativeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NewComparativeToolStripButton.Name = "NewComparativeToolStripButton";
            this.NewComparativeToolStripButton.Size = new System.Drawing.Size(28, 39);
            this.NewComparativeToolStripButton.Text = "toolStripButton2";
            this.NewComparativeToolStripButton.ToolTipText = "New Comparative Analysis";
            this.NewComparativeToolStripButton.Click += new System.EventHandler(this.CompareHistogramsToolStripMenuItem_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(28, 39);
            this.toolStripButton1.Tag = "2";
            this.toolStripButton1.Text = global::TC10_Image_Analyzer.Properties.Resources.ComparativeAnalysis;
            this.toolStripButton1.ToolTipText = "Open Comparative Analysis";
            this.toolStripButton1.Click += new System.EventHandler(this.OpenFileEventHandler);
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("helpToolStripButton.Image")));
            this.helpToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Size = new System.Drawing.Size(28, 39);
            this.helpToolStripButton.Text = "Help";
            this.helpToolStripButton.Click += new System.EventHandler(this.HelpContentsToolStripMenuItem_Click);
            // 
            // m_LogoToolStripLabel
            // 
            this.m_LogoToolStripLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_LogoToolStripLabel.AutoSize = false;
            this.m_LogoToolStripLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_LogoToolStripLabel.Image")));
            this.m_LogoToolStripLabel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_LogoToolStripLabel.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.m_LogoToolStripLabel.IsLink = true;
            this.m_LogoToolStripLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.m_LogoToolStripLabel.Name = "m_LogoToolStripLabel";
            this.m_LogoToolStripLabel.Size = new System.Drawing.Size(121, 39);
            this.m_LogoToolStripLabel.ToolTipText = "Click to visit Contoso Website";
            this.m_LogoToolStripLabel.Click += new System.EventHandler(this.m_LogoToolStripLabel_Click);
            // 
            // m_openFileDialogSolranexFiles
            // 
            this.m_openFileDialogSolranexFiles.Filter = "JPG files|*.jpg";
            this.m_openFileDialogSolranexFiles.InitialDirectory = global::TC10_Image_Analyzer.Properties.Settings.Default.InitialDirectory;
            this.m_openFileDialogSolranexFiles.Multiselect = true;
            this.m_openFileDialogSolranexFiles.Title = "Open TC20 Image Files";
            // 
            // m_openFileDialogCompareHistograms
            // 
            this.m_openFileDialogCompareHistograms.Filter = "JPG files|*.jpg";
            this.m_openFileDialogCompareHistograms.InitialDirectory = global::TC10_Image_Analyzer.Properties.Settings.Default.InitialDirectory;
            this.m_openFileDialogCompareHistograms.Multiselect = true;
            this.m_openFileDialogCompareHistograms.Title = "Open TC20 Image Files";
            // 
            // MDIParent
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::TC10_Image_Analyzer.Properties.Settings.Default, "Location", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Location = global::TC10_Image_Analyzer.Properties.Settings.Default.Location;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MDIParent";
            this.Text = "TC20 Image Analyzer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MDIParent_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MDIParent_FormClosed);
            this.Load += new System.EventHandler(this.MDIParent_Load);
            this.Shown += new System.EventHandler(this.MDIParent_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MDIParent_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MDIParent_DragEnter);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MDIParent_HelpRequested);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem recentFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_ToolStripMenuItemWindows;
        private System.Windows.Forms.ToolStripMenuItem closeAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpMenu;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripButton helpToolStripButton;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem compareHistogramsToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.OpenFileDialog m_openFileDialogSolranexFiles;
        private System.Windows.Forms.OpenFileDialog m_openFileDialogCompareHistograms;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ToolStripMenuItem openCompareHistomgramsToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel m_LogoToolStripLabel;
        private System.Windows.Forms.ToolStripSeparator dynamicSeparator;
        private System.Windows.Forms.ToolStripButton NewComparativeToolStripButton;
        private System.Windows.Forms.ToolStripTextBox TrialVersionToolStripTextBox;
        private System.Windows.Forms.ToolStripMenuItem sampleFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
