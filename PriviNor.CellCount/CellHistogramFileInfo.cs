/*
 * Holds one count file's header and cell records for size-histogram work. Its size gate defaults
 * to the header's gating diameters or, where a diameter is 0, to the smallest or largest cell size
 * among the records. GetAverageSize and GetConcentration both count only records whose size lies
 * within LowGate to HighGate inclusive and whose status is a subset of the requested flags.
 * Instances sort by the header's timestamp.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace PriviNor.CellCount
{
    public class CellHistogramFileInfo : IComparable
    {
        const float c_NOMINAL_IMAGING_VOLUME = 0.0004f; // 0.4 microliter

        #region private members
        FileInfo m_FileInfo;
        CountDataHeader m_CellCountHeader;
        private int m_MinSize;
        private int m_MaxSize;
        int m_LowGate;
        int m_HighGate;
        #endregion

        #region constructor
        public CellHistogramFileInfo(FileInfo fileInfo, CountDataHeader header, List<ICellRecord> records)
        {
            Include = true;
            m_FileInfo = fileInfo;
            m_CellCountHeader = header;
            m_RecordList = records;
            // Min and max sizes must be found before the gates are set, since a zero gating
            // diameter falls back to them. m_MinSize and m_MaxSize start at 0, which
            // GetCellMinMaxSize treats as unset.
            GetCellMinMaxSize(ref m_MinSize, ref m_MaxSize);
            if (m_CellCountHeader.LowGatingDiameter == 0)
            {
                m_LowGate = m_MinSize;
            }
            else
            {
                m_LowGate = m_CellCountHeader.LowGatingDiameter;
            }
            if (m_CellCountHeader.HighGatingDiameter == 0)
            {
                m_HighGate = m_MaxSize;
            }
            else
            {
                m_HighGate = m_CellCountHeader.HighGatingDiameter;
            }
        }
        #endregion

        #region properties

        public FileInfo FileInfo
        {
            get
            {
                return m_FileInfo;
            }
            set
            {
                m_FileInfo = value;
            }
        }

        /// <summary>
        /// CellCountHeader searialize to byte array and insert front of CellRecord list
        /// </summary>
        public CountDataHeader Header
        {
            get
            {
                return m_CellCountHeader;
            }
            set
            {
                m_CellCountHeader = value;
            }
        }

        public DateTime TimeStamp
        {
            get
            {
                return m_CellCountHeader.TimeStamp;
            }
        }

        List<ICellRecord> m_RecordList = new List<ICellRecord>();

        public List<ICellRecord> CellRecords
        {
            get
            {
                return m_RecordList;
            }
            set
            {
                m_RecordList = value;
            }
        }

        public bool Include
        {
            get;
            set;
        }

        public bool Reference
        {
            get;
            set;
        }

        public int LowGate
        {
            get
            {
                return m_LowGate;
            }
            set
            {
                m_LowGate = value;
            }
        }

        public int HighGate
        {
            get
            {
                return m_HighGate;
            }
            set
            {
                m_HighGate = value;
            }
        }

        public string SampleName
        {
            get
            {
                string ret = m_CellCountHeader.SampleName;
                // Newlines are trimmed before other whitespace. A name that is empty after
                // trimming falls back to the file name without extension, so a name of "\n" for
                // report.jpg reads as report.
                ret = ret.Trim('\n');
                ret = ret.Trim();
                if (string.IsNullOrEmpty(ret))
                {
                    ret = Path.GetFileNameWithoutExtension(m_FileInfo.FullName);
                }
                return ret; ;
            }
        }

        #endregion

        #region public methods

        public double GetAverageSize(CellLivingStatus status)
        {
            double total = 0.0;
            int count = 0;

            foreach (ICellRecord icr in m_RecordList)
            {
                // The gate bounds are inclusive: with gates 10 to 20, sizes 10 and 20 both count.
                if (!(icr.CellSize() < LowGate) && !(icr.CellSize() > HighGate))
                {
                    // This is a subset test: live_dead (6) accepts live (2) and dead (4) but not
                    // justCell (8) or uncertain (16). A record with status none (0) passes for any
                    // request.
                    if ((status & icr.Status) == icr.Status)
                    {
                        total += icr.CellSize();
                        count++;
                    }
                }
            }
            // When no cell qualifies the result is 0 rather than a division by zero.
            if (count == 0) { return 0.0; }
            return total / count;
        }

        public double GetConcentration(CellLivingStatus status)
        {
            int count = 0;
            foreach (ICellRecord icr in m_RecordList)
            {
                if (!(icr.CellSize() < LowGate) && !(icr.CellSize() > HighGate))
                {
                    if ((status & icr.Status) == icr.Status)
                    {
                        count++;
                    }
                }
            }
            bool trypan = false;
            // The header's trypan flag doubles the result inside
            // CellCountUtil.GetCellConcentration.
            if (m_CellCountHeader != null && m_CellCountHeader.TrypanFlag)
            {
                trypan = true;
            }

            return CellCountUtil.GetCellConcentration(count, m_CellCountHeader.ImageCalbrationFactor, trypan);
        }

        /// <summary>
        /// Restore Gate to original value
        /// </summary>
        public void RestoreOriginalGate()
        {
            // Uses the sizes found at construction. They are not recomputed when CellRecords is
            // replaced, so the restored gates reflect the original records.
            if (m_CellCountHeader.LowGatingDiameter == 0)
            {
                m_LowGate = m_MinSize;
            }
            else
            {
                m_LowGate = m_CellCountHeader.LowGatingDiameter;
            }
            if (m_CellCountHeader.HighGatingDiameter == 0)
            {
                m_HighGate = m_MaxSize;
            }
            else
            {
                m_HighGate = m_CellCountHeader.HighGatingDiameter;
            }
        }
        
        public void GetCellMinMaxSize(ref int minSize, ref int maxSize)
        {
            foreach (ICellRecord record in m_RecordList)
            {
                if (record != null)
                {
                    if (record.Status == CellLivingStatus.live ||
                        record.Status == CellLivingStatus.dead||
                        record.Status == CellLivingStatus.justCell)
                    {
                        int size = record.CellSize();
                        // Zero counts as unset, so the results widen whatever the caller passes
                        // in: starting from zeros, sizes 12, 8 and 20 give min 8 and max 20. Null
                        // records are ignored, as are statuses other than exactly live, dead or
                        // justCell.
                        if (maxSize == 0 || size > maxSize)
                        {
                            maxSize = size;
                        }
                        if (minSize == 0 || size < minSize)
                        {
                            minSize = size;
                        }
                    }
                }
            }
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Orders by header timestamp; null or any other type throws ArgumentException.
            if (obj is CellHistogramFileInfo)
            {
                CellHistogramFileInfo chfi = (CellHistogramFileInfo)obj;
                return this.TimeStamp.CompareTo(chfi.TimeStamp);
            }
            throw new ArgumentException("object is not a CellHistogramFileInfo");
        }

        #endregion
    }
}
