/*
 * Serves a show's About page on a first request: it resolves the show id from the route or query
 * string, then issues a permanent redirect when CheckForRedirect returns a different URL. It loads
 * the show from this website or, for sites whose type is not Network, through the network website
 * named in the site's group settings. The show then fills the meta tags, navigation, magazine
 * breadcrumb and tertiary menus, ad slots and footer options. A missing id or show, or any failure
 * in the main try, ends in a 404, while the thread abort raised by a redirect passes through.
 * Postbacks skip all of it, base.OnLoad included.
 */
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Linq;
using System.Transactions;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Elsavel;
using Elsavel.Data;
using Menu = Elsavel.Data.Menu;

namespace SyroVia
{
    public partial class ShowAbout : BasePage
    {
        protected int showID { get; set; }
        public Show showItem { get; set; }
        public string extra_content_css { get; set; }
        public string teaser { get; set; }
        /// <summary>
        /// Holds the result of CheckForRedirect, and is reset to /default.aspx before each 404.
        /// </summary>
        public string returnurl { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad runs only inside this branch, so a postback runs neither the base load
            // logic nor any of the setup below.
            if (!this.Page.IsPostBack)
            {
                base.OnLoad(e);
                returnurl = "/default.aspx";

                // The route id is tried first; the show-id query value is used only when the route
                // yields 0. A missing query value also converts to 0, and a non-numeric one throws
                // before the try below, so its handler does not turn that error into a 404.
                showID = this.Page.RouteData.Values["id"].ToInt(0);
                if (showID == 0) showID = Convert.ToInt32(Request.QueryString["show-id"]);

                if (showID == 0)
                {
                    returnurl = "/default.aspx";
                    throw new System.Web.HttpException(404, "File Not Found");

                }


                MainNavigationControl.StoryID_To_Use = showID;

                // The response is publicly cacheable until cacheSeconds from now, and
                // SetValidUntilExpires stops client cache-control headers from invalidating the
                // cached copy.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                try
                {
                    var showController = new ShowsController();

                    // This comparison with Network is exact and case-sensitive; any other value
                    // takes the network website lookup path.
                    if (website.website_type == "Network")
                    {
                        if (showItem == null)
                        {
                            // A redirect happens only when a URL comes back set and differs from
                            // the current path and query, so a page is never redirected to itself.
                            returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", websiteID);
                            if (returnurl.IsSet() && returnurl != Request.Url.PathAndQuery)
                            {
                                // RedirectPermanent ends the response by throwing
                                // ThreadAbortException, which reaches the first catch below.
                                Response.RedirectPermanent(returnurl);
                            }
                        }
                        showItem = showController.GetByID(showID, websiteID);
                    }
                    else
                    {
                        string rssURL = "";
                        int NetworkWebsiteID = 0;
                        GroupSettings networkSettings = new GroupSettings();
                        // When the group has no pairs at all, the lookup is skipped and
                        // NetworkWebsiteID also stays 0.
                        var networkKeyValPairs = networkSettings.GetByGroup(website.settings_key);
                        if (networkKeyValPairs.Count > 0)
                        {
                            // The key is compared case-insensitively. If it is absent,
                            // FirstOrDefault gives null and the id stays 0.
                            var NetWebSiteID = networkKeyValPairs.FirstOrDefault(f => f.Key.ToUpper() == "network_website_id".ToUpper())?.Value.ToInt() ?? 0;
                            NetworkWebsiteID = NetWebSiteID;
                        }

                        var websiteService = new WebsiteService();
                        var netwebsite = websiteService.GetWebsiteById(NetworkWebsiteID);
                        // The network site's schedule feed URL is used only when the lookup
                        // returns at least one website; otherwise rssURL stays empty.
                        if (netwebsite != null && netwebsite.Length != 0) rssURL = netwebsite[0].schedule_rssfeed_url;
                        if (showItem == null)
                        { 
                            // Redirect rules here are checked against the network website id
                            // rather than this site's id.
                            returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", NetworkWebsiteID);
                            if (returnurl.IsSet() && returnurl != Request.Url.PathAndQuery)
                            {
                                Response.RedirectPermanent(returnurl);
                            }
                        }
                        showItem = showController.GetByIDAndNetworkWebsite(showID, NetworkWebsiteID, rssURL, websiteID);
                    }

                    // This 404 is raised inside the try, so the general catch logs it and throws a
                    // fresh 404.
                    if (showItem == null)
                    {
                        returnurl = "/default.aspx";
                        throw new System.Web.HttpException(404, "File Not Found");

                    }

                    // teaser wraps the description in an h4 element, or stays empty when no
                    // description is set.
                    if (showItem.Description.IsSet()) teaser = "<h4>" + showItem.Description + "</h4>"; else teaser = "";
                    if (showItem.Keywords.IsSet()) metaTags.Keywords = showItem.Keywords;
                    metaTags.Template = "/showabout.aspx?id={0}".Plug(showID);
                    // Plug binds to the "://{0}{1}" literal before the concatenation, giving the
                    // scheme from http_or_https, then the site host, then the current path with
                    // query.
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.PhotoURL = showItem.ListingHeroImageUrl;
                    metaTags.Description = showItem.MetaDescription;
                    // The teaser is dropped when it matches the title ignoring case, e.g. a teaser
                    // "Cooking Hour" beside the title "COOKING HOUR".
                    metaTags.Teaser = (showItem.Teaser.ToLowerInvariant() == showItem.Title.ToLowerInvariant()) ? "" : showItem.Teaser;
                    metaTags.Title = showItem.Title + " - About";
                    metaTags.StartPublishDate = showItem.StartPublishDate.ToString();
                    metaTags.ContentType = "Show";

                    // Only the first genre and first subgenre are read, and each tag is set only
                    // when its headline is non-empty.
                    string category = (showItem.genre_list != null && showItem.genre_list.Count > 0) ? showItem.genre_list[0].display_name_headline : "";
                    if (category.IsSet()) metaTags.Category = category;

                    var subcategory = (showItem.subgenre_list != null && showItem.subgenre_list.Count > 0) ? showItem.subgenre_list[0].display_name_headline : "";
                    if (subcategory.IsSet()) metaTags.SubCategory = subcategory;

                    Master.SiteMetaTags = metaTags;

                    var menu = showController.GetRelatedSubMenu(showID);
                    var mainmenuitem = showController.GetRelatedMainMenuItems(showID);
                    // With a related sub menu both bars are set up, with Shows active in the main
                    // bar and about in the sub bar; without one only the main bar is configured.
                    if (menu != null)
                    {
                        SetupMainmenuitem(mainmenuitem, MainNavigationControl);
                        MainNavigationControl.MainActive = "Shows";

                        SetupSubmenu(menu, SubMenuControl);
                        SubMenuControl.MainActive = "about";

                        SubMenuControl.show = showItem;
                        SubMenuControl.StoryID_To_Use = showItem.ID;
                    }
                    else
                    {
                        SetupMainmenuitem(mainmenuitem, MainNavigationControl);
                        MainNavigationControl.MainActive = "Shows";
                    }

                    // Magazine sites with a sub menu also get the breadcrumb and tertiary menus,
                    // built from the show's own menu links.
                    if (website.website_type == "Magazine" && menu != null)
                    {
                        var menuService = new MenuService();
                        SetupMainmenuitem(showItem.main_menu_item, MainNavigationControl);

                        if (showItem.sub_menu != null)
                        {
                            showItem.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, showItem.sub_menu.id, -1).ToMenuItemss();
                            var tempsubchildmenuitems = menuService.GetMenuItemsListRelatedToContent(showItem.sub_menu.id, -1);

                            SubMenuBreadcrumbControl.SubActive = showItem.sub_menu.display_name_headline;
                            // The chained assignment stores the menu service list both on the
                            // breadcrumb control and on the show's sub_menu.
                            SubMenuBreadcrumbControl.SubMenuItems = showItem.sub_menu.child_menu_items = tempsubchildmenuitems;

                            // The breadcrumb's tertiary menu is the show's main menu, with child
                            // items filled from its related menu when one exists.
                            var mainmenu = db.Get(showItem.main_menu_item.id).ToMenu();
                            var related_main_menu = db.GetRelated(Menu.Category, mainmenu.id, -1).ToMenu();
                            if (related_main_menu != null)
                                mainmenu.child_menu_items = menuService.GetMenuItemsListRelatedToContent(related_main_menu.id, -1);

                            SubMenuBreadcrumbControl.TertiaryMenu = mainmenu;
                        }

                        if (showItem.tertiary_menu != null)
                        {

                            showItem.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, showItem.tertiary_menu.id, -1).ToMenuItemss();

                            var tempchildmenuitems = menuService.GetMenuItemsListRelatedToContent(showItem.tertiary_menu.id, -1);

                            TertiaryMenuControl.SubActive = showItem.Title;
                            TertiaryMenuControl.TertActive = showItem.Title;
                            TertiaryMenuControl.MenuItems = showItem.tertiary_menu.child_menu_items = tempchildmenuitems;
                        }

                        if (showItem.fourth_menu != null)
                        {
                            var tempchildmenuitems = menuService.GetMenuItemsListRelatedToContent(showItem.fourth_menu.id, -1);
                        }
                    }

                    var HeaderAd = new AdTagsDisplay();

                    var ShowJavascript = "";
                    // Only the empty string is tested, so a null Javascript value reaches
                    // SetupHeaderAd as null.
                    if (showItem.Javascript != "")
                    {
                        ShowJavascript = showItem.Javascript;
                    }
                    else
                    {
                        ShowJavascript = "";
                    }

                    // A show with no ad tags of its own falls back to the website defaults. Types
                    // are matched case-insensitively, and for headerscript the last matching tag
                    // is the one kept.
                    var adtags = showController.GetRelatedAdTagsDisplay(showID);
                    if (adtags.Count == 0) adtags = website.ad_tag_display_defaults;
                    foreach (AdTagsDisplay ad in adtags)
                    {
                        if (ad.ad_type.ToLowerInvariant().Equals("headerscript")) HeaderAd = ad;
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_righta"))
                        {
                            SetupAd(ad, adpos_righta);
                            adpos_righta.extra_css = "is-fixed";
                        }
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ad, leaderboard);
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_bottom")) SetupAd(ad, leaderboard2);
                    }

                    // If no headerscript tag was found, HeaderAd is still the empty AdTagsDisplay
                    // created above, so its default values are passed.
                    SetupHeaderAd(HeaderAd.adtagDFP, headerscript, HeaderAd.id, ShowJavascript, HeaderAd.ad_type);

                    // The footer checks compare the site type case-insensitively; each footer
                    // control is looked up by id and left alone when it is not found.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        var footer = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (footer != null)
                        {
                            footer.ShowOtherMagazines = true;
                            footer.ShowSpecialInterestMagazines = true;
                            footer.ShowMagIssuePromo = true;
                        }
                    }
                    if (website.website_type.ToLowerInvariant() == "network")
                    {
                        var footer = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                        if (footer != null)
                        {
                            var c = Extensions.FindControlInControl("stickyfooternet", footer);
                            if (c != null) {
                                c.Visible = false;
                            }
                        }
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Rethrown as is, so a redirect is neither logged nor turned into a 404 by the
                    // handler below.
                    throw;
                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message);
                    // Any other failure, including the not-found exceptions thrown earlier inside
                    // the try, is logged and surfaces as a 404.
                    throw new System.Web.HttpException(404, "File Not Found");
                }
            }
        }
    }
}
