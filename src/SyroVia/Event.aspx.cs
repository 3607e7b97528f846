/*
 * Builds an event page on the first request only, never on postback. It reads an event id from the
 * route or the query string, loads the event and the article with that same id, and fills the
 * master page's meta tags. It then uses the article's content type and sub content type to find a
 * listing page, whose layout decides which panels, video players, gallery, previous and next links
 * and pager the markup shows. Ad tags are routed to their slots. Any exception inside the main try
 * block is logged, and the page renders with whatever state was set before it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using System.Data;
using System.Data.SqlClient;
using log4net;
using SyroVia.Web;
using Data = Elsavel.Data;

namespace SyroVia
{
    public partial class Event : BasePage
    {
        /// <summary>
        /// Shadows the base Master with a dynamic reference, so SiteMetaTags and HasPlayer are
        /// resolved at run time against the actual master.
        /// </summary>
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
      

        /// <summary>
        /// cnt and totalcnt hold the one-based position and total shown in the featured-photo
        /// layout; take and page feed SetUpPager.
        /// </summary>
        protected int listingID, start, take, page, photoID, cnt, totalcnt;
        /// <summary>
        /// Public so the markup can emit them. prevLink and nextLink stay null unless a
        /// neighbouring listing entry is found. post_date_String stays null unless the article
        /// shows its posted date.
        /// </summary>
        public string prevLink, nextLink, dash, post_date_String;
        /// <summary>
        /// These fields are static, so each value belongs to the application domain and is shared
        /// by every request, not held per page instance.
        /// </summary>
        static string photo_caption;
        static string large_thumbnail_image_url;
        static string meta_description;
        static object startpublishdate;
        static string meta_title;
        /// <summary>
        /// Holds the event's large thumbnail URL when it is not null, and is passed on as the meta
        /// tags' photo URL.
        /// </summary>
        string _heroPhotoUrl;
        protected int eventId { get; set; }
        protected int articleId { get; set; }
        public Data.Articles articleItem { get; set; }
        public Data.Photo heroPhoto { get; set; }
        public string ListingTitle { get; set; }
        public string extraContentCSS { get; set; }
        public string storyReplaced { get; set; }
        public string articleContentType { get; set; }
        public string articleSubContentType { get; set; }
        public string moreLink { get; set; }



        protected override void OnLoad(EventArgs e)
        {


            if (Page.IsPostBack == false)
            {
                // Runs inside the first-request branch, so the base page's load work happens
                // before the event is read.
                base.OnLoad(e);

                // A zero from the route value "id" falls back to the "event-id" query string.
                // Convert.ToInt32 turns a missing value into 0, but a non-numeric value throws
                // FormatException, and that exception is outside the try block.
                eventId = Page.RouteData.Values["id"].ToInt();

                if (eventId == 0)
                    eventId = Convert.ToInt32(Request.QueryString["event-id"]);

                // Redirect ends the response, so nothing below runs when no id was found in either
                // place.
                if (eventId == 0)
                    Response.Redirect("default.aspx");

                // take is the page size from the base page, and page is the query-string page
                // number, with 1 passed as the fallback.
                take = listingPageTake;
                page = Request.QueryString["page"].ToInt(1);

                // Lets the response be cached publicly for cacheSeconds.
                // SetValidUntilExpires(true) makes the ASP.NET cache ignore client headers that
                // would invalidate the entry before then.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                


                try
                {




                    var eventCtrl = new EventsController();
                    var theEvent = eventCtrl.GetByIdFull(eventId);
                    if (theEvent == null)
                        Response.Redirect("/default.aspx");

                    // The article is looked up with the event id, and most of the layout logic
                    // below reads articleItem rather than theEvent.
                    articleItem = new ArticleController().GetById(eventId);

                    var tmp = theEvent.large_thumbnail_image_url;
                    if (tmp != null)
                        _heroPhotoUrl = tmp;

                    if (theEvent.keywords.IsSet())
                        metaTags.Keywords = theEvent.keywords;

                    // Plug fills {0} with eventId, giving the query-string form of this page's
                    // address.
                    metaTags.Template = "/event.aspx?event-id={0}".Plug(eventId);
                    // The value is the scheme, then "://", then website.url, then the request's
                    // path and query. The page number in the query string is therefore part of the
                    // canonical URL.
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = theEvent.meta_description;
                    // The teaser is blanked when it matches the title ignoring case. For example,
                    // the teaser "Spring Hunt" against the title "spring hunt" gives "".
                    metaTags.Teaser = theEvent.teaser.ToLowerInvariant() == 
                                      theEvent.meta_title.ToLowerInvariant() ? "" : theEvent.teaser;

                    metaTags.Title = theEvent.meta_title;
                    metaTags.PhotoURL = _heroPhotoUrl;
                    metaTags.StartPublishDate = theEvent.startpublishdate.ToString();
                    metaTags.ContentType = "Event";

                    Master.SiteMetaTags = metaTags;

                    Master.HasPlayer = true;


                    // The hero panels for the main, host and best-places layouts are switched
                    // together, so whichever layout wins below starts from the same hero state.
                    // SetupVideoArticle may hide two of them again.
                    if (theEvent.large_thumbnail_image_url == null || theEvent.large_thumbnail_image_url == "")
                    {

                        heroPhotoPanel.Visible = false;
                        HostHeroPhotoPanel.Visible = false;
                        BestHeroPhotoPanel.Visible = false;
                    }
                    else
                    {
                        heroPhotoPanel.Visible = true;
                        HostHeroPhotoPanel.Visible = true;
                        BestHeroPhotoPanel.Visible = true;

                        // The captions are hidden only when photo_caption is exactly "". A null
                        // caption leaves them visible.
                        if (photo_caption == "")
                        {
                            HostFigCaption.Visible = false;
                            FigCaption.Visible = false;
                            BestFigCaption.Visible = false;
                        }


                    }

                    // Only a display_posted_date of 1 shows the date. " - " is prefixed only when
                    // the byline has non-blank text, so the date reads as a suffix to the byline.
                    // The format "MMMM d, yyyy" gives the full month name, the day without a
                    // leading zero, and a four-digit year.
                    if (articleItem.display_posted_date == 1)
                    {
                        if (articleItem.byline.Trim().Length > 0)
                        {
                            post_date_String = " - ";
                        }
                        post_date_String += articleItem.posted_date_.ToString("MMMM d, yyyy");
                    }


                    ListingTitle = "";

                    // List.Find returns null when no entry has the article's id, so act and asub
                    // may each be null here.
                    var act = articleContentTypes.Find(x => x.id == articleItem.article_content_type);
                    var asub = articleSubContentTypes.Find(x => x.id == articleItem.article_sub_content_type);

                    var listPage = new ListingPageController();
                    var r = new Data.ListingPage();
                    var iLP = 0;

                    // A sub content type with a listing page wins over the content type. Both
                    // branches fetch the homepage's listing page; only the sub-type branch goes
                    // through the cache. For example, homepage id 7, page 2 and take 10 give the
                    // key cacheKey + "/event/7/2/10". When neither type has a listing page, r
                    // stays the empty ListingPage created above.
                    if ((asub != null) && (asub.listing_page != null))
                    {
                        iLP = asub.listing_page.id;

                        string listingCacheKey = cacheKey + "/event/" + website.homepage.id + "/" + page + "/" + listingPageTake;
                        r = GetListingPageFromCache(listingCacheKey, website.homepage.id, page, listingPageTake, "", 0);
                    }
                    else 
                    {
                        if ((act != null) && (act.listing_page != null))
                        {
                            iLP = act.listing_page.id;
                            r = listPage.GetFull(website.homepage.id, page, listingPageTake, "", 0);
                        }
                    }

                    //set to active
                    MainNavigationControl.StoryID_To_Use = r.id;
                    
                    // Takes the section headline from the main menu item of the content type's
                    // listing page. The best-places branch below may overwrite it.
                    articleContentType = act.listing_page.main_menu_item.display_name_headline;
                    
                    // Each menu is wired only when the event carries it. The tertiary menu's
                    // active label also needs sub_menu.
                    if (theEvent.sub_menu != null)
                    {
                        SubMenuBreadcrumbControl.SubActive = theEvent.sub_menu.display_name_headline;
                        SubMenuBreadcrumbControl.SubMenuItems = theEvent.sub_menu.child_menu_items;
                    }

                    if (theEvent.tertiary_menu != null)
                    {
                        TertiaryMenuControl.MenuItems = theEvent.tertiary_menu.child_menu_items;


                        if (theEvent.sub_menu != null)
                        {
                            TertiaryMenuControl.SubActive = theEvent.sub_menu.display_name_headline;
                        }
                    }

                        // Ad tags fall back in order: the article's list if it has entries, then
                        // the listing page's list, then the site defaults. Each tag is matched on
                        // its lower-cased ad_type. Types not listed here are skipped, and
                        // "300x250_a" fills three slots at once.
                        var tmpAdTags =  (articleItem.ad_tag_list.Count > 0 ? articleItem.ad_tag_list
                                       : (r.ad_tag_list.Count > 0 ? r.ad_tag_list : website.ad_tag_display_defaults));

                        foreach (var adTag in tmpAdTags)
                        {
                            if (adTag.ad_type.ToLowerInvariant().Equals("headerscript"))
                                SetupAd(adTag, headerscript);
                            if (adTag.ad_type.ToLowerInvariant().Equals("300x250_a"))
                            {
                                SetupAd(adTag, Rectangle_1);
                                SetupAd(adTag, Rectangle_1B);
                                SetupAd(adTag, rectangle1);
                            }
                            if (adTag.ad_type.ToLowerInvariant().Equals("300x250_b"))
                                SetupAd(adTag, rectangle2);
                            if (adTag.ad_type.ToLowerInvariant().Equals("300x250_c"))
                                SetupAd(adTag, rectangle3);
                            if (adTag.ad_type.ToLowerInvariant().Equals("300x250_d"))
                                SetupAd(adTag, rectangle4);
                        }


                        // The layout comes from the listing page. "Article" is used when none is
                        // set.
                        var layout = "Article";

                        if (r != null)
                        {
                            layout = r.listing_layout;
                        }

                        if (layout == null)
                        {
                            layout = "Article";

                        }
                        // EDITORIAL STORIES
                        if (layout == "Article")
                        {
                            // The Article layout shows the editorial panels and hides the pager.
                            // extraContentCSS starts with a space so the markup can append it to a
                            // class list. SetupVideoArticle may replace it with "" or "
                            // video-not-found".
                            EditorialPanel.Visible = true;
                            Panel_Article.Visible = true;
                            Panel_FeaturedPhoto.Visible = false;
                            Panel_FeaturedVideo.Visible = false;
                            PagerControl.Visible = false;

                            extraContentCSS = " is-fixed-ad";

                            VideoPlayerJSControl1.Visible = false;

                            if (articleItem.video != null)
                            {
                                SetupVideoArticle(articleItem.video);
                            }
                            else
                            {
                                HideVideoParts();
                            }

                            // For the "host" content type, the host editorial and article panels
                            // replace the main and editorial ones.
                            if (act.display_name_headline.ToLowerInvariant().Equals("host"))
                            {
                                MainPanel.Visible = false;
                                EditorialPanel.Visible = false;
                                HostEditorialPanel.Visible = true;
                                HostArticlePanel.Visible = true;
                                BestPlacesEditoral.Visible = false;
                            }

                            //GALLERY
                            var index = articleItem.story.IndexOf("[[gallery]]");
                            // Starts as an HTML comment. Once a gallery exists, it becomes a
                            // carousel div with one img element per gallery photo's hero image
                            // URL.
                            var galleryText = "<!-- no gallery related -->";


                            if (articleItem.gallery != null)//IF we have photos in the gallery then loop through them and add to gallery
                            {
                                galleryText = "<div class=\"carousel clearfix\">";
                                foreach (var p in articleItem.gallery.photos)
                                {
                                    galleryText += "<div><img src=\"{0}\"></div>".Plug(p.hero_image_url);
                                }
                                galleryText += "</div>";
                            }

                            // When the story contains the placeholder and a carousel was built,
                            // every [[gallery]] is replaced. Otherwise galleryText, either the
                            // carousel or the no-gallery comment, is appended to the end of the
                            // story.
                            if (index > 0 && galleryText != "<!-- no gallery related -->")
                            {
                                articleItem.story = articleItem.story.Replace("[[gallery]]", galleryText);
                            }
                            else if (galleryText != "")
                            {
                                articleItem.story = articleItem.story + galleryText;
                            }
                            else
                            {
                                //If we have a [[gallery]] in the story but no gallery was found then replace [[gallery]] with a comment that mentions no gallery found.
                                articleItem.story.Replace("[[gallery]]", "<!-- no gallery found check to see a gallery is related to this article-->");
                            }


                            //Parent Website link
                            if ((!string.IsNullOrEmpty(articleItem.parent_website)) && (!string.IsNullOrEmpty(articleItem.parent_website_url)))
                            {
                                // Maps the article's parent domain to its display name from the
                                // first matching row, with the "&#39;" entity turned into an
                                // apostrophe. With no match, the button text ends with "ON " and
                                // no name.
                                var dt = db.Sproc("CompassDropdown_GetlistOfParentWebsites").GetTable();
                                string parent_website_display = "";
                                foreach (DataRow row in dt.Rows)
                                {
                                    if (row["domain"].ToString() == articleItem.parent_website)
                                    {
                                        parent_website_display = row["name"].ToString().Replace("&#39;", "'");
                                        break;
                                    }
                                }

                                // An article_media_type of 1064 selects the watch-the-video
                                // wording. All other values get the read-the-full-story wording.
                                // Either way the link opens in a new tab, and the site name is
                                // upper-cased.
                                if (articleItem.article_media_type == 1064)
                                    moreLink = "<p><a target=\"_blank\" href=\"" + articleItem.parent_website_url + "\" class=\"btn read-more\">WATCH THE VIDEO ON " + parent_website_display.ToUpper() + "</a></p>";
                                else
                                    moreLink = "<p><a target=\"_blank\" href=\"" + articleItem.parent_website_url + "\" class=\"btn read-more\">READ THE FULL STORY ON " + parent_website_display.ToUpper() + "</a></p>";

                            }

                        }

                        // FEATURED PHOTOS
                        if (layout == "ArticlePhoto")
                        {
                            // The featured-photo layout shows only its own panel and drops the
                            // side ad.
                            Panel_Article.Visible = false;
                            Panel_FeaturedPhoto.Visible = true;
                            Panel_FeaturedVideo.Visible = false;
                            ad_aside.Visible = false;

                            HideVideoParts();

                            if (articleItem.listing_set != null)
                            {
                                if (articleItem.listing_set.list_details.row_count > 0)
                                {
                                    // idx is the current article's position in the listing. Not
                                    // found (-1) and first (0) both give cnt 1 with idx 0;
                                    // otherwise cnt is idx + 1. For example, an article at index 3
                                    // with a row_count of 12 shows 4 of 12.
                                    var idx = articleItem.listing_set.article_listing.FindIndex(a => a.id == articleItem.id);
                                    if (idx < 1) { cnt = 1; idx = 0; } else { cnt = idx + 1; }
                                    totalcnt = articleItem.listing_set.list_details.row_count;

                                    heroPhoto.hero_image_url = articleItem.listing_set.article_listing[idx].hero_image_url;
                                    heroPhoto.display_name_headline = articleItem.listing_set.article_listing[idx].link_headline;

                                    var prev = new Data.ArticleListing();
                                    var next = new Data.ArticleListing();

                                    // Bounds checks leave prev or next as an empty ArticleListing,
                                    // whose id is not above 0, so no arrow link is built for that
                                    // side. Both links point to the editorial page with the
                                    // neighbour's article id.
                                    if (idx - 1 > -1) { prev = articleItem.listing_set.article_listing[idx - 1]; };
                                    if (idx + 1 < articleItem.listing_set.article_listing.Count) { next = articleItem.listing_set.article_listing[idx + 1]; }

                                    if (prev.id > 0)
                                    {
                                        prevLink = "<a href=\"{0}\" class=\"prev\"><span class=\"icon-arrow-left\"></span></a>".Plug("/editorial?article-id="+prev.id);
                                    }
                                    if (next.id > 0)
                                    {
                                        nextLink = "<a href=\"{0}\" class=\"next\"><span class=\"icon-arrow-right\"></span></a>".Plug("/editorial?article-id=" + next.id);
                                    }
                                }
                            }
                        }


                        // FEATURED VIDEOS
                        if (layout == "ArticleVideo" || layout == "Video")
                        {
                            // The ArticleVideo and Video layouts use the featured video panel. For
                            // host content, the host article panel is hidden here, unlike in the
                            // Article layout.
                            if (articleItem.video != null)
                            {
                                SetupVideo(articleItem.video);
                            }
                            else
                            {
                                HideVideoParts();
                            }

                            if (act.display_name_headline.ToLowerInvariant().Equals("host"))
                            {
                                MainPanel.Visible = false;
                                EditorialPanel.Visible = false;
                                HostEditorialPanel.Visible = true;
                                HostArticlePanel.Visible = false;
                                BestPlacesEditoral.Visible = false;
                            }


                        }



                        // LISTING RELATED 
                        if (asub != null)
                        {
                            // The sub content type's name wins over the content type's for the
                            // "More" heading. For example, "Deer" gives "<h3>More Deer</h3>".
                            ListingTitle = asub.display_name_headline;        
                        }
                        else if (act != null)
                        {
                            ListingTitle = act.display_name_headline;
                        }

                        if (ListingTitle != null)
                        {
                            MoreHeadline.Text = "<h3>More {0}</h3>".Plug(ListingTitle);
                        }

                        if (articleItem.listing_set != null)
                        {
                            if (articleItem.listing_set.list_details.row_count > 0)
                            {
                                // The article's listing set feeds the listing control and the
                                // pager. The pager is hidden again after SetUpPager when the
                                // layout is Article.
                                Article_ArticleListingControl.StoryID_To_Use = listingID;
                                Article_ArticleListingControl.ArticleListingData = articleItem.listing_set.article_listing;

                                SetUpPager(PagerControl, articleItem.listing_set.list_details.row_count, page, take);

                                if (layout == "Article")
                                {
                                    PagerControl.Visible = false;
                                }
                            }
                        }


                        // This runs after the ad loop, so it changes only what later readers of
                        // articleItem.ad_tag_list see, such as the markup. It does not change the
                        // ad slots already set up.
                        if (articleItem != null)
                            articleItem.ad_tag_list = website.ad_tag_display_defaults;
                        //I have NO CLUE why some of these articles are set to Error... just toss 'em
                        if (articleItem.display_name_headline == "Error")
                        {
                            // Both headline and story are replaced, so the page shows a plain
                            // not-found message instead of an "Error" headline.
                            articleItem.display_name_headline = "No Article Found";
                            articleItem.story = "No Article Found";
                        }

                        //HOST
                        if (act.display_name_headline.ToLowerInvariant().Equals("host"))
                        {
                            // The host breadcrumb's active label is the headline of the
                            // personality for the first entry in the listing page's personalities
                            // list, looked up for this website with listingPageTake as its size.
                            MainPanel.Visible = false;
                            var personaCtrl = new PersonalityController();
                            var personality = personaCtrl.GetById(r.personalities_list[0].id, website.id, 1, listingPageTake);
                            SubMenuBreadcrumbControl1.SubActive = personality.link_headline;
                        }


                        // BEST PLACES
                        if ((act.display_name_headline.ToLower().Equals("learn")) && (asub.display_name_headline.ToLowerInvariant().Equals("best places to hunt")))
                        {
                            // Matching is case-insensitive on "learn" and "best places to hunt". A
                            // match hides every standard and host panel, and then takes both
                            // section names from the listing pages, replacing the value set
                            // earlier.
                            MainPanel.Visible = false;
                            EditorialPanel.Visible = false;
                            HostEditorialPanel.Visible = false;
                            HostArticlePanel.Visible = false;
                            HostVideoPanel.Visible = false;
                            SubMenuControlPanel.Visible = false;
                            SubMenuControlPanel1.Visible = false;

                            Panel_Article.Visible = false;
                            Panel_FeaturedPhoto.Visible = false;
                            Panel_FeaturedVideo.Visible = false;

                            if ((asub != null) && (asub.listing_page != null))

                                articleSubContentType = asub.listing_page.display_name_headline;
                            if ((act != null) && (act.listing_page != null))
                                articleContentType = act.listing_page.display_name_headline;
                        }

                }
                catch (Exception ex)
                {
                    // The error is logged and swallowed, so the page still renders with the
                    // controls and fields as they stood when it was thrown.
                    log.Exception(ex, ex.Message);
                }
            }

        }

        /// <summary>
        /// Hides both the featured video panel and the host video panel. It is used when there is
        /// no video, and by the featured-photo layout.
        /// </summary>
        protected void HideVideoParts()
        {
            Panel_FeaturedVideo.Visible = false;
            HostVideoPanel.Visible = false;
        }


        /// <summary>
        /// Embeds the video inside the article layout. A null video or an id of 0 only sets the "
        /// video-not-found" class and leaves the panels untouched. Otherwise it shows the article
        /// panels with both the article and host players, hides the hero panels and all three
        /// side-ad containers, and gives the script player the site's VOD player.
        /// </summary>
        protected void SetupVideoArticle(Data.Video v)
        {
            if (v == null || v.id == 0)
            {
                extraContentCSS = " video-not-found";
                return;
            }

            Panel_Article.Visible = true;
            HostArticlePanel.Visible = true;
            Panel_FeaturedPhoto.Visible = false;
            Panel_FeaturedVideo.Visible = false;
            BestPlacesArticlePanel.Visible = false;
            BestPlacesEditoral.Visible = false;

            extraContentCSS = "";
            ad_aside.Visible = false;
            host_ad_aside.Visible = false;
            best_ad_aside.Visible = false;

            VideoPlayerJSControl1.videoPlayer = website.vod_video_player;
            VideoPlayerJSControl1.videoToPlay = v;
            VideoPlayerJSControl1.Visible = true;

            VideoPlayerControlArticle.Visible = true;

            HostVideoPlayerControl.Visible = true;
            HostVideoPlayerControl.videoToPlay = v;

            heroPhotoPanel.Visible = false;
            HostVideoPanel.Visible = false;
            HostHeroPhotoPanel.Visible = false;

            Master.HasPlayer = true;
        }

        /// <summary>
        /// Switches to the featured-video layout. It handles a null video or an id of 0 the same
        /// way as SetupVideoArticle. Unlike that method, it hides only the main side ad and leaves
        /// the hero and best-places panels as they were.
        /// </summary>
        protected void SetupVideo(Data.Video v)
        {
            if (v == null || v.id == 0)
            {
                extraContentCSS = " video-not-found";
                return;
            }

            Panel_Article.Visible = false;
            HostArticlePanel.Visible = false;
            Panel_FeaturedPhoto.Visible = false;
            Panel_FeaturedVideo.Visible = true;
            HostVideoPanel.Visible = true;

            extraContentCSS = "";
            ad_aside.Visible = false;

            VideoPlayerJSControl1.videoPlayer = website.vod_video_player;
            VideoPlayerJSControl1.videoToPlay = v;
            VideoPlayerJSControl1.Visible = true;

            HostVideoPlayerControl_Featured.Visible = true;
            HostVideoPlayerControl_Featured.videoToPlay = v;

            Master.HasPlayer = true;
        }



    }
}
