/*
 * Renders a microsite's weekly broadcast schedule as an ASP.NET Web Forms page. OnLoad reads two
 * ids, one for the microsite listing and one for the selected schedule, from route data or the
 * query string, and loads both listing pages through the cache helper into the listingPage and
 * schedule_listingPage fields. From the listing page it builds the schedule tabs, ads, meta tags,
 * menus and footer settings. From the schedule page it takes the day navigation and episodes.
 * PopulateEpisodes reads schedule_listingPage, so it runs only after that field is loaded and
 * checked, and EpisodesRepeater_ItemDataBound fills each bound episode's image from its related
 * show.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Menu = Elsavel.Data.Menu;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Security;
using Elsavel;
using Elsavel.Data;
using SyroVia.Controls;
using System.Collections.Generic;
using System.ServiceModel.Syndication;
using SyroVia.Web;

namespace SyroVia
{
    /// <summary>
    /// Microsite Listing page
    /// </summary>
    public partial class MicroSiteSchedule : BasePage
    {
        /// <summary>
        /// Members set through this dynamic property are resolved only at run time, so a misspelled
        /// member fails when the page runs rather than when it compiles.
        /// </summary>
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        #region ----- Public Member Variables  -----  
        /// <summary>
        /// Holds the microsite listing, whose child listing pages become the schedule tabs.
        /// schedule_listingPage holds the selected schedule, whose story and related episodes fill
        /// the day lists.
        /// </summary>
        public ListingPage listingPage = new ListingPage();
        public ListingPage schedule_listingPage = new ListingPage();
        protected string PageTitle;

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

        protected int listingID;
        protected int start;
        protected int take;
        protected int page;
        protected int scheduleLP_ID;
        public string extra_content_css;
        public string leaderboardAd;
        /// <summary>
        /// The seven base names are filled in PopulateEpisodes as the schedule's link_headline with
        /// spaces removed, lowercased, plus a day suffix: "Prime Time" gives "primetimemon" through
        /// "primetimesun".
        /// </summary>
        public string scheduleBaseName1;
        public string scheduleBaseName2;
        public string scheduleBaseName3;
        public string scheduleBaseName4;
        public string scheduleBaseName5;
        public string scheduleBaseName6;
        public string scheduleBaseName7;

        /// <summary>
        /// Built from the listing website's display_name_headline with spaces turned to hyphens and
        /// lowercased, so "My Site" becomes "my-site", the first path segment of every tab URL.
        /// </summary>
        public string listingWebsiteName;

        protected Web.EpisodeController ec;

        #endregion

        #region ----- Controls  -----
        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;

        protected global::System.Web.UI.WebControls.Literal StoryLiteral;
        protected global::System.Web.UI.WebControls.Literal dayNav;
        protected HtmlGenericControl NoSchedule;
        protected global::System.Web.UI.WebControls.Repeater EpisodesRepeaterMonday;
        protected global::System.Web.UI.WebControls.Repeater EpisodesRepeaterTuesday;
        protected global::System.Web.UI.WebControls.Repeater EpisodesRepeaterWednesday;
        protected global::System.Web.UI.WebControls.Repeater EpisodesRepeaterThursday;
        protected global::System.Web.UI.WebControls.Repeater EpisodesRepeaterFriday;
        protected global::System.Web.UI.WebControls.Repeater EpisodesRepeaterSaturday;
        protected global::System.Web.UI.WebControls.Repeater EpisodesRepeaterSunday;

        #endregion  -----
        public string Story
        {
            get;
            set;
        }

        public Promo promo
        {
            get;
            set;
        }
        public Menu subNav
        {
            get;
            set;
        }

        #region ----- Event Handlers -----

        /// <summary>
        /// Event Handler for Load.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                take = listingPageTake;
                // SetValidUntilExpires(true) makes the output cache ignore client Cache-Control
                // headers that would invalidate it, so the response stays cached for cacheSeconds.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetValidUntilExpires(true);

                // The route value wins, and the listing-id query value is tried only when the
                // route yields 0. Response.Redirect with one argument ends the request by throwing
                // ThreadAbortException, which the outer catch logs before it propagates.
                listingID = this.Page.RouteData.Values["id"].ToInt();
                if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt();
                if (listingID == 0) Response.Redirect("/default.aspx");

                // The schedule id follows the same order, route value schedule-id then query value
                // sch_listing-id, and the page is redirected home when both yield 0.
                scheduleLP_ID = this.Page.RouteData.Values["schedule-id"].ToInt();
                if (scheduleLP_ID == 0) scheduleLP_ID = Request.QueryString["sch_listing-id"].ToInt();
                if (scheduleLP_ID == 0) Response.Redirect("/default.aspx");

                // The page number comes from the query string, with 1 passed to ToInt as the
                // fallback.
                page = Request.QueryString["page"].ToInt(1);

                ((SiteMaster)this.Master).MainNavMenu = website.main_menu;
                ((SiteMaster)this.Master).FooterNavMenu = website.footer_menu;

                // The navigation control gets the site menu and treats the listing id as the
                // current story.
                MainNavigationControl.MainMenu = website.main_menu;
                MainNavigationControl.StoryID_To_Use = listingID;

                take = 999;

                // The listing key includes the take size and the schedule key does not. With
                // cacheKey "k", page 1, take 20, listing 12 and schedule 34, the keys are
                // "k/listing/12/1/20" and "k/listing/34/1".
                var listingPageCacheKey = cacheKey + "/listing/" + listingID + "/" + page + "/" + listingPageTake;
                var schedulelistingPageCacheKey = cacheKey + "/listing/" + scheduleLP_ID + "/" + page;

                // A failure in either load is logged and the page continues with whatever the
                // fields hold. If the first load throws, the schedule load is not attempted.
                try
                {
                    listingPage = GetListingPageFromCache(listingPageCacheKey, listingID, page, listingPageTake, "", 0);
                    schedule_listingPage = GetListingPageFromCache(schedulelistingPageCacheKey, scheduleLP_ID, page, listingPageTake, "", 0);

                }
                catch (Exception er)
                {
                    log.Exception(er, er.Message);
                }

                // A cms_name of "FAILED" marks an unsuccessful load. In that case all of the setup
                // below is skipped and the page renders with its controls left at their markup
                // defaults.
                if (listingPage != null && listingPage.cms_name != "FAILED")
                {
                    Website web = db.Get(listingPage.website).ToWebsite();
                    listingWebsiteName = web.display_name_headline.Replace(" ", "-").ToLower();

                    string strClass = "";
                    if (listingPage.listing_page_list != null)
                    {
                        // Each child listing page becomes one tab, such as
                        // "/micro/my-site/schedule/12/34". The href and onclick both use the URL,
                        // and only the tab whose id equals scheduleLP_ID gets the class "active".
                        foreach (ListingPage ls in listingPage.listing_page_list)
                        {
                            if (ls.id == scheduleLP_ID) strClass = "active";
                            else strClass = "";

                            string url = "/micro/{0}/schedule/{1}/{2}".Plug(listingWebsiteName, listingID, ls.id);
                            // display_name_headline is HTML-encoded before it is written.
                            StoryLiteral.Text += "<li><a href='{0}' class='{1}' onclick=\"window.location.href='{0}'\">{2}</a></li>".Plug(url, strClass, HttpUtility.HtmlEncode(ls.display_name_headline));


                        }
                    }

                    // The listing page's own ad tags are used when it has at least one, otherwise
                    // the site defaults are used.
                    List<AdTagsDisplay> tagList = (listingPage.ad_tag_list != null) && (listingPage.ad_tag_list.Count > 0) ? listingPage.ad_tag_list : website.ad_tag_display_defaults;
                    if (tagList != null && tagList.Count > 0)
                    {
                        foreach (AdTagsDisplay ad in tagList)
                        {
                            // Ad types are compared case-insensitively. When several tags share a
                            // type, each one is set up in turn, and AdId ends as the id of the
                            // last match.
                            if (ad.ad_type.ToLowerInvariant().Equals("headerscript"))
                            {
                                SetupHeaderAd(ad.adtagDFP, headerscript, ad.id, "", ad.ad_type);
                                headerscript.AdId = ad.id;
                            }
                            if (ad.ad_type.ToLowerInvariant().Equals("adpos_top"))
                            {
                                SetupAd(ad, adpos_top, ad.id);
                                adpos_top.AdId = ad.id;
                            }
                        }
                    }

                    // When the schedule page failed to load, the NoSchedule element is shown, and
                    // the ads from the first pass stay in place.
                    if (schedule_listingPage != null && schedule_listingPage.cms_name != "FAILED")
                    {
                        // A Literal in its default mode writes this story text as it is, without
                        // encoding.
                        dayNav.Text = schedule_listingPage.story;
                        // This call must come after the check above, because PopulateEpisodes
                        // dereferences schedule_listingPage directly.
                        PopulateEpisodes();

                        // This second pass repeats the ad setup with a different precedence: the
                        // listing page's tags, then the schedule page's tags, then the site
                        // defaults. Because it runs after the first pass, its header and top ads
                        // are the ones that remain. A null tag list is skipped like an empty one.
                        List<AdTagsDisplay> tagList1 = (listingPage.ad_tag_list != null && listingPage.ad_tag_list.Count > 0) ? listingPage.ad_tag_list
                                                                               : (schedule_listingPage.ad_tag_list != null && schedule_listingPage.ad_tag_list.Count > 0) ? schedule_listingPage.ad_tag_list
                                                                               : website.ad_tag_display_defaults;
                        if (tagList1 != null && tagList1.Count > 0)
                        {
                            foreach (AdTagsDisplay ad in tagList1)
                            {
                                if (ad.ad_type.ToLowerInvariant().Equals("headerscript"))
                                {
                                    SetupHeaderAd(ad.adtagDFP, headerscript, ad.id, "", ad.ad_type);
                                    headerscript.AdId = ad.id;
                                }
                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                {
                                    SetupAd(ad, adpos_top, ad.id);
                                    adpos_top.AdId = ad.id;
                                }
                            }
                        }
                    }
                    else
                        NoSchedule.Visible = true;
                    // Meta tags describe the microsite listing, not the schedule. The canonical
                    // URL and URL both point at the site root.
                    metaTags.Template = "/MicroSiteSchedule.aspx?listing-id=" + listingID;

                    metaTags.CanonicalURL = http_or_https + "://" + website.url;
                    metaTags.URL = metaTags.CanonicalURL;

                    metaTags.Description = listingPage.meta_description;

                    metaTags.Title = listingPage.meta_title;

                    // The share image is the og.png icon under the site's image path, on the same
                    // scheme as the canonical URL.
                    metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                    metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                    // Keywords are assigned only when the listing page has them set.
                    if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;



                    // These assignments go through the dynamic Master, and the two menu lines
                    // repeat the typed assignments made near the start of OnLoad.
                    this.Master.SiteMetaTags = metaTags;
                    this.Master.MainNavMenu = website.main_menu;
                    this.Master.FooterNavMenu = website.footer_menu;


                    // Marks the listing page's main menu item in the navigation control.
                    SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

                    MenuService ms = new MenuService();

                    //SEt up submenu
                    if (listingPage.sub_menu != null)
                    {
                        // The sub menu's children are loaded from its related menu items before
                        // the breadcrumb control receives them.
                        listingPage.sub_menu.child_menu_items = db.GetRelated(Elsavel.Data.MenuItems.Category, listingPage.sub_menu.id, -1).ToMenuItemss();

                        List<MenuItems> sublist = ms.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id, -1);
                        SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                        SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;

                    }

                    //Set up tertiary menu

                    if (listingPage.tertiary_menu != null)
                    {
                        // The tertiary menu's children are first loaded from the db, then replaced
                        // at the chained assignment below by the MenuService list. That list ends
                        // up in both child_menu_items and the control.
                        listingPage.tertiary_menu.child_menu_items = db.GetRelated(Elsavel.Data.MenuItems.Category, listingPage.tertiary_menu.id, -1).ToMenuItemss();
                        List<MenuItems> tertiary = ms.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id, -1);
                        // The tertiary menu's active sub entry reads listingPage.sub_menu when
                        // one exists.
                        if (listingPage.sub_menu != null) TertiaryMenuControl.SubActive = listingPage.sub_menu.display_name_headline;
                        TertiaryMenuControl.TertActive = listingPage.tertiary_menu.display_name_headline;
                        TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items = tertiary;
                        // SubMenu is null when the listing page has no sub menu.
                        TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                    }
                    //Set up forth menu

                    if (listingPage.forth_menu != null)
                    {
                        List<MenuItems> forth = ms.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id, -1);

                    }


                    // Magazine-type sites turn on three footer sections. FindControlInControl
                    // returns null when the control is absent, so the page still works without
                    // that footer.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        FooterMagazineGlobal footer = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (footer != null)
                        {
                            footer.ShowOtherMagazines = true;
                            footer.ShowSpecialInterestMagazines = true;
                            footer.ShowMagIssuePromo = true;
                        }
                    }


                    // In the footer navigation, the three sticky footers are hidden and the fixed
                    // ad footer is shown, and each lookup is null-checked on its own.
                    Footer footernav = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                    if (footernav != null)
                    {
                        Literal stickyfooter = (Literal)Extensions.FindControlInControl("stickyfooternet", footernav);
                        if (stickyfooter != null) stickyfooter.Visible = false;
                        stickyfooter = (Literal)Extensions.FindControlInControl("stickyfootermag", footernav);
                        if (stickyfooter != null) stickyfooter.Visible = false;
                        stickyfooter = (Literal)Extensions.FindControlInControl("stickyfootermicro", footernav);
                        if (stickyfooter != null) stickyfooter.Visible = false;
                        stickyfooter = (Literal)Extensions.FindControlInControl("fixedadfooter", footernav);
                        if (stickyfooter != null) stickyfooter.Visible = true;
                    }
                }


            }
            catch (Exception ex)
            {
                // Errors outside the inner cache try are logged and then rethrown, so the request
                // still fails.
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Fills the seven day repeaters from the schedule page's related episodes. Episodes are
        /// read from the cache key "listing/episodelist/{id}" first, and the db is queried when the
        /// cache holds nothing or an empty list. The list is sorted by full air date and time and
        /// then split by DayOfWeek, so a Monday 20:00 episode on an earlier date is listed before a
        /// Monday 08:00 episode on a later date.
        /// </summary>
        protected void PopulateEpisodes()
        {
            scheduleBaseName1 = schedule_listingPage.link_headline.Replace(" ", "").ToLower() + "mon";
            scheduleBaseName2 = schedule_listingPage.link_headline.Replace(" ", "").ToLower() + "tue";
            scheduleBaseName3 = schedule_listingPage.link_headline.Replace(" ", "").ToLower() + "wed";
            scheduleBaseName4 = schedule_listingPage.link_headline.Replace(" ", "").ToLower() + "thu";
            scheduleBaseName5 = schedule_listingPage.link_headline.Replace(" ", "").ToLower() + "fri";
            scheduleBaseName6 = schedule_listingPage.link_headline.Replace(" ", "").ToLower() + "sat";
            scheduleBaseName7 = schedule_listingPage.link_headline.Replace(" ", "").ToLower() + "sun";
            List<Episode> eps = new List<Episode>();
            var episodeCacheKey = "listing/episodelist/" + schedule_listingPage.id;
            eps = (List<Episode>)cache.Get(episodeCacheKey);
            // fromCache is computed before the db fallback, so only a list loaded from the db is
            // written back. A cached list is not re-set, and its expiry is not extended.
            bool fromCache = eps != null && eps.Count > 0;
            if (eps == null || eps.Count == 0)
                eps = db.GetRelated(Episode.Category, schedule_listingPage.id, -1).ToEpisodes();

            if (eps != null && eps.Count > 0)
            {
                try
                {
                    // Only the first episode is checked for the "FAILED" marker. A passing list is
                    // cached for 1200 seconds, which is 20 minutes.
                    if (eps[0].cms_name != "FAILED")
                    {
                        if (!fromCache) cache.Set(episodeCacheKey, eps, DateTime.UtcNow.AddSeconds(1200));
                        //order by datestarttime
                        var sortedEpisodes = eps.OrderBy(d => d.airdatestarttime).ToList();
                        var eps_sun = sortedEpisodes.Where(x => x.airdatestarttime.DayOfWeek == DayOfWeek.Sunday).ToList();
                        EpisodesRepeaterSunday.DataSource = eps_sun;
                        EpisodesRepeaterSunday.DataBind();

                        var eps_mon = sortedEpisodes.Where(x => x.airdatestarttime.DayOfWeek == DayOfWeek.Monday).ToList();
                        EpisodesRepeaterMonday.DataSource = eps_mon;
                        EpisodesRepeaterMonday.DataBind();

                        var eps_tue = sortedEpisodes.Where(x => x.airdatestarttime.DayOfWeek == DayOfWeek.Tuesday).ToList();
                        EpisodesRepeaterTuesday.DataSource = eps_tue;
                        EpisodesRepeaterTuesday.DataBind();

                        var eps_wed = sortedEpisodes.Where(x => x.airdatestarttime.DayOfWeek == DayOfWeek.Wednesday).ToList();
                        EpisodesRepeaterWednesday.DataSource = eps_wed;
                        EpisodesRepeaterWednesday.DataBind();

                        var eps_thu = sortedEpisodes.Where(x => x.airdatestarttime.DayOfWeek == DayOfWeek.Thursday).ToList();
                        EpisodesRepeaterThursday.DataSource = eps_thu;
                        EpisodesRepeaterThursday.DataBind();

                        var eps_fri = sortedEpisodes.Where(x => x.airdatestarttime.DayOfWeek == DayOfWeek.Friday).ToList();
                        EpisodesRepeaterFriday.DataSource = eps_fri;
                        EpisodesRepeaterFriday.DataBind();

                        var eps_sat = sortedEpisodes.Where(x => x.airdatestarttime.DayOfWeek == DayOfWeek.Saturday).ToList();
                        EpisodesRepeaterSaturday.DataSource = eps_sat;
                        EpisodesRepeaterSaturday.DataBind();
                    }

                }
                catch (Exception ex)
                {
                    // An error during sorting or binding is logged and not rethrown. Repeaters not
                    // yet bound at that point stay empty.
                    log.Exception(ex, ex.Message);
                }
            }
        }
        /// <summary>
        /// Runs once per bound episode and makes one db lookup for the related Show each time. Each
        /// item template must contain a Literal with id episodePhoto. When the show has an image
        /// URL, the Literal gets an img tag with the episode name encoded as alt and title,
        /// otherwise it is emptied. When no show is found, the Literal is left untouched.
        /// </summary>
        protected void EpisodesRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Episode dataItem = (Episode)e.Item.DataItem;


            Show s = db.GetRelated(Show.Category, dataItem.id, -1).ToShow();
            if (s != null)
            {
                //Show the show large image, not the episode logo
                if (s.ListingImageUrl != null && s.ListingImageUrl != "")
                    ((Literal)e.Item.FindControl("episodePhoto")).Text = "<img src='{0}' alt='{1}' title='{1}' />".Plug(s.ListingImageUrl, HttpUtility.HtmlEncode(dataItem.display_name_headline));
                else
                    ((Literal)e.Item.FindControl("episodePhoto")).Text = "";
            }

        }



        #endregion

    }
}
