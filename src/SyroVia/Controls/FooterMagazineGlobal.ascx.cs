/*
 * Fills the global magazine footer from the cached magazine home page and portal feeds, on the
 * first request only. For sites of type "magazine" it sets the From Our Family list, the promos,
 * the more-menu repeater and the bottom ad. It also fills two grids of other magazines, subscribe
 * titles and special-interest titles; each is fetched from a portal feed, filtered to the site's
 * genres and cached per site. Any other type hides both grids, and "magazinepremium" sites instead
 * get the latest articles of up to three content types.
 */
using ImageProcessor;
using Newtonsoft.Json.Linq;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class FooterMagazineGlobal : BaseUserControl
    {

        /// <summary>
        /// Link to the genre magazine search listing; it stays null until a grid is shown, and is
        /// empty when no listing page exists.
        /// </summary>
        public string MagListingURL;
        public Promo MagPromoSubscribe = new Promo();
        public List<ArticleListing> FromOurFamily = new List<ArticleListing>();
        public Menu MoreYouMayBeInt = new Menu();
        public Promo NewsletterPromo = new Promo();
        public AdTagsDisplay AdTagBottom = new AdTagsDisplay();

        public string AdTagBottomHTML = "";
        private ListingPage listingPage = new ListingPage();

        /// <summary>
        /// The host must set this before OnLoad runs; it decides whether the moreToWatch block is
        /// shown on magazine sites.
        /// </summary>
        public bool VideoMoreToWatch = false;
        public string genreName = "";
        /// <summary>
        /// Default grid headings, replaced by the magazine's own labels when those are non-empty.
        /// </summary>
        public string GenreMagHeader = "Other Magazines";
        public string SpecialMagHeader = "Special Interest Magazines";

        #region Public Properties

        public BasePage thisPage;
        public string websiteName;

        public string newslettersignupurl
        {
            get;
            set;
        }

        /// <summary>
        /// OnLoad only ever sets these two flags to false, when the matching grid is hidden; any
        /// true value comes from the host.
        /// </summary>
        public bool ShowOtherMagazines
        {
            get;
            set;
        }

        public bool ShowSpecialInterestMagazines
        {
            get;
            set;
        }

        /// <summary>
        /// When true, OnLoad copies the magazine's single-issue promo into MagSingleIssuePromo.
        /// </summary>
        public bool ShowMagIssuePromo
        {
            get;
            set;
        }

        public Promo MagSingleIssuePromo
        {
            get;
            set;
        }

        public int MagListingID
        {
            get;
            set;
        }

        public string NewsStandURL
        {
            get;
            set;
        }

        public List<ArticleContentType> ContentType_List
        {
            get;
            set;
        }
        #endregion Public Properties

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            thisPage = this.BasePage;

            // Public caching for 4800 seconds (80 minutes); SetValidUntilExpires stops client
            // cache-control headers from ending the cached copy early.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800.00));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            // All population happens on the first request; on a postback none of the code below
            // runs.
            if (!IsPostBack)
            {
                websiteName = thisPage.website.display_name_headline;
                // The magazine home page comes from the page's cache helper, keyed by the home
                // page cache key plus the magazine home page id and the website id; the premium
                // branch further down reads it too.
                MagazineHomePage thisMag = thisPage.GetMagazineHomePageFromCache(thisPage.cacheKeyHomePage, thisPage.website.magazine_homepage.id, thisPage.website.id);
                // Only sites whose type lower-cases to exactly "magazine" get this block;
                // "magazinepremium" does not match and is handled at the end.
                if (thisMag != null && thisPage.website.website_type.ToLower() == "magazine")
                {
                    if (!VideoMoreToWatch)
                    {
                        moreToWatch.Visible = false;
                    }
                    else
                    {
                        moreToWatch.Visible = true;
                    }
                    newslettersignupurl = thisMag.friendly_url;

                    // The From Our Family section and its listing control are shown or hidden
                    // together.
                    if (thisMag.From_Our_Family_Articles.Safe().Any())
                    {
                        FromOurFamilyArticleListing.ArticleListingData = thisMag.From_Our_Family_Articles;
                        FromOurFamilyArticleListing.Visible = true;
                        FromOurFamilySection.Visible = true;
                    }
                    else
                    {
                        FromOurFamilySection.Visible = false;
                        FromOurFamilyArticleListing.Visible = false;
                    }

                    if (thisMag.Subscribe_Promo != null)
                    {
                        MagPromoSubscribe = thisMag.Subscribe_Promo;
                    }

                    // The repeater is bound only when the menu has items; otherwise its visibility
                    // stays as the markup set it.
                    if (thisMag.More_Menu != null)
                    {
                        if (thisMag.More_Menu.ArrayOfMenuItems.Safe().Any())
                        {
                            MoreYouMayBeInt = thisMag.More_Menu;
                            RepeaterMoreYouMayBeInterested.DataSource = MoreYouMayBeInt.ArrayOfMenuItems;
                            RepeaterMoreYouMayBeInterested.DataBind();
                            RepeaterMoreYouMayBeInterested.Visible = true;
                        }
                    }

                    if (thisMag.Mailing_List_Promo != null)
                    {
                        NewsletterPromo = thisMag.Mailing_List_Promo;
                    }

                    //Ad Tags
                    if (thisPage.website.ad_tag_display_defaults.Count > 0)
                    {
                        // Site-wide ad defaults are used unless listingPage carries its own ad
                        // tags, which then replace them entirely.
                        List<AdTagsDisplay> displayADTags = thisPage.website.ad_tag_display_defaults;
                        if (listingPage.ad_tag_list.Safe().Any())
                        {
                            displayADTags = listingPage.ad_tag_list;
                        }
                        if (displayADTags.Safe().Any())
                        {
                            foreach (var adtag in displayADTags)
                            {
                                // Only tags whose type is "adpos_bottom", compared
                                // case-insensitively, are placed into the adpos_bottom control,
                                // keyed by the tag's id.
                                if (adtag.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                                    thisPage.SetupAd(adtag, adpos_bottom, adtag.id);
                            }
                        }
                    }

                    if (ShowMagIssuePromo)
                        MagSingleIssuePromo = thisMag.Mag_Single_Issue_Promo;

                    // A label that is null or empty keeps the default heading; for example, a null
                    // genre label leaves "Other Magazines".
                    GenreMagHeader = thisMag.genre_magazine_label != null && thisMag.genre_magazine_label != "" ? thisMag.genre_magazine_label : GenreMagHeader;
                    SpecialMagHeader = thisMag.specalized_magazine_label != null && thisMag.specalized_magazine_label != "" ? thisMag.specalized_magazine_label : SpecialMagHeader;

                    // The portal home page is cached under one fixed key shared by all sites, and
                    // is stored only when the database returns one.
                    string websitePortalhomepagecachekey = "portal_homepage";
                    PortalHomePage portal = (PortalHomePage)cache.Get(websitePortalhomepagecachekey);
                    if (portal == null)
                    {
                        portal = db.GetbyCategory(PortalHomePage.Category).ToPortalHomePage();
                        if (portal != null)
                            cache.Set(websitePortalhomepagecachekey, portal, DateTime.UtcNow.AddSeconds(thisPage.cacheSecondsQuery));
                    }

                    // feed_url holds feed filters separated by semicolons: the first drives the
                    // subscribe grid, and the second, if present, drives the special-interest
                    // grid.
                    string feed_url = portal.feed_url;
                    string[] val_list = feed_url.Split(";");
                    List<MagazineFeed> filteredMagazineFeed = new List<MagazineFeed>();
                    List<MagazineFeed> otherMagazineFeed = new List<MagazineFeed>();

                    // Hidden up front so it shows only when filtered results exist.
                    OtherMagazineControl.Visible = false;
                    if (val_list != null && val_list.Length > 0)
                    {
                        string listingFilter = val_list[0];
                        // The feed cache and the filtered cache are both keyed by website id, so
                        // each site keeps its own lists.
                        string subscribeFeedCacheKey = "othermag_subscribeFeed_{0}".Plug(thisPage.websiteID);
                        otherMagazineFeed = (List<MagazineFeed>)cache.Get(subscribeFeedCacheKey);
                        // A cached empty list counts as a miss, so an empty feed is fetched again
                        // on every request; a null fetch is not cached.
                        if (otherMagazineFeed == null || otherMagazineFeed.Count == 0)
                        {
                            otherMagazineFeed = thisPage.GetPortalMagazinesListingFeed(listingFilter);
                            if (otherMagazineFeed != null)
                                cache.Set(subscribeFeedCacheKey, otherMagazineFeed, DateTime.UtcNow.AddSeconds(thisPage.cacheSecondsQuery));
                        }

                        if (otherMagazineFeed == null || otherMagazineFeed.Count == 0)
                        {
                            OtherMagazineControl.Visible = false;
                            getmagazineSection.Visible = false;
                        }
                        else
                        {
                            // The genre-filtered list is cached separately from the raw feed; on a
                            // cache hit the filtering below is skipped entirely.
                            string genreIssuesCacheKey = "genreMagIssues_{0}".Plug(thisPage.websiteID);
                            filteredMagazineFeed = (List<MagazineFeed>)cache.Get(genreIssuesCacheKey);
                            if (filteredMagazineFeed == null || filteredMagazineFeed.Count == 0)
                            {
                                filteredMagazineFeed = new List<MagazineFeed>();

                                List<Genre> genres = thisPage.website.genres;
                                // Filtering runs only when the site has genres; with none, the
                                // filtered list stays empty and the grid is hidden below.
                                if (genres != null && genres.Count > 0 && otherMagazineFeed != null && otherMagazineFeed.Count > 0)
                                {

                                    foreach (MagazineFeed mi in otherMagazineFeed)
                                    {
                                        // Each feed item's genre is a comma-separated list. Every
                                        // part is compared with every site genre headline after
                                        // lower-casing only, with no trimming. So "Cars,Boats"
                                        // matches a site genre "boats", but the part " Boats" from
                                        // "Cars, Boats" does not.
                                        string[] magGenres = mi.genre.Split(",");
                                        for (int j = 0; j < magGenres.Length; j++)
                                        {
                                            foreach (Genre genre in genres)
                                            {
                                                if (magGenres[j].ToLowerInvariant() == genre.display_name_headline.ToLowerInvariant())
                                                {
                                                    if (filteredMagazineFeed == null)
                                                        filteredMagazineFeed.Add(mi);
                                                    else
                                                    {
                                                        // A magazine is added only if no item with the same
                                                        // title is already in the list. A magazine matching
                                                        // several genres, or listed again under the same
                                                        // title, therefore appears once, in feed order.
                                                        var filteredByTitle = filteredMagazineFeed.Where(m => m.title == mi.title).ToList();
                                                        if (filteredByTitle == null || filteredByTitle.Count == 0)
                                                            filteredMagazineFeed.Add(mi);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // otherMagazineFeed is replaced by the filtered list only when
                                    // filtering ran on this request.
                                    otherMagazineFeed = filteredMagazineFeed;
                                    if (filteredMagazineFeed != null)
                                        cache.Set(genreIssuesCacheKey, filteredMagazineFeed, DateTime.UtcNow.AddSeconds(thisPage.cacheSecondsQuery));
                                }
                            }

                            if (filteredMagazineFeed != null && filteredMagazineFeed.Count > 0)
                            {
                                // After Shuffle is called on otherMagazineFeed, at most its first
                                // four items go to the subscribe grid with the "subscribe" action.
                                otherMagazineFeed.Shuffle();
                                OtherMagazineControl.FeedMagazines = otherMagazineFeed.Take(4).ToList();
                                OtherMagazineControl.ActionType = "subscribe";
                                OtherMagazineControl.cssClass = "grid-item";
                                OtherMagazineControl.Visible = true;
                                getmagazineSection.Visible = true;

                                //Search page
                                ListingPage lp = new ListingPage();
                                lp = thisMag.Genre_Magazine_ListingPage;
                                Helper h = new Helper();
                                // A missing genre listing page is loaded from the database by
                                // relation to the magazine and stored back on thisMag.
                                if (thisMag.Genre_Magazine_ListingPage == null)
                                    thisMag.Genre_Magazine_ListingPage = db.GetRelated(ListingPage.Category, thisMag.id, (int)ListingPage.DynamicFields.heron_promo_genre_magazine).ToListingPage();
                                // Without a genre listing page, MagListingID is 0, MagListingURL
                                // is empty and the other-magazines button is hidden; otherwise the
                                // URL is cleaned from the page's friendly URL and headline.
                                MagListingID = thisMag.Genre_Magazine_ListingPage != null ? thisMag.Genre_Magazine_ListingPage.id : 0;

                                if (thisMag.Genre_Magazine_ListingPage != null)
                                    MagListingURL = h.CleanUpFriendlyURL(thisMag.Genre_Magazine_ListingPage.friendly_url, thisMag.Genre_Magazine_ListingPage.display_name_headline);
                                else
                                {
                                    MagListingURL = "";
                                    otherMagBtn.Visible = false;
                                }

                            }
                            else
                            {
                                ShowOtherMagazines = false;
                                OtherMagazineControl.Visible = false;
                                getmagazineSection.Visible = false;
                            }
                        }
                    }
                    else
                    {
                        // This branch runs only when the list of feed filters is null or empty.
                        ShowOtherMagazines = false;
                        OtherMagazineControl.Visible = false;
                        getmagazineSection.Visible = false;
                    }

                    List<MagazineFeed> filteredMagazineFeedSpecInt = new List<MagazineFeed>();
                    List<MagazineFeed> specialInterstMagazineFeed = new List<MagazineFeed>();

                    SpecialInterestMagazineControl.Visible = false;
                    string feed_url2 = "";

                    // The newsstand link falls back from the magazine's own value to a
                    // "newsstand_url" group setting, matched case-insensitively, and then to a
                    // built-in default address.
                    NewsStandURL = thisMag.newsstand_url;
                    if (NewsStandURL == null || NewsStandURL == "")
                    {
                        GroupSetting newsStandURLSetting = thisPage.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "newsstand_url".ToUpper());
                        NewsStandURL = newsStandURLSetting != null ? newsStandURLSetting.Value.ToString() : "https://www.magazine-shop.example";
                    }

                    // With no second filter, feed_url2 stays empty, and that empty string is what
                    // the feed lookup receives.
                    if (val_list != null && val_list.Length > 1)
                    {
                        feed_url2 = val_list[1];
                    }

                    // The special-interest grid follows the same fetch, cache and genre-filter
                    // steps as the subscribe grid, and runs whatever the subscribe grid's outcome
                    // was.
                    string buyFeedCacheKey = "othermag_buyFeed_{0}".Plug(thisPage.websiteID);
                    specialInterstMagazineFeed = (List<MagazineFeed>)cache.Get(buyFeedCacheKey);
                    if (specialInterstMagazineFeed == null || specialInterstMagazineFeed.Count == 0)
                    {
                        specialInterstMagazineFeed = thisPage.GetPortalMagazinesListingFeed(feed_url2);
                        if (specialInterstMagazineFeed != null)
                            cache.Set(buyFeedCacheKey, specialInterstMagazineFeed, DateTime.UtcNow.AddSeconds(thisPage.cacheSecondsQuery));
                    }

                    if (specialInterstMagazineFeed == null || specialInterstMagazineFeed.Count == 0)
                    {
                        ShowSpecialInterestMagazines = false;
                        SpecialInterestMagazineControl.Visible = false;
                        specialinterestSection.Visible = false;
                    }
                    else
                    {
                        string specialInterestIssuesCacheKey = "siMagIssues{0}".Plug(thisPage.websiteID);
                        filteredMagazineFeedSpecInt = (List<MagazineFeed>)cache.Get(specialInterestIssuesCacheKey);
                        if (filteredMagazineFeedSpecInt == null || filteredMagazineFeedSpecInt.Count == 0)
                        {
                            filteredMagazineFeedSpecInt = new List<MagazineFeed>();
                            List<Genre> genres = thisPage.website.genres;
                            if (genres != null && genres.Count > 0 && specialInterstMagazineFeed != null && specialInterstMagazineFeed.Count > 0)
                            {
                                foreach (MagazineFeed mi in specialInterstMagazineFeed)
                                {
                                    string[] magGenres = mi.genre.Split(",");
                                    for (int j = 0; j < magGenres.Length; j++)
                                    {
                                        foreach (Genre genre in genres)
                                        {
                                            if (magGenres[j].ToLowerInvariant() == genre.display_name_headline.ToLowerInvariant())
                                            {
                                                if (filteredMagazineFeedSpecInt == null)
                                                    filteredMagazineFeedSpecInt.Add(mi);
                                                else
                                                {
                                                    var filteredByTitle = filteredMagazineFeedSpecInt.Where(m => m.title == mi.title).ToList();
                                                    if (filteredByTitle == null || filteredByTitle.Count == 0)
                                                        filteredMagazineFeedSpecInt.Add(mi);
                                                }
                                            }
                                        }
                                    }
                                }
                                if (filteredMagazineFeedSpecInt != null)
                                    cache.Set(specialInterestIssuesCacheKey, filteredMagazineFeedSpecInt, DateTime.UtcNow.AddSeconds(thisPage.cacheSecondsQuery));
                            }
                        }
                        // Unlike the subscribe grid there is no shuffle here: the first six
                        // filtered magazines, in feed order, are shown with the "buy" action.
                        if (filteredMagazineFeedSpecInt.Count > 0)
                        {
                            SpecialInterestMagazineControl.FeedMagazines = filteredMagazineFeedSpecInt.Take(6).ToList();
                            SpecialInterestMagazineControl.ActionType = "buy";
                            SpecialInterestMagazineControl.cssClass = "grid-item";
                            SpecialInterestMagazineControl.Visible = true;
                            specialinterestSection.Visible = true;
                        }
                        else
                        {
                            ShowSpecialInterestMagazines = false;
                            SpecialInterestMagazineControl.Visible = false;
                            specialinterestSection.Visible = false;
                        }
                    }
                }

                // if website type is not a magazine, hide the magazine sections.
                if (thisPage.website.website_type.ToLower() != "magazine")
                {
                    // Any non-magazine type, including "magazinepremium", ends with both grids and
                    // their sections hidden, whatever the markup set.
                    ShowSpecialInterestMagazines = false;
                    SpecialInterestMagazineControl.Visible = false;
                    specialinterestSection.Visible = false;

                    ShowOtherMagazines = false;
                    OtherMagazineControl.Visible = false;
                    getmagazineSection.Visible = false;
                }

                // Premium sites reuse thisMag from the top of OnLoad; the magazine block above
                // never runs for them, so their promos, menu and footer sections are set here.
                if (thisPage.website.website_type.ToLowerInvariant() == "magazinepremium")
                {
                    newslettersignupurl = thisMag.friendly_url;
                    // At most the site's first three content types get an article column.
                    ContentType_List = thisPage.website.article_content_types.Take(3).ToList();
                    if (ContentType_List != null && ContentType_List.Count > 0)
                    {
                        List<ArticleContentType> tempContentType = new List<ArticleContentType>();
                        ArticleListingController dbArticleListing = new ArticleListingController();
                        string cacheKeyPrefixListing = thisPage.cacheKeyHomePage + "/footer/latestArticles/";

                        foreach (var contentType in ContentType_List)
                        {
                            // The per-type key is built from the prefix, the type id and the count
                            // 5; for example, type 12 gives a key ending
                            // "/footer/latestArticles//12/5".
                            string cacheKeyListingstories = cacheKeyPrefixListing + "/" + contentType.id + "/" + 5;

                            // A content type is passed on to LatestArticlesByContentType only when
                            // this cache read returns null. In that case its article list is
                            // fetched and the content type itself is cached under the per-type
                            // key.
                            List<ArticleListing> tempArticleListingData = (List<ArticleListing>)cache.Get(cacheKeyPrefixListing);
                            if (tempArticleListingData == null)
                            {
                                tempArticleListingData = dbArticleListing.Get(contentType.id, 0, 5, 1);
                                contentType.article_listing = tempArticleListingData;
                                tempContentType.Add(contentType);

                                cache.Set(cacheKeyListingstories, contentType, (DateTime.Now).AddSeconds(thisPage.cacheSecondsLong));
                            }
                        }

                        // The child control receives only the content types gathered in the loop,
                        // so the list may be empty.
                        LatestArticlesByContentType.ContentType_List = tempContentType;
                    }

                    if (thisMag.Subscribe_Promo != null)
                    {
                        // Premium footers clear the subscribe promo whenever the magazine has one;
                        // otherwise MagPromoSubscribe keeps its empty default.
                        MagPromoSubscribe = null;
                    }

                    if (thisMag.More_Menu != null)
                    {
                        if (thisMag.More_Menu.ArrayOfMenuItems.Safe().Any())
                        {
                            MoreYouMayBeInt = thisMag.More_Menu;
                            RepeaterMoreYouMayBeInterested.DataSource = MoreYouMayBeInt.ArrayOfMenuItems;
                            RepeaterMoreYouMayBeInterested.DataBind();
                            RepeaterMoreYouMayBeInterested.Visible = true;
                        }
                    }

                    if (thisMag.Mailing_List_Promo != null)
                    {
                        NewsletterPromo = thisMag.Mailing_List_Promo;
                    }

                    // have to do this so it uses the right styling
                    FromOurFamilySection.Visible = false;
                    FromOurFamilyArticleListing.Visible = false;

                }
            }
        }
    }
}
