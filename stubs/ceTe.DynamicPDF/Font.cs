// Stand-in for the commercial ceTe DynamicPDF library (only the members the report engine calls,
// written from its callers; drawing is handed on to PDFsharp 6.2.4). This file: fonts, their
// metrics, colours, and the font resolver PDFsharp needs on Linux.
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace ceTe.DynamicPDF
{
    /// <summary>
    /// A Times face. Metrics and widths are in points for the given font size, measured by
    /// PDFsharp on the Liberation Serif files (metric-compatible with Times).
    /// </summary>
    public class Font
    {
        private static readonly Font s_TimesRoman = new Font(false);
        private static readonly Font s_TimesBold = new Font(true);
        private static readonly XGraphics s_Measure;

        private readonly bool m_Bold;
        private readonly Dictionary<float, XFont> m_XFonts = new Dictionary<float, XFont>();

        static Font()
        {
            LiberationFontResolver.Register();
            s_Measure = XGraphics.CreateMeasureContext(new XSize(612, 792), XGraphicsUnit.Point, XPageDirection.Downwards);
        }

        private Font(bool bold)
        {
            m_Bold = bold;
        }

        public static Font TimesRoman
        {
            get { return s_TimesRoman; }
        }

        public static Font TimesBold
        {
            get { return s_TimesBold; }
        }

        /// <summary>Height above the baseline.</summary>
        public float GetAscender(float fontSize)
        {
            XFontMetrics metrics = GetXFont(fontSize).Metrics;
            return (float)(metrics.Ascent * fontSize / metrics.UnitsPerEm);
        }

        /// <summary>Depth below the baseline, as a negative number.</summary>
        public float GetDescender(float fontSize)
        {
            XFontMetrics metrics = GetXFont(fontSize).Metrics;
            return -(float)(metrics.Descent * fontSize / metrics.UnitsPerEm);
        }

        /// <summary>Extra space between lines, beyond ascender and descender.</summary>
        public float GetLineGap(float fontSize)
        {
            XFontMetrics metrics = GetXFont(fontSize).Metrics;
            return (float)((metrics.LineSpacing - metrics.Ascent - metrics.Descent) * fontSize / metrics.UnitsPerEm);
        }

        public float GetTextWidth(string text, float fontSize)
        {
            return (float)s_Measure.MeasureString(text, GetXFont(fontSize)).Width;
        }

        internal float GetLineHeight(float fontSize)
        {
            return GetAscender(fontSize) - GetDescender(fontSize) + GetLineGap(fontSize);
        }

        internal XFont GetXFont(float fontSize)
        {
            XFont font;
            if (!m_XFonts.TryGetValue(fontSize, out font))
            {
                font = new XFont(LiberationFontResolver.FamilyName, fontSize, m_Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
                m_XFonts.Add(fontSize, font);
            }
            return font;
        }
    }

    public class FontFamily
    {
        private static readonly FontFamily s_Times = new FontFamily(Font.TimesRoman, Font.TimesBold);

        private FontFamily(Font regular, Font bold)
        {
            Regular = regular;
            Bold = bold;
        }

        public static FontFamily Times
        {
            get { return s_Times; }
        }

        internal Font Regular { get; private set; }
        internal Font Bold { get; private set; }
    }

    public class RgbColor
    {
        private static readonly RgbColor s_Black = new RgbColor(0, 0, 0);
        private static readonly RgbColor s_LightBlue = new RgbColor(173, 216, 230);

        private RgbColor(byte red, byte green, byte blue)
        {
            XColor = XColor.FromArgb(red, green, blue);
        }

        public static RgbColor Black
        {
            get { return s_Black; }
        }

        public static RgbColor LightBlue
        {
            get { return s_LightBlue; }
        }

        internal XColor XColor { get; private set; }
    }

    /// <summary>
    /// Gives PDFsharp the Times faces from Debian's fonts-liberation package.
    /// </summary>
    internal sealed class LiberationFontResolver : IFontResolver
    {
        internal const string FamilyName = "Times";
        private const string c_FontFolder = "/usr/share/fonts/truetype/liberation/";
        private const string c_RegularFace = "LiberationSerif-Regular";
        private const string c_BoldFace = "LiberationSerif-Bold";

        internal static void Register()
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new LiberationFontResolver();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            if (familyName != FamilyName)
            {
                return null;
            }
            return new FontResolverInfo(bold ? c_BoldFace : c_RegularFace);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Path.Combine(c_FontFolder, faceName + ".ttf"));
        }
    }
}
