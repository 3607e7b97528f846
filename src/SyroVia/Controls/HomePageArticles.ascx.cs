using Elsavel;
using Elsavel.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web;

namespace SyroVia.Controls
{
    /// <summary>
    /// Important note to developers: This user control Magazine Homepage Colummn A (Featured Articles/Media) Page is
    /// inherited from BaseUserControl.
    /// </summary>
    public partial class HomePageArticles : BaseUserControl
    {
        #region public attributes

        public Elsavel.Helper h = new Elsavel.Helper();

        public bool useOnSalesPage = false;

        public bool noArticlesFound = false;

        /// <summary>
        /// List of featured articles:.
        /// </summary>
        public List<ArticleListing> featuredArticles
        {
            get;
            set;
        }

        /// <summary>
        /// List of latest articles:.
        /// </summary>
        public List<ArticleListing> latestArticles
        {
            get;
            set;
        }

        /// <summary>
        /// List of popular articles:.
        /// </summary>
        public List<ArticleListing> popularArticles
        {
            get;
            set;
        }

        /// <summary>
        /// Article or Promo: Contains information about which article/promo should show at the top of the column.
        /// </summary>
        public ArticleListing promoArticle
        {
            get;
            set;
        }

        public string showTitleHTML;
         
        public string tvvideohtml;
    
        /// <summary>
        /// Ad images and URLs (Rail_Right and Bottom) located on the right rail and bottom of the article listing pages.
        /// </summary>
        public AdControl adcontrol
        {
            get;
            set;
        }

        public string GAEventLocation;
        

        /// <summary>
        /// Promo Setting: Contains information on which issue promo to show to users.
        /// </summary>
        public Elsavel.Data.Promo previewIssue
        {
            get;
            set;
        }

        /// <summary>
        /// Promo Setting: Contains information on which TV promo to show to users.
        /// </summary>
        public Elsavel.Data.Promo tvPromo
        {
            get;
            set;
        }

        /// <summary>
        /// Video: Contains information about a video selected by editors to accompany a TV Promo.
        /// </summary>
        public Elsavel.Data.Video tv_video
        {
            get;
            set;
        }

        /// <summary>
        /// Show Information: If this is null, we know the parent page has key/value pair "show_id" in PageExtraFields.
        /// </summary>
        public Show show
        {
            get;
            set;
        }

        public Elsavel.Data.Promo podcastPromo
        {
            get;
            set;
        }

        public string video_listing_url;
        public int videoPlayerID;

        public Elsavel.Data.Video FeaturedVideo;
        public string featuredVideoHeadline;

        /// <summary>
        /// List of promos set by editors expires on today's date or later
        /// to show users in the OnlineExclusivePromos Panel located on the right rail.
        /// </summary>
        public List<Promo> OnlineExclusivePromos
        {
            get;
            set;
        }

        public List<Promo> WatchPromos
        {
            get;
            set;
        }

        /// <summary>
        /// Display the top five popular videos by website id.
        /// </summary>
        public List<Video> PopularVideos
        {
            get;
            set;
        }

        public string listingpage
        {
            get;
            set;
        }

        public string articleType
        {
            get;
            set;
        }

        public string articleSubType
        {
            get;
            set;
        }

        /// <summary>
        /// Following by Elsavel's design having diplay = none; visibility;hidden for containers with certain
        /// text when ads fail to load.  Other user controls will have the same usage.
        /// </summary>
        public bool printAd { get; set; }

        /// <summary>
        /// Info   Listing Page ID.
        /// </summary>
        public int listingPageID
        {
            get;
            set;
        }

        /// <summary>
        /// Info   websiteid.
        /// </summary>
        public int websiteid
        {
            get;
            set;
        }

        public string WebsiteType { get; set; }

        /// <summary>
        /// Friendly URL for the article/promo chosen by editors.
        /// </summary>
        public string friendlyURL { get; set; }

        /// <summary>
        /// Friendly URL for articles chosen by editors.
        /// </summary>
        public string promoArticeFriendlyURL { get; set; }

        /// <summary>
        /// Content type for articles chosen by editors.
        /// </summary>
        public string promoArticeContentType { get; set; }

        public string promoArticleVideoCSS { get; set; }

        public string parentWebsite
        {
            get;
            set;
        }

        public string videourl
        {
            get;
            set;
        }

        public string TVPromoHtml
        {
            get;
            set;
        }

        public string websiteName;

        public Elsavel.Data.Menu InsideLatestMenu
        {
            get;
            set;
        }

        public List<AdTagsDisplay> adtaglist
        {
            get;
            set;
        }

        public string leaderboardAdHTML
        {
            get;
            set;
        }

        public string showScenesURL { get; set; }

        public int pagerPageCount
        {
            get;
            set;
        }

        public int pagerCurrentPage
        {
            get;
            set;
        }

        /// <summary>
        /// CSS Note=:  Due to the fact our site CSS require the site admin to type in ¨Add Content After¨ for editors,
        /// the CSS Note should be an empty string as we are using a different PageListing Asp.net page for listing.
        /// </summary>
        public string CSSNote { get; set; }

        public List<Promo> MagazineSalesPromos
        {
            get;
            set;
        }

        public Promo MagPromoSubscribe
        {
            get;
            set;
        }

        public Video SalesFeaturedVideo
        {
            get;
            set;
        }

        public string magzineSalesImageURL { get; set; }
        public string magzineSalesTargetURL { get; set; }

        public int contentTypeId { get; set; }

        public string salesVideosUrl { get; set; }

        public string videoIframeImageURL { get; set; }

        public string videoIframeURL { get; set; }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var page = BasePage;
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
            Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            // setting up info
            websiteid = page.websiteID;
            websiteName = page.website.display_name_headline;

            // A null WebsiteType skips all rendering, so the control outputs only its markup
            // defaults.
            if (WebsiteType == null) { }
            else
            {
                if (WebsiteType.ToLowerInvariant() == "magazine" ||
                    WebsiteType.ToLowerInvariant() == "magazinepremium")
                {
                    TVPromoHtml = "<!-- not set yet -->";
                    // adtaglist is read without a null check and must be set by the parent for
                    // magazine site types.
                    if (adtaglist.Count > 0)
                    {
                        foreach (var ad in adtaglist)
                        {
                            // The right sales ad is only wired up on the sales-page layout; the
                            // bottom ad below is wired up for every magazine page that has that
                            // tag.
                            if (useOnSalesPage && ad.ad_type.ToLowerInvariant().Equals("adpos_righta"))
                            {
                                adpos_rightSales.Story = ad.adtagDFP;
                                adpos_rightSales.AdId = ad.id;
                            }
                            if (ad.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                            {
                                adpos_bottomA.Story = ad.adtagDFP;
                                adpos_bottomA.AdId = ad.id;
                                adpos_bottomA.Visible = true;
                            }
                        }
                    }
                    if (latestArticles.Safe().Any())
                    {
                        this.ArticleListingControlLatest.ArticleListingData = latestArticles;
                        this.ArticleListingControlLatest.CSSNote = "feat-img-sm";
                        this.ArticleListingControlLatest.SubContentCount = -1;
                        // Every row carries the total row count, so the first row is enough. For
                        // example, 30 total rows with 12 per page gives ceil(2.5) = 3 pages.
                        var totalCount = this.latestArticles[0].total_row_count;
                        var pageSize = 12;
                        pagerPageCount = (int)Math.Ceiling((decimal)totalCount / pageSize);
                    }
                    if (noArticlesFound)
                    {
                        ArticleListingControlPanelNoneFound.Visible = true;
                    }

                    if (useOnSalesPage)
                    {
                        homepage_right_rail.Visible = false;
                        sales_page_right_rail.Visible = true;

                        adpos_rightSales.magzineSalesImageURL = magzineSalesImageURL;
                        adpos_rightSales.magzineSalesTargetURL = magzineSalesTargetURL;
                        adpos_rightSales.Visible = true;
                    }

                    //video column construct
                    if (FeaturedVideo != null && FeaturedVideo.id > 0)
                    {
                        featuredVideoHeadline = FeaturedVideo.display_name_headline;
                    }

                    //show bottom ad if show is not available
                    if (show == null)
                    {
                        // Order matters here: the bottom ad is first shown when there is no show,
                        // then hidden again below when there is nothing TV-related to pair it
                        // with.
                        adpos_bottomA.Visible = true;
                    }
                    // This check reads WatchPromos before it is rebuilt further down, so it sees
                    // the value passed in by the parent.
                    if ((WatchPromos == null || WatchPromos.Count == 0) && tv_video == null && tvPromo == null)
                    {
                        adpos_bottomA.Visible = false;
                    }

                    // show ad only for sales page.
                    if (useOnSalesPage && SalesFeaturedVideo != null)
                    {
                        // Only the first related sub-genre is used as the tag and in the link; an
                        // empty result leaves the video HTML unset.
                        var videoSubGenres = db.GetRelatedItemsWithWebsiteCache(SubGenre.Category, SalesFeaturedVideo.id, SalesFeaturedVideo.website, DateTime.Now.AddSeconds(this.BasePage.cacheSecondsLong), -1).ToSubGenres();

                        if (videoSubGenres.Any())
                        {
                        var select = videoSubGenres[0].id;
                        // The link has the form /videodetail/{friendly_url}/{sub-genre id}/{video
                        // id}.
                        var videoFriendlyLink = "/videodetail/{0}/{1}/{2}".Plug(
                                            SalesFeaturedVideo.friendly_url,
                                            select,
                                            SalesFeaturedVideo.id
                                           );

                        tvvideohtml =
                            @"<div class='article-content'>
                                        <a href='{1}' class='tag btn'>{0}</a>
                                        <h3><a href='{1}' onclick='_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]);'>
                                        {2}
                                        </a></h3>
                                        <div class='trim' data-lines='4'><p>{3}</p></div>
                                    </div>".Plug(
                                videoSubGenres[0].display_name_headline, //tag name
                                videoFriendlyLink, // video detail link
                                SalesFeaturedVideo.display_name_headline,  // video title
                                SalesFeaturedVideo.teaser   // video teaser
                                );
                        }
                    }



                    if (tv_video != null)
                    {
                        //Listing URL.
                        var dt = page.GetMagazineHomePageFromCache(page.cacheKeyHomePage, page.website.magazine_homepage.id,
                            page.website.id);
                        video_listing_url = dt.video_listing_url;
                        videoPlayerID = page.website.vod_video_player.id;

                        // see if we have a show to use for scenes
                        if (show != null)
                        {
                            // Values are plugged into HTML without encoding here, unlike the
                            // What's On block.
                            showTitleHTML = "<h2><span>{0}</span></h2>".Plug(show.Title);
                            showScenesURL = h.GenerateShowVideoFriendlyURL(this.show);
                            //show scenes link
                            var friendlyLink = "{0}/{1}/{2}".Plug(
                                       this.showScenesURL,
                                       h.CleanUpFriendlyURL(this.tv_video.friendly_url,
                                       this.tv_video.display_name_headline),
                                       this.tv_video.id
                                );

                            this.tvvideohtml =
                                @"<h3><a href='{0}'>{1}</a></h3>
            <p>{2}</p>
            <a href='{3}' class='btn'>Watch More Scenes</a>".Plug(
                                friendlyLink,
                                tv_video.display_name_headline,
                                tv_video.teaser,
                                this.showScenesURL
                                );
                        }
                        else
                        {
                            this.showTitleHTML = "<h2><span>Latest Video</span></h2>";
                            this.tvvideohtml =
                                @"<h3>{0}</h3>
                            <p>{1}</p>
                            <a href='{2}' class='btn'>Watch More Videos</a>".Plug(
                                    tv_video.display_name_headline,
                                    tv_video.teaser,
                                    video_listing_url
                                    );
                        }
                    }

                    // The list is rebuilt so the main TV promo always comes first, followed by the
                    // online exclusives.
                    if (OnlineExclusivePromos.Safe().Any() || tvPromo != null)
                    {
                        WatchPromos = new List<Promo>();
                        //main tv promo 
                        if (tvPromo != null)
                            WatchPromos.Add(tvPromo);

                        if (OnlineExclusivePromos.Safe().Any())
                            WatchPromos.AddRange(OnlineExclusivePromos);

                        if (WatchPromos != null && WatchPromos.Count > 0)
                        {
                            OnlineExclusivePromoRepeater.DataSource = WatchPromos;
                            OnlineExclusivePromoRepeater.DataBind();
                            OnlineExclusivePromoRepeater.Visible = true;
                        }
                    }

                    if (PopularVideos.Safe().Any())
                    {
                        this.RecentVideosControl.TrendingVideoList = PopularVideos;
                        this.RecentVideosControl.salesVideosUrl = this.salesVideosUrl;
                    }

                    // Sales promos are bound only on the sales-page layout, even when some are
                    // supplied.
                    if (MagazineSalesPromos != null && MagazineSalesPromos.Count > 0 && useOnSalesPage)
                    {
                        this.MagazineSalesPromosRepeater.DataSource = MagazineSalesPromos;
                        this.MagazineSalesPromosRepeater.DataBind();
                        this.MagazineSalesPromosRepeater.Visible = true;
                    }


                }
            }

        }

        protected static string FormatEditorialLink(ArticleListing a)
        {
            var h = new Helper();
            return h.GenerateEditorialFriendlyURL(a);
        }

        protected static string FormatByline(ArticleListing a)
        {
            var h = new Helper();
            return h.SetUpBylineAndPostedDate(a);
        }

        public static string TruncateTeaser(ArticleListing a)
        {
            var h = new Helper();
            return h.TruncateTeaser(a);
        }

        /// <summary>
        /// Firing on TwofeaturedArticles_ItemDataBound Event:.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">e.</param>
        protected void TwofeaturedArticles_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var h = new Helper();

            var ritem = (ArticleListing)e.Item.DataItem;

            ((Literal)e.Item.FindControl("LinkHeadline")).Text = ritem.link_headline.ToNonSpecialCharacters();
            //these are here for breaking the teaser text length in code c# 
            ((Literal)e.Item.FindControl("LinkHeadline1")).Text = HttpUtility.HtmlEncode(ritem.link_headline.ToNonSpecialCharacters());
            ((Literal)e.Item.FindControl("LinkHeadline2")).Text = HttpUtility.HtmlEncode(ritem.link_headline.ToNonSpecialCharacters());
            ((Literal)e.Item.FindControl("LinkHeadline3")).Text = HttpUtility.HtmlEncode(ritem.link_headline.ToNonSpecialCharacters());
            ((Literal)e.Item.FindControl("LinkHeadline4")).Text = HttpUtility.HtmlEncode(ritem.link_headline.ToNonSpecialCharacters());


            if (ritem.sponsor_id > 0)
            {
                var sponsoredByText = "Sponsored By";
                ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<div class='is-sponsored'>{1}<br /><strong>{0}</strong></div>".Plug(
                                       ritem.sponsor_name,
                                       ritem.hide_sponsor_text == 1 ? "" : sponsoredByText
                                     );
                //place in the thumb image, site check on error, use placeholder
                //doing this way as needed a check for missing images
                ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text =
                                h.MissingThumbnailCheck(ritem);
            }
            else
            {
                // Teasers of 95 characters or more are cut at the last space within the first 95
                // characters and get "..." appended. A 95-character slice with no space is kept
                // whole before "..." is appended.
                if (ritem.teaser.Length < 95)
                {
                    ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<p>{0}</p>".Plug(
                                        ritem.teaser
                                    );
                    ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text =
                                    ritem.hero_image_url;
                }
                else
                {
                    //cleaning up on trucnation splitting
                    var originalCopy = ritem.teaser.Substring(0, 95);
                    var lastSpace = originalCopy.LastIndexOf(" ");
                    var newCopy = (lastSpace >= 0 ? originalCopy.Substring(0, lastSpace) : originalCopy) + "...";
                    ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<p>{0}</p>".Plug(
                                       newCopy
                                   );

                    ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text =
                                    ritem.hero_image_url;
                }
            }

            if (ritem.video_id > 0)
            {
                ((Literal)e.Item.FindControl("isVideo")).Text = " video";
            }
            //get the content type and the article listing page for fix links for display
            var isSubContentType = false;
            var isContentType = false;
            var listingPage = new ListingPage();
            // The sub content type's listing page is preferred, but only when the item also has a
            // content type.
            if (ritem.article_sub_content_type > 0)
            {
                if (this.BasePage.website.article_sub_content_types.Safe().Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        var subContentList = this.BasePage.website.article_sub_content_types.Find(r =>
                                    r.id == ritem.article_sub_content_type
                                );
                        if (subContentList != null)
                        {
                            if (subContentList.listing_page != null)
                            {
                                listingPage = subContentList.listing_page;
                                isSubContentType = true;
                            }
                        }
                    }
                }
            }


            //assuming sub content does not have a listing page, used the content type's listing page
            if (listingPage.id == 0)
            {
                if (this.BasePage.website.article_content_types.Safe().Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        var contentList = this.BasePage.website.article_content_types.Find(r =>
                                    r.id == ritem.article_content_type
                                    );
                        if (contentList != null)
                        {
                            if (contentList.listing_page != null)
                            {
                                listingPage = contentList.listing_page;
                                isContentType = true;
                            }
                        }
                    }
                }
            }


            int ccc = 0;

            // The tag link is always written. If no listing page was found, it uses the empty
            // ListingPage.
            if (ccc == 0)
            {
                var ltgLink = h.GenerateListingFriendlyURL(listingPage);
                ((Literal)e.Item.FindControl("ContentTypeLink")).Text =
                                    "<a href='{0}' class='tag btn'>{1}</a>".Plug(
                                            ltgLink,
                                            listingPage.link_headline
                                            );
            }


        }

        /// <summary>
        /// Firing on PopularArticlesRepeater_ItemDataBound Event:.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">e.</param>
        protected void PopularArticlesRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var ritem = (ArticleListing)e.Item.DataItem;

            ((Literal)e.Item.FindControl("LinkHeadline")).Text = ritem.link_headline.ToNonSpecialCharacters();

            var h = new Helper();
            ((Literal)e.Item.FindControl("PopularThumbnailLiteral")).Text =
                            h.MissingThumbnailCheck(ritem);

            if (ritem.sponsor_id > 0)
            {
                var sponsoredByText = "Sponsored By";
                ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<div class='is-sponsored'>{1}<br /><strong>{0}</strong></div>".Plug(
                                       ritem.sponsor_name,
                                       ritem.hide_sponsor_text == 1 ? "" : sponsoredByText
                                     );

            }
            else
            {
                if (ritem.teaser.Length < 95)
                {
                    ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<p>{0}</p>".Plug(
                                        ritem.teaser
                                    );
                    ((Literal)e.Item.FindControl("SponsorTeaserText2")).Text = "<p>{0}</p>".Plug(
                                        ritem.teaser
                                    );

                    ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text =
                                    ritem.hero_image_url;
                }
                else
                {
                    var originalCopy = ritem.teaser.Substring(0, 95);
                    var lastSpace = originalCopy.LastIndexOf(" ");
                    var newCopy = (lastSpace >= 0 ? originalCopy.Substring(0, lastSpace) : originalCopy) + "...";
                    ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<p>{0}</p>".Plug(
                                        newCopy
                                    );
                    ((Literal)e.Item.FindControl("SponsorTeaserText2")).Text = "<p>{0}</p>".Plug(
                                        newCopy
                                    );

                    ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text =
                                    ritem.hero_image_url;
                }
            }

            if (ritem.video_id > 0)
            {
                ((Literal)e.Item.FindControl("isVideo")).Text = " video";
            }
            //get the content type and the article listing page for fix links for display
            var isSubContentType = false;
            var isContentType = false;
            var listingPage = new ListingPage();
            if (ritem.article_sub_content_type > 0)
            {
                if (this.BasePage.website.article_sub_content_types.Safe().Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        var subContentList = this.BasePage.website.article_sub_content_types.Find(r =>
                                    r.id == ritem.article_sub_content_type
                                );
                        if (subContentList != null)
                        {
                            if (subContentList.listing_page != null)
                            {
                                listingPage = subContentList.listing_page;
                                isSubContentType = true;
                            }
                        }
                    }
                }
            }


            //assuming sub content does not have a listing page, used the content type's listing page
            if (listingPage.id == 0)
            {
                if (this.BasePage.website.article_content_types.Safe().Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        var contentList = this.BasePage.website.article_content_types.Find(r =>
                                    r.id == ritem.article_content_type
                                    );
                        if (contentList != null)
                        {
                            if (contentList.listing_page != null)
                            {
                                listingPage = contentList.listing_page;
                                isContentType = true;
                            }
                        }
                    }
                }
            }

            int ccc = 0;

            if (ccc == 0)
            {
                var ltgLink = h.GenerateListingFriendlyURL(listingPage);
                ((Literal)e.Item.FindControl("PopularContentTypeLink")).Text =
                                    "<a href='{0}' class='tag btn'>{1}</a>".Plug(
                                            ltgLink,
                                            listingPage.link_headline
                                            );
            }


            // ItemIndex is zero-based, so the last item has icounter equal to
            // popularArticles.Count.
            var icounter = e.Item.ItemIndex + 1;
            var isLast = false;
            if (icounter >= popularArticles.Count)
            {
                isLast = true;
            }

            //at the end of the last item, write the requestit javascript
            if (isLast)
            {
                ((Literal)e.Item.FindControl("endrequest")).Text = " id=\"endrequest\"";
            }

        }

    }
}
