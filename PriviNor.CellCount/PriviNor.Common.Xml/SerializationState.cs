using System.Collections.Generic;
using System.Globalization;

namespace PriviNor.Common.Xml
{
    /// <summary>
    /// Named values of an object being read from or written to XML, kept as strings.
    /// </summary>
    public class SerializationState : Dictionary<string, string>
    {
        public SerializationState()
        {
        }

        /// <summary>
        /// The value under key as an int. A missing key throws XmlSerializationException.
        /// </summary>
        public int GetInt(string key)
        {
            string value;
            if (!TryGetValue(key, out value))
            {
                throw new XmlSerializationException(string.Format(CultureInfo.InvariantCulture, "No value for {0}", key));
            }
            return int.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
