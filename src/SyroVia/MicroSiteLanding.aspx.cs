/*
 * Renders a show micro-site landing page for one listing page, and does all of its work on the
 * first request, not on postbacks. It takes the listing ID from the route or the query string and
 * loads the listing page through a cache keyed by site, listing, page and record count. It marks
 * the response as publicly cacheable. From that listing it loads the first linked show and feeds
 * its promos, schedule tabs, host link, latest articles and a genre/subgenre video pick into the
 * micro-site, schedule banner and video player controls. It then applies ad tags (page-level tags
 * override website defaults), meta tags, navigation and footer visibility, reaching the master
 * page through dynamic properties. Two ItemDataBound handlers build the per-item markup for the
 * schedule tab and promo repeaters.
 */
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;
using Menu = Elsavel.Data.Menu;

namespace SyroVia
{
    /// <summary>
    /// Landing page for a show micro-site, built on BasePage, which supplies website, db, page,
    /// cacheKey, cacheSeconds and the ad setup helpers used here.
    /// </summary>
    public class MicroSiteLanding : BasePage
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
        protected string backgroundImage;
        /// <summary>
        /// Listing to render, read from the route id and falling back to the listing-id query
        /// value.
        /// </summary>
        protected int listingID;
        /// <summary>
        /// Holds only the website's default ad tags, used for the first headerscript setup.
        /// </summary>
        protected List<AdTagsDisplay> adtaglist;
        /// <summary>
        /// The show linked to the listing page; a null result from the show lookup redirects away.
        /// </summary>
        public Elsavel.Data.Show MicroShow;
        public string openTag;
        public List<Promo> showpromolist;

        /// <summary>
        /// Static, so one value is shared by every request in the application domain rather than
        /// held per page instance.
        /// </summary>
        protected static string strSavedSearch = "";
        protected static int intSavedPage = 0;

        protected AdControl headerscript;
        protected AdControl rectangle1;
        protected AdControl rectangle2;
        protected AdControl rectangle3;
        protected AdControl rectangle4;
        protected VideoPlayerTop VideoPlayerTop;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected WarMode WarMode;
        protected Repeater PromoRepeater;
        protected HtmlGenericControl miniScheduleTabs;
        protected Repeater scheduleTabLinks;
        protected MicroSiteScheduleListingControl MicroScheduleBanner;
        protected ShowMicroSite ShowMicroSite;
        protected VideoPlayerJSControl VideoPlayerJSControl;

        protected override void OnLoad(EventArgs e)
        {
            // Everything, including the base OnLoad call, runs only on the initial GET; postbacks
            // rely on control state.
            if (!IsPostBack)
            {
                base.OnLoad(e);

                // The route's id value wins; the listing-id query value is read only when that
                // yields 0.
                listingID = this.Page.RouteData.Values["id"].ToInt();
                if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt();
                ((dynamic)Master).webSite = website;
                // SetValidUntilExpires(true) makes the server output cache ignore client no-cache
                // headers until the expiry set here.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                int recordcount = 12;

                // For listing 42 on page 1 this gives cacheKey + "/listing/42/1/12", so each page
                // of each listing is cached separately.
                string key = cacheKey + "/listing/" + listingID + "/" + page + "/" + recordcount;
                try
                {
                    // With an ID of 0 no lookup happens and listingPage keeps the empty instance
                    // from its field initializer.
                    if (listingID > 0)
                    {
                        listingPage = GetListingPageFromCache(key, listingID, page, recordcount, "", 0);
                    }
                }
                //if the listing id is a bad id number then redirect to portal
                catch (Exception)
                {
                    // Any failure while loading the listing sends the visitor to the portal home
                    // with the lper flag.
                    Response.Redirect("default.aspx?lper");
                }

                // The field starts as an empty ListingPage, so this check skips the page only when
                // the cache lookup itself returns null.
                if (listingPage != null)
                {
                    #region Website Level Ad Tags / Portal Overrides
                    //start with website level setting and override with current page override and website

                    if (website.ad_tag_display_defaults.Safe().Any())
                        adtaglist = website.ad_tag_display_defaults;

                    // Website-level headerscript is applied first; the page-level ad loop further
                    // down may configure headerscript again with the microsite javascript.
                    if (adtaglist.Safe().Any())
                    {
                        foreach (AdTagsDisplay adtag in adtaglist)
                        {
                            if (adtag.ad_type.ToLowerInvariant().Equals("headerscript")) { SetupAd(adtag, headerscript, adtag.id); headerscript.AdId = adtag.id; }
                        }
                    }
                    #endregion

                    #region Micro Show and Video

                    //get micro site related to listing page
                    var sl = listingPage.show_list;

                    // Only the first show linked to the listing drives the micro-site.
                    if (sl != null && sl.Count > 0)
                    {
                        ShowsController showsController = new ShowsController();
                        MicroShow = showsController.GetByID(sl[0].ID, 0);
                        // Response.Redirect(string) ends the response, so the else branch never
                        // runs with a null show.
                        if (MicroShow == null) Response.Redirect("default.aspx?lper");
                        else
                        {
                            ShowMicroSite.microShow = MicroShow;

                            if (MicroShow.warmode_promo != null)
                                ShowMicroSite.WarModePromo = MicroShow.warmode_promo;

                            //promos
                            showpromolist = MicroShow.promo_list;
                            // Each promo is turned into HTML by PromoRepeater_ItemDataBound during
                            // this DataBind.
                            PromoRepeater.DataSource = showpromolist;
                            PromoRepeater.DataBind();

                            #region "schedule tab links"

                            if (MicroShow == null)
                            {
                                miniScheduleTabs.Visible = false;
                            }
                            else
                            {

                                if (MicroShow.listing_page_list != null && MicroShow.listing_page_list.Count > 0)
                                {
                                    // Every listing page of the show becomes a schedule tab;
                                    // scheduleTabLinks_ItemDataBound marks the first one active.
                                    scheduleTabLinks.DataSource = MicroShow.listing_page_list;
                                    scheduleTabLinks.DataBind();

                                    MicroScheduleBanner.listingPage_list = MicroShow.listing_page_list;

                                    if (listingPage.tertiary_menu != null)
                                    {
                                        // Uses the tertiary menu items as they arrived on
                                        // listingPage, before the navigation section reloads them;
                                        // a headline such as "Full Schedule" matches
                                        // case-insensitively and the first match wins.
                                        var hasSchedulePage = listingPage.tertiary_menu.child_menu_items.Find(tm => tm.display_name_headline.ToLowerInvariant().Contains("schedule"));
                                        if (hasSchedulePage != null)
                                            MicroScheduleBanner.FullScheduleURL = hasSchedulePage.url;
                                    }

                                }

                            }

                            #endregion

                            #region "Show Personalities Promo on Micro-Site"
                            var ppl = listingPage.personalities_promo_list;
                            if (ppl != null && ppl.Count > 0)
                            {
                                ShowMicroSite.PersonalitiesPromoList = ppl;
                                Menu tertiary_menu = listingPage.tertiary_menu;
                                // Tertiary menu items are read fresh from the database here; with
                                // no tertiary menu the list is empty and no hosts link is set.
                                List<MenuItems> menuItems = tertiary_menu != null ? db.GetRelated(MenuItems.Category, tertiary_menu.id).ToMenuItemss() : new List<MenuItems>();
                                foreach (MenuItems menuitem in menuItems)
                                {
                                    // The first item whose headline contains "host" in any case,
                                    // for example "Meet the Hosts", supplies the hosts link.
                                    if (menuitem.display_name_headline.ToLowerInvariant().Contains("host"))
                                    {
                                        ShowMicroSite.ShowHostsURL = menuitem.url;
                                        break;
                                    }
                                }
                            }
                            #endregion

                            #region Latest Articles

                            List<ArticleListing> al = listingPage.listing_set.article_listing;

                            // The micro-site article block and its listing context are set only
                            // when the listing has articles.
                            if (al.Safe().Any())
                            {
                                ShowMicroSite.latestArticles = al;
                                ShowMicroSite.listingPageId = listingPage.id;
                                ShowMicroSite.listingPage = listingPage;
                                ShowMicroSite.websiteid = listingPage.website;
                            }

                            #endregion

                            // totalRowCount sums the TotalRowCount column from the first row of
                            // each stored procedure result.
                            int totalRowCount = 0, COUNT_TOTAL = 0;
                            DataTable dt = new DataTable();

                            List<Video> videos = new List<Video>();
                            List<Video> vids;
                            List<Genre> genres;

                            genres = new List<Genre>();
                            genres = listingPage.genre_list;

                            foreach (Genre genre in genres)
                            {
                                List<SubGenre> subGenres = new List<SubGenre>();
                                // The query depends only on the listing page and website, so every
                                // genre is paired with the same subgenre list; results are cached
                                // until cacheSecondsQuery seconds from now.
                                subGenres = db.GetRelatedItemsWithWebsiteCache(SubGenre.Category, listingPage.id, listingPage.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToSubGenres();

                                foreach (var sub in subGenres)
                                {
                                    // Up to 5 videos per genre/subgenre pair for the current page,
                                    // in the listing's order; 2 genres with 3 subgenres each make
                                    // 6 calls and at most 30 rows before duplicates are dropped.
                                    dt = db.Sproc("[get_videos_by_genre_subgenre_orderby]").Parameter("@genreid", genre.id).Parameter("@subgenreid", sub.id).Parameter("@take", 5).Parameter("@page", page).Parameter("@orderby", listingPage.listing_order).GetTable();
                                    totalRowCount += dt.Rows.Count > 0 ? dt.Rows[0]["TotalRowCount"].ToInt() : 0;

                                    vids = dt.ToVideosPremiumFilter();
                                    List<Video> rvids = new List<Video>();
                                    VideoController vc = new VideoController();
                                    foreach (Video vid in vids)
                                    {
                                        // Duplicates are checked only against videos added by
                                        // earlier calls, because this batch collects in rvids
                                        // until AddRange.
                                        if (videos.Any(c => c.id == vid.id)) { continue; }
                                        else
                                        {
                                            COUNT_TOTAL++;
                                            // Each kept video is reloaded in full by id rather
                                            // than used as built from the table row.
                                            Video v = vc.Get(vid.id);
                                            rvids.Add(v);
                                        }
                                    }
                                    videos.AddRange(rvids);
                                }
                            }
                            if (videos.Count > 0)
                            {
                                // Newest start publish date first, so the most recent video
                                // becomes the video of the day.
                                videos = videos.OrderByDescending(v => v.startpublishdate).ToList<Video>();
                                // The combined row count rides on the video of the day for the
                                // micro-site control.
                                videos[0].total_row_count = totalRowCount;
                                ShowMicroSite.VideoOfTheDay = videos[0];

                                // The list takes up to 4 videos after the first: 3 videos give a
                                // list of 2, 6 give 4, and 2 or fewer leave it unset.
                                if (videos.Count > 2)
                                    ShowMicroSite.VideoList = videos.Skip(1).Take(4).ToList<Video>();

                                VideoPlayerTop.Visible = true;

                                Elsavel.Helper helper = new Elsavel.Helper();
                                // The video ad tag URL comes from the portal homepage first and
                                // falls back to the website itself when that is not set.
                                string ads = helper.getAdTagUrl(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                if (!ads.IsSet()) ads = helper.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
                                string videoPageView = this.Page.AppRelativeVirtualPath;


                                VideoPlayerJSControl.Visible = true;
                                // The JS player starts on the video of the day, with the site's
                                // player, media analytics beacon, ad URL and this page's virtual
                                // path.
                                VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                                VideoPlayerJSControl.videoId = videos[0].id;
                                VideoPlayerJSControl.videoToPlay = videos[0];
                                VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                                VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.RandomSelected;

                                VideoPlayerJSControl.videoAds = ads;
                                VideoPlayerJSControl.pageView = videoPageView;
                                VideoPlayerJSControl.Visible = true;


                                ((dynamic)Master).HasPlayer = true;
                            }

                        }
                    }
                    #endregion

                    #region Javascript & Ad Tags from Microsite
                    string jsstr = "";
                    // jsstr carries the listing's javascript into the header ad setup below, and
                    // is empty otherwise.
                    if (listingPage.javascript != "")
                    {
                        jsstr = listingPage.javascript; //this is just a microsite level adtag for doubleclick
                    }
                    else
                    {
                        jsstr = "";
                    }

                    //ad tags
                    AdTagsDisplay adTagsDisplay = new AdTagsDisplay();
                    // Page-level ad tags replace the website defaults entirely when the listing
                    // has at least one.
                    List<AdTagsDisplay> activeadtags = listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;

                    if (activeadtags.Safe().Any())
                    {
                        foreach (AdTagsDisplay ltd in activeadtags)
                        {
                            // ad_type is compared in lower case, so a tag typed "HeaderScript"
                            // still matches.
                            if (ltd.ad_type.ToLowerInvariant().Equals("headerscript"))
                            {
                                adTagsDisplay = ltd;
                                SetupHeaderAd(adTagsDisplay.adtagDFP, headerscript, adTagsDisplay.id, jsstr, adTagsDisplay.ad_type);
                            }

                            if (ltd.ad_type.ToLowerInvariant().Equals("adpos_top")) { SetupAd(ltd, adpos_top, ltd.id); adpos_top.AdId = ltd.id; }

                            if (ltd.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                            {
                                // Footer ad slots live in the master's FooterPortal; a slot
                                // missing from it is skipped.
                                FooterPortal footerPortal = this.Page.Master.FindControl("FooterPortal") as FooterPortal;
                                AdControl c = (AdControl)footerPortal.FindControl("adpos_bottomA");
                                if (c != null) { SetupAd(ltd, c); c.AdId = ltd.id; }
                            }
                            if (ltd.ad_type.ToLowerInvariant().Equals("adpos_bottomb"))
                            {
                                FooterPortal footerPortal = this.Page.Master.FindControl("FooterPortal") as FooterPortal;
                                AdControl c = (AdControl)footerPortal.FindControl("adpos_bottomB");
                                if (c != null) { SetupAd(ltd, c); c.AdId = ltd.id; }
                            }
                            if (ltd.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                            {
                                FooterPortal footerPortal = this.Page.Master.FindControl("FooterPortal") as FooterPortal;
                                AdControl c = (AdControl)footerPortal.FindControl("adpos_bottom");
                                if (c != null) { SetupAd(ltd, c); c.AdId = ltd.id; }
                            }
                        }
                    }
                    #endregion

                    #region Page Meta Data

                    //meta data
                    metaTags.Template = "/MicroSiteLanding.aspx?listing-id=" + listingID;
                    // Canonical and shared URLs point at the site root, while the template records
                    // this listing's URL.
                    metaTags.CanonicalURL = http_or_https + "://" + website.url;
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = listingPage.meta_description;
                    metaTags.Title = listingPage.meta_title;
                    // The OpenGraph image is the site's og.png under its image folder on the same
                    // host and scheme.
                    metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png"); //OpenGraph
                    metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                    // Keywords are set only when the listing has them, leaving any default
                    // otherwise.
                    if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                    ((dynamic)Master).SiteMetaTags = metaTags;

                    #endregion

                    #region Navigation - Main, Sub, Tertiary

                    MenuService ms = new MenuService();

                    //main
                    ((dynamic)Master).MainNavMenu = website.main_menu;
                    //footer
                    ((dynamic)Master).FooterNavMenu = website.footer_menu;


                    // The main navigation highlights the listing's main menu item.
                    SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

                    //SUB MENU
                    // THERE MAY NOT BE A SUB MENU
                    if (listingPage.sub_menu != null)
                    {
                        // Sub menu items are reloaded from the database before the breadcrumb gets
                        // them.
                        listingPage.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, listingPage.sub_menu.id).ToMenuItemss();
                        List<MenuItems> smple = ms.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id);

                        SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                        SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                    }
                    //TERTIARY MENU
                    if (listingPage.tertiary_menu != null)
                    {
                        listingPage.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, listingPage.tertiary_menu.id).ToMenuItemss();
                        List<MenuItems> mple = ms.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id);

                        // SubActive is null when the listing has no sub menu.
                        TertiaryMenuControl.SubActive = listingPage.sub_menu != null ? listingPage.sub_menu.display_name_headline : null;
                        TertiaryMenuControl.TertActive = listingPage.tertiary_menu.display_name_headline;
                        // The tertiary items loaded just above are replaced by the MenuService
                        // list, which is assigned to both the control and listingPage.
                        TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items = mple;
                        TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                    }

                    if (listingPage.forth_menu != null)
                    {
                        List<MenuItems> fmple = ms.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id);
                    }


                    #endregion

                    #region Footer Controls
                    // Magazine sites turn on the extra magazine promotions in the global magazine
                    // footer when that control is present.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        FooterMagazineGlobal fmgc = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (fmgc != null)
                        {
                            fmgc.ShowOtherMagazines = true;
                            fmgc.ShowSpecialInterestMagazines = true;
                            fmgc.ShowMagIssuePromo = true;
                        }
                    }

                    //always hide stickyfooternet on non-net sites
                    Footer footer = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                    // All four sticky and fixed footer literals are hidden whenever the footer
                    // navigation control is found.
                    if (footer != null)
                    {
                        Literal l = (Literal)Extensions.FindControlInControl("stickyfooternet", footer);
                        if (l != null) l.Visible = false;
                        l = (Literal)Extensions.FindControlInControl("stickyfootermag", footer);
                        if (l != null) l.Visible = false;
                        l = (Literal)Extensions.FindControlInControl("stickyfootermicro", footer);
                        if (l != null) l.Visible = false;

                        l = (Literal)Extensions.FindControlInControl("fixedadfooter", footer);
                        if (l != null) l.Visible = false;
                    }

                    #endregion

                }
            }
        }

        /// <summary>
        /// Builds one schedule tab from a ListingPage: the anchor drops spaces, so "Weekday Lineup"
        /// becomes "#WeekdayLineup".
        /// </summary>
        protected void scheduleTabLinks_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            ListingPage lp = (ListingPage)e.Item.DataItem;
            ((Literal)e.Item.FindControl("tabAnchor")).Text = "#" + lp.link_headline.Replace(" ", "");
            ((Literal)e.Item.FindControl("ScheduleName")).Text = lp.link_headline;
            // Only the first tab gets the active class text, matching the tab shown on load.
            if (e.Item.ItemIndex == 0) ((Literal)e.Item.FindControl("activeTab")).Text = "active";
        }

        /// <summary>
        /// Renders one promo into the promoHTML literal.
        /// </summary>
        protected void PromoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Promo p = (Promo)e.Item.DataItem;

            // The marker, headline, description and time parts are included only when not empty,
            // while the link button paragraph is always written with the promo's URL, target and
            // text.
            string html = @"{0}
                        {1}
                        {2}
                        {3}
                        <p><a href='{4}' target='{5}' class='btn'>{6}</a></p> <!-- promo.url_link_to _item --><!-- promo target --><!-- promo.link_text -->
                        ".Plug(
                (p.marker_text != "" ? "<p>{0}</p>".Plug(p.marker_text) : ""),
                (p.display_name_headline != "" ? "<h3>{0}</h3>".Plug(p.display_name_headline) : ""),
                (p.description != "" ? "<h4>{0}</h4>".Plug(p.description) : ""),
                (p.time_text != "" ? "<p>{0}</p>".Plug(p.time_text) : ""),
                p.url_link_to_item,
                p.url_target,
                p.link_text
            );

            ((Literal)e.Item.FindControl("promoHTML")).Text = html;
        }

        /// <summary>
        /// Empty until OnLoad replaces it with the cached listing for a positive ID.
        /// </summary>
        public ListingPage listingPage = new ListingPage();

    }
}
