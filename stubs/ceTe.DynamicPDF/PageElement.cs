// Stand-in for the commercial ceTe DynamicPDF library (only the members the report engine calls,
// written from its callers; drawing is handed on to PDFsharp 6.2.4). This file: the element base,
// Group, and the drawing state shared by the elements of one document.
using System.Collections.Generic;
using PdfSharp.Drawing;

namespace ceTe.DynamicPDF
{
    /// <summary>
    /// Something drawn on a page. Elements keep no per-page state, so one element may be added to
    /// many pages or to the template.
    /// </summary>
    public abstract class PageElement
    {
        internal abstract void Draw(DrawContext context);
    }

    /// <summary>
    /// Elements drawn in the order they were added.
    /// </summary>
    public class Group : PageElement
    {
        private readonly List<PageElement> m_Elements = new List<PageElement>();

        public void Add(PageElement element)
        {
            m_Elements.Add(element);
        }

        internal override void Draw(DrawContext context)
        {
            foreach (PageElement element in m_Elements)
            {
                element.Draw(context);
            }
        }
    }

    /// <summary>
    /// The page being drawn and the images already converted for this document, so an image
    /// shown on every page is stored in the file once.
    /// </summary>
    internal sealed class DrawContext
    {
        private readonly Dictionary<object, XImage> m_Images = new Dictionary<object, XImage>();

        internal DrawContext(int pageCount)
        {
            PageCount = pageCount;
        }

        internal XGraphics Graphics { get; set; }
        internal int PageNumber { get; set; }
        internal int PageCount { get; private set; }

        internal Dictionary<object, XImage> Images
        {
            get { return m_Images; }
        }
    }
}
