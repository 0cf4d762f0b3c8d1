/*
 * Wraps a CellLivingStatus value so it can be shown as readable text, for example as a chart
 * legend name or a list item. ToString and DisplayName give the same label.
 */
using PriviNor.CellCount;

namespace TC10_Image_Analyzer
{
    public class CellTypeDisplay
    {
        /// <summary>
        /// Starts as the live, dead and total flags combined, which ToString labels the same as a
        /// plain total.
        /// </summary>
        CellLivingStatus m_CellType = CellLivingStatus.CellLivingStatusLiveCell | CellLivingStatus.CellLivingStatusDeadCell | CellLivingStatus.CellLivingStatusTotalCell;
        public CellLivingStatus CellType
        {
            get { return m_CellType; }
            set { m_CellType = value; }
        }

        public CellTypeDisplay(CellLivingStatus cell)
        {
            m_CellType = cell;
        }

        public CellTypeDisplay()
        {
           
        }

        public override string ToString()
        {
            string displayName = "";

            // Only the three single statuses and the full three-flag combination have a label. Any
            // other value, such as live with dead, yields an empty string.
            switch (m_CellType)
            {
                case CellLivingStatus.CellLivingStatusLiveCell:
                    {
                        displayName = "Live Cell";
                        break;
                    }
                case CellLivingStatus.CellLivingStatusDeadCell:
                    {
                        displayName = "Dead Cell";
                        break;
                    }
                case CellLivingStatus.CellLivingStatusTotalCell:
                case CellLivingStatus.CellLivingStatusLiveCell | CellLivingStatus.CellLivingStatusDeadCell | CellLivingStatus.CellLivingStatusTotalCell:
                    {
                       displayName = "Total Cell";
                       break;
                    }
            }
            return displayName;
        }
        public string DisplayName { get { return this.ToString(); } }
    }
}
