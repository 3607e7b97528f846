/*
 * Builds the page for one editorial article. OnLoad runs on a non-postback request: it reads the
 * article id from the route or query string, loads the article and sends a missing or failed one
 * to the 404 path. It then fills meta tags, menus, ad slots, players and related lists, and picks
 * which layout sections show from the website type (magazine, portal or microsite). Before the
 * story HTML is stored back on articleItem, it passes through a chain of static rewriters in this
 * class that handle video and gallery shortcodes, captions, old image URLs, auto links and in-read
 * ad slots. An article shown on a site that does not own it is cut to its opening paragraphs, gets
 * a link to its home site and is marked noindex. OnLoad fills articleItem,
 * articleContentTypeListingID and articleSubContentTypeListingID before it calls ShowVideoParts
 * and SetupVideoArticle, which read them to find a video ad tag.
 */
using Elsavel;
using Elsavel.Data;
using Microsoft.CSharp;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using SyroVia.Controls;


namespace SyroVia
{
    /// <summary>
    /// Page class for one article view. OnLoad does the build. The static methods further down
    /// rewrite story HTML and resolve videos without touching page state, so they work on any story
    /// string passed to them.
    /// </summary>
    public class Editorial : BasePage
    {
        /// <summary>
        /// Typed as dynamic, so every member used on Master (HasPlayer, SiteMetaTags,
        /// HasContentGrouping and the contentGroup values) is bound at run time. A misspelled or
        /// absent member throws only when that line runs; inside OnLoad the throw lands in its
        /// catch and stops the rest of the build.
        /// </summary>
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names

        #region Properties

        /// <summary>
        /// Article to render. OnLoad takes it from the route value "id" first and from the
        /// "article-id" query string second; a zero after both sends the request to the 404 path.
        /// </summary>
        protected int articleId { get; set; }
        protected int thiswebsiteId { get; set; }
        /// <summary>
        /// The loaded article, which OnLoad changes in place as it goes. Its story is rewritten
        /// many times, and hero_photo, sponsor, video, genre and ad_tag_list are filled or
        /// replaced. ShowVideoParts, SetupVideoArticle and SetupVideoArticleShortcode read its id,
        /// so they must run after it is set.
        /// </summary>
        public Articles articleItem { get; set; }
        /// <summary>
        /// Id of the listing page resolved for the article, copied from the local ListingPage in
        /// OnLoad; it stays 0 when no listing page was found.
        /// </summary>
        protected int listingID;
        protected int start;
        /// <summary>
        /// Set to listingPageTake in OnLoad; the listing cache keys are built from listingPageTake
        /// directly, not from this field.
        /// </summary>
        protected int take;
        /// <summary>
        /// Page number from the "page" query string, 1 by default. It is part of each listing cache
        /// key, so each page number gets its own cache entry. OnLoad reaches it as this.page
        /// because a local ListingPage named page hides it.
        /// </summary>
        protected int page;

        public string prevLink;
        public string nextLink;
        public string dash;
        public string post_date_String;
        public string sponsorLogo;
        public string sponsorName;
        public string sponsorUrl;
        public string hostUrl;

        /// <summary>
        /// Check Prices button HTML for the first related product; it stays null when the article
        /// has no related products.
        /// </summary>
        public string buyNow;

        /// <summary>
        /// Heading text for the listing or genre: the genre headline or listing headline on
        /// portals, and "&lt;h3&gt;More …&lt;/h3&gt;" markup built from the listing headline on
        /// microsites.
        /// </summary>
        public string ListingpageDisplayName;
        public string ListingTitle { get; set; }
        /// <summary>
        /// See-more targets, each set only when its list is filled: the recommended and trending
        /// listing URLs, and "#" for videos.
        /// </summary>
        public string moreRecommendedArticles;
        public string moreVideosLink;
        public string moreTrendingLink;

        public string ListingpageTitle;
        public string ListingpageLink;
        /// <summary>
        /// Heading for the portal's magazine subscribe block; it carries the genre name when a
        /// genre was found and plain "Magazines" otherwise.
        /// </summary>
        public string GetMagazineHeadline;
        /// <summary>
        /// Reset to empty by ShowVideoParts and SetupVideoArticle, and set to " video-not-found"
        /// when the video handed to SetupVideoArticle is null or has id 0.
        /// </summary>
        public string extraContentCSS { get; set; }
        public string storyReplaced { get; set; }
        public string articleContentType { get; set; }
        public string articleSubContentType { get; set; }
        public string moreLink { get; set; }
        /// <summary>
        /// Friendly URL of the magazine homepage; it is assigned only on magazine sites.
        /// </summary>
        public string newslettersignupurl { get; set; }
        protected int photoID;

        protected int cnt;
        protected int totalcnt;
        /// <summary>
        /// Listing page ids found for the article's content type and sub content type. After the
        /// article id, the video ad tag lookups try these next, so they must be filled before
        /// ShowVideoParts or SetupVideoArticle run. A value of 0 is still looked up.
        /// </summary>
        public int articleContentTypeListingID;
        public int articleSubContentTypeListingID;

        public Sponsor sponsor { get; set; }
        public string websiteUrl { get; set; }

        public string articleWebsiteName;
        /// <summary>
        /// Set to " video" only when the article has its own related video.
        /// </summary>
        public string VideoCss { get; set; }
        /// <summary>
        /// Layout class strings. OnLoad sets defaults first, and the active-sponsor branch sets
        /// them again; the only difference there is that articleCSS loses is-mobile-pager. A
        /// full-page gallery swaps artcileCss4 for a paginated-article variant.
        /// </summary>
        public string articleCSS { get; set; }
        public string articleCss2 { get; set; }
        public string articleCss3 { get; set; }
        public string artcileCss4 { get; set; }
        /// <summary>
        /// Extra class "  sponsored-article", assigned only for an active sponsor; otherwise it
        /// stays null.
        /// </summary>
        public string articleCssSponor { get; set; }
        /// <summary>
        /// 0 by default and 1 once an active sponsor (ID above 0 and IS_Active equal to 1) is
        /// attached.
        /// </summary>
        public int isSponsored { get; set; }
        public string websiteName { get; set; }

        /// <summary>
        /// True when the article's media type headline is "gallery" in any letter case. Together
        /// with more than one gallery photo it switches to one photo per page, and it also makes
        /// the slideshow shortcode become a marker comment instead of slider HTML.
        /// </summary>
        public bool isGalleryFullpage = false;
        /// <summary>
        /// Homepage objects come from the cache. Only the one matching the website type is loaded,
        /// so the other stays null and is read only behind the same type check.
        /// </summary>
        protected MagazineHomePage magazineHomePage;
        protected PortalHomePage portalHomePage;

        /// <summary>
        /// Set true only on page 1 of a full-page gallery.
        /// </summary>
        public bool showGalleryHeadlineStory = false;
        /// <summary>
        /// Copy of the article's hero photo URL, caption and title, taken before a full-page
        /// gallery overwrites the hero with the current slide.
        /// </summary>
        public Photo GalleryStoryPhoto;

        /// <summary>
        /// Full-page gallery values: the article's subtitle and cleaned story as they were before
        /// the slide replaced them, and the "N of M" counter.
        /// </summary>
        public string main_article_sub_title;
        public string main_article_story;
        public string gallery_number;

        /// <summary>
        /// Title of the current slide and the prev and next button HTML; a button stays null on the
        /// first or last slide.
        /// </summary>
        public string gallery_h1;
        public string gallery_prev_html;
        public string gallery_next_html;
        protected Elsavel.Helper h;
        public Website _website { get; set; }

        public bool autolink { get; set; }

        /// <summary>
        /// False only when the group setting ads-visible has exactly the value "false".
        /// </summary>
        public bool showAds;

        // Editorial Navigation controls
        protected AdControl adpos_top;

        #endregion

        #region Controls

        /// <summary>
        /// Header script ad control. OnLoad fills it from ad tags of type headerscript_editorial,
        /// and on portals from any type containing headerscript.
        /// </summary>
        protected SyroVia.Controls.AdControl AdControl1;
        protected SyroVia.Controls.AdControl leaderboard;
        /// <summary>
        /// Filled by matching ad types: rectangle1 from adpos_righta, rectangle2 from adpos_rightb,
        /// rectangle4 from adpos_rightd.
        /// </summary>
        protected SyroVia.Controls.AdControl rectangle1;
        protected SyroVia.Controls.AdControl rectangle2;
        protected SyroVia.Controls.AdControl rectangle4;
        /// <summary>
        /// Top players. The podcast branch shows the audio one and hides the video one, so a
        /// related podcast takes the top player slot.
        /// </summary>
        protected SyroVia.Controls.VideoPlayerTop VideoPlayerTop;
        protected SyroVia.Controls.AudioPlayerTop AudioPlayerTop;
        protected SyroVia.Controls.MainNavigation MainNavigationControl;
        /// <summary>
        /// Container for the magazine layout; microsite and portal sites hide it and show their own
        /// container.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl magazine_content;
        protected SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl main_article;
        protected System.Web.UI.HtmlControls.HtmlGenericControl sponsor_left;
        protected System.Web.UI.HtmlControls.HtmlGenericControl article_list_left;
        protected System.Web.UI.WebControls.Literal BylineandPostedDate;
        protected System.Web.UI.HtmlControls.HtmlGenericControl GalleryStoryLead;
        protected System.Web.UI.HtmlControls.HtmlGenericControl hero_photo;
        protected System.Web.UI.HtmlControls.HtmlGenericControl VideoPlayerDiv;
        protected System.Web.UI.HtmlControls.HtmlGenericControl podcastplayer;
        protected SyroVia.Controls.ProductBuyNowControl ProductBuyNowController;
        protected System.Web.UI.WebControls.Literal Message;
        protected System.Web.UI.HtmlControls.HtmlGenericControl recommendedArticlesSection;
        protected SyroVia.Controls.ArticleListingControl ArticleListingControlRecommended;
        protected System.Web.UI.HtmlControls.HtmlGenericControl relatedVideos;
        protected System.Web.UI.WebControls.Literal videoarticleLiteral;
        protected System.Web.UI.HtmlControls.HtmlGenericControl trendingArticlesSection;
        protected SyroVia.Controls.ArticleListingControl ArticleListingControlTrending;
        protected System.Web.UI.HtmlControls.HtmlGenericControl moreSectionArticles;
        protected System.Web.UI.WebControls.Literal SectionTitle;
        protected SyroVia.Controls.ArticleListingControl ArticleListingControlSection;
        protected System.Web.UI.HtmlControls.HtmlGenericControl micrositepromo_content;
        protected SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumb1;
        protected SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl1;
        protected System.Web.UI.WebControls.Literal BylineandPostedDateMicrosite;
        protected System.Web.UI.HtmlControls.HtmlGenericControl HeroImageDivMicrosite;
        protected System.Web.UI.HtmlControls.HtmlGenericControl figcaption;
        protected System.Web.UI.HtmlControls.HtmlGenericControl VideoPlayerDivMicrosite;
        protected SyroVia.Controls.ArticleListingControl ArticleListingControlMicrositePromo;
        protected System.Web.UI.HtmlControls.HtmlGenericControl portalcontent;
        protected System.Web.UI.WebControls.Literal BylineandPostedDatePortal;
        protected System.Web.UI.HtmlControls.HtmlGenericControl HeroImageDivPortal;
        protected System.Web.UI.HtmlControls.HtmlGenericControl VideoPlayerDivPortal;
        protected SyroVia.Controls.ArticleListingControl RecommendedArticlesPortal;
        protected SyroVia.Controls.TrendingVideos TrendingVideos;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mid_ad;
        protected SyroVia.Controls.TrendingArticlesByGenre TrendingArticlesByGenre;
        protected System.Web.UI.HtmlControls.HtmlGenericControl getmagazineSection;
        protected SyroVia.Controls.PortalMagazineSubscribe SubscribeMagazineControl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl videowrapper;
        protected SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl1;

        #endregion



        /// <summary>
        /// Builds the whole page, but only when the request is not a postback. Every step sits in
        /// one try whose catch only logs, so a failure part way leaves the fields and controls as
        /// far as they got. Steps run in a fixed order: article and 404 checks, caching, meta tags,
        /// ownership checks, layout, listing page, menus, sponsor, ads, players, story rewrites,
        /// related lists, cross-site truncation, gallery.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Debug.WriteLine is compiled only in builds with DEBUG defined, so these timing marks
            // cost nothing in release builds.
            Debug.WriteLine("Editorial onLoad" + System.DateTime.Now);
            // Postbacks skip every step below.
            if (!Page.IsPostBack)
            {
                Debug.WriteLine("Editorial onLoad is not post back" + System.DateTime.Now);
                try
                {
                    // base.OnLoad runs inside the try, so an exception it throws is logged like
                    // any other.
                    base.OnLoad(e);
                    // The JS player starts hidden. Only ShowVideoParts, SetupVideoArticle or
                    // SetupVideoArticleShortcode make it visible, and only for a video with an id
                    // above 0.
                    VideoPlayerJSControl1.Visible = false;
                    isSponsored = 0;
                    articleCSS = "col-xs-12 col-sm side-bar related-articles is-sidebar is-mobile-pager";
                    articleCss2 = "col-xs-12 col-sm";
                    articleCss3 = "col-xs-2 col-sm-1 last-xs side-bar is-sidebar";
                    artcileCss4 = "content col-xs-10 col-sm-11";
                    // This local Helper hides the field h for the rest of OnLoad; the auto-link
                    // step below uses this local.
                    Elsavel.Helper h = new Elsavel.Helper();
                    // Looked up once so that every 404 transfer below uses the same path.
                    string redirectPath = h.GetRedirect404Path();
                    // ToInt(0) turns a missing or non-numeric route value into 0, which lets the
                    // query string be tried next.
                    articleId = Page.RouteData.Values["id"].ToInt(0);
                    // Convert.ToInt32 returns 0 for a null string, so a missing query value
                    // reaches the 404 check below. A non-numeric value throws FormatException, and
                    // the catch logs it.
                    if (articleId == 0) articleId = Convert.ToInt32(Request.QueryString["article-id"]);
                    if (articleId == 0)
                    {
                        // Server.Transfer runs the 404 page and ends the current request, so none
                        // of the following steps run for an article id of 0.
                        Server.Transfer(redirectPath);
                    }


                    take = listingPageTake;
                    this.page = Request.QueryString["page"].ToInt(1);
                    // Responses are cached publicly for cacheSecondsLong seconds.
                    // SetValidUntilExpires(true) makes the server output cache ignore client
                    // headers that ask to revalidate before that time.
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSecondsLong));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);



                    // Starts false. The podcast, live stream and video branches below set it to
                    // true.
                    Master.HasPlayer = false;

                    // website_type is compared lowercased everywhere below. Only "magazine",
                    // "portal" and "microsite" change the layout; any other value leaves the
                    // controls in their default state.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        // The magazine homepage object is needed later for the newsletter link,
                        // the related video playlist and the recommended and trending lists.
                        magazineHomePage = GetMagazineHomePageFromCache(
                            cacheKeyHomePage
                            , website.magazine_homepage.id, website.id);
                        newslettersignupurl = magazineHomePage.friendly_url;
                    }

                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        // The portal homepage supplies the trending videos, genre lists and
                        // recommended articles further down.
                        portalHomePage = GetPortalHomePageFromCache(
                            cacheKeyHomePage
                            , website.portal_homepage.id, website.id);
                        // Portals hide the footer's fixed ad. The footer and the control inside it
                        // may each be missing, and both are checked before use.
                        SyroVia.Controls.Footer footer = (SyroVia.Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                        if (footer != null)
                        {
                            Control fa = footer.FindControl("fixedadfooter");
                            if (fa != null) fa.Visible = false;
                        }


                    }
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        // Magazines turn on the global footer's other-magazine, special-interest
                        // and issue promo blocks when that footer is present.
                        FooterMagazineGlobal fmg = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);

                        if (fmg != null)
                        {
                            fmg.ShowOtherMagazines = true;
                            fmg.ShowSpecialInterestMagazines = true;
                            fmg.ShowMagIssuePromo = true;
                        }
                    }

                    // Every site type hides the three sticky footer literals, whichever layout it
                    // uses.
                    SyroVia.Controls.Footer footerNavigation = (SyroVia.Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                    if (footerNavigation != null)
                    {
                        Literal l = (Literal)Extensions.FindControlInControl("stickyfooternet", footerNavigation);
                        if (l != null) l.Visible = false;
                        l = (Literal)Extensions.FindControlInControl("stickyfootermag", footerNavigation);
                        if (l != null) l.Visible = false;
                        l = (Literal)Extensions.FindControlInControl("stickyfootermicro", footerNavigation);
                        if (l != null) l.Visible = false;
                    }

                    _website = website;
                    this.websiteUrl = website.url;
                    // http_or_https decides the scheme, and the host comes from the request rather
                    // than from website.url.
                    hostUrl = http_or_https + "://" + Request.Url.Host;


                    SyroVia.Web.ArticleController ac = new Web.ArticleController();
                    // GetById may return null or an article whose cms_name is "FAILED"; both send
                    // the request to the 404 path.
                    articleItem = ac.GetById(articleId);
                    // Last-Modified is set whenever an article came back, before the failure
                    // check, so a FAILED article also sets it before the transfer.
                    if (articleItem != null) Response.Cache.SetLastModified(articleItem.modifydate);
                    if (articleItem == null || articleItem.cms_name == "FAILED")
                    {
                        Server.Transfer(redirectPath);
                    }



                    // Group settings are fetched per website, under a key that ends with the
                    // website id.
                    string settingKey = "GroupSettings" + websiteID;
                    List<GroupSetting> settings = GetGroupSettings(settingKey);

                    // The key compare ignores case because both sides are upper-cased. The value
                    // compare does not, so "False" or "FALSE" leaves ads on.
                    GroupSetting GroupSettingShowAds = settings.FirstOrDefault(f => f.Key.ToUpper() == "ads-visible".ToUpper());
                    if (GroupSettingShowAds != null && GroupSettingShowAds.Value == "false")
                        showAds = false;
                    else
                        showAds = true;

                    SyroVia.Web.AdTagDisplayService ocAd = new SyroVia.Web.AdTagDisplayService();
                    // Ad tags tied directly to this article, cached until cacheSecondsQuery
                    // seconds from now. A null result keeps whatever list the article came with.
                    List<AdTagsDisplay> ato = ocAd.GetAdTagsRelatedToContentCached(articleId, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                    if (ato != null)
                    {
                        articleItem.ad_tag_list = ato;
                    }
                    // The story passes through ToNonSpecialCharacters before any shortcode work
                    // below.
                    articleItem.story = articleItem.story.ToNonSpecialCharacters();
                    websiteName = website.display_name_headline;
                    hero_photo.EnableViewState = false;
                    string ogimageurl = "";
                    // Only an article without its own hero photo gets one from its related photos.
                    // ogimageurl is assigned only on this path; otherwise metaTags.PhotoURL
                    // receives an empty string.
                    if (articleItem.hero_photo == null)
                    {
                        // ToPhoto may return null or a photo with id 0, and each of these cases
                        // hides the hero block.
                        Photo srp = db.GetRelatedCached(Photo.Category, articleItem.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1).ToPhoto();
                        articleItem.hero_photo = srp;
                        if (srp != null)
                        {
                            if (srp.id > 0)
                            {
                                articleItem.hero_photo = srp;

                                // The hero URL is moved to the CDN host, made scheme-relative and
                                // then reused as the share image URL.
                                articleItem.hero_photo.hero_image_url = ReplaceEmbeddedImageURLS(articleItem.hero_photo.hero_image_url , website.url);
                                articleItem.hero_photo.hero_image_url = articleItem.hero_photo.hero_image_url.ReplaceHttpWithSlashSlash();
                                articleItem.hero_photo.story = articleItem.hero_photo.story.StripCuteEditor();
                                ogimageurl = articleItem.hero_photo.hero_image_url.ReplaceHttpWithSlashSlash();

                                // A blank caption hides the figcaption element.
                                if (articleItem.hero_photo.story.Trim() == "")
                                {
                                    figcaption.Visible = false;
                                }

                                // If the hero image URL already appears near the top of the story,
                                // at index 1 to 499, the hero block is hidden so the picture is
                                // not shown twice. A match at 120 hides it; a match at 0 or at
                                // 800, or no match, keeps it.
                                if (articleItem.story.IndexOf(articleItem.hero_photo.hero_image_url) > 0 && articleItem.story.IndexOf(articleItem.hero_photo.hero_image_url) < 500)
                                {
                                    hero_photo.Visible = false;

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
                    // The overlay class is added only when the hero is still visible and its
                    // add_overlay flag is 1.
                    if (hero_photo.Visible && articleItem.hero_photo != null && articleItem.hero_photo.add_overlay == 1)
                    {
                        heroPhotoOverlayClass = " image-overlay";
                    }


                    string podcastImgUrl = "";
                    // A podcast is looked up only when the article has none attached. A related
                    // podcast with id above 0 shows the audio player, hides both video players and
                    // turns HasPlayer on.
                    if (articleItem.podcast_audio == null)
                    {
                        PodCast iap = db.GetRelatedCached(PodCast.Category, articleItem.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1).ToPodCast();

                        if (iap != null)
                        {
                            if (iap.id > 0)
                            {
                                articleItem.podcast_audio = iap;
                                podcastplayer.Visible = true;
                                AudioPlayerTop.Visible = true;
                                AudioPlayerTop.audio_url = iap.media_url;
                                AudioPlayerTop.audio_title = iap.display_name_headline;
                                AudioPlayerTop.audio_poster = iap.hero_image_url;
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
                    // Keywords are copied only when IsSet passes; otherwise the meta object keeps
                    // its earlier keywords.
                    if (articleItem.keywords.IsSet())
                        metaTags.Keywords = articleItem.keywords;
                    // Template and canonical URL are built here; the cross-site branches below
                    // replace them for articles shown on a site that does not own them.
                    metaTags.Template = "/editorial.aspx?article-id={0}".Plug(articleId);



                    string path = FormatEditorialLink(articleItem);
                    // The canonical URL is the scheme, website.url and the editorial path joined,
                    // and metaTags.URL copies it.
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, path);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = articleItem.meta_description.ToNonSpecialCharacters();
                    // The teaser is dropped when it equals the meta title ignoring case, so the
                    // same text is not given twice; otherwise it is cleaned with
                    // ToNonSpecialCharacters.
                    metaTags.Teaser = (articleItem.teaser.ToLowerInvariant() == articleItem.meta_title.ToLowerInvariant()) ? "" : articleItem.teaser.ToNonSpecialCharacters();
                    metaTags.Title = articleItem.meta_title.ToNonSpecialCharacters();
                    metaTags.PhotoURL = ogimageurl.ReplaceHttpWithSlashSlash();
                    // Dates use the "yyyy-MM-ddTHH:mm:ss" form with no time zone. The cross-site
                    // branches below later write StartPublishDate with the default ToString.
                    metaTags.StartPublishDate = articleItem.startpublishdate.ToString("yyyy-MM-ddTHH:mm:ss");
                    metaTags.ModifyDate = articleItem.modifydate.ToString("yyyy-MM-ddTHH:mm:ss");
                    metaTags.ContentType = "Article";
                    metaTags.DisplayNoIndex = false;
                    metaTags.DisplayStrucuredData = true;
                    if (articleItem.byline != null && articleItem.byline != "")
                    {
                        metaTags.Author = articleItem.byline;
                    }
                    // Only 0 hides the date; any other value, including 2, shows it.
                    if (articleItem.display_posted_date == 0)
                        metaTags.ShowDate = false;
                    else
                        metaTags.ShowDate = true;

                    // SiteMetaTags is assigned again after each later meta change in this method.
                    Master.SiteMetaTags = metaTags;

                    // isRedirectedAny marks an article shown on a site that does not own it. When
                    // it is true, the story is cut to its opening paragraphs, a link to the owning
                    // site is added and the page is marked noindex near the end of OnLoad.
                    bool isRedirectedAny = false;
                    // Only articles owned by another website are checked here. Such an article
                    // counts as redirected when it is related to a content type under this
                    // website, or when its own content type is in this website's list.
                    if (articleItem.website != websiteID)
                    {
                        List<ArticleContentType> act_list = new List<ArticleContentType>();
                        // Content types related to the article within this website.
                        act_list = db.GetRelatedItemsWithWebsiteCache(ArticleContentType.Category, articleItem.id, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToArticleContentTypes();
                        if (act_list != null)
                        {
                            if (act_list.Safe().Any())
                            {
                                isRedirectedAny = true;

                            }
                            else
                            {

                                List<ArticleContentType> listing_list = new List<ArticleContentType>();
                                // This website's content types, fetched with the count argument 6
                                // as written. A null list hides the article, marks it noindex and
                                // transfers to the 404 path.
                                listing_list = db.GetRelatedCached(ArticleContentType.Category, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 6).ToArticleContentTypes();

                                if (listing_list != null)
                                {
                                    if (listing_list.Safe().Any())
                                    {
                                        var act_type_type = listing_list.Find(x => x.id == articleItem.article_content_type);
                                        if (act_type_type != null) isRedirectedAny = true;
                                    }
                                }
                                else
                                {
                                    main_article.Visible = false;
                                    Message.Text = "<!-- the listing page requested was from another website -->.";
                                    metaTags.DisplayNoIndex = true;
                                    Master.SiteMetaTags = metaTags;
                                    Server.Transfer(redirectPath);
                                }
                            }
                        }
                        else
                        {
                            // The same check as above, for when the related list itself came back
                            // null.
                            List<ArticleContentType> listing_list = new List<ArticleContentType>();
                            listing_list = db.GetRelatedCached(ArticleContentType.Category, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 6).ToArticleContentTypes();

                            if (listing_list != null)
                            {
                                if (listing_list.Safe().Any())
                                {
                                    var act_type_type = listing_list.Find(x => x.id == articleItem.article_content_type);
                                    if (act_type_type != null) isRedirectedAny = true;
                                }
                            }
                            else
                            {
                                main_article.Visible = false;
                                Message.Text = "<!-- the listing page requested was from another website 2 -->.";
                                metaTags.DisplayNoIndex = true;
                                Master.SiteMetaTags = metaTags;
                                Server.Transfer(redirectPath);
                            }

                        }

                    }

                    // Microsite layout: shows the microsite promo container and hides every
                    // magazine and portal section.
                    if (website.website_type.ToLowerInvariant() == "microsite")
                    {
                        magazine_content.Visible = false;
                        micrositepromo_content.Visible = true;
                        recommendedArticlesSection.Visible = false;
                        relatedVideos.Visible = false;
                        trendingArticlesSection.Visible = false;
                        moreSectionArticles.Visible = false;
                        portalcontent.Visible = false;
                        RecommendedArticlesPortal.Visible = false;
                        TrendingVideos.Visible = false;
                        TrendingArticlesByGenre.Visible = false;
                        SubscribeMagazineControl.Visible = false;
                    }
                    // Portal layout: shows the portal container and the recommended, trending
                    // video and genre controls, and hides the magazine and microsite sections.
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        magazine_content.Visible = false;
                        recommendedArticlesSection.Visible = false;
                        relatedVideos.Visible = false;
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

                    // One byline string feeds all three layout containers, so whichever layout is
                    // visible shows it.
                    this.BylineandPostedDate.Text = FormatByline(articleItem);
                    this.BylineandPostedDateMicrosite.Text = this.BylineandPostedDate.Text;
                    this.BylineandPostedDatePortal.Text = this.BylineandPostedDate.Text;

                    this.ListingTitle = "";
                    // assume from magazine homepage
                    ArticleContentType act = articleContentTypes.Find(x => x.id == articleItem.article_content_type);
                    // These type lists are searched by id. A missing id gives null, and each later
                    // use checks for that.
                    if (act != null && act.listing_page != null) articleContentTypeListingID = act.listing_page.id;
                    ArticleSubContentType asct = articleSubContentTypes.Find(x => x.id == articleItem.article_sub_content_type);

                    ArticleMediaType amt = articleMediaTypes.Find(x => x.id == articleItem.article_media_type);
                    isGalleryFullpage = false;
                    if (amt != null)
                    {
                        // The headline compare is lowercased, so "Gallery" also turns full-page
                        // mode on.
                        if (amt.display_name_headline.ToLower() == "gallery")
                        {
                            isGalleryFullpage = true;
                        }
                    }

                    // map main menu for breadcrumbs
                    ListingPage page = new ListingPage();
                    // assume sub menu is homepage of magazine
                    int listingPageId = 0;
                    // The listing page is chosen by first match: the sub content type's listing
                    // page, then the content type's, then, when neither has one, lookups by
                    // relation to this website or to the owning one. The local page hides the int
                    // field, so this.page is the page number and page is the ListingPage.
                    if (asct != null && asct.listing_page != null)
                    {
                        listingPageId = asct.listing_page.id;
                        articleSubContentTypeListingID = asct.listing_page.id;
                        // The cache key holds the listing id, page number and take; for listing
                        // 42, page 2 and a take of 12 it ends in "/listing/42/2/12".
                        string listingHashKey = cacheKey + "/listing/" + listingPageId.ToString() + "/" + this.page.ToString() + "/" + listingPageTake.ToString();
                        page = GetListingPageFromCache(listingHashKey, listingPageId, this.page, listingPageTake);
                    }
                    else
                    {
                        // take the genres from article
                        if (act != null && act.listing_page != null)
                        {
                            listingPageId = act.listing_page.id;
                            articleContentTypeListingID = act.listing_page.id;
                            string listingHashKey = cacheKey + "/listing/" + listingPageId.ToString() + "/" + this.page.ToString() + "/" + listingPageTake.ToString();
                            page = GetListingPageFromCache(listingHashKey, act.listing_page.id, this.page, listingPageTake);
                        }
                        else
                        {
                            // Neither type has a listing page at this point. An article owned by
                            // another website also gets isRedirectedAny here, so it is shown cut
                            // short with a link to its owner.
                            if (articleItem.website != websiteID)
                            {
                                isRedirectedAny = true;

                                // The owning website supplies the name and URL stored on the
                                // article, which the read-more button further down uses.
                                Website redirectedWebsite = db.GetCached(articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToWebsite();

                                // Magazine and microsite sites take this branch, and portals take
                                // the genre branch below.
                                if (website.website_type.ToLowerInvariant() != "portal")
                                {
                                    getmagazineSection.Visible = false;
                                    mid_ad.Visible = false;
                                    articleWebsiteName = articleItem.parent_website = redirectedWebsite.display_name_headline;
                                    articleItem.parent_website_url = redirectedWebsite.url;



                                    List<ArticleContentType> act_list = new List<ArticleContentType>();
                                    // Content type and sub content type related to the article
                                    // within this website, so the breadcrumb follows this site's
                                    // own menus.
                                    act_list = db.GetRelatedItemsWithWebsiteCache(ArticleContentType.Category, articleItem.id, website.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToArticleContentTypes();

                                    List<ArticleSubContentType> asct_list = new List<ArticleSubContentType>();
                                    asct_list = db.GetRelatedItemsWithWebsiteCache(ArticleSubContentType.Category, articleItem.id, website.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToArticleSubContentTypes();

                                    // A related sub content type is used only when it is also in
                                    // this site's list and has a listing page.
                                    if (asct_list.Safe().Any())
                                    {
                                        // Find returns null when this site's list lacks the sub
                                        // content type; the content type below is then used.
                                        asct = articleSubContentTypes.Find(x => x.id == asct_list[0].id);
                                        if (asct != null && asct.listing_page != null)
                                        {
                                            listingPageId = asct.listing_page.id;
                                            articleSubContentTypeListingID = asct.listing_page.id;

                                            string listingHashKey = cacheKey + "/listing/" + listingPageId.ToString() + "/" + this.page.ToString() + "/" + listingPageTake.ToString();
                                            page = GetListingPageFromCache(listingHashKey, listingPageId, this.page, listingPageTake);
                                        }
                                    }

                                    if (asct == null)  // no sub content type set in or confisured for magazine
                                    {
                                        /* Logic Here is for some banner articles weren't setup with a sub content type, but
                                         * only a content type.....*/
                                        if (act_list.Safe().Any())
                                        {
                                            // The content type's listing page is loaded directly,
                                            // without the cache, and attached to the content type
                                            // object when found.
                                            act = articleContentTypes.Find(x => x.id == act_list[0].id);
                                            ListingPage l = act == null ? null : db.GetRelated(ListingPage.Category, act.id).ToListingPage();
                                            if (l != null) act.listing_page = l;
                                            if (act != null && act.listing_page != null)
                                            {
                                                listingPageId = act.listing_page.id;
                                                articleContentTypeListingID = act.listing_page.id;

                                                string listingHashKey = cacheKey + "/listing/" + listingPageId.ToString() + "/" + this.page.ToString() + "/" + listingPageTake.ToString();
                                                page = GetListingPageFromCache(listingHashKey, listingPageId, this.page, listingPageTake);
                                            }
                                        }

                                    }

                                }
                                else
                                {
                                    // portal code here
                                    string genre_hastable_key = string.Format("api/genre/{0}", articleItem.article_content_type);
                                    // Genres are cached under "api/genre/" plus the content type
                                    // id for cacheSecondsLong. On a miss, one SQL row gives the
                                    // genre id. A content type with no row makes Rows[0] throw,
                                    // and the outer catch ends the build.
                                    Genre g = new Genre();
                                    g = (Genre)cache.Get(genre_hastable_key);
                                    if (g == null)
                                    {
                                        string sql_genre_id = " select rg.contentid as genre_id  from relatedcontent rg where rg.RelatedID={0} and rg.ContentType=138 and rg.SubContentType=3".Plug(articleItem.article_content_type);
                                        DataTable dtgenreid = db.Query(sql_genre_id).GetTable();
                                        int genreid = dtgenreid.Rows[0]["genre_id"].ToInt(0);
                                        g = db.Get(genreid).ToGenre();
                                        cache.Set(genre_hastable_key, g, DateTime.UtcNow.AddSeconds(cacheSecondsLong));
                                    }
                                    articleItem.genre = g;
                                    ListingpageDisplayName = articleItem.genre.display_name_headline;

                                    List<ArticleContentType> act_list = new List<ArticleContentType>();
                                    // Unlike the magazine branch, these lookups use the article's
                                    // owning website id, not the portal's.
                                    act_list = db.GetRelatedItemsWithWebsiteCache(ArticleContentType.Category, articleItem.id, articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToArticleContentTypes();

                                    List<ArticleSubContentType> asct_list = new List<ArticleSubContentType>();
                                    asct_list = db.GetRelatedItemsWithWebsiteCache(ArticleSubContentType.Category, articleItem.id, articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToArticleSubContentTypes();

                                    ArticleContentType contentType = null;

                                    // Use the content type like a subcategory, since the  subcategory i
                                    // is used for genre, and we don't want to show the link.
                                    articleWebsiteName = redirectedWebsite.display_name_headline;
                                    // With no related content type, the article's own content type
                                    // is loaded by id together with its listing page and added, so
                                    // the step below still has an entry.
                                    if (act_list.Count == 0)
                                    {
                                        contentType = db.GetCached(articleItem.article_content_type, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToArticleContentType();
                                        if (contentType != null)
                                        {
                                            contentType.listing_page = db.GetRelatedCached(ListingPage.Category, contentType.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToListingPage();
                                            act_list.Add(contentType);
                                        }
                                    }



                                    // asct still holds the result of the article's own sub content
                                    // type lookup, which on this path is null or has no listing
                                    // page.
                                    if (asct == null)  // no sub content type set in or confisured for portal
                                    {
                                        /* Logic Here is for some banner articles weren't setup with a sub content type, but
                                         * only a content type.....*/
                                        if (act_list.Safe().Any())
                                        {
                                            // The first entry is used as is; a listing page loaded
                                            // directly replaces the one it carried when one is
                                            // found.
                                            act = act_list[0];
                                            ListingPage l = db.GetRelated(ListingPage.Category, act.id).ToListingPage();
                                            if (l != null) act.listing_page = l;
                                            listingPageId = act.listing_page.id;
                                            articleContentTypeListingID = act.listing_page.id;

                                            string listingHashKey = cacheKey + "/listing/" + listingPageId.ToString() + "/" + this.page.ToString() + "/" + listingPageTake.ToString();
                                            page = GetListingPageFromCache(listingHashKey, listingPageId, this.page, listingPageTake);
                                        }
                                    }


                                }


                            }
                            else
                            {

                                // The article belongs to this website, but neither type had a
                                // listing page. Non-portal sites run the same lookups as the
                                // cross-site branch above, storing this website's own name as
                                // parent_website. Portals do nothing here.
                                if (website.website_type.ToLowerInvariant() != "portal")
                                {
                                    getmagazineSection.Visible = false;
                                    mid_ad.Visible = false;
                                    Website redirectedWebsite = db.GetCached(articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToWebsite();
                                    articleWebsiteName = articleItem.parent_website = redirectedWebsite.display_name_headline;
                                    articleItem.parent_website_url = redirectedWebsite.url;


                                    List<ArticleContentType> act_list = new List<ArticleContentType>();
                                    act_list = db.GetRelatedItemsWithWebsiteCache(ArticleContentType.Category, articleItem.id, website.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToArticleContentTypes();

                                    List<ArticleSubContentType> asct_list = new List<ArticleSubContentType>();
                                    asct_list = db.GetRelatedItemsWithWebsiteCache(ArticleSubContentType.Category, articleItem.id, website.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToArticleSubContentTypes();

                                    if (asct_list.Safe().Any())
                                    {
                                        asct = articleSubContentTypes.Find(x => x.id == asct_list[0].id);
                                        if (asct != null && asct.listing_page != null)
                                        {
                                            listingPageId = asct.listing_page.id;
                                            articleSubContentTypeListingID = asct.listing_page.id;

                                            string listingHashKey = cacheKey + "/listing/" + listingPageId.ToString() + "/" + this.page.ToString() + "/" + listingPageTake.ToString();
                                            page = GetListingPageFromCache(listingHashKey, listingPageId, this.page, listingPageTake);
                                        }
                                    }

                                    if (asct == null)  // no sub content type set in or confisured for magazine
                                    {
                                        /* Logic Here is for some banner articles weren't setup with a sub content type, but
                                         * only a content type.....*/
                                        if (act_list.Safe().Any())
                                        {
                                            act = articleContentTypes.Find(x => x.id == act_list[0].id);
                                            ListingPage l = act == null ? null : db.GetRelated(ListingPage.Category, act.id).ToListingPage();
                                            if (l != null) act.listing_page = l;
                                            if (act != null && act.listing_page != null)
                                            {
                                                listingPageId = act.listing_page.id;
                                                articleContentTypeListingID = act.listing_page.id;

                                                string listingHashKey = cacheKey + "/listing/" + listingPageId.ToString() + "/" + this.page.ToString() + "/" + listingPageTake.ToString();
                                                page = GetListingPageFromCache(listingHashKey, listingPageId, this.page, listingPageTake);
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }


                    // The lookup upper-cases keys, but the checks below need the exact spelling,
                    // so a key stored as "CONTENTGROUP1" is found and then skipped.
                    GroupSetting GroupSettingContentGroup1 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup1".ToUpper());
                    GroupSetting GroupSettingContentGroup2 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup2".ToUpper());
                    GroupSetting GroupSettingContentGroup3 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup3".ToUpper());
                    GroupSetting GroupSettingContentGroup4 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup4".ToUpper());
                    GroupSetting GroupSettingContentGroup5 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup5".ToUpper());

                    // contentGroup1 takes the content type, contentGroup2 the sub content type and
                    // contentGroup3 the media type. Each value needs an id above 0 and is
                    // HTML-encoded, and any one of them turns HasContentGrouping on.
                    if (GroupSettingContentGroup1.IsSet())
                    {
                        if (GroupSettingContentGroup1.Key == "contentGroup1")
                        {
                            if (act.IsSet())
                            {
                                if (act.id > 0)
                                {
                                    Master.HasContentGrouping = true;
                                    Master.contentGroup1 = System.Web.HttpUtility.HtmlEncode(act.display_name_headline.ToNonSpecialCharacters());
                                }
                            }
                        }

                    }
                    if (GroupSettingContentGroup2.IsSet())
                    {
                        if (GroupSettingContentGroup2.Key == "contentGroup2")
                        {
                            if (asct.IsSet())
                            {
                                if (asct.id > 0)
                                {
                                    Master.HasContentGrouping = true;
                                    Master.contentGroup2 = System.Web.HttpUtility.HtmlEncode(asct.display_name_headline.ToNonSpecialCharacters());
                                }
                            }
                        }

                    }

                    if (GroupSettingContentGroup3.IsSet())
                    {
                        if (GroupSettingContentGroup3.Key == "contentGroup3")
                        {
                            if (amt.IsSet())
                            {
                                if (amt.id > 0)
                                {
                                    Master.HasContentGrouping = true;
                                    Master.contentGroup3 = System.Web.HttpUtility.HtmlEncode(amt.display_name_headline.ToNonSpecialCharacters());
                                }
                            }
                        }
                    }

                    // page.id is 0 when no listing page was resolved, and the main navigation then
                    // keeps its default entry.
                    this.listingID = page.id;

                    if (page.id != 0)
                    {
                        MainNavigationControl.StoryID_To_Use = page.id;
                    }


                    // A sub content type that fails to load only leaves SubCategory unset, because
                    // the exception is swallowed.
                    if (articleItem.article_sub_content_type > 0)
                    {
                        try
                        {
                            ArticleSubContentType subc = db.Get(articleItem.article_sub_content_type).ToArticleSubContentType();
                            metaTags.SubCategory = subc.display_name_headline;
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    // The listing page's main menu item selects the main navigation entry and
                    // gives the Category meta value.
                    if (page.main_menu_item != null)
                    {
                        SetupMainmenuitem(page.main_menu_item, MainNavigationControl);
                        metaTags.Category = page.main_menu_item.display_name_headline;
                    }
                    // The article's own sub menu wins over the listing page's. Both breadcrumb
                    // controls get the same items and render headings as h2, and the tertiary menu
                    // in this branch comes only from the article.
                    if (articleItem.sub_menu != null)
                    {
                        SyroVia.Web.MenuController mcn = new Web.MenuController();
                        SubMenuBreadcrumbControl.SubActive = articleItem.sub_menu.display_name_headline;
                        SubMenuBreadcrumbControl.SubMenuItems = articleItem.sub_menu.child_menu_items;
                        SubMenuBreadcrumb1.SubActive = articleItem.sub_menu.display_name_headline;
                        SubMenuBreadcrumb1.SubMenuItems = articleItem.sub_menu.child_menu_items;
                        SubMenuBreadcrumb1.use_h1_or_h2 = "h2";
                        SubMenuBreadcrumbControl.use_h1_or_h2 = "h2";

                        if (articleItem.tertiary_menu != null)
                        {
                            TertiaryMenuControl.MenuItems = articleItem.tertiary_menu.child_menu_items;
                            TertiaryMenuControl1.MenuItems = articleItem.tertiary_menu.child_menu_items;
                            TertiaryMenuControl.SubActive = articleItem.tertiary_menu.display_name_headline;
                            TertiaryMenuControl1.SubActive = articleItem.tertiary_menu.display_name_headline;
                        }
                    }
                    else
                    {
                        // Without an article sub menu, the listing page supplies both menus. On
                        // portals, the listing headline also becomes the listing display name and
                        // this website's headline becomes the site name.
                        if (page.sub_menu != null)
                        {

                            SubMenuBreadcrumbControl.SubActive = page.sub_menu.display_name_headline;
                            SubMenuBreadcrumbControl.SubMenuItems = page.sub_menu.child_menu_items;
                            SubMenuBreadcrumb1.SubActive = page.sub_menu.display_name_headline;
                            SubMenuBreadcrumb1.SubMenuItems = page.sub_menu.child_menu_items;
                            SubMenuBreadcrumb1.use_h1_or_h2 = "h2";
                            SubMenuBreadcrumbControl.use_h1_or_h2 = "h2";
                            if (website.website_type.ToLowerInvariant() == "portal")
                            {
                                ListingpageDisplayName = page.display_name_headline;
                                articleWebsiteName = website.display_name_headline;
                            }

                        }

                        // Here SubActive is the listing page headline, while the article branch
                        // uses the tertiary menu's own headline.
                        if (page.tertiary_menu != null)
                        {
                            TertiaryMenuControl.MenuItems = page.tertiary_menu.child_menu_items;
                            TertiaryMenuControl1.MenuItems = page.tertiary_menu.child_menu_items;
                            TertiaryMenuControl.SubActive = page.display_name_headline;
                            TertiaryMenuControl1.SubActive = page.display_name_headline;
                        }
                    }

                    // Any related sponsor is attached to the article, which also turns
                    // auto-linking off below. Only an active sponsor (ID above 0 and IS_Active
                    // equal to 1) switches the layout to the sponsor sidebar.
                    Sponsor sponsor = db.GetRelatedCached(Sponsor.Category, articleItem.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)).ToSponsor();
                    if (sponsor != null)
                    {
                        metaTags.Sponsored = sponsor.SponsorName;
                        articleItem.sponsor = sponsor;
                        if (articleItem.sponsor.ID > 0 && articleItem.sponsor.IS_Active == 1)
                        {
                            articleCSS = "col-xs-12 col-sm side-bar related-articles is-sidebar";
                            articleCss2 = "col-xs-12 col-sm";
                            articleCss3 = "col-xs-2 col-sm-1 last-xs side-bar is-sidebar";
                            artcileCss4 = "content col-xs-10 col-sm-11";
                            articleCssSponor = "  sponsored-article";
                            isSponsored = 1;


                            article_list_left.Visible = false;
                            sponsor_left.Visible = true;
                            sponsorLogo = articleItem.sponsor.ImageUrl_Small;
                            sponsorName = articleItem.sponsor.SponsorName;
                            sponsorUrl = articleItem.sponsor.LinkUrl;

                        }
                    }



                    // Ad tags come from the first non-empty source: the article's tags, then the
                    // listing page's, then the website defaults. An article with no tags on a
                    // listing with two tags uses those two.
                    List<AdTagsDisplay> ad_tag_display_list = new List<AdTagsDisplay>();
                    if (articleItem.ad_tag_list.Safe().Any())
                    {
                        ad_tag_display_list = articleItem.ad_tag_list;
                    }

                    if (ad_tag_display_list.Count == 0)
                    {
                        if (page.ad_tag_list.Safe().Any())
                        {
                            ad_tag_display_list = page.ad_tag_list;
                        }
                    }

                    if (ad_tag_display_list.Count == 0)
                    {
                        if (website.ad_tag_display_defaults.Safe().Any())
                        {
                            ad_tag_display_list = website.ad_tag_display_defaults;
                        }
                    }

                    string ad_keyvalues = "";
                    // Each item fills at most one slot, chosen by its lowercased ad type; types
                    // not listed here fill none.
                    foreach (AdTagsDisplay item in ad_tag_display_list)
                    {
                        string adtaghtml = "";
                        bool headerisset = false;
                        Elsavel.Helper helper = new Elsavel.Helper();
                        // Key values are rebuilt the same way on every pass: the listing page
                        // script, then ";articleId:" and the id, or just "articleId:" and the id.
                        // For article 77 with no script the result is "articleId:77".
                        if (page.javascript != "")
                        {
                            ad_keyvalues = page.javascript + ";articleId:" + articleItem.id;
                        }
                        else
                        {
                            ad_keyvalues = "articleId:" + articleItem.id;
                        }

                        string fulladtag = item.adtagDFP;
                        // Header scripts come from editorial header types on any site, and on
                        // portals from every type containing "headerscript". AdId and AdPosition
                        // keep the values of the last such item in the list.
                        if (item.ad_type.ToLowerInvariant().Equals("headerscript_editorial") || (website.website_type.ToLowerInvariant() == "portal" && item.ad_type.ToLowerInvariant().Contains("headerscript")))
                        {

                            AdControl1.AdId = item.id;
                            AdControl1.AdPosition = item.ad_type;
                            AdControl1.Story = adtaghtml;
                            SetupHeaderAd(item.adtagDFP, this.AdControl1, item.id, ad_keyvalues, item.ad_type);


                        }
                        if (item.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(item, rectangle1, item.id);
                        if (item.ad_type.ToLowerInvariant().Equals("adpos_rightb")) SetupAd(item, rectangle2, item.id);
                        if (item.ad_type.ToLowerInvariant().Equals("adpos_rightd")) SetupAd(item, rectangle4, item.id);
                        if (item.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(item, adpos_top, item.id);
                    }




                    // Only the first related video is used, and it makes the meta content type
                    // "Video".
                    SyroVia.Web.VideoService svid = new Web.VideoService();
                    Video video = svid.GetRelatedContent(Video.Category, articleId).FirstOrDefault();
                    if (video != null)
                    {
                        articleItem.video = video;
                        metaTags.ContentType = "Video";
                    }


                    // A related live stream is attached to the article and turns HasPlayer on.
                    LiveStream stream = db.GetRelatedCached(LiveStream.Category, articleId, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1).ToLiveStream();
                    if (stream != null)
                    {
                        Master.HasPlayer = true;
                        articleItem.live_stream = stream;
                    }


                    // Related products show the buy-now control. The button links to the first
                    // product's url with utm_source set to website.url, utm_medium in-page-link
                    // and utm_campaign check-prices-btn.
                    SyroVia.Web.ProductControllerService pcs = new Web.ProductControllerService();
                    var product_list = pcs.GetRelatedContent(articleItem.id);
                    if (product_list != null && product_list.Count > 0)
                    {
                        articleItem.product_list = product_list;
                        ProductBuyNowController._article = articleItem;
                        ProductBuyNowController.Visible = true;
                        buyNow = "<a href='{0}' alt='Check Prices' class='btn' target='_blank'>Check Prices <span class='icon-arrow-right'></span></a>".Plug(product_list[0].url + "?utm_source=" + website.url + "&utm_medium=in-page-link&utm_campaign=check-prices-btn");
                        buyNowClass = "class='has-buy-cta'";
                    }
                    else
                        ProductBuyNowController.Visible = false;

                    // cleanup story shortcodes sets up videos, autoplay, bypass ads
                    HideVideoParts();

                    // With type "regular", a found video shortcode becomes one player placeholder
                    // and the video comes back in VideoToPlay, with Autoplay and ByPassAds taken
                    // from the story. The returned story replaces the article story.
                    ArticleStringAndVideoExists ArtAndVideo = CleanUpShortCodes(articleItem.story, articleItem.id, "regular", websiteID, website.vod_video_player, website.akamai_media_anlaytics_beacon, VideoPlayerJSControl1, website.url, isGalleryFullpage);
                    articleItem.story = ArtAndVideo.ArticleHTMLString;

                    // cycle thru auto links to add auto linking
                    GroupSetting GroupSettingAutoLink = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "autolink".ToUpper());
                    if (GroupSettingAutoLink != null)
                    {
                        if (GroupSettingAutoLink.Value != null)
                        {
                            if (GroupSettingAutoLink.Value == "on")
                            {
                                string story_with_auto_link = articleItem.story;
                                if (articleItem.sponsor == null)
                                {

                                    SyroVia.Web.AutoLinkTextController alinkc = new Web.AutoLinkTextController();
                                    List<AutoTextLink> alinklist = alinkc.GetAutoLinkTextForArticle(articleItem.id);

                                    var destlist = new List<AutoTextLink>();

                                    if (alinklist.Safe().Any())
                                    {
                                        //check to see if hyperlink already exsists
                                        List<string> hyperlinks = h.GetHyperLinksInString(articleItem.story);
                                        // The story's links are collected once, before any auto
                                        // link is added, so keywords already shown inside one of
                                        // them are skipped.
                                        foreach (AutoTextLink alt in alinklist)
                                        {
                                            // destlist records every keyword seen, linked or not,
                                            // so a keyword listed twice is linked at most once.
                                            AutoTextLink dest = destlist.Find(r => r.keyword_or_phrase == alt.keyword_or_phrase);
                                            // A keyword that is already the text of a link, or
                                            // whose first occurrence is inside a tag (an
                                            // attribute), is left unlinked.
                                            int at = story_with_auto_link.IndexOf(alt.keyword_or_phrase);
                                            // Worked case: in "<img alt='deer'>" the keyword deer
                                            // sits at 10. The last '<' before it is at 0 and there
                                            // is no '>' before it (-1), and 0 > -1 marks it inside
                                            // a tag. A keyword at index 0, or one not found, never
                                            // counts as inside a tag.
                                            bool inTag = at > 0 && story_with_auto_link.LastIndexOf('<', at) > story_with_auto_link.LastIndexOf('>', at);
                                            if (dest == null && !inTag && !hyperlinks.Any(l => l.Contains(alt.keyword_or_phrase)))
                                            {
                                                string u = (alt.url) + "?utm_source=" + website.url.Replace("www.", "").Replace(".com", "") + "&utm_medium=in-page-link&utm_term=" + alt.keyword_or_phrase + "&utm_content=" + articleItem.id;
                                                string linkHtml = "<a href='{0}' alt='{1}' title='{1}' target='{2}'>{1}</a>".Plug(u, alt.keyword_or_phrase, alt.url_target);

                                                // Only the first occurrence of each keyword is
                                                // linked.
                                                story_with_auto_link = StringExtensions.ReplaceFirst(story_with_auto_link, alt.keyword_or_phrase, linkHtml);
                                            }

                                            destlist.Add(alt);
                                        }
                                        articleItem.story = story_with_auto_link;
                                    }


                                }
                            }
                        }
                    }


                    // Article Video
                    // article with autoplay, and bypass ad settings set in story shortcode
                    if (articleItem.video != null)
                    {
                        // An article's own related video takes the player. SetupVideoArticle hides
                        // the hero photo and sets the player up, and the layout's video div
                        // replaces its hero image div.
                        Master.HasPlayer = true;
                        SetupVideoArticle(articleItem.video);
                        if (website.website_type.ToLowerInvariant() == "microsite")
                        {
                            VideoPlayerDivMicrosite.Visible = true;
                            HeroImageDivMicrosite.Visible = false;
                        }
                        if (website.website_type.ToLowerInvariant() == "portal")
                        {
                            VideoPlayerDivPortal.Visible = true;
                            HeroImageDivPortal.Visible = false;
                        }
                        VideoCss = " video";
                        // VideoToPlay is overwritten, so the ShowVideoParts call below plays this
                        // video instead of one found in a shortcode.
                        ArtAndVideo.VideoToPlay = articleItem.video;
                    }
                    if (articleItem.sponsor != null)
                    {
                        if (articleItem.sponsor.ID > 0 && articleItem.sponsor.IS_Active == 1)
                        {
                            // An active sponsor turns off the player's recommended videos.
                            VideoPlayerJSControl1.BypassReccomended = true;
                        }
                    }

                    // ShowVideoParts configures the player only for a video with an id above 0;
                    // otherwise the earlier player setup stands.
                    ShowVideoParts(
                            ArtAndVideo.VideoToPlay
                            , website.vod_video_player
                            , website.akamai_media_anlaytics_beacon
                            , VideoPlayerJSControl1
                            , ArtAndVideo.Autoplay
                            , ArtAndVideo.ByPassAds
                    );

                    // Headlines are cleaned only here, after meta tags and the byline were already
                    // built from the raw values.
                    articleItem.display_name_headline = articleItem.display_name_headline.ToNonSpecialCharacters();
                    articleItem.link_headline = articleItem.link_headline.ToNonSpecialCharacters();

                    // editorial render
                    string vidmodeltype = "Article";
                    List<Video> movies = null;
                    // Related videos come from the cached homepage object. A copy is shuffled, so
                    // the shared list keeps its order.
                    if (website.website_type.ToLowerInvariant() == "magazine") movies = magazineHomePage.Article_Video_Playlist?.ToList();
                    if (website.website_type.ToLowerInvariant() == "portal") movies = portalHomePage.Trending_Videos?.ToList();

                    // A missing or empty playlist hides the related videos section.
                    if (movies == null || movies.Count == 0)
                        relatedVideos.Visible = false;
                    else
                    {
                        Random rnd = new Random();
                        movies.Shuffle();
                        // Portals keep this section hidden even with videos; their layout shows
                        // the TrendingVideos control instead.
                        if (website.website_type.ToLowerInvariant() == "portal") relatedVideos.Visible = false;
                        else relatedVideos.Visible = true;
                        var sb = "";
                        string sponsored = "sponsored";
                        Elsavel.Helper videoHelper = new Elsavel.Helper();
                        string target = "";
                        int i = 0;
                        // Videos 1 to 3 become grid items linking to "/video/" plus the id, so id
                        // 55 links to /video/55. Video 4 may become the page player, and the loop
                        // stops at video 5.
                        foreach (Video v in movies)
                        {
                            i++;
                            if (i <= 3)
                            {
                                // Plug fills {1} with the thumbnail URL, {2} with the video link,
                                // {3} with the headline (also the alt text) and {4} with the
                                // teaser.
                                sb += "<div class='grid-item' >                   \r\n                                        <div class='content'>                \r\n                                            <a href='{2}' \r\n                                                class='article-link '\r\n                                                ><img class='lazy feat-img-sm feat-img-sm'\r\n                                                    data-src='{1}'\r\n                                                    alt='{3}' /></a>                \r\n                                                    <h3><a href='{2}'\r\n                                                            onclick=\"_gaq.push(['_trackEvent', 'article-listing-click', 'recommended-articles', this.href]);\" >\r\n                    \r\n                                               {3}\r\n                                                </a></h3>\r\n                                            <p>{4}</p>\r\n                                        </div>\r\n                                    </div><!-- .grid-item -->".Plug(target, v.thumbnail_image_url, "/video/{0}".Plug(v.id), v.link_headline, v.teaser);
                            }

                            else if (i == 4)
                            {
                                // The fourth video plays only when no video was chosen yet and no
                                // iframe or shortcode player exists. With no sponsor and no
                                // podcast it plays. An active sponsor turns recommendations off
                                // instead. An inactive sponsor still lets it play when no podcast
                                // is shown.
                                if (ArtAndVideo.VideoToPlay == null || ArtAndVideo.VideoToPlay.id == 0)
                                {
                                    if (!ArtAndVideo.iFrameVideoExists && !ArtAndVideo.AkamaiVideoExists)
                                    {
                                        if (articleItem.sponsor == null && !podcastplayer.Visible)
                                        {
                                            ShowVideoParts(v, website.vod_video_player, website.akamai_media_anlaytics_beacon, VideoPlayerJSControl1, ArtAndVideo.Autoplay, ArtAndVideo.ByPassAds);
                                            videowrapper.Visible = true;
                                            videowrapper.EnableViewState = false;
                                        }
                                        else if (articleItem.sponsor != null && articleItem.sponsor.ID > 0 && articleItem.sponsor.IS_Active == 1)
                                        {
                                            VideoPlayerJSControl1.BypassReccomended = true;
                                        }
                                        else
                                        {
                                            if (!podcastplayer.Visible)
                                            {
                                                ShowVideoParts(v, website.vod_video_player, website.akamai_media_anlaytics_beacon, VideoPlayerJSControl1, ArtAndVideo.Autoplay, ArtAndVideo.ByPassAds);
                                                videowrapper.Visible = true;
                                                videowrapper.EnableViewState = false;
                                            }
                                        }

                                    }
                                }



                            }
                            else
                            {
                                break;
                            }

                        }


                        videoarticleLiteral.Text = sb;

                        if (website.website_type.ToLowerInvariant() == "portal") relatedVideos.Visible = false;
                        else relatedVideos.Visible = true;
                        moreVideosLink = "#";
                    }

                    // Magazines show three random picks each from the cached recommended and
                    // trending lists; the more-in-section list comes from the resolved listing
                    // page.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        List<ArticleListing> recact = magazineHomePage.Recommended_Articles?.ToList();
                        if (recact == null || recact.Count == 0)
                            recommendedArticlesSection.Visible = false;
                        else
                        {
                            // A copy of the cached homepage list is shuffled, so other requests
                            // keep its order. Take(3) then picks three at random.
                            recact.Shuffle();
                            List<ArticleListing> rarticles = recact.Take(3).ToList();
                            ArticleListingControlRecommended.ArticleListingData = rarticles;
                            moreRecommendedArticles = "/listing.aspx?type=recommended";
                            recommendedArticlesSection.Visible = true;
                        }

                        // Trending uses the same copy-and-shuffle step, so the cached homepage
                        // list keeps its order.
                        List<ArticleListing> tract = magazineHomePage.Trending_Articles?.ToList();
                        if (tract == null || tract.Count == 0)
                            trendingArticlesSection.Visible = false;
                        else
                        {
                            tract.Shuffle();

                            List<ArticleListing> trarticles = tract.Take(3).ToList();
                            ArticleListingControlTrending.ArticleListingData = trarticles;
                            moreTrendingLink = "/listing.aspx?type=trending";
                            trendingArticlesSection.Visible = true;
                        }


                        List<ArticleListing> alarticles = new List<ArticleListing>();
                        // A listing set with no articles leaves moreSectionArticles as it was;
                        // only a null listing set hides it.
                        if (page.listing_set != null)
                        {
                            if (page.listing_set.article_listing.Safe().Any())
                            {
                                // The section title is "More" plus the listing headline, and its
                                // link goes to page 1 of that listing.
                                SectionTitle.Text = "<h2><span>More {0}</span></h2>".Plug(page.display_name_headline);
                                ListingpageTitle = page.display_name_headline;
                                alarticles = page.listing_set.article_listing.ToList();
                                alarticles.Shuffle();
                                var collection = alarticles.Take(3);
                                List<ArticleListing> s = collection.Cast<ArticleListing>().ToList();
                                ArticleListingControlSection.ArticleListingData = s;
                                ListingpageLink = "/listing.aspx?listing-id=" + page.id + "&page=1";
                                moreSectionArticles.Visible = true;
                            }
                        }
                        else
                        {
                            moreSectionArticles.Visible = false;
                        }

                        // Magazines always hide the get-magazine section and the middle ad.
                        getmagazineSection.Visible = false;
                        mid_ad.Visible = false;

                    }


                    // Portal block. The site name and genre come from the owning website, and then
                    // the trending videos, genre lists, magazine subscribe list and recommended
                    // articles are filled.
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        // need to fecth the right websites article.  not the portal websites

                        Website redirectedWebsite = db.Get(articleItem.website).ToWebsite();
                        articleWebsiteName = redirectedWebsite.display_name_headline;
                        // The view row gives the genre id; as with the genre lookup above, an
                        // article with no row makes Rows[0] throw and the catch ends the build.
                        var sql_artcile_and_genre = "select * from [vw_ArticleListing_and_Genre] where id=" + articleId;
                        DataTable dtartcile_and_genre = db.Query(sql_artcile_and_genre).GetTable();
                        int genreid = dtartcile_and_genre.Rows[0]["genre_id"].ToInt(0);
                        Genre genre = db.Get(genreid).ToGenre();
                        articleItem.genre = genre;

                        ListingpageDisplayName = articleItem.genre.display_name_headline;

                        // Trending videos are shuffled, and each one is loaded again through
                        // VideoController, one call per video. videoCount grows before the add and
                        // the break comes after it, so at most 13 videos are kept.
                        if (portalHomePage.Trending_Videos.Safe().Any())
                        {
                            List<Video> trendingVideos = portalHomePage.Trending_Videos.ToList();
                            trendingVideos.Shuffle();
                            int videoCount = 0;
                            int x = 12;
                            Web.VideoController symc = new Web.VideoController();
                            List<Video> altSymvideos = new List<Video>();
                            foreach (Video vp in trendingVideos)
                            {
                                videoCount++;
                                Video videoto_match_list_up_with_schedule = symc.Get(vp.id);
                                altSymvideos.Add(videoto_match_list_up_with_schedule);
                                if (videoCount > x)
                                {
                                    break;
                                }

                            }
                            TrendingVideos.TrendingVideoList = altSymvideos;
                            TrendingVideos.Visible = true;
                        }




                        // A portal with no genres hides the genre control; otherwise the control
                        // gets the genre list and each filled trending list.
                        List<Genre> gl = website.genres;
                        if (gl == null || gl.Count == 0)
                            TrendingArticlesByGenre.Visible = false;
                        else
                        {
                            TrendingArticlesByGenre.genre_List = gl;

                            // Each genre list is passed only when it has entries; the others keep
                            // whatever value the control already holds.
                            if (portalHomePage.Trending_Hunting_Articles.Safe().Any())
                            {
                                TrendingArticlesByGenre.TrendingHuntingArticles = portalHomePage.Trending_Hunting_Articles;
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

                        // feed_url holds entries separated by ";", and only the first entry is
                        // used as the magazine feed.
                        string list_of_magazines_to_get__genre_display_name_headline = website.portal_homepage.feed_url;
                        string[] list_of_magazines_to_get__genre_display_name_headline_array = list_of_magazines_to_get__genre_display_name_headline.Split(";");
                        if (list_of_magazines_to_get__genre_display_name_headline_array != null && list_of_magazines_to_get__genre_display_name_headline_array.Length > 0)
                        {
                            string url_feed = list_of_magazines_to_get__genre_display_name_headline_array[0];
                            List<MagazineFeed> mag_feed_list = GetPortalMagazinesListingFeed(url_feed);
                            if (mag_feed_list == null || mag_feed_list.Count == 0)
                            {
                                mid_ad.Visible = false;
                                getmagazineSection.Visible = false;
                                SubscribeMagazineControl.Visible = false;
                            }
                            else
                            {
                                // With a genre, a feed magazine is kept when one of its
                                // comma-separated genres equals the genre name, ignoring case; for
                                // genre Fishing, a magazine listed as "Hunting,fishing" is kept.
                                // Without a genre, the whole feed shows under a plain heading.
                                if (genre != null && mag_feed_list != null && mag_feed_list.Count > 0)
                                {
                                    List<MagazineFeed> mfs = new List<MagazineFeed>();
                                    foreach (MagazineFeed mfd in mag_feed_list)
                                    {
                                        string[] f_genres = mfd.genre.Split(",");
                                        for (int i = 0; i < f_genres.Length; i++)
                                        {

                                            if (f_genres[i].ToLowerInvariant() == genre.display_name_headline.ToLowerInvariant())
                                            {
                                                mfs.Add(mfd);
                                            }
                                        }
                                    }

                                    SubscribeMagazineControl.FeedMagazines = mfs;
                                    SubscribeMagazineControl.Visible = true;
                                    GetMagazineHeadline = "<strong>{0} Magazines</strong>".Plug(genre.display_name_headline);
                                    SubscribeMagazineControl.cssClass = "caro-item";
                                    SubscribeMagazineControl.ActionType = "subscribe";
                                }
                                else
                                {
                                    SubscribeMagazineControl.FeedMagazines = mag_feed_list;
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



                        // Portal recommended articles are five random picks from a copy of the
                        // cached list.
                        List<ArticleListing> ptract = portalHomePage.Recommended_Articles?.ToList();
                        if (ptract == null || ptract.Count == 0)
                            RecommendedArticlesPortal.Visible = false;
                        else
                        {
                            ptract.Shuffle();

                            var prarticles = ptract.Take(5).ToList();
                            RecommendedArticlesPortal.ArticleListingData = prarticles;
                            RecommendedArticlesPortal.Visible = true;
                        }
                    }








                    // Magazines get two in-read ad slots. The first goes where [teads] is, or
                    // after the fourth "</p>"; the second goes where [revealad] is, or after the
                    // fifth. The first slot's HTML holds no "</p>", so the second count still
                    // refers to the story's own paragraphs.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        string placeholderHtml = "<div id='teads'>\r\n                                            <script type='text/javascript'>\r\n                                                 googletag.cmd.push(function() { googletag.display('teads'); });\r\n                                            </script>\r\n                                        </div><br>";

                        string replacetext = "</p>";
                        string shortcode = "[teads]";

                        articleItem.story = InsertInArticleAdTags(placeholderHtml, replacetext, shortcode, 4, articleItem.story);

                        placeholderHtml = "<div id='reveal'>\r\n                                            <script type='text/javascript'>\r\n                                                googletag.cmd.push(function () { googletag.display('reveal'); });\r\n                                            </script>\r\n                                        </div><br>";

                        shortcode = "[revealad]";

                        articleItem.story = InsertInArticleAdTags(placeholderHtml, replacetext, shortcode, 5, articleItem.story);

                        // Right-column placeholders are removed from the story text. The replace
                        // is case-sensitive, so only these exact spellings are removed.
                        articleItem.story = articleItem.story.Replace("[adpos_rightA]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightB]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightC]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightD]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightE]", "");
                    }

                    // Pull-quote markup is added only when "<blockquote" occurs past index 0, and
                    // only a bare "<blockquote>" opening tag gets the classes.
                    int findquotes = articleItem.story.IndexOf("<blockquote");
                    if (findquotes > 0)
                    {
                        articleItem.story = articleItem.story.Replace("<blockquote>", "<blockquote class='lg-pull-quote'><div class='pull-quote-inner'><span>");
                        articleItem.story = articleItem.story.Replace("</blockquote>", "</span></div></blockquote>");
                    }

                    // check to see if this is not article on owned website
                    if (!string.IsNullOrEmpty(articleItem.parent_website) && !string.IsNullOrEmpty(articleItem.parent_website_url))
                    {
                        // Runs when parent_website and parent_website_url were set above. The
                        // parent site list is searched for a row whose domain equals
                        // parent_website; on a match, its name and the owning site's http_status
                        // setting are used.
                        DataTable bybname_all = db.Sproc("CompassDropdown_GetlistOfParentWebsites").GetTable();
                        string nameofwebsite = "";
                        // http is the scheme when no row matches or the owning site has no
                        // http_status setting.
                        string http_or_https_website = "http";// force only http for portal website
                        foreach (DataRow r in bybname_all.Rows)
                        {
                            // find the old website name
                            if (r["domain"].ToString() == articleItem.parent_website)
                            {
                                nameofwebsite = r["name"].ToString().Replace("&#39;", "'");
                                int _websiteid = articleItem.website;
                                SyroVia.Web.WebsiteController wc = new Web.WebsiteController();

                                Elsavel.Data.Website[] websiteList = wc.Get(_websiteid);

                                List<GroupSetting> settings_list = GetGroupSettings(websiteList[0].settings_key);
                                if (settings_list.Count > 0)
                                {
                                    GroupSetting GroupSettingHttpStatus = settings_list.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                                    http_or_https_website = GroupSettingHttpStatus == null ? "http" : GroupSettingHttpStatus.Value.ToString();
                                }


                                break;
                            }
                        }

                        if (Elsavel.ObjectExtensions.IsSet(articleItem.keywords))
                            metaTags.Keywords = articleItem.keywords;
                        metaTags.Template = "/editorial.aspx?article-id={0}".Plug(articleId);
                        metaTags.CanonicalURL = http_or_https_website + "://" + Regex.Replace(articleItem.parent_website_url, "^(https?:)?//", "", RegexOptions.IgnoreCase);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = articleItem.meta_description;
                        // This teaser check compares with the meta description, while the earlier
                        // one compared with the meta title.
                        metaTags.Teaser = (articleItem.teaser.ToLowerInvariant() == articleItem.meta_description.ToLowerInvariant()) ? "" : articleItem.teaser;
                        metaTags.Title = articleItem.meta_title.ToNonSpecialCharacters();
                        metaTags.PhotoURL = ogimageurl.ReplaceHttpWithSlashSlash();
                        metaTags.StartPublishDate = articleItem.startpublishdate.ToString();
                        metaTags.ContentType = "Article";
                        // The page is noindex and its canonical URL points to the parent site.
                        metaTags.DisplayNoIndex = true;
                        Master.SiteMetaTags = metaTags;
                        articleItem.parent_website_url = metaTags.CanonicalURL;
                        // The read-more button text is upper-cased on magazine and microsite
                        // sites; portals use title-case text and a full-width class.
                        string rl_tag = "<p><a href=\"{0}\" class=\"btn read-more {2}\" target=\"_blank\">READ THE FULL STORY ON {1}</a></p>".Plug(articleItem.parent_website_url, nameofwebsite.ToUpperInvariant(), website.website_type.ToLowerInvariant() == "portal" ? "btn-full-width" : "");
                        if (website.website_type.ToLowerInvariant() == "portal")
                            rl_tag = "<p><a href=\"{0}\" class=\"btn read-more {2}\" target=\"_blank\">Read The Full Story On {1}</a></p>".Plug(articleItem.parent_website_url, nameofwebsite, website.website_type.ToLowerInvariant() == "portal" ? "btn-full-width" : "");
                        articleItem.story = articleItem.story + rl_tag;
                    }







                    // The listing title comes from the sub content type when one was resolved, and
                    // from the content type otherwise.
                    if (asct != null)
                    {
                        ListingTitle = asct.display_name_headline;
                    }
                    else if (act != null)
                    {
                        ListingTitle = act.display_name_headline;
                    }

                    if (articleItem != null)
                    {
                        // The article's ad tag list is replaced by the website defaults after the
                        // ad slots above were already filled from it.
                        articleItem.ad_tag_list = website.ad_tag_display_defaults;
                    }

                    // An article whose headline is "Error" gets a not-found headline and story.
                    if (articleItem.display_name_headline == "Error")
                    {
                        articleItem.display_name_headline = "No Article Found";
                        articleItem.story = "No Article Found";
                    }

                    // Listing page extras go after the story. A related promo wins, with
                    // "{where-linked-from}" replaced by this article's path; with no promo, the
                    // listing page's own story is appended when it is not blank.
                    if (page.id > 0)
                    {
                        Elsavel.Data.Promo promo = db.GetRelatedCached(Elsavel.Data.Promo.Category, page.id, System.DateTime.Now.AddSeconds(cacheSeconds)).ToPromo();
                        if (promo.IsSet())
                        {
                            if (promo.description.Trim().ToStringOrNull() != null)
                            {
                                string where_its_linked_to = FormatEditorialLink(articleItem);
                                string promoHtml = promo.description.Replace("{where-linked-from}", where_its_linked_to);
                                articleItem.story = articleItem.story + "<!-- append listing page promo to end of each story -->" + promoHtml;
                            }
                        }
                        else
                        {
                            if (page.story.Trim().ToStringOrNull() != null)
                            {
                                articleItem.story = articleItem.story + "<!-- append listing page story to end of each story -->" + page.story;
                            }
                        }
                    }

                    // RESET PAGE Meta tag 
                    if (isRedirectedAny)
                    {
                        // The kept text ends just before the second "</p>", or before the first
                        // when there is no second. For "<p>A</p><p>B</p><p>C</p>" the second
                        // "</p>" is at 12, so "<p>A</p><p>B" is kept. With no "</p>" past index 0,
                        // the first "<br /><br />" is tried, then the teaser.
                        int newlineone = articleItem.story.IndexOf("</p>");
                        int newlinetoindex = IndexOfOccurence(articleItem.story, "</p>", 2);
                        if (newlinetoindex < 1)
                        {
                            newlinetoindex = newlineone;
                        }
                        string newarticle = articleItem.story;
                        if (newlineone > 0)
                        {
                            newarticle = articleItem.story.Substring(0, newlinetoindex);
                        }
                        else
                        {
                            // try other paragraph type
                            newlineone = articleItem.story.IndexOf("<br /><br />");
                            if (newlineone > 0)
                            {
                                newarticle = articleItem.story.Substring(0, newlineone);
                            }
                            else
                            {
                                // no paragraphs found show teaser
                                newarticle = articleItem.teaser + "<!-- CAN NOT FIND END OF FIRST PARAGRAPH -->";
                            }
                        }
                        int websiteiid = articleItem.website;
                        string jump_link = http_or_https + "://{0}/{1}".Plug(website.url, FormatEditorialLink(articleItem));
                        metaTags.CanonicalURL = http_or_https + "/" + FormatEditorialLink(articleItem);
                        Website ww = db.Get(websiteiid).ToWebsite();
                        string urlofwebsiteToJumpTo = ww.url;
                        // utm_source is the owning site's URL, or a fixed portal host when the
                        // serving site is a portal.
                        if (website.website_type.ToLowerInvariant() == "portal")
                        {
                            urlofwebsiteToJumpTo = "www.outdoor-portal.example";
                        }
                        string link_snippet_html = "";
                        if (ww != null)
                        {
                            // The link is scheme-relative, points to this article's path on the
                            // owning site and has utm_medium partial_share.
                            var fullurl = "//" + ww.url + FormatEditorialLink(articleItem) + "?utm_source=" + urlofwebsiteToJumpTo + "&utm_medium=partial_share";
                            link_snippet_html = "<p><a href=\"{0}\" class=\"btn read-more {2}\" target=\"_blank\">READ THE FULL STORY ON {1}</a></p>".Plug(fullurl, ww.display_name_headline.ToUpperInvariant(), website.website_type.ToLowerInvariant() == "portal" ? "btn-full-width" : "");
                            if (website.website_type.ToLowerInvariant() == "portal")
                                link_snippet_html = "<p><a href=\"{0}\" class=\"btn read-more {2}\" target=\"_blank\">Read The Full Story On {1}</a></p>".Plug(fullurl, ww.display_name_headline, website.website_type.ToLowerInvariant() == "portal" ? "btn-full-width" : "");
                            metaTags.CanonicalURL = http_or_https + "://" + ww.url + "/" + FormatEditorialLink(articleItem);
                        }
                        articleItem.story = newarticle + link_snippet_html;
                        // The shortened page is noindex, and its description, teaser, title and
                        // image meta values are emptied.
                        metaTags.DisplayNoIndex = true;
                        metaTags.Template = "/editorial.aspx?article-id={0}".Plug(articleId);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = "";
                        metaTags.Teaser = "";
                        metaTags.Title = "";
                        metaTags.PhotoURL = "";
                        metaTags.StartPublishDate = articleItem.startpublishdate.ToString();
                        Master.SiteMetaTags = metaTags;
                    }

                    // The "[[gallery]]" marker position is taken before the gallery is loaded; a
                    // marker at index 0 counts as absent.
                    int contains_gallery_photo = articleItem.story.IndexOf("[[gallery]]");
                    // Photos are loaded only for a gallery id above 0; otherwise the gallery gets
                    // an empty list.
                    Gallery gallery = db.GetRelatedCached(Gallery.Category, articleItem.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1).ToGallery();
                    List<Photo> pl = new List<Photo>();
                    if (gallery != null)
                    {
                        if (gallery.id > 0)
                        {
                            pl = db.GetRelatedCached(Photo.Category, gallery.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1).ToPhotos();
                        }
                        gallery.photos = pl;

                        string gall_html = "<!-- no gallery related -->";

                        // Full-page mode needs the gallery media type and more than one photo. On
                        // a portal such a gallery takes neither path below, so the story gets no
                        // gallery markup.
                        if (isGalleryFullpage && gallery.photos.Count() > 1)
                        {
                            if (website.website_type.ToLowerInvariant() != "portal")
                            {
                                artcileCss4 = "content col-xs-10 col-sm-11 paginated-article";
                                main_article_sub_title = articleItem.sub_title;
                                main_article_story = articleItem.story.StripCuteEditor();


                                // g-page picks the slide, 1-based, with 1 as default. With 5
                                // photos and g-page 3: index 2, counter "3 of 5", prev 2, next 4.
                                // g-page 7 is past the end and falls back to 1. Pages after 1 hide
                                // the video wrapper.
                                int test_page = Request.QueryString["g-page"].ToInt(1);
                                if (test_page > 1)
                                {
                                    videowrapper.Visible = false;
                                    videowrapper.EnableViewState = false;
                                }
                                int prev_page_ary_index = 0;
                                // A g-page of 0 or below keeps index 0, so the first photo is
                                // shown.
                                if (test_page > 0)
                                {
                                    prev_page_ary_index = test_page - 1;
                                }
                                int total_photos = gallery.photos.Count();
                                if (test_page > total_photos)
                                {
                                    test_page = 1;
                                    prev_page_ary_index = 0;
                                }

                                Photo current_photo_to_display = new Photo();
                                // Past the last photo ElementAtOrDefault would give null; the
                                // reset above brings page numbers past the end back to the first
                                // photo.
                                current_photo_to_display = gallery.photos.ElementAtOrDefault(prev_page_ary_index);
                                gallery_number = test_page.ToString() + " of " + total_photos.ToString();

                                Photo photoItem = new Photo();

                                // The article's own hero photo is copied into GalleryStoryPhoto
                                // before the hero is overwritten with the current gallery photo.
                                // This lets the page show the original lead image alongside the
                                // first slide. An article without a hero photo gets an empty one
                                // that then takes the current gallery photo.
                                if (articleItem.hero_photo == null) articleItem.hero_photo = new Photo();
                                string old_photo_hero_image_url = articleItem.hero_photo.hero_image_url;
                                string old_photo_story_text = articleItem.hero_photo.story.ToNonSpecialCharacters();
                                string old_photo_title_text = articleItem.hero_photo.link_headline.ToNonSpecialCharacters();

                                photoItem.hero_image_url = old_photo_hero_image_url;
                                photoItem.story = old_photo_story_text;
                                photoItem.link_headline = old_photo_title_text;

                                GalleryStoryPhoto = photoItem;

                                {
                                    // The current slide becomes the hero image and link headline,
                                    // and its text replaces the article story; the original was
                                    // saved in main_article_story first.
                                    articleItem.hero_photo.hero_image_url = current_photo_to_display.hero_image_url;
                                    articleItem.hero_photo.display_name_headline = current_photo_to_display.display_name_headline.ToNonSpecialCharacters();
                                    articleItem.hero_photo.story = "";
                                    articleItem.link_headline = current_photo_to_display.display_name_headline.ToNonSpecialCharacters();
                                    gallery_h1 = current_photo_to_display.display_name_headline.ToNonSpecialCharacters();


                                    string replacegalleryhtmlphoto_ok = current_photo_to_display.story.ToNonSpecialCharacters();
                                    replacegalleryhtmlphoto_ok = replacegalleryhtmlphoto_ok.StripCuteEditor();
                                    articleItem.story = replacegalleryhtmlphoto_ok;

                                    articleItem.sub_title = "";


                                    // notes: gallery_number, Gallery_H1, GalleryStory, hero_image_dynamic.ascx
                                    int prev_page = 0;
                                    int next_page = 0;
                                    int total_photo_count = gallery.photos.Count();
                                    // next_page stays 0 on the last slide and prev_page stays 0 on
                                    // the first, so the matching button stays null.
                                    if (test_page < total_photo_count)
                                    {
                                        next_page = test_page + 1;
                                    }

                                    showGalleryHeadlineStory = false;
                                    if (test_page > 1)
                                    {
                                        prev_page = test_page - 1;
                                        showGalleryHeadlineStory = false;
                                    }
                                    else if (test_page == 1)
                                    {
                                        showGalleryHeadlineStory = true;
                                    }

                                    if (prev_page > 0)
                                    {
                                        gallery_prev_html = "<a href='{0}' class='btn secondary'>prev</a>".Plug(FormatEditorialLink(articleItem) + "?g-page=" + prev_page.ToString());
                                    }
                                    if (next_page <= total_photo_count && next_page > 0)
                                    {
                                        gallery_next_html = "<a href='{0}' class='btn' >next</a>".Plug(FormatEditorialLink(articleItem) + "?g-page=" + next_page.ToString());
                                    }
                                }




                            }
                        }
                        else
                        {
                            if (gallery != null)
                            {
                                // Outside full-page mode, the gallery HTML replaces a
                                // "[[gallery]]" marker found past index 0, and is appended to the
                                // story otherwise.
                                gall_html = Editorial.GenerateGalleryHtml(gallery);
                            }
                            if (contains_gallery_photo > 0 && gall_html != "<!-- no gallery related -->")
                            {
                                articleItem.story = articleItem.story.Replace("[[gallery]]", gall_html);
                            }
                            else if (gall_html != "")
                            {
                                articleItem.story = articleItem.story + gall_html;
                            }
                            else
                            {
                                articleItem.story.Replace("[[gallery]]", "<!-- no gallery found check to see a gallery is related to this article-->");
                            }


                        }


                    }






                    // Microsites show the first three listing articles in stored order, without
                    // shuffling, and hide the top ad.
                    if (website.website_type.ToLowerInvariant() == "microsite")
                    {
                        // notes: SectionTitle, ArticleListingControlMicrositePromo
                        ListingpageDisplayName = ("<h3>More {0}</h3>").Plug(page.display_name_headline);
                        var alarticles = new List<ArticleListing>();

                        if (page.listing_set != null)
                        {
                            if (page.listing_set.article_listing.Safe().Any())
                            {
                                alarticles = page.listing_set.article_listing;
                                var collection = alarticles.Take(3);
                                List<ArticleListing> s = collection.Cast<ArticleListing>().ToList();
                                ArticleListingControlMicrositePromo.ArticleListingData = s;
                            }
                        }
                        adpos_top.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception thrown during the build is logged here and not rethrown by
                    // this code, so the page renders with the state set before the failure.
                    log.Exception(ex, ex.Message);
                }
            }
            Debug.WriteLine("Editorial onLoad ended" + System.DateTime.Now);
        }//end onload

        /// <summary>
        /// Returns story_html with adHtml placed once: in place of the first shortcode found past
        /// index 0, or otherwise right after the replaceindex-th replacetext. When a "&lt;!--
        /// Gallery:" marker sits past index 1, that position is used only if it comes before the
        /// marker. With no position found, the story comes back unchanged.
        /// </summary>
        public static string InsertInArticleAdTags(string adHtml, string replacetext, string shortcode, int replaceindex, string story_html)
        {
            string returnhtml = story_html;
            int replacetextlength = replacetext.Length;
            int indexAt = 0;
            // This marker is the comment that the gallery HTML builders in this class write at the
            // start of each slider.
            int galleryIndex = story_html.IndexOf("<!-- Gallery:");
            bool notinArticleGallery = true;
            int insertAt = 0;

            if (story_html.IndexOf(shortcode) > 0)
            {
                replacetext = shortcode;
                replacetextlength = replacetext.Length;
                insertAt = story_html.IndexOf(shortcode);
                if (insertAt > 0)
                {
                    string startStory = story_html.Substring(0, insertAt);
                    // Cutting at insertAt + replacetextlength drops the shortcode from the
                    // output. For example, "[teads]" is 7 characters, so the text resumes 7
                    // characters after its start.
                    string endStory = story_html.Substring(insertAt + replacetextlength);
                    returnhtml = startStory + adHtml + endStory;
                }
            }

            // The fallback runs only when no shortcode was replaced. A marker at exactly index 1
            // meets neither condition, so no ad is added.
            if (insertAt <= 0 && galleryIndex < 1)
            {
                // For "</p>" at 10, 30, 55 and 80 with replaceindex 4, insertAt is 80 and the ad
                // goes in at index 84, right after the fourth closing tag.
                insertAt = IndexOfOccurence(story_html, replacetext, replaceindex);
                if (insertAt > 0)
                {
                    string startStory = story_html.Substring(0, insertAt + replacetextlength);
                    string endStory = story_html.Substring(insertAt + replacetextlength);
                    returnhtml = startStory + adHtml + endStory;
                }
            }
            else if (insertAt <= 0 && galleryIndex > 1)
            {
                insertAt = IndexOfOccurence(story_html, replacetext, replaceindex);
                // The galleryIndex > insertAt check keeps the ad above the gallery slider. For
                // example, with a gallery marker at 900 and the fourth "</p>" at 1200, no ad is
                // inserted.
                if (insertAt > 0 && galleryIndex > insertAt)
                {
                    string startStory = story_html.Substring(0, insertAt + replacetextlength);
                    string endStory = story_html.Substring(insertAt + replacetextlength);
                    // This path also leaves an HTML comment recording the occurrence number and
                    // the index used.
                    returnhtml = startStory + adHtml + "<!-- replaceindex: " + replaceindex.ToString() + " insertAdsAt: " + insertAt.ToString() + "-->" + endStory;
                }
            }

            return returnhtml;
        }

        /// <summary>
        /// Slider HTML for one gallery, used by the slideshow shortcode replacement. Photos come
        /// through a cache of 1800 seconds. Each becomes a div with a lazy image (empty src, URL in
        /// data-src) and its cleaned caption text, and only photos with a link_headline get an h4.
        /// A null gallery gives the no-gallery comment.
        /// </summary>
        public static string GenerateGalleryHTMLInline(Gallery _gallery)
        {
            Database db = new Database();
            string _str = "<!-- no gallery related -->";
            if (_gallery != null)
            {
                _str = "<h4>{0}</h4>".Plug(_gallery.link_headline);
                _str = "<!-- Gallery: {0} --><div class='slick-slider caro in-read'>".Plug(_gallery.id.ToString());
                List<Photo> pl = db.GetRelatedCached(Photo.Category, _gallery.id, DateTime.UtcNow.AddSeconds(1800)).ToPhotos();
                foreach (Photo p in pl)
                {
                    string story_str = System.Text.RegularExpressions.Regex.Unescape(p.story);
                    // Escaped quotes (\") in the caption become plain quotes before cleaning.
                    string story_str_more = p.story.Replace("\\\"", "\"").ToNonSpecialCharacters();
                    story_str_more = story_str_more.StripCuteEditor();
                    if (!String.IsNullOrEmpty(p.link_headline))
                    {

                        string title_str = ((p.link_headline)).ToNonSpecialCharacters();
                        story_str_more = p.story.Replace("\\\"", "\"").ToNonSpecialCharacters();
                        story_str_more = story_str_more.StripCuteEditor();
                        _str += "<div><h4>{1}</h4><div><img src=\"\" class='lazy' data-src=\"{0}\" title=\"{1}\"></div><div>{2}</div></div>".Plug(p.hero_image_url, p.link_headline, story_str_more);
                    }
                    else
                    {
                        _str += "<div><div><img src=\"\" class='lazy' data-src=\"{0}\" title=\"{1}\"></div><div>{2}</div></div>".Plug(p.hero_image_url, p.link_headline.ToNonSpecialCharacters(), story_str_more);
                    }




                }
                _str += "</div>";
            }
            return _str;
        }

        /// <summary>
        /// Same slider as GenerateGalleryHTMLInline, but every photo gets an h4, which is empty
        /// when the photo has no headline. OnLoad uses it for a related gallery outside full-page
        /// mode.
        /// </summary>
        public static string GenerateGalleryHtml(Gallery _gallery)
        {
            Database db = new Database();
            string _str = "<!-- no gallery related -->";
            if (_gallery != null)
            {

                _str = "<!-- Gallery: {0} --><div class='slick-slider caro in-read'>".Plug(_gallery.id.ToString());
                List<Photo> pl = db.GetRelatedCached(Photo.Category, _gallery.id, DateTime.UtcNow.AddSeconds(1800)).ToPhotos();
                foreach (Photo p in pl)
                {
                    string story_str_more = p.story.Replace("\\\"", "\"").ToNonSpecialCharacters();
                    story_str_more = story_str_more.StripCuteEditor();
                    _str += "<div><h4>{1}</h4><div><img src=\"\" class='lazy' data-src=\"{0}\" title=\"{1}\"></div><div>{2}</div></div>".Plug(p.hero_image_url, p.link_headline.ToNonSpecialCharacters(), story_str_more);
                }
                _str += "</div>";
            }
            return _str;
        }

        /// <summary>
        /// Finds a gallery id in an imo-slideshow shortcode and looks up the gallery stored under
        /// that old id for this website. Every imo-slideshow tag is then replaced with its slider
        /// HTML, or with a marker comment in full-page mode. Each loop keeps the last match, so
        /// several shortcodes all get the last one's gallery.
        /// </summary>
        public static string ReplaceImoSlideShowShortcode(string story, int articleID, int websiteID, bool isGalleryFullpage)
        {
            // IMO slideshow [imo-slideshow gallery=15084 animate="true" delay="5000"]
            int galleryid = 0;
            string newstory = "";
            string galleryHtml = "<!-- imo-slideshow not found -->";
            // our imo shortcode implementation is not as robust as the corporate, it doesn't suppport the animate or delay fields..
            string pattern1 = @"\[imo-slideshow([^\]]*)gallery=(\w+)([^\]]*)\]";
            System.Text.RegularExpressions.RegexOptions RegexOptions1 = System.Text.RegularExpressions.RegexOptions.Multiline;
            System.Text.RegularExpressions.Regex tagRegex1 = new System.Text.RegularExpressions.Regex(pattern1, RegexOptions1);

            foreach (System.Text.RegularExpressions.Match m in tagRegex1.Matches(story))
            {
                if (m.Success)
                {
                    string articleCS_old_gallery_id = m.Groups[2].Value;
                    galleryid = articleCS_old_gallery_id.ToInt(0);
                }
                else
                {
                    galleryHtml = "<!-- imo-slideshow not found 2 -->";
                }
            }

            // A second pattern allows one space after "gallery="; the block after it runs the same
            // spaced pattern again while the id is still 0.
            if (galleryid == 0)
            {
                string pattern2 = @"\[imo-slideshow([^\]]*)gallery= (\w+)([^\]]*)\]";
                System.Text.RegularExpressions.RegexOptions RegexOptions2 = System.Text.RegularExpressions.RegexOptions.Multiline;
                System.Text.RegularExpressions.Regex tagRegex2 = new System.Text.RegularExpressions.Regex(pattern2, RegexOptions2);

                foreach (System.Text.RegularExpressions.Match m2 in tagRegex2.Matches(story))
                {
                    if (m2.Success)
                    {
                        string articleCS_old_gallery_id = m2.Groups[2].Value;
                        galleryid = articleCS_old_gallery_id.ToInt(0);
                    }
                    else
                    {
                        galleryHtml = "<!-- imo-slideshow not found 2 -->";
                    }
                }
            }

            if (galleryid == 0)
            {
                string pattern3 = @"\[imo-slideshow([^\]]*)gallery= (\w+)([^\]]*)\]";
                System.Text.RegularExpressions.RegexOptions RegexOptions3 = System.Text.RegularExpressions.RegexOptions.Multiline;
                System.Text.RegularExpressions.Regex tagRegex3 = new System.Text.RegularExpressions.Regex(pattern3, RegexOptions3);

                foreach (System.Text.RegularExpressions.Match m3 in tagRegex3.Matches(story))
                {
                    if (m3.Success)
                    {
                        string articleCS_old_gallery_id = m3.Groups[2].Value;
                        galleryid = articleCS_old_gallery_id.ToInt(0);
                    }
                    else
                    {
                        galleryHtml = "<!-- imo-slideshow not found 2 -->";
                    }
                }
            }

            if (galleryid > 0)
            {
                Database db = new Database();
                // The old id goes in as a SQL parameter, while websiteID is formatted into the
                // query text.
                Gallery imoslideshowgallery = db.Query("select * from stories\r\n                    Where category=134\r\n                    and orig_id= @oldGalleryID \r\n                    and intdata2 = {0}".Plug(websiteID)).Parameter("@oldGalleryID", galleryid).GetTable().ToGallery();
                galleryHtml = "<!-- no gallery related -->";


                // A lookup with no matching row leaves the no-gallery comment as the replacement
                // text.
                if (imoslideshowgallery != null)
                {
                    galleryHtml = Editorial.GenerateGalleryHTMLInline(imoslideshowgallery);
                }

            }
            else
            {
                galleryHtml = "<!-- imo-slideshow not found 3 -->";
            }



            if (!isGalleryFullpage)
            {
                // Opening and closing imo-slideshow tags, in any case, are all replaced with the
                // same text; the lazy (.*?) stops each match at the first "]" that closes it.
                newstory = System.Text.RegularExpressions.Regex.Replace(story, @"(\[/?imo-slideshow(.*?)/?\])", galleryHtml, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            else
            {
                newstory = System.Text.RegularExpressions.Regex.Replace(story, @"(\[/?imo-slideshow(.*?)/?\])", "<!-- FULL PAGE GALLERY -->", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // A marker left alone in a paragraph loses its <p> wrapper.
                newstory = newstory.Replace("<p><!-- FULL PAGE GALLERY --></p>", "<!-- FULL PAGE GALLERY -->");
            }

            return newstory;

        }

        /// <summary>
        /// Runs the story through each shortcode handler in a fixed order and reports which kind of
        /// video it found; Autoplay starts true and ByPassAds false. Most checks need the shortcode
        /// past index 0, but the akamaiplayer check accepts index 0. Of the bcplayer, bcplayerfish
        /// and brightcove URL forms, only the first one present is handled.
        /// </summary>
        public static ArticleStringAndVideoExists CleanUpShortCodes(string story, int articleID, string type, int websiteID, VideoPlayer vp, string AkamaiBeacon, VideoPlayerJSControl _VideoPlayerJSControl, string website_url, bool _isGalleryFullpage)
        {
            ArticleStringAndVideoExists ArticleAndVideo = new ArticleStringAndVideoExists();
            ArticleAndVideo.ByPassAds = false;
            ArticleAndVideo.Autoplay = true;
            string newstory = story;
            // Replace Wordpress Inline Post ShortCodes
            if (newstory.IndexOf("[inline-post") > 0)
            {
                newstory = Editorial.ReplaceInlinepostShortcode(newstory);
            }

            // Replace Wordpress Poll ShortCodes
            if (newstory.IndexOf("[sv-polls pollpost") > 0)
            {
                newstory = Editorial.ReplaceSCPollShortcode(newstory);
            }
            // Replace Wordpress PollDaddy ShortCodes
            if (newstory.IndexOf("[polldaddy") > 0)
            {
                newstory = Editorial.ReplacePollDaddyShortcode(newstory);
            }
            // Replace Wordpress Caption ShortCodes
            // first pass replace [caption short codes with <figures>
            newstory = Editorial.ReplaceCaptionShortcode(newstory);
            newstory = Editorial.RemoveemptyPTags(newstory);

            // Replace Compass Video Shortcodes
            // [akamaiplayer video-id="5430545439001"   width="480px" height="320px"][/akamaiplayer]

            // HAS VIDEO OR PLAYING A SPECIFIC VIDEO AS FEATURE
            if (newstory.IndexOf("[akamaiplayer video-id=") > -1)
            {
                VideoStringAndExists vs = Editorial.ReplaceAkamaiShortcode(newstory, type);
                newstory = vs.VideoHTMLString;
                Editorial ed = new Editorial();
                if (vs.AkamaiVideoExists == true && type == "regular")
                {
                    ArticleAndVideo.VideoToPlay = vs.VideoToPlay;
                    ArticleAndVideo.AkamaiVideoExists = true;
                    // These flags are searched in the original story argument, so they are found
                    // even where the replacement has removed the shortcode text around them.
                    if (story.IndexOf("BypassVideoAds=true") > 0)
                    {
                        ArticleAndVideo.ByPassAds = true;
                    }
                    if (story.IndexOf("AutoplayVideo=false") > 0)
                    {
                        ArticleAndVideo.Autoplay = false;
                    }

                }

            }

            // The quoted form is checked first, because the unquoted test "[bcplayer id=" also
            // matches quoted shortcodes.
            if (newstory.IndexOf("[bcplayer id=\"") > 0)
            {
                VideoStringAndExists vs = Editorial.ReplaceBrightCoveShortcode(newstory, type);
                newstory = vs.VideoHTMLString;
                Editorial ed = new Editorial();
                if (vs.AkamaiVideoExists == true && type == "regular")
                {
                    ArticleAndVideo.VideoToPlay = vs.VideoToPlay;
                    ArticleAndVideo.AkamaiVideoExists = true;
                }
            }
            else if (newstory.IndexOf("[bcplayer id=") > 0)
            {
                VideoStringAndExists vs = Editorial.ReplaceBrightCoveShortcodeNoQuotes(newstory, type);
                newstory = vs.VideoHTMLString;
                Editorial ed = new Editorial();
                if (vs.AkamaiVideoExists == true && type == "regular")
                {
                    ArticleAndVideo.VideoToPlay = vs.VideoToPlay;
                    ArticleAndVideo.AkamaiVideoExists = true;
                }
            }
            else if (newstory.IndexOf("[bcplayerfish id=") > 0)
            {
                VideoStringAndExists vs = Editorial.ReplaceBrightCoveShortcodeFish(newstory, type);
                newstory = vs.VideoHTMLString;
                Editorial ed = new Editorial();
                if (vs.AkamaiVideoExists == true && type == "regular")
                {
                    ArticleAndVideo.VideoToPlay = vs.VideoToPlay;
                    ArticleAndVideo.AkamaiVideoExists = true;
                }
            }
            else if (newstory.IndexOf("http://brightcove=") > 0)
            {
                VideoStringAndExists vs = Editorial.ReplaceBrightCoveUrl(newstory, "http://brightcove=", type);
                newstory = vs.VideoHTMLString;
                Editorial ed = new Editorial();
                if (vs.AkamaiVideoExists == true && type == "regular")
                {
                    ArticleAndVideo.VideoToPlay = vs.VideoToPlay;
                    ArticleAndVideo.AkamaiVideoExists = true;
                }
            }
            else if (newstory.IndexOf("http://brightcovefishing=") > 0)
            {
                VideoStringAndExists vs = Editorial.ReplaceBrightCoveUrl(newstory, "http://brightcovefishing=", type);
                newstory = vs.VideoHTMLString;
                Editorial ed = new Editorial();
                if (vs.AkamaiVideoExists == true && type == "regular")
                {
                    ArticleAndVideo.VideoToPlay = vs.VideoToPlay;
                    ArticleAndVideo.AkamaiVideoExists = true;
                }
            }
            else if (newstory.IndexOf("/video_iframe.aspx?") > 0)
            {
                // A story that already embeds the video iframe only gets flags. VideoToPlay has id
                // 0, which ShowVideoParts ignores, and iFrameVideoExists stops OnLoad from adding
                // a related video as the player.
                VideoStringAndExists vaei = new VideoStringAndExists();
                vaei.VideoHTMLString = newstory;
                vaei.AkamaiVideoExists = false;
                vaei.iFrameVideoExists = true;

                Video v = new Video();
                v.id = 0;
                vaei.VideoToPlay = v;

                ArticleAndVideo.iFrameVideoExists = true;
                ArticleAndVideo.VideoToPlay = v;
                ArticleAndVideo.AkamaiVideoExists = false;

            }

            // Slideshow shortcodes are replaced after the video shortcodes, using the full-page
            // flag passed in.
            if (newstory.IndexOf("[imo-slideshow gallery=") > 0)
            {
                newstory = Editorial.ReplaceImoSlideShowShortcode(newstory, articleID, websiteID, _isGalleryFullpage);// [imo-slideshow gallery="4360883"]
            }

            // Text cleanup runs after all shortcodes are replaced, then old URLs are rewritten;
            // the image URL rewrite runs only when "/files" occurs past index 0.
            newstory = newstory.ToNonSpecialCharacters();


            newstory = newstory.StripCuteEditor();

            newstory = Editorial.ReplaceOldUnsecuredURLS(newstory, website_url);
            if (newstory.IndexOf("/files") > 0)
            {
                newstory = Editorial.ReplaceEmbeddedImageURLS(newstory, website_url);
            }


            ArticleAndVideo.ArticleHTMLString = newstory;

            return ArticleAndVideo;
        }

        /// <summary>
        /// Rewrites image URLs of known sites to the CDN host. The first table gives a site URL the
        /// id used in the CDN path; the second gives a folder name on the legacy host. An unknown
        /// site gets id "0" and no legacy rewrite. Sites in the first table with no folder entry
        /// also get no legacy rewrite.
        /// </summary>
        public static string ReplaceEmbeddedImageURLS(string story_reformatted, string website_url)
        {
            var aryIdWebsite = new List<string[]>();
            var aryUrltoWebsite = new List<string[]>();

            var s34 = new[] { "www.bowhunter.com", "3" };
            var s34b = new[] { "www.bowhunter.com", "bowhunter" };
            aryIdWebsite.Add(s34);
            aryUrltoWebsite.Add(s34b);

            var s35 = new[] { "www.firearmsnews.com", "12" };
            aryIdWebsite.Add(s35);
            var s36 = new[] { "www.flyfisherman.com", "16" };
            var s36b = new[] { "www.flyfisherman.com", "flyfisherman" };
            aryIdWebsite.Add(s36);
            aryUrltoWebsite.Add(s36b);

            var s37 = new[] { "www.gameandfishmag.com", "14" };
            aryIdWebsite.Add(s37);
            var s38 = new[] { "www.gundogmag.com", "5" };
            var s38b = new[] { "www.gundogmag.com", "gundog" };
            aryIdWebsite.Add(s38);
            aryUrltoWebsite.Add(s38b);

            var s39 = new[] { "www.gunsandammo.com", "2" };
            var s39b = new[] { "www.gunsandammo.com", "gunsandammo" };
            aryIdWebsite.Add(s39);
            aryUrltoWebsite.Add(s39b);

            var s40 = new[] { "www.handgunsmag.com", "9" };
            var s40b = new[] { "www.handgunsmag.com", "handguns" };
            aryIdWebsite.Add(s40);
            aryUrltoWebsite.Add(s40b);

            var s41 = new[] { "www.in-fisherman.com", "15" };
            var s41b = new[] { "www.in-fisherman.com", "infisherman" };
            aryIdWebsite.Add(s41);
            aryUrltoWebsite.Add(s41b);

            var s42 = new[] { "www.northamericanwhitetail.com", "6" };
            var s42b = new[] { "www.northamericanwhitetail.com", "northamericanwhitetail" };
            aryIdWebsite.Add(s42);
            aryUrltoWebsite.Add(s42b);

            var s43 = new[] { "www.bowhuntingmag.com", "4" };
            var s43b = new[] { "www.bowhuntingmag.com", "petersensbowhunting" };
            aryIdWebsite.Add(s43);
            aryUrltoWebsite.Add(s43b);

            var s44 = new[] { "www.petersenshunting.com", "7" };
            var s44b = new[] { "www.petersenshunting.com", "petersenshunting" };
            aryIdWebsite.Add(s44);
            aryUrltoWebsite.Add(s44b);

            var s45 = new[] { "www.rifleshootermag.com", "10" };
            aryIdWebsite.Add(s45);
            var s46 = new[] { "www.shootingtimes.com", "11" };
            var s46b = new[] { "www.shootingtimes.com", "shootingtimes" };
            aryIdWebsite.Add(s46);
            aryUrltoWebsite.Add(s46b);

            var s47 = new[] { "www.wildfowlmag.com", "8" };
            var s47b = new[] { "www.wildfowlmag.com", "wildfowl" };
            aryIdWebsite.Add(s47);
            aryUrltoWebsite.Add(s47b);

            var s48 = new[] { "www.floridasportsman.com", "floridasportsman" };
            var s48b = new[] { "www.floridasportsman.com", "floridasportsman" };
            aryIdWebsite.Add(s48);
            aryUrltoWebsite.Add(s48b);

            string iditowebsite = "0";
            string urlofWebsiteToReplace = "";

            // Matching is an exact, case-sensitive string compare, so a site URL with another
            // prefix or case finds no entry.
            foreach (string[] a in aryIdWebsite)
            {
                if (a[0] == website_url)
                {
                    iditowebsite = a[1];
                }
            }

            string urlofWebsiteToReplace2 = "";

            {
                foreach (string[] a in aryUrltoWebsite)
                {
                    if (a[0] == website_url)
                    {
                        urlofWebsiteToReplace = a[1];
                        urlofWebsiteToReplace2 = "http://legacy-mags.example/" + urlofWebsiteToReplace + "/files/";
                    }
                }
            }

            // remove protocol
            string new_string = story_reformatted;


            string old_website_img = "http://" + website_url + "/files/";
            string new_website_img = "https://files.media-cdn.example/" + iditowebsite + "/files/";
            string interm_replace_url = new_string.Replace(old_website_img, new_website_img);
            if (urlofWebsiteToReplace2 != "") { interm_replace_url = interm_replace_url.Replace(urlofWebsiteToReplace2, new_website_img); }
            return interm_replace_url;
        }


        public static string ReplaceOldUnsecuredURLS(string story_reformatted, string website_url, string http_https = "https")
        {
            var aryTest = new List<string[]>();
            var s34 = new[] { "www.bowhunter.com", "3" };
            var s35 = new[] { "www.firearmsnews.com", "12" };
            var s36 = new[] { "www.flyfisherman.com", "16" };
            var s37 = new[] { "www.gameandfishmag.com", "14" };
            var s38 = new[] { "www.gundogmag.com", "5" };
            var s39 = new[] { "www.gunsandammo.com", "2" };
            var s40 = new[] { "www.handgunsmag.com", "9" };
            var s41 = new[] { "www.in-fisherman.com", "15" };
            var s42 = new[] { "www.northamericanwhitetail.com", "6" };
            var s43 = new[] { "www.bowhuntingmag.com", "4" };
            var s44 = new[] { "www.petersenshunting.com", "7" };
            var s45 = new[] { "www.rifleshootermag.com", "10" };
            var s46 = new[] { "www.shootingtimes.com", "11" };
            var s47 = new[] { "www.wildfowlmag.com", "8" };

            var s48 = new[] { "www.floridasportsman.com", "floridasportsman" };

            aryTest.Add(s34);
            aryTest.Add(s35);
            aryTest.Add(s36);
            aryTest.Add(s37);
            aryTest.Add(s38);
            aryTest.Add(s39);
            aryTest.Add(s40);
            aryTest.Add(s41);
            aryTest.Add(s42);
            aryTest.Add(s43);
            aryTest.Add(s44);
            aryTest.Add(s45);
            aryTest.Add(s46);
            aryTest.Add(s47);
            aryTest.Add(s48);

            // remove protocol
            string new_string = story_reformatted;

            foreach (string[] a in aryTest)
            {
                if (a[0] == website_url)
                {
                    if (http_https == "https")
                    {
                        string old_website_url = "http://" + website_url;
                        string new_website_url = "https://" + website_url;
                        new_string = story_reformatted.Replace(old_website_url, new_website_url);
                    };

                }
            }
            return new_string;
        }

        /// <summary>
        /// Builds the article's relative friendly path by copying friendly_url, id and
        /// link_headline into an ArticleListing for the Helper. OnLoad uses it for canonical URLs,
        /// gallery buttons and read-more links.
        /// </summary>
        public static string FormatEditorialLink(Articles a)
        {
            ArticleListing al = new ArticleListing();
            al.friendly_url = a.friendly_url;
            al.id = a.id;
            al.link_headline = a.link_headline;
            Elsavel.Helper h = new Elsavel.Helper();
            string articleURL = h.GenerateEditorialFriendlyURL(al);
            return articleURL;
        }
        /// <summary>
        /// Returns the same relative path as FormatEditorialLink, with no host added.
        /// </summary>
        public static string GetFullUrl(Articles a)
        {

            ArticleListing al = new ArticleListing();
            al.friendly_url = a.friendly_url;
            al.id = a.id;
            al.link_headline = a.link_headline;
            Elsavel.Helper h = new Elsavel.Helper();
            string articleURL = h.GenerateEditorialFriendlyURL(al);
            return articleURL;
        }

        /// <summary>
        /// Fills one repeater row. Each row loads the full article and its website, two database
        /// calls per row, to show the site name beside the link, headline and byline.
        /// </summary>
        protected void recommendedArticlesRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            ArticleListing myel = (ArticleListing)e.Item.DataItem;
            Articles r = db.Get(myel.id).ToArticles();

            Website redirectedWebsite = db.Get(r.website).ToWebsite();
            ((Literal)e.Item.FindControl("websiteName")).Text = redirectedWebsite.display_name_headline;
            Elsavel.Helper h = new Elsavel.Helper();
            ((Literal)e.Item.FindControl("articleURL")).Text = h.FormatEditorialLink(myel);
            ((Literal)e.Item.FindControl("link_headline")).Text = myel.link_headline;

            ((Literal)e.Item.FindControl("byLine")).Text = h.FormatByline(myel);
        }//repeater item data bound



        /// <summary>
        /// Returns byline HTML in one of three shapes, or an empty string. With display_posted_date
        /// 1 it gives byline and date, the date alone when the byline is empty, or the byline alone
        /// when posted_date_ is null. Otherwise it gives the byline alone when set. The date shows
        /// the full month name, a two-digit day and a four-digit year.
        /// </summary>
        public static string FormatByline(Articles a)
        {
            string str = @"<div class=""post-info by-line"">
                                            <span  class=""author "" itemprop=""author""  itemscope itemtype=""https://schema.org/Person""><span itemprop=""name"">{0}</span></span>
                                             - 
                                            <span class=""date"" itemprop=""datePublished"" content=""{1}"">{1}</span>

                                        </div>";
            string str2 = @"<div class=""post-info by-line"">
                                            <span  class=""author "" itemprop=""author""  itemscope itemtype=""https://schema.org/Person""><span itemprop=""name"">{0}</span></span>
                                            
                                        </div>";
            string str3 = @"<div class=""post-info by-line"">
                                           <span class=""date"" itemprop=""datePublished"" content=""{0}"">{0}</span>

                                        </div>";

            string str_to_return = "";
            bool byline_show = false;
            if (a.byline != null && a.byline != "")
            {
                byline_show = true;
            }


            {
                if (a.display_posted_date == 1)
                {
                    if (a.posted_date_ != null)
                    {
                        if (byline_show)
                        {
                            str_to_return = str.Plug(a.byline, a.posted_date_.ToString("MMMM dd, yyyy"));
                        }
                        else
                        {
                            str_to_return = str3.Plug(a.posted_date_.ToString("MMMM dd, yyyy"));
                        }
                    }
                    else
                    {
                        str_to_return = str2.Plug(a.byline);
                    }
                }
                else
                {
                    if (byline_show)
                    {
                        str_to_return = str2.Plug(a.byline);
                    }
                }
            }

            return str_to_return;

        }

        /// <summary>
        /// Loads a video by id and never returns null, since a missing video becomes an empty
        /// Video. When none of the HDS, HLS and MP4 URLs is set, friendly_url gets a fixed comment
        /// string. Every caller here compares against that exact string to mean no playable video,
        /// so the two must stay identical.
        /// </summary>
        public static Video getCompassVideo(int videoid)
        {
            int overwrite = 0;
            SyroVia.Web.VideoService vs = new SyroVia.Web.VideoService();
            Video v = vs.GetVideoById(videoid);
            int urlsthatsns = 0;
            if (v != null)
            {
                if (!String.IsNullOrEmpty(v.hds_url_flash))
                {
                    urlsthatsns++;
                }
                if (!String.IsNullOrEmpty(v.hls_url_apple))
                {
                    urlsthatsns++;
                }
                if (!String.IsNullOrEmpty(v.mp4_url_no_flash))
                {
                    urlsthatsns++;
                }
            }
            else
            {
                v = new Video();
            }
            // Zero playable URLs, including the empty Video made for a missing lookup, writes the
            // fixed string into friendly_url.
            if (urlsthatsns == 0)
            {
                v.friendly_url = "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->";
            }
            return v;
        }
        /// <summary>
        /// Same checks as getCompassVideo, for a lookup by the id string taken from a bcplayer
        /// shortcode or URL.
        /// </summary>
        public static Video getCompassVideoByBrightcoveID(string bid)
        {
            int overwrite = 0;
            SyroVia.Web.VideoService vs = new SyroVia.Web.VideoService();
            Video v = vs.GetVideoByBrightcoveID(bid);
            int urlsthatsns = 0;
            if (v != null)
            {
                if (!String.IsNullOrEmpty(v.hds_url_flash))
                {
                    urlsthatsns++;
                }
                if (!String.IsNullOrEmpty(v.hls_url_apple))
                {
                    urlsthatsns++;
                }
                if (!String.IsNullOrEmpty(v.mp4_url_no_flash))
                {
                    urlsthatsns++;
                }
            }
            else
            {
                v = new Video();
            }
            if (urlsthatsns == 0)
            {
                v.friendly_url = "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->";
            }
            return v;
        }

        public static VideoStringAndExists ReplaceBrightCoveUrl(string story, string url_match_type, string type)
        {
            VideoStringAndExists vs = new VideoStringAndExists();

            string newstory = "";

            string cvidString = "";
            string matchString = "";
            string pattern3 = @"http:\/\/brightcove=(\w+)";
            if (url_match_type == "http://brightcovefishing=")
            {
                pattern3 = @"http:\/\/brightcovefishing=(\w+)";
            }
            System.Text.RegularExpressions.RegexOptions RegexOptions3 = System.Text.RegularExpressions.RegexOptions.Multiline;
            System.Text.RegularExpressions.Regex tagRegex = new System.Text.RegularExpressions.Regex(pattern3, RegexOptions3);


            foreach (System.Text.RegularExpressions.Match m3 in tagRegex.Matches(story))
            {
                if (m3.Success)
                {
                    cvidString = m3.Groups[1].Value;
                }
                else
                {
                    matchString = "<!-- brightcove not found 2 -->";
                    vs.AkamaiVideoExists = false;
                }
            }


            if (cvidString != "")
            {
                // found compass brightcove video here video from Compass based on brightcv id
                Video v = getCompassVideoByBrightcoveID(cvidString);


                if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string cv_iframe_fmt = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframe.aspx?bid=${2} \"></iframe></div></div>";
                    string cv_iframe_font = "<!-- brightcove video replaced id={1} --><div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframe.aspx?vid={0} \"></iframe></div></div>".Plug(v.id.ToString(), cvidString);
                    string akamaiPlayerHtmlPlace = @"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>";
                    string cv_placechosen = akamaiPlayerHtmlPlace;
                    if (type == "base")
                    {
                        cv_placechosen = cv_iframe_font;
                    }
                    // All matches get the same markup, whatever id each one carries.
                    newstory = tagRegex.Replace(story, cv_placechosen);
                    vs.AkamaiVideoExists = true;
                    vs.VideoToPlay = v;

                }

                else
                {
                    string finalrejcection = "<!-- Video not found in Compass Brightcoveid:" + cvidString.ToString() + " -->".Plug(cvidString);
                    newstory = tagRegex.Replace(story, finalrejcection);
                    vs.AkamaiVideoExists = false;
                }

            }
            else
            {
                matchString = "<!-- brightcove id not founs -->";
                newstory = story + matchString;
                vs.AkamaiVideoExists = false;
            }
            vs.VideoHTMLString = newstory;
            return vs;
        }

        public static VideoStringAndExists ReplaceBrightCoveShortcodeFish(string story, string type)
        {
            VideoStringAndExists vs = new VideoStringAndExists();
            string newstory = "";
            string cvidString = "";
            string matchString = "";
            // The group stops at the first "]", so text after the shortcode on the same line is
            // not captured with the id.
            string pattern3 = @"\[bcplayerfish id=([^\]]*)\]";
            System.Text.RegularExpressions.RegexOptions RegexOptions3 = System.Text.RegularExpressions.RegexOptions.Multiline;
            System.Text.RegularExpressions.Regex tagRegex = new System.Text.RegularExpressions.Regex(pattern3, RegexOptions3);


            foreach (System.Text.RegularExpressions.Match m3 in tagRegex.Matches(story))
            {
                if (m3.Success)
                {
                    cvidString = m3.Groups[1].Value;
                }
                else
                {
                    matchString = "<!-- brightcove not found 2 -->";
                    vs.AkamaiVideoExists = false;
                }
            }


            if (cvidString != "")
            {
                // found compass brightcove video here video from Compass based on brightcv id
                Video v = getCompassVideoByBrightcoveID(cvidString);


                if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string cv_iframe_fmt = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframe.aspx?bid=${2} \"></iframe></div></div>";
                    string cv_iframe_font = @"<div class='wrapper'><div class='full-video'><iframe width=""100%"" border=""0"" src=""/video_iframe.aspx?vid={0} ""></iframe></div></div>".Plug(v.id.ToString());
                    string akamaiPlayerHtmlPlace = @"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>";
                    string cv_placechosen = akamaiPlayerHtmlPlace;
                    if (type == "base")
                    {
                        cv_placechosen = cv_iframe_font;
                    }
                    // Matches with the found id get the chosen markup. Any other id gets its own
                    // iframe or a not-found comment through BrightCoveIframeOrNotFound, one lookup
                    // per such match.
                    newstory = tagRegex.Replace(story, mm => mm.Groups[1].Value == cvidString ? cv_placechosen : BrightCoveIframeOrNotFound(mm.Groups[1].Value));
                    vs.AkamaiVideoExists = true;
                    vs.VideoToPlay = v;

                }

                else
                {
                    string finalrejcection = "<!-- Video not found in Compass Brightcoveid:" + cvidString.ToString() + " -->".Plug(cvidString);
                    newstory = tagRegex.Replace(story, finalrejcection);
                    vs.AkamaiVideoExists = false;
                }

            }
            else
            {
                matchString = "<!-- brightcove not found 3 -->";
                newstory = story + matchString;
                vs.AkamaiVideoExists = false;
            }
            vs.VideoHTMLString = newstory;
            return vs;
        }

        /// <summary>
        /// Handles akamaiplayer shortcodes whose id is quoted (group 2), looking up the last
        /// match's id. If playable, its matches become the player placeholder, or an iframe for
        /// type "base", and other ids become iframes or stay as written. If not playable, the story
        /// comes back unchanged.
        /// </summary>
        public static VideoStringAndExists ReplaceAkamaiShortcode(string story, string type)
        {

            VideoStringAndExists vs = new VideoStringAndExists();
            string newstory = "";

            string videoid = "";
            string matchString = "";

            //[akamaiplayer video-id="5430545439001"   width="480px" height="320px"][/akamaiplayer]
            string pattern2 = @"\[akamaiplayer([^\]]*)id=\""(\w+)\""([^\]]*)\]";
            System.Text.RegularExpressions.RegexOptions RegexOptions2 = System.Text.RegularExpressions.RegexOptions.Multiline;
            System.Text.RegularExpressions.Regex tagRegex2 = new System.Text.RegularExpressions.Regex(pattern2, RegexOptions2);

            foreach (System.Text.RegularExpressions.Match m2 in tagRegex2.Matches(story))
            {
                if (m2.Success)
                {
                    videoid = m2.Groups[2].Value;
                }
                else
                {
                    matchString = "<!-- akamai videoid not included in short code  -->";
                    vs.AkamaiVideoExists = false;
                }
            }


            if (videoid != "")
            {
                Video v = getCompassVideo(videoid.ToInt(0));

                if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {

                    string cv_iframe_fmt = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframe.aspx?bid=${2} \"></iframe></div></div>";
                    string cv_iframe_font = @"<div class='wrapper'><div class='full-video'><iframe width=""100%"" border=""0"" src=""/video_iframe.aspx?vid={0} ""></iframe></div></div>".Plug(v.id.ToString());
                    string akamaiPlayerHtmlPlace = @"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>";
                    string cv_placechosen = akamaiPlayerHtmlPlace;
                    if (type == "base")
                    {
                        cv_placechosen = cv_iframe_font;
                    }
                    // The pattern needs the name right after "[", so a closing [/akamaiplayer] is
                    // not matched and stays in the story.
                    newstory = tagRegex2.Replace(story, mm => mm.Groups[2].Value == videoid ? cv_placechosen : AkamaiIframeOrShortcode(mm));
                    vs.AkamaiVideoExists = true;
                    vs.VideoToPlay = v;

                }
                else
                {
                    newstory = story;
                    vs.AkamaiVideoExists = false;
                }
            }
            else
            {
                matchString = "<!-- brightcove not found 3 -->";
                newstory = story + matchString;
                vs.AkamaiVideoExists = false;
            }
            vs.VideoHTMLString = newstory;
            return vs;
        }


        /// <summary>
        /// The quoted-id brightcove form: [bcplayer id="N"]. The flow is the same as
        /// ReplaceBrightCoveUrl, but only matches of the last id found get its markup; others get
        /// an iframe of their own video.
        /// </summary>
        public static VideoStringAndExists ReplaceBrightCoveShortcode(string story, string type)
        {

            VideoStringAndExists vs = new VideoStringAndExists();
            string newstory = "";
            string bcidString = "";
            string matchString = "";

            // [bcplayer id="6072415792001"]
            string pattern2 = @"\[bcplayer([^\]]*)id=\""(\w+)\""([^\]]*)\]";
            System.Text.RegularExpressions.RegexOptions RegexOptions2 = System.Text.RegularExpressions.RegexOptions.Multiline;
            System.Text.RegularExpressions.Regex tagRegex2 = new System.Text.RegularExpressions.Regex(pattern2, RegexOptions2);

            foreach (System.Text.RegularExpressions.Match m2 in tagRegex2.Matches(story))
            {
                if (m2.Success)
                {
                    bcidString = m2.Groups[2].Value;
                }
                else
                {
                    matchString = "<!-- brightcove id not found  -->";
                    vs.AkamaiVideoExists = false;
                }
            }


            if (bcidString != "")
            {
                // found compass brightcove video here video from Compass based on brightcv id
                Video v = getCompassVideoByBrightcoveID(bcidString);

                if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {

                    string cv_iframe_fmt = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframe.aspx?bid=${2} \"></iframe></div></div>";
                    string cv_iframe_font = @"<div class='wrapper'><div class='full-video'><iframe width=""100%"" border=""0"" src=""/video_iframe.aspx?vid={0} ""></iframe></div></div>".Plug(v.id.ToString());
                    string akamaiPlayerHtmlPlace = @"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>";
                    string cv_placechosen = akamaiPlayerHtmlPlace;
                    if (type == "base")
                    {
                        cv_placechosen = cv_iframe_font;
                    }

                    // Other ids in the same story each get their own iframe or a not-found comment
                    // through BrightCoveIframeOrNotFound.
                    newstory = tagRegex2.Replace(story, mm => mm.Groups[2].Value == bcidString ? cv_placechosen : BrightCoveIframeOrNotFound(mm.Groups[2].Value));
                    vs.AkamaiVideoExists = true;
                    vs.VideoToPlay = v;

                }

                else
                {
                    string finalrejcection = "<!-- Video not found in Compass Brightcoveid:" + bcidString.ToString() + " -->".Plug(bcidString);
                    newstory = tagRegex2.Replace(story, finalrejcection);
                    vs.AkamaiVideoExists = false;
                }

            }
            else
            {
                matchString = "<!-- brightcove not found 3 -->";
                newstory = story + matchString;
                vs.AkamaiVideoExists = false;
            }
            vs.VideoHTMLString = newstory;
            return vs;
        }

        /// <summary>
        /// Same flow as ReplaceBrightCoveShortcode for ids written without quotes; \w+ stops at the
        /// first character that is not a letter, digit or underscore.
        /// </summary>
        public static VideoStringAndExists ReplaceBrightCoveShortcodeNoQuotes(string story, string type)
        {

            VideoStringAndExists vs = new VideoStringAndExists();
            string newstory = "";
            string bcidString = "";
            string matchString = "";

            // [bcplayer id=6072415792001]
            string pattern2 = @"\[bcplayer([^\]]*)id=(\w+)([^\]]*)\]";
            System.Text.RegularExpressions.RegexOptions RegexOptions2 = System.Text.RegularExpressions.RegexOptions.Multiline;
            System.Text.RegularExpressions.Regex tagRegex2 = new System.Text.RegularExpressions.Regex(pattern2, RegexOptions2);

            foreach (System.Text.RegularExpressions.Match m2 in tagRegex2.Matches(story))
            {
                if (m2.Success)
                {
                    bcidString = m2.Groups[2].Value;
                }
                else
                {
                    matchString = "<!-- brightcove not found 2 -->";
                    vs.AkamaiVideoExists = false;
                }
            }


            if (bcidString != "")
            {
                // found compass brightcove video here video from Compass based on brightcv id
                Video v = getCompassVideoByBrightcoveID(bcidString);

                if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {

                    string cv_iframe_fmt = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframe.aspx?bid=${2} \"></iframe></div></div>";
                    string cv_iframe_font = @"<div class='wrapper'><div class='full-video'><iframe width=""100%"" border=""0"" src=""/video_iframe.aspx?vid={0} ""></iframe></div></div>".Plug(v.id.ToString());
                    string akamaiPlayerHtmlPlace = @"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>";
                    string cv_placechosen = akamaiPlayerHtmlPlace;
                    if (type == "base")
                    {
                        cv_placechosen = cv_iframe_font;
                    }

                    newstory = tagRegex2.Replace(story, mm => mm.Groups[2].Value == bcidString ? cv_placechosen : BrightCoveIframeOrNotFound(mm.Groups[2].Value));
                    vs.AkamaiVideoExists = true;
                    vs.VideoToPlay = v;

                }

                else
                {
                    string finalrejcection = "<!-- Video not found in Compass Brightcoveid:" + bcidString.ToString() + " -->".Plug(bcidString);
                    newstory = tagRegex2.Replace(story, finalrejcection);
                    vs.AkamaiVideoExists = false;
                }

            }
            else
            {
                matchString = "<!-- brightcove not found 3 -->";
                newstory = story + matchString;
                vs.AkamaiVideoExists = false;
            }
            vs.VideoHTMLString = newstory;
            return vs;
        }

        /// <summary>
        /// Replacement for a bcplayer match whose id differs from the main one: an iframe to that
        /// video by its own id, or a not-found comment naming the id.
        /// </summary>
        private static string BrightCoveIframeOrNotFound(string bcidString)
        {
            Video v = getCompassVideoByBrightcoveID(bcidString);
            if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
            {
                return @"<div class='wrapper'><div class='full-video'><iframe width=""100%"" border=""0"" src=""/video_iframe.aspx?vid={0} ""></iframe></div></div>".Plug(v.id.ToString());
            }
            return "<!-- Video not found in Compass Brightcoveid:" + bcidString + " -->";
        }

        /// <summary>
        /// For akamaiplayer matches with another id: an iframe when the video is playable,
        /// otherwise the original shortcode text unchanged.
        /// </summary>
        private static string AkamaiIframeOrShortcode(System.Text.RegularExpressions.Match m2)
        {
            Video v = getCompassVideo(m2.Groups[2].Value.ToInt(0));
            if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
            {
                return @"<div class='wrapper'><div class='full-video'><iframe width=""100%"" border=""0"" src=""/video_iframe.aspx?vid={0} ""></iframe></div></div>".Plug(v.id.ToString());
            }
            return m2.Value;
        }
        /// <summary>
        /// Turns caption shortcodes that wrap an img into figure markup with a lazy image and a
        /// plain-text caption. Five patterns are tried in a fixed order, and only the first that
        /// matches anywhere in the story is applied.
        /// </summary>
        public static string ReplaceCaptionShortcode(string story)
        {
            // All newlines are removed and one is put after each "[/caption]", so every caption
            // ends its own line. Without Singleline the greedy (.*) groups cannot cross a line
            // end, which keeps each match inside one caption.
            string fixedstory = story.Replace(Environment.NewLine, "").Replace("[/caption]", "[/caption]" + Environment.NewLine);

            string caption_image_html = "<!-- replace caption shortcode -->";
            string pat1 = @"\[caption (.*)\]<img(.*)>(.*)\[\/caption]";
            string imgpattern = @"\(.*) src=\""(.*)\"" title=\""(.*)\"" (.*)";
            // For [caption id="x"]<img class="a" src="/files/p.jpg" title="T" width="1"
            // />Text[/caption], group 3 is /files/p.jpg and group 6 is Text.
            string pattern2 = @"\[caption (.*)\]<img (.*) src=""(.*)"" title=""(.*)"" (.*) \/>(.*)\[\/caption]";
            string pattern3 = @"\[caption (.*)\](.*)<img (.*) src=""(.*)"" title=""(.*)"" (.*) \/>(.*)\[\/caption]";
            // pattern4 takes its caption from the title attribute (group 4), not from text after
            // the image.
            string pattern4 = @"\[caption (.*)\]<img(.*) src=""(.*)"" title=""(.*)"" width=""(.*)"" height=""(.*)"">(.*)\[\/caption]";
            string pattern5 = @"\[caption (.*)\](.*)<img (.*) src=""(.*)"" alt=""(.*)"" (.*) \/>(.*)\[\/caption]";
            System.Text.RegularExpressions.RegexOptions RegexOptions = System.Text.RegularExpressions.RegexOptions.Multiline;
            System.Text.RegularExpressions.Regex tagRegex = new System.Text.RegularExpressions.Regex(pat1, RegexOptions);
            System.Text.RegularExpressions.Regex tagRegex2 = new System.Text.RegularExpressions.Regex(pattern2, RegexOptions);
            System.Text.RegularExpressions.Regex tagRegex3 = new System.Text.RegularExpressions.Regex(pattern3, RegexOptions);
            System.Text.RegularExpressions.Regex tagRegex4 = new System.Text.RegularExpressions.Regex(pattern4, RegexOptions);
            System.Text.RegularExpressions.Regex tagRegex5 = new System.Text.RegularExpressions.Regex(pattern5, RegexOptions);
            System.Text.RegularExpressions.MatchCollection m0 = tagRegex.Matches(fixedstory);
            System.Text.RegularExpressions.MatchCollection m1 = tagRegex2.Matches(fixedstory);
            System.Text.RegularExpressions.MatchCollection m2 = tagRegex3.Matches(fixedstory);
            System.Text.RegularExpressions.MatchCollection m3 = tagRegex4.Matches(fixedstory);
            System.Text.RegularExpressions.MatchCollection m4 = tagRegex5.Matches(fixedstory);
            string matchString = "";
            string matchString1 = "";
            string matchString2 = "";
            string matchString3 = "";
            string matchString4 = "";
            string matchString5 = "";
            string matchString6 = "";
            string matchString7 = "";
            // {0} is the image URL with quotes removed and {1} the caption with HTML removed.
            // newcaptionsnosrc takes a whole img tag instead, for the last pattern.
            string newcaptionsformat = " <figure class=\"story-image no-margin-top no-margin-bottom\">\r\n                                    <div style=\"text-align: center;\"><img src=\"\" class='lazy' data-src=\"{0}\" /></div> \r\n                                    <figcaption>{1}</figcaption>\r\n                                 </figure><!-- WPCaptionSortcodeReplacement -->";
            string newcaptionsnosrc = " <figure class=\"story-image no-margin-top no-margin-bottom\">\r\n                                    <div style=\"text-align: center;\">{0}</div> \r\n                                    <figcaption>{1}</figcaption>\r\n                                 </figure><!-- WPCaptionSortcodeReplacement -->";// use when image url is already inserted

            bool aCaptionCaught = false;
            if (m1.Count > 0)
            {
                foreach (System.Text.RegularExpressions.Match m in tagRegex2.Matches(fixedstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        matchString1 = m.Groups[1].Value;
                        matchString2 = m.Groups[2].Value;
                        matchString3 = m.Groups[3].Value;
                        matchString4 = m.Groups[4].Value;
                        matchString5 = m.Groups[5].Value;
                        matchString6 = m.Groups[6].Value;
                        matchString7 = m.Groups[7].Value;
                        int ks = m.Length;
                        int l = m.Index;
                        string replacement = newcaptionsformat.Plug(matchString3.Replace("\"", ""), matchString6.RemoveHtml());
                        // String.Replace swaps every identical copy of the matched text, so
                        // duplicate captions are all converted at once.
                        fixedstory = fixedstory.Replace(matchString, replacement);
                        aCaptionCaught = true;

                    }
                    else
                    {
                        fixedstory += "<!-- caption not found-->";
                    }
                }
            }

            if (!aCaptionCaught && m2.Count > 0)
            {
                foreach (System.Text.RegularExpressions.Match m in tagRegex3.Matches(fixedstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        matchString1 = m.Groups[1].Value;
                        matchString2 = m.Groups[2].Value;
                        matchString3 = m.Groups[3].Value;
                        matchString4 = m.Groups[4].Value;
                        matchString5 = m.Groups[5].Value;
                        matchString6 = m.Groups[6].Value;
                        matchString7 = m.Groups[7].Value;
                        int ks = m.Length;
                        int l = m.Index;
                        string replacement = newcaptionsformat.Plug(matchString4.Replace("\"", ""), matchString7.RemoveHtml());
                        fixedstory = fixedstory.Replace(matchString, replacement);
                        aCaptionCaught = true;
                    }
                    else
                    {
                        fixedstory += "<!-- caption not found-->";
                    }
                }
            }


            if (!aCaptionCaught && m3.Count > 0)
            {
                foreach (System.Text.RegularExpressions.Match m in tagRegex4.Matches(fixedstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        matchString1 = m.Groups[1].Value;
                        matchString2 = m.Groups[2].Value;
                        matchString3 = m.Groups[3].Value;
                        matchString4 = m.Groups[4].Value;
                        matchString5 = m.Groups[5].Value;
                        matchString6 = m.Groups[6].Value;
                        matchString7 = m.Groups[7].Value;
                        int ks = m.Length;
                        int l = m.Index;
                        string replacement = newcaptionsformat.Plug(matchString3.Replace("\"", ""), matchString4.RemoveHtml());
                        fixedstory = fixedstory.Replace(matchString, replacement);
                        aCaptionCaught = true;
                    }
                    else
                    {
                        fixedstory += "<!-- caption not found-->";
                    }
                }
            }

            if (!aCaptionCaught && m4.Count > 0)
            {
                foreach (System.Text.RegularExpressions.Match m in tagRegex5.Matches(fixedstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        matchString1 = m.Groups[1].Value;
                        matchString2 = m.Groups[2].Value;
                        matchString3 = m.Groups[3].Value;
                        matchString4 = m.Groups[4].Value;
                        matchString5 = m.Groups[5].Value;
                        matchString6 = m.Groups[6].Value;
                        matchString7 = m.Groups[7].Value;
                        int ks = m.Length;
                        int l = m.Index;
                        string replacement = newcaptionsformat.Plug(matchString4.Replace("\"", ""), matchString7.RemoveHtml());
                        fixedstory = fixedstory.Replace(matchString, replacement);
                        aCaptionCaught = true;
                    }
                    else
                    {
                        fixedstory += "<!-- caption not found-->";
                    }
                }
            }

            // The loosest pattern runs last. Its img attributes are rebuilt into a new img tag,
            // and its group 3 text becomes the caption.
            if (!aCaptionCaught && m0.Count > 0)
            {
                foreach (System.Text.RegularExpressions.Match m in tagRegex.Matches(fixedstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        matchString1 = m.Groups[1].Value;
                        matchString2 = m.Groups[2].Value;
                        matchString3 = m.Groups[3].Value;
                        matchString4 = m.Groups[4].Value;
                        matchString5 = m.Groups[5].Value;
                        matchString6 = m.Groups[6].Value;
                        matchString7 = m.Groups[7].Value;
                        int ks = m.Length;
                        int l = m.Index;
                        string imgtage = "<img " + matchString2 + " />";//ADD IN SPACES AROUND
                        string replacement = newcaptionsnosrc.Plug(imgtage, matchString3.RemoveHtml());
                        fixedstory = fixedstory.Replace(matchString, replacement);
                        aCaptionCaught = true;
                    }
                    else
                    {
                        fixedstory += "<!-- caption not found-->";
                    }
                }
            }

            return fixedstory;
        }

        /// <summary>
        /// Rewrites img tags that have src followed by alt into lazy images, with src empty and
        /// both data-src and alt set to the old src with quotes removed. Only tags on one line,
        /// with spaces around the attributes and a closing " /&gt;", match.
        /// </summary>
        public static string ReplaceImageToLazyLoad(string story)
        {
            string imgpattern = @"\<img (.*) src=""(.*)"" alt=""(.*)"" (.*) \/>";
            string fixedstory = story;
            System.Text.RegularExpressions.RegexOptions RegexOptions = System.Text.RegularExpressions.RegexOptions.Multiline;
            System.Text.RegularExpressions.Regex tagRegex = new System.Text.RegularExpressions.Regex(imgpattern, RegexOptions);


            System.Text.RegularExpressions.MatchCollection m0 = tagRegex.Matches(fixedstory);
            string matchString = "";
            string matchString1 = "";
            string matchString2 = "";
            string matchString3 = "";
            string matchString4 = "";
            string matchString5 = "";
            string matchString6 = "";
            string matchString7 = "";
            string newcaptionsformat = "<img src=\"\" class='lazy' data-src=\"{0}\" alt=\"{0}\" /><!-- ImageLazyLoadReplaced -->";
            bool aCaptionCaught = false;
            if (m0.Count > 0)
            {
                foreach (System.Text.RegularExpressions.Match m in tagRegex.Matches(fixedstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        matchString1 = m.Groups[1].Value;
                        matchString2 = m.Groups[2].Value;
                        matchString3 = m.Groups[3].Value;
                        matchString4 = m.Groups[4].Value;
                        matchString5 = m.Groups[5].Value;
                        matchString6 = m.Groups[6].Value;
                        matchString7 = m.Groups[7].Value;
                        int ks = m.Length;
                        int l = m.Index;

                        string replacement = newcaptionsformat.Plug(matchString2.Replace("\"", ""), matchString3.RemoveHtml());
                        fixedstory = fixedstory.Replace(matchString, replacement);
                        aCaptionCaught = true;
                    }
                    else
                    {
                        fixedstory += "<!-- caption not found-->";
                    }
                }
            }
            return fixedstory;
        }

        /// <summary>
        /// Removes inline-post tags, opening and closing, in any case, and keeps the text between
        /// them: "[inline-post id=5]text[/inline-post]" becomes "text".
        /// </summary>
        public static string ReplaceInlinepostShortcode(string story)
        {
            string pagecontent = "";
            pagecontent = System.Text.RegularExpressions.Regex.Replace(story, @"(\[/?inline-post(.*?)/?\])", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return (pagecontent);
        }

        /// <summary>
        /// Removes sv-polls tags the same way, in any case, keeping any text between them.
        /// </summary>
        public static string ReplaceSCPollShortcode(string story)
        {
            string pagecontent = "";
            pagecontent = System.Text.RegularExpressions.Regex.Replace(story, @"(\[/?sv-polls(.*?)/?\])", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            return (pagecontent);
        }

        /// <summary>
        /// Removes polldaddy tags the same way, in any case, keeping any text between them.
        /// </summary>
        public static string ReplacePollDaddyShortcode(string story)
        {
            string pagecontent = "";
            pagecontent = System.Text.RegularExpressions.Regex.Replace(story, @"(\[/?polldaddy(.*?)/?\])", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            return (pagecontent);
        }

        /// <summary>
        /// Order matters: empty paragraphs first become comments, then doubled tags collapse, so
        /// "&lt;p&gt;&lt;p class='x'&gt;" becomes "&lt;p class='x'&gt;" through the
        /// "&lt;p&gt;&lt;p" rule.
        /// </summary>
        public static string RemoveemptyPTags(string story)
        {
            string pagecontent = "";
            pagecontent = story.Replace("<p>&nbsp;</p>", "<!-- empty ptag &nbsp; -->");
            pagecontent = pagecontent.Replace("<p></p>", "<!-- empty ptag -->");
            pagecontent = pagecontent.Replace("<p><p>", "<p>");
            pagecontent = pagecontent.Replace("<p><p", "<p");
            pagecontent = pagecontent.Replace("</p></p>", "</p>");
            pagecontent = pagecontent.Replace("<p><!--begin paragraph--></p>", "");
            pagecontent = pagecontent.Replace("<p>    </p>", "");
            pagecontent = pagecontent.Replace("<p><!--end paragraph--></p>", "");

            return (pagecontent);
        }

        /// <summary>
        /// Drops a caption shortcode in the first 500 characters, up to and including its
        /// "[/caption]". IndexOf returns -1 when the story has no "[caption", which also passes
        /// the "&lt; 500" test; the check on both indexes then keeps the story unchanged.
        /// </summary>
        public static string RemoveCaptionedImageEmbeddedAtTop(string story)
        {
            string fixedstory = story;
            if (story.IndexOf("[caption") < 500)
            {
                int s1_index_caption_start = story.IndexOf("[caption ");
                int s1_index_caption_end = story.IndexOf("[/caption]");
                // For a caption starting at 20 whose "[/caption]" starts at 200, 200 - 20 + 10 =
                // 190 characters are removed, index 20 through 209.
                if (s1_index_caption_start >= 0 && s1_index_caption_end > s1_index_caption_start)
                    fixedstory = story.Remove(s1_index_caption_start, s1_index_caption_end - s1_index_caption_start + "[/caption]".Length);
            }

            return fixedstory;
        }

        /// <summary>
        /// Removes the first img tag when "&lt;img" starts within the first five characters; for
        /// "&lt;p&gt;&lt;img src='a'/&gt;" the index is 3, so the tag goes and "&lt;p&gt;" stays.
        /// Replace is given a count of 1, so only one tag is removed.
        /// </summary>
        public static string RemoveImageEmbeddedAtTop(string story)
        {
            string fixedstory = story;
            if (story.IndexOf("<img") < 5)
            {

                System.Text.RegularExpressions.Regex imgPattern = new System.Text.RegularExpressions.Regex(@"(\</?img(.*?)/?\>)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                fixedstory = imgPattern.Replace(story, "", 1);
            }

            return fixedstory;
        }

        public void HideVideoParts()
        {

        }


        /// <summary>
        /// buyNowClass is set only when related products exist, and heroPhotoOverlayClass only when
        /// the visible hero photo has add_overlay 1.
        /// </summary>
        public string buyNowClass = "";
        public string heroPhotoOverlayClass = "";

        /// <summary>
        /// Finds the video ad tag URL by trying, in order, the article id, the sub content type
        /// listing id, the content type listing id, the magazine or portal homepage id and the
        /// website id; the first set value wins. It configures the given player only for a video
        /// with an id above 0, and never hides the player.
        /// </summary>
        public void ShowVideoParts(Video v, VideoPlayer vp, string AkamaiBeacon, VideoPlayerJSControl _VideoPlayerJSControl, bool Autoplay, bool Bypassads)
        {
            extraContentCSS = "";
            Elsavel.Helper h = new Elsavel.Helper();
            string AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));
            if (!AdTagUrl.IsSet()) AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
            if (!AdTagUrl.IsSet()) AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
            if (!AdTagUrl.IsSet() && website.website_type.ToLowerInvariant() == "magazine") AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
            else if (!AdTagUrl.IsSet() && website.website_type.ToLowerInvariant() == "portal") AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
            if (!AdTagUrl.IsSet()) AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));

            {
                if (v != null)
                {
                    if (v.id > 0)
                    {
                        _VideoPlayerJSControl.videoPlayer = vp;
                        _VideoPlayerJSControl.videoToPlay = v;
                        _VideoPlayerJSControl.mediaAnalyticsBeacon = AkamaiBeacon;
                        _VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.RandomSelected;
                        _VideoPlayerJSControl.videoAds = AdTagUrl;
                        _VideoPlayerJSControl.Visible = true;
                        _VideoPlayerJSControl.Autoplay = Autoplay;
                        _VideoPlayerJSControl.Bypassads = Bypassads;
                        Master.HasPlayer = true;
                    }
                }
            }
        }

        /// <summary>
        /// Player setup for the article's own related video. It uses the same ad tag search as
        /// ShowVideoParts, with AkamaiPlayerIdValue.StoryRelated, and also hides the hero photo and
        /// shows VideoPlayerDiv. A null video or id 0 only sets the " video-not-found" class.
        /// </summary>
        protected void SetupVideoArticle(Video v)
        {
            if (v == null || v.id == 0)
            {
                extraContentCSS = " video-not-found";
            }
            else
            {
                extraContentCSS = "";
                Elsavel.Helper h = new Elsavel.Helper();
                string AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                if (!AdTagUrl.IsSet()) AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                if (!AdTagUrl.IsSet()) AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                if (!AdTagUrl.IsSet() && website.website_type.ToLowerInvariant() == "magazine") AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                else if (!AdTagUrl.IsSet() && website.website_type.ToLowerInvariant() == "portal") AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                if (!AdTagUrl.IsSet()) AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                string jsonpath = this.Page.AppRelativeVirtualPath;
                hero_photo.Visible = false;
                VideoPlayerDiv.Visible = true;
                VideoPlayerJSControl1.videoPlayer = website.vod_video_player;
                VideoPlayerJSControl1.videoToPlay = v;
                VideoPlayerJSControl1.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                VideoPlayerJSControl1.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.StoryRelated;
                VideoPlayerJSControl1.videoAds = AdTagUrl;
                VideoPlayerJSControl1.Visible = true;
                Master.HasPlayer = true;
            }
        }


        /// <summary>
        /// Same as SetupVideoArticle, but the hero photo and VideoPlayerDiv are left as they are.
        /// </summary>
        public void SetupVideoArticleShortcode(Video v)
        {
            if (v == null || v.id == 0)
            {
                extraContentCSS = " video-not-found";
            }
            else
            {
                extraContentCSS = "";
                Elsavel.Helper h = new Elsavel.Helper();
                string AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                if (!AdTagUrl.IsSet()) AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                if (!AdTagUrl.IsSet()) AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                if (!AdTagUrl.IsSet() && website.website_type.ToLowerInvariant() == "magazine") AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                else if (!AdTagUrl.IsSet() && website.website_type.ToLowerInvariant() == "portal") AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                if (!AdTagUrl.IsSet()) AdTagUrl = h.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));

                VideoPlayerJSControl1.videoPlayer = website.vod_video_player;
                VideoPlayerJSControl1.videoToPlay = v;
                VideoPlayerJSControl1.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                VideoPlayerJSControl1.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.StoryRelated;
                VideoPlayerJSControl1.videoAds = AdTagUrl;
                VideoPlayerJSControl1.Visible = true;
                Master.HasPlayer = true;
            }
        }

        /// <summary>
        /// Returns the index of the given occurrence of match, or -1 when there are fewer. The
        /// search begins at index 1, so a match at 0 is not counted. For
        /// "&lt;p&gt;a&lt;/p&gt;&lt;p&gt;b&lt;/p&gt;" and occurrence 2, the first find is at 4, the
        /// next search from 5 finds 12, and 12 is returned.
        /// </summary>
        protected static int IndexOfOccurence(String s, string match, int occurence)
        {
            int i = 1;
            int index = 0;

            while (i <= occurence && (index = s.IndexOf(match, index + 1)) != -1)
            {

                if (i == occurence)

                    return index;

                i++;
            }

            return -1;

        }// end of indexOfOccurence
    }//end class
}
