/*
 * Renders one sponsor content item of an online-exclusive show on first GET. The show id comes
 * from the route or the "show-id" query value, and the show is loaded through a 30-second cache
 * entry. The item is either the one named by "content-id" or the show's first content entry. From
 * the show and item the page fills meta tags, the main, sub, tertiary and fourth-level menu
 * controls, the ad slots and the header script. It then sets magazine footer flags and hides the
 * leaderboard on premium magazine sites. Any failure inside that work is logged and reported as a
 * 404.
 */
using System;
using System.Web;
using SyroVia.Controls;
using SyroVia.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class OnlineExclusiveSponsors : BasePage
    {
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl leaderboard;
        protected System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Mag;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected AdControl adpos_bottom;

        protected int showID
        { get; set; }
        protected int contentID
        { get; set; }
        public Show OnlineExclusiveShow
        { get; set; }
        public ContentPage contentItem
        { get; set; }
        public string extra_content_css
        { get; set; }
        public string Story
        { get; set; }
        public string ContentTitle
        { get; set;}
        public string ShowTitle
        { get; set; }
        public string Teaser
        { get; set; }
        public string returnurl { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // All setup, including base.OnLoad, runs only on the first request; postbacks skip it.
            if (!Page.IsPostBack)
            {
                base.OnLoad(e);
                returnurl = "/default.aspx";
                showID = this.Page.RouteData.Values["id"].ToInt();
                // Convert.ToInt32 returns 0 for a missing query value, but a non-numeric one
                // throws here, outside the try below.
                if (showID == 0) showID = Convert.ToInt32(Request.QueryString["show-id"]);
                if (showID == 0){
                    returnurl = "/default.aspx";
                    // This 404 is thrown before the try, so it is not logged by the catch at the
                    // end.
                    throw new System.Web.HttpException(404, "File Not Found");
                }

                // The page is publicly cacheable for cacheSeconds, so the setup below may not run
                // for every visitor.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                var ShowsController = new ShowsController();

                var memKey = "";
                try
                {
                    if (showID > 0)
                    {
                        // For showID 42 the key is cacheKey followed by "/show/42/", so every show
                        // has its own entry.
                        memKey = cacheKey + "/show/{0}/".Plug(showID.ToString());
                        OnlineExclusiveShow = (Show)cache.Get(memKey);

                        if (OnlineExclusiveShow == null)
                        {
                            OnlineExclusiveShow = ShowsController.GetByID(showID, websiteID);
                            // The show is kept for 30 seconds, whatever cacheSeconds is.
                            cache.Set(memKey, OnlineExclusiveShow, DateTime.UtcNow.AddSeconds(30));
                        }
                    }

                    // If GetByID returns no show, this whole block is skipped and no 404 is
                    // raised; only the footer and leaderboard steps below still run.
                    if (OnlineExclusiveShow != null)
                    {
                        contentID = this.Page.RouteData.Values["content-id"].ToInt();
                        if (contentID == 0) contentID = Convert.ToInt32(Request.QueryString["content-id"]);
                        // A content id of 0 means the show's first content entry; an empty
                        // content_list leaves contentItem null and leads to the 404 below.
                        if (contentID == 0)
                        {
                            if (OnlineExclusiveShow.content_list.Count > 0)
                                contentItem = OnlineExclusiveShow.content_list[0];
                        }
                        else
                        {
                            ContentPageController contentPageController = new ContentPageController();
                            contentItem = contentPageController.GetFull(contentID);
                        }

                        if (OnlineExclusiveShow == null || contentItem == null)
                        {
                            returnurl = "/default.aspx";
                            // Thrown inside the try, so it is logged by the catch and rethrown
                            // there as the same 404.
                            throw new System.Web.HttpException(404, "File Not Found");
                        }
                        ContentTitle = contentItem.display_name_headline;
                        Story = contentItem.story;
                        ShowTitle = OnlineExclusiveShow.Title;
                        Teaser = contentItem.teaser;

                        if (OnlineExclusiveShow.Keywords.IsSet()) metaTags.Keywords = OnlineExclusiveShow.Keywords;
                        // contentID stays 0 when the first item was picked by default, giving for
                        // example "show-id=42&content-id=0".
                        metaTags.Template = "/onlineexclusivesponsors.aspx?show-id={0}&content-id={1}".Plug(showID, contentID);
                        // Built from the site's configured url plus the request's path and query,
                        // so the host the request arrived on is not used.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.PhotoURL = OnlineExclusiveShow.DetailHeroImageUrl;
                        metaTags.Description = OnlineExclusiveShow.MetaDescription;
                        // A teaser that matches the title, ignoring case, is dropped so the two
                        // tags do not repeat each other.
                        metaTags.Teaser = OnlineExclusiveShow.Teaser.ToLowerInvariant() == OnlineExclusiveShow.Title.ToLowerInvariant() ? "" : OnlineExclusiveShow.Teaser;
                        metaTags.Title = OnlineExclusiveShow.Title;
                        metaTags.StartPublishDate = OnlineExclusiveShow.StartPublishDate.ToString();
                        metaTags.ContentType = "Show";
                         
                        // Only the first genre and the first subgenre are used; an empty or
                        // missing list leaves the tag unset.
                        var genre = (OnlineExclusiveShow.genre_list != null && OnlineExclusiveShow.genre_list.Count > 0) ? OnlineExclusiveShow.genre_list[0].display_name_headline : "";
                        if (genre.IsSet()) metaTags.Category = genre;

                        var subgenre = (OnlineExclusiveShow.subgenre_list != null && OnlineExclusiveShow.subgenre_list.Count > 0) ? OnlineExclusiveShow.subgenre_list[0].display_name_headline : "";
                        if (subgenre.IsSet()) metaTags.SubCategory = subgenre;
                        Master.SiteMetaTags = metaTags;

                        var menuService = new MenuService();
                        var menu = ShowsController.GetRelatedSubMenu(showID);
                        var menuItems = ShowsController.GetRelatedMainMenuItems(showID);
                        SetupMainmenuitem(OnlineExclusiveShow.main_menu_item, MainNavigationControl);
                        
                        if (contentItem.sub_menu != null)
                        {
                            // push menu item list under related menu object
                            var submenuitems = menuService.GetMenuItemsListRelatedToContent(contentItem.sub_menu.id);
                            SubMenuBreadcrumbControl.SubActive = contentItem.sub_menu.display_name_headline;
                            // Assumes the show has its own sub_menu whenever the content item has
                            // one; a null there throws and ends in the 404.
                            OnlineExclusiveShow.sub_menu.child_menu_items = SubMenuBreadcrumbControl.SubMenuItems = submenuitems;

                            //3rd Level for Magazines
                            if (website.website_type.ToLowerInvariant() == "magazine")
                            {
                                // On magazine sites the main menu item is reloaded as a Menu, its
                                // related Menu supplies the child items, and the result becomes
                                // the breadcrumb's third level.
                                var top = db.Get(OnlineExclusiveShow.main_menu_item.id).ToMenu();
                                var tertiary = (db.GetRelated(Menu.Category, top.id)).ToMenu();
                                if (tertiary != null) top.child_menu_items = (menuService.GetMenuItemsListRelatedToContent(tertiary.id)); ;
                                SubMenuBreadcrumbControl.TertiaryMenu = top;
                            }
                        }

                        if (OnlineExclusiveShow.tertiary_menu != null)
                        {
                            var tertiarymenuitems = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.tertiary_menu.id);
                            if (website.website_type.ToLowerInvariant() == "magazine")
                            {
                                // Magazine sites mark "Sponsors" on both levels; other sites mark
                                // the show title as the active sub item.
                                TertiaryMenuControl.SubActive = "Sponsors";
                                TertiaryMenuControl.TertActive = "Sponsors";
                            }
                            else
                                TertiaryMenuControl.SubActive = OnlineExclusiveShow.Title;
                            OnlineExclusiveShow.tertiary_menu.child_menu_items = TertiaryMenuControl.MenuItems = tertiarymenuitems;
                        }

                        if (OnlineExclusiveShow.fourth_menu != null)
                        {
                            var fourthmenuitems = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.fourth_menu.id);
                            // The fourth-level marker is the lowercase "sponsors", unlike the
                            // "Sponsors" used above.
                            TertiaryMenuControl.FourthActive = "sponsors";
                        }
                        var dfptags = ShowsController.GetRelatedAdTagsDisplay(showID);
                        // A show with no ad tags of its own falls back to the site-wide defaults.
                        if (dfptags.Count == 0) dfptags = website.ad_tag_display_defaults;
                        var noTagdfp = new AdTagsDisplay();
                        var javascript = "";
                        if (OnlineExclusiveShow.Javascript != "")
                        {
                            javascript = OnlineExclusiveShow.Javascript;
                        }
                        else
                        {
                            javascript = "";
                        }
                        // When several tags share a type, the last headerscript tag wins, while
                        // every adpos_top or adpos_bottom tag is passed to its control in turn.
                        foreach (var b in dfptags)
                        {
                            if (b.ad_type.ToLowerInvariant().Equals("headerscript"))
                                noTagdfp = b;

                            if (b.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                SetupAd(b, leaderboard);

                            if (b.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                                SetupAd(b, adpos_bottom);
                        }
                        // With no headerscript tag this passes an empty AdTagsDisplay together
                        // with the show's javascript.
                        SetupHeaderAd(noTagdfp.adtagDFP, headerscript, noTagdfp.id, javascript, noTagdfp.ad_type);

                    }
                    // Runs even when no show was found, as does the premium check below.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        var global = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
                        if (global != null)
                        {
                            global.ShowOtherMagazines = true;
                            global.ShowSpecialInterestMagazines = true;
                            global.ShowMagIssuePromo = true;
                        }
                    }
                    if (website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        // Premium magazine sites never show the top leaderboard, even after
                        // SetupAd filled it.
                        leaderboard.Visible = false;
                    }

                }
                catch (Exception ex)
                {
                    // Every failure in the try, including the 404s thrown inside it, is logged and
                    // reported to the client as a plain 404.
                    log.Exception(ex, ex.Message);
                    throw new System.Web.HttpException(404, "File Not Found");
                }
            }
        }
    }
}
