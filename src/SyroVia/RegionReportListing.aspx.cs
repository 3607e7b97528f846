/*
 * Builds a region listing page on first load, not on postback. It loads the listing page record
 * from cache and sends missing or "FAILED" records to the 404 path. It then fills a single
 * forecast article and two repeaters, one for "report" topic articles and one for "news" topic
 * articles. After that it sets up meta tags, the master page's menus, the sub, tertiary and fourth
 * menus, and the header and position ads, and adjusts the footer controls. The two article lists
 * and the forecast strings are instance state that this code fills before the repeaters bind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using SyroVia.Controls;

namespace SyroVia
{
    public partial class RegionReportListing : BasePage
    {
        protected string PageTitle;
        /// <summary>
        /// Static, so one value is shared by every instance of this page and every request, unlike
        /// the instance fields around it.
        /// </summary>
        protected static string strSavedSearch = "";
        protected static int intSavedPage = 0;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        protected string backgroundImage;
        protected int listingID;
        protected int page;
        /// <summary>
        /// Number of articles asked for in each topic query further down. It is set to 3 in OnLoad.
        /// </summary>
        protected int take;
        protected int start;
        /// <summary>
        /// Filled only from the website's default ad tags. It stays null when the site has none.
        /// </summary>
        protected List<AdTagsDisplay> adtaglist;
        /// <summary>
        /// The four forecast fields are set only when a forecast article is found. Otherwise the
        /// forecast panel is hidden.
        /// </summary>
        public string forecastHeadline;
        public string forecastTeaser;
        public string forecastByLine;
        public string forecastUrl;

        public ListingPage listingPage { get; set; }

        public ArticleListing forecastArticle { get; set; }

        public ArticleContentType act { get; set; }

        /// <summary>
        /// Taken from the first entry of the genre list, and only when that list already had
        /// entries before the lookup.
        /// </summary>
        public int genreID { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // All work happens on the first request only, and base.OnLoad is called only on this
            // path. A postback skips both the master setup and the data loading.
            if (!IsPostBack)
            {
                //We have to call the base event here so you get the master and website setup
                base.OnLoad(e);

                dynamic site = Master;
                site.webSite = website;

                //Caching so the browser doesnt keep hitting the database, but we still want fresh content later
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                //Get the ID from the URL
                take = 3;
                page = 1;
                // The route value "id" wins. The query string "listing-id" is tried only when the
                // route gives 0, and 0 from both sources sends the visitor to default.aspx.
                listingID = Page.RouteData.Values["id"].ToInt();
                if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt();
                if (listingID == 0) Response.Redirect("default.aspx");

                #region Get Category

                //We always need to pull the listing page information for layout, regardless of when it was called
                var listingPageKey = cacheKey + "/listing/" + listingID + "/" + page + "/" + listingPageTake;
                // The cache key joins listing id, page and take. For example, listing 42, page 1
                // and a take of 10 give cacheKey + "/listing/42/1/10", so each paging combination
                // is cached on its own.
                listingPage = GetListingPageFromCache(listingPageKey, listingID, page, listingPageTake);

                // A null result or a cms_name of "FAILED" both count as not found. Server.Transfer
                // hands the request to the 404 path and ends this page's processing.
                if (listingPage == null || listingPage.cms_name == "FAILED")
                {
                    var h = new Helper();
                    var redirect404Path = h.GetRedirect404Path();
                    Server.Transfer(redirect404Path);
                }

                if (listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                {
                    // Looks up the genre reverse-related to the first content type and appends it.
                    // genreID is then read from index 0, which is the genre already on the list,
                    // not the one just added.
                    Genre g = (db.GetReverseRelated(Genre.Category, ArticleContentType.Category, listingPage.contenttypes_list[0].id, -1)).ToGenre();
                    if (g != null)
                    {
                        listingPage.genre_list.Add(g);
                        genreID = listingPage.genre_list[0].id;
                    }
                }
                #endregion
                string topicLink = "";
                var helper = new Helper();
                var articleService = new ArticleListingService();

                // Display Forecast Articles
                ArticleContentType forecastContentType = listingPage.contenttypes_list.Find(x => x.display_name_headline.ToLower() == "forecasts");
                if (forecastContentType != null && listingPage.region_list != null && listingPage.region_list.Count > 0)
                {
                    var forecastContentTypes = new List<ArticleContentType>();
                    forecastContentTypes.Add(forecastContentType);
                    // Asks for forecast articles tied to this listing, the forecast content type
                    // and the first region only. Just the first returned article is shown.
                    var forecastArticles = articleService.GetByListingPageRelatedContentTypeAndRegion(listingPage.id, forecastContentTypes, listingPage.region_list[0].id, 1, 1, 0);
                    if (forecastArticles != null && forecastArticles.Count > 0)
                    {
                        forecastHeadline = forecastArticles[0].link_headline;
                        forecastTeaser = forecastArticles[0].teaser;
                        // The placeholders take the cleaned friendly URL and the article id. For
                        // example, id 7 gives "/editorial/<cleaned-url>/7".
                        forecastUrl = "/editorial/{0}/{1}".Plug(helper.CleanUpFriendlyURL(forecastArticles[0].friendly_url, forecastArticles[0].link_headline), forecastArticles[0].id);
                        forecastByLine = FormatByline(forecastArticles[0]);
                    }
                    else
                    {
                        // The panel is hidden when the query returns nothing. The else branch
                        // below hides it when there is no forecast content type or no region.
                        forecast.Visible = false;
                    }
                }
                else
                {
                    forecast.Visible = false;
                }

                if (listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0)
                {
                    //Get the title from the articlecontenttypetopic
                    foreach (ArticleSubContentType asct in listingPage.subcontenttypes_list)
                    {
                        // Topics for each sub content type come from a cache that expires 4800
                        // seconds (80 minutes) from now.
                        var asctt_list = (db.GetRelatedCached(ArticleSubContentTypeTopic.Category, asct.id, DateTime.Now.AddSeconds(4800), -1)).ToArticleSubContentTypeTopics();
                        foreach (ArticleSubContentTypeTopic asctt in asctt_list)
                        {
                            // The query is keyed by the topic id together with the listing's full
                            // content type and sub content type lists. It asks for up to take (3)
                            // articles of page 1.
                            var results = articleService.GetByContentypeAndRelatedContentTypes(listingPage.id, listingPage.contenttypes_list, listingPage.subcontenttypes_list, asctt.id, take, page, 0);
                            if (results != null && results.Count > 0)
                            {
                                // Newest first by posted date, so each topic's block is in date
                                // order before it is appended.
                                var ordered_results = results.OrderByDescending(x => x.posted_date_).ToList();
                                #region ReportSection
                                // Routing is by substring of the topic headline. A headline such
                                // as "Reports and News" matches both checks, so its articles land
                                // in both lists.
                                if (asctt != null && asctt.display_name_headline.ToLowerInvariant().Contains("report"))
                                {
                                    _articlesReports.AddRange(ordered_results);
                                }
                                #endregion

                                #region Layout2_News_Section
                                if (asctt != null && asctt.display_name_headline.ToLowerInvariant().Contains("news"))
                                {
                                    _articlesNews.AddRange(ordered_results);

                                    #region Layout2_News_Section_More_news_link
                                    // The "more news" link points to the listing page related to
                                    // the topic. With several news topics, the last one processed
                                    // sets the literal.
                                    ListingPage _lp = (db.GetRelated(ListingPage.Category, asctt.id, -1)).ToListingPage();
                                    if (_lp != null)
                                    {
                                        string url = helper.CleanUpFriendlyURL(_lp.friendly_url, _lp.display_name_headline);
                                        topicLink = "/listing/{0}/{1}".Plug(url, _lp.id);
                                        listingpageURL.Text = topicLink;
                                    }
                                    else
                                    {
                                        // With no related listing page, the text becomes a marker
                                        // anchor built from the topic headline and id. For
                                        // example, topic 12 "Local News" gives
                                        // "#NoListingPageOnASCT_Local News_ID_12".
                                        listingpageURL.Text = "#NoListingPageOnASCT_{0}_ID_{1}".Plug(asctt.display_name_headline, asctt.id);
                                    }
                                    #endregion
                                }
                                #endregion
                            }
                        }
                    }
                    #region Layout1_output Reports
                    // Reports are bound without a cap, so up to 3 per report topic. News is cut to
                    // 3 in total across all news topics.
                    if (_articlesReports.Count > 0)
                    {
                        reportsRepeater.DataSource = _articlesReports;
                        reportsRepeater.DataBind();
                    }
                    #endregion
                    #region Layout1_output news
                    if (_articlesNews.Count > 0)
                    {
                        newsrepeater.DataSource = _articlesNews.Take(3);
                        newsrepeater.DataBind();
                    }
                    #endregion
                }

                // Display ad javascript
                if (website.ad_tag_display_defaults.Safe().Any()) adtaglist = website.ad_tag_display_defaults;
                if (adtaglist.Safe().Any())
                {
                    foreach (AdTagsDisplay defaultAdTag in adtaglist)
                    {
                        switch (defaultAdTag.ad_type.ToLowerInvariant())
                        {
                            // Only "headerscript" is handled in this first pass. The page-level ad
                            // loop further down runs later and sets up headerscript again with the
                            // page JavaScript.
                            case "headerscript":
                                SetupAd(defaultAdTag, headerscript, defaultAdTag.id);
                                headerscript.AdId = defaultAdTag.id;
                                break;
                        }
                    }
                }

                //Setup the strings
                metaTags.Template = "/regionreportlisting.aspx?listing-id=" + listingID;

                //Helper class is needed to generate things you need like friendly urls from a CT
                var helper2 = new Helper();
                string itemURL = "";
                if (listingID > 0)
                {
                    itemURL = helper2.GenerateListingFriendlyURL(listingPage);
                }
                bool IsPaginationPage = false;
                if (page > 1)
                {
                    itemURL = itemURL + "?page=" + page;
                    IsPaginationPage = true;
                }

                //Get url settings
                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, itemURL);
                metaTags.URL = metaTags.CanonicalURL;

                //Only set the keywords if we have any
                if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                metaTags.Description = listingPage.meta_description;
                // The teaser is blanked when it equals the meta title, ignoring case.
                metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                metaTags.Title = listingPage.meta_title;
                PageTitle = metaTags.Title;

                // Category and sub category come from the first entry of each list. Each is set
                // only when a non-empty headline exists.
                string cat = (listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count > 0) ? listingPage.contenttypes_list[0].display_name_headline : "";
                if (cat.IsSet()) metaTags.Category = cat;

                string SubCat = (listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0) ? listingPage.subcontenttypes_list[0].display_name_headline : "";
                if (SubCat.IsSet()) metaTags.SubCategory = SubCat;

                if (listingPage.promo != null)
                {
                    metaTags.PhotoURL = listingPage.promo.logo_image_url;
                }
                else
                    metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                    // Without braces this line is not part of the else, so the start publish date
                    // is set in both cases.
                    metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                //Get the properties in the MasterPage - This is the way we do that
                site.SiteMetaTags = metaTags;

                //Get the menu
                site.MainNavMenu = website.main_menu;
                site.FooterNavMenu = website.footer_menu;
                MainNavigationControl.SocialMenu = website.social_menu;

                //To render secondary menu items
                MainNavigationControl.StoryID_To_Use = listingID;
                SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

                // SubMenuBreadcrumbControl
                var menuService = new MenuService();
                if (listingPage.sub_menu != null)
                {
                    // The sub menu's children are loaded fresh here. The tertiary block below
                    // reads their count, which is why it also requires sub_menu.
                    listingPage.sub_menu.child_menu_items = (db.GetRelated(MenuItems.Category, listingPage.sub_menu.id, -1)).ToMenuItemss();
                    List<MenuItems> submenuItems = menuService.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id, -1);
                    SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                    SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                }

                // TertiaryMenuControl
                if (listingPage.tertiary_menu != null && listingPage.sub_menu != null)
                {
                    listingPage.tertiary_menu.child_menu_items = (db.GetRelated(MenuItems.Category, listingPage.tertiary_menu.id, -1)).ToMenuItemss();
                    List<MenuItems> ternaryItems = menuService.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id, -1);

                    // When the sub menu has more than 2 items, the tertiary menu's display_name_headline is the active item
                    TertiaryMenuControl.SubActive = listingPage.sub_menu.display_name_headline;
                    // With more than 2 sub menu items, the tertiary menu's headline is active,
                    // otherwise the sub menu's. For example, 3 items pick the tertiary headline
                    // and 2 pick the sub headline.
                    TertiaryMenuControl.TertActive = listingPage.sub_menu.child_menu_items.Count > 2 ? listingPage.tertiary_menu.display_name_headline : listingPage.sub_menu.display_name_headline;
                    // The service list replaces the children just loaded from db, and that same
                    // list goes to the control.
                    TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items = ternaryItems;
                    TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                }

                // 4th menu for menus spanning more than 3 levels
                if (listingPage.forth_menu != null)
                {
                    List<MenuItems> forthItems = menuService.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id, -1);
                    // The fourth level marks this listing page's own headline as active.
                    TertiaryMenuControl.FourthActive = listingPage.display_name_headline;
                }

                // Page layout
                // Page level javascript for the header shortcode
                string ShortCodeHead = "";
                // The page-level JavaScript is handed to the header ad setup together with the DFP
                // tag.
                if (listingPage.javascript != "")
                {
                    ShortCodeHead = listingPage.javascript;
                }
                else
                {
                    ShortCodeHead = "";
                }
                //Ad section
                var adtag = new AdTagsDisplay();

                //Display Website Level Ad JS and override with Page Level JS
                var pageAdTagList = listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;

                if (pageAdTagList.Safe().Any())
                {
                    foreach (AdTagsDisplay adtagdisplay in pageAdTagList)
                    {
                        //Assign JS to headerscript tag.
                        switch (adtagdisplay.ad_type.ToLowerInvariant())
                        {
                            case "headerscript":
                                adtag = adtagdisplay;
                                SetupHeaderAd(adtag.adtagDFP, headerscript, adtag.id, ShortCodeHead, adtag.ad_type);
                                break;


                            case "adpos_top":
                                SetupAd(adtagdisplay, adpos_top, adtagdisplay.id);
                                adpos_top.AdId = adtagdisplay.id;
                                break;

                            case "adpos_bottom":
                                // The bottom ad lives in the master's footer control. The cast
                                // requires the master to be SiteMaster_Magazine, and the footer ad
                                // is set up only when that control is found.
                                FooterMagazineGlobal FooterMagazineGlobal = ((SiteMaster_Magazine)Page.Master).FindControl("FooterMagazineGlobal") as FooterMagazineGlobal;

                                AdControl adpos_bottom = (AdControl)FooterMagazineGlobal.FindControl("adpos_bottom");
                                if (adpos_bottom != null)
                                {
                                    SetupAd(adtagdisplay, adpos_bottom);
                                    adpos_bottom.AdId = adtagdisplay.id;
                                }

                                break;
                        }
                    }
                }

                // For magazine sites, compared case-insensitively, three footer sections are
                // switched on.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    // For hiding/showing the magazine-specific sections in Site Footer
                    var MagazineGlobal = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                    if (MagazineGlobal != null)
                    {
                        MagazineGlobal.ShowOtherMagazines = true;
                        MagazineGlobal.ShowSpecialInterestMagazines = true;
                        MagazineGlobal.ShowMagIssuePromo = true; // Added for hardcoded sections in sitefooter
                    }
                }

                // for hiding/showing ads at footer
                var footerControl = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                if (footerControl != null)
                {
                    var stickyHide = (Literal)Extensions.FindControlInControl("stickyfooternet", footerControl);
                    if (stickyHide != null) stickyHide.Visible = false;
                    stickyHide = (Literal)Extensions.FindControlInControl("stickyfootermag", footerControl);
                    if (stickyHide != null) stickyHide.Visible = false;
                    stickyHide = (Literal)Extensions.FindControlInControl("stickyfootermicro", footerControl);
                    if (stickyHide != null) stickyHide.Visible = false;
                    stickyHide = (Literal)Extensions.FindControlInControl("fixedadfooter", footerControl);
                    if (stickyHide != null) stickyHide.Visible = false;
                }
            }
        }

        /// <summary>
        /// Runs for each bound news row. Rows with a video_id above 0 get " video" written into
        /// their isVideo literal, with a leading space so it follows the text around it.
        /// </summary>
        protected void newsrepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var a = (ArticleListing)e.Item.DataItem;
            if (a.video_id > 0)
            {
                var p = (Literal)e.Item.FindControl("isVideo");
                p.Text = " video";
            }
        }

        /// <summary>
        /// Delegates to Helper to build the editorial friendly URL for one article.
        /// </summary>
        protected static string FormatEditorialLink(ArticleListing a)
        {
            //Helper class is needed to generate things you need like friendly urls from a CT
            var helper = new Helper();
            string itemURL = helper.GenerateEditorialFriendlyURL(a);
            return itemURL;
        }

        /// <summary>
        /// Also used in OnLoad for the forecast byline. It returns the byline and posted date text
        /// that Helper builds.
        /// </summary>
        protected static string FormatByline(ArticleListing a)
        {
            //Helper class is needed to generate things you need like friendly urls from a CT
            var helper = new Helper();
            string byLine = helper.SetUpBylineAndPostedDate(a);
            return byLine;
        }

        /// <summary>
        /// Instance lists, created anew with each page object. OnLoad appends to them before
        /// binding the repeaters.
        /// </summary>
        public List<ArticleListing> _articlesReports = new List<ArticleListing>();
        public List<ArticleListing> _articlesNews = new List<ArticleListing>();
    }
}
