/*
 * Fills the portal home page's child controls and repeaters from lists and settings that the host
 * page assigns to this control's public properties before load. All of this work runs only when
 * the site's website_type is "portal", compared without regard to case. The ad flag and the
 * newsletter URL come from the page's group settings. The latest-article count drives the pager.
 * The first ";"-separated entry of the portal homepage feed_url selects which magazines the
 * subscribe carousel shows. The response is marked publicly cacheable for 4800 seconds, so the
 * rendered output can be reused across requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls {
public partial class HomePagePortalSite : BaseUserControl {
    /// <summary>
    /// Set from BasePage in OnLoad and used for the website record, the group settings and the
    /// magazine feed lookup.
    /// </summary>
    public BasePage thisPage;
    public List<ArticleListing> featuredArticles { get; set; }
    public List<ArticleListing> latestArticles { get; set; }
    public List<ArticleSubContentType> asctList { get; set; }
    public List<ArticleSubContentType> asctListWithArticles { get; set; }
    public List<ArticleContentType> article_content_types { get; set; }
    public List<ArticleContentType> article_content_types_with_articles { get; set; }
    public List<AdTagsDisplay> adtaglist { get; set; }

    public WarMode warmode { get; set; }
    public int websiteid { get; set; }
    public int listingPageId { get; set; }
    public int homepageId { get; set; }
    public string newslettersignupurl { get; set; }
    public ListingPage listingPage { get; set; }
    public bool ShowAdPlacementst;
    public string TrendingArticlesByGenreHTML;
    public List<Video> TrendingVideos { get; set; }
    public string TrendingVideosRepeaterHeader { get; set; }
    public string TrendingVideosRepeaterDesc { get; set; }
    public string TrendingVideosRepeaterLink { get; set; }

    public List<Genre> genre_List { get; set; }
    public List<ArticleListing> TopTenHeadlines { get; set; }
    public List<ArticleListing> TrendingHuntingArticles { get; set; }
    public List<ArticleListing> TrendingFishingArticles { get; set; }
    public List<ArticleListing> TrendingShootingArticles { get; set; }
    public List<ArticleListing> TrendingAdventureArticles { get; set; }
    public List<ArticleListing> TrendingConservationArticles { get; set; }
    public List<Promo> Podcasts_Promos { get; set; }
    public List<Promo> LiveEvent_Promos { get; set; }

    public string LatestDealsRepeaterHeader { get; set; }
    public string LatestDealsRepeaterDesc { get; set; }
    public string LatestDealsRepeaterLink { get; set; }
    public List<Promo> LatestDeals { get; set; }
    public string GetMagazineHeadline { get; set; }
    public List<Promo> PopularMOTV_Promos { get; set; }
    public string videooftheday_headline;
    public string videooftheday_teaser;
    public string videooftheday_genre_name;

    public int pagerPageCount { get; set; }
    public int pagerCurrentPage { get; set; }

    public Video VideoOfTheDay { get; set; }
    public string videoIframeImageURL {get; set;}
    public string videoIframeURL { get; set; }


    #region Global Variables
    public Helper h = new Helper();
    #endregion

    protected override void OnLoad(EventArgs e) {
        base.OnLoad(e);
        thisPage = this.BasePage;

        Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
        Response.Cache.SetCacheability(HttpCacheability.Public);
        Response.Cache.SetValidUntilExpires(true);

        ShowAdPlacementst = false;
        // Runs before the portal check, so the video-of-the-day block is hidden for any site type
        // when no video was supplied.
        if(VideoOfTheDay == null) video_of_day.Visible = false;

        if(thisPage.website.website_type.ToLowerInvariant() == "portal") {
            if(thisPage.groupSettings.IsSet()) {
                if(thisPage.groupSettings.Safe().Any()) {
                    // Keys are matched by upper-casing both sides, but the value must be exactly
                    // "true", so "True" leaves ads off.
                    var groupsetting = thisPage.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "ads-visible".ToUpper());
                    if(groupsetting.IsSet()) {
                        if(groupsetting.Value == "true") {
                            ShowAdPlacementst = true;
                        }
                    }
                }
            }

            // Falls back to an empty string when no "newsletterURL" entry exists, so markup can
            // print it without a null check.
            var news_letter_data = thisPage.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "newsletterURL".ToUpper());
            newslettersignupurl = news_letter_data == null ? "" : news_letter_data.Value.ToString();
            
	    // The three fields are reset to empty strings first, so the template never renders null
	    // when there is no video of the day.
	    videooftheday_genre_name = "";
            videooftheday_headline = "";
            videooftheday_teaser = "";

            if (VideoOfTheDay != null) {
                videooftheday_teaser = VideoOfTheDay.teaser;
                videooftheday_headline = VideoOfTheDay.link_headline;
                // The genre comes from the item related to the video under Genre.Category. If
                // there is none, the genre label stays empty.
                Genre genre = db.GetRelated(Genre.Category, VideoOfTheDay.id).ToGenre();
                if (genre != null)
                    videooftheday_genre_name = genre.display_name_headline;
            }

            // Copies the promo from the warmode property into the WarMode child control. The two
            // are made visible only when a promo exists; otherwise they keep the visibility set in
            // markup.
            this.WarMode.WarModePromo=warmode.WarModePromo;
            if(warmode.WarModePromo != null) {
                WarMode.Visible = true;
                warmode.Visible = true;
            }

            if(TopTenHeadlines != null && TopTenHeadlines.Count > 0) {
                TopTenHeadlinesRepeater.DataSource = TopTenHeadlines;
                TopTenHeadlinesRepeater.DataBind();
                TopTenHeadlinesRepeater.Visible = true;
            }
            if(latestArticles.Safe().Any()) {
                ArticleListingControlLatest.ArticleListingData = this.latestArticles;
                // The total is read from the first row, so each row is expected to carry the full
                // result count.
                int totalresult = latestArticles[0].total_row_count;
                int pagesize = 12;

                // Twelve articles per page, rounded up: a total of 25 gives ceil(2.08) = 3 pages,
                // and 24 gives 2.
                pagerPageCount = (int)Math.Ceiling((double)totalresult / (double)pagesize);
            }

            // The five trending lists go to the child control only when there is at least one
            // genre; otherwise none of them are assigned.
            if(genre_List != null && genre_List.Count > 0) {
                this.TrendingArticlesByGenre.genre_List = genre_List;
                this.TrendingArticlesByGenre.TrendingHuntingArticles = TrendingHuntingArticles;
                this.TrendingArticlesByGenre.TrendingFishingArticles = TrendingFishingArticles;
                this.TrendingArticlesByGenre.TrendingShootingArticles = TrendingShootingArticles;
                this.TrendingArticlesByGenre.TrendingAdventureArticles = TrendingAdventureArticles;
                this.TrendingArticlesByGenre.TrendingConservationArticles = TrendingConservationArticles;
            }

            if(this.TrendingVideos.Safe().Any()) {
                TrendingVideosControl.TrendingVideoList = this.TrendingVideos;
            }
            if(Podcasts_Promos != null && Podcasts_Promos.Count > 0) {
                this.PodcastPromoRepeater.DataSource = Podcasts_Promos;
                this.PodcastPromoRepeater.DataBind();
                this.PodcastPromoRepeater.Visible = true;
            }
            // Binds even an empty list, since only null is checked. Visibility is left as it is in
            // markup.
            if(LiveEvent_Promos != null) {
                this.LiveEventRepeater.DataSource = LiveEvent_Promos;
                this.LiveEventRepeater.DataBind();
            }

            if(LatestDeals.Safe().Any()) {
                // Fixed header text and a "#" link are used here, not the values of this control's
                // own LatestDeals header properties.
                LatestDealsControl.LatestDealsRepeaterHeader = "Latest";
                LatestDealsControl.LatestDealsRepeaterDesc = "Deals";
                LatestDealsControl.LatestDealsRepeaterLink = "#";
                LatestDealsControl.LatestDeals = LatestDeals;
            }
            // Hidden up front; it is shown again only when the feed returns magazines.
            SubscribeMagazineControl.Visible = false;
            string magazinefeed = thisPage.website.portal_homepage.feed_url;

            // Only the first entry is used as the listing filter. An empty feed_url still yields
            // one empty entry, which is passed to the lookup.
            string[] sListingId = magazinefeed.Split(";");
            if(sListingId != null && sListingId.Length > 0) {
                string FilteredListingPageLevelList = sListingId[0];
                List<MagazineFeed> feedmagazines = thisPage.GetPortalMagazinesListingFeed(FilteredListingPageLevelList);

                if(feedmagazines == null || feedmagazines.Count == 0) {
                    SubscribeMagazineControl.Visible = false;
                    getmagazineSection.Visible = false;
                } else {
                    getmagazineSection.Visible = true;
                    SubscribeMagazineControl.FeedMagazines = feedmagazines;
                    SubscribeMagazineControl.Visible = true;
                    SubscribeMagazineControl.ActionType = "subscribe";
                    SubscribeMagazineControl.cssClass = "caro-item";
                    GetMagazineHeadline = "<strong>Magazines</strong>";
                }
            } else {
                SubscribeMagazineControl.Visible = false;
                getmagazineSection.Visible = false;
            }


        }
    }

    /// <summary>
    /// DataItem is set only while the repeater is data-binding, so recreated items have no data and
    /// are skipped. The fallback thumbnail and the cleaned headline are written onto the Video
    /// object itself, and the item's binding expressions, which run after ItemCreated, read those
    /// values.
    /// </summary>
    protected void TrendingVideoRepeater_ItemCreated(Object sender, RepeaterItemEventArgs e) {

        var data = (Video)e.Item.DataItem;
        
        if(data != null) {
            var pill = (Literal)e.Item.FindControl("Pill");
            if(pill != null) pill.Text = h.FormatVideoDate(data);
            if(data.large_thumbnail_image_url != null) {
                if(data.large_thumbnail_image_url.Length == 0) {
                    data.large_thumbnail_image_url = data.hero_image_url;
                }
            } else {
                data.large_thumbnail_image_url = data.hero_image_url;
            }

            data.link_headline = data.link_headline.ToNonSpecialCharacters();

        }
    }

    /// <summary>
    /// Static, so it builds its own Helper instead of using the instance field h.
    /// </summary>
    protected static string FormatEditorialLink(ArticleListing a) {
        Helper h = new Helper();
        var link = h.GenerateEditorialFriendlyURL(a);

        return link;

    }
}
}
