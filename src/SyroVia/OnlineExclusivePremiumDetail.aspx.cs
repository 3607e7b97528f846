/*
 * Builds the detail page for one online-exclusive show. It resolves the show id and an optional
 * video id from the route or query string, then loads the show (cached for 30 seconds), its
 * seasons and one season's videos, and fills the public fields the page uses. When a video is
 * chosen, or the season has exactly one video, the player section is shown, either as an iframe or
 * as the script player depending on an app setting. Otherwise a promo section is filled from the
 * show's first promo or from the show's own images. Meta tags, the canonical URL and optional
 * video structured data go to the master page, and a second repeater lists other shows. All of
 * this runs in Page_Init on the first request only, and videoRepeater_ItemDataBound relies on
 * videoID being settled before the video list is bound.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using SyroVia.Controls;

namespace SyroVia
{
    /// <summary>
    /// Shows a list of squares for show season episodes
    /// </summary>
    public partial class OnlineExclusivePremiumDetail : SyroVia.BasePage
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
        /// Taken from the route "id", then the query "id", then the query "show-id"; the request is
        /// redirected to the home page when all three give 0.
        /// </summary>
        protected int showID;
        protected int start;
        protected int take;
        protected int page;
        public string extra_content_css;
        public string videoItemUrl;
        public string watchURL;
        public string season_episode_html;
        /// <summary>
        /// Starts as the "season" query value and may be null; it is replaced by the first season
        /// from get_show_seasons when absent or "0", and later by the played video's season.
        /// </summary>
        public string seasonNumber;
        /// <summary>
        /// Id of the show's Go Premium promo; it stays 0 when the show has none.
        /// </summary>
        public int GoPremiumPromoID;
        protected string referralURL;
        protected Helper helper = new Helper();
        public Elsavel.Data.Menu subNav { get; set; }
        public Elsavel.Data.MagazineHomePage magazineHomepage { get; set; }
        public Elsavel.Data.Show OnlineExclusiveShow { get; set; }
        /// <summary>
        /// 0 means no video was requested. It is set before the video list is bound, because the
        /// item handler compares each video against it.
        /// </summary>
        protected int videoID { get; set; }
        public Elsavel.Data.Video videoItem { get; set; }

        public string ShowTitle { get; set; }

        public string yearly_subscription { get; set; }

        public string PromoStory { get; set; }

        /// <summary>
        /// Becomes true only when the UseIframePlayer setting is on and a video is being shown; the
        /// iframe image and URL fields are filled only in that case.
        /// </summary>
        public bool showVideoIframe = false;
        public string promoImg;
        public string promoImgBG;
        public string promoMarkerText;
        public string promoLinkText;
        public string promoPageTitle;
        public string promoSeason;
        public string promoLinkToItem;

        public string videoIframeImageURL;
        public string videoIframeURL;

        /// <summary>
        /// True for every video category except the one tested in Page_Init, so it is only
        /// meaningful once a video has been loaded.
        /// </summary>
        public bool videoIsFree { get; set; }

        /// <summary>
        /// This function initalizes variables for the controller
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                base.OnLoad(e);

                // Hide footer for SEO
                SyroVia.Controls.FooterMagazineGlobal footerContorl = Master.FindControl("FooterMagazineGlobal") as SyroVia.Controls.FooterMagazineGlobal;

                // FindControl combined with the "as" cast gives null when the master has no such
                // footer, so hiding it is skipped rather than failing.
                if (footerContorl != null)
                {
                    footerContorl.Visible = false;
                }

                watchURL = "";
                // Picks the first main-menu URL containing "watchall" in any letter case; if none
                // matches, watchURL stays empty.
                foreach (MenuItems item in website.main_menu.ArrayOfMenuItems)
                {
                    if (item.url.ToLower().Contains("watchall"))
                    {
                        watchURL = item.url; break;
                    }
                }

                showID = this.Page.RouteData.Values["id"].ToInt(0);
                // Each fallback is tried only while the id is still 0, so a route value takes
                // priority over both query names.
                if (showID == 0) showID = Request.QueryString["id"].ToInt(0);
                if (showID == 0) showID = Request.QueryString["show-id"].ToInt(0);
                if (showID == 0) Response.Redirect("/default.aspx");

                videoID = this.Page.RouteData.Values["video-id"].ToInt(0);
                // Convert.ToInt32 returns 0 for a missing query value, which keeps videoID at 0
                // and means no video was requested.
                if (videoID == 0) videoID = System.Convert.ToInt32(Request.QueryString["video-id"]);

                seasonNumber = Request.QueryString["season"];
                // Kept so that it can be substituted, HTML-encoded, into the Go Premium promo
                // markup further down.
                referralURL = Request.Url.PathAndQuery;

                // Fetches the first page of up to 99 videos for the chosen season.
                take = 99;
                page = 1;

                // The rendered page may be cached publicly for cacheSeconds from now, so nothing
                // on it may vary per user.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                yearly_subscription = website.yearly_subscription_amount;

                if (yearly_subscription == null) yearly_subscription = "";

                // Replace removes every dollar sign, so an amount such as "$39.99" is stored as
                // "39.99".
                if (yearly_subscription.Contains("$"))
                {
                    yearly_subscription = yearly_subscription.Replace("$", "");
                }

                magazineHomepage = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);

                ShowsController showC = new ShowsController();

                string showlistcontextKey = "";

                try
                {
                    // load show
                    if (showID > 0)
                    {
                        // The show's cache key combines the page cache key with the show id, and
                        // the video list key further down extends this same key.
                        showlistcontextKey = cacheKey + "/show/{0}/".Plug(showID.ToString());
                        OnlineExclusiveShow = (Elsavel.Data.Show)cache.Get(showlistcontextKey);
                        if (OnlineExclusiveShow == null)
                        {
                            OnlineExclusiveShow = showC.GetByID(showID, websiteID);
                            cache.Set(showlistcontextKey, OnlineExclusiveShow, DateTime.UtcNow.AddSeconds(30));
                        }
                    }

                    // Without a show, only the "other shows" list below is filled, and the meta
                    // tags are not handed to the master.
                    if (OnlineExclusiveShow != null)
                    {
                        var dataTable = db.Sproc("get_show_seasons")
                           .Parameter("@showid", showID)
                           .Parameter("@isExclusive", OnlineExclusiveShow.Is_Online_Exclusive)
                           .GetTable();

                        // Only the first column of the first returned row is read, so it becomes
                        // the default season when none was requested.
                        if (dataTable.Rows.Count > 0 && ((seasonNumber == null) || seasonNumber == "0"))
                        {
                            seasonNumber = dataTable.Rows[0][0].ToString();
                        }

                        string videolistcontextKeys = showlistcontextKey + "videos/season" + seasonNumber;
                        List<Elsavel.Data.Video> videos = (List<Elsavel.Data.Video>)cache.Get(videolistcontextKeys);
                        // A cached list is used only when it is non-empty; otherwise one page is
                        // read from the stored procedure and passed through ToVideosPremiumFilter.
                        if (videos == null || videos.Count == 0)
                        {
                            videos = db.Sproc("get_video_related_to_show")
                                            .Parameter("@showid", showID)
                                            .Parameter("@take", take)
                                            .Parameter("@page", page)
                                            .Parameter("@season", seasonNumber)
                                            .GetTable().ToVideosPremiumFilter();
                        }

                        // if only one item pick that
                        if (videos.Count == 1 && !(videoID > 0)) videoID = videos[0].id;
                        //   which is to say if there is only one video and you didn't request one then show that byb default
                        if (videos != null && videos.Count > 0)
                        {
                            // Binding happens after the single-video pick above, so an
                            // auto-selected video is already skipped by the item handler and never
                            // appears as a card.
                            videoRepeater.DataSource = videos;
                            videoRepeater.DataBind();
                        }

                        // Exactly one of the two sections is made visible, depending on whether a
                        // video has been chosen.
                        if (videoID > 0) VideoPlayerSection.Visible = true;
                        else ShowPromoSection.Visible = true;

                        if ((!(videoID > 0)))
                        {
                            List<Elsavel.Data.Promo> showPromos = OnlineExclusiveShow.promo_list;
                            if (showPromos != null && showPromos.Count > 0)
                            {
                                // The small background image is preferred when it is non-empty;
                                // otherwise the full background image is used, which also stays
                                // the large image in promoImgBG.
                                promoImg = ((showPromos[0].background_image_url_sm != null) && (showPromos[0].background_image_url_sm != "")) ? showPromos[0].background_image_url_sm : showPromos[0].background_image_url;
                                promoImgBG = showPromos[0].background_image_url;
                                promoLinkText = showPromos[0].link_text;
                                promoMarkerText = showPromos[0].marker_text;
                                promoPageTitle = showPromos[0].page_title;
                                promoLinkToItem = showPromos[0].url_link_to_item;
                                promoSeason = showPromos[0].time_text;
                            }
                            else
                            {
                                promoImg = OnlineExclusiveShow.dvd_thumbnail_image_url;
                                // The same preference applies to the show itself: the detail hero
                                // image, falling back to the listing hero image when it is empty.
                                promoImgBG = ((OnlineExclusiveShow.DetailHeroImageUrl != null) && (OnlineExclusiveShow.DetailHeroImageUrl != "")) ? OnlineExclusiveShow.DetailHeroImageUrl : OnlineExclusiveShow.ListingHeroImageUrl;
                                promoPageTitle = OnlineExclusiveShow.Title;
                                promoLinkText = OnlineExclusiveShow.Description;
                            }

                        }

                        if (OnlineExclusiveShow.Go_Premium_Subscribe_Promo != null)
                        {
                            // The {{referralURL}} placeholder in the promo HTML receives this
                            // page's path and query, HTML-encoded.
                            PromoStory = OnlineExclusiveShow.Go_Premium_Subscribe_Promo.html.Replace("{{referralURL}}", HttpUtility.HtmlEncode(referralURL));
                            GoPremiumPromoID = OnlineExclusiveShow.Go_Premium_Subscribe_Promo.id;
                        }
                        // display video
                        if (videoID > 0)
                        {
                            VideoController videoC = new VideoController();
                            videoItem = videoC.Get(videoID);
                            // videoID is replaced with the loaded video's own id, and the
                            // canonical template and ad lookups below use this value.
                            videoID = videoItem.id;

                            // From here on, seasonNumber holds the played video's season, even
                            // though the repeater was already bound with the list for the earlier
                            // value.
                            seasonNumber = videoItem.season_number.ToString();

                            videoItemUrl = helper.FormatVideoLink(videoItem);
                            var assetCategoryID = videoItem.video_category;

                            if (assetCategoryID == 392217)//392217 is premium
                            {
                                videoIsFree = false;
                            }
                            else 
                            {
                                videoIsFree = true;
                            }

                            //AdConfig_DetailAdTag
                            Elsavel.Helper h = new Helper();
                            // Ad tag lookup falls back step by step from the video id to the show
                            // id, then the magazine homepage id, then the website id; the first
                            // one that is set is kept.
                            string adTagUrl = h.getAdTagUrl(AdTagsVideo.Category, videoID, DateTime.Now.AddSeconds(cacheSeconds));
                            if ((!adTagUrl.IsSet()))
                            {
                                adTagUrl = h.getAdTagUrl(AdTagsVideo.Category, OnlineExclusiveShow.ID, DateTime.Now.AddSeconds(cacheSeconds));
                            }
                            if ((!adTagUrl.IsSet()))
                            {
                                adTagUrl = h.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                            }
                            if ((!adTagUrl.IsSet()))
                            {
                                adTagUrl = h.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                            }

                            string videoPageView = Page.AppRelativeVirtualPath;
                            // false is passed as the fallback, so the script player is used unless
                            // the setting is on.
                            if(ConfigurationManager.AppSettings["UseIframePlayer"].ToBoolean(false))
                            {
                                showVideoIframe = true;
                                // When the video has no hero image, a fixed gradient image is used
                                // as the iframe's poster instead.
                                videoIframeImageURL = ((videoItem != null) && (videoItem.hero_image_url != null)) ? videoItem.hero_image_url : "/img/BackgroundGradLoad.jpg";
                                // The iframe page is given the video id and asked to autoplay and
                                // bypass ads.
                                videoIframeURL = "/Video_iframeV9.aspx?vid={0}&autoplay=true&bypassads=true".Plug(new Object[] { videoItem.id.ToString()});
                                
                                // In iframe mode both server-side player controls are hidden, so
                                // only the iframe fields drive the player.
                                VideoPlayerTop.Visible = false;
                                VideoPlayerJSControl.Visible = false;
                            }
                            else
                            {                            
                                // The script player gets the site's VOD player, the video, the
                                // analytics beacon and the page's virtual path as its page view.
                                VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                                VideoPlayerJSControl.videoId = videoID;
                                VideoPlayerJSControl.videoToPlay = videoItem;
                                VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                                VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoDetail;
                                VideoPlayerJSControl.pageView = videoPageView;
                                VideoPlayerJSControl.Visible = true;
                            }

                            ((dynamic)Master).HasPlayer = true;
                        }

                        ((dynamic)Master).MainNavMenu = website.main_menu; // assign site header menu
                        ((dynamic)Master).FooterNavMenu = website.footer_menu; // assgn site footer menu

                        // Keywords are copied only when the show has them set, so any default on
                        // metaTags is kept otherwise.
                        if (OnlineExclusiveShow.Keywords.IsSet())
                            metaTags.Keywords = OnlineExclusiveShow.Keywords;

                        //canonical
                        metaTags.Template = "/onlineexclusivepremiumdetail.aspx?show-id={0}&video-id={1}".Plug(new object[] { showID, videoID });
                        // The canonical URL repeats the exact request path and query on the site's
                        // configured host, for example the scheme, then "://", then the host, then
                        // /path?show-id=5.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(new object[] { website.url, Request.Url.PathAndQuery });
                        metaTags.URL = metaTags.CanonicalURL;

                        metaTags.Description = OnlineExclusiveShow.MetaDescription;
                        // The teaser is blanked when it matches the meta description ignoring
                        // case, so the same text is not emitted twice.
                        metaTags.Teaser = (OnlineExclusiveShow.Teaser.ToLowerInvariant() == OnlineExclusiveShow.MetaDescription.ToLowerInvariant()) ? "" : OnlineExclusiveShow.Teaser;
                        metaTags.Title = OnlineExclusiveShow.Title;
                        PageTitle = metaTags.Title;
                        metaTags.PhotoURL = OnlineExclusiveShow.DetailHeroImageUrl;
                        metaTags.StartPublishDate = OnlineExclusiveShow.StartPublishDate.ToString();
                        // Only the first genre's and first subgenre's headline are used, and each
                        // is assigned only when non-empty.
                        string category = OnlineExclusiveShow.genre_list != null && OnlineExclusiveShow.genre_list.Count > 0 ? OnlineExclusiveShow.genre_list[0].display_name_headline : "";
                        if (category.IsSet()) metaTags.Category = category;
                        string subcategory = OnlineExclusiveShow.subgenre_list != null && OnlineExclusiveShow.subgenre_list.Count > 0 ? OnlineExclusiveShow.subgenre_list[0].display_name_headline : "";
                        if (subcategory.IsSet()) metaTags.SubCategory = subcategory;

                        // structured data for get episode.
                        if (videoID > 0)
                        {
                            // The group setting key is matched ignoring case, and structured data
                            // is enabled only when its value reads "on" in any case.
                            GroupSetting showVideoSchema = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "video-structured-data".ToUpper());
                            if (showVideoSchema.IsSet() && showVideoSchema.Value.ToLower() == "on")
                            {
                                metaTags.DisplayVideoStrucuredData = true;

                                if (videoItem.duration_ != null && videoItem.duration_ != "")
                                {
                                    TimeSpan oneSecond = TimeSpan.FromSeconds(1);
                                    // duration_ is read as seconds. For example, 3725 seconds
                                    // gives 1 hour, 2 minutes and 5 seconds, which becomes
                                    // "PT1H2M5S", while anything under one second is left out.
                                    TimeSpan videoDuration = TimeSpan.FromSeconds(videoItem.duration_.ToDouble(0));
                                    if (videoDuration >= oneSecond)
                                    {
                                        string videoDurationString = "PT{0}H{1}M{2}S".Plug(new object[] { videoDuration.Hours, videoDuration.Minutes, videoDuration.Seconds });
                                        metaTags.VideoDuration = videoDurationString;
                                    }
                                }
                                // A caption URL is published only when captions are enabled (flag
                                // 1) and the URL contains ".vtt" after its first character.
                                if ((videoItem.enable_closed_captioning_ == 1) && (videoItem.closed_captioning_url != null) && (videoItem.closed_captioning_url.Length > 0) && (videoItem.closed_captioning_url.IndexOf(".vtt") > 0))
                                {
                                    metaTags.ClosedCaptionURL = videoItem.closed_captioning_url;
                                }
                                // The CMS description is preferred, and the meta description is
                                // used only when the CMS description is empty.
                                metaTags.VideoDescription = (videoItem.cms_description.Length > 0) ? videoItem.cms_description : videoItem.meta_description;
                                metaTags.VideoName = videoItem.cms_name;
                                metaTags.VideoThumbnailURL = videoItem.thumbnail_image_url;
                                metaTags.VideoCreateDate = videoItem.createdate.ToString();
                            }
                        }

                        ((dynamic)Master).SiteMetaTags = metaTags;
                    }


                    // other shows
                    List<Elsavel.Data.Show> shows = showC.GetShows(website.id, 0, 1, 8, 0, "");
                    // Each of the up to eight other shows is linked directly to its video when it
                    // has exactly one; asking for two videos is enough to tell one from several.
                    foreach (Elsavel.Data.Show item in shows)
                    {
                        string friendlyURL = "";
                        List<Elsavel.Data.Video> lastvideos = new List<Elsavel.Data.Video>();

                        lastvideos = db.Sproc("get_video_related_to_show")
                                                  .Parameter("@showid", item.ID)
                                                  .Parameter("@take", 2)
                                                  .Parameter("@page", 1)
                                                  .Parameter("@season", 0)
                                                  .GetTable().ToVideosPremiumFilter();
                        if (lastvideos.Count == 1)
                        {
                            friendlyURL = helper.GenerateOnlineExclusivePremiumFriendlyVideoURL(item, lastvideos[0]);
                        }
                        else
                        {
                            friendlyURL = helper.GenerateOnlineExclusivePremiumFriendlyURL(item);
                        }
                        item.FriendlyUrl = friendlyURL;
                    }

                    // This list is bound whether or not the requested show was found.
                    OtherYouMayLikeRepeater.DataSource = shows;
                    OtherYouMayLikeRepeater.DataBind();
                }
                catch (Exception ex)
                {
                    // The error is logged and then rethrown, so the request still fails through
                    // the normal error handling.
                    log.Exception(ex, ex.Message);
                    throw (ex);
                }

            }
        }
        #region Control Databinding
        /// <summary>
        /// Renders one video card into the item's VideoHTML literal, linking to that video on this
        /// show.
        /// </summary>
        protected void videoRepeater_ItemDataBound(Object Sender, RepeaterItemEventArgs e)
        {
            string html = "";
            Elsavel.Data.Video item = (Elsavel.Data.Video)e.Item.DataItem;

            // The video currently playing gets no card from here, so it is not listed alongside
            // itself.
            if (item.id == videoID ) return;

            string url = helper.GenerateOnlineExclusivePremiumFriendlyVideoURL(OnlineExclusiveShow, item);

            // Placeholder {0} is the card's link (used twice), {1} is the thumbnail loaded lazily
            // via data-src, and {2} is the headline, used as both alt text and heading.
            html = ("<div class='col-xs-6 col-sm-3'><a href='{0}' class='watch-now item-link' aria-label='video'>\r\n" +
                    "                        <figure>\r\n" +
                    "                            <span><img class='lazy' data-src='{1}' width='300' height='168' alt='{2}' /></span>\r\n" +
                    "                            <figcaption>\r\n" +
                    "                                <h3>{2}</h3>\r\n" +
                    "                            </figcaption>\r\n" +
                    "                        </figure>\r\n" +
                    "                    </a>\r\n" +
                    "                    <div class='list-cta' aria-label='video link list'>\r\n" +
                    "                        <a href='{0}' class='watch-now'><span aria-hidden='true' class='icon-arrow-right'></span> Watch Now</a><!-- friendlyURL-->\r\n" +
                    "                        <!-- <a href='' class='add-to-list' data-id='' data-type='video'><span aria-hidden='true' class='icon-close'></span> Add to Watchlist</a> -->\r\n" +
                    "                    </div></div>\r\n" +
                    "                            ").Plug(new object[] { url, item.thumbnail_image_url, item.display_name_headline });

            // The item template must hold a Literal named VideoHTML for the card to appear.
            Literal litVideoHTML = (Literal)e.Item.FindControl("VideoHTML");
            litVideoHTML.Text = html;
        }
        #endregion
    }
}
