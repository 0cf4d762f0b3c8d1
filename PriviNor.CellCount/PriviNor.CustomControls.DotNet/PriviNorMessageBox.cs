using System;
using System.Windows.Forms;

namespace PriviNor.CustomControls.DotNet
{
    public static class PriviNorMessageBox
    {
        /// <summary>
        /// Reports an exception to the user with its message, as an error.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, Exception exception)
        {
            return MessageBox.Show(owner, exception.Message, Application.ProductName,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
