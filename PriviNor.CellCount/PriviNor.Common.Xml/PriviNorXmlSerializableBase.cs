using System.Xml.Linq;

namespace PriviNor.Common.Xml
{
    /// <summary>
    /// Base of objects that read their state from the attributes of an XML element.
    /// </summary>
    public abstract class PriviNorXmlSerializableBase
    {
        protected PriviNorXmlSerializableBase()
        {
        }

        protected abstract string GetSerializationId();

        protected abstract SerializationState ToSerializationState();

        protected abstract void FromSerializationState(SerializationState state);

        /// <summary>
        /// Each attribute of the element becomes one entry of the state handed to
        /// FromSerializationState.
        /// </summary>
        protected void FromXElement(XElement element)
        {
            SerializationState state = new SerializationState();
            foreach (XAttribute attribute in element.Attributes())
            {
                state[attribute.Name.LocalName] = attribute.Value;
            }
            FromSerializationState(state);
        }
    }
}
