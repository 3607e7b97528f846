/*
 * Builds a video listing page for a microsite on the first, non-postback request. It finds a
 * listing ID from the route or query string and loads that listing page and its first show through
 * caches. It then fills the promo and subgenre repeaters, the magazine subscribe block, the ad
 * slots, the menus and the meta tags. listingPage, page and take are set in Page_Init and read
 * again by SetTopVideosBySubGenre, so that method only gives useful results after Page_Init has
 * run in the same request. Promo items become hand-built HTML snippets, and subgenre items get up
 * to four matching videos each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using SyroVia.Controls;
using System.Xml.Serialization;
using System.IO;
using RestSharp;
namespace SyroVia
{
    public partial class VideoListingMicroSite : BasePage
    {
        protected string PageTitle, subnavStr, tertnavStr, subnavLink, ternavLink, subnavText, tertnav;
        protected string type, returnurl;
        /// <summary>
        /// listingID comes from the route or query string, with 0 meaning none was found; showID is
        /// taken from the first show on the listing; page is 1-based; take is how many items are
        /// requested per page.
        /// </summary>
        protected int listingID, showID, start, take, page;
        protected PortalHomePage portalHomePage;
        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected System.Web.UI.WebControls.Repeater PromoRepeater, trendingVideosBySubGenreRepeater;
        protected System.Web.UI.HtmlControls.HtmlGenericControl getmagazineSection;
        protected Show showItem { get; set; }
        protected PortalMagazineSubscribe SubscribeMagazineControl;
        public int pagerPageCount { get; set; }
        public int pagerCurrentPage { get; set; }
        /// <summary>
        /// Starts as an empty instance and is replaced only when a listing ID is found, so with no
        /// ID the null check in Page_Init still passes and this default object is rendered.
        /// </summary>
        public ListingPage listingPage = new ListingPage();
        protected Helper helper = new Helper();
        //
        //  Load
        //
        protected void Page_Init(object sender, EventArgs e)
        {
            // All setup happens only on the first request; on a postback none of the controls, ads
            // or meta tags are configured here.
            if (IsPostBack == false)
            {
                base.OnLoad(e);
                // Lookup order is the route value "id", then the query "id", then the query
                // "listing-id"; each later source is tried only while the result is still 0.
                listingID = this.Page.RouteData.Values["id"].ToInt(0);
                if (listingID == 0) listingID = Request.QueryString["id"].ToInt(0);
                if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt(0);
                // take is copied before the portal branch changes listingPageTake, so on portal
                // sites take ends up 4 and the new value of 20 does not feed into it here.
                take = listingPageTake;
                if (website.website_type.ToLowerInvariant() == "portal")
                {
                    take = 4;
                    listingPageTake = 20;
                }
                // SetValidUntilExpires(true) makes the output cache keep the response until the
                // expiry, ignoring client headers that would otherwise invalidate it.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetValidUntilExpires(true);
                // Defaults to page 1 when the query has no page value.
                page = Request.QueryString["page"].ToInt(1);
                type = Request.QueryString["type"].ToStringOrNull();
                ((dynamic)Master).MainNavMenu = website.main_menu;
                ((dynamic)Master).FooterNavMenu = website.footer_menu;
                MainNavigationControl.StoryID_To_Use = listingID;
                portalHomePage = GetPortalHomePageFromCache(cacheKeyHomePage, website.portal_homepage.id, website.id);
                try
                {
                    if (listingID > 0)
                    {
                        // For example, listingID 12, page 2 and take 4 give cacheKey +
                        // "/videolistingmicrosite/12/2/4361646", because the constant is appended
                        // with no separator.
                        string key = cacheKey + "/videolistingmicrosite/" + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString()+"361646";
                        listingPage = GetListingPageFromCache(key, listingID, page, take, "361646", 0);
                    }
                    // A cms_name of "FAILED" marks a listing that did not load, and all page
                    // rendering below is skipped for it.
                    if (listingPage != null && listingPage.cms_name != "FAILED")
                    {
                        if (listingPage.show_list != null && listingPage.show_list.Count > 0)
                        {
                            // Only the first show in the list is used for this page.
                            showID = listingPage.show_list[0].ID;
                            if (showID > 0)
                            {
                                string keyShow = cacheKey + "/show/{0}/".Plug(showID);
                                ShowsController c = new ShowsController();
                                // Cache-aside read: on a miss, the show record is read from the
                                // database, reloaded through the controller for that record's
                                // website, and cached for cacheSecondsLong.
                                showItem = (Show)cache.Get(keyShow);
                                if (showItem == null)
                                {
                                    showItem = db.Get(showID).ToShow();
                                    showItem = c.GetByID(showID, showItem.website);                                    

                                    if (showItem != null)
                                    {
                                        cache.Set(keyShow, showItem, DateTime.Now.AddSeconds(cacheSecondsLong));

                                    }
                                    else
                                    {
                                        // A missing show ends the request with a 404, which the
                                        // catch below logs and rethrows.
                                        returnurl = "/default.aspx";
                                        throw new HttpException(404, "File Not Found");
                                    }
                                }
                            }
                        }
                        // The promo repeater is bound only when there are promos; otherwise it
                        // stays unbound and renders nothing.
                        if (listingPage.promo_list != null && listingPage.promo_list.Count > 0)
                        {
                            PromoRepeater.DataSource = listingPage.promo_list;
                            PromoRepeater.DataBind();
                        }

                        // Subgenre rows are bound only for the "relatedgenreandsubgenre" listing
                        // type, compared case-insensitively.
                        if (listingPage.listing_type.ToLowerInvariant() == "relatedgenreandsubgenre")
                        {
                            trendingVideosBySubGenreRepeater.DataSource = listingPage.subgenre_list;
                            trendingVideosBySubGenreRepeater.DataBind();
                        }
                        // The subscribe block is hidden by default and shown only when the feed
                        // returns magazines.
                        SubscribeMagazineControl.Visible = false;
                        string feed_url = this.website.portal_homepage.feed_url;
                        // feed_url can hold several URLs separated by ';', but only the first one
                        // is fetched.
                        string[] _listFeedUrl = feed_url.Split(";");
                        if (_listFeedUrl != null && _listFeedUrl.Length > 0)
                        {
                            string url = _listFeedUrl[0];
                            var feedMags = GetPortalMagazinesListingFeed(url);
                            // With no magazines, both the control and its wrapping section are
                            // hidden; otherwise both are shown and the control is set up for
                            // subscriptions.
                            if (feedMags == null || feedMags.Count == 0)
                            {

                                SubscribeMagazineControl.Visible = false;
                                getmagazineSection.Visible = false;
                            }
                            else
                            {
                                getmagazineSection.Visible = true;
                                SubscribeMagazineControl.FeedMagazines = feedMags;
                                SubscribeMagazineControl.Visible = true;
                                SubscribeMagazineControl.ActionType = "subscribe";
                                SubscribeMagazineControl.cssClass = "caro-item";
                            }



                        }
                        else
                        {
                            SubscribeMagazineControl.Visible = false;
                            getmagazineSection.Visible = false;
                        }

                        //Header Ad 
                        AdTagsDisplay _ad_headerscript = new AdTagsDisplay();
                        AdTagsDisplay _ad_topscript = new AdTagsDisplay();
                        AdTagsDisplay _ad_bottomscript = new AdTagsDisplay();
                        AdTagsDisplay _ad_bottomA_script = new AdTagsDisplay();
                        string js = "";
                        if (listingPage.javascript != "")
                        {
                            js = listingPage.javascript;
                        }
                        else
                        {
                            js = "";
                        }
                        // Ad tags set on the listing take precedence, and the site-wide defaults
                        // are used only when the listing has none.
                        List<AdTagsDisplay> ad_tag_list = listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;
                        if (ad_tag_list.Safe().Any())
                        {
                            // Each tag is matched to a slot by ad_type, compared
                            // case-insensitively, and types that match no slot are ignored. If two
                            // tags share a type, both are applied to the same control in list
                            // order, so AdId ends up with the later tag's id.
                            foreach (AdTagsDisplay ad in ad_tag_list)
                            {
                                if (ad.ad_type.ToLowerInvariant().Equals("headerscript"))
                                {
                                    _ad_headerscript = ad;
                                    // Only the header script receives the listing's own JavaScript
                                    // along with the tag.
                                    SetupHeaderAd(_ad_headerscript.adtagDFP, headerscript, _ad_headerscript.id, js,_ad_headerscript.ad_type);

                                }
                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                {
                                    SetupAd(ad, adpos_top, ad.id);
                                    adpos_top.AdId = ad.id;
                                }
                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                                {
                                    // The bottom slots belong to the footer of the portal master
                                    // page; each one is looked up by control ID and skipped if it
                                    // is not found.
                                    FooterPortal _footerportal = ((Site_Portal)this.Page.Master).FindControl("FooterPortal") as FooterPortal;
                                    AdControl _adpos_bottomA = (AdControl)_footerportal.FindControl("adpos_bottomA");
                                    if (_adpos_bottomA != null)
                                    {
                                        SetupAd(ad, _adpos_bottomA);
                                        _adpos_bottomA.AdId = ad.id;
                                    }
                                }
                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_bottomb"))
                                {
                                    FooterPortal _footerportal = ((Site_Portal)this.Page.Master).FindControl("FooterPortal") as FooterPortal;
                                    AdControl _adpos_bottomB = (AdControl)_footerportal.FindControl("adpos_bottomB");
                                    if (_adpos_bottomB != null)
                                    {
                                        SetupAd(ad, _adpos_bottomB);
                                        _adpos_bottomB.AdId = ad.id;
                                    }
                                }
                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                                {
                                    FooterPortal _footerportal = ((Site_Portal)this.Page.Master).FindControl("FooterPortal") as FooterPortal;
                                    AdControl _adpos_bottom = (AdControl)_footerportal.FindControl("adpos_bottom");
                                    if (_adpos_bottom != null)
                                    {
                                        SetupAd(ad, _adpos_bottom);
                                        _adpos_bottom.AdId = ad.id;
                                    }
                                }
                            }
                        }
                        SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                        if (listingPage.sub_menu != null)
                        {
                            // The breadcrumb shows the sub menu's headline as the active entry and
                            // its children as the items.
                            SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                            SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                        }
                        if (listingPage.tertiary_menu != null)
                        {
                            TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;
                            // The second level is always marked "Videos" on this page, while the
                            // third level uses the tertiary menu's headline.
                            TertiaryMenuControl.SubActive = "Videos";
                            TertiaryMenuControl.TertActive = listingPage.tertiary_menu.display_name_headline;
                            TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                        }
                        if (listingPage.forth_menu != null)
                        {
                            // When a fourth menu level exists, the listing's own headline is
                            // marked active at that level.
                            TertiaryMenuControl.FourthActive = listingPage.display_name_headline;
                        }
                        // Meta Tags default setup
                        if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                        metaTags.Template = "/videolistingmicrosite.aspx?listing-id={0}".Plug(listingID);
                        // The canonical URL is built from the scheme, the site host and the
                        // request path including its query, so each page number gets its own
                        // canonical URL.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = listingPage.meta_description;
                        // The teaser is blanked when it equals the meta title ignoring case, so
                        // the same text is not emitted twice.
                        metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                        metaTags.Title = listingPage.meta_title;
                        PageTitle = metaTags.Title;
                        // Category and subcategory come from the first entry of each list and are
                        // set only when non-empty.
                        string SiteCategory = (listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count > 0) ? listingPage.contenttypes_list[0].display_name_headline : "";
                        if (SiteCategory.IsSet()) metaTags.Category = SiteCategory;
                        string SubCategory = (listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0) ? listingPage.subcontenttypes_list[0].display_name_headline : "";
                        if (SubCategory.IsSet()) metaTags.SubCategory = SubCategory;
                        // The promo logo is used as the share image when a promo exists; otherwise
                        // the site's og.png icon is used.
                        if (listingPage.promo != null)
                        {
                            metaTags.PhotoURL = listingPage.promo.logo_image_url;
                        }
                        else
                            metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                        metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                        ((dynamic)Master).SiteMetaTags = metaTags;
                    }
                    // The magazine footer options are set for magazine sites even when the listing
                    // failed to load, because this block sits outside the listing check.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        var footerMag = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (footerMag != null)
                        {
                            footerMag.ShowOtherMagazines = true;
                            footerMag.ShowSpecialInterestMagazines = true;
                            footerMag.ShowMagIssuePromo = true;
                        }

                    }


                }
                catch (Exception ex)
                {
                    // The exception is logged and then rethrown, so errors such as the 404 above
                    // still reach the normal error handling.
                    log.Exception(ex, ex.Message);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Fills one subgenre row: the subgenre with the headline "my perfect deer hunt" is
        /// skipped, and the others get their related listing page and their videos. The video
        /// control is filled only when at least one video and a related listing page exist, and it
        /// shows at most four videos.
        /// </summary>
        protected void trendingVideosBySubGenreRepeater_ItemDataCreated(Object sender, RepeaterItemEventArgs e)
        {
            var _subgenre = (SubGenre)e.Item.DataItem;
            if (_subgenre.display_name_headline.ToLowerInvariant() != "my perfect deer hunt")
            {
                var _listingpage = db.GetRelated(ListingPage.Category, _subgenre.id, -1).ToListingPage();
                _subgenre.relatedListingPage = _listingpage;
                TrendingVideos _videoControl = (TrendingVideos)e.Item.FindControl("TrendingVideosControl");
                List<Video> _videoList = SetTopVideosBySubGenre(_subgenre);
                if (_videoList != null && _videoList.Count > 0 && _subgenre != null && _subgenre.relatedListingPage != null)
                {
                    _videoControl.IsMicroSite = true;
                    _videoControl.TrendingVideoList = _videoList.Take(4).ToList();
                    _videoControl.TrendingSubGenre = _subgenre;
                }
            }
        }
        /// <summary>
        /// Returns up to take videos from listingPage.video_list that carry the given subgenre, in
        /// listing order. Each video is reloaded through the controller so that its subgenre_list
        /// is populated. For example, with take 4 and matches at positions 2, 5, 7, 9 and 11, the
        /// first four are kept and the loop stops at the fifth match. The result is cached per
        /// website, listing, page, take and subgenre, but an empty cached list counts as a miss and
        /// is rebuilt on the next call.
        /// </summary>
        protected List<Video> SetTopVideosBySubGenre(SubGenre subgenre)
        {
            VideoController _videoController = new VideoController();
            Video video = new Video();
            List<Video> list = new List<Video>();
            int i = 0;
            string key = "microshowvideos/{0}/{1}/{2}/{3}/{4}".Plug(websiteID, listingPage.id, page, take, subgenre.id);
            list = (List<Video>)cache.Get(key);
            if (list == null || list.Count == 0)
            {
                list = new List<Video>();
                foreach (Video item in listingPage.video_list)
                {
                    video = _videoController.Get(item.id);
                    // A video with no subgenre list is treated as having no match.
                    List<SubGenre> list2 = (video.subgenre_list != null) ? video.subgenre_list.FindAll((SubGenre x) => x.id == subgenre.id) : null;
                    if (list2 != null && list2.Count > 0)
                    {
                        i++;
                        if (i <= take)
                        {
                            list.Add(video);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // The list is cached even when empty, using the shorter cacheSecondsQuery
                // lifetime.
                cache.Set(key, list, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));

            }
            string appRelativeVirtualPath = this.Page.AppRelativeVirtualPath;
            return list;
        }
        /// <summary>
        /// Builds the promo body from optional parts, each wrapped only when non-empty: the marker
        /// in a paragraph, the headline in h3, the description in h4 and the time text in a
        /// paragraph. These are followed by a button link using the promo's URL, target and link
        /// text. For example, a marker "New" with an empty headline gives a
        /// "&lt;p&gt;New&lt;/p&gt;" line followed by a blank line.
        /// </summary>
        protected void PromoRepeater_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            Promo promo = (Promo)e.Item.DataItem;
            string value = "{0}\r\n                        {1}\r\n                        {2}\r\n                        {3}\r\n                        <p><a href='{4}' target='{5}' class='btn'>{6}</a></p> <!-- promo.url_link_to _item --><!-- promo target --><!-- promo.link_text -->\r\n                        ".Plug(promo.marker_text != "" ? "<p>{0}</p>".Plug(promo.marker_text) : "", promo.display_name_headline != "" ? "<h3>{0}</h3>".Plug(promo.display_name_headline) : "", promo.description != "" ? "<h4>{0}</h4>".Plug(promo.description) : "", promo.time_text != "" ? "<p>{0}</p>".Plug(promo.time_text) : "", promo.url_link_to_item, promo.url_target, promo.link_text);
            // The snippet is written into the item's Literal control named promoHTML.
            var promoHTML = (Literal)e.Item.FindControl("promoHTML");
            promoHTML.Text = value;
        }
    }
}
