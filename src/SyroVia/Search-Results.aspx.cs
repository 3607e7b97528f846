/*
 * Prepares the search results page: it marks the response as publicly cacheable, binds the
 * website's default ad tags to the header and right-hand slots, and then, according to the website
 * type, loads the matching network, magazine or portal home page from cache. That home page
 * supplies the meta tags (always marked no-index), the navigation's social menu, story id and
 * subscribe link, and for magazines and portals a page-level ad list that can override the
 * defaults. For plain magazines it also builds the option list for the navigation's search type
 * selector. As on other pages, nothing runs on postback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;

namespace SyroVia
{
    public partial class Search_Results : BasePage
    {
        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        protected int listingID;
        protected List<Elsavel.Data.AdTagsDisplay> adtaglist;

        /// <summary>
        /// These two are static, so a single value is shared by every request and user in the
        /// application process.
        /// </summary>
        protected static string strSavedSearch = "";
        protected static int intSavedPage = 0;
        public List<string> cludoSearchOptions
        {
            get; set;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {

                base.OnLoad(e);

                Type myClrType = Master.GetType();

                Master.webSite = website;

                // Only first requests get the caching headers; the response may be stored by
                // browsers and proxies for cacheSeconds, and SetValidUntilExpires(true) keeps the
                // server cache from honouring client requests to revalidate before then.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // adtaglist keeps its default of null unless the site has default ad tags, so the
                // loop below runs only for a non-empty default list.
                if (website.ad_tag_display_defaults.Safe().Any())
                    adtaglist = website.ad_tag_display_defaults;


                if (adtaglist.Safe().Any())
                {
                    foreach (var ad in adtaglist)
                    {

                        if ((ad.ad_type).ToLowerInvariant().Equals("headerscript"))
                            SetupAd(ad, headerscript, ad.id);

                        if ((ad.ad_type).ToLowerInvariant().Equals("adpos_righta"))
                            SetupAd(ad, rectangle1);
                        if ((ad.ad_type).ToLowerInvariant().Equals("adpos_rightb"))
                            SetupAd(ad, rectangle2);
                        if ((ad.ad_type).ToLowerInvariant().Equals("adpos_rightc"))
                            SetupAd(ad, rectangle3);
                        if ((ad.ad_type).ToLowerInvariant().Equals("adpos_rightd"))
                            SetupAd(ad, rectangle4);

                    }
                }

                // Website types are compared in lower case; a type matching none of the three
                // branches sets no meta tags, no navigation data and leaves listingID at 0.
                if (website.website_type.ToLowerInvariant() == "network")
                {

                    listingID = website.network_homepage.id;

                    listingID = website.network_homepage.id;
                    var PageFull = GetNetworkHomePageFromCache(cacheKeyHomePage, website.network_homepage.id, website.id);

                    adtaglist = PageFull.ad_tag_list;


                    if (PageFull.keywords.IsSet())
                        metaTags.Keywords = PageFull.keywords;
                    metaTags.Template = "/default.aspx";
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = PageFull.meta_description;
                    metaTags.Teaser = (PageFull.teaser).ToLowerInvariant() == (PageFull.meta_title).ToLowerInvariant() ? "" : PageFull.teaser;
                    metaTags.Title = PageFull.meta_title;
                    metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                    metaTags.StartPublishDate = PageFull.startpublishdate.ToString();
                    // All three branches mark search results as no-index, and the canonical URL
                    // carries the request's query string, so each search gets its own.
                    metaTags.DisplayNoIndex = true;
                    Master.SiteMetaTags = metaTags;

                    MainNavigationControl.SocialMenu = website.social_menu;
                    // The network branch passes the website id as the story id, whereas the
                    // magazine and portal branches pass their home page id.
                    MainNavigationControl.StoryID_To_Use = website.id;

                }

                else if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "magazinepremium")
                {

                    listingID = website.magazine_homepage.id;


                    var PageFull = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);



                    //this will override
                    if (PageFull.ad_tag_list.Safe().Any())
                    {
                        // A non-empty page-level ad list replaces the site defaults; otherwise
                        // adtaglist keeps what was set above.
                        adtaglist = PageFull.ad_tag_list;
                    }

                    // Nothing is set up here if both the site defaults and the
                    // page-level list were empty and adtaglist was never assigned.
                    if (adtaglist.Safe().Any())
                    {
                        // Only the header script is set up again here, so with site defaults and
                        // no page list the header script ad is set up a second time, this time
                        // without the ad id.
                        foreach (var ad in adtaglist)
                        {

                            if ((ad.ad_type).ToLowerInvariant().Equals("headerscript"))
                                SetupAd(ad, headerscript);


                        }
                    }


                    if (PageFull.keywords.IsSet())
                        metaTags.Keywords = PageFull.keywords;
                    metaTags.Template = "/default.aspx";
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = PageFull.meta_description;
                    metaTags.Teaser = (PageFull.teaser).ToLowerInvariant() == (PageFull.meta_title).ToLowerInvariant() ? "" : PageFull.teaser;
                    metaTags.Title = PageFull.meta_title;
                    metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                    metaTags.StartPublishDate = PageFull.startpublishdate.ToString();
                    metaTags.DisplayNoIndex = true;
                    Master.SiteMetaTags = metaTags;

                    MainNavigationControl.SocialMenu = website.social_menu;
                    MainNavigationControl.StoryID_To_Use = listingID;
                    MainNavigationControl.subscribeLink = PageFull.feed_url;
                    MainNavigationControl.subscribeText = PageFull.teaser; ;


                    // Only the plain "magazine" type enables the extra global footer sections;
                    // "magazinepremium" does not.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {

                        var magazineglobalfooter = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (magazineglobalfooter != null)
                        {
                            magazineglobalfooter.ShowOtherMagazines = true;
                            magazineglobalfooter.ShowSpecialInterestMagazines = true;
                            magazineglobalfooter.ShowMagIssuePromo = true;
                        }


                    }
                }

                else if (website.website_type.ToLowerInvariant() == "portal")
                {
                    // The portal home page is looked up with the same cache key argument as the
                    // other branches, but through the portal loader.
                    var PageFull = GetPortalHomePageFromCache(cacheKeyHomePage, website.portal_homepage.id, website.id);


                    listingID = website.portal_homepage.id;

                    if (PageFull.ad_tag_list.Safe().Any())
                    {
                        adtaglist = PageFull.ad_tag_list;
                    }
                    if (adtaglist.Safe().Any())
                    {
                        foreach (var ad in adtaglist)
                        {

                            if ((ad.ad_type).ToLowerInvariant().Equals("headerscript"))
                                SetupAd(ad, headerscript);


                        }
                    }

                    if (PageFull.keywords.IsSet())
                        metaTags.Keywords = PageFull.keywords;
                    metaTags.Template = "/default.aspx";
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;

                    metaTags.Description = PageFull.meta_description;
                    metaTags.Teaser = (PageFull.teaser).ToLowerInvariant() == (PageFull.meta_title).ToLowerInvariant() ? "" : PageFull.teaser;
                    metaTags.Title = PageFull.meta_title;
                    metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                    metaTags.StartPublishDate = PageFull.startpublishdate.ToString();
                    metaTags.DisplayNoIndex = true;
                    Master.SiteMetaTags = metaTags;

                    MainNavigationControl.SocialMenu = website.social_menu;
                    MainNavigationControl.StoryID_To_Use = listingID;

                    // Only the first ';'-separated part of the feed URL becomes the subscribe
                    // link: "a;b" gives "a", and a value without ';' is used whole.
                    var feedssplit = PageFull.feed_url.Split(";");
                    if (feedssplit != null && feedssplit.Length > 0)
                    {
                        var feeds = feedssplit[0];
                        MainNavigationControl.subscribeLink = feeds;
                    }


                    MainNavigationControl.subscribeText = PageFull.teaser; ;
                }

                string InnerHTML = "";
                List<string> HTMLList = new List<string>();

                // Builds option tags for the navigation's search selector: "All" first, then one
                // entry per article content type with its headline as both value and text. For
                // types "News" and "Reviews" the list is All, News, Reviews. Other website types
                // leave cludoSearchOptions unset.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    var act = website.article_content_types;
                    InnerHTML = "<option value=\"All\">All</option>";
                    HTMLList.Add(InnerHTML);
                    foreach (var i in act)
                    {
                        InnerHTML = "<option value=\"{0}\">{0}</option>".Plug(i.display_name_headline);
                        HTMLList.Add(InnerHTML);                        
                    }
                    MainNavigationControl.cludoSearchOptions = HTMLList;
                }
            }

        }
    }
}
