/*
 * Renders one CMS content page for the current website. OnLoad reads the content id from the route
 * or the query string and sends unknown ids to the 404 path. It applies any redirect, loads the
 * full content record and fills the page meta tags. It then chooses the visible navigation panels
 * and menu controls by website type, places the ad tags, rewrites the story HTML through
 * CleanUpShortCodes and sets up the video player and footer controls. The two video helpers read
 * contentItem and the inherited website and cacheSeconds, so they only work after OnLoad has
 * loaded the content. Panel visibility is set in several passes, and later assignments overwrite
 * earlier ones.
 */
using DB = Elsavel.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Controls;
using SyroVia.Web;
using System.Diagnostics;

namespace SyroVia.ContentPages // not SyroVia: a page class SyroVia.ContentPage would hide Elsavel.Data.ContentPage from every file of SyroVia
{
    public partial class ContentPage : BasePage
    {
        /// <summary>
        /// Because the type is dynamic, SiteMetaTags and HasPlayer are bound at run time, so a
        /// misspelt member or a master without that member fails only when the line runs, not at
        /// compile time.
        /// </summary>
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        public DB.Menu tertiary_menu { get; set; }
        /// <summary>
        /// Filled once in OnLoad, from the route value "id" first and then from the "content-id"
        /// query string; zero means neither source gave an id.
        /// </summary>
        protected int contentId { get; set; }
        public string cover;
        /// <summary>
        /// Loaded by OnLoad through ContentPageController.GetFull; SetupVideoContent and
        /// ShowVideoParts read contentItem.id for the ad lookup, so they must not be called before
        /// it is set.
        /// </summary>
        public DB.ContentPage contentItem { get; set; }
        public string ListingTitle { get; set; }
        /// <summary>
        /// Taken from the content record's css_body_tag; this is a different member from
        /// extraContentCSS below, which only the video helpers write.
        /// </summary>
        public string extra_content_css { get; set; }
        /// <summary>
        /// Built from the host of the incoming request, not from website.url, so it follows
        /// whatever host name the visitor used.
        /// </summary>
        public string hostUrl;
        public Promo promo { get; set; }
        public List<ArticleListing> articleListings { get; set; }
        public List<DB.ContentPage> contentRelated { get; set; }
        /// <summary>
        /// Set to " video-not-found" when SetupVideoContent gets no usable video, and to an empty
        /// string whenever a player is configured.
        /// </summary>
        public string extraContentCSS { get; set; }
        /// <summary>
        /// Set to " video" only when the content record has its own video attached.
        /// </summary>
        public string VideoCss { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The 404 path is fetched before the id is known, so both early exits (missing id,
            // foreign "Current Issue" content) transfer to the same page.
            var pgHelper = new Elsavel.Helper();

            string PgPath = pgHelper.GetRedirect404Path();
            string redirectURL = "";

            // The route value wins; the query string is consulted only when the route gives 0, so
            // "/x/42?content-id=7" resolves to 42.
            contentId = this.Page.RouteData.Values["id"].ToInt(0);
            if (contentId == 0)
                contentId = Convert.ToInt32(Request.QueryString["content-id"]);
            // Server.Transfer hands the request to the 404 page and ends this page's processing,
            // so nothing below runs for an id of 0.
            if (contentId == 0)
            {
                Server.Transfer(PgPath); //Print "404 not found"
            }
            // CheckForRedirect comes from the base page. A redirect is issued only when it returns
            // a non-empty URL that differs from the current path and query, which keeps a page
            // from redirecting to itself in a loop.
            redirectURL = CheckForRedirect(Request.Url.PathAndQuery, contentId, 0, "", websiteID);
            if (redirectURL != null && redirectURL != "" && redirectURL != Request.Url.PathAndQuery)
            {
                Response.Redirect(redirectURL);
            }

            // This is set before the try block, so the navigation control has the story id even if
            // loading the content fails.
            MainNavigationControl.StoryID_To_Use = contentId;
            // Expiry is now plus the inherited cacheSeconds. SetValidUntilExpires(true) makes the
            // ASP.NET output cache ignore client Cache-Control headers that would otherwise
            // invalidate the cached copy early.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
            Response.Cache.SetValidUntilExpires(true);

            try
            {
                
                var cpController = new ContentPageController();

                // Everything after this line depends on the loaded record. An exception anywhere
                // in the try block, such as a null menu, is logged and redirected to "/default" by
                // the catch at the end.
                contentItem = cpController.GetFull(contentId);
                extra_content_css = contentItem.css_body_tag;

                // "FAILED" in cms_name is treated as a load-failure marker and sends the visitor
                // to the home page instead of rendering the record.
                if (contentItem.cms_name == "FAILED")
                    Response.Redirect("/default.aspx");

                //If it's not a matching website, but belongs somewhere else, use the default application message and transfer
                if (contentItem.website != websiteID && (contentItem.display_name_headline.Contains("Current Issue"))) //Current issue
                {
                    Server.Transfer(PgPath); //Print "404 not found"
                }

                if (contentItem.keywords.IsSet())
                    metaTags.Keywords = contentItem.keywords;

                // Dropping the query string gives every variant of the URL one canonical form. For
                // example, "/a/b?page=2" becomes "/a/b".
                string urlWithoutQueryString = Request.Url.PathAndQuery.Split("?")[0];
                metaTags.Template = "/contentpage.aspx?content-id={0}".Plug(contentId);
                // The method call binds tighter than "+", so Plug formats only the "://{0}{1}"
                // literal and the scheme is prefixed afterwards.
                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, urlWithoutQueryString);
                metaTags.URL = metaTags.CanonicalURL;
                metaTags.Description = contentItem.meta_description;
                metaTags.Teaser = contentItem.teaser;
                metaTags.Title = contentItem.meta_title;
                metaTags.StartPublishDate = contentItem.startpublishdate.ToString();
                metaTags.ContentType = "Article";
                metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                // Assigned after all fields are filled, so the master receives the finished tag
                // set.
                Master.SiteMetaTags = metaTags;


                // Used only for magazinepremium pages, to fetch related menu items when a menu
                // arrives with no children.
                var menuService = new MenuService();


                MainNavigationControl.StoryID_To_Use = contentId;

                DB.Menu sub_menu = contentItem.sub_menu;
                DB.MenuItems main_menu_item_for_this_page = contentItem.main_menu_item;

                // First visibility pass, chosen by whether the content has a sub menu.
                // website_type is lower-cased, so "Magazine" and "magazine" match alike. A type
                // outside the five known values changes no panel here.
                if (sub_menu != null)
                {
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {

                        MagazinePremiumPanel.Visible = false;
                        NetworkPanel.Visible = false;

                        SubMenuBreadcrumbControl.SubActive = contentItem.sub_menu.display_name_headline;
                        SubMenuBreadcrumbControl.SubMenuItems = contentItem.sub_menu.child_menu_items;
                        SubMenuBreadcrumbControl.SubMenu = contentItem.sub_menu;

                        MagazineMenuPanel.Visible = true;
                        NetworkSubmenuPanel.Visible = false;
                        PortalMenuPanel.Visible = false;

                    }
                    else if (website.website_type.ToLowerInvariant() == "network")
                    {

                        // On network sites with a sub menu, main_menu_item is used without a null
                        // check. Such content needs a main menu item, otherwise the exception ends
                        // in the catch block's redirect.
                        SetupMainmenuitem(contentItem.main_menu_item, MainNavigationControl);
                        MainNavigationControl.MainActive = contentItem.main_menu_item.display_name_headline;
                        SetupSubmenu(sub_menu, SubMenuControl);
                        SubMenuControl.MainActive = contentItem.link_headline;
                        SubMenuControl.StoryID_To_Use = contentId;

                        MagazineMenuPanel.Visible = false;
                        PortalMenuPanel.Visible = false;
                        NetworkSubmenuPanel.Visible = true;
                        NetworkPanel.Visible = true;
                        MagazinePremiumPanel.Visible = false;

                    }
                    else if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        SetupMainmenuitem(contentItem.main_menu_item, MainNavigationControl);
                        MainNavigationControl.MainActive = contentItem.main_menu_item.display_name_headline;

                        MagazineMenuPanel.Visible = false;
                        PortalMenuPanel.Visible = true;
                        NetworkSubmenuPanel.Visible = false;
                        NetworkPanel.Visible = false;
                        MagazinePremiumPanel.Visible = false;

                    }
                    else if (website.website_type.ToLowerInvariant() == "magazinepremium")
                    {

                        SubMenuBreadcrumbPremium.SubActive = contentItem.sub_menu.display_name_headline;

                        // Related items are fetched only when the sub menu has no children of its
                        // own. When it has children, SubMenuItems is not assigned in this branch.
                        if (contentItem.sub_menu.child_menu_items == null || contentItem.sub_menu.child_menu_items.Count == 0)
                        {
                            SubMenuBreadcrumbPremium.SubMenuItems = menuService.GetMenuItemsListRelatedToContent(contentItem.id);
                        }

                        SubMenuBreadcrumbPremium.SubMenu = contentItem.sub_menu;

                        MagazinePremiumPanel.Visible = true;
                        MagazineMenuPanel.Visible = false;
                        PortalMenuPanel.Visible = false;
                        NetworkSubmenuPanel.Visible = false;
                        NetworkPanel.Visible = false;
                    }
                    else if (website.website_type.ToLowerInvariant() == "microsite")
                    {

                        MagazinePremiumPanel.Visible = false;
                        NetworkPanel.Visible = false;

                        SubMenuBreadcrumbControl.SubActive = contentItem.sub_menu.display_name_headline;
                        SubMenuBreadcrumbControl.SubMenuItems = contentItem.sub_menu.child_menu_items;
                        SubMenuBreadcrumbControl.SubMenu = contentItem.sub_menu;

                        MagazineMenuPanel.Visible = true;
                        NetworkSubmenuPanel.Visible = false;
                        PortalMenuPanel.Visible = false;

                    }
                }
                else
                {
                    // Without a sub menu, only the network branch touches the main navigation, and
                    // it checks main_menu_item for null first.
                    if (website.website_type.ToLowerInvariant() == "network")
                    {
                        MagazineMenuPanel.Visible = false;
                        PortalMenuPanel.Visible = false;
                        NetworkSubmenuPanel.Visible = true;
                        NetworkPanel.Visible = true;
                        MagazinePremiumPanel.Visible = false;

                        if (contentItem.main_menu_item != null)
                        {
                            SetupMainmenuitem(contentItem.main_menu_item, MainNavigationControl);
                            MainNavigationControl.MainActive = contentItem.main_menu_item.display_name_headline;
                        }

                    }
                    else if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        MainNavigationControl.MainActive = contentItem.link_headline;

                        NetworkPanel.Visible = false;
                        PortalMenuPanel.Visible = false;
                        MagazineMenuPanel.Visible = true;
                        NetworkSubmenuPanel.Visible = false;
                        MagazinePremiumPanel.Visible = false;
                    }
                    else if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        NetworkPanel.Visible = false;
                        PortalMenuPanel.Visible = true;
                        MagazineMenuPanel.Visible = false;
                        NetworkSubmenuPanel.Visible = false;
                        MagazinePremiumPanel.Visible = false;

                    }
                    else if (website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        // Premium pages without a sub menu keep the premium panel but hide both
                        // its breadcrumb and its tertiary menu.
                        MagazinePremiumPanel.Visible = true;
                        SubMenuBreadcrumbPremium.Visible = false;
                        TertiaryMenuControlPremium.Visible = false;
                        MagazineMenuPanel.Visible = false;
                        PortalMenuPanel.Visible = false;
                        NetworkSubmenuPanel.Visible = false;
                        NetworkPanel.Visible = false;

                    }
                    else if (website.website_type.ToLowerInvariant() == "microsite")
                    {
                        NetworkPanel.Visible = false;
                        PortalMenuPanel.Visible = false;
                        MagazineMenuPanel.Visible = true;
                        NetworkSubmenuPanel.Visible = false;
                        MagazinePremiumPanel.Visible = false;
                    }
                }

                // Second pass, run only when a tertiary menu exists. It may change the visibility
                // chosen above, and the sub menu block further down overwrites it again, so the
                // last assignment per panel decides what renders.
                if (contentItem.tertiary_menu != null)
                {

                    if (contentItem.tertiary_menu != null)
                    {

                        // Portal pages use the portal tertiary control only when the tertiary menu
                        // has at least one child. A portal page whose tertiary menu is empty falls
                        // through to the generic else branch below.
                        if (website.website_type.ToLowerInvariant() == "portal" && contentItem.tertiary_menu.child_menu_items != null && contentItem.tertiary_menu.child_menu_items.Count > 0)
                        {
                            PortalTertiaryMenuControl.MenuItems = contentItem.tertiary_menu.child_menu_items;
                            PortalTertiaryMenuControl.SubActive = contentItem.sub_menu != null ? contentItem.sub_menu.display_name_headline : null;
                            PortalTertiaryMenuControl.TertActive = contentItem.link_headline;

                            PortalMenuPanel.Visible = true;
                            NetworkSubmenuPanel.Visible = false;
                            MagazineMenuPanel.Visible = false;
                            MagazinePremiumPanel.Visible = false;
                        }
                        else if(website.website_type.ToLowerInvariant() == "magazine")
                        {
                            // On magazine sites the tertiary items are assigned even when the list
                            // is empty or null, and the page's own link headline is marked active.
                            TertiaryMenuControl.MenuItems = contentItem.tertiary_menu.child_menu_items;
                            TertiaryMenuControl.SubActive = contentItem.link_headline;
                            MagazinePremiumPanel.Visible = false;
                            PortalMenuPanel.Visible = false;
                            NetworkSubmenuPanel.Visible = false;
                            MagazineMenuPanel.Visible = true;
                        }
                        else
                        {
                            // Reached by network, magazinepremium, microsite and
                            // portal-with-empty-tertiary pages. Premium and microsite pages are
                            // handled again just below, and microsite replaces SubActive with the
                            // link headline.
                            TertiaryMenuControl.MenuItems = contentItem.tertiary_menu.child_menu_items;
                            TertiaryMenuControl.SubActive = contentItem.sub_menu != null ? contentItem.sub_menu.display_name_headline : null;
                            MagazinePremiumPanel.Visible = false;
                        }
                            



                        var menuService2 = new MenuService();
                        // When a fourth-level menu exists, the page's link headline is marked as
                        // the active fourth-level entry on the tertiary control.
                        if (contentItem.forth_menu != null)
                        {
                            var fourthMenuList = menuService2.GetMenuItemsListRelatedToContent(contentItem.forth_menu.id);
                            TertiaryMenuControl.FourthActive = contentItem.link_headline;
                        }





                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            // Only an empty tertiary menu triggers the fetch of related items.
                            // When it already has children, none of the premium tertiary control's
                            // properties are set here.
                            if (contentItem.tertiary_menu.child_menu_items == null || contentItem.tertiary_menu.child_menu_items.Count == 0)
                            {
                                var menuItemsToBeShown2 = menuService2.GetMenuItemsListRelatedToContent(contentItem.tertiary_menu.id);
                                TertiaryMenuControlPremium.SubActive = contentItem.display_name_headline;
                                // When the sub menu has more than two children, the tertiary
                                // headline is shown as active; otherwise the sub-menu headline is.
                                // With no sub menu, the tertiary headline is shown as active.
                                TertiaryMenuControlPremium.TertActive = contentItem.sub_menu == null || contentItem.sub_menu.child_menu_items.Count > 2
                                    ? contentItem.tertiary_menu.display_name_headline
                                    : contentItem.sub_menu.display_name_headline;
                                // The chained assignment stores the fetched list both on the
                                // control and back on contentItem.tertiary_menu, so later reads of
                                // the record see the fetched items.
                                TertiaryMenuControlPremium.MenuItems = contentItem.tertiary_menu.child_menu_items = menuItemsToBeShown2;
                                TertiaryMenuControlPremium.SubMenu = contentItem.sub_menu;

                            }


                            MagazinePremiumPanel.Visible = true;
                            MagazineMenuPanel.Visible = false;
                            PortalMenuPanel.Visible = false;
                            NetworkSubmenuPanel.Visible = false;
                            NetworkPanel.Visible = false;

                        }
                        else if (website.website_type.ToLowerInvariant() == "microsite")
                        {

                            TertiaryMenuControl.MenuItems = contentItem.tertiary_menu.child_menu_items;
                            TertiaryMenuControl.SubActive = contentItem.link_headline;

                            MagazinePremiumPanel.Visible = false;
                            PortalMenuPanel.Visible = false;
                            NetworkSubmenuPanel.Visible = false;
                            MagazineMenuPanel.Visible = true;

                        }

                    }


                    // Third pass: breadcrumbs for content that has both a tertiary and a sub menu.
                    // These visibility assignments run last, so they override the ones just above.
                    if (contentItem.sub_menu != null)
                    {
                        if (website.website_type.ToLowerInvariant() == "portal")
                        {

                            SetupMainmenuitem(contentItem.main_menu_item, MainNavigationControl);
                            PortalSubMenuBreadcrumb.SubActive = contentItem.sub_menu.display_name_headline;
                            PortalSubMenuBreadcrumb.SubMenuItems = contentItem.sub_menu.child_menu_items;
                            PortalSubMenuBreadcrumb.Visible = true;

                            PortalMenuPanel.Visible = true;
                            NetworkSubmenuPanel.Visible = false;
                            MagazineMenuPanel.Visible = false;
                            MagazinePremiumPanel.Visible = false;
                        }
                        else if (website.website_type.ToLowerInvariant() == "magazine")
                        {

                            SetupMainmenuitem(contentItem.main_menu_item, MainNavigationControl);
                            SubMenuBreadcrumbControl.SubActive = contentItem.sub_menu.display_name_headline;
                            // SubMenuItems is assigned again two lines below, after this setup
                            // call has run with the same child list.
                            SetupSubmenuBreadcrumb(contentItem.sub_menu.child_menu_items, SubMenuBreadcrumbControl);
                            SubMenuBreadcrumbControl.SubMenu = contentItem.sub_menu;
                            SubMenuBreadcrumbControl.SubMenuItems = contentItem.sub_menu.child_menu_items;
                            MagazinePremiumPanel.Visible = false;

                        }
                        else if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            SubMenuBreadcrumbPremium.SubActive = contentItem.sub_menu.display_name_headline;

                            if (contentItem.sub_menu.child_menu_items == null || contentItem.sub_menu.child_menu_items.Count == 0)
                            {
                                // Same fallback as in the first pass: related items are fetched by
                                // content id only when the sub menu has no children.
                                SubMenuBreadcrumbPremium.SubMenuItems = menuService.GetMenuItemsListRelatedToContent(contentItem.id);
                            }

                            SubMenuBreadcrumbPremium.SubMenu = contentItem.sub_menu;

                            MagazinePremiumPanel.Visible = true;
                            MagazineMenuPanel.Visible = false;
                            PortalMenuPanel.Visible = false;
                            NetworkSubmenuPanel.Visible = false;
                            NetworkPanel.Visible = false;
                        }
                        else if (website.website_type.ToLowerInvariant() == "microsite")
                        {

                            SetupMainmenuitem(contentItem.main_menu_item, MainNavigationControl);
                            SubMenuBreadcrumbControl.SubActive = contentItem.sub_menu.display_name_headline;
                            SetupSubmenuBreadcrumb(contentItem.sub_menu.child_menu_items, SubMenuBreadcrumbControl);
                            SubMenuBreadcrumbControl.SubMenu = contentItem.sub_menu;
                            SubMenuBreadcrumbControl.SubMenuItems = contentItem.sub_menu.child_menu_items;
                            MagazinePremiumPanel.Visible = false;
                            PortalMenuPanel.Visible = false;
                            NetworkSubmenuPanel.Visible = false;
                            MagazineMenuPanel.Visible = true;

                        }
                        else // network
                        {
                            SetupMainmenuitem(contentItem.main_menu_item, MainNavigationControl);
                            SubMenuBreadcrumbControl.SubActive = contentItem.sub_menu.display_name_headline;
                            SetupSubmenuBreadcrumb(contentItem.sub_menu, SubMenuBreadcrumbControl);
                            SubMenuBreadcrumbControl.SubMenu = contentItem.sub_menu;
                        }
                    }
                    else
                    {
                        // Content with a tertiary menu but no sub menu always gets the main
                        // navigation set up, whatever the site type.
                        SetupMainmenuitem(contentItem.main_menu_item, MainNavigationControl);

                        // Because this runs after the tertiary branch, a portal page without a sub
                        // menu ends with all four listed panels hidden, even if the portal
                        // tertiary branch had shown PortalMenuPanel.
                        if (website.website_type.ToLowerInvariant() == "portal")
                        {
                            PortalMenuPanel.Visible = false;
                            NetworkSubmenuPanel.Visible = false;
                            MagazineMenuPanel.Visible = false;
                            MagazinePremiumPanel.Visible = false;
                        }
                        else if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            MagazinePremiumPanel.Visible = true;
                            SubMenuBreadcrumbPremium.Visible = false;
                            TertiaryMenuControlPremium.Visible = false;
                            MagazineMenuPanel.Visible = false;
                            PortalMenuPanel.Visible = false;
                            NetworkSubmenuPanel.Visible = false;
                            NetworkPanel.Visible = false;

                        }
                        else if (website.website_type.ToLowerInvariant() == "microsite")
                        {

                            SetupMainmenuitem(contentItem.main_menu_item, MainNavigationControl);
                            // The null-conditional reads give null here, because this branch only
                            // runs when sub_menu is null.
                            SubMenuBreadcrumbControl.SubActive = contentItem.sub_menu?.display_name_headline;
                            SetupSubmenuBreadcrumb(contentItem.sub_menu?.child_menu_items, SubMenuBreadcrumbControl);
                            SubMenuBreadcrumbControl.SubMenu = contentItem.sub_menu;
                            SubMenuBreadcrumbControl.SubMenuItems = contentItem.sub_menu?.child_menu_items;
                            MagazinePremiumPanel.Visible = false;
                            PortalMenuPanel.Visible = false;
                            NetworkSubmenuPanel.Visible = false;
                            MagazineMenuPanel.Visible = true;

                        }

                    }
                }

                // The content's own ad tags are used when they yield any entries. Otherwise the
                // website's default list is used, so a page with no tags of its own still gets the
                // site-wide ads.
                List<AdTagsDisplay> replaceAdTagList = contentItem.ad_tag_list;
                if (replaceAdTagList.Safe().Any())
                {
                    if (replaceAdTagList.Count == 0)
                        replaceAdTagList = website.ad_tag_display_defaults;
                }
                else
                {
                    replaceAdTagList = website.ad_tag_display_defaults;
                }

                // Each tag is routed by its ad_type, compared case-insensitively, to one of three
                // slots. A type matching none of "headerscript", "adpos_top" or "adpos_bottom" is
                // skipped.
                foreach (var ads in replaceAdTagList)
                {

                    if (ads.ad_type.ToLowerInvariant().Equals("headerscript")) SetupAd(ads, headerscript);
                    if (ads.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ads, adpos_top);
                    if (ads.ad_type.ToLowerInvariant().Equals("adpos_bottom")) SetupAd(ads, adpos_bottom);

                }

                hostUrl = http_or_https + "://" + Request.Url.Host;

                // Type "regular" is what lets CleanUpShortCodes report a playable video and its
                // autoplay and ad-bypass flags. The rewritten HTML replaces the story on the
                // record before rendering.
                var cleanedUp = CleanUpShortCodes(contentItem.story, contentItem.id, "regular", websiteID, website.vod_video_player, website.akamai_media_anlaytics_beacon, VideoPlayerJSControl1, website.url, http_or_https);
                contentItem.story = cleanedUp.ArticleHTMLString;
                // The record's own video takes the place of any video found in the story
                // shortcodes, while the Autoplay and ByPassAds flags read from the story are still
                // applied. When the record has no video, a shortcode video found in the story only
                // changes the HTML and is not passed to the player here.
                if (contentItem.video != null)
                {
                    Master.HasPlayer = true;

                     // SetupVideoContent and then ShowVideoParts both configure
                     // VideoPlayerJSControl1. The second call runs last, so its values are the
                     // ones kept, along with the Autoplay and Bypassads settings that only it
                     // sets.
                     SetupVideoContent(contentItem.video);
                    VideoCss = " video";
                    cleanedUp.VideoToPlay = contentItem.video;
                    ShowVideoParts(cleanedUp.VideoToPlay, website.vod_video_player, website.akamai_media_anlaytics_beacon, VideoPlayerJSControl1, cleanedUp.Autoplay, cleanedUp.ByPassAds);


                }

                // Portal sites get an empty popular-shows promo list in their footer and have the
                // footer's fixed ad hidden. Each control is looked up by id and is skipped when it
                // is not found.
                if (website.website_type.ToLower() == "portal")
                {
                    Controls.FooterPortal FooterP = (Controls.FooterPortal)Extensions.FindControlInControl("FooterPortal", this.Page);
                    if (FooterP != null)
                    {
                        Controls.PopularShows pps = (Controls.PopularShows)Extensions.FindControlInControl("PopularShowsOnMOTV", FooterP);
                        if (pps != null)
                        {
                            pps.Popular_Shows_Promos = new List<Promo>();
                        }
                    }

                    Controls.Footer footer = (Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                    if (footer != null)
                    {
                        var fxad = footer.FindControl("fixedadfooter");
                        if (fxad != null)
                            fxad.Visible = false;
                    }
                    


                }

                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    Controls.FooterMagazineGlobal FooterMG = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                    if (FooterMG != null)
                    {
                        // Magazine sites turn on the three extra promo sections of the global
                        // magazine footer, if that footer is on the page.
                        FooterMG.ShowOtherMagazines = true;
                        FooterMG.ShowSpecialInterestMagazines = true;
                        FooterMG.ShowMagIssuePromo = true;
                    }

                }


                // This runs for every site type: all three sticky-footer literals are hidden, each
                // only if it is found under the footer.
                Controls.Footer footer1 = (Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                if (footer1 != null)
                {
                    var fixedadfooter = (Literal)Extensions.FindControlInControl("stickyfooternet", footer1);
                    if (fixedadfooter != null)
                        fixedadfooter.Visible = false;

                    fixedadfooter = (Literal)Extensions.FindControlInControl("stickyfootermag", footer1);
                    if (fixedadfooter != null)
                        fixedadfooter.Visible = false;

                    fixedadfooter = (Literal)Extensions.FindControlInControl("stickyfootermicro", footer1); 
                    if (fixedadfooter != null) 
                        fixedadfooter.Visible = false;
                }


                // Premium magazine sites hide the latest-articles block inside the global magazine
                // footer.
                if (website.website_type.ToLowerInvariant() == "magazinepremium")
                {


                    Controls.FooterMagazineGlobal FooterMG = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                    if (FooterMG != null)
                    {
                        Controls.LatestArticlesByContentType LatestArticlesByContentType =
                           (Controls.LatestArticlesByContentType)Extensions.FindControlInControl("LatestArticlesByContentType", FooterMG);

                        if (LatestArticlesByContentType != null)
                            LatestArticlesByContentType.Visible = false;
                    }



                }
            }
            catch (Exception x)
            {
                // The catch covers the whole content-loading block. It logs the exception with its
                // message and sends the visitor to "/default", which differs from the
                // "/default.aspx" target used for a FAILED record.
                log.Exception(x, x.Message);
                Response.Redirect("/default");
            }

        }

        /// <summary>
        /// Configures VideoPlayerJSControl1 from website settings for one video. A null video or
        /// one with id 0 only sets the "not found" CSS marker and leaves the player untouched.
        /// </summary>
        public void SetupVideoContent(Elsavel.Data.Video v)
        {
            if (v == null || v.id == 0)
            {
                extraContentCSS = " video-not-found";
            }
            else
            {
                this.extraContentCSS = "";
                //Get SPONSORED TEXT
                var helper = new Elsavel.Helper();
                // Ad tag lookup falls back in three steps: the content id, then a homepage id,
                // then the website id. Each step runs only when the previous one returned null or
                // "". Every lookup passes an expiry of now plus cacheSeconds.
                string videoAdTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, contentItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                // With no braces, the else pairs with the nearer inner if. The homepage choice is
                // therefore magazine_homepage.id for magazine sites and network_homepage.id for
                // every other type, and both run only when the first lookup was empty.
                if (videoAdTagUrl == null || videoAdTagUrl == "") //revert back to Network or Magazine homepage
                    if (website.website_type.ToLowerInvariant() == "magazine")
                        videoAdTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                    else
                        videoAdTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                if (videoAdTagUrl == null || videoAdTagUrl == "") //revert to global ad text
                    videoAdTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));

                string currentPageVPath = this.Page.AppRelativeVirtualPath;

                VideoPlayerDiv.Visible = true;
                VideoPlayerJSControl1.videoPlayer = website.vod_video_player;
                VideoPlayerJSControl1.videoToPlay = v;
                VideoPlayerJSControl1.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                VideoPlayerJSControl1.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.StoryRelated;
                VideoPlayerJSControl1.videoAds = videoAdTagUrl;
                VideoPlayerJSControl1.Visible = true;

                // HasPlayer is also set by OnLoad before this call, so a video page reports the
                // player either way.
                Master.HasPlayer = true;
            }
        }


        /// <summary>
        /// Like SetupVideoContent, but it works on the player control passed in and also applies
        /// the autoplay and ad-bypass flags. Unlike that method it does not reject a video with id
        /// 0, only a null one.
        /// </summary>
        public void ShowVideoParts(Elsavel.Data.Video v, Elsavel.Data.VideoPlayer vp, string AkamaiBeacon, SyroVia.Controls.VideoPlayerJSControl _VideoPlayerJSControl, bool Autoplay, bool Bypassads )
        {
            this.extraContentCSS = "";
            //Get SPONSORED TEXT
            var helper = new Elsavel.Helper();
            // The same three-step ad tag fallback as in SetupVideoContent. It runs even when v is
            // null, in which case the result is not used.
            string videoAdTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, contentItem.id, DateTime.Now.AddSeconds(cacheSeconds));
            if (videoAdTagUrl == null || videoAdTagUrl == "") //revert back to Network or Magazine homepage
                if (website.website_type.ToLowerInvariant() == "magazine")
                    videoAdTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                else
                    videoAdTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
            if (videoAdTagUrl == null || videoAdTagUrl == "") //revert to global ad text
                videoAdTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
           
            // Only a non-null video changes the control and the master; with null, the method
            // leaves the control as it was apart from clearing extraContentCSS.
            if (v != null)
            {

                _VideoPlayerJSControl.videoPlayer = vp;
                _VideoPlayerJSControl.videoToPlay = v;
                _VideoPlayerJSControl.mediaAnalyticsBeacon = AkamaiBeacon;
                _VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.StoryRelated;
                _VideoPlayerJSControl.videoAds = videoAdTagUrl;
                _VideoPlayerJSControl.Visible = true;
                _VideoPlayerJSControl.Autoplay = Autoplay;
                _VideoPlayerJSControl.Bypassads = Bypassads;

                Master.HasPlayer = true;

            }

        }


        /// <summary>
        /// Static and driven only by its parameters, so it can be called without a page instance.
        /// It rewrites the story HTML in a fixed order of string passes and returns the result with
        /// video details. Defaults are ByPassAds false and Autoplay true, and those two flags
        /// change only when an Akamai video is found in a "regular" story.
        /// </summary>
        public static ArticleStringAndVideoExists CleanUpShortCodes(string story, int articleID, string type, int websiteID, VideoPlayer vp, string AkamaiBeacon, SyroVia.Controls.VideoPlayerJSControl _VideoPlayerJSControl, string website_url, string http_https)
        {

            var ArticleStringAndVideoExistsResults = new ArticleStringAndVideoExists();
            ArticleStringAndVideoExistsResults.ByPassAds = false;
            ArticleStringAndVideoExistsResults.Autoplay = true;


            string newHTMLString = story;

            // Each optional pass runs only when its opening tag occurs after the first character
            // of the HTML. The caption and empty-paragraph passes below run unconditionally.
            if (newHTMLString.IndexOf("[inline-post") > 0)
            {

                newHTMLString = Editorial.ReplaceInlinepostShortcode(newHTMLString);

            }

            if (newHTMLString.IndexOf("[sv-polls pollpost") > 0)
            {

                newHTMLString = Editorial.ReplaceSCPollShortcode(newHTMLString);

            }

            if (newHTMLString.IndexOf("[polldaddy") > 0)
            {

                newHTMLString = Editorial.ReplacePollDaddyShortcode(newHTMLString);

            }

            //fix caption shortcodes
            newHTMLString = Editorial.ReplaceCaptionShortcode(newHTMLString);
            //remove empty p tags
            newHTMLString = Editorial.RemoveemptyPTags(newHTMLString);


            // Akamai handling is a separate if, not part of the Brightcove chain below. A story
            // with both kinds ends with the Brightcove video in VideoToPlay, because that branch
            // runs later and overwrites it.
            if (newHTMLString.IndexOf("[akamaiplayer video-id=\"") > 0)
            {

                var vse = Editorial.ReplaceAkamaiShortcode(newHTMLString, type);
                newHTMLString = vse.VideoHTMLString;
                var ed = new Editorial();


                // Other type values still get their HTML rewritten but report no video, so the
                // caller gets only the defaults.
                if (vse.AkamaiVideoExists && type == "regular")
                {

                    ArticleStringAndVideoExistsResults.VideoToPlay = vse.VideoToPlay;
                    ArticleStringAndVideoExistsResults.AkamaiVideoExists = true;

                    // Both flags are searched for anywhere in the HTML after replacement, not only
                    // inside the shortcode, so the text "BypassVideoAds=true" elsewhere in the
                    // story also turns ads off.
                    if (newHTMLString.IndexOf("BypassVideoAds=true") > 0)
                    {
                        ArticleStringAndVideoExistsResults.ByPassAds = true;
                    }

                    if (newHTMLString.IndexOf("AutoplayVideo=false") > 0)
                    {
                        ArticleStringAndVideoExistsResults.Autoplay = false;
                    }

                }

            }

            
            // The quoted form is tested first because "[bcplayer id=" is a prefix of "[bcplayer
            // id=\"". Reversing the order would send quoted shortcodes to the no-quotes replacer.
            if (newHTMLString.IndexOf("[bcplayer id=\"") > 0)
            {

                var vse = Editorial.ReplaceBrightCoveShortcode(newHTMLString, type);
                newHTMLString = vse.VideoHTMLString;
                var ed = new Editorial();


                if (vse.AkamaiVideoExists && type == "regular")
                {

                    ArticleStringAndVideoExistsResults.VideoToPlay = vse.VideoToPlay;
                    ArticleStringAndVideoExistsResults.AkamaiVideoExists = true;

                }

            }
            else if (newHTMLString.IndexOf("[bcplayer id=") > 0)
            {
                var vse = Editorial.ReplaceBrightCoveShortcodeNoQuotes(newHTMLString, type);
                newHTMLString = vse.VideoHTMLString;
                var ed = new Editorial();


                if (vse.AkamaiVideoExists && type == "regular") 
                {
                    ArticleStringAndVideoExistsResults.VideoToPlay = vse.VideoToPlay;
                    ArticleStringAndVideoExistsResults.AkamaiVideoExists = true;
                }

            }
            else if (newHTMLString.IndexOf("[bcplayerfish id=") > 0)
            {
                var vse = Editorial.ReplaceBrightCoveShortcodeFish(newHTMLString, type);
                newHTMLString = vse.VideoHTMLString;
                var ed = new Editorial();


                if (vse.AkamaiVideoExists && type == "regular")
                {
                    ArticleStringAndVideoExistsResults.VideoToPlay = vse.VideoToPlay;
                    ArticleStringAndVideoExistsResults.AkamaiVideoExists = true;

                    
                }

            }

            else if (newHTMLString.IndexOf("http://brightcove=") > 0)
            {
                var vse = Editorial.ReplaceBrightCoveUrl(newHTMLString,  "http://brightcove=", type);
                newHTMLString = vse.VideoHTMLString;
                var ed = new Editorial();


                if (vse.AkamaiVideoExists && type == "regular")
                {
                    ArticleStringAndVideoExistsResults.VideoToPlay = vse.VideoToPlay;
                    ArticleStringAndVideoExistsResults.AkamaiVideoExists = true;


                }

            }
            else if (newHTMLString.IndexOf("http://brightcovefishing=") > 0)
            {
                var vse = Editorial.ReplaceBrightCoveUrl(newHTMLString, "http://brightcovefishing=", type);
                newHTMLString = vse.VideoHTMLString;
                var ed = new Editorial();


                if (vse.AkamaiVideoExists && type == "regular")
                {
                    ArticleStringAndVideoExistsResults.VideoToPlay = vse.VideoToPlay;
                    ArticleStringAndVideoExistsResults.AkamaiVideoExists = true;


                }

            }
            else if (newHTMLString.IndexOf("/video_iframe.aspx?") > 0)
            {
                // Iframe videos are left in the HTML unchanged. The result only records that an
                // iframe video exists, with a placeholder Video whose id is 0.
                var vse = new VideoStringAndExists();
                vse.VideoHTMLString = newHTMLString;
                vse.AkamaiVideoExists = false;
                vse.iFrameVideoExists = true;
                var v = new Elsavel.Data.Video();
                v.id = 0;
                vse.VideoToPlay = v;

                ArticleStringAndVideoExistsResults.iFrameVideoExists = true;
                ArticleStringAndVideoExistsResults.VideoToPlay = v;
                ArticleStringAndVideoExistsResults.AkamaiVideoExists = false;




            }


            //Process [imo-slideshow gallery=]
            if (newHTMLString.IndexOf("[imo-slideshow gallery=") > 0)
            {
                // Slideshow galleries are expanded with the final flag true. The plain "[gallery "
                // form further down uses the same replacer with false.
                newHTMLString = Editorial.ReplaceImoSlideShowShortcode(newHTMLString, articleID, websiteID, true);
            }

            //Update Network and add YouTube video based on URL correctly
            if (newHTMLString.IndexOf("https://youtu.be/") > 0 && websiteID == 325957)
            {
                int locOfYouTubeBegin = newHTMLString.IndexOf("https://youtu.be/");
                string subStrFromYouTubeOn = newHTMLString.Substring(locOfYouTubeBegin, newHTMLString.Length - locOfYouTubeBegin);
                int locOfFirstLineBreakAfterYouTubeBegin = subStrFromYouTubeOn.IndexOf("<br/>");
                string youTubeURLToPut = newHTMLString.Substring(locOfYouTubeBegin, locOfFirstLineBreakAfterYouTubeBegin);
                string iFrameToPutInstead =
                    $@"
                    <!--IFRAME  VIDEO PLAYER CONTROL GOES HERE -->
                    <div class='full-video'>
                        <div class='frame-video'>
	                        <iframe class='lazy-frame video-check lazy youtube-embed' data-media-src='{youTubeURLToPut}'></iframe>
                        </div>
                    </div>
                    ";

                newHTMLString = newHTMLString.Replace(youTubeURLToPut, iFrameToPutInstead);
            }


            //Process [gallery ]
            if (newHTMLString.IndexOf("[gallery ") > 0 && websiteID == 325957)
            {
                newHTMLString = Editorial.ReplaceImoSlideShowShortcode(newHTMLString, articleID, websiteID, false);
            }




            // Character clean-up and editor-markup stripping run before the image and URL
            // rewrites, so those rewrites see the cleaned HTML.
            newHTMLString = Extensions.ToNonSpecialCharacters(newHTMLString);
            newHTMLString = newHTMLString.StripCuteEditor();
            //Update Images URLs to Network image URLs
            if (newHTMLString.IndexOf("/files") > 0)
            {
                // Image paths are rewritten against website_url only when "/files" appears after
                // the first character of the HTML.
                newHTMLString = Editorial.ReplaceEmbeddedImageURLS(newHTMLString, website_url);
            }

            //need to replace any http:// over to https://
            newHTMLString = Editorial.ReplaceOldUnsecuredURLS(newHTMLString, website_url, http_https);


            ArticleStringAndVideoExistsResults.ArticleHTMLString = newHTMLString;

            return ArticleStringAndVideoExistsResults;
        }

    }

}
