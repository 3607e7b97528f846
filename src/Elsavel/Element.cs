/*
 * Models the entries of a page list as text-bearing elements: a plain base element plus page, gap
 * and navigation subclasses whose constructors fix Type and Text, so that joining their ToString
 * results gives a space-separated line.
 */
using System;

namespace Elsavel
{
    public class Element
    {
        public string Type { get; set; }
        public string Text { get; set; }
        public bool IsCurrentPage { get; set; }

        public override string ToString()
        {
            return Text + " ";
        }
    }

    public class PageElement : Element
    {
        public PageElement(string pageNumber)
        {
            this.Type = "Page";
            this.Text = pageNumber;
        }

        public override string ToString()
        {
            // The current page is wrapped in brackets, so page "3" renders as "[3] " and any other
            // page as "3 ".
            return IsCurrentPage ? "[" + Text + "] " : Text + " ";
        }
    }

    public class GapElement : Element
    {
        public GapElement()
        {
            this.Type = "Gap";
            this.Text = "...";
        }
    }

    public class NavigationElement : Element
    {
        public NavigationElement(string text)
        {
            this.Type = "Navigation";
            this.Text = text;
        }
    }
}
