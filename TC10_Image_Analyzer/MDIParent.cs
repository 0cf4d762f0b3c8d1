/*
 * Runs the main MDI window, which opens JPG images and saved comparative-analysis (.tda) files as
 * child windows, keeps a Windows menu and a recent-files list in step with them, and saves window
 * and folder settings. Open requests come from the menus, toolbar, drag and drop, the recent-files
 * list and startup arguments, and all of them go through SelectFileLoad. SelectFileLoad picks the
 * child form by extension, offsets its position and records the file through
 * OpenFileshouseKeeping. MdiChildFormClosed runs that housekeeping in reverse. The process current
 * directory serves as the remembered browsing folder, both between dialogs and across sessions.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using PriviNor.CellCount;
using PriviNor.Common;
using PriviNor.CustomControls.DotNet;

namespace TC10_Image_Analyzer
{
    public partial class MDIParent : Form
    {
        #region, User Defined Variables

        /// <summary>
        /// Paths opened once the window is first shown. MDIParent_Shown loops over this array
        /// without a null check, so it must be assigned before the form is shown.
        /// </summary>
        public string[] Args { get; set; }

        // file extension for .tda file
        public const string c_HistogramFileExt = ".tda";
        // file extension for jpg image file
        public const string c_JpgFileExt = ".jpg";

        /// <summary>
        /// Resolved against the folder of the running executable when help is requested, not
        /// against the current directory.
        /// </summary>
        private const string c_UserHelpFileName = "User Guide.pdf";

        /// <summary>
        /// file type
        /// </summary>
        private enum SupportFileFormat
        {
            /// <summary>
            /// no currect file type
            /// </summary>
            None = 0,

            /// <summary>
            /// Image file (*.jpg)
            /// </summary>
            Image = 1,

            /// <summary>
            /// Histogram file (*.tda) specical meaning for current system
            /// </summary>
            Histogram = 2,
        };

        /// <summary>
        /// Paths that currently have a child window, in the same order as their entries in the
        /// Windows menu. SelectFileLoad checks it for duplicates and OpenFileshouseKeeping adds to
        /// it and removes from it. Contains uses exact, case-sensitive matching, so the same file
        /// reached through a differently cased path counts as a different entry.
        /// </summary>
        List<string> m_OpenedDocumentList = new List<string>();

        /// <summary>
        /// Until MDIParent_Load runs, this holds a parameterless instance. Load replaces it with
        /// one bound to the Recent Files menu item, the LoadRecentFile callback and the saved
        /// history.
        /// </summary>
        RecentFilesManager m_RecentDataFilesManager = new RecentFilesManager();

        #endregion

        #region, Static Member Functions
        /// <summary>
        /// callback function to open recent files
        /// </summary>
        private void LoadRecentFile(string fileName)
        {
            // A count of zero makes SelectFileLoad leave the window at its own position instead of
            // cascading it from earlier windows.
            int count = 0;
            int offset = 0;
            Point startPoint = new Point(100, 100);

            // This attempt runs first so a missing file still produces the usual not-found
            // message. The stale entry is removed from the recent list afterwards.
            SelectFileLoad(fileName, ref count, ref offset, ref startPoint);
            // Only a path that no longer exists is dropped from history. A file that exists but
            // fails to load, such as a non-cell-counter image, stays in the list.
            if (fileName == null || fileName == string.Empty || !File.Exists(fileName))
            {
                if (m_RecentDataFilesManager != null)
                    m_RecentDataFilesManager.Remove(fileName);
            }
        }

        /// <summary>
        /// Get file type by file extension
        /// </summary>
        /// <param name="fileName">select one solranex file name</param>
        /// <returns>file type to solranex program</returns>
        private SupportFileFormat WhatFileType(string fileName)
        {
            SupportFileFormat fileType = SupportFileFormat.None;

            // Lowercasing makes the match case-insensitive. For example, "a.JPG" yields ".jpg" and
            // maps to Image, while a path with no extension yields "" and maps to None.
            string extension = Path.GetExtension(fileName).ToLower();
            // The case labels are the const extension fields, so adding a supported type means
            // adding a constant here and an enum member.
            switch (extension)
            {
                case c_JpgFileExt:
                    fileType = SupportFileFormat.Image;
                    break;
                case c_HistogramFileExt:
                    fileType = SupportFileFormat.Histogram;
                    break;
                default:
                    // not support
                    break;
            }
            // None sends SelectFileLoad to its unsupported-format warning.
            return fileType;
        }

        #endregion

        #region, Public Member Functions

        public MDIParent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// select file and call thread to open it
        /// </summary>
        /// <param name="fileName">selected file</param>
        /// <param name="formShiftCount">optional parameter</param>
        /// <returns>true : access file successly</returns>
        public bool SelectFileLoad(string fileName, ref int formShiftCount, ref int offset, ref Point startPoint)
        {
            // extension is never read again. The format decision comes only from WhatFileType.
            string extension = Path.GetExtension(fileName);
            SupportFileFormat fileFormat = WhatFileType(fileName);

            // A file that is already open is not loaded again. Its window is brought forward, and
            // the method returns false so batch callers do not advance their cascade count.
            if (m_OpenedDocumentList.Contains(fileName))
            {
                //bring the form to focus
                foreach (Form form in Application.OpenForms)
                {
                    if (form is ISavableDocument)
                    {
                        ISavableDocument doc = form as ISavableDocument;
                        // This match ignores case, while the list lookup above is exact. A hit
                        // here therefore needs a path that matched exactly first.
                        if (string.Compare(doc.FileName, fileName, true) == 0)
                        {
                            form.Activate();
                            break;
                        }
                    }
                }


                // this file opened, no need to reopen
                return false;
            }

            try
            {
                // The existence check comes after the duplicate check, so an already open file is
                // activated even if it has been deleted on disk since.
                if ((!string.IsNullOrEmpty(fileName)) && (File.Exists(fileName)))
                {
                    Form openForm = null;
                    Size formSize = new Size(0, 0);
                    Point formPoint = new Point(100, 100);

                    // Each branch builds the child form and takes the size and location saved for
                    // that kind of window. Any rejection returns false before the file reaches the
                    // recent list or the Windows menu.
                    switch (fileFormat)
                    {
                        case SupportFileFormat.Image:
                            openForm = new FormImageAnalysis(this);
                            openForm.Text = string.Format("{0} - {1}",
                                Path.GetFileNameWithoutExtension(fileName),
                                Properties.Resources.ApplicationName);

                            // A JPG that does not carry the expected cell-counter data is reported
                            // and its unshown form is closed. Other ImageLoading results go ahead.
                            if ((openForm as FormImageAnalysis).LoadImageFile(fileName) == ImageLoading.eNotCellCounter2Image)
                            {
                                MessageBox.Show(openForm,
                                    string.Format(Properties.Resources.NotCellCounterImage, Path.GetFileName(fileName)),
                                    Properties.Resources.Warning,
                                    MessageBoxButtons.OK);
                                openForm.Close();
                                return false;
                            }
                            formSize = Properties.Settings.Default.ImageAnalysisSize;
                            formPoint = Properties.Settings.Default.ImageAnalysisLocation;
                            break;
                        case SupportFileFormat.Histogram:
                            // A null result means the .tda file could not be read as a saved
                            // analysis.
                            MultiHistogramPersister multiHistogram = SolranexUIUtil.LoadMultiHistogramFile(fileName);
                            if (multiHistogram == null)
                            {
                                MessageBox.Show(this,
                                    Properties.Resources.NotsupportImageFormat,
                                    Properties.Resources.Warning,
                                    MessageBoxButtons.OK);
                                return false;
                            }
                            // The gate, cell-type and file settings are copied onto the form
                            // before its images load. CompareHistogramsLoadingFiles then reloads
                            // every saved image entry with its Include and Reference flags.
                            openForm = new FormCompareHistograms(this);
                            openForm.Text = string.Format("{0} - {1}",
                                Path.GetFileNameWithoutExtension(fileName),
                                Properties.Resources.ApplicationName);

                            (openForm as FormCompareHistograms).Gated = !multiHistogram.UsingCommonGate;
                            (openForm as FormCompareHistograms).ActiveCellStatus = multiHistogram.ActiveCellType;
                            (openForm as FormCompareHistograms).FileName = fileName;
                            (openForm as FormCompareHistograms).NewDatafile = false;
                            (openForm as FormCompareHistograms).CommonLowGate = multiHistogram.CommonLowGate;
                            (openForm as FormCompareHistograms).CommonHighGate = multiHistogram.CommonHighGate;
                            // Called with addFiles false, this overload also shows the form once
                            // loading finishes, before Show runs below.
                            this.CompareHistogramsLoadingFiles(openForm as FormCompareHistograms,
                                multiHistogram.CellFileList,
                                false);

                            formSize = Properties.Settings.Default.HistogramAnalysisSize;
                            formPoint = Properties.Settings.Default.HistogramAnalysisLocation;
                            break;
                        default:
                            MessageBox.Show(string.Format(Properties.Resources.NotsupportImageFormat, fileName),
                                Properties.Resources.Warning,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            return false;
                    }

                    // Only reached after a successful load, so failed files never enter history.
                    m_RecentDataFilesManager.Add(fileName);

                    openForm.Show();
                    // The first window of a batch keeps its own position and records the saved
                    // location as the anchor for the next one.
                    if (formShiftCount == 0)
                        startPoint = formPoint;
                    // Later windows sit 20 pixels right and down from the previous one. For
                    // example, with an anchor at (100,100) the next window goes to (120,120) and
                    // the one after to (140,140), as long as StartupInDisplayScreens accepts each
                    // point for the form's size.
                    if (formShiftCount > 0)
                    {
                        Point newPoint = new Point(startPoint.X + 20, startPoint.Y + 20);
                        // When the next position is rejected, placement restarts from (100,100),
                        // moved right by an offset that grows by 15 on each retry. The first retry
                        // tries (135,120) and the second (150,120). The offset is passed by ref,
                        // so the remaining windows of the same batch keep the shifted column. Past
                        // the right edge of the screens the columns start again at (120,120).
                        while (!SolranexUIUtil.StartupInDisplayScreens(newPoint, openForm.Size))
                        {
                            startPoint = new Point(100, 100);
                            offset = offset + 15;
                            startPoint.Offset(offset, 0);
                            newPoint = new Point(startPoint.X + 20, startPoint.Y + 20);
                            // Once the shifted column reaches the right edge of the virtual
                            // screen, the loop stops trying and uses (120,120) even if that point
                            // was not checked.
                            if (newPoint.X >= SystemInformation.VirtualScreen.Right)
                            {
                                offset = 0;
                                newPoint = new Point(120, 120);
                                break;
                            }
                        }

                        // The accepted point becomes the anchor for the caller's next file,
                        // because startPoint is passed by ref.
                        startPoint = newPoint;
                        formPoint = newPoint;
                        openForm.Size = formSize;
                        openForm.Location = formPoint;
                    }

                    // Registers the file in the Windows menu and the open list. Later duplicate
                    // checks depend on this.
                    this.OpenFileshouseKeeping(fileName, true);
                }
                else
                {
                    MessageBox.Show(string.Format(Properties.Resources.FileNotFound, fileName),
                        Properties.Resources.Warning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from building or loading a child form ends up here. The file is
                // then not registered and the caller treats it as not opened.
                MessageBox.Show(ex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same exact, case-sensitive match as the duplicate check in SelectFileLoad.
        /// </summary>
        public bool IsExistingOpenedFile(string fileName)
        {
            return m_OpenedDocumentList.Contains(fileName);
        }

        /// <summary>
        /// Keeps the recent list, m_OpenedDocumentList and the Windows drop-down in step. isAdd
        /// true registers a newly opened file and false unregisters a closed one. Both directions
        /// return early on a duplicate add or an unknown remove, so repeated calls leave the state
        /// unchanged.
        /// </summary>
        public void OpenFileshouseKeeping(string fileName, bool isAdd)
        {
            if (isAdd)
            {
                // update recent files
                if (!m_RecentDataFilesManager.Contains(fileName))
                    m_RecentDataFilesManager.Add(fileName);

                // update window list
                if (m_OpenedDocumentList.Contains(fileName))
                    return;

                // The separator above Close All only shows while at least one document entry
                // exists. The check at the end of the method hides it again when the list empties.
                if (m_OpenedDocumentList.Count == 0)
                    this.dynamicSeparator.Visible = true;

                // The separator and Close All are detached and added back after the new entry, so
                // they always stay the last two items below the document list.
                m_ToolStripMenuItemWindows.DropDownItems.Remove(dynamicSeparator);
                m_ToolStripMenuItemWindows.DropDownItems.Remove(closeAllToolStripMenuItem);

                m_OpenedDocumentList.Add(fileName);

                // The Tag holds the path. Both the click handler and the removal search find the
                // matching window through it.
                ToolStripMenuItem menuWindowsItem = new ToolStripMenuItem(fileName);
                menuWindowsItem.Tag = fileName;
                menuWindowsItem.Click += new System.EventHandler(this.ToolStripMenuItemWindows_Click);
                m_ToolStripMenuItemWindows.DropDownItems.Add(menuWindowsItem);

                m_ToolStripMenuItemWindows.DropDownItems.Add(dynamicSeparator);
                m_ToolStripMenuItemWindows.DropDownItems.Add(closeAllToolStripMenuItem);
            }
            else
            {
                // remove to the window list
                if (!m_OpenedDocumentList.Contains(fileName))
                    return;

                ToolStripItem removedToolStripItem = null;
                // Only the per-document entries carry a string Tag. Items built in the designer
                // have a null Tag and are skipped.
                foreach (ToolStripItem item in m_ToolStripMenuItemWindows.DropDownItems)
                {
                    if (item.Tag != null)
                    {
                        string itemFile = item.Tag as string;
                        // The third argument false makes this comparison case-sensitive, matching
                        // how the path was stored when the entry was added.
                        if (string.Compare(itemFile, fileName, false) == 0)
                        {
                            removedToolStripItem = item;
                            break;
                        }
                    }
                }
                if (removedToolStripItem != null)
                {
                    this.m_ToolStripMenuItemWindows.DropDownItems.Remove(removedToolStripItem);
                    // The removed menu item is disposed here, since it is no longer owned by the
                    // drop-down.
                    removedToolStripItem.Dispose();
                    removedToolStripItem = null;
                }

                m_OpenedDocumentList.Remove(fileName);
            }

            if (m_OpenedDocumentList.Count == 0)
                this.dynamicSeparator.Visible = false;
        }

        /// <summary>
        /// Adds to history without touching the Windows menu, for callers that create or save files
        /// outside SelectFileLoad.
        /// </summary>
        public void AddRecentDataFileList(string fileName)
        {
            m_RecentDataFilesManager.Add(fileName);
        }

        /// <summary>
        /// Closes every open document that has no unsaved changes and returns true only if none had
        /// changes. Each document's AppClosing flag records whether it is being closed by this
        /// sweep (true) or kept open (false).
        /// </summary>
        public bool CloseCleanSavableDocuments()
        {
            bool warningDialog = false;

            // list to hold closing documents
            List<ISavableDocument> closingDocuments = new List<ISavableDocument>();

            // Clean documents are collected first and closed after the loop. Closing inside the
            // loop would change Application.OpenForms while it is being enumerated.
            foreach (Form form in Application.OpenForms)
            {
                if (form is ISavableDocument)
                {
                    ISavableDocument doc = form as ISavableDocument;
                    if (doc != null)
                    {
                        // perform validation 
                        doc.Validate();

                        // Validate runs before IsDirty is read, for each document in turn.
                        if (doc.IsDirty == false)
                        {
                            // this flag is set to true so if the document is dirty,it can be
                            // cleaned before closing
                            doc.AppClosing = true;

                            closingDocuments.Add(doc);
                        }
                        else
                        {
                            warningDialog = true;
                            doc.AppClosing = false;
                        }
                    }
                }
            }

            // Closing happens even when the method will return false, so clean windows are gone
            // before the user is warned about the modified ones.
            foreach (ISavableDocument doc in closingDocuments)
                doc.Close();

            return !warningDialog;
        }

        /// <summary>
        /// Removes the closed file from the open list and its Windows menu entry. Once it is gone,
        /// the same path can be opened again.
        /// </summary>
        public void MdiChildFormClosed(string closedFileName)
        {
            OpenFileshouseKeeping(closedFileName, false);
        }

        #endregion

        #region, Protected Member Functions

        /// <summary>
        /// callback to process open news TC10/TC20 Files, or open exsiting Comparative Analysis File
        /// </summary>
        private void OpenFileEventHandler(object sender, EventArgs e)
        {
            // The sender's Tag selects the dialog type. The designer sets "1" for image items and
            // "2" for comparative-analysis items, which parse to Image and Histogram. A null Tag
            // means Image.
            ToolStripItem toolItem = (System.Windows.Forms.ToolStripItem)sender;
            SupportFileFormat openFileFormat = SupportFileFormat.Image;
            if (toolItem.Tag != null)
                openFileFormat = (SupportFileFormat)int.Parse(toolItem.Tag as string);

            try
            {
                // A new dialog is built on each call and starts in the current directory, which
                // the loop below moves to the folder of the last file opened.
                OpenFileDialog openFileNewDialog = new OpenFileDialog();
                openFileNewDialog.Multiselect = true;
                openFileNewDialog.InitialDirectory = Directory.GetCurrentDirectory();

                string tc10FilterString = string.Empty;
                switch (openFileFormat)
                {
                    case SupportFileFormat.Image:
                        openFileNewDialog.Filter = Properties.Resources.JPGFileFilter;
                        openFileNewDialog.Title = string.Format("Open {0}",
                            Properties.Resources.TC20ImageFiles);

                        break;
                    case SupportFileFormat.Histogram:
                        tc10FilterString = string.Format("{0}|*{1}",
                            Properties.Resources.ComparativeAnalysis,
                            c_HistogramFileExt);
                        openFileNewDialog.Filter = tc10FilterString;
                        openFileNewDialog.Title = string.Format("Open {0}",
                            Properties.Resources.ComparativeAnalysis);
                        break;
                }

                DialogResult result = openFileNewDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    int count = 0;
                    int offset = 0;
                    Point startPoint = new Point(100, 100);

                    foreach (string fileName in openFileNewDialog.FileNames)
                    {
                        // count only rises for files that actually opened, so rejected or
                        // duplicate files do not push the next window further down the cascade.
                        if (SelectFileLoad(fileName, ref count, ref offset, ref startPoint))
                            count++;

                        // Runs for every selected file, whether it loaded or not. The current
                        // directory ends at the last file's folder, and MDIParent_FormClosed saves
                        // it as the next session's starting folder.
                        Directory.SetCurrentDirectory(Path.GetDirectoryName(fileName));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// callback to close atipci application
        /// </summary>
        private void ExitToolsStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// callback to close all unmodified documents
        /// </summary>
        private void CloseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only clean documents are closed. When some are modified, the user is told and the
            // remaining document windows are brought forward.
            if (CloseCleanSavableDocuments() == false)
            {
                MessageBox.Show(this, Properties.Resources.CloseModifiedFormExiting);

                // Bring any modified database to the top
                foreach (Form form in Application.OpenForms)
                {
                    // Every open ISavableDocument form left after the clean ones were closed gets
                    // focus in turn.
                    if (form is ISavableDocument)
                        form.Focus();
                }
            }
        }

        /// <summary>
        /// callback to change current to select window among opened documents
        /// </summary>
        private void ToolStripMenuItemWindows_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuWindowsItem = (ToolStripMenuItem)sender;
            string selectFileName = menuWindowsItem.Tag as string;

            // The path stored in the menu item's Tag is matched case-insensitively against each
            // open document's FileName.
            foreach (Form form in Application.OpenForms)
            {
                if (form is ISavableDocument)
                {
                    ISavableDocument doc = form as ISavableDocument;
                    if (string.Compare(doc.FileName, selectFileName, true) == 0)
                    {
                        // make sure the form is in normal mode when it is called from window menu
                        if (form.WindowState == FormWindowState.Minimized)
                            form.WindowState = FormWindowState.Normal;

                        form.Activate();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// callback to open about box
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (AboutBox aboutBox = new AboutBox())
            {
                aboutBox.ShowDialog();
            }
        }

        /// <summary>
        /// callback to restore main window location and size.   
        /// </summary>
        private void MDIParent_Load(object sender, EventArgs e)
        {
            // Size and location come from saved settings. The location falls back to (100,100)
            // when it would be off every display, such as after a monitor is removed.
            this.Size = Properties.Settings.Default.MainWindowSize;

            this.Location = Properties.Settings.Default.Location;
            if (!SolranexUIUtil.StartupInDisplayScreens(this.Location, this.Size))
                this.Location = new Point(100, 100);

            this.Text = Properties.Resources.ApplicationName;

            // open Recent files
            string recentFileNames = string.Empty;

            this.TrialVersionToolStripTextBox.Visible = false;

            // restore user current directory
            string defaultUserDirecotry = Properties.Settings.Default.InitialDirectory;
            // A missing or deleted saved folder falls back to the user's Personal folder. The
            // result becomes the process current directory, which the open dialogs start from.
            if (string.IsNullOrEmpty(defaultUserDirecotry) || (!Directory.Exists(defaultUserDirecotry)))
                defaultUserDirecotry = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Directory.SetCurrentDirectory(defaultUserDirecotry);

            recentFileNames = Properties.Settings.Default.RecentFiles;

            int maxFileCounts = 10;
            // Replaces the placeholder manager. From here on, recent-file clicks call
            // LoadRecentFile and the menu shows at most 10 entries.
            m_RecentDataFilesManager = new RecentFilesManager(this.recentFilesToolStripMenuItem,
                this.LoadRecentFile,
                recentFileNames,
                maxFileCounts);
        }

        /// <summary>
        /// ask user to close when there are some savable documents modified
        /// </summary>
        private void MDIParent_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Clean documents close either way. Any modified one cancels the shutdown, and the
            // return below skips saving settings.
            if (CloseCleanSavableDocuments() == false)
            {
                MessageBox.Show(this, Properties.Resources.CloseModifiedFormExiting);

                // Bring any modified database to the top
                foreach (Form form in Application.OpenForms)
                {
                    if (form is ISavableDocument)
                        form.Focus();
                }
                e.Cancel = true;
            }
            if (e.Cancel)
                return;

            // Restoring a minimized window first keeps the minimized size out of MainWindowSize.
            // Location is saved through the designer's data binding on the Location setting.
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;

            Properties.Settings.Default.MainWindowSize = this.Size;
            Properties.Settings.Default.Save();
        }

        private void MDIParent_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only reached when closing was not cancelled. It keeps the last browsing folder and
            // the recent-files history for the next start.
            Properties.Settings.Default.InitialDirectory = Directory.GetCurrentDirectory();
            Properties.Settings.Default.RecentFiles = m_RecentDataFilesManager.HistoryFileNames;

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// loading cell histogram files from GroupA/GroupB file list
        /// </summary>
        /// <param name="formCompareHistograms">instance of current Compare Histograms form</param>
        /// <param name="fileNames">image file name list</param>
        /// 
        public int CompareHistogramsLoadingFiles(FormCompareHistograms formCompareHistograms,
            string[] fileNames,
            bool addFiles)
        {
            // numberOfFiles first holds the total for the progress bar and is then reset to count
            // successful adds. With three files of which one is missing, the bar goes to 3 and the
            // method returns 2.
            int numberOfFiles = fileNames.Length;
            if (numberOfFiles == 0)
                return numberOfFiles;

            using (DownloadProgess process = new DownloadProgess(this))
            {
                process.Text = string.Format(@"Loading {0}...", Properties.Resources.TC20ImageFiles);
                process.Minimum = 0;
                process.Maximum = numberOfFiles;
                process.Step = 1;
                if (numberOfFiles > 0)
                    process.Show();

                process.Status = "Loading";
                process.Update();
                // DoEvents lets the progress window repaint between files, because loading runs on
                // the UI thread.
                Application.DoEvents();

                numberOfFiles = 0;
                foreach (string file in fileNames)
                {
                    string msg = string.Empty;

                    process.Status = string.Format(Properties.Resources.LoadingImage, Path.GetFileName(file));
                    // The bar steps before each file is processed, so it reaches its maximum as
                    // the last file starts.
                    process.PerformStep();
                    process.Update();
                    Application.DoEvents();

                    // Each file passes up to three checks, each reported with its own warning: it
                    // must exist, CellHistogramFileExists must not fail, and LoadImage must return
                    // a record. AddCellHistogramFile must then succeed for the file to count.
                    if (!File.Exists(file))
                    {
                        MessageBox.Show(string.Format(Properties.Resources.FileNotFound, Path.GetFileName(file)),
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning
                            );
                    }
                    else
                    {
                        Results result = formCompareHistograms.CellHistogramFileExists(file);
                        if (result.IsFailed())
                        {
                            MessageBox.Show(result.Message,
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        }
                        else
                        {
                            CellHistogramFileInfo cellFile = formCompareHistograms.LoadImage(file,
                                addFiles);

                            if (cellFile == null)
                            {
                                msg = string.Format(Properties.Resources.NotCellCounterImage, Path.GetFileName(file));
                                MessageBox.Show(msg,
                                    Application.ProductName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                            }
                            else
                            {
                                result = formCompareHistograms.AddCellHistogramFile(cellFile);
                                if (result.IsFailed())
                                {
                                    MessageBox.Show(result.Message,
                                        Application.ProductName,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                                }
                                else
                                {
                                    numberOfFiles++;
                                    msg = string.Format(Properties.Resources.LoadingImage, Path.GetFileName(file));
                                }
                            }
                        }
                    }
                }
            }

            // The form is shown even when no file was added.
            // CompareHistogramsToolStripMenuItem_Click closes it in that case.
            if (!formCompareHistograms.Visible)
            {
                formCompareHistograms.Show();
            }
            else
            {
                formCompareHistograms.RefreshUI();
            }

            return numberOfFiles;
        }

        /// <summary>
        /// Reloads the entries stored in a saved analysis. Unlike the string overload, it skips the
        /// CellHistogramFileExists check and returns no count.
        /// </summary>
        public void CompareHistogramsLoadingFiles(FormCompareHistograms formCompareHistograms,
            List<CellFileInfoBone> fileNames,
            bool addFiles)
        {
            int numberOfFiles = fileNames.Count;
            if (numberOfFiles == 0)
                return;

            using (DownloadProgess process = new DownloadProgess(this))
            {
                process.Text = string.Format(@"Loading {0}...", Properties.Resources.TC20ImageFiles);
                process.Minimum = 0;
                process.Maximum = numberOfFiles;
                process.Step = 1;
                if (numberOfFiles > 0)
                    process.Show();

                process.Status = "Loading";
                process.Update();
                Application.DoEvents();

                foreach (CellFileInfoBone cellFile in fileNames)
                {
                    string file = cellFile.FileName;

                    string msg = string.Empty;

                    process.Status = string.Format(Properties.Resources.LoadingImage, Path.GetFileName(file));
                    process.PerformStep();
                    process.Update();
                    Application.DoEvents();

                    if (!File.Exists(file))
                    {
                        MessageBox.Show(string.Format(Properties.Resources.FileNotFound, Path.GetFileName(file)),
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning
                            );
                    }
                    else
                    {
                        CellHistogramFileInfo cellHistogramFile = formCompareHistograms.LoadImage(file,
                            addFiles);

                        if (cellHistogramFile == null)
                        {
                            msg = string.Format(Properties.Resources.NotCellCounterImage, Path.GetFileName(file));
                            MessageBox.Show(msg,
                                Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                        else
                        {
                            // Restores each entry's saved Include and Reference flags before the
                            // record is added to the form.
                            cellHistogramFile.Include = cellFile.Include;
                            cellHistogramFile.Reference = cellFile.Reference;
                            Results result = formCompareHistograms.AddCellHistogramFile(cellHistogramFile);
                            if (result.IsFailed())
                            {
                                MessageBox.Show(result.Message,
                                    Application.ProductName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                            }
                            else
                            {
                                msg = string.Format(Properties.Resources.LoadingImage, Path.GetFileName(file));
                            }
                        }
                    }
                }
            }

            if (!formCompareHistograms.Visible)
            {
                formCompareHistograms.Show();
            }
            else
            {
                formCompareHistograms.RefreshUI();
            }
        }

        public void CompareHistogramsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog starts in the current directory, not in the designer's InitialDirectory
            // setting.
            m_openFileDialogCompareHistograms.InitialDirectory = Directory.GetCurrentDirectory();

            DialogResult result = m_openFileDialogCompareHistograms.ShowDialog();

            if (result == DialogResult.OK)
            {
                int numberOfFiles = this.m_openFileDialogCompareHistograms.FileNames.Length;
                FormCompareHistograms formCompareHistograms = new FormCompareHistograms(this);

                // the histogram form is new duplicated data file
                formCompareHistograms.NewDatafile = true;

                numberOfFiles = CompareHistogramsLoadingFiles(formCompareHistograms,
                    m_openFileDialogCompareHistograms.FileNames,
                    false);

                // If none of the selected images could be added, the empty analysis window is
                // closed. Otherwise the current directory moves to the folder of the first
                // selected file.
                if (numberOfFiles > 0)
                {
                    Directory.SetCurrentDirectory(Path.GetDirectoryName(m_openFileDialogCompareHistograms.FileNames[0]));
                }
                else
                {
                    formCompareHistograms.Close();
                }
            }// if (result == DialogResult.OK)
        }

        /// <summary>
        /// callback to launch PDF file program for Help
        /// </summary>
        private void MDIParent_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            string exePath = Application.ExecutablePath;
            string installDir = Path.GetDirectoryName(exePath);
            // The guide is looked up in the folder of the running executable.
            string helpFilePath = Path.Combine(installDir, c_UserHelpFileName);
            if (!File.Exists(helpFilePath))
            {
                MessageBox.Show(string.Format(Properties.Resources.HelpFileNotExitError, helpFilePath));
                return;
            }

            try
            {  // Lauch external program
                ProcessStartInfo processPDF = new ProcessStartInfo();
                processPDF.FileName = helpFilePath;
                // Disposing the Process object releases only its handle. The launched viewer keeps
                // running.
                using (Process appPDF = new System.Diagnostics.Process())
                {
                    appPDF.StartInfo = processPDF;
                    appPDF.Start();
                }
            }
            catch
            {
                // Any failure to start the viewer shows the launch error with the path.
                MessageBox.Show(string.Format(Properties.Resources.HelpFileLaunchError, helpFilePath));
            }
        }

        public void HelpContentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The point is unused. The menu item and toolbar button reuse the F1 handler with an
            // empty point.
            HelpEventArgs args = new HelpEventArgs(new Point());
            this.MDIParent_HelpRequested(sender, args);
        }

        private void MDIParent_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                int count = 0;
                int offset = 0;
                Point startPoint = new Point(100, 100);

                // Dropped paths go through the same cascade as a multi-file open. Folders or
                // missing paths get SelectFileLoad's not-found warning.
                foreach (string fileName in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    if (SelectFileLoad(fileName, ref count, ref offset, ref startPoint))
                        count++;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// Only file drops get a Copy effect. For anything else the cursor shows no drop, and
        /// DragDrop does not fire.
        /// </summary>
        private void MDIParent_DragEnter(object sender, DragEventArgs e)
        {
            // make sure they are moving a file
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        #endregion

        #region Logo

        private void m_LogoToolStripLabel_Click(object sender, System.EventArgs e)
        {
            try
            {
                string url = "http://www.contoso.example";
                // Opens the address through the shell. Any failure is ignored so the click never
                // raises an error.
                Process.Start(url);
            }
            catch
            {
                // Did not work.
            }
        }

        #endregion Logo

        private void MDIParent_Shown(object sender, EventArgs e)
        {
            // Each argument gets a fresh counter, so every file opens at its saved window position
            // without cascading. Empty or nonexistent paths are skipped without a message.
            foreach (string path in Args)
            {
                if (string.IsNullOrEmpty(path))
                    continue;

                if (File.Exists(path))
                {
                    int count = 0;
                    int offset = 0;
                    Point startPoint = new Point(100, 100);

                    SelectFileLoad(path, ref count, ref offset, ref startPoint);
                }
            }
        }

        private void sampleFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string appFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string localFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string commonDocs = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);

                // Only the shared documents location is used. The three folders looked up above
                // are not read again.
                folder = commonDocs;

                folder = Path.Combine(folder, @"Contoso\TC20\SampleFiles");
                // An existing sample folder is opened in the system file browser. A missing one is
                // reported by its full path.
                if (Directory.Exists(folder))
                {
                    System.Diagnostics.Process.Start(folder);
                }
                else
                {
                    MessageBox.Show(string.Format(@"File path {0} does not exist!", folder));
                }
            }
            catch (Exception ex)
            {
                PriviNorMessageBox.Show(this, ex);
            }
        }
    }
}
