/*
 * Builds DynamicPDF report documents from IReportData: a shared page template holds the header and
 * footer, and content is placed page by page at a running y coordinate. The constructors set up
 * styles and the first page geometry. CreateReport builds the template first, which fixes the
 * header and footer heights and StartY, then adds a page and passes each report section to the
 * virtual AddContent. The AddPageElement overloads do the layout: each places an element at y,
 * advances y, and opens new pages when the element would pass CurrentPageHeight, splitting text
 * areas and tables where allowed. Every page comes from CreatePage, which recomputes
 * CurrentPageHeight and CurrentPageWidth from the stored header and footer heights, so the
 * template must exist before pages that should respect it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using ceTe.DynamicPDF;
using ceTe.DynamicPDF.PageElements;

using Font = ceTe.DynamicPDF.Font;
using FontFamily = ceTe.DynamicPDF.FontFamily;
using Label = ceTe.DynamicPDF.PageElements.Label;
using Rectangle = ceTe.DynamicPDF.PageElements.Rectangle;

namespace TC10_Image_Analyzer.Report
{
    /// <summary>
    /// Layout state lives in properties shared across calls. CreatePage overwrites CurrentPageWidth
    /// and CurrentPageHeight, every placement check reads them, and CreateReportTemplate sets
    /// PageHeaderHeight, PageFooterHeight and StartY. An instance therefore holds the layout of one
    /// report at a time.
    /// </summary>
    public class ReportBaseEngine
    {
        #region Fields

        public enum ReportType
        {
            Image,
            Comparative
        }

        //local constants
        //Margins are the width, in points, from edges of the print area to edges of the page
        //the Standard US Letter page measures 8.5 x 11 inches; which is 612 x 792 points
        //note a point = 1/72 of an inch
        private const float c_LeftMarginPortrait = 40f;
        /// <summary>
        /// With these margins a portrait Letter page has a body 612 - 40 - 40 = 532 points wide and
        /// 792 - 30 - 30 = 732 points high. The header, footer and content are laid out inside that
        /// body.
        /// </summary>
        private const float c_RightMarginPortrait = 40f;
        private const float c_TopMarginPortrait = 30f;
        private const float c_BottomMarginPortrait = 30f;

        public const float c_TablePadding = 5f;

        /// <summary>
        /// Vertical gap between the header text and the heavy rule drawn below it.
        /// </summary>
        private const float c_ElementMargin = 3f;

        /// <summary>
        /// Shows up to three decimals and drops trailing zeros, so 2.5 gives "2.5" and 1.23456
        /// gives "1.235".
        /// </summary>
        private const string c_CopiesPerWellFormatString = "0.###";
        private const string c_MeanCopiesPerWellFormatString = "0.####";
        /// <summary>
        /// Mantissa with two decimals and a signed two-digit exponent, so 12345 gives "1.23E+04".
        /// </summary>
        private const string c_ScientificFormat = "0.00E+00";
        private const double c_MinValueForScientificFormat = 10000; //avoid big numbers!
        
        private const string c_CopiesPerLFormatString = "0.#";
        private const string c_LODCopiesPerLFormatString = "0.#";
        private const string c_LOQCopiesPerLFormatString = "0.#";
        private const string c_UQLCopiesPerLFormatString = "0.#";
        
        private const string c_CtFormatString = "0.##";
        private const string c_ThresholdFormatString = "0.###";
        /// <summary>
        /// At least one decimal and no forced leading digits, so 95.26 gives "95.3".
        /// </summary>
        private const string c_StdCurveEfficiencyFormatString = "###.0";
        /// <summary>
        /// Always three decimals with at least one integer digit, so 0.5 gives "0.500".
        /// </summary>
        private const string c_StdCurveResultFormatString = "#0.000";
        
        private const string c_ZFactorFormatString = "#0.##";

        private const string c_DilutionFactorFormatString = "0.##";
        private const string c_VolumeFormatString = "0.##";

        /// <summary>
        /// Markup for FormattedTextArea: the header and its colon are bold and the value follows in
        /// normal weight. Header "Date" with value "x" gives "&lt;b&gt;Date: &lt;/b&gt;x".
        /// </summary>
        private const string BoldFormat = "<b>{0}: </b>{1}";
        /// <summary>
        /// {0} takes the display name, while %%CP%% and %%TP%% are left for PageNumberingLabel,
        /// which fills in the current and total page numbers when it draws. For example "Page"
        /// gives "Page 3/7".
        /// </summary>
        private const string PageNumberString = "{0} %%CP%%/%%TP%%";

        //resolution in DPI to save image
        private const int c_ImageResolution = 300;

        #endregion

        #region Properties

        public PageSize ReportPageSize { get; private set; }
        public PageOrientation ReportPageOrientation { get; private set; }

        public FormattedTextAreaStyle ReportTitleStyle { get; private set; }
        public FormattedTextAreaStyle ReportSubTitleStyle { get; private set; }

        public FormattedTextAreaStyle DetailLineStyle { get; private set; }

        //For page number at the upper and lower corner of the page
        public FormattedTextAreaStyle PageNumberStyle { get; private set; }

        public FormattedTextAreaStyle TableCellStyle { get; private set; }
        public Font TableHeaderFont { get; set; }
        public Font TableCellFont { get; set; }

        /// <summary>
        /// Property used to set the preferred font size of the table for printing.
        /// </summary>
        public int TableCellFontSize { get; set; }

        /// <summary>
        /// Property used to set the preferred font size of the table for printing.
        /// </summary>
        public int TableCellSmallFontSize { get; set; }

        /// <summary>
        /// Usable content height: the body height minus the header and footer heights, recomputed
        /// by every CreatePage. The AddPageElement overloads compare y plus element height against
        /// it to decide on a page break.
        /// </summary>
        public float CurrentPageHeight { get; set; }
        public float CurrentPageWidth { get; set; }
        /// <summary>
        /// Both values are zero until CreateReportTemplate measures the header and footer. Pages
        /// created before that get the whole body height.
        /// </summary>
        public float PageHeaderHeight { get; set; }
        public float PageFooterHeight { get; set; }

        /// <summary>
        /// The separators are empty labels that act only as vertical spacers. Their heights, 12, 8
        /// and 6 points, are fixed in Init and cached in the matching Height properties.
        /// </summary>
        public ceTe.DynamicPDF.PageElements.Label SectionSeparator { get; set; }
        public float SectionSeparatorHeight { get; set; }

        public ceTe.DynamicPDF.PageElements.Label SectionSubHeaderSeparator { get; set; }
        public float SectionSubHeaderSeparatorHeight { get; set; }

        public ceTe.DynamicPDF.PageElements.Label SubSectionsSeparator { get; set; }
        public float SubSectionsSeparatorHeight { get; set; }

        /// <summary>
        /// Height of one line in DetailLineStyle. A text area no taller than this is never split
        /// across pages; it moves whole to the next page.
        /// </summary>
        public float DetailSingleLineHeight { get; set; }

        /// <summary>
        /// This is the initial Page height when we start on a new page.
        /// </summary>
        public float StartY { get; private set; }

        /// <summary>
        /// Property used to get the preferred image resolution for printing
        /// </summary>
        public int ImageResolution
        {
            get
            {
                return c_ImageResolution;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Init must run before CreatePage so the styles exist. This CreatePage call only sets
        /// CurrentPageWidth and CurrentPageHeight; the page it returns is not kept. No template
        /// exists yet, so the height is the whole body, 732 points for Letter portrait.
        /// </summary>
        public ReportBaseEngine()
        {
            // Registers the DynamicPDF license on the library's Document class before any document
            // is built.
            Document.AddLicense("YOUR-DYNAMICPDF-LICENSE-KEY");

            Init();

            ReportPageSize = PageSize.Letter;
            ReportPageOrientation = PageOrientation.Portrait;

            CreatePage();
        }

        /// <summary>
        /// Same setup for a caller-chosen size and orientation. Landscape pages keep the margins
        /// supplied by the PageDimensions constructor, because GetPageDimensions only sets margins
        /// for portrait.
        /// </summary>
        public ReportBaseEngine(PageSize pageSize, PageOrientation orientation)
        {
            Document.AddLicense("YOUR-DYNAMICPDF-LICENSE-KEY");

            Init();

            ReportPageSize = pageSize;
            ReportPageOrientation = orientation;

            CreatePage();            
        }

        #endregion

        #region Init

        /// <summary>
        /// Creates every style in Times: title 18, subtitle 14, detail 10, page number 8 and table
        /// cells 9 points. It also computes the line height and separator heights once, so the
        /// layout methods can read them without measuring fonts again.
        /// </summary>
        private void Init()
        {            
            ReportTitleStyle = new FormattedTextAreaStyle(FontFamily.Times, 18, true);            
            ReportTitleStyle.Bold = true;                      

            ReportSubTitleStyle = new FormattedTextAreaStyle(FontFamily.Times, 14, true);            

            DetailLineStyle = new FormattedTextAreaStyle(FontFamily.Times, 10, true);

            PageNumberStyle = new FormattedTextAreaStyle(FontFamily.Times, 8, true);            

            TableCellStyle = new FormattedTextAreaStyle(FontFamily.Times, 9, true);            
            TableHeaderFont = Font.TimesBold;
            TableCellFont = Font.TimesRoman;

            // Set Font Sizes
            TableCellFontSize = 8;
            TableCellSmallFontSize = 7;

            //Compute this once to increase performance
            Font font = DetailLineStyle.GetFont();
            float fontSize = DetailLineStyle.Font.Size;

            // The span from ascender to descender plus the line gap of the 10-point detail font.
            // The next step adds 20 percent, so a raw 11.5 becomes 13.8.
            DetailSingleLineHeight = font.GetAscender(fontSize) - font.GetDescender(fontSize) + font.GetLineGap(fontSize);
            //Add the padding for the formatted label
            DetailSingleLineHeight = DetailSingleLineHeight + (DetailSingleLineHeight * 0.2f);

            // Width and text of these labels do not matter; only their heights are used to push y
            // down between sections.
            SectionSeparator = new Label(string.Empty, 0f, 0f, 100f, 12f);
            SectionSeparatorHeight = SectionSeparator.Height;

            SectionSubHeaderSeparator = new Label(string.Empty, 0f, 0f, 100f, 8f);
            SectionSubHeaderSeparatorHeight = SectionSubHeaderSeparator.Height;

            SubSectionsSeparator = new Label(string.Empty, 0f, 0f, 100f, 6f);
            SubSectionsSeparatorHeight = SubSectionsSeparator.Height;
        }

        /// <summary>
        /// Releases the styles, fonts and separators. Init is not rerun, so drawing with this
        /// engine after Clear would dereference these null references.
        /// </summary>
        public void Clear()
        {
            SectionSeparator = null;
            SectionSubHeaderSeparator = null;
            SubSectionsSeparator = null;
            ReportTitleStyle = null;
            ReportSubTitleStyle = null;
            DetailLineStyle = null;
            PageNumberStyle = null;
            TableCellStyle = null;
            TableHeaderFont = null;
            TableCellFont = null;
        }

        #endregion

        #region Report Template Drawing
        //Rectangle used to draw the heavy line on the page header line used when drawing reports        
        private PageElement CreateRectangle(float x, float y, float width, float height, RgbColor color, int borderWidth)
        {
            Rectangle rect = new Rectangle(x, y, width, height);
            // Each caller in this file passes a border width of 0, so only the fill shows, as a
            // background band behind text.
            rect.BorderWidth = borderWidth;
            rect.FillColor = color;
            return rect;
        }

        /// <summary>
        /// Stacks the title, subtitle, heavy rule and date band from y = 0 and returns the total
        /// height through pageHeaderHeight. For example, a 25-point title and 20-point subtitle
        /// give y = 45 and a rule at 48. Adding 3 + 12 gives y = 60; a 14-point date line and the
        /// 8-point separator then give 82.
        /// </summary>
        private void CreatePageHeader(IReportData commonReportData, ref Template template, Page page, ref float pageHeaderHeight)
        {
            float y = 0;

            float pageWidth = page.Dimensions.Body.Width;
            float pageHeight = page.Dimensions.Body.Height;

            TextArea lblHeaderTitle = null;
            TextArea lblHeaderSubTitle = null;

            //Is the report title to be priinted?
            if (commonReportData.Title != null && commonReportData.Title.ShowInReport)
            {
                // The title is centred across the full body width at the top of the template.
                lblHeaderTitle = CreateTextArea(commonReportData.Title.DataAsString, ReportTitleStyle, TextAlign.Center, 0, 0);
                if (lblHeaderTitle != null)
                {
                    template.Elements.Add(lblHeaderTitle);
                    y = y + lblHeaderTitle.Height;
                }                
            }
            //Is the report subtitle to be printed?
            if (commonReportData.SubTitle != null && commonReportData.SubTitle.ShowInReport)
            {
                lblHeaderSubTitle = CreateTextArea(commonReportData.SubTitle.DataAsString, ReportSubTitleStyle, TextAlign.Center, 0, y);
                if (lblHeaderSubTitle != null)
                {
                    template.Elements.Add(lblHeaderSubTitle);
                    y = y + lblHeaderSubTitle.Height;
                }                
            }

            // The rule and the section separator are added only when a title or subtitle was
            // drawn. With neither, the date band starts at y = 0.
            if (lblHeaderTitle != null || lblHeaderSubTitle != null)
            {
                //add a heavy line below the head text
                Line line = new Line(0f, y + c_ElementMargin, page.Dimensions.Body.Width, y + c_ElementMargin);
                // The rule spans the body width, c_ElementMargin below the last header text.
                template.Elements.Add(line);
                template.Elements.Add(SectionSeparator);
                y += c_ElementMargin + SectionSeparatorHeight;
            }

            //Is the report Date to be priinted?
            if (commonReportData.CurrentDate != null && commonReportData.CurrentDate.ShowInReport)
            {
                // The date is stamped with the current time while the template is built, and it is
                // written back into the report data. Because it sits in the template, every page
                // shows that same time.
                commonReportData.CurrentDate.SetData(System.DateTime.Now);
                FormattedTextArea lblHeaderDate = CreateFormattedTextArea(commonReportData.CurrentDate.DisplayName,
                    commonReportData.CurrentDate.DataAsString, DetailLineStyle, TextAlign.Right, 0, y);

                Group group = new Group();
                RgbColor backColor = RgbColor.LightBlue;
                // Light blue band as wide as the body and as tall as the date text. It is added to
                // the group before the text so the text is drawn over it.
                group.Add(CreateRectangle(0f, y, page.Dimensions.Body.Width, lblHeaderDate.Height, backColor, 0));
                group.Add(lblHeaderDate);
                template.Elements.Add(group);

                y += lblHeaderDate.Height;
                template.Elements.Add(SectionSubHeaderSeparator);
                y += SectionSubHeaderSeparatorHeight;
            }
            pageHeaderHeight = y;
        }

        /// <summary>
        /// Create a footer.
        /// </summary>
        /// <param name="commonReportData"></param>
        /// <param name="template"></param>
        /// <param name="page"></param>
        private void CreatePageFooter(IReportData commonReportData, ref Template template, Page page, ref float pageFooterHeight)
        {
            // The footer's page-number label and logo are both bottom-aligned in the body.
            // pageFooterHeight keeps the height of the taller one and stays 0 if neither is shown.
            if (commonReportData.PageNumber != null && commonReportData.PageNumber.ShowInReport)
            {
                PageNumberingLabel lblFooterPageCount = CreatePageNumberLabel(commonReportData.PageNumber.DisplayName, PageNumberStyle);
                // Replaces the width from CreatePageNumberLabel with the width of the filled-in
                // text, which still contains the page tokens. Setting X to body width minus this
                // width right-aligns the label.
                lblFooterPageCount.Width = PageNumberStyle.GetFont().GetTextWidth(lblFooterPageCount.Text, PageNumberStyle.Font.Size);
                lblFooterPageCount.X = page.Dimensions.Body.Width - lblFooterPageCount.Width;
                // Puts the label's bottom edge on the bottom of the body.
                lblFooterPageCount.Y = page.Dimensions.Body.Height - lblFooterPageCount.Height;
                              
                template.Elements.Add(lblFooterPageCount);
                pageFooterHeight = lblFooterPageCount.Height;
            }

            if (commonReportData.CompanyLogo != null && commonReportData.CompanyLogo.ShowInReport)
            {
                // The logo is copied into a new Bitmap before being handed to the PDF image
                // element, which reads it at once, so the copy is disposed straight after.
                Bitmap bitmap = new Bitmap(commonReportData.CompanyLogo.DataAsImage);
                ceTe.DynamicPDF.PageElements.Image logoImage = new ceTe.DynamicPDF.PageElements.Image(bitmap, 0, 0);
                bitmap.Dispose();
                // Centres the logo horizontally with its bottom edge on the bottom of the body.
                logoImage.X = (page.Dimensions.Body.Width - logoImage.Width) / 2;
                logoImage.Y = page.Dimensions.Body.Height - logoImage.Height;
                
                template.Elements.Add(logoImage);
                pageFooterHeight = Math.Max(pageFooterHeight, logoImage.Height);
            }
        }

        /// <summary>
        /// Creates a label that reports page number with total number of pages.
        /// </summary>
        /// <param name="stringValue"></param>
        /// <returns></returns>
        private PageNumberingLabel CreatePageNumberLabel(string stringValue, FormattedTextAreaStyle style)
        {
            // The initial width is measured on the raw format string, and X and Y are set to that
            // width and CurrentPageHeight. CreatePageFooter then overwrites Width, X and Y, so
            // only the text and height matter here.
            Font stringFont = style.GetFont();
            float fontSize = style.Font.Size;

            float width = stringFont.GetTextWidth(PageNumberString, fontSize);
            float height = stringFont.GetAscender(fontSize) - stringFont.GetDescender(fontSize) + stringFont.GetLineGap(fontSize);

            return new PageNumberingLabel(string.Format(PageNumberString, stringValue), width, this.CurrentPageHeight, width, height);
        }

        /// <summary>
        /// Builds a bold header line followed by one line per value, each placed below the last by
        /// adding its required height to y. Empty strings are skipped, and a null entry throws when
        /// its Length is read. The list overload of AddPageElement later resets each Y to the
        /// running position.
        /// </summary>
        protected List<FormattedTextArea> CreateFormattedTextArea(string detailLineHeader, List<string> detailLineValue, 
            FormattedTextAreaStyle style, TextAlign textAlign, float x, float y)
        {
            List<FormattedTextArea> listLabel = new List<FormattedTextArea>();
            // The value slot is empty, so this yields only the bold header, for example
            // "<b>Results: </b>".
            string boldText = string.Format(BoldFormat, detailLineHeader, string.Empty);
            
            FormattedTextArea label = CreateFormattedTextArea(boldText, style, textAlign, x, y);
            listLabel.Add(label);
            y += label.Height;
            foreach (string stringValue in detailLineValue)
            {
                if (stringValue.Length == 0)
                {
                    continue;
                }
                label = CreateFormattedTextArea(stringValue, style, textAlign, x, y);
                y += label.Height;
                listLabel.Add(label);
            }
            return listLabel;
        } 

        /// <summary>
        /// Header and value go into a single area, so a long value wraps under the bold header
        /// instead of starting a new line.
        /// </summary>
        protected FormattedTextArea CreateFormattedTextArea(string detailLineHeader, string detailLineValue,
            FormattedTextAreaStyle style, TextAlign textAlign, float x, float y)                    
        {
            string boldText = string.Format(BoldFormat, detailLineHeader, detailLineValue);

            return CreateFormattedTextArea(boldText, style, textAlign, x, y);
        }

        /// <summary>
        /// This function appends the Name to the result.
        /// </summary>
        /// <param name="detailLineHeader"></param>
        /// <param name="detailLineValue"></param>
        /// <param name="style"></param>
        /// <param name="textAlign"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        protected Group CreateFormattedTextArea(string detailLineHeader, string detailLineValue,
            FormattedTextAreaStyle style, TextAlign textAlign, RgbColor backColor, float x, float y)
        {
            // The background rectangle takes the text area's measured width and height and is
            // added first, so the text is drawn over it.
            Group group = new Group();

            string boldText = string.Format(BoldFormat, detailLineHeader, detailLineValue);

            FormattedTextArea lblText = CreateFormattedTextArea(boldText, style, textAlign, x, y);

            group.Add(CreateRectangle(x, y, lblText.Width, lblText.Height, backColor, 0));
            group.Add(lblText);

            return group;
        }

        /// <summary>
        /// The width starts at CurrentPageWidth so the text wraps at the body width. The
        /// placeholder height of 100 is then replaced by the required height, which depends on how
        /// many lines the wrap produced.
        /// </summary>
        protected FormattedTextArea CreateFormattedTextArea(string detailLineValue, FormattedTextAreaStyle style,
            TextAlign textAlign, float x, float y)
        {
            float pageWidth = CurrentPageWidth;

            FormattedTextArea formattedTextArea = new FormattedTextArea(detailLineValue, x, y, pageWidth, 100, style);

            //The width has to be set to the width of the formatted text as opposed to dynamically calculting the width
            //and height like in the TextArea, otherwise the text formatting will not work as expected!
            if (formattedTextArea.Width == 0)
            {
                // Only reached when CurrentPageWidth is 0. In that case the width falls back to
                // the single-line width of the text.
                formattedTextArea.Width = style.GetFont().GetTextWidth(formattedTextArea.Text, style.Font.Size);
            }
            formattedTextArea.Height = formattedTextArea.GetRequiredHeight();
            
            return formattedTextArea;
        }

        /// <summary>
        /// Private counterpart of the header/value group for a single pre-formatted string: a
        /// background band sized to the text, with the text drawn over it.
        /// </summary>
        private Group CreateFormattedTextArea(string detailLineValue, FormattedTextAreaStyle style,
            TextAlign textAlign, RgbColor backColor, float x, float y)
        {
            Group group = new Group();          
            
            FormattedTextArea lblText = CreateFormattedTextArea(detailLineValue, style, textAlign, x, y);
            group.Add(CreateRectangle(x, y, lblText.Width, lblText.Height, backColor, 0));
            group.Add(lblText);

            return group;
        }

        /// <summary>
        /// Builds plain-text areas with no markup, used for the title and subtitle. The font size
        /// and alignment are set before GetRequiredHeight so the height reflects the final size.
        /// </summary>
        private TextArea CreateTextArea(string stringValue, FormattedTextAreaStyle style, TextAlign textAlign,
            float x, float y)
        {
            TextArea textArea = new TextArea(stringValue, x, y, this.CurrentPageWidth, 100, style.GetFont());
            if (textArea.Width == 0)
            {
                textArea.Width = style.GetFont().GetTextWidth(textArea.Text, style.Font.Size);
            }
            textArea.FontSize = style.Font.Size;            
            textArea.Align = textAlign;
            textArea.Height = textArea.GetRequiredHeight();

            return textArea;
        }

        #endregion

        #region Drawing Table

        /// <summary>
        /// Row 0 of reportDataTable holds the column headers and later rows hold cell text in
        /// column order. An empty list returns null. Each column gets an equal share of the body
        /// width, for example 532 / 4 = 133 points.
        /// </summary>
        internal Table2 CreateTable(List<List<string>> reportDataTable, HorizontalAlignment cellTextAlignment)
        {
            if (reportDataTable.Count < 1)
            {
                return null;
            }
            
            RgbColor tableColor = RgbColor.Black;

            Table2 table = new Table2(0, 0, 600, 600);
            // Repeats the header row at the top of each continuation when AddPageElement splits
            // the table across pages.
            table.RepeatColumnHeaderCount = 1;
            table.Border.Width = 0.1f;

                // Cells are centred by default; the Left and Right cases below override this.
                table.CellDefault.Align = TextAlign.Center;

            table.CellDefault.Border.Width = 0.1f;

            table.CellDefault.Font = this.TableCellFont;
            table.CellDefault.FontSize = this.TableCellFontSize;
            table.CellDefault.TextColor = tableColor;
            float totalColumnWidth = 0;            
                        
            //Add the header column first
            Row2 row = table.Rows.Add(this.TableHeaderFont, this.TableCellFontSize);
            float columnWidth;
            // The column count comes from the header row. Data rows add their cells in order
            // against these columns.
            foreach (string coulumnHeaderName in reportDataTable[0])
            {
                //set the column width
                columnWidth = this.CurrentPageWidth / reportDataTable[0].Count;                
                table.Columns.Add(columnWidth);                                
                totalColumnWidth += columnWidth;
                Cell2 cell = row.Cells.Add(coulumnHeaderName);                
            }
            
            float positionX = 0;
            for (int i = 1; i < reportDataTable.Count; i++)
            {
                positionX = 0;
                Row2 dataRow = table.Rows.Add(this.TableCellFont, this.TableCellFontSize);
                float rowHeight = dataRow.Height;

                foreach (string rowValue in reportDataTable[i])
                {
                    Cell2 cell = dataRow.Cells.Add(rowValue);
                }
            }
            // The height comes from the rows actually added. The width is the sum of the equal
            // shares, which equals CurrentPageWidth apart from float rounding.
            table.Height = table.GetRequiredHeight();
            table.Width = totalColumnWidth;

            // The alignment sets the text inside the cells and positions the whole table; since the
            // table spans the page width, all cases yield an X of 0 in practice.
            switch (cellTextAlignment)
            {
                case HorizontalAlignment.Center:
                    positionX = (this.CurrentPageWidth - table.Width) / 2; 
                    break;
                case HorizontalAlignment.Left:
                    table.CellDefault.Align = TextAlign.Left;
                    positionX = 0;                                        
                    break;
                case HorizontalAlignment.Right:
                    table.CellDefault.Align = TextAlign.Right;
                    positionX = this.CurrentPageWidth - table.Width;                    
                    break;
                default:
                    positionX = 0; 
                    break;
            }
            table.X = positionX;

            return table;
        }
        #endregion

        #region Report Drawing
        /// <summary>
        /// Only portrait gets the margin constants. Landscape returns the dimensions exactly as the
        /// PageDimensions constructor built them.
        /// </summary>
        private PageDimensions GetPageDimensions(PageSize pageSize, PageOrientation pageOrientation)
        {
            PageDimensions dimensions = new PageDimensions(pageSize, pageOrientation);
                                    
            switch (pageOrientation)
            {
                case PageOrientation.Portrait:
                    dimensions.SetMargins(c_LeftMarginPortrait, c_TopMarginPortrait, c_RightMarginPortrait,
                        c_BottomMarginPortrait);
                    break;

                case PageOrientation.Landscape:
                    break;
            }

            return dimensions;
        }

        /// <summary>
        /// Create a new page.
        /// </summary>
        /// <returns></returns>
        internal Page CreatePage(PageSize pageSize, PageOrientation orientation)
        {
            // Every content page goes through here, so CurrentPageHeight always reflects the
            // latest header and footer heights. For example, with Letter portrait, an 82-point
            // header and a 20-point footer, it gives 732 - 102 = 630.
            Page page = new Page(pageSize, orientation);
            page.Dimensions = GetPageDimensions(pageSize, orientation);
            // Makes the document template, which holds the header and footer, draw on this page.
            page.ApplyDocumentTemplate = true;

            //The page dimensions with what remains  between the header height and the page body height
            CurrentPageHeight = page.Dimensions.Body.Height - (this.PageHeaderHeight + this.PageFooterHeight);
            CurrentPageWidth = page.Dimensions.Body.Width;           
            
            return page;
        }

        /// <summary>
        /// Create a new page.
        /// </summary>
        /// <returns></returns>
        private Page CreatePage()
        {
            return CreatePage(ReportPageSize, ReportPageOrientation);
        }
        
        /// <summary>
        /// The page built here is only used to read body dimensions for the header and footer; it
        /// is never added to a document. This method must run before the CreatePage calls that
        /// should leave room for the header and footer. It also sets StartY to the header height so
        /// content starts below the header.
        /// </summary>
        internal Template CreateReportTemplate(IReportData reportData)
        {
            Page templatePage = new Page(ReportPageSize, ReportPageOrientation);
            templatePage.Dimensions = GetPageDimensions(ReportPageSize, ReportPageOrientation);

            //Create a template for the Report
            Template template = new Template();
                        
            //Create Page Header
            float pageHeaderHeight = 0;
            CreatePageHeader(reportData, ref template, templatePage, ref pageHeaderHeight);
            
            //Create Page Footer
            float pageFooterHeight = 0;
            CreatePageFooter(reportData, ref template, templatePage, ref pageFooterHeight);

            //Report Page Sizes for elements
            PageHeaderHeight = pageHeaderHeight;
            PageFooterHeight = pageFooterHeight;
            StartY = pageHeaderHeight;

            return template;
        }

        /// <summary>
        /// The template is built first so that the CreatePage call below already subtracts the
        /// header and footer heights. AddContent receives only the document, so derived code has to
        /// take the current page from doc.Pages.
        /// </summary>
        public Document CreateReport(IReportData reportData, bool printAllowed)        
        {
            Document doc = new Document();

            //Create a template for the Report
            Template template = CreateReportTemplate(reportData);

            doc.Template = template;

            //Create Report Content
            float x = 0;
            float y = this.StartY;
            doc.Pages.Add(CreatePage());
            // y is passed by reference through each section, so sections stack one after another
            // and continue across page breaks.
            foreach (ReportSectionElement sectionElement in reportData.GetReportSections())
            {
                AddPDFContent(sectionElement, doc, x, ref y);
            }

            // Security is attached only when printing is disallowed. Otherwise the document
            // carries no restrictions.
            if (!printAllowed)
            {
                doc.Security = new StandardSecurity();
                doc.Security.AllowPrint = printAllowed;
            }

            return doc;
        }

        /// <summary>
        /// Builds the document and draws it to the given path. Any failure is rethrown as an
        /// ApplicationException that carries only the original message.
        /// </summary>
        public void CreateReport(IReportData reportData, string reportFileName, bool printAllowed)
        {
            try
            {
                Document doc = new Document();
                doc = CreateReport(reportData, printAllowed);
                doc.Draw(reportFileName);
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message);
            }
        }

        public void SetReportNotes(string comments)
        {
        }
        #endregion

        /// <summary>
        /// Null elements and elements flagged as hidden are skipped without moving y.
        /// </summary>
        protected void AddPDFContent(IReportElement reportElement, Document document, float x, ref float y)
        {
            if (reportElement == null || !reportElement.ShowInReport)
            {
                return;
            }
            AddContent(document, reportElement, x, ref y);
        }

        protected void AddPageElement(Document document, ref Page page, TextArea textArea, ref float x, ref float y)
        {
            AddPageElement(document, ref page, textArea, false, ref x, ref y);
        }

        /// <summary>
        /// There are three cases. The area fits and is added at y. It is a single line or
        /// doNotSplit is set, so it moves whole to a new page at StartY. Otherwise it is cut to the
        /// space left and its overflow is carried onto as many new pages as needed. y always ends
        /// just below the last piece placed.
        /// </summary>
        protected void AddPageElement(Document document, ref Page page, TextArea textArea, bool doNotSplit, ref float x, ref float y)
        {
            if ((y + textArea.Height) <= CurrentPageHeight)
            {
                page.Elements.Add(textArea);
                y = y + textArea.Height;
                return;
            }

            // An area no taller than one detail line cannot be split usefully, so it always moves
            // to the next page.
            bool textSplitAllowed = textArea.Height > DetailSingleLineHeight;
            if (!textSplitAllowed || doNotSplit)
            {
                page = CreatePage();
                document.Pages.Add(page);
                y = StartY;
                textArea.Y = y;
                page.Elements.Add(textArea);               
                y = y + textArea.Height;
            }
            else
            {
                float overflowHeight = 0f;

                // Shrinks the area to the space left. For example, with CurrentPageHeight 630 and
                // y = 600 it gets 30 points, and DynamicPDF keeps the text that does not fit as
                // overflow.
                textArea.Height = CurrentPageHeight - y;                
                page.Elements.Add(textArea);

                // Each pass opens a new page and places the next overflow fragment at StartY. The
                // loop ends when a fragment holds all of its remaining text.
                while (textArea.HasOverflowText())
                {
                    page = CreatePage();
                    document.Pages.Add(page);
                    y = StartY;
                    textArea = textArea.GetOverflowTextArea();                    
                    overflowHeight = textArea.GetRequiredHeight();
                    // A fragment taller than CurrentPageHeight is cut to it, so it ends at the
                    // bottom of the usable area and the rest goes on to the next page.
                    textArea.Height = overflowHeight <= CurrentPageHeight ? overflowHeight : CurrentPageHeight;
                    textArea.Y = y;
                    page.Elements.Add(textArea);
                    y = y + textArea.Height;
                }
            }
        }

        protected void AddPageElement(Document document, ref Page page, FormattedTextArea formattedTextArea, ref float x, ref float y)
        {
            AddPageElement(document, ref page, formattedTextArea, false, ref x, ref y);
        }

        /// <summary>
        /// The areas were created with precomputed Y values, so each one is repositioned to the
        /// running y before placement. This keeps them stacked correctly after an earlier item
        /// forces a page break. Splitting is allowed for every area.
        /// </summary>
        protected void AddPageElement(Document document, ref Page page, List<FormattedTextArea> formattedTextArea, ref float x, ref float y)
        {
            foreach (FormattedTextArea textArea in formattedTextArea)
            {
                textArea.Y = y;
                AddPageElement(document, ref page, textArea, false, ref x, ref y);
            }            
        }

        /// <summary>
        /// FormattedTextArea version of the same three-case placement, using
        /// GetOverflowFormattedTextArea for the pieces carried to later pages.
        /// </summary>
        protected void AddPageElement(Document document, ref Page page, FormattedTextArea formattedTextArea, bool doNotSplit, ref float x, ref float y)
        {
            if ((y + formattedTextArea.Height) <= CurrentPageHeight)
            {
                page.Elements.Add(formattedTextArea);
                y = y + formattedTextArea.Height;
                return;
            }

            bool textSplitAllowed = formattedTextArea.Height > DetailSingleLineHeight;
            if (!textSplitAllowed || doNotSplit)
            {
                //finish the current page elements and draw on next page
                page = CreatePage();
                document.Pages.Add(page);
                y = StartY;
                formattedTextArea.Y = y;
                page.Elements.Add(formattedTextArea);               
                y = y + formattedTextArea.Height;
            }
            else
            {
                float overflowHeight = 0f;

                formattedTextArea.Height = CurrentPageHeight - y;                
                page.Elements.Add(formattedTextArea);

                while (formattedTextArea.HasOverflowText())
                {
                    page = CreatePage();
                    document.Pages.Add(page);
                    y = StartY;
                    formattedTextArea = formattedTextArea.GetOverflowFormattedTextArea();
                    overflowHeight = formattedTextArea.GetRequiredHeight();
                    // As with TextArea, a fragment taller than CurrentPageHeight is cut to it, so it
                    // ends at the bottom of the usable area.
                    formattedTextArea.Height = overflowHeight <= CurrentPageHeight ? overflowHeight : CurrentPageHeight;
                    formattedTextArea.Y = y;
                    page.Elements.Add(formattedTextArea);
                    y = y + formattedTextArea.Height;
                }
            }
        }

        protected void AddPageElement(Document document, ref Page page, Table2 table, ref float x, ref float y)
        {
            AddPageElement(document, ref page, table, true, ref x, ref y);
        }

        /// <summary>
        /// The two-argument overload passes splitTable = true. A table taller than a whole page is
        /// split even when false is passed, since it could never fit on one page. A table that does
        /// not split but fits on a fresh page moves there whole.
        /// </summary>
        protected void AddPageElement(Document document, ref Page page, Table2 table, bool splitTable, ref float x, ref float y)
        {
            table.Y = y;
            Row2 tableRow = table.Rows[0];

            if (!splitTable && table.Height > CurrentPageHeight)
            {
                splitTable = true;
            }
            // If the table fits below y it is added as is. Otherwise, when splitting, its height
            // is cut to the space given by CurrentPageHeight + StartY - y and the remaining rows
            // become overflow.
            if (y + table.Height <= CurrentPageHeight)
            {
                page.Elements.Add(table);
                y = y + table.Height;
            }
            else if (splitTable)
            {
                //since the table is too long we will split it between any rows at the position the 
                //element should be registered on the page
                table.Height = CurrentPageHeight + StartY - y;
                page.Elements.Add(table);
                y = y + table.Height;

                // Each pass moves the remaining rows to a new page at StartY. The header row
                // reappears there through RepeatColumnHeaderCount. The height is the required
                // height when it fits below StartY, otherwise CurrentPageHeight, which leaves more
                // rows for the next pass.
                while (table.HasOverflowRows())
                {
                    page = CreatePage();
                    document.Pages.Add(page);
                    y = StartY;
                    table = table.GetOverflowRows();
                    table.Height = (table.GetRequiredHeight() + y) <= CurrentPageHeight
                        ? table.GetRequiredHeight() : CurrentPageHeight;
                    table.Y = y;
                    page.Elements.Add(table);
                    y = y + table.Height;
                }
            }
            else
            {
                //the table couldn't fit, draw it on the next page
                page = CreatePage();
                document.Pages.Add(page);
                y = StartY;
                table.Y = y;
                page.Elements.Add(table);
                y = y + table.Height;
            }
            // After a table the horizontal position returns to the left edge.
            x = 0;
        }

        protected void AddPageElement(Document document, ref Page page, System.Drawing.Image image, ref float x, ref float y, bool fit)
        {
            Bitmap imgData = null;
            bool disposeImage = false;

            // A Bitmap argument is used directly and left for the caller to dispose. Any other
            // image type is copied into a new Bitmap, which this method disposes after the PDF
            // image is built.
            if (image is Bitmap)
            {
                imgData = image as Bitmap;
            }
            else
            {
                imgData = new Bitmap(image);
                disposeImage = true;
            }

            ceTe.DynamicPDF.PageElements.Image pic = new ceTe.DynamicPDF.PageElements.Image(imgData, x, y);

            // Scales the image to the page width. For example, a 1200 x 900 image on a
            // 532-point-wide body gives a factor of 0.4433, newWidth 532 and newHeight 399, with
            // the casts truncating.
            float factor = (CurrentPageWidth) / (image.Width);
            float newWidth = (int)(image.Width * factor);
            float newHeight = (int)(image.Height * factor);

            if (newWidth > CurrentPageWidth)
            {
                newWidth = CurrentPageWidth;
            }
            // The height is capped at the usable page height.
            if (newHeight > CurrentPageHeight)
            {
                newHeight = CurrentPageHeight;
            }

            // When fit is false the bounds shrink to 75 percent, for example 532 x 399 becomes 399
            // x 299.25.
            if (!fit)
            {
                newWidth = newWidth * 0.75f;
                newHeight = newHeight * 0.75f;
            }

            //bound the image to fit the page width
            if (imgData.Width > CurrentPageWidth)
            {
                // SetBounds is applied only when the bitmap is wider than the page width. Narrower
                // images keep their own size, including when fit is false.
                pic.SetBounds(newWidth, newHeight);
            }
            // Centres the image horizontally in the body.
            pic.X = (CurrentPageWidth - pic.Width) / 2;

            //If the remaining height doesnt accomodate the specified height of our image, then switch to a new page
            if ((y + pic.Height) > CurrentPageHeight)
            {                
                // An image is never split. If it does not fit below y, it moves whole to a new
                // page at StartY.
                page = CreatePage();
                document.Pages.Add(page);
                y = StartY;
                pic.Y = y;
            }          

            page.Elements.Add(pic);
            y = y + pic.Height;

            // A section separator follows the image, unless it would reach the bottom of the page.
            AddSectionSeparator(ref page, ref x, ref y);
            if (disposeImage)
            {
                imgData.Dispose();
                imgData = null;
            }
        }

        /// <summary>
        /// Adds a Section Separator (Line) to the page on which results are printed.
        /// </summary>
        /// <param name="page"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        protected void AddSectionSeparator(ref Page page, ref float x, ref float y)
        {
            // Near the bottom of the page the spacer is dropped instead of forcing a page break,
            // so y is left unchanged.
            if ((y + this.SectionSeparatorHeight) >= CurrentPageHeight)
            {
                return;
            }
            page.Elements.Add(SectionSeparator);
            y = y + SectionSeparatorHeight;
        }

        protected void AddSubSectionSeparator(ref Page page, ref float x, ref float y)
        {
            // As with the section separator, it is skipped when its own height would reach the
            // bottom of the page.
            if ((y + SubSectionsSeparatorHeight) >= CurrentPageHeight)
            {
                return;
            }
            page.Elements.Add(SubSectionsSeparator);
            y = y + SubSectionsSeparatorHeight;
        }

        /// <summary>
        /// The base implementation adds nothing and leaves y unchanged. It is virtual so a derived
        /// engine can render each element by its kind, using the AddPageElement overloads and the
        /// running y.
        /// </summary>
        protected virtual void AddContent(Document doc, IReportElement reportElement, float x, ref float y)
        {
            
        }       
    }
}
