/*
 * Builds, on the first request only, a preview of one editorial article whose layout depends on
 * the website's type (magazine, magazinepremium, microsite, portal or network). OnLoad reads group
 * settings into page fields, resolves the article id, loads the story and its website, then finds
 * the content type, sub content type and listing page through fallbacks that also cover articles
 * posted on another site. Later steps read the listing page in dt, the settings list and metaTags
 * to set master-page meta data, pick ad tags and rewrite the story HTML with short codes, auto
 * links, in-article ads, galleries and promos. One try block logs any exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using Elsavel;
using Elsavel.Data;
using Menu = Elsavel.Data.Menu;
using SyroVia.Web;
using SyroVia.Controls;

namespace SyroVia
{
    public partial class Editorial_Preview : BasePage
    {
        /// <summary>
        /// The whole page build sits inside this override, and base.OnLoad is called only inside
        /// the first-request branch below. A postback therefore runs none of this method's steps
        /// and none of the base page's load logic.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // On a postback nothing is rebuilt, so controls keep whatever state the page framework
            // restores for them.
            if (!this.Page.IsPostBack)
            {
                // Reset before anything else so a value left from an earlier state cannot leak in.
                // It becomes 1 only in the parent-website loop further down, when the parent URL
                // does not contain the posting site's url, and that 1 is what lets the "continue
                // reading" link be appended to the story.
                is_External_canonical = 0;
                // Every step of the build runs inside this try, and its catch logs the exception
                // with its message. Server.Transfer and Response.Redirect end a .NET Framework
                // request by throwing ThreadAbortException, so those exits pass through the catch
                // and are logged before the runtime rethrows them. A failure part-way leaves the
                // page with whatever controls and fields were set up to that point.
                try
                {

                    // Called first because the meta tag defaults on the following lines read
                    // website straight away.
                    base.OnLoad(e);
                    http_or_https = "http";
                    // metaTags starts from site-wide values. Article-level values replace them
                    // later, and the cross-post and parent-website branches replace them again, so
                    // the last branch to run decides what the master page shows.
                    metaTags = new MetaTags();
                    metaTags.BaseURL = website.url;
                    metaTags.SiteName = website.display_name_headline;
                    metaTags.Title = website.page_title;
                    metaTags.Description = website.meta_description;
                    metaTags.Keywords = website.meta_keywords;
                    metaTags.BaseURL = website.url;
                    metaTags.CanonicalURL = http_or_https+"://" + website.url;
                    metaTags.URL = website.url;
                    // Reads the settings list with grpCacheKey as it stands at this point. Further
                    // down, grpCacheKey is rebuilt from websiteID and used for _gsList, so the two
                    // lists can come from different keys.
                    groupSettings = GetGroupSettings(grpCacheKey);
                    // With an empty settings list, none of the lookups below run. Every field
                    // keeps its earlier value, and http_or_https stays "http".
                    if (groupSettings.Count > 0)
                    {

                        // Keys are matched without regard to case by upper-casing both sides, and
                        // FirstOrDefault takes the first entry when a key appears twice. A missing
                        // key keeps the field's current value. For example, an entry with Key
                        // "listing_take" and Value "12" sets listingPageTake to 12.
                        var listingPageTake_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Listing_Take".ToUpper());
                        listingPageTake = listingPageTake_ == null ? listingPageTake : ObjectExtensions.ToInt(listingPageTake_.Value);
                        listingPageTake = listingPageTake;
                        var carouselTake_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Carousel_Take".ToUpper());
                        carouselTake = carouselTake_ == null ? carouselTake : ObjectExtensions.ToInt(carouselTake_.Value);
                        carouselTake = carouselTake;
                        // The path settings follow the same rule: a missing key keeps the current
                        // path, and a present one replaces it with the value's string form.
                        var website_base_img_path_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_img_path".ToUpper());
                        website_base_img_path = website_base_img_path_ == null ? website_base_img_path : website_base_img_path_.Value.ToString();
                        website_base_img_path = website_base_img_path;
                        var website_base_css_path_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_css_path".ToUpper());
                        website_base_css_path = website_base_css_path_ == null ? website_base_css_path : website_base_css_path_.Value.ToString();
                        website_base_css_path = website_base_css_path;
                        var website_base_font_path_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_font_path".ToUpper());
                        website_base_font_path = website_base_font_path_ == null ? website_base_font_path : website_base_font_path_.Value.ToString();
                        website_base_font_path = website_base_font_path;
                        var website_base_js_path_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_js_path".ToUpper());
                        website_base_js_path = website_base_js_path_ == null ? website_base_js_path : website_base_js_path_.Value.ToString();
                        website_base_js_path = website_base_js_path;
                        // The listing ID settings differ from the ones above. A missing key gives
                        // 0 instead of keeping the old value, and a value that does not parse also
                        // gives 0 through ToInt(value, 0).
                        var shows_all_listingID_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_all_listingID".ToUpper());
                        shows_all_listingID = shows_all_listingID_ == null ? 0 : ObjectExtensions.ToInt(shows_all_listingID_.Value, 0);
                        shows_all_listingID = shows_all_listingID;
                        var shows_current_listingID_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_current_listingID".ToUpper());
                        shows_current_listingID = shows_current_listingID_ == null ? 0 : ObjectExtensions.ToInt(shows_current_listingID_.Value, 0);
                        shows_current_listingID = shows_current_listingID;

                        var shows_online_listingID_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_online_listingID".ToUpper());
                        shows_online_listingID = shows_online_listingID_ == null ? 0 : ObjectExtensions.ToInt(shows_online_listingID_.Value, 0);
                        shows_online_listingID = shows_online_listingID;
                        var shows_podcasts_listingID_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_podcasts_listingID".ToUpper());
                        shows_podcasts_listingID = shows_podcasts_listingID_ == null ? 0 : ObjectExtensions.ToInt(shows_podcasts_listingID_.Value, 0);
                        shows_podcasts_listingID = shows_podcasts_listingID;
                        var videobygenre_default_listingID_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "videobygenre_default_listingID".ToUpper());
                        videobygenre_default_listingID = videobygenre_default_listingID_ == null ? 0 : ObjectExtensions.ToInt(videobygenre_default_listingID_.Value, 0);
                        videobygenre_default_listingID = videobygenre_default_listingID;
                        var show_personalities_listingID_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_personalities_listingID".ToUpper());
                        show_personalities_listingID = show_personalities_listingID_ == null ? 0 : ObjectExtensions.ToInt(show_personalities_listingID_.Value, 0);
                        show_personalities_listingID = show_personalities_listingID;

                        // Like the settings above, a settings list without a "searchurl" entry
                        // keeps the value the field already had.
                        var searchResultsURL_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "searchurl".ToUpper())?.Value.ToString() ?? searchResultsURL;
                        searchResultsURL = searchResultsURL_;
                        searchResultsURL = searchResultsURL;
                        // The cookie, terms and privacy lookups have the same shape: a missing
                        // entry keeps the current value, while a value that does not parse
                        // becomes 0.
                        var cookieID_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "cookieID".ToUpper())?.Value.ToInt(0) ?? cookieID;
                        cookieID = cookieID_;
                        cookieID = cookieID;
                        var termsID_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "termsID".ToUpper())?.Value.ToInt(0) ?? termsID;
                        termsID = termsID_;
                        termsID = termsID;
                        var privacyID_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "privacyID".ToUpper())?.Value.ToInt(0) ?? privacyID;
                        privacyID = privacyID_;
                        privacyID = privacyID;
                        // Only network websites take the schedule feed base URL from settings.
                        // Other website types leave website.schedule_rssfeed_url as it was loaded.
                        if (website.website_type.ToLowerInvariant() == "network")
                        {
                            var _schedule_rss_url_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "schedule_feed_baseURL".ToUpper()).Value.ToString();
                            website.schedule_rssfeed_url = _schedule_rss_url_ == null ? "" : _schedule_rss_url_;
                            website.schedule_rssfeed_url = website.schedule_rssfeed_url;
                        }
                        var http_or_https_ = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                        http_or_https = http_or_https_ == null ? "http" : http_or_https_.Value.ToString();
                        http_or_https = http_or_https;
                        metaTags.CanonicalURL = http_or_https + "://" + website.url;
                        metaTags.CanonicalURL = metaTags.CanonicalURL;
                        base.Page = this.Page;
                    }


                    // Baselines for the rest of the method. The JS video player starts hidden and
                    // is switched on only by the popout-video path further down, and isSponsored
                    // stays 0 unless an active sponsor is found.
                    VideoPlayerJSControl1.Visible = false;
                    isSponsored = 0;
                    articleCSS = "col-xs-12 col-sm last-xs side-bar related-articles is-sidebar is-mobile-pager";
                    articleCss2 = "col-xs-12 col-sm";
                    articleCss3 = "col-xs-12 col-sm-1 last-xs first-sm side-bar is-sidebar";
                    artcileCss4 = "content col-xs-12 col-sm-11";
                    var helper = new Elsavel.Helper();
                    // Fetched up front because two separate checks below transfer to it: a zero
                    // article id, and a story whose cms_name is "FAILED".
                    var redirect404 = helper.GetRedirect404Path();

                    // Route data is tried first, and the "article-id" query string is used when
                    // the route gives 0. Convert.ToInt32 returns 0 for a missing query value, but
                    // throws on text that is not a number, and the outer catch then logs that. For
                    // example, "?article-id=123" with no route id gives 123.
                    articleId = ObjectExtensions.ToInt(this.Page.RouteData.Values["id"]);
                    if (articleId == 0) articleId = Convert.ToInt32(Request.QueryString["article-id"]);
                    // A zero id cannot match a story row, so the request is transferred to the 404
                    // path before any database call is made.
                    if (articleId == 0)
                    {
                        Server.Transfer(redirect404);
                    }
                    var db = new Database();
                    // The story row is loaded by id and mapped to an article object by ToArticles.
                    // The lines that follow treat a null result as "not found" and redirect to the
                    // admin page.
                    var query = "select * from stories where id=" + articleId;
                    articleItem = db.Query(query).GetTable().ToArticles();
                    if (articleItem == null)
                    {
                        Response.Redirect("/admin/admin_compass.asp");
                    }
                    // The key is built from websiteID before the cache-miss branch below can
                    // change websiteID. _gsList is read later only for the
                    // recommend_article_in_story setting.
                    grpCacheKey = "GroupSettings" + websiteID;
                    _gsList = GetGroupSettings(grpCacheKey);
                    // The website object loaded on the cache path replaces the one the base page
                    // supplied. On a cache hit, websiteID keeps its earlier value.
                    website = (Elsavel.Data.Website)cache.Get(cacheKey);
                    // On a miss, the article's own website is loaded in full, websiteID is set to
                    // that website, and the result is cached for cacheSecondsQuery seconds under
                    // cacheKey.
                    if (website == null)
                    {
                        var ws = new WebsiteController();
                        var websites = ws.GetFull(articleItem.website);
                        website = websites[0];
                        websiteID = articleItem.website;
                        cache.Set(cacheKey, website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                    }
                    var ArticleContentTypeIDs = new List<int>();
                    // The ids kept here are walked again by the contentGroup4 step near the end,
                    // which looks up each id's content type and its owning website.
                    ArticleContentTypeIDs = h.GetArticleContentTypes(articleId);

                    var website_article_content_type_list = new List<ArticleContentType>();
                    website_article_content_type_list = website.article_content_types;
                    var article_content_type = new ArticleContentType();
                    foreach (var actID in ArticleContentTypeIDs)
                    {
                        article_content_type = website_article_content_type_list.Find(a => a.id == actID);                       
                        if (article_content_type != null)
                        {
                            break;
                        }
                    }
                 
                    // take feeds the portal trending-video query. listingPageTake and page go into
                    // every listing cache key; for example cacheKey K, listing 55, page 2 and take
                    // 12 give "K/listing/55/2/12".
                    take = listingPageTake;
                    page = ObjectExtensions.ToInt(Request.QueryString["page"], 1);
                    // HasPlayer starts false. A podcast, a live stream or an article video found
                    // further down switches it on.
                    Master.HasPlayer = false;
                    // For both magazine types, the home page is loaded through the cache. The
                    // plain magazine branch later reads its video playlist, recommended articles
                    // and subscribe promos, and newslettersignupurl takes its friendly URL here.
                    if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        cacheKeyHomePage = "api/website/full/{0}/home".Plug(articleItem.website);
                        magazineHomePage = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);
                        newslettersignupurl = magazineHomePage.friendly_url;
                    }
                    // Portal pages take their CSS file and image folder from the website. The
                    // portal home page is loaded for the trending and recommended blocks further
                    // down, and the fixed footer ad is hidden when the footer control exists.
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        var cssJsRefs = Master.FindControl("CssJsReferences") as CssJsReferences;
                        cssJsRefs.cssfile = website.css_filepath;
                        cssJsRefs.imgfolder = website.img_filepath;

                        // load portal home page
                        cacheKeyHomePage = "api/website/full/{0}/home".Plug(articleItem.website);

                        portalHomePage = GetPortalHomePageFromCache(cacheKeyHomePage, website.portal_homepage.id, website.id);
                        var footerNav = Extensions.FindControlInControl("FooterNavigation", this.Page) as Footer;
                        if (footerNav != null)
                        {
                            var fixedAdControl = footerNav.FindControl("fixedadfooter");
                            if (fixedAdControl != null) fixedAdControl.Visible = false;
                        }

                    }
                    // Magazine footers are told to show other magazines, special-interest
                    // magazines and the issue promo, but only when the FooterMagazineGlobal
                    // control is found on the page.
                    if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "magazinepremium")
                    {

                        var footerNav1 = Extensions.FindControlInControl("FooterMagazineGlobal", this.Page) as FooterMagazineGlobal;
                        if (footerNav1 != null)
                        {
                            footerNav1.ShowOtherMagazines = true;
                            footerNav1.ShowSpecialInterestMagazines = true;
                            footerNav1.ShowMagIssuePromo = true;
                        }
                    }
                    // The three sticky footer ad literals are hidden for every website type,
                    // whenever the footer control and each literal exist.
                    var footerNav2 = Extensions.FindControlInControl("FooterNavigation", this.Page) as Footer;
                    if (footerNav2 != null)
                    {
                      
                        var imageAdSticky = Extensions.FindControlInControl("stickyfooternet", footerNav2) as Literal;
                        if (imageAdSticky != null) imageAdSticky.Visible = false;
                        var imageAdSticky1 = Extensions.FindControlInControl("stickyfootermag", footerNav2) as Literal;
                        if (imageAdSticky1 != null) imageAdSticky1.Visible = false;
                        var imageAdSticky2 = Extensions.FindControlInControl("stickyfootermicro", footerNav2) as Literal;
                        if (imageAdSticky2 != null) imageAdSticky2.Visible = false;
                    }
                    websiteUrl = website.url;
                    // hostUrl takes the host of the current request rather than website.url, so it
                    // follows whatever host name served the preview.
                    hostUrl = http_or_https + "://" + Request.Url.Host;
                    var ws1Cont = new ArticleController();
                    // The Last-Modified response header takes the story's modify date.
                    Response.Cache.SetLastModified(articleItem.modifydate);
                    // The story loader marks a failed load with cms_name "FAILED". Such a story is
                    // transferred to the 404 path.
                    if (articleItem == null || articleItem.cms_name == "FAILED")
                    {
                        Server.Transfer(redirect404);
                    }

                    // Ad tags tied to this article are stored on the story. They become the first
                    // choice in the ad-tag fallback further down. After the ads are set up, the
                    // list is overwritten with the website defaults.
                    var ad_display_service = new AdTagDisplayService();
                    var store_ad_tag_list = ad_display_service.GetAdTagsRelatedToContent(articleId);
                    if (store_ad_tag_list != null)
                    {
                        articleItem.ad_tag_list = store_ad_tag_list;
                    }
                    websiteName = website.display_name_headline;
                    // The hero image is rebuilt on every first request, so its view state is not
                    // kept.
                    hero_photo.EnableViewState = false;


                    // strinspect stays empty unless a hero photo with a positive id is found. It
                    // supplies the og photo URL in both the article and parent-website meta tag
                    // blocks.
                    var strinspect = "";
                    // A hero photo is looked up only when the story has none. A found photo has
                    // its embedded image URL rewritten for this site and made scheme-relative, and
                    // its caption is stripped of editor markup and special characters.
                    if (articleItem.hero_photo == null)
                    {
                        var heroPhoto = db.GetRelated(Elsavel.Data.Photo.Category, articleItem.id, -1).ToPhoto();

                        articleItem.hero_photo = heroPhoto;

                        if (heroPhoto != null)
                        {
                            if (heroPhoto.id > 0)
                            {
                                articleItem.hero_photo = heroPhoto;
                                articleItem.hero_photo.hero_image_url = ReplaceEmbeddedImageURLS(articleItem.hero_photo.hero_image_url, website.url);
                                articleItem.hero_photo.hero_image_url = Elsavel.StringExtensions.ReplaceHttpWithSlashSlash(articleItem.hero_photo.hero_image_url);
                                articleItem.hero_photo.story = Elsavel.StringExtensions.StripCuteEditor(articleItem.hero_photo.story).ToNonSpecialCharacters();
                                strinspect = Elsavel.StringExtensions.ReplaceHttpWithSlashSlash(articleItem.hero_photo.hero_image_url);
                                // An empty caption, after trimming, hides the figcaption element.
                                if (articleItem.hero_photo.story.Trim() == "")
                                {
                                    figcaption.Visible = false;
                                }
                                // If the hero image URL already appears in the story within the
                                // first 500 characters, the separate hero image is hidden to avoid
                                // showing it twice. A match at index 0 does not count, because the
                                // test needs an index above 0. For example, a story starting
                                // "<p><img src='" followed by the URL at index 14 hides the hero.
                                if (articleItem.story.IndexOf(articleItem.hero_photo.hero_image_url) > 0 && articleItem.story.IndexOf(articleItem.hero_photo.hero_image_url) < 500)
                                {
                                    hero_photo.Visible = false;
                                }
                                // For this one website id, any "<img ... src" inside the first 500
                                // characters hides the hero, whatever image it points to. Math.Min
                                // keeps Substring in range for stories shorter than 500
                                // characters.
                                if (website.id == 325957)
                                {
                                    var r = new Regex("<img.*?src");
                                    var m = r.Match(articleItem.story.Substring(0, Math.Min(articleItem.story.Length, 500)));
                                    if (m.Success)
                                    {
                                        hero_photo.Visible = false;
                                    }
                                }
                            }
                            else
                            {
                                hero_photo.Visible = false;
                            }
                        }
                        else
                        {
                            hero_photo.Visible = false;
                        }
                    }
                    // The overlay CSS class is added only when the hero is still visible, a hero
                    // photo exists, and its add_overlay flag is 1.
                    if (hero_photo.Visible)
                    {
                        if (articleItem.hero_photo != null)
                        {
                            if (articleItem.hero_photo.add_overlay == 1)
                            {
                                heroPhotoOverlayClass = " image-overlay";
                            }
                        }
                    }

                    var themetatitle = "";

                    // A related podcast with a positive id turns on the audio player, hides both
                    // video players and sets HasPlayer. podcastplayer.Visible is read again
                    // further down to keep the fallback playlist video from appearing next to the
                    // podcast.
                    if (articleItem.podcast_audio == null)
                    {
                        var podcastAudio = db.GetRelated(Elsavel.Data.PodCast.Category, articleItem.id, -1).ToPodCast();
                        if (podcastAudio != null)
                        {
                            if (podcastAudio.id > 0)
                            {
                                articleItem.podcast_audio = podcastAudio;
                                podcastplayer.Visible = true;
                                AudioPlayerTop.Visible = true;
                                AudioPlayerTop.audio_url = podcastAudio.media_url;
                                AudioPlayerTop.audio_title = podcastAudio.display_name_headline;
                                AudioPlayerTop.audio_poster = podcastAudio.hero_image_url;
                                AudioPlayerTop.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                                Master.HasPlayer = true;
                                VideoPlayerTop.Visible = false;
                                VideoPlayerJSControl1.Visible = false;
                            }
                            else
                            {
                                podcastplayer.Visible = false;
                            }
                        }
                        else
                        {
                            podcastplayer.Visible = false;
                        }
                    }
                    // Article values now replace the site defaults. Keywords are replaced only
                    // when the article has them, and the template points at the preview page for
                    // this article id.
                    if (ObjectExtensions.IsSet(articleItem.keywords)) metaTags.Keywords = articleItem.keywords;
                    metaTags.Template = "/editorial_preview.aspx?article-id={0}".Plug(articleId);
                    var frURL = FormatEditorialLink(articleItem);
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, frURL);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = articleItem.meta_description.ToNonSpecialCharacters();
                    // The teaser is blanked when it equals the meta title, ignoring case, so the
                    // same text is not output twice.
                    metaTags.Teaser = articleItem.teaser.ToLowerInvariant() == articleItem.meta_title.ToLowerInvariant() ? "" : articleItem.teaser.ToNonSpecialCharacters();
                    metaTags.Title = articleItem.meta_title.ToNonSpecialCharacters();
                    metaTags.PhotoURL = strinspect.ReplaceHttpWithSlashSlash();
                    // Both dates use the "yyyy-MM-ddTHH:mm:ss" pattern, which has a T separator
                    // and no time zone.
                    metaTags.StartPublishDate = articleItem.startpublishdate.ToString("yyyy-MM-ddTHH:mm:ss");
                    metaTags.ModifyDate = articleItem.modifydate.ToString("yyyy-MM-ddTHH:mm:ss");
                    metaTags.ContentType = "Article";
                    metaTags.DisplayNoIndex = false;
                    metaTags.DisplayStrucuredData = true;

                    // The author meta tag is set only for a non-null, non-empty byline. Otherwise
                    // the earlier value stays.
                    if (articleItem.byline != null && articleItem.byline != "")
                    {
                        metaTags.Author = articleItem.byline;
                    }
                    // ShowDate is false only when display_posted_date is 0. Any other value shows
                    // the date.
                    if (articleItem.display_posted_date == 0) metaTags.ShowDate = false; else metaTags.ShowDate = true;
                    Master.SiteMetaTags = metaTags;
                    // Set true only in the cross-post branch below. It later swaps the story for a
                    // truncated abstract that ends in a link to the full story on the posting
                    // site.
                    var boilerplate = false;
                    // magazinepremium uses its own content container and hides the magazine,
                    // microsite and portal blocks. A plain magazine site keeps the markup
                    // defaults, because none of these three blocks targets it.
                    if (website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        mag_premium_content_container.Visible = true;
                        magazine_content.Visible = false;
                        micrositepromo_content.Visible = false;
                        recommendedArticlesSection.Visible = false;
                        trendingArticlesSection.Visible = false;
                        moreSectionArticles.Visible = false;
                        portalcontent.Visible = false;
                        RecommendedArticlesPortal.Visible = false;
                        TrendingVideos.Visible = false;
                        TrendingArticlesByGenre.Visible = false;
                        SubscribeMagazineControl.Visible = false;

                    }
                    // microsite shows its promo block and hides the magazine and portal sections.
                    if (website.website_type.ToLowerInvariant() == "microsite")
                    {
                        magazine_content.Visible = false;
                        micrositepromo_content.Visible = true;
                        recommendedArticlesSection.Visible = false;
                        trendingArticlesSection.Visible = false;
                        moreSectionArticles.Visible = false;
                        portalcontent.Visible = false;
                        RecommendedArticlesPortal.Visible = false;
                        TrendingVideos.Visible = false;
                        TrendingArticlesByGenre.Visible = false;
                        SubscribeMagazineControl.Visible = false;
                    }
                    // portal hides the magazine sections and menus and turns on its own content,
                    // recommended articles, trending videos and genre blocks. Later portal steps
                    // can hide some of these again when they have no data.
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        magazine_content.Visible = false;
                        recommendedArticlesSection.Visible = false;
                        trendingArticlesSection.Visible = false;
                        moreSectionArticles.Visible = false;
                        micrositepromo_content.Visible = false;
                        SubMenuBreadcrumb1.Visible = false;
                        TertiaryMenuControl1.Visible = false;
                        ArticleListingControlMicrositePromo.Visible = false;
                        portalcontent.Visible = true;
                        RecommendedArticlesPortal.Visible = true;
                        TrendingVideos.Visible = true;
                        TrendingArticlesByGenre.Visible = true;
                    }

                    // Obtain website ID related to article
                    THE_website = db.Get(websiteID).ToWebsite();


                    // THE_website was loaded by websiteID, which matches the article's website
                    // only when the cache-miss branch set it. A microsite here hides the magazine
                    // section and the mid ad.
                    if (THE_website.website_type.ToLowerInvariant() == "microsite")
                    {
                        getmagazineSection.Visible = false;
                        mid_ad.Visible = false;
                    }

                    // The byline is formatted once and copied to the six byline literals used by
                    // the different layouts, so all of them show the same text.
                    BylineandPostedDate.Text = FormatByline(articleItem);
                    BylineandPostedDate2.Text = BylineandPostedDate.Text;
                    BylineandPostedDateMicrosite.Text = BylineandPostedDate.Text;
                    BylineandPostedDatePortal.Text = BylineandPostedDate.Text;
                    BylineandPostedDatePremium.Text = BylineandPostedDate.Text;
                    BylineandPostedDatePremium2.Text = BylineandPostedDate.Text;
                    ListingTitle = "";
              
                    // Matches the article's content type against articleContentTypes. When that
                    // type has a listing page, its id is recorded as the content-type listing id.
                    var actct = articleContentTypes.Find(x => x.id == articleItem.article_content_type);
                 
                    if (actct != null && actct.listing_page != null) articleContentTypeListingID = actct.listing_page.id;
                   
                    var actst = articleSubContentTypes.Find(x => x.id == articleItem.article_sub_content_type);
                    var article_media_type = articleMediaTypes.Find(x => x.id == articleItem.article_media_type);
                    // A media type named "gallery", in any case, marks the page as a full-page
                    // gallery. That flag is passed to the short-code cleanup and decides gallery
                    // pagination further down.
                    isGalleryFullpage = false;
                    if (article_media_type != null)
                    {
                        if (article_media_type.display_name_headline.ToLower() == "gallery")
                        {
                            isGalleryFullpage = true;
                        }
                    }
                    // dt starts as an empty listing page so that the later reads of dt.id,
                    // dt.javascript and its menus still have an object when no branch loads one.
                    // listingPageID stays 0 in that case.
                    var dt = new ListingPage();

                    var listingPageID = 0;

                    var article_content_types_for_website = new List<ArticleContentType>();
                    
                    var article_sub_content_types_for_website = new List<ArticleSubContentItem>();

                    // Branches are tried in order. A sub content type with a listing page comes
                    // first, then a content type with a listing page, and last the cross-post or
                    // same-site fallbacks. Each successful branch reloads the listing page
                    // relation, loads dt through the listing cache, and builds act_listingPage_url
                    // as "/listing/{clean friendly url}/{id}".
                    if (actst != null && actst.listing_page!=null)
                    {
                        actst.listing_page = db.GetRelatedCached(ListingPage.Category, actst.id, DateTime.Now.AddSeconds(cacheSecondsLong), -1).ToListingPage();
                        if (actst != null && actst.listing_page != null)
                        {
                            articleSubContentType = actst.display_name_headline;
                            listingPageID = actst.listing_page.id;
                            articleSubContentTypeListingID = actst.listing_page.id;
                            var cacheKeyListing = cacheKey + "/listing/" + listingPageID.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                            dt = GetListingPageFromCache(cacheKeyListing, listingPageID, page, listingPageTake, "", 0);
                            act_listingPage_url = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(dt.friendly_url, dt.link_headline), dt.id);
                            // The content type that owns this sub content type replaces the
                            // article's own content type. The "latest" block is then fed the first
                            // website content type that differs from it and from the two excluded
                            // ids. Find returns null when nothing is left, and that null is passed
                            // on unchanged.
                            actct = db.GetReverseRelated(ArticleContentType.Category, ArticleSubContentType.Category, actst.id, -1).ToArticleContentType();
                            if (actct != null)
                            {
                                articleItem.article_content_type = actct.id;
                                article_content_types_for_website = db.GetRelatedCached(ArticleContentType.Category, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 6).ToArticleContentTypes();
                                var first = article_content_types_for_website.Find(x => x.id != articleItem.article_content_type && x.id != 394222 && x.id != 394223);
                                SetLatestFromItems(first);
                            }
                        }
                    }
                    else
                    {
                        // Without a usable sub content type, the article's content type is used
                        // when it has a listing page. The relation is reloaded with the long cache
                        // time, and then dt and the latest block are set up the same way as above.
                        if (actct != null && actct.listing_page != null)
                        {

                            actct.listing_page = db.GetRelatedCached(ListingPage.Category, actct.id, DateTime.Now.AddSeconds(cacheSecondsLong), -1).ToListingPage();
                            if (actct.listing_page != null)
                            {
                                articleSubContentType = actct.display_name_headline;
                                listingPageID = actct.listing_page.id;
                                articleContentTypeListingID = actct.listing_page.id;
                                var cacheKeyListing = cacheKey + "/listing/" + listingPageID.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                dt = GetListingPageFromCache(cacheKeyListing, listingPageID, page, listingPageTake, "", 0);
                                act_listingPage_url = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(dt.friendly_url, dt.link_headline), dt.id);

                                article_content_types_for_website = db.GetRelatedCached(ArticleContentType.Category, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 6).ToArticleContentTypes();
                                var first = article_content_types_for_website.Find(x => x.id != articleItem.article_content_type && x.id != 394222 && x.id != 394223);
                                SetLatestFromItems(first);
                            }

                        }
                        else
                        {
                            if (articleItem.website != websiteID) // Assume it's a cross post and show this content
                            {
                                boilerplate = true;
                                // Both lists come from relations between the article and the
                                // current website, so a cross-posted article is filed under this
                                // site's own types rather than the posting site's.
                                var act_list = db.GetRelatedItemsWithWebsite(ArticleContentType.Category, articleItem.id, website.id, -1).ToArticleContentTypes();
                                var asct_list = db.GetRelatedItemsWithWebsite(ArticleSubContentType.Category, articleItem.id, website.id, -1).ToArticleSubContentTypes();
                                var postedwebsite = db.GetCached(articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToWebsite();

                                // On non-portal sites a cross-post hides the magazine section and
                                // mid ad and records the posting site's name and URL. Those two
                                // values later turn on the parent-website meta tag block.
                                if (website.website_type.ToLowerInvariant() != "portal")
                                {
                                    getmagazineSection.Visible = false;
                                    mid_ad.Visible = false;
                                    articleItem.parent_website = articleWebsiteName = postedwebsite.display_name_headline;
                                    articleItem.parent_website_url = postedwebsite.url;
                                    if (asct_list.Safe().Any())
                                    {
                                        // Find returns null when this site's list lacks the sub
                                        // content type; the content type below is then used.
                                        actst = articleSubContentTypes.Find(x => x.id == asct_list[0].id);
                                        if (actst != null && actst.listing_page != null)
                                        {
                                            articleSubContentType = actst.display_name_headline;
                                            listingPageID = actst.listing_page.id;
                                            articleSubContentTypeListingID = actst.listing_page.id;
                                            var cacheKeyListing = cacheKey + "/listing/" + listingPageID.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            dt = GetListingPageFromCache(cacheKeyListing, listingPageID, page, listingPageTake, "", 0);
                                            act_listingPage_url = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(dt.friendly_url, dt.link_headline), dt.id);
                                        }
                                    }
                                    // actst can still hold the sub content type found earlier,
                                    // even though it has no listing page. In that case this
                                    // content-type fallback is skipped and dt stays empty. When
                                    // act_list is empty, nothing here runs either.
                                    if (actst == null)
                                    {
                                        if (act_list.Safe().Any())
                                        {

                                            var first = act_list.Find(x => x.id != articleItem.article_content_type);
                                            SetLatestFromItems(first);
                                            actct = articleContentTypes.Find(x => x.id == act_list[0].id);
                                            articleSubContentType = actct.display_name_headline;
                                            listingPageID = actct.listing_page.id;
                                            articleContentTypeListingID = actct.listing_page.id;
                                            var cacheKeyListing = cacheKey + "/listing/" + listingPageID.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            dt = GetListingPageFromCache(cacheKeyListing, listingPageID, page, listingPageTake, "", 0);
                                            act_listingPage_url = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(dt.friendly_url, dt.link_headline), dt.id);
                                        }
                                    }
                                }
                                else
                                {
                                    // Portal sites look up the relations under the article's own
                                    // website, through the cache. When no content type is related,
                                    // the article's content type is loaded directly, with its
                                    // listing page, and added as the only entry.
                                    act_list = db.GetRelatedItemsWithWebsiteCache(ArticleContentType.Category, articleItem.id, articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1).ToArticleContentTypes();
                                    asct_list = db.GetRelatedItemsWithWebsiteCache(ArticleSubContentType.Category, articleItem.id, articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1).ToArticleSubContentTypes();
                                    articleWebsiteName = postedwebsite.display_name_headline;
                                    if (act_list.Count == 0)
                                    {
                                        var rstr = db.GetCached(articleItem.article_content_type, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToArticleContentType();
                                        if (rstr != null)
                                        {
                                            rstr.listing_page = db.GetRelatedCached(ListingPage.Category, rstr.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1).ToListingPage();
                                            act_list.Add(rstr);
                                            // The headline comes from the rstr just loaded.
                                            articleSubContentType = rstr.display_name_headline;
                                        }
                                    }
                                    // Without a sub content type, the first related content type
                                    // is used. Its listing page is fetched again without the cache
                                    // and replaces the stored one when found.
                                    if (actst == null)
                                    {
                                        if (act_list.Safe().Any())
                                        {
                                            var first = act_list.Find(x => x.id != articleItem.article_content_type);
                                            SetLatestFromItems(first);
                                            actct = act_list[0];
                                            var this_listing = db.GetRelated(ListingPage.Category, actct.id, -1).ToListingPage();
                                            if (this_listing != null) actct.listing_page = this_listing;
                                            listingPageID = actct.listing_page.id;
                                            articleContentTypeListingID = actct.listing_page.id;
                                            var cacheKeyListing = cacheKey + "/listing/" + listingPageID.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            dt = GetListingPageFromCache(cacheKeyListing, listingPageID, page, listingPageTake, "", 0);
                                            articleSubContentType = actct.display_name_headline;
                                            act_listingPage_url = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(dt.friendly_url, dt.link_headline), dt.id);
                                        }
                                    }
                                    else
                                    {
                                        // With a sub content type, its owning content type
                                        // replaces the article's. listingPageID has not been set
                                        // on this path, so the listing lookup uses 0 and the cache
                                        // key ends "/listing/0/{page}/{take}".
                                        actct = db.GetReverseRelated(ArticleContentType.Category, ArticleSubContentType.Category, actst.id, -1).ToArticleContentType();
                                        if (actct != null)
                                        {
                                            articleItem.article_content_type = actct.id;
                                            articleSubContentType = actct.display_name_headline;
                                            var cacheKeyListing = cacheKey + "/listing/" + listingPageID.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            dt = GetListingPageFromCache(cacheKeyListing, listingPageID, page, listingPageTake, "", 0);
                                            act_listingPage_url = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(dt.friendly_url, dt.link_headline), dt.id);
                                            var first = act_list.Find(x => x.id != articleItem.article_content_type);
                                            SetLatestFromItems(first);
                                        }
                                    }
                                    // setup PORTAL Genre
                                    var cacheKeyGenre = string.Format("api/genre/{0}", articleItem.article_content_type);
                                    var _genre = new Genre();
                                    // A cache hit can hold null, which replaces the empty Genre
                                    // created on the line before. The database query then runs
                                    // instead.
                                    _genre = (Elsavel.Data.Genre)cache.Get(cacheKeyGenre);
                                    if (_genre == null)
                                    {
                                        // The genre is read through the content type's
                                        // related-content row. When no row exists, nothing is
                                        // cached, so the query runs again on the next request.
                                        var _genre_sql = " select rg.contentid as genre_id  from relatedcontent rg where rg.RelatedID={0} and rg.ContentType=138 and rg.SubContentType=3".Plug(articleItem.article_content_type);
                                        var _actgenres = db.Query(_genre_sql).GetTable();
                                        if (_actgenres.Rows.Count > 0)
                                        {
                                            var _genreID = _actgenres.Rows[0]["genre_id"].ToInt(0);
                                            _genre = db.Get(_genreID).ToGenre();
                                            cache.Set(cacheKeyGenre, _genre, DateTime.UtcNow.AddSeconds(cacheSecondsLong));
                                        }


                                    }

                                    // Only a found genre is attached to the story and names the
                                    // listing display.
                                    if (_genre != null)
                                    {
                                        articleItem.genre = _genre;
                                        ListingpageDisplayName = articleItem.genre.display_name_headline;
                                    }
                                }


                            }
                            else
                            {

                                // The article belongs to this site but no listing page was found.
                                // On non-portal sites the posting site is still recorded as the
                                // parent, and the sub content type, then the content type, are
                                // tried through relations cached for this site. A portal site on
                                // this path changes nothing, and dt stays empty.
                                if (website.website_type.ToLowerInvariant() != "portal")
                                {
                                    getmagazineSection.Visible = false;
                                    mid_ad.Visible = false;
                                    var sinWebsite = db.GetCached(articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToWebsite();
                                    articleItem.parent_website = articleWebsiteName = sinWebsite.display_name_headline;
                                    articleItem.parent_website_url = sinWebsite.url;
                                    var act_list = db.GetRelatedItemsWithWebsiteCache(ArticleContentType.Category, articleItem.id, website.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1).ToArticleContentTypes();
                                    var asct_list = db.GetRelatedItemsWithWebsiteCache(ArticleSubContentType.Category, articleItem.id, website.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1).ToArticleSubContentTypes();
                                    if (asct_list.Safe().Any())
                                    {
                                        // Find returns null when this site's list lacks the sub
                                        // content type; the content type below is then used.
                                        actst = articleSubContentTypes.Find(x => x.id == asct_list[0].id);
                                        if (actst != null && actst.listing_page != null)
                                        {
                                            listingPageID = actst.listing_page.id;
                                            articleSubContentTypeListingID = actst.listing_page.id;
                                            var cacheKeyListing = cacheKey + "/listing/" + listingPageID.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            dt = GetListingPageFromCache(cacheKeyListing, listingPageID, page, listingPageTake, "", 0);
                                            act_listingPage_url = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(dt.friendly_url, dt.link_headline), dt.id);
                                            articleSubContentType = actst.display_name_headline;
                                            var first = act_list.Find(x => x.id != articleItem.article_content_type && x.id != 394222 && x.id != 394223);
                                            SetLatestFromItems(first);
                                        }
                                    }
                                    if (actst == null)
                                    {
                                        if (act_list.Safe().Any())
                                        {

                                            var first = act_list.Find(x => x.id != articleItem.article_content_type && x.id != 394222 && x.id != 394223);
                                            SetLatestFromItems(first);
                                            actct = articleContentTypes.Find(x => x.id == act_list[0].id);
                                            var this_listing = db.GetRelated(ListingPage.Category, actct.id, -1).ToListingPage();
                                            if (this_listing != null) actct.listing_page = this_listing;
                                            listingPageID = actct.listing_page.id;
                                            articleContentTypeListingID = actct.listing_page.id;
                                            var cacheKeyListing = cacheKey + "/listing/" + listingPageID.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            dt = GetListingPageFromCache(cacheKeyListing, listingPageID, page, listingPageTake, "", 0);
                                            articleSubContentType = actct.display_name_headline;
                                            act_listingPage_url = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(dt.friendly_url, dt.link_headline), dt.id);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Five optional settings, contentGroup1 to contentGroup5, each choose what
                    // fills one master-page grouping slot. A slot is filled only when its setting
                    // has a recognised value and the matching data exists. Every filled slot also
                    // sets HasContentGrouping.
                    var first_group_setting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup1".ToUpper());
                    var second_group_setting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup2".ToUpper());
                    var third_group_setting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup3".ToUpper());
                    var four_group_setting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup4".ToUpper());
                    var five_group_setting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup5".ToUpper());
                    if (first_group_setting.IsSet())
                    {
                        // "contentType" uses the final content type, which the branches above may
                        // have replaced, and only when its id is positive.
                        if (first_group_setting.Value == "contentType")
                        {
                            if (actct.IsSet())
                            {
                                if (actct.id > 0)
                                {
                                    Master.HasContentGrouping = true;
                                    Master.contentGroup1 = HttpUtility.HtmlEncode(actct.display_name_headline.ToNonSpecialCharacters());
                                }
                            }
                        }
                        // "magazineBrand" uses the display name of the article's own website. For
                        // a cross-post, that is the posting site rather than this one.
                        if (first_group_setting.Value == "magazineBrand")
                        {
                            var mag_browsing_group = db.GetCached(articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToWebsite();
                            Master.HasContentGrouping = true;
                            Master.contentGroup1 = HttpUtility.HtmlEncode(mag_browsing_group.display_name_headline.ToNonSpecialCharacters());
                        }
                    }
                    if (second_group_setting.IsSet())
                    {
                        // "subContentType" uses the final sub content type, and only when its id
                        // is positive.
                        if (second_group_setting.Value == "subContentType")
                        {
                            if (actst.IsSet())
                            {
                                if (actst.id > 0)
                                {
                                    Master.HasContentGrouping = true;
                                    Master.contentGroup2 = HttpUtility.HtmlEncode(actst.display_name_headline.ToNonSpecialCharacters());
                                }
                            }
                        }
                        if (second_group_setting.Value == "genre")
                        {
                            // This query joins the hero photo with an inner join, so an article
                            // without a Sequence 1 hero photo returns no rows and no genre
                            // group is set.
                            string sqlGenres = @"SELECT    
article.id

,  [Filename] = CASE
    WHEN article.[filename]='' THEN replace(replace(replace(replace(replace(replace(replace(replace(rtrim(lower(article.largesubhead)),' ','-'),'...',''),'''',''),':',''),'?',''),'!',''),'#',''),'.','')
   
    ELSE article.[filename]
	END
,article.LargeSubhead 
,article.Largesubhead1
, article.SubTitle as subtitle
, article.Date1, article.intData3, article.intdata5, article.intData7, article.intData8, article.intData9, article.stringdata4 as parentwebsite, article.stringdata5 as parentwebsiteurl, article.story,
                         article.StartPublishDate, article.EndPublishDate, photo.PhotoUrl, photo.PhotoUrl1, photo.PhotoUrl2, photo.PhotoUrl3, photo.PhotoCaption, 
						 photo.PhotoCaption1
						 ,photo.id as photo_id
						-- ,0 zalterex_event_id
						 ,related_content_person.RelatedID person_id
						 ,article.byline
						 , article.intData2
						 ,article.intdata4

						 ,isnull(sponsor.title,'') sponsor_title
						 ,isnull(sponsor.id,0) sponsor_id
						 ,isnull(vid.RelatedID,0)video_id
						 ,article.ModifyDate
						 ,(CASE
								WHEN rg.contentid  IS NULL THEN rc_act.relatedid
								ELSE rg.contentid
							END) as genre_id
FROM dbo.Stories AS article 
INNER JOIN dbo.RelatedContent AS rh --herophotorelated
	ON rh.ContentID = article.id AND rh.ContentType = 200 AND rh.SubContentType = 2 AND rh.[Sequence]=1
INNER JOIN  dbo.Stories AS photo ON photo.id = rh.RelatedID --herpphoto photo story
LEFT JOIN dbo.RelatedContent as related_content_person 
	ON related_content_person.ContentID = article.id AND related_content_person.ContentType = 312  
--sponsor
LEFT JOIN dbo.RelatedContent AS spon --sponsor
	ON spon.ContentID = article.id AND spon.ContentType = 310 AND spon.SubContentType = 11
LEFT JOIN  dbo.Stories AS sponsor ON sponsor.id = spon.RelatedID --sponsor
--end sponsor
--video
LEFT JOIN dbo.RelatedContent AS vid --sponsor
	ON vid.ContentID = article.id AND vid.ContentType = 202 AND vid.SubContentType = 8
--end video
-- add genre
LEFT join relatedcontent rg on article.intdata8=rg.RelatedID and rg.ContentType=138 and rg.SubContentType=3
LEFT join RelatedContent  rc_act on article.intdata8=rc_act.RelatedID and rc_act.ContentType=138
--inner join relatedcontent lp on rc_act.RelatedID = lp.RelatedId and  lp.contentid = 172095-- 369036
           --         and lp.subcontenttype = 13 and lp.contenttype = 138
--end add genre
WHERE        
(article.Category = 302) AND (photo.Category = 200) and article.id=" + articleItem.id;

                            var genresdt = db.Query(sqlGenres).GetTable();
                            // The genre id comes from the first row; the query takes it from the
                            // genre relation when one exists, and otherwise from the content type
                            // relation. No rows give 0, and no genre is loaded.
                            int genreID = genresdt.Rows.Count > 0 ? genresdt.Rows[0]["genre_id"].ToInt(0) : 0;
                            var gn = genreID > 0 ? db.Get(genreID).ToGenre() : null;
                            // When no genre object is found, the name falls back to a "headline"
                            // column if the table has one, and otherwise to an empty string. An
                            // empty name leaves slot 2 unset.
                            string gn_name = gn != null ? gn.display_name_headline : (genresdt.Rows.Count > 0 && genresdt.Columns.Contains("headline") ? genresdt.Rows[0]["headline"].ToString() : "");
                            if (gn_name != "")
                            {
                                Master.HasContentGrouping = true;
                                Master.contentGroup2 = HttpUtility.HtmlEncode(gn_name.ToNonSpecialCharacters());

                            }
                        }
                    }

                    if (third_group_setting.IsSet())
                    {
                        // "articleMediaType" uses the media type found earlier, and only when its
                        // id is positive.
                        if (third_group_setting.Value == "articleMediaType")
                        {
                            if (article_media_type.IsSet())
                            {
                                if (article_media_type.id > 0)
                                {
                                    Master.HasContentGrouping = true;
                                    Master.contentGroup3 = HttpUtility.HtmlEncode(article_media_type.display_name_headline.ToNonSpecialCharacters());
                                }
                            }
                        }
                    }

                    List<Website> websites_related;

                    if (four_group_setting.IsSet())
                    {
                        // Only portal sites fill slot 4. Each of the article's content type ids is
                        // looked up, and the related website that owns it supplies the name. Every
                        // match overwrites the slot, so the last match wins. For ids [10, 20]
                        // owned by sites A and B, the slot ends as B.
                        if (four_group_setting.Value == "ocplusSubWebsite")
                        {
                            if (ArticleContentTypeIDs != null)
                            {
                                if (ArticleContentTypeIDs.Count > 0)
                                {
                                    if (website.website_type.ToLowerInvariant() == "portal")
                                    {
                                        websites_related = website.related_websites;
                                        foreach (var aid in ArticleContentTypeIDs)
                                        {
                                            var _articles_act = db.GetCached(aid, DateTime.Now.AddSeconds(cacheSecondsLong)).ToArticleContentType();

                                            // The local named website shadows the page field
                                            // inside this loop body. It holds the related site
                                            // whose id matches the content type's website.
                                            var website = websites_related.Find(oc => oc.id == _articles_act.website);
                                            if (website != null)
                                            {
                                                Master.HasContentGrouping = true;
                                                Master.contentGroup4 = HttpUtility.HtmlEncode(website.display_name_headline.ToNonSpecialCharacters());
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                    // "premiumWebsite" applies only on magazinepremium sites. An is_premium of 1
                    // gives "Premium Article", and any other value gives "Free Article".
                    if (five_group_setting.IsSet())
                    {
                        if (five_group_setting.Value == "premiumWebsite")
                        {
                            if (website.website_type.ToLowerInvariant() == "magazinepremium")
                            {
                                Master.HasContentGrouping = true;
                                Master.contentGroup5 = articleItem.is_premium == 1 ? "Premium Article" : "Free Article";
                            }
                        }
                    }
                    // With no listing page found, dt.id is 0 and the main navigation keeps its
                    // default story.
                    listingID = dt.id;
                    if (dt.id == 0)
                    {
                    }
                    else
                    {
                        MainNavigationControl.StoryID_To_Use = dt.id;
                    }

                    // Each child listing page of type "MagazineSales" is loaded in turn, so the
                    // last one wins. Its promo supplies the magazine sales image and target URL
                    // when it has one.
                    if (dt != null&&dt.listing_page_list!=null)
                    {
                        foreach (var lp in dt.listing_page_list)
                        {
                            if (lp.listing_type == "MagazineSales")
                            {
                                var salesCacheKey = cacheKey + "/listing/" + lp.id.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                salesListingPage = GetListingPageFromCache(salesCacheKey, lp.id, page, listingPageTake, "", 0);
                            }
                        }
                    }
                    if (salesListingPage.promo != null)
                    {
                        magzineSalesImageURL = salesListingPage.promo.image_url;
                        magzineSalesTargetURL = salesListingPage.promo.url_link_to_item;
                    }
                    // The sub content type's name becomes the meta sub category. Any exception in
                    // this lookup is caught and ignored, which leaves SubCategory unset.
                    if (articleItem.article_sub_content_type > 0)
                    {
                        try
                        {
                            ArticleSubContentType actt = db.Get(articleItem.article_sub_content_type).ToArticleSubContentType();
                            metaTags.SubCategory = actt.display_name_headline;
                        }
                        catch (Exception ex)
                        { }
                    }
                    // The listing page's main menu item highlights the navigation and becomes the
                    // meta category.
                    if (dt.main_menu_item != null)
                    {
                        SetupMainmenuitem(dt.main_menu_item, MainNavigationControl);
                        metaTags.Category = dt.main_menu_item.display_name_headline;
                    }
                    // The article's own sub and tertiary menus are tried first, each cached for
                    // 4800 seconds. Without an article sub menu, the listing page's menus are used
                    // instead.
                    articleItem.sub_menu = db.GetRelatedCached(Menu.Category, articleItem.id, DateTime.Now.AddSeconds(4800), 6).ToMenu();
                    articleItem.tertiary_menu = db.GetRelatedCached(Menu.Category, articleItem.id, DateTime.Now.AddSeconds(4800), 7).ToMenu();
                    if (articleItem.sub_menu != null)
                    {
                        articleItem.sub_menu.child_menu_items = db.GetRelatedCached(MenuItems.Category, articleItem.sub_menu.id, DateTime.Now.AddSeconds(4800), -1).ToMenuItemss();
                        // Plain magazine sites fill both breadcrumb controls and both tertiary
                        // menu controls, with h2 headings. The tertiary controls are filled only
                        // when a tertiary menu exists.
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            SubMenuBreadcrumbControl.SubActive = articleItem.sub_menu.display_name_headline;
                            SubMenuBreadcrumbControl.SubMenuItems = articleItem.sub_menu.child_menu_items;
                            SubMenuBreadcrumb1.SubActive = articleItem.sub_menu.display_name_headline;
                            SubMenuBreadcrumb1.SubMenuItems = articleItem.sub_menu.child_menu_items;
                            SubMenuBreadcrumb1.use_h1_or_h2 = "h2";
                            SubMenuBreadcrumbControl.use_h1_or_h2 = "h2";
                            if (articleItem.tertiary_menu != null)
                            {
                                articleItem.tertiary_menu.child_menu_items = db.GetRelatedCached(MenuItems.Category, articleItem.tertiary_menu.id, DateTime.Now.AddSeconds(4800), -1).ToMenuItemss();
                                TertiaryMenuControl.MenuItems = articleItem.tertiary_menu.child_menu_items;
                                TertiaryMenuControl1.MenuItems = articleItem.tertiary_menu.child_menu_items;
                                TertiaryMenuControl.SubActive = articleItem.sub_menu.display_name_headline;
                                TertiaryMenuControl1.SubActive = articleItem.sub_menu.display_name_headline;
                            }
                        }
                        // Premium sites use the premium breadcrumb. The tertiary items are read
                        // from the tertiary menu, whose child items are loaded only on the
                        // magazine path, while the active label comes from the tertiary menu's own
                        // name.
                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            SubMenuBreadcrumbPremium.SubActive = articleItem.sub_menu.display_name_headline;
                            SubMenuBreadcrumbPremium.SubMenuItems = articleItem.sub_menu.child_menu_items;
                            if (articleItem.tertiary_menu != null)
                            {
                                TertiaryMenuControlPremium.MenuItems = articleItem.tertiary_menu.child_menu_items;
                                TertiaryMenuControlPremium.SubActive = articleItem.tertiary_menu.display_name_headline;
                            }
                        }
                    }
                    else
                    {
                        // Without an article sub menu, magazine sites fall back to the listing
                        // page's sub and tertiary menus. The tertiary control's active label is
                        // the listing page's name.
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        { // Make sure it load a listing page menu
                            if (dt.sub_menu != null)
                            {
                                SubMenuBreadcrumbControl.SubActive = dt.sub_menu.display_name_headline;
                                SubMenuBreadcrumbControl.SubMenuItems = dt.sub_menu.child_menu_items;
                                SubMenuBreadcrumb1.SubActive = dt.sub_menu.display_name_headline;
                                SubMenuBreadcrumb1.SubMenuItems = dt.sub_menu.child_menu_items;
                                SubMenuBreadcrumb1.use_h1_or_h2 = "h2";
                                SubMenuBreadcrumbControl.use_h1_or_h2 = "h2";
                            }
                            if (dt.tertiary_menu != null)
                            {
                                TertiaryMenuControl.MenuItems = dt.tertiary_menu.child_menu_items;
                                TertiaryMenuControl1.MenuItems = dt.tertiary_menu.child_menu_items;
                                TertiaryMenuControl.SubActive = dt.display_name_headline;
                                TertiaryMenuControl1.SubActive = dt.display_name_headline;

                            }
                        }
                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            MenuService m_service = new MenuService();
                            if (dt.sub_menu != null)
                            {
                                dt.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, dt.sub_menu.id, -1).ToMenuItemss();
                                SubMenuBreadcrumbPremium.SubActive = dt.sub_menu.display_name_headline;
                                SubMenuBreadcrumbPremium.SubMenuItems = dt.sub_menu.child_menu_items;
                            }
                            // The tertiary menu is set up only when both menus exist, because
                            // TertActive reads the sub menu's item count.
                            if (dt.tertiary_menu != null && dt.sub_menu != null)
                            {
                                dt.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, dt.tertiary_menu.id, -1).ToMenuItemss();
                                var sub_and_tertiary_menu = m_service.GetMenuItemsListRelatedToContent(dt.tertiary_menu.id, -1);
                                TertiaryMenuControlPremium.SubActive = dt.display_name_headline;
                                // With more than two sub-menu items, the tertiary menu's name is
                                // marked active; with two or fewer, the sub menu's name is. For
                                // example, three items select the tertiary name.
                                TertiaryMenuControlPremium.TertActive = dt.sub_menu.child_menu_items.Count > 2 ? dt.tertiary_menu.display_name_headline : dt.sub_menu.display_name_headline;
                                // The menu service's items replace the list loaded two lines up,
                                // both on the listing page's tertiary menu and on the control.
                                TertiaryMenuControlPremium.MenuItems = dt.tertiary_menu.child_menu_items = sub_and_tertiary_menu;
                                TertiaryMenuControlPremium.SubMenu = dt.sub_menu;
                            }


                        }
                    }

                    // Load Sponsor Co-Branding
                    var sponsor_list = db.GetRelated(Elsavel.Data.Sponsor.Category, articleItem.id, -1).ToSponsor();
                    // A related sponsor is named in the meta tags even when it is inactive. The
                    // sponsored styling, logo and link are applied only when its ID is positive
                    // and IS_Active is 1.
                    if (sponsor_list != null)
                    {
                        metaTags.Sponsored = sponsor_list.SponsorName;
                        articleItem.sponsor = sponsor_list;
                        if (articleItem.sponsor.ID > 0 && articleItem.sponsor.IS_Active == 1)
                        {
                            articleCssSponor = "  sponsored-article";
                            isSponsored = 1;
                            sponsor_left.Visible = true;
                            sponsorLogo = articleItem.sponsor.ImageUrl_Small;
                            sponsorName = articleItem.sponsor.SponsorName;
                            sponsorUrl = articleItem.sponsor.LinkUrl;
                            // hide_sponsor_text of 0 shows the "Sponsored By" label. Any other
                            // value keeps the spacing with an empty paragraph.
                            if (articleItem.hide_sponsor_text == 0) sponsoredByText = "<span class='sponsored-by margin-top margin-bottom'>Sponsored By</span>"; else sponsoredByText = "<p>&nbsp;</p>";
                            // Without a small logo image, the side sponsor panel is hidden even
                            // for an active sponsor.
                            if (!ObjectExtensions.IsSet(sponsorLogo)) sponsor_left.Visible = false;
                        }
                    }

                    // Ad tags come from the first non-empty source in this order: the article's
                    // own tags, then the listing page's tags, then the website defaults. Safe()
                    // lets a null list count as empty.
                    var relatedAdTag = new List<AdTagsDisplay>();


                    if (articleItem.ad_tag_list.Safe().Any())
                    {
                        relatedAdTag = articleItem.ad_tag_list;
                    }


                    if (relatedAdTag.Count == 0)
                    {
                        if (dt.ad_tag_list.Safe().Any())
                        {
                            relatedAdTag = dt.ad_tag_list;
                        }
                    }
                    if (relatedAdTag.Count == 0)
                    {
                        if (website.ad_tag_display_defaults.Safe().Any())
                        {
                            relatedAdTag = website.ad_tag_display_defaults;
                        }
                    }
                    var js1 = "";
                    // Add in Ad Display Tags
                    var firstAd = db.Get(294744).ToAdTagsDisplay();
                    // js1 is rebuilt for each ad as the listing page's targeting string plus
                    // ";articleId:" and the id. For example, "sect:news" and id 123 give
                    // "sect:news;articleId:123". A null javascript concatenates as empty text,
                    // giving ";articleId:123".
                    foreach (var ad in relatedAdTag)
                    {
                        var helper_dfp = new Elsavel.Helper();
  
                        js1 = "";
                        if (dt.javascript != "")
                        {
                            js1 = dt.javascript + ";articleId:" + articleItem.id;
                        }
                        else
                        {
                            js1 = "articleId:" + articleItem.id;
                        }
                        // listingPageSectValue ends up holding the last ad's base string, taken
                        // before any header-specific changes to js1.
                        listingPageSectValue = js1;
                        var tagDFP5 = ad.adtagDFP;


                        // Header ads are either of type "headerscript_editorial", or, on portal
                        // sites, any type containing "headerscript". Each one reconfigures
                        // AdControl1, so the last qualifying ad wins.
                        if (ad.ad_type.ToLowerInvariant().Equals("headerscript_editorial") || (website.website_type.ToLowerInvariant() == "portal" && ad.ad_type.ToLowerInvariant().Contains("headerscript")))
                        {
                            // On portal sites with no listing page script, the targeting string
                            // comes from the listing page related to the sub content type, or
                            // failing that, the content type. Each is cached for 1800 seconds.
                            if (website.website_type.ToLowerInvariant() == "portal" && dt.javascript == null)
                            {
                                if (actst != null && actst.id > 0)
                                {
                                    var cacheKeyListing = cacheKey + "/listing/" + actst.id.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                    ArticleListingPageForPortalAds = db.GetRelatedCached(ListingPage.Category, actst.id, DateTime.Now.AddSeconds(1800), -1).ToListingPage();
                                    js1 = ArticleListingPageForPortalAds.javascript + ";articleId:" + articleItem.id;
                                }
                                else
                                {
                                    if (actct != null && actct.id > 0)
                                    {
                                        var cacheKeyListing = cacheKey + "/listing/" + actct.id.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                        ArticleListingPageForPortalAds = db.GetRelatedCached(ListingPage.Category, actct.id, DateTime.Now.AddSeconds(1800), -1).ToListingPage();
                                        js1 = ArticleListingPageForPortalAds.javascript + ";articleId:" + articleItem.id;
                                    }
                                }
                            }
                            // A non-empty campaign value is appended to the targeting string as
                            // ";camp:" followed by the value.
                            if (articleItem.camp_value != null&&articleItem.camp_value!="") js1 = js1 + ";camp:" + articleItem.camp_value.ToString();
                            AdControl1.AdId = ad.id;
                            AdControl1.AdPosition = ad.ad_type;
                            firstAd = ad;
                            SetupHeaderAd(firstAd.adtagDFP, AdControl1,firstAd.id, js1, firstAd.ad_type); 

                        }
                        // The remaining slots are matched by exact lower-case ad type: righta,
                        // rightb and rightd go to the three rectangles, and top goes to the top
                        // position. Other types are not placed here.
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(ad, rectangle1, ad.id);
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightb")) SetupAd(ad, rectangle2, ad.id);
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightd")) SetupAd(ad, rectangle4, ad.id);
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ad, adpos_top, ad.id);
                    }

                    var videoService = new VideoService();
                    // The first related video becomes the article's video and switches the og
                    // content type to "Video".
                    var videos = videoService.GetRelatedContent(Elsavel.Data.Video.Category, articleId).FirstOrDefault();
                    if (videos != null)
                    {
                        articleItem.video = videos;
                        metaTags.ContentType = "Video";
                    }

                    var liveStream = db.GetRelated(LiveStream.Category, articleId, -1).ToLiveStream();
                    if (liveStream != null)
                    {
                        Master.HasPlayer = true;
                        articleItem.live_stream = liveStream;
                    }
                    // When products are related, the Buy Now control shows and a Check Prices
                    // button links to the first product. For a product URL U and site W, the link
                    // is "U?utm_source=W&utm_medium=in-page-link&utm_campaign=check-prices-btn".
                    var ps = new ProductControllerService();
                    var productList = ps.GetRelatedContent(articleItem.id, -1);
                    if (productList != null && productList.Count > 0)
                    {
                        articleItem.product_list = productList;
                        ProductBuyNowController._article = articleItem;
                        ProductBuyNowController.Visible = true;
                        buyNow = "<a href='{0}' alt='Check Prices' class='btn' target='_blank'>Check Prices <span class='icon-arrow-right'></span></a>".Plug(productList[0].url + "?utm_source=" + website.url + "&utm_medium=in-page-link&utm_campaign=check-prices-btn");
                        buyNowClass = "class='has-buy-cta'";
                    }
                    else
                        ProductBuyNowController.Visible = false;

                    // Video parts are reset before the short codes are expanded. The cleanup
                    // returns the rewritten HTML plus flags for embedded iframe or player video,
                    // the video to play, autoplay and ad bypass, which the video and ad steps
                    // below read.
                    HideVideoParts();
                    ArticleStringAndVideoExists articleText = CleanUpShortCodes(articleItem.story, articleItem.id, "regular", websiteID, website.vod_video_player, website.akamai_media_anlaytics_beacon, VideoPlayerJSControl1, website.url, isGalleryFullpage, hero_photo, showVideoIframe, http_or_https, videoMPfilepath);
                    // For this one website id, an iframe video already in the story hides the
                    // popup video wrapper.
                    if (articleText.iFrameVideoExists && websiteID == 325957)
                    {
                        videowrapper.Visible = false;
                    }
                    articleItem.story = articleText.ArticleHTMLString;
                    // see if it's a recipe
                    if (dt.main_menu_item != null && dt.main_menu_item.display_name_headline.ToLowerInvariant().Contains("recipe") && website.website_type.ToLowerInvariant() != "portal") recipePrintButton = "<a href=\"{0}\" class=\"btn print-document\">Print Recipe</a>".Plug(HttpUtility.HtmlAttributeEncode(Request.Url.AbsoluteUri));

                    // Auto links apply only when the "autolink" setting is exactly "on" and the
                    // article has no sponsor. Each keyword is linked at its first occurrence, and
                    // repeated keywords are handled once.
                    var autolinks = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "autolink".ToUpper());

                    if (autolinks != null)
                    {
                        if (autolinks.Value != null)
                        {
                            if (autolinks.Value == "on")
                            {
                                var newStoryExisting = articleItem.story;
                                if (articleItem.sponsor == null)
                                {
                                    var alc = new AutoLinkTextController();
                                    var autoLinks = alc.GetAutoLinkTextForArticle(articleItem.id);
                                    var autoLinksInspected = new List<AutoTextLink>();
                                    if (autoLinks.Safe().Any())
                                    {
                                        // The existing links are collected from the story before
                                        // any auto link is added, so a keyword is skipped when any
                                        // original link contains it.
                                        var hyperLinks = helper.GetHyperLinksInString(articleItem.story);
                                        foreach (var alt in autoLinks)
                                        {
                                            AutoTextLink matchingLinkInspected = autoLinksInspected.Find(r => r.keyword_or_phrase == alt.keyword_or_phrase);
                                            // A keyword that is already the text of a link, or
                                            // whose first occurrence is inside a tag (an
                                            // attribute), is left unlinked.
                                            int at = newStoryExisting.IndexOf(alt.keyword_or_phrase);
                                            // A keyword found at index 0 counts as outside a tag,
                                            // because the check needs an index above 0. A keyword
                                            // that is not found gives -1, which also counts as
                                            // outside.
                                            bool inTag = at > 0 && newStoryExisting.LastIndexOf('<', at) > newStoryExisting.LastIndexOf('>', at);
                                            if (matchingLinkInspected == null && !inTag && !hyperLinks.Any(l => l.Contains(alt.keyword_or_phrase)))
                                            {
                                                var finalLink = alt.url + "?utm_source=" + website.url.Replace("www.","").Replace(".com","")
                                                                                                     + "&utm_medium=in-page-link&utm_term=" + alt.keyword_or_phrase + "&utm_content=" + articleItem.id;
                                                var linktag = "<a href='{0}' alt='{1}' title='{1}' target='{2}'>{1}</a>".Plug(finalLink, alt.keyword_or_phrase, alt.url_target);

                                                newStoryExisting = newStoryExisting.ReplaceFirst(alt.keyword_or_phrase, linktag);
                                            }
                                            // Every keyword is recorded, linked or not, so a
                                            // repeat of the same keyword later in the list is
                                            // ignored.
                                            autoLinksInspected.Add(alt);
                                        }
                                        articleItem.story = newStoryExisting;
                                    }
                                }
                            }
                        }
                    }

                    // An article video sets up the player for each layout. Microsite switches
                    // between the plain player and the iframe player, portal shows its video block
                    // instead of the hero image, and premium hides both of its containers when the
                    // story already embeds the player video.
                    if (articleItem.video != null)
                    {
                        Master.HasPlayer = true;
                        SetupVideoArticle(articleItem.video);
                        if (website.website_type.ToLowerInvariant() == "microsite")
                        {
                            VideoPlayerDivMicrosite.Visible = !showVideoIframe;
                            VideoPlayerDivMicrositeIframe.Visible = showVideoIframe;
                            HeroImageDivMicrosite.Visible = false;
                        }
                        if (website.website_type.ToLowerInvariant() == "portal")
                        {
                            VideoPlayerDivPortal.Visible = true;
                            HeroImageDivPortal.Visible = false;
                        }
                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            if (articleText.AkamaiVideoExists && articleItem.video != null)
                            {
                                mp_video_container.Visible = false;
                                mp_video_container_iframe.Visible = false;
                            }
                            else
                            {
                                mp_video_container.Visible = !showVideoIframe;
                                mp_video_container_iframe.Visible = showVideoIframe;
                            }
                            Figure2.Visible = false;
                        }

                        VideoCss = " video";
                        // The article's own related video replaces any video the short-code
                        // cleanup chose, so it is the one passed to the player below.
                        articleText.VideoToPlay = articleItem.video;
                    }
                    // An active sponsor makes the JS player skip recommended videos.
                    if (articleItem.sponsor != null)
                    {
                        if (articleItem.sponsor.ID > 0 && articleItem.sponsor.IS_Active == 1)
                        {
                            VideoPlayerJSControl1.BypassReccomended = true;

                        }
                    }
                    // Runs whether or not a video was found, with the video to play possibly null.
                    ShowVideoParts(articleText.VideoToPlay, website.vod_video_player, website.akamai_media_anlaytics_beacon, VideoPlayerJSControl1, articleText.Autoplay, articleText.ByPassAds);

                    articleItem.display_name_headline = articleItem.display_name_headline.ToNonSpecialCharacters();
                    articleItem.link_headline = articleItem.link_headline.ToNonSpecialCharacters();

                    var ogContentType = "Article";

                    var articles = new List<Elsavel.Data.Video>();
                    // Magazine sites load nine recent videos into videoplaylist. The list is kept
                    // only when it is non-empty and its first entry is not marked "FAILED";
                    // otherwise the earlier value stays.
                    if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "portal")
                    {
                        var vc = new VideoController();
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            // The playlist is shuffled, and articles[0] becomes the fallback video
                            // further down, read only when the playlist has items.
                            articles = magazineHomePage.Article_Video_Playlist?.ToList();
                            articles.Shuffle();
                            var with_these_ContenIDs = "361646,392217";
                            if (website.website_type.ToLowerInvariant() == "magazinepremium") with_these_ContenIDs = with_these_ContenIDs + ",392217";
                            var recent_videos = vc.GetRecentVideos(website, 9, 1, "", "", "", with_these_ContenIDs);
                            if (recent_videos.Safe().Any() && recent_videos[0].cms_name != "FAILED")
                            {
                                videoplaylist = recent_videos;
                            }
                            articles = magazineHomePage.Article_Video_Playlist?.ToList();
                            articles.Shuffle();
                        }
                        // With an empty or missing playlist, no playlist-based video or trending
                        // link is set up.
                        if (videoplaylist == null || videoplaylist.Count == 0)
                        {
                        }
                        else
                        {
                            var ogHtml = "";
                            var ogClass = "sponsored";
                            var helper1 = new Elsavel.Helper();
                            var live_ptag = "";
                            var live_pvalue = 0;
                            if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "magazinepremium")
                            {
                                // The recent-videos control gets the playlist minus its first
                                // entry.
                                RecentVideosControl.TrendingVideoList = videoplaylist.Skip(1).ToList();

                                // with no article video, show a video from the playlist
                                if (articleText.VideoToPlay == null || articleText.VideoToPlay.id == 0)
                                {
                                    // no_popup_player of 1 hides the popup video wrapper instead
                                    // of filling it.
                                    if (articleItem.no_popup_player == 1)
                                    {
                                        videowrapper.Visible = false;
                                        videowrapper.EnableViewState = false;
                                    }
                                    else
                                    {
                                        // The fallback video plays only when the story has no
                                        // iframe or player video and the playlist has items. It
                                        // also needs no sponsor and a hidden podcast player. With
                                        // an inactive sponsor, or with a podcast showing, no
                                        // fallback video is added.
                                        if (!articleText.iFrameVideoExists && !articleText.AkamaiVideoExists && articles.Safe().Any()) {
                                                if (articleItem.sponsor == null && podcastplayer.Visible == false)
                                            {
                                                ShowVideoParts(articles[0], website.vod_video_player, website.akamai_media_anlaytics_beacon, VideoPlayerJSControl1, articleText.Autoplay, articleText.ByPassAds);
                                                videowrapper.Visible = true;
                                                videowrapper.EnableViewState = false;
                                            }
                                            else
                                            {
                                                if (articleItem.sponsor != null)
                                                {
                                                    if (articleItem.sponsor.ID > 0 && articleItem.sponsor.IS_Active == 1)
                                                    {
                                                        VideoPlayerJSControl1.BypassReccomended = true;
                                                    }
                                                }
                                                else
                                                {
                                                    if (podcastplayer.Visible == false)
                                                    {
                                                        ShowVideoParts(articles[0], website.vod_video_player, website.akamai_media_anlaytics_beacon, VideoPlayerJSControl1, articleText.Autoplay, articleText.ByPassAds);
                                                        videowrapper.Visible = true;
                                                        videowrapper.EnableViewState = false;
                                                    }

                                                }


                                            }

                                        }


                                    }

                                }
                            }
                            if (website.website_type.ToLowerInvariant() == "portal")
                            {
                            }
                            else
                            {
                                // Non-portal sites link "more videos" to the trending listing when
                                // that setting parses to a positive id. For example, 40 gives
                                // "/listing/video/videos-trending/40".
                                var vidfrURLSetting2 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "trending_video_listing".ToUpper());
                                var trendingvidfrURLSetting2ID = vidfrURLSetting2 == null ? 0 : ObjectExtensions.ToInt(vidfrURLSetting2.Value);
                                if (trendingvidfrURLSetting2ID > 0) moreVideosLink = "/listing/video/videos-trending/" + trendingvidfrURLSetting2ID;
                                else
                                {
                                }
                            }



                        }

                    }


                    // Both subscribe values are cleared first, so a site that is not a magazine
                    // renders them empty.
                    subscribeLink = "";
                    subscribeMagImage = "";
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {

                        // This setting is read from _gsList, the list loaded by the rebuilt
                        // grpCacheKey, not from groupSettings.
                        var recommend_article_group_setting = _gsList.FirstOrDefault(f => f.Key.ToUpper() == "recommend_article_in_story".ToUpper());
                        if (recommend_article_group_setting != null) recommendInStory = recommend_article_group_setting.Value.ToString();
                        var _r_articles = magazineHomePage.Recommended_Articles?.ToList();
                        if (_r_articles == null || _r_articles.Count == 0) recommendedArticlesSection.Visible = false;
                        else
                        {
                            _r_articles.Shuffle();
                            // Recommended articles are shuffled and cut to 11. With none, the
                            // section is hidden.
                            var ras = _r_articles.Take(11).ToList();
                            ArticleListingControlRecommended.ArticleListingData = ras;
                            moreRecommendedArticles = "/listing.aspx?type=recommended";
                            recommendedArticlesSection.Visible = true;
                        }
                        getmagazineSection.Visible = false;
                        mid_ad.Visible = false;
                        EditorialMagSubscribePromo = magazineHomePage.Editorial_Magazine_Subscribe_Promo;
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {

                            subscribeLink = magazineHomePage.feed_url;
                            if (magazineHomePage.Subscribe_Promo != null)
                            {
                                subscribeMagImage = magazineHomePage.Subscribe_Promo.image_url;
                            }
                            // The right-rail magazine promo shows when the in-story recommend
                            // setting exists and is not "0".
                            if (recommendInStory != null && recommendInStory != "0")
                            {                              
                                magPromoRightRail.Visible = true;
                            }

                        }
                    }
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {

                        // Portal pages name the article's own website as the writer and look up
                        // the article's genre. The query joins the hero photo with an inner join,
                        // so an article without a first hero photo gets no genre here.
                        var websiteIWriteFor = db.Get(articleItem.website).ToWebsite();
                        articleWebsiteName = websiteIWriteFor.display_name_headline;
                        var sql = @"SELECT    
article.id

,  [Filename] = CASE
    WHEN article.[filename]='' THEN replace(replace(replace(replace(replace(replace(replace(replace(rtrim(lower(article.largesubhead)),' ','-'),'...',''),'''',''),':',''),'?',''),'!',''),'#',''),'.','')
   
    ELSE article.[filename]
	END
,article.LargeSubhead 
,article.Largesubhead1
, article.SubTitle as subtitle
, article.Date1, article.intData3, article.intdata5, article.intData7, article.intData8, article.intData9, article.stringdata4 as parentwebsite, article.stringdata5 as parentwebsiteurl, article.story,
                         article.StartPublishDate, article.EndPublishDate, photo.PhotoUrl, photo.PhotoUrl1, photo.PhotoUrl2, photo.PhotoUrl3, photo.PhotoCaption, 
						 photo.PhotoCaption1
						 ,photo.id as photo_id
						-- ,0 zalterex_event_id
						 ,related_content_person.RelatedID person_id
						 ,article.byline
						 , article.intData2
						 ,article.intdata4

						 ,isnull(sponsor.title,'') sponsor_title
						 ,isnull(sponsor.id,0) sponsor_id
						 ,isnull(vid.RelatedID,0)video_id
						 ,article.ModifyDate
						 ,(CASE
								WHEN rg.contentid  IS NULL THEN rc_act.relatedid
								ELSE rg.contentid
							END) as genre_id
FROM dbo.Stories AS article 
INNER JOIN dbo.RelatedContent AS rh --herophotorelated
	ON rh.ContentID = article.id AND rh.ContentType = 200 AND rh.SubContentType = 2 AND rh.[Sequence]=1
INNER JOIN  dbo.Stories AS photo ON photo.id = rh.RelatedID --herpphoto photo story
LEFT JOIN dbo.RelatedContent as related_content_person 
	ON related_content_person.ContentID = article.id AND related_content_person.ContentType = 312  
--sponsor
LEFT JOIN dbo.RelatedContent AS spon --sponsor
	ON spon.ContentID = article.id AND spon.ContentType = 310 AND spon.SubContentType = 11
LEFT JOIN  dbo.Stories AS sponsor ON sponsor.id = spon.RelatedID --sponsor
--end sponsor
--video
LEFT JOIN dbo.RelatedContent AS vid --sponsor
	ON vid.ContentID = article.id AND vid.ContentType = 202 AND vid.SubContentType = 8
--end video
-- add genre
LEFT join relatedcontent rg on article.intdata8=rg.RelatedID and rg.ContentType=138 and rg.SubContentType=3
LEFT join RelatedContent  rc_act on article.intdata8=rc_act.RelatedID and rc_act.ContentType=138
--inner join relatedcontent lp on rc_act.RelatedID = lp.RelatedId and  lp.contentid = 172095-- 369036
           --         and lp.subcontenttype = 13 and lp.contenttype = 138
--end add genre
WHERE        
(article.Category = 302) AND (photo.Category = 200) and article.id=" + articleId;

                        var rdtNews = db.Query(sql).GetTable();
                        var _genre = new Elsavel.Data.Genre();
                        // The genre id comes from the first row. When no genre is found,
                        // ListingpageDisplayName keeps its value while the story's genre becomes
                        // null.
                        if (rdtNews.Rows.Count > 0)
                        {
                            int genreID = rdtNews.Rows[0]["genre_id"].ToInt(0);
                            _genre = db.Get(genreID).ToGenre();
                            articleItem.genre = _genre;
                            if (_genre != null) ListingpageDisplayName = articleItem.genre.display_name_headline;
                        }


                        var vc = new VideoController();
                        {
                            var temp_videos = new List<Elsavel.Data.Video>();
                            var with_theseContenIDs = "361646";
                            if (website.website_type.ToLowerInvariant() == "magazinepremium") with_theseContenIDs = with_theseContenIDs + ",392217";
                            // Portal trending videos use take, which is listingPageTake, as their
                            // count. The block shows only when the first video is not "FAILED".
                            temp_videos = vc.GetRecentVideos(website, take, 1, "", "", "", with_theseContenIDs);

                            if (temp_videos.Safe().Any() && temp_videos[0].cms_name != "FAILED")
                            {
                                TrendingVideos.IsMicroSite = false;
                                TrendingVideos.TrendingVideoList = temp_videos;
                                TrendingVideos.Visible = true;
                            }


                        }



                        // Without website genres, the trending-by-genre block is hidden. Otherwise
                        // each of the five genre lists from the portal home page is passed on only
                        // when it has items.
                        var hpGenres = website.genres;
                        if (hpGenres == null || hpGenres.Count == 0) TrendingArticlesByGenre.Visible = false;
                        else
                        {

                            TrendingArticlesByGenre.genre_List = hpGenres;

                            if (portalHomePage.Trending_Hunting_Articles.Safe().Any())
                            {
                                
                                TrendingArticlesByGenre.TrendingHuntingArticles= portalHomePage.Trending_Hunting_Articles;
                            }
                            if (portalHomePage.Trending_Fishing_Articles.Safe().Any())
                            {
                                TrendingArticlesByGenre.TrendingFishingArticles = portalHomePage.Trending_Fishing_Articles;
                            }
                            if (portalHomePage.Trending_Shooting_Articles.Safe().Any())
                            {
                                TrendingArticlesByGenre.TrendingShootingArticles = portalHomePage.Trending_Shooting_Articles;
                            }
                            if (portalHomePage.Trending_Adventure_Articles.Safe().Any())
                            {
                                TrendingArticlesByGenre.TrendingAdventureArticles = portalHomePage.Trending_Adventure_Articles;
                            }
                            if (portalHomePage.Trending_Conservation_Articles.Safe().Any())
                            {
                                TrendingArticlesByGenre.TrendingConservationArticles = portalHomePage.Trending_Conservation_Articles;
                            }
                            TrendingArticlesByGenre.Visible = true;
                        }
                        SubscribeMagazineControl.Visible = false;
                        var magazine_feeds_url = website.portal_homepage.feed_url;
                        // Only the first ';'-separated entry of the portal feed URL is used as the
                        // magazine filter. For "a;b", that is "a".
                        var filterstring = magazine_feeds_url.Split(";");
                        if (filterstring != null && filterstring.Length > 0)
                        {
                            var firstFilter = filterstring[0];
                            var mag_feeds = GetPortalMagazinesListingFeed(firstFilter);
                            // With no magazine feeds, the mid ad, the magazine section and the
                            // subscribe control are all hidden.
                            if (mag_feeds == null || mag_feeds.Count == 0)
                            {
                                mid_ad.Visible = false;
                                getmagazineSection.Visible = false;
                                SubscribeMagazineControl.Visible = false;
                            }
                            else {
                                // Feeds are kept when their comma-separated genre list names the
                                // article's genre, compared in lower case. For genre "Fishing", a
                                // feed with "Hunting,fishing" is kept, and the heading reads
                                // "Fishing Magazines". A feed that lists the genre twice is added
                                // twice.
                                if (_genre != null&&mag_feeds != null&&mag_feeds.Count > 0)
                                {
                                    var g_mag_feeds = new List<MagazineFeed>();
                                    foreach (var genre_mag in mag_feeds)
                                            {
                                        var mag_feed_genre_split = genre_mag.genre.Split(",");                                        
                                        for (int i = 0; i < mag_feed_genre_split.Length; i++)
                                            {
                                            if (mag_feed_genre_split[i].ToLowerInvariant()==_genre.display_name_headline.ToLowerInvariant())
                                            {
                                                g_mag_feeds.Add(genre_mag);
                                            }
                                        }
                                            }
                                    SubscribeMagazineControl.FeedMagazines = g_mag_feeds;
                                    SubscribeMagazineControl.Visible = true;
                                    GetMagazineHeadline = "<strong>" + _genre.display_name_headline + " Magazines</strong>";
                                    SubscribeMagazineControl.cssClass = "caro-item";
                                    SubscribeMagazineControl.ActionType = "subscribe";
                                }
                                else {
                                    // Without a genre to filter on, all feeds are shown under a
                                    // plain "Magazines" heading.
                                    SubscribeMagazineControl.FeedMagazines = mag_feeds;
                                    SubscribeMagazineControl.Visible = true;
                                    GetMagazineHeadline = "<strong>Magazines</strong>";
                                    SubscribeMagazineControl.cssClass = "caro-item";
                                    SubscribeMagazineControl.ActionType = "subscribe";
                                }
                                SubscribeMagazineControl.Visible = true;
                            }

                        }
                        else
                        {   
                            mid_ad.Visible = false;
                            getmagazineSection.Visible = false;
                            SubscribeMagazineControl.Visible = false;
                        }
                        var recommeded_articles = portalHomePage.Recommended_Articles?.ToList();
                        if (recommeded_articles == null || recommeded_articles.Count == 0)
                        {
                            RecommendedArticlesPortal.Visible = false;
                        }
                        else
                        {
                            recommeded_articles.Shuffle();
                            // Portal recommended articles are shuffled and cut to five.
                            var urecommeded_articles = recommeded_articles.Take(5).ToList();
                            RecommendedArticlesPortal.ArticleListingData = urecommeded_articles;
                            RecommendedArticlesPortal.Visible = true;
                        }

                        var upPopVideos = portalHomePage.Popular_Shows_Promos;

                    }
                    // Portal Authors / Publishers

                    if (!string.IsNullOrEmpty(articleItem.parent_website) && !string.IsNullOrEmpty(articleItem.parent_website_url))
                    {
                        // This block runs when both parent values are set, either by the
                        // cross-post branches above or on the loaded article. The stored
                        // procedure's rows are scanned for a domain equal to parent_website, and
                        // the first match ends the loop.
                        var oldWebsites = db.Sproc("CompassDropdown_GetlistOfParentWebsites").GetTable();

                        var parent_name = "";
                        var ishttps = "http";
                        int parentWebsiteID = 0;
                        foreach (DataRow drp in oldWebsites.Rows)
                        {
                            if (drp["domain"].ToString() == articleItem.parent_website)
                            {
                                // The name's HTML apostrophe entity "&#39;" is turned back into a
                                // plain apostrophe.
                                parent_name = drp["name"].ToString().Replace("&#39;", "'");
                                parentWebsiteID = articleItem.website;
                                var subws = new WebsiteController();
                                var oldsites = subws.Get(parentWebsiteID);
                                // When the parent URL does not contain the article site's url, the
                                // canonical points outside this network. Setting the flag to 1
                                // lets the "continue reading" link be appended.
                                if (!articleItem.parent_website_url.Contains(oldsites[0].url))
                                {
                                    is_External_canonical = 1;
                                }
                                var parent_SubWebsiteGroupSettingsCacheKey = oldsites[0].settings_key;
                                var parentwebsite_gs_list = GetGroupSettings(parent_SubWebsiteGroupSettingsCacheKey);
                                if (parentwebsite_gs_list.Count > 0)
                                {
                                    
                                    // This local http_or_https is the settings entry from the
                                    // parent site's list, not the page field of the same name,
                                    // which stays unchanged. The parent's http_status decides
                                    // ishttps.
                                    var http_or_https = parentwebsite_gs_list.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                                    ishttps = http_or_https == null ? "http" : http_or_https.Value.ToString();
                                    
                                }
                                break;
                            }
                        }
                        if (ObjectExtensions.IsSet(articleItem.keywords)) metaTags.Keywords = articleItem.keywords;
                        metaTags.Template = "/editorial_single.aspx?article-id=" + articleId;
                        metaTags.CanonicalURL = ishttps + "://" + Regex.Replace(articleItem.parent_website_url, "^(https?:)?//", "", RegexOptions.IgnoreCase);

                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = articleItem.meta_description;
                        // Here the teaser is blanked when it equals the meta description, not the
                        // meta title as in the first meta block.
                        metaTags.Teaser = articleItem.teaser.ToLowerInvariant() == articleItem.meta_description.ToLowerInvariant() ? "" : articleItem.teaser;
                        metaTags.Title = articleItem.meta_title.ToNonSpecialCharacters();
                        metaTags.PhotoURL = strinspect.ReplaceHttpWithSlashSlash();
                        // The large image preview tag is set when the hero image's file name
                        // contains the configured match value.
                        if (strinspect != null && strinspect.Length > 0 && Path.GetFileName(strinspect).Contains(maxImagePreviewMatchValue))
                        {
                            metaTags.DisplayMaxImagePreview = true;
                        }
                        metaTags.StartPublishDate = articleItem.startpublishdate.ToString();
                        metaTags.ContentType = "Article";

                        // With a matching row, parentWebsiteID equals the article's website, so
                        // noindex depends only on whether the article belongs to websiteID. With
                        // no matching row, parentWebsiteID stays 0 and noindex is true.
                        if (articleItem.website != websiteID || articleItem.website != parentWebsiteID) metaTags.DisplayNoIndex = true; else metaTags.DisplayNoIndex = false;
                        Master.SiteMetaTags = metaTags;
                        // The story's parent URL becomes the canonical URL, and the
                        // continue-reading button links to it. Portal sites get the full-width
                        // button text.
                        articleItem.parent_website_url = metaTags.CanonicalURL;
                        var articleadlink = "<p><a href=\"{0}\" class=\"btn read-more track\" target=\"_blank\" > CONTINUE READING</a></p>".Plug(articleItem.parent_website_url, parent_name);
                        if(website.website_type.ToLowerInvariant() == "portal") articleadlink = "<p><a href=\"{0}\" class=\"btn read-more track {2}\" target=\"_blank\" >Continue Reading</a></p>".Plug(articleItem.parent_website_url, parent_name, website.website_type.ToLowerInvariant()=="portal"?"btn-full-width":"");

                        // The button is appended only for an external canonical and a content
                        // source of "2".
                        if (is_External_canonical == 1 && articleItem.website_content_source.ToUpper() == "2")
                        {
                             articleItem.story = articleItem.story + articleadlink;
                        }


                    }

                    // The listing title prefers the sub content type's name and falls back to the
                    // content type's name.
                    if (actst != null)
                    {
                        ListingTitle = actst.display_name_headline;
                    }
                    else
                    {
                        if (actct != null)
                        {
                            ListingTitle = actct.display_name_headline;
                        }
                    }

                    // The story's ad tags are replaced by the website defaults here, after the ad
                    // slots above were already filled from the fallback chain.
                    if (articleItem != null)
                    {
                        articleItem.ad_tag_list = website.ad_tag_display_defaults;
                    }
                    // A headline of "Error" is shown as "No Article Found", and the story text is
                    // replaced with the same phrase.
                    if (articleItem.display_name_headline == "Error")
                    {
                        articleItem.display_name_headline = "No Article Found";
                        articleItem.story = "No Article Found";
                    }

                    if (boilerplate)
                    {

                        // A cross-post shows an abstract of the story cut by TruncateTeaser(700).
                        // The checks below then trim any tag left open by the cut.
                        var abstractText = articleItem.story.TruncateTeaser(700);

                        // Correct abstract last tag
                        if (abstractText.Contains("<a ") && !abstractText.Contains("</a>"))
                        {
                            // A tag is cut only when it is found after index 0, so an abstract
                            // that starts with the tag is kept whole. Each check works on the
                            // result of the one before.
                            var contained = abstractText.IndexOf("<a ");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.EndsWith("<a..."))
                        {
                            var contained = abstractText.IndexOf("<a...");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        if (abstractText.Contains("<li ") && !abstractText.Contains("</li>"))
                        {
                            var contained = abstractText.IndexOf("<li ");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.EndsWith("<li..."))
                        {
                            var contained = abstractText.IndexOf("<li...");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        // For example, "<p>Intro</p><ul ><li >One" has "<ul " but no "</ul>", so
                        // the abstract is cut back to "<p>Intro</p>".
                        if (abstractText.Contains("<ul ") && !abstractText.Contains("</ul>"))
                        {
                            var contained = abstractText.IndexOf("<ul ");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.Contains("<ul..."))
                        {
                            var contained = abstractText.IndexOf("<ul...");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        if (abstractText.Contains("<ol ") && !abstractText.Contains("</ol>"))
                        {
                            var contained = abstractText.IndexOf("<ol ");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.Contains("<ol..."))
                        {
                            var contained = abstractText.IndexOf("<ol...");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        if (abstractText.Contains("<span ") && !abstractText.Contains("</span>"))
                        {
                            var contained = abstractText.IndexOf("<span ");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.EndsWith("<span..."))
                        {
                            var contained = abstractText.IndexOf("<span...");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        if (abstractText.Contains("<figure") && !abstractText.Contains("</figure>"))
                        {
                            var contained = abstractText.IndexOf("<figure");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.EndsWith("<figure..."))
                        {
                            var contained = abstractText.IndexOf("<figure...");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        if (abstractText.Contains("<figcaption") && !abstractText.Contains("</figcaption>"))
                        {
                            var contained = abstractText.IndexOf("<figcaption");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.EndsWith("<figcaption..."))
                        {
                            var contained = abstractText.IndexOf("<figcaption...");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        if (abstractText.Contains("<img ") && !abstractText.Contains("</>"))
                        {
                            var contained = abstractText.IndexOf("<img ");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.EndsWith("<img..."))
                        {
                            var contained = abstractText.IndexOf("<img...");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        if (abstractText.Contains("<script ") && !abstractText.Contains("</script>"))
                        {
                            var contained = abstractText.IndexOf("<script ");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.EndsWith("<script..."))
                        {
                            var contained = abstractText.IndexOf("<script...");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        // A trailing opening div or a trailing "<p>" is trimmed from where that
                        // text first occurs, provided that is not the start of the abstract.
                        if (abstractText.EndsWith("<div id='teads'>"))
                        {
                            var contained = abstractText.IndexOf("<div id='teads'>");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.EndsWith("<p>"))
                        {
                            var contained = abstractText.IndexOf("<p>");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        // An "<h3>" without a matching close trims at its first occurrence. The h2
                        // and h1 checks trim only when the abstract ends with the opening tag.
                        if (abstractText.Contains("<h3>") && !abstractText.Contains("</h3>"))
                        {
                            var contained = abstractText.IndexOf("<h3>");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.EndsWith("<h2>") && !abstractText.Contains("</h2>"))
                        {
                            var contained = abstractText.IndexOf("<h2>");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }
                        if (abstractText.EndsWith("<h1>") && !abstractText.Contains("</h1>"))
                        {
                            var contained = abstractText.IndexOf("<h1>");
                            if (contained > 0) abstractText = abstractText.Substring(0, contained);
                        }

                        var fwebsiteid = articleItem.website;
                        var canonicalurl = http_or_https + "://{0}/{1}".Plug(website.url, FormatEditorialLink(articleItem));
                        metaTags.CanonicalURL = http_or_https + "/" + FormatEditorialLink(articleItem);
                        var fwebsite = db.Get(fwebsiteid).ToWebsite();
                        // The link's utm_source is the posting site's url, and portal sites
                        // replace it with a fixed value.
                        string deepLink = fwebsite.url;

                        if (website.website_type.ToLowerInvariant() == "portal")
                        {
                            deepLink = "www.partner-portal.example";
                        }

                        var FinalLink = "";
                        if (fwebsite != null || articleItem.website != websiteID)
                        {
                            // The full-story link is scheme-relative: "//" plus the posting site's
                            // url and the editorial path, then utm_source and
                            // utm_medium=partial_share. The canonical URL is moved to the posting
                            // site.
                            var externalURL = "//{0}{1}?utm_source={2}&utm_medium=partial_share".Plug(fwebsite.url, FormatEditorialLink(articleItem), deepLink);
                            FinalLink = "<div class=\"has-read-more\"><a href=\"{0}\" class=\"btn read-more track\" target=\"_blank\">READ THE FULL STORY ON {1}</a></div>".Plug(externalURL, fwebsite.display_name_headline);
                            if(website.website_type.ToLowerInvariant() == "portal") FinalLink = "<p><a href=\"{0}\" class=\"btn read-more track {2}\" target=\"_blank\">Read The Full Story On {1}</a></p>".Plug(externalURL, fwebsite.display_name_headline,website.website_type.ToLowerInvariant()=="portal"?"btn-full-width":"");
                            metaTags.CanonicalURL = http_or_https + "://" + fwebsite.url + "/" + FormatEditorialLink(articleItem);
                        }

                        // The abstract and the link replace the whole story.
                        articleItem.story = abstractText + FinalLink;

                        // Noindex stays false only when the article's website is both this site
                        // and the posting site. Any mismatch sets it.
                        if (articleItem.website != websiteID || articleItem.website != fwebsite.id) metaTags.DisplayNoIndex = true; else metaTags.DisplayNoIndex = false;

                        metaTags.Template = "/editorial_single.aspx?article-id=" + articleId;

                        metaTags.URL = metaTags.CanonicalURL;
                        // Description, teaser and photo are blanked for the abstract, so only the
                        // title and publish date describe it.
                        metaTags.Description = "";
                        metaTags.Teaser = "";
                        metaTags.Title = articleItem.meta_title.ToNonSpecialCharacters();
                        metaTags.PhotoURL = "";
                        metaTags.StartPublishDate = articleItem.startpublishdate.ToString();

                        Master.SiteMetaTags = metaTags;
                    }

                    // Editor markup and empty paragraphs are removed before ad insertion, so the
                    // paragraph searches below run on the cleaned HTML.
                    articleItem.story = RemoveemptyPTags(Elsavel.StringExtensions.StripCuteEditor(articleItem.story));

                    // Premium stories get a mobile ad and the rightC and rightD slots. Each call
                    // passes the ad markup, the "</p>" marker, an optional placeholder and a count
                    // to InsertInArticleAdTags. Placeholders still left afterwards are removed, so
                    // none appear as literal text.
                    if (website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        var mobileAdTag = "<div class='center adpos_rightA_mobile  mobile-only'>\r\n                                <div class='ad-inline'>\r\n                                    <div class='advertisement-label'>Advertisement</div>\r\n                                    <div id='adpos_rightA_mobile' aria-label='Advertisement'>\r\n                                        <script>\r\n                                            googletag.cmd.push(function () { googletag.display('adpos_rightA_mobile'); });\r\n                                        </script>\r\n                                    </div>\r\n                                </div>\r\n                                </div>";
                        var paragraphEnd = "</p>";
                        articleItem.story = InsertInArticleAdTags(mobileAdTag, paragraphEnd, "", 1, articleItem.story);
                        var rightCAdTag = "<div class='center adpos_rightC' v-if=\"auth == 'anon'\" id='mp_adpos_rightC' >\r\n                                    <div class='ad-inline'>\r\n                                        <div class='advertisement-label'>Advertisement</div>\r\n                                        <div id= 'adpos_rightC' >\r\n                                            <script>\r\n                                            googletag.cmd.push(function() {googletag.display('adpos_rightC');});\r\n                                            </script>\r\n                                        </div>\r\n                                    </div>\r\n                                    </div>\r\n                                        <br>";
                        var rightCPlaceholder = "[adpos_rightC]";
                        articleItem.story = InsertInArticleAdTags(rightCAdTag, paragraphEnd, rightCPlaceholder, 4, articleItem.story);
                        var rightDAdTag = "<div class='center adpos_rightD' v-if=\"auth == 'anon'\" id='mp_adpos_rightD'>\r\n                                    <div class='ad-inline'>\r\n                                        <div class='advertisement-label'>Advertisement</div>\r\n                                        <div id= 'adpos_rightD' >\r\n                                            <script>\r\n                                            googletag.cmd.push(function() {googletag.display('adpos_rightD');});\r\n                                            </script>\r\n                                        </div>\r\n                                    </div>\r\n                                    </div>\r\n                                        <br>";
                        var rightDPlaceholder = "[adpos_rightD]";
                        articleItem.story = InsertInArticleAdTags(rightDAdTag, paragraphEnd, rightDPlaceholder, 8, articleItem.story);
                        articleItem.story = articleItem.story.Replace("[teads]", "");
                        articleItem.story = articleItem.story.Replace("[revealad]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightA]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightB]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightC]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightD]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightE]", "");
                    }

                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        // The header AdControl's Story text decides which in-article slots exist.
                        // A slot's markup is inserted only when that text names it; otherwise an
                        // empty tag is passed with the same placeholder.
                        var adControl = (AdControl)Extensions.FindControlInControl("AdControl1", this.Page);
                        var teadsAdTag = "<div id='div-gpt-ad-1633457242956-0'>\r\n                                    <script type='text/javascript'>\r\n                                    googletag.cmd.push(function() { googletag.display('div-gpt-ad-1633457242956-0'); });\r\n                                    </script>\r\n                                    </div><br>";
                        var paragraphEnd = "</p>";
                        var teadsPlaceholder = "[teads]";
                        var inPageGallery = "<div class='slick-slider caro sync-images in-page-gallery'>";
                        // A story containing the in-page gallery markup gets no ad here unless it
                        // carries the placeholder for this slot.
                        if (!articleItem.story.Contains(inPageGallery) || articleItem.story.Contains(teadsPlaceholder))
                        {
                            if (adControl != null && adControl.Story.Contains("teads")) articleItem.story = InsertInArticleAdTags(teadsAdTag, paragraphEnd, teadsPlaceholder, 4, articleItem.story);
                            else articleItem.story = InsertInArticleAdTags("", paragraphEnd, teadsPlaceholder, 4, articleItem.story);
                        }

                        var revealAdTag = "<div id='reveal'>\r\n                                            <script type='text/javascript'>\r\n                                                googletag.cmd.push(function () { googletag.display('reveal'); });\r\n                                            </script>\r\n                                        </div><br>";
                        if (dt.id > 0)
                        {
                            // A "Specialty Promo" on the listing page replaces the ad in the same
                            // slot with the promo's HTML between rules.
                            var specialtyPromo = db.GetRelatedCached(Promo.Category, dt.id, DateTime.Now.AddSeconds(cacheSeconds), 35).ToPromo();
                            if (specialtyPromo.IsSet())
                            {
                                if (specialtyPromo.promotype == "Specialty Promo")
                                {
                                    revealAdTag = "<hr /><div id='specialpromo'>\r\n                                        {0}\r\n                                        </div><hr />".Plug(specialtyPromo.html);
                                }
                            }
                        }
                        var revealPlaceholder = "[revealad]";
                        if (!articleItem.story.Contains(inPageGallery) || articleItem.story.Contains(revealPlaceholder))
                        {
                            if (adControl != null && adControl.Story.Contains("reveal")) articleItem.story = InsertInArticleAdTags(revealAdTag, paragraphEnd, revealPlaceholder, 5, articleItem.story);
                            else articleItem.story = InsertInArticleAdTags("", paragraphEnd, revealPlaceholder, 5, articleItem.story);
                        }

                        var rightCAdTag = "";
                        var fullVideoSingleQuoted = "<div class='full-video'>";
                        var fullVideoDoubleQuoted = "<div class=\"full-video\">";
                        var mediaPlayerSingleQuoted = "<div id='akamai-media-player'>";
                        var mediaPlayerDoubleQuoted = "<div id=\"akamai-media-player\">";
                        // The rightC slot holds an ad when the article has a video, the story
                        // already has a full-video or player block, the article is sponsored, or
                        // no_popup_player is 1. Otherwise it becomes a popout video block, or an
                        // iframe with the first playlist video when showVideoIframe is set.
                        if (!(articleItem.video == null && !articleItem.story.Contains(fullVideoSingleQuoted) && !articleItem.story.Contains(fullVideoDoubleQuoted) && !articleItem.story.Contains(mediaPlayerSingleQuoted) && !articleItem.story.Contains(mediaPlayerDoubleQuoted) && isSponsored != 1) || articleItem.no_popup_player == 1)
                        {
                            rightCAdTag = "<div class='center adpos_rightC'> \r\n                                                <div class='advertisement-label'>Advertisement</div>\r\n                                                <div id='adpos_rightC'>\r\n                                                    <script type='text/javascript'>\r\n                                                        googletag.cmd.push(function() { \r\n                                                        googletag.display('adpos_rightC'); });\r\n                                                    </script>\r\n                                                </div>\r\n                                            </div>\r\n                                        <br>";
                        }
                        else
                        {
                            if (!showVideoIframe)
                            {
                                rightCAdTag = "<hr /><div id=\"videowrapper\" class=\"related-video-container\" runat=\"server\" visible=\"true\" aria-label=\"Video Pop Out\" >\r\n                                            <div class=\"video-container\">\r\n                                                <h5 class=\"related-video-title highlight\">Video That May Interest You</h5>\r\n                                                <div class=\"full-video popout\">\r\n                                                    <span onclick=\"closeModal('.full-video')\" class=\"close\" style=\"display: none;\">&times;</span>\r\n                                                    <div id=\"akamai-media-player\"></div>\r\n                                                </div>\r\n                                            </div>\r\n                                        </div>\r\n                                         <br /><hr />";
                            }
                            else
                            {
                                // articles[0] is read only when the playlist has items.
                                if (articles.Safe().Any())
                                    rightCAdTag = "<!--  VIDEO PLAYER IFRAME CONTROL ad position-->\r\n                                            <div class=\"full-video video-detail-player\" runat=\"server\" id=\"VideoPlayerDivIframe\" visible=\"false\" aria-label=\"Main Video Content\">\r\n\t                                            <div class=\"frame-video hero-video popout-video auto-play\">\r\n\t                                            <span class=\"close\" style=\"display:none;\">&times;</span>\r\n\t                                            <iframe class='lazy-frame video-check lazy' data-src='{1}'\r\n                                                            data-media-src='{0}'></iframe>\r\n\t                                            </div>\r\n                                            </div>".Plug(articles[0].id, articles[0].hero_image_url);
                            }
                        }
                        var rightCPlaceholder = "[adpos_rightC]";
                        if (!articleItem.story.Contains(inPageGallery) || articleItem.story.Contains(rightCAdTag))
                        {
                            if (adControl != null && adControl.Story.Contains("adpos_rightC"))
                            {
                                articleItem.story = InsertInArticleAdTags(rightCAdTag, paragraphEnd, rightCPlaceholder, 9, articleItem.story);
                                // When the popout video block was inserted, the JS player control
                                // is switched on to drive it.
                                if (rightCAdTag.Contains("full-video popout"))
                                {
                                    VideoPlayerJSControl1.Visible = true;
                                }
                            }
                            else articleItem.story = InsertInArticleAdTags("", paragraphEnd, rightCPlaceholder, 9, articleItem.story);
                        }

                        var rightDAdTag = "<div class='center adpos_rightD'>\r\n                                                <div class='advertisement-label'>Advertisement</div>\r\n                                                <div id='adpos_rightD'>\r\n                                                    <script type='text/javascript'>\r\n                                                        googletag.cmd.push(function() { \r\n                                                        googletag.display('adpos_rightD'); });\r\n                                                    </script>\r\n                                                </div>\r\n                                            </div>\r\n                                        <br>";
                        var rightDPlaceholder = "[adpos_rightD]";
                        // The recommendation block carries the article id, website id and
                        // listingPageID as data attributes. When in-story recommendations are on,
                        // it is placed before the rightD ad, or alone when that slot is not named.
                        var recommendedHtml = "<!-- Recommended articles -->\r\n                                    <div id='MainContent_article_list_left' class='single-article-recommendation padding-bottom'>\r\n                                            <!-- <a href = '#' class='mobile-pager prev flex-center' data-pager-direction='reverse'>\r\n                                            <span class='icon-arrow-left primary'></span>\r\n                                            </a> -->\r\n                                        <div class='article-list in-page-articles' id='article-list' data-main-article-id='{0}' data-website-id='{1}' data-page='1' data-take='4' data-show-id='0' \r\n                                            data-listing-id='{2}' data-randomize='true'>\r\n                                            <h2><span>Recommended</span></h2>\r\n                                        </div>\r\n                                    </div>\r\n                                    <!-- END: Recommended articles -->".Plug(articleItem.id, websiteID, listingPageID);
                        if (!articleItem.story.Contains(inPageGallery))
                        {
                            if (adControl != null && adControl.Story.Contains("adpos_rightD"))
                            {
                                if (recommendInStory != null && recommendInStory != "0")
                                {
                                    rightDAdTag = recommendedHtml + rightDAdTag;
                                }
                                articleItem.story = InsertInArticleAdTags(rightDAdTag, paragraphEnd, rightDPlaceholder, 12, articleItem.story);
                            }
                            else
                            {
                                if (recommendInStory != null && recommendInStory != "0") articleItem.story = InsertInArticleAdTags(recommendedHtml, paragraphEnd, rightDPlaceholder, 12, articleItem.story);
                                else articleItem.story = InsertInArticleAdTags("", paragraphEnd, rightDPlaceholder, 12, articleItem.story);
                            }
                        }

                        // This loop places further numbered slots. It checks character positions
                        // 20, 25, 30 and onward, and the story's length is re-read each turn
                        // because insertions make it longer.
                        var adInterval = 5;
                        var adIndex = 0;
                        var paragraphIndex = 0;
                        var paragraphEndLength = 0;
                        var inPageAdTag = "";
                        var placeholderIndex = 0;
                        for (int position = 20; position < articleItem.story.Length; position++)
                        {
                            if (position % adInterval == 0)
                            {
                                // Slot letters are taken from alpha in order, starting at index 0.
                                // A slot is tried only when the header ad text names "adpos_right"
                                // followed by that letter.
                                if (adControl != null && adIndex <= 9 && adControl.Story.Contains("adpos_right" + alpha[adIndex].ToString()))
                                {
                                    placeholderIndex = articleItem.story.IndexOf("[adpos_right" + alpha[adIndex].ToString() + "]");
                                    inPageAdTag = "<div class='in-page-ad'>\r\n                                    <div class='advertisement-label'>Advertisement</div>\r\n                                    <div id='adpos_right" + alpha[adIndex].ToString() + "' aria-label='Advertisement'>\r\n                                        <script>\r\n                                        googletag.cmd.push(function () { googletag.display('adpos_right" + alpha[adIndex].ToString() + "'); });\r\n                                        </script>\r\n                                    </div>\r\n                                </div>";
                                    paragraphEndLength = paragraphEnd.Length;
                                    paragraphIndex = IndexOfOccurence(articleItem.story, paragraphEnd, position);
                                    // Without a placeholder for the slot, the ad goes straight
                                    // after the "</p>" that IndexOfOccurence returns for this
                                    // position, and adIndex moves to the next letter. That is the
                                    // only place adIndex grows.
                                    if (paragraphIndex > 0 && placeholderIndex < 0)
                                    {
                                        var storyBefore = articleItem.story.Substring(0, paragraphIndex + paragraphEndLength);
                                        var storyAfter = articleItem.story.Substring(paragraphIndex + paragraphEndLength);
                                        articleItem.story = storyBefore + inPageAdTag + storyAfter;
                                        adIndex++;
                                    }
                                    else if (paragraphIndex <= 0 || placeholderIndex > 0)
                                    {
                                        articleItem.story = InsertInArticleAdTags(inPageAdTag, paragraphEnd, "[adpos_right" + alpha[adIndex].ToString() + "]", placeholderIndex, articleItem.story);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            // The loop stops after nine slots have been inserted.
                            if (adIndex == 9)
                            {
                                break;
                            }
                        }
                        // Leftover placeholders A to E are removed so none appear as literal text.
                        articleItem.story = articleItem.story.Replace("[adpos_rightA]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightB]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightC]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightD]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightE]", "");
                    }

                    // Portal stories get no in-article ads, so their placeholders are only
                    // removed.
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        articleItem.story = articleItem.story.Replace("[teads]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightA]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightB]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightC]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightD]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightE]", "");
                    }

                    // Plain "<blockquote>" tags become pull quotes only when a blockquote appears
                    // after index 0. Opening tags with attributes are not matched by the Replace.
                    var blockquoteIndex = articleItem.story.IndexOf("<blockquote");
                    if (blockquoteIndex > 0)
                    {
                        articleItem.story = articleItem.story.Replace("<blockquote>", "<blockquote class='lg-pull-quote'><div class='pull-quote-inner'><span>");
                        articleItem.story = articleItem.story.Replace("</blockquote>", "</span></div></blockquote>");
                    }

                    // The "[[gallery]]" index is used below. A marker at index 0 counts as absent
                    // there, because the test needs an index above 0.
                    var galleryTag = articleItem.story.IndexOf("[[gallery]]");

                    var thegallery = db.GetRelated(Gallery.Category, articleItem.id, -1).ToGallery();

                    var photos = new List<Photo>();
                    if (thegallery != null)
                    {
                        // Photos are loaded only for a gallery with a positive id. Otherwise the
                        // gallery gets an empty list.
                        if (thegallery.id > 0)
                        {
                            photos = db.GetRelated(Photo.Category, thegallery.id, -1).ToPhotos();
                        }


                        thegallery.photos = photos;
                    }
                    if (thegallery != null)
                    {
                        string gallery_html = "<!-- no gallery related -->";
                        // A full-page gallery with more than one photo becomes a paginated article
                        // on non-portal sites. Each page shows one photo, chosen by the "g-page"
                        // query value, which defaults to 1.
                        if (isGalleryFullpage && thegallery.photos.Count() > 1)
                        {

                            if (website.website_type.ToLowerInvariant() != "portal")
                            {
                                artcileCss4 = "content col-xs-10 col-sm-11 paginated-article";
                                main_article_sub_title = articleItem.sub_title;
                                main_article_story = Elsavel.StringExtensions.StripCuteEditor(articleItem.story);
                                // Beyond the first gallery page, the video wrapper and player are
                                // hidden.
                                var gpage = ObjectExtensions.ToInt(Request.QueryString["g-page"], 1);
                                if (gpage > 1)
                                {
                                    videowrapper.Visible = false;
                                    videowrapper.EnableViewState = false;
                                    videoPlayerControlDiv.Visible = false;
                                }
                                int gpageIndex = 0;
                                if (gpage > 0)
                                {
                                    gpageIndex = gpage - 1;
                                }
                                // For 5 photos and g-page=2: index 1, "2 of 5", prev 1 and next 3.
                                // A g-page of 9 is past the end, so it becomes page 1 with next 2
                                // and no prev link.
                                int paginationMax = ObjectExtensions.ToInt(thegallery.photos.Count(), 0);
                                // A page past the end resets gpage and gpageIndex to the first
                                // photo.
                                if (gpage > ObjectExtensions.ToInt(paginationMax, 0))
                                {
                                    gpage = 1;
                                    gpageIndex = 0;
                                }
                                var final_photo = new Photo();

                                final_photo = thegallery.photos.ElementAtOrDefault(gpageIndex);
                                gallery_number = gpage.ToString() + " of " + paginationMax.ToString();
                                gPage.Value = gpage.ToString();
                                pCount.Value = paginationMax.ToString();

                                // The original hero photo's URL, caption and link headline are
                                // copied into GalleryStoryPhoto before the hero is overwritten
                                // with the current page's photo. This order keeps the opening
                                // photo available.
                                Photo GalleryHeadline = new Photo();
                                var url_ = articleItem.hero_photo.hero_image_url;
                                var story_ = articleItem.hero_photo.story.ToNonSpecialCharacters();
                                var link_headline_ = articleItem.hero_photo.link_headline.ToNonSpecialCharacters();
                                GalleryHeadline.hero_image_url = url_;
                                GalleryHeadline.story = story_;
                                GalleryHeadline.link_headline = link_headline_;

                                GalleryStoryPhoto = GalleryHeadline;

                                articleItem.hero_photo.hero_image_url = final_photo.hero_image_url;
                                articleItem.hero_photo.display_name_headline = final_photo.display_name_headline.ToNonSpecialCharacters();
                                articleItem.hero_photo.story = "";

                                // Fill data from the current photo
                                articleItem.link_headline = final_photo.display_name_headline.ToNonSpecialCharacters();
                                gallery_h1 = final_photo.display_name_headline.ToNonSpecialCharacters();
                                // The current photo's caption, cleaned of special characters and
                                // editor markup, replaces the story text, and the subtitle is
                                // cleared.
                                string ar_photo_story = final_photo.story.ToNonSpecialCharacters();
                                ar_photo_story = Elsavel.StringExtensions.StripCuteEditor(ar_photo_story);
                                articleItem.story = ar_photo_story;
                                articleItem.sub_title = "";

                                var prevGallery = 0;
                                var nextGallery = 0;
                                var maxGalleryIndex = ObjectExtensions.ToInt(paginationMax, 0);
                                if (gpage < ObjectExtensions.ToInt(paginationMax, 0))
                                {
                                    nextGallery = gpage + 1;
                                }
                                // The headline story shows only on page 1. A g-page of 0 or below
                                // leaves it hidden and shows no prev link.
                                showGalleryHeadlineStory = false;
                                if (gpage > 1)
                                {
                                    prevGallery = gpage - 1;
                                    showGalleryHeadlineStory = false;
                                }
                                else
                                {
                                    if (gpage == 1)
                                    {
                                        showGalleryHeadlineStory = true;
                                    }
                                }
                                if (prevGallery > 0)
                                {
                                    gallery_prev_html = "<a href='{0}' class='btn secondary'>prev</a>".Plug(FormatEditorialLink(articleItem) + "?g-page=" + prevGallery.ToString());
                                }
                                // The next link needs a page between 1 and the photo count. Both
                                // links append "?g-page=N" to the editorial link.
                                if (nextGallery <= paginationMax && nextGallery > 0)
                                {
                                    gallery_next_html = "<a href='{0}' class='btn' >next</a>".Plug(FormatEditorialLink(articleItem) + "?g-page=" + nextGallery.ToString());
                                }
                            }

                        }
                        else
                        {
                            if (thegallery != null)
                            {

                                // For other galleries, the HTML is generated and replaces the
                                // "[[gallery]]" marker when one is found after index 0. Otherwise
                                // a non-empty result is appended to the end of the story.
                                gallery_html = GenerateGalleryHtml(thegallery);
                            }
                           

                            if (galleryTag > 0 && gallery_html != "<!-- no gallery related -->")
                            {
                                
                                articleItem.story = articleItem.story.Replace("[[gallery]]", gallery_html);
                            }
                            else
                            {
                              
                              
                                    if (gallery_html != "")
                                    {
                                        articleItem.story = articleItem.story + gallery_html;
                                    }
                                    else
                                    {
                                        
                                        articleItem.story.Replace("[[gallery]]", "<!-- no gallery found check to see a gallery is related to this article-->");
                                    }
                                
                            }
                        }
                    }

                    // Microsite pages head the listing with "More" and the listing name, and show
                    // up to four of its articles as promos. The top ad, magazine section and mid
                    // ad are hidden.
                    if (website.website_type.ToLowerInvariant() == "microsite")
                    {
                        ListingpageDisplayName = "<h3>More {0}</h3>".Plug(dt.display_name_headline);
                        var micrositeListings = new List<ArticleListing>();
                        if (dt.listing_set != null)
                        {
                            if (dt.listing_set.article_listing.Safe().Any())
                            {
                                micrositeListings = dt.listing_set.article_listing;
                                var firstListings = micrositeListings.Take(4);
                                var promoListings = firstListings.Cast<ArticleListing>().ToList();
                                ArticleListingControlMicrositePromo.ArticleListingData = promoListings;
                            }
                        }
                        adpos_top.Visible = false;
                        getmagazineSection.Visible = false;
                        mid_ad.Visible = false;
                    }

                    if (dt.id > 0)
                    {
                        // A "Check Prices" promo on the listing page fills the Buy Now control
                        // from the promo's fields. Any other promo with a non-blank description
                        // has that description appended to the story, with "{where-linked-from}"
                        // replaced by the article's link.
                        var listingPromo = db.GetRelatedCached(Promo.Category, dt.id, DateTime.Now.AddSeconds(cacheSeconds), -1).ToPromo();
                        if (listingPromo.IsSet())
                        {
                            if (listingPromo.promotype == "Check Prices")
                            {
                                ProductBuyNowController.productName = listingPromo.display_name_headline;
                                ProductBuyNowController.vendorURL = listingPromo.image_url;
                                ProductBuyNowController.productVendor = listingPromo.description;
                                ProductBuyNowController.productURL = listingPromo.url_link_to_item;
                                ProductBuyNowController.Visible = true;
                            }
                            else if (listingPromo.description.Trim().ToStringOrNull() != null)
                            {
                                var editorialLink = FormatEditorialLink(articleItem);
                                var promoHtml = listingPromo.description.Replace("{where-linked-from}", editorialLink);
                                articleItem.story = articleItem.story + "<!-- append listing page promo to end of each story -->" + promoHtml;
                            }
                        }
                        else if (dt.story.Trim().ToStringOrNull() != null)
                        {
                            // Without a promo, a non-blank listing page story is appended to the
                            // end of the article.
                            articleItem.story = articleItem.story + "<!-- append listing page story to end of each story -->" + dt.story;
                        }
                    }

                    // The story is cleaned again because the gallery and promo steps added HTML
                    // after the first clean.
                    articleItem.story = RemoveemptyPTags(Elsavel.StringExtensions.StripCuteEditor(articleItem.story));

                    if (groupSettings.IsSet())
                    {
                        if (groupSettings.Safe().Any())
                        {
                            // The discover RSS link is turned on when this setting is "on",
                            // ignoring case.
                            var googleDiscoverSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "show-google-discover-RSS".ToUpper());
                            if (googleDiscoverSetting.IsSet())
                            {
                                if (googleDiscoverSetting.Value.ToString().ToLower() == "on")
                                {
                                    showGoogleDiscoverRSS = true;
                                    googleDiscoverRssURL = website.url.StartsWith("http") ? website.url : "https://" + website.url;
                                    googleDiscoverRssURL += "/RSS.aspx?websiteid={0}".Plug(websiteID.ToString());
                                    if (listingID != 0) googleDiscoverRssURL += "&listingid={0}".Plug(listingID);
                                }
                            }
                        }
                    }

                } catch(Exception e2) { log.Exception(e2,e2.Message); }
            }
        }
    }
}
