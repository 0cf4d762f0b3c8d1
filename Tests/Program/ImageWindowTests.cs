/*
 * Opens count images in the image-analysis window the way File > Open does, then checks the table,
 * overlay, chart, info text, gates, menus, saving, printing and exports. Each test writes a JPEG
 * with a header and five cell records into its own temp folder, and `Run` opens it in a fresh main
 * window and closes everything afterwards. Controls are reached through reflection on private
 * fields, and dialogs are answered from a timer in `Dialog`. Expected counts follow from the five
 * fixed cells: sizes 10 (live), 12 (dead), 14 (live), 16 (dead) and 12 (live), which is 5 in
 * total, 3 live and 2 dead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using PriviNor.CellCount;
using PriviNor.CustomControls.ThirdParty;
using PriviNor.Masks;
using PriviNor.OverlayControls;
using TC10_Image_Analyzer;
using Xunit;

namespace PriviNor.Tests.Program
{
    /// <summary>The image-analysis window, opened as File > Open opens it, one test per job.</summary>
    public class ImageWindowTests
    {
        /// <summary>
        /// The binding flags used for every private field and protected method looked up in these
        /// tests.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        // Sizes 10 (live), 12 (dead, live), 14 (live), 16 (dead).
        private static readonly CountFile.Cell[] Cells =
        {
            new CountFile.Cell(1, 1, 1, 6, 10, true), new CountFile.Cell(2, 10, 1, 6, 12, false),
            new CountFile.Cell(3, 19, 1, 6, 14, true), new CountFile.Cell(4, 1, 12, 8, 16, false),
            new CountFile.Cell(5, 10, 12, 6, 12, true),
        };

        [Fact]
        public void Load_ShowsImageOverlayTableAndInfo_GatesFromHeaderOrCellSizes()
        {
            Run(Write(), w =>
            {
                // The image keeps the 320x240 size of the written JPEG, and the overlay holds one
                // mask per cell.
                Assert.Equal(new Size(320, 240), Box(w).Image.Size);
                Assert.Equal(5, ((CellCollectionMaskOverlay)Box(w).MaskOverlay).MaskOverlayList.Count);
                Assert.Equal(new[] { "10", "12", "14", "16", "Total" }, Table(w).Select(r => r[0]));
                // The totals row reads total, live, dead: 5, 3 and 2 across all five cells.
                Assert.Equal(new[] { "Total", "5", "3", "2" }, Table(w).Last());
                // The header carries no gates, so they are taken from the smallest and largest
                // cell sizes, 10 and 16.
                Assert.Equal(new[] { 10m, 16m }, Gates(w));
                Assert.Contains("Low Gate: 10µm, High Gate: 16µm", Info(w));
                // These assertions give 5,000 cells/mL per counted cell: 5 cells show 2.5E+04
                // here, and 3 show 1.5E+04 later.
                Assert.Contains("Total Cells: 2.5E+04 cells/mL", Info(w));
                Assert.Contains("Acquisition Time: " + CountFile.Date, Info(w));
            });
            // A header with gates 12-14 keeps sizes 12 (one dead, one live) and 14 (live), giving
            // totals of 3, 2 and 1.
            Run(Write(CountFile.V2Header(lowGate: 12, highGate: 14)), w =>
            {
                Assert.Equal(new[] { 12m, 14m }, Gates(w));
                Assert.Equal(new[] { "Total", "3", "2", "1" }, Table(w).Last());
                // Header gates also put the overlay into gated mode; the next run leaves out the
                // second size-12 cell, so every size holds one cell.
                Assert.True(((CellCollectionMaskOverlay)Box(w).MaskOverlay).Gated);
            });
            // Each size holds one cell: the chart still scales to that one cell.
            Run(Write(cells: Cells.Where(c => c.Number != 5).ToArray()), w => Assert.True(Chart(w).MaxYAxis > 0));
        }

        [Fact]
        public void Gates_SpinnersAndChartBarsRecountTableOverlayAndInfo()
        {
            Run(Write(), w =>
            {
                // Raising the low spinner to 12 drops the live size-10 cell, leaving 4 cells: 2
                // live (14 and 12) and 2 dead (12 and 16).
                Get<NumericUpDown>(w, "m_numericUpDownLowerGate").Value = 12;
                Assert.Equal(new[] { "Total", "4", "2", "2" }, Table(w).Last());
                CellCollectionMaskOverlay overlay = (CellCollectionMaskOverlay)Box(w).MaskOverlay;
                // A spinner change updates the overlay, the info text and the chart's start bar,
                // and marks the document as changed.
                Assert.True(overlay.Gated && overlay.LowGate == 12 && overlay.HighGate == 16);
                Assert.Contains("Low Gate: 12µm, High Gate: 16µm", Info(w));
                Assert.Equal(12, Chart(w).StartGateSize);
                Assert.True(w.IsDirty);

                // Dragging the end bar to 14 feeds the value back into the upper spinner and drops
                // the dead size-16 cell.
                DragBar(w, "endGate", 14);
                Assert.Equal(new[] { 12m, 14m }, Gates(w));
                Assert.Equal(new[] { "Total", "3", "2", "1" }, Table(w).Last());
                Assert.Equal(14, overlay.HighGate);
            });
        }

        [Fact]
        public void GateRules_LowBelowHigh_Rounding_InclusiveBounds()
        {
            Run(Write(), w =>
            {
                NumericUpDown low = Get<NumericUpDown>(w, "m_numericUpDownLowerGate"), high = Get<NumericUpDown>(w, "m_numericUpDownUpperGate");
                // A low gate at or above the high gate of 16 is set to one below it, 15.
                low.Value = 16;
                Assert.Equal(new[] { 15m, 16m }, Gates(w));
                // A high gate below the low gate of 15 is ignored, so the gates stay at 15-16.
                high.Value = 10;
                Assert.Equal(new[] { 15m, 16m }, Gates(w));
                // A dragged start bar above the high gate is ignored as well.
                DragBar(w, "startGate", 17);
                Assert.Equal(new[] { 15m, 16m }, Gates(w));

                // Spinner values round half up; dragged bar values are cut to whole micrometres.
                low.Value = 11.5m;
                // 11.5 rounds up to 12.
                Assert.Contains("Low Gate: 12µm, High Gate: 16µm", Info(w));
                // The dragged value of 14.9 is cut to 14, not rounded to 15.
                DragBar(w, "endGate", 14.9);
                Assert.Contains("Low Gate: 12µm, High Gate: 14µm", Info(w));

                // Both bounds count: sizes 12 and 14 are in.
                Assert.Equal(new[] { "12", "14", "Total" }, Table(w).Select(r => r[0]));
                // Sizes 12 and 14 sit exactly on the gates and are still counted: 3 cells, 2 live
                // and 1 dead.
                Assert.Equal(new[] { "Total", "3", "2", "1" }, Table(w).Last());
                // The 3 counted cells give 1.5E+04 cells/mL.
                Assert.Contains("Total Cells: 1.5E+04 cells/mL", Info(w));
            });
        }

        [Fact]
        public void CellPopulation_CheckboxesShowAndHideTraces()
        {
            Run(Write(), w =>
            {
                // Trace names are sorted in `Traces`, so the order here does not depend on the
                // order the curves were added.
                Assert.Equal(new[] { "Dead Cells", "Live Cells", "Total Cells" }, Traces(w));
                // Each checkbox controls only its own trace; the others are left as they were.
                Get<CheckBox>(w, "m_checkBoxLive").Checked = false;
                Get<CheckBox>(w, "m_checkBoxTotalCells").Checked = false;
                Assert.Equal(new[] { "Dead Cells" }, Traces(w));
                Get<CheckBox>(w, "m_checkBoxLive").Checked = true;
                Get<CheckBox>(w, "m_checkBoxDeadCells").Checked = false;
                Assert.Equal(new[] { "Live Cells" }, Traces(w));
            });
        }

        [Fact]
        public void ImageTab_ZoomFitThumbnailNavigatorAndAnnotations()
        {
            Run(Write(), w =>
            {
                // Tab 1 is the image tab, which shows the thumbnail panel.
                Get<TabControl>(w, "m_tabControl").SelectedIndex = 1;
                Ui.Pump();
                Assert.True(Get<Panel>(w, "m_ThumbnailPanel").Visible);
                ZoomableOverlayPictureBox box = Box(w);
                OverlayPictureBox thumb = Get<OverlayPictureBox>(w, "m_ThumbnailPictureBox");
                // The fit zoom factor is kept so the Fit button can be checked against it later.
                float fit = box.ZoomFactor;
                // At fit zoom the whole 320x240 image is in view. `DispalyRegion` is the control's
                // own property name.
                Assert.Equal(new Rectangle(0, 0, 320, 240), box.DispalyRegion);

                Get<ToolStripButton>(w, "toolStripZoomInButton").PerformClick();
                Assert.True(box.ZoomFactor > fit);
                // The marker's rectangle on the thumbnail outlines the part of the image in view;
                // it is kept for the size comparison after zooming out.
                Rectangle marker = thumb.MaskOverlay.BoundaryRect;

                // Dragging the thumbnail's marker to the top-left corner shows that corner.
                Point from = new Point(marker.X + marker.Width / 2, marker.Y + marker.Height / 2);
                foreach (string step in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
                {
                    // The press is at the marker's centre and the move and release are shifted by
                    // the marker's own offset, so its top-left corner ends at (0, 0).
                    Point at = step == "OnMouseDown" ? from : new Point(from.X - marker.X, from.Y - marker.Y);
                    typeof(OverlayPictureBox).GetMethod(step, Hidden).Invoke(thumb, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
                }
                // Moving the marker scrolls the main view, so both now start at the image's
                // top-left corner.
                Assert.Equal(Point.Empty, thumb.MaskOverlay.BoundaryRect.Location);
                Assert.Equal(Point.Empty, box.DispalyRegion.Location);

                Get<ToolStripButton>(w, "toolStripZoomOutButton").PerformClick();
                // After zooming out more of the image is in view, so the marker is wider than it
                // was at the higher zoom.
                Assert.True(thumb.MaskOverlay.BoundaryRect.Width > marker.Width);
                Get<ToolStripButton>(w, "toolStripFitWindwButton").PerformClick();
                Assert.Equal(fit, box.ZoomFactor);

                CheckBox annotations = Get<CheckBox>(w, "m_checkBoxAnnotations");
                // Annotations start switched on and control whether the picture box shows the cell
                // masks.
                Assert.True(annotations.Checked && box.MaskOverlayShowMode);
                annotations.Checked = false;
                Assert.False(box.MaskOverlayShowMode);

                Get<TabControl>(w, "m_tabControl").SelectedIndex = 0;
                // Back on tab 0 the zoom buttons are disabled.
                Assert.False(Get<ToolStripButton>(w, "toolStripZoomInButton").Enabled);
            });
        }

        [Fact]
        public void SampleNameAndNotes_EditHeader_TitleFollows_TooLongIsWarnedAndCut()
        {
            Run(Write(), w =>
            {
                TextBox name = Get<TextBox>(w, "m_SampleNameTextBox"), notes = Get<TextBox>(w, "m_textBoxNotes");
                // A name longer than 8 characters brings up one warning that mentions the limit,
                // and the text is cut to 8 characters.
                Assert.Contains("8", Assert.Single(Ui.Answer(DialogResult.OK, () => name.Text = "ABCDEFGHIJ")));
                Assert.Equal("ABCDEFGH", name.Text);
                // The chart title follows the sample name.
                Assert.Equal("ABCDEFGH", Chart(w).ChartTitle);
                // Notes are limited to 128 characters, so 130 characters bring up one warning and
                // are cut to 128.
                Assert.Contains("128", Assert.Single(Ui.Answer(DialogResult.OK, () => notes.Text = new string('n', 130))));
                Assert.Equal(128, notes.Text.Length);
                Assert.True(w.IsDirty);
            });
        }

        [Fact]
        public void Save_OriginalGoesThroughSaveAs_EditedSavesInPlace_ReopenShowsEdits()
        {
            // The original's bytes are kept so the test can prove that Save As never writes to the
            // original file.
            string original = Write();
            byte[] originalBytes = File.ReadAllBytes(original);
            string copy = Path.Combine(Path.GetDirectoryName(original), "copy.jpg");
            Run(original, w =>
            {
                Get<NumericUpDown>(w, "m_numericUpDownLowerGate").Value = 12;
                Get<TextBox>(w, "m_SampleNameTextBox").Text = "RENAMED";
                Get<TextBox>(w, "m_textBoxNotes").Text = "first note";
                // An original image goes through Save As; it shows no messages and the window
                // switches to the copy.
                Assert.Empty(Dialog(copy, Get<ToolStripButton>(w, "SaveAsToolStripButton").PerformClick));
                Assert.Equal(copy, w.FileName);
                Assert.False(w.IsDirty);
                Assert.Equal(originalBytes, File.ReadAllBytes(original));

                // The copy is in the edited format now: Save writes it in place, without a dialog.
                Get<TextBox>(w, "m_textBoxNotes").Text = "second";
                // Passing a null path makes `Dialog` cancel any file dialog, so saving in place
                // must not open one for the test to pass.
                Assert.Empty(Dialog(null, Get<ToolStripButton>(w, "saveToolStripButton").PerformClick));
                Assert.False(w.IsDirty);
            });
            byte[] saved = File.ReadAllBytes(copy);
            // The saved copy carries this ASCII marker before its count data.
            int mark = Encoding.ASCII.GetString(saved).IndexOf("***COUNT DATA**!", StringComparison.Ordinal);
            Assert.True(mark > 0);
            // The data from the marker to the end is 258 bytes plus 18 per cell, which for the
            // five cells is 348 bytes.
            Assert.Equal(saved.Length - mark, 258 + 18 * Cells.Length);
            Run(copy, w =>
            {
                Assert.Equal(new[] { 12m, 16m }, Gates(w));
                Assert.Equal("RENAMED", Get<TextBox>(w, "m_SampleNameTextBox").Text);
                Assert.Equal("second", Get<TextBox>(w, "m_textBoxNotes").Text);
            });
        }

        [Fact]
        public void SaveErrors_CancelKeepsChanges_OriginalIsNeverOverwritten()
        {
            string original = Write();
            byte[] originalBytes = File.ReadAllBytes(original);
            Run(original, w =>
            {
                Get<NumericUpDown>(w, "m_numericUpDownLowerGate").Value = 12;
                // A report on the edited original leaves it an original for the save.
                Dialog(null, Get<ToolStripButton>(w, "m_ReportToolStripButton").PerformClick);
                // A snapshot of the folder, taken to show that the failed saves below write no new
                // files.
                string[] before = Directory.GetFiles(Path.GetDirectoryName(original));

                // Cancelling Save As saves nothing.
                Assert.Empty(Dialog(null, Get<ToolStripButton>(w, "SaveAsToolStripButton").PerformClick));
                Assert.True(w.IsDirty);
                // Naming the original in Save As (and confirming the dialog's replace prompt) is refused.
                Assert.Contains("original image file cannot be overwritten", Dialog(original, Get<ToolStripButton>(w, "SaveAsToolStripButton").PerformClick).Last());
                Assert.Equal(original, w.FileName);

                // Closing asks; Cancel keeps the window, and Yes on an original goes to Save As,
                // whose cancel also keeps it open.
                Assert.Equal(new[] { "Save changes to " + original + "?" }, Ui.Answer(DialogResult.Cancel, w.Close));
                Assert.False(w.IsDisposed);
                // Yes on an original opens Save As, and `Dialog` cancels it; the only message
                // shown is the close prompt.
                Assert.Single(Dialog(null, w.Close));
                Assert.False(w.IsDisposed);
                Assert.True(w.IsDirty);
                Assert.Equal(originalBytes, File.ReadAllBytes(original));
                Assert.Equal(before, Directory.GetFiles(Path.GetDirectoryName(original)));
            });
        }

        [Fact]
        public void ExportAnnotatedJpg_DrawsOutlines_NoOverlayShowsMessage()
        {
            string file = Write(), path = Path.Combine(Path.GetDirectoryName(file), "annotated.jpg");
            Run(file, w =>
            {
                Dialog(path, Get<ToolStripButton>(w, "m_ExportJPGToolStripButton").PerformClick);
                using (Bitmap exported = new Bitmap(path))
                {
                    Color edge = exported.GetPixel(4, 1);   // top of the live cell at (1,1), 6 wide
                    // Green must exceed red by more than 20, which a grey image pixel cannot do,
                    // so the pixel has to be part of the drawn outline.
                    Assert.True(edge.G > edge.R + 20, edge.ToString());
                }
                // With no overlay there is nothing to draw, so the export shows a message instead
                // of a file dialog.
                Box(w).MaskOverlay = null;
                Assert.Equal(new[] { "There are no annotations to export." }, Dialog(null, Get<ToolStripButton>(w, "m_ExportJPGToolStripButton").PerformClick));
            });
        }

        [Fact]
        public void Print_BuildsTheDocumentAndDrawsThePage()
        {
            Run(Write(), w =>
            {
                // The print button runs first, with any dialog it opens cancelled; the page is
                // then drawn below without a printer.
                Dialog(null, Get<ToolStripButton>(w, "printToolStripButton").PerformClick);
                // Mono has no printer here: the document's page is drawn on a bitmap instead.
                using (PrintDocument document = (PrintDocument)typeof(ZoomableOverlayPictureBox).GetMethod("CreatePrintDocument", Hidden).Invoke(Box(w), null))
                using (Bitmap page = new Bitmap(850, 1100))
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    // The margin rectangle starts at (100, 100), which is where the image is drawn
                    // on the page.
                    PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(100, 100, 640, 900), new Rectangle(0, 0, 850, 1100), null);
                    // `OnBeginPrint`, `OnPrintPage` and `OnEndPrint` are protected, so they are
                    // raised through reflection in the order a print job calls them.
                    Action<string, EventArgs> raise = (name, args) => typeof(PrintDocument).GetMethod(name, Hidden).Invoke(document, new object[] { args });
                    raise("OnBeginPrint", new PrintEventArgs());
                    raise("OnPrintPage", e);
                    raise("OnEndPrint", new PrintEventArgs());
                    // The whole image fits on one page.
                    Assert.False(e.HasMorePages);
                    Assert.InRange(page.GetPixel(420, 340).R, 120, 136);          // the grey image, scaled 2x
                    Color edge = page.GetPixel(100 + 2 * 4, 100 + 2 * 1 + 1);       // the live cell's outline
                    Assert.True(edge.G > edge.R + 20, edge.ToString());
                }
            });
        }

        [Fact]
        public void Report_WritesPdfNextToImage()
        {
            string file = Write();
            Run(file, w => Dialog(null, Get<ToolStripButton>(w, "m_ReportToolStripButton").PerformClick));
            // The PDF has the image's name with a .pdf extension and must not be empty.
            Assert.True(new FileInfo(Path.ChangeExtension(file, ".pdf")).Length > 0);
        }

        [Fact]
        public void TableMenu_ExportsCsvAndCopiesTabText()
        {
            string file = Write(CountFile.V2Header(lowGate: 12, highGate: 14)), csv = Path.Combine(Path.GetDirectoryName(file), "table.csv");
            Run(file, w =>
            {
                // With gates 12-14 the table lists sizes 12 (one live, one dead) and 14 (live), in
                // the column order total, live, dead.
                string[] rows = { "Diameter (µm),Total Cell Count,Live Cell Count,Dead Cell Count,", "12,2,1,1,", "14,1,1,0,", "Total,3,2,1," };
                // The CSV has a trailing comma on every row and uses the platform's line ending.
                string expected = string.Concat(rows.Select(r => r + Environment.NewLine));
                Dialog(csv, Get<ToolStripMenuItem>(w, "ToolStripMenuItemExportCSV").PerformClick);
                Assert.Equal(expected, File.ReadAllText(csv, Encoding.Unicode));
                Get<ToolStripMenuItem>(w, "copyToClipboardToolStripMenuItem").PerformClick();
                // The clipboard copy is the same text with tabs in place of the commas.
                Assert.Equal(expected.Replace(',', '\t'), Clipboard.GetText());
            });
        }

        [Fact]
        public void CellMenu_MarksRemovesAndAddsCellsWhereOpened_AndRecounts_SaveKeepsTheEdits()
        {
            string file = Write(), copy = Path.Combine(Path.GetDirectoryName(file), "edited.jpg");
            List<string[]> shown = null;
            Run(file, w =>
            {
                ToolStripItem[] items = Box(w).ContextMenuStrip.Items.Cast<ToolStripItem>().ToArray();
                // Items are found by the start of their text, because the "Mark as" text changes
                // with the cell's status.
                Func<string, ToolStripItem> item = text => items.Single(i => i.Text.StartsWith(text));

                // Image pixel (4, 4) lies inside the live size-10 cell drawn at (1, 1), so the
                // menu offers only the cell actions.
                OpenMenu(w, 4, 4);   // the live cell of size 10
                Assert.Equal(new[] { "Mark as Dead  Cell", "Remove Cell" }, items.Where(i => i.Available).Select(i => i.Text));
                item("Mark as Dead").PerformClick();
                // Marking the cell dead moves one count from live to dead: 5 in total, 2 live and
                // 3 dead.
                Assert.Equal(new[] { "Total", "5", "2", "3" }, Table(w).Last());
                Assert.True(w.IsDirty);
                OpenMenu(w, 4, 4);
                Assert.Equal(new[] { "Mark as Live Cell", "Remove Cell" }, items.Where(i => i.Available).Select(i => i.Text));

                // Pixel (13, 4) lies inside the dead size-12 cell at (10, 1).
                OpenMenu(w, 13, 4);  // the dead cell of size 12
                item("Remove").PerformClick();
                Assert.Equal(new[] { "Total", "4", "2", "2" }, Table(w).Last());
                // Removing a cell takes its mask out of the overlay as well as its count out of
                // the table.
                Assert.Equal(4, ((CellCollectionMaskOverlay)Box(w).MaskOverlay).MaskOverlayList.Count);

                OpenMenu(w, 26, 18); // no cell here
                // Pixel (26, 18) lies inside none of the cells, so the menu offers only the add
                // actions.
                Assert.Equal(new[] { "Add Live Cell", "Add Dead Cell" }, items.Where(i => i.Available).Select(i => i.Text));
                item("Add Live").PerformClick();
                // The added cell shows up in the table as a new size of 13.
                Assert.Equal(new[] { "10", "12", "13", "14", "16", "Total" }, Table(w).Select(r => r[0]));
                // Adding a live cell gives 5 in total and 3 live, and 3 live cells show as 1.5E+04
                // cells/mL.
                Assert.Equal(new[] { "Total", "5", "3", "2" }, Table(w).Last());
                Assert.Contains("Live Cells: 1.5E+04 cells/mL", Info(w));
                Assert.True(((CellCountOverlay)((CellCollectionMaskOverlay)Box(w).MaskOverlay).MaskOverlayList.Last()).Contains(new Point(26, 18)));
                // The overview picture box gets the same new mask, so both views stay in step.
                List<IMaskOverlay> overview = ((CellCollectionMaskOverlay)Get<ZoomableOverlayPictureBox>(w, "m_ImageOverlayPictureBox").MaskOverlay).MaskOverlayList;
                Assert.True(overview.Count == 5 && overview.Last().Contains(new Point(26, 18)));
                shown = Table(w);
                Assert.Empty(Dialog(copy, Get<ToolStripButton>(w, "SaveAsToolStripButton").PerformClick));
            });
            // Reopening the saved copy must show the same table as the edited window did.
            Run(copy, w => Assert.Equal(shown, Table(w)));
        }

        /// <summary>A count file of Cells on a 320x240 image, in a folder of its own (file dialogs list it).</summary>
        private static string Write(byte[] header = null, CountFile.Cell[] cells = null)
        {
            // A new Guid folder per file keeps each test's file dialogs showing only its own
            // files.
            string path = Path.Combine(Path.GetTempPath(), "PriviNorTests", Guid.NewGuid().ToString("N"), "count.jpg");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream fs = File.Create(path))
                foreach (byte[] part in new[] { CountFile.Jpeg(320, 240), header ?? CountFile.V2Header() }.Concat((cells ?? Cells).Select(CountFile.V2Record)))
                    fs.Write(part, 0, part.Length);
            return path;
        }

        /// <summary>Opens file in a new main window, runs the check on its window, closes all.</summary>
        private static void Run(string file, Action<FormImageAnalysis> check)
        {
            // The current directory is set to the file's folder so anything written relative to it
            // lands beside the file.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(file));
            MDIParent main = Ui.NewMain();
            try
            {
                check(Ui.Open<FormImageAnalysis>(main, file));
            }
            finally
            {
                // The windows are closed in `finally` so a failed check still leaves none open.
                Ui.CloseAll(main);
            }
        }

        private static T Get<T>(object form, string field) => (T)form.GetType().GetField(field, Hidden).GetValue(form);

        private static ZoomableOverlayPictureBox Box(FormImageAnalysis w) => Get<ZoomableOverlayPictureBox>(w, "m_pictureBox");

        private static DraggableBoxChart Chart(FormImageAnalysis w) => Get<DraggableBoxChart>(w, "draggableBoxChart");

        private static decimal[] Gates(FormImageAnalysis w) =>
            new[] { Get<NumericUpDown>(w, "m_numericUpDownLowerGate").Value, Get<NumericUpDown>(w, "m_numericUpDownUpperGate").Value };

        private static string[] Info(FormImageAnalysis w) => Get<TextBox>(w, "m_ImageInfoTextBox").Lines;

        /// <summary>
        /// The grid's empty new row is skipped, and every cell value is read as a string.
        /// </summary>
        private static List<string[]> Table(FormImageAnalysis w) =>
            Get<DataGridView>(w, "m_dataGridViewCellData").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray()).ToList();

        private static string[] Traces(FormImageAnalysis w) =>
            Chart(w).GraphPane.CurveList.Select(c => c.Label.Text).Where(t => t.EndsWith("Cells")).OrderBy(t => t).ToArray();

        /// <summary>Drags a gate bar of the histogram as the mouse does, to value.</summary>
        private static void DragBar(FormImageAnalysis w, string bar, double value) =>
            typeof(DraggableBoxChart).GetMethod("OnBarValueChanged", Hidden).Invoke(Chart(w), new object[] { new BarValueChangedEventArg(bar, value) });

        /// <summary>Moves the pointer over image pixel (x, y) and presses the right button there, in the order Windows sends them.</summary>
        private static void OpenMenu(FormImageAnalysis w, int x, int y)
        {
            ZoomableOverlayPictureBox box = Box(w);
            // Starting from (0, 0), view coordinates are stepped up one at a time until they map
            // to image pixel (x, y) at the current zoom.
            Point view = Point.Empty;
            while (box.ViewToPhysical(view).X < x) view.X++;
            while (box.ViewToPhysical(view).Y < y) view.Y++;
            // Adding 1 moves the point just inside pixel (x, y), so it is not left on the edge of
            // the pixel before it.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Right, 1, view.X + 1, view.Y + 1, 0);
            // Move comes before down because that is the order Windows sends them, and the press
            // is handled at the position the move gave.
            w.MouseMoveHandler(e);
            w.MouseDownHandler(e);
        }

        /// <summary>
        /// Runs action; accepts its file dialog with path typed in (cancels it if path is null) once
        /// the dialog has listed its folder (Mono's hangs if closed sooner); answers message boxes
        /// with Yes. Returns the message texts.
        /// </summary>
        private static List<string> Dialog(string path, Action action)
        {
            List<string> shown = new List<string>();
            // Forms already open start at `int.MaxValue`, so only forms opened by `action` start
            // at age 0 and reach the answer points.
            Dictionary<Form, int> seen = Application.OpenForms.Cast<Form>().ToDictionary(f => f, f => int.MaxValue);
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        int age;
                        // `TryGetValue` gives 0 for a form not seen before, so its first tick
                        // counts as age 0.
                        seen.TryGetValue(form, out age);
                        seen[form] = age + 1;
                        ComboBox name = All(form).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                        // A message box is answered Yes on its first tick; a file dialog is left
                        // alone then.
                        if (name == null && age == 0)
                        {
                            FieldInfo text = form.GetType().GetField("msgbox_text", Hidden);
                            shown.Add(text != null ? (string)text.GetValue(form) : form.Text);
                            form.DialogResult = DialogResult.Yes;
                            form.Close();
                        }
                        else if (name != null && age == 10)
                        {
                            // Clicked after this tick: a message box the click opens needs the next ticks.
                            name.Text = path ?? name.Text;
                            // `BeginInvoke` runs the click after this tick handler returns, so the
                            // timer is free to answer any message box the click opens.
                            form.BeginInvoke((Action)((Button)(path == null ? form.CancelButton : form.AcceptButton)).PerformClick);
                        }
                    }
                };
                timer.Start();
                action();
                // Pumps after `action` returns, so dialogs still queued get answered before the
                // timer is disposed.
                Ui.Pump();
            }
            return shown;
        }

        /// <summary>
        /// Walks the whole control tree depth-first, so controls nested inside containers are found
        /// too.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
