/*
 * Checks the PDF reports made from an image analysis window, from a comparative analysis window
 * and directly through ImageReportEngine, reading each PDF back with PdfSharp. ReadPdf turns each
 * page's content stream into the text of its string operands and counts the images drawn, less one
 * logo per page, so the tests can assert on words, row order, page breaks and pictures.
 * ReachEngine wraps the image engine to record how far down the page its sections reach and can
 * lay the notes out as a plain text area, so long notes are checked in both layouts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ceTe.DynamicPDF.PageElements;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using TC10_Image_Analyzer;
using TC10_Image_Analyzer.Report;
using Xunit;

namespace PriviNor.Tests.Program
{
    public class ReportTests
    {
        [Fact]
        public void ImageReport_ReportButtonWritesPdfBesideImage()
        {
            // Three cells, two of them flagged true: the report's live share is 2 of 3, which
            // shows as 67%.
            string countFile = CountFile.WriteV2(CountFile.V2Header("REPORT01", 5, 30),
                new CountFile.Cell(1, 2, 2, 12, 10, true), new CountFile.Cell(2, 16, 2, 12, 10, false),
                new CountFile.Cell(3, 2, 10, 16, 14, true));
            // The report is written beside the count file under the same name with a .pdf
            // extension.
            string pdfFile = Path.ChangeExtension(countFile, ".pdf");
            MDIParent main = Ui.NewMain();
            try
            {
                FormImageAnalysis window = Ui.Open<FormImageAnalysis>(main, countFile);
                // After the file is written, Process.Start may fail under Mono and show a message.
                Ui.Answer(DialogResult.OK, () => ReportButton(window).PerformClick());

                int images;
                // Pages are joined with no separator; every string already ends in a space, so
                // phrases that span several strings still match.
                string text = string.Join("", ReadPdf(pdfFile, out images));
                Assert.Contains("TC20 Image Analyzer Image Analysis Report Report Time:", text);
                Assert.Contains("Image File: " + countFile + " Sample Name: REPORT01 ", text);
                Assert.Contains("Gated Count: Total Cells:", text);
                Assert.Contains("Live Cell Percentage: 67%", text);
                Assert.Contains("10 2 1 1 14 1 1 0 Total 3 2 1 ", text);
                // The histogram chart and the cell image, besides the logo on each page.
                Assert.Equal(2, images);
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void ComparativeReport_ReportButtonWritesPdf()
        {
            string[] files =
            {
                CountFile.WriteV2(CountFile.V2Header("ALPHA"), new CountFile.Cell(1, 2, 2, 12, 10, true),
                    new CountFile.Cell(2, 16, 2, 12, 10, false), new CountFile.Cell(3, 2, 10, 16, 14, true)),
                CountFile.WriteV2(CountFile.V2Header("BETA"), new CountFile.Cell(1, 2, 2, 12, 10, true),
                    new CountFile.Cell(2, 16, 2, 16, 14, true), new CountFile.Cell(3, 2, 10, 16, 14, false))
            };
            string folder = Path.GetDirectoryName(CountFile.NewPath(""));
            string oldFolder = Directory.GetCurrentDirectory();
            MDIParent main = Ui.NewMain();
            try
            {
                // A new analysis is named after the current folder, as File > New Comparative Analysis does.
                Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(folder, Guid.NewGuid().ToString("N"))).FullName);
                FormCompareHistograms window = new FormCompareHistograms(main) { NewDatafile = true };
                // The assertion runs inside Ui.Answer so that any messages are answered; both
                // count files must be added.
                Ui.Answer(DialogResult.OK, () => Assert.Equal(2, main.CompareHistogramsLoadingFiles(window, files, false)));
                Ui.Answer(DialogResult.OK, () => ReportButton(window).PerformClick());

                int images;
                // The report PDF takes the analysis file's name with a .pdf extension.
                string text = string.Join("", ReadPdf(Path.ChangeExtension(window.FileName, ".pdf"), out images));
                Assert.Contains("TC20 Image Analyzer Comparative Analysis Report Report Time:", text);
                Assert.Contains("Comparative File: " + window.FileName + " Parameters: Cell population: Total", text);
                Assert.Contains(" ALPHA ", text);
                Assert.Contains(" BETA ", text);
                Assert.Contains("Total Cell Counts: Diameter (µm) ALPHA BETA ", text);
                Assert.Contains(" 10 2 1 ", text);
                Assert.Contains(" 14 1 2 ", text);
                Assert.Equal(1, images);
            }
            finally
            {
                Directory.SetCurrentDirectory(oldFolder);
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void CreateReport_LongTableContinuesOnNextPageUnderRepeatedHeader()
        {
            // One header row and 60 data rows, more than a single page holds.
            List<List<string>> table = new List<List<string>> { new List<string> { "Diameter (µm)", "Total Cell Count" } };
            for (int i = 0; i < 60; i++)
                table.Add(new List<string> { "row" + i, "n" + i });
            ImageReportData data = new ImageReportData("Title", "Subtitle", null, "file.jpg", "SAMPLE", "SN1",
                DateTime.Now, "", new List<string>(), "", null, "", null, table);
            // With the cell image and chart cleared, the table alone sets the layout.
            data.CellImage = null;
            data.HistogramChart = null;
            string pdfFile = CountFile.NewPath(".pdf");

            new ImageReportEngine().CreateReport(data, pdfFile, true);

            int images;
            List<string> pages = ReadPdf(pdfFile, out images);
            // The table must split over exactly two pages.
            Assert.Equal(2, pages.Count);
            // Splitting a page's text on the header leaves one piece after it only when the header
            // appears exactly once, so each page repeats the header a single time.
            Assert.All(pages, page => Assert.Single(page.Split(new[] { "Diameter (µm) Total Cell Count " }, StringSplitOptions.None).Skip(1)));
            Assert.Contains("Diameter (µm) Total Cell Count row0 n0 ", pages[0]);
            Assert.Contains(" row59 n59 ", pages[1]);
            // Each row must appear on exactly one page, so no row is lost or duplicated at the
            // break.
            for (int i = 0; i < 60; i++)
                Assert.Single(pages, page => page.Contains(" row" + i + " n" + i + " "));
        }

        [Fact]
        public void CreateReport_LongNotesContinueAboveTheFooter()
        {
            // 48 lines fit on the first page; the other 60 (690 pt) are taller than a page's usable
            // height (649 pt) but not than it plus the header (71 pt), so they need two more pages.
            string notes = string.Join("\n", Enumerable.Range(0, 108).Select(i => "note" + i));
            // The notes are laid out once through the engine's own notes section and once as a
            // plain text area.
            foreach (bool plainText in new[] { false, true })
            {
                ImageReportData data = new ImageReportData("Title", "Subtitle", null, "file.jpg", "SAMPLE", "SN1",
                    DateTime.Now, notes, new List<string>(), "", null, "", null, new List<List<string>>());
                data.CellImage = null;
                data.HistogramChart = null;
                data.CellSizeCountTable = null;
                ReachEngine engine = new ReachEngine { PlainNotes = plainText };
                string pdfFile = CountFile.NewPath(".pdf");

                engine.CreateReport(data, pdfFile, true);

                int images;
                List<string> pages = ReadPdf(pdfFile, out images);
                // No section may end below the page's usable area, measured down from StartY.
                Assert.InRange(engine.Bottom, 0f, engine.StartY + engine.CurrentPageHeight);
                for (int i = 0; i < 108; i++)
                    Assert.Single(pages, page => page.Contains(" note" + i + " "));
            }
        }

        [Fact]
        public void SectionClear_DropsItsDisposedImage()
        {
            ReportSectionElement section = new ReportSectionElement(ImageReportData.ReportSections.CellImage, true, "Cell Image", null);
            section.SetData(new System.Drawing.Bitmap(4, 4));

            // Clear is non-public, so it is invoked by reflection; afterwards the section must no
            // longer hand out its image.
            typeof(ReportSectionElement).GetMethod("Clear", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(section, null);

            Assert.Null(section.DataAsImage);
        }

        /// <summary>
        /// The image report engine, noting how far down a page its sections reach; with PlainNotes
        /// the notes are laid out as a plain text area.
        /// </summary>
        private class ReachEngine : ImageReportEngine
        {
            public bool PlainNotes;
            /// <summary>
            /// The lowest y reached so far, updated after every section whichever layout ran.
            /// </summary>
            public float Bottom;

            protected override void AddContent(ceTe.DynamicPDF.Document doc, IReportElement reportElement, float x, ref float y)
            {
                if (PlainNotes && (ImageReportData.ReportSections)reportElement.ReportSectionEnum == ImageReportData.ReportSections.Notes)
                {
                    // The notes go on the last page, where content is being added.
                    ceTe.DynamicPDF.Page page = doc.Pages[doc.Pages.Count - 1];
                    // Height 0 is replaced on the next line by the text's required height, so the
                    // area holds all of the notes; AddPageElement may then carry it onto further
                    // pages, updating page and y.
                    TextArea text = new TextArea((string)reportElement.Data, x, y, CurrentPageWidth, 0, ceTe.DynamicPDF.Font.TimesRoman) { FontSize = 10 };
                    text.Height = text.GetRequiredHeight();
                    AddPageElement(doc, ref page, text, ref x, ref y);
                }
                else
                    base.AddContent(doc, reportElement, x, ref y);
                Bottom = Math.Max(Bottom, y);
            }
        }

        private static ToolStripItem ReportButton(Form window)
        {
            // Find searches nested controls, and Single throws unless exactly one toolbar has this
            // name; the Items lookup by name returns null when the button is missing.
            return ((ToolStrip)window.Controls.Find("m_toolStrip", true).Single()).Items["m_ReportToolStripButton"];
        }

        /// <summary>
        /// The text each page of a PDF draws, one space after each string, and how many images
        /// other than the logo (drawn once on each page) the document draws.
        /// </summary>
        private static List<string> ReadPdf(string path, out int images)
        {
            List<string> pages = new List<string>();
            int drawn = 0;
            using (PdfDocument pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import))
            {
                foreach (PdfPage page in pdf.Pages)
                {
                    StringBuilder text = new StringBuilder();
                    // Only top-level operators are read; each Do draws an XObject and is counted
                    // as an image.
                    foreach (COperator op in ContentReader.ReadContent(page).OfType<COperator>())
                    {
                        if (op.OpCode.OpCodeName == OpCodeName.Do)
                            drawn++;
                        // Every string operand is appended with a trailing space, which is why the
                        // phrases the tests expect end in spaces.
                        foreach (CString value in op.Operands.OfType<CString>())
                            text.Append(value.Value).Append(' ');
                    }
                    pages.Add(text.ToString());
                }
            }
            // One Do per page is taken to be the logo, so 2 pages with 4 Do operators give 2
            // images.
            images = drawn - pages.Count;
            return pages;
        }
    }
}
