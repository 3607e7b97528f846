/*
 * Builds a show's hosts page. It reads the show id from route data or from the "show-id" query
 * value, then loads the show from the cache or from the shows controller. It answers 404 when the
 * show is missing, belongs to another website or has no personalities. It then fills the master
 * page's meta tags, and builds the breadcrumb, tertiary and fourth menus from the show's first
 * personality, sub menu and tertiary menu. Depending on the website type, the personality list is
 * bound to one of two repeaters. Ads come from the show's ad tags or the website defaults, and any
 * failure inside the main block is logged and turned into a 404.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System;
namespace SyroVia
{
    /// <summary>
    /// Online Exclusive detail page backing code
    /// </summary>
    public partial class OnlineExclusiveHosts : BasePage
    {
        /// <value>ID attribute of current OnlineExclusive.</value>
        protected int showID { get; set; }

        /// <value>Gets or sets OnlineExclusive object.</value>
        protected Show OnlineExclusiveShow { get; set; }

        /// <value>Gets or sets show title.</value>
        public string ShowTitle { get; set; }

        /// <value>Gets or sets extra content-specific CSS to include in the page.</value>
        public string extra_content_css { get; set; }

        public string friendurl { get; set; }

        /// <summary>
        /// Path set to the default page, or to the helper's 404 redirect path, before each 404 is
        /// thrown.
        /// </summary>
        public string returnurl { get; set; }

        public Helper helper = new Helper();


        /// <summary>
        /// Controls the page's OnLoad event.
        /// </summary>
        /// <param name="e">OnLoad event args.</param>
        protected override void OnLoad(System.EventArgs e)
        {
           
            base.OnLoad(e);

            returnurl = "/default.aspx";

            // try to retrieve show ID from query string
            showID = this.Page.RouteData.Values["id"].ToInt();

            // A missing query value converts to 0, while a non-numeric one throws FormatException
            // before the try block, so it is not turned into a 404 here.
            if (showID == 0)
                showID = Convert.ToInt32(Request.QueryString["show-id"]);

            // show ID is REQUIRED; if not available then redirect to error page
            if (showID == 0)
            {
                returnurl = "/default.aspx";
                // Thrown before the try block, so it propagates without being logged here.
                throw new HttpException(404, "File Not Found");
            }

            MainNavigationControl.StoryID_To_Use = showID;

            // cache this page
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
            // The response is publicly cacheable for cacheSeconds; SetValidUntilExpires(true)
            // makes the ASP.NET output cache ignore client Cache-Control headers that would
            // invalidate it.
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            try
            {
                // initialize online exclusive controller 
                ShowsController showController = new ShowsController();

                // build URL for caching online exclusive object
                string showKey = "";

                // will only retrieve from cache; otherwise, call API for show
                if (showID > 0)
                {
                    // Example key: cacheKey followed by "/show/42/" for show 42; the show entry
                    // lives only 30 seconds.
                    showKey = cacheKey + StringExtensions.Plug("/show/{0}/", showID.ToString());
                    OnlineExclusiveShow = (Show)cache.Get(showKey);

                    // not found in cache so call API for data
                    if (OnlineExclusiveShow == null)
                    {
                        OnlineExclusiveShow = showController.GetByID(showID, websiteID);
                        cache.Set(showKey, OnlineExclusiveShow, DateTime.UtcNow.AddSeconds(30));
                    }
                }

                // The show must belong to the current website, so a valid show id from another
                // site still yields 404.
                if (OnlineExclusiveShow == null ||
                        (OnlineExclusiveShow.website != websiteID))
                {
                    Helper hp = new Helper();
                    string urlToRedirect = hp.GetRedirect404Path();
                    returnurl = urlToRedirect;
                    throw new HttpException(404, "Online Exclusive Show is null OR does not belong to website."
                                                    + "  ShowID=" + showID
                                                    + " :: website=" + websiteID);
                }
                // At least one personality is required; the menu and repeater code below reads
                // personality_list[0] and binds the whole list.
                if (OnlineExclusiveShow.personality_list == null || OnlineExclusiveShow.personality_list.Count == 0)
                {
                    Helper hp = new Helper();
                    string urlToRedirect = hp.GetRedirect404Path();
                    returnurl = urlToRedirect;
                    throw new HttpException(404, "Online Exclusive Show does not have a personality related."
                                                    + "  ShowID=" + showID
                                                    + " :: website=" + websiteID);
                }

                ShowTitle = OnlineExclusiveShow.Title;

                // build and pass meta tags to master page
                if (OnlineExclusiveShow.Keywords.IsSet())
                    metaTags.Keywords = OnlineExclusiveShow.Keywords;

                metaTags.Template = StringExtensions.Plug("/onlineexclusivehosts.aspx?show-id={0}", showID);

                metaTags.CanonicalURL = http_or_https + StringExtensions.Plug("://{0}{1}", website.url, Request.Url.PathAndQuery);
                metaTags.URL = metaTags.CanonicalURL;
                metaTags.PhotoURL = OnlineExclusiveShow.DetailHeroImageUrl;
                metaTags.Description = OnlineExclusiveShow.MetaDescription;
                // The teaser is blanked when it equals the title ignoring case, so a teaser of
                // "HOSTS" for the title "Hosts" gives an empty Teaser.
                metaTags.Teaser = OnlineExclusiveShow.Teaser.ToLowerInvariant() == OnlineExclusiveShow.Title.ToLowerInvariant() ? "" : OnlineExclusiveShow.Teaser;
                metaTags.Title = OnlineExclusiveShow.Title;
                metaTags.ContentType = "Host";
                metaTags.StartPublishDate = OnlineExclusiveShow.StartPublishDate.ToString();

                // Only the first genre's headline becomes the Category, and it is used only when
                // set; sub genres are handled the same way below.
                string contentCat = OnlineExclusiveShow.genre_list != null && OnlineExclusiveShow.genre_list.Count > 0 ? OnlineExclusiveShow.genre_list[0].display_name_headline : ""; 
                if (contentCat.IsSet()) metaTags.Category = contentCat;


                string contentSubCat = OnlineExclusiveShow.subgenre_list != null && OnlineExclusiveShow.subgenre_list.Count > 0 ? OnlineExclusiveShow.subgenre_list[0].display_name_headline : ""; 
                if (contentSubCat.IsSet()) metaTags.SubCategory = contentSubCat;

                


                ((dynamic)Master).SiteMetaTags = metaTags;

                MenuService menuservice = new MenuService();
                Menu itemrelatedSubmenu = showController.GetRelatedSubMenu(showID);
                 MenuItems itemrelatedMainmenu = showController.GetRelatedMainMenuItems(showID);

                 SetupMainmenuitem(OnlineExclusiveShow.main_menu_item, MainNavigationControl);


                if (OnlineExclusiveShow.personality_list != null && OnlineExclusiveShow.personality_list.Count > 0)
                {
                    // The breadcrumb menu is the one related to the first personality, looked up
                    // with the Personality menu type.
                    Menu personalitymenu = menuservice.GetMenuRelatedToContent(OnlineExclusiveShow.personality_list[0].id, (int)Menu.Type.Personality);
                    if (personalitymenu != null)
                    {
                        var personalitymenuitems = menuservice.GetMenuItemsListRelatedToContent(personalitymenu.id, -1);
                        SubMenuBreadcrumbControl.SubActive = personalitymenu.display_name_headline;
                        // The fetched items are stored on the show's sub_menu and also on the
                        // breadcrumb. If sub_menu is null, only the breadcrumb gets them.
                        SubMenuBreadcrumbControl.SubMenuItems = personalitymenuitems;
                        if (OnlineExclusiveShow.sub_menu != null) OnlineExclusiveShow.sub_menu.child_menu_items = personalitymenuitems;

                        // Magazine sites also get a tertiary menu: the main menu item's record is
                        // read as a Menu, and its children come from the category submenu related
                        // to it, when one exists.
                        if (website.website_type.ToLowerInvariant() == "magazine")
                           {
                            // A null main_menu_item throws here, which the catch turns into a 404.
                            Menu parent = db.Get(OnlineExclusiveShow.main_menu_item.id).ToMenu();

                            var relatedSubmenu = db.GetRelated(Menu.Category, parent.id, -1).ToMenu();


                            if (relatedSubmenu != null) parent.child_menu_items = menuservice.GetMenuItemsListRelatedToContent(relatedSubmenu.id, -1);
                            SubMenuBreadcrumbControl.TertiaryMenu = parent;
                        }
                    }
                    else
                    {
                        // Without a personality menu, the show's own sub menu supplies the items,
                        // labelled with the show title plus " Hosts".
                        if (OnlineExclusiveShow.sub_menu != null)
                        {
                            var submenuitems = menuservice.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.sub_menu.id, -1);
                            SubMenuBreadcrumbControl.SubActive = OnlineExclusiveShow.Title + " Hosts";
                            // The chained assignment puts the same fetched list on both the show's
                            // sub menu and the breadcrumb.
                            SubMenuBreadcrumbControl.SubMenuItems = OnlineExclusiveShow.sub_menu.child_menu_items = submenuitems;
                            if (website.website_type.ToLowerInvariant() == "magazine")
                {
                                Menu parent = db.Get(OnlineExclusiveShow.main_menu_item.id).ToMenu();

                                var relatedSubmenu = db.GetRelated(Menu.Category, parent.id, -1).ToMenu();


                                if (relatedSubmenu != null) parent.child_menu_items = menuservice.GetMenuItemsListRelatedToContent(relatedSubmenu.id, -1);
                                SubMenuBreadcrumbControl.TertiaryMenu = parent;
                            }
                        }
                    }
                }
                else
                {
                    if (OnlineExclusiveShow.sub_menu != null)
                    {
                        var submenuitems = menuservice.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.sub_menu.id, -1);
                        SubMenuBreadcrumbControl.SubActive = OnlineExclusiveShow.sub_menu.display_name_headline;
                        SubMenuBreadcrumbControl.SubMenuItems = OnlineExclusiveShow.sub_menu.child_menu_items = submenuitems;
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            Menu parent = db.Get(OnlineExclusiveShow.main_menu_item.id).ToMenu();

                            var relatedSubmenu = db.GetRelated(Menu.Category, parent.id, -1).ToMenu();


                            if (relatedSubmenu != null) parent.child_menu_items = menuservice.GetMenuItemsListRelatedToContent(relatedSubmenu.id, -1);
                            SubMenuBreadcrumbControl.TertiaryMenu = parent;
                        }
                    }

                }
                // Magazine sites mark "Hosts" as both the sub and tertiary active entry; other
                // sites mark the show title.
                if (OnlineExclusiveShow.tertiary_menu != null)
                {
                    var tertiarymenuitems = menuservice.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.tertiary_menu.id, -1);
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        TertiaryMenuControl.SubActive = "Hosts";
                        TertiaryMenuControl.TertActive = "Hosts";
                    }
                    else TertiaryMenuControl.SubActive = OnlineExclusiveShow.Title;
                    TertiaryMenuControl.MenuItems = OnlineExclusiveShow.tertiary_menu.child_menu_items = tertiarymenuitems;
                }
                if (OnlineExclusiveShow.fourth_menu != null)
                {
                    var forthmenuitems = menuservice.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.fourth_menu.id, -1);
                    // The fourth menu's active label is plural only when the show has more than
                    // one personality.
                    if (OnlineExclusiveShow.personality_list.Count > 1) TertiaryMenuControl.FourthActive = "hosts";
                    else TertiaryMenuControl.FourthActive = "host";
                }
                // Premium magazine sites bind hosts to the premium repeater and show mp_article01;
                // all other site types bind the magazine repeater and show HostList_Mag instead.
                if (website.website_type.ToLowerInvariant() == "magazinepremium")
                {
                    //display premium hosts

                    PremiumHostRepeater.DataSource = OnlineExclusiveShow.personality_list;
                    PremiumHostRepeater.DataBind();
                    HostList_Mag.Visible = false;
                    mp_article01.Visible = true;


                }
                else
                {
                    MagazineHostDetailRepeater.DataSource = OnlineExclusiveShow.personality_list;
                    MagazineHostDetailRepeater.DataBind();
                    HostList_Mag.Visible = true;
                    mp_article01.Visible = false;

                }

                AdTagsDisplay headerDFP = new AdTagsDisplay();
  

                string javascript = "";
                // The show's own script is passed to the header ad setup below.
                if (OnlineExclusiveShow.Javascript != "")
                {
                    javascript = OnlineExclusiveShow.Javascript;
                }
                else {
                      javascript = "";

                }

                List<AdTagsDisplay> itemrelatedAdTagsDisplay = showController.GetRelatedAdTagsDisplay(showID);
                // The show's ad tags are used when it has any; otherwise the website's default ad
                // tags apply.
                var adsToUse = OnlineExclusiveShow.ad_tag_list.Count > 0 ? OnlineExclusiveShow.ad_tag_list : website.ad_tag_display_defaults;
                if(adsToUse.Safe().Any())
                foreach (AdTagsDisplay ads in adsToUse)
                {
                    // retrieve headerscript ad
                    if (ads.ad_type.ToLowerInvariant().Equals("headerscript"))
                    {
                        headerDFP = ads;

                        // The header ad also carries the show's script.
                        SetupHeaderAd(headerDFP.adtagDFP, headerscript, headerDFP.id, javascript, headerDFP.ad_type);
                    }

                    // retrieve adpos_top ad

                    if (ads.ad_type.ToLowerInvariant().Equals("adpos_top"))
                    {
                        SetupAd(ads, adpos_top, ads.id);
                        adpos_top.AdId = ads.id;
                        
                    }

                    // retrieve adpos_mid ad

                    if (ads.ad_type.ToLowerInvariant().Equals("adpos_mid"))
                    {
                        SetupAd(ads, adpos_mid);
                        adpos_mid.AdId = ads.id;
                    }
                }

                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    SyroVia.Controls.FooterMagazineGlobal footer =
                    (SyroVia.Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);

                    // The footer is looked up by id in the page, and its flags are set only when
                    // it is found.
                    if (footer != null)
                    {
                        footer.ShowOtherMagazines = true;
                        footer.ShowSpecialInterestMagazines = true;
                        footer.ShowMagIssuePromo = true;
                    }
               
                }

                if (website.website_type.ToLowerInvariant() == "magazinepremium")
                {
                    // On premium sites the position ads are hidden after being set up.
                    adpos_top.Visible = false;
                    adpos_mid.Visible = false;
                }




            }
            catch (Exception ex)
            {
                // This also catches the 404 exceptions thrown above for a missing or foreign show,
                // logging each and rethrowing it as a plain "File Not Found" 404.
                log.Exception(ex, ex.Message);
                throw new HttpException(404, "File Not Found");
            }

        }


        /// <summary>
        /// Marks a repeater menu item as active when its headline contains "host" in any case, and
        /// clears the class otherwise, so "Hosts" and "Our Host" both become active.
        /// </summary>
        protected void RepeaterShowNavMag_ItemCreated(Object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            MenuItems item = (MenuItems)e.Item.DataItem;
            if (item.display_name_headline.ToLowerInvariant().Contains("host"))
            {
                item.css_class = "active";
            }
            else
            {
                item.css_class = "";
            }
        }
    }
}
