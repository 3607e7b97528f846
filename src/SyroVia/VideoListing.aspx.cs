/*
 * Renders a video listing page. OnLoad reads the listing id, page number and page size, and loads
 * the listing from cache. It then wires ads, menus and meta tags onto the page controls and the
 * master page, and hands video listings to SetupAllVideo, which fills the grid. Which slot an ad
 * fills and which header script is used depend on each tag's ad_type and the listing's
 * listing_layout. SetupAllVideo reads magazineHomePage, so OnLoad must load that first. It runs a
 * paged query and a matching count query so the listing control can show one page plus a pager.
 */
using Elsavel.Data;
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;

namespace SyroVia
{
    public partial class VideoListing : BasePage
    {
        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        protected string type;
        /// <summary>
        /// Listing id from the route or query string; zero means no listing lookup is made.
        /// </summary>
        protected int listingID;
        protected int start;
        /// <summary>
        /// Items per page, taken from listingPageTake and forced to 18 on magazine sites.
        /// </summary>
        protected int take;
        /// <summary>
        /// One-based page number from the query string.
        /// </summary>
        protected int page;
        public string extra_content_css;
        public string videoLink;

        public string SectionHeadline = "";
        protected static string strSavedSearch = "";
        protected static int intSavedPage = 0;
        protected MagazineHomePage magazineHomePage;
        /// <summary>
        /// Starts as an empty instance so the field is never null when no listing id is supplied;
        /// OnLoad replaces it with the cached listing otherwise.
        /// </summary>
        public ListingPage listingPage = new ListingPage();

        public Elsavel.Data.Video FeaturedVideo { get; set; }
        public Elsavel.Data.Pill pill  { get; set; }
        public Elsavel.Data.Menu subNav { get; set; }
        public string newslettersignupurl { get; set; }
        public int pagerPageCount { get; set; }

        public int pagerCurrentPage { get; set; }

        /// <summary>
        /// On a postback the method returns before base.OnLoad, so none of the setup below runs
        /// again.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (IsPostBack) return;

            base.OnLoad(e);

            take = listingPageTake;
            // Magazine sites use 18 items per page, and the value is written back to
            // listingPageTake so the base page reads the same size.
            if (website.website_type.ToLowerInvariant() == "magazine")
            {
                take = 18;
                listingPageTake = 18;
            }
            // Output is cached for cacheSeconds. SetValidUntilExpires(true) stops client
            // cache-control headers from invalidating the cached copy early.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
            Response.Cache.SetValidUntilExpires(true);

            listingID = Page.RouteData.Values["id"].ToInt();
            // The route value wins; the "listing-id" query value is read only when the route gives
            // zero.
            if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt();
            // Passes 1 to ToInt as the fallback, so the first page is used when the value is
            // absent.
            page = Request.QueryString["page"].ToInt(1);
            type = Request.QueryString["type"].ToStringOrNull();

            Master.MainNavMenu = website.main_menu;
            Master.FooterNavMenu = website.footer_menu;

            MainNavigationControl.StoryID_To_Use = listingID;

            // The home page supplies the newsletter signup URL here, and its id is used later by
            // SetupAllVideo's queries.
            magazineHomePage = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);
            if (magazineHomePage != null)
            {
                newslettersignupurl = magazineHomePage.friendly_url;
            }

            //Magazine Layout
            try
            {
                if (listingID > 0)
                {
                    // The key holds listing id, page and take, so each page of each listing is
                    // cached on its own. For example, listing 42, page 2, take 18 gives cacheKey +
                    // "/videolisting/42/2/18".
                    var cache_name_order = cacheKey + "/videolisting/" + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString();
                    listingPage = GetListingPageFromCache(cache_name_order, listingID, page, take);
                }

                // A listing whose cms_name is "FAILED" is treated as not loaded, and all ad, menu
                // and meta setup below is skipped.
                if (listingPage != null && listingPage.cms_name != "FAILED")
                {
                    var cache_name = "_MagVideoListingSeeMore" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString();
                    // Only a listing that belongs to the current website is rendered; otherwise
                    // the page gets no ads, menus, meta tags or videos.
                    if (listingPage.website == websiteID)
                    {
                        // Placeholders, so the layout checks below can read id and ad_type even
                        // when no tag of that kind was in the list.
                        AdTagsDisplay adheaderscript = new AdTagsDisplay();
                        AdTagsDisplay adheaderscript_listall = new AdTagsDisplay();
                        AdTagsDisplay adheaderscript_listnosub = new AdTagsDisplay();
                        AdTagsDisplay adheaderscript_listsub = new AdTagsDisplay();

                        string javascript = "";
                        if (listingPage.javascript != "")
                        {
                            javascript = listingPage.javascript;
                        }
                        else
                        {
                            javascript = "";
                        }

                        // The listing's own tags replace the site defaults entirely when it has at
                        // least one; the two lists are never merged.
                        var adsAsignedList = listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;
                        if ((adsAsignedList.Safe()).Any())
                        {
                            // Tags are matched by ad_type without regard to case. When several
                            // tags share a header type, the last one wins; slot tags call SetupAd
                            // every time they match.
                            foreach (var ad in adsAsignedList)
                            {
                                if (ad.ad_type.ToLowerInvariant().Equals("headerscript"))
                                {
                                    adheaderscript = ad;
                                }
                                if (ad.ad_type.ToLowerInvariant().Equals("headerscript_listall"))
                                {
                                    adheaderscript_listall = ad;
                                }
                                if (ad.ad_type.ToLowerInvariant().Equals("headerscript_listnosub"))
                                {
                                    adheaderscript_listnosub = ad;
                                }
                                if (ad.ad_type.ToLowerInvariant().Equals("headerscript_listsub"))
                                {
                                    adheaderscript_listsub = ad;
                                }

                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(ad, rectangle1, ad.id);
                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightb")) SetupAd(ad, rectangle2, ad.id);
                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightc")) SetupAd(ad, rectangle3, ad.id);
                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightd")) SetupAd(ad, rectangle4, ad.id);
                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ad, adpos_top, ad.id);
                            }
                            
                            // Each layout prefers its own header tag when one with an id above
                            // zero was found, and otherwise falls back to the generic headerscript
                            // entry. For example, layout "videoall" with no headerscript_listall
                            // tag uses headerscript. These checks sit inside the non-empty list
                            // branch, so an empty ad list sets up no header script.
                            if (listingPage.listing_layout.ToLowerInvariant().Equals("videoall"))
                            {
                                if (adheaderscript_listall.id > 0)
                                {
                                    SetupHeaderAd(adheaderscript_listall.adtagDFP, headerscript, adheaderscript_listall.id, javascript, adheaderscript_listall.ad_type);
                                }
                                else
                                {
                                    SetupHeaderAd(adheaderscript.adtagDFP, headerscript, adheaderscript.id, javascript, adheaderscript.ad_type);
                                }
                            }

                            if (listingPage.listing_layout.ToLowerInvariant().Equals("videonosub"))
                            {
                                if (adheaderscript_listnosub.id > 0)
                                {
                                    SetupHeaderAd(adheaderscript_listnosub.adtagDFP, headerscript, adheaderscript_listnosub.id, javascript, adheaderscript_listnosub.ad_type);
                                }
                                else
                                {
                                    SetupHeaderAd(adheaderscript.adtagDFP, headerscript, adheaderscript.id, javascript, adheaderscript.ad_type);
                                }
                            }

                            if (listingPage.listing_layout.ToLowerInvariant().Equals("video"))
                            {
                                if (adheaderscript_listsub.id > 0)
                                {
                                    SetupHeaderAd(adheaderscript_listsub.adtagDFP, headerscript, adheaderscript_listsub.id, javascript, adheaderscript_listsub.ad_type);
                                }
                                else
                                {
                                    SetupHeaderAd(adheaderscript.adtagDFP, headerscript, adheaderscript.id, javascript, adheaderscript.ad_type);
                                }
                            }

                        }

                        //Setup Menus
                        SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                        // Breadcrumbs are filled only when the listing has a sub menu.
                        if (Object.Equals(listingPage.sub_menu, null) == false)
                        {
                            SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                            SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                        }
                        if (Object.Equals(listingPage.tertiary_menu, null) == false)
                        {
                            TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;
                            // The null-conditional lets a tertiary menu exist without a sub menu,
                            // leaving SubActive null in that case.
                            TertiaryMenuControl.SubActive = listingPage.sub_menu?.display_name_headline;
                            TertiaryMenuControl.TertActive = listingPage.tertiary_menu.display_name_headline;
                            TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                        }

                        //Setup MetaTags
                        if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords ;
                        // The meta template always points at the query-string form of this
                        // listing, whatever URL was requested.
                        metaTags.Template = "/videolisting.aspx?listing-id={0}".Plug(listingID);
                        // The canonical URL keeps the requested path and query, so each page
                        // number gets its own canonical address.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = listingPage.meta_description;
                        // The teaser is blanked when it matches the meta title ignoring case. For
                        // example, teaser "Top Videos" with title "top videos" gives "".
                        metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                        metaTags.Title = listingPage.meta_title;
                        PageTitle = metaTags.Title;
                        // Only the first content type and the first sub content type feed the
                        // category meta fields; empty or null lists leave them unset.
                        var st = (listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count>0) ? listingPage.contenttypes_list[0].display_name_headline : "";
                        if (st.IsSet()) metaTags.Category = st;
                        var thesubcatname = (listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0) ? listingPage.subcontenttypes_list[0].display_name_headline : "";
                        if (thesubcatname.IsSet()) metaTags.SubCategory = thesubcatname;
                        // The promo logo is used as the share image when present; otherwise the
                        // site's og.png icon under img_filepath is used.
                        if (listingPage.promo != null)
                        {
                            metaTags.PhotoURL = listingPage.promo.logo_image_url;
                        }
                        else metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                        metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                        Master.SiteMetaTags = metaTags;

                        // Disable Infinite Scroll for videos
                        Master.videoMoreToWatch = false;

                        // Only listings of type "videos" load the grid; any other type leaves the
                        // video control as it is.
                        if (listingPage.listing_type.ToLowerInvariant() == "videos")
                        {
                            SetupAllVideo(listingPage);
                        }

                    }
                }

                // Footer flags are set on every magazine site, even when no listing was found.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    FooterMagazineGlobal FooterMagazineGlobal_control = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                    if (FooterMagazineGlobal_control != null)
                    {
                        FooterMagazineGlobal_control.ShowOtherMagazines = true;
                        FooterMagazineGlobal_control.ShowSpecialInterestMagazines = true;
                        FooterMagazineGlobal_control.ShowMagIssuePromo = true;
                    }
				}
            }
            catch (Exception ex)
            {
                // The exception is logged and then thrown again, so the request still fails.
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Loads one page of videos for the "trending" or "recommended" listing, plus the total row
        /// count, and passes both to the listing control. Any other headline leaves the list empty
        /// and the total at zero. It dereferences magazineHomePage, so it needs OnLoad to have
        /// loaded that first.
        /// </summary>
        protected void SetupAllVideo(ListingPage lp)
        {
            VideoController apiControllerService = new VideoController();
            List<Elsavel.Data.Video> myAllVideo = new List<Elsavel.Data.Video>();
            int totalNoRows = 0;
            // The headline is compared without regard to case to choose the related-content set.
            if (lp.display_name_headline.ToLowerInvariant() == "trending")
            {

                // The query returns stories related to the magazine home page that are in their
                // publish window, active and archived, in Sequence order. OFFSET((page - 1) *
                // take) selects the page: page 3 with take 18 skips 36 rows and fetches the next
                // 18.
                var stTrending = (" SELECT s.* FROM RelatedContent r" +
                                    "\r\n\t                    INNER JOIN Stories s ON s.id= r.RelatedID" +
                                    "\r\n\t                    WHERE r.ContentID = {0}" +
                                    "\r\n\t                    AND r.ContentType = {1}" +
                                    "\r\n                        AND r.SubContentType = {2}" +
                                    "\r\n                        AND s.StartPublishDate <= GETDATE()" +
                                    "\r\n\t                    AND s.EndPublishDate >= GETDATE()" +
                                    "\r\n\t                    AND s.Active = 1" +
                                    "\r\n\t\t                AND s.Archived = 1" +
                                    "\r\n                        ORDER BY r.Sequence " +
                                    "\r\n                             OFFSET(({3} - 1) * {4}) ROWS" +
                                    "\r\n\t\t                FETCH NEXT {4} ROWS ONLY;")
                                    .Plug(magazineHomePage.id, Elsavel.Data.Video.Category, 19, page, take);

                // Rows are turned into videos through ToVideosPremiumFilter.
                myAllVideo = db.Query(stTrending).GetTable().ToVideosPremiumFilter();

                // Uses the same filters without ORDER BY or OFFSET, so the count covers every
                // matching story and drives the pager.
                var stTrendingCount = (" SELECT count(*) FROM RelatedContent r" +
                                    "\r\n\t                    INNER JOIN Stories s ON s.id= r.RelatedID" +
                                    "\r\n\t                    WHERE r.ContentID = {0}" +
                                    "\r\n\t                    AND r.ContentType = {1}" +
                                    "\r\n                        AND r.SubContentType = {2}" +
                                    "\r\n                        AND s.StartPublishDate <= GETDATE()" +
                                    "\r\n\t                    AND s.EndPublishDate >= GETDATE()" +
                                    "\r\n\t                    AND s.Active = 1" +
                                    "\r\n\t\t                AND s.Archived = 1" +
                                    "\r\n                             ")
                                    .Plug(magazineHomePage.id, Elsavel.Data.Video.Category, 19);

                // The count comes back as the only cell of a single row.
                totalNoRows = db.Query(stTrendingCount).GetTable().Rows[0][0].ToInt();


            }

            // Same query pair as the trending set, differing only in the sub content type value.
            if (lp.display_name_headline.ToLowerInvariant() == "recommended")
            {

                var stRecommended = (" SELECT s.* FROM RelatedContent r" +
                                    "\r\n\t                    INNER JOIN Stories s ON s.id= r.RelatedID" +
                                    "\r\n\t                    WHERE r.ContentID = {0}" +
                                    "\r\n\t                    AND r.ContentType = {1}" +
                                    "\r\n                        AND r.SubContentType = {2}" +
                                    "\r\n                        AND s.StartPublishDate <= GETDATE()" +
                                    "\r\n\t                    AND s.EndPublishDate >= GETDATE()" +
                                    "\r\n\t                    AND s.Active = 1" +
                                    "\r\n\t\t                AND s.Archived = 1" +
                                    "\r\n                        ORDER BY r.Sequence " +
                                    "\r\n                             OFFSET(({3} - 1) * {4}) ROWS" +
                                    "\r\n\t\t                FETCH NEXT {4} ROWS ONLY;")
                                    .Plug(magazineHomePage.id, Elsavel.Data.Video.Category, 20, page, take);

                myAllVideo = db.Query(stRecommended).GetTable().ToVideosPremiumFilter();

                var stRecommendedCount = (" SELECT count(*) FROM RelatedContent r" +
                                    "\r\n\t                    INNER JOIN Stories s ON s.id= r.RelatedID" +
                                    "\r\n\t                    WHERE r.ContentID = {0}" +
                                    "\r\n\t                    AND r.ContentType = {1}" +
                                    "\r\n                        AND r.SubContentType = {2}" +
                                    "\r\n                        AND s.StartPublishDate <= GETDATE()" +
                                    "\r\n\t                    AND s.EndPublishDate >= GETDATE()" +
                                    "\r\n\t                    AND s.Active = 1" +
                                    "\r\n\t\t                AND s.Archived = 1" +
                                    "\r\n                             ")
                                    .Plug(magazineHomePage.id, Elsavel.Data.Video.Category, 20);

                totalNoRows = db.Query(stRecommendedCount).GetTable().Rows[0][0].ToInt();

            }

            // An empty result shows NoVideosPanel and writes an HTML comment into Message. The
            // listing control below is still filled and made visible.
            if (myAllVideo == null || myAllVideo.Count == 0)
            {
                NoVideosFound();
                Message.Text = "<!--The listing page for magazine video listing doesn't have listing type of genre, subgenre, subgenretopic so shouldn't use this template or no videos with the genre, subgenre, or subgenretopics related.-->.";
            }

            var url = this.Page.AppRelativeVirtualPath;

            // The control gets the videos, page, take and total, so it can render this page and
            // work out the pager from totalvideos and take.
            VideoListingOneSubGenreorSubTopic.VideoListingData = myAllVideo;
            VideoListingOneSubGenreorSubTopic.listingPage = listingPage;
            VideoListingOneSubGenreorSubTopic.subgenreTopicName = lp.display_name_headline;
            VideoListingOneSubGenreorSubTopic.Visible = true;
            VideoListingOneSubGenreorSubTopic.take = take;
            VideoListingOneSubGenreorSubTopic.page = page;
            VideoListingOneSubGenreorSubTopic.totalvideos = totalNoRows;
        }

        protected void NoVideosFound()
        {
            NoVideosPanel.Visible = true;
        }

        
    }
}
