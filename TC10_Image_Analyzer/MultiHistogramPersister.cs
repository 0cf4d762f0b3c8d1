/*
 * Saves and restores the multi-histogram view's settings and file list as a single XML element.
 * The collection constructor snapshots a CellHistogramFileInfoCollection into CellFileInfoBone
 * records that hold only a path and the reference and include flags. ToXmlElement turns the scalar
 * settings into a string state dictionary keyed by the private enum's names, writes those entries
 * as attributes, and then appends one child element per bone. FromXmlElement reverses this:
 * attributes become the state dictionary, which passes through the version step and is parsed back
 * into the properties, and each child element is read into a new bone. Loading fills only this
 * object's properties and leaves FileCollection as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriviNor.CellCount;
using System.Xml;
using PriviNor.Common.Xml;
using System.Globalization;
using PriviNor.Common;

namespace TC10_Image_Analyzer
{
    /// <summary>
    /// Converts the collection's settings and file list to and from an XML element, writing the
    /// settings as attributes and each file as a child element.
    /// </summary>
    public class MultiHistogramPersister
    {
        #region Constants
        /// <summary>
        /// ToXmlElement uses this as the element name, but FromXmlElement does not check the name
        /// of the element it is given.
        /// </summary>
        private const string c_SerializationId = "TC20MUltiHistogram";
        private const string c_SerializationVersionId = "SerVersion";
        private const int c_SerializationVersion = 1;
        #endregion

        #region Private Types

        /// <summary>
        /// The member names are also the attribute names, so renaming a member changes the XML
        /// format and stops files saved under the old name from loading.
        /// </summary>
        private enum MultiHistogram
        {
            Reference, UsingCommonGate, CommonLowGate, CommonHighGate,
            /// <summary>
            /// CellFileList has no case in either switch, because the file list is stored as child
            /// elements rather than as an attribute.
            /// </summary>
            ActiveCellType, CellFileList
        }
        #endregion

        #region Public Properties
        public CellLivingStatus ActiveCellType { get; set; }

        public bool UsingCommonGate { get; set; }

        public string ReferenceSample { get; set; }

        public int CommonLowGate { get; set; }

        public int CommonHighGate { get; set; }

        public CellHistogramFileInfoCollection FileCollection { get; set; }

        /// <summary>
        /// Filled only by the collection constructor or by FromXmlElement; it stays null after the
        /// parameterless constructor, and ToXmlElement would then fail.
        /// </summary>
        public List<CellFileInfoBone> CellFileList { get; private set; }

        /// <summary>
        /// Builds a new array of the saved full paths in list order, and returns an empty array
        /// rather than null when no list has been built or loaded.
        /// </summary>
        public string[] FileNames
        {
            get
            {
                if (CellFileList != null)
                {
                    string[] result = new string[CellFileList.Count];
                    for (int i = 0; i < CellFileList.Count; i++)
                    {
                        result[i] = CellFileList[i].FileName;
                    }
                    return result;
                }
                return new string[0];
            }
        }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Leaves FileCollection and CellFileList null; FromXmlElement is the step that fills them
        /// for loading.
        /// </summary>
        public MultiHistogramPersister() { }

        public MultiHistogramPersister(CellHistogramFileInfoCollection fileCollection)
        {
            // Only the active cell type and the file list are copied here; the reference, gate and
            // common-gate values must be set separately before saving.
            this.FileCollection = fileCollection;

            // The copy keeps only the path and the two flags. Gates and histogram data are not
            // stored, and the list follows the dictionary's enumeration order, which the
            // collection re-sorts by time stamp after each add.
            List<CellFileInfoBone> cellFileList = new List<CellFileInfoBone>();
            CellFileInfoBone cellFileInfoBone;
            foreach (CellHistogramFileInfo cellFileInfo in FileCollection.Collection.Values)
            {
                cellFileInfoBone = new CellFileInfoBone();
                cellFileInfoBone.Reference = cellFileInfo.Reference;
                cellFileInfoBone.Include = cellFileInfo.Include;
                cellFileInfoBone.FileName = cellFileInfo.FileInfo.FullName;
                cellFileList.Add(cellFileInfoBone);
            }
            this.ActiveCellType = fileCollection.ActiveCellType;
            this.CellFileList = cellFileList;
        }

        #endregion


        /// <summary>
        /// Every enum key except CellFileList must be present in the state, otherwise the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        private void FromStateDictionary(ref Dictionary<string, string> state)
        {
            Type multiHistogramEnumType = typeof(MultiHistogram);
            MultiHistogram multiHistogramEnum;
            string[] enumNames = Enum.GetNames(multiHistogramEnumType);
            foreach (string enumName in enumNames)
            {
                // Parsing the enum's own names always succeeds. The loop therefore visits every
                // member once, and members without a case fall through the switch.
                multiHistogramEnum = (MultiHistogram)Enum.Parse(multiHistogramEnumType, enumName);
                switch (multiHistogramEnum)
                {
                    case MultiHistogram.Reference:
                        this.ReferenceSample = XMLUtility.XmlToString(state[enumName]);
                        break;
                    case MultiHistogram.UsingCommonGate:
                        this.UsingCommonGate = XMLUtility.XmlToBool(state[enumName]);
                        break;
                    case MultiHistogram.CommonLowGate:
                        this.CommonLowGate = XMLUtility.XmlToInt(state[enumName]);
                        break;
                    case MultiHistogram.CommonHighGate:
                        this.CommonHighGate = XMLUtility.XmlToInt(state[enumName]);
                        break;
                    case MultiHistogram.ActiveCellType:
                        // The name is parsed case-sensitively; an unknown name throws
                        // ArgumentException.
                        this.ActiveCellType = (CellLivingStatus)Enum.Parse(typeof(CellLivingStatus), state[enumName]);
                        break;
                }
            }
        }

        /// <summary>
        /// Each value goes through an XMLUtility converter that matches the reader used in
        /// FromStateDictionary, so a saved state loads back into the same property values.
        /// </summary>
        private Dictionary<string, string> ToStateDictionary()
        {
            Dictionary<string, string> state = new Dictionary<string, string>();
            Type multiHistogramEnumType = typeof(MultiHistogram);
            MultiHistogram multiHistogramEnum;
            string[] enumNames = Enum.GetNames(multiHistogramEnumType);
            foreach (string enumName in enumNames)
            {
                multiHistogramEnum = (MultiHistogram)Enum.Parse(multiHistogramEnumType, enumName);
                switch (multiHistogramEnum)
                {
                    case MultiHistogram.Reference:
                        state[enumName] = XMLUtility.StringToXml(this.ReferenceSample);
                        break;
                    case MultiHistogram.UsingCommonGate:
                        state[enumName] = XMLUtility.BoolToXml(this.UsingCommonGate);
                        break;
                    case MultiHistogram.CommonLowGate:
                        state[enumName] = XMLUtility.IntToXml(this.CommonLowGate);
                        break;
                    case MultiHistogram.CommonHighGate:
                        state[enumName] = XMLUtility.IntToXml(this.CommonHighGate);
                        break;
                    case MultiHistogram.ActiveCellType:
                        // The cell type is stored by name, which Enum.Parse turns back into the
                        // value on loading.
                        state[enumName] = XMLUtility.StringToXml(this.ActiveCellType.ToString());
                        break;
                }
            }
            return state;
        }

        /// <summary>
        /// Receives the state before any property is read, so a change of format could be handled
        /// here. As shown, it leaves the state unchanged.
        /// </summary>
        private void UpgradeStateDictionary(ref Dictionary<string, string> state)
        {
            // Compares the constant with itself, so this never throws, and the version attribute
            // read from the file is not checked.
            int version = c_SerializationVersion;
            if (version < c_SerializationVersion || version > c_SerializationVersion)
            {
                throw new XmlSerializationException(string.Format(CultureInfo.CurrentCulture, "UnknownSerializedVersion {0}", version));
            }
        }

        public void FromXmlElement(XmlElement element)
        {
            Dictionary<string, string> state = new Dictionary<string, string>();
            // Every attribute is copied, including names outside the enum; FromStateDictionary
            // reads only the enum names and ignores the rest. Add cannot meet a repeated name,
            // because XML does not allow duplicate attributes on one element.
            foreach (XmlAttribute att in element.Attributes)
            {
                state.Add(att.Name, att.Value);
            }
            UpgradeStateDictionary(ref state);
            FromStateDictionary(ref state);

            // A fresh list replaces any earlier one, so loading twice does not append files.
            List<CellFileInfoBone> cellFileList = new List<CellFileInfoBone>();
            if (element.HasChildNodes)
            {
                foreach (XmlNode node in element.ChildNodes)
                {
                    // Whitespace, comment and text nodes are skipped, and each child element is
                    // treated as one file record.
                    if (node is XmlElement)
                    {
                        CellFileInfoBone cellFileInfo = new CellFileInfoBone();
                        cellFileInfo.FromXmlElement(node as XmlElement);
                        cellFileList.Add(cellFileInfo);
                    }
                }
            }
            this.CellFileList = cellFileList;
        }

        /// <summary>
        /// Needs CellFileList to be set, either by the collection constructor or by an earlier
        /// FromXmlElement.
        /// </summary>
        public XmlElement ToXmlElement(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(c_SerializationId);
            Dictionary<string, string> state = ToStateDictionary();
            XmlAttribute attribute;
            foreach (string attName in state.Keys)
            {
                // CellFileList is never placed in the state, so this filter is only a guard; the
                // files are written as child elements.
                if (string.Compare(attName, MultiHistogram.CellFileList.ToString()) != 0)
                {
                    attribute = doc.CreateAttribute(attName);
                    attribute.InnerText = state[attName];
                    element.Attributes.Append(attribute);
                }
            }

            XmlElement cellFileElement;
            // Child elements are written in list order, so loading rebuilds the list in the same
            // order.
            foreach (CellFileInfoBone cellFileInfoBone in this.CellFileList)
            {
                cellFileElement = cellFileInfoBone.ToXmlElement(doc);
                element.AppendChild(cellFileElement);
            }
            return element;
        }
    }
}
