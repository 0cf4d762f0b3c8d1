/*
 * Renders one report element at a time into a DynamicPDF document through the AddContent override
 * of ReportBaseEngine. AddContent reads the element's section kind and takes the document's last
 * page as the current page. It passes that page and the x and y position by reference into the
 * base class helpers, so whatever page or position one helper leaves behind is what the next call
 * sees. Images, text lines, the size table and the result block each use a different helper, and
 * only some sections are followed by a separator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ceTe.DynamicPDF;
using TC10_Image_Analyzer.Report;
using PriviNor.CellCount;
using PriviNor.CellCount.CellCountAnalysis;

namespace TC10_Image_Analyzer
{
    public class ImageReportEngine : ReportBaseEngine
    {

        public ImageReportEngine(): base()
        {
        }

        protected override void AddContent(Document doc, IReportElement reportElement, float x, ref float y)
        {
            // The element's section value is read as ImageReportData.ReportSections; values
            // without a case below add nothing.
            ImageReportData.ReportSections enumReportElement = (ImageReportData.ReportSections)reportElement.ReportSectionEnum;
            // Drawing starts on the document's last page. Because curPage is a local, any page a
            // helper assigns to it lasts only for this call. Changes to y reach the caller through
            // its ref parameter, while changes to x do not.
            ceTe.DynamicPDF.Page curPage = doc.Pages[doc.Pages.Count - 1];
            switch (enumReportElement)
            { 
                // Data is read with as, so a value that is not an Image reaches AddPageElement as
                // null.
                case ImageReportData.ReportSections.CellImage:
                    {
                        Image img = reportElement.Data as Image;
                        AddPageElement(doc, ref curPage, img, ref x, ref y, false);
                        AddSectionSeparator(ref curPage, ref x, ref y);
                        break;
                    }
                case ImageReportData.ReportSections.HistogramChart:
                    {
                        Image img = reportElement.Data as Image;
                        AddPageElement(doc, ref curPage, img, ref x, ref y, false);
                        AddSectionSeparator(ref curPage, ref x, ref y);
                        break;
                    }
                // The four text sections below share one layout: DisplayName is the label and Data
                // the string value. The line is centred in the detail style and has no separator
                // after it.
                case ImageReportData.ReportSections.DataFile:
                    {
                        string dataSource = reportElement.DisplayName;
                        string pathNameString = reportElement.Data as System.String;
                        AddPageElement(doc, ref curPage, this.CreateFormattedTextArea(dataSource, pathNameString, this.DetailLineStyle, TextAlign.Center, x, y), ref x, ref y);
                        break;
                    }
                case ImageReportData.ReportSections.SerialNumber:
                    {
                        string serialNumber = reportElement.DisplayName;
                        string pathNameString = reportElement.Data as System.String;
                        AddPageElement(doc, ref curPage, this.CreateFormattedTextArea(serialNumber, pathNameString, this.DetailLineStyle, TextAlign.Center, x, y), ref x, ref y);
                        break;
                    }
                case ImageReportData.ReportSections.Notes:
                    {
                        string notes = reportElement.DisplayName;
                        string pathNameString = reportElement.Data as System.String;
                        AddPageElement(doc, ref curPage, this.CreateFormattedTextArea(notes, pathNameString, this.DetailLineStyle, TextAlign.Center, x, y), ref x, ref y);
                        break;
                    }
                case ImageReportData.ReportSections.SampleName:
                    {
                        string sampleName = reportElement.DisplayName;
                        string pathNameString = reportElement.Data as System.String;
                        AddPageElement(doc, ref curPage, this.CreateFormattedTextArea(sampleName, pathNameString, this.DetailLineStyle, TextAlign.Center, x, y), ref x, ref y);
                        break;
                    }
                // Data is expected as rows of cells, the shape GetTableOutput builds with its
                // header row first.
                case ImageReportData.ReportSections.CellSizeCountTable:
                    {
                        List<List<string>> pageData = reportElement.Data as List<List<string>>;
                        AddPageElement(doc, ref curPage, this.CreateTable(pageData, HorizontalAlignment.Center), ref x, ref y);
                        AddSectionSeparator(ref curPage, ref x, ref y);
                        break;
                    }
                case ImageReportData.ReportSections.CellCountResult:
                    {
                        string desc = reportElement.DisplayName;
                        List<string> cellResultData = reportElement.Data as List<string>;

                        AddPageElement(doc, ref curPage, this.CreateFormattedTextArea(desc, cellResultData, this.DetailLineStyle, TextAlign.Center, x, y), ref x, ref y);
                        AddSectionSeparator(ref curPage, ref x, ref y);
                        break;
                    }
                // Recognised but draws nothing, so it neither moves y nor adds a separator.
                case ImageReportData.ReportSections.ImageFileCreated:
                    {
                        break;
                    }
            }
        }
    }
}
