using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PriviNor.Common
{
    /// <summary>
    /// EXIF tag ids. Only named by FormImageAnalysis.ExtractImagePropertyItems, which nothing
    /// calls; it names no tag. The underlying type is int, as that code unboxes the values to int.
    /// </summary>
    public enum EXIFTags : int
    {
    }

    /// <summary>
    /// A tag with a display name. Only named by code that nothing calls.
    /// </summary>
    public class EXIFTagExt
    {
        public EXIFTagExt(EXIFTags tag)
        {
        }
    }

    /// <summary>
    /// The EXIF properties of an image. Only named by code that nothing calls.
    /// </summary>
    public class EXIFProperty
    {
        public EXIFProperty(Image image)
        {
        }

        public static string PropertyItemTostring(PropertyItem item)
        {
            throw new NotSupportedException("EXIF properties are not read.");
        }
    }
}
