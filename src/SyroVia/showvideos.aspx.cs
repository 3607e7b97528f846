/*
 * Reads a show id from the route value "id" or the "show-id" query value. It permanently redirects
 * to the target CheckForRedirect returns, or temporarily to /default.aspx when there is no target
 * or the target equals the current path.
 */
using Elsavel;
using System;

namespace SyroVia
{
    public partial class showvideos : BasePage
    {
		protected Int32 contentId { get; set; }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Get requested show
            contentId = Page.RouteData.Values["id"].ToInt();
			if (contentId == 0) contentId = System.Convert.ToInt32(Request.QueryString["show-id"]);

            // Move request to new location!
            String spTitle = CheckForRedirect(Request.Url.PathAndQuery, contentId, 0, "", this.websiteID);
            if (spTitle != null && spTitle != "" && spTitle != Request.Url.PathAndQuery) Response.RedirectPermanent(spTitle); else Response.Redirect(@"/default.aspx");
        }
    }
}
