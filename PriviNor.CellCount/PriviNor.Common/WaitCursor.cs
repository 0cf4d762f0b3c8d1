using System;
using System.Windows.Forms;

namespace PriviNor.Common
{
    /// <summary>
    /// Shows the wait cursor for the life of a using block. Dispose puts back the cursor that was
    /// current when the object was made, so nested blocks restore in order.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private Cursor m_PreviousCursor;

        public WaitCursor()
        {
            m_PreviousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = m_PreviousCursor;
        }
    }
}
