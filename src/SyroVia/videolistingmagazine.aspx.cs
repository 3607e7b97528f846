/*
 * Builds the video listing page for magazine and portal sites. OnLoad reads the listing id and
 * page number from the route or query string and loads the listing record through the cache. From
 * that record it fills the ad slots, menus, meta tags and one of several video listing controls.
 * SetupVideoLandingAndRecommended, the SetUpVideoListing methods and the repeater's ItemDataBound
 * handler each configure a listing control plus the shared VideoPlayerJSControl, reading
 * listingPage, page, take, useOnSalesPage, salesListingPage and the home page fields that OnLoad
 * sets first. Video ad tag URLs come from trying broader and broader owners until one is set, and
 * are then tagged with the listing's friendly_url as a section parameter.
 */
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
using Menu = Elsavel.Data.Menu;

namespace SyroVia
{
	public partial class VideoListingMagazine : BasePage
	{
		#region Properties
		protected static string strSavedSearch = "";
		protected static int intSavedPage = 0;
		protected string strSearchText, type;
		protected string PageTitle;
		protected string subnavStr, tertnavStr, subnavLink, ternavLink, subnavText, tertnav, tertnav_mobile;

		public string SectionHeadline = "";
		public Video FeaturedVideo { get; set; }
		public Pill pill { get; set; }
		public Menu subNav { get; set; }
		protected MagazineHomePage magazineHomePage;
		public string newslettersignupurl { get; set; }
		protected PortalHomePage portalHomePage;
		protected List<MenuItems> _fourthmenu_childMenuItems;
		/// <summary>
		/// Starts as an empty instance rather than null and is replaced only when a positive
		/// listing id is found. The setup methods read this field as well as their lp argument, so
		/// both normally refer to the same listing.
		/// </summary>
		public ListingPage listingPage = new ListingPage();
		public VideoController vc = new VideoController();
		/// <summary>
		/// Set in OnLoad when the listing has a child listing of type MagazineSales. The setup
		/// methods and the repeater handler read it together with salesListingPage, so they must
		/// run after that loop in OnLoad.
		/// </summary>
		public bool useOnSalesPage = false;
		public ListingPage salesListingPage = new ListingPage();
		public int pagerPageCount { get; set; }
		public int pagerCurrentPage { get; set; }

		/// <summary>
		/// take is how many videos one page of the main listing fetches. page is the page number
		/// from the query string, where 1 is the first page. start only feeds the see-more cache
		/// key.
		/// </summary>
		protected int listingID, start, take, page;
		public string extra_content_css, videoTrendingHeadline, videoLink;
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			// The base OnLoad call and all of the setup below run only when the request is not a
			// postback.
			if (!IsPostBack)
			{
				base.OnLoad(e);
				// take starts from the site-wide per-page count. Magazine sites then fix it at 18
				// for this page and lower listingPageTake to 9, which the sales listing lookup and
				// the subgenre repeater use later. take is copied before listingPageTake changes,
				// so swapping these lines would change both values.
				take = listingPageTake;
				if (website.website_type.ToLowerInvariant() == "magazine")
				{
                    // In C# a leading zero does not make a literal octal, so 018 is the integer
                    // 18.
                    take = 018;
                    listingPageTake = 9;
                }
				// The response may be cached for cacheSeconds. SetValidUntilExpires(true) stops
				// client cache-control headers from invalidating the cached copy early.
				Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
				Response.Cache.SetValidUntilExpires(true);
				// The route value is tried first. When the route yields 0, the listing-id query
				// parameter is used instead, so both routed and plain query-string URLs reach the
				// same listing.
				listingID = this.Page.RouteData.Values["id"].ToInt();
				if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt();
				page = Request.QueryString["page"].ToInt(1);
				type = Request.QueryString["type"].ToStringOrNull();
				this.Master.MainNavMenu = website.main_menu;
				this.Master.FooterNavMenu = website.footer_menu;
				this.MainNavigationControl.StoryID_To_Use = listingID;

				// Only one home page is loaded: the magazine home page when the site has one,
				// otherwise the portal home page. Its friendly_url becomes the newsletter sign-up
				// URL. The loaded object is kept in a field because the trending and recommended
				// branches read its video lists later.
				if (website.magazine_homepage != null)
				{
                    magazineHomePage = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);
                    if (magazineHomePage != null)
                    {
                        newslettersignupurl = magazineHomePage.friendly_url;
                    }
				}
                else
                {
                    portalHomePage = GetPortalHomePageFromCache(cacheKeyHomePage, website.portal_homepage.id, website.id);
                    if (portalHomePage != null)
                    {
                        newslettersignupurl = portalHomePage.friendly_url;
                    }
                }
                try
				{
					if (listingID > 0)
					{
                        // With listing 42, page 2 and take 18 the key is cacheKey +
                        // "/magvideolisting/42/2/18". The random-page lookup further down builds
                        // its key the same way, so the two lookups share cache entries.
                        string key = cacheKey + "/magvideolisting/" + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString();
						listingPage = GetListingPageFromCache(key, listingID, page, take);
					}
					if (listingPage != null)
					{
						// A record whose cms_name is FAILED counts as a failed load. In that case
						// nothing but the footer settings at the end of the try block is applied.
						if (listingPage.cms_name != "FAILED") {
                            // For listing 42, page 2, website 7, start 0 and take 18 this gives
                            // MagVideoListingSeeMore_42_2_7_0_18. The listing's videos are stored
                            // under this key further down.
                            string cache_VideoList_seeMore_main = "MagVideoListingSeeMore_" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString();
                            // A listing is rendered only when its website field equals the current
                            // websiteID; a listing from another site leaves the page without
                            // listing content.
                            if (listingPage.website == websiteID)
                            {
                                if (listingPage.listing_page_list != null) {
                                    // Each child listing of type MagazineSales turns on the sales
                                    // promo and is fetched with listingPageTake. When several
                                    // match, the last one overwrites salesListingPage.
                                    foreach (ListingPage lp in listingPage.listing_page_list)
                                    {
                                        if (lp.listing_type == "MagazineSales")
                                        {
                                            useOnSalesPage = true;
                                            string key = cacheKey + "/listing/" + lp.id.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            salesListingPage = GetListingPageFromCache(key, lp.id, page, listingPageTake);
                                        }
                                    }
                                }
                                // Each holder starts as a fresh AdTagsDisplay, so the header
                                // choice below still has an object to read when no tag of that
                                // kind exists. Such a fresh object carries whatever id the
                                // constructor leaves.
                                AdTagsDisplay adtagheaderdisplay = new AdTagsDisplay();
                                AdTagsDisplay adtagheaderdisplayforall = new AdTagsDisplay();
                                AdTagsDisplay adtagheaderdisplayfornosub = new AdTagsDisplay();
                                AdTagsDisplay adtagheaderdisplayforsub = new AdTagsDisplay();

                                string adTagHeaderScript = "";
                                if (listingPage.javascript != "")
                                {
                                    adTagHeaderScript = listingPage.javascript;
                                }
                                else
                                {
                                    adTagHeaderScript = "";
                                }
                                // Ad tags set on the listing take priority; the website defaults
                                // are used only when the listing has none.
                                List<AdTagsDisplay> _AdTags = listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;
                                if (_AdTags != null && _AdTags.Safe().Any())
                                {
                                    // Types are compared in lower case, so HeaderScript and
                                    // headerscript both match. When several tags share a header
                                    // type, the last one in the list wins. Every tag for an ad
                                    // position goes to SetupAd with its control, so a repeated
                                    // position is set up more than once.
                                    foreach (AdTagsDisplay ad in _AdTags)
                                    {
                                        if (ad.ad_type.ToLowerInvariant().Equals("headerscript"))
                                        {
                                            adtagheaderdisplay = ad;
                                        }
                                        if (ad.ad_type.ToLowerInvariant().Equals("headerscript_listall"))
                                        {
                                            adtagheaderdisplayforall = ad;
                                        }
                                        if (ad.ad_type.ToLowerInvariant().Equals("headerscript_listnosub"))
                                        {
                                            adtagheaderdisplayfornosub = ad;
                                        }
                                        if (ad.ad_type.ToLowerInvariant().Equals("headerscript_listsub"))
                                        {
                                            adtagheaderdisplayforsub = ad;
                                        }
                                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(ad, rectangle1, ad.id);
                                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightb")) SetupAd(ad, rectangle2, ad.id);
                                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightc")) SetupAd(ad, rectangle3, ad.id);
                                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightd")) SetupAd(ad, rectangle4, ad.id);
                                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ad, adpos_top, ad.id);
                                    }
                                    
                                    // The header script is chosen by layout, preferring a specific
                                    // tag whose id is positive and falling back to the generic
                                    // headerscript tag. For example, a VideoNoSub layout with no
                                    // headerscript_listnosub tag but a headerscript_listsub tag of
                                    // id 12 uses the listsub tag. A layout other than videoall,
                                    // videonosub, videonosubtopic or video gets no header ad.
                                    if (listingPage.listing_layout.ToLowerInvariant().Equals("videoall"))
                                    {
                                        if (adtagheaderdisplayforall.id > 0)
                                        {
                                            SetupHeaderAd(adtagheaderdisplayforall.adtagDFP, headerscript, adtagheaderdisplayforall.id, adTagHeaderScript, adtagheaderdisplayforall.ad_type);
                                        }
                                        else
                                        {
                                            SetupHeaderAd(adtagheaderdisplay.adtagDFP, headerscript, adtagheaderdisplay.id, adTagHeaderScript, adtagheaderdisplay.ad_type);
                                        }
                                    }
                                    else if (listingPage.listing_layout.ToLowerInvariant().Equals("videonosub") || listingPage.listing_layout.ToLowerInvariant().Equals("videonosubtopic"))
                                    {
                                        if (adtagheaderdisplayfornosub.id > 0)
                                        {
                                            SetupHeaderAd(adtagheaderdisplayfornosub.adtagDFP, headerscript, adtagheaderdisplayfornosub.id, adTagHeaderScript, adtagheaderdisplayfornosub.ad_type);
                                        }
                                        else if (adtagheaderdisplayforsub.id > 0)
                                        {
                                            SetupHeaderAd(adtagheaderdisplayforsub.adtagDFP, headerscript, adtagheaderdisplayforsub.id, adTagHeaderScript, adtagheaderdisplayforsub.ad_type);
                                        }
                                        else
                                        {
                                            SetupHeaderAd(adtagheaderdisplay.adtagDFP, headerscript, adtagheaderdisplay.id, adTagHeaderScript, adtagheaderdisplay.ad_type);
                                        }
                                    }
                                    else if (listingPage.listing_layout.ToLowerInvariant().Equals("video"))
                                    {
                                        if (adtagheaderdisplayforsub.id > 0)
                                        {
                                            SetupHeaderAd(adtagheaderdisplayforsub.adtagDFP, headerscript, adtagheaderdisplayforsub.id, adTagHeaderScript, adtagheaderdisplayforsub.ad_type);
                                        }
                                        else
                                        {
                                            SetupHeaderAd(adtagheaderdisplay.adtagDFP, headerscript, adtagheaderdisplay.id, adTagHeaderScript, adtagheaderdisplay.ad_type);
                                        }
                                    }
                                }
                                SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                                //If sub_menu exists, then will show breadcrumbcontrol
                                MenuService menuService = new MenuService();
                                // The breadcrumb's tertiary menu is the main menu item reloaded
                                // from db. Its child items are replaced by the items related to
                                // the menu category record linked to that item. When the reload
                                // finds nothing, TertiaryMenu receives null.
                                if (listingPage.sub_menu != null)
                                {
                                    SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                                    SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                                    Menu m = db.Get(listingPage.main_menu_item.id).ToMenu();
                                    Menu tm = new Menu();
                                    if (m != null) tm = db.GetRelated(Menu.Category, m.id, -1).ToMenu();
                                    if (m != null && tm != null) m.child_menu_items = menuService.GetMenuItemsListRelatedToContent(tm.id, -1);
                                    SubMenuBreadcrumbControl.TertiaryMenu = m;
                                    // For the two related-genre listing types, a fourth-level menu
                                    // with items goes to both subgenre-topic controls, and its
                                    // headline becomes the selected fourth-menu name.
                                    if (listingPage.listing_type.ToLowerInvariant() == "relatedgenreandsubgenre" || listingPage.listing_type.ToLowerInvariant() == "relatedgenreandsubgenreandsubgenretopic")
                                    {
                                        if (listingPage.forth_menu != null)
                                        {
                                            if (listingPage.forth_menu.ArrayOfMenuItems != null && listingPage.forth_menu.ArrayOfMenuItems.Safe().Any())
                                            {
                                                VideoListingAllSubGenreTopic.FourthMenu = listingPage.forth_menu;
                                                VideoListingOneSubGenreorSubTopic.FourthMenu = listingPage.forth_menu;
                                                VideoListingAllSubGenreTopic.selected_fourth_menu_name = listingPage.forth_menu.display_name_headline;
                                                VideoListingOneSubGenreorSubTopic.selected_fourth_menu_name = listingPage.forth_menu.display_name_headline;
                                            }
                                        }
                                    }
                                }

                                //If listingPage has tertiary_menu and sub_menu, will have tertiary menu to show below
                                if (listingPage.tertiary_menu != null && listingPage.sub_menu != null)
                                {
                                    TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                    TertiaryMenuControl.SubActive = listingPage.sub_menu.display_name_headline;
                                    TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                                    TertiaryMenuControl.TertActive = listingPage.display_name_headline;
                                    TertiaryMenuControl.bypassRelatedSubMenus = true;
                                }

                                // FourthActive takes the listing headline whenever a fourth menu
                                // exists, even when the tertiary block above was skipped.
                                if (listingPage.forth_menu != null)
                                {
                                    TertiaryMenuControl.FourthActive = listingPage.display_name_headline;
                                }

                                FourthLevelDropDownMenuControl.listingPage = listingPage;

                                if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                                // The canonical URL is the site host plus the request's path and
                                // query. A request for page 2 therefore keeps its page parameter
                                // in the canonical and og URL.
                                metaTags.Template = "/videolistingmagazine.aspx?listing-id={0}".Plug(listingID);
                                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                                metaTags.URL = metaTags.CanonicalURL;
                                metaTags.Description = listingPage.meta_description;
                                // The teaser is blanked when it matches the meta title ignoring
                                // case, so a teaser of "Pasta Night" under the title "pasta night"
                                // becomes an empty string.
                                metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                                metaTags.Title = listingPage.meta_title;
                                PageTitle = metaTags.Title;

                                // Only the first content type and the first sub content type
                                // become the category and subcategory tags. Null or empty lists
                                // leave those tags unset.
                                string category = listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count > 0 ? listingPage.contenttypes_list[0].display_name_headline : "";
                                if (category.IsSet()) metaTags.Category = category;
                                string subcategory = listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0 ? listingPage.subcontenttypes_list[0].display_name_headline : "";
                                if (subcategory.IsSet()) metaTags.SubCategory = subcategory;
                                if (listingPage.promo != null)
                                {
                                    metaTags.PhotoURL = listingPage.promo.logo_image_url;
                                }
                                else metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                                metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                                Master.SiteMetaTags = metaTags;
                                Master.videoMoreToWatch = false;

                                string gStrForSubGenre = "";

                                // The three loops below join names with commas and no spaces, so
                                // genres Drama and Comedy give "Drama,Comedy". The counter i
                                // prevents a comma after the last item. An empty list stores null
                                // rather than an empty string.
                                int i = 0;
                                foreach (Genre gen in listingPage.genre_list)
                                {
                                    i++;
                                    gStrForSubGenre += gen.display_name_headline;
                                    if (i < listingPage.genre_list.Count) gStrForSubGenre += ",";
                                }

                                metaTags.Genre = gStrForSubGenre == "" ? null : gStrForSubGenre;
                                string gStrForSubGenre1 = "";

                                i = 0;
                                foreach (SubGenre gen in listingPage.subgenre_list)
                                {
                                    i++;
                                    gStrForSubGenre1 += gen.display_name_headline;
                                    if (i < listingPage.subgenre_list.Count) gStrForSubGenre1 += ",";
                                }
                                metaTags.SubGenre = gStrForSubGenre1 == "" ? null : gStrForSubGenre1;


                                string gStrForSubGenreTopic = "";

                                i = 0;
                                foreach (SubGenreTopic gen in listingPage.subgenretopic_list)
                                {
                                    i++;
                                    gStrForSubGenreTopic += gen.display_name_headline;
                                    if (i < listingPage.subgenretopic_list.Count) gStrForSubGenreTopic += ",";
                                }
                                metaTags.SubGenreTopic = gStrForSubGenreTopic == "" ? null : gStrForSubGenreTopic;

                                //Setting up headline genre
                                if (listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                                {
                                    // The first genre supplies both the master page's genre name
                                    // and the section headline.
                                    Master.genreName = listingPage.genre_list[0].display_name_headline;
                                    SectionHeadline = listingPage.genre_list[0].display_name_headline;
                                }

                                // The listing's videos are cached for 4 * 3600 = 14400 seconds,
                                // which is four hours, under the see-more key built above.
                                if (listingPage.video_list.Safe().Any())
                                {
                                    cache.Set(cache_VideoList_seeMore_main, listingPage.video_list, DateTime.UtcNow.AddSeconds(4 * 3600));

                                    // Listings of type videos go to the landing, trending and
                                    // recommended setup. Every other type renders through
                                    // VideoListingControl.
                                    if (listingPage.listing_type.ToLowerInvariant() == "videos")
                                    {
                                        SetupVideoLandingAndRecommended(listingPage);
                                    }
                                    else
                                    {
                                        // The total is read from the first video's total_row_count
                                        // and is treated as the count across all pages of the
                                        // listing.
                                        int total_video_count = listingPage.video_list[0].total_row_count;

                                        // On page 1 of a listing with more videos than one page
                                        // holds, one video from a random later page is appended to
                                        // the list.
                                        if (page == 1 && total_video_count > take && listingPage.video_list.Count() < 19)
                                        {
                                            /* pick a random video to show on from all videos assigned to list*/
                                            Random rnd = new Random();
                                            int min_random = 1;
                                            // max_random is the number of full pages, capped at
                                            // 10, and min_random skips page 1 when at least two
                                            // pages exist. For 200 videos with take 18: 200 / 18 =
                                            // 11, capped to 10, min 2, so Next(2, 10) picks a page
                                            // from 2 to 9.
                                            int max_random = total_video_count / take;
                                            if (max_random >= 2) min_random = 2;
                                            /* there could be a lot of pages, limit to the first 10 pages*/
                                            if (max_random > 10) max_random = 10;

                                            // Next excludes its upper bound and returns the lower
                                            // bound when the two are equal. For 40 videos, 40 / 18
                                            // = 2 and min 2 give page 2. For 30 videos, 30 / 18 =
                                            // 1 and min 1 give page 1 itself.
                                            int randomValue = rnd.Next(min_random, max_random);

                                            string key = cacheKey + "/magvideolisting/" + listingID.ToString() + "/" + randomValue.ToString() + "/" + take.ToString();

                                            ListingPage lpp = GetListingPageFromCache(key, listingID, randomValue, take);

                                            // The index comes from Next(0, count) over the fetched
                                            // page, so it is always within range. The appended
                                            // video makes page 1 show one more video than it
                                            // fetched.
                                            int randomVideo = rnd.Next(0, lpp.video_list.Count());

                                            listingPage.video_list.Add(lpp.video_list[randomVideo]);
                                        }

                                        Helper h = new Helper();

                                        // The video ad tag id is looked up first for the listing,
                                        // then for the magazine homepage, then for the website.
                                        // Each lookup uses AdTagsVideo.Category and a cache expiry of cacheSeconds.
                                        int videoAdTagID = h.getVideoAdTagID(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(cacheSeconds));

                                        if (!videoAdTagID.IsSet())
                                        {
                                            videoAdTagID = h.getVideoAdTagID(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                        }

                                        if (!videoAdTagID.IsSet())
                                        {
                                            videoAdTagID = h.getVideoAdTagID(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                                        }

                                        // The control receives this page's videos, the page number
                                        // and the total count for paging. adpos_rightA_adtag
                                        // reuses rectangle1.Story, which the ad loop above filled
                                        // through SetupAd when an adpos_righta tag was present.
                                        List<Video> videoListing = listingPage.video_list;
                                        this.VideoListingControl.customPage = page;
                                        this.VideoListingControl.videoListing = videoListing;
                                        this.VideoListingControl.TertActiveItem = TertiaryMenuControl.TertActive;
                                        this.VideoListingControl.video_player = website.vod_video_player;
                                        this.VideoListingControl.listingPage = listingPage;
                                        this.VideoListingControl.useVideodetail = true;
                                        this.VideoListingControl.videoAdTagID = videoAdTagID;
                                        this.VideoListingControl.adpos_rightA_adtag = rectangle1.Story;
                                        this.VideoListingControl.totalvideos = total_video_count;
                                        this.VideoListingControl.pagingOffsetCompleted = true;
                                    }
                                }
                                else
                                {
                                    // Message is set to an HTML comment, so the explanation
                                    // reaches the page source but is not visible in the browser.
                                    NoVideosFound();
                                    Message.Text = "<!--The listing page for magazine video listing doesn't have listing type of genre, subgenre, subgenretopic so shouldn't use this template or no videos with the genre, subgenre, or subgenretopics related.-->.";
                                }
                            }
						}
					}

                    // These footer flags are set on magazine sites whether or not a listing
                    // loaded, because the block sits outside the listing checks. The footer is
                    // looked up by id and skipped when it is absent.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        FooterMagazineGlobal footerMagazineGlobal = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (footerMagazineGlobal != null)
                        {
                            footerMagazineGlobal.ShowOtherMagazines = true;
                            footerMagazineGlobal.ShowSpecialInterestMagazines = true;
                            footerMagazineGlobal.ShowMagIssuePromo = true;
                        }
                    }
                }
				catch (Exception ex)
				{
					// The exception is logged and then rethrown, so the request still fails after
					// the log entry is written.
					log.Exception(ex, ex.Message);
					throw (ex);
				}
			}
		}

		/// <summary>
		/// Configures the landing control for listings of type videos, choosing one of three cases
		/// in order. Listing id 370271 gets trending and recommended lists from the home page. A
		/// trending or most recent headline gets a per-subgenre repeater on magazine sites or a
		/// related-video list on portal sites. A recommended headline gets only recommended videos.
		/// Any other listing gets only the flags and sales promo set at the top.
		/// </summary>
		protected void SetupVideoLandingAndRecommended(ListingPage lp)
		{
			// Both links start hidden and are switched on only when the matching list ends up with
			// videos.
			VideoListingLanding.showTrendingLink = false;
			VideoListingLanding.showRecommendLink = false;
			VideoListingLanding.listingPage = lp;
			VideoListingLanding.listingPageId = lp.id;

            // The sales promo image and link are copied only when OnLoad found a sales listing and
            // that listing has a promo.
            if (useOnSalesPage)
            {
                VideoListingLanding.useOnSalesPage = useOnSalesPage;

                if (salesListingPage.promo != null)
                {
                    VideoListingLanding.magzineSalesImageURL = salesListingPage.promo.image_url;
                    VideoListingLanding.magzineSalesTargetURL = salesListingPage.promo.url_link_to_item;
                }
            }

            VideoController vc = new VideoController();

            //lets get the trending and recommended videos here
            if (lp.id == 370271) //this is trending/recommended videos
            {
                List<Video> trending_videos = new List<Video>();
                List<Video> final_trending_videos = new List<Video>();

                // Trending videos come from the home page that matches the site type. For any
                // other site type the list stays empty and the whole block below is skipped.
                if (website.website_type.ToLower() == "magazine" && magazineHomePage != null && magazineHomePage.Trending_Videos.Safe().Any())
                {
                    trending_videos = magazineHomePage.Trending_Videos;
                }
                if (website.website_type.ToLower() == "portal" && portalHomePage.Trending_Videos.Safe().Any())
                {
                    trending_videos = portalHomePage.Trending_Videos;
                }

                if (trending_videos.Safe().Any())
                {
                    // Each home page entry is reloaded with vc.Get so the controls receive full
                    // video records. The first reloaded video is featured and is the one the
                    // player gets.
                    foreach (Video v in trending_videos)
                    {
                        Video v1 = vc.Get(v.id);
                        final_trending_videos.Add(v1);
                    }
                    VideoListingLanding.FeaturedVideo = final_trending_videos[0];

                    if (final_trending_videos.Count > 1)
                    {
                        final_trending_videos.Shuffle();
                        // After the shuffle, the first seven are taken and the first of those is
                        // dropped. Ten trending videos therefore give six in the list while
                        // total_trending_videos reports 10. With a single video nothing is
                        // shuffled and no list is set.
                        VideoListingLanding.TrendingVideoListing = final_trending_videos.Take(7).Skip(1).ToList();
                        VideoListingLanding.total_trending_videos = final_trending_videos.Count();
                        VideoListingLanding.showTrendingLink = true;
                        VideoListingLanding.trendRecommend = "trending";
                    }

					string pageView = Page.AppRelativeVirtualPath;
                    this.VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                    this.VideoPlayerJSControl.videoId = final_trending_videos[0].id;
                    this.VideoPlayerJSControl.videoToPlay = final_trending_videos[0];
					this.VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
					this.VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
					this.Master.HasPlayer = true; /* so the !@# script will load on the main page master */

					Helper h = new Helper();

					// The ad tag URL is looked up for the featured video, then the listing, then
					// the magazine or network home page according to site type, and finally the
					// website. The first non-empty result is kept.
					var strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, final_trending_videos[0].id, DateTime.Now.AddSeconds(cacheSeconds));

					if (!strVideoAdTag.IsSet()) strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, lp.id, DateTime.Now.AddSeconds(cacheSeconds));
					if (!strVideoAdTag.IsSet() && website.website_type.ToLowerInvariant() == "magazine")
					{
						strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
					}
					else if (!strVideoAdTag.IsSet() && website.website_type.ToLowerInvariant() == "network")
					{
						strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
					}
					//Last resort, use network settings. Account for potential cache issue here with seconds
					if (!strVideoAdTag.IsSet()) strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
					// The section parameter is appended only when the tag lacks one. %3D is the
					// URL-encoded equals sign, so a tag ending "iu=x" with friendly_url "cooking"
					// becomes "iu=x&cust_params=sect%3Dcooking".
					if (strVideoAdTag.Contains("&cust_params=sect%3D"))
					{
						this.VideoPlayerJSControl.videoAds = strVideoAdTag;
					}
					else
					{
						this.VideoPlayerJSControl.videoAds = strVideoAdTag + "&cust_params=sect%3D{0}".Plug(listingPage.friendly_url);
					}
					this.VideoPlayerJSControl.pageView = pageView;
                    this.VideoPlayerJSControl.Visible = true;

                    VideoListingLanding.videoPlayer = website.vod_video_player;
                    this.VideoPlayerJSControl.Visible = false;
                    VideoListingLanding.Visible = true;
                    VideoListingAllSubGenre.Visible = false;
                    VideoListingAllSubGenreTopic.Visible = false;
                    VideoListingOneSubGenreorSubTopic.Visible = false;

                    //lets do recommended videos!
                    List<Video> recommended_videos = new List<Video>();
                    // The link flag and trendRecommend are set inside the loop, so they change
                    // only when at least one recommended video exists. When they do change,
                    // trendRecommend is overwritten from trending to recommend.
                    List<Video> final_recommended_videos = new List<Video>();

                    if (website.website_type.ToLower() == "magazine" && magazineHomePage.Recommended_Videos.Safe().Any())
                    {
                        recommended_videos = magazineHomePage.Recommended_Videos;
                    }

                    if (website.website_type.ToLower() == "portal" && portalHomePage.Recommended_Videos.Safe().Any())
                    {
                        recommended_videos = portalHomePage.Recommended_Videos;
                    }

                    foreach (Video v in recommended_videos)
                    {
                        Video v1 = vc.Get(v.id);
                        final_recommended_videos.Add(v1);
                        VideoListingLanding.showRecommendLink = true;
                        VideoListingLanding.trendRecommend = "recommend";
                    }
                    final_recommended_videos.Shuffle();
                    VideoListingLanding.total_recommended_videos = final_recommended_videos.Count();
                    // The shuffled list is cut to its first six, while the total keeps the full
                    // count.
                    VideoListingLanding.RecommendedVideoListing = final_recommended_videos.Take(6).ToList();
                }
            }
            else if (lp.display_name_headline.ToLowerInvariant() == "trending" || lp.display_name_headline.ToLowerInvariant() == "trending videos" || lp.display_name_headline.ToLowerInvariant() == "most recent" || lp.display_name_headline.ToLowerInvariant() == "most recent videos")
            {
                // On magazine sites the repeater does the work here. It binds one
                // VideoListingLanding per subgenre through VideoLandingMagRepeater_ItemDataBound,
                // and with no subgenres only the no-videos panel shows.
                List<Video> tempTrendingList = new List<Video>();
                List<Video> final_trending_videos = new List<Video>();

                if (website.website_type.ToLower() == "magazine" && magazineHomePage != null)
                {
                    if (listingPage.subgenre_list != null && listingPage.subgenre_list.Count > 0)
					{
                        VideoLandingMagRepeater.DataSource = listingPage.subgenre_list;
                        VideoLandingMagRepeater.DataBind();
                        VideoLandingMagRepeater.Visible = true;
                        magazineVideoListingPanel.Visible = true;
                        NoVideosPanel.Visible = false;
                    }
                    else
                    {
                        NoVideosPanel.Visible = true;
                        magazineVideoListingPanel.Visible = false;
                        VideoLandingMagRepeater.Visible = false;
                    }

                }

				if (website.website_type.ToLower() == "portal" && portalHomePage != null)
				{
					// Portal sites load the videos related to the portal home page, passed through
					// ToVideosPremiumFilter. An empty result shows the no-videos panel and returns
					// before the player is touched.
					tempTrendingList = db.GetRelated(Video.Category, portalHomePage.id, 11).ToVideosPremiumFilter();
					if (tempTrendingList == null || tempTrendingList.Count == 0)
					{
						NoVideosPanel.Visible = true;
						magazineVideoListingPanel.Visible = false;
						return;
					}
					foreach (Video v in tempTrendingList)
					{
						Video v1 = vc.Get(v.id);
						final_trending_videos.Add(v1);
					}
					if (final_trending_videos.Count() > 1)
					{
						// The first video goes to the player and the rest form the trending list,
						// so five related videos give a list of four.
						VideoListingLanding.TrendingVideoListing = final_trending_videos.Skip(1).ToList();
					}
					if (lp.display_name_headline.ToLowerInvariant() == "trending videos")
					{
						VideoListingLanding.listingPage = lp;
						videoTrendingHeadline = listingPage.display_name_headline;
					}
					VideoListingLanding.trendRecommend = "trending";

					string pageView = Page.AppRelativeVirtualPath;

					// A first video whose video_category equals 392217 throws, and OnLoad's catch
					// logs and rethrows that exception.
					if (final_trending_videos[0].video_category == 392217)
					{
						throw new Exception("Can not play premium video here.");
					}
					this.VideoPlayerJSControl.videoPlayer = website.vod_video_player;
					this.VideoPlayerJSControl.videoId = final_trending_videos[0].id;
					this.VideoPlayerJSControl.videoToPlay = final_trending_videos[0];
					this.VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
					this.VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
					this.Master.HasPlayer = true; /* so the !@# script will load on the main page master */

					Helper h = new Helper();

					string strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, final_trending_videos[0].id, DateTime.Now.AddSeconds(cacheSeconds));

					// This is the same fallback chain as the first branch (video, listing, home
					// page by site type, website), written with explicit null-or-empty checks.
					if (strVideoAdTag == null || strVideoAdTag == "") strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, lp.id, DateTime.Now.AddSeconds(cacheSeconds));
					if ((strVideoAdTag == null || strVideoAdTag == "") && website.website_type.ToLowerInvariant() == "magazine")
					{
						strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
					}
					else if ((strVideoAdTag == null || strVideoAdTag == "") && website.website_type.ToLowerInvariant() == "network")
					{
						strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
					}
					//Last resort, use network settings. Account for potential cache issue here with seconds
					if (strVideoAdTag == null || strVideoAdTag == "") strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
					if (strVideoAdTag.Contains("&cust_params=sect%3D"))
					{
						this.VideoPlayerJSControl.videoAds = strVideoAdTag;
					}
					else
					{
						this.VideoPlayerJSControl.videoAds = strVideoAdTag + "&cust_params=sect%3D{0}".Plug(listingPage.friendly_url);
					}
					this.VideoPlayerJSControl.pageView = pageView;
					this.VideoPlayerJSControl.Visible = true;
					VideoListingLanding.videoPlayer = website.vod_video_player;
					this.VideoPlayerJSControl.Visible = false;
					VideoListingLanding.Visible = true;
					VideoListingAllSubGenre.Visible = false;
					VideoListingAllSubGenreTopic.Visible = false;
					VideoListingOneSubGenreorSubTopic.Visible = false;
				}
            }
            else if (lp.display_name_headline.ToLowerInvariant() == "recommended")
            {
                //let's do recommended only now
                List<Video> rtempList = new List<Video>();
                List<Video> final_recommended_videos = new List<Video>();
                //if magazine and magazineHomePage has data

                if (website.website_type.ToLower() == "magazine" && magazineHomePage != null)
                {
                    // Magazine and portal sites pass different limits to GetRelated (18 and 13).
                    // The whole shuffled result is listed, unlike the 370271 branch, which keeps
                    // only six.
                    rtempList = db.GetRelated(Video.Category, magazineHomePage.id, 18).ToVideosPremiumFilter();
                }

                if (website.website_type.ToLower() == "portal" && portalHomePage != null)
                {
                    rtempList = db.GetRelated(Video.Category, portalHomePage.id, 13).ToVideosPremiumFilter();
                }

                foreach (Video v in rtempList)
                {
                    Video v1 = vc.Get(v.id);
                    final_recommended_videos.Add(v1);
                }
                final_recommended_videos.Shuffle();
                VideoListingLanding.RecommendedVideoListing = final_recommended_videos.ToList();
                VideoListingLanding.total_recommended_videos = final_recommended_videos.Count;
                VideoListingLanding.trendRecommend = "recommend";
                VideoListingLanding.Visible = true;
                VideoListingAllSubGenre.Visible = false;
                VideoListingAllSubGenreTopic.Visible = false;
                VideoListingOneSubGenreorSubTopic.Visible = false;
            }
		}

        /// <summary>
        /// Shows the all-subgenre control for a genre listing. The listing's genre and subgenre ids
        /// are joined into comma lists, and the single most recent matching video becomes the
        /// featured video when one is found. The id lists come from the listingPage field while the
        /// control's genre comes from lp, and lp.genre_list needs at least one item.
        /// </summary>
        protected void SetUpVideoListingGenre(ListingPage lp)
        {
            string gVideoStr = "", SubGenreStr = "";

            foreach (Genre g in listingPage.genre_list)
            {
                // A comma is added only before the second and later ids, so genres 4 and 9 give
                // "4,9" with no leading comma.
                gVideoStr += gVideoStr.Length > 0 ? "," + g.id.ToString() : g.id.ToString();
            }

            foreach (SubGenre sg in listingPage.subgenre_list)
            {
                SubGenreStr += SubGenreStr.Length > 0 ? "," + sg.id.ToString() : sg.id.ToString();
            }

            VideoController vc = new VideoController();
            List<Video> v1 = vc.GetRecentVideos(website, 1, 1, gVideoStr, SubGenreStr, "", "");
            
            VideoListingAllSubGenre.genre = lp.genre_list[0];
            VideoListingAllSubGenre.subgenreList = lp.subgenre_list;
            VideoListingAllSubGenre.listingPage = lp;
            VideoListingAllSubGenre.FourthMenu = lp.forth_menu;
            if(v1 != null && v1.Count > 0)
            VideoListingAllSubGenre.FeaturedVideo = v1[0];
            VideoListingAllSubGenre.Visible = true;
            VideoListingOneSubGenreorSubTopic.Visible = false;
        }
		/// <summary>
		/// Renders a subgenre listing with either the all-topics control (layout VideoAll) or the
		/// single subgenre or topic control (VideoNoSub, VideoNoSubTopic). In both cases the player
		/// is pointed at the listing's first video. A listing without videos only shows the
		/// no-videos panel.
		/// </summary>
		protected void SetUpVideoListingSubGenre(ListingPage lp)
        {
            List<Video> v = lp.video_list;
            if (v.Safe().Any() && v.Count > 0)
            {
                string gVideoStr = "", SubGenreStr = "";

                foreach (Genre g in listingPage.genre_list)
                {
                    gVideoStr += gVideoStr.Length > 0 ? "," + g.id.ToString() : g.id.ToString();
                }

                foreach (SubGenre sg in listingPage.subgenre_list)
                {
                    SubGenreStr += SubGenreStr.Length > 0 ? "," + sg.id.ToString() : sg.id.ToString();
                }

                VideoController vc = new VideoController();
                List<Video> v1 = vc.GetRecentVideos(website, 1, 1, gVideoStr, SubGenreStr, "", "");
                string pageView = Page.AppRelativeVirtualPath;

                Elsavel.Helper h = new Elsavel.Helper();

                // The ad tag chain here starts at the listing, then tries the magazine home page
                // and then the website. It has no video-level or network home page step.
                var strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, lp.id, DateTime.Now.AddSeconds(cacheSeconds));

                if (!strVideoAdTag.IsSet())
                {
                    strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                }
                //Last resort, use network settings. Account for potential cache issue here with seconds
                if (!strVideoAdTag.IsSet()) strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));

                // Layouts are compared case-sensitively here, unlike the header ad choice in
                // OnLoad, so listing_layout must match VideoAll, VideoNoSub or VideoNoSubTopic
                // exactly. Any other layout gets only the ad tag lookup above.
                if (lp.listing_layout == "VideoAll")
                {
                    if (useOnSalesPage)
                    {
                        VideoListingAllSubGenreTopic.useOnSalesPage = useOnSalesPage;

                        if (salesListingPage.promo != null)
                        {
                            VideoListingAllSubGenreTopic.magzineSalesImageURL = salesListingPage.promo.image_url;
                            VideoListingAllSubGenreTopic.magzineSalesTargetURL = salesListingPage.promo.url_link_to_item;
                        }
                    }

                    VideoListingAllSubGenreTopic.genre = lp.genre_list[0];
                    VideoListingAllSubGenreTopic.subgenre = lp.subgenre_list[0];
                    VideoListingAllSubGenreTopic.listingPage = lp;
                    VideoListingAllSubGenreTopic.FourthMenu = lp.forth_menu;
                    // The featured video is the first result of the separate recent-video query,
                    // so that query must return at least one video. The player, by contrast, gets
                    // the listing's own first video.
                    VideoListingAllSubGenreTopic.FeaturedVideo = v1[0];
                    VideoListingAllSubGenreTopic.Visible = true;
                    VideoListingOneSubGenreorSubTopic.Visible = false;
                    this.VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                    this.VideoPlayerJSControl.videoId = v[0].id;
                    this.VideoPlayerJSControl.videoToPlay = v[0];
                    this.VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                    this.VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
                    if (strVideoAdTag.Contains("&cust_params=sect%3D"))
                    {
                        this.VideoPlayerJSControl.videoAds = strVideoAdTag;
                    }
                    else
                    {
                        this.VideoPlayerJSControl.videoAds = strVideoAdTag + "&cust_params=sect%3D{0}".Plug(listingPage.friendly_url);
                    }
                    this.VideoPlayerJSControl.pageView = pageView;
                    this.VideoPlayerJSControl.Visible = true;
                    Master.HasPlayer = true; /* so the !@# script will load on the main page master */
                    this.VideoPlayerJSControl.Visible = false;
                }

                if (lp.listing_layout == "VideoNoSub" || lp.listing_layout == "VideoNoSubTopic")
                {
                    if (useOnSalesPage)
                    {
                        VideoListingOneSubGenreorSubTopic.useOnSalesPage = useOnSalesPage;

                        if (salesListingPage.promo != null)
                        {
                            VideoListingOneSubGenreorSubTopic.magzineSalesImageURL = salesListingPage.promo.image_url;
                            VideoListingOneSubGenreorSubTopic.magzineSalesTargetURL = salesListingPage.promo.url_link_to_item;
                        }
                    }
                    // The topic is cleared first and then set only for VideoNoSubTopic, which
                    // needs subgenretopic_list to have an item. VideoNoSub shows the first
                    // subgenre's name and no selected fourth-menu name.
                    VideoListingOneSubGenreorSubTopic.subgenretopic = null;
                    if (lp.listing_layout == "VideoNoSubTopic")
                    {
                        VideoListingOneSubGenreorSubTopic.subgenreTopicName = lp.subgenretopic_list[0].display_name_headline;
                        VideoListingOneSubGenreorSubTopic.subgenretopic = lp.subgenretopic_list[0];

                        VideoListingOneSubGenreorSubTopic.selected_fourth_menu_name = lp.subgenretopic_list[0].display_name_headline;
                    }
                    else
                    {
                        VideoListingOneSubGenreorSubTopic.subgenreTopicName = lp.subgenre_list[0].display_name_headline;
                        VideoListingOneSubGenreorSubTopic.subgenretopic = null;

                        VideoListingOneSubGenreorSubTopic.selected_fourth_menu_name = "";
                    }

                    VideoListingOneSubGenreorSubTopic.VideoListingData = v;
                    VideoListingOneSubGenreorSubTopic.subgenre = lp.subgenre_list[0];
                    VideoListingOneSubGenreorSubTopic.listingPage = lp;

                    // Paging uses the total_row_count of the first video together with this page's
                    // take and page number.
                    int total_video_count = v[0].total_row_count;
                    VideoListingOneSubGenreorSubTopic.take = take;
                    VideoListingOneSubGenreorSubTopic.page = page;
                    VideoListingOneSubGenreorSubTopic.totalvideos = total_video_count;
                    VideoListingAllSubGenreTopic.Visible = false;
                    VideoListingOneSubGenreorSubTopic.Visible = true;
                    this.VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                    this.VideoPlayerJSControl.videoId = v[0].id;
                    this.VideoPlayerJSControl.videoToPlay = v[0];
                    this.VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                    this.VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
                    if (strVideoAdTag.Contains("&cust_params=sect%3D"))
                    {
                        this.VideoPlayerJSControl.videoAds = strVideoAdTag;
                    }
                    else
                    {
                        this.VideoPlayerJSControl.videoAds = strVideoAdTag + "&cust_params=sect%3D{0}".Plug(listingPage.friendly_url);
                    }
                    this.VideoPlayerJSControl.pageView = pageView;
                    this.VideoPlayerJSControl.Visible = true;
                    Master.HasPlayer = true; /* so the !@# script will load on the main page master */
                    this.VideoPlayerJSControl.Visible = false;
                }
            }
            else
            {
                NoVideosFound();
            }
        }
        /// <summary>
        /// Renders a subgenre-topic listing. Every layout except VideoNoSubTopic gets the
        /// all-topics control with the recent-video query as its featured video and no player
        /// setup. VideoNoSubTopic gets the single-topic control plus the player set to the
        /// listing's first video. Both paths read the first genre, subgenre and, for
        /// VideoNoSubTopic, subgenre topic of lp.
        /// </summary>
        protected void SetUpVideoListingSubGenreTopic(ListingPage lp)
        {
            List<Video> v = lp.video_list;
            if (v.Safe().Any() && v.Count > 0)
            {
                string pageView = Page.AppRelativeVirtualPath;
                Elsavel.Helper h = new Elsavel.Helper();

                var strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, lp.id, DateTime.Now.AddSeconds(cacheSeconds));

                if (!strVideoAdTag.IsSet())
                {
                    strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                }
                //Last resort, use network settings. Account for potential cache issue here with seconds
                if (!strVideoAdTag.IsSet()) strVideoAdTag = h.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                string gVideoStr = "";
                string SubGenreStr = "";

                foreach (Genre g in listingPage.genre_list)
                {
                    gVideoStr += gVideoStr.Length > 0 ? "," + g.id.ToString() : g.id.ToString();
                }

                foreach (SubGenre sg in listingPage.subgenre_list)
                {
                    SubGenreStr += SubGenreStr.Length > 0 ? "," + sg.id.ToString() : sg.id.ToString();
                }

                VideoController vc = new VideoController();
                List<Video> v1 = vc.GetRecentVideos(website, 1, 1, gVideoStr, SubGenreStr, "", "");

                // This test decides which control is visible. The other listing controls,
                // including the landing control, are hidden in both paths.
                if(lp.listing_layout != "VideoNoSubTopic")
                {
                    if (useOnSalesPage)
                    {
                        VideoListingAllSubGenreTopic.useOnSalesPage = useOnSalesPage;

                        if (salesListingPage.promo != null)
                        {
                            VideoListingAllSubGenreTopic.magzineSalesImageURL = salesListingPage.promo.image_url;
                            VideoListingAllSubGenreTopic.magzineSalesTargetURL = salesListingPage.promo.url_link_to_item;
                        }
                    }

                    VideoListingAllSubGenreTopic.genre = lp.genre_list[0];
                    VideoListingAllSubGenreTopic.subgenre = lp.subgenre_list[0];
                    VideoListingAllSubGenreTopic.listingPage = lp;
                    VideoListingAllSubGenreTopic.FourthMenu = lp.forth_menu;
                    VideoListingAllSubGenreTopic.FeaturedVideo = v1[0];
                    VideoListingAllSubGenreTopic.Visible = true;
                    VideoListingOneSubGenreorSubTopic.Visible = false;
                    VideoListingAllSubGenre.Visible = false;
                    VideoListingLanding.Visible = false;
                }
                else
                {
                    if (useOnSalesPage)
                    {
                        VideoListingOneSubGenreorSubTopic.useOnSalesPage = useOnSalesPage;

                        if (salesListingPage.promo != null)
                        {
                            VideoListingOneSubGenreorSubTopic.magzineSalesImageURL = salesListingPage.promo.image_url;
                            VideoListingOneSubGenreorSubTopic.magzineSalesTargetURL = salesListingPage.promo.url_link_to_item;
                        }
                    }
                    VideoListingOneSubGenreorSubTopic.VideoListingData = v;
                    VideoListingOneSubGenreorSubTopic.subgenre = lp.subgenre_list[0];
                    VideoListingOneSubGenreorSubTopic.subgenretopic = lp.subgenretopic_list[0];
                    VideoListingOneSubGenreorSubTopic.listingPage = lp;
                    VideoListingOneSubGenreorSubTopic.selected_fourth_menu_name = lp.subgenretopic_list[0].display_name_headline;
                    VideoListingOneSubGenreorSubTopic.Visible = true;
                    VideoListingAllSubGenreTopic.Visible = false;
                    VideoListingAllSubGenre.Visible = false;
                    VideoListingLanding.Visible = false;

                    int total_video_count = v[0].total_row_count;
                    VideoListingOneSubGenreorSubTopic.take = take;
                    VideoListingOneSubGenreorSubTopic.page = page;
                    VideoListingOneSubGenreorSubTopic.totalvideos = total_video_count;

                    this.VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                    this.VideoPlayerJSControl.videoId = v[0].id;
						this.VideoPlayerJSControl.videoToPlay = v[0];
						this.VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
						this.VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
						if (strVideoAdTag.Contains("&cust_params=sect%3D"))
                    {
                        this.VideoPlayerJSControl.videoAds = strVideoAdTag;
                    }
                    else
                    {
                        this.VideoPlayerJSControl.videoAds = strVideoAdTag + "&cust_params=sect%3D{0}".Plug(listingPage.friendly_url);
                    }
                    this.VideoPlayerJSControl.pageView = pageView;
                    this.VideoPlayerJSControl.Visible = true;
                    Master.HasPlayer = true; /* so the !@# script will load on the main page master */
                    this.VideoPlayerJSControl.Visible = false;
                }
            }
            else
            {
                // With no videos the single-topic control is hidden before the no-videos panel is
                // shown.
                VideoListingOneSubGenreorSubTopic.Visible = false;
                NoVideosFound();
            }
        }
        
        /// <summary>
        /// Runs once for each subgenre bound to VideoLandingMagRepeater. Each row fills its own
        /// VideoListingLandingMag control with that subgenre's recent videos, and also points the
        /// page-level player at the row's first video, so the last row with videos decides what the
        /// player holds.
        /// </summary>
        protected void VideoLandingMagRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var item = (SubGenre)e.Item.DataItem;
            string gVideoStr = "";
            List<Video> v1 = new List<Video>();
            var VideoListingLandingMag = (VideoListingLanding)e.Item.FindControl("VideoListingLandingMag");
            if (useOnSalesPage)
            {
                VideoListingLandingMag.useOnSalesPage = useOnSalesPage;

                if (salesListingPage.promo != null)
                {
                    VideoListingLandingMag.magzineSalesImageURL = salesListingPage.promo.image_url;
                    VideoListingLandingMag.magzineSalesTargetURL = salesListingPage.promo.url_link_to_item;
                }
            }
            //checking for premium videos to exclude

            string contentTypes = "361646";
			// 361646 is always in the list, and 392217 is added for every site type except
			// magazinepremium.
			if(website.website_type.ToLowerInvariant() != "magazinepremium") contentTypes += ",392217";

            // Only the last parent genre survives the loop, so a subgenre under genres 3 and 7
            // queries with "7". With no parent genre the string stays empty.
            List<Genre> getGenre = db.GetReverseRelated(Genre.Category,  SubGenre.Category, item.id, 0).ToGenres();
            foreach (Genre ag in getGenre)
            {
                gVideoStr = ag.id.ToString();
            }
            VideoListingLandingMag.subGenreItem = item;

            // The row fetches listingPageTake videos, which is 9 on magazine sites after OnLoad,
            // for the current page of this subgenre.
            List<Video> v = vc.GetRecentVideos(website, listingPageTake, page, gVideoStr, item.id.ToString(), "", contentTypes);
            
            // When the query returns nothing or a FAILED record, the row keeps only its sales
            // promo and subGenreItem, and the player is left as the earlier rows set it.
            if (v == null || v.Count == 0 || v[0].cms_name == "FAILED") return; /* done nothing */

            // The featured video comes from a query with no genre or subgenre, so every row asks
            // for the same newest video across the site.
            List<Video> v_featurevideo = vc.GetRecentVideos(website, 1, 1, "", "", "", contentTypes);
            if (v_featurevideo != null && v_featurevideo.Count > 0 && v_featurevideo[0].cms_name != "FAILED")
            {
                Video ObjFeaturedVideo = vc.Get(v_featurevideo[0].id);
                VideoListingLandingMag.FeaturedVideo = ObjFeaturedVideo;
            }

            foreach (Video v1temp in v)
            {
                // Each listed video is reloaded with vc.Get so the control gets full records.
                Video v2 = vc.Get(v1temp.id);
                v1.Add(v2);
            }
            
            if (v1 != null && v1.Count > 0)
            {

                VideoListingLandingMag.total_trending_videos = v1.Count;
                // total_trending_videos counts all reloaded videos, but the trending list is
                // handed over only when there are at least two.
                if (v1.Count > 1)
                {
                    VideoListingLandingMag.TrendingVideoListing = v1;
                }
                // For trending or most recent headlines, the row gets the listing itself and the
                // page-level trending headline is cleared.
                if (listingPage.display_name_headline.ToLowerInvariant() == "trending videos" || listingPage.display_name_headline.ToLowerInvariant() == "trending" || listingPage.display_name_headline.ToLowerInvariant() == "most recent videos" || listingPage.display_name_headline.ToLowerInvariant() == "most recent")
                {
                    VideoListingLandingMag.listingPage = listingPage;
                    videoTrendingHeadline = "";
                }
                VideoListingLandingMag.trendRecommend = "trending";

                string pageView = Page.AppRelativeVirtualPath;

                if (v1[0].video_category == 392217)
                {
                    throw new Exception("Can not play premium video here.");
                }
                this.VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                this.VideoPlayerJSControl.videoId = v1[0].id;
                this.VideoPlayerJSControl.videoToPlay = v1[0];
				this.VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
				this.VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
				this.Master.HasPlayer = true; /* so the !@# script will load on the main page master */

				Helper h = new Helper();

                // The ad tag chain runs from the row's first video to the listing, then to the
                // magazine or network home page, and last to the website.
                var videoAdTag = h.getAdTagUrl(AdTagsVideo.Category, v1[0].id, DateTime.Now.AddSeconds(cacheSeconds));

                if (videoAdTag == null || videoAdTag == "") videoAdTag = h.getAdTagUrl(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(cacheSeconds));
                if ((videoAdTag == null || videoAdTag == "") && website.website_type.ToLowerInvariant() == "magazine")
                {
                    videoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                }
                else if ((videoAdTag == null || videoAdTag == "") && website.website_type.ToLowerInvariant() == "network")
                {
                    videoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                }
                //Last resort, use network settings. Account for potential cache issue here with seconds
                if (videoAdTag == null || videoAdTag == "") videoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
                if (videoAdTag.Contains("&cust_params=sect%3D"))
                {
                    this.VideoPlayerJSControl.videoAds = videoAdTag;
                }
                else
                {
                    this.VideoPlayerJSControl.videoAds = videoAdTag + "&cust_params=sect%3D{0}".Plug(listingPage.friendly_url);
                }
                // ItemIndex is zero-based, so the first subgenre row gets SubGenreCnt 1.
                VideoListingLandingMag.SubGenreCnt = e.Item.ItemIndex+1;
                this.VideoPlayerJSControl.pageView = pageView;
                this.VideoPlayerJSControl.Visible = true;
                VideoListingLandingMag.videoPlayer = website.vod_video_player;
                VideoListingLandingMag.Visible = true;
                VideoListingAllSubGenre.Visible = false;
                VideoListingAllSubGenreTopic.Visible = false;
                VideoListingOneSubGenreorSubTopic.Visible = false;
                VideoListingLanding.Visible = false;
                this.VideoPlayerJSControl.Visible = false;
            }
        }

        /// <summary>
        /// Only shows the no-videos panel. It hides nothing else, so callers hide the listing
        /// controls they no longer want.
        /// </summary>
        protected void NoVideosFound()
        {
            NoVideosPanel.Visible = true;
        }
	}
}
