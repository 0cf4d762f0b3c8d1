/*
 * Converts int, bool and string values to and from XML attribute text, with numbers in the
 * invariant culture so saved files read back the same under any locale.
 */
using System.Globalization;

namespace PriviNor.Common.Xml
{
    /// <summary>
    /// Converts values to and from the text stored in XML attributes, culture-invariant.
    /// </summary>
    public static class XMLUtility
    {
        public static string IntToXml(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static int XmlToInt(string text)
        {
            return int.Parse(text, CultureInfo.InvariantCulture);
        }

        public static string BoolToXml(bool value)
        {
            return value ? "true" : "false";
        }

        public static bool XmlToBool(string text)
        {
            // bool.Parse accepts the words in any case; other text throws FormatException.
            return bool.Parse(text);
        }

        public static string StringToXml(string value)
        {
            // Null is stored as empty text, so it reads back as empty, not null.
            return value ?? "";
        }

        public static string XmlToString(string text)
        {
            return text ?? "";
        }
    }
}
