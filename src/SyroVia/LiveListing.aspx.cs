/*
 * Builds the page for one live-stream listing: it reads the listing id from the route or query
 * string, loads the full listing through the listing-page controller, and then fills the master's
 * meta tags, the navigation menus, the ad slots and a repeater of related live streams. Everything
 * runs only on the first GET; on postbacks nothing here runs, not even base.OnLoad. A missing id,
 * a null or "FAILED" listing, or any exception inside the try block sends the visitor to the home
 * page.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class LiveListing : BasePage
    {
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names

        protected int take = 0;
        protected int page = 0;

        public int filterGenreID = 0;

        protected int listingID { get; set; }
        public Elsavel.Data.ListingPage listingPage { get; set; }
        public Elsavel.Data.Video videoItem { get; set; }
        public string ShowTitle { get; set; }

        public string SubMenuName { get; set; }
        public string extra_content_css { get; set; }
        protected override void OnLoad(EventArgs e)
        {

            // The whole body, base.OnLoad included, sits inside this check, so a postback skips
            // the base setup as well as all the data binding below.
            if (!this.Page.IsPostBack)
            {

                base.OnLoad(e);

                Type myClrType = Master.GetType();

                Master.webSite = website;


                // The route value wins; the listing-id query string is tried only when the route
                // yields 0, and Convert.ToInt32 turns a missing (null) query value into 0, which
                // then redirects.
                listingID = Page.RouteData.Values["id"].ToInt(0);
                if (listingID == 0)
                    listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
                if (listingID == 0)
                    Response.Redirect("/default.aspx");

                // take and page are passed to GetFull and kept as protected fields, with 11 and 1
                // as the fallbacks given to ToInt.
                take = Request.QueryString["take"].ToInt(11);
                page = Request.QueryString["page"].ToInt(1);

                try
                {

                    var _listingPageController = new Web.ListingPageController();
                    // The empty string and 0 are passed through as-is; a cms_name of "FAILED" is
                    // treated the same as a null result.
                    listingPage = _listingPageController.GetFull(listingID, page, take, "", 0);

                    if (listingPage == null || listingPage.cms_name == "FAILED")
                        Response.Redirect("/default.aspx");


                    if(listingPage.keywords.IsSet())
                        metaTags.Keywords = listingPage.keywords;
                    // Template points at the listing-id form of the URL, while CanonicalURL and
                    // URL reuse the path and query of the current request on the site's own host.
                    metaTags.Template = "/livelisting.aspx?listing-id={0}".Plug(listingID);
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL =  metaTags.CanonicalURL;
                    metaTags.Description = listingPage.meta_description;
                    // A teaser that only repeats the title is dropped, compared
                    // case-insensitively: teaser "Live Cams" with meta title "live cams" gives an
                    // empty Teaser.
                    metaTags.Teaser = (listingPage.teaser).ToLowerInvariant() == (listingPage.meta_title).ToLowerInvariant() ? "" : listingPage.teaser;
                    metaTags.Title = listingPage.meta_title;
                    metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                    metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                    Master.SiteMetaTags = metaTags;


                    // Microsites show their promo block and hide the network block and the top
                    // leaderboard slot.
                    if (website.website_type.ToLowerInvariant() == "microsite")
                    {
                        micrositepromo_content.Visible = true;
                        network_content.Visible = false;
                        leaderboard.Visible = false;
                        
                    }
                    MainNavigationControl.StoryID_To_Use = listingID;



                    var mmi = listingPage.main_menu_item;
                    var smi = listingPage.sub_menu;
                    var tmi = listingPage.tertiary_menu;
                    // The sub menu takes priority over the tertiary menu. With a tertiary menu
                    // only, that menu is still bound into SubMenuControl, while TertMenuControl
                    // receives the active headline and listing id. With neither menu the whole
                    // submenu panel is hidden. main_menu_item is dereferenced in all three
                    // branches.
                    if (smi != null)
                    {
                        SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                        MainNavigationControl.MainActive = listingPage.main_menu_item.display_name_headline;

                        SetupSubmenu(smi, SubMenuControl, null);
                        SubMenuControl.MainActive = "Watch Live Cams";
                        SubMenuControl.StoryID_To_Use = listingID;

                    }
                    else if (tmi != null)
                    {
                        SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                        MainNavigationControl.MainActive = listingPage.main_menu_item.display_name_headline;

                        SetupSubmenu(tmi, SubMenuControl, null);
                        TertMenuControl.MainActive = listingPage.display_name_headline;
                        TertMenuControl.StoryID_To_Use = listingID;
                    }
                    else
                    {
                        WatchBySubmenuPanel.Visible = false;
                        SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                        MainNavigationControl.MainActive = listingPage.main_menu_item.display_name_headline;

                    }


                    var adtaglist = listingPage.ad_tag_list;
                    // An empty page-level ad list falls back to the website's default ad tags; a
                    // non-empty page list fully replaces the defaults.
                    if (adtaglist.Count == 0)
                        adtaglist = website.ad_tag_display_defaults;

                    foreach (var ad in adtaglist)
                    {

                        // Ad types are matched in lower case; each ad fills at most one slot and
                        // types with no matching slot are ignored.
                        if ((ad.ad_type).ToLowerInvariant().Equals("headerscript"))
                            SetupAd(ad, headerscript);


                        if ((ad.ad_type).ToLowerInvariant().Equals("adpos_righta"))
                            SetupAd(ad, rectangle1   );

                        if ((ad.ad_type).ToLowerInvariant().Equals("adpos_top"))
                            SetupAd(ad, leaderboard);
                        if ((ad.ad_type).ToLowerInvariant().Equals("adpos_bottom"))
                            SetupAd(ad, leaderboard2);

                    }

                    var live_stream_listing_list = new List<Elsavel.Data.ListingPage>();
                    live_stream_listing_list = listingPage.live_stream_listing_list;
                    if (live_stream_listing_list == null)
                    {
                        // When the listing has no stored live-stream list, related listings of the
                        // ListingPage category are loaded from the database instead.
                        live_stream_listing_list = db.GetRelated(Elsavel.Data.ListingPage.Category, listingPage.id, -1).ToListingPages();
                    }

                    if (live_stream_listing_list != null && live_stream_listing_list.Count > 0)
                    {

                        foreach(var l in live_stream_listing_list)
                        {
                            // Each related listing costs one more GetFull call (page 1, take 99),
                            // and only its hero_photo is copied onto the item bound to the
                            // repeater.
                            var assetInfo = _listingPageController.GetFull(l.id, 1, 99, "", 0);
                            l.hero_photo = assetInfo.hero_photo;
                        }
                        LiveStreamRepeater.DataSource = live_stream_listing_list;
                        LiveStreamRepeater.DataBind();
                    }
                    else
                    {

                        // An empty or missing list shows the not-found panel instead of the
                        // repeater.
                        panel_not_found.Visible = true;
                    }


                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {

                        // The footer is searched for by id across the whole page; when it is not
                        // found the cast yields null and the flags are left unset.
                        var magazineglobalfooter = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (magazineglobalfooter != null)
                        {
                            magazineglobalfooter.ShowOtherMagazines = true;
                            magazineglobalfooter.ShowSpecialInterestMagazines = true;
                            magazineglobalfooter.ShowMagIssuePromo = true;
                        }


                    }


                }

                catch (Exception ex)
                {
                    // Any exception in loading or binding is logged and the visitor goes to the
                    // home page.
                    log.Exception(ex, ex.Message);
                    Response.Redirect("/default.aspx");
                }


            }

        }
    }
}
