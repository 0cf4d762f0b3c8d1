using System;
using System.Collections.Generic;

namespace TC10_Image_Analyzer.Report
{
    /// <summary>
    /// The data of one report: the sections the page template shows, and the body sections in
    /// report order. ReportBaseEngine builds the PDF from it.
    /// </summary>
    public interface IReportData
    {
        ReportSectionElement Title { get; }
        ReportSectionElement SubTitle { get; }
        ReportSectionElement CurrentDate { get; }
        ReportSectionElement PageNumber { get; }
        ReportSectionElement CompanyLogo { get; }

        List<ReportSectionElement> GetReportSections();
    }

    /// <summary>
    /// One report section as the engines read it: which section it is, its data, its label and
    /// whether it is shown.
    /// </summary>
    public interface IReportElement
    {
        Enum ReportSectionEnum { get; }
        object Data { get; }
        string DisplayName { get; }
        bool ShowInReport { get; }
    }
}
