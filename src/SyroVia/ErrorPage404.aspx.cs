/*
 * Serves the 404 page: it sets the 404 status, requires a content-id query value, loads that
 * content page, and fills the site meta tags and three ad slots from it. Errors while loading are
 * logged with the referring URL and send the visitor to default.aspx, and the website type decides
 * whether the network panel shows.
 */
using System;
using System.Linq;
using Elsavel.Data;
using Elsavel;



namespace SyroVia
{
    public class ErrorPage404 : BasePage
    {
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        protected SyroVia.Controls.MainNavigation MainNavigationControl;
        protected SyroVia.Controls.AdControl headerscript;
        protected SyroVia.Controls.AdControl adpos_top;
        protected System.Web.UI.WebControls.Panel NetworkPanel;
        protected SyroVia.Controls.AdControl adpos_bottom;

        protected int contentId { get; set; }
        public ContentPage contentItem { get; set; }
        public string ListingTitle { get; set; }
        public string extra_content_css { get; set; }
        public string querystring { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // The status is set before base.OnLoad runs; a later Response.Redirect replaces it
            // with a redirect status.
            Response.StatusCode = 404;
            base.OnLoad(e);

            // A missing or zero content-id redirects to default.aspx before any lookup.
            contentId = Request.QueryString["content-id"].ToInt();


            if (contentId == 0)
                Response.Redirect("default.aspx");


            MainNavigationControl.MainMenu = website.main_menu;
            MainNavigationControl.StoryID_To_Use = contentId;

            Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
            Response.Cache.SetValidUntilExpires(true);

            try
            {


                SyroVia.Web.ContentPageController cp = new SyroVia.Web.ContentPageController();
                contentItem = cp.GetFull(contentId);

                extra_content_css = contentItem.css_body_tag;

                // A cms_name of "FAILED" marks a content page that could not be loaded.
                if (contentItem.cms_name == "FAILED")
                    Response.Redirect("/default.aspx");


                metaTags.Template = "/contentpage.aspx?content-id={0}".Plug(contentId.ToString());
                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                metaTags.URL = metaTags.CanonicalURL;
                metaTags.Description = contentItem.meta_description;
                // The teaser is blanked when it equals the meta description ignoring case, so the
                // same text is not given twice.
                metaTags.Teaser = contentItem.teaser.ToLowerInvariant() == contentItem.meta_description.ToLowerInvariant() ? "" : contentItem.teaser;
                metaTags.Title = contentItem.meta_title;
                metaTags.StartPublishDate = contentItem.startpublishdate.ToString();

                Master.SiteMetaTags = metaTags;

                var ad_tag_list = contentItem.ad_tag_list;
                if (!ad_tag_list.Safe().Any())
                    ad_tag_list = website.ad_tag_display_defaults;

                // The inner Count check can never be true once Any() has passed; an empty list
                // has already been replaced by the defaults, which are then set up below.
                if (ad_tag_list.Safe().Any())
                {

                    if (ad_tag_list.Count == 0)
                        ad_tag_list = website.ad_tag_display_defaults;

                    // Ad types are matched ignoring case to one of three controls; any other type
                    // is skipped.
                    foreach (AdTagsDisplay ad in ad_tag_list)
                    {
                        if (ad.ad_type.ToLowerInvariant().Equals("headerscript")) SetupAd(ad, headerscript);
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ad, adpos_top);
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_bottom")) SetupAd(ad, adpos_bottom);
                    }
                }
                else
                {
                    ad_tag_list = website.ad_tag_display_defaults;


                }
            }
            catch (Exception ex)
            {
                // Any failure in the block above is logged with the referrer, if there is one,
                // before the redirect.
                log.Exception(ex, ex.Message + ":: Referring URL: " + (Request.UrlReferrer != null ? Request.UrlReferrer.AbsoluteUri : ""));
                Response.Redirect("default.aspx");
            }


            if (contentItem != null)
            {


                extra_content_css = contentItem.css_body_tag;

                if (contentItem.sub_menu != null)
                {
                 
                }
            }
            // A network site shows the panel, a magazine site hides it, and any other type leaves
            // it at its markup default.
            if (website.website_type.ToLowerInvariant() == "network")
                NetworkPanel.Visible = true;


            if (website.website_type.ToLowerInvariant() == "magazine")
                NetworkPanel.Visible = false;
        }
    }
}
