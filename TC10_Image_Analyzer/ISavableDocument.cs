namespace TC10_Image_Analyzer
{
    /// <summary>
    /// A document window that the main window lists, activates by file name and closes on exit.
    /// </summary>
    public interface ISavableDocument
    {
        /// <summary>
        /// Full path of the document's file.
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// True while the document has unsaved changes.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Set by the main window before it closes the document while the application exits.
        /// </summary>
        bool AppClosing { set; }

        void Close();

        bool Validate();
    }
}
