/*
 * Keeps the loaded cell histogram files keyed by sample name, tracks which one is the reference
 * sample, and works out each sample's change relative to that reference. AddCellHistogramFile
 * rejects a repeated full path or sample name and re-sorts the table after each insert.
 * SetReference, ClearReference, AddCellHistogramFile and RemoveCellHistogramFiles keep
 * m_ReferenceSample and the entries' Reference flags in step. The two Calculate methods use the
 * reference sample, or the first key when none is set, and return every sample's fractional change
 * from it. SetCommonGates pushes one low/high gate pair to every entry, and RestoreOriginalGate
 * delegates to each entry.
 */
using System;
using System.Collections.Generic;

using PriviNor.Common;
using System.IO;
using PriviNor.CellCount;
using System.Linq;

namespace TC10_Image_Analyzer
{
    public class CellHistogramFileInfoCollection
    {
        #region Private members
        /// <summary>
        /// Keyed by sample name. ResortByTimeStamp rebuilds it by adding entries back in the order
        /// given by CellHistogramFileInfo's own comparison.
        /// </summary>
        private Dictionary<string, CellHistogramFileInfo> m_FileInfoTable = new Dictionary<string, CellHistogramFileInfo>();
        /// <summary>
        /// An empty string means no reference is set. The Calculate methods then fall back to the
        /// first key.
        /// </summary>
        private string m_ReferenceSample = string.Empty;
        /// <summary>
        /// Starts at 1000, while the high gate starts at 0. The property setters only store these
        /// values; just SetCommonGates also passes them on to the entries.
        /// </summary>
        private int m_CommonLowGate = 1000;
        private int m_CommonHighGate;
        #endregion

        #region Properties
        public CellLivingStatus ActiveCellType { get; set; }

        public string ReferenceSample
        {
            get { return m_ReferenceSample; }
        }

        public int CommonLowGate
        {
            get { return m_CommonLowGate; }
            set { m_CommonLowGate = value; }
        }

        public int CommonHighGate
        {
            get { return m_CommonHighGate; }
            set { m_CommonHighGate = value; }
        }

        /// <summary>
        /// Returns the live dictionary, so adding or removing through it skips the duplicate
        /// checks, re-sorting and reference bookkeeping done by the methods below.
        /// </summary>
        public Dictionary<string, CellHistogramFileInfo> Collection
        {
            get { return m_FileInfoTable; }
        }

        /// <summary>
        /// Returns a new list, so a caller can loop over it while the table is being changed.
        /// </summary>
        public List<string> Keys
        {
            get { return m_FileInfoTable.Keys.ToList(); }
        }

        public int Count
        {
            get { return m_FileInfoTable.Count; }
        }
        #endregion


        #region Public Methods
        public bool Included(string sampleName)
        {
            // Unknown names give false instead of throwing.
            return m_FileInfoTable.ContainsKey(sampleName) && m_FileInfoTable[sampleName].Include;
        }
        public bool Contains(string sampleName)
        {
            return m_FileInfoTable.ContainsKey(sampleName);
        }
        /// <summary>
        /// Set the reference sample.
        /// </summary>
        /// <param name="sampleName"></param>
        /// <returns></returns>
        public Results SetReference(string sampleName)
        {
            // The existence check needs an exact key match. The loop then sets the flag on the key
            // that equals sampleName ignoring case, and clears it on any other entry that has it
            // set.
            Results result = new Results();
            if (m_FileInfoTable.ContainsKey(sampleName))
            {
                foreach (string key in m_FileInfoTable.Keys)
                {
                    if (string.Compare(key, sampleName, true) == 0)
                    {
                        m_FileInfoTable[key].Reference = true;
                        m_ReferenceSample = sampleName;
                    }
                    else if (m_FileInfoTable[key].Reference)
                    {
                        m_FileInfoTable[key].Reference = false;
                    }
                } 
                result.SetSuccess();
            }
            else
            {
                // On failure only Message is set. SetSuccess is not called, so the result does not
                // report success.
                result.Message = string.Format("Cannot find sample name ({0})", sampleName);
            }
            return result;
        }

        public void ClearReference()
        {
            // Only the entries' flags are changed inside the loop, not the dictionary itself, so
            // iterating Keys here does not invalidate the enumerator.
            foreach (string key in m_FileInfoTable.Keys)
            {
                m_FileInfoTable[key].Reference = false;
            }
            m_ReferenceSample = string.Empty;
        }
        /// <summary>
        /// List.Sort with no comparer uses the element type's default comparison, so
        /// CellHistogramFileInfo must provide one. Clearing and re-adding then lays the table out
        /// in sorted order.
        /// </summary>
        private void ResortByTimeStamp()
        {
            List<CellHistogramFileInfo> fileInfos = new List<CellHistogramFileInfo>();
            foreach (CellHistogramFileInfo fileInfo in m_FileInfoTable.Values)
            {
                fileInfos.Add(fileInfo);
            }
            fileInfos.Sort();
            m_FileInfoTable.Clear();
            foreach (CellHistogramFileInfo fileInfo in fileInfos)
            {
                m_FileInfoTable.Add(fileInfo.SampleName, fileInfo);
            }
        }

        public Boolean FileExists(string filename)
        {
            foreach (CellHistogramFileInfo filInfo in m_FileInfoTable.Values)
            {
                // string.Compare here is case-sensitive, so two paths that differ only in letter
                // case count as different files.
                if (string.Compare(filInfo.FileInfo.FullName, filename) == 0) return true;
            }
            return false;
        }
        public Results AddCellHistogramFile(CellHistogramFileInfo fileInfo)
        {
            Results result = new Results();

            // The path is checked before the sample name. A file that repeats both gets the
            // ImageFileExisted message.
            if (FileExists(fileInfo.FileInfo.FullName))
            {
                result.Message = String.Format(TC10_Image_Analyzer.Properties.Resources.ImageFileExisted, Path.GetFileNameWithoutExtension(fileInfo.FileInfo.FullName));
            }
            else if (!m_FileInfoTable.ContainsKey(fileInfo.SampleName))
            {
                m_FileInfoTable.Add(fileInfo.SampleName, fileInfo);
                // Adding a file already flagged as reference takes over the reference role. When
                // m_ReferenceSample is empty, ContainsKey finds nothing to demote.
                if (fileInfo.Reference)
                {
                    // The sample that was the reference until now is one no longer.
                    if (m_FileInfoTable.ContainsKey(m_ReferenceSample))
                        m_FileInfoTable[m_ReferenceSample].Reference = false;
                    m_ReferenceSample = fileInfo.SampleName;
                }
                // Runs after every successful add, so the table stays sorted even when files
                // arrive out of order.
                ResortByTimeStamp();

                result.SetSuccess();
            }
            else
            {
                result.Message = String.Format(TC10_Image_Analyzer.Properties.Resources.SampleNameDuplicateError, Path.GetFileNameWithoutExtension(fileInfo.SampleName));
            }
            return result;
        }

        /// <summary>
        /// Removes every name that is found, even when others are missing. Removing the reference
        /// sample clears m_ReferenceSample, so later calculations fall back to the first key. The
        /// message reports only how many names were missing, not which ones.
        /// </summary>
        public Results RemoveCellHistogramFiles(List<string> sampleNames)
        {
            Results result = new Results();
            List<string> removeFailedCollection = new List<string>();
            bool someNotFound = false;
            foreach (string name in sampleNames)
            {
                if (m_FileInfoTable.ContainsKey(name))
                {
                    if (m_FileInfoTable[name].Reference)
                    {
                        m_ReferenceSample = string.Empty;
                    } 
                    m_FileInfoTable.Remove(name);
                }
                else
                {
                    someNotFound = true;
                    removeFailedCollection.Add(name);
                }
            }
            if (someNotFound)
            {
                result.Message = string.Format("Cannot find {0} sample name(s)", removeFailedCollection.Count.ToString());
            }
            else
            {
                result.SetSuccess();
            }
            return result;
        }

        /// <summary>
        /// Gives each sample's relative change in average size against the reference: for example,
        /// reference 10 and sample 12 gives (12 - 10) / 10 = 0.2, and the reference itself gives 0.
        /// If the reference average is 0, every value stays 0. An empty table returns an empty
        /// dictionary.
        /// </summary>
        public Dictionary<string, double> CalculateReferenceSizeChanges(CellLivingStatus status)
        {
            Dictionary<string, double> results = new Dictionary<string, double>();
            string referenceSample = ReferenceSample;
            if (string.IsNullOrEmpty(referenceSample)) referenceSample = m_FileInfoTable.Keys.FirstOrDefault();
            if (!string.IsNullOrEmpty(referenceSample))
            {
                double referenceValue = m_FileInfoTable[referenceSample].GetAverageSize(status);
                foreach (string key in m_FileInfoTable.Keys)
                {
                    double value = 0;
                    if (referenceValue != 0)
                    {
                        value = (m_FileInfoTable[key].GetAverageSize(status) - referenceValue) / referenceValue;
                    }
                    results.Add(key, value);
                }
            }
            return results;
        }

        /// <summary>
        /// Same rule applied to concentration: for example, reference 400000 and sample 300000
        /// gives -0.25.
        /// </summary>
        public Dictionary<string, double> CalculateReferenceConcentrationChanges(CellLivingStatus status)
        {
            Dictionary<string, double> results = new Dictionary<string, double>();
            string referenceSample = ReferenceSample;
            if (string.IsNullOrEmpty(referenceSample)) referenceSample = m_FileInfoTable.Keys.FirstOrDefault();
			if (!string.IsNullOrEmpty(referenceSample))
            {
                double referenceValue = m_FileInfoTable[referenceSample].GetConcentration(status);
                foreach (string key in m_FileInfoTable.Keys)
                {
                    double value = 0;
                    if (referenceValue != 0)
                    {
                        value = (m_FileInfoTable[key].GetConcentration(status) - referenceValue) / referenceValue;
                    }
                    results.Add(key, value);
                }
            }
            return results;
        }

        public void RestoreOriginalGate()
        {
            foreach (string key in m_FileInfoTable.Keys)
            {
                m_FileInfoTable[key].RestoreOriginalGate();
            }
        }

        /// <summary>
        /// Stores the pair as the common gates and writes it to every entry. The order of low and
        /// high is not checked.
        /// </summary>
        public void SetCommonGates(int lowGatae, int highGate)
        {
            m_CommonLowGate = lowGatae;
            m_CommonHighGate = highGate;
            foreach (string key in m_FileInfoTable.Keys)
            {
                m_FileInfoTable[key].LowGate = lowGatae;
                m_FileInfoTable[key].HighGate = highGate;
            }
        }
        #endregion
    }
}
