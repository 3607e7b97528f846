using System;
using System.Web.UI;
using Elsavel;

namespace SyroVia.Controls
{
    /// <summary>
    /// Pager for the Compass admin pages, which are not BasePages: the page strip of PagerControl
    /// without the BasePage lookup (a take of 0 means 20).
    /// </summary>
    public class PagerControlAdmin : UserControl
    {
        protected Pager7 pager;

        public void GoTo(int page, int itemCount, int take)
        {
            if (take == 0) take = 20;
            if (itemCount > 0)
            {
                pager = new Pager7(itemCount, take);
                pager.GoTo(page);
            }
        }
    }
}
