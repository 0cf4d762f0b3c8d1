/*
 * Abstract base for chart element identifiers. It holds a dataset index, a well index and a fluor
 * id, each -1 until a derived class sets it through the protected setters.
 */
namespace TC10_Image_Analyzer
{
    public abstract class ChartElementId : ISeriesIdentifier
    {
        #region Private members
        private int m_DatasetIndex = -1;
        private int m_WellIndex = -1;
        private int m_FluorId = -1;
        #endregion

        #region Constructors
        protected ChartElementId()
        {
        }
        #endregion

        #region Properties
        public int DatasetIndex
        {
            get { return m_DatasetIndex; }
            protected set { m_DatasetIndex = value; }
        }

        public int WellIndex
        {
            get { return m_WellIndex; }
            protected set { m_WellIndex = value; }
        }

        public int FluorId
        {
            get { return m_FluorId; }
            protected set { m_FluorId = value; }
        }
        #endregion

        /// <summary>
        /// Every subclass must implement this. It is internal, so only code in this assembly can
        /// call it.
        /// </summary>
        internal abstract bool IsSeries();
    }
}
