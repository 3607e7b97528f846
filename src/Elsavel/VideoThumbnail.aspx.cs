/*
 * Saves a captured video frame, posted as base64 image data, as the video's hero and thumbnail
 * images. On every load, OnLoad works out the video id from the route or the query string. It
 * copies the ids into hidden fields so the Save and Cancel postbacks can read them, loads the
 * video through getVideoByID, and builds a token query string when the video's MP4 URL points at
 * the premium host. On the first load only, it puts an edit lock on the story record.
 * SaveImage_Click writes the image files, records history, releases the lock and writes the new
 * URLs back to the story, while Cancel_Click records history and releases the lock without saving;
 * both then redirect to the content manager.
 */
using System;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Elsavel.Data;
using Elsavel.Akamai.TokenAuth;
using SyroVia;

using System.Data;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Google.Apis.Auth;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Indexing.v3;
using Google.Apis.Services;
using static Google.Apis.Indexing.v3.UrlNotificationsResource;
using RestSharp;
using System.Web.SessionState;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using ImageProcessor;
using ImageProcessor.Imaging;
using System.Xml.XPath;
using ImageProcessor.Imaging.Formats;
using ImageProcessor.Plugins.WebP.Imaging.Formats;

namespace Elsavel
{
    public class VideoThumbnailSelection : System.Web.UI.Page
    {
        protected string season_episode_html;
        protected Elsavel.Akamai.TokenAuth.ITokenGenerator tokenGenerator;
        /// <summary>
        /// Set in OnLoad from the compass-user-id query value, with 0 as the fallback passed to
        /// ToInt; addCompassStoryLock treats user 0 as unknown and stores the notset marker instead
        /// of a user name.
        /// </summary>
        public int compassUserId = 0;
        /// <summary>
        /// Token query string for the video player; it keeps its empty default unless OnLoad finds
        /// the premium host in the MP4 URL.
        /// </summary>
        public string videoToken = "";
        /// <summary>
        /// Picks the output in SaveImage_Click: webp, compared case-insensitively, writes only WebP
        /// files, while any other value writes JPEG-named files plus WebP copies.
        /// </summary>
        public string SelectedImageFormat = "jpeg";

        protected System.Web.UI.WebControls.Literal SaveUpdateMessage;
        /// <summary>
        /// Receives the captured frame from the browser as a data-URL string, which SaveImage_Click
        /// decodes.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden videoThumbnail;
        /// <summary>
        /// These hidden fields carry the ids from the first request into postbacks, where the click
        /// handlers read them instead of the query string.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField videoIdHidden;
        protected System.Web.UI.WebControls.HiddenField websiteIdHidden;
        protected System.Web.UI.WebControls.HiddenField compassuserIdHidden;
        protected System.Web.UI.WebControls.Button SaveonClick;
        protected System.Web.UI.WebControls.Button CancelonClick;
        protected System.Web.UI.WebControls.Panel panel_not_found;

        protected int videoID
        {
            get;
            set;
        }

        public Elsavel.Data.Video videoItem { get; set; }

        public Elsavel.Data.Show showItem { get; set; }

        public string SubMenuName { get; set; }

        public string extra_content_css { get; set; }

        public Elsavel.Data.MetaTags SiteMetaTags { get; set; }

        public int cacheSeconds { get; set; }

        public int website_id { get; set; }

        /// <summary>
        /// Caches the token string so the token generator runs at most once per page instance;
        /// tokenGenerator must be assigned before the first read, or generateTokenQueryString
        /// dereferences a null field.
        /// </summary>
        private string _tokenQueryString;
        private string tokenQueryString
        {
            get
            {
                if (_tokenQueryString == null) _tokenQueryString = generateTokenQueryString();
                return _tokenQueryString;
            }
        }

        /// <summary>
        /// Builds the query string appended to protected media URLs: ?hdnts= followed by the
        /// generated token.
        /// </summary>
        private string generateTokenQueryString()
        {
            string token = tokenGenerator.GenerateToken();
            string result = "?hdnts=" + token;
            return result;
        }

        /// <summary>
        /// Runs on every request, postbacks included, and before the button click handlers, so
        /// videoItem is already loaded when Save or Cancel runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The route value takes priority; the query string is only consulted when the route
            // gives 0.
            videoID = ObjectExtensions.ToInt(this.Page.RouteData.Values["id"],0);

            // Convert.ToInt32 returns 0 for a missing query value but throws FormatException for
            // non-numeric text.
            if (videoID == 0) videoID = Convert.ToInt32(Request.QueryString["video-id"]);

            // Response.Redirect ends the response here, so none of the later steps runs without a
            // video id.
            if (videoID == 0) Response.Redirect("/default.aspx");
            // This local string hides the website_id page property of the same name, which this
            // method leaves unset.
            string website_id = Request.QueryString["website-id"];
            string compass_user_id = Request.QueryString["compass-user-id"];
            compassUserId = ObjectExtensions.ToInt(compass_user_id, 0);

            videoIdHidden.Value = videoID.ToString();
            websiteIdHidden.Value = website_id;
            compassuserIdHidden.Value = compass_user_id;

            // The fields of videoItem are read right after this call, so a story row must exist
            // for the id.
            videoItem = getVideoByID(videoID);

            // Only MP4 URLs containing the premium host string get a token; the null and length
            // checks stop Contains from running on a null URL.
            if (videoItem.mp4_url_no_flash != null && videoItem.mp4_url_no_flash.Length > 0 && videoItem.mp4_url_no_flash.Contains("premium-video.example"))
            {
                long be = 59;


                // The generator is built with the value held in be, and the following read of
                // tokenQueryString generates and caches the token.
                tokenGenerator = new Elsavel.Akamai.TokenAuth.TokenGenerator(be);

                videoToken = tokenQueryString;
            }
            // on first load, lock the story unless it is already locked
            if (!IsPostBack)
            {
                // Postbacks skip this block, so the Save and Cancel handlers do not lock the story
                // again before releasing it.
                bool bLockStatus = checkCompassStoryLock(videoID, compassUserId.ToInt());
                //add compass user lock ownership
                if (!bLockStatus)
                {
                    // An unlocked story is locked for this user; a story that is already locked,
                    // by anyone, keeps its current holder.
                    bool bLockUpdate = addCompassStoryLock(videoID, compassUserId.ToInt());
                }
                else
                {
                    // already locked, leave the lock as it is
                }
            }
        }

        
        /// <summary>
        /// Loads one story row by id, converts it with ToVideo, then attaches six related lists
        /// fetched with GetRelated, each request carrying its own index from 0 to 5.
        /// </summary>
        public Elsavel.Data.Video getVideoByID(int videoid)
        {
            Elsavel.Data.Video item = new Elsavel.Data.Video();
            Elsavel.Data.Database database = new Elsavel.Data.Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
            // The id filter returns at most one row whatever the TOP limit; TotalRowCount comes
            // from COUNT(*) OVER(), and the story column is always returned as an empty string.
            string sql = @" SELECT top 12 videos.[id]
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
            Elsavel.Data.Video v = new Elsavel.Data.Video();
            DataTable dr = database.Query(sql).Parameter("@id", videoid).GetTable();
            v = dr.ToVideo();
            //tags
            DataTable drt = database.GetRelated(Elsavel.Data.AdTagsDisplay.Category, videoid, 0);
            // Each related list is set to null rather than to an empty list when GetRelated
            // returns no rows, so readers of these properties must check for null.
            v.ad_tag_list = drt.Rows.Count > 0 ? drt.ToAdTagsDisplays() : null;
            //video tags
            drt = database.GetRelated(Elsavel.Data.AdTagsVideo.Category, videoid, 1);
            v.videoad_tag_list = drt.Rows.Count > 0 ? drt.ToAdTagsVideos() : null;
            //genres
            drt = database.GetRelated(Elsavel.Data.Genre.Category, videoid, 2);
            v.genre_list = drt.Rows.Count > 0 ? drt.ToGenres() : null;
            //sub genres 
            drt = database.GetRelated(Elsavel.Data.SubGenre.Category, videoid, 3);
            v.subgenre_list = drt.Rows.Count > 0 ? drt.ToSubGenres() : null;
            // sub genres TOPIC
            drt = database.GetRelated(Elsavel.Data.SubGenreTopic.Category, videoid, 4);
            v.subgenretopic_list = drt.Rows.Count > 0 ? drt.ToSubGenreTopics() : null;
            // main menu items
            drt = database.GetRelated(Elsavel.Data.MenuItems.Category, videoid, 5);
            v.main_menu_item = drt.Rows.Count > 0 ? drt.ToMenuItems() : null;

            item = v;

            return item;
        }

        /// <summary>
        /// Reads the user id from the hidden field filled on the first load; a positive id also
        /// adds an update entry to history, and in both cases the story lock is cleared before the
        /// redirect.
        /// </summary>
        protected void Cancel_Click(object sender, EventArgs e)
        {
            Helper h = new Helper();
            int userCompassId = ObjectExtensions.ToInt(compassuserIdHidden.Value, 0);
            if (userCompassId > 0)
            {
                int i_history = h.Insert_Compass_History(videoItem.id, userCompassId, "update");
                removeCompassStoryLock(videoItem.id, userCompassId);
            }
            else
            {
                removeCompassStoryLock(videoItem.id, 0);
            }
            Response.Redirect("/Admin/content_manager.asp?process_type=202");
        }

        /// <summary>
        /// Builds month-based paths, derives revision-stamped file names, decodes the posted image,
        /// writes the files, then records history, clears the lock and saves the new URLs on the
        /// story.
        /// </summary>
        protected void SaveImage_Click(object sender, EventArgs e)
        {
            string msgOnPage = "SaveImage_Click <br />";
            //save the image captured and redirect back to video page.
            try{
                // Reloads the story instead of using videoItem; updateVideo refers to the same
                // object, so any change made through it also shows in video_item.
                Elsavel.Data.Video video_item = getVideoByID(videoID);
                Elsavel.Data.Video updateVideo = video_item;
                string imageHeroURL = ConfigurationManager.AppSettings["VideoThumbnailViewPath"];
                string imageHeroPath = ConfigurationManager.AppSettings["VideoThumbnailSavePath"];
                string imageThumbURL = "video-thumbnails/";
                string imageThumbPath = "video-thumbnails" + Path.DirectorySeparatorChar;
                string year = DateTime.Now.ToString("yyyy");
                string month = DateTime.Now.ToString("MM");
                // The URL uses forward slashes and the disk path uses the platform separator; both
                // end in a year folder and then a two-digit month folder under their configured
                // roots.
                imageThumbURL = imageThumbURL + year + "/" + month + "/";
                imageThumbPath = imageThumbPath + year + Path.DirectorySeparatorChar + month + Path.DirectorySeparatorChar;
                imageHeroURL = imageHeroURL + imageThumbURL;
                imageHeroPath = imageHeroPath + imageThumbPath;
                msgOnPage += "_saveFilePath" + imageHeroPath  + " <br />";
                Helper h = new Helper();
                Elsavel.Data.Database database = new Elsavel.Data.Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
                int v_id = ObjectExtensions.ToInt(videoIdHidden.Value,0);
                int website_id = ObjectExtensions.ToInt(video_item.website, 0);

                double orig_compass_revision = 0;
                string strsql = "";
                // The revision is the highest one recorded in the transaction history for this
                // story; the id is appended to the SQL text.
                strsql = "select max(revision) as rev from compass_transaction_history where compassid=" + video_item.id.ToString();
                orig_compass_revision = ObjectExtensions.ToDouble(database.Query(strsql).GetTable().Rows[0]["rev"],0);
                // Example: a highest revision of 3 becomes 3.001, while a value of 0 or below is
                // left as it is.
                if (orig_compass_revision > 0) orig_compass_revision += .001;
                msgOnPage += "revision " + orig_compass_revision + " <br />";
                int userCompassId = ObjectExtensions.ToInt(compassuserIdHidden.Value, 0);
                // Example: website 5, video 42 and revision 3.001 give 5_42r_3.001_hero_1200x800,
                // with the extension added below.
                string imageHeroFileName = website_id.ToString() + "_" + v_id.ToString() + "r_" + orig_compass_revision.ToString() + "_hero_1200x800";
                string imageThumbFileName = website_id.ToString() + "_" + v_id.ToString() + "r_" + orig_compass_revision.ToString() + "_thumb_420x280";

                // The second pair of names starts out identical to the first and only gets an
                // extension in the non-WebP branch, where it names the WebP copies.
                string imageHeroFileName2 = website_id.ToString() + "_" + v_id.ToString() + "r_" + orig_compass_revision.ToString() + "_hero_1200x800";
                string imageThumbFileName2 = website_id.ToString() + "_" + v_id.ToString() + "r_" + orig_compass_revision.ToString() + "_thumb_420x280";

                string base64String = videoThumbnail.Value;

                if (SelectedImageFormat.ToLower() == "webp")
                {
                    imageHeroFileName = imageHeroFileName + ".webp";
                    imageThumbFileName = imageThumbFileName + ".webp";
                }
                else
                {
                    imageHeroFileName2 = imageHeroFileName2 + ".webp";
                    imageThumbFileName2 = imageThumbFileName2 + ".webp";
                    imageHeroFileName = imageHeroFileName + ".jpg";
                    imageThumbFileName = imageThumbFileName + ".jpg";
                }
                    
                msgOnPage += "_imageHeroFileName "+ imageHeroFileName + " <br />";

                // Convert Base64 String to byte[]
                string  base64Clean = base64String.Replace("data:image/png;base64,", "");
                // Only the PNG data-URL prefix is removed; any other prefix stays in the string
                // and Convert.FromBase64String throws FormatException, which the catch below
                // reports on the page.
                byte[] imageBytes = Convert.FromBase64String(base64Clean);

                string fileSavedHeroURL = "";
                string fileSavedThumbURL = "";

                using (MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length))
                {
                    
                    msgOnPage += "MemoryStream  <br />";
                    
                    // The decoded image supplies the original width and height that the WebP
                    // branches use for the aspect ratio.
                    System.Drawing.Image image = System.Drawing.Image.FromStream(ms);

                    int widthHero = image.Width;
                    int heightHero = image.Height;

                    // Hero and thumbnail files go into the same month folder under the save root.
                    string pathHero = Path.Combine(imageHeroPath + "/",imageHeroFileName);
                    string pathThumb = Path.Combine(imageHeroPath + "/", imageThumbFileName);

                    string pathHero2 = Path.Combine(imageHeroPath + "/", imageHeroFileName2);
                    string pathThumb2 = Path.Combine(imageHeroPath + "/", imageThumbFileName2);
                    if (SelectedImageFormat.ToLower() == "webp")
                    {
                        // Example: a 1920x1080 frame gives a ratio of 0.5625, so the hero becomes
                        // 1200x675 and the thumbnail 420x236 after the cast to int truncates
                        // 236.25.
                        int secondaryHeroImageWidth = 0;
                        int secondaryHeroImageHeight = 0;
                        //save as webp
                        // first resize the image to thumbnail and hero dimensions

                        float ratio = (float)heightHero / (float)widthHero;
                        widthHero = 1200;
                        heightHero = (int)(widthHero * ratio);
                        secondaryHeroImageWidth = 420;
                        secondaryHeroImageHeight = (int)(secondaryHeroImageWidth * ratio);
                        int quality = 75;

                        // now save as webp in images folder
                        WebPFormat webPFormat = new WebPFormat();
                        webPFormat.Quality = quality;

                        ISupportedImageFormat webpformat = webPFormat;

                        using (MemoryStream inStream = new MemoryStream(imageBytes))
                        {
                            // preserveExifData asks ImageProcessor to carry metadata from the
                            // source into the output; both outputs are loaded from the stream of
                            // the original bytes, not from the resized hero.
                            using (ImageFactory imageFactory = new ImageFactory(preserveExifData: true))
                            {
                                imageFactory.Load(inStream)
                                            .Format(webpformat)
                                            .Resize(new Size(widthHero, heightHero))
                                            .Save(pathHero);
                                imageFactory.Load(inStream)
                                            .Format(webpformat)
                                            .Resize(new Size(secondaryHeroImageWidth, secondaryHeroImageHeight))
                                            .Save(pathThumb);
                            }
                        }

                    }
                    else
                    {

                        ImageResizer resizer = new ImageResizer();
                        // HardResizeImage is called with 1200 and 800, and hero below is the same
                        // object as thumb, so the 420 by 280 thumbnail is cut from that result
                        // rather than from the original frame.
                        System.Drawing.Image thumb = resizer.HardResizeImage(1200, 800, image);
                        thumb.Save(pathHero);
                        msgOnPage += "save hero  <br />";
                        System.Drawing.Image hero = thumb;
                        ImageResizer resizer2 = new ImageResizer();
                        System.Drawing.Image thumbnail = resizer2.HardResizeImage(420, 280, hero);
                        thumbnail.Save(pathThumb);
                        msgOnPage += "save thumb  <br />";
                        thumbnail.Dispose();
                        hero.Dispose();
                        thumb.Dispose();
                        // widthHero and heightHero still hold the original frame size at this
                        // point, so the WebP copies follow the source aspect ratio, while the
                        // files above use the fixed 1200 by 800 and 420 by 280 sizes.
                        int secondaryHeroImageWidth = 0;
                        int secondaryHeroImageHeight = 0;


                        // also save webp copies
                        float ratio = (float)heightHero / (float)widthHero;
                        widthHero = 1200;
                        heightHero = (int)(widthHero * ratio);
                        secondaryHeroImageWidth = 420;
                        secondaryHeroImageHeight = (int)(secondaryHeroImageWidth * ratio);
                        int quality = 75;

                        // now save as webp in images folder
                        WebPFormat webPFormat = new WebPFormat();
                        webPFormat.Quality = quality;

                        ISupportedImageFormat webpformat = webPFormat;

                        using (MemoryStream inStream = new MemoryStream(imageBytes))
                        {
                            using (ImageFactory imageFactory = new ImageFactory(preserveExifData: true))
                            {
                                imageFactory.Load(inStream)
                                            .Format(webpformat)
                                            .Resize(new Size(widthHero, heightHero))
                                            .Save(pathHero2);
                                imageFactory.Load(inStream)
                                            .Format(webpformat)
                                            .Resize(new Size(secondaryHeroImageWidth, secondaryHeroImageHeight))
                                            .Save(pathThumb2);
                            }
                        }


                    }
                    image.Dispose();
                    msgOnPage += "<h3>Success: Images Created were saved see below. </h3>";
                    // Only the primary file names become URLs; the WebP copies written in the
                    // non-WebP branch stay on disk but are not recorded on the story.
                    fileSavedHeroURL = imageHeroURL + imageHeroFileName;
                    fileSavedThumbURL = imageHeroURL + imageThumbFileName;
                }
                //save to compass
                updateVideo.large_thumbnail_image_url = fileSavedThumbURL;
                // The large and regular thumbnail fields both get the thumbnail URL; since
                // updateVideo and video_item are one object, the small and alt assignments keep
                // the values already loaded.
                updateVideo.thumbnail_image_url = fileSavedThumbURL;
                updateVideo.hero_image_url = fileSavedHeroURL;
                updateVideo.small_thumbnail_image_url = video_item.small_thumbnail_image_url;
                updateVideo.alt1_thumbnail_image_url = video_item.alt1_thumbnail_image_url;
                updateVideo.alt2_thumbnail_image_url = video_item.alt2_thumbnail_image_url;
                //insert history
                h = new Helper();
                // The order is history entry, then unlock, then the row update, so an exception
                // from database.Update reaches the catch after the lock has already been cleared.
                if (userCompassId > 0)
                {
                    int i_history = h.Insert_Compass_History(updateVideo.id, userCompassId, "update");
                    removeCompassStoryLock(updateVideo.id, userCompassId);
                }
                else
                {
                    removeCompassStoryLock(updateVideo.id, 0);
                }
                database.Update(updateVideo);
                SaveUpdateMessage.Text += msgOnPage;
                // Response.Redirect ends the response, so the progress text only reaches the page
                // when an earlier step throws and the catch below runs.
                Response.Redirect("/Admin/content_manager.asp?process_type=202");
            }
            catch(Exception ex){
                // Any failure, from decoding to the database update, appends the progress trace
                // and the exception message; steps that finished before it, such as written files,
                // are not undone.
                SaveUpdateMessage.Text += msgOnPage + "<br />" + ex.Message;
            }
        }

        /// <summary>
        /// Returns true only when the story row's locked column converts to 1; the result depends
        /// only on compassId, and Rows[0] throws if the procedure returns no row.
        /// </summary>
        protected bool checkCompassStoryLock(int compassId, int userId)
        {
            bool returnResult = false;
            Elsavel.Data.Database database = new Elsavel.Data.Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
            DataTable dr_compass = database.Sproc("sp_get_story_data").Parameter("@t0", compassId).GetTable();
            int _iLocked = ObjectExtensions.ToInt(dr_compass.Rows[0]["locked"],0);
            if (_iLocked == 1)
            {
                returnResult = true;
            }

            return returnResult;
        }

        /// <summary>
        /// Resolves the userid text from the Users table, or the notset marker for user 0, then
        /// calls sp_lock_story_byid every time; the returned value reports whether the story was
        /// locked before that call, not whether locking succeeded.
        /// </summary>
        protected bool addCompassStoryLock(int compassId, int userId)
        {
            bool returnResult = false;
            string userCompassId = "notset";
            //userlookup
            Elsavel.Data.Database database = new Elsavel.Data.Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
            if (userId == 0)
            {
                userCompassId = "notset";
            }
            else
            {
               // Plug puts the id into the query text; Rows[0] throws when no user has that id.
               string qry = ("SELECT [ID]   ,[userid] FROM[dbo].[Users] where id={0}").Plug(userId.ToString());
                DataTable drLocker = database.Query(qry).GetTable();
                userCompassId = drLocker.Rows[0]["userid"].ToString();
            }
            
            DataTable dr_compass = database.Sproc("sp_get_story_data").Parameter("@t0", compassId).GetTable();
            int _iLocked = ObjectExtensions.ToInt(dr_compass.Rows[0]["locked"],0);
            if (_iLocked == 1)
            {
                returnResult = true;
            }

            database.Sproc("sp_lock_story_byid").Parameter("@t0", compassId).Parameter("@t1", userCompassId).Execute();

            return returnResult;
        }

        /// <summary>
        /// Clears locked and lockedby for the story whichever user holds it, and returns a success
        /// message when a row changed, a failure message when none did, and a prompt when compassId
        /// is not positive; the handlers in this page ignore the returned text.
        /// </summary>
        protected string removeCompassStoryLock(int compassId, int userId)
        {
            bool returnResult = false;
            string msg ="";
            Elsavel.Data.Database database = new Elsavel.Data.Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
            if (compassId > 0)
            {
                string strsql = "update stories set locked=0 , lockedby='' where id=" + compassId;
                int iResult = database.Execute(strsql);
                if ( iResult > 0 )
                {
                    msg = "Compass record unlocked.";
                }
                else
                {
                    msg = "Compass record not unlocked. Contact Admin.";
                }
            }
            else
            {
                msg= "Please enter a compass ID";
            }

            return msg;
        }
    }
}
