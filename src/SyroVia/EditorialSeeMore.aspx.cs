/*
 * Builds a "see more" batch of articles for one website. The batch is returned either as HTML
 * bound to one of three repeaters or as a hand-built JSON string placed in literals. All loading
 * happens in OnInit: it reads paging, format and showid values from the query string and loads the
 * website record and its group settings through a shared cache. It then chooses the article source
 * by listing id, website type and sales flag, and caches the result under a key built from every
 * paging value. The ItemDataBound handlers run inside the DataBind calls in OnInit and read page,
 * take, start, totalrowcount, listingPage and website, so those fields must be set before binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using Data = Elsavel.Data;

namespace SyroVia
{
    public partial class EditorialSeeMore : System.Web.UI.Page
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
        /// <summary>
        /// Zero means no listing page was asked for; OnInit then takes articles straight from the
        /// article service instead of from a listing page.
        /// </summary>
        protected int listingID;
        /// <summary>
        /// Offset of the first item in this batch; the item handlers add the item index to it to
        /// get each item's 1-based rank.
        /// </summary>
        protected int start;
        protected int end;
        /// <summary>
        /// Batch size, 7 when the query string gives none.
        /// </summary>
        protected int take;
        /// <summary>
        /// 1-based page number, 1 by default; it also picks which items get teasers in the standard
        /// repeater.
        /// </summary>
        protected int page;
        public string extra_content_css = "";
        public int websiteID;
        public int newTake = 0;
        public int newPage = 0;

        public Data.Promo promo { get; set; }
        public Data.Menu subNav { get; set; }
        /// <summary>
        /// Articles for this request; when null or empty nothing is bound and recordCount stays 0.
        /// </summary>
        public List<Data.ArticleListing> ArticleListingData { get; set; }
        public string WebsiteType { get; set; }
        public Data.Website website { get; set; }
        /// <summary>
        /// Starts as an empty listing page, so the item handlers can still read its id and
        /// listing_layout when no listing id was given.
        /// </summary>
        public Data.ListingPage listingPage = new Data.ListingPage();
        /// <summary>
        /// Static, so every instance of the page shares it; OnInit reassigns it on each first load.
        /// </summary>
        public static List<GroupSetting> _gsList = null;
        protected Helper h = new Helper();
        /// <summary>
        /// Set in OnInit before any lookup; GetGroupSettings reads through it as well.
        /// </summary>
        public ICache cache;
        public Data.Database db = new Data.Database();
        protected static string strSavedSearch = "";
        protected static string ads = "";
        protected static int intSavedPage = 0;
        /// <summary>
        /// Number of articles loaded; the JSON item handler compares against it to leave the comma
        /// off the last item.
        /// </summary>
        public int recordCount = 0;
        public string format { get; set; }
        public int ShowTeaser { get; set; }
        /// <summary>
        /// Taken from the first article's total_row_count; the item whose rank equals it is marked
        /// as the end of the list.
        /// </summary>
        public int totalrowcount { get; set; }
        /// <summary>
        /// Parsed from a showid such as "sales:12", which gives 12; it stays 0 otherwise and is
        /// always part of the article cache key.
        /// </summary>
        public int contentTypeId { get; set; }
        public ILog log;
        /// <summary>
        /// OnInit replaces a null or empty value with "not-set".
        /// </summary>
        public string GAEventLocation;
        /// <summary>
        /// True when showid starts with "sales"; it switches the cache-key prefix, the article
        /// query to content type, and the tag text to page_title.
        /// </summary>
        public bool useOnSalesPage = false;

        /// <summary>
        /// Does all the data loading and rendering for the request; failures anywhere in it are
        /// logged and answered with an HTML comment instead of an error page.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            try
            {
                // Created before anything else so the catch block has a logger for failures in the
                // steps below.
                log = LogFactory.Create();
                base.OnInit(e);
                // Convert.ToInt32 turns a missing websiteid into 0; text that is not a number
                // throws and ends in the catch block.
                websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);
                // The argument to ToInt is the value used when the parameter gives none: listing
                // 0, take 7, page 1, start 0.
                listingID = Request.QueryString["listing-id"].ToInt(0);
                take = (Request.QueryString["take"].ToInt(7));
                page = (Request.QueryString["page"].ToInt(1));
                start = (Request.QueryString["start"].ToInt(0));
                format = Request.QueryString["format"].ToStringOrNull();
                // Only a showid that starts with "sales" matters; the part after the first colon
                // becomes contentTypeId.
                if (Request.QueryString["showid"].ToStringOrNull() != null)
                {
                    if (Request.QueryString["showid"].ToString().StartsWith("sales"))
                    {
                        useOnSalesPage = true;
                        contentTypeId = Request.QueryString["showid"].ToString().Split(':')[1].ToInt(0);
                    }
                }
                // Any format other than "json", including a missing one, is treated as "html".
                if (format == null)
                {
                    format = "html";
                }
                else if (format != "json")
                {
                    format = "html";
                }
                ShowTeaser = (Request.QueryString["showteaser"].ToInt(1));
                // Prefix of the article cache key; sales requests use their own prefix, so their
                // results never share entries with editorial ones.
                string keyArticle = "EditorialSeeMore";
                if (useOnSalesPage)
                {
                    keyArticle = "SalesPageSeeMore";
                }
                cache = new AspNetCache();
                //the first time the page is loaded by a user we go and query for the main data structure
                if (!this.IsPostBack)
                {
                    //the website details
                    //we store the details of the website in the cache and only query the database again once it expires.
                    string cacheKey = string.Format("api/website/full/{0}", websiteID);
                    // The website record is cached per website id for 14000 seconds; on a miss,
                    // the first record returned by GetFull is used.
                    website = (Data.Website)cache.Get(cacheKey);
                    if (website == null)
                    {
                        Web.WebsiteController wcon = new Web.WebsiteController();
                        //get the details of the site
                        website = wcon.GetFull(websiteID)[0];
                        cache.Set(cacheKey, website, DateTime.UtcNow.AddSeconds(14000));
                    }
                    // Group settings are cached per website id; GetGroupSettings reads
                    // website.settings_key, so it has to run after the website is loaded.
                    string grpCacheKey = "GroupSettings" + websiteID;
                    _gsList = GetGroupSettings(grpCacheKey);
                    // The key holds every value that changes the result. For example, listing 0,
                    // page 2, website 5, start 7, take 7 and no content type give
                    // "EditorialSeeMore0_2_5_7_7_0".
                    keyArticle += listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString() + "_" + contentTypeId.ToString();
                    ArticleListingData = (List<Data.ArticleListing>)cache.Get(keyArticle);

                    // An empty cached list counts as a miss, so the sources below are queried
                    // again.
                    if (ArticleListingData == null || ArticleListingData.Count == 0)
                    {
                        //the cache is empty, retrieve from the Database

                        if (listingID == 0)
                        {
                            // With no listing id, the articles come straight from the article
                            // service, with the query chosen by website type.
                            Web.ArticleListingService als = new Web.ArticleListingService();

                            List<Data.ArticleListing> _articleListing = new List<Data.ArticleListing>();
                            // Portal sites get the latest articles across all sites; website id
                            // and start are not passed.
                            if (website.website_type.ToLowerInvariant() == "portal")
                                _articleListing = als.GetByLatestAll(take, page);
                            else if (website.website_type.ToLowerInvariant() == "magazinepremium")
                            {
                                // Premium magazines pass a buffer of page minus 2 from page 3 on,
                                // and 0 for pages 1 and 2; for page 5 the buffer is 3.
                                int bufferPage = 0;
                                if (page > 2)
                                    bufferPage = page - 2;//for Premium, no of records beyond list page.
                                _articleListing = als.GetByWebiteLatest(websiteID, take, page, start, bufferPage);
                            }
                            else
                            {
                                // Sales requests list by content type; the 0 argument is passed as
                                // it stands.
                                if (useOnSalesPage)
                                {
                                    _articleListing = als.GetByArticleContentType(contentTypeId, 0, take, page);
                                }
                                else
                                {
                                    // This one website id uses a query that also excludes one
                                    // fixed content type id.
                                    if (websiteID == 325957)
                                    {
                                        _articleListing = als.GetByWebiteLatestExcludeCT(website.id, take, page, start, 0, 394222);
                                    }
                                    else
                                        _articleListing = als.GetByWebiteLatest(websiteID, take, page, start);
                                }
                            }
                            // Only a non-empty result is cached, for 14400 seconds, so an empty
                            // result is queried again on the next request.
                            if (_articleListing.Safe().Any())
                            {
                                ArticleListingData = _articleListing;
                                cache.Set(keyArticle, ArticleListingData, DateTime.UtcNow.AddSeconds(14400));
                            }
                        }
                        else
                        {
                            //create cache key and check if we already have the data, if we don't we need to setup the listing
                            //and get the data
                            if (website.website_type.ToLowerInvariant() == "portal")
                            {
                                // Portal sites first take the latest articles across all sites;
                                // the listing-page steps below can still replace them.
                                Web.ArticleListingService als = new Web.ArticleListingService();
                                ArticleListingData = als.GetByLatestAll(take, page);
                            }
                            //get the listing and determine whether the listing is with a genre or not
                            //if it's normal give them what's in the ranking table, otherwise get by genre
                            string articleListingCacheKeyA = "api/listingpage/full/" + websiteID.ToString() + "/" + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString() + "/" + start.ToString();
                            // The listing page is cached for 300 seconds under a key made of
                            // website, listing, page, take and start. Its genre list is attached
                            // before caching, so later cache hits carry it too.
                            listingPage = (Data.ListingPage)cache.Get(articleListingCacheKeyA);
                            if (listingPage == null)
                            {
                                Web.ListingPageController lpcon = new Web.ListingPageController();
                                listingPage = lpcon.GetArticleListingByListingIDSTartTake(listingID, page, take, start);
                                // Genres related to the listing are fetched only for a freshly
                                // loaded listing page.
                                if (listingPage != null) listingPage.genre_list = db.GetRelated(Data.Genre.Category, listingID, -1).ToGenres();
                                cache.Set(articleListingCacheKeyA, listingPage, DateTime.UtcNow.AddSeconds(300));
                            }
                            // A listing page without genres takes its articles from its own
                            // listing set; one with genres is listed by its first genre.
                            if (listingPage == null || listingPage.genre_list == null || listingPage.genre_list.Count == 0)
                            {
                                // This key is identical to the one above, so the read normally
                                // returns the page just loaded or cached.
                                string articleListingCacheKeyB = "api/listingpage/full/" + websiteID.ToString() + "/" + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString() + "/" + start.ToString();
                                listingPage = (Data.ListingPage)cache.Get(articleListingCacheKeyB);
                                if (listingPage == null)
                                {
                                    Web.ListingPageController lpcon = new Web.ListingPageController();
                                    listingPage = lpcon.GetArticleListingByListingIDSTartTake(listingID, page, take, start);
                                    cache.Set(articleListingCacheKeyB, listingPage, DateTime.UtcNow.AddSeconds(300));
                                }

                                if (listingPage != null)
                                {
                                    // Only these four listing types, and only with a non-empty
                                    // listing set, supply articles; any other type leaves
                                    // ArticleListingData as it was.
                                    if ((listingPage.listing_type == "ContentType" || listingPage.listing_type == "ContentTypeAndSubContentType" || listingPage.listing_type == "ContentypeAndRelatedContentTypes" || listingPage.listing_type == "RelatedStateAndContentType") && listingPage.listing_set.article_listing.Safe().Any())
                                    {
                                        //for the first time set the results to the cache - we'll be back for more
                                        ArticleListingData = listingPage.listing_set.article_listing;
                                        cache.Set(keyArticle, ArticleListingData, DateTime.UtcNow.AddSeconds(14400));
                                    }
                                }

                            }
                            else
                            {
                                // Genre path: the listing page is read again under the same key as
                                // above.
                                string articleListingCacheKeyB = "api/listingpage/full/" + websiteID.ToString() + "/" + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString() + "/" + start.ToString();
                                listingPage = (Data.ListingPage)cache.Get(articleListingCacheKeyB);
                                if (listingPage == null)
                                {
                                    Web.ListingPageController lpcon = new Web.ListingPageController();
                                    listingPage = lpcon.GetArticleListingByListingIDSTartTake(listingID, page, take, start);
                                    cache.Set(articleListingCacheKeyB, listingPage, DateTime.UtcNow.AddSeconds(300));
                                }

                                if (listingPage != null)
                                {
                                    if ((listingPage.listing_type == "ContentType" || listingPage.listing_type == "ContentTypeAndSubContentType" || listingPage.listing_type == "ContentypeAndRelatedContentTypes" || listingPage.listing_type == "RelatedStateAndContentType") && listingPage.listing_set.article_listing.Safe().Any())
                                    {
                                        //for the first time set the results to the cache - we'll be back for more
                                        ArticleListingData = listingPage.listing_set.article_listing;
                                        cache.Set(keyArticle, ArticleListingData, DateTime.UtcNow.AddSeconds(14400));
                                    }
                                }
                                //so create the cache key from the web, listing page and page number
                                keyArticle += "_" + listingPage.genre_list[0].id + "_" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString();
                                //the get from cache
                                List<Data.ArticleListing> checkArticleListings = new List<Data.ArticleListing>();
                                // keyArticle now also carries the first genre id and repeats
                                // listing, page, website, start and take, so genre results are
                                // cached apart from listing-set results.
                                checkArticleListings = (List<Data.ArticleListing>)cache.Get(keyArticle);
                                // A non-empty cached genre list replaces the listing-set result
                                // assigned just above.
                                if (checkArticleListings != null && checkArticleListings.Count > 0)
                                {
                                    ArticleListingData = checkArticleListings;
                                }
                                else
                                {
                                    Web.ArticleListingService als = new Web.ArticleListingService();
                                    // The genre query uses the listing page's own id and website
                                    // rather than the request's; its result is cached for 7200
                                    // seconds even when empty.
                                    ArticleListingData = als.GetByGenre(listingPage.id, listingPage.genre_list[0].id, listingPage.website, take, page, start);
                                    cache.Set(keyArticle, ArticleListingData, DateTime.UtcNow.AddSeconds(7200));
                                }
                            }
                        }
                    }
                }

                if (string.IsNullOrEmpty(GAEventLocation))
                {
                    GAEventLocation = "not-set";
                }

                // Rendering only happens when at least one article was loaded; the first article's
                // total_row_count stands for the whole list.
                if (ArticleListingData.Safe().Any())
                {
                    recordCount = ArticleListingData.Count();
                    if (format == "html")
                    {
                        // Website type picks the repeater, and each branch hides the other two so
                        // only one layout renders. Any type other than magazine and
                        // magazinepremium uses the portal repeater.
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            totalrowcount = ArticleListingData[0].total_row_count;
                            // DataBind raises the repeater's ItemDataBound handler for every
                            // article right here, and those handlers read the totalrowcount set
                            // just above.
                            ArticleListingRepeater.DataSource = ArticleListingData;
                            ArticleListingRepeater.DataBind();
                            ArticleListingRepeater.Visible = true;
                            ArticleListingRepeater_Premium.Visible = false;
                            ArticleListingRepeater_Portal.Visible = false;
                        }
                        else if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            totalrowcount = ArticleListingData[0].total_row_count;
                            ArticleListingRepeater_Premium.DataSource = ArticleListingData;
                            ArticleListingRepeater_Premium.DataBind();
                            ArticleListingRepeater_Premium.Visible = true;
                            ArticleListingRepeater.Visible = false;
                            ArticleListingRepeater_Portal.Visible = false;
                        }
                        else
                        {
                            totalrowcount = ArticleListingData[0].total_row_count;
                            ArticleListingRepeater_Portal.DataSource = ArticleListingData;
                            ArticleListingRepeater_Portal.DataBind();
                            ArticleListingRepeater_Portal.Visible = true;
                            ArticleListingRepeater_Premium.Visible = false;
                            ArticleListingRepeater.Visible = false;
                        }
                    }
                    else if (format == "json")
                    {
                        // The JSON is built as text: each item is wrapped in braces and followed
                        // by a comma, except the last item.
                        Response.ContentType = "application/json";
                        ArticleListingRepeater.Visible = false;
                        addiv0.Visible = false;
                        addiv.Visible = false;
                        addivPortal.Visible = false;
                        string jsonReturn = "";
                        string prefix = @"
                                   {
                                    ""items"":[";
                        string re_item = @"{";
                        // Plug fills the placeholders in argument order: 0 url, 1 rank, 2
                        // thumbnail, 3 title, 4 article id, 5 site name, 6 author, 7 teaser, 8
                        // category link, 9 published date. Rank has no quotes, so it comes out as
                        // a JSON number.
                        string item = @"  ""article-id"":""{4}"",
                                            ""url"":""{0}"",
                                            ""rank"":{1},
                                            ""thumbnail"":""{2}"",
                                            ""title"":""{3}"",
""site_name"":""{5}"",
""author"":""{6}"",
""teaser"":""{7}"",
""category"":""{8}"",
""published_date"":""{9}""
                                            ";
                        string re_item_end = @"}";//-- For multiple object

                        // Closes the items array and the outer object; this local hides the field
                        // of the same name inside this block.
                        string end = @"
                                    ] }";
                        jsonReturn += prefix;
                        int total = ArticleListingData.Count();
                        int itemcount = 1;
                        string tags = "";
                        foreach (Data.ArticleListing feed in ArticleListingData)
                        {
                            string trailer = "";
                            string link = FormatEditorialLink(feed);
                            //Get Category
                            Data.ListingPage lpCat = new Data.ListingPage();
                            Helper hl = new Helper();
                            // The sub content type is only looked up when the article also has a
                            // content type.
                            if (feed.article_sub_content_type > 0)
                            {
                                if (website.article_sub_content_types.Safe().Any())
                                {
                                    if (feed.article_content_type > 0)
                                    {
                                        Data.ArticleSubContentType catSubType = website.article_sub_content_types.Find(r => r.id == feed.article_sub_content_type);
                                        if (catSubType != null)
                                        {
                                            // The related listing page is fetched from the
                                            // database for every item and stored on the type
                                            // object held by the website record.
                                            catSubType.listing_page = db.GetRelated(Data.ListingPage.Category, catSubType.id).ToListingPage();
                                            if (catSubType.listing_page != null)
                                            {
                                                lpCat = catSubType.listing_page;
                                            }
                                        }
                                    }
                                }
                            }
                            // An id of 0 means no listing page was found through the sub content
                            // type, so the content type is tried next.
                            if (lpCat.id == 0)
                            {
                                if (website.article_content_types.Safe().Any())
                                {
                                    if (feed.article_content_type > 0)
                                    {
                                        Data.ArticleContentType actype = website.article_content_types.Find(r => r.id == feed.article_content_type);
                                        if (actype != null)
                                        {
                                            actype.listing_page = db.GetRelated(Data.ListingPage.Category, actype.id).ToListingPage();
                                            if (actype.listing_page != null)
                                            {
                                                lpCat = actype.listing_page;
                                            }
                                        }
                                    }
                                }
                            }
                            string genUrl = hl.GenerateListingFriendlyURL(lpCat);
                            // The tag is an HTML anchor; below, it is JavaScript-string encoded
                            // before it goes into the category field.
                            tags = @"<a href='{0}' class='tag btn'>{1}</a>".Plug(genUrl, lpCat.link_headline);

                            // Every item but the last gets a trailing comma; with 3 items, items 1
                            // and 2 get one.
                            if (itemcount != total)
                            {
                                trailer = ",";
                            }

                            // Uses the large thumbnail, falling back to the hero image when it is
                            // null or empty.
                            string feedImage = feed.large_thumbnail_image_url;
                            if (feedImage != null)
                            {
                                if (feedImage.Length == 0)
                                {
                                    feedImage = feed.hero_image_url;
                                }
                            }
                            else
                            {
                                feedImage = feed.hero_image_url;
                            }

                            jsonReturn += re_item;
                            // Headline, site name, byline, teaser and tag are JavaScript-string
                            // encoded so quotes and backslashes keep the JSON valid; url,
                            // thumbnail, id and date go in as they are.
                            jsonReturn += item.Plug(link, itemcount.ToString(), feedImage, System.Web.HttpUtility.JavaScriptStringEncode(feed.link_headline.ToNonSpecialCharacters()), feed.id.ToString(), System.Web.HttpUtility.JavaScriptStringEncode(website.display_name_headline), System.Web.HttpUtility.JavaScriptStringEncode(feed.byline), System.Web.HttpUtility.JavaScriptStringEncode(feed.teaser), System.Web.HttpUtility.JavaScriptStringEncode(tags), feed.posted_date_.ToString("MMMM dd, yyyy"));
                            jsonReturn += re_item_end;
                            jsonReturn += trailer;
                            itemcount++;

                        }//end foreach loop

                        jsonReturn += end;

                        //set the literal text
                        SeeMoreJSON.Text = jsonReturn;
                        // The same JSON text is written to all three literals.
                        SeeMoreJSONPortal.Text = jsonReturn;
                        SeeMoreJSONPremium.Text = jsonReturn;
                    }//end format type json
                }
                else
                {
                    // With no articles, the count is set to 0 and the standard repeater and two ad
                    // containers are hidden.
                    recordCount = 0;
                    ArticleListingRepeater.Visible = false;
                    addiv0.Visible = false;
                    addiv.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // Logs the failure with the query string, then writes the query string into an
                // HTML comment so the response still completes.
                log.Exception(ex, Request.QueryString + " " + ex.Message);
                Response.Write(StringExtensions.Plug("<!-- See more caused an error path {0}-->", new object[] { Request.QueryString }));
            }
        }
        /// <summary>
        /// Fills one item of the standard repeater: end-of-list marker, headline, sponsor or teaser
        /// text, images, video class and category tag. It reads page, take, start, listingID,
        /// listingPage and website as OnInit left them.
        /// </summary>
        protected void ArticlesRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Data.ArticleListing ritem = (Data.ArticleListing)e.Item.DataItem;
            try
            {
                int itemsPrevPage = page * take;
                // The rank is 1-based and offset by start: with start 7, the third item (index 2)
                // has rank 10.
                int itemRank = start + e.Item.ItemIndex + 1;

                //Add End Request
                bool isEndRequest = false;
                // Only the item whose rank equals the total count gets id="endrequest".
                if (itemRank == totalrowcount)
                {
                    isEndRequest = true;
                }

                if (isEndRequest)
                {
                    // The marker goes into endrequest when no listing page was loaded (id 0), and
                    // into endrequestA otherwise.
                    if (listingPage.id == 0)
                        ((Literal)e.Item.FindControl("endrequest")).Text = @" id=""endrequest""";
                    else
                        ((Literal)e.Item.FindControl("endrequestA")).Text = @" id=""endrequest""";
                }
                ((Literal)e.Item.FindControl("LinkHeadline")).Text = ritem.link_headline.ToNonSpecialCharacters();
                // Sponsored items show the sponsor name, leave out the "Sponsored By" line when
                // hide_sponsor_text is 1, and get their thumbnail through the missing-thumbnail
                // check.
                if (ritem.sponsor_id > 0)
                {
                    string sponsoredByText = "Sponsored By";
                    ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<div class='is-sponsored'>{1}<br /><strong>{0}</strong></div>".Plug(ritem.sponsor_name, ritem.hide_sponsor_text == 1 ? "" : sponsoredByText);
                    ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text = h.MissingThumbnailCheck(ritem);
                    ((Literal)e.Item.FindControl("HeroLiteral")).Text = ritem.hero_image_url;
                }
                else
                {
                    //Article
                    if (listingID == 0)
                    {
                        // With no listing id, only fixed page and position pairs get a teaser and
                        // the hero image as thumbnail. For example, page 2 does this for its 2nd
                        // and 8th items, page 7 only for its 7th, and page 1 and pages above 10
                        // for none.
                        if (((page == 2) && (e.Item.ItemIndex + 1 == 2 || e.Item.ItemIndex + 1 == 8))
                        || ((page == 3) && (e.Item.ItemIndex + 1 == 3 || e.Item.ItemIndex + 1 == 9))
                        || ((page == 4) && (e.Item.ItemIndex + 1 == 4 || e.Item.ItemIndex + 1 == 10))
                        || ((page == 5) && (e.Item.ItemIndex + 1 == 5 || e.Item.ItemIndex + 1 == 11))
                        || ((page == 6) && (e.Item.ItemIndex + 1 == 6 || e.Item.ItemIndex + 1 == 12))
                        || ((page == 7) && (e.Item.ItemIndex + 1 == 7))
                        || ((page == 8) && (e.Item.ItemIndex + 1 == 3 || e.Item.ItemIndex + 1 == 8))
                        || ((page == 9) && (e.Item.ItemIndex + 1 == 1 || e.Item.ItemIndex + 1 == 9))
                        || ((page == 10) && (e.Item.ItemIndex + 1 == 2 || e.Item.ItemIndex + 1 == 10)))
                        {
                            // Teasers shorter than 95 characters are shown whole.
                            if (ritem.teaser.Length < 95)
                            {
                                ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<p class='clamp-me' data-lines='2'>{0}</p>".Plug(ritem.teaser.ToNonSpecialCharacters());
                            }
                            else
                            {
                                // Longer teasers are cut to 95 characters, then back to the last
                                // space, and an ellipsis is added; with no space at all, the full
                                // 95 are kept.
                                string tsr = ritem.teaser.Substring(0, 95);
                                string tsr1 = tsr.Substring(0, tsr.LastIndexOf(" ") >= 0 ? tsr.LastIndexOf(" ") : tsr.Length) + "...";
                                ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<p class='clamp-me' data-lines='2'>{0}</p>".Plug(tsr1.ToNonSpecialCharacters());
                            }
                            ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text = ritem.hero_image_url;
                            ((Literal)e.Item.FindControl("HeroLiteral")).Text = ritem.hero_image_url;
                        }
                        else
                        {
                            ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "";
                            ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text = h.MissingThumbnailCheck(ritem);
                            ((Literal)e.Item.FindControl("HeroLiteral")).Text = ritem.hero_image_url;
                        }
                    }
                    else
                    {
                        // With a listing id, every non-sponsored item gets its teaser and the hero
                        // image as thumbnail.
                        if (ritem.teaser.Length < 95)
                        {
                            ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<p class='clamp-me' data-lines='2'>{0}</p>".Plug(ritem.teaser.ToNonSpecialCharacters());
                        }
                        else
                        {
                            string tsr = ritem.teaser.Substring(0, 95);
                            string tsr1 = tsr.Substring(0, tsr.LastIndexOf(" ") >= 0 ? tsr.LastIndexOf(" ") : tsr.Length) + "...";
                            ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<p class='clamp-me' data-lines='2'>{0}</p>".Plug(tsr1.ToNonSpecialCharacters());
                        }
                        ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text = ritem.hero_image_url;
                        ((Literal)e.Item.FindControl("HeroLiteral")).Text = ritem.hero_image_url;
                    }
                }
                //Add Class for Video
                if (ritem.video_id > 0)
                {
                    ((Literal)e.Item.FindControl("isVideo")).Text = " video";
                }
                string link = FormatEditorialLink(ritem);
                //the link for the category
                if (listingPage.listing_layout != "Article" && listingPage.listing_layout != "ArticleNoSub")
                {
                    // Reached only for layouts other than Article and ArticleNoSub. For an article
                    // from this website, the tag comes from its own sub content type; a tag is
                    // only filled in when no listing page was loaded (id 0).
                    if (ritem.website_id == website.id)
                    {
                        Data.ArticleSubContentType subType = db.Get(ritem.article_sub_content_type).ToArticleSubContentType();
                        if (subType != null && listingPage.id == 0)
                        {
                            ((Literal)e.Item.FindControl("ContentTypeLink")).Text = "<a href='{1}' class='tag btn'>{0}</a>".Plug((useOnSalesPage) ? subType.page_title : subType.display_name_headline, link);
                        }
                        else
                            ((Literal)e.Item.FindControl("ContentTypeLink")).Text = "";
                    }
                    else
                    {
                        // For an article from another website, the tag uses whichever sub content
                        // type related to the article belongs to this website.
                        List<Data.ArticleSubContentType> artCatList = db.GetRelated(Data.ArticleSubContentType.Category, ritem.id).ToArticleSubContentTypes();
                        Data.ArticleSubContentType thisCat = artCatList.Find(r => r.website == website.id);
                        if (thisCat != null && listingPage.id == 0)
                        {
                            ((Literal)e.Item.FindControl("ContentTypeLink")).Text = "<a href='{1}' class='tag btn'>{0}</a>".Plug(thisCat.display_name_headline, link);
                        }
                        else
                            ((Literal)e.Item.FindControl("ContentTypeLink")).Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and echoed with the article id as an HTML comment; since
                // it is caught per item, the remaining items still bind.
                log.Exception(ex, Request.QueryString + " " + ex.Message);
                Response.Write(StringExtensions.Plug("<!-- See more caused an error path {0} trying to get articleID {1}-->", new object[] { Request.QueryString, ritem.id }));
            }
        }
        /// <summary>
        /// Fills one item of the premium repeater: headline, premium label, genre name, video class
        /// and thumbnail. Headline and label are only set when their literals exist in the item
        /// template.
        /// </summary>
        protected void ArticleListingRepeater_Premium_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Data.ArticleListing ritem = (Data.ArticleListing)e.Item.DataItem;
            Data.Website artWeb = db.Get(ritem.website_id).ToWebsite();
            if ((Literal)e.Item.FindControl("HeadlinePremium") != null)
                ((Literal)e.Item.FindControl("HeadlinePremium")).Text = ritem.link_headline.ToNonSpecialCharacters();
            string premiumLabel = "";
            // Only an is_premium_article value of 1 shows the label.
            if (ritem.is_premium_article == 1)
                premiumLabel = "<span class='free-label'>PREMIUM</span>";
            if ((Literal)e.Item.FindControl("Isfree") != null)
                ((Literal)e.Item.FindControl("Isfree")).Text = premiumLabel;
            string genreName = "";
            Helper listingHelper = new Helper();
            // The genre name is the sub content type's display name when it is found among the
            // website's types, otherwise the content type's; it stays empty when neither is found.
            if (ritem.article_sub_content_type > 0)
            {
                if (website.article_sub_content_types.Safe().Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        Data.ArticleSubContentType catSubType = website.article_sub_content_types.Find(r => r.id == ritem.article_sub_content_type);
                        if (catSubType != null)
                        {
                            genreName = catSubType.display_name_headline;
                        }
                    }
                }
            }
            if (genreName == "")
            {
                if (website.article_content_types.Safe().Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        Data.ArticleContentType actype = website.article_content_types.Find(r => r.id == ritem.article_content_type);
                        if (actype != null)
                        {
                            genreName = actype.display_name_headline;
                        }
                    }
                }
            }
            ((Literal)e.Item.FindControl("articleSubGenre")).Text = genreName;
            // The media type is read from the database for each item; a "Video" media type or any
            // non-zero video id counts as video.
            Data.ArticleMediaType artMedTyp = db.Get(ritem.article_media_type).ToArticleMediaType();
            if (artMedTyp.display_name_headline == "Video" || ritem.video_id != 0)
            {
                if ((Literal)e.Item.FindControl("isVideoMagPremium") != null)
                    ((Literal)e.Item.FindControl("isVideoMag")).Text = " video";
            }
            ((Literal)e.Item.FindControl("ThumbnailLiteralPremium")).Text = listingHelper.MissingThumbnailCheck(ritem);
        }
        /// <summary>
        /// Fills one item of the portal repeater: end marker, genre, source site and date pill,
        /// headline, media icon and thumbnail.
        /// </summary>
        protected void ArticleListingRepeater_Portal_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Data.ArticleListing ritem = (Data.ArticleListing)e.Item.DataItem;
            int itemsPrevPage = page * take;
            // start is recomputed from page and take and written back to the field, so the start
            // from the query string is not used here. Page 3 with take 7 gives start 14, and the
            // first item has rank 15.
            start = ((page - 1) * take);
            int itemRank = start + e.Item.ItemIndex + 1;

            //Add End Request
            bool isEndRequest = false;
            // The item whose rank equals totalrowcount gets the end marker.
            if (itemRank == totalrowcount)
            {
                isEndRequest = true;
            }
            if (isEndRequest)
            {
                ((Literal)e.Item.FindControl("portalEndRequest")).Text = @" id=""endrequest""";
            }
            // Source website and genre are read from the database for each item; the pill joins
            // the site name and the post date as short month and day.
            Data.Website artWeb = db.Get(ritem.website_id).ToWebsite();
            Data.Genre artGen = db.Get(ritem.genre_id).ToGenre();
            if (artGen != null)
                ((Literal)e.Item.FindControl("articleGenre")).Text = artGen.display_name_headline;
            ((Literal)e.Item.FindControl("PillText")).Text = artWeb.display_name_headline + " - " + ritem.posted_date_.ToString("MMM d");
            ((Literal)e.Item.FindControl("Headline")).Text = ritem.link_headline.ToNonSpecialCharacters();
            string mediaType = "";
            Data.ArticleMediaType artMedTyp = db.Get(ritem.article_media_type).ToArticleMediaType();
            // Gallery, Video and Audio map to icon spans; any other media type leaves the icon
            // empty.
            switch (artMedTyp.display_name_headline)
            {
                case "Gallery":
                    mediaType = @"<span class=""icon-camera""></span>";
                    break;
                case "Video":
                    mediaType = @"<span class=""icon-play""></span>";
                    break;
                case "Audio":
                    mediaType = @"<span class=""icon-volume""></span>";
                    break;
            }
            ((Literal)e.Item.FindControl("isVideo")).Text = mediaType;
            // Every sixth item, starting with the first (index 0, 6, 12 and so on), uses the hero
            // image; the others go through the missing-thumbnail check.
            if (e.Item.ItemIndex % 6 == 0) // HeroLiteral1  ThumbnailLiteral1  
            {
                ((Literal)e.Item.FindControl("ThumbnailLiteral1")).Text = ritem.hero_image_url;
            }
            else
            {
                ((Literal)e.Item.FindControl("ThumbnailLiteral1")).Text = h.MissingThumbnailCheck(ritem);
            }
        }
        /// <summary>
        /// Puts a comma after every item but the last, using the recordCount set in OnInit before
        /// binding; with 4 records, items 1 to 3 get one.
        /// </summary>
        protected void ArticlesRepeater_ItemDataBoundJSON(object sender, RepeaterItemEventArgs e)
        {
            int counter = e.Item.ItemIndex + 1;
            if (counter != recordCount)
            {
                ((Literal)e.Item.FindControl("LiteralComma")).Text = ",";
            }
        }
        /// <summary>
        /// Builds the article URL with the helper's editorial URL method; OnInit uses it for JSON
        /// links and the standard handler for category tags.
        /// </summary>
        protected static string FormatEditorialLink(Data.ArticleListing a)
        {
            Helper listingHelper = new Helper();
            return listingHelper.GenerateEditorialFriendlyURL(a);
        }
        /// <summary>
        /// Wraps a non-empty byline in an author-name paragraph; a null or empty byline gives an
        /// empty string.
        /// </summary>
        public static string FormatByline(Data.ArticleListing a)
        {
            string divContenta = @"<p class='author-name'>{0}</p>";
            string divContent = "";
            bool isGuest = false;
            if (a.byline != null && a.byline != "")
            {
                divContent = divContenta.Plug(a.byline);
            }
            return divContent;
        }

        /// <summary>
        /// Returns the website's group settings from the cache, or loads them by
        /// website.settings_key. It reads the output cache and query cache values into locals that
        /// are not returned, and for network websites copies the schedule feed base URL onto the
        /// website record.
        /// </summary>
        protected List<GroupSetting> GetGroupSettings(string grpCacheKey)
        {
            List<Elsavel.GroupSetting> _groupsList = new List<Elsavel.GroupSetting>();
            int page_output_cache = 0;
            int page_output_cache_long = 0;
            int query_data_cache = 0;
            _groupsList = (List<Elsavel.GroupSetting>)cache.Get(grpCacheKey);
            if (_groupsList == null)
            {
                GroupSettings gs = new GroupSettings();
                _groupsList = gs.GetByGroup(website.settings_key);
                // A non-empty list is cached for Query_Data_Cache_In_Seconds, with 300 as the
                // ToInt fallback; an empty list is not cached and is loaded again on the next
                // call.
                if (_groupsList.Count > 0)
                {
                    // Keys are matched without regard to case by upper-casing both sides.
                    query_data_cache = _groupsList.FirstOrDefault(f => f.Key.ToUpper() == "Query_Data_Cache_In_Seconds".ToUpper()).Value.ToInt(300);
                    cache.Set(grpCacheKey, _groupsList, DateTime.UtcNow.AddSeconds(query_data_cache));
                }
            }
            GroupSetting gcl = null;
            GroupSetting gcllong = null;
            if (_groupsList.Count > 0)
            {
                gcl = _groupsList.FirstOrDefault(f => f.Key.ToUpper() == "Page_Output_Cache_In_Seconds".ToUpper());
                page_output_cache = gcl.Value.ToInt(300);
                gcllong = _groupsList.FirstOrDefault(f => f.Key.ToUpper() == "Long_Page_Output_Cache_In_Seconds".ToUpper());
                query_data_cache = _groupsList.FirstOrDefault(f => f.Key.ToUpper() == "Query_Data_Cache_In_Seconds".ToUpper()).Value.ToInt(300);
                page_output_cache_long = gcllong.Value.ToInt(300);
                // For network websites, schedule_feed_baseURL is copied onto the website object,
                // with null stored as an empty string.
                if (website.website_type.ToLowerInvariant() == "network")
                {
                    string scheduleRSSfeed = _groupsList.FirstOrDefault(f => f.Key.ToUpper() == "schedule_feed_baseURL".ToUpper()).Value.ToString();
                    website.schedule_rssfeed_url = scheduleRSSfeed == null ? "" : scheduleRSSfeed;
                }

            }
            return _groupsList;
        }
    }
}
