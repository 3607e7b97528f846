/*
 * Builds the page for a single show. It reads the show ID and an optional season from the route or
 * query string, loads the show and its season videos through a short-lived cache, and fills the
 * promo fields, the video repeater, a strip of other shows and the meta tags. All of this runs
 * once in Page_Init on the first request and not on postbacks. The video repeater's item handler
 * then writes each tile's HTML and relies on OnlineExclusivePremiumShow having been set before
 * binding. The show and its video list are each cached for 30 seconds under keys built from the
 * show ID and the season.
 */
#region NameSpaces
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using Newtonsoft.Json.Linq;
using System.Linq;
using SyroVia.Controls;
#endregion

namespace SyroVia
{
    /// <summary>
    /// Members used here but not declared, such as website, websiteID, cache, cacheKey, db,
    /// metaTags and log, come from BasePage.
    /// </summary>
    public class OnlineExclusivePremium : BasePage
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
        protected string seasonNumber;

        protected int showID = 0;
        protected int start = 0;
        /// <summary>
        /// Paging values passed to the related-videos procedure for the main show; Page_Init sets
        /// take to 99 and page to 1.
        /// </summary>
        protected int take = 0;
        protected int page = 0;
        protected Helper helper = new Helper();

        /* filter items */
        public string extra_content_css;

        public Elsavel.Data.Menu subNav { get; set; }
        public int pagerPageCount { get; set; }
        public int pagerCurrentPage { get; set; }

        public Elsavel.Data.SubGenre subGenreItem;

        public MagazineHomePage magazineHomepage { get; set; }

        public Show OnlineExclusivePremiumShow { get; set; }

        /// <summary>
        /// Promo fields read by the markup; they come from the show's first promo when one exists,
        /// otherwise from the show's own images and text.
        /// </summary>
        public string promoImg;
        public string promoImgBG;
        public string promoMarkerText;
        public string promoLinkText;
        public string promoPageTitle;
        public string promoSeason;
        public string promoLinkToItem;
        public string friendurl;
        /// <summary>
        /// URL of the first main-menu item whose URL contains "watchall", or empty when no item
        /// does.
        /// </summary>
        public string watchURL;
        public int websiteid;
        public int listingID;
        protected AdControl                    headerscript;
        protected Repeater                     videoRepeater;
        protected Repeater                     OtherYouMayLikeRepeater;

        #region Page events

        /// <summary>
        /// Does all of the page's loading on the first request only; on a postback none of these
        /// fields are set and neither repeater is bound here.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Runs the base page's load step during Init, so it comes before the inherited
                // members are read below.
                base.OnLoad(e);

                websiteid = websiteID;

                /* hide the footer */
                FooterMagazineGlobal footer = Master.FindControl("FooterMagazineGlobal") as FooterMagazineGlobal;
                if (footer != null) footer.Visible = false;

                watchURL = "";


                // Lowercasing makes the match case-insensitive, and the loop stops at the first
                // hit, so earlier menu items win.
                foreach (MenuItems item in website.main_menu.ArrayOfMenuItems)
                {
                    if (item.url.ToLower().Contains("watchall"))
                    {
                        watchURL = item.url;
                        break;
                    }
                }

                // The ID is tried from the route value, then the id query parameter, then show-id,
                // keeping the first non-zero one; if all three give zero the request is redirected
                // to /default.aspx.
                showID = Page.RouteData.Values["id"].ToInt(0);
                if (showID == 0) showID = Request.QueryString["id"].ToInt(0);
                if (showID == 0) showID = Request.QueryString["show-id"].ToInt(0);
                if (showID == 0) Response.Redirect("/default.aspx");

                take = 99;
                page = 1;

                // An empty route value counts as missing too, so the query string is tried next; a
                // missing query value ends as an empty string, which is later turned into "0".
                seasonNumber = Page.RouteData.Values["season"].ToStringOrNull();
                if (seasonNumber == null || seasonNumber == "") seasonNumber = Request.QueryString["season"];
                if (seasonNumber == null || seasonNumber == "") seasonNumber = "";
                



                // Marks the response as publicly cacheable until cacheSeconds from now, and
                // SetValidUntilExpires keeps the cached copy in use until then even when the
                // client sends cache-control headers.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);



                int vid        = Request.QueryString["vid"].ToInt(0) == 0 ? 0 : Request.QueryString["vid"].ToInt(0);
                magazineHomepage = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);
                ShowsController showscontroller = new ShowsController();
                string RelatedVideosCacheKey = "";

                // Any failure below is logged and thrown again, so the request still fails.
                try
                {
                    /* get the show info */
                    if (showID > 0)
                    {
                        /* check the cache first */
                        RelatedVideosCacheKey = cacheKey + "/onlineexclusivepremium/{0}/{1}".Plug(showID.ToString(), seasonNumber);
                        // The key holds the show ID and the raw season text: show 42 with season
                        // "3" gives cacheKey + "/onlineexclusivepremium/42/3", and with no season
                        // the key ends in "/42/". On a miss the show is loaded by ID and kept for
                        // 30 seconds.
                        OnlineExclusivePremiumShow = (Show)cache.Get(RelatedVideosCacheKey);

                        if (OnlineExclusivePremiumShow == null)
                        {
                            OnlineExclusivePremiumShow = showscontroller.GetByID(showID, websiteID);
                            cache.Set(RelatedVideosCacheKey, OnlineExclusivePremiumShow, DateTime.UtcNow.AddSeconds(30));
                        }
                        
                    }

                    


                    // Everything below is skipped when no show was found, including for a negative
                    // ID, which passes the redirect check but not the showID > 0 check; the promo
                    // fields and both repeaters are then left unset.
                    if (OnlineExclusivePremiumShow != null)
                    {

                        
                        /* used for masthead and promo zone */
                        /* the promo image might exist in the promo list */
                        List<Promo> promoList = OnlineExclusivePremiumShow.promo_list;
                        // Only the first promo in the list is used.
                        if (promoList != null && promoList.Count > 0)
                        {
                            // Prefers the small background image and falls back to the full one
                            // when the small URL is null or empty.
                            promoImg = promoList[0].background_image_url_sm != null && promoList[0].background_image_url_sm != "" ? promoList[0].background_image_url_sm : promoList[0].background_image_url;
                            promoImgBG = promoList[0].background_image_url;
                            promoLinkText = promoList[0].link_text;
                            promoMarkerText = promoList[0].marker_text;
                            promoPageTitle = promoList[0].page_title;
                            promoLinkToItem = promoList[0].url_link_to_item;
                            promoSeason = promoList[0].time_text;


                        }
                        else
                        {
                            promoImg = OnlineExclusivePremiumShow.dvd_thumbnail_image_url;
                            // Prefers the detail hero image, then the listing hero image.
                            promoImgBG = OnlineExclusivePremiumShow.DetailHeroImageUrl != null && OnlineExclusivePremiumShow.DetailHeroImageUrl != "" ? OnlineExclusivePremiumShow.DetailHeroImageUrl : OnlineExclusivePremiumShow.ListingHeroImageUrl;
                            promoPageTitle = OnlineExclusivePremiumShow.Title;
                            promoLinkText = OnlineExclusivePremiumShow.Description;

                            

                        }




                        // With no season given, the procedure is called with "0", and the video
                        // cache key below uses that value too.
                        if(seasonNumber == null || seasonNumber == "")
                        {
                            seasonNumber = "0";
                        }
                        // Appended with no separator: show 42 with season "3" gives
                        // ".../42/3videos/season3", and no season gives ".../42/videos/season0",
                        // because the show key kept the empty season while this key uses "0".
                        string RelatedVideoCacheKey = RelatedVideosCacheKey + "videos/" + "season"+seasonNumber;
                        List<Video> list = (List<Video>)cache.Get(RelatedVideoCacheKey);
                        // An empty cached list counts as a miss, so the procedure is queried
                        // again.
                        if(list == null || list.Count == 0)
                        {
                            list = db.Sproc("get_video_related_to_show")
                            .Parameter("@showid", showID)
                            .Parameter("@take", take)
                            .Parameter("@page", page)
                            .Parameter("@season", seasonNumber)
                            .GetTable()
                            .ToVideosPremiumFilter();
                        }


                        // Only a non-empty list is attached, bound and cached; with no videos the
                        // repeater stays unbound.
                        if (list != null && list.Count > 0) //list data
                        {
                            OnlineExclusivePremiumShow.video_list = list;
                            // Stores the show again under its own key, so later cache hits get it
                            // with its video list attached; this also restarts its 30-second
                            // lifetime.
                            cache.Set(RelatedVideosCacheKey, OnlineExclusivePremiumShow, DateTime.UtcNow.AddSeconds(30));
                            videoRepeater.DataSource = list;
                            videoRepeater.DataBind();

                            cache.Set(RelatedVideoCacheKey, list, DateTime.UtcNow.AddSeconds(30));
                        }

                        // Fetches eight shows for the other-you-may-like strip; each one gets its
                        // own procedure call below, so a page load can make up to eight extra
                        // queries.
                        List<Show> otherYouMayLike = showscontroller.GetShows(websiteid, id: 0, page: 1, take: 8, level:0);
                        foreach (Show oylItem in otherYouMayLike)
                        {
                            string friendlyUrl = "";
                            List<Video> vids = new List<Video>();
                            // Asks for at most two season-0 videos, which is enough to tell a show
                            // with exactly one video from a show with more.
                            vids = db.Sproc("get_video_related_to_show")
                                .Parameter("@showid", oylItem.ID)
                                .Parameter("@take", 2)
                                .Parameter("@page", 1)
                                .Parameter("@season", 0)
                                .GetTable()
                                .ToVideosPremiumFilter();

                            // A show with a single video links straight to that video; a show with
                            // none or several links to the show page.
                            if (vids.Count == 1)
                            {
                                friendlyUrl = helper.GenerateOnlineExclusivePremiumFriendlyVideoURL(oylItem,vids[0]);
                            }
                            else
                            {
                                friendlyUrl = helper.GenerateOnlineExclusivePremiumFriendlyURL(oylItem);
                            }

                            oylItem.FriendlyUrl = friendlyUrl;


                        }
                        OtherYouMayLikeRepeater.DataSource = otherYouMayLike;
                        OtherYouMayLikeRepeater.DataBind();

                        /* end other you may like */

                        /* setup meta tags */
                        if (OnlineExclusivePremiumShow.Keywords.IsSet()) metaTags.Keywords = OnlineExclusivePremiumShow.Keywords;
                        metaTags.Template = "/onlineexclusivepremium.aspx?show-id={0}".Plug(showID);
                        // The canonical URL keeps the request's path and query, so different query
                        // strings give different canonical URLs.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = OnlineExclusivePremiumShow.MetaDescription;
                        // The teaser is dropped when it matches the meta description apart from
                        // letter case, so the same text is not repeated.
                        metaTags.Teaser = OnlineExclusivePremiumShow.Teaser.ToLowerInvariant() == OnlineExclusivePremiumShow.MetaDescription.ToLowerInvariant() ? "" : OnlineExclusivePremiumShow.Teaser;
                        metaTags.Title = OnlineExclusivePremiumShow.Title;
                        PageTitle = metaTags.Title;
                        metaTags.PhotoURL = OnlineExclusivePremiumShow.DetailHeroImageUrl;
                        metaTags.StartPublishDate = OnlineExclusivePremiumShow.StartPublishDate.ToString();

                        // Category and subcategory come from the first genre and the first
                        // subgenre; an empty headline leaves that tag as it was.
                        string main_category = OnlineExclusivePremiumShow.genre_list != null && OnlineExclusivePremiumShow.genre_list.Count > 0 ? OnlineExclusivePremiumShow.genre_list[0].display_name_headline : "";
                        if (main_category.IsSet()) metaTags.Category = main_category;

                        string sub_category = OnlineExclusivePremiumShow.subgenre_list != null && OnlineExclusivePremiumShow.subgenre_list.Count > 0 ? OnlineExclusivePremiumShow.subgenre_list[0].display_name_headline : "";
                        if (sub_category.IsSet()) metaTags.SubCategory = sub_category;

                        /* setup open graph tags */
                        ((dynamic)Master).SiteMetaTags = metaTags;
                        /* end setup meta tags */

                        
                        MenuService menuService = new MenuService();
                    }
                }
                catch (Exception ex)
                {
                    // Records the exception with its message before passing it on.
                    log.Exception(ex, ex.Message);
                    throw ex;
                }
            }
        }

        #endregion

        #region Repeater events


        /// <summary>
        /// Renders one video tile per bound item; building the link needs
        /// OnlineExclusivePremiumShow, which Page_Init sets before it binds the repeater.
        /// </summary>
        protected void videoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            string htmlBlock = "";


            Video item = (Video)e.Item.DataItem;

            string friendlyUrl = helper.GenerateOnlineExclusivePremiumFriendlyVideoURL(OnlineExclusivePremiumShow, item);

            // The video link fills both anchors and the headline fills both the alt text and the
            // heading; the image URL goes into data-src rather than src, together with the lazy
            // class.
            htmlBlock = @"<a href='{0}' aria-label='video'>
                        <figure>
                            <span><img class='lazy' data-src='{1}' width='300' height='168' alt='{2}' /></span>
                            <figcaption>
                                <h3>{2}</h3>
                            </figcaption>
                        </figure>
                    </a>
                    <div class='list-cta' aria-label='video link list'>
                        <a href='{0}' class='watch-now'><span aria-hidden='true' class='icon-arrow-right'></span> Watch Now</a><!-- friendlyURL-->
                        <!-- <a href='' class='add-to-list' data-id='' data-type='video'><span aria-hidden='true' class='icon-close'></span> Add to Watchlist</a> -->
                    </div>
                            ".Plug(friendlyUrl, item.thumbnail_image_url, item.display_name_headline);


            ((Literal)e.Item.FindControl("VideoHTML")).Text = htmlBlock;
        }

        #endregion
    }
}
