// Stand-in for the commercial ceTe DynamicPDF library (only the members the report engine calls,
// written from its callers; drawing is handed on to PDFsharp 6.2.4). This file: the word wrap
// that text areas and table cells share, which measures, splits and draws their lines.
using System;
using System.Collections.Generic;
using System.Text;
using PdfSharp.Drawing;

namespace ceTe.DynamicPDF.PageElements
{
    internal enum TextTokenKind
    {
        Word,
        Space,
        Break
    }

    internal sealed class TextToken
    {
        internal TextToken(TextTokenKind kind, string text, bool bold)
        {
            Kind = kind;
            Text = text;
            Bold = bold;
        }

        internal TextTokenKind Kind { get; private set; }
        internal string Text { get; set; }
        internal bool Bold { get; private set; }
    }

    /// <summary>
    /// Text broken into words, spaces and line breaks, then wrapped greedily at a width. Every
    /// line is one font line high (ascender - descender + line gap); a word wider than the width
    /// is split between characters.
    /// </summary>
    internal sealed class TextLayout
    {
        private const string c_BoldOpen = "<b>";
        private const string c_BoldClose = "</b>";

        private readonly List<TextToken> m_Tokens;
        private readonly Font m_Regular;
        private readonly Font m_Bold;
        private readonly float m_FontSize;
        private readonly List<int> m_LineStarts = new List<int>();
        private readonly List<float> m_LineWidths = new List<float>();

        internal TextLayout(List<TextToken> tokens, Font regular, Font bold, float fontSize, float width)
        {
            m_Tokens = tokens;
            m_Regular = regular;
            m_Bold = bold;
            m_FontSize = fontSize;
            LineHeight = regular.GetLineHeight(fontSize);
            Wrap(width);
        }

        internal float LineHeight { get; private set; }

        internal int LineCount
        {
            get { return m_LineStarts.Count; }
        }

        internal float RequiredHeight
        {
            get { return LineCount * LineHeight; }
        }

        /// <summary>
        /// Lines that fit whole into the given height.
        /// </summary>
        internal int FitLineCount(float height)
        {
            int fit = (int)Math.Floor((height + 0.01f) / LineHeight);
            return Math.Max(0, Math.Min(fit, LineCount));
        }

        /// <summary>
        /// Splits plain text; with preserveWhiteSpace false, runs of white space become one space.
        /// </summary>
        internal static List<TextToken> Tokenize(string text, bool bold, bool preserveWhiteSpace)
        {
            List<TextToken> tokens = new List<TextToken>();
            AddTokens(tokens, text, bold, preserveWhiteSpace);
            return tokens;
        }

        /// <summary>
        /// Splits formatted text in which &lt;b&gt;...&lt;/b&gt; marks bold runs.
        /// </summary>
        internal static List<TextToken> TokenizeMarkup(string text, bool bold, bool preserveWhiteSpace)
        {
            List<TextToken> tokens = new List<TextToken>();
            bool inBold = false;
            int position = 0;
            while (position < text.Length)
            {
                string tag = inBold ? c_BoldClose : c_BoldOpen;
                // Only <b> and </b> are looked for here, ignoring case; any other tag, such as <i>
                // or <br>, stays in the text as literal characters. DynamicPDF's FormattedTextArea
                // interprets a wider set of HTML-like tags.
                int tagAt = text.IndexOf(tag, position, StringComparison.OrdinalIgnoreCase);
                int end = tagAt < 0 ? text.Length : tagAt;
                AddTokens(tokens, text.Substring(position, end - position), bold || inBold, preserveWhiteSpace);
                if (tagAt < 0)
                {
                    break;
                }
                position = tagAt + tag.Length;
                inBold = !inBold;
            }
            return tokens;
        }

        private static void AddTokens(List<TextToken> tokens, string text, bool bold, bool preserveWhiteSpace)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '\r')
                {
                    i++;
                }
                else if (c == '\n' && preserveWhiteSpace)
                {
                    tokens.Add(new TextToken(TextTokenKind.Break, "\n", bold));
                    i++;
                }
                else
                {
                    bool space = char.IsWhiteSpace(c);
                    int start = i;
                    while (i < text.Length && text[i] != '\r' && (text[i] != '\n' || !preserveWhiteSpace)
                        && char.IsWhiteSpace(text[i]) == space)
                    {
                        i++;
                    }
                    string part = text.Substring(start, i - start);
                    if (space)
                    {
                        tokens.Add(new TextToken(TextTokenKind.Space, preserveWhiteSpace ? part.Replace('\t', ' ') : " ", bold));
                    }
                    else
                    {
                        tokens.Add(new TextToken(TextTokenKind.Word, part, bold));
                    }
                }
            }
        }

        private float Measure(TextToken token)
        {
            return (token.Bold ? m_Bold : m_Regular).GetTextWidth(token.Text, m_FontSize);
        }

        private void Wrap(float width)
        {
            int i = 0;
            while (i < m_Tokens.Count)
            {
                m_LineStarts.Add(i);
                float lineWidth = 0f;
                float wordsWidth = 0f;
                bool hasWord = false;
                bool wrapped = false;
                while (i < m_Tokens.Count)
                {
                    TextToken token = m_Tokens[i];
                    if (token.Kind == TextTokenKind.Break)
                    {
                        i++;
                        break;
                    }
                    float tokenWidth = Measure(token);
                    if (token.Kind == TextTokenKind.Space || lineWidth + tokenWidth <= width)
                    {
                        lineWidth += tokenWidth;
                        if (token.Kind == TextTokenKind.Word)
                        {
                            wordsWidth = lineWidth;
                            hasWord = true;
                        }
                        i++;
                        continue;
                    }
                    wrapped = true;
                    if (!hasWord)
                    {
                        // The word alone is too wide: keep the characters that fit (at least one)
                        // and carry the rest to the next line.
                        int keep = 1;
                        while (keep < token.Text.Length
                            && lineWidth + MeasurePrefix(token, keep + 1) <= width)
                        {
                            keep++;
                        }
                        if (keep < token.Text.Length)
                        {
                            m_Tokens.Insert(i + 1, new TextToken(TextTokenKind.Word, token.Text.Substring(keep), token.Bold));
                            token.Text = token.Text.Substring(0, keep);
                        }
                        wordsWidth = lineWidth + Measure(token);
                        i++;
                    }
                    break;
                }
                m_LineWidths.Add(wordsWidth);
                // The spaces at a wrap are the break itself; they do not start the next line.
                while (wrapped && i < m_Tokens.Count && m_Tokens[i].Kind == TextTokenKind.Space)
                {
                    i++;
                }
            }
        }

        private float MeasurePrefix(TextToken token, int length)
        {
            return (token.Bold ? m_Bold : m_Regular).GetTextWidth(token.Text.Substring(0, length), m_FontSize);
        }

        /// <summary>
        /// The text from the given line on: plain, or with bold runs marked where they differ from
        /// the base weight.
        /// </summary>
        internal string GetTextFromLine(int line, bool markup, bool baseBold)
        {
            StringBuilder text = new StringBuilder();
            bool inBold = false;
            for (int i = line < LineCount ? m_LineStarts[line] : m_Tokens.Count; i < m_Tokens.Count; i++)
            {
                bool bold = markup && m_Tokens[i].Bold && !baseBold;
                if (bold != inBold)
                {
                    text.Append(bold ? c_BoldOpen : c_BoldClose);
                    inBold = bold;
                }
                text.Append(m_Tokens[i].Text);
            }
            if (inBold)
            {
                text.Append(c_BoldClose);
            }
            return text.ToString();
        }

        /// <summary>
        /// Draws the lines that fit into the height, from the top of the box.
        /// </summary>
        internal void Draw(DrawContext context, float x, float y, float width, float height, TextAlign align, RgbColor color)
        {
            XBrush brush = new XSolidBrush(color.XColor);
            float ascender = m_Regular.GetAscender(m_FontSize);
            int lines = FitLineCount(height);
            for (int line = 0; line < lines; line++)
            {
                float left = x;
                if (align == TextAlign.Center)
                {
                    left = x + (width - m_LineWidths[line]) / 2f;
                }
                else if (align == TextAlign.Right)
                {
                    left = x + width - m_LineWidths[line];
                }
                float baseline = y + line * LineHeight + ascender;
                int end = line + 1 < LineCount ? m_LineStarts[line + 1] : m_Tokens.Count;
                for (int i = m_LineStarts[line]; i < end; i++)
                {
                    TextToken token = m_Tokens[i];
                    if (token.Kind == TextTokenKind.Break)
                    {
                        continue;
                    }
                    if (token.Kind == TextTokenKind.Word)
                    {
                        XFont font = (token.Bold ? m_Bold : m_Regular).GetXFont(m_FontSize);
                        context.Graphics.DrawString(token.Text, font, brush, left, baseline, XStringFormats.BaseLineLeft);
                    }
                    left += Measure(token);
                }
            }
        }
    }
}
