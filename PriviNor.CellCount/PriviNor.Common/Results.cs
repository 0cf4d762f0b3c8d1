namespace PriviNor.Common
{
    /// <summary>
    /// Outcome of an operation. It starts out failed; a caller sets success once the work is done,
    /// and only the Message on failure.
    /// </summary>
    public class Results
    {
        private bool m_Success = false;

        public string Message { get; set; } = "";

        public bool IsSuccess()
        {
            return m_Success;
        }

        public bool IsFailed()
        {
            return !m_Success;
        }

        public void SetSuccess()
        {
            m_Success = true;
        }

        public void SetFailed()
        {
            m_Success = false;
        }
    }
}
