/*
 * Finds a content id from the route value "id", then the "content-id" query value, then the
 * "show-id" query value. It asks CheckForRedirect for a target and answers with a permanent
 * redirect when one comes back.
 */
using System;
using Elsavel;

namespace SyroVia
{
    public partial class ContentRedirect : BasePage
    {
        protected Int32 contentId { get; set; }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            contentId = Page.RouteData.Values["id"].ToInt();
            if (contentId == 0) contentId = Convert.ToInt32(Request.QueryString["content-id"]);
            if (contentId == 0) contentId = Convert.ToInt32(Request.QueryString["show-id"]);

            var section = (System.Web.Configuration.CustomErrorsSection)System.Configuration.ConfigurationManager.GetSection("system.web/customErrors");
            string notFoundUrl = section.Errors.Get("404").Redirect;
            String redirectUrl = CheckForRedirect(Request.Url.AbsolutePath, contentId, 0, "", websiteID);
            // A target equal to the current path and query is skipped, so the page never redirects
            // to itself.
            if (redirectUrl.IsSet() && redirectUrl !=  Request.Url.PathAndQuery)
            {
                Response.RedirectPermanent(redirectUrl, true);
            }
        }
    }
}
