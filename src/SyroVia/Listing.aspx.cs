/*
 * Builds a content listing page for the current website on the first request. It gets the page's
 * data in one of two ways. With no listing id it builds an in-memory listing page for the latest,
 * trending or recommended articles. Otherwise it reads a stored listing page through a cache key
 * made from the id, page number and page size. OnLoad then picks the ad tags, sends the page to
 * one SetUp helper chosen by listing_type, listing_layout and website_type, and wires the
 * breadcrumb and tertiary menus, meta tags, canonical URL and content grouping values on the
 * master page. The helpers share state through fields (listingPage, page, take, genre,
 * portalHomePage) and mostly switch server controls' Visible on or off, so they only work after
 * OnLoad has filled those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;

namespace SyroVia
{
    public partial class Listing : BasePage
    {
        /// <summary>
        /// Master is dynamic, so members such as MainNavMenu, SiteMetaTags and contentGroup1 are
        /// bound only at run time; a misspelt member fails when the request runs, not when the
        /// project builds.
        /// </summary>
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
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
        protected string primary;
        protected int listingID;

        /// <summary>
        /// Read from the start query value; when that yields 0 it is set to take. It only takes
        /// part in the cache keys for the latest, trending, recommended, mostrecent and popular
        /// lists, not in the data queries.
        /// </summary>
        protected int start;

        /// <summary>
        /// Page size for the data service calls on this page. It starts as listingPageTake and is
        /// forced to 12 on magazine and portal sites and 15 on magazinepremium ones.
        /// SetUpPortalListenListing raises it to 20 for the all-sites audio listing.
        /// </summary>
        protected int take;

        /// <summary>
        /// One-based page number from the page query value, with 1 as the default passed to ToInt.
        /// It feeds the cache keys, the data service calls and the pager. A value above 1 is also
        /// appended to the canonical URL as a page parameter.
        /// </summary>
        protected int page;

        /// <summary>
        /// Genre filter from the genre query value. When it is positive, OnLoad loads the genre
        /// record into genre and appends the id to the listing cache key, so each genre filter is
        /// cached under its own entry.
        /// </summary>
        protected int genreid;

        /// <summary>
        /// Set by OnLoad from genreid, and overwritten by SetUpPortalMagazinesListing with the
        /// listing page's first genre when it has one. It filters magazine feeds by genre name and
        /// chooses the genre id for podcast audio listings.
        /// </summary>
        protected Genre genre;

        protected static string strSavedSearch = "";

        protected static int intSavedPage = 0;

        public Promo promo { get; set; }

        public Elsavel.Data.Menu subNav { get; set; }

        public string newslettersignupurl { get; set; }

        /// <summary>
        /// Number of pager pages, worked out in SetupListing as the ceiling of the row count
        /// divided by a page size. For example, 25 rows with a size of 9 gives 2.78, which rounds
        /// up to 3.
        /// </summary>
        public int pagerPageCount { get; set; }

        public int pagerCurrentPage { get; set; }

        public List<MagazineFeed> SubscribeMag_Promos { get; set; }

        public string LatestDealsRepeaterHeader {get; set;}
        public string LatestDealsRepeaterDesc { get; set; }
        public string LatestDealsRepeaterLink { get; set; }
        public List<Promo> LatestDeals { get; set; }

        /// <summary>
        /// Name of the state record related to the listing page. OnLoad sets it only when such a
        /// record is found for a page that is not a magazines listing.
        /// </summary>
        public string stateName { get; set; }

        /// <summary>
        /// Set with LatestListingName and LatestListingURL by SetLatestFromItems, which links to
        /// the listing page of a content type other than the current one; it stays 0 when no such
        /// page is found.
        /// </summary>
        public int LatestListingID { get; set; }
        public string LatestListingName { get; set; }
        public string LatestListingURL { get; set; }

        public string extra_content_css;

        /// <summary>
        /// HTML heading for the subscribe-magazine carousel, set by the portal ticker and genre
        /// helpers: either the first genre's name followed by Magazines in bold, or just Magazines
        /// when the listing page has no genre.
        /// </summary>
        public string GetMagazineHeadline;

        /// <summary>
        /// Loaded in OnLoad only on portal sites; SetUpPortalMagazinesListing loads it by category
        /// on other sites. The ticker, genre landing and deals setups read its feed URL, trending
        /// videos and deal promos.
        /// </summary>
        protected PortalHomePage portalHomePage;

        protected string referralURL;
        /// <summary>
        /// Set only on magazine and magazinepremium sites and null elsewhere. The trending and
        /// recommended lists are taken from its Trending_Articles and Recommended_Articles rather
        /// than queried.
        /// </summary>
        protected MagazineHomePage magazineHomePage;

        /// <summary>
        /// Starts as an empty object. OnLoad replaces it with either the in-memory
        /// latest/trending/recommended page or the cached listing page record. Several helpers read
        /// this field directly as well as, or instead of, the ListingPage they are passed.
        /// </summary>
        public Elsavel.Data.ListingPage listingPage = new Elsavel.Data.ListingPage();

        /// <summary>
        /// URL taken from the BenefitsPageID group setting on magazinepremium sites; when that
        /// setting is absent it holds an anchor that names the missing setting.
        /// </summary>
        public string benefitsPageURL;

        public string mediaAnalyticsBeacon { get; set; }

        /// <summary>
        /// String form of the newest modifydate among the in-memory latest/trending/recommended
        /// articles. It stays null on the listing-id branch. When set, it can only move
        /// metaTags.ModifyDate forward.
        /// </summary>
        public string newPageModifedDate;

        public Elsavel.Data.Articles articleItem { get; set; }
        /// <summary>
        /// Filled by SetUpMagazineSalesListing from the magazine home page's ad tags and handed to
        /// HomePageArticles. OnLoad declares a local list with the same name, which hides this
        /// field inside that method.
        /// </summary>
        protected List<Elsavel.Data.AdTagsDisplay> adtaglist;
        private Elsavel.Helper helper = new Elsavel.Helper();

        /// <summary>
        /// Set to true together with googleDiscoverRssURL when the show-google-discover-RSS group
        /// setting is "on", compared without regard to case.
        /// </summary>
        public bool showGoogleDiscoverRSS = false;
        public string googleDiscoverRssURL = "";

        //sales pages
        public bool useOnSalesPage = false;
        public Elsavel.Data.ListingPage salesListingPage = new Elsavel.Data.ListingPage();

        /// <summary>
        /// The site's yearly subscription amount with every dollar sign removed; it is an empty
        /// string when the site has none, so markup can print it without a null check.
        /// </summary>
        public string yearly_subscription { get; set; }

        #region override

        /// <summary>
        /// Builds the whole page in one pass. It sets the page size and cache headers, reads the
        /// route and query values, fetches or builds the listing page, sets the ad tags, calls the
        /// layout helper, wires the menus, and then fills in the meta tags, content grouping and
        /// footer options.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad is called inside this check, so the base page's load work and everything
            // below run only on the first request and not on postbacks.
            if (!IsPostBack)
            {
                base.OnLoad(e);

                // Example: on a magazine site take and listingPageTake both become 12, whatever
                // the base value was. A microsite keeps the base value here and may raise it later
                // through the ads-visible setting. Writing listingPageTake as well keeps the cache
                // keys and pager in step with take.
                take = this.listingPageTake;
                if(website.website_type.ToLowerInvariant() == "magazine")
                {
                    take = 12;
                    this.listingPageTake = 12;
                }
                if (website.website_type.ToLowerInvariant() == "portal")
                {
                    take = 12;
                    this.listingPageTake = 12;
                }

                if (website.website_type.ToLowerInvariant() == "magazinepremium")
                {
                    take = 15;
                    this.listingPageTake = 15;
                }
                
                // Lets the response be cached until cacheSeconds from now.
                // SetValidUntilExpires(true) tells the ASP.NET output cache to ignore client
                // Cache-Control headers that would otherwise cut a cached copy short before then.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds((float)cacheSeconds));
                Response.Cache.SetValidUntilExpires(true);

                // The route id is checked first and the listing-id query value second. When both
                // give 0 there is no specific listing page, and the in-memory
                // latest/trending/recommended branch below runs instead.
                listingID = this.Page.RouteData.Values["id"].ToInt();
                if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt();
                page = Request.QueryString["page"].ToInt(1);
                type = Request.QueryString["type"].ToStringOrNull();
                primary = Request.QueryString["primary"].ToStringOrNull();
                genreid = Request.QueryString["genre"].ToInt();
                start = Request.QueryString["start"].ToInt();
                // Example: with no start in the query and take 12, start becomes 12. That value
                // only goes into the cache keys built below.
                if (start == 0) start = take;

                Master.MainNavMenu = website.main_menu;
                Master.FooterNavMenu = website.footer_menu;

                // The path plus query string of this request, kept for the markup.
                referralURL = Request.Url.PathAndQuery;

                mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;

                MainNavigationControl.StoryID_To_Use = listingID;

                // Cleared first so the null checks below and the trending/recommended branch see
                // null on site types that have no magazine home page.
                magazineHomePage = null;
                if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "magazinepremium")
                    magazineHomePage = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);

                if (website.website_type.ToLowerInvariant() == "portal")
                    portalHomePage = GetPortalHomePageFromCache(cacheKeyHomePage, website.portal_homepage.id, website.id);

                // Only magazine-type sites get a newsletter signup link, which is the magazine
                // home page's friendly URL; the article list controls receive it later.
                if (magazineHomePage != null)
                {
                    newslettersignupurl = magazineHomePage.friendly_url;
                }

                // try to get the list from the DB
                try
                {
                    // No listing id: build a listing page in memory from the latest articles, or
                    // from the home page's trending or recommended lists, instead of reading a
                    // stored one.
                    if (listingID == 0)
                    {
                        SyroVia.Web.ArticleListingService articleListingService = new SyroVia.Web.ArticleListingService();
                        List<Elsavel.Data.ArticleListing> lal = new List<Elsavel.Data.ArticleListing>();
                        // Example: listingID 0, page 2, websiteID 5, start 12 and take 12 give the
                        // key EditorialSeeMore0_2_5_12_12. The trending and recommended branches
                        // swap only the prefix.
                        string cacheTemp = "EditorialSeeMore" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString();
                        string title = "Latest";

                        // With no type the latest articles for the site are fetched for this page
                        // and size. A type other than trending or recommended leaves lal empty, so
                        // no listing page is built and the title stays Latest.
                        if (type == null)
                        {
                            lal = articleListingService.GetByWebiteLatest(websiteID, take, page, 0, 0);

                        }
                        else
                        {
                            if (type == "trending")
                            {
                                cacheTemp = "Trending" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString();
                                lal = magazineHomePage.Trending_Articles;
                                title = "Trending Articles";
                            }
                            else if (type == "recommended")
                            {
                                cacheTemp = "Recommended" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString();
                                lal = magazineHomePage.Recommended_Articles;
                                title = "Recommended Articles";
                            }
                        }

                       
                        // Takes the newest modifydate in the list as the page's modified date. Any
                        // failure here is swallowed, and the date then stays unset.
                        if (lal.Count > 0)
                        {
                            try
                            {
                                DateTime lastModifiedDateFromDB = lal.Where(r=> { DateTime? umd = r.modifydate;  return true; }).Max(r => r.modifydate);
                                newPageModifedDate = lastModifiedDateFromDB.ToString();
                            }
                            catch { }
                        }

                        List<Elsavel.Data.ArticleListing> res = new List<Elsavel.Data.ArticleListing>();
                        // Only a non-empty list produces a listing page. With an empty list,
                        // listingPage stays the empty object it started as.
                        if (lal.Safe().Any()) {
                            res = lal;
                            // Keeps the list in the cache for 14400 seconds, which is four hours,
                            // under the key built above.
                            cache.Set(cacheTemp, res, DateTime.UtcNow.AddSeconds(14400));

                            Elsavel.Data.ListingSet ls = new Elsavel.Data.ListingSet();
                            Elsavel.Data.ListDetails ld = new  Elsavel.Data.ListDetails();

                            ls.article_listing = res;
                            // Each row carries total_row_count, so the first row is enough for the
                            // total. Note that ld.start is given the page number, not a row
                            // offset.
                            ld.row_count = res[0].total_row_count;
                            ld.take = take;
                            ld.start = page;

                            ls.list_details = ld;
                            listingPage.listing_set = ls;

                            // Every text field gets the site headline plus the title. For example,
                            // a site headline Outdoors and type trending give Outdoors Trending
                            // Articles as the meta title, teaser and description, while the page
                            // headline is just Trending Articles.
                            listingPage.cms_name = website.display_name_headline + " " + title;
                            listingPage.display_name_headline = title;
                            listingPage.teaser = website.display_name_headline + " " + title;
                            listingPage.link_headline = website.display_name_headline + " " + title;
                            listingPage.meta_title = website.display_name_headline + " " + title;
                            listingPage.meta_description = website.display_name_headline + " " + title;
                            listingPage.website = this.website.id;
                            // Layout ArticleNoSub and type ContentType make the dispatch below
                            // send this page through SetupListing into its ArticleNoSub branch.
                            listingPage.listing_layout = "ArticleNoSub";
                            listingPage.javascript = "";
                            listingPage.listing_type = "ContentType";

                            // A one-item sub menu that points to "#", so the breadcrumb shows the
                            // title as the active item without linking anywhere.
                            Elsavel.Data.Menu lpm = new Elsavel.Data.Menu();
                            List<Elsavel.Data.MenuItems> mi = new List<Elsavel.Data.MenuItems>();
                            Elsavel.Data.MenuItems m = new Elsavel.Data.MenuItems();
                            
                            m.alt_text = website.display_name_headline + " " + title;
                            m.cms_name = website.display_name_headline + " " + title;
                            m.display_name_headline = title;
                            m.url = "#";
                            m.url_target= "";

                            lpm.display_name_headline = title;
                            mi.Add(m);

                            lpm.child_menu_items = mi;
                            listingPage.sub_menu = lpm;

                            SubMenuBreadcrumbControl.SubActive =  listingPage.sub_menu.display_name_headline;
                            SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;

                            PageTitle = website.display_name_headline + " " + title;

                            // An empty ad tag list makes the ad setup below fall back to
                            // website.ad_tag_display_defaults, because it uses the page's own list
                            // only when the list has items.
                            List<Elsavel.Data.AdTagsDisplay> lat = new List<Elsavel.Data.AdTagsDisplay>();

                            listingPage.ad_tag_list = lat;

                        }

                    }
                    else
                    {
                        // On a microsite whose ads-visible group setting is exactly "false", the
                        // page size grows by 2 (for example 10 becomes 12). This happens before
                        // the cache key is built, so the larger page gets its own cache entry.
                        if(website.website_type.ToLowerInvariant() == "microsite")
                        {

                            if (groupSettings.IsSet())
                            {
                                if (groupSettings.Safe().Any())
                                {
                                    GroupSetting gsAdsVisible = groupSettings.Safe().Where(f => f.Key.ToUpper() == "ads-visible".ToUpper()).FirstOrDefault();

                                    if (gsAdsVisible.IsSet())
                                    {
                                        if (gsAdsVisible.Value == "false")
                                        {
                                            this.listingPageTake = listingPageTake + 2;
                                        }
                                    }
                                }
                            
                            }

                        }

                        // Example: with cacheKey K, listing 42, page 3 and size 12 the key is
                        // K/listing/42/3/12.
                        string cacheKeyList = cacheKey + "/listing/"+listingID.ToString()+"/"+page.ToString()+"/"+listingPageTake.ToString();

                        // For mostrecent or popular with primary set to magazine or listen, the
                        // key is replaced by one built from start and take instead of
                        // listingPageTake. Any other primary value keeps the key built above.
                        if (type == "mostrecent")
                        {
                            if(primary == "magazine")
                            {
                                cacheKeyList = "mostrecent/magazine" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString();
                            }

                            if (primary == "listen")
                            {
                                cacheKeyList = "mostrecent/listen" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString();
                            }
                        }
                        else if (type == "popular")
                        {
                            if (primary == "magazine")
                            {
                                cacheKeyList = "mostrecent/magazine" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString();
                            }

                            if (primary == "listen")
                            {
                                cacheKeyList = "mostrecent/listen" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString();
                            }
                        }

                        // Loads the genre for later use by the podcast listing and the magazines
                        // filter. The id is appended as _id so each genre filter is cached under
                        // its own key.
                        if (genreid > 0)
                        {
                            genre = db.Get(genreid).ToGenre();

                            cacheKeyList = cacheKeyList + "_" + genreid.ToString();
                        }
                        

                        // The cached fetch gets the same page number and page size that went into
                        // the key.
                        listingPage = GetListingPageFromCache(cacheKeyList, listingID, page, listingPageTake, "", 0);

                        
                        // Checks each child listing page. When several have type MagazineSales,
                        // the last one found supplies salesListingPage.
                        if (listingPage.listing_page_list != null)
                        {
                            foreach (Elsavel.Data.ListingPage lp in listingPage.listing_page_list)
                            {
                                if (lp.listing_type == "MagazineSales")
                                {
                                    //Set up sales listing page
                                    useOnSalesPage = true;
                                    string cacheKeySalesList = cacheKey + "/listing/"+ lp.id.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                    salesListingPage = GetListingPageFromCache(cacheKeySalesList, lp.id, page, listingPageTake, "", 0);
                                }
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    //Redirects to homepage on exception. The content for listing is not available.
                    log.Exception(exp, exp.Message);
                    // Any failure while getting the data is logged and the visitor is sent to
                    // default.aspx. With a single argument Response.Redirect ends the response, so
                    // the rest of this method does not run.
                    Response.Redirect("default.aspx?lper");
                }

                

                // Everything below reads listingPage. After the empty-list branch it is still the
                // initial empty object rather than null.
                if (listingPage != null)
                {


                    // Example: a stored amount of $24.99 becomes 24.99, and a null amount becomes
                    // "".
                    yearly_subscription = website.yearly_subscription_amount;
                    if (yearly_subscription == null) yearly_subscription = "";
                    if(yearly_subscription.Contains("$"))
                    {
                        yearly_subscription = yearly_subscription.Replace("$", "");
                    }

                    // Runs before the site ownership check, so the link to another content type's
                    // listing is worked out even when the page belongs to another website.
                    SetLatestFromItems(listingPage);
                    // Content is shown only when the listing page belongs to this website;
                    // otherwise the else branch shows the none-found panel and an HTML comment.
                    if (listingPage.website == websiteID)
                    {

                        // Placeholders whose id is presumably 0 until a matching ad tag replaces
                        // them; the header choice below treats id 0 as "no specific tag" and falls
                        // back to the generic headerscript tag.
                        Elsavel.Data.AdTagsDisplay adTagHeaderScript = new Elsavel.Data.AdTagsDisplay() {  };
                        Elsavel.Data.AdTagsDisplay adTagHeaderListAll = new Elsavel.Data.AdTagsDisplay() { };
                        Elsavel.Data.AdTagsDisplay adTagHeaderListNosub = new Elsavel.Data.AdTagsDisplay() { };
                        Elsavel.Data.AdTagsDisplay adTagHeaderListSub = new Elsavel.Data.AdTagsDisplay() { };

                        string adstringonload = "";

                        // The listing page's own javascript is passed to the header ad call when
                        // it is anything other than an empty string.
                        if (listingPage.javascript != "")
                        {
                            adstringonload = listingPage.javascript;
                        }
                        else
                        {
                            adstringonload = "";
                        }

                        // Uses the listing page's own ad tags when it has any, otherwise the
                        // website's default tags.
                        List<Elsavel.Data.AdTagsDisplay> adtaglist = listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;

                        if (adtaglist.Safe().Any())
                        {
                            

                            // Each tag is matched by ad_type, ignoring case. When two tags share a
                            // header type, the later one wins. The position types adpos_righta to
                            // adpos_rightd, adpos_top and adpos_mid are set up straight into their
                            // slot controls.
                            foreach (Elsavel.Data.AdTagsDisplay lpat in adtaglist)
                            {

                                if (lpat.ad_type.ToLowerInvariant().Equals("headerscript"))
                                {
                                    adTagHeaderScript = lpat;
                                }

                                if (lpat.ad_type.ToLowerInvariant().Equals("headerscript_listall"))
                                {
                                    adTagHeaderListAll = lpat;
                                }

                                if (lpat.ad_type.ToLowerInvariant().Equals("headerscript_listnosub"))
                                {
                                    adTagHeaderListNosub = lpat;
                                }

                                if (lpat.ad_type.ToLowerInvariant().Equals("headerscript_listsub"))
                                {
                                    adTagHeaderListSub = lpat;
                                }

                                if (lpat.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(lpat, rectangle1, lpat.id);
                                if (lpat.ad_type.ToLowerInvariant().Equals("adpos_rightb")) SetupAd(lpat, rectangle2, lpat.id);
                                if (lpat.ad_type.ToLowerInvariant().Equals("adpos_rightc")) SetupAd(lpat, rectangle3, lpat.id);
                                if (lpat.ad_type.ToLowerInvariant().Equals("adpos_rightd")) SetupAd(lpat, rectangle4, lpat.id);
                                if (lpat.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(lpat, adpos_top, lpat.id);

                                if (lpat.ad_type.ToLowerInvariant().Equals("adpos_mid")) SetupAd(lpat, adpos_mid, lpat.id);

                            }

                            // The header script depends on the layout: articleall prefers
                            // headerscript_listall, articlenosub prefers headerscript_listnosub,
                            // and article prefers headerscript_listsub. Each falls back to the
                            // generic headerscript tag when the specific one has id 0. For
                            // example, an ArticleNoSub page with no listnosub tag gets the generic
                            // script.
                            if (listingPage.listing_layout.ToLowerInvariant().Equals("articleall"))
                            {
                                if (adTagHeaderListAll.id > 0)
                                {
                                    SetupHeaderAd(adTagHeaderListAll.adtagDFP, headerscript, adTagHeaderListAll.id, adstringonload, adTagHeaderListAll.ad_type);
                                }
                                else
                                {
                                    SetupHeaderAd(adTagHeaderScript.adtagDFP, headerscript, adTagHeaderScript.id, adstringonload, adTagHeaderScript.ad_type);
                                }

                            }
                            else if (listingPage.listing_layout.ToLowerInvariant().Equals("articlenosub"))
                            {
                                if (adTagHeaderListNosub.id > 0)
                                {
                                    SetupHeaderAd(adTagHeaderListNosub.adtagDFP, headerscript, adTagHeaderListNosub.id, adstringonload, adTagHeaderListNosub.ad_type);
                                }
                                else
                                {
                                    SetupHeaderAd(adTagHeaderScript.adtagDFP, headerscript, adTagHeaderScript.id, adstringonload, adTagHeaderScript.ad_type);
                                }

                            }
                            else if (listingPage.listing_layout.ToLowerInvariant().Equals("articlewithtopics") || listingPage.listing_layout.ToLowerInvariant().Equals("articleonesubtopic"))
                            {
                                if (adTagHeaderListNosub.id > 0)
                                {
                                    SetupHeaderAd(adTagHeaderListNosub.adtagDFP, headerscript, adTagHeaderScript.id, adstringonload, adTagHeaderListNosub.ad_type);
                                }
                                else
                                {
                                    SetupHeaderAd(adTagHeaderScript.adtagDFP, headerscript, adTagHeaderScript.id, adstringonload, adTagHeaderScript.ad_type);
                                }

                            }
                            else if (listingPage.listing_layout.ToLowerInvariant().Equals("article"))
                            {
                                if (adTagHeaderListSub.id > 0)
                                {
                                    SetupHeaderAd(adTagHeaderListSub.adtagDFP, headerscript, adTagHeaderListSub.id, adstringonload, adTagHeaderListSub.ad_type);
                                }
                                else
                                {
                                    SetupHeaderAd(adTagHeaderScript.adtagDFP, headerscript, adTagHeaderScript.id, adstringonload, adTagHeaderScript.ad_type);
                                }

                                

                            }
                            else if (listingPage.listing_layout.ToLowerInvariant().Equals("articleaudio"))
                            {

                                // The audio layout always uses the generic header tag, shows the
                                // audio player strip and passes on the media analytics beacon.
                                SetupHeaderAd(adTagHeaderScript.adtagDFP, headerscript, adTagHeaderScript.id, adstringonload, adTagHeaderScript.ad_type);

                                AudioTopmultiple.Visible = true;
                                AudioTopmultiple.mediaAnalyticsBeacon = this.mediaAnalyticsBeacon;
                            }
                            else if (listingPage.listing_layout.ToLowerInvariant().Equals("video"))
                            {
                                SetupHeaderAd(adTagHeaderScript.adtagDFP, headerscript, adTagHeaderListAll.id, adstringonload, adTagHeaderListAll.ad_type);
                            }
                            else if (listingPage.listing_layout.ToLowerInvariant().Equals("magazineslisting"))
                            {
                                SetupHeaderAd(adTagHeaderScript.adtagDFP, headerscript, adTagHeaderListAll.id, adstringonload, adTagHeaderListAll.ad_type);
                            } 
                        }


                        //if listing page has content load it.
                        if ((listingPage.listing_type == "ContentType"
                            || listingPage.listing_type == "ContentTypeAndSubContentType"
                            || listingPage.listing_type == "ContentypeAndRelatedContentTypes"
                            || listingPage.listing_type == "RelatedRegionContentType"
                            || listingPage.listing_type == "RelatedRegionContentTypeSubContentType"
                            || listingPage.listing_type == "RelatedRegionContentTypeSubContentTypeSubTopic"
                            )
                            && listingPage.listing_set != null && listingPage.listing_set.article_listing.Safe().Any())
                        {
                            // The content-based types go to SetupListing only when they have a
                            // listing set with at least one article. The other types are sent to
                            // their own portal, audio, sales or ticker helper by the branches that
                            // follow.
                            SetupListing(listingPage);
                        }
                        else if ((listingPage.listing_type == "RelatedRegionContentType"
                            || listingPage.listing_type == "RelatedRegionContentTypeSubContentType"
                            )
                            && listingPage.listing_set.article_listing.Safe().Any())
                        {
                            SetUpAllRegionListing(listingPage);
                        }
                        else if (listingPage.listing_type == "RelatedStateAndContentType" && listingPage.listing_set.article_listing.Safe().Any())
                        {
                            SetupListing(listingPage);
                        }
                        else if (listingPage.listing_type == "RelatedStateAndContentTypeSub" && listingPage.listing_set.article_listing.Safe().Any())
                        {
                            SetupListing(listingPage);
                        }
                        else if (listingPage.listing_type == "ArticlesByRelatedGenre")
                        {
                            // Genre landing pages on the portal; this helper indexes
                            // genre_list[0], so the listing page must have at least one genre.
                            SetUpPortalGenreLandingListing(listingPage);
                        }
                        else if (listingPage.listing_type == "RelatedAudioPodcastListing")
                        {
                            SetUpPortalListenListing(listingPage);
                        }
                        else if (listingPage.listing_type == "AudioArticleAllSites")
                        {
                            SetUpPortalListenListing(listingPage);
                        }
                        else if (listingPage.listing_type == "MagazineSales")
                        {
                            SetUpMagazineSalesListing(listingPage);
                        }
                        else if (listingPage.listing_type == "TickerArticleFeed")
                        {
                            // The ticker helper works from the portal home page loaded above, so
                            // it needs a portal site.
                            SetUpPortalTickerListing(portalHomePage);
                        }

                        // A separate check rather than another else-if, so magazines listings run
                        // their own setup whatever happened in the chain above.
                        if (listingPage.listing_type == "Magazines" || listingPage.listing_type == "MagazinesByRelatedGenre")
                        {

                            SetUpPortalMagazinesListing(listingPage);
                            
                            // On a magazine site the sub and tertiary menus are rebuilt from
                            // related records, so that the magazine breadcrumb controls show the
                            // current children.
                            if (website.website_type.ToLowerInvariant() == "magazine")
                            {
                                SyroVia.Web.MenuService menuService = new SyroVia.Web.MenuService();


                                if (listingPage.sub_menu != null)
                                {
                                    listingPage.sub_menu.child_menu_items = db.GetRelated(Elsavel.Data.MenuItems.Category, listingPage.sub_menu.id, -1).ToMenuItemss();

                                    List<Elsavel.Data.MenuItems> lt = menuService.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id, -1);

                                    this.PortalSubMenuBreadcrumbMag.SubActive = listingPage.sub_menu.display_name_headline;
                                    this.PortalSubMenuBreadcrumbMag.SubMenuItems = listingPage.sub_menu.child_menu_items;
                                    this.PortalSubMenuBreadcrumbMag.Visible = true;
                                }
                                if (listingPage.tertiary_menu != null && listingPage.sub_menu != null)
                                {
                                    listingPage.tertiary_menu.child_menu_items = db.GetRelated(Elsavel.Data.MenuItems.Category, listingPage.tertiary_menu.id, -1).ToMenuItemss();

                                    List<Elsavel.Data.MenuItems> mic = menuService.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id, -1);

                                    this.PortalTertiaryMenuControlMag.SubActive = listingPage.sub_menu.display_name_headline;

                                    //We allow custom set for the tertial menu item or dynamic determine
                                    this.PortalTertiaryMenuControlMag.TertActive = listingPage.sub_menu.child_menu_items.Count > 2 ? this.listingPage.display_name_headline : this.listingPage.sub_menu.display_name_headline;

                                    // The related items are stored in the listing page's tertiary
                                    // menu and handed to the control in one assignment. TertActive
                                    // just above picks the listing headline when the sub menu has
                                    // more than two children: three children give the listing
                                    // headline and two give the sub menu headline.
                                    this.PortalTertiaryMenuControlMag.MenuItems = listingPage.tertiary_menu.child_menu_items = mic;
                                    this.PortalTertiaryMenuControlMag.SubMenu = listingPage.sub_menu;
                                    this.PortalTertiaryMenuControlMag.Visible = true;
                                }
                                if (listingPage.forth_menu != null)
                                {
                                    List<Elsavel.Data.MenuItems> miq = menuService.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id, -1);

                                    this.PortalTertiaryMenuControlMag.FourthActive = listingPage.display_name_headline;
                                }
                            }

                        }
                        else
                        {

                            //is this a region welcome page
                            Elsavel.Data.StateProvince st = db.GetRelated(Elsavel.Data.StateProvince.Category, listingPage.id, 29).ToStateProvince();
                            // When a state record is related to the page and the page has no
                            // articles, only the state listing control is shown and the other
                            // article controls are hidden.
                            if (st != null)
                            {
                                this.stateName = st.State;

                                if (!listingPage.listing_set.article_listing.Safe().Any())
                                {
                                    ArticleListingState.Visible = true;
                                    FeatauredArticle.Visible = false;
                                    LatestArticles.Visible = false;
                                    ArticleListingAllSubcategories.Visible = false;
                                    ArticleListingOneCatorSub.Visible = false;
                                }
                            }
                        }
                       

                        // Runs after the dispatch as well as inside it, so an empty article list
                        // always ends with the none-found panel visible.
                        if (!listingPage.listing_set.article_listing.Safe().Any())
                        {
                            NoArticlesFound();
                        }
                        

                        //new navigation menu
                        SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

                        // Portal sites use the portal breadcrumb, marked as h1. The podcast and
                        // all-sites audio types also fill their own breadcrumb, and the all-sites
                        // one picks the genre version when the page has genres.
                        if (listingPage.sub_menu != null)
                        {
                            if (website.website_type.ToLowerInvariant() == "portal")
                            {
                                this.PortalSubMenuBreadcrumbMag.SubActive = listingPage.sub_menu.display_name_headline;
                                this.PortalSubMenuBreadcrumbMag.SubMenuItems = listingPage.sub_menu.child_menu_items;
                                this.PortalSubMenuBreadcrumbMag.Visible = true;
                                this.PortalSubMenuBreadcrumbMag.use_h1_or_h2 = "h1";

                                if(listingPage.listing_type == "RelatedAudioPodcastListing")
                                {
                                    this.PortalSubBreadcrumbListenAll.SubActive = listingPage.sub_menu.display_name_headline;
                                    this.PortalSubBreadcrumbListenAll.SubMenuItems = listingPage.sub_menu.child_menu_items;
                                    this.PortalSubBreadcrumbListenAll.Visible = true;
                                }

                                if (listingPage.listing_type == "AudioArticleAllSites")
                                {
                                    if(listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                                    {
                                        //use the genre breadcrumb
                                        this.PortalSubBreadcrumbListenAudioArticleGenre.SubActive = listingPage.sub_menu.display_name_headline;
                                        this.PortalSubBreadcrumbListenAudioArticleGenre.SubMenuItems = listingPage.sub_menu.child_menu_items;
                                        this.PortalSubBreadcrumbListenAudioArticleGenre.Visible = true;
                                    }
                                    else
                                    {
                                        //all the others
                                        this.PortalSubBreadcrumbListenAudioArticle.SubActive = listingPage.sub_menu.display_name_headline;
                                        this.PortalSubBreadcrumbListenAudioArticle.SubMenuItems = listingPage.sub_menu.child_menu_items;
                                        this.PortalSubBreadcrumbListenAudioArticle.Visible = true;
                                    }
                                    
                                }

                            }
                            else
                            {
                                // Non-portal sites fill three breadcrumb controls with the same
                                // sub menu; which one appears depends on which layout block is
                                // visible.
                                SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                                SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;

                                SubMenuBreadcrumb1.SubActive = listingPage.sub_menu.display_name_headline;
                                SubMenuBreadcrumb1.SubMenuItems = listingPage.sub_menu.child_menu_items;

                                SubMenuBreadcrumbSales.SubActive = listingPage.sub_menu.display_name_headline;
                                SubMenuBreadcrumbSales.SubMenuItems = listingPage.sub_menu.child_menu_items;

                                // The fourth-level menu goes into the breadcrumb for every type
                                // except RelatedStateAndContentTypeSub, which renders the same
                                // menu as a state dropdown below.
                                if(listingPage.listing_type != "RelatedStateAndContentTypeSub")
                                {
                                    if (listingPage.forth_menu != null)
                                    {
                                        if (listingPage.forth_menu.ArrayOfMenuItems.Safe().Any())
                                        {
                                            this.SubMenuBreadcrumbControl.FourthMenu = listingPage.forth_menu;
                                            this.SubMenuBreadcrumbControl.selected_fourth_menu_name = listingPage.display_name_headline;
                                        }

                                    }
                                }

                                if (website.website_type.ToLowerInvariant() == "magazinepremium")
                                {
                                    SubMenuBreadcrumbPremium.SubActive = listingPage.sub_menu.display_name_headline;
                                    SubMenuBreadcrumbPremium.SubMenuItems = listingPage.sub_menu.child_menu_items;
                                }
                                

                            }

                            
                        }

                        // For state sub-listings the fourth menu becomes a state select list. The
                        // option whose text matches the page headline, ignoring case, is marked
                        // selected. For example, headline Ohio selects the option OHIO.
                        if (listingPage.listing_type == "RelatedStateAndContentTypeSub"){

                            
                            if (listingPage.forth_menu != null)
                            {
                               

                                if (listingPage.forth_menu.ArrayOfMenuItems.Safe().Any())
                                {

                                    string selectval = this.listingPage.display_name_headline;

                                    // Slot {0} receives the generated option tags and slot {1} the
                                    // fourth menu's headline, in the order they are passed to
                                    // Plug.
                                    string filterSelectHTML = "\r\n" +
                                            "                                            <section class=\"wrapper no-padding-top no-padding-bottom has-content has-map\">\r\n" +
                                            "                                                <h1>{1}</h1>\r\n" +
                                            "                                                <select name=\"state\" id=\"state-dropdown\" class=\"not-styled  has-redirect\" >\r\n" +
                                            "                                                    <option value=\"\">Select a State</option>\r\n" +
                                            "                                                     {0}\r\n" +
                                            "                                                </select>\r\n" +
                                            "                                            </section>";

                                    string contentx1 = "";
                                    string filterSelectHTMLx = "";
                                    
                                    foreach (Elsavel.Data.MenuItems lpc in listingPage.forth_menu.ArrayOfMenuItems)
                                    {

                                        string selected = "";

                                        if (selectval.ToUpperInvariant() == lpc.display_name_headline.ToUpperInvariant())
                                        {
                                            selected = "selected='selected'";
                                        }

                                        // Each option shows the menu item's headline and uses its
                                        // URL as the value.
                                        contentx1 += "<option value=\"{1}\" {2}>{0}</option>".Plug(lpc.display_name_headline, lpc.url, selected);

                                    }

                                    string selev = "";
                                    if (selectval == "") 
                                    {
                                        selev = "selected=\"selected\"";
                                    }

                                    filterSelectHTMLx = filterSelectHTML.Plug(contentx1, listingPage.forth_menu.display_name_headline);

                                    fourthMenu.Text = filterSelectHTMLx;
                                }

                            }

                            
                        }

                        // Tertiary menus: portal sites use the portal tertiary control, plus the
                        // podcast or audio controls for those types. magazinepremium sites use the
                        // premium control. All other sites fill three standard controls and the
                        // fourth-level dropdowns.
                        if (listingPage.tertiary_menu != null)
                        {
                            if (website.website_type.ToLowerInvariant() == "portal")
                            {
                                this.PortalTertiaryMenuControlMag.SubActive = listingPage.display_name_headline;
                                this.PortalTertiaryMenuControlMag.TertActive = listingPage.display_name_headline;
                                this.PortalTertiaryMenuControlMag.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                this.PortalTertiaryMenuControlMag.Visible = true;
                                this.PortalTertiaryMenuControlMag.SubMenu = listingPage.sub_menu;

                                if (listingPage.listing_type == "RelatedAudioPodcastListing")
                                {
                                    this.PortalTertListenAll.SubActive = listingPage.display_name_headline;
                                    this.PortalTertListenAll.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                    this.PortalTertListenAll.Visible = true;
                                }

                                if (listingPage.listing_type == "AudioArticleAllSites")
                                {
                                    if(listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                                    {
                                        this.PortalTertListenAudioArticleGenre.SubActive = listingPage.display_name_headline;
                                        this.PortalTertListenAudioArticleGenre.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                        this.PortalTertListenAudioArticleGenre.TertActive = listingPage.display_name_headline;
                                        this.PortalTertListenAudioArticleGenre.Visible = true;
                                    }
                                    else
                                    {
                                        this.PortalTertListenAudioArticle.SubActive = listingPage.display_name_headline;
                                        this.PortalTertListenAudioArticle.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                        this.PortalTertListenAudioArticle.TertActive = listingPage.display_name_headline;
                                        this.PortalTertListenAudioArticle.Visible = true;
                                    }
                                    
                                }
                               

                            }
                            else
                            {
                                if (website.website_type.ToLowerInvariant() != "magazinepremium")
                                {
                                    TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                    TertiaryMenuControl.SubActive = listingPage.display_name_headline;
                                    TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                                    TertiaryMenuControl.bypassRelatedSubMenus = true;

                                    TertiaryMenuControl1.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                    TertiaryMenuControl1.SubActive = listingPage.display_name_headline;
                                    TertiaryMenuControl1.SubMenu = listingPage.sub_menu;
                                    TertiaryMenuControl1.bypassRelatedSubMenus = true;

                                    TertiaryMenuControlSales.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                    TertiaryMenuControlSales.SubActive = listingPage.display_name_headline;
                                    TertiaryMenuControlSales.SubMenu = listingPage.sub_menu;
                                    TertiaryMenuControlSales.bypassRelatedSubMenus = true;
                                    

                                    // With no sub menu, the listing page's own headline is marked
                                    // active; otherwise the sub menu's headline is.
                                    if (listingPage.sub_menu == null)
                                    {
                                        TertiaryMenuControl.TertActive = listingPage.display_name_headline;
                                        TertiaryMenuControl1.TertActive = listingPage.display_name_headline;
                                        TertiaryMenuControlSales.TertActive = listingPage.display_name_headline;
                                    }
                                    else
                                    {
                                        TertiaryMenuControl.TertActive = listingPage.sub_menu.display_name_headline;
                                        TertiaryMenuControl1.TertActive = listingPage.sub_menu.display_name_headline;
                                        TertiaryMenuControlSales.TertActive = listingPage.sub_menu.display_name_headline;

                                    }
                                    FourthLevelDropDownMenuControl.listingPage = listingPage;
                                    FourthLevelDropDownMenuControl1.listingPage = listingPage;
                                    FourthLevelDropDownMenuSales.listingPage = listingPage;


                                }
                                if (website.website_type.ToLowerInvariant() == "magazinepremium")
                                {
                                    this.TertiaryMenuControlPremium.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                    this.TertiaryMenuControlPremium.SubMenu = listingPage.sub_menu;
                                    this.TertiaryMenuControlPremium.SubActive = listingPage.sub_menu != null ? listingPage.sub_menu.display_name_headline : null;

                                    if (listingPage.sub_menu == null)
                                    {
                                        this.TertiaryMenuControlPremium.TertActive = listingPage.display_name_headline;
                                    }
                                    else
                                    {
                                        this.TertiaryMenuControlPremium.TertActive = listingPage.sub_menu.display_name_headline;
                                    }
                                }
                                

                            }



                        }

                        // The meta template uses listingID, which is 0 on the
                        // latest/trending/recommended branch.
                        metaTags.Template = "/listing.aspx?listing-id={0}".Plug(listingID);


                       



                        Elsavel.Helper h = new Helper();

                        string LandingPageurl = "";

                        //Edge cast - ensure landing page URl
                        if (listingID == 0)
                        {
                            // Listings without an id have no friendly URL of their own, so the
                            // canonical path is /listing/latest/0, or /listing/{type}/0 when a
                            // type is given.
                            LandingPageurl = "/listing/latest/0";

                            if (this.type.IsSet())
                            {
                                LandingPageurl = "/listing/" + this.type + "/0";
                            }
                        }
                        else
                        {
                            // Listings with an id take their path from the helper's friendly URL
                            // for the listing page record.
                            LandingPageurl = h.GenerateListingFriendlyURL(this.listingPage);
                        }

                        // The first parameter added starts with "?" and the next one with "&". For
                        // example, page 3 with type trending gives
                        // /listing/trending/0?page=3&type=trending, and page 1 with no type adds
                        // nothing.
                        bool paramAdded = false;

                        if (page > 1)
                        {
                            LandingPageurl = LandingPageurl + "?page=" + page.ToString();
                            paramAdded = true;
                        }

                        if (this.type.IsSet())
                        {
                            if (paramAdded)
                            {
                                LandingPageurl = LandingPageurl + "&type=" + this.type;
                            }
                            else
                            {
                                LandingPageurl = LandingPageurl + "?type=" + this.type;
                            }
                            
                        }


                        // The canonical and og URLs join the site's scheme, its host and the path
                        // built above.
                        metaTags.CanonicalURL = this.http_or_https + "://{0}{1}".Plug(this.website.url, LandingPageurl);

                        metaTags.URL = metaTags.CanonicalURL;

                        if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                        metaTags.Description = listingPage.meta_description;
                        // The teaser is left blank when it equals the meta title ignoring case, so
                        // the same text is not shown twice; the synthesized pages set both to the
                        // same text and so get no teaser.
                        metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                        metaTags.Title = listingPage.meta_title;

                        PageTitle = metaTags.Title;

                        // The first content type and first sub content type, when present, become
                        // the category and subcategory meta tags; empty lists leave those tags as
                        // they were.
                        string category = listingPage.contenttypes_list == null || listingPage.contenttypes_list.Count <= 0
                            ? "" : listingPage.contenttypes_list[0].display_name_headline;
                        if (category.IsSet()) metaTags.Category = category;

                        string subcategory = listingPage.subcontenttypes_list == null || listingPage.subcontenttypes_list.Count <= 0
                            ? "" : listingPage.subcontenttypes_list[0].display_name_headline;
                        if (subcategory.IsSet()) metaTags.SubCategory = subcategory;


                        // The listing page's promo logo is the share image; with no promo, the
                        // site's icons/og.png is used.
                        if (listingPage.promo != null)
                        {
                            metaTags.PhotoURL = listingPage.promo.logo_image_url;

                        }
                        else
                            metaTags.PhotoURL = this.http_or_https + "://{0}{1}".Plug(this.website.url, this.website.img_filepath + "/icons/og.png");


                        metaTags.StartPublishDate = listingPage.startpublishdate.ToString();

                        // The modify date is replaced only when the newest article date is later.
                        // Date parse failures are swallowed and the existing date stays.
                        if(newPageModifedDate != null && newPageModifedDate.Length > 0)
                        {

                            try
                            {
                                if (metaTags.ModifyDate.ToDate() < newPageModifedDate.ToDate())
                                {
                                    metaTags.ModifyDate = newPageModifedDate;
                                }
                            }
                            catch
                            {

                            }

                        }
                            Master.SiteMetaTags = metaTags;

                        // following is for ContentGrouping 
                        Elsavel.Data.ArticleContentType artContentType = new Elsavel.Data.ArticleContentType();
                        Elsavel.Data.ArticleSubContentType artSubContentType = new Elsavel.Data.ArticleSubContentType();
                        // Starts with id 0, which the grouping checks below read as "no content
                        // type".
                        artContentType.id = 0;

                        Elsavel.Data.ArticleContentType actlp = db.GetRelatedCached(Elsavel.Data.ArticleContentType.Category, listingPage.id, DateTime.Now.AddSeconds(cacheSeconds), -1).ToArticleContentType();
                        if (actlp.IsSet())
                        {
                            // The related content type is kept only when it is in the site's
                            // articleContentTypes and has a listing page; otherwise it is reset to
                            // an id-0 placeholder.
                            artContentType = articleContentTypes.Find(x => x.id == actlp.id);
                            if (artContentType != null && artContentType.listing_page != null)
                            {
                                //do nothing
                            }
                            else
                            {
                                artContentType = new Elsavel.Data.ArticleContentType();
                                artContentType.id = 0;
                            }
                        }

                        Elsavel.Data.ArticleSubContentType asctlp = db.GetRelatedCached(Elsavel.Data.ArticleSubContentType.Category, listingPage.id, DateTime.Now.AddSeconds(cacheSeconds), -1).ToArticleSubContentType();
                        if (asctlp.IsSet())
                        {
                            artSubContentType = articleSubContentTypes.Find(x => x.id == asctlp.id);
                            if (artSubContentType != null && artSubContentType.listing_page != null)
                            {
                                // A sub content type is kept only when its own listing page is
                                // this page, so pages reached only through a shared sub type do
                                // not report it.
                                if (!(artSubContentType.listing_page.id == listingPage.id))
                                {
                                    artSubContentType = new Elsavel.Data.ArticleSubContentType();
                                    artSubContentType.id = 0;
                                }
                            }
                            else
                            {
                                artSubContentType = new Elsavel.Data.ArticleSubContentType();
                                artSubContentType.id = 0;
                            }
                        }

                        // Settings are found by key ignoring case, but the checks below require
                        // the exact keys contentGroup1 and contentGroup2. A setting stored as
                        // CONTENTGROUP1 is therefore found here but not used. Groups 3 to 5 are
                        // looked up only.
                        GroupSetting groupSetting1 = groupSettings.Where(f => f.Key.ToUpper() == "contentGroup1".ToUpper()).FirstOrDefault();
                        GroupSetting groupSetting2 = groupSettings.Where(f => f.Key.ToUpper() == "contentGroup2".ToUpper()).FirstOrDefault();
                        GroupSetting groupSetting3 = groupSettings.Where(f => f.Key.ToUpper() == "contentGroup3".ToUpper()).FirstOrDefault();
                        GroupSetting groupSetting4 = groupSettings.Where(f => f.Key.ToUpper() == "contentGroup4".ToUpper()).FirstOrDefault();
                        GroupSetting groupSetting5 = groupSettings.Where(f => f.Key.ToUpper() == "contentGroup5".ToUpper()).FirstOrDefault();

                        if (groupSetting1.IsSet())
                        {
                            if (groupSetting1.Key == "contentGroup1")
                            {
                                if (artContentType.IsSet())
                                {
                                    if (artContentType.id > 0)
                                    {
                                        Master.HasContentGrouping = true;
                                        // Special characters are stripped, then the result is
                                        // HTML-encoded before it goes to the master page's content
                                        // grouping values.
                                        Master.contentGroup1 = HttpUtility.HtmlEncode(Extensions.ToNonSpecialCharacters(artContentType.display_name_headline));
                                    }
                                }
                            }
                        }

                        if (groupSetting2.IsSet())
                        {
                            if (groupSetting2.Key == "contentGroup2")
                            {
                                if (artSubContentType.IsSet())
                                {
                                    if (artSubContentType.id > 0)
                                    {
                                        Master.HasContentGrouping = true;
                                        Master.contentGroup2 = HttpUtility.HtmlEncode(Extensions.ToNonSpecialCharacters(artSubContentType.display_name_headline));
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        
                        // Runs when the listing page belongs to another website or has the default
                        // website value; the message is an HTML comment, so visitors see only the
                        // none-found panel.
                        NoArticlesFound();
                        Message.Text = "<!-- the listing page requested was from another website -->.";
                    }
                }


                // Magazine sites get any footer javascript from the listing page and turn on the
                // extra sections of the global magazine footer when that footer is present.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    if (listingPage.footer_javascript != null && listingPage.footer_javascript != "")
                        FooterJSLiteral.Text = listingPage.footer_javascript;

                    SyroVia.Controls.FooterMagazineGlobal fmg = (SyroVia.Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                    if (fmg != null)
                    {
                        fmg.ShowOtherMagazines = true;
                        fmg.ShowSpecialInterestMagazines = true;
                        fmg.ShowMagIssuePromo = true;
                    }
                }

                // Premium sites read the benefits page URL from group settings and hide the
                // latest-articles block inside the global footer.
                if (website.website_type.ToLowerInvariant() == "magazinepremium")
                {
                    GroupSetting gs1 = groupSettings.Where(f => f.Key.ToUpper() == "BenefitsPageID".ToUpper()).FirstOrDefault();
                    this.benefitsPageURL = gs1 == null ? "#needsGroupSetting_BenefitsPageID" : gs1.Value.ToString();
                    SyroVia.Controls.FooterMagazineGlobal fmg = (SyroVia.Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);

                    if(fmg != null)
                    {
                        SyroVia.Controls.LatestArticlesByContentType lacfooter = (SyroVia.Controls.LatestArticlesByContentType)Extensions.FindControlInControl("LatestArticlesByContentType", fmg);
                        if (lacfooter != null) lacfooter.Visible = false;
                    }

                    

                }

                if (groupSettings.IsSet())
                {
                    if (groupSettings.Safe().Any())
                    {
                        GroupSetting gs2 = groupSettings.Where(f => f.Key.ToUpper() == "show-google-discover-RSS".ToUpper()).FirstOrDefault();
                        if (gs2.IsSet())
                        {
                            if (gs2.Value.ToString().ToLower() == "on")
                            {
                                showGoogleDiscoverRSS = true;

                                googleDiscoverRssURL = website.url.StartsWith("http") ? website.url : "https://" + website.url;

                                googleDiscoverRssURL += "/RSS.aspx?websiteid={0}".Plug(websiteID.ToString());

                                if(listingID != 0) googleDiscoverRssURL += "&listingid={0}".Plug(listingID);
                            }

                        }
                    }
                }

            }

        }

        /// <summary>
        /// Routes a content listing to the control set for its site type and listing_layout.
        /// Microsites get the promo list and the standard pager. Magazine and magazinepremium sites
        /// take the branch that matches the layout, and an empty list shows the none-found panel.
        /// </summary>
        protected void SetupListing(Elsavel.Data.ListingPage lp)
        {

            if (lp.listing_set.article_listing.Safe().Any())
            {
                if(this.website.website_type.ToLowerInvariant() == "microsite")
                {
                    this.SetUpMicrositePromoArticleListing(lp);

                    this.SetUpPager(PagerControl, lp.listing_set.list_details.row_count, page, listingPageTake);

                    // Microsites and premium layouts hide the top ad slot that the ad setup may
                    // have filled.
                    adpos_top.Visible = false;
                }
                else
                {

                    // Layout names are compared with exact case here, unlike the lower-cased
                    // checks in OnLoad.
                    if (lp.listing_layout == "ArticleAll")
                    {

                        if(website.website_type.ToLowerInvariant() == "magazine") SetUpAllListing(lp);



                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            var thisRowCount = lp.listing_set.list_details.row_count;
                            var thisListingPageTake = listingPageTake;
                            // Example: 40 rows with a page size of 15 gives 40/15 = 2.67, which
                            // rounds up to 3 pager pages.
                            pagerPageCount = (int)Math.Ceiling((double)thisRowCount / thisListingPageTake);

                            SetUpArticleListingNoSub(lp);
                            this.SetUpPager(PagerPremium, thisRowCount, page, thisListingPageTake);

                            adpos_top.Visible = false;
                        }
                    } 

                    if (lp.listing_layout == "Article" || lp.listing_layout == "ArticleOneSubTopic")
                    {
                        var thisRowCount = lp.listing_set.list_details.row_count;
                        // A fixed size of 9 is used for pagerPageCount here, while the premium
                        // pager is given listingPageTake. The two sizes are separate.
                        var thisListingPageTake = 9;
                        pagerPageCount = (int)Math.Ceiling((double)thisRowCount / thisListingPageTake);

                        if (website.website_type.ToLowerInvariant() == "magazine") SetUpArticleListing(lp);

                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            SetUpArticleListingNoSub(lp);
                            this.SetUpPager(PagerPremium, thisRowCount, page, listingPageTake);
                            adpos_top.Visible = false;
                        }
                    }

                    if (lp.listing_layout == "ArticleNoSub")
                    {
                        var thisRowCount = lp.listing_set.list_details.row_count;
                        var thisListingPageTake = 9;
                        pagerPageCount = (int)Math.Ceiling((double)thisRowCount / thisListingPageTake);

                        SetUpArticleListingNoSub(lp);
                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            this.SetUpPager(PagerPremium, thisRowCount, page, listingPageTake);
                            adpos_top.Visible = false;
                        }

                    }
                    
                    // ArticleWithTopics counts pager pages by 12. Magazine sites show the topic
                    // breakdown, and premium sites reuse the no-sub premium list.
                    if (lp.listing_layout == "ArticleWithTopics")
                    {
                        var thisRowCount = lp.listing_set.list_details.row_count;
                        var thisListingPageTake = 12;
                        pagerPageCount = (int)Math.Ceiling((double)thisRowCount / thisListingPageTake);

                        if (website.website_type.ToLowerInvariant() == "magazine") SetUpArticleListingWithTopic(lp);

                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            SetUpArticleListingNoSub(lp);
                            this.SetUpPager(PagerPremium, thisRowCount, page, listingPageTake);
                            adpos_top.Visible = false;
                        }
                    }

                    // Live cam layouts are set up whatever the site type.
                    if (lp.listing_layout == "ArticleLiveCam")
                    {
                        SetUpLiveCamListing(lp);
                    }
                }                
            }
            else
            {
                NoArticlesFound();
            }
        }

        /// <summary>
        /// Switches the page to the magazine sales layout and feeds HomePageArticles. It supplies
        /// the latest articles for the first content type, a shuffled set of videos from the page's
        /// sub-genres, the sales promos and the promo image and link.
        /// </summary>
        protected void SetUpMagazineSalesListing(Elsavel.Data.ListingPage lp)
        {
            HomePageArticles.useOnSalesPage = true;
            HomePageArticles.contentTypeId = 0;

            this.magazine_listing_layout.Visible = false;
            this.magazine_sales_listing_layout.Visible = true;

            // The magazine home page's ad tags replace the adtaglist field only when it has any;
            // otherwise the field keeps its earlier value.
            Elsavel.Data.MagazineHomePage MagHomePage = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);
            if (MagHomePage.ad_tag_list.Safe().Any())
            {
                this.adtaglist = MagHomePage.ad_tag_list;
            }
            HomePageArticles.WebsiteType = website.website_type;
            HomePageArticles.Visible = true;
            HomePageArticles.adtaglist = this.adtaglist;

            SyroVia.Web.ArticleListingService articleListingService = new SyroVia.Web.ArticleListingService();
            List<Elsavel.Data.ArticleListing> laLiving = new List<Elsavel.Data.ArticleListing>();
            // Without a content type, contentTypeId stays 0 and no articles are fetched, so the
            // control is flagged as having none.
            if (lp.contenttypes_list != null && (lp.contenttypes_list.Count() > 0))
            {
                HomePageArticles.contentTypeId = lp.contenttypes_list[0].id;
                laLiving = articleListingService.GetByArticleContentType(lp.contenttypes_list[0].id, 0, take, page, 0);
            }
            if (laLiving.Safe().Any())
            {
                HomePageArticles.latestArticles = laLiving;
            }
            else
            {
                HomePageArticles.noArticlesFound = true;
            }

            List<Elsavel.Data.Video> videos = new List<Elsavel.Data.Video>();
            // For each sub-genre, the parent genres are gathered into a comma-separated id list
            // and videos are fetched for that genre/sub-genre pair.
            List<Elsavel.Data.SubGenre> sgList = lp.subgenre_list;
            if (sgList.Safe().Any() && sgList.Count > 0)
            {

                foreach(Elsavel.Data.SubGenre sg in sgList)
                {
                    List<Elsavel.Data.Video> result = new List<Elsavel.Data.Video>();

                    List<Elsavel.Data.Genre> lgt = new List<Elsavel.Data.Genre>();
                    lgt = db.GetReverseRelated(Genre.Category, Elsavel.Data.SubGenre.Category, sg.id, -1).ToGenres();
                    string commaSepList = "";
                    foreach (Elsavel.Data.Genre gen in lgt)
                    {
                        // Example: parent genres 3 and 8 produce the list "3,8"; no parents
                        // produce "".
                        commaSepList = commaSepList + (commaSepList.Length > 0 ? "," + gen.id.ToString() : gen.id.ToString());
                    }

                    // Always asks for page 1 with take rows, ordered by the listing_order of the
                    // listingPage field rather than the lp parameter.
                    result = db.Sproc("[get_videos_by_genre_subgenre_orderby_pagination_fix]")
                        .Parameter("@genreList", commaSepList)
                        .Parameter("@subgenreList", sg.id.ToString())
                        .Parameter("@take", take)
                        .Parameter("@page", 1)
                        .Parameter("@orderby", listingPage.listing_order)
                        .Parameter("@filterOutVideo", "")
                        .GetTable().ToVideosPremiumFilter();

                    if (result.Count > 0)
                    {
                        foreach (Elsavel.Data.Video r in result)
                        {

                            // A video returned for more than one sub-genre is added only the first
                            // time, so videos holds each id once.
                            List<Elsavel.Data.Video> lv = videos.Where(x => x.id == r.id).ToList();
                            if (lv.Count > 0) { } else videos.Add(r);
                        }

                    }



                }

            }
            if (videos.Count > 0)
            {
                // videosShuffled is the same list as videos, so whatever order Shuffle leaves
                // applies to both the featured video (the first item) and PopularVideos.
                List<Elsavel.Data.Video> videosShuffled = videos;
                videosShuffled.Shuffle();

                Elsavel.Data.Video featuredVideoFirst = videosShuffled.ElementAt(0);

                HomePageArticles.SalesFeaturedVideo = featuredVideoFirst;
                HomePageArticles.PopularVideos = videos;

                if(lp.tertiary_menu != null)
                {
                    if (lp.tertiary_menu.child_menu_items != null)
                    {
                        foreach (Elsavel.Data.MenuItems lpc in lp.tertiary_menu.child_menu_items)
                        {
                            // The tertiary menu item named videos, ignoring case, gives the
                            // see-all link for the sales video block; when several match, the last
                            // one wins.
                            if (lpc.display_name_headline.ToLower().Equals("videos"))
                            {
                                HomePageArticles.salesVideosUrl = lpc.url;
                            }

                        }

                    }
                }
                
            }

            if (lp.magazine_sales_promo_list.Safe().Any())
            {
                this.HomePageArticles.MagazineSalesPromos = new List<Elsavel.Data.Promo>();
                this.HomePageArticles.MagazineSalesPromos.AddRange(lp.magazine_sales_promo_list);
            }

            // The listing page's promo supplies the sales banner image and where it links to.
            if (lp.promo != null)
            {
                this.HomePageArticles.magzineSalesImageURL = lp.promo.image_url;
                this.HomePageArticles.magzineSalesTargetURL = lp.promo.url_link_to_item;
            }
        }

        /// <summary>
        /// Shows live cam listings through the all-subcategories control, with the page's articles
        /// also given to LatestArticles. Indexing contenttypes_list[0] requires at least one
        /// content type.
        /// </summary>
        protected void SetUpLiveCamListing(Elsavel.Data.ListingPage lp)
        {
            SyroVia.Web.ArticleListingService articleListingService = new SyroVia.Web.ArticleListingService();
            List<Elsavel.Data.ArticleListing> laLiving = new List<Elsavel.Data.ArticleListing>();
            laLiving = articleListingService.GetByListingPageRelated(lp.id, Elsavel.Data.Articles.Category, lp.listing_order, take, page, 0);
            LatestArticles.ArticleListingData = lp.listing_set.article_listing;

            ArticleListingAllSubcategories.listingPage = lp;
            ArticleListingAllSubcategories.listingPageId = lp.id;
            ArticleListingAllSubcategories.act = lp.contenttypes_list[0];
            ArticleListingAllSubcategories.actList = lp.contenttypes_list;
            ArticleListingAllSubcategories.asctList = lp.subcontenttypes_list;
            ArticleListingAllSubcategories.Visible = true;

            micrositepromo_listing_layout.Visible = false;
        }

        /// <summary>
        /// Shows the all-subcategories control for ArticleAll pages on magazine sites and hides the
        /// latest and featured blocks. It needs at least one content type for the [0] index.
        /// </summary>
        protected void SetUpAllListing(Elsavel.Data.ListingPage lp)
        {
            SyroVia.Web.ArticleListingService articleListingService = new SyroVia.Web.ArticleListingService();
            List<Elsavel.Data.ArticleListing> la = new List<Elsavel.Data.ArticleListing>();
            la = articleListingService.GetByListingPageRelated(lp.id, Elsavel.Data.Articles.Category, lp.listing_order, take, page, 0);


            if (website.website_type.ToLowerInvariant() == "magazine")
            {

                ArticleListingAllSubcategories.listingPage = lp;
                ArticleListingAllSubcategories.listingPageId = lp.id;
                ArticleListingAllSubcategories.act = lp.contenttypes_list[0];
                ArticleListingAllSubcategories.actList = lp.contenttypes_list;
                ArticleListingAllSubcategories.asctList = lp.subcontenttypes_list;
                ArticleListingAllSubcategories.Visible = true;


                micrositepromo_listing_layout.Visible = false;
                magazinepremium_listing_layout.Visible = false;
            }

            LatestArticles.Visible = false;
            FeatauredArticle.Visible = false;


        }

        /// <summary>
        /// Shows the sub-category-with-topics control from offset 0 and hides every other article
        /// list. It needs at least one content type for the [0] index.
        /// </summary>
        protected void SetUpArticleListingWithTopic(Elsavel.Data.ListingPage lp)
        {
            ArticleListingAllSubCategoryTopics.listingPage = lp;
            ArticleListingAllSubCategoryTopics.listingPageId = lp.id;
            ArticleListingAllSubCategoryTopics.act = lp.contenttypes_list[0];
            ArticleListingAllSubCategoryTopics.actList = lp.contenttypes_list;
            ArticleListingAllSubCategoryTopics.asctList = lp.subcontenttypes_list;
            ArticleListingAllSubCategoryTopics.asctTopicList = lp.subcontenttypetopics_list;
            ArticleListingAllSubCategoryTopics.start = 0;
            ArticleListingAllSubCategoryTopics.websiteId = websiteID;

            ArticleListingAllSubCategoryTopics.Visible = true;
            micrositepromo_listing_layout.Visible = false;
            LatestArticles.Visible = false;
            FeatauredArticle.Visible = false;
            ArticleListingAllSubcategories.Visible = false;

            ArticleListingOneCatorSub.Visible = false;

        }

        /// <summary>
        /// Region listings use the all-subcategories control for ArticleAll or the no-sub setup for
        /// ArticleNoSub; any other layout changes nothing.
        /// </summary>
        protected void SetUpAllRegionListing(Elsavel.Data.ListingPage lp)
        {
            if (lp.listing_layout == "ArticleAll")
            {
                ArticleListingAllSubcategories.listingPage = lp;
                ArticleListingAllSubcategories.listingPageId = lp.id;
                ArticleListingAllSubcategories.act = lp.contenttypes_list[0];
                ArticleListingAllSubcategories.actList = lp.contenttypes_list;
                ArticleListingAllSubcategories.asctList = lp.subcontenttypes_list;
                ArticleListingAllSubcategories.Visible = true;

                micrositepromo_listing_layout.Visible = false;

                LatestArticles.Visible = false;
                FeatauredArticle.Visible = false;
            }

            if (lp.listing_layout == "ArticleNoSub")
            {

                SetUpArticleListingNoSub(lp);
            }
        }

        /// <summary>
        /// Feeds the one-category list with this page's articles and list details, passing on the
        /// sales promo when a sales child page was found; an empty list shows the none-found panel.
        /// </summary>
        protected void SetUpArticleListing(Elsavel.Data.ListingPage lp)
        {

            if ((lp.listing_set.article_listing == null) || (lp.listing_set.article_listing.Count == 0))
            {
                NoArticlesFound();

            }
            else
            {
                ArticleListingOneCatorSub.ArticleListingData = lp.listing_set.article_listing;
                ArticleListingOneCatorSub.listingPageId = lp.id;
                ArticleListingOneCatorSub.Visible = true;
                ArticleListingOneCatorSub.newslettersignupurl = newslettersignupurl;
                ArticleListingOneCatorSub.listingPage = lp;


                ArticleListingOneCatorSub.take = take;
                ArticleListingOneCatorSub.thisListDetails = lp.listing_set.list_details;
                // ListPageNumber is set to 1 here whatever the page query value is.
                ArticleListingOneCatorSub.ListPageNumber = 1;
                ArticleListingOneCatorSub.websiteId = lp.website;

                if (useOnSalesPage)
                {
                    ArticleListingOneCatorSub.useOnSalesPage = useOnSalesPage;

                    if (salesListingPage.promo != null)
                    {
                        ArticleListingOneCatorSub.magzineSalesImageURL = salesListingPage.promo.image_url;
                        ArticleListingOneCatorSub.magzineSalesTargetURL = salesListingPage.promo.url_link_to_item;
                    }
                }

                LatestArticles.Visible = false;
                FeatauredArticle.Visible = false;
                ArticleListingAllSubcategories.Visible = false;
                micrositepromo_listing_layout.Visible = false;

            }


        }

        /// <summary>
        /// Magazine sites show the one-category list plus a featured article; premium sites show
        /// the premium list and load the first article in full. Any other site type leaves the
        /// controls as they are.
        /// </summary>
        protected void SetUpArticleListingNoSub(Elsavel.Data.ListingPage lp)
        {

            if (website.website_type.ToLowerInvariant() == "magazine")
            {
                if ((lp.listing_set.article_listing == null) || (lp.listing_set.article_listing.Count == 0))
                {
                    NoArticlesFound();

                }
                else
                {
                    ArticleListingOneCatorSub.ArticleListingData = lp.listing_set.article_listing;
                    ArticleListingOneCatorSub.listingPageId = lp.id;
                    ArticleListingOneCatorSub.Visible = true;
                    ArticleListingOneCatorSub.newslettersignupurl = newslettersignupurl;
                    ArticleListingOneCatorSub.thisListDetails = lp.listing_set.list_details;
                    ArticleListingOneCatorSub.ListPageNumber = 1;
                    ArticleListingOneCatorSub.listingPage = lp;

                    ArticleListingOneCatorSub.take = take;
                    ArticleListingOneCatorSub.websiteId = lp.website;

                    //Sort out the top article from the latest
                    SyroVia.Web.ArticleListingService articleListingService = new SyroVia.Web.ArticleListingService();
                    List<Elsavel.Data.ArticleListing> la = new List<Elsavel.Data.ArticleListing>();

                    // The featured article is the first result of a separate related-articles
                    // query. With no results, the featured control is still shown but without
                    // featArticle set.
                    la = articleListingService.GetByListingPageRelated(lp.id, Elsavel.Data.Articles.Category, lp.listing_order, take, page, 0);

                    if (la.Safe().Any())
                    {
                        FeatauredArticle.featArticle = la[0];
                    }
                    FeatauredArticle.Visible = true;
                    LatestArticles.Visible = false;
                    ArticleListingAllSubcategories.Visible = false;
                    micrositepromo_listing_layout.Visible = false;
                    magazinepremium_listing_layout.Visible = false;
                }
            }


            if (website.website_type.ToLowerInvariant() == "magazinepremium")
            {
                if ((lp.listing_set.article_listing == null) || (lp.listing_set.article_listing.Count == 0))
                {
                    NoArticlesFound();

                }
                else
                {
                    

                    ArticleListingControlPremium.thisListingPage = lp;
                    ArticleListingControlPremium.ArticleListingData = lp.listing_set.article_listing;
                    ArticleListingControlPremium.PolarStyle = "";


                    //Sort out the top article from the latest
                    string cacheKeyListing = "/article/{0}".Plug(lp.listing_set.article_listing[0].id);
                    SyroVia.Web.ArticleController articleController = new SyroVia.Web.ArticleController();
                    articleItem = (Elsavel.Data.Articles)cache.Get(cacheKeyListing);
                    if (articleItem == null) articleItem = articleController.GetById(lp.listing_set.article_listing[0].id);

                    FeatauredArticle.Visible = false;
                    LatestArticles.Visible = false;
                    ArticleListingAllSubcategories.Visible = false;
                    magazine_listing_layout.Visible = false;
                    micrositepromo_listing_layout.Visible = false;
                    magazinepremium_listing_layout.Visible = true;

                }
            }

        }

        /// <summary>
        /// Microsites show only the promo article list and hide the breadcrumb, the tertiary menu
        /// and the magazine layout.
        /// </summary>
        protected void SetUpMicrositePromoArticleListing(Elsavel.Data.ListingPage lp)
        {

            ArticleListingOneCatorSub.Visible = false;
            LatestArticles.Visible = false;
            FeatauredArticle.Visible = false;
            ArticleListingAllSubcategories.Visible = false;

            ArticleListingControlMicrositePromo.ArticleListingData = lp.listing_set.article_listing;
            ArticleListingControlMicrositePromo.Visible = true;
            micrositepromo_listing_layout.Visible = true;

            SubMenuBreadcrumbControl.Visible = false;
            TertiaryMenuControl.Visible = false;
            magazine_listing_layout.Visible = false;
        }

        /// <summary>
        /// Shows today's ticker articles in the portal ticker layout, sets the footer genre to Top
        /// Stories, and fills the subscribe carousel from the first feed URL. Every other listing
        /// layout is hidden.
        /// </summary>
        protected void SetUpPortalTickerListing(PortalHomePage portalHome)
        {
            List<ArticleListing> tickerList = new List<ArticleListing>();
            ticker_node x = new ticker_node();
            tickerList = x.GetTodaysTickerArticles(this.portalHomePage);
            if (tickerList.Count == 0)
            {
            }
            else
            {
                TickerArticlesControl.TickerArticleListingData = tickerList;
            }

            SyroVia.Controls.FooterPortal fp = (SyroVia.Controls.FooterPortal)Extensions.FindControlInControl("FooterPortal", this.Page);
            // The cast result is used without a null check, so the page needs a FooterPortal
            // control.
            fp.GenreName = "Top Stories";

            // The feed setting holds URLs separated by ";". Only the first one, the subscribe
            // feed, is used here.
            if (portalHomePage.feed_url.IsSet())
            {
                string[] arr = website.portal_homepage.feed_url.Split(";");

                //feed url
                if (arr != null && arr.Length > 0)
                {
                    string url = arr[0];
                    List<SyroVia.MagazineFeed> mf = this.GetPortalMagazinesListingFeed(url);
                    if (mf != null && mf.Count > 0)
                    {

                        // Keeps magazines whose comma-separated genre list contains the listing's
                        // first genre name, ignoring case. For example, Fishing,Hunting matches
                        // hunting.
                        if (this.listingPage.genre_list != null && this.listingPage.genre_list.Count > 0 && (mf != null && mf.Count > 0))
                        {
                            List<SyroVia.MagazineFeed> filterMags = new List<MagazineFeed>();
                            foreach (SyroVia.MagazineFeed mag in mf)
                            {
                                string[] arrGenres = mag.genre.Split(",");
                                for (int e = 0; e < arrGenres.Length; e++)
                                {
                                    if (arrGenres[e].ToLowerInvariant() == this.listingPage.genre_list[0].display_name_headline.ToLowerInvariant())
                                    {
                                        filterMags.Add(mag);
                                    }
                                }

                            }

                            this.SubscribeMagazineControl.FeedMagazines = filterMags;
                            this.GetMagazineHeadline = "<strong>{0} Magazines</strong>".Plug(this.listingPage.genre_list[0].display_name_headline);
                            this.SubscribeMagazineControl.ActionType = "subscribe";
                            this.SubscribeMagazineControl.cssClass = "caro-item";

                        }
                        else
                        {
                            this.SubscribeMagazineControl.FeedMagazines = mf;
                            this.GetMagazineHeadline = "<strong>Magazines</strong>";
                            this.SubscribeMagazineControl.ActionType = "subscribe";
                            this.SubscribeMagazineControl.cssClass = "caro-item";
                        }

                        this.SubscribeMagazineControl.Visible = true;
                    }
                    else
                    {
                        // An empty or failed feed hides both the carousel and its section.
                        this.SubscribeMagazineControl.Visible = false;
                        this.getmagazineSection.Visible = false;
                    }
                }
                else
                {
                    this.SubscribeMagazineControl.Visible = false;
                    this.getmagazineSection.Visible = false;
                }
            }


            ArticleListingOneCatorSub.Visible = false;
            LatestArticles.Visible = false;
            FeatauredArticle.Visible = false;
            ArticleListingControlPanelNoneFound.Visible = false;
            ArticleListingAllSubcategories.Visible = false;
            magazine_listing_layout.Visible = false;
            micrositepromo_listing_layout.Visible = false;
            portal_listing_layout.Visible = false;

            SubMenuBreadcrumbControl.Visible = false;
            TertiaryMenuControl.Visible = false;

            portal_ticker_articles_layout.Visible = true;
            TickerArticlesControl.Visible = true;

        }

        /// <summary>
        /// Builds the portal genre landing page. It shows trending videos whose first genre is the
        /// page's genre (at most 12), the latest articles for that genre, magazines filtered by
        /// genre and the latest deals. It needs at least one genre on the page.
        /// </summary>
        protected void SetUpPortalGenreLandingListing(Elsavel.Data.ListingPage lp)
        {

            List<Video> fromDBFilteredVideos = new List<Video>();


            // Trending videos are re-read, shuffled and written back onto the shared portal home
            // page before filtering, so their order changes on each request.
            List<Elsavel.Data.Video> trv = db.GetRelated(Elsavel.Data.Video.Category, this.portalHomePage.id, 11).ToVideosPremiumFilter();
            trv.Shuffle();
            this.portalHomePage.Trending_Videos = trv;

            if (this.portalHomePage.Trending_Videos != null)
            {


               
                foreach (Elsavel.Data.Video lpa in this.portalHomePage.Trending_Videos)
                {
                    List<Elsavel.Data.Genre> lpar = db.GetRelated(Elsavel.Data.Genre.Category, lpa.id, -1).ToGenres();
                    if (lpar.Safe().Any())
                    {
                        // A video counts as in the genre only when its first related genre has the
                        // same id as the listing page's first genre.
                        if (lpar[0].id == lp.genre_list[0].id) fromDBFilteredVideos.Add(lpa);
                    }
                }
                VideoListingControl.videoListing = (fromDBFilteredVideos as List<Elsavel.Data.Video>).Take(12).ToList();
                VideoListingControl.take = 12;
                VideoListingControl.Visible = true;
                VideoListingControl.video_player = website.vod_video_player;
                VideoListingControl.listingid = lp.id;
                VideoListingControl.listingPage = lp;
                VideoListingControl.isCarousel = true;

                // The genre's related listing page is attached to it so the video control can link
                // to a see-all page.
                Elsavel.Data.ListingPage dl = db.GetRelated(Elsavel.Data.ListingPage.Category, lp.genre_list[0].id, 2).ToListingPage();
                lp.genre_list[0].relatedListingPage = dl;
                VideoListingControl._genre = lp.genre_list[0];

                VideoListingControl.VideoHeadline = "Top <strong>{0}</strong>".Plug(lp.genre_list[0].display_name_headline + " Videos");
                VideoListingControl.VideoLoadMoreHeadline = lp.genre_list[0].display_name_headline;
                VideoListingControl.showSeeAll = true;
                VideoListingControl.isCarousel = true;

            }
            LatestArticlesGenre.ArticleListingData = lp.listing_set.article_listing;
            LatestArticlesGenre.Visible = true;
            LatestArticlesGenre.genreID = lp.genre_list[0].id;
            LatestArticlesGenre.genreName = lp.genre_list[0].display_name_headline;
            LatestArticlesGenre.listingPage = lp;


            SyroVia.Controls.FooterPortal fp = (SyroVia.Controls.FooterPortal)Extensions.FindControlInControl("FooterPortal", this.Page);
            fp.GenreName = lp.genre_list[0].display_name_headline;

            if (portalHomePage.feed_url.IsSet())
            {
                string[] arr1 = website.portal_homepage.feed_url.Split(";");

                if (arr1 != null && arr1.Length > 0)
                {
                    string url = arr1[0];
                    List<SyroVia.MagazineFeed> mf = this.GetPortalMagazinesListingFeed(url);
                    if (mf != null && mf.Count > 0)
                    {
                        if (this.listingPage.genre_list != null && this.listingPage.genre_list.Count > 0 && (mf != null && mf.Count > 0))
                        {
                            List<SyroVia.MagazineFeed> filterMags = new List<MagazineFeed>();
                            foreach (SyroVia.MagazineFeed mag in mf)
                            {
                                string[] arrGenres = mag.genre.Split(",");
                                for (int e = 0; e < arrGenres.Length; e++)
                                {
                                    if (arrGenres[e].ToLowerInvariant() == this.listingPage.genre_list[0].display_name_headline.ToLowerInvariant())
                                    {
                                        filterMags.Add(mag);
                                    }
                                }

                            }

                            this.SubscribeMagazineControl.FeedMagazines = filterMags;
                            this.GetMagazineHeadline = "<strong>{0} Magazines</strong>".Plug(this.listingPage.genre_list[0].display_name_headline);
                            this.SubscribeMagazineControl.ActionType = "subscribe";
                            this.SubscribeMagazineControl.cssClass = "caro-item";

                        }
                        else
                        {
                            this.SubscribeMagazineControl.FeedMagazines = mf;
                            this.GetMagazineHeadline = "<strong>Magazines</strong>";
                            this.SubscribeMagazineControl.ActionType = "subscribe";
                            this.SubscribeMagazineControl.cssClass = "caro-item";
                        }

                        this.SubscribeMagazineControl.Visible = true;
                    }
                    else
                    {
                        this.SubscribeMagazineControl.Visible = false;
                        this.getmagazineSection.Visible = false;
                    }
                }
                else
                {
                    this.SubscribeMagazineControl.Visible = false;
                    this.getmagazineSection.Visible = false;
                }
            }

            // Deals come from the portal home page, with a header and description built from the
            // genre name; the link is left as "#".
            if (portalHomePage.Latest_Deals_Promos.Safe().Any())
            {
                this.LatestDealsControl.LatestDeals = portalHomePage.Latest_Deals_Promos;
                this.LatestDealsControl.LatestDealsRepeaterHeader = "Latest {0}".Plug(lp.genre_list[0].display_name_headline);
                this.LatestDealsControl.LatestDealsRepeaterDesc = lp.genre_list[0].display_name_headline + " Deals";
                this.LatestDealsControl.LatestDealsRepeaterLink = "#";
            }



            ArticleListingOneCatorSub.Visible = false;
            LatestArticles.Visible = false;
            FeatauredArticle.Visible = false;
            ArticleListingControlPanelNoneFound.Visible = false;
            ArticleListingAllSubcategories.Visible = false;
            magazine_listing_layout.Visible = false;
            micrositepromo_listing_layout.Visible = false;
            portal_listing_layout.Visible = true;

            SubMenuBreadcrumbControl.Visible = false;
            TertiaryMenuControl.Visible = false;

        }

        /// <summary>
        /// Sets up portal audio pages. It binds the podcast promos, or hides the podcast sections
        /// when there are none. For the two audio listing types it builds audio article cards and
        /// shows the matching layout; the all-sites type also renders a fourth-menu select list.
        /// </summary>
        protected void SetUpPortalListenListing(Elsavel.Data.ListingPage lp)
        {
            Elsavel.Helper h = new Elsavel.Helper();
            string itemViewURL = "";

            SyroVia.Web.ListingPageController listingPageController = new ListingPageController();

            List<Elsavel.Data.Promo> Podcast_Promos = db.GetRelated(Promo.Category, this.website.portal_homepage.id, 14).ToPromos();
            if(Podcast_Promos.Safe().Any())
            {
                this.PodcastPromoRepeater.DataSource = Podcast_Promos;
                this.PodcastPromoRepeater.DataBind();
                this.FeaturedPodcastRepeater.DataSource = Podcast_Promos;
                this.FeaturedPodcastRepeater.DataBind();

                this.FeaturedPodcastRepeater2.DataSource = Podcast_Promos;
                this.FeaturedPodcastRepeater2.DataBind();
            }
            else
            {
                this.PodcastPromoRepeater.Visible = false;
                this.FeaturedPodcastRepeater.Visible = false;
                this.FeaturedPodcastRepeater2.Visible = false;

                this.listenpodcastsection.Visible = false;
                this.listengenrepodcastsection.Visible = false;
                this.listenaudiopodcastsection.Visible = false;
                
            }

            // Podcast listings hide every sticky footer variant inside FooterNavigation before
            // loading audio articles.
            if (this.listingPage.listing_type == "RelatedAudioPodcastListing")
            {
                //Hide sticky footer
                SyroVia.Controls.Footer fp = (SyroVia.Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                if (fp != null)
                {
                    Literal stickyFooter = (Literal)Extensions.FindControlInControl("stickyfooternet", fp);
                    if (stickyFooter != null) stickyFooter.Visible = false;
                    stickyFooter = (Literal)Extensions.FindControlInControl("stickyfootermag", fp);
                    if (stickyFooter != null) stickyFooter.Visible = false;
                    stickyFooter = (Literal)Extensions.FindControlInControl("stickyfootermicro", fp);
                    if (stickyFooter != null) stickyFooter.Visible = false;
                }


                SyroVia.Web.ArticleListingService artService = new SyroVia.Web.ArticleListingService();

                List<Elsavel.Data.AudioArticleListing> audioListings = null;

                
                // A genre from the query value overrides the listing page's first genre. Pages
                // without genres list by listing page id. Both calls fetch page 1 with take items.
                if (this.listingPage.genre_list != null && this.listingPage.genre_list.Count > 0)
                    audioListings = artService.GetAudioArticlesByGenre(this.listingID, this.genre != null ? this.genre.id : this.listingPage.genre_list[0].id, this.take, 1);
                else
                    audioListings = artService.GetAudioArticlesByListingPageID(this.listingID, this.take, 1);


                List<Elsavel.Data.AudioArticle> audioArticles = new List<Elsavel.Data.AudioArticle>();

                foreach (AudioArticleListing audioListing in audioListings)
                {
                    Elsavel.Data.AudioArticle audioArticle = new Elsavel.Data.AudioArticle();
                    audioArticle.audio_article = audioListing;

                    // The genre and website come from the cache for cacheSecondsLong. A missing id
                    // gets an id-0 placeholder object rather than null.
                    if (audioListing.genre_id > 0)
                    {
                        audioArticle.genre = db.GetCached(audioListing.genre_id, DateTime.Now.AddSeconds(this.cacheSecondsLong)).ToGenre();
                    }
                    else
                    {
                        Elsavel.Data.Genre g1 = new Elsavel.Data.Genre();
                        g1.id = 0;
                        audioArticle.genre = g1;
                    }

                    if (audioListing.website_id > 0)
                    {
                        audioArticle.website = db.GetCached(audioListing.website_id, DateTime.Now.AddSeconds(this.cacheSecondsLong)).ToWebsite();
                    }
                    else
                    {
                        Elsavel.Data.Website w1 = new Elsavel.Data.Website();
                        w1.id = 0;
                        audioArticle.website = w1;
                    }


                    Elsavel.Data.ArticleListing al = new Elsavel.Data.ArticleListing();

                    al.alt1_thumbnail_image_url = audioListing.alt1_thumbnail_image_url;
                    al.friendly_url = audioListing.friendly_url;
                    // The headline is HTML-encoded before the friendly URL is generated from it.
                    al.link_headline = HttpUtility.HtmlEncode(audioListing.link_headline);
                    al.id = audioListing.id;

                    string http = "";
                    if (audioArticle.website != null)
                    {
                        http = "https://" + audioArticle.website.url;
                    }

                    audioArticle.article_link = http + h.GenerateEditorialFriendlyURL(al);
                    
                    audioArticles.Add(audioArticle);


                }

                if(audioArticles != null && audioArticles.Count > 0)
                {
                    this.AudioArticleListingPortal.AudioArticleList = audioArticles;
                    this.AudioArticleGenreListingPortal.AudioArticleList = audioArticles;

                    this.AudioArticleListingPortal.listingPage = lp;
                    this.AudioArticleListingPortal.showSeeMore = false;
                    this.AudioArticleListingPortal.Visible = true;
                    this.AudioArticleGenreListingPortal.Visible = true;
                }
                

                portal_listen_all_layout.Visible = true;
                portal_listen_audio_articles_layout.Visible = false;
                portal_listen_genre_layout.Visible = false;


            }

            if (this.listingPage.listing_type == "AudioArticleAllSites")
            {
                //Hide sticky footer
                SyroVia.Controls.Footer fp = (SyroVia.Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                if (fp != null)
                {
                    Literal stickyFooter = (Literal)Extensions.FindControlInControl("stickyfooternet", fp);
                    if (stickyFooter != null) stickyFooter.Visible = false;
                    stickyFooter = (Literal)Extensions.FindControlInControl("stickyfootermag", fp);
                    if (stickyFooter != null) stickyFooter.Visible = false;
                    stickyFooter = (Literal)Extensions.FindControlInControl("stickyfootermicro", fp);
                    if (stickyFooter != null) stickyFooter.Visible = false;
                }

                // This layout asks for 20 items, and the field keeps that value after this method.
                this.take = 20;

                SyroVia.Web.ArticleListingService artService = new SyroVia.Web.ArticleListingService();

                List<Elsavel.Data.AudioArticleListing> audioListings = null;


                if (this.listingPage.genre_list != null && this.listingPage.genre_list.Count > 0)
                    audioListings = artService.GetAudioArticlesByGenre(this.listingID, this.listingPage.genre_list[0].id, this.take, 1);
                else
                    audioListings = artService.GetAudioArticlesByListingPageID(this.listingID, this.take, 1);


                List<Elsavel.Data.AudioArticle> audioArticles = new List<Elsavel.Data.AudioArticle>();

                foreach (AudioArticleListing audioListing in audioListings)
                {
                    Elsavel.Data.AudioArticle audioArticle = new Elsavel.Data.AudioArticle();
                    audioArticle.audio_article = audioListing;

                    if (audioListing.genre_id > 0)
                    {
                        audioArticle.genre = db.GetCached(audioListing.genre_id, DateTime.Now.AddSeconds(this.cacheSecondsLong)).ToGenre();
                    }
                    else
                    {
                        Elsavel.Data.Genre g1 = new Elsavel.Data.Genre();
                        g1.id = 0;
                        audioArticle.genre = g1;
                    }

                    if (audioListing.website_id > 0)
                    {
                        audioArticle.website = db.GetCached(audioListing.website_id, DateTime.Now.AddSeconds(this.cacheSecondsLong)).ToWebsite();
                    }
                    else
                    {
                        Elsavel.Data.Website w1 = new Elsavel.Data.Website();
                        w1.id = 0;
                        audioArticle.website = w1;
                    }

                    Elsavel.Data.ArticleListing al = new Elsavel.Data.ArticleListing();

                    al.alt1_thumbnail_image_url = audioListing.alt1_thumbnail_image_url;
                    al.friendly_url = audioListing.friendly_url;
                    al.link_headline = HttpUtility.HtmlEncode(audioListing.link_headline);
                    al.id = audioListing.id;

                    string http = "";
                    if (audioArticle.website != null)
                    {
                        http = "https://" + audioArticle.website.url;
                    }

                    audioArticle.article_link = http + h.GenerateEditorialFriendlyURL(al);

                    audioArticles.Add(audioArticle);


                }
                if (audioArticles != null && audioArticles.Count > 0)
                {
                    this.AudioArticleListingPortal1.AudioArticleList = audioArticles;
                    this.AudioArticleGenreListingPortal.AudioArticleList = audioArticles;

                    this.AudioArticleListingPortal1.listingPage = lp;
                    this.AudioArticleListingPortal1.showSeeMore = true;
                    this.AudioArticleListingPortal1.Visible = true;
                    this.AudioArticleGenreListingPortal.Visible = true;
                }
                
                // Pages with genres use the genre layout and the others use the audio-articles
                // layout.
                if(listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                {
                    portal_listen_genre_layout.Visible = true;
                    portal_listen_all_layout.Visible = false;
                    portal_listen_audio_articles_layout.Visible = false;
                }
                else
                {
                    portal_listen_audio_articles_layout.Visible = true;
                    portal_listen_all_layout.Visible = false;
                    portal_listen_genre_layout.Visible = false;
                }

                string str = "";
                string contentx = "";
                string filterSelectHTMLx = "";

                if (this.listingPage.forth_menu != null)
                {
                    if (this.listingPage.forth_menu.ArrayOfMenuItems.Safe().Any())
                    {

                        string selectval = this.listingPage.display_name_headline;


                        // A select list whose {0} slot receives the option tags. The option
                        // matching the page headline, ignoring case, is marked selected.
                        string filterSelectHTML = "<select style='width:250'>{0}</select>";

                        string content1 = "";
                        foreach (Elsavel.Data.MenuItems lpc in this.listingPage.forth_menu.ArrayOfMenuItems)
                        {

                            string selected = "";

                            if (selectval.ToUpperInvariant() == lpc.display_name_headline.ToUpperInvariant())
                            {
                                selected = "selected='selected'";
                            }

                            content1 += "<option value=\"{1}\" {2}>{0}</option>".Plug(lpc.display_name_headline, lpc.url, selected);

                        }

                        string selev = "";
                        if (selectval == "")
                        {
                            selev = "selected=\"selected\"";
                        }

                        filterSelectHTMLx = filterSelectHTML.Plug(str + content1);


                    }

                }

                // Both literals get the same HTML, or an empty string when there is no fourth
                // menu.
                this.FilterSelectHTML.Text = filterSelectHTMLx;
                this.FilterSelectHTML3.Text = filterSelectHTMLx;
            }

            // The portal footer shows the first genre's name when the page has genres.
            if(lp.genre_list != null && lp.genre_list.Count > 0)
            {
                SyroVia.Controls.FooterPortal fp = (SyroVia.Controls.FooterPortal)Extensions.FindControlInControl("FooterPortal", this.Page);
                fp.GenreName = lp.genre_list[0].display_name_headline;

            }
            

            LatestArticlesGenre.Visible = false;
            ArticleListingOneCatorSub.Visible = false;
            LatestArticles.Visible = false;
            FeatauredArticle.Visible = false;
            ArticleListingControlPanelNoneFound.Visible = false;
            ArticleListingAllSubcategories.Visible = false;
            magazine_listing_layout.Visible = false;
            micrositepromo_listing_layout.Visible = false;
            portal_listing_layout.Visible = false;

            SubMenuBreadcrumbControl.Visible = false;
            TertiaryMenuControl.Visible = false;

        }

        /// <summary>
        /// Fills the portal magazines page from two feeds split from the feed setting by ";": the
        /// first feeds the Subscribe grid and the second the Buy A Copy grid. With a single entry,
        /// url is not replaced, so both grids use the first feed. Non-portal sites read the setting
        /// from a portal home page loaded by category.
        /// </summary>
        protected void SetUpPortalMagazinesListing(Elsavel.Data.ListingPage lp)
        {
            portal_magazines_layout.Visible = false;

            string url = "";
            string url1 = "";
            if (website.website_type.ToLowerInvariant() == "portal") url1 = website.portal_homepage.feed_url;
            else
            {
                portalHomePage = db.GetbyCategory(330).ToPortalHomePage();
                url1 = portalHomePage.feed_url;
            }
                
            List<SyroVia.MagazineFeed> filterMags = new List<MagazineFeed>();

            string[] arr1 = url1.Split(";");
            if (arr1 != null && arr1.Length > 0)
            {
                url = arr1[0];
            }

            List<SyroVia.MagazineFeed> mf = this.GetPortalMagazinesListingFeed(url);

            if (mf != null && mf.Count > 0)
            {
                // The listing page's first genre replaces any genre loaded from the query value,
                // and the feed is then filtered by that genre's name.
                if(listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                {
                    genre = listingPage.genre_list[0];
                }

                if (this.genre != null && (mf != null && mf.Count > 0))
                {
                    
                    foreach (SyroVia.MagazineFeed mag in mf)
                    {
                        string[] arrGenres = mag.genre.Split(",");
                        for (int e = 0; e < arrGenres.Length; e++) 
                        {
                            if (arrGenres[e].ToLowerInvariant() == this.genre.display_name_headline.ToLowerInvariant())
                            {
                                filterMags.Add(mag);
                            }
                        }
                        
                    }
                    mf = filterMags;
                }

                this.PortalMagazineSubscribeControl.FeedMagazines = mf;
                this.SubscribeLiteral.Text = "<h2>Subscribe</h2>";
                this.PortalMagazineSubscribeControl.ActionType = "subscribe";
                this.PortalMagazineSubscribeControl.cssClass = "grid-item";
                this.PortalMagazineSubscribeControl.Visible = true;
                this.SubscribeLiteral.Visible = true;
                portal_magazines_layout.Visible = true;
            }
            else
            {
                // An empty or failed feed still shows the section, with an error message in place
                // of the grid.
                this.SubscribeLiteral.Text = "<h2>Subscribe</h2><p>Sorry but we are having problems retreiving the magazines.  Please try again later.";
                this.PortalMagazineSubscribeControl.Visible = false;
                this.SubscribeLiteral.Visible = true;
                portal_magazines_layout.Visible = true;
            }



            if (arr1 != null && arr1.Length > 1)
            {
                url = arr1[1];
            }
            filterMags = new List<MagazineFeed>();
            mf = this.GetPortalMagazinesListingFeed(url);
            if (mf != null && mf.Count > 0)
            {
                if (listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                {
                    genre = listingPage.genre_list[0];
                }

                if (this.genre != null && (mf != null && mf.Count > 0))
                {

                    foreach (SyroVia.MagazineFeed mag in mf)
                    {
                        string[] arrGenres = mag.genre.Split(",");
                        for (int e = 0; e < arrGenres.Length; e++)
                        {
                            if (arrGenres[e].ToLowerInvariant() == this.genre.display_name_headline.ToLowerInvariant())
                            {
                                filterMags.Add(mag);
                            }
                        }

                    }
                    mf = filterMags;
                }


                this.PortalMagazineBuy.FeedMagazines = mf;
                this.BuyMagazinesLiteral.Text = "<h2>Buy A Copy</h2>";
                this.PortalMagazineBuy.ActionType = "buy";
                this.PortalMagazineBuy.cssClass = "grid-item";
                this.PortalMagazineBuy.Visible = true;
                this.BuyMagazinesLiteral.Visible = true;
                portal_magazines_layout.Visible = true;
            }
            else
            {
                this.BuyMagazinesLiteral.Text = "<h2>Buy A Copy</h2><p>Sorry but we are having problems retreiving the magazines.  Please try again later.";
                this.PortalMagazineBuy.Visible = false;
                this.BuyMagazinesLiteral.Visible = true;
                portal_magazines_layout.Visible = true;
            }

            // Portal sites show the genre name in the portal footer.
            if(genre != null)
            {
                if(website.website_type.ToLowerInvariant() == "portal")
                {
                    SyroVia.Controls.FooterPortal fp = (SyroVia.Controls.FooterPortal)Extensions.FindControlInControl("FooterPortal", this.Page);
                    fp.GenreName = genre.display_name_headline;

                }
            }

            SyroVia.Controls.FooterMagazineGlobal fmg = (SyroVia.Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
            if (fmg != null)
            {
                fmg.ShowOtherMagazines = true;
                fmg.ShowSpecialInterestMagazines = true;
                fmg.ShowMagIssuePromo = true;
            }

            //Hide sticky footer
            SyroVia.Controls.Footer fp1 = (SyroVia.Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
            if (fp1 != null)
            {
                Literal stickyFooter = (Literal)Extensions.FindControlInControl("stickyfootermag", fp1);
                if (stickyFooter != null) stickyFooter.Visible = false;
            }

            ArticleListingOneCatorSub.Visible = false;
            LatestArticles.Visible = false;
            FeatauredArticle.Visible = false;
            ArticleListingControlPanelNoneFound.Visible = false;
            ArticleListingAllSubcategories.Visible = false;
            magazine_listing_layout.Visible = false;
            micrositepromo_listing_layout.Visible = false;
            portal_listing_layout.Visible = false;

            SubMenuBreadcrumbControl.Visible = false;
            TertiaryMenuControl.Visible = false;

        }

        /// <summary>
        /// Shows the none-found panel and hides the latest and featured blocks; other visible
        /// article controls are left as they are.
        /// </summary>
        protected void NoArticlesFound()
        {
            ArticleListingControlPanelNoneFound.Visible = true;

            LatestArticles.Visible = false;
            FeatauredArticle.Visible = false;

        }

        /// <summary>
        /// Links to a different content type. It shuffles the site's content types, takes the first
        /// whose id differs from this page's content type, and when that type's listing_page is not
        /// set looks up its related listing page. Example result: LatestListingURL
        /// /listing/{cleaned friendly url}/{id}.
        /// </summary>
        protected void SetLatestFromItems(Elsavel.Data.ListingPage listingPage)
        {
            //see if there is a related articleContentType
            List<Elsavel.Data.ArticleContentType> lact = db.GetRelatedCached(Elsavel.Data.ArticleContentType.Category, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 6).ToArticleContentTypes();
            Elsavel.Data.ArticleContentType lpct = new Elsavel.Data.ArticleContentType();
            if (listingPage.contenttypes_list == null || listingPage.contenttypes_list.Count == 0)
                lpct = db.GetRelatedCached(Elsavel.Data.ArticleContentType.Category, listingPage.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 13).ToArticleContentType();

            // When the lookup above was skipped or found no id, the same cached lookup runs again.
            if (lpct == null || lpct.id == 0) lpct = db.GetRelatedCached(Elsavel.Data.ArticleContentType.Category, listingPage.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 13).ToArticleContentType();

            if (lpct != null)
            {

                lact.Shuffle();
                Elsavel.Data.ArticleContentType ac = lact.Find(x => x.id != lpct.id);
                // When every site content type equals the current one, or the site has none, Find
                // returns null and the Latest fields keep their defaults.
                if (ac != null && ac.listing_page.NotSet())
                {
                    Elsavel.Data.ListingPage lp = db.GetRelatedCached(Elsavel.Data.ListingPage.Category, ac.id, DateTime.Now.AddSeconds(cacheSecondsLong), -1).ToListingPage();
                    if (lp != null)
                    {
                        LatestListingID = lp.id;
                        LatestListingName = lp.display_name_headline;
                        LatestListingURL = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(lp.friendly_url, lp.link_headline), lp.id);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a minimal ArticleListing from an article's friendly URL, id and headline, and
        /// returns the helper's friendly editorial URL for it. It is static, so it needs no page
        /// instance.
        /// </summary>
        public static string FormatEditorialLink(Elsavel.Data.Articles a)
        {
            Elsavel.Data.ArticleListing al = new Elsavel.Data.ArticleListing();
            al.friendly_url = a.friendly_url;
            al.id = a.id;
            al.link_headline = a.link_headline;

            Helper h = new Helper();
            return h.GenerateEditorialFriendlyURL(al);
        }
        #endregion
    }
}
