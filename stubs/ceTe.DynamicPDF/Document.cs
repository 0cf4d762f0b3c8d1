// Stand-in for the commercial ceTe DynamicPDF library, which no package registry here serves.
// It holds only the members that the report engine (TC10_Image_Analyzer/Report) calls, is
// written from those callers and not from the vendor's library, and hands the drawing on to
// PDFsharp 6.2.4. This file: the document, its pages, page sizes and the security settings.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace ceTe.DynamicPDF
{
    public enum PageSize
    {
        Letter
    }

    public enum PageOrientation
    {
        Portrait,
        Landscape
    }

    public enum TextAlign
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// A PDF document: its pages, a template drawn on the pages that apply it, and optional
    /// security. Draw writes it to a file.
    /// </summary>
    public class Document
    {
        private readonly PageList m_Pages = new PageList();

        public Template Template { get; set; }

        public PageList Pages
        {
            get { return m_Pages; }
        }

        public StandardSecurity Security { get; set; }

        /// <summary>
        /// The licence check. The stand-in makes and accepts no key: every key is not valid, so
        /// this always answers false and documents are drawn unlicensed.
        /// </summary>
        public static bool AddLicense(string licenseKey)
        {
            return false;
        }

        /// <summary>
        /// Writes the document as a PDF file, replacing any file of that name.
        /// </summary>
        public void Draw(string filePath)
        {
            using (PdfDocument pdf = new PdfDocument())
            {
                DrawContext context = new DrawContext(m_Pages.Count);
                for (int i = 0; i < m_Pages.Count; i++)
                {
                    Page page = m_Pages[i];
                    PdfPage pdfPage = pdf.AddPage();
                    pdfPage.Width = XUnit.FromPoint(page.Dimensions.Width);
                    pdfPage.Height = XUnit.FromPoint(page.Dimensions.Height);
                    using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage))
                    {
                        // Element coordinates are measured from the top left corner of the body.
                        graphics.TranslateTransform(page.Dimensions.LeftMargin, page.Dimensions.TopMargin);
                        context.Graphics = graphics;
                        context.PageNumber = i + 1;
                        if (page.ApplyDocumentTemplate && Template != null)
                        {
                            Template.Elements.Draw(context);
                        }
                        page.Elements.Draw(context);
                    }
                }

                if (Security != null)
                {
                    // Permissions are only kept with an owner password; a random one is used
                    // because no caller gives one.
                    pdf.SecuritySettings.OwnerPassword = Guid.NewGuid().ToString("N");
                    pdf.SecuritySettings.PermitPrint = Security.AllowPrint;
                }
                pdf.Save(filePath);
            }
        }
    }

    public class PageList
    {
        private readonly List<Page> m_Pages = new List<Page>();

        public void Add(Page page)
        {
            m_Pages.Add(page);
        }

        public int Count
        {
            get { return m_Pages.Count; }
        }

        public Page this[int index]
        {
            get { return m_Pages[index]; }
        }
    }

    /// <summary>
    /// Encrypts the document with a random owner password and the permissions given.
    /// </summary>
    public class StandardSecurity
    {
        public StandardSecurity()
        {
            AllowPrint = true;
        }

        public bool AllowPrint { get; set; }
    }

    public class Page
    {
        private readonly Group m_Elements = new Group();

        public Page(PageSize size, PageOrientation orientation)
        {
            Dimensions = new PageDimensions(size, orientation);
        }

        public PageDimensions Dimensions { get; set; }

        public bool ApplyDocumentTemplate { get; set; }

        public Group Elements
        {
            get { return m_Elements; }
        }
    }

    /// <summary>
    /// Elements drawn on every page whose ApplyDocumentTemplate is set, under the page's own.
    /// </summary>
    public class Template
    {
        private readonly Group m_Elements = new Group();

        public Group Elements
        {
            get { return m_Elements; }
        }
    }

    /// <summary>
    /// Page size in points (1/72 inch) and its margins; the body is the part inside the margins.
    /// Without SetMargins there are no margins.
    /// </summary>
    public class PageDimensions
    {
        public PageDimensions(PageSize size, PageOrientation orientation)
        {
            // Letter is 8.5 x 11 inches.
            float width = 612f;
            float height = 792f;
            Width = orientation == PageOrientation.Landscape ? height : width;
            Height = orientation == PageOrientation.Landscape ? width : height;
        }

        public float Width { get; private set; }
        public float Height { get; private set; }

        internal float LeftMargin { get; private set; }
        internal float TopMargin { get; private set; }
        internal float RightMargin { get; private set; }
        internal float BottomMargin { get; private set; }

        public void SetMargins(float left, float top, float right, float bottom)
        {
            LeftMargin = left;
            TopMargin = top;
            RightMargin = right;
            BottomMargin = bottom;
        }

        public PageBody Body
        {
            get { return new PageBody(Width - LeftMargin - RightMargin, Height - TopMargin - BottomMargin); }
        }
    }

    public class PageBody
    {
        internal PageBody(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; private set; }
        public float Height { get; private set; }
    }
}
