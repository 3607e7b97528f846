/*
 * Code-behind for a page that loads one video by id and sets up the page's video player. OnLoad
 * resolves the id from the route value "id", then from the "video-id" query string, and redirects
 * to the home page when both give 0. It then calls getVideoByID, which runs a parameterised query
 * against the stories table and attaches six related-item lists. Unless the returned video's
 * cms_name is "FAILED", it fills SiteMetaTags, looks up the video's website and hands the video,
 * id and analytics settings to VideoPlayerJSControl. Any exception raised inside that try block is
 * caught and discarded, so the page still renders without those settings.
 */
using System;
using System.Configuration;
using System.Web;
using System.Data;
using System.Web.Services;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Elsavel.Data;
using SyroVia.Controls;
using SyroVia.Web;
using Newtonsoft.Json;


namespace Elsavel
{
    public partial class video_edit_thumnail : System.Web.UI.Page
    {
        protected String season_episode_html;

        /// <summary>
        /// Set in OnLoad. A value of 0 means neither the route nor the query string supplied an id.
        /// </summary>
        protected int videoID
        {
            get;
            set;
        }

        public Video videoItem { get; set; }

        public Show showItem { get; set; }

        public string SubMenuName { get; set; }

        public string extra_content_css { get; set; }

        /// <summary>
        /// Assigned only in OnLoad's success branch. It stays null when the lookup returns the
        /// "FAILED" sentinel or an exception occurs first.
        /// </summary>
        public MetaTags SiteMetaTags { get; set; }

        public int cacheSeconds { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The route value is tried first, with 0 passed as the fallback.
            videoID = Page.RouteData.Values["id"].ToInt(0);

            // Convert.ToInt32 returns 0 for a null string, so a missing "video-id" parameter
            // leaves the id at 0 and falls through to the redirect.
            if (videoID == 0)
                videoID = System.Convert.ToInt32(Request.QueryString["video-id"]);

            // Response.Redirect(string) ends the response by default, so the lookup below never
            // runs with id 0.
            if (videoID == 0)
                Response.Redirect("/default.aspx");

            try
            {
                this.videoItem = this.getVideoByID(this.videoID);

                // "FAILED" in cms_name marks a lookup that found nothing usable. In that case the
                // metadata and player setup are skipped.
                if (this.videoItem.cms_name != "FAILED")
                {
                    SiteMetaTags = new MetaTags();
                    SiteMetaTags.Description = videoItem.meta_description;
                    SiteMetaTags.Title = videoItem.meta_page_title;

                    SiteMetaTags.StartPublishDate = videoItem.startpublishdate.ToString();

                    // The comparison ignores case. For example, a teaser "Watch Now" with
                    // description "watch now" gives an empty Teaser, so the same text is not
                    // emitted twice.
                    if (videoItem.teaser.ToLowerInvariant() == videoItem.meta_description.ToLowerInvariant())
                        SiteMetaTags.Teaser = "";
                    else
                        SiteMetaTags.Teaser = videoItem.teaser;

                    WebsiteController websiteController = new WebsiteController();
                    Website[] websites = websiteController.Get(videoItem.website);
                    // Only the first website returned is used. An empty array throws here, and the
                    // catch below swallows the exception.
                    Website websiteItem = websites[0];

                    var showService = new ShowService();
                    var showItem = showService.GetShowByRelatedVideoId(this.videoItem.id);

                    Helper helper = new Helper();
                    string pageView = this.Page.AppRelativeVirtualPath;

                    this.VideoPlayerJSControl.videoId = this.videoID;
                    this.VideoPlayerJSControl.videoToPlay = this.videoItem;
                    this.VideoPlayerJSControl.mediaAnalyticsBeacon = websiteItem.akamai_media_anlaytics_beacon;
                    // Identifies the player to analytics with the admin-page id, and no ads are
                    // configured.
                    this.VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.AdminPage;
                    this.VideoPlayerJSControl.videoAds = "";
                    // The app-relative path, for example "~/video_edit_thumnail.aspx", is passed
                    // so the player can report which page view it belongs to.
                    this.VideoPlayerJSControl.pageView = pageView;
                    this.VideoPlayerJSControl.Visible = true;

                    ((dynamic)this.Master).HasPlayer = true;

                    Database WebHTTPSDB = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
                }
                else
                {
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Builds a Video from one stories row matched by id. It then fills six related lists by
        /// calling GetRelated with a category and an index from 0 to 5.
        /// </summary>
        public Video getVideoByID(int videoid)
        {
            Video result = new Video();
            Database WebHTTPSDB = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);

            // The id filter limits the result to rows with that id, so TOP 12 only caps it.
            // TotalRowCount, from COUNT(*) OVER(), repeats the matched row count on every row. The
            // story column is always returned as an empty string.
            string s = @" SELECT top 12 videos.[id]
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
            Video return_video = new Video();
            // The id is bound as the @id parameter rather than concatenated into the SQL text.
            DataTable dt = WebHTTPSDB.Query(s).Parameter("@id", videoid).GetTable();

            return_video = dt.ToVideo();

            // Each related list is set to null, not an empty list, when GetRelated returns no
            // rows, so callers must null-check these properties.
            DataTable related_dt = WebHTTPSDB.GetRelated(AdTagsDisplay.Category, videoid, 0);
            return_video.ad_tag_list = related_dt.Rows.Count > 0 ? related_dt.ToAdTagsDisplays() : null;

            related_dt = WebHTTPSDB.GetRelated(AdTagsVideo.Category, videoid, 1);
            return_video.videoad_tag_list = related_dt.Rows.Count > 0 ? related_dt.ToAdTagsVideos() : null;

            related_dt = WebHTTPSDB.GetRelated(Genre.Category, videoid, 2);
            return_video.genre_list = related_dt.Rows.Count > 0 ? related_dt.ToGenres() : null;

            related_dt = WebHTTPSDB.GetRelated(SubGenre.Category, videoid, 3);
            return_video.subgenre_list = related_dt.Rows.Count > 0 ? related_dt.ToSubGenres() : null;

            related_dt = WebHTTPSDB.GetRelated(SubGenreTopic.Category, videoid, 4);
            return_video.subgenretopic_list = related_dt.Rows.Count > 0 ? related_dt.ToSubGenreTopics() : null;

            related_dt = WebHTTPSDB.GetRelated(MenuItems.Category, videoid, 5);
            return_video.main_menu_item = related_dt.Rows.Count > 0 ? related_dt.ToMenuItems() : null;

            result = return_video;

            return result;
        }
    }
}
