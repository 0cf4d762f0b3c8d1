using System.Windows.Forms;

namespace PriviNor.Common.Utilities
{
    public static class FileUtilities
    {
        /// <summary>
        /// Shows a save dialog and returns the chosen path, or an empty string when the user
        /// cancels. defaultExt is added to a name typed without one; overwritePrompt asks before
        /// an existing file is replaced.
        /// </summary>
        public static string ShowFileSaveDialog(string title, string filter, int filterIndex, string initialDir,
            string defaultFileName, string defaultExt, bool overwritePrompt)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = title;
                dialog.Filter = filter;
                dialog.FilterIndex = filterIndex;
                dialog.InitialDirectory = initialDir;
                dialog.FileName = defaultFileName;
                dialog.DefaultExt = defaultExt;
                dialog.AddExtension = true;
                dialog.OverwritePrompt = overwritePrompt;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.FileName;
                }
            }
            return string.Empty;
        }
    }
}
