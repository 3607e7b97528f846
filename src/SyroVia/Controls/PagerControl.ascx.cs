/*
 * Wraps a Pager7 for listing pages: GoTo creates it from an item count and a page size and moves
 * it to the given page.
 */
using System;
using Elsavel;

namespace SyroVia.Controls
{
    public class PagerControl : BaseUserControl
    {
        #region Class Variables

        protected Pager7 pager;

        #endregion

        #region Methods

        public void GoTo(int page, int itemCount,int take)
        {

            // A take of 0 means default: the page's listingPageTake, or 20 when there is no
            // BasePage. With no items the pager is not created and stays null.
            if (take==0) 
            {
                if (BasePage!=null) take = BasePage.listingPageTake; else take = 20;
            }

            if (itemCount > 0)
			{
                pager = new Pager7(itemCount, take);
				pager.GoTo(page);
			}
        }

        #endregion

        #region Events

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #endregion
    }
}
