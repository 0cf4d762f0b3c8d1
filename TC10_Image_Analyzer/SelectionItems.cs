/*
 * Serialisable selection whose XML state holds nothing but a version number. ToSerializationState
 * writes only that version. FromSerializationState runs UpgradeSerializationState, which throws
 * for any version other than the current one, then checks the version again. The XElement
 * constructor passes the element to the base class's FromXElement. A shared EmptySelection
 * instance provides a ready default.
 */
using System.Xml.Linq;
using System.Globalization;


using PriviNor.Common;
using PriviNor.Common.Xml;

namespace TC10_Image_Analyzer
{
    /// <summary>
    /// Serializable placeholder for an analysis selection. Only the version is written, so only
    /// the version check gives loading any effect.
    /// </summary>
    public class SelectionItems : PriviNorXmlSerializableBase
    {
        #region Constructors

        public SelectionItems()
        {
        }

        public SelectionItems(XElement element)
        {
            base.FromXElement(element);
        }

        #endregion Constructors

        #region Public Methods

        protected override string GetSerializationId()
        {
            return c_SerializationId;
        }

        #endregion Public Methods

        #region Protected/Private Methods

        #region Protected Methods

        protected override SerializationState ToSerializationState()
        {
            SerializationState state = new SerializationState();
         
            // Only the version is written, which FromSerializationState checks on loading.
            state[c_SerializationVersionId] = XMLUtility.IntToXml(c_SerializationVersion);
            return state;
        }

        protected override void FromSerializationState(SerializationState state)
        {
            // upgrade if necessary
            UpgradeSerializationState(state);

            // Any version other than c_SerializationVersion (1) throws here.
            int version = state.GetInt(c_SerializationVersionId);
            if (version != c_SerializationVersion)
            {
                throw new XmlSerializationException("State dictionary is not of the current version.");
            }
        }

        private void UpgradeSerializationState(SerializationState state)
        {
            int version = state.GetInt(c_SerializationVersionId);
            // The two comparisons together reject every version except c_SerializationVersion. No
            // conversion from an older version is performed.
            if (version < c_SerializationVersion || version > c_SerializationVersion)
            {
                throw new XmlSerializationException(string.Format(CultureInfo.CurrentCulture, "Unknown serialized version", new object[] { version }));
            }
        }
        #endregion Protected Methods

        #endregion Protected/Private Methods

        #region Static Members

        #region Public Members

        /// <summary>
        /// Created once by the parameterless constructor and shared by every caller of
        /// EmptySelection.
        /// </summary>
        private static SelectionItems m_EmptySelection = new SelectionItems();

        public static SelectionItems EmptySelection { get { return m_EmptySelection; } }

        #endregion Public Members

        #endregion Static Members

        #region Constant definitions

        const int c_SerializationVersion = 1;
        const string c_SerializationId = "AnalysisSelection";
        const string c_SerializationVersionId = "SerVersion";
        const string c_FluorsWellsId = "FluorsWells";
        const string c_GenesConditionsId = "GenesConditions";

        #endregion
    }
}
