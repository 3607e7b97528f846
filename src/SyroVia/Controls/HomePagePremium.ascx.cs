/*
 * Assembles the premium magazine home page. It runs on first load only, and only when WebsiteType
 * equals "magazinepremium" in any case. The host must set the public lists and objects before
 * OnLoad. OnLoad passes the carousel and latest articles to child controls, computes
 * pagerPageCount, builds showTitleHTML and tvvideohtml for the TV video block, merges the TV promo
 * with the online exclusives into one repeater, and forwards the trending video lists.
 * TwofeaturedArticles_ItemDataBound fills each featured-article row with a headline, a sponsor
 * block or shortened teaser, a thumbnail with fallback, and a content-type link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel.Data;
using Elsavel;



namespace SyroVia.Controls
{
    public partial class HomePagePremium : BaseUserControl
    {
        public List<ArticleListing> topArticleCarousel { get; set; }
        public List<ArticleListing> latestArticles { get; set; }
        public Promo tvPromo { get; set; }
        public Video tv_video { get; set; }
        public Show show { get; set; }
        public int websiteid { get; set; }
        public string WebsiteType { get; set; }
        public string TVPromoHtml { get; set; }
        public string showTitleHTML;
        public string tvvideohtml;
        public string GAEventLocation;
        public List<AdTagsDisplay> adtaglist { get; set; }

        public string showScenesURL { get; set; }

        public string videourl { get; set; }

        public string video_listing_url;
        public int videoPlayerID;
        public Video FeaturedVideo;
        public string featuredVideoHeadline;
        public int pagerPageCount { get; set; }

        public List<Promo> OnlineExclusivePromos { get; set; }

        public List<Promo> WatchPromos { get; set; }
        public List<Video> PopularVideos { get; set; }
        public List<Video> CantMissVideos { get; set; }
        public Promo MagPromoSubscribe { get; set; }


        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {

                base.OnLoad(e);
                BasePage thisPage = this.BasePage;
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // Copied from the host page so markup and later code can read the site id from
                // this control.
                websiteid = thisPage.websiteID;

                //magazine premium
                if (WebsiteType == null) { return; }
                // A null WebsiteType has already returned above. Any other type leaves every child
                // control and HTML string at its default.
                if (WebsiteType.ToLowerInvariant() == "magazinepremium")
                {
                    // A placeholder HTML comment, since nothing later in OnLoad assigns
                    // TVPromoHtml.
                    TVPromoHtml = "<!-- not set yet -->";

                    Helper help = new Helper();


                    #region Latest Articles
                    // Each child control is assigned only when its list has items; otherwise it
                    // keeps its own defaults.
                    if (topArticleCarousel.Safe().Any())
                    {
                        TopCarousel.ArticleList = topArticleCarousel;
                    }


                    if (latestArticles.Safe().Any())
                    {
                        ArticleListingControlLatest.ArticleListingData = latestArticles;
                        ArticleListingControlLatest.CSSNote = "feat-img-sm";
                        ArticleListingControlLatest.SubContentCount = -1;



                        // The row total comes from the first row, and the page size is fixed at 5.
                        // Casting to double avoids integer division: 23 rows give ceiling(4.6) = 5
                        // pages, where integer division would give 4.
                        int total_row_count = latestArticles[0].total_row_count;
                        int take_rows = 5;
                        pagerPageCount = (int)Math.Ceiling((double)total_row_count / (double)take_rows);

					}
                    #endregion

                    #region Latest Video

                    // Only a featured video with a positive id sets the headline; otherwise
                    // featuredVideoHeadline stays null.
                    if (FeaturedVideo != null && FeaturedVideo.id > 0)
                    {
                        featuredVideoHeadline = FeaturedVideo.display_name_headline;
                    }

                    if (tv_video != null)
                    {

                        // The magazine home page is fetched only when a TV video exists, and only
                        // to read its video listing URL. The player id comes from the website
                        // settings.
                        MagazineHomePage hp = thisPage.GetMagazineHomePageFromCache(thisPage.cacheKeyHomePage, thisPage.website.magazine_homepage.id, thisPage.website.id);
                        video_listing_url = hp.video_listing_url;
                        videoPlayerID = thisPage.website.vod_video_player.id;



                        // When a show is present, the heading is the show title. The video link is
                        // the show's generated URL plus "/" and the video id (for example, "/42"
                        // for id 42), and the button links to the show's scenes URL.
                        if (show != null)
                        {
                            showTitleHTML = string.Format(@"<h2><span>{0}</span></h2>", show.Title);

                            Helper helper = new Helper();
                            showScenesURL = helper.GenerateShowVideoFriendlyURL(show);
                            videourl = helper.GenerateShowVideoFriendlyURL(show) + "/" + tv_video.id;

                            tvvideohtml = string.Format(@"<h3><a href='{0}'>{1}</a></h3>
            <p>{2}</p>
            <a href='{3}' class='btn'>Watch More Scenes</a>", videourl, tv_video.display_name_headline, tv_video.teaser, showScenesURL);
                        }
                        else
                        {
                            // When there is no show, the heading is generic, the video headline is
                            // not linked, and the button points to the site's video listing URL.
                            showTitleHTML = "<h2><span>Latest Video</span></h2>";
                            tvvideohtml = string.Format(@"<h3>{0}</h3>
            <p>{1}</p>
            <a href='{2}' class='btn'>Watch More Videos</a>", tv_video.display_name_headline, tv_video.teaser,
                                                         video_listing_url);

                        }
                    }
                    #endregion

                    #region Online Exclusive
                    // The TV promo always comes first, followed by the exclusives. One TV promo
                    // and three exclusives give a four-item list with the TV promo at index 0.
                    if (OnlineExclusivePromos.Safe().Any() || tvPromo != null)
                    {
                        WatchPromos = new List<Promo>();
                        if (tvPromo != null) WatchPromos.Add(tvPromo);
                        if (OnlineExclusivePromos.Safe().Any()) WatchPromos.AddRange(OnlineExclusivePromos);

                        if (WatchPromos != null && WatchPromos.Count > 0)
                        {
                            OnlineExclusivePromoRepeater.DataSource = WatchPromos;
                            OnlineExclusivePromoRepeater.DataBind();
                            OnlineExclusivePromoRepeater.Visible = true;
                        }
                    }
                    #endregion

                    #region Trending
                    // Each list is assigned separately, so an empty popular list does not stop the
                    // can't-miss list from being passed on.
                    if (PopularVideos.Safe().Any())
                    {
                        TrendingVideosControl.TrendingVideoList = PopularVideos;
                    }

                    if (CantMissVideos.Safe().Any())
                    {
                        TrendingVideosControl.CantMissVideoList = CantMissVideos;
                    }

                    #endregion

                }
            }
        }

        /// <summary>
        /// Each static wrapper builds a new Helper per call and returns its result unchanged.
        /// </summary>
        protected static string FormatEditorialLink(ArticleListing a)
        {
            Helper helper = new Helper();
            return helper.GenerateEditorialFriendlyURL(a);
        }

        protected static string FormatByline(ArticleListing a)
        {
            Helper helper = new Helper();
            return helper.SetUpBylineAndPostedDate(a);
        }

        public static string TruncateTeaser(ArticleListing a)
        {
            Helper helper = new Helper();
            return helper.TruncateTeaser(a);
        }


        protected void TwofeaturedArticles_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {

            //get the article and bind to controls
            var ritem = (ArticleListing)e.Item.DataItem;

            ((Literal)e.Item.FindControl("LinkHeadline")).Text = ritem.link_headline.ToNonSpecialCharacters();
            ((Literal)e.Item.FindControl("LinkHeadline1")).Text = HttpUtility.HtmlEncode(ritem.link_headline.ToNonSpecialCharacters());
            ((Literal)e.Item.FindControl("LinkHeadline2")).Text = HttpUtility.HtmlEncode(ritem.link_headline.ToNonSpecialCharacters());
            ((Literal)e.Item.FindControl("LinkHeadline3")).Text = HttpUtility.HtmlEncode(ritem.link_headline.ToNonSpecialCharacters());
            ((Literal)e.Item.FindControl("LinkHeadline4")).Text = HttpUtility.HtmlEncode(ritem.link_headline.ToNonSpecialCharacters());


            // Sponsored articles show the sponsor block. Unsponsored articles show the teaser in a
            // paragraph instead.
            if (ritem.sponsor_id > 0)
            {
                string sponsoredByText = "Sponsored By";
                ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = string.Format("<div class='is-sponsored'>{1}<br /><strong>{0}</strong></div>", ritem.sponsor_name, (ritem.hide_sponsor_text == 1 ? "" : sponsoredByText));
            }
            else
            {
                // A teaser under 95 characters is shown whole. A longer one is cut to 95
                // characters and then back to its last space, with "..." added. If that last space
                // is at index 90, the first 90 characters plus "..." are shown.
                if (ritem.teaser.Length < 95)
                {
                    ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = string.Format("<p>{0}</p>", ritem.teaser);
                }
                else
                {
                    var sTease = ritem.teaser.Substring(0, 95);
                    var str = sTease.Substring(0, sTease.LastIndexOf(" ")) + "...";
                    ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = string.Format("<p>{0}</p>", str);
                }

            }



            if (ritem.video_id > 0)
            {
                ((Literal)e.Item.FindControl("isVideo")).Text = " video";
            }


            // The large thumbnail is used unless it is null or empty; in either case the hero
            // image URL takes its place.
            string thumb = ritem.large_thumbnail_image_url;
            if (thumb != null)
            {
                if (thumb.Length == 0)
                {
                    thumb = ritem.hero_image_url;
                }
            }
            else
            {
                thumb = ritem.hero_image_url;
            }
            ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text = thumb;



            bool IsChannelListing = false;

            bool CreateListingURL = false;




            ListingPage thisListingPageData = new ListingPage();
            Helper thisHelper = new Helper();


            // This follows the same order as the recommended listing control: sub content type
            // first, then main content type. Here, though, it reads the listing_page already held
            // on the type and makes no db call.
            if (ritem.article_sub_content_type > 0)
            {
                if ((BasePage.website.article_sub_content_types.Safe()).Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        ArticleSubContentType thisArticleContentType = BasePage.website.article_sub_content_types.Find(r => r.id == ritem.article_sub_content_type);
                        if (thisArticleContentType != null)
                        {

                            if (thisArticleContentType.listing_page != null)
                            {
                                thisListingPageData = thisArticleContentType.listing_page;
                                IsChannelListing = true;
                            }
                        }
                    }
                }
            }

            // The fallback to the main content type runs only when the sub-type path left the
            // listing page id at 0.
            if (thisListingPageData.id == 0)
            {



                if ((BasePage.website.article_content_types.Safe()).Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        ArticleContentType thisArticleContentType = BasePage.website.article_content_types.Find(r => r.id == ritem.article_content_type);
                        if (thisArticleContentType != null)
                        {

                            if (thisArticleContentType.listing_page != null)
                            {
                                thisListingPageData = thisArticleContentType.listing_page;
                                IsChannelListing = true;
                            }
                        }
                    }
                }
            }






            // subContentCount is fixed at 0, so the content-type link is written for every row. It
            // uses whichever listing page was resolved above, or the new ListingPage when none
            // was.
            int subContentCount = 0;
            if (subContentCount == 0)
            {
                string channelListingURL = thisHelper.GenerateListingFriendlyURL(thisListingPageData);
                ((Literal)e.Item.FindControl("ContentTypeLink")).Text = string.Format("<a href='{0}' class='tag btn'>{1}</a>", channelListingURL, thisListingPageData.link_headline);
            }
        }
    }
}
