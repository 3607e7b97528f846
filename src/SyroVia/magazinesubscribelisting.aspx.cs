/*
 * On the first, non-postback request this page resolves a listing id from the route or the query
 * string and loads that listing page from cache. A missing or failed listing sends the request to
 * the 404 path. A found listing fills the meta tags, the navigation menus, the ad slots and the
 * footer switches. Two feed URLs taken from the portal home page then fill two magazine repeaters.
 * The first shows magazines matching the website's genres; the second shows up to five randomly
 * ordered magazines matching the listing's own genres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using SyroVia.Web;
using Elsavel;
using Elsavel.Data;
using SyroVia.Controls;

namespace SyroVia
{
/// <summary>
/// Page that lists magazines to subscribe to or buy for one listing; all of its work runs in OnLoad
/// and only when the request is not a postback.
/// </summary>
public class MagazineSubscribeListing : BasePage
{
    /// <summary>
    /// Public string fields stay empty unless OnLoad assigns them; NewsStandURL and MagazineType
    /// are set near the end of the load.
    /// </summary>
    public string PageTitle = "";
    public string websiteUrl = "";
    public string NewsStandURL = "";
    public string MagazineType = "";
    /// <summary>
    /// Null until OnLoad copies the website's default ad tags into it, and it is only replaced when
    /// those defaults have at least one entry.
    /// </summary>
    protected List<AdTagsDisplay> adtaglist;
    protected ListingPage listingPage = null;
    /// <summary>
    /// Zero means no listing id was found; the listing page is only fetched from cache when this is
    /// above zero.
    /// </summary>
    protected int listingID = 0;
    public string mediaAnalyticsBeacon { get; set; }
    protected AdControl headerscript;
    protected MainNavigation MainNavigationControl;
    protected AdControl adpos_top;
    protected SubMenuBreadcrumb SubMenuBreadcrumb;
    protected TertiaryMenuControl TertiaryMenuControl;
    protected System.Web.UI.HtmlControls.HtmlGenericControl OtherMagazineSubscribeSection;
    protected Literal SubscribeLiteral;
    protected Repeater MagazineSubscribeRepeater;
    protected System.Web.UI.HtmlControls.HtmlGenericControl SpecialInterestMagazineSubscribeSection;
    protected Literal BuyMagazinesLiteral;
    protected Repeater MagazineBuyRepeater;

    /// <summary>
    /// Everything below runs only on the first request, so a postback reuses whatever the controls
    /// kept from the first render.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        if (!IsPostBack)
        {
            base.OnLoad(e);
            var siteMaster = this.Master.GetType();
            // The route value "id" comes first, and the "listing-id" query value is tried only
            // when the route gives 0.
            listingID = this.Page.RouteData.Values["id"].ToInt(0);

            if (listingID == 0)
            {
                listingID = Request.QueryString["listing-id"].ToInt(0);
            }

            Helper helper = new Helper();
            string Redirect404Path = helper.GetRedirect404Path();
            ((dynamic)Master).MainNavMenu = website.main_menu;
            ((dynamic)Master).FooterNavMenu = website.footer_menu;
            mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;

            MagazineHomePage objMagazineHomePage = null;
            // Only magazine websites load the magazine home page. For other types it stays null,
            // so the section labels set through ?. become null and NewsStandURL falls back to the
            // group setting.
            if (website.website_type.ToLowerInvariant() == "magazine")
                objMagazineHomePage = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);


            // Set again after the meta tags are built, so this early value only matters to code
            // that reads it in between.
            MainNavigationControl.StoryID_To_Use = listingID;

            if( website.ad_tag_display_defaults.Safe().Any() )
                adtaglist = website.ad_tag_display_defaults;

            if (adtaglist.Safe().Any())
            {

                foreach (AdTagsDisplay objAdTag in adtaglist)
                {
                    // This first pass sets up the header script from the site defaults. The second
                    // pass over the ad tags may set it up again from the listing's own tags, with
                    // the page script added.
                    if (objAdTag.ad_type.ToLowerInvariant().Equals("headerscript"))
                    {
                        SetupAd(objAdTag, headerscript, objAdTag.id);
                        headerscript.AdId = objAdTag.id;
                    }
                }
            }



            // Key format: for cacheKey "k", listing 42, page 1 and listingPageTake 10 the key is
            // "k/listing/42/1/10". Each page and page size of a listing is therefore cached on its
            // own.
            var cachekeyfeed = cacheKey + "/listing/" + listingID + "/" + page + "/" + listingPageTake;
            if (listingID > 0)
                listingPage = GetListingPageFromCache(cachekeyfeed, listingID, page, listingPageTake);

            // A null listing (id 0 or a cache miss) or one whose cms_name is "FAILED" is
            // transferred to the 404 path. Server.Transfer ends this page's execution, so the code
            // below can assume listingPage is set.
            if (listingPage == null || listingPage.cms_name == "FAILED")
            {
                Server.Transfer(Redirect404Path);
            }


            // The template path always uses the query-string form, even when the id came from the
            // route.
            metaTags.Template = "/magazinesubscribelisting.aspx?listing-id=" + listingID;

            // keywords

            if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;


            // canonicalUrl

            metaTags.CanonicalURL = http_or_https + "://{0}/magazine-listing/{1}".Plug(website.url, listingID);
            // The page URL copies the canonical address. For site url "mag.example" and listing 42
            // it is http_or_https + "://mag.example/magazine-listing/42".
            metaTags.URL = metaTags.CanonicalURL;

            // description

            metaTags.Description = listingPage.meta_description.ToNonSpecialCharacters();
            // The teaser is blanked when it equals the meta description ignoring case, so the same
            // text is not emitted twice.
            metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_description.ToLowerInvariant() ? "" : listingPage.teaser.ToNonSpecialCharacters();
            metaTags.Title = listingPage.meta_title.ToNonSpecialCharacters();

            // photo

            metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
            // Dates are written in sortable form without a time zone suffix.
            metaTags.StartPublishDate = listingPage.startpublishdate.ToString("yyyy-MM-ddTHH:mm:ss");
            metaTags.ModifyDate = listingPage.modifydate.ToString("yyyy-MM-ddTHH:mm:ss");
            ((dynamic)Master).SiteMetaTags = metaTags;
            ((dynamic)Master).MainNavMenu = website.main_menu;
            ((dynamic)Master).FooterNavMenu = website.footer_menu;

            MainNavigationControl.SocialMenu = website.social_menu;
            MainNavigationControl.StoryID_To_Use = listingID;

            /// get feed url

            PortalHomePage objPortalHome = db.GetbyCategory(PortalHomePage.Category).ToPortalHomePage();
            string feeds = objPortalHome.feed_url;
            // The portal's feed_url holds semicolon-separated URLs. The first feeds the subscribe
            // link and the "other magazines" section; the second, if present, feeds the
            // special-interest buy section.
            string[] feedUrls = feeds.Split(";");
            if (feedUrls != null && feedUrls.Length > 0)
            {
                string feedUrl = feedUrls[0];
                // The first feed URL doubles as the navigation's subscribe link.
                MainNavigationControl.subscribeLink = feedUrl;

            }

            //setup Navigation
            // Get Main Menu
            SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

            {
                /// Setup Submenu
                MenuService objMenuService = new MenuService();
                if (listingPage.sub_menu != null)
                {
                    // The sub menu's children are loaded here because their count decides later
                    // which headline the tertiary menu marks active.
                    listingPage.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category,
                                                           listingPage.sub_menu.id, -1).ToMenuItemss();

                    var lstItems = objMenuService.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id, -1);
                    SubMenuBreadcrumb.SubActive = listingPage.sub_menu.display_name_headline;
                    SubMenuBreadcrumb.SubMenuItems = listingPage.sub_menu.child_menu_items;
                }

                if (listingPage.tertiary_menu != null)
                {
                    listingPage.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category,
                                                           listingPage.tertiary_menu.id, -1).ToMenuItemss();

                    var lstItems = objMenuService.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id, -1);
                    TertiaryMenuControl.SubActive = listingPage.sub_menu?.display_name_headline;
                    // With no submenu or more than two submenu children the tertiary headline is
                    // shown as active, otherwise the submenu headline is.
                    TertiaryMenuControl.TertActive = listingPage.sub_menu == null || listingPage.sub_menu.child_menu_items.Count > 2 ? listingPage.tertiary_menu.display_name_headline : listingPage.sub_menu.display_name_headline;
                    // The chained assignment replaces the tertiary children just loaded from the
                    // database with the items from the menu service, and the control receives the
                    // same list.
                    TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items = lstItems;
                    TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                }

                if (listingPage.forth_menu != null)
                {
                    var lstItems = objMenuService.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id, -1);
                    // The fourth level marks the listing's own headline as active, not the fourth
                    // menu's.
                    TertiaryMenuControl.FourthActive = listingPage.display_name_headline;
                }

            }
            // jscript
            string jscript = "";
            // The listing's own script is passed to the header ad setup below, so it is emitted
            // together with the header script tag.
            if ((listingPage.javascript) != "")
            {
                jscript = listingPage.javascript;
            }
            else
            {
                jscript = "";
            }


            //Ad tag management
            AdTagsDisplay objAdTag1 = new AdTagsDisplay();


            // The listing's ad tags win whenever it has at least one; otherwise the website
            // defaults are used again.
            List<AdTagsDisplay> lstAdTagDisplays = listingPage.ad_tag_list != null && listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;
            if (lstAdTagDisplays.Safe().Any())
            {
                foreach (AdTagsDisplay objAdTag in lstAdTagDisplays)
                {
                    if (objAdTag.ad_type.ToLowerInvariant().Equals("headerscript"))
                    {
                        objAdTag1 = objAdTag;
                        // When several header-script tags exist, each one is set up in turn and
                        // the last one wins.
                        SetupHeaderAd(objAdTag1.adtagDFP, headerscript, objAdTag1.id, jscript, objAdTag1.ad_type);
                    }

                    if (objAdTag.ad_type.ToLowerInvariant().Equals("adpos_top"))
                    {
                        SetupAd(objAdTag, adpos_top, objAdTag.id);
                        adpos_top.AdId = objAdTag.id;
                    }

                    if (objAdTag.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                    {
                        // The bottom ad lives in the global magazine footer of the master page, so
                        // it is only set up on magazine websites. It is set up only when that
                        // footer contains an "adpos_bottom" control.
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            // Find the global magazine banner footer ad
                            FooterMagazineGlobal FooterMagazineGlobal = ((SiteMaster_Magazine)this.Page.Master).FindControl("FooterMagazineGlobal") as FooterMagazineGlobal;
                            AdControl adpos_bottom_magazine = (AdControl)FooterMagazineGlobal.FindControl("adpos_bottom");
                            if (adpos_bottom_magazine != null)
                            {
                                SetupAd(objAdTag, adpos_bottom_magazine);
                                adpos_bottom_magazine.AdId = objAdTag.id;
                            }
                        }
                    }
                }
            }

            //footer page management

            //FooterMagazineGlobal

            FooterMagazineGlobal footerMagazineGlobal = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
            // This page renders its own magazine lists, so the footer's other-magazines,
            // special-interest and issue-promo blocks are switched off.
            if (footerMagazineGlobal != null)
            {
                footerMagazineGlobal.ShowOtherMagazines = false;
                footerMagazineGlobal.ShowSpecialInterestMagazines = false;
                footerMagazineGlobal.ShowMagIssuePromo = false;
            }


            //Footer Navigation 
            var footerNavigation = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
            // Each sticky and fixed footer literal is hidden only if it is found under the footer
            // navigation; missing ones are skipped.
            if (footerNavigation != null)
            {
                Literal ltr = null;
                ltr = (Literal)Extensions.FindControlInControl("stickyfooternet", footerNavigation);
                if (ltr != null) ltr.Visible = false;
                ltr = (Literal)Extensions.FindControlInControl("stickyfootermag", footerNavigation);
                if (ltr != null) ltr.Visible = false;
                ltr = (Literal)Extensions.FindControlInControl("stickyfootermicro", footerNavigation);
                if (ltr != null) ltr.Visible = false;
                ltr = (Literal)Extensions.FindControlInControl("fixedadfooter", footerNavigation);
                if (ltr != null) ltr.Visible = false;
            }



            List<MagazineFeed> lstFiltered = new List<MagazineFeed>();
            List<MagazineFeed> lstMagazines = new List<MagazineFeed>();


            // The section stays hidden unless the first feed returns at least one magazine and the
            // repeater is bound.
            OtherMagazineSubscribeSection.Visible = false;
            if (feedUrls != null && feedUrls.Length > 0)
            {
                string feedUrl = feedUrls[0];

                lstMagazines = GetPortalMagazinesListingFeed(feedUrl);
                if (lstMagazines == null || lstMagazines.Count == 0)
                {
                    OtherMagazineSubscribeSection.Visible = false;
                }
                else
                {  // other magazine subscirbe listing
                   // filteration start
                    var lstGenreList = website.genres;
                    // With no website genres the feed is shown unfiltered. Otherwise only
                    // magazines sharing a genre with the website remain.
                    if (lstGenreList != null && lstGenreList.Count > 0)
                        if (lstMagazines != null && lstMagazines.Count > 0)
                        {
                            foreach (var magFeed in lstMagazines)
                            {
                                // Genre matching splits the feed's genre text on commas and
                                // compares each part to the genre headlines ignoring case, without
                                // trimming. For "Cars,Travel" against a website genre "travel" the
                                // magazine is added once. A part " Travel" with a leading space
                                // would not match.
                                var arrLstGenre = magFeed.genre.Split(",");
                                for (int i = 0; i < arrLstGenre.Length; i++)
                                {
                                    foreach (var Genre in lstGenreList)
                                    {
                                        if (arrLstGenre[i].ToLowerInvariant() == Genre.display_name_headline.ToLowerInvariant())
                                        {
                                            // The title check keeps a magazine from being added
                                            // again when several of its genres match.
                                            var lstDupFree = lstFiltered.Where(m => m.title == magFeed.title).ToList();
                                            if (lstDupFree == null || lstDupFree.Count == 0)
                                                lstFiltered.Add(magFeed);
                                        }
                                    }
                                }
                            }
                            lstMagazines = lstFiltered;
                        }
                    //filteration end
                    SubscribeLiteral.Text = "<h2>{0}</h2>".Plug(objMagazineHomePage?.genre_magazine_label);
                    // The label comes from the magazine home page and is empty when that page was
                    // not loaded.
                    MagazineSubscribeRepeater.DataSource = lstMagazines.ToList();
                    MagazineSubscribeRepeater.DataBind();
                    OtherMagazineSubscribeSection.Visible = true;
                }
            }
            else
            {
                OtherMagazineSubscribeSection.Visible = false;
            }

            //buynow;
            var lstFilteredBuy = new List<MagazineFeed>();
            SpecialInterestMagazineSubscribeSection.Visible = false;
            string feedUrlBuy = "";

            // The newsstand link prefers the home page value, then a group setting named
            // newsstand_url matched ignoring case, then a fixed default.
            NewsStandURL = objMagazineHomePage?.newsstand_url;
            if (NewsStandURL == null || NewsStandURL == "")
            {
                var settingKey = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "newsstand_url".ToUpper());
                NewsStandURL = settingKey != null ? settingKey.Value.ToString() : "https://www.newsstand.example";
            }

            // With fewer than two feed URLs feedUrlBuy stays empty, and the call below is still
            // made with "".
            if (feedUrls != null && feedUrls.Length > 1)
            {
                //Buy now - Special interest
                feedUrlBuy = feedUrls[1];

            }
            lstMagazines = GetPortalMagazinesListingFeed(feedUrlBuy);
            if (lstMagazines != null && lstMagazines.Count > 0)
            {
                if (lstMagazines == null || lstMagazines.Count == 0)
                {
                    SpecialInterestMagazineSubscribeSection.Visible = false;
                }
                else
                {  // special mag manual
                    // This section filters by the listing's genres, not the website's. With no
                    // listing genres lstFilteredBuy stays empty, and the section is bound with no
                    // items but still made visible.
                    var lstGenreList = listingPage.genre_list;
                    if (lstGenreList != null && lstGenreList.Count > 0)
                        if (lstMagazines != null && lstMagazines.Count > 0)
                            foreach (var magfeed in lstMagazines)
                            {
                                var arrLstGenre = magfeed.genre.Split(",");
                                for (int i = 0; i < arrLstGenre.Length; i++)
                                {
                                    foreach (var Genre in lstGenreList)
                                    {
                                        if (arrLstGenre[i].ToLowerInvariant() == Genre.display_name_headline.ToLowerInvariant())
                                        {
                                            var lstDupFree = lstFilteredBuy.Where(m => m.title == magfeed.title).ToList();
                                            if (lstDupFree == null || lstDupFree.Count == 0)
                                                lstFilteredBuy.Add(magfeed);
                                        }
                                    }
                                }
                            }
                    BuyMagazinesLiteral.Text = "<h2>{0}</h2>".Plug(objMagazineHomePage?.specalized_magazine_label);
                    MagazineType = objMagazineHomePage?.specalized_magazine_label;
                    // Shuffling before Take(5) shows a random set of at most five matching
                    // magazines on each first load.
                    lstFilteredBuy.Shuffle();
                    MagazineBuyRepeater.DataSource = lstFilteredBuy.Take(5).ToList();
                    MagazineBuyRepeater.DataBind();
                    SpecialInterestMagazineSubscribeSection.Visible = true;
                }
            }
            else
            {
                // The section stays hidden when the buy feed returns null or no magazines.
                SpecialInterestMagazineSubscribeSection.Visible = false;
            }


        }
    }

}
}
