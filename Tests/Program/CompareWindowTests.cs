/*
 * Drives the comparison window through the same entry points the main window uses:
 * `CompareHistogramsLoadingFiles` for a new comparison and `SelectFileLoad` or `Ui.Open` for a
 * saved .tda file. Clicks, drops, menus and mouse drags are simulated by calling protected
 * handlers through reflection, and the private controls are read back the same way. Modal prompts
 * are answered from timers while the action runs, and the message texts are returned so tests can
 * compare them. Each test builds its count files and .tda files in fresh temp paths from two fixed
 * samples, A and B, so the expected tables and averages can be traced by hand.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using PriviNor.CellCount;
using TC10_Image_Analyzer;
using Xunit;

namespace PriviNor.Tests.Program
{
    /// <summary>The comparative window as MDIParent opens it, new (CompareHistogramsLoadingFiles) or saved (SelectFileLoad).</summary>
    public class CompareWindowTests : IDisposable
    {
        /// <summary>
        /// One main window per test instance; xUnit creates a new instance for each test, and
        /// `Dispose` closes every window opened from it.
        /// </summary>
        private readonly MDIParent main = Ui.NewMain();
        // Files the dialogs pick: a folder of few files, as Mono's file dialog hangs when accepted
        // while it still makes thumbnails of a folder full of images.
        private readonly string dir = Directory.CreateDirectory(CountFile.NewPath("")).FullName;
        // B (10 March, no stored gates) comes before A (11 March, gates 10-20) in time.
        private static readonly string A = Sample("A", 11, 10, 20, Cell(9, false), Cell(10, true), Cell(12, true), Cell(12, true), Cell(15, true), Cell(20, false), Cell(22, false));
        /// <summary>
        /// With A's own gates of 10-20, A keeps 10, 12, 12, 15 and 20 (five cells, average 69/5 =
        /// 13.8) and drops 9 and 22; B keeps all four of its cells, averaging (8+14+14+18)/4 =
        /// 13.5.
        /// </summary>
        private static readonly string B = Sample("B", 10, 0, 0, Cell(8, true), Cell(14, true), Cell(14, false), Cell(18, false));

        [Fact]
        public void Job01_NewComparison_SortsByTimeAndBinsTheRecords()
        {
            // `New` sorts the files by acquisition time, so B comes first even though A is passed
            // first.
            FormCompareHistograms form = New(A, B);
            Assert.Equal("B;A", Names(form));
            // Each row is a size followed by the counts for B and then A: B has 8, 14 twice and
            // 18; A has 10, 12 twice, 15 and 20 inside its gates, giving totals of 4 and 5.
            Assert.Equal("8,1,0;10,0,1;12,0,2;14,2,0;15,0,1;18,1,0;20,0,1;Total,4,5", Table(Counts(form)));
            // The chart has one curve per sample, tagged with its name and in the same order as
            // the file grid.
            Assert.Equal(new object[] { "B", "A" }, Chart(form).GraphPane.CurveList.Select(c => c.Tag));
        }

        [Fact]
        public void Job02_DroppedFile_IsAdded()
        {
            FormCompareHistograms form = New(A, B);
            // C is dated 9 March, earlier than B, so it goes to the top of the list and its one
            // cell of size 11 adds a column to the totals.
            Drop(form, Sample("C", 9, 0, 0, Cell(11, true)));
            Assert.Equal("C;B;A", Names(form));
            Assert.Equal("Total,1,4,5", Sum(form));
            // Adding a file after loading marks the document as changed.
            Assert.True(form.IsDirty);
        }

        [Fact]
        public void Rejections_ShowTheCodesMessagesAndKeepTheTable()
        {
            // A second file whose header also names sample A, which is a different path from A
            // itself.
            string sameName = Sample("A", 12, 0, 0, Cell(11, true));
            string plain = CountFile.Write();
            string tda = Plain(false, 0, 0, "14", Entry(B, true, false), Entry(CountFile.NewPath(".jpg"), true, false));
            FormCompareHistograms form = New(A, B);
            // Four files are dropped at once, so each rejection must produce its own message and
            // the messages come back in drop order.
            List<string> shown = Drop(form, A, sameName, plain, tda);
            Assert.Equal(new[] { Path.GetFileNameWithoutExtension(A) + " is already in the analysis.",
                "Another image with the sample name A is already in the analysis.",
                Path.GetFileName(plain) + " is not a cell counter image.", Path.GetFileName(tda) + " is not a cell counter image." }, shown);
            // None of the rejected files reaches the grid, so it still holds only B and A.
            Assert.Equal(2, Files(form).Rows.Count);

            // A saved comparison whose count file is gone loads the others.
            int count = 0, offset = 0;
            Point start = Point.Empty;
            // Loading the .tda file lists B and a .jpg path that was never written, so only B can
            // be loaded; the OK answer closes the not-found message.
            shown = Ui.Answer(DialogResult.OK, () => main.SelectFileLoad(tda, ref count, ref offset, ref start));
            Assert.Contains(shown, s => s.StartsWith("The file ") && s.EndsWith(" was not found."));
            // The window opened by `SelectFileLoad` is the last one open, and it shows only the
            // sample whose file exists.
            Assert.Equal("B", Names(Application.OpenForms.OfType<FormCompareHistograms>().Last()));
        }

        [Fact]
        public void Job03_ExcludingTheReference_RecomputesWithoutItAndClearsIt()
        {
            FormCompareHistograms form = New(A, B);
            // Column 1 is the reference tick and row 1 is A, so A becomes the reference before it
            // is excluded.
            Click(Files(form), 1, 1);
            // Column 0 is the include tick; unticking A removes its column from the counts and its
            // curve from the chart.
            Click(Files(form), 0, 1);
            Assert.Equal("8,1;14,2;18,1;Total,4", Table(Counts(form)));
            Assert.Equal(new object[] { "B" }, Chart(form).GraphPane.CurveList.Select(c => c.Tag));
            // Excluding the reference sample also clears the chart's reference and unticks the
            // reference cell in the grid.
            Assert.Equal("", Chart(form).Reference);
            Assert.False((bool)Files(form).Rows[1].Cells[1].Value);
        }

        [Fact]
        public void Job04_Reference_IsBoldBlackAndTheBaseline()
        {
            FormCompareHistograms form = New(A, B);
            // No reference: the earliest, B (average 13.5), is the baseline; A averages 13.8.
            Assert.Equal("0.00;0.02", string.Join(";", Column(Files(form), 4)));
            // With no reference, column 4 is 0.00 for the baseline B and 0.02 for A, which matches
            // (13.8 − 13.5) / 13.5 ≈ 0.022; once A is the reference, B shows (13.5 − 13.8) / 13.8
            // ≈ −0.022 as −0.02.
            Click(Files(form), 1, 1);
            Assert.Equal("-0.02;0.00", string.Join(";", Column(Files(form), 4)));
            ZedGraph.LineItem curve = (ZedGraph.LineItem)Chart(form).GraphPane.CurveList.First(c => (string)c.Tag == "A");
            // The reference curve is drawn in black with a line width of 2, which sets it apart
            // from the other samples.
            Assert.Equal(Color.Black.ToArgb(), curve.Color.ToArgb());
            Assert.Equal(2f, curve.Line.Width);
        }

        [Fact]
        public void Job05_TickRemoveThenApplyRemove()
        {
            FormCompareHistograms form = New(A, B);
            Button remove = Get<Button>(form, "m_RemoveButton");
            // The remove button stays disabled until at least one row's remove tick (column 9) is
            // set.
            Assert.False(remove.Enabled);
            Click(Files(form), 9, 0);
            Assert.True(remove.Enabled);
            // Only the ticked sample B is removed, so the table is left with A's single total of
            // 5.
            remove.PerformClick();
            Assert.Equal("A", Names(form));
            Assert.Equal("Total,5", Sum(form));
        }

        [Fact]
        public void Job06_CellPopulation_SetsTitleLabelAndCounts()
        {
            FormCompareHistograms form = New(A, B);
            // `PerformClick` is used so the radio button's click handlers run, which also retitle
            // the chart and the table label.
            Get<RadioButton>(form, "m_checkBoxLive").PerformClick();
            Assert.Equal("Live Cell Size Distribution", Chart(form).GraphPane.Title.Text);
            Assert.Equal("Live Cell Counts", Get<System.Windows.Forms.Label>(form, "m_CellSizeCountTableLabel").Text);
            // The live cells inside the gates are B's 8 and 14 and A's 10, 12, 12 and 15, which
            // gives 2 and 4.
            Assert.Equal("Total,2,4", Sum(form));
            Get<RadioButton>(form, "m_checkBoxDeadCells").PerformClick();
            // The dead cells are B's 14 and 18 and A's 20; A's 9 and 22 lie outside its gates of
            // 10-20.
            Assert.Equal("Total,2,1", Sum(form));
            Assert.Equal(PriviNor.CellCount.CellLivingStatus.Dead, form.ActiveCellStatus);
        }

        [Fact]
        public void Job07_CommonGates_OnAndOff()
        {
            FormCompareHistograms form = New(A, B);
            CheckBox common = Get<CheckBox>(form, "m_CommonGatingCheckBox");
            // A new comparison's common gates span all cells, 8 to 22, so A's own gates (10-20) no longer apply.
            common.Checked = true;
            // With common gates of 8-22, A's 9 and 22 are counted again, so A's total goes from 5
            // to 7 while B's stays at 4.
            Assert.Equal("Total,4,7", Sum(form));
            // Switching common gates on adds two gate bar curves, and switching them off removes
            // both.
            Assert.Equal(new[] { "startGate", "endGate" }, Bars(form));
            Assert.Equal(new[] { 8d, 22d }, Gates(form));
            common.Checked = false;
            // Turning common gating off returns each sample to its own stored gates, so the totals
            // go back to 4 and 5.
            Assert.Equal("Total,4,5", Sum(form));
            Assert.Empty(Bars(form));
        }

        [Fact]
        public void Job08_DraggingTheHighGate_UpdatesTheTablesAndMarksTheDocument()
        {
            // A plain .tda file that opens with common gating on at 8-22, so the chart shows
            // draggable gate bars from the start.
            string tda = Plain(true, 8, 22, "14", Entry(A, true, false), Entry(B, true, false));
            FormCompareHistograms form = Open(tda);
            // A freshly opened file starts unchanged, so the dirty flag checked at the end can
            // only come from the drag.
            Assert.False(form.IsDirty);
            DraggableBoxChart chart = Chart(form);
            // The pixels are taken on the chart's vertical middle, at the high gate bar (22) and
            // at 15.5.
            Point from = Pixel(chart, 22), to = Pixel(chart, 15.5);
            // Down, move and up are sent in the order a real drag produces; `Mouse` pumps messages
            // after each one so the chart handles it before the next.
            Mouse(chart, "OnMouseDown", from);
            Mouse(chart, "OnMouseMove", to);
            Mouse(chart, "OnMouseUp", to);
            // The dragged value of 15.5 is stored as the whole number 15.
            Assert.Equal(15, form.CommonHighGate);
            // Skipping the rows for sizes 8, 9, 10, 12 and 14 leaves the last size row and the
            // total: B keeps 8, 14 and 14, and A keeps 9, 10, 12, 12 and 15.
            Assert.Equal("15,0,1;Total,3,5", string.Join(";", Table(Counts(form)).Split(';').Skip(5)));
            // A's average inside 8-15 is (9+10+12+12+15)/5 = 11.60, formatted to two decimals.
            Assert.Equal("11.60", Files(form).Rows[1].Cells[3].Value);
            Assert.True(form.IsDirty);
        }

        [Fact]
        public void Job09_ChartMenu_HasZedGraphsItemsAndTheCustomOnes()
        {
            string png = Path.Combine(dir, "chart.png");
            DraggableBoxChart chart = Chart(New(A, B));
            RightClick(chart);
            ContextMenuStrip menu = chart.ContextMenuStrip;
            // `Available` filters out hidden items, leaving ZedGraph's own seven items followed by
            // the window's four custom ones.
            string[] items = menu.Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Text).ToArray();
            Assert.Equal(new[] { "Copy", "Save Image As...", "Page Setup...", "Print...", "Un-Zoom", "Undo All Zoom/Pan", "Set Scale to Default",
                "Copy Image", "Save Image As...", "Print...", "Reset Zoom" }, items);
            // Finds the custom items by their tag, because several of them share text with
            // ZedGraph's items.
            ToolStripItem Item(string tag) => menu.Items.Cast<ToolStripItem>().First(i => (string)i.Tag == tag);
            // Mono cannot read an image back from its own clipboard: the copy shows as the text being replaced.
            Clipboard.SetText("before");
            Item("copy_image").PerformClick();
            // A successful image copy replaces the text placed on the clipboard just before, so no
            // text should remain.
            Assert.False(Clipboard.ContainsText());
            Dialog(png, () => Item("save_image").PerformClick());
            // The saved file starts with the standard PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
            double max = chart.GraphPane.XAxis.Scale.Max;
            chart.GraphPane.XAxis.Scale.Max = max / 2;
            // Reset Zoom must restore the axis maximum that was halved just before.
            Item("reset_zoom").PerformClick();
            Assert.Equal(max, chart.GraphPane.XAxis.Scale.Max);
            menu.Close();
        }

        [Fact]
        public void Job10_SaveAs_EncryptsRefusesAPathOpenElsewhereAndAsksOnClose()
        {
            string tda = Path.Combine(dir, "saved.tda");
            FormCompareHistograms first = New(A, B);
            // Save As writes the .tda file and adopts its path as the window's file name, clearing
            // the dirty flag.
            Dialog(tda, () => Press(first, "m_SaveAsToolStripButton"));
            // Saved .tda files begin with this fixed 8-byte ASCII marker.
            Assert.Equal("PNCRYPT1", Head(tda, 8));
            Assert.Equal(tda, first.FileName);
            Assert.False(first.IsDirty);

            FormCompareHistograms second = New(Sample("C", 9, 0, 0, Cell(11, true)));
            List<string> shown = Dialog(tda, () => Press(second, "m_SaveAsToolStripButton"));
            // Another window already has `tda` open, so the save is refused with this message.
            Assert.Contains(tda + " is open in another window. Close that window before saving over it.", shown);
            // The refused save leaves `second` as a new, unsaved document.
            Assert.True(second.NewDatafile);

            // Closing an unsaved document asks once; answering Cancel keeps the window visible.
            Assert.Equal(new[] { "Save changes to " + second.FileName + "?" }, Ui.Answer(DialogResult.Cancel, second.Close));
            Assert.True(second.Visible);
            // Answering No closes the window without saving.
            Ui.Answer(DialogResult.No, second.Close);
            Assert.False(second.Visible);
        }

        [Fact]
        public void Job11_ReopenedCommonGatedFile_ShowsItsSavedGates()
        {
            // Common gates of 10-15 are stored in the file, so A counts 10, 12, 12 and 15 and B
            // counts 14 twice.
            string tda = Plain(true, 10, 15, "14", Entry(A, true, false), Entry(B, true, false));
            FormCompareHistograms form = Open(tda);
            Assert.Equal(new[] { 10d, 15d }, Gates(form));
            Assert.Equal("10,0,1;12,0,2;14,2,0;15,0,1;Total,2,4", Table(Counts(form)));
            Assert.True(Get<CheckBox>(form, "m_CommonGatingCheckBox").Checked);
        }

        [Fact]
        public void TdaRoundTrip_PlainXmlLoadsAndSaveWritesEncryptedStateThatReopens()
        {
            // Common gating is off but common gates of 9-20 are stored, so the gate values must
            // survive even while unused.
            string tda = Plain(false, 9, 20, "2", Entry(A, true, false), Entry(B, true, false));
            FormCompareHistograms form = Open(tda);
            Assert.True(Get<RadioButton>(form, "m_checkBoxLive").Checked);
            // Makes B (row 0) the reference and excludes A (row 1), so both ticks can be checked
            // after reopening.
            Click(Files(form), 1, 0);
            Click(Files(form), 0, 1);
            Get<RadioButton>(form, "m_checkBoxDeadCells").PerformClick();
            Get<CheckBox>(form, "m_CommonGatingCheckBox").Checked = true;
            // Save writes over the plain XML file it was opened from, and the file now starts with
            // the encrypted marker.
            Press(form, "m_SaveToolStripButton");
            Assert.False(form.IsDirty);
            Ui.Answer(DialogResult.No, form.Close);
            Assert.Equal("PNCRYPT1", Head(tda, 8));

            form = Open(tda);
            // Each row reads include, reference, name: B is included and is the reference, while A
            // is excluded and not the reference.
            Assert.Equal("True,True,B;False,False,A", string.Join(";", Files(form).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "," + r.Cells[1].Value + "," + r.Cells[2].Value)));
            Assert.True(Get<RadioButton>(form, "m_checkBoxDeadCells").Checked);
            Assert.True(Get<CheckBox>(form, "m_CommonGatingCheckBox").Checked);
            // The common gates read from the plain file are written back unchanged, even though
            // gating was turned on.
            Assert.Equal(new[] { 9, 20 }, new[] { form.CommonLowGate, form.CommonHighGate });
        }

        [Fact]
        public void Job12_ExportAndCopyTables_AsTheCodeFormatsThem()
        {
            string csv = Path.Combine(dir, "table.csv");
            FormCompareHistograms form = New(A, B);
            Click(Files(form), 1, 1);
            RightClick(Counts(form));
            // The CSV export item lives on the counts grid's context menu, so the menu is opened
            // first.
            Dialog(csv, () => Get<ToolStripMenuItem>(form, "ToolStripMenuItemExportCSV").PerformClick());
            string text = File.ReadAllText(csv, Encoding.Unicode);
            // Rows end with a trailing comma and are separated by a bare `\n`; the columns follow
            // the grid order of B and then A.
            Assert.StartsWith("Diameter (µm),B,A,\n8,1,0,\n", text);
            Assert.EndsWith("\nTotal,4,5,\n", text);
            // The text is written as UTF-16 little-endian with a byte order mark, whose first byte
            // is 0xFF.
            Assert.Equal(0xFF, File.ReadAllBytes(csv)[0]);
            Counts(form).ContextMenuStrip.Close();

            RightClick(Files(form));
            Get<ToolStripMenuItem>(form, "copyToClipboardToolStripMenuItem").PerformClick();
            string[] lines = Clipboard.GetText().Split('\n');
            // The first 16 characters of the header line, tab-separated, with the reference column
            // first.
            Assert.Equal("Ref\tSample Name\t", lines[0].Substring(0, 16));
            Assert.StartsWith("*\tA\t13.80\t0.00\t", lines[2]);
            // The last column holds the file name without its folder and, like every column, ends
            // with a tab.
            Assert.EndsWith(Path.GetFileName(A) + "\t", lines[2]);
            Files(form).ContextMenuStrip.Close();
        }

        [Fact]
        public void Job13_Report_WritesThePdfBesideTheDocument()
        {
            // A is stored as the reference, so the report is built without any clicks.
            string tda = Plain(false, 0, 0, "14", Entry(A, true, true), Entry(B, true, false));
            FormCompareHistograms form = Open(tda);
            // The OK answer closes any message the report shows once it has been written.
            Ui.Answer(DialogResult.OK, () => Press(form, "m_ReportToolStripButton"));
            // The report uses the .tda file's name with a .pdf extension in the same folder.
            Assert.Equal("%PDF", Head(Path.ChangeExtension(tda, ".pdf"), 4));
        }

        [Fact]
        public void Job14_PlacementIsKeptAndTheFileNameTooltipIsThePath()
        {
            FormCompareHistograms form = New(A, B);
            // The file name cell in column 8 shows the full path as its tooltip.
            Assert.Equal(A, Files(form).Rows[1].Cells[8].ToolTipText);
            form.Location = new Point(137, 121);
            form.Size = new Size(900, 650);
            // Closing with No stores the window's position and size, which the next comparison
            // window picks up.
            Ui.Answer(DialogResult.No, form.Close);
            form = New(B);
            Assert.Equal(new Point(137, 121), form.Location);
            Assert.Equal(new Size(900, 650), form.Size);
        }

        [Fact]
        public void BinningRule_CountsGatedSizesPerStatusAndInTheTotal()
        {
            // Sizes 9 and 13 fall outside the gates of 10-12, and the record built with `trypan`
            // false is size 11.
            List<ICellRecord> records = new List<ICellRecord> { Record(9, true), Record(10, true), Record(12, false), Record(12, true), Record(13, false), Record(11, false, false) };
            int max = 0;
            // The list starts with 30 so the test can see that existing sizes are kept while new
            // ones are added.
            List<int> sizes = new List<int> { 30 };
            // Binning with gating on: records outside 10-12 are dropped, the others are counted
            // per status key and in the total.
            Dictionary<string, Dictionary<int, int>> bin = SolranexUIUtil.CalculateDataBin(records, 10, 12, ref max, sizes, true);
            Assert.Equal("10:1,12:1", Bin(bin, CellLivingStatus.Live));
            Assert.Equal("12:1", Bin(bin, CellLivingStatus.Dead));
            // Only the record built with `trypan` false lands under the
            // `CellLivingStatusTotalCell` key.
            Assert.Equal("11:1", Bin(bin, CellLivingStatus.CellLivingStatusTotalCell));
            // The total counts every gated record whatever its status, so size 12 has two.
            Assert.Equal("10:1,11:1,12:2", Bin(bin, CellLivingStatus.Total));
            // The sizes met inside the gates are added to the list, which ends up in ascending
            // order after the 30.
            Assert.Equal(new[] { 10, 11, 12, 30 }, sizes);
            // `max` is the largest single bin count, here 2 for size 12 in the total.
            Assert.Equal(2, max);

            // Ungated data ignores the gates.
            bin = SolranexUIUtil.CalculateDataBin(records, 10, 12, ref max, new List<int>(), false);
            // With gating off all six records count, including 9 and 13.
            Assert.Equal("9:1,10:1,11:1,12:2,13:1", Bin(bin, CellLivingStatus.Total));
        }

        /// <summary>
        /// Closes every window opened from `main`, so no test leaves windows behind for the next
        /// one.
        /// </summary>
        public void Dispose() => Ui.CloseAll(main);

        /// <summary>
        /// Raises the protected `OnDragDrop` directly with a file-drop payload, answering each
        /// resulting message with OK and returning the message texts.
        /// </summary>
        private static List<string> Drop(FormCompareHistograms form, params string[] files) => Ui.Answer(DialogResult.OK, () =>
            Invoke(form, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));

        private FormCompareHistograms New(params string[] files)
        {
            // `NewDatafile` is set before loading, so the window is treated as an unsaved new
            // comparison.
            FormCompareHistograms form = new FormCompareHistograms(main) { NewDatafile = true };
            // The `false` argument is passed as the main window's loading call expects; any
            // prompts raised during loading are answered with OK.
            Ui.Answer(DialogResult.OK, () => main.CompareHistogramsLoadingFiles(form, files, false));
            return form;
        }

        private static void Press(FormCompareHistograms form, string button) => Get<ToolStripButton>(form, button).PerformClick();

        private FormCompareHistograms Open(string tda) => Ui.Open<FormCompareHistograms>(main, tda);

        private static string Head(string file, int count) => Encoding.ASCII.GetString(File.ReadAllBytes(file), 0, count);

        /// <summary>
        /// Every other constructor argument is derived from `size`, so each sample's cells differ
        /// only through their size and status.
        /// </summary>
        private static CountFile.Cell Cell(int size, bool live) => new CountFile.Cell(size, size * 3, size * 2, size, size, live);

        /// <summary>
        /// Writes a count file whose header holds the sample name, its own gates (0 and 0 for none)
        /// and an acquisition date in March; `day` sets the time order the comparison sorts by.
        /// </summary>
        private static string Sample(string name, int day, int low, int high, params CountFile.Cell[] cells) =>
            CountFile.WriteV2(CountFile.V2Header(name, low, high, true, true, "March " + day + ", 2012, - 10:54 PM"), cells);

        /// <summary>
        /// `Block` takes the raw record bytes, so the binning test reads records the same way they
        /// are read from files.
        /// </summary>
        private static ICellRecord Record(int size, bool live, bool trypan = true) =>
            new CellRecord2(trypan) { Block = CountFile.V2Record(new CountFile.Cell(1, 0, 0, size, size, live)) };

        /// <summary>
        /// One file entry of a .tda document, with the include and reference flags written as
        /// lowercase XML booleans.
        /// </summary>
        private static string Entry(string file, bool include, bool reference) =>
            string.Format("<CellFileInfoBone Include=\"{0}\" Reference=\"{1}\" FileName=\"{2}\" />", include ? "true" : "false", reference ? "true" : "false", file);

        /// <summary>A plain-XML .tda file, as the notes give the format.</summary>
        private static string Plain(bool common, int low, int high, string cellType, params string[] entries)
        {
            // Each call gets a fresh path, so documents from different tests never share a file.
            string path = CountFile.NewPath(".tda");
            File.WriteAllText(path, string.Format("<TC20MUltiHistogram Reference=\"\" UsingCommonGate=\"{0}\" CommonLowGate=\"{1}\" CommonHighGate=\"{2}\" ActiveCellType=\"{3}\">\n{4}\n</TC20MUltiHistogram>",
                common ? "true" : "false", low, high, cellType, string.Join("\n", entries)));
            return path;
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name makes `GetField` return null and
        /// the call throws.
        /// </summary>
        private static T Get<T>(object owner, string field) =>
            (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// Protected handlers such as `OnDragDrop` or `WndProc` are looked up on `Control` and
        /// invoked on the actual control, so any override the control has still runs.
        /// </summary>
        private static void Invoke(Control target, string method, params object[] args) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);

        /// <summary>
        /// The file grid is read directly; the counts grid and the chart are private, so they are
        /// read through reflection.
        /// </summary>
        private static DataGridView Files(FormCompareHistograms form) => form.m_dataGridViewFiles;
        private static DataGridView Counts(FormCompareHistograms form) => Get<DataGridView>(form, "m_dataGridViewCellData");
        private static DraggableBoxChart Chart(FormCompareHistograms form) => Get<DraggableBoxChart>(form, "draggableBoxChart");

        private static IEnumerable<object> Column(DataGridView grid, int column) => grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value);
        /// <summary>
        /// Column 2 of the file grid holds the sample names, in display order.
        /// </summary>
        private static string Names(FormCompareHistograms form) => string.Join(";", Column(Files(form), 2));
        /// <summary>
        /// The totals row is always the last row of the counts grid.
        /// </summary>
        private static string Sum(FormCompareHistograms form) => Table(Counts(form)).Split(';').Last();

        /// <summary>
        /// Each row becomes its cell values joined by commas, and the rows are joined by
        /// semicolons, matching the expected strings in the tests.
        /// </summary>
        private static string Table(DataGridView grid) =>
            string.Join(";", grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));

        private static double[] Gates(FormCompareHistograms form) => new[] { Chart(form).StartGateSize, Chart(form).EndGateSize };

        /// <summary>
        /// Selects only curves whose tag ends with "Gate", which is how the gate bars are told
        /// apart from the sample curves.
        /// </summary>
        private static string[] Bars(FormCompareHistograms form) =>
            Chart(form).GraphPane.CurveList.Select(c => c.Tag as string).Where(t => t != null && t.EndsWith("Gate")).ToArray();

        /// <summary>
        /// The bins are sorted by size so the string does not depend on dictionary order.
        /// </summary>
        private static string Bin(Dictionary<string, Dictionary<int, int>> bin, CellLivingStatus status) =>
            string.Join(",", bin[status.ToString()].OrderBy(p => p.Key).Select(p => p.Key + ":" + p.Value));

        private static Point Pixel(DraggableBoxChart chart, double x)
        {
            ZedGraph.GraphPane pane = chart.GraphPane;
            // Converts an x value on the axis scale into screen pixels, at the vertical centre of
            // the y axis.
            PointF p = pane.GeneralTransform(x, (pane.YAxis.Scale.Min + pane.YAxis.Scale.Max) / 2, ZedGraph.CoordType.AxisXYScale);
            return Point.Round(p);
        }

        private static void Mouse(Control control, string method, Point at)
        {
            Invoke(control, method, new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
            // Pumps messages after each event, so any work the handler posts finishes before the
            // next event is sent.
            Ui.Pump();
        }

        /// <summary>The context menu request a right click sends.</summary>
        private static void RightClick(Control control)
        {
            // Sends the right-click context menu request through `WndProc`, so the control opens
            // its menu the way it does for a real click.
            Invoke(control, "WndProc", Message.Create(control.Handle, 0x7B, control.Handle, (IntPtr)(-1)));
            Ui.Pump();
        }

        /// <summary>A left click in the middle of a grid cell, as the mouse gives it.</summary>
        private static void Click(DataGridView grid, int column, int row)
        {
            Rectangle cell = grid.GetCellDisplayRectangle(column, row, false);
            // Aims at the centre of the cell so the hit test lands inside it.
            Point at = new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
            // Down, up and click are sent in this order because the grid reacts to each of them
            // and a real click produces all three.
            Mouse(grid, "OnMouseDown", at);
            Mouse(grid, "OnMouseUp", at);
            Mouse(grid, "OnMouseClick", at);
        }

        /// <summary>Runs action, types path into the file dialog it opens, answers message boxes with OK; returns their texts.</summary>
        private static List<string> Dialog(string path, Action action)
        {
            List<string> shown = new List<string>();
            // Every form already open is marked as handled, so only dialogs that `action` opens
            // get answered.
            HashSet<Form> handled = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // The timer keeps firing while `action` is blocked in a modal loop, which is what lets
            // it answer the dialogs.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // The list is copied first because closing a form changes
                    // `Application.OpenForms` during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !handled.Contains(f)).ToList())
                    {
                        // Each dialog is handled only once, even if it stays open across several
                        // ticks.
                        handled.Add(form);
                        // A file dialog is recognised by a plain, editable `ComboBox` (subclasses
                        // are excluded), which is where the file name is typed.
                        ComboBox name = Controls(form).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                        if (name != null)
                        {
                            name.Text = path;
                            // Clicked from a timer of its own, so that this one answers a prompt the click opens.
                            Timer click = new Timer { Interval = 10, Enabled = true };
                            click.Tick += delegate { click.Dispose(); ((Button)form.AcceptButton).PerformClick(); };
                            // `continue` skips the message-box handling, so the file dialog is
                            // never closed as if it were a message box.
                            continue;
                        }
                        // Mono's message box keeps its text in the private field `msgbox_text`;
                        // other dialogs fall back to their title.
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        shown.Add(text != null ? (string)text.GetValue(form) : form.Text);
                        // Setting `DialogResult` before `Close` makes the dialog return OK to
                        // whatever opened it.
                        form.DialogResult = DialogResult.OK;
                        form.Close();
                    }
                };
                timer.Start();
                action();
                // Pumps once `action` returns, so any prompts still queued are answered before the
                // timer is disposed.
                Ui.Pump();
            }
            return shown;
        }

        /// <summary>
        /// Walks the whole control tree depth-first, because the file name box is nested inside
        /// panels.
        /// </summary>
        private static IEnumerable<Control> Controls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
    }
}
