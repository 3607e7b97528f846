/*
 * Builds a content page on its first, non-postback request from an id read from route data or the
 * query string. It loads the content record from a cache and falls back to a full controller load
 * when the entry is missing or marked FAILED. The website type (magazine, portal or network)
 * decides which home page is loaded and which magazine-subscription and footer parts are shown or
 * hidden. Ad slots are wired from the content's ad tags or the site defaults, and portal sites
 * also get their sub and tertiary menus filled. Meta tags are filled last and handed to the master
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using HtmlAgilityPack;

using SyroVia.Controls;
using SyroVia.Web;

using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    using System.Linq;
    using Elsavel;
    using System.Collections.Generic;
    using System.Web.UI.WebControls;
    /// <summary>
    /// The custom Content Special page ...
    /// </summary>
    public partial class ContentSpecialty : BasePage
    {
        /// <summary>
        /// Being dynamic, members such as MainNavMenu and SiteMetaTags are resolved only at run
        /// time, so a master without them fails when Page_Init reaches those lines rather than at
        /// build time.
        /// </summary>
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        /// <summary>
        /// Stays 0 when no usable id is found, and then no content is loaded for the request.
        /// </summary>
        public int contentID;
        /// <summary>
        /// Content counts as unavailable when it is null or its cms_name is "FAILED", and then
        /// every step after the load is skipped.
        /// </summary>
        public ContentPage contentPage;
        protected Helper helper = new Helper();

        //Controls Extra in the Markup
        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl getmagazineSection;
        protected PortalMagazineSubscribe SubscribeMagazineControl;

        public Promo RelatedPromo { get; set; }

        /// <summary>
        /// Page_Init sets at most one of these three home pages, according to website_type, and the
        /// other two stay null.
        /// </summary>
        public MagazineHomePage magazineHomepage { get; set; }

        public PortalHomePage portalHomepage { get; set; }

        public NetworkHomePage networkHomepage { get; set; }


        public string Headline { get; set; }

        public string Story { get; set; }

        public string extra_content_css;

        protected void Page_Init(object sender, EventArgs e)
        {
            // On a postback none of this runs, so for that request contentID, contentPage and the
            // properties keep their defaults.
            if (!this.IsPostBack)
            {
                base.OnLoad(e);

                // Ids are tried in order: route "id", then query "id", then query "content-id",
                // and the first nonzero value wins; for example, a request with no route id and
                // "?content-id=42" yields 42.
                contentID = Page.RouteData.Values["id"].ToInt(0);
                if (contentID == 0)
                    contentID = Request.QueryString["id"].ToInt(0);

                if (contentID == 0)
                    contentID = Request.QueryString["content-id"].ToInt(0);

                // The response may be cached until now plus cacheSeconds, and
                // SetValidUntilExpires(true) makes the ASP.NET cache ignore client Cache-Control
                // headers that would otherwise invalidate it early.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetValidUntilExpires(true);

                // The navigation receives the id before the content is loaded, even when the id is
                // 0.
                MainNavigationControl.StoryID_To_Use = this.contentID;

                // website_type is lowercased before each comparison, so "Magazine" and "magazine"
                // both match.
                if (website.website_type.ToLowerInvariant() == "magazine")
                    magazineHomepage = GetMagazineHomePageFromCache(this.cacheKeyHomePage, this.website.magazine_homepage.id, this.website.id);

                if (website.website_type.ToLowerInvariant() == "portal")
                    portalHomepage = GetPortalHomePageFromCache(this.cacheKeyHomePage, this.website.portal_homepage.id, this.website.id);

                if (website.website_type.ToLowerInvariant() == "network")
                    networkHomepage = GetNetworkHomePageFromCache(this.cacheKeyHomePage, this.website.network_homepage.id, this.website.id);
                try
                {
                    if (this.contentID > 0)
                    {
                        // Per-content cache key; for example, cacheKey "abc" and id 42 give
                        // "abc/content/42".
                        var cokey = this.cacheKey + "/content/" + this.contentID.ToString();
                        this.contentPage = (ContentPage)this.cache.Get(cokey);

                        // A cached FAILED entry is treated like a miss and reloaded, and whatever
                        // GetFull returns, FAILED or null included, is cached for
                        // cacheSecondsLong.
                        if (this.contentPage == null || this.contentPage.cms_name == "FAILED")
                        {
                            var contentPageController = new ContentPageController();
                            this.contentPage = contentPageController.GetFull(this.contentID);

                            this.cache.Set(cokey, this.contentPage, DateTime.Now.AddSeconds(cacheSecondsLong));
                        }
                    }

                    if (this.contentPage != null && this.contentPage.cms_name != "FAILED")
                    {
                        if (contentPage.promo != null)
                        {
                            var m = contentPage.promo;
                            if (m != null)
                            {
                                RelatedPromo = m;
                            }
                        }

                        Story = contentPage.story;

                        Headline = contentPage.display_name_headline;

                        // Sites other than portals only hide the magazine section, leaving the
                        // subscribe control as the markup declares it.
                        if (website.website_type.ToLowerInvariant() != "portal")
                        {
                            getmagazineSection.Visible = false;
                        }
                        else
                        {
                            // The subscribe control is hidden first and shown again only when the
                            // feed below returns magazines.
                            SubscribeMagazineControl.Visible = false;

                            var feed_url_config = website.portal_homepage.feed_url;
                            // Only the first semicolon-separated entry is used as the feed; for
                            // example, "a;b" reads feed "a".
                            var configs = feed_url_config.Split(";");

                            if (configs != null && configs.Length != 0)
                            {
                                var _feed_url = configs[0];

                                var portalmagazineslist = GetPortalMagazinesListingFeed(_feed_url);

                                // With a null or empty listing, both the section and the subscribe
                                // control stay hidden.
                                if (portalmagazineslist == null || portalmagazineslist.Count == 0)
                                {
                                    SubscribeMagazineControl.Visible = false;
                                    getmagazineSection.Visible = false;
                                }
                                else
                                {
                                    getmagazineSection.Visible = true;
                                    SubscribeMagazineControl.FeedMagazines = portalmagazineslist;
                                    SubscribeMagazineControl.Visible = true;
                                    SubscribeMagazineControl.ActionType = "subscribe";
                                    SubscribeMagazineControl.cssClass = "caro-item";
                                }
                            }
                            else
                            {
                                SubscribeMagazineControl.Visible = false;
                                getmagazineSection.Visible = false;
                            }
                        }

                        Master.MainNavMenu = website.main_menu;
                        Master.FooterNavMenu = website.footer_menu;

                        AdTagsDisplay ad = new AdTagsDisplay();
                        List<AdTagsDisplay> alist = new List<AdTagsDisplay>();

                        // The content's own ad tags replace the site defaults only when the list
                        // has at least one entry.
                        if (contentPage.ad_tag_list != null && contentPage.ad_tag_list.Count > 0)
                            alist = contentPage.ad_tag_list;
                        else
                            alist = website.ad_tag_display_defaults;

                        if (alist.Safe().Any())
                        {
                            // Each tag is matched by its lowercased ad_type, and every match in
                            // list order configures its slot, so a later tag of the same type is
                            // applied last.
                            foreach (AdTagsDisplay a in alist)
                            {
                                if (a.ad_type.ToLowerInvariant().Equals("headerscript"))
                                {
                                    ad = a;
                                    SetupHeaderAd(ad.adtagDFP, this.headerscript, ad.id, "", ad.ad_type);
                                }

                                if (a.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                {
                                    SetupAd(a, this.adpos_top, a.id);
                                    adpos_top.AdId = a.id;
                                }
                            }
                        }

                        if (website.website_type.ToLowerInvariant() == "portal")
                        {
                            // On portal sites the fixed ad inside the footer navigation is hidden.
                            var portalFooter = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                            if (portalFooter != null)
                            {
                                var fixedAdFooter = portalFooter.FindControl("fixedadfooter");
                                if (fixedAdFooter != null) fixedAdFooter.Visible = false;
                            }
                        }

                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            var fm = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                            if (fm != null)
                            {
                                fm.ShowOtherMagazines = true;
                                fm.ShowSpecialInterestMagazines = true;
                                fm.ShowMagIssuePromo = true;
                            }
                        }

                        // The three sticky-footer literals are hidden for every site type whenever
                        // the footer control is found.
                        var footer = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                        if(footer != null)
                        {
                            var stickyfooter = (Literal)Extensions.FindControlInControl("stickyfooternet", footer);
                            if (stickyfooter != null) stickyfooter.Visible = false;

                            stickyfooter = (Literal)Extensions.FindControlInControl("stickyfootermag", footer);
                            if (stickyfooter != null) stickyfooter.Visible = false;

                            stickyfooter = (Literal)Extensions.FindControlInControl("stickyfootermicro", footer);
                            if (stickyfooter != null) stickyfooter.Visible = false;
                        }

                        //#############
                        //Set Nav Menu's
                        //#############
                        SetupMainmenuitem(this.contentPage.main_menu_item, MainNavigationControl);

                        if (website.website_type.ToLowerInvariant() == "portal")
                        {
                            var service = new MenuService();

                            SetupMainmenuitem(this.contentPage.main_menu_item, MainNavigationControl);


                            if (this.contentPage.sub_menu != null)
                            {
                                // child_menu_items is first filled from the related category items
                                // and then replaced, in the chained assignment below, by the
                                // service's list, so the breadcrumb and the content share that
                                // same list.
                                contentPage.sub_menu.child_menu_items = this.db.GetRelated(MenuItems.Category, this.contentPage.sub_menu.id).ToMenuItemss();
                                var m2 = service.GetMenuItemsListRelatedToContent(this.contentPage.sub_menu.id);

                                SubMenuBreadcrumbControl.SubActive = this.contentPage.sub_menu.display_name_headline;
                                SubMenuBreadcrumbControl.SubMenuItems = contentPage.sub_menu.child_menu_items = m2;
                            }

                            if (this.contentPage.tertiary_menu != null)
                            {
                                // As with the sub menu, the database result is replaced by the
                                // service result that is also given to the tertiary control.
                                contentPage.tertiary_menu.child_menu_items = this.db.GetRelated(MenuItems.Category, this.contentPage.tertiary_menu.id).ToMenuItemss();

                                var m = service.GetMenuItemsListRelatedToContent(this.contentPage.tertiary_menu.id);
                                TertiaryMenuControl.SubActive = this.contentPage.tertiary_menu.display_name_headline;
                                TertiaryMenuControl.MenuItems = contentPage.tertiary_menu.child_menu_items = m;
                            }

                            if (this.contentPage.forth_menu != null)
                            {
                                var m = service.GetMenuItemsListRelatedToContent(this.contentPage.forth_menu.id);
                            }
                        }

                        // Keywords are overwritten only when the content has them set, so
                        // otherwise the existing value is kept.
                        if (contentPage.keywords.IsSet()) metaTags.Keywords = contentPage.keywords;

                        // For example, contentID 42 gives "/ContentSpecialty.aspx?content-id=42".
                        metaTags.Template = "/ContentSpecialty.aspx?content-id={0}".Plug(contentID);

                        // The canonical URL joins the scheme, "://", website.url and the request's
                        // path with its query string, so different query strings produce different
                        // canonical URLs.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = contentPage.meta_description;
                        // The teaser is left blank when it equals the meta title ignoring case,
                        // which keeps the same text from appearing twice.
                        metaTags.Teaser = (contentPage.teaser.ToLowerInvariant() == contentPage.meta_title.ToLowerInvariant()) ? "" : contentPage.teaser;

                        metaTags.Title = contentPage.meta_title;
                        // The image comes from the promo's logo when there is a promo, otherwise
                        // from the site's icons/og.png under img_filepath.
                        if (contentPage.promo != null)
                        {
                            metaTags.PhotoURL = contentPage.promo.logo_image_url;
                        }
                        else
                            metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");

                        metaTags.StartPublishDate = contentPage.startpublishdate.ToString();

                        // Handed to the master only after every meta field above is set.
                        Master.SiteMetaTags = this.metaTags;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged with its message and then rethrown, so the request
                    // still fails through ASP.NET's normal error handling.
                    this.log.Exception(ex, ex.Message);
                    throw ex;
                }
            }
        }
    }
}
