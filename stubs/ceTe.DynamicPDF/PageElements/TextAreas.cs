// Stand-in for the commercial ceTe DynamicPDF library (only the members the report engine calls,
// written from its callers; drawing is handed on to PDFsharp 6.2.4). This file: the text
// elements - TextArea, FormattedTextArea with its style, Label and PageNumberingLabel.
using System.Globalization;
using PdfSharp.Drawing;

namespace ceTe.DynamicPDF.PageElements
{
    /// <summary>
    /// Plain text in one font, word-wrapped at Width. Only the lines that fit whole into Height
    /// are drawn; the rest is the overflow text.
    /// </summary>
    public class TextArea : PageElement
    {
        private const float c_DefaultFontSize = 12f;

        private readonly Font m_Font;

        public TextArea(string text, float x, float y, float width, float height, Font font)
        {
            Text = text ?? string.Empty;
            X = x;
            Y = y;
            Width = width;
            Height = height;
            m_Font = font;
            FontSize = c_DefaultFontSize;
            Align = TextAlign.Left;
        }

        public string Text { get; private set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float FontSize { get; set; }
        public TextAlign Align { get; set; }

        public float GetRequiredHeight()
        {
            return Layout().RequiredHeight;
        }

        public bool HasOverflowText()
        {
            TextLayout layout = Layout();
            return layout.FitLineCount(Height) < layout.LineCount;
        }

        /// <summary>
        /// A text area like this one holding the text that does not fit into Height, or null.
        /// </summary>
        public TextArea GetOverflowTextArea()
        {
            TextLayout layout = Layout();
            int fit = layout.FitLineCount(Height);
            if (fit >= layout.LineCount)
            {
                return null;
            }
            TextArea overflow = new TextArea(layout.GetTextFromLine(fit, false, false), X, Y, Width, Height, m_Font);
            overflow.FontSize = FontSize;
            overflow.Align = Align;
            return overflow;
        }

        internal override void Draw(DrawContext context)
        {
            Layout().Draw(context, X, Y, Width, Height, Align, RgbColor.Black);
        }

        private TextLayout Layout()
        {
            return new TextLayout(TextLayout.Tokenize(Text, false, true), m_Font, m_Font, FontSize, Width);
        }
    }

    /// <summary>
    /// Text in which &lt;b&gt;...&lt;/b&gt; marks bold runs, word-wrapped at Width and left
    /// aligned; lines are measured and split as in TextArea.
    /// </summary>
    public class FormattedTextArea : PageElement
    {
        private readonly FormattedTextAreaStyle m_Style;

        public FormattedTextArea(string text, float x, float y, float width, float height, FormattedTextAreaStyle style)
        {
            Text = text ?? string.Empty;
            X = x;
            Y = y;
            Width = width;
            Height = height;
            m_Style = style;
        }

        public string Text { get; private set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public float GetRequiredHeight()
        {
            return Layout().RequiredHeight;
        }

        public bool HasOverflowText()
        {
            TextLayout layout = Layout();
            return layout.FitLineCount(Height) < layout.LineCount;
        }

        /// <summary>
        /// A formatted text area like this one holding the text that does not fit into Height,
        /// with its bold runs kept, or null.
        /// </summary>
        public FormattedTextArea GetOverflowFormattedTextArea()
        {
            TextLayout layout = Layout();
            int fit = layout.FitLineCount(Height);
            if (fit >= layout.LineCount)
            {
                return null;
            }
            return new FormattedTextArea(layout.GetTextFromLine(fit, true, m_Style.Bold), X, Y, Width, Height, m_Style);
        }

        internal override void Draw(DrawContext context)
        {
            Layout().Draw(context, X, Y, Width, Height, TextAlign.Left, RgbColor.Black);
        }

        private TextLayout Layout()
        {
            FontFamily family = m_Style.Font.Family;
            return new TextLayout(TextLayout.TokenizeMarkup(Text, m_Style.Bold, m_Style.PreserveWhiteSpace),
                family.Regular, family.Bold, m_Style.Font.Size, Width);
        }
    }

    public class FormattedTextAreaStyle
    {
        public FormattedTextAreaStyle(FontFamily fontFamily, float fontSize, bool preserveWhiteSpace)
        {
            Font = new StyleFont(fontFamily, fontSize);
            PreserveWhiteSpace = preserveWhiteSpace;
        }

        public bool Bold { get; set; }
        public StyleFont Font { get; private set; }
        public bool PreserveWhiteSpace { get; private set; }

        /// <summary>
        /// The face of the style's family for its weight.
        /// </summary>
        public ceTe.DynamicPDF.Font GetFont()
        {
            return Bold ? Font.Family.Bold : Font.Family.Regular;
        }

        public class StyleFont
        {
            internal StyleFont(FontFamily family, float size)
            {
                Family = family;
                Size = size;
            }

            public FontFamily Family { get; private set; }
            public float Size { get; set; }
        }
    }

    /// <summary>
    /// One line of text in Times Roman 12 pt at (X, Y), not wrapped.
    /// </summary>
    public class Label : PageElement
    {
        private const float c_FontSize = 12f;

        public Label(string text, float x, float y, float width, float height)
        {
            Text = text ?? string.Empty;
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public string Text { get; private set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        internal override void Draw(DrawContext context)
        {
            string text = GetDrawnText(context);
            if (text.Length == 0)
            {
                return;
            }
            Font font = Font.TimesRoman;
            context.Graphics.DrawString(text, font.GetXFont(c_FontSize), XBrushes.Black,
                X, Y + font.GetAscender(c_FontSize), XStringFormats.BaseLineLeft);
        }

        internal virtual string GetDrawnText(DrawContext context)
        {
            return Text;
        }
    }

    /// <summary>
    /// A label in which %%CP%% becomes the current page number and %%TP%% the page count.
    /// </summary>
    public class PageNumberingLabel : Label
    {
        public PageNumberingLabel(string text, float x, float y, float width, float height)
            : base(text, x, y, width, height)
        {
        }

        internal override string GetDrawnText(DrawContext context)
        {
            return Text.Replace("%%CP%%", context.PageNumber.ToString(CultureInfo.InvariantCulture))
                .Replace("%%TP%%", context.PageCount.ToString(CultureInfo.InvariantCulture));
        }
    }
}
