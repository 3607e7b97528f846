/*
 * Builds a paged listing of specialty videos during Init on first GET. The listing id comes from
 * the route or the "listing-id" query value, and a request without one is redirected to the home
 * page. The listing page is fetched through a cache key that covers id, page and take. From it the
 * page fills menus, meta tags, ad slots and the header script, and it hides the sticky footer
 * literals. It then hands the video list and the site's hyphenated name to the listing control, or
 * shows NoVideosFound when the list is empty. Errors are logged and the page still renders with
 * whatever was set before the failure.
 */
using System;
using System.Web;
using SyroVia.Controls;
using SyroVia.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class VideoSpecialtyListing : BasePage
    {
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        protected AdControl headerscript;
        protected AdControl adpos_righta;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected System.Web.UI.HtmlControls.HtmlGenericControl magazine_listing_layout;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected VideoListingControlSpecialty VideoListingControl;
        protected System.Web.UI.WebControls.Literal NoVideosFound;
        protected AdControl adpos_bottom;

        protected int listingID
        { get; set; }

        public ListingPage listingPage
        { get; set; }

        public string extra_content_css
        { get; set; }
        protected int take;
        protected int page;

        protected void Page_Init(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The base page's load logic runs here in Init, before website is passed to the
                // master and before anything below reads it.
                base.OnLoad(e);
                Master.webSite = website;
                listingID = this.Page.RouteData.Values["id"].ToInt();
                if (listingID == 0) listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
                // Response.Redirect ends the response by default, so nothing below runs for a
                // missing id.
                if (listingID == 0) Response.Redirect("/default.aspx");

                take = 8;
                page = Request.QueryString["page"].ToInt(1);
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                try
                {
                    // For listing 5, page 2 the key ends in "/listing/5/2/8", because take is
                    // fixed at 8.
                    string memKey = cacheKey + "/listing/" + listingID.ToString() + "/" + page.ToString() + "/" + take;

                    try
                    {
                        // If this fails, listingPage stays null and its first use below throws
                        // into the outer catch, so all remaining setup is skipped.
                        listingPage = GetListingPageFromCache(memKey, listingID, page, listingPageTake);
                    }
                    catch (Exception ex)
                    {
                        log.Exception(ex, ex.Message);
                    }

                    Master.MainNavMenu = website.main_menu;
                    Master.FooterNavMenu = website.footer_menu;
                    var menuService = new MenuService();

                    // The main navigation gets the listing's own main menu item, not the site menu
                    // passed to the master just above.
                    SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                    if (listingPage.sub_menu != null)
                    {
                        listingPage.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, listingPage.sub_menu.id).ToMenuItemss();
                        var submenuitems = menuService.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id);
                        SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                        listingPage.sub_menu.child_menu_items = SubMenuBreadcrumbControl.SubMenuItems = submenuitems;

                        //3rd Level for Magazines
                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            var top = db.Get(listingPage.main_menu_item.id).ToMenu();
                            var tertiary = (db.GetRelated(Menu.Category, top.id)).ToMenu();
                            if (tertiary != null) top.child_menu_items = (menuService.GetMenuItemsListRelatedToContent(tertiary.id)); ;
                            SubMenuBreadcrumbControl.TertiaryMenu = top;
                        }
                    }
                    // Requires sub_menu as well, because the tertiary control's SubActive and
                    // SubMenu are read from it.
                    if (listingPage.tertiary_menu != null && listingPage.sub_menu != null)
                    {
                        listingPage.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, listingPage.tertiary_menu.id).ToMenuItemss();
                        var tertiarymenuitems = menuService.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id);
                        TertiaryMenuControl.SubActive = listingPage.sub_menu.display_name_headline;
                        TertiaryMenuControl.TertActive = listingPage.tertiary_menu.display_name_headline;
                        listingPage.tertiary_menu.child_menu_items = TertiaryMenuControl.MenuItems = tertiarymenuitems;
                        TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                    }
                    if (listingPage.forth_menu != null)
                    {
                        var fourthmenuitems = menuService.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id);
                    }
                    if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                    // The template names only the listing id, so every page of the listing shares
                    // it.
                    metaTags.Template = "/VideoSpecialtyListing.aspx?id={0}".Plug(listingID);
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = listingPage.meta_description;
                    // A teaser equal to the meta title, ignoring case, is blanked so the two do
                    // not repeat.
                    metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                    metaTags.Title = listingPage.meta_title;
                    // The share image is always the site's og.png icon under img_filepath,
                    // whatever the listing contains.
                    metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                    metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                    var genre = (listingPage.genre_list != null && listingPage.genre_list.Count > 0) ? listingPage.genre_list[0].display_name_headline : "";
                    if (genre.IsSet()) metaTags.Category = genre;
                    var subgenre = (listingPage.subgenre_list != null && listingPage.subgenre_list.Count > 0) ? listingPage.subgenre_list[0].display_name_headline : "";
                    if (subgenre.IsSet()) metaTags.SubCategory = subgenre;
                    Master.SiteMetaTags = metaTags;
                    var noTagdfp = new AdTagsDisplay();
                    var javascript = "";
                    if (listingPage.javascript != "")
                    {
                        javascript = listingPage.javascript;
                    }
                    else
                    {
                        javascript = "";
                    }
                    var dfptags = listingPage.ad_tag_list;
                    // A listing with no ad tags falls back to the site-wide defaults.
                    if (dfptags.Count == 0) dfptags = website.ad_tag_display_defaults;
                    // The last headerscript tag wins; each of the three position types is passed
                    // to its matching control.
                    foreach (var ad in dfptags)
                    {
                        if (ad.ad_type.ToLowerInvariant().Equals("headerscript"))
                            noTagdfp = ad;

                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_righta"))
                            SetupAd(ad, adpos_righta);

                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_top"))
                            SetupAd(ad, adpos_top);

                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                            SetupAd(ad, adpos_bottom);
                    }
                    // With no headerscript tag this passes an empty AdTagsDisplay together with
                    // the listing's javascript.
                    SetupHeaderAd(noTagdfp.adtagDFP, headerscript, noTagdfp.id, javascript, noTagdfp.ad_type);

                    //If Video is playing do not show Visual Dollar.
                    var footernav = (Footer)Extensions.FindControlInControl("FooterNavigation", Page);
                    // Each literal is hidden only if it is found, so a footer without some of them
                    // is left as it is.
                    if (footernav != null)
                    {
                        var control = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfooternet", footernav);
                        if (control != null) control.Visible = false;

                        control = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfootermag", footernav);
                        if (control != null) control.Visible = false;

                        control = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfootermicro", footernav);
                        if (control != null) control.Visible = false;
                    }

                    var videoItems = listingPage.video_list;
                     
                    // A null or empty video list shows the NoVideosFound literal and skips the
                    // listing control setup.
                    if (videoItems == null || videoItems.Count == 0)
                    {
                        NoVideosFound.Visible = true;
                    }
                    else
                    {
                        VideoListingControl.videoListing = videoItems;
                        VideoListingControl.listingID = listingID; //set this so listing control can setup paging.

                        var magwebsite = db.Get(listingPage.website).ToWebsite();
                        // The listing's website record supplies the name, with spaces turned into
                        // hyphens and lowercased, so "Field Notes" becomes "field-notes".
                        VideoListingControl.websiteName = magwebsite.display_name_headline.Replace(" ", "-").ToLower();

                        // Magazine footer flags are set only when there are videos to list.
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
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged; no status change or redirect follows, so a partly
                    // set up page is served.
                    log.Exception(ex, ex.Message);
                }
            }
        }
    }
}
