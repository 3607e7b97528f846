/*
 * Renders a single video's detail page from a numeric id taken from the route or the query string.
 * OnLoad resolves the id and loads the video row through getVideoByID, along with its related ad
 * tags, genres, subgenres, topics and menu items. It then fills the meta tags, the player control
 * and five repeaters. A token query string is built lazily through tokenQueryString and stored in
 * videoToken only when the video's no-flash MP4 URL contains the tokenized host string. Everything
 * after the id check runs inside one try block whose catch discards exceptions, so a failure
 * part-way keeps earlier assignments and leaves later controls in their markup state.
 */
using SyroVia.Controls;
using Newtonsoft.Json;
using Elsavel.Akamai.TokenAuth;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Net.Http;
using Elsavel.Data;
using SyroVia.Web;

namespace Elsavel
{
    public partial class video_detail : System.Web.UI.Page
    {

        protected string season_episode_html = "";

        protected int videoID { get; set; }
        public Video videoItem { get; set; }
        public Show showItem { get; set; }
        protected ITokenGenerator tokenGenerator;
        public string SubMenuName { get; set; }
        public string extra_content_css { get; set; }
        public MetaTags SiteMetaTags { get; set; }
        public int cacheSeconds { get; set; }
        /// <summary>
        /// Backing cache for tokenQueryString; null means no token has been generated yet for this
        /// page instance.
        /// </summary>
        private string _tokenQueryString = null;

        /// <summary>
        /// Generates the token on first read and returns the same string afterwards, so one page
        /// instance gets one token however often this is read. It needs tokenGenerator to be set
        /// first, and OnLoad sets it just before reading this.
        /// </summary>
        private string tokenQueryString
        {
            get
            {
                if (_tokenQueryString == null) _tokenQueryString = generateTokenQueryString();
                return _tokenQueryString;
            }
        }

        /// <summary>
        /// Prefixes the generated token with the hdnts query key, giving a string shaped like
        /// ?hdnts=&lt;token&gt; that can be appended to a media URL.
        /// </summary>
        private string generateTokenQueryString()
        {
            string token = tokenGenerator.GenerateToken();
            string queryString = "?hdnts=" + token;
            return queryString;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The route value takes precedence; the query string is consulted only when the route
            // yields 0.
            this.videoID =this.Page.RouteData.Values["id"].ToInt(0);
            if (this.videoID == 0)
                this.videoID = Convert.ToInt32(Request.QueryString["video-id"]);
            if (this.videoID == 0)
                 Response.Redirect("/default.aspx");

            try
            {
                this.videoItem = getVideoByID(this.videoID);
                
                // Only URLs containing the tokenized host string get a token. For any other video,
                // videoToken stays empty and tokenGenerator stays null, so tokenQueryString must
                // not be read on that path.
                if (videoItem.mp4_url_no_flash != null && videoItem.mp4_url_no_flash.Length > 0 && videoItem.mp4_url_no_flash.Contains("tokenized-video.cdn.example")) {
                    long seconds = 59;
                    
                    // The value held in seconds is passed to the TokenGenerator constructor, and
                    // the generator is created fresh for each request that needs a token.
                    tokenGenerator = new TokenGenerator(seconds);

                    videoToken = tokenQueryString;
                }

                // A cms_name of FAILED skips all meta, player and repeater setup, leaving those
                // controls as the markup declares them.
                if (videoItem.cms_name != "FAILED")
                {

                    SiteMetaTags = new MetaTags();
                    SiteMetaTags.Description = videoItem.meta_description;
                    SiteMetaTags.Title = videoItem.meta_page_title;
                    SiteMetaTags.StartPublishDate = videoItem.startpublishdate.ToString();
                    // The teaser is blanked when it equals the meta description, ignoring case, so
                    // the same text is not emitted twice; a null teaser or description compares
                    // as empty.
                    SiteMetaTags.Teaser = (videoItem.teaser ?? "").ToLowerInvariant() == (videoItem.meta_description ?? "").ToLowerInvariant() ? "" : videoItem.teaser;
                    WebsiteController websiteController = new WebsiteController();

                    Website[] websiteList = websiteController.Get(this.videoItem.website);
                    // Takes the first site returned for the video's website value. An empty array
                    // throws here, and the catch below then ends processing with the player still
                    // unset.
                    Website currentWebsite = websiteList[0];
                    ShowService showService = new ShowService();
                    Elsavel.Data.Show relatedShow = showService.GetShowByRelatedVideoId(videoItem.id);

                    Helper helper = new Helper();

                    string pageView = this.Page.AppRelativeVirtualPath;
                    // The player control receives the id, the loaded video, the site's beacon
                    // setting and this page's app-relative path. Video ads are passed as an empty
                    // string.
                    VideoPlayerJSControl.videoId = videoID;
                    VideoPlayerJSControl.videoToPlay = videoItem;
                    VideoPlayerJSControl.mediaAnalyticsBeacon = currentWebsite.akamai_media_anlaytics_beacon;
                    VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.AdminPage;
                    VideoPlayerJSControl.videoAds =  "";
                    VideoPlayerJSControl.pageView = pageView;
                    VideoPlayerJSControl.Visible = true;
                    ((dynamic)this.Master).HasPlayer = true;
                
                    

                    Database database = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

                    // The reverse-related lookup starts from this video's id and the video
                    // category and returns items of the article category. The none-found literal
                    // is shown only when the list comes back empty.
                    List<Elsavel.Data.Articles> articlesItem = database.GetReverseRelated(Articles.Category, Video.Category, this.videoID).ToArticless();
                    this.ArticlesRepeater.DataSource = articlesItem;
                    this.ArticlesRepeater.DataBind();
                    if (articlesItem.Count == 0)
                    {
                        this.ArticleNoneFound.Visible = true;
                    }

                    // Same reverse lookup as for articles but for the show category, with its own
                    // none-found literal.
                    List<Elsavel.Data.Show> showsItem =
                        database.GetReverseRelated(Show.Category, Video.Category, this.videoID).ToShows();
                    this.ShowsRepeater.DataSource = showsItem;
                    this.ShowsRepeater.DataBind();
                    if (showsItem.Count == 0)
                    {
                        this.ShowsNoneFound.Visible = true;
                    }

                    this.GenreRepeater.DataSource = videoItem.genre_list;
                    this.GenreRepeater.DataBind();
                    // genre_list is null when getVideoByID found no genre rows, so the check
                    // covers null as well as empty. Binding a null source renders no items.
                    if (videoItem.genre_list == null || videoItem.genre_list.Count == 0)
                    {
                        this.GenreNoneFound.Visible = true;
                    }

                    this.SubGenreRepeater.DataSource = videoItem.subgenre_list;
                    this.SubGenreRepeater.DataBind();
                    if (videoItem.subgenre_list == null || videoItem.subgenre_list.Count == 0)
                    {
                        this.SubGenreRepeaterNoneFound.Visible = true;
                    }

                    this.SubGenreTopicRepeater.DataSource = videoItem.subgenretopic_list;
                    this.SubGenreTopicRepeater.DataBind();
                    if (videoItem.subgenretopic_list == null || videoItem.subgenretopic_list.Count == 0)
                    {
                        this.SubGenreTopicNoneFound.Visible = true;
                    }


                }
                else
                {

                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Loads one video by id, then attaches six related lists. Each GetRelated call passes a
        /// category, the video id and a distinct index from 0 to 5. A list is set to null rather
        /// than empty when no rows come back, so callers must check for null before counting.
        /// </summary>
        public Video getVideoByID(int videoid) {
            Video item = new Video();

            Database database = 
                    new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]) 
            ;
            // The id is bound as the @id parameter rather than spliced into the text. The story
            // column is returned as an empty string, and TotalRowCount = COUNT(*) OVER() repeats
            // the number of matching rows on every row.
            string query = @" SELECT top 12 videos.[id]
		    ,videos.[Category]
		    ,videos.[Filename]
		    ,videos.[LinkLine]
		    ,videos.[Headline]
		    ,videos.[Byline]
		    ,videos.[ColumnistPhoto]
		    ,videos.[PhotoUrl]
		    ,videos.[PhotoCaption]
		    ,videos.[PhotoHeight]
		    ,videos.[PhotoWidth]
		    ,videos.[Largesubhead1]
		    ,videos.[LargeSubhead]
		    ,videos.[PhotoUrl1]
		    ,videos.[SmallSubhead1]
		    ,videos.[SmallSubhead]
		    ,videos.[PhotoCaption1]
		    ,videos.[PhotoHeight1]
		    ,'' as [story]
		    ,videos.[PhotoWidth1]
		    ,videos.[PhotoUrl2]
		    ,videos.[PhotoCaption2]
		    ,videos.[PhotoHeight2]
		    ,videos.[PhotoWidth2]
		    ,videos.[PhotoUrl3]
		    ,videos.[PhotoCaption3]
		    ,videos.[PhotoHeight3]
		    ,videos.[PhotoWidth3]
		    ,videos.[Title]
		    ,videos.[SubTitle]
		    ,videos.[Keywords]
		    ,videos.[StringData1]
		    ,videos.[Date1]
		    ,videos.[Date2]
		    ,videos.[Date3]
		    ,videos.[Date4]
		    ,videos.[Date5]
		    ,videos.[Date6]
		    ,videos.[Date7]
		    ,videos.[Date8]
		    ,videos.[StringData2]
		    ,videos.[StringData3]
		    ,videos.[StringData4]
		    ,videos.[StringData5]
		    ,videos.[StringData6]
		    ,videos.[StringData7]
		    ,videos.[Author]
		    ,videos.[Owner]
		    ,videos.[Address1]
		    ,videos.[Address2]
		    ,videos.[City]
		    ,videos.[State]
		    ,videos.[Zipcode]
		    ,videos.[Country]
		    ,videos.[Phone]
		    ,videos.[URL]
		    ,videos.[intData1]
		    ,videos.[StringData8]
		    ,videos.[StringData9]
		    ,videos.[RealData1]
		    ,videos.[StringData10]
		    ,videos.[StringData11]
		    ,videos.[StringData12]
		    ,videos.[StringData13]
		    ,videos.[StringData14]
		    ,videos.[StringData15]
		    ,videos.[StringData16]
		    ,videos.[StringData17]
		    ,videos.[intData2]
		    ,videos.[intData3]
		    ,videos.[intData4]
		    ,videos.[intdata5]
		    ,videos.[intdata6]
		    ,videos.[intData7]
		    ,videos.[intData8]
		    ,videos.[realData2]
		    ,videos.[intData9]
		    ,videos.[StringData18]
		    ,videos.[intData10]
		    ,videos.[Sequence]
		    ,videos.[Association]
		    ,videos.[CreateDate]
		    ,videos.[ModifyDate]
		    ,videos.[expireDate]
		    ,videos.[Active]
		    ,videos.[Archived]
		    ,videos.[Locked]
		    ,videos.[LockedBY]
		    ,videos.[lastlockdate]
		    ,videos.[StartPublishDate]
		    ,videos.[EndPublishDate]
		    ,videos.[realData3]
		    ,videos.[reaDaat4]
		    ,videos.[realData5]
		    ,videos.[realData6]
		    ,videos.[realData7]
		    ,TotalRowCount = COUNT(*) OVER()	
	            FROM stories videos
where videos.id = @id
	 ";

            Video video = new Video();
            DataTable dtResult = database
                         .Query(query)
                         .Parameter("@id", videoid)
                         .GetTable();

            // The table is converted by ToVideo. The related lists below are filled afterwards
            // from separate queries, whatever this conversion produced.
            video = dtResult.ToVideo();  

            DataTable dtResult2 = database.GetRelated(AdTagsDisplay.Category, videoid, 0);
            // Ad tags use index 0 and video ad tags use index 1. Each list is converted by its own
            // extension method, matching the category passed in.
            video.ad_tag_list = (dtResult2.Rows.Count > 0) ? dtResult2.ToAdTagsDisplays() : null;
            dtResult2 = database.GetRelated(AdTagsVideo.Category, videoid, 1);
            video.videoad_tag_list = (dtResult2.Rows.Count > 0) ? dtResult2.ToAdTagsVideos() : null;
            dtResult2 = database.GetRelated(Genre.Category, videoid, 2);
            video.genre_list = (dtResult2.Rows.Count > 0) ? dtResult2.ToGenres() : null;
            dtResult2 = database.GetRelated(SubGenre.Category, videoid, 3);
            video.subgenre_list = (dtResult2.Rows.Count > 0) ? dtResult2.ToSubGenres() : null;
            dtResult2 = database.GetRelated(SubGenreTopic.Category, videoid, 4);
            video.subgenretopic_list = (dtResult2.Rows.Count > 0) ? dtResult2.ToSubGenreTopics() : null;
            dtResult2 = database.GetRelated(MenuItems.Category, videoid, 5);
            video.main_menu_item = (dtResult2.Rows.Count > 0) ? dtResult2.ToMenuItems() : null;

            
            item = video;      

            return item;

        }

        /// <summary>
        /// Empty unless OnLoad found a tokenized URL, in which case it holds the ?hdnts= query
        /// string taken from tokenQueryString.
        /// </summary>
        public string videoToken = string.Empty;
       
    }

}
