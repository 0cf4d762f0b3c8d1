/*
 * Turns each comparative report element into PDF content according to its section kind: text areas
 * for the data file and histogram settings, tables for the two sample tables, and an image for the
 * histogram chart. Each piece goes through the base class's AddPageElement with x and y passed by
 * reference, so the vertical position one call leaves behind is where the next piece starts. Every
 * handled section except the data file ends with a separator, so the data file line sits directly
 * above whatever section comes next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ceTe.DynamicPDF;
using TC10_Image_Analyzer.Report;

namespace TC10_Image_Analyzer
{
    /// <summary>
    /// Lays out the comparative report sections on the current last page of the PDF document.
    /// </summary>
    public class ComparativeReportEngine : ReportBaseEngine
    {

        public ComparativeReportEngine(): base()
        {
        }

        /// <summary>
        /// Adds one section at (x, y) and moves y down past it. Title, CompanyLogo and CurrentDate
        /// are drawn by the page template, so nothing is added for them here.
        /// </summary>
        protected override void AddContent(Document doc, IReportElement reportElement, float x, ref float y)
        {
            // ReportSectionEnum is read as a ComparativeReportData.ReportSections value. Values
            // with no case below fall through the switch and add nothing, leaving y unchanged.
            ComparativeReportData.ReportSections enumReportElement = (ComparativeReportData.ReportSections)reportElement.ReportSectionEnum;
            // Content starts on the document's last page. curPage goes to AddPageElement by
            // reference, so a later call in the same case works on whatever page the previous call
            // left in it.
            ceTe.DynamicPDF.Page curPage = doc.Pages[doc.Pages.Count - 1];
            switch (enumReportElement)
            {
                case ComparativeReportData.ReportSections.DataFile:
                    {
                        string dataSource = reportElement.DisplayName;
                        // These as casts give null instead of throwing when Data holds another
                        // type, and that null is passed on as is.
                        string pathNameString = reportElement.Data as System.String;
                        AddPageElement(doc, ref curPage, this.CreateFormattedTextArea(dataSource, pathNameString, this.DetailLineStyle, TextAlign.Center, x, y), ref x, ref y);
                        break;
                    }
                case ComparativeReportData.ReportSections.HistogramSettings:
                    {
                        string desc = reportElement.DisplayName;
                        List<string> settings = reportElement.Data as List<string>;
                        AddPageElement(doc, ref curPage, this.CreateFormattedTextArea(desc, settings, this.DetailLineStyle, TextAlign.Center, x, y), ref x, ref y);
                        AddSectionSeparator(ref curPage, ref x, ref y);
                        break;
                    }
                case ComparativeReportData.ReportSections.SampleFileTable:
                    {
                        List<List<string>> pageData = reportElement.Data as List<List<string>>;
                        AddPageElement(doc, ref curPage, this.CreateTable(pageData, HorizontalAlignment.Center), ref x, ref y);
                        AddSectionSeparator(ref curPage, ref x, ref y);
                        break;
                    }
                case ComparativeReportData.ReportSections.HistogramChart:
                    {
                        Image img = reportElement.Data as Image;
                        AddPageElement(doc, ref curPage, img, ref x, ref y, false);
                        AddSectionSeparator(ref curPage, ref x, ref y);
                        break;
                    }
                case ComparativeReportData.ReportSections.SampleCellSizeTable:
                    {
                        // The display name ("{cell type} Counts") heads the table as a bold line.
                        string tableTitle = reportElement.DisplayName;
                        List<List<string>> pageData = reportElement.Data as List<List<string>>;
                        // The title is drawn as its own text area with empty detail text before
                        // the table, so the table starts below it.
                        AddPageElement(doc, ref curPage, this.CreateFormattedTextArea(tableTitle, string.Empty, this.DetailLineStyle, TextAlign.Center, x, y), ref x, ref y);
                        AddPageElement(doc, ref curPage, this.CreateTable(pageData, HorizontalAlignment.Center), ref x, ref y);
                        AddSectionSeparator(ref curPage, ref x, ref y);
                        break;
                    }
            }
        }
    }
}
