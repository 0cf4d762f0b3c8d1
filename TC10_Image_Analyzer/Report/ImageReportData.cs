/*
 * Holds the data for printed reports: ImageReportData covers one sample and ComparativeReportData
 * covers several. Each constructor stores its arguments in private fields and wraps each one in a
 * ReportSectionElement whose Data is the same value, so a renderer reads the value through that
 * element. GetReportSections walks the class's own ReportSections enum and returns only the
 * non-null sections that have a switch case, so the enum's declared order is the order of the
 * report. Both constructors take the report time from DateTime.Now and use the embedded logo
 * resource when no logo is passed.
 */
using System;
using System.Drawing;
using System.IO;
using TC10_Image_Analyzer.Properties;
using System.Collections.Generic;


namespace TC10_Image_Analyzer.Report
{
    /// <summary>
    /// Holds the data for a single-sample report as a set of ReportSectionElement objects, one for
    /// each section.
    /// </summary>
    public class ImageReportData : IReportData
    {
        /// <summary>
        /// Backing values for the sections; every one assigned in the constructor is also set as
        /// the matching element's Data, so the field and the element refer to the same string,
        /// image or list.
        /// </summary>
        private string m_Title;
        private string m_SubTitle;
        private string m_SampleName;
        private string m_AppVersion;
        private Image m_CompanyLogo;
        private Image m_CellImage;
        private Image m_HistogramChart;
        private string m_User;
        private string m_SerialNumber;
        private DateTime m_ImageFileCreated;

        private string m_DataFileName;
        private string m_Notes;
        private bool m_IsDirty;
        /// <summary>
        /// The empty-list initializer is replaced by the constructor's dataTable argument, so a
        /// null argument leaves CellSizeCountTable with null Data while the section object itself
        /// is still created and returned.
        /// </summary>
        private List<List<string>> m_DataTable = new List<List<string>>();
        private List<string> m_CountResult = new List<string>();

        /// <summary>
        /// No values are set explicitly, so the numbers follow declaration order from Unassigned =
        /// 0. Moving or inserting a member changes where that section appears in the report.
        /// </summary>
        public enum ReportSections
        {
            Unassigned,
            PageHeader,
            Title,
            SubTitle,
            PageFooter,
            CompanyLogo,
            PageNumber,
            CurrentDate,
            Header,
            User,
            Instrument,
            DataFile,
            SampleName,
            SerialNumber,
            Notes,
            CellCountResult,
            HistogramChart,
            ImageFileCreated,
            CellSizeCountTable,
            CellImage
        }

        /// <summary>
        /// The setters are public, so setting a property that has a case in GetReportSections to
        /// null drops that section from the output. ShowInReport is not checked in
        /// GetReportSections, so a section with ShowInReport false is still returned.
        /// </summary>
        public ReportSectionElement PageHeader { get; set; }
        public ReportSectionElement PageFooter { get; set; }
        public ReportSectionElement Title { get; set; }
        public ReportSectionElement SubTitle { get; set; }
        public ReportSectionElement CompanyLogo { get; set; }
        public ReportSectionElement PageNumber { get; set; }
        public ReportSectionElement CurrentDate { get; set; }
        public ReportSectionElement Header { get; set; }
        public ReportSectionElement User { get; set; }
        public ReportSectionElement SerialNumber { get; set; }
        public ReportSectionElement DataFileName { get; set; }
        public ReportSectionElement ImageFileCreated { get; set; }
        public ReportSectionElement CellCountResult { get; set; }
        public ReportSectionElement Notes { get; set; }
        public ReportSectionElement CellImage { get; set; }
        public ReportSectionElement HistogramChart { get; set; }
        public ReportSectionElement SampleName { get; set; }
        public ReportSectionElement CellSizeCountTable { get; set; }
        /// <summary>
        /// This initializer is overwritten by the constructor, so the stored time is the moment of
        /// construction.
        /// </summary>
        private DateTime m_CurrentDate = DateTime.Now;

        /// <summary>
        /// Sections come out in the declared order of the ReportSections enum, and null properties
        /// are skipped. Sections without a case here, such as SubTitle, SerialNumber and
        /// PageHeader, are never returned, so the enum order sets the report layout.
        /// </summary>
        public List<ReportSectionElement> GetReportSections()
        {
            List<ReportSectionElement> reportSections = new List<ReportSectionElement>();

            // Enum.GetValues gives the values in ascending numeric order, which here is
            // declaration order. With every section built by the constructor, the result has 11
            // entries: Title, CompanyLogo, CurrentDate, DataFile, SampleName, Notes,
            // CellCountResult, HistogramChart, ImageFileCreated, CellSizeCountTable, CellImage.
            Type enumType = typeof(ReportSections);
            foreach (ReportSections reportElement in System.Enum.GetValues(enumType))
            {
                // The switch covers only the listed sections; other enum values fall through and
                // are not added.
                switch (reportElement)
                {
                    // The order of the cases has no effect: Title comes before CompanyLogo in the
                    // output because Title = 2 and CompanyLogo = 5, even though the logo case is
                    // listed first.
                    case ReportSections.CompanyLogo:
                        if (CompanyLogo != null)
                            reportSections.Add(CompanyLogo);
                        break;
                    case ReportSections.Title:
                        if (Title != null)
                            reportSections.Add(Title);
                        break;
                    case ReportSections.CurrentDate:
                        if (CurrentDate != null)
                            reportSections.Add(CurrentDate);
                        break;
                    case ReportSections.ImageFileCreated:
                        if (ImageFileCreated != null)
                            reportSections.Add(ImageFileCreated);
                        break;
                    case ReportSections.DataFile:
                        if (DataFileName != null)
                            reportSections.Add(DataFileName);
                        break;
                    case ReportSections.CellImage:
                        if (CellImage != null)
                            reportSections.Add(CellImage);
                        break;
                    case ReportSections.Notes:
                        if (Notes != null)
                            reportSections.Add(Notes);
                        break;
                    case ReportSections.CellCountResult:
                        if (CellCountResult != null)
                            reportSections.Add(CellCountResult);
                        break;
                    case ReportSections.HistogramChart:
                        if (HistogramChart != null)
                            reportSections.Add(HistogramChart);
                        break;
                    case ReportSections.SampleName:
                        if (SampleName != null)
                            reportSections.Add(SampleName);
                        break;
                    case ReportSections.CellSizeCountTable:
                        if (CellSizeCountTable != null)
                            reportSections.Add(CellSizeCountTable);
                        break;
                }
            }
            // Each call builds a new list, but it holds the same element instances, so changing
            // Data, ShowInReport or DisplayName on a returned element changes this object.
            return reportSections;
        }

        /// <summary>
        /// gatedResult and table are accepted but not stored. Every section is created with
        /// ShowInReport set to true.
        /// </summary>
        public ImageReportData(string title, string subTitle,
            Image companyLogo, string datafileName, string sampleName, string deviceSerial, DateTime createdData,
            string note, List<string> countResult,
            string gatedResult, Image cellImage, string table, Image histgramChart, List<List<string>> dataTable)
        {
            // The display name is the enum name "Title". A null title still produces a section,
            // and DataAsString gives an empty string for it.
            m_Title = title;
            Title = new ReportSectionElement(ReportSections.Title, true, ReportSections.Title.ToString(), null);
            Title.Data = m_Title;

            m_SubTitle = subTitle;
            SubTitle = new ReportSectionElement(ReportSections.SubTitle, true, ReportSections.SubTitle.ToString(), null);
            SubTitle.Data = m_SubTitle;

            if (companyLogo == null)
            {
                // A null logo falls back to the logo in the embedded resources, so CompanyLogo
                // data is never null.
                m_CompanyLogo = Resources.PriviNor_Logo_Large;
            }
            else
            {
                m_CompanyLogo = companyLogo;
            }
            // The logo section has a null DisplayName, so ToString on it returns null.
            CompanyLogo = new ReportSectionElement(ReportSections.CompanyLogo, true, null, null);
            CompanyLogo.Data = m_CompanyLogo;

            m_DataFileName = datafileName;
            // The enum member is DataFile while the property is DataFileName; GetReportSections
            // maps one to the other.
            DataFileName = new ReportSectionElement(ReportSections.DataFile, true, "Image File", null);
            DataFileName.Data = m_DataFileName;

            m_SampleName = sampleName;
            SampleName = new ReportSectionElement(ReportSections.SampleName, true, "Sample Name", null);
            SampleName.Data = m_SampleName;

            m_SerialNumber = deviceSerial;
            // This display label matches SampleName's label.
            SerialNumber = new ReportSectionElement(ReportSections.SerialNumber, true, "Sample Name", null);
            SerialNumber.Data = m_SerialNumber;

            // A null cellImage still creates the section, and DataAsImage returns null for it, so
            // a renderer must handle an image section that has no image.
            m_CellImage = cellImage;
            CellImage = new ReportSectionElement(ReportSections.CellImage, true, "Cell Image", null);
            CellImage.Data = m_CellImage;

            m_HistogramChart = histgramChart;
            HistogramChart = new ReportSectionElement(ReportSections.HistogramChart, true, "Sample cell Histogram", null);
            HistogramChart.Data = m_HistogramChart;

            // The value is boxed as a DateTime, so DataAsString formats it with the current
            // culture's short date and time. A default DateTime renders as DateTime.MinValue.
            m_ImageFileCreated = createdData;
            ImageFileCreated = new ReportSectionElement(ReportSections.ImageFileCreated, true, "Cell Image Time Stamp", null);
            ImageFileCreated.Data = m_ImageFileCreated;

            // Lists and images are stored by reference, so later changes made by the caller show
            // up in the report.
            m_CountResult = countResult;
            // Data is a List<string>, and DataAsString returns an empty string for lists, so a
            // renderer has to read Data directly for this section and for the table sections.
            CellCountResult = new ReportSectionElement(ReportSections.CellCountResult, true, "Gated Count", null);
            CellCountResult.Data = m_CountResult;

            // The report time is taken when the object is built, not when it is rendered.
            m_CurrentDate = DateTime.Now;
            CurrentDate = new ReportSectionElement(ReportSections.CurrentDate, true, "Report Time", null);
            CurrentDate.Data = m_CurrentDate;

            m_DataTable = dataTable;
            // The table section has a null DisplayName, so any heading must come from the
            // renderer.
            CellSizeCountTable = new ReportSectionElement(ReportSections.CellSizeCountTable, true, null, null);
            CellSizeCountTable.Data = m_DataTable;

            // Notes is built last, but its place in the report comes from the enum, where it sits
            // between SampleName and CellCountResult.
            m_Notes = note;
            Notes = new ReportSectionElement(ReportSections.Notes, true, "Notes", null);
            Notes.Data = m_Notes;
        }




    }


    /// <summary>
    /// Holds the data for a report that compares several samples. Sections are returned in the
    /// order of their own ReportSections enum.
    /// </summary>
    public class ComparativeReportData : IReportData
    {
        /// <summary>
        /// Backing values for the comparative sections; the tables and histogram settings are kept
        /// by reference, as in ImageReportData.
        /// </summary>
        private string m_Title;
        private string m_SubTitle;
        private string m_AppVersion;
        private Image m_CompanyLogo;
        private string m_User;
        private string m_DataFileName;
        private bool m_IsDirty;
        private DateTime m_CurrentDate = DateTime.Now;

        private Image m_HistogramChart;
        private string m_Notes;

        /// <summary>
        /// Both initializers are replaced by the constructor arguments, so null tables give
        /// sections whose Data is null.
        /// </summary>
        private List<List<string>> m_SampleFileTable = new List<List<string>>();
        private List<List<string>> m_SampleCellSizeTable = new List<List<string>>();
        private List<string> m_HistogramSettings;

        /// <summary>
        /// This is a separate enum type from ImageReportData.ReportSections with different numbers
        /// (DataFile is 10 here and 11 there), so ReportSectionEnum values from the two classes are
        /// not interchangeable.
        /// </summary>
        public enum ReportSections
        {
            Unassigned,
            PageHeader,
            Title,
            SubTitle,
            PageFooter,
            CompanyLogo,
            PageNumber,
            CurrentDate,
            Header,
            User,
            DataFile,
            HistogramSettings,
            SampleFileTable,
            HistogramChart,
            SampleCellSizeTable
        }

        public ReportSectionElement PageHeader { get; set; }
        public ReportSectionElement PageFooter { get; set; }
        public ReportSectionElement Title { get; set; }
        public ReportSectionElement SubTitle { get; set; }
        public ReportSectionElement CompanyLogo { get; set; }
        public ReportSectionElement PageNumber { get; set; }
        public ReportSectionElement CurrentDate { get; set; }
        public ReportSectionElement Header { get; set; }
        public ReportSectionElement User { get; set; }
        public ReportSectionElement DataFileName { get; set; }
        public ReportSectionElement HistogramChart { get; set; }
        public ReportSectionElement Notes { get; set; }
        public ReportSectionElement SampleCellSizeTable { get; set; }
        public ReportSectionElement SampleFileTable { get; set; }
        /// <summary>
        /// HistogramSettings sits between DataFile and SampleFileTable in the enum, so the
        /// parameters come before both tables and the chart.
        /// </summary>
        public ReportSectionElement HistogramSettings {get; set; }


        /// <summary>
        /// Notes and SubTitle have no case here, so they are never returned, even when set.
        /// </summary>
        public List<ReportSectionElement> GetReportSections()
        {
            List<ReportSectionElement> reportSections = new List<ReportSectionElement>();

            Type enumType = typeof(ReportSections);
            // With all sections built, the result has 8 entries: Title, CompanyLogo, CurrentDate,
            // DataFile, HistogramSettings, SampleFileTable, HistogramChart, SampleCellSizeTable.
            foreach (ReportSections reportElement in System.Enum.GetValues(enumType))
            {
                switch (reportElement)
                {
                    case ReportSections.CompanyLogo:
                        if (CompanyLogo != null)
                            reportSections.Add(CompanyLogo);
                        break;
                    case ReportSections.Title:
                        if (Title != null)
                            reportSections.Add(Title);
                        break;
                    case ReportSections.CurrentDate:
                        if (CurrentDate != null)
                            reportSections.Add(CurrentDate);
                        break;
                    case ReportSections.DataFile:
                        if (DataFileName != null)
                            reportSections.Add(DataFileName);
                        break;
                    case ReportSections.SampleFileTable:
                        if (SampleFileTable != null)
                            reportSections.Add(SampleFileTable);
                        break;
                    case ReportSections.SampleCellSizeTable:
                        if(SampleCellSizeTable != null)
                            reportSections.Add(SampleCellSizeTable);
                        break;
                    case ReportSections.HistogramChart:
                        if (HistogramChart != null)
                            reportSections.Add(HistogramChart);
                        break;
                    case ReportSections.HistogramSettings:
                        if (HistogramSettings != null)
                            reportSections.Add(HistogramSettings);
                        break;
                }
            }
            // A new list is returned, but its elements are this object's own section instances.
            return reportSections;
        }

        /// <summary>
        /// createdData is accepted but not stored. cellSizeTableTitle becomes the display name of
        /// the cell-size table section.
        /// </summary>
        public ComparativeReportData(string title, string subTitle, Image companyLogo,
            string datafileName, DateTime createdData, List<List<string>> sampleFileTable,
            Image histgramChart, List<List<string>> sampleCellSizeTable, string cellSizeTableTitle, List<string> histogramSettings)
        {
            // The title section is built exactly as in ImageReportData, with the enum name as its
            // display name.
            m_Title = title;
            Title = new ReportSectionElement(ReportSections.Title, true, ReportSections.Title.ToString(), null);
            Title.Data = m_Title;

            m_SubTitle = subTitle;
            SubTitle = new ReportSectionElement(ReportSections.SubTitle, true, ReportSections.SubTitle.ToString(), null);
            SubTitle.Data = m_SubTitle;

            if (companyLogo == null)
            {
                // The same embedded logo is used as in ImageReportData, so both report kinds show
                // that logo when no logo is passed.
                m_CompanyLogo = Resources.PriviNor_Logo_Large;
            }
            else
            {
                m_CompanyLogo = companyLogo;
            }
            CompanyLogo = new ReportSectionElement(ReportSections.CompanyLogo, true, null, null);
            CompanyLogo.Data = m_CompanyLogo;

            m_DataFileName = datafileName;
            // The display label "Comparative File" is the one difference from the single-sample
            // data file section.
            DataFileName = new ReportSectionElement(ReportSections.DataFile, true, "Comparative File", null);
            DataFileName.Data = m_DataFileName;

            // The report time is taken here, and the createdData argument plays no part in it.
            m_CurrentDate = DateTime.Now;
            CurrentDate = new ReportSectionElement(ReportSections.CurrentDate, true, "Report Time", null);
            CurrentDate.Data = m_CurrentDate;

            m_SampleFileTable = sampleFileTable;
            // The sample file table has no display name; its rows are the caller's list, held by
            // reference.
            SampleFileTable = new ReportSectionElement(ReportSections.SampleFileTable, true, null, null);
            SampleFileTable.Data = m_SampleFileTable;

            m_SampleCellSizeTable = sampleCellSizeTable;
            // A null cellSizeTableTitle gives the section a null DisplayName, but the section is
            // still returned whenever the property is non-null.
            SampleCellSizeTable = new ReportSectionElement(ReportSections.SampleCellSizeTable, true, cellSizeTableTitle, null);
            SampleCellSizeTable.Data = m_SampleCellSizeTable;

            m_HistogramChart = histgramChart;
            HistogramChart = new ReportSectionElement(ReportSections.HistogramChart, true, "Sample Cell Histogram", null);
            HistogramChart.Data = m_HistogramChart;

            // The settings list is held by reference under the label "Parameters", and
            // DataAsString returns empty for it, so its entries must be read through Data.
            m_HistogramSettings = histogramSettings;
            HistogramSettings = new ReportSectionElement(ReportSections.HistogramSettings, true, "Parameters", null);
            HistogramSettings.Data = m_HistogramSettings;
        }
    }
}
