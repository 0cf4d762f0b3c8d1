/*
 * Drives the analyzer's main window through its menus, toolbar items, drag and drop, command line
 * and single-instance hand-over, and checks which documents open, where they open and which
 * messages appear. Non-public members of Program, MDIParent and Form are reached by reflection
 * with the Hidden flags. Menu items are found by their designer names through Item and All. Each
 * test builds its main window through Ui and wraps each action that may show a message in
 * Ui.Answer, whose result the tests read as the texts shown. Each test closes its windows with
 * Ui.CloseAll in a finally block, so a failed assertion leaves no form open for the next test.
 */
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PriviNor.Common.Utilities;
using TC10_Image_Analyzer;
using Xunit;

namespace PriviNor.Tests.Program
{
    /// <summary>The main window's jobs, as Program and MDIParent join them.</summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Reaches private and protected members, whether static or per instance, such as
        /// Program.LaunchSplash, SingleInstanceApplication.OnStartupNextInstance and the protected
        /// Form.OnDragEnter and OnDragDrop.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        /// <summary>
        /// Writes a version 2 count file under the given sample name with two cells, one flagged
        /// true and one false, and returns the path CountFile.WriteV2 gives it.
        /// </summary>
        private static string NewCountFile(string sampleName)
        {
            return CountFile.WriteV2(CountFile.V2Header(sampleName),
                new CountFile.Cell(1, 4, 4, 6, 6, true), new CountFile.Cell(2, 14, 10, 8, 8, false));
        }

        /// <summary>A main-window menu or toolbar item, found by its designer name.</summary>
        private static ToolStripItem Item(MDIParent main, string name)
        {
            // Searches each ToolStrip placed directly on the main window, which includes a
            // MenuStrip since it derives from ToolStrip, with nested drop-downs flattened by All;
            // First throws InvalidOperationException when no item has the name, so a renamed
            // designer item fails the test here.
            return main.Controls.OfType<ToolStrip>().SelectMany(strip => All(strip.Items)).First(item => item.Name == name);
        }

        /// <summary>
        /// Depth-first walk that yields each item before its drop-down children; it descends only
        /// into ToolStripMenuItem drop-downs, so items under other drop-down kinds are not reached.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<ToolStripItem> All(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                if (item is ToolStripMenuItem)
                    foreach (ToolStripItem child in All(((ToolStripMenuItem)item).DropDownItems))
                        yield return child;
            }
        }

        private static T Document<T>(string fileName) where T : Form, ISavableDocument
        {
            // Application.OpenForms includes MDI children, so this finds a document window by its
            // exact file path; it returns null when none is open and throws if two windows of type
            // T share the path.
            return Application.OpenForms.OfType<T>().SingleOrDefault(doc => doc.FileName == fileName);
        }

        private static Type ProgramType(string name)
        {
            // Looks types up by full name in the program's assembly, non-public ones included;
            // nested types use a plus sign, as in Program+SingleInstanceApplication, and a wrong
            // name returns null, which fails later with NullReferenceException.
            return typeof(MDIParent).Assembly.GetType("TC10_Image_Analyzer." + name);
        }

        [Fact]
        public void Start_ShowsTheSplashUntilTheMainWindowIsUp()
        {
            // Shows the splash through Program's non-public static launcher, which takes no
            // arguments; exactly one SplashForm must then be open.
            ProgramType("Program").GetMethod("LaunchSplash", Hidden).Invoke(null, null);
            SplashForm splash = Application.OpenForms.OfType<SplashForm>().Single();
            Assert.True(splash.Visible);

            // Once the main window is up, the splash must go away on its own; Closes waits up to 5
            // s for that.
            MDIParent main = Ui.NewMain();
            try
            {
                Assert.True(Closes(splash));
                Assert.True(main.Visible);
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void Start_TheSplashStillClosesAfterAMessageShownOverIt()
        {
            ProgramType("Program").GetMethod("LaunchSplash", Hidden).Invoke(null, null);
            SplashForm splash = Application.OpenForms.OfType<SplashForm>().Single();
            // Args holds a plain .jpg, which the main window refuses with one warning when shown,
            // so a modal message appears while the splash is still up.
            MDIParent main = new MDIParent { Args = new[] { CountFile.Write() } };
            try
            {
                // The plain .jpg's warning is answered after the splash's first tick (1.5 s).
                Assert.Single(Ui.Answer(DialogResult.OK, main.Show, 2000));
                // The splash must still close after the modal message hands control back.
                Assert.True(Closes(splash));
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        /// <summary>Lets the splash's timer run for up to 5 s; true once the splash is gone.</summary>
        private static bool Closes(SplashForm splash)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Ui.Pump lets the splash's timer tick, and the stopwatch bounds the wait, so a splash
            // that never closes fails the test rather than hanging it.
            while (!splash.IsDisposed && watch.ElapsedMilliseconds < 5000)
                Ui.Pump();
            return splash.IsDisposed;
        }

        [Fact]
        public void CommandLineFile_OpensOnShown_AndASecondLaunchHandsItsFileOver()
        {
            string first = NewCountFile("FIRST"), second = NewCountFile("SECOND");
            // Args carries the command-line file, which must open when the window is shown, so
            // Show runs inside Ui.Answer in case a message appears.
            MDIParent main = new MDIParent { Args = new[] { first } };
            try
            {
                Ui.Answer(DialogResult.OK, main.Show);
                Assert.NotNull(Document<FormImageAnalysis>(first));

                // What WindowsFormsApplicationBase does in the running copy when a second one
                // starts with one file: its command line, exe path first.
                Type application = ProgramType("Program+SingleInstanceApplication");
                // The true argument allows a non-public parameterless constructor.
                object running = Activator.CreateInstance(application, true);
                // The event-args type is taken from the base class's assembly,
                // Microsoft.VisualBasic, so the test needs no direct reference to it; its
                // constructor takes the command line and a bring-to-foreground flag.
                Type eventArgs = application.BaseType.Assembly.GetType("Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs");
                object args = Activator.CreateInstance(eventArgs, new ReadOnlyCollection<string>(new[] { "TC10_Image_Analyzer.exe", second }), true);
                // Invokes the protected override as if a second copy had started; the second file
                // must open in the main window that is already running.
                Ui.Answer(DialogResult.OK, () => application.GetMethod("OnStartupNextInstance", Hidden).Invoke(running, new[] { args }));
                Assert.NotNull(Document<FormImageAnalysis>(second));
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void SelectFileLoad_OpensCountImageAndRejectsPlainJpg()
        {
            string countFile = NewCountFile("SAMPLE01");
            string plainFile = CountFile.Write();
            MDIParent main = Ui.NewMain();
            try
            {
                // The count file opens as an image analysis window, keyed by its full path.
                FormImageAnalysis window = Ui.Open<FormImageAnalysis>(main, countFile);
                Assert.Equal(countFile, window.FileName);

                // SelectFileLoad reads and updates count, offset and start by reference as its
                // cascade state; fresh values are enough here because the file is refused.
                int count = 0, offset = 0;
                Point start = new Point(100, 100);
                bool opened = true;
                // opened starts true, so the assertion below shows that SelectFileLoad returned
                // false and not merely that the lambda never ran.
                var shown = Ui.Answer(DialogResult.OK, () => opened = main.SelectFileLoad(plainFile, ref count, ref offset, ref start));
                Assert.False(opened);
                // Exactly one message is shown, and it names the refused file.
                Assert.Contains(Path.GetFileName(plainFile), Assert.Single(shown));
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void NewComparative_LoadsThePickedCountFiles()
        {
            string a = NewCountFile("A"), b = NewCountFile("B"), plain = CountFile.Write();
            MDIParent main = Ui.NewMain();
            try
            {
                FormCompareHistograms form = new FormCompareHistograms(main) { NewDatafile = true };
                int added = 0;
                // The call returns how many of the picked files were added: 2 of 3 here, because
                // the plain .jpg is refused with one message that names it.
                var shown = Ui.Answer(DialogResult.OK, () => added = main.CompareHistogramsLoadingFiles(form, new[] { a, b, plain }, false));

                Assert.Equal(2, added);
                Assert.True(form.Visible);
                // CellHistogramFileExists is expected to report failure for each loaded file,
                // which this test takes as the sign that the file is already in the comparison.
                Assert.True(form.CellHistogramFileExists(a).IsFailed() && form.CellHistogramFileExists(b).IsFailed());
                Assert.Contains(Path.GetFileName(plain), Assert.Single(shown));
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void OpenComparative_ReadsPlainAndEncryptedTda()
        {
            // missing is only a path, with no file written there, so the .tda lists one count file
            // that exists and one that does not.
            string a = NewCountFile("A"), missing = CountFile.NewPath(".jpg");
            string plain = CountFile.NewPath(".tda"), encrypted = CountFile.NewPath(".tda");
            // The XML sets gate limits 9 and 20 and the Live cell type, and lists a as the
            // reference file and missing as the second entry.
            File.WriteAllText(plain, string.Format(
                "<TC20MUltiHistogram Reference=\"\" UsingCommonGate=\"true\" CommonLowGate=\"9\" CommonHighGate=\"20\" ActiveCellType=\"Live\">" +
                "<CellFileInfoBone Include=\"true\" Reference=\"true\" FileName=\"{0}\" />" +
                "<CellFileInfoBone Include=\"true\" Reference=\"false\" FileName=\"{1}\" /></TC20MUltiHistogram>", a, missing));
            // The same content is also written encrypted with FileCryptor, so both forms of .tda
            // go through the same load path and must give the same result.
            FileCryptor.GetInstance.EncryptFile(plain, encrypted);
            MDIParent main = Ui.NewMain();
            try
            {
                foreach (string tda in new[] { plain, encrypted })
                {
                    // Each file gets fresh cascade state, since SelectFileLoad updates it by
                    // reference.
                    int count = 0, offset = 0;
                    Point start = new Point(100, 100);
                    var shown = Ui.Answer(DialogResult.OK, () => main.SelectFileLoad(tda, ref count, ref offset, ref start));
                    // The comparison window is keyed by the .tda path and not by the count files
                    // it lists.
                    FormCompareHistograms form = Document<FormCompareHistograms>(tda);

                    Assert.False(form.Gated);
                    Assert.Equal(9, form.CommonLowGate);
                    Assert.Equal(20, form.CommonHighGate);
                    Assert.Equal(PriviNor.CellCount.CellLivingStatus.Live, form.ActiveCellStatus);
                    Assert.True(form.CellHistogramFileExists(a).IsFailed());
                    // The missing count file costs one message that names it, while the rest of
                    // the analysis still loads.
                    Assert.Contains(Path.GetFileName(missing), Assert.Single(shown));
                }
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void RecentFiles_OpensAnEntryAndDropsOnesWhoseFilesAreGone()
        {
            string kept = NewCountFile("KEPT"), gone = NewCountFile("GONE");
            MDIParent main = Ui.NewMain();
            try
            {
                // Opening and then closing each window puts its file on the recent list; gone is
                // handled last, so it is listed first.
                Ui.Open<FormImageAnalysis>(main, kept).Close();
                Ui.Open<FormImageAnalysis>(main, gone).Close();
                // Deleting the file after it was listed sets up a recent entry that outlives its
                // file.
                File.Delete(gone);

                ToolStripMenuItem recent = (ToolStripMenuItem)Item(main, "recentFilesToolStripMenuItem");
                // Each entry carries its full file path in Tag, so the test finds entries by path
                // and not by their display text.
                Func<string, ToolStripItem> entry = file => recent.DropDownItems.Cast<ToolStripItem>().FirstOrDefault(item => (string)item.Tag == file);
                Assert.Equal(new[] { gone, kept }, recent.DropDownItems.Cast<ToolStripItem>().Take(2).Select(item => (string)item.Tag));

                Ui.Answer(DialogResult.OK, entry(kept).PerformClick);
                Assert.NotNull(Document<FormImageAnalysis>(kept));

                // Clicking the entry whose file is gone shows one message naming the path and
                // removes that entry, while the other entry stays.
                var shown = Ui.Answer(DialogResult.OK, entry(gone).PerformClick);
                Assert.Contains(gone, Assert.Single(shown));
                Assert.Null(entry(gone));
                Assert.NotNull(entry(kept));
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void DroppedFiles_OpenCascaded()
        {
            string a = NewCountFile("A"), b = NewCountFile("B"), c = NewCountFile("C");
            MDIParent main = Ui.NewMain();
            try
            {
                // A FileDrop data object holding two count files; Effect starts as None, so the
                // assertion below shows that OnDragEnter set it.
                DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { a, b }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                // The protected handlers are invoked through Form's methods by reflection, which
                // still dispatches to any overrides in MDIParent.
                typeof(Form).GetMethod("OnDragEnter", Hidden).Invoke(main, new object[] { drop });
                Assert.Equal(DragDropEffects.Copy, drop.Effect);
                Ui.Answer(DialogResult.OK, () => typeof(Form).GetMethod("OnDragDrop", Hidden).Invoke(main, new object[] { drop }));

                Point first = Document<FormImageAnalysis>(a).Location, second = Document<FormImageAnalysis>(b).Location;
                // Each dropped file after the first opens 20 pixels right of and below the one
                // before: a first window at (x, y) puts the second at (x + 20, y + 20).
                Assert.Equal(new Point(first.X + 20, first.Y + 20), second);

                // Once a long batch's columns reach the right edge of the screens, they start again at (120,120).
                int count = 1, offset = SystemInformation.VirtualScreen.Width;
                // Starting at the bottom of the virtual screen with an offset as wide as the
                // screen puts the next window past both edges, so the placement wraps.
                Point start = new Point(100, SystemInformation.VirtualScreen.Bottom);
                Ui.Answer(DialogResult.OK, () => main.SelectFileLoad(c, ref count, ref offset, ref start));
                Assert.Equal(new Point(120, 120), Document<FormImageAnalysis>(c).Location);
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void WindowsMenu_ListsTheDocumentsAndClosesAllButModifiedOnes()
        {
            string clean = NewCountFile("CLEAN"), dirty = NewCountFile("DIRTY");
            MDIParent main = Ui.NewMain();
            try
            {
                FormImageAnalysis cleanWindow = Ui.Open<FormImageAnalysis>(main, clean);
                FormImageAnalysis dirtyWindow = Ui.Open<FormImageAnalysis>(main, dirty);
                ToolStripMenuItem windows = (ToolStripMenuItem)Item(main, "m_ToolStripMenuItemWindows");
                Func<string, ToolStripItem> entry = file => windows.DropDownItems.Cast<ToolStripItem>().FirstOrDefault(item => (string)item.Tag == file);

                // Activating a window shows nothing under Xvfb without a window manager: the
                // menu's entries and Close All are what can be seen.
                Assert.NotNull(entry(clean));
                Assert.NotNull(entry(dirty));

                // Editing the sample name box marks the window as having unsaved changes, which
                // IsDirty reports.
                dirtyWindow.Controls.Find("m_SampleNameTextBox", true)[0].Text = "EDITED";
                Assert.True(dirtyWindow.IsDirty);
                // Close All shows one message; the unmodified window is disposed and the modified
                // one stays open, and the Windows menu drops only the closed window's entry.
                var shown = Ui.Answer(DialogResult.OK, Item(main, "closeAllToolStripMenuItem").PerformClick);
                Assert.Single(shown);
                Assert.True(cleanWindow.IsDisposed);
                Assert.False(dirtyWindow.IsDisposed);
                Assert.Null(entry(clean));
                Assert.NotNull(entry(dirty));
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void HelpItems_OpenTheirTargetOrShowTheirMessage()
        {
            MDIParent main = Ui.NewMain();
            try
            {
                // No user guide beside the program, no sample folder and no browser here.
                Assert.Contains("User Guide.pdf", Assert.Single(Ui.Answer(DialogResult.OK, Item(main, "contentsToolStripMenuItem").PerformClick)));
                Assert.Contains("SampleFiles", Assert.Single(Ui.Answer(DialogResult.OK, Item(main, "sampleFilesToolStripMenuItem").PerformClick)));
                // The logo item is expected to show no message.
                Assert.Empty(Ui.Answer(DialogResult.OK, Item(main, "m_LogoToolStripLabel").PerformClick));

                string about = Assert.Single(Ui.Answer(DialogResult.OK, Item(main, "aboutToolStripMenuItem").PerformClick));
                // The About dialog's captured text is "About " followed by the product name from
                // the assembly's AssemblyProductAttribute.
                Assert.Equal("About " + typeof(MDIParent).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product, about);
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void Exit_KeepsUnsavedDocumentsOpen_ElseSavesPlacementAndSettings()
        {
            string file = NewCountFile("EXIT");
            MDIParent main = Ui.NewMain();
            try
            {
                FormImageAnalysis window = Ui.Open<FormImageAnalysis>(main, file);
                window.Controls.Find("m_SampleNameTextBox", true)[0].Text = "EDITED";
                ToolStripItem exit = Item(main, "exitToolStripMenuItem");
                // With an unsaved edit, Exit shows one message and leaves both the main window and
                // the document open.
                Assert.Single(Ui.Answer(DialogResult.OK, exit.PerformClick));
                Assert.False(main.IsDisposed);
                Assert.False(window.IsDisposed);

                // AppClosing is set and the save question is answered No, so the edited window
                // closes without saving and no longer holds up Exit.
                window.AppClosing = true;
                Ui.Answer(DialogResult.No, window.Close);
                // Values that differ from run to run, as the settings outlive the test.
                int shift = new Random().Next(1, 50);
                string folder = Directory.CreateDirectory(CountFile.NewPath("")).FullName;
                // The current directory becomes a new folder, which the test then expects Exit to
                // store as InitialDirectory.
                Directory.SetCurrentDirectory(folder);
                main.Location = new Point(100 + shift, 90);
                main.Size = new Size(850 + shift, 700);
                // With nothing left unsaved, Exit shows no message and disposes the main window.
                Assert.Empty(Ui.Answer(DialogResult.OK, exit.PerformClick));
                Assert.True(main.IsDisposed);

                ApplicationSettingsBase settings = (ApplicationSettingsBase)ProgramType("Properties.Settings").GetProperty("Default").GetValue(null);
                // Reload rereads the persisted settings, so the assertions check what Exit wrote
                // and not values still held in memory.
                settings.Reload();
                Assert.Equal(new Point(100 + shift, 90), settings["Location"]);
                Assert.Equal(new Size(850 + shift, 700), settings["MainWindowSize"]);
                Assert.Equal(folder, settings["InitialDirectory"]);
                // RecentFiles is one string, and it must begin with this test's file, the one
                // opened most recently.
                Assert.StartsWith(file, (string)settings["RecentFiles"]);
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }
    }
}
