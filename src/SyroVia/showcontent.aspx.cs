/*
 * Renders one content page of a show as a cacheable page and answers with a 404 when the show or
 * page cannot be resolved. OnLoad runs only on the first request. It reads the show id, checks for
 * a redirect, and loads the show. A network site loads the show directly by site; other sites
 * first look up a network website id and its schedule feed URL. It then picks the content page,
 * fills the meta tags, sets up the menus and ads for the site type, and copies the display text
 * into public properties. RepeaterShowNavMag_ItemCreated later uses the contentItem chosen in
 * OnLoad to mark the matching menu entry as active.
 */
using log4net;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using log4net;
using log4net.Config;
using Google.Apis.Json;
using SyroVia.Web;
using SyroVia.Controls;
using static SyroVia.Web.WebsiteService;
using static SyroVia.Web.MenuService;

namespace SyroVia
{
    public partial class ShowContent : BasePage
    {
        /// <summary>
        /// Taken from the "id" route value, or from the "show-id" query string when the route gives
        /// 0. A result of 0 ends the request with a 404.
        /// </summary>
        protected int showID { get; set; }

        /// <summary>
        /// Taken from the "content-id" route value or query string. When it is 0, the show's first
        /// content page is used and this value stays 0.
        /// </summary>
        protected int contentID { get; set; }

        public Elsavel.Data.Show showItem { get; set; }

        /// <summary>
        /// The content page being shown. If it is still null after the lookup, the request ends
        /// with a 404, and RepeaterShowNavMag_ItemCreated reads it.
        /// </summary>
        public Elsavel.Data.ContentPage contentItem { get; set; }

        public string extra_content_css { get; set; }

        public string Story { get; set; }

        public string ContentTitle { get; set; }

        public string ShowTitle { get; set; }

        public string Teaser { get; set; }

        /// <summary>
        /// Holds "/default.aspx" or whatever CheckForRedirect returned, so it is overwritten as the
        /// load goes on.
        /// </summary>
        public string returnurl { get; set; }
        
        protected override void OnLoad(EventArgs e)
        {

            // A postback skips the whole load, including base.OnLoad, so nothing below runs again
            // on postback.
            if (!Page.IsPostBack)
            {

                base.OnLoad(e);

                // Set before the ids are read so it has a value even when the 404 below is thrown.
                returnurl = "/default.aspx";
                ///normally a 404 error is raised because nothing is passed in.
                ///so setting the returnurl to default.aspx isn't needed.
                showID = this.Page.RouteData.Values["id"].ToInt(0);
                

                if (showID == 0)
                    showID = System.Convert.ToInt32(Request.QueryString["show-id"]);
                    
                if (showID == 0)
                {
                    returnurl = "/default.aspx";
                    throw new HttpException(404, "File Not Found");
                }

                // Public caching lets the response be stored for cacheSeconds.
                // SetValidUntilExpires(true) makes ASP.NET ignore client cache-control headers
                // until the expiry passes.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                try
                {
                    var objShows = new SyroVia.Web.ShowsController();
                    // determine if this is the new network site, if so when querying for shows, don't include the network_website_id
                    // because the shows will be in the network site IDs and we need to make sure the id refers to the show itself and not networkwebsiteid from the OSGglobal

                    if (website.website_type == "Network")
                    {

                        if (showItem == null)
                        {
                            // Shows found under an old URL can have a stored redirect. The check
                            // against the current path and query keeps the page from redirecting
                            // to itself, and this branch issues a temporary redirect.
                            returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", websiteID);
                            if ((returnurl.IsSet()) && (returnurl != Request.Url.PathAndQuery))
                            {
                                Response.Redirect(returnurl);
                            }
                        }

                        // On a network site the id refers to the show itself, so the show is
                        // looked up only by show id and site id.
                        showItem = objShows.GetByID(showID, websiteID);

                    }
                    else
                    {
                        // attempt to find the case where they access the show w/ network_website_id
                        string NetworkWebsiteID_Rssfeedurl = "";
                        int NetworkWebsiteID = 0;
                  // faster implementation
                        GroupSettings settingsController = new GroupSettings();
                        // The group settings of this site are searched for a "network_website_id"
                        // key, with case ignored, to find the network site the show may belong to.
                        List<GroupSetting> settings = settingsController.GetByGroup(website.settings_key);

                        if (settings.Count > 0)
                        {
                            // A missing "network_website_id" key makes FirstOrDefault return null,
                            // and the id then stays 0.
                            NetworkWebsiteID = settings.Where(f => f.Key.ToUpper() == "network_website_id".ToUpper()).FirstOrDefault()?.Value.ToInt(0) ?? 0;
                        }

                        WebsiteService webservice = new WebsiteService();
                        // If no setting was found, this asks for website 0. A null or empty result
                        // leaves the feed URL as "".
                        var rows = webservice.GetWebsiteById(NetworkWebsiteID);

                        if ((rows != null) && (rows.Length > 0))
                            NetworkWebsiteID_Rssfeedurl = rows[0].schedule_rssfeed_url;

                        if (showItem == null)
                        {
                            // Same redirect check as in the network branch, but this one sends a
                            // permanent (301) redirect.
                            returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", websiteID);
                            if ((returnurl.IsSet()) && (returnurl != Request.Url.PathAndQuery))
                            {
                                Response.RedirectPermanent(returnurl);
                            }
                        }

                        // Passes the network id and its schedule feed URL so a show id given in
                        // the network site's numbering can still be resolved for this site.
                        showItem = objShows.GetByIDAndNetworkWebsite(showID, NetworkWebsiteID, NetworkWebsiteID_Rssfeedurl, websiteID);
                    }

                    contentID = this.Page.RouteData.Values["content-id"].ToInt(0);

                    if (contentID == 0)
                        contentID = System.Convert.ToInt32(Request.QueryString["content-id"]);

                    if (contentID == 0)
                    {
                        // With no content id, the first entry of the show's content list becomes
                        // the page. An empty list leaves contentItem null, which leads to the 404
                        // below.
                        List<ContentPage> showContentItems = showItem.content_list;
                        if (showContentItems.Count > 0)
                            contentItem = showItem.content_list[0];
                    }
                    else
                    {
                        var controller = new ContentPageController();
                        // An explicit content id is loaded on its own, with no check that it
                        // belongs to this show.
                        contentItem = controller.GetFull(contentID);
                    }

                    if ((showItem == null) || (contentItem == null))
                    {
                        returnurl = "/default.aspx";
                        // This HttpException is caught by the general catch below, logged, and
                        // thrown again as a 404.
                        throw new HttpException(404, "File Not Found");
                    }
                    
                    if (showItem.Keywords.IsSet())
                        metaTags.Keywords = showItem.Keywords;

                    
                    // Uses contentID as it stands, so a defaulted first page yields content-id 0
                    // in the template.
                    metaTags.Template = "/showcontent.aspx?show-id={0}&content-id={1}".Plug(showID, contentID);
                    // The scheme is prepended to the formatted host and path. The canonical URL is
                    // therefore the request's own path and query on the site's configured host.
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.PhotoURL = showItem.DetailHeroImageUrl;
                    metaTags.Description = showItem.MetaDescription;
                    // The teaser is blanked when it only repeats the title, ignoring case: a
                    // teaser "morning show" with the title "Morning Show" gives "".
                    metaTags.Teaser = (showItem.Teaser.ToLowerInvariant() == showItem.Title.ToLowerInvariant()) ? "" : showItem.Teaser;
                    metaTags.Title = showItem.Title;
                    metaTags.StartPublishDate = showItem.StartPublishDate.ToString();
                    metaTags.ContentType = "Show";

                    // verify category is set, otherwise pass empty
                    var Category = ((showItem.genre_list == null) || (showItem.genre_list.Count <= 0)) ? "" : showItem.genre_list[0].display_name_headline;
                    // Only the first genre's headline is used, and the category is left unset when
                    // the list is null or empty.
                    if (Category.IsSet()) metaTags.Category = Category;

                    var SubCategory = ((showItem.subgenre_list == null) || (showItem.subgenre_list.Count <= 0)) ? "" : showItem.subgenre_list[0].display_name_headline;
                    if (SubCategory.IsSet()) metaTags.SubCategory = SubCategory;

                    ((dynamic)Master).SiteMetaTags = metaTags;

                    // Tells the main navigation which show the page belongs to.
                    MainNavigationControl.StoryID_To_Use = showID;

                    // "ShowMenu"
                    Elsavel.Data.Menu relatedSubMenu = objShows.GetRelatedSubMenu(showID);
                    Elsavel.Data.MenuItems relatedMainMenuItem = objShows.GetRelatedMainMenuItems(showID);

                    if (relatedSubMenu != null)
                    {
                        // The related main menu item is set up in both branches. The sub menu is
                        // configured only when the show has one.
                        this.SetupMainmenuitem(relatedMainMenuItem, MainNavigationControl);

                        MainNavigationControl.MainActive = "Shows";

                        this.SetupSubmenu(relatedSubMenu, SubMenuControl, null);
                        // Stored in lower case. RepeaterShowNavMag_ItemCreated compares menu
                        // headlines with the same lowercased link headline.
                        SubMenuControl.MainActive = contentItem.link_headline.ToLowerInvariant();
                        SubMenuControl.StoryID_To_Use = contentID;
                        SubMenuControl.show = showItem;

                        
                        SubMenuControl.StoryID_To_Use = showItem.ID;
                    }
                    else
                    {
                        this.SetupMainmenuitem(relatedMainMenuItem, MainNavigationControl);

                        MainNavigationControl.MainActive = "Shows";
                    }

                    // Matched case-insensitively here, while the earlier "Network" check compares
                    // with exact case.
                    if (this.website.website_type.ToLowerInvariant() == "magazine")
                    {
                        // A magazine site shows the magazine header and content area and hides the
                        // network ones. Site types other than magazine and network keep the
                        // visibility set in the markup.
                        PageHeader_Network.Visible = false;
                        PageHeader_Mag.Visible = true;
                        ContentArea_Network.Visible = false;
                        ContentArea_Mag.Visible = true;

                        #region Menuing
                        MenuService menuService = new MenuService();

                        // Sets up the main navigation again, this time from the show's own main
                        // menu item, after the related item was set up above.
                        this.SetupMainmenuitem(showItem.main_menu_item, MainNavigationControl);


                        //add submenu if exists
                        if (contentItem.sub_menu != null)
                        {
                            // The sub menu comes from the content page when it has one. Otherwise
                            // it comes from the show.
                            contentItem.sub_menu.child_menu_items = Elsavel.Data.DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(Elsavel.Data.MenuItems.Category, contentItem.sub_menu.id, -1));

                            var subMenuChildMenuItems  = menuService.GetMenuItemsListRelatedToContent(contentItem.sub_menu.id, -1);

                            SubMenuBreadcrumbControl.SubActive = contentItem.sub_menu.display_name_headline;
                            SubMenuBreadcrumbControl.SubMenuItems = contentItem.sub_menu.child_menu_items = subMenuChildMenuItems;

                           // Loads the content page's main menu item as a menu. If a tertiary menu
                           // is related to it, that menu's items become its children before it is
                           // handed to the breadcrumb.
                           var menusChildMenuItems = Elsavel.Data.DataTableExtensionsMenu.ToMenu(db.Get(contentItem.main_menu_item.id));

                            Elsavel.Data.Menu tertMenu = Elsavel.Data.DataTableExtensionsMenu.ToMenu(db.GetRelated(Elsavel.Data.Menu.Category, menusChildMenuItems.id, -1));
                            
                            if (tertMenu != null)
                                menusChildMenuItems.child_menu_items = menuService.GetMenuItemsListRelatedToContent(tertMenu.id, -1);

                            SubMenuBreadcrumbControl.TertiaryMenu = menusChildMenuItems;
                        }
                        else if (showItem.sub_menu != null)
                        {
                            showItem.sub_menu.child_menu_items = Elsavel.Data.DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(Elsavel.Data.MenuItems.Category, showItem.sub_menu.id, -1));

                            var subMenuListOfItems = menuService.GetMenuItemsListRelatedToContent(showItem.sub_menu.id, -1);

                            SubMenuBreadcrumbControl.SubActive = showItem.sub_menu.display_name_headline;
                            SubMenuBreadcrumbControl.SubMenuItems = showItem.sub_menu.child_menu_items = subMenuListOfItems;

                            // In the show-level branch, the breadcrumb's tertiary menu is built
                            // from the related main menu item looked up earlier instead of the
                            // content page's.
                            Elsavel.Data.Menu subMainMenuItem = Elsavel.Data.DataTableExtensionsMenu.ToMenu(db.Get(relatedMainMenuItem.id));

                            Elsavel.Data.Menu tertMenu = Elsavel.Data.DataTableExtensionsMenu.ToMenu(db.GetRelated(Elsavel.Data.Menu.Category, subMainMenuItem.id, -1));

                            if (tertMenu != null)
                                subMainMenuItem.child_menu_items = menuService.GetMenuItemsListRelatedToContent(tertMenu.id, -1);

                            SubMenuBreadcrumbControl.TertiaryMenu = subMainMenuItem;
                        }

                        // The tertiary menu also prefers the content page's own menu over the
                        // show's. In both cases the show title and the content headline mark the
                        // active entries.
                        if (contentItem.tertiary_menu != null)
                        {
                            contentItem.tertiary_menu.child_menu_items = Elsavel.Data.DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(Elsavel.Data.MenuItems.Category, contentItem.tertiary_menu.id, -1));

                            var tertiaryMenuChildMenuItems = menuService.GetMenuItemsListRelatedToContent(contentItem.tertiary_menu.id, -1);

                            TertiaryMenuControl.SubActive = showItem.Title;
                            TertiaryMenuControl.TertActive = contentItem.display_name_headline;
                            TertiaryMenuControl.MenuItems = contentItem.tertiary_menu.child_menu_items = tertiaryMenuChildMenuItems;
                        }
                        else if (showItem.tertiary_menu != null)
                        {
                            showItem.tertiary_menu.child_menu_items = Elsavel.Data.DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(Elsavel.Data.MenuItems.Category, showItem.tertiary_menu.id, -1));

                            var tertiaryMenuItems = menuService.GetMenuItemsListRelatedToContent(showItem.tertiary_menu.id, -1);

                            TertiaryMenuControl.SubActive = showItem.Title;
                            TertiaryMenuControl.TertActive = contentItem.display_name_headline;
                            TertiaryMenuControl.MenuItems = showItem.tertiary_menu.child_menu_items = tertiaryMenuItems;
                        }
                        #endregion

                        if (showItem.fourth_menu != null)
                        {
                            List<MenuItems> items = menuService.GetMenuItemsListRelatedToContent(showItem.fourth_menu.id, -1);
                        }
                    }
                    else if (this.website.website_type.ToLowerInvariant() == "network")
                    {
                        PageHeader_Network.Visible = true;
                        PageHeader_Mag.Visible = false;
                        ContentArea_Network.Visible = true;
                        ContentArea_Mag.Visible = false;
                    }

                    // advertising
                    Elsavel.Data.AdTagsDisplay headerAdTagDisplay = new Elsavel.Data.AdTagsDisplay(); // Add a variable to store the header ad tag display information
                    // Ends up as the show's Javascript when it is not "", and as "" otherwise, and
                    // is passed to SetupHeaderAd below.
                    string headerScript = ""; // Start off with an empty string in the Godaddy version of the ad script
                                              // in hopes that if there is an ad script it will have a change to "script" set to "true" 
                                              // in the headerscript object

                    if (showItem.Javascript != "")
                    {
                        // we saw a request and we know this show has a special script set for it
                        // so we need to include it within the page script - this is akin to the
                        // stories implementation

                        headerScript = showItem.Javascript;
                    }
                    else
                    {
                        // there is no special page-level script in the show data, default to empty
                        headerScript = "";
                    }
                    
                    //get appropritate ad fo rpage - show pages
                    List<AdTagsDisplay> currAdTags = objShows.GetRelatedAdTagsDisplay(showID);
                    // A show with no ad tags of its own falls back to the site's default ad tags.
                    if (currAdTags.Count == 0)
                        currAdTags = website.ad_tag_display_defaults;


                    // The ad_type match ignores case. If several tags are "headerscript", the last
                    // one is kept. "adpos_top" fills the leaderboard slot and "adpos_bottoma"
                    // fills adpos_bottomA.
                    foreach (AdTagsDisplay adTag in currAdTags)
                    {
                        if (adTag.ad_type.ToLowerInvariant().Equals("headerscript"))
                            headerAdTagDisplay = adTag;   // Take special note of the header ad tag display information

                        if (adTag.ad_type.ToLowerInvariant().Equals("adpos_top"))
                            SetupAd(adTag, leaderboard);
                        if (adTag.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                            SetupAd(adTag, adpos_bottomA);

                    }

                    // When no "headerscript" tag was found, the empty AdTagsDisplay created above
                    // is passed along with the show's script.
                    SetupHeaderAd(headerAdTagDisplay.adtagDFP, headerscript, headerAdTagDisplay.id,
                        headerScript, headerAdTagDisplay.ad_type); // Use the special ad tag display information to set up the header tag

                    // End advertising

                    ContentTitle = contentItem.display_name_headline;
                    // These public properties carry the content page's headline, story and teaser,
                    // plus the show title.
                    Story = contentItem.story;
                    ShowTitle = showItem.Title;
                    Teaser = contentItem.teaser;

                    
                    if (this.website.website_type.ToLowerInvariant() == "magazine")
                    {
                        // The footer is looked up by control id across the page. If it is not
                        // found, the flags are skipped.
                        Controls.FooterMagazineGlobal FooterMagazineGlobal = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (FooterMagazineGlobal != null)
                        {
                            FooterMagazineGlobal.ShowOtherMagazines = true;
                            FooterMagazineGlobal.ShowSpecialInterestMagazines = true;
                            FooterMagazineGlobal.ShowMagIssuePromo = true;
                        }
                    }

                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Response.Redirect and RedirectPermanent end the request by throwing
                    // ThreadAbortException. Rethrowing it lets the redirect go through instead of
                    // being logged and turned into a 404 by the catch below.
                    throw;
                }
                catch (Exception er)
                {
                    log.Exception(er, er.Message);
                    // Every other failure, including lookup errors and the 404 thrown above, is
                    // logged and answered with a 404.
                    throw new HttpException(404, "File Not Found");
                }

            }
        }

        /// <summary>
        /// Runs for each item the navigation repeater creates. It sets the menu item's css_class to
        /// "active" when its headline matches the content page's link headline, ignoring case, and
        /// to "" otherwise. It relies on contentItem having been set by OnLoad.
        /// </summary>
        protected void RepeaterShowNavMag_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.MenuItems relatedDataItem = (Elsavel.Data.MenuItems)e.Item.DataItem;
            if (relatedDataItem.display_name_headline.ToLowerInvariant().Equals(contentItem.link_headline.ToLowerInvariant()))
            {
                relatedDataItem.css_class = "active";
            }
            else
            {
                relatedDataItem.css_class = "";
            }
        }
    }
}
