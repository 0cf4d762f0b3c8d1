namespace TC10_Image_Analyzer.Properties
{
    /// <summary>
    /// Strongly typed access to the strings and images in Properties/Resources.resx, embedded as
    /// TC10_Image_Analyzer.Properties.Resources.resources.
    /// </summary>
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("TC10_Image_Analyzer.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Acquisition Time
        /// </summary>
        internal static string AcquisitionTime
        {
            get { return ResourceManager.GetString("AcquisitionTime"); }
        }

        /// <summary>
        /// {0}_Annotated
        /// </summary>
        internal static string AnnotatedFileName
        {
            get { return ResourceManager.GetString("AnnotatedFileName"); }
        }

        /// <summary>
        /// TC20 Image Analyzer
        /// </summary>
        internal static string ApplicationName
        {
            get { return ResourceManager.GetString("ApplicationName"); }
        }

        /// <summary>
        /// Apply Gates to All Samples:
        /// </summary>
        internal static string ApplyGatesToAll
        {
            get { return ResourceManager.GetString("ApplyGatesToAll"); }
        }

        /// <summary>
        /// {0} is open in another window. Close that window before saving over it.
        /// </summary>
        internal static string CloseExistingOpenedFile
        {
            get { return ResourceManager.GetString("CloseExistingOpenedFile"); }
        }

        /// <summary>
        /// Some documents have unsaved changes and were left open. Save or close them, then try again.
        /// </summary>
        internal static string CloseModifiedFormExiting
        {
            get { return ResourceManager.GetString("CloseModifiedFormExiting"); }
        }

        /// <summary>
        /// Diameter (µm)
        /// </summary>
        internal static string ColumnDiameterHeader
        {
            get { return ResourceManager.GetString("ColumnDiameterHeader"); }
        }

        /// <summary>
        /// Comparative Analysis
        /// </summary>
        internal static string ComparativeAnalysis
        {
            get { return ResourceManager.GetString("ComparativeAnalysis"); }
        }

        /// <summary>
        /// {0}_Copy
        /// </summary>
        internal static string CopyFileName
        {
            get { return ResourceManager.GetString("CopyFileName"); }
        }

        /// <summary>
        /// Disabled
        /// </summary>
        internal static string Disabled
        {
            get { return ResourceManager.GetString("Disabled"); }
        }

        /// <summary>
        /// {0} Size Distribution
        /// </summary>
        internal static string DistributionCellTypePopulation
        {
            get { return ResourceManager.GetString("DistributionCellTypePopulation"); }
        }

        /// <summary>
        /// Enabled
        /// </summary>
        internal static string Enabled
        {
            get { return ResourceManager.GetString("Enabled"); }
        }

        /// <summary>
        /// Export Annotated JPG
        /// </summary>
        internal static string ExportAnnotatedJPG
        {
            get { return ResourceManager.GetString("ExportAnnotatedJPG"); }
        }

        /// <summary>
        /// The file {0} was not found.
        /// </summary>
        internal static string FileNotFound
        {
            get { return ResourceManager.GetString("FileNotFound"); }
        }

        /// <summary>
        /// Total
        /// </summary>
        internal static string GridCountSumHeader
        {
            get { return ResourceManager.GetString("GridCountSumHeader"); }
        }

        /// <summary>
        /// The help file {0} could not be opened.
        /// </summary>
        internal static string HelpFileLaunchError
        {
            get { return ResourceManager.GetString("HelpFileLaunchError"); }
        }

        /// <summary>
        /// The help file {0} does not exist.
        /// </summary>
        internal static string HelpFileNotExitError
        {
            get { return ResourceManager.GetString("HelpFileNotExitError"); }
        }

        /// <summary>
        /// High Gate
        /// </summary>
        internal static string HighGate
        {
            get { return ResourceManager.GetString("HighGate"); }
        }

        /// <summary>
        /// {0} is already in the analysis.
        /// </summary>
        internal static string ImageFileExisted
        {
            get { return ResourceManager.GetString("ImageFileExisted"); }
        }

        /// <summary>
        /// JPG Files (*.jpg)|*.jpg
        /// </summary>
        internal static string JPGFileFilter
        {
            get { return ResourceManager.GetString("JPGFileFilter"); }
        }

        /// <summary>
        /// Live Cells: {0} cells/mL
        /// </summary>
        internal static string LiveCellCount
        {
            get { return ResourceManager.GetString("LiveCellCount"); }
        }

        /// <summary>
        /// Live Cell Percentage: {0}%
        /// </summary>
        internal static string LiveCellPercentage
        {
            get { return ResourceManager.GetString("LiveCellPercentage"); }
        }

        /// <summary>
        /// Loading {0}...
        /// </summary>
        internal static string LoadingImage
        {
            get { return ResourceManager.GetString("LoadingImage"); }
        }

        /// <summary>
        /// Low Gate
        /// </summary>
        internal static string LowGate
        {
            get { return ResourceManager.GetString("LowGate"); }
        }

        /// <summary>
        /// µm
        /// </summary>
        internal static string Micrometer
        {
            get { return ResourceManager.GetString("Micrometer"); }
        }

        /// <summary>
        /// There are no annotations to export.
        /// </summary>
        internal static string NoAnnotationExport
        {
            get { return ResourceManager.GetString("NoAnnotationExport"); }
        }

        /// <summary>
        /// The original image file cannot be overwritten. Save it under another name.
        /// </summary>
        internal static string NoOverwritingOriginal
        {
            get { return ResourceManager.GetString("NoOverwritingOriginal"); }
        }

        /// <summary>
        /// {0} is not a cell counter image.
        /// </summary>
        internal static string NotCellCounterImage
        {
            get { return ResourceManager.GetString("NotCellCounterImage"); }
        }

        /// <summary>
        /// The format of {0} is not supported.
        /// </summary>
        internal static string NotsupportImageFormat
        {
            get { return ResourceManager.GetString("NotsupportImageFormat"); }
        }

        /// <summary>
        /// Comparative Analysis Report
        /// </summary>
        internal static string ReportSubtitleComparative
        {
            get { return ResourceManager.GetString("ReportSubtitleComparative"); }
        }

        /// <summary>
        /// Image Analysis Report
        /// </summary>
        internal static string ReportSubtitleImage
        {
            get { return ResourceManager.GetString("ReportSubtitleImage"); }
        }

        /// <summary>
        /// TC20 Image Analyzer
        /// </summary>
        internal static string ReportTitleAppName
        {
            get { return ResourceManager.GetString("ReportTitleAppName"); }
        }

        /// <summary>
        /// Another image with the sample name {0} is already in the analysis.
        /// </summary>
        internal static string SampleNameDuplicateError
        {
            get { return ResourceManager.GetString("SampleNameDuplicateError"); }
        }

        /// <summary>
        /// The sample name can be at most {0} characters long.
        /// </summary>
        internal static string SampleNameLengthWarning
        {
            get { return ResourceManager.GetString("SampleNameLengthWarning"); }
        }

        /// <summary>
        /// The note can be at most {0} characters long.
        /// </summary>
        internal static string SampleNoteLengthWarning
        {
            get { return ResourceManager.GetString("SampleNoteLengthWarning"); }
        }

        /// <summary>
        /// Save As
        /// </summary>
        internal static string SaveAs
        {
            get { return ResourceManager.GetString("SaveAs"); }
        }

        /// <summary>
        /// Save changes to {0}?
        /// </summary>
        internal static string SaveChange
        {
            get { return ResourceManager.GetString("SaveChange"); }
        }

        /// <summary>
        /// Splash.png
        /// </summary>
        internal static string SplashImageName
        {
            get { return ResourceManager.GetString("SplashImageName"); }
        }

        /// <summary>
        /// TC20 Image Files
        /// </summary>
        internal static string TC20ImageFiles
        {
            get { return ResourceManager.GetString("TC20ImageFiles"); }
        }

        /// <summary>
        /// Total Cells: {0} cells/mL
        /// </summary>
        internal static string TotalCellCount
        {
            get { return ResourceManager.GetString("TotalCellCount"); }
        }

        /// <summary>
        /// User Defined Gates
        /// </summary>
        internal static string UserDefinedGates
        {
            get { return ResourceManager.GetString("UserDefinedGates"); }
        }

        /// <summary>
        /// Warning
        /// </summary>
        internal static string Warning
        {
            get { return ResourceManager.GetString("Warning"); }
        }

        /// <summary>
        /// Report logo (a blank placeholder).
        /// </summary>
        internal static global::System.Drawing.Bitmap PriviNor_Logo_Large
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PriviNor_Logo_Large"))); }
        }
    }
}
