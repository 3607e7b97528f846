/*
 * Declares the per-request state and server-control references for a page that shows a single
 * editorial article, and it derives from BasePage. The members fall into groups: article and
 * website data, sponsor details, listing and gallery paging counters, link and CSS strings, promo
 * and video settings, and control references for several alternate layouts (magazine, microsite,
 * portal, premium). ASP.NET builds a new page object for each request, so instance members start
 * at their defaults (zero, null, false) every time. The one static list is shared across requests
 * instead.
 */
using SyroVia.Controls;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class Editorial_Single : BasePage
    {
        /// <summary>
        /// articleId and thiswebsiteId are protected ints, so a read before assignment sees 0
        /// rather than failing.
        /// </summary>
        protected int articleId { get; set; }
        protected int thiswebsiteId { get; set; }
        /// <summary>
        /// The .aspx markup can reach public and protected members, such as articleItem, through
        /// inline or binding expressions, because the page class generated from the markup derives
        /// from this one.
        /// </summary>
        public Articles articleItem { get; set; }
        /// <summary>
        /// THE_website is a public field, while _website further down is a separate property of the
        /// same type. They are separate storage, so setting one leaves the other unchanged.
        /// </summary>
        public Website THE_website;
        public string ListingTitle { get; set; }
        public string extraContentCSS { get; set; }
        public string storyReplaced { get; set; }
        public string articleContentType { get; set; }
        public string act_listingPage_url { get; set; }
        public string articleSubContentType { get; set; }
        public string moreLink { get; set; }
        public string newslettersignupurl { get; set; }
        public Sponsor sponsor { get; set; }
        public string websiteUrl { get; set; }
        public string VideoCss { get; set; }
        public string articleCSS { get; set; }
        public string articleCss2 { get; set; }
        public string articleCss3 { get; set; }
        public string artcileCss4 { get; set; }
        public string articleCssSponor { get; set; }
        /// <summary>
        /// isSponsored is an int, not a bool, so it starts at 0 and can hold any integer value.
        /// </summary>
        public int isSponsored { get; set; }
        public string websiteName { get; set; }
        public Website _website { get; set; }
        public bool autolink { get; set; }
        public Photo GalleryStoryPhoto { get; set; }
        protected ListingPage ArticleListingPageForPortalAds { get; set; }

        /// <summary>
        /// listingID and the paging counters below (start, take, page, photoID, cnt, totalcnt) are
        /// plain fields, and each one is 0 at the start of a request.
        /// </summary>
        protected int listingID;
        protected int start, take;
        protected int page;
        protected int photoID;
        protected int cnt, totalcnt;

        public string prevLink;
        public string nextLink;
        public string dash;
        public string post_date_String;

        public string sponsorLogo;
        public string sponsorName;
        public string sponsorUrl;
        public string sponsoredByText;

        public string hostUrl;
        public string buyNow;

        protected MagazineHomePage magazineHomePage;
        protected PortalHomePage portalHomePage;
        public string ListingpageDisplayName;
        public string moreRecommendedArticles;
        public string moreVideosLink;
        public string moreTrendingLink;
        public string ListingpageTitle;
        public string ListingpageLink;
        public string GetMagazineHeadline;
        public string recipePrintButton;
        public int articleContentTypeListingID;
        public int articleSubContentTypeListingID;

        public string articleWebsiteName;
        public bool isGalleryFullpage;
        public bool showGalleryHeadlineStory;

        /// <summary>
        /// is_External_canonical is a private auto-property, so only code inside this class can
        /// read or set it, including code in other parts of the partial class.
        /// </summary>
        private int is_External_canonical { get; set; }
        public string main_article_sub_title;
        public string main_article_story;
        public string gallery_number;
        public string gallery_h1;
        public string gallery_prev_html;
        public string gallery_next_html;
        public Promo EditorialMagSubscribePromo { get; set; }
        public string listingPageSectValue { get; set; }
        public int LatestListingID { get; set; }
        public string LatestListingName { get; set; }
        public string LatestListingURL { get; set; }

        /// <summary>
        /// Because _gsList is static, one list is shared by every instance and every concurrent
        /// request in the application domain. It keeps its value between requests until the domain
        /// restarts, and replacing or changing it during one request is visible to all others.
        /// </summary>
        public static List<GroupSetting> _gsList;
        protected string referralURL;

        public string yearly_subscription { get; set; }
        public string PromoStory;
        /// <summary>
        /// articleIsPremium and articleIsFree are independent flags, and both default to false.
        /// </summary>
        public bool articleIsPremium { get; set; }
        public bool articleIsFree { get; set; }
        public string benefitsPageURL;
        /// <summary>
        /// videoplaylist is null until assigned, so enumerating it before then throws a
        /// NullReferenceException.
        /// </summary>
        public List<Video> videoplaylist { get; set; }
        public string showArticleListLeft;
        public string recommendInStory;
        public string videoIframeImageURL;
        public string videoIframeURL;
        public string magzineSalesImageURL { get; set; }
        public string magzineSalesTargetURL { get; set; }
        public string subscribeMagImage { get; set; }
        public string subscribeLink { get; set; }
        public string videoMPfilepath { get; set; }


        /// <summary>
        /// ampgroupsetting has the same type as the elements of the static list above, but it is an
        /// instance field, so its value lasts for one request only.
        /// </summary>
        public GroupSetting ampgroupsetting;

        /// <summary>
        /// ASP.NET wires each control field from here to the end to the server control in the
        /// markup whose ID matches the field name. If a field is renamed without changing the
        /// markup ID, it stays null at runtime.
        /// </summary>
        protected AdControl AdControl1;
        protected AdControl leaderboard;
        protected AdControl rectangle1;
        protected AdControl rectangle2;
        protected AdControl rectangle4;
        protected VideoPlayerTop VideoPlayerTop;
        protected AudioPlayerTop AudioPlayerTop;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected HtmlGenericControl magazine_content;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected HtmlGenericControl main_article;
        protected HtmlGenericControl sponsor_left;
        protected HtmlGenericControl article_list_left;
        protected HtmlGenericControl magPromoRightRail;
        protected HtmlGenericControl GalleryStoryLead;
        protected Literal BylineandPostedDate;
        /// <summary>
        /// gPage and pCount are hidden form inputs. Their Value is rendered into the page and comes
        /// back from the browser on postback, so it carries whatever the posted form held.
        /// </summary>
        protected HtmlInputHidden gPage;
        protected HtmlInputHidden pCount;
        protected HtmlGenericControl hero_photo;
        protected Literal BylineandPostedDate2;
        protected HtmlGenericControl VideoPlayerDivIframe;
        protected HtmlGenericControl VideoPlayerDiv;
        protected HtmlGenericControl podcastplayer;
        protected ProductBuyNowControl ProductBuyNowController;
        protected Literal Message;
        protected HtmlGenericControl recommendedArticlesSection;
        protected ArticleListingRecommendedControl ArticleListingControlRecommended;
        protected TrendingVideos RecentVideosControl;
        protected HtmlGenericControl trendingArticlesSection;
        protected ArticleListingControl ArticleListingControlTrending;
        protected HtmlGenericControl moreSectionArticles;
        protected Literal SectionTitle;
        protected ArticleListingControl ArticleListingControlSection;
        protected HtmlGenericControl micrositepromo_content;
        protected SubMenuBreadcrumb SubMenuBreadcrumb1;
        protected TertiaryMenuControl TertiaryMenuControl1;
        protected Literal BylineandPostedDateMicrosite;
        protected HtmlGenericControl HeroImageDivMicrosite;
        protected HtmlGenericControl figcaption;
        protected HtmlGenericControl VideoPlayerDivMicrositeIframe;
        protected HtmlGenericControl VideoPlayerDivMicrosite;
        protected ArticleListingControl ArticleListingControlMicrositePromo;
        protected HtmlGenericControl portalcontent;
        protected HtmlGenericControl HeroImageDivPortal;
        protected Literal BylineandPostedDatePortal;
        protected HtmlGenericControl VideoPlayerDivPortal;
        protected HtmlGenericControl mag_premium_content_container;
        protected SubMenuBreadcrumb SubMenuBreadcrumbPremium;
        protected TertiaryMenuControl TertiaryMenuControlPremium;
        protected HtmlGenericControl Figure1;
        protected Literal BylineandPostedDatePremium;
        /// <summary>
        /// Hidden1 and Hidden2 are also hidden inputs, so their Value round-trips through the
        /// browser in the same way as gPage and pCount.
        /// </summary>
        protected HtmlInputHidden Hidden1;
        protected HtmlInputHidden Hidden2;
        protected HtmlGenericControl Figure2;
        protected HtmlGenericControl mp_video_container_iframe;
        protected HtmlGenericControl mp_video_container;
        protected HtmlGenericControl mp_audio_article;
        protected Literal BylineandPostedDatePremium2;
        protected ProductBuyNowControl ProductBuyNowControl1;
        protected HtmlGenericControl mag_premium_latest_from;
        protected HtmlGenericControl sidebaradunit;
        protected HtmlGenericControl sponsorcontainer;
        protected HtmlGenericControl gopremium;
        protected ArticleListingControl RecommendedArticlesPortal;
        protected TrendingVideos TrendingVideos;
        protected HtmlGenericControl mid_ad;
        protected TrendingArticlesByGenre TrendingArticlesByGenre;
        protected HtmlGenericControl getmagazineSection;
        protected PortalMagazineSubscribe SubscribeMagazineControl;
        protected HtmlGenericControl videowrapper;
        protected HtmlGenericControl videoPlayerControlDiv;
        /// <summary>
        /// VideoPlayerJSControl1 follows the same ID-matching rule as the other control fields, so
        /// its markup ID must stay identical to this name.
        /// </summary>
        protected VideoPlayerJSControl VideoPlayerJSControl1;
    }
}
