/*
 * Renders a promo listing, doing all its work on the first request only. OnLoad resolves the
 * listing id from the route or the "listing-id" query string and loads page 1 of the listing with
 * listingPageTake items. It then sets up the breadcrumb and the optional fourth and tertiary
 * menus, binds promo_list to PromoRepeater and fills the master page's meta tags. On a postback
 * the whole body, base.OnLoad included, is skipped, so listingPage stays null and no control is
 * reconfigured.
 */
using SyroVia.Web;
using System;
using System.Linq;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class _PromoListing : BasePage
    {
        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        /// <summary>
        /// Static, so one value is shared by every request to this page type rather than held per
        /// visitor.
        /// </summary>
        protected static string strSavedSearch = "";
        protected static int intSavedPage = 0;
        protected string strSearchText;
        protected int listingID;
        /// <summary>
        /// Set only on a non-postback request and null otherwise.
        /// </summary>
        public ListingPage listingPage;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // BasePage's OnLoad is called only inside this branch, so a postback runs none of
                // it.
                if (!IsPostBack)
                {
                    //*************** BEGIN "BASIC" FUNCTIONALITY ********************
                    //load the super class BasePage
                    base.OnLoad(e);

                    //set up the caching
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                    Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    //pull id from url
                    listingID = Page.RouteData.Values["id"].ToInt(0);
                    if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt(0);
                    // This one-argument Redirect ends the response, so a missing id never reaches
                    // GetFull; the relative path resolves against the current request path.
                    if (listingID == 0) Response.Redirect("default.aspx");


                    //passing the value of storyID to the controls and to the javascript
                    MainNavigationControl.StoryID_To_Use = listingID;

                    //create listing page object
                    ListingPageController lpc = new ListingPageController();
                    // Always the first page, sized by the inherited listingPageTake.
                    listingPage = lpc.GetFull(listingID, 1, listingPageTake);



                    //****************** BEGIN SUBNAV / BREADCRUMB HANDLING *******************
                    if (listingPage.sub_menu != null)
                    {

                        SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                        SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;

                        //call setup_4th_menu only for content type pages (not for sub pages)
                        if (listingPage.listing_type != "RelatedStateAndContentTypeSub")
                        {
                            if (listingPage.forth_menu != null && listingPage.forth_menu.ArrayOfMenuItems.Safe().Any())
                            {
                                SubMenuBreadcrumbControl.FourthMenu = listingPage.forth_menu;
                                SubMenuBreadcrumbControl.selected_fourth_menu_name = listingPage.display_name_headline;
                            }
                        }
                    }
                    ///*************** END  SUBNAV HANDLING ***********************

                    if (listingPage.tertiary_menu != null && listingPage.sub_menu != null)
                    {
                        TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;
                        if (TertiaryMenuControl.MenuItems != null)
                        {
                            // This reads sub_menu, so the tertiary menu is set up only on a
                            // listing that has a sub menu as well.
                            TertiaryMenuControl.SubActive = listingPage.sub_menu.display_name_headline;
                            TertiaryMenuControl.TertActive = listingPage.tertiary_menu.display_name_headline;
                            TertiaryMenuControl.SubMenu = listingPage.sub_menu;

                        }
                    }

                    var promos = listingPage.promo_list;

                    //Show Repeater
                    if (promos.Count > 0)
                    {
                        PromoRepeater.DataSource = promos;
                        PromoRepeater.DataBind();
                    }



                    //bind metatags
                    if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                    metaTags.Template = "/promolisting.aspx?listing-id={0}".Plug(listingID);
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = listingPage.meta_description;
                    // The teaser is blanked when it equals the title ignoring case, e.g. "Deals"
                    // against "DEALS".
                    metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                    metaTags.Title = listingPage.meta_title;

                    // The share image is the first promo's background image, or the site's
                    // icons/og.png under img_filepath when there are no promos.
                    metaTags.PhotoURL = promos.Count > 0 ? promos[0].background_image_url : http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");

                    metaTags.StartPublishDate = listingPage.startpublishdate.ToString();

                    // set content category for adtags
                    var genre = listingPage.genre_list != null && listingPage.genre_list.Count > 0 ? listingPage.genre_list[0].display_name_headline : "";
                    if (genre.IsSet()) metaTags.Category = genre;

                    var subGenre = listingPage.subgenre_list != null && listingPage.subgenre_list.Count > 0 ? listingPage.subgenre_list[0].display_name_headline : "";
                    if (subGenre.IsSet()) metaTags.SubCategory = subGenre;

                    ((dynamic)Master).SiteMetaTags = metaTags;
                }

            }
            catch (Exception err)
            {

                // Rethrows to ASP.NET; with throw err the stack trace starts at this line.
                throw err;
            }
        }


    }
}
