// Stand-in for the commercial ceTe DynamicPDF library (only the members the report engine calls,
// written from its callers; drawing is handed on to PDFsharp 6.2.4). This file: Table2 with its
// rows, cells, columns, cell defaults and borders.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;

namespace ceTe.DynamicPDF.PageElements
{
    /// <summary>
    /// A grid of text cells. Each cell's text wraps at its column width; a row is as high as its
    /// tallest cell. Only the rows that fit whole into Height are drawn; the rest are the
    /// overflow rows, which continue under the first RepeatColumnHeaderCount rows repeated.
    /// </summary>
    public class Table2 : PageElement
    {
        // Space between a cell's border and its text.
        private const float c_CellPadding = 2f;

        private readonly Row2List m_Rows;
        private readonly Column2List m_Columns;
        // A continuation always takes at least one row after its headers, so a row taller than a
        // whole page cannot make the overflow go on for ever.
        private bool m_IsContinuation;

        public Table2(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Border = new Border();
            CellDefault = new CellDefault();
            m_Rows = new Row2List(this);
            m_Columns = new Column2List();
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public int RepeatColumnHeaderCount { get; set; }
        public Border Border { get; private set; }
        public CellDefault CellDefault { get; private set; }

        public Row2List Rows
        {
            get { return m_Rows; }
        }

        public Column2List Columns
        {
            get { return m_Columns; }
        }

        public float GetRequiredHeight()
        {
            float height = 0f;
            for (int i = 0; i < m_Rows.Count; i++)
            {
                height += m_Rows[i].Height;
            }
            return height;
        }

        public bool HasOverflowRows()
        {
            return FitRowCount() < m_Rows.Count;
        }

        /// <summary>
        /// A table like this one holding the header rows and the rows that do not fit into
        /// Height, or null.
        /// </summary>
        public Table2 GetOverflowRows()
        {
            int fit = FitRowCount();
            if (fit >= m_Rows.Count)
            {
                return null;
            }
            Table2 overflow = new Table2(X, Y, Width, Height);
            overflow.RepeatColumnHeaderCount = RepeatColumnHeaderCount;
            overflow.Border = Border;
            overflow.CellDefault = CellDefault;
            overflow.m_Columns.AddRange(m_Columns);
            int headers = Math.Min(RepeatColumnHeaderCount, m_Rows.Count);
            for (int i = 0; i < headers; i++)
            {
                overflow.m_Rows.Add(m_Rows[i]);
            }
            for (int i = Math.Max(fit, headers); i < m_Rows.Count; i++)
            {
                overflow.m_Rows.Add(m_Rows[i]);
            }
            overflow.m_IsContinuation = true;
            overflow.Height = overflow.GetRequiredHeight();
            return overflow;
        }

        private int FitRowCount()
        {
            int fit = 0;
            float height = 0f;
            while (fit < m_Rows.Count && height + m_Rows[fit].Height <= Height + 0.01f)
            {
                height += m_Rows[fit].Height;
                fit++;
            }
            int headers = Math.Min(RepeatColumnHeaderCount, m_Rows.Count);
            if (m_IsContinuation && fit <= headers && headers < m_Rows.Count)
            {
                fit = headers + 1;
            }
            return fit;
        }

        internal float GetRowHeight(Row2 row)
        {
            float height = GetFont(row).GetLineHeight(row.FontSize);
            for (int i = 0; i < row.Cells.Count && i < m_Columns.Count; i++)
            {
                height = Math.Max(height, CellLayout(row, i).RequiredHeight);
            }
            return height + 2 * c_CellPadding;
        }

        private Font GetFont(Row2 row)
        {
            return row.Font ?? CellDefault.Font;
        }

        private TextLayout CellLayout(Row2 row, int column)
        {
            Font font = GetFont(row);
            return new TextLayout(TextLayout.Tokenize(row.Cells[column].Text, false, true), font, font,
                row.FontSize, m_Columns[column].Width - 2 * c_CellPadding);
        }

        internal override void Draw(DrawContext context)
        {
            XPen cellPen = CellDefault.Border.Width > 0 ? new XPen(XColors.Black, CellDefault.Border.Width) : null;
            int rows = FitRowCount();
            float y = Y;
            float tableWidth = 0f;
            for (int r = 0; r < rows; r++)
            {
                Row2 row = m_Rows[r];
                float rowHeight = row.Height;
                float x = X;
                for (int c = 0; c < m_Columns.Count; c++)
                {
                    float columnWidth = m_Columns[c].Width;
                    if (cellPen != null)
                    {
                        context.Graphics.DrawRectangle(cellPen, x, y, columnWidth, rowHeight);
                    }
                    if (c < row.Cells.Count)
                    {
                        CellLayout(row, c).Draw(context, x + c_CellPadding, y + c_CellPadding,
                            columnWidth - 2 * c_CellPadding, rowHeight - 2 * c_CellPadding, CellDefault.Align, CellDefault.TextColor);
                    }
                    x += columnWidth;
                }
                tableWidth = x - X;
                y += rowHeight;
            }
            if (rows > 0 && Border.Width > 0)
            {
                context.Graphics.DrawRectangle(new XPen(XColors.Black, Border.Width), X, Y, tableWidth, y - Y);
            }
        }
    }

    public class Border
    {
        public Border()
        {
            Width = 1f;
        }

        public float Width { get; set; }
    }

    /// <summary>
    /// Settings for every cell: alignment, border, font (when the row gives none), size and
    /// text colour.
    /// </summary>
    public class CellDefault
    {
        public CellDefault()
        {
            Align = TextAlign.Left;
            Border = new Border();
            Font = Font.TimesRoman;
            FontSize = 12f;
            TextColor = RgbColor.Black;
        }

        public TextAlign Align { get; set; }
        public Border Border { get; private set; }
        public Font Font { get; set; }
        public float FontSize { get; set; }
        public RgbColor TextColor { get; set; }
    }

    public class Row2List
    {
        private readonly Table2 m_Table;
        private readonly List<Row2> m_Rows = new List<Row2>();

        internal Row2List(Table2 table)
        {
            m_Table = table;
        }

        public Row2 Add(Font font, float fontSize)
        {
            Row2 row = new Row2(m_Table, font, fontSize);
            m_Rows.Add(row);
            return row;
        }

        internal void Add(Row2 row)
        {
            m_Rows.Add(row);
        }

        public int Count
        {
            get { return m_Rows.Count; }
        }

        public Row2 this[int index]
        {
            get { return m_Rows[index]; }
        }
    }

    /// <summary>
    /// A table row; its height is that of its tallest cell in its table's columns.
    /// </summary>
    public class Row2
    {
        private readonly Table2 m_Table;
        private readonly Cell2List m_Cells = new Cell2List();

        internal Row2(Table2 table, Font font, float fontSize)
        {
            m_Table = table;
            Font = font;
            FontSize = fontSize;
        }

        public Font Font { get; private set; }
        public float FontSize { get; private set; }

        public Cell2List Cells
        {
            get { return m_Cells; }
        }

        public float Height
        {
            get { return m_Table.GetRowHeight(this); }
        }
    }

    public class Cell2List
    {
        private readonly List<Cell2> m_Cells = new List<Cell2>();

        public Cell2 Add(string text)
        {
            Cell2 cell = new Cell2(text);
            m_Cells.Add(cell);
            return cell;
        }

        public int Count
        {
            get { return m_Cells.Count; }
        }

        public Cell2 this[int index]
        {
            get { return m_Cells[index]; }
        }
    }

    public class Cell2
    {
        internal Cell2(string text)
        {
            Text = text ?? string.Empty;
        }

        public string Text { get; private set; }
    }

    public class Column2List
    {
        private readonly List<Column2> m_Columns = new List<Column2>();

        public Column2 Add(float width)
        {
            Column2 column = new Column2(width);
            m_Columns.Add(column);
            return column;
        }

        internal void AddRange(Column2List columns)
        {
            m_Columns.AddRange(columns.m_Columns);
        }

        public int Count
        {
            get { return m_Columns.Count; }
        }

        public Column2 this[int index]
        {
            get { return m_Columns[index]; }
        }
    }

    public class Column2
    {
        internal Column2(float width)
        {
            Width = width;
        }

        public float Width { get; private set; }
    }
}
