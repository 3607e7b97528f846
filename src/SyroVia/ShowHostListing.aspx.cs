/*
 * Renders the host listing for one show, choosing its data source, navigation, layout and ads by
 * the current website's type: network, magazine or portal. OnLoad works in a fixed order. It
 * resolves the show id, sets public caching and may issue a permanent redirect. It then loads the
 * show through ShowsController, fills the meta tags, builds the menus, binds the host repeaters
 * for the active layout and places the ad slots. Any exception other than a thread abort is logged
 * and turned into a 404. RepeaterShowNavMag_ItemCreated marks navigation items whose headline
 * mentions hosts as active.
 */
using Microsoft.CSharp.RuntimeBinder;
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel.Data;
using Elsavel;
using Menu = Elsavel.Data.Menu;

namespace SyroVia
{
    public partial class ShowHostListing : BasePage
    {
  
        /// <summary>
        /// Id of the show being displayed, filled from the route or the query string at the start
        /// of OnLoad; 0 means no id was found.
        /// </summary>
        private int _showID;
        protected int showID
        {
            get { return _showID; }
            set { _showID = value; }
        }

        /// <summary>
        /// The loaded show that drives every later step of OnLoad; it stays null until a controller
        /// call returns it.
        /// </summary>
        private Elsavel.Data.Show _showItem;
        protected Elsavel.Data.Show showItem
        {
            get { return _showItem; }
            set { _showItem = value; }
        }

        public ListingPage listingPage { get; set; }

        public string ShowTitle { get; set; }
        public string SubMenuName { get; set; }
        public string extra_content_css { get; set; }

        /// <summary>
        /// Copied from the base page's show_personalities_listingID on each load.
        /// </summary>
        public int personalsListingID { get; set; }

        public string friendurl { get; set; }
        public string returnurl { get; set; }

        public Helper helper = new Helper();
        public string websiteUrl;
        public string hostItemUrl;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Default return target; the redirect check and the 404 paths below overwrite it.
            returnurl = "/default.aspx";
            // The route value "id" is tried first; if it gives 0, the "show-id" query string is
            // used instead.
            showID = this.Page.RouteData.Values["id"].ToInt(0);
            if (this.showID == 0)
                this.showID = Convert.ToInt32(this.Request.QueryString["show-id"]);
            if (this.showID == 0)
            {
                returnurl = "/default.aspx";
                // This 404 is thrown before the try block, so it is not logged by the handler
                // below.
                throw new HttpException(404, "File Not Found");
            }
            this.personalsListingID = show_personalities_listingID;
            MainNavigationControl.StoryID_To_Use = showID;

            // The response is cacheable by any cache for cacheSeconds, and
            // SetValidUntilExpires(true) makes the output cache ignore client requests to
            // invalidate it.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);
            try
            {


                ShowsController controller = new ShowsController();

                // The first branch matches website_type exactly against "Network"; the later
                // checks lowercase it first.
                if (website.website_type == "Network")
                {
                    if (showItem == null)
                    {
                        // CheckForRedirect decides from the current path and show id; a redirect
                        // happens only when it returns a set URL that differs from the current
                        // path and query.
                        returnurl = this.CheckForRedirect(this.Request.Url.PathAndQuery, this.showID, 0, "", this.websiteID);
                        if (returnurl.IsSet() && returnurl != this.Request.Url.PathAndQuery)
                        {
                            // RedirectPermanent ends the response by raising ThreadAbortException,
                            // which the first catch below rethrows unchanged.
                            Response.RedirectPermanent(returnurl);
                        }
                    }
                    // On a network site the show is looked up scoped to this website's id.
                    this.showItem = controller.GetByID(this.showID, this.websiteID);
                }
                else
                {
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {


                        string schedule_rssfeed_url = "";
                        // Stays 0 when the site's settings group is empty or lacks the
                        // network_website_id key.
                        int network_website_id = 0;
                        GroupSettings retSettings = new GroupSettings();

                        List<GroupSetting> settings = retSettings.GetByGroup(website.settings_key);
                        if(settings.Count > 0)
                        {
                            // The setting key is matched without regard to case. If the group has
                            // settings but none with this key, the id stays 0.
                            int networkwebid = settings.FirstOrDefault(f => f.Key.ToUpper() == "network_website_id".ToUpper())?.Value.ToInt(0) ?? 0;
                            network_website_id = networkwebid;
                        }

                        WebsiteService service = new WebsiteService();
                        // The network website's schedule RSS feed URL is passed along with the
                        // show lookup. If the service returns null or an empty array, the feed URL
                        // stays empty.
                        var webs = service.GetWebsiteById(network_website_id);
                        if (webs != null && webs.Length > 0) schedule_rssfeed_url = webs[0].schedule_rssfeed_url;

                        if (showItem == null)
                        {
                            returnurl = this.CheckForRedirect(this.Request.Url.PathAndQuery, this.showID, 0, "", this.websiteID);
                            if (returnurl.IsSet() && returnurl != this.Request.Url.PathAndQuery)
                            {
                                Response.RedirectPermanent(returnurl);
                            }
                        }
                        // A magazine shows network content, so the show is fetched through the
                        // network website id and its schedule feed, together with this site's id.
                        this.showItem = controller.GetByIDAndNetworkWebsite(this.showID, network_website_id, schedule_rssfeed_url,this.websiteID);

                        // The footer is searched for anywhere in the page; its magazine promos are
                        // switched on only when it exists.
                        var footer = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (footer != null)
                        {
                            footer.ShowOtherMagazines = true;
                            footer.ShowSpecialInterestMagazines = true;
                            footer.ShowMagIssuePromo = true;
                        }

                    }
                    else
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        // On a portal the raw record is read first to learn which website owns the
                        // show. The show is then fetched again through the controller with that
                        // owner's id.
                        showItem = DataTableExtensionsShow.ToShow(db.Get(showID));
                        this.showItem = controller.GetByID(this.showID, showItem.website);
                    }
                }
                // Because this throw is inside the try block, the general catch logs it and throws
                // a fresh 404.
                if (this.showItem == null)
                {
                    returnurl = "/default.aspx";
                    throw new HttpException(404, "File Not Found");
                }
                // Outside portals, the show must belong to the current website. Otherwise the
                // site's 404 redirect path is taken as the return URL and a 404 is thrown.
                if ((this.showItem== null || this.showItem.website != websiteID) && website.website_type.ToLowerInvariant() != "portal")
                {
                    Helper re = new Helper();
                    string re404 = re.GetRedirect404Path();
                    returnurl = re404;
                    throw new HttpException(404, "File Not Found");
                }

                ShowTitle = this.showItem.Title;

                if (this.showItem.Keywords.IsSet())
                    metaTags.Keywords = this.showItem.Keywords;
                // Template carries the show id in place of {0}; for example, show 42 gives
                // "/showhostlisting.aspx?show-id=42".
                metaTags.Template = "/showhostlisting.aspx?show-id={0}".Plug(this.showID);
                // The canonical URL keeps the request's path and query, so each query variant gets
                // its own canonical URL.
                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, this.Request.Url.PathAndQuery);
                metaTags.URL = metaTags.CanonicalURL;
                metaTags.PhotoURL = this.showItem.DetailHeroImageUrl;
                metaTags.Description = this.showItem.MetaDescription;
                // The teaser is blanked when it equals the title ignoring case; for example,
                // "Morning Talk" against "morning talk" gives "". A null teaser or title throws
                // here and ends in a 404.
                metaTags.Teaser = (this.showItem.Teaser.ToLowerInvariant() == this.showItem.Title.ToLowerInvariant()) ? "" : this.showItem.Teaser;
                metaTags.Title = this.showItem.Title;
                metaTags.ContentType = "Host";
                metaTags.StartPublishDate = this.showItem.StartPublishDate.ToString();
                // Only the first genre and first subgenre are used. An empty or null list leaves
                // Category or SubCategory unset.
                var cat = (this.showItem.genre_list != null && this.showItem.genre_list.Count > 0) ? this.showItem.genre_list[0].display_name_headline : "";
                if (cat.IsSet()) metaTags.Category = cat;
                var subcat = (this.showItem.subgenre_list != null && this.showItem.subgenre_list.Count > 0) ? this.showItem.subgenre_list[0].display_name_headline : "";
                if (subcat.IsSet()) metaTags.SubCategory = subcat;

                // Master is dynamic, so the member is bound at run time; a master without
                // SiteMetaTags throws, and that ends in a 404.
                Master.SiteMetaTags = metaTags;

                // This local hides the listingPage property. It is the listing page linked back to
                // this show, used for portal menus and as the second source of ads.
                ListingPage listingPage = DataTableExtensionsListingPage.ToListingPage(db.GetReverseRelated(ListingPage.Category, Show.Category, this.showItem.ID, -1));

                Menu subMenu = controller.GetRelatedSubMenu(this.showID);
                MenuItems mainMenu = controller.GetRelatedMainMenuItems(this.showID);
                // A portal with a linked listing page takes its menus from that page. Every other
                // case, including a portal without one, uses the show's own related menus.
                if (website.website_type.ToLowerInvariant() == "portal" && listingPage != null)
                {

                    listingPage.sub_menu = DataTableExtensionsMenu.ToMenu(db.GetRelated(Menu.Category, listingPage.id, 8));
                    listingPage.tertiary_menu = DataTableExtensionsMenu.ToMenu(db.GetRelated(Menu.Category, listingPage.id, 9));

                    Master.MainNavMenu = website.main_menu;
                    Master.FooterNavMenu = website.footer_menu;
                    SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

                    MenuService serv = new MenuService(); 

                    if (listingPage.sub_menu != null)
                    {
                        // The sub menu's items are loaded before they are handed to the breadcrumb
                        // control below.
                        listingPage.sub_menu.child_menu_items = DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(MenuItems.Category, listingPage.sub_menu.id, -1));

                        var sub_menu_items = serv.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id, -1);

                        SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                        SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                        var mAinMenuItems = DataTableExtensionsMenu.ToMenu(db.Get(mainMenu.id));
                        SubMenuBreadcrumbControl.TertiaryMenu = mAinMenuItems;
                    }
                    if (listingPage.tertiary_menu != null)
                    {
                        listingPage.tertiary_menu.child_menu_items = DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(MenuItems.Category, listingPage.tertiary_menu.id, -1));

                        var tertiary_menu_items = serv.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id, -1);
                        TertiaryMenuControl.SubActive = "Hosts";
                        TertiaryMenuControl.TertActive = "Hosts";
                        // The chained assignment replaces the items loaded just above with the
                        // service's list, and hands that same list to the tertiary control.
                        TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items = tertiary_menu_items;
                        TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                    }
                }
                else
                {
                    // Without a sub menu only the main navigation is set up; either way "Shows" is
                    // marked active.
                    if (subMenu != null)
                    {
                        SetupMainmenuitem(mainMenu, MainNavigationControl);
                        MainNavigationControl.MainActive = "Shows";
                        SetupSubmenu(subMenu, SubMenuControl, null);

                        SubMenuControl.MainActive = "meet the host";
                        // The sub menu control gets the show itself and its id so its links point
                        // at this show.
                        SubMenuControl.show = this.showItem; ;
                        SubMenuControl.StoryID_To_Use = this.showItem.ID;
                    }
                    else
                    {
                        SetupMainmenuitem(mainMenu, MainNavigationControl);
                        MainNavigationControl.MainActive = "Shows";
                    }
                }
                //Show hide tertiary menu and layout changes
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    // The magazine layout hides the network ad panel and header and shows the
                    // magazine header; the host list panels are switched at the end of this
                    // branch.
                    NetworkAdPanel.Visible = false;
                    PageHeader_Network.Visible = false;
                    PageHeader_Mag.Visible = true;

                    MenuService serv = new MenuService();

                    // This runs after the navigation setup above, so for magazines the show's own
                    // main menu item is what the navigation keeps.
                    SetupMainmenuitem(this.showItem.main_menu_item, MainNavigationControl);

                    if (this.showItem.sub_menu != null)
                    {
                        this.showItem.sub_menu.child_menu_items = DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(MenuItems.Category, this.showItem.sub_menu.id, -1));

                        var sub_menu_items = serv.GetMenuItemsListRelatedToContent(this.showItem.sub_menu.id, -1);
                        SubMenuBreadcrumbControl1.SubActive = this.showItem.Title;
                        SubMenuBreadcrumbControl1.SubMenuItems = this.showItem.sub_menu.child_menu_items = sub_menu_items;

                        // The main menu item is reloaded, and if it has a related menu, that
                        // menu's items become its children for the breadcrumb's tertiary list.
                        var mAinMenuItems = DataTableExtensionsMenu.ToMenu(db.Get(this.showItem.main_menu_item.id));
                        Menu mAinMenuTertiary = DataTableExtensionsMenu.ToMenu(db.GetRelated(Menu.Category, mAinMenuItems.id, -1)); ;
                        if (mAinMenuTertiary != null) 
                            mAinMenuItems.child_menu_items = serv.GetMenuItemsListRelatedToContent(mAinMenuTertiary.id, -1);
                        SubMenuBreadcrumbControl1.TertiaryMenu = mAinMenuItems;
                    }
                    if (this.showItem.tertiary_menu != null)
                    {
                        this.showItem.tertiary_menu.child_menu_items = DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(MenuItems.Category, this.showItem.tertiary_menu.id, -1));

                        var tertiary_menu_items = serv.GetMenuItemsListRelatedToContent(this.showItem.tertiary_menu.id, -1);
                        TertiaryMenuControl1.SubActive = this.showItem.Title;
                        TertiaryMenuControl1.TertActive = "Hosts";
                        TertiaryMenuControl1.MenuItems = this.showItem.tertiary_menu.child_menu_items = tertiary_menu_items;
                    }

                    if (this.showItem.fourth_menu != null)
                    {
                        var fourth_menu_items = serv.GetMenuItemsListRelatedToContent(this.showItem.fourth_menu.id, -1);
                    }

                    // Magazine sites bind the show's personalities to the detail repeater.
                    MagazineHostDetailRepeater.DataSource = this.showItem.personality_list;
                    MagazineHostDetailRepeater.DataBind();

                    HostList_Mag.Visible = true;
                    HostList_Network.Visible = false;
                }
                else
                if (website.website_type.ToLowerInvariant() == "network")
                {

                    NetworkAdPanel.Visible = true;
                    PageHeader_Network.Visible = true;
                    PageHeader_Mag.Visible = false;

                    // Network sites bind the same personality list to their own repeater and show
                    // the network host list.
                    PersonalityRepeater.DataSource = this.showItem.personality_list;
                    PersonalityRepeater.DataBind();

                    HostList_Mag.Visible = false;
                    HostList_Network.Visible = true;

                }
                else if (website.website_type.ToLowerInvariant() == "portal")
                {
                    MicroShowMain.Visible = true;
                    MicroShowPersonRepeater.DataSource = this.showItem.personality_list;
                    MicroShowPersonRepeater.DataBind();

                    MicroShowPersonRepeater2.DataSource = this.showItem.personality_list;
                    MicroShowPersonRepeater2.DataBind();

                    PageHeaderMicroSiteShow.Visible = true;
                    getmagazineSection.Visible = true;
                    SubscribeMagazineControl.Visible = false;

                    var feed_url = website.portal_homepage.feed_url;
                    // Only the first ';'-separated part of the portal homepage feed URL is used,
                    // as the feed name.
                    var parts = feed_url.Split(";");
                    if (parts != null && parts.Length > 0)
                    {
                    string feedName = parts[0];

                    List<MagazineFeed> pubFeeds = base.GetPortalMagazinesListingFeed(feedName);

                    // With no magazines in that feed, the subscribe control and its section are
                    // hidden.
                    if (pubFeeds == null || pubFeeds.Count == 0)
                    {
                        SubscribeMagazineControl.Visible = false;
                        getmagazineSection.Visible = false;
                    }
                    else
                    {
                        getmagazineSection.Visible = true;
                        SubscribeMagazineControl.FeedMagazines = pubFeeds;

                        SubscribeMagazineControl.Visible = true;
                        SubscribeMagazineControl.ActionType = "subscribe";
                        SubscribeMagazineControl.cssClass = "caro-item";
                    }
                    }

                    else
                    { 
                        {
                            SubscribeMagazineControl.Visible = false;
                            getmagazineSection.Visible = false;
                        }
                    }
                    Master.MainNavMenu = website.main_menu;
                    Master.FooterNavMenu = website.footer_menu;

                    // The portal branch reloads the main, sub and tertiary menus from the
                    // controller and stores them on the show, replacing any set earlier.
                    this.showItem.main_menu_item = controller.GetRelatedMainMenuItems(this.showItem.ID);
                    SetupMainmenuitem(this.showItem.main_menu_item, MainNavigationControl);
                    MainNavigationControl.MainActive = this.showItem.Title;
                    this.showItem.sub_menu = controller.GetRelatedSubMenu(this.showItem.ID);

                    if (this.showItem.sub_menu != null)
                    {
                        SubMenuBreadcrumbControl.SubActive = this.showItem.Title;
                        SubMenuBreadcrumbControl.SubMenuItems = this.showItem.sub_menu.child_menu_items;
                    }

                    this.showItem.tertiary_menu = controller.GetRelatedTertiaryMenu(this.showItem.ID);

                    if (this.showItem.tertiary_menu != null)
                    {
                        TertiaryMenuControl.MenuItems = this.showItem.tertiary_menu.child_menu_items;
                        if (this.showItem.tertiary_menu != null)
                        {
                            // The label follows the host count; for example, 2 personalities give
                            // "Hosts", while 1 or 0 give "Host". A null personality_list throws
                            // here.
                            if (this.showItem.personality_list.Count > 1)
                                TertiaryMenuControl.SubActive = "Hosts";
                            else
                                TertiaryMenuControl.SubActive = "Host";
                        }
                    }
                    if (this.showItem.personality_list.Count > 1)
                        RightRailHostTitle.Text = "Hosts";
                    else
                        RightRailHostTitle.Text = "Host";

                    // Portals render through the micro-site panels, so the network and magazine
                    // panels are all hidden.
                    NetworkAdPanel.Visible = false;
                    PageHeader_Network.Visible = false;
                    PageHeader_Mag.Visible = false;
                    HostList_Mag.Visible = false;
                    HostList_Network.Visible = false;
                }
                Elsavel.Data.AdTagsDisplay adTag = new Elsavel.Data.AdTagsDisplay();
                string jscript;
                // A null Javascript value is not equal to "", so it passes through to jscript as
                // null.
                if (this.showItem.Javascript != "")
                {
                    jscript = this.showItem.Javascript;
                }
                else
                {
                    jscript = "";
                }

                // Ads are looked up in a fallback chain: the show's own ads first, then the
                // listing page's (unless its cms_name is "FAILED"), then the website defaults.
                var ads = controller.GetRelatedAdTagsDisplay(this.showID);

                if (ads == null || ads.Count == 0)
                {
                    if (listingPage != null && listingPage.cms_name != "FAILED")
                    {
                        ads = DataTableExtensionsAdTagsDisplay.ToAdTagsDisplays(db.GetRelated(AdTagsDisplay.Category, listingPage.id, 0));
                    }
                    if (ads == null || ads.Count == 0)
                    {
                        ads = website.ad_tag_display_defaults;
                    }
                }

                // Ad types are matched ignoring case. When several ads share a type, each is
                // applied in turn, so the last one in the list wins. A null ads list throws here
                // and ends in a 404.
                foreach (var ad in ads)
                {
                    if (ad.ad_type.ToLowerInvariant().Equals("headerscript")) adTag = ad;
                    if (ad.ad_type.ToLowerInvariant().Equals("adpos_righta"))
                    {
                        this.SetupAd(ad, rectangle1);
                        rectangle1.extra_css = "is-fixed";
                    }
                   
                    if (ad.ad_type.ToLowerInvariant().Equals("adpos_top")) this.SetupAd(ad, leaderboard);
                    if (ad.ad_type.ToLowerInvariant().Equals("adpos_bottom")) this.SetupAd(ad, leaderboard2);
                }
                // If no "headerscript" ad was found, the empty AdTagsDisplay created above is
                // passed, together with the show's script.
                SetupHeaderAd(adTag.adtagDFP, headerscript, adTag.id, jscript, adTag.ad_type);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Catching the thread abort first keeps a permanent redirect from being logged and
                // replaced by a 404.
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure, including the 404s thrown inside the try block, is logged
                // and reported as a plain 404.
                log.Exception(ex, ex.Message);
                throw new HttpException(404, "File Not Found");
            }
        }

        /// <summary>
        /// The data item is cast to MenuItems. A headline containing "host" in any case becomes
        /// "active", so "Meet the Hosts" is active and "Schedule" gets an empty class.
        /// </summary>
        protected void RepeaterShowNavMag_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            MenuItems items = (MenuItems)e.Item.DataItem;
            if (items.display_name_headline.ToLowerInvariant().Contains("host"))
            {
                items.css_class = "active";
            }
            else
            {
                items.css_class = "";
            }
        }
    }
}
