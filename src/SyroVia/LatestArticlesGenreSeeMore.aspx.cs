/*
 * Serves one "see more" page of article listings, either as repeater HTML or as a JSON document
 * built by hand, depending on the format query parameter. OnLoad reads paging and filter values
 * from the query string and loads the website and the articles through an in-memory cache. On a
 * cache miss it falls back to the website controller, the listing page controller or
 * ArticleListingService. With no listing id the articles are the latest ones. Otherwise they come
 * from the listing page's own set or, for genre-bearing listings of other types, from a genre
 * query. The repeater item handlers then add per-row site, genre, media icon, thumbnail and
 * end-marker text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.IO;
using System.Data.SqlClient;
using Elsavel;
using Elsavel.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SyroVia.Web;

namespace SyroVia
{
    public partial class LatestArticlesGenreSeeMore : System.Web.UI.Page
    {
        public int take;
        public int page;
        public int websiteID;
        public int newTake;
        public int newPage;
        public int genreid;
        /// <summary>
        /// This offset is passed to the listing page controller and is part of both cache keys. The
        /// end marker in the repeater handler uses only page and take.
        /// </summary>
        protected int start;
        public ICache cache;
        public ILog log;
        public Database db = new Database(null, null);
        public Helper helper = new Helper();

        protected HtmlGenericControl addiv;
        protected Repeater ArticleListingRepeater_Portal;
        protected Literal SeeMoreJSON;

        public List<ArticleListing> ArticleListingData { get; set; }
        public string span_two_or_three;
        public string openTag { get; set; }
        public string closedTag { get; set; }
        public string WebsiteType { get; set; }
        public string GAEventLocation;
        protected int listingID { get; set; }
        public ListingPage listingPage { get; set; }
        public string ListingTitle { get; set; }
        public string extra_content_css { get; set; }
        protected int filterGenre { get; set; }
        protected List<string> adLabels { get; set; }
        public Website website { get; set; }
        protected PortalHomePage PortalHomePage { get; set; }
        public int recordCount = 0;
        public string format { get; set; }

        /// <summary>
        /// Any exception in loading or rendering is caught at the end of this method, logged
        /// together with the query string, and written out as an HTML comment.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                log = LogFactory.Create();
                base.OnLoad(e);

                span_two_or_three = " span-three";

                // Convert.ToInt32 turns a missing websiteid into 0. A non-numeric value throws and
                // ends up in the catch block.
                websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);

                listingID = Request.QueryString["listing-id"].ToInt(0);
                take = Request.QueryString["take"].ToInt(7);
                page = Request.QueryString["page"].ToInt(1);
                start = Request.QueryString["start"].ToInt(0);
                genreid = Request.QueryString["genreid"].ToInt(0);

                // Any value other than exactly "json", including a missing one, becomes "html", so
                // later code sees only these two values.
                format = Request.QueryString["format"].ToStringOrNull();
                if (format == null)
                {
                    format = "html";
                }
                else
                {
                    if (format != "json")
                    {
                        //default to html because unknown format given
                        format = "html";
                    }
                }

                var cacheKey = "LatestGenreArticlesSeeMore";

                cache = new AspNetCache();

                // On a postback none of the loading below runs, ArticleListingData stays null, and
                // the page renders no records.
                if (!IsPostBack)
                {
                    var websiteKey = string.Format("api/website/full/{0}", websiteID);

                    // The website is cached for 14000 seconds under a per-website key. On a miss,
                    // the first element returned by GetFull is used.
                    website = (Website)cache.Get(websiteKey);
                    if (website == null)
                    {
                        var wc = new SyroVia.Web.WebsiteController();
                        website = wc.GetFull(websiteID)[0];
                        cache.Set(websiteKey, website, DateTime.UtcNow.AddSeconds(14000));
                    }
                    //makethe cachekey depedn on the websiteid, listingid, page, start and take
                    cacheKey = cacheKey + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString() + "_"
                       + genreid;

                    ArticleListingData = (List<ArticleListing>)cache.Get(cacheKey);
                    // An empty cached list counts as a miss and is fetched again. Only non-empty
                    // results are stored, for 14400 seconds.
                    if (ArticleListingData == null || ArticleListingData.Count == 0)
                    {
                        // With no listing id, portal websites get the latest articles across all
                        // sites, and other websites get the latest articles for this website only.
                        if (listingID == 0)
                        {
                            span_two_or_three =  " span-two";
                            var als = new ArticleListingService();
                            var data = new List<ArticleListing>(); ;
                            if (website.website_type.ToLowerInvariant() == "portal")
                                data = als.GetByLatestAll(take, page, 0);
                            else
                                data = als.GetByWebiteLatest(websiteID, take, page, 0, 0);
                            if (data.Safe().Any())
                            {
                                ArticleListingData = data;
                                cache.Set(cacheKey, ArticleListingData, DateTime.UtcNow.AddSeconds(14400));
                            }

                        }
                        else
                        {
                            // This key includes start, so listings fetched with different start
                            // values are cached separately for 300 seconds. It ends in "/genres" so
                            // that it differs from EditorialSeeMore's key, whose entry has no genres.
                            var listingCacheKey = "api/listingpage/full/" + websiteID.ToString() + "/"
                                          + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString() + "/" + start.ToString() + "/genres";

                            // On a miss, the listing page is fetched, its genre list is replaced
                            // only when the related-genre lookup returns non-null, and the page is
                            // cached for 300 seconds.
                            listingPage = (ListingPage)cache.Get(listingCacheKey);
                            if (listingPage == null)
                            {
                                var lc = new SyroVia.Web.ListingPageController();
                                listingPage = lc.GetArticleListingByListingIDSTartTake(listingID, page, take, start);
                                var genreList = db.GetRelatedCached(Genre.Category, listingID, DateTime.UtcNow.AddSeconds(14400), -1).ToGenres(); ;
                                if (genreList != null)
                                    listingPage.genre_list = genreList;
                                cache.Set(listingCacheKey, listingPage, DateTime.UtcNow.AddSeconds(300));
                            }
                            if (listingPage != null)
                            {

                                // With no genres, only these three listing types take their
                                // articles from listing_set. Any other type leaves
                                // ArticleListingData null, so no records are rendered.
                                if (listingPage.genre_list.Count == 0)
                                {
                                    if ((listingPage.listing_type == "ContentType" || listingPage.listing_type == "ContentTypeAndSubContentType"
                                        || listingPage.listing_type == "ContentypeAndRelatedContentTypes")
                                        && listingPage.listing_set.article_listing.Safe().Any())
                                    {
                                        ArticleListingData = listingPage.listing_set.article_listing;
                                        cache.Set(cacheKey, ArticleListingData, DateTime.UtcNow.AddSeconds(14400));
                                    }

                                }
                                else
                                {
                                    if (listingPage != null)
                                    {
                                        // With genres, a fourth type, RelatedStateAndContentType,
                                        // also uses listing_set. Every other type goes through the
                                        // genre query below.
                                        if ((listingPage.listing_type == "ContentType" || listingPage.listing_type == "ContentTypeAndSubContentType"
                                             || listingPage.listing_type == "ContentypeAndRelatedContentTypes" || listingPage.listing_type == "RelatedStateAndContentType")
                                             && listingPage.listing_set.article_listing.Safe().Any())
                                        {
                                            ArticleListingData = listingPage.listing_set.article_listing;
                                            cache.Set(cacheKey, ArticleListingData, DateTime.UtcNow.AddSeconds(14400));

                                        }
                                        else
                                        {
                                            // Genre results use a longer key that repeats the
                                            // genre, so the example key becomes "..._7_5_5". They
                                            // are cached for 7200 seconds.
                                            cacheKey = (cacheKey + "_" + genreid);

                                            var filterArticles = new List<ArticleListing>();

                                            filterArticles = (List<ArticleListing>)cache.Get(cacheKey);

                                            if (filterArticles != null && filterArticles.Count > 0)
                                            {
                                                ArticleListingData = filterArticles;
                                            }
                                            else
                                            {
                                                var als = new ArticleListingService();
                                                ArticleListingData = als.GetByGenre(listingPage.id, listingPage.genre_list[0].id /*don not change to the variable genreid because the user may click another genre in the pill box*/
                                                    , listingPage.website, take, page, 0);
                                                cache.Set(cacheKey, ArticleListingData, DateTime.UtcNow.AddSeconds(7200));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Defaults to "not-set" when empty.
                if (String.IsNullOrEmpty(GAEventLocation))
                {
                    GAEventLocation = "not-set";
                }

                if (ArticleListingData.Safe().Any())
                {
                    // recordCount is set before binding because ArticlesRepeater_ItemDataBoundJSON
                    // compares item positions against it.
                    recordCount = ArticleListingData.Count();

                    if (format == "html")
                    {
                        ArticleListingRepeater_Portal.DataSource = ArticleListingData;
                        ArticleListingRepeater_Portal.DataBind();
                        ArticleListingRepeater_Portal.Visible = true;
                    }
                    else if (format == "json")
                    {
                        var htmlJSON = "";
                        // In JSON mode the repeater and the ad div are hidden, and all output goes
                        // into SeeMoreJSON.
                        ArticleListingRepeater_Portal.Visible = false;
                        addiv.Visible = false;
                        var prefix = @"
                                   {
                                    ""items"":[";
                        var itemStart = @"{";
                        // Placeholders are {0} friendly URL, {1} 1-based rank written as an
                        // unquoted number, {2} thumbnail, {3} encoded title, {4} article id, {5}
                        // site display name and {6} byline.
                        var itemTemplate = @"  ""article-id"":""{4}"",
                                            ""url"":""{0}"",
                                            ""rank"":{1},
                                            ""thumbnail"":""{2}"",
                                            ""title"":""{3}"",
""site_name"":""{5}"",
""author"":""{6}""
                                            ";
                        var itemEnd = @"}";
                        var end = @"
                                    ] }";
                        htmlJSON = htmlJSON + prefix;
                        var i = ArticleListingData.Count();
                        var j = 1;
                        foreach (var v in ArticleListingData)
                        {

                            string endcharacter = "";
                            Helper h = new Helper();
                            var friendlyURL = h.GenerateEditorialFriendlyURL(v);
                            // A comma follows every item except the last one. With 3 items, j
                            // values 1 and 2 get a comma and 3 does not.
                            if (j != i)
                            {
                                endcharacter = @",";
                            }
                            // Uses the hero image when the large thumbnail is null or empty.
                            string thumbnail = v.large_thumbnail_image_url;
                            if (v.large_thumbnail_image_url != null)
                            {
                                if (v.large_thumbnail_image_url.Length == 0)
                                {
                                    thumbnail = v.hero_image_url;
                                }
                            }
                            else
                            {
                                thumbnail = v.hero_image_url;
                            }
                            htmlJSON = htmlJSON + itemStart;
                            // Only the title is passed through JavaScriptStringEncode, after
                            // special characters are removed.
                            htmlJSON = htmlJSON + itemTemplate.Plug(friendlyURL, j.ToString()
                                , thumbnail, HttpUtility.JavaScriptStringEncode(v.link_headline.ToNonSpecialCharacters()), v.id.ToString(), website.display_name_headline, v.byline);
                            htmlJSON = htmlJSON + itemEnd;
                            htmlJSON = htmlJSON + endcharacter;
                            j++;
                        }
                        htmlJSON = htmlJSON + end;

                        SeeMoreJSON.Text = htmlJSON;
                    }

                }
                else
                {
                    recordCount = 0;
                    ArticleListingRepeater_Portal.Visible = false;
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, Request.QueryString + " " + ex.Message);
                // The query string is HTML-encoded before it goes into the response comment.
                Response.Write("<!-- See more caused an error path {0}-->".Plug(HttpUtility.HtmlEncode(Request.QueryString.ToString())));
            }
        }

        /// <summary>
        /// Each row costs three db.Get calls: website, genre and media type. PillText shows the
        /// site name and the posted date as "MMM d", for example "Site - Mar 5".
        /// </summary>
        protected void ArticleListingRepeater_Portal_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {

            var dataRow = (ArticleListing)e.Item.DataItem;

            var websiteData = db.Get(dataRow.website_id).ToWebsite();
            var genreData = db.Get(dataRow.genre_id).ToGenre();


            ((Literal)e.Item.FindControl("PillText")).Text = websiteData.display_name_headline + " - " + dataRow.posted_date_.ToString("MMM d");
            ((Literal)e.Item.FindControl("articleGenre")).Text = genreData.display_name_headline;

            ((Literal)e.Item.FindControl("Headline")).Text = dataRow.link_headline.ToNonSpecialCharacters();

            var mediaIcon = "";
            ArticleMediaType artMediaType = db.Get(dataRow.article_media_type).ToArticleMediaType();
            // Gallery, Video and Audio map to icon spans. Any other media type name leaves the
            // icon empty.
            switch (artMediaType.display_name_headline)
            {
                case "Gallery":
                    mediaIcon = "<span class=\"icon-camera\"></span>";
                    break;
                case "Video":
                    mediaIcon = "<span class=\"icon-play\"></span>";
                    break;
                case "Audio":
                    mediaIcon = "<span class=\"icon-volume\"></span>";
                    break;
            }
            ((Literal)e.Item.FindControl("isVideo")).Text = mediaIcon;

            // Items at indexes 0, 6, 12 and so on use the hero image directly. All others go
            // through MissingThumbnailCheck.
            if (e.Item.ItemIndex % 6 == 0)
            {
                ((Literal)e.Item.FindControl("ThumbnailLiteral1")).Text = dataRow.hero_image_url;
            }
            else
            {
                ((Literal)e.Item.FindControl("ThumbnailLiteral1")).Text = helper.MissingThumbnailCheck(dataRow);
            }

            // Computes the item's absolute position across pages. For example, page 3, take 7,
            // index 2 gives 14 + 2 + 1 = 17. The endrequest id is emitted only when this equals
            // total_row_count.
            var currentPageLastRow = (page - 1) * this.take;

            var itemCounter = currentPageLastRow + e.Item.ItemIndex + 1;

            if (itemCounter == dataRow.total_row_count)
            {
                ((Literal)e.Item.FindControl("endrequest")).Text = " id=\"endrequest\"";
            }

        }
        /// <summary>
        /// Adds a comma literal after every item except the one whose 1-based position equals
        /// recordCount.
        /// </summary>
        protected void ArticlesRepeater_ItemDataBoundJSON(object sender, RepeaterItemEventArgs e)
        {
            int itemCounter = e.Item.ItemIndex + 1;
            if (itemCounter !=  recordCount)
            {
                ((Literal)e.Item.FindControl("LiteralComma")).Text = ",";
            }
        }
        /// <summary>
        /// Creates a new Helper on each call and returns the same friendly URL that the JSON output
        /// uses.
        /// </summary>
        protected static string FormatEditorialLink(ArticleListing a)
        {
            var helper = new Helper();
            return helper.GenerateEditorialFriendlyURL(a);
        }
    }
}
