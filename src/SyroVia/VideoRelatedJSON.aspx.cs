/*
 * Answers a request for related videos with a JSON document written into the RelatedVideoJSON
 * literal. OnLoad reads the query string, loads the website record through the same cache key
 * format as the AMP master page and, for magazine and network sites, picks videos either for a
 * show (optionally one season) or, without a show id, by subgenre topic, then subgenre, then
 * genre. Video lists are cached per query, take and page. Each video then gets a category label
 * and listing page, a URL and a hand-assembled JSON object. An exception is logged and answered
 * with an HTML comment.
 */
using Newtonsoft.Json;
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Web.Http.Results;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;
using static SyroVia.Web.ListingPageController;
using System.Security.Principal;

namespace SyroVia
{
    public class VideoRelatedJSON : System.Web.UI.Page
    {
        protected string PageTitle;
        protected int listingID;
        protected int start;
        /// <summary>
        /// take and page come from the query string with 99 and 1 passed as the ToInt defaults;
        /// both go to the stored procedures and into every video-list cache key.
        /// </summary>
        protected int take;
        protected int page;
        /// <summary>
        /// Holds the key of the last video lookup tried in this request.
        /// </summary>
        public string cacheKeyVideos;
        public int websiteID;
        public int newTake;
        public int newPage;
        /// <summary>
        /// Stays null unless a lookup runs: on postbacks and for site types other than magazine and
        /// network it is never assigned.
        /// </summary>
        public List<Video> VideoListingData { get; set; }
        public Elsavel.ICache cache;
        public Elsavel.ILog log;

        /// <summary>
        /// Set only when showid is present; the URL builder reads its FriendlyUrl, Title and
        /// Is_Online_Exclusive.
        /// </summary>
        public Elsavel.Data.Show show { get; set; }
        public Elsavel.Data.SubGenre subGenreItem;
        public Elsavel.Data.SubGenreTopic subGenreTopic;

        public string WebsiteType { get; set; }

        public Elsavel.Data.Website website { get; set; }

        #region Controls
        /// <summary>
        /// Receives the whole response body: the JSON document or a plain message.
        /// </summary>
        protected System.Web.UI.WebControls.Literal RelatedVideoJSON;
        #endregion
        protected override void OnLoad(EventArgs e)
        {
            try
            {
               
                // Created first so the catch block has a logger for anything that fails later in
                // the method.
                log = LogFactory.Create();


            // Called inside the try, so exceptions from Load handlers are also caught and logged
            // here.
            base.OnLoad(e);
            Helper helper = new Helper();

            //parameters needed take, page, videoId
            string format = Request.QueryString["format"].ToStringOrNull();
            string myGenreList = Request.QueryString["gID"].ToStringOrNull();
            string mySubGenreList = Request.QueryString["sgID"].ToStringOrNull();
                string mySubGenreTopicList = Request.QueryString["sgtID"].ToStringOrNull();
            // When showid yields null, the genre-based path is used instead of the show path.
            int? myAppId = Request.QueryString["showid"].ToNullableInt();
            string myAppTypeId = Request.QueryString["season"].ToStringOrNull();
            // websiteid selects the website record and is part of the website key and every
            // video-list key.
            websiteID = Request.QueryString["websiteid"].ToInt(0);
            take = Request.QueryString["take"].ToInt(99);
                page = Request.QueryString["page"].ToInt(1);

                string videoID = Request.QueryString["videoid"].ToStringOrNull();

            // A format other than exactly "json" only sets this message; the lookups still run,
            // the JSON branch is skipped later, and if the video-list check fails the else branch
            // replaces this text.
            if (format != "json")
            {
                RelatedVideoJSON.Text = "Missing Format parameter set as json.";
            }

            Database database = new Database(null, null);
            cache = new AspNetCache();

            // Lookups run only on non-postback requests; on a postback VideoListingData is never
            // assigned.
            if (!IsPostBack)
            {
                string websiteKey = String.Format("api/website/full/{0}", websiteID);
                // Shares the master page's key format, but entries stored from here get an
                // absolute expiry of 14000 seconds rather than 300.
                website = (Website)cache.Get(websiteKey);

                if (website == null)
                {
                        SyroVia.Web.WebsiteController webctl = new SyroVia.Web.WebsiteController();

                        // Only the first record from GetFull is used; an empty list throws and is
                        // caught at the end of the method.
                        website = webctl.GetFull(websiteID)[0];
                    cache.Set(websiteKey, website, DateTime.UtcNow.AddSeconds(14000)); //4 hours		
                }

                // The type is compared in lower case; any other website type runs no video lookup,
                // so VideoListingData stays null.
                if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "network")
                {
                    if (myAppId.HasValue)
                    {

                        string showKey = "show_" + myAppId;
                        // The show is looked up under "show_" plus the id, e.g. "show_42", and
                        // otherwise fetched by id for this website.
                        show = (Show)cache.Get(showKey);

                        if (show == null)
                        {
                            SyroVia.Web.ShowsController showsController = new SyroVia.Web.ShowsController();

                            show = showsController.GetByID(((int?)myAppId).ToInt(0), websiteID);
                        }

                        // Takes the whole-show path when season is missing, empty or converts
                        // below zero and the show is not an online exclusive. Season "2" or
                        // Is_Online_Exclusive 1 goes to the season branch, which fetches only on
                        // magazine sites, so a network site with a season gets no videos.
                        if (((myAppTypeId == null || myAppTypeId == "") || myAppTypeId.ToInt(0) < 0) && show.Is_Online_Exclusive == 0)
                        {
                            // This cache key includes take and page, so each paging request is
                            // cached separately.
                            cacheKeyVideos = "RelatedVideos_" + myAppId + "_" + take + "_" + page + "_" + websiteID.ToString();
                            VideoListingData = (List<Video>)cache.Get(cacheKeyVideos);
                            // A cached empty list counts as a miss, so an empty result is queried
                            // again on the next request.
                            if (VideoListingData == null || VideoListingData.Count == 0)
                            {
                                VideoListingData = database.Sproc("get_video_related_to_show")
                                    .Parameter("@showid", myAppId)
                                    .Parameter("@take", take)
                                    .Parameter("@page", page)
                                    .GetTable().ToVideosPremiumFilter();
                                //Related Videos
                                if (VideoListingData == null || VideoListingData.Count < 1)
                                    VideoListingData = database.GetRelated(Video.Category, ((int?)myAppId).ToInt(0), 6).ToVideos();

                                // A null result is not cached; the entry expires 7000 seconds
                                // after now.
                                if (VideoListingData != null)
                                    cache.Set(cacheKeyVideos, VideoListingData, DateTime.UtcNow.AddSeconds(7000));//2 hours
                            }
                        }
                        else
                        {
                            //we are doing ooe

                            if (website.website_type.ToLowerInvariant() == "magazine")
                            {
                                // Adds the season to the key; showid 42, season 2, website 5, take
                                // 10 and page 1 give "RelatedOEVideos_42_2_5_10_1".
                                cacheKeyVideos = "RelatedOEVideos_" + myAppId + "_" + myAppTypeId + "_" + websiteID.ToString() + "_" + take + "_" + page;
                                VideoListingData = (List<Video>)cache.Get(cacheKeyVideos);
                                if (VideoListingData == null || VideoListingData.Count == 0)
                                {
                                    // Same procedure as the whole-show path plus @season, passed
                                    // as the raw query-string text.
                                    VideoListingData = database.Sproc("get_video_related_to_show")
                                    .Parameter("@showid", myAppId)
                                    .Parameter("@take", take)
                                    .Parameter("@page", page)
                                    .Parameter("@season", myAppTypeId)
                                    .GetTable().ToVideosPremiumFilter();
                                    if (VideoListingData != null)
                                        cache.Set(cacheKeyVideos, VideoListingData, DateTime.UtcNow.AddSeconds(7000));//2 hours
                                }
                            }
                        }
                    }
                    else
                    {
                        //no show id from the page
                        if (VideoListingData == null || VideoListingData.Count == 0)
                        {

                            var dt = new DataTable();
                                int RowCnt = 0;
                            // The three blocks form a fallback chain: the topic query runs when
                            // sgtID is given, the subgenre query when sgID is given and nothing
                            // was found, and the genre query when gID is given and the list is
                            // still null or empty. With sgID and gID but no sgtID, the subgenre
                            // query is tried first.
                            if (mySubGenreTopicList != null && mySubGenreTopicList != "")
                            {
                                //grab genre and subgenre and subgenretopic


                                cacheKeyVideos = "RelatedOEVideos_" + myGenreList + "_" + mySubGenreList + "_"+ mySubGenreTopicList + "_" + take + "_" + page + "_" + websiteID.ToString();
                                VideoListingData = (List<Video>)cache.Get(cacheKeyVideos);
                                // Here only a null cache result triggers the query, so a cached
                                // empty list is kept and the chain moves on to the subgenre key.
                                if (VideoListingData == null)
                                {
                                    // The ID lists are passed as raw query-string text, results
                                    // are ordered by Publish_Date_Desc, no video is filtered out,
                                    // and the lowercase site type is sent along.
                                    dt = database.Sproc("get_videos_by_genre_subgenre_subgenretopic_orderby_pagination_fix")
                                    .Parameter("@genreList", myGenreList)
                                    .Parameter("@subgenreList", mySubGenreList)
                                    .Parameter("@subgenretopicList", mySubGenreTopicList)
                                    .Parameter("@take", take)
                                    .Parameter("@page", page)
                                    .Parameter("@orderby", "Publish_Date_Desc")
                                    .Parameter("@filterOutVideo", "")
                                    .Parameter("@websiteType", website.website_type.ToLowerInvariant())
                                    .GetTable();
                                        if (dt.Rows != null && dt.Rows.Count > 0)
                                            RowCnt = RowCnt + dt.Rows[0]["TotalRowCount"].ToInt(0);

                                        VideoListingData = dt.ToVideos();
                                    if (VideoListingData != null)
                                        cache.Set(cacheKeyVideos, VideoListingData, DateTime.UtcNow.AddSeconds(7000));//2 hours		
                                }
                            }
                            if (mySubGenreList != null && mySubGenreList != "" && (VideoListingData == null || VideoListingData.Count == 0))
                            {
                                //grab genre and subgenre
                                cacheKeyVideos = "RelatedOEVideos_" + myGenreList + "_" + mySubGenreList + "_" + take + "_" + page + "_" + websiteID.ToString();
                                VideoListingData = (List<Video>)cache.Get(cacheKeyVideos);
                                if (VideoListingData == null)
                                {
                                    dt = database.Sproc("[get_videos_by_genre_subgenre_orderby_pagination_fix]")
                                    .Parameter("@genreList", myGenreList)
                                    .Parameter("@subgenreList", mySubGenreList)
                                    .Parameter("@take", take)
                                    .Parameter("@page", page)
                                    .Parameter("@orderby", "Publish_Date_Desc")
                                    .Parameter("@filterOutVideo", "")
                                    .Parameter("@websiteType", website.website_type.ToLowerInvariant())
                                    .GetTable();
                                        if (dt.Rows != null && dt.Rows.Count > 0)
                                            RowCnt = RowCnt + dt.Rows[0]["TotalRowCount"].ToInt(0);

                                        VideoListingData = dt.ToVideos();
                                    if (VideoListingData != null)
                                        cache.Set(cacheKeyVideos, VideoListingData, DateTime.UtcNow.AddSeconds(7000));//2 hours		
                                }
                            }
                            if (myGenreList != null && myGenreList != "" && (VideoListingData == null || VideoListingData.Count == 0))
                            {
                                //grab just genre
                                cacheKeyVideos = "RelatedOEVideos_" + myGenreList + "_" + take + "_" + page + "_" + websiteID.ToString();
                                VideoListingData = (List<Video>)cache.Get(cacheKeyVideos);
                                if (VideoListingData == null)
                                {
                                    dt = database.Sproc("get_videos_by_genre_orderby_pagination_fix")
                                    .Parameter("@genreList", myGenreList)
                                    .Parameter("@take", take)
                                    .Parameter("@page", page)
                                    .Parameter("@orderby", "Publish_Date_Desc")
                                    .Parameter("@filterOutVideo", "")
                                    .Parameter("@websiteType", website.website_type.ToLowerInvariant())
                                    .GetTable();
                                        if (dt.Rows != null && dt.Rows.Count > 0)
                                            RowCnt = RowCnt + dt.Rows[0]["TotalRowCount"].ToInt(0);

                                        VideoListingData = dt.ToVideos();
                                    if (VideoListingData != null)
                                        cache.Set(cacheKeyVideos, VideoListingData, DateTime.UtcNow.AddSeconds(7000));//2 hours		
                                }
                            }
                        }
                    }
                }
                }
            // Output is built only when Safe().Any() finds a video; otherwise the else branch
            // writes the no-videos message.
            if (VideoListingData.Safe().Any())
            {
                VideoPlayer vplayer = new VideoPlayer();
                vplayer = website.vod_video_player;

                // The check is case-sensitive, so format=JSON leaves the earlier missing-format
                // message in place.
                if (format == "json")
                {
                    string objStr = "";
                    string objStrStart = @"
                                   {
                                    ""items"":[";
                    string objItemStart = @"{";

                    // The placeholders run out of field order: {4} is the 1-based rank, {9} the
                    // episode, {11} the season, {12} the active flag and {13} the related article
                    // id. Every value is written as a JSON string, numbers included.
                    string jsonVideoTemplate = @"""video-id"":""{0}"",
                            ""article-id"":""{13}"",
                            ""url"":""{1}"",
                            ""rank"":""{4}"",
                            ""thumbnail"":""{2}"",
                            ""title"":""{3}"",
                            ""site_name"":""{5}"",
                            ""author"":""{6}"",
                            ""teaser"":""{7}"",
                            ""category"":""{8}"",
                            ""season"":""{11}"",
                            ""episode"":""{9}"",
                            ""active"":""{12}"",
                            ""published_date"":""{10}""
                                            ";

                    string objItemEnd = @"}";

                    string jsonVideoTemplateEnd = @"
                                    ] }";

                    objStr = objStr + objStrStart;

                    // vCat is declared outside the loop and cleared for each video.
                    string vCat = "";

                    int vcnt = VideoListingData.Count();
                    // vp is the 1-based position used as rank and to drop the comma after the last
                    // item; with three videos, items 1 and 2 get a trailing comma and item 3 does
                    // not.
                    int vp = 1;
                    // lp is also cleared for each video. The category lookups set it to the
                    // listing page of the first matching topic, subgenre or genre.
                    ListingPage lp = new ListingPage();
                    SyroVia.Web.ListingPageController listingPageController = new SyroVia.Web.ListingPageController();
                    foreach (Video v in VideoListingData)
                    {
                        // Written as "0" when the video has no related article.
                        string myRelatedArticleId= "0";
                        vCat = "";
                        lp = null;
                        if (v.related_article != null)
                            myRelatedArticleId = v.related_article.id.ToString();
                        // The label comes from the first subgenre topic when that topic has a
                        // listing page, otherwise from the first subgenre with a listing page,
                        // and, only when the video has no subgenres, from its genre when it has
                        // exactly one. Only the first topic and the first subgenre are checked, so
                        // a video whose first subgenre has no listing page gets an empty label and
                        // a null lp.
                        v.subgenretopic_list = database.GetRelatedItemsWithWebsiteCache(SubGenreTopic.Category, v.id, websiteID, DateTime.UtcNow.AddSeconds(14000)).ToSubGenreTopics();    //4 hours
                            if (v.subgenretopic_list != null && v.subgenretopic_list.Count > 0)
                        {
                            lp = database.GetRelatedCached(ListingPage.Category, v.subgenretopic_list[0].id, DateTime.UtcNow.AddSeconds(14000)).ToListingPage(); //4 hours

                            if (lp != null)
                                vCat = v.subgenretopic_list[0].display_name_headline;
                            else
                            {
                                v.subgenre_list = database.GetRelatedItemsWithWebsiteCache(SubGenre.Category, v.id, websiteID, DateTime.UtcNow.AddSeconds(14000)).ToSubGenres(); //4 hours

                                        // Both branches, more than one subgenre or exactly one,
                                        // look up the listing page of the first subgenre.
                                        if (v.subgenre_list.Count > 1)
                                {
                                    lp = database.GetRelatedCached(ListingPage.Category, v.subgenre_list[0].id, DateTime.UtcNow.AddSeconds(14000)).ToListingPage(); //4 hours

                                            if (lp != null) vCat = v.subgenre_list[0].display_name_headline;
                                }
                                else if (v.subgenre_list.Count == 1)
                                {
                                    lp = database.GetRelatedCached(ListingPage.Category, v.subgenre_list[0].id, DateTime.UtcNow.AddSeconds(14000)).ToListingPage(); //4 hours

                                            if (lp != null) vCat = v.subgenre_list[0].display_name_headline;
                                }
                                else
                                {   //grab genre
                                    v.genre_list = database.GetRelatedCached(Genre.Category, v.id, DateTime.UtcNow.AddSeconds(14000)).ToGenres();  //4 hours
                                    // With zero or several genres the label stays empty and lp
                                    // remains null.
                                    if (v.genre_list.Count == 1)
                                    {
                                        lp = database.GetRelatedCached(ListingPage.Category, v.genre_list[0].id, DateTime.UtcNow.AddSeconds(14000)).ToListingPage(); // 4 hours
                                        if (lp != null) vCat = v.genre_list[0].display_name_headline;
                                    }
                                    else
                                        vCat = "";
                                }
                            }
                        }
                        else
                        {
                            // Without topics, the subgenre list still uses the website-scoped
                            // lookup, but the listing page and genre lookups use GetRelated with
                            // no time argument, and genres are looked up without the website id.
                            v.subgenre_list = database.GetRelatedItemsWithWebsiteCache(SubGenre.Category, v.id, websiteID, DateTime.UtcNow.AddSeconds(14000)).ToSubGenres();  //4 hours  
                                        if (v.subgenre_list.Count > 0)
                            {
                                lp = database.GetRelated(ListingPage.Category, v.subgenre_list[0].id).ToListingPage();
                                if (lp != null) vCat = v.subgenre_list[0].display_name_headline;
                            }
                            else
                            {
                                v.genre_list = database.GetRelated(Genre.Category, v.id).ToGenres();
                                if (v.genre_list.Count == 1)
                                {
                                    lp = database.GetRelated(ListingPage.Category, v.genre_list[0].id).ToListingPage();
                                    if (lp != null) vCat = v.genre_list[0].display_name_headline;
                                }
                                else
                                    vCat = "";
                            }
                        }

                                string vBreak = "";
                                string url = "";

                                // A show id takes precedence: the URL is built from the show and
                                // the video, and lp matters only when there is no show id. With
                                // neither, url is written as "".
                                if (myAppId.HasValue)
                                {
                                    // Online-exclusive shows use the /onlineexclusive/ prefix; the
                                    // rest of the path has the same shape as the /show/ form.
                                    if (show.Is_Online_Exclusive == 1)
                                    {
                                        string urlAppName = helper.CleanUpFriendlyURL(show.FriendlyUrl, show.Title);
                                        string urlAppInstanceName = helper.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline);
                                        url = String.Format(
                                            "/onlineexclusive/{0}/videos/{1}/{2}/{3}", urlAppName, myAppId, urlAppInstanceName, v.id);
                                    }
                                    else
                                    {
                                        string urlAppName = helper.CleanUpFriendlyURL(show.FriendlyUrl, show.Title);
                                        string urlAppInstanceName = helper.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline);
                                        // /show/american-cowboy/videos/3/searching-for-the-elusive-west-video/8138
                                        url = String.Format(
                                            "/show/{0}/videos/{1}/{2}/{3}", urlAppName, myAppId, urlAppInstanceName, v.id);
                                    }
                                }
                                else if (lp != null)
                                {
                                    // videodetail/video-title/listingid/videoid
                                    url = String.Format(
                                        "/videodetail/{0}/{1}/{2}", helper.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline), lp.id, v.id);
                                }

                                string app = "";
                                string appTypeId = "";
                                int sNum = v.season_number;
                                int eNum = v.episode_number;
                                // Season and episode are filled only when the season is 0 or both
                                // are positive: season 0 with episode 0 gives "0" and "0", season
                                // 3 episode 5 gives "3" and "5", while season 3 episode 0 or a
                                // negative season leaves both empty.
                                if (sNum == 0 || (sNum == 0 && eNum > 0) || (sNum > 0 && eNum > 0))
                                {
                                    app = sNum.ToString();
                                    appTypeId = eNum.ToString();
                                }

                                if (vcnt != vp)
                                {
                                    vBreak = @",";
                                }
                                // A null or empty thumbnail falls back to the hero image URL,
                                // written onto the video object itself.
                                if (v.thumbnail_image_url != null)
                                {
                                    if (v.thumbnail_image_url.Length == 0)
                                    {
                                        v.thumbnail_image_url = v.hero_image_url;
                                    }
                                }
                                else
                                {
                                    v.thumbnail_image_url = v.hero_image_url;
                                }

                                var mainVideo = "0";
                                // Compared as text, so only a video whose id matches the videoid
                                // parameter is flagged "1"; the others get "0".
                                if (videoID != null && v.id.ToString() == videoID)
                                    mainVideo = "1";
                        // Each item is wrapped in braces; in the template filled between them, id,
                        // rank, season, episode, publish date and article id go in unescaped as
                        // their default text.
                        objStr = objStr + objItemStart;


                                // Text values are HTML-encoded, and every string value is
                                // JSON-escaped. The author is always "". The teaser has CRLFs
                                // and double spaces collapsed, and a null teaser is written as empty.
                                objStr = objStr + String.Format(jsonVideoTemplate,
                                    v.id,
                                    HttpUtility.JavaScriptStringEncode(url),
                                    HttpUtility.JavaScriptStringEncode(v.thumbnail_image_url),
                                    HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(v.link_headline)),
                                    vp,
                                    HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(website.display_name_headline)),
                                    "",
                                    HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode((v.teaser ?? "").Replace("\r\n", " ").Replace("  ", " "))),
                                    HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(vCat)),
                                    appTypeId,
                                    v.startpublishdate,
                                    app,
                                    mainVideo,
                                    myRelatedArticleId);
                        objStr = objStr + objItemEnd;

                        objStr = objStr + vBreak;
                        vp = vp + 1;
                    }
                    objStr = objStr + jsonVideoTemplateEnd;

                    // The document is assembled without a serializer, so whether it parses as JSON
                    // rests on the escaping applied to each value.
                    RelatedVideoJSON.Text = objStr;
                }
            }
            else
            {
                // The request's absolute URI is HTML-encoded before it goes into the message.
                RelatedVideoJSON.Text = "No Videos returned in json call: {0}".Plug(HttpUtility.HtmlEncode(Request.Url.AbsoluteUri));
            }
            }
            catch (Exception ex)
            {
                // The query string and exception message are logged; the literal is not reset, so
                // it may still hold the missing-format message.
                log.Exception(ex, Request.QueryString + " " + ex.Message);
                // The HTML comment echoes the HTML-encoded query string and is written straight to
                // the response, ahead of the page's rendered output.
                Response.Write("<!-- See more caused an error path {0}-->".Plug(HttpUtility.HtmlEncode(Request.QueryString.ToString())));
            }
        }

    }
}
