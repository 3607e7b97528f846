/*
 * Renders a show's microsite. The show's Website record is loaded from microShow.website, and
 * everything else runs only when that site's type is "microsite". Group settings are cached for
 * 1200 seconds under "GroupSettings" plus the site id and set the ad flag. Hosts, the video of the
 * day, the war-mode promo, latest articles and trending videos are then bound from properties set
 * by the host page. Each bound article and video item triggers further db lookups for its website,
 * genre, media type and listing page, which build labels and links. Magazines come from the parent
 * portal homepage feed, not from the microsite.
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
    public partial class ShowMicroSite : BaseUserControl {
        public BasePage thisPage;
        public List<ArticleListing> latestArticles { get; set; }

        public List<AdTagsDisplay> adtaglist { get; set; }

        public int websiteid { get; set; }
        public int listingPageId { get; set; }
        public Show microShow { get; set; }
        protected Website ShowWebsite { get; set; }
        public Promo WarModePromo { get; set; }

        public ListingPage listingPage { get; set; }

        public bool ShowAdPlacementst;
        public List<Video> VideoList { get; set; }
        public List<Promo> PopularMOTV_Promos { get; set; }
        public List<Promo> PersonalitiesPromoList { get; set; }

        public string videooftheday_headline;
        public string videooftheday_teaser;
        public string videooftheday_genre_name;
        public string ShowHostsURL { get;set; }

        public int pagerPageCount { get; set; }
        public int pagerCurrentPage { get; set; }

        public Video VideoOfTheDay { get; set; }
        public string videoAllListingURL { get; set; }

        #region Custom Variables
        /// <summary>
        /// Filled by GetGroupSettings, which assigns this field as well as returning it.
        /// </summary>
        public List<GroupSetting> groupSettings;
        #endregion

        #region Global Variables
        public Helper helper = new Helper();
        #endregion

        #region Events

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            thisPage = this.BasePage;

            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            ShowAdPlacementst = false;
            if(VideoOfTheDay == null) video_of_day.Visible = false;

           

            // Overwrites any websiteid the host assigned with the page's own id.
            websiteid = thisPage.websiteID;
            // microShow must be set before load, because its website id selects the site record.
            ShowWebsite = this.db.Get(microShow.website).ToWebsite();

            if(ShowWebsite.website_type.ToLowerInvariant() == "microsite") {
                string settings_key = ShowWebsite.settings_key;
                // The cache key uses the site id, but on a cache miss the settings are loaded by
                // the site's settings_key.
                groupSettings = GetGroupSettings("GroupSettings" + ShowWebsite.id);

                if(groupSettings.IsSet()) {
                    if(groupSettings.Safe().Any()) {
                        var groupsetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "ads-visible".ToUpper());
                        if(groupsetting.IsSet()) {
                            // The value must match "true" exactly, so other casings leave ads
                            // hidden.
                            if(groupsetting.Value == "true") {
                                ShowAdPlacementst = true;
                            }
                        }
                    }
                }

                // With no host promos, the whole personalities section is hidden rather than
                // showing an empty repeater.
                if(PersonalitiesPromoList != null && PersonalitiesPromoList.Count > 0) {
                    HostsTeaserRepeater.DataSource = PersonalitiesPromoList;
                    HostsTeaserRepeater.DataBind();
                } else personalitiesSection.Visible = false;

                videooftheday_genre_name = "";
                videooftheday_headline = "";
                videooftheday_teaser = "";

                if (VideoOfTheDay != null) {
                    videooftheday_teaser = VideoOfTheDay.teaser;
                    videooftheday_headline = VideoOfTheDay.link_headline;
                    // The genre label stays empty when no genre is related to the video.
                    Genre genre = db.GetRelated(Genre.Category, VideoOfTheDay.id).ToGenre();
                    if (genre != null)
                        videooftheday_genre_name = genre.display_name_headline;
                }

                // Unlike the portal home page, this sets visibility both ways, so a missing promo
                // always hides the control.
                if(WarModePromo != null) {
                    WarMode.WarModePromo = WarModePromo;
                    WarMode.Visible = true;               
                } else {
                    WarMode.Visible = false;
                }

                if(latestArticles.Safe().Any()) {
                    ArticleListingRepeater.DataSource = latestArticles;
                    ArticleListingRepeater.DataBind();

                    int totalresult = latestArticles[0].total_row_count;
                    int pagesize = 12;

                    // Twelve per page: 13 articles give 2 pages and show the "see more" link,
                    // while exactly 12 give 1 page and hide it.
                    pagerPageCount = (int)Math.Ceiling((double)totalresult / (double)pagesize);
                    if (totalresult > pagesize) seemore.Visible = true; else seemore.Visible = false;

                }

                if(VideoList.Safe().Any()) {
                    TrendingVideoRepeater.DataSource = VideoList;
                    TrendingVideoRepeater.DataBind();

                    // When feed_url is null or empty, videoAllListingURL keeps whatever value the
                    // host assigned.
                    if(listingPage.feed_url != null && listingPage.feed_url != "") {
                        videoAllListingURL = listingPage.feed_url;
                    }
                }
                SubscribeMagazineControl.Visible = false;
                // The magazine feed comes from the parent site's portal homepage, not from the
                // microsite; a null feed_url hides the magazine section.
                string magazinefeed = thisPage.website.portal_homepage.feed_url;

                // Only the first ";"-separated entry is used as the listing filter. The else
                // branch below is reached only when there is no feed URL.
                string[] sListingId = magazinefeed != null ? magazinefeed.Split(";") : null;               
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
                    }
                } else {
                    SubscribeMagazineControl.Visible = false;
                    getmagazineSection.Visible = false;
                }
            }
        }

        /// <summary>
        /// Runs once per bound article. Its db lookups for website, genre, listing pages and media
        /// type are repeated for every row.
        /// </summary>
        protected void ArticleListingRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e) {
            var data = (ArticleListing)e.Item.DataItem;
            // Loaded before the website_id check, but used only when the article belongs to a
            // site, that is, when the id is non-zero.
            var website = this.db.Get(data.website_id).ToWebsite();

            // When the listing page has no genres, each article shows its own genre and links to
            // that genre's first listing page. Otherwise every row shows the listing page's first
            // genre.
            if(listingPage.genre_list == null || listingPage.genre_list.Count == 0) {
                Genre genre = this.db.Get(data.genre_id).ToGenre();
                if(genre!= null) {
                    ((Literal)e.Item.FindControl("articleGenre")).Text = genre.display_name_headline;

                    List<ListingPage> glistingPage = this.db.Get(genre.id).ToListingPages();
                    if(glistingPage.Safe().Any()) {
                        ((Literal)e.Item.FindControl("genrelistingurl1")).Text = "/listing/{0}/{1}".Plug(glistingPage[0].display_name_headline.ToLowerInvariant(), glistingPage[0].id);
                    }
                } else {
                    ((Literal)e.Item.FindControl("articleGenre")).Text = "";
                }
            } else {
                ((Literal)e.Item.FindControl("articleGenre")).Text = listingPage.genre_list[0].display_name_headline;
                // The link pattern is filled with the first listing page's headline, lowercased,
                // and its id.
                List<ListingPage> glistingPage = this.db.Get(listingPage.genre_list[0].id).ToListingPages();
                if(glistingPage.Safe().Any()) {
                    ((Literal)e.Item.FindControl("genrelistingurl1")).Text = "/listing/{0}/{1}".Plug(glistingPage[0].display_name_headline.ToLowerInvariant(), glistingPage[0].id);
                }
            }

           
            // An article with website_id 0 shows only its posted date, and only when
            // display_posted_date is 1; otherwise the pill text is not set. Other articles show
            // the site name, followed by " - " and the month abbreviation and day when the date
            // flag is 1.
            if(data.website_id == 0) {
                if(data.display_posted_date == 1) {
                    ((Literal)e.Item.FindControl("PillText")).Text = data.posted_date_.ToString("MMM d");
                } 
            } else {
                if(data.display_posted_date == 1) {
                    ((Literal)e.Item.FindControl("PillText")).Text = website.display_name_headline + " - " + data.posted_date_.ToString("MMM d");
                } else {
                    ((Literal)e.Item.FindControl("PillText")).Text = website.display_name_headline;
                }
            }
        
            ((Literal)e.Item.FindControl("Headline")).Text = data.link_headline.ToNonSpecialCharacters();
            // Only rows 0, 6, 12 and so on get the teaser, written into both teaser literals.
            if (e.Item.ItemIndex % 6 == 0)
            {
                ((Literal)e.Item.FindControl("Teaser")).Text = "<p>{0}</p>".Plug(data.teaser);
                ((Literal)e.Item.FindControl("Teaser2")).Text = "<p>{0}</p>".Plug(data.teaser);
            }
            string isVideo = "";
            // The media type name is matched exactly. Any name other than Gallery, Video or Audio
            // leaves the icon markup empty.
            ArticleMediaType amt = this.db.Get(data.article_media_type).ToArticleMediaType();
            switch (amt.display_name_headline)
            {
                case "Gallery":
                    isVideo = "<span class=\"icon-camera\"></span>";
                    break;
                case "Video":
                    isVideo = "<span class=\"icon-play\"></span>";
                    break;
                case "Audio":
                    isVideo = "<span class=\"icon-volume\"></span>";
                    break;
            }
            ((Literal)e.Item.FindControl("isVideo")).Text = isVideo;

            // Works on a local copy, so the article's own thumbnail field is unchanged. Null and
            // empty both fall back to the hero image.
            string ThumbnailImageURL = data.large_thumbnail_image_url;
            if(ThumbnailImageURL != null) {
                if(ThumbnailImageURL.Length == 0) {
                    ThumbnailImageURL = data.hero_image_url;
                }

            } else {
                ThumbnailImageURL = data.hero_image_url;
            }
            ((Literal)e.Item.FindControl("ThumbnailLiteral1")).Text = ThumbnailImageURL;
        }

        /// <summary>
        /// Builds each video item's links and genre label, and writes the fallback values the
        /// template binds. It runs at item creation, before the item's binding expressions. Items
        /// recreated without data are skipped.
        /// </summary>
        protected void TrendingVideoRepeater_ItemCreated(Object sender, RepeaterItemEventArgs e) {
            
            var data = (Video)e.Item.DataItem;

            if(data != null) {
                string videodetailink = "";

                // The slug comes from link_headline when it is set, otherwise from
                // display_name_headline. Either one is passed with friendly_url to
                // CleanUpFriendlyURL.
                if(data.link_headline.IsSet()) videodetailink = helper.CleanUpFriendlyURL(data.friendly_url,data.link_headline.ToNonSpecialCharacters());
                else videodetailink = helper.CleanUpFriendlyURL(data.friendly_url, data.display_name_headline.ToNonSpecialCharacters());

                // A two-part URL, slug and video id, is written first. It is replaced further down
                // by a three-part form whenever a sub-genre or genre was found.
                string videodetailurl = "/videodetail/{0}/{1}".Plug(videodetailink, data.id);
                ((Literal)e.Item.FindControl("VideoFriendlyURL")).Text = videodetailurl;
                ((Literal)e.Item.FindControl("VideoFriendlyURL2")).Text = videodetailurl;
                ((Literal)e.Item.FindControl("VideoFriendlyURL3")).Text = videodetailurl;
                ((Literal)e.Item.FindControl("VideoFriendlyURL")).Text = videodetailurl;
                ((Literal)e.Item.FindControl("VideoFriendlyURL2")).Text = videodetailurl;
                ((Literal)e.Item.FindControl("VideoFriendlyURL3")).Text = videodetailurl;
                // sub_title is overwritten with the formatted video date for display.
                data.sub_title = helper.FormatVideoDate(data);

                // The related sub-genres are stored on the video for template binding. A sub-genre
                // takes precedence, and genres are used only when there are none.
                List<SubGenre> subgenrelist = this.db.GetRelated(SubGenre.Category, data.id).ToSubGenres();
                data.subgenre_list = subgenrelist;
                if (subgenrelist != null && subgenrelist.Count > 0) {
                    // The first related sub-genre is reloaded by id, and its related listing page
                    // supplies the watch-listing link and the genre name.
                    SubGenre subgenre = subgenrelist.Count > 0 ? this.db.Get(subgenrelist[0].id).ToSubGenre() : null;
                    if (subgenre != null) {
                        ListingPage listingPage = this.db.GetRelated(ListingPage.Category, subgenre.id).ToListingPage();
                        if (listingPage != null) {
                            ((Literal)e.Item.FindControl("VideoGenreURL")).Text = "/watchlisting/{0}/{1}".Plug(helper.CleanUpFriendlyURL(listingPage.friendly_url, listingPage.link_headline.ToNonSpecialCharacters()), listingPage.id);
                            ((Literal)e.Item.FindControl("VideoGenreName")).Text = listingPage.display_name_headline;
                            // The three-part URL is slug / listing page id / video id. It becomes
                            // slug / 0 / video id when no listing page is related.
                            videodetailurl = "/videodetail/{0}/{1}/{2}".Plug(videodetailink,  listingPage.id, data.id);
                        } else
                            videodetailurl = "/videodetail/{0}/{1}/{2}".Plug(videodetailink, 0, data.id);
                    }
                } else {
                    // Falls back to the video's related genres, resolved the same way through the
                    // first genre's related listing page.
                    data.genre_list = this.db.GetRelated(Genre.Category, data.id).ToGenres();
                    if (data.genre_list != null && data.genre_list.Count > 0) {
                        Genre genre = data.genre_list.Count > 0 ? this.db.Get(data.genre_list[0].id).ToGenre() : null;
                        if (genre != null) {
                            data.genre_list = new List<Genre>();
                            ListingPage listingPage = this.db.GetRelated(ListingPage.Category, genre.id).ToListingPage();
                            if (listingPage != null) {
                                ((Literal)e.Item.FindControl("VideoGenreURL")).Text = "/watchlisting/{0}/{1}".Plug(helper.CleanUpFriendlyURL(listingPage.friendly_url, listingPage.link_headline.ToNonSpecialCharacters()), listingPage.id);
                                ((Literal)e.Item.FindControl("VideoGenreName")).Text = listingPage.display_name_headline;
                                videodetailurl = "/videodetail/{0}/{1}/{2}".Plug(videodetailink, listingPage.id, data.id);

                            } else
                                videodetailurl = "/videodetail/{0}/{1}/{2}".Plug(videodetailink, 0, data.id);
                        }
                    } else {
                        // With no sub-genre and no genre, the listing page segment is 0.
                        videodetailurl = "/videodetail/{0}/{1}/{2}".Plug(videodetailink,  0, data.id);
                    }
                }

                ((Literal)e.Item.FindControl("VideoFriendlyURL")).Text = videodetailurl;
                ((Literal)e.Item.FindControl("VideoFriendlyURL2")).Text = videodetailurl;
                ((Literal)e.Item.FindControl("VideoFriendlyURL3")).Text = videodetailurl;

                // The fallback is written onto the Video object, so the template's thumbnail
                // binding sees the hero image when the thumbnail is null or empty.
                if(data.thumbnail_image_url != null) {
                    if(data.thumbnail_image_url.Length == 0) {
                        data.thumbnail_image_url = data.hero_image_url;
                    }
                } else {
                    data.thumbnail_image_url = data.hero_image_url;
                }

                data.link_headline = data.link_headline.ToNonSpecialCharacters();
            }
        }

        protected static string FormatEditorialLink(ArticleListing a) {
            Helper h = new Helper();
            var link = h.GenerateEditorialFriendlyURL(a);

            return link;
        }

        #endregion

        /// <summary>
        /// Tries the cache first. On a miss, it loads the settings by ShowWebsite.settings_key and
        /// caches them until 1200 seconds from now in UTC. ShowWebsite must already be loaded when
        /// this is called.
        /// </summary>
        protected List<GroupSetting> GetGroupSettings(string grpCacheKey) {

            groupSettings = (List<GroupSetting>)cache.Get(grpCacheKey);
            if(groupSettings == null) {
                GroupSettings groupSettingsobj = new GroupSettings();
                groupSettings = groupSettingsobj.GetByGroup(ShowWebsite.settings_key);
                cache.Set(grpCacheKey, groupSettings, DateTime.UtcNow.AddSeconds(1200));
            }
            return groupSettings;
        }
    }
}
