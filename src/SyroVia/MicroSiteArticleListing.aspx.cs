/*
 * Builds the public, cached listing page for one article listing on the first request only. OnLoad
 * finds the listing id in the route data or the query string and loads the portal home page and
 * the listing page through cache helpers. The listing key holds the id, the page number and the
 * page size. The loaded listingPage then feeds the child controls: the article list and its
 * see-more button, the magazine subscribe carousel, the navigation and breadcrumb menus, and the
 * header, top and footer ad slots. It also fills the inherited metaTags object and hands it, with
 * the site menus, to the master page through dynamic properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using System.Web.UI.HtmlControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Controls;


namespace SyroVia
{
    public class MicroSiteArticleListing : BasePage
    {
        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        /// <summary>
        /// Static, so each of these two values is shared by every request for this page type in the
        /// application domain, not held per request.
        /// </summary>
        protected static string strSavedSearch = "";
        protected static int intSavedPage = 0;
        protected string strSearchText;
        protected string backgroundImage;
        /// <summary>
        /// Taken from the route value "id", or from the "listing-id" query value when that gives 0;
        /// 0 after both sources leads to a redirect.
        /// </summary>
        protected int listingID;
        protected int page;
        /// <summary>
        /// Has no initializer and is set only for portal sites (to 12), so on any other site type
        /// it stays 0 when the see-more check runs.
        /// </summary>
        protected int take;
        /// <summary>
        /// Set to take only when the listing returned at least one article; otherwise it keeps its
        /// default of 0.
        /// </summary>
        protected int start;
        protected List<AdTagsDisplay> adtaglist;
        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected HtmlGenericControl magazine_listing_layout;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected LatestArticlesPortal LatestArticlesGenre;
        protected HtmlGenericControl seemorebutton;
        protected HtmlGenericControl getmagazineSection;
        protected PortalMagazineSubscribe SubscribeMagazineControl;

        /// <summary>
        /// Loaded once in OnLoad from the cache helper; nearly every later step reads its menus,
        /// meta fields, ad tags and article rows.
        /// </summary>
        public ListingPage listingPage { get; set; }
        /// <summary>
        /// Set first from the first genre_list entry, then replaced by the first article's genre_id
        /// when both articles and genres exist.
        /// </summary>
        public int genreID { get; set; }

        /// <summary>
        /// All the work, including base.OnLoad, sits inside the not-postback branch, so a postback
        /// runs none of it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                base.OnLoad(e);
                ((dynamic)Master).webSite = website;
                // Public caching for cacheSeconds; SetValidUntilExpires(true) makes the ASP.NET
                // output cache ignore client Cache-Control headers that would otherwise invalidate
                // the cached copy early.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                
                if(website.website_type.ToLowerInvariant()=="portal")
                {
                    // Both sizes are set together so the cache key, the fetched rows and the
                    // see-more test all use 12 on portal sites.
                    take = 12;
                    listingPageTake = 12;
                }

                listingID = Page.RouteData.Values["id"].ToInt();

                if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt();
                // Response.Redirect with one argument ends the response, so a missing id stops the
                // page here.
                if (listingID == 0) Response.Redirect("default.aspx");
                page = Request.QueryString["page"].ToInt(1);
                var portalHomePage = GetPortalHomePageFromCache(this.cacheKeyHomePage, website.portal_homepage.id, website.id);
                // Each listing, page and page size gets its own cache entry; for listing 42, page
                // 2 and size 12 the key ends in "/listing/42/2/12".
                var listingPageKey = this.cacheKey + "/listing/" + this.listingID + "/" + page + "/" + this.listingPageTake;
                this.listingPage = this.GetListingPageFromCache(listingPageKey, this.listingID, page, this.listingPageTake, "", 0);

               // "FAILED" in cms_name marks a failed load; Server.Transfer hands the request to
               // the 404 page and ends this one.
               if (listingPage == null || listingPage.cms_name == "FAILED")
                {
                    var helper = new Helper();
                    var path404 = helper.GetRedirect404Path();
                    Server.Transfer(path404);
                }

                // use the first content type to get the top genre 
                if (listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                {
                    // Runs only when genre_list already has entries; the genre reverse-related to
                    // the first content type is appended to the end, so genreID still takes the
                    // list's first entry, not the appended one.
                    var genre = db.GetReverseRelated(Elsavel.Data.Genre.Category, Elsavel.Data.ArticleContentType.Category, listingPage.contenttypes_list[0].id, -1).ToGenre();
                    if (genre != null)
                    {
                        listingPage.genre_list.Add(genre);
                        genreID = listingPage.genre_list[0].id;
                    }
                }
                // The control gets both the article rows and the whole listing page, with its
                // header turned off.
                LatestArticlesGenre.ArticleListingData = listingPage.listing_set.article_listing;
                LatestArticlesGenre.listingPage = listingPage;
                LatestArticlesGenre.ShowHeader = false;
               LatestArticlesGenre.Visible = true;
                var totalRows = 0;
                if (listingPage.listing_set.article_listing != null && listingPage.listing_set.article_listing.Count > 0)
                {
                    if (listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                        genreID = listingPage.listing_set.article_listing[0].genre_id;

                    // The overall total is read from the first article row, not from the row count
                    // of this page.
                    totalRows = listingPage.listing_set.article_listing[0].total_row_count;
                    this.start = this.take;
                }

                // Hides both see-more buttons when every row fits on one page: with take 12, a
                // total of 12 hides them and a total of 30 keeps them.
                if (totalRows <= this.take)
                {

                    this.seemorebutton.Visible = false;
                    this.LatestArticlesGenre.ShowSeeMore = false;

                }

                // The subscribe carousel starts hidden and is shown only when the first feed
                // returns magazines.
                SubscribeMagazineControl.Visible = false;
                var feedUrlConfig = website.portal_homepage.feed_url;
                // feed_url is a semicolon-separated list; only its first entry is used, here for
                // the magazine data and later as the navigation subscribe link.
                var feedUrls = feedUrlConfig.Split(";");
                if (feedUrls != null && feedUrls.Length > 0)
                {
                    var magazineListingFeed = feedUrls[0];
                    var magazineListingData = GetPortalMagazinesListingFeed(magazineListingFeed);
                    if (magazineListingData == null || magazineListingData.Count == 0)
                    {
                        SubscribeMagazineControl.Visible = false;
                        getmagazineSection.Visible = false;
                    }
                        
                    else
                    {
                        getmagazineSection.Visible = true;
                        SubscribeMagazineControl.FeedMagazines = magazineListingData;
                        SubscribeMagazineControl.Visible = true;
                        SubscribeMagazineControl.ActionType = "subscribe";
                        // Puts the carousel in subscribe mode and gives each item the "caro-item"
                        // CSS class.
                        SubscribeMagazineControl.cssClass="caro-item";
                    }
                }
                else
                {
                    SubscribeMagazineControl.Visible = false;
                    getmagazineSection.Visible = false;
                }
                    

                // The site's default ad tags set up the header script first; the listing's own
                // tags can set it up again further down.
                if (website.ad_tag_display_defaults.Safe().Any())
                {
                    adtaglist = website.ad_tag_display_defaults;
                }

                if (adtaglist.Safe().Any())
                {

                    foreach (var adtag in adtaglist)
                    {

                        if (adtag.ad_type.ToLowerInvariant().Equals("headerscript"))
                        {
                            SetupAd(adtag, headerscript, adtag.id);
                            headerscript.AdId = adtag.id;

                        }

                    }
                }
                // The template path carries the listing id as the "listing-id" query value, the
                // same value that the id lookup above falls back to.
                metaTags.Template = "/micrositearticlelisting.aspx?listing-id=" + listingID;

                var listingHelper = new Helper();
                var suffix = "";
                if (listingID > 0)
                {
                    suffix = listingHelper.GenerateListingFriendlyURL(listingPage);
                }
                // Page 1 keeps the bare friendly URL; page 3 adds "?page=3" to it.
                if (page > 1)
                {
                    suffix = suffix + "?page=" + page;
                }

                // The canonical URL is the request scheme, "://", website.url and the suffix; the
                // same value is then used as the page URL.
                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, suffix);

                // set the urls for google
                metaTags.URL = metaTags.CanonicalURL;

                if (listingPage.keywords.IsSet())
                    metaTags.Keywords = listingPage.keywords;

                metaTags.Description = listingPage.meta_description;
                // The teaser is blanked when it matches the meta title ignoring case: a teaser
                // "Recipes" with title "RECIPES" gives an empty teaser.
                metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;

                metaTags.Title = listingPage.meta_title;
                PageTitle = metaTags.Title;

                // The headline of the first content type becomes the category, and the first sub
                // content type's headline becomes the subcategory; each is assigned only when set.
                var contenttypes_list = listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count > 0 ? listingPage.contenttypes_list[0].display_name_headline : "";
                if (contenttypes_list.IsSet())
                    metaTags.Category = contenttypes_list;
                var subcontdtype_list = listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0 ? listingPage.subcontenttypes_list[0].display_name_headline : "";
                if (subcontdtype_list.IsSet()) metaTags.SubCategory = subcontdtype_list;

                // The promo logo is used as the share image when there is a promo; otherwise
                // icons/og.png under the site's image path is used, on the site's own host.
                if (listingPage.promo != null)
                {
                    metaTags.PhotoURL = listingPage.promo.logo_image_url;
                }
                        
                else metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");

                metaTags.StartPublishDate = listingPage.startpublishdate.ToString();

                ((dynamic)Master).SiteMetaTags = metaTags;
                ((dynamic)Master).MainNavMenu = website.main_menu;  
                ((dynamic)Master).FooterNavMenu = website.footer_menu;

                // The navigation control gets the social menu, the listing id and, from the first
                // feed entry and the portal home page teaser, its subscribe link and text.
                MainNavigationControl.SocialMenu = website.social_menu;

                MainNavigationControl.StoryID_To_Use = listingID;

                if (feedUrls != null && feedUrls.Length > 0)
                {
                    var subscribeLink = feedUrls[0];
                    MainNavigationControl.subscribeLink = subscribeLink;
                }
               
                MainNavigationControl.subscribeText = portalHomePage.teaser;
                // The navigation is flagged as the home page even on this listing page.
                MainNavigationControl.isHomePage = true;

                SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);


               
                var menuservice = new SyroVia.Web.MenuService();

                if (listingPage.sub_menu != null)
                {
                    // The sub menu's children are reloaded from the database relations before the
                    // breadcrumb control receives them.
                    listingPage.sub_menu.child_menu_items = db.GetRelated(Elsavel.Data.MenuItems.Category, listingPage.sub_menu.id, -1).ToMenuItemss();

                    var submenutmp = menuservice.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id, -1);
                    SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                    SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                }

                if (listingPage.tertiary_menu != null && listingPage.sub_menu != null)
                {
                    listingPage.tertiary_menu.child_menu_items = db.GetRelated(Elsavel.Data.MenuItems.Category, listingPage.tertiary_menu.id, -1).ToMenuItemss();

                    var tertiarytmp = menuservice.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id, -1);
                    // This block reads listingPage.sub_menu, so it runs only when a sub menu
                    // comes with the tertiary menu.
                    TertiaryMenuControl.SubActive = listingPage.sub_menu.display_name_headline;
                    // With more than two sub menu children the tertiary headline is marked active;
                    // with two or fewer the sub menu headline is, so 3 children choose the
                    // tertiary menu.
                    TertiaryMenuControl.TertActive = listingPage.sub_menu.child_menu_items.Count > 2
                                                         ? listingPage.tertiary_menu.display_name_headline
                                                         : listingPage.sub_menu.display_name_headline;
                    // The chained assignment replaces the database children loaded just above with
                    // the menu service result, and the control gets that same list.
                    TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items = tertiarytmp;
                    TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                }

                if (listingPage.forth_menu != null)
                {


                    var fourthtmp = menuservice.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id, -1);
                    // The fourth level is marked active with the listing page's own headline, not
                    // the fourth menu's.
                    TertiaryMenuControl.FourthActive = listingPage.display_name_headline;
                }

                var javascript = "";

                // The page's javascript value is passed to the header ad as its replacement text.
                if (listingPage.javascript != "")
                {
                    javascript = listingPage.javascript;

                }
                else
                {
                    javascript = "";
                }

                AdTagsDisplay header = new AdTagsDisplay();
                // The listing's own ad tags win when it has any; an empty listing list falls back
                // to the site defaults.
                List<AdTagsDisplay> adtags = listingPage.ad_tag_list.Count > 0
                                  ? listingPage.ad_tag_list
                                  : website.ad_tag_display_defaults;

                if (adtags.Safe().Any())
                {

                    foreach (var adtag in adtags)
                    {
                        if (adtag.ad_type.ToLowerInvariant().Equals("headerscript"))
                        {
                            header = adtag;
                            // The header ad is rebuilt from this tag's DFP markup, together with
                            // the listing's javascript and the tag's ad type.
                            SetupHeaderAd(header.adtagDFP, headerscript, header.id, javascript, header.ad_type);
                        }


                        // Each ad type is lowercased before the match, so any casing of
                        // "adpos_top" in the data fills the top slot.
                        if (adtag.ad_type.ToLowerInvariant().Equals("adpos_top"))
                        {
                            SetupAd(adtag, adpos_top, adtag.id);
                            adpos_top.AdId = adtag.id;

                        }

                        if (adtag.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                        {
                                // The bottom slots live in the footer: the master is cast to
                                // Site_Portal, the footer is found by id "FooterPortal", and the
                                // slot by id inside it.
                                var siteMaster = (Site_Portal)this.Page.Master;
                                var footer = siteMaster.FindControl("FooterPortal") as FooterPortal;
                                var adtagposBottom = (AdControl)footer.FindControl("adpos_bottomA");

                            // A slot is filled only when its control exists in the footer.
                            if (adtagposBottom != null)
                            {
                                SetupAd(adtag, adtagposBottom);
                                adtagposBottom.AdId = adtag.id;
                            }

                        }

                        // Same lookup as the A slot, but it fills "adpos_bottomB"; the data value
                        // is lowercase while the control id keeps the capital letter.
                        if (adtag.ad_type.ToLowerInvariant().Equals("adpos_bottomb"))
                        {
                                var siteMaster = (Site_Portal)this.Page.Master;
                                var footer = siteMaster.FindControl("FooterPortal") as FooterPortal;
                                var adtagposBottom = (AdControl)footer.FindControl("adpos_bottomB");

                            if (adtagposBottom != null)
                            {
                                SetupAd(adtag, adtagposBottom);
                                adtagposBottom.AdId = adtag.id;
                            }

                        }

                        // The plain "adpos_bottom" type maps to the footer slot of the same id.
                        if (adtag.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                        {
                                var siteMaster = (Site_Portal)this.Page.Master;
                                var footer = siteMaster.FindControl("FooterPortal") as FooterPortal;
                                var adtagposBottom = (AdControl)footer.FindControl("adpos_bottom");

                            if (adtagposBottom != null)
                            {
                                SetupAd(adtag, adtagposBottom);
                                adtagposBottom.AdId = adtag.id;
                            }

                        }
                    }
                }

                // Magazine sites turn on the other-magazines, special-interest and issue-promo
                // sections of the global magazine footer when it is found.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                  var footerOtherMag =   (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                    if (footerOtherMag != null)
                    {
                        footerOtherMag.ShowOtherMagazines = true;
                        footerOtherMag.ShowSpecialInterestMagazines = true;
                        footerOtherMag.ShowMagIssuePromo = true;
                    }
                }
              Footer FooterNavigation = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);

                //make sure all subscribe banners are off
                if (FooterNavigation != null)
                {
                    // Each of the four footer literals is looked up by id and hidden only when
                    // present, so a missing one is skipped.
                    var litControl = (Literal)Extensions.FindControlInControl("stickyfooternet", FooterNavigation);
                    if (litControl != null) litControl.Visible = false;
                    litControl = (Literal)Extensions.FindControlInControl("stickyfootermag", FooterNavigation);
                    if (litControl != null) litControl.Visible = false;
                    litControl = (Literal)Extensions.FindControlInControl("stickyfootermicro", FooterNavigation);
                    if (litControl != null) litControl.Visible = false;
                    litControl = (Literal)Extensions.FindControlInControl("fixedadfooter", FooterNavigation);
                    if (litControl != null) litControl.Visible = false;
                }
            }
        }

    }
}
