/*
 * Holds one cell file's reference flag, include flag and file name, and converts them to and from
 * an XML element named "CellFileInfoBone" that carries one attribute per value. ToXmlElement gets
 * a name-to-text dictionary from ToStateDictionary and writes each entry as an attribute.
 * FromXmlElement collects the element's attributes into a dictionary and passes it to
 * FromStateDictionary. Both directions walk the member names of the private CellFileInfo enum, so
 * those names are the attribute names.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PriviNor.Common.Xml;

namespace TC10_Image_Analyzer
{
    public class CellFileInfoBone
    {
        #region constant numbers        
        private const string c_SerializationId = "CellFileInfoBone";
        #endregion

        #region private types
        /// <summary>
        /// Each member name doubles as an XML attribute name. A new member needs a case in both
        /// switch statements, or its value is neither written nor read.
        /// </summary>
        private enum CellFileInfo
        { Include, Reference, FileName }
        #endregion

        #region properties

        public bool Reference
        {
            get;
            set;
        }

        public bool Include
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Looks up every enum name in the dictionary, so an element that lacks any of the three
        /// attributes makes the indexer throw KeyNotFoundException. Extra attributes are ignored.
        /// XMLUtility converts the text to values.
        /// </summary>
        private void FromStateDictionary(ref Dictionary<string, string> state)
        {
            Type cellFileInfoEnumType = typeof(CellFileInfo);
            CellFileInfo cellFileInfoEnum;
            string[] enumNames = Enum.GetNames(cellFileInfoEnumType);
            foreach (string enumName in enumNames)
            {
                // Parsing the name back yields the enum value for the switch. It cannot fail,
                // because the names come from the same enum type.
                cellFileInfoEnum = (CellFileInfo)Enum.Parse(cellFileInfoEnumType, enumName);
                switch (cellFileInfoEnum)
                {
                    case CellFileInfo.Reference:
                        this.Reference = XMLUtility.XmlToBool(state[enumName]);
                        break;
                    case CellFileInfo.Include:
                        this.Include = XMLUtility.XmlToBool(state[enumName]);
                        break;
                    case CellFileInfo.FileName:
                        this.FileName = XMLUtility.XmlToString(state[enumName]);
                        break;
                }
            }
        }

        /// <summary>
        /// Produces one entry per enum member, keyed by member name, for example "Include",
        /// "Reference" and "FileName" mapped to their XMLUtility text forms.
        /// </summary>
        private Dictionary<string, string> ToStateDictionary()
        {
            Dictionary<string, string> state = new Dictionary<string, string>();
            Type cellFileInfoEnumType = typeof(CellFileInfo);
            CellFileInfo cellFileInfoEnum;
            string[] enumNames = Enum.GetNames(cellFileInfoEnumType);
            foreach (string enumName in enumNames)
            {
                cellFileInfoEnum = (CellFileInfo)Enum.Parse(cellFileInfoEnumType, enumName);
                switch (cellFileInfoEnum)
                {
                    case CellFileInfo.Reference:
                        state[enumName] = XMLUtility.BoolToXml(this.Reference);
                        break;
                    case CellFileInfo.Include:
                        state[enumName] = XMLUtility.BoolToXml(this.Include);
                        break;
                    case CellFileInfo.FileName:
                        state[enumName] = XMLUtility.StringToXml(this.FileName);
                        break;
                }
            }
            return state;
        }

        /// <summary>
        /// The document is used only to create nodes. The element comes back unattached, so the
        /// caller must append it somewhere.
        /// </summary>
        public XmlElement ToXmlElement(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(c_SerializationId);
            Dictionary<string, string> state = ToStateDictionary();
            XmlAttribute attribute;
            foreach (string attName in state.Keys)
            {
                attribute = doc.CreateAttribute(attName);
                attribute.InnerText = state[attName];
                element.Attributes.Append(attribute);
            }
            return element;
        }

        public void FromXmlElement(XmlElement element)
        {
            Dictionary<string, string> state = new Dictionary<string, string>();
            // Dictionary.Add throws on a repeated key, but attribute names on one XML element are
            // unique, so each name arrives once.
            foreach (XmlAttribute att in element.Attributes)
            {
                state.Add(att.Name, att.Value);
            }
            FromStateDictionary(ref state);
        }
    }
}
