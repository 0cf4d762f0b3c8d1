using PriviNor.Masks;
using System.Xml.Serialization;

namespace PriviNor.CellCount
{
    /// <summary>
    /// Flag values: live, dead, justCell and uncertain are separate bits, so a combined member is a
    /// bitwise OR of them, e.g. live_dead is 2 | 4 = 6.
    /// </summary>
    public enum CellLivingStatus 
    {
        none = 0,
        notCell = 1,
        live = 2,
        dead = 4,
        live_dead = live | dead,


        justCell = 8,
        live_dead_justCell = live | dead | justCell,

        uncertain = 16,
        live_dead_uncertain = live | dead | uncertain,
        live_dead_justCell_uncertain = live | dead | justCell | uncertain,

    }

    /// <summary>
    /// Wraps a CellLivingStatus so it can be shown by name; DisplayName returns the same text as
    /// ToString.
    /// </summary>
    public class CellLivingStatusExt
    {
        private CellLivingStatus _status;
        public CellLivingStatus CellLivingStatus
        {
            get { return _status; }
            set { _status = value; }
        }
        public string DisplayName
        {
            get { return this.ToString(); }
        }
        public CellLivingStatusExt(CellLivingStatus status)
        {
            _status = status;
        }
        public CellLivingStatusExt()
        {
        }
        /// <summary>
        /// Only the named members get text; any other combination, such as live | uncertain, falls
        /// to default and returns an empty string.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            switch (_status)
            {
                case CellLivingStatus.none:
                    str = "not defined";
                    break;
                case CellLivingStatus.live:
                    str = "Live Cell";
                    break;
                case CellLivingStatus.dead:
                    str = "Dead Cell";
                    break;
                case CellLivingStatus.live_dead:
                    str = "Live & Dead Cells";
                    break;
                case CellLivingStatus.notCell:
                    str = "Not cell";
                    break;
                case CellLivingStatus.uncertain:
                    str = "Uncertain";
                    break;
                case CellLivingStatus.justCell:
                    str = "Total";
                    break;
                // Both the justCell bit alone and live | dead | justCell show as "Total", so the
                // text does not tell them apart.
                case CellLivingStatus.live_dead_justCell :
                    str = "Total"; 
                    break;
                case CellLivingStatus.live_dead_uncertain:
                    str = "All Cells";
                    break;
                case CellLivingStatus.live_dead_justCell_uncertain:
                    str = "All Cells";
                    break;
                default:
                    break;
            }
            return str;
        }
 
    }
}
