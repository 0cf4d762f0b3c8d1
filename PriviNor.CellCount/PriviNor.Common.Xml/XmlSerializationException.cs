using System;

namespace PriviNor.Common.Xml
{
    /// <summary>
    /// Thrown when serialized XML state cannot be read, such as an unknown version.
    /// </summary>
    public class XmlSerializationException : Exception
    {
        public XmlSerializationException(string message)
            : base(message)
        {
        }
    }
}
