/*
 * Builds the channel finder page from one content item whose id comes from the group setting
 * "Channel_Finder_Content_ID". After base.OnLoad, it hands the network key and site name to the
 * finder control. It loads the content item, fills metaTags and passes them to the master, then
 * sets up the main navigation and two ad slots. A missing id, a failed load or any exception sends
 * the user back to the default page.
 */
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public class ChannelFinder : BasePage
    {
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        protected Controls.AdControl headerscript;
        protected Controls.MainNavigation MainNavigationControl;
        protected Controls.AdControl adpos_top;
        protected Controls.ChannelFinderControl ChannelFinderControl;

        protected int contentId { get; set; }
        public ContentPage contentItem { get; set; }
        public string ListingTitle { get; set; }
        public string extra_content_css { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // website and groupSettings are first read here, after base.OnLoad has run.
            ChannelFinderControl.network = website.k2_key;
            ChannelFinderControl.websiteName = website.cms_name;

            // Both sides are upper-cased, so the key matches in any case.
            GroupSetting channelFinderContentId = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Channel_Finder_Content_ID".ToUpper());
            // A missing setting or a value ToInt cannot read yields 0, which triggers the redirect
            // below.
            contentId = channelFinderContentId == null ? 0 : channelFinderContentId.Value.ToInt(0);
            if (contentId == 0) Response.Redirect("default.aspx");
            MainNavigationControl.StoryID_To_Use = contentId;


            try
            {
                ContentPageController c = new ContentPageController();
                contentItem = c.GetFull(contentId);
                // GetFull reports a failed load through the name "FAILED" instead of null.
                if (contentItem.cms_name == "FAILED") Response.Redirect("/default.aspx");

                if(contentItem.keywords.IsSet())
                    metaTags.Keywords = contentItem.keywords;

                metaTags.Template = "/channelfinder.aspx?content-id={0}".Plug(contentId);
                // For example, on a site whose url is a.com, a request to /channelfinder.aspx?x=1
                // becomes http_or_https + "://a.com/channelfinder.aspx?x=1".
                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                metaTags.URL = metaTags.CanonicalURL;
                metaTags.Description = contentItem.meta_description;
                // The teaser is blanked when it equals the meta title ignoring case, so the same
                // text is not shown twice.
                metaTags.Teaser = contentItem.teaser.ToLowerInvariant() == contentItem.meta_title.ToLowerInvariant() ? "" : contentItem.teaser;
                metaTags.Title = contentItem.meta_title;
                metaTags.StartPublishDate = contentItem.startpublishdate.ToString();
                metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");

                Master.SiteMetaTags = metaTags;
                extra_content_css = contentItem.css_body_tag;

                SetupMainmenuitem(contentItem.main_menu_item, MainNavigationControl);

                List<AdTagsDisplay> tags = contentItem.ad_tag_list;
                // A content item with no ad tags falls back to the website's default tag list.
                if (tags == null || tags.Count == 0)
                    tags = website.ad_tag_display_defaults;

                foreach (AdTagsDisplay t in tags)
                {
                    // Only the "headerscript" and "adpos_top" types are wired, compared in lower
                    // case; other tag types are ignored.
                    if (t.ad_type.ToLowerInvariant().Equals("headerscript")) SetupAd(t, headerscript);
                    if (t.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(t, adpos_top);
                    
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged before the redirect, so errors are still recorded.
                log.Exception(ex, ex.Message);
                Response.Redirect("/default");
            }
        }

        

    }
}
