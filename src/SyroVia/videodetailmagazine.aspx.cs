/*
 * Renders the detail page for one video on magazine and portal sites. On the first request it
 * reads the video id and an optional listing id from the route or query string, then loads the
 * video, its listing page and any magazine sales promo, and rejects content that does not belong
 * to the current site. For a found video it fills the master page's meta tags and picks the header
 * and top ads. It then chooses a video ad tag through a chain of fallbacks, builds the player
 * iframe URL, and sets up menus, breadcrumbs and related or recommended video lists according to
 * the site type. Any exception inside the main block is logged and the request is transferred to
 * an error page.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Controls;
using SyroVia.Web;

namespace SyroVia
{
/// <summary>
/// Page state lives in fields and properties that OnLoad fills in one pass. Later steps read values
/// set by earlier ones, such as listingPage, salesListingPage, videoItem and the subgenre lists, so
/// reordering steps inside OnLoad changes the result.
/// </summary>
public class VideoDetailMagazine : BasePage
{
    /// <summary>
    /// Receives the header script ad picked from the ad tag list, together with either the video's
    /// script or the listing page's script.
    /// </summary>
    protected AdControl headerscript;
    protected MainNavigation MainNavigationControl;
    /// <summary>
    /// Configured from each ad tag whose type equals adpos_top, ignoring case.
    /// </summary>
    protected AdControl adpos_top;
    protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
    protected TertiaryMenuControl TertiaryMenuControl;
    /// <summary>
    /// Set only on magazine sites, to a placeholder div whose data-list-source points at the
    /// related-videos JSON endpoint.
    /// </summary>
    protected Literal FilterSelectHTMLMagazine;
    /// <summary>
    /// Shown together with panel_not_found_portal when the loaded video has cms_name "FAILED".
    /// </summary>
    protected Panel panel_not_found;
    /// <summary>
    /// Portal variants of the breadcrumb and tertiary menu. They are configured only when a portal
    /// site shows a video that belongs to another website. Other sites use SubMenuBreadcrumbControl
    /// and TertiaryMenuControl.
    /// </summary>
    protected SubMenuBreadcrumb SubMenuBreadcrumb1;
    protected TertiaryMenuControl TertiaryMenuControl1;
    /// <summary>
    /// Portal-only related list. The section is hidden when the cached query yields nothing, and
    /// the load-more element is hidden when there are 15 items or fewer.
    /// </summary>
    protected HtmlGenericControl relatedVideoSection2;
    protected VideoListingControlMagazine VideoListingControlMagazineRelated2;
    protected HtmlGenericControl relatedloadmore;
    /// <summary>
    /// Portal-only recommended list, filled from the portal homepage's recommended videos that
    /// share the current video's first genre.
    /// </summary>
    protected HtmlGenericControl recommendedVideoSection2;
    protected VideoListingControlMagazine VideoListingControlMagazineRecommended2;
    protected Panel panel_not_found_portal;

    /// <summary>
    /// Taken from the route value "id". When that yields 0, the "video-id" query string is used
    /// instead.
    /// </summary>
    protected int videoID
    {
        get;
        set;
    }
    /// <summary>
    /// A cms_name of "FAILED" on this item is what switches the page to the not-found panels
    /// instead of the full detail setup.
    /// </summary>
    public Video videoItem
    {
        get;
        set;
    }

    public Show showItem
    {
        get;
        set;
    }

    public string SubMenuName
    {
        get;
        set;
    }

    /// <summary>
    /// The first website returned for the video's own website id. On a portal site, a difference
    /// from the current website triggers the cross-site menu setup.
    /// </summary>
    public Website VideoWebsite
    {
        get;
        set;
    }

    public int pagerPageCount
    {
        get;
        set;
    }

    /// <summary>
    /// These two stay null unless a MagazineSales child listing is found and its promo is set.
    /// </summary>
    public string magzineSalesImageURL
    {
        get;
        set;
    }

    public string magzineSalesTargetURL
    {
        get;
        set;
    }

    /// <summary>
    /// Holds the first current-site subgenre topic's headline and URL. On non-portal sites with no
    /// topics, sgtName falls back to the headline of the first subgenre's related listing page.
    /// </summary>
    public string sgtName = "";
    public string sgtUrl = "";

    protected ListingPage _subgenretopicListingPage = new ListingPage();
    protected ListingPage _subgenreListingPage = new ListingPage();

    /// <summary>
    /// Turned on by the "show-google-discover-RSS" group setting; googleDiscoverRssURL is built
    /// only in that case.
    /// </summary>
    public bool showGoogleDiscoverRSS = false;
    public string googleDiscoverRssURL = "";

    /// <summary>
    /// When this is 0, listingPage stays the empty ListingPage created here. The only exception is
    /// the portal genre fallback, which can replace it.
    /// </summary>
    public int listingID;
    public ListingPage listingPage = new ListingPage();

    /// <summary>
    /// take is fixed at 12 in OnLoad. page comes from the query string with 1 passed as the ToInt
    /// fallback. Both feed the listing cache keys and the related JSON URL.
    /// </summary>
    public int take;
    public int page;

    /// <summary>
    /// videoIframeImageURL is the hero image or a fixed fallback image. videoIframeURL is the
    /// player page URL carrying the video id and the chosen video ad tag id.
    /// </summary>
    public string videoIframeImageURL;
    public string videoIframeURL;
    public string season_episode_html;
    public string seasonNumber;
    public string episodeNumber;
    public string videoStory;
    public string videoCategory;

    /// <summary>
    /// Starts as an empty ListingPage, so the promo check after the sales loop does not need a null
    /// test when no MagazineSales child exists.
    /// </summary>
    public ListingPage salesListingPage = new ListingPage();

    /// <summary>
    /// Does all setup only when the request is not a postback, including the call to base.OnLoad. A
    /// postback runs none of these steps.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        if (!IsPostBack)
        {
            base.OnLoad(e);

            Type t = Master.GetType();

            ((dynamic)Master).webSite = website;

            // The route value is tried first. Convert.ToInt32 returns 0 for a missing query
            // parameter, so a URL with neither value yields video id 0.
            videoID = this.Page.RouteData.Values["id"].ToInt();
            if (videoID == 0)
                videoID = Convert.ToInt32(Request.QueryString["video-id"]);

            // Uses the same order as the video id: the route value first, then the "listing-id"
            // query string.
            listingID = this.Page.RouteData.Values["listing-id"].ToInt();
            if (listingID == 0)
                listingID = Request.QueryString["listing-id"].ToInt();

            page = Request.QueryString["page"].ToInt(1);
            take = 12;

            // The response is marked publicly cacheable for cacheSeconds.
            // SetValidUntilExpires(true) keeps the output cache serving it until expiry, even if
            // the client sends cache-control headers.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
            Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            // Only magazine sites turn on the extra promos in the global magazine footer; the page
            // skips this when the footer control is not found.
            if (website.website_type.ToLowerInvariant() == "magazine")
            {
                SyroVia.Controls.FooterMagazineGlobal footerMagazineGlobal1 = (SyroVia.Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                if (footerMagazineGlobal1 != null)
                {
                    footerMagazineGlobal1.ShowOtherMagazines = true;
                    footerMagazineGlobal1.ShowSpecialInterestMagazines = true;
                    footerMagazineGlobal1.ShowMagIssuePromo = true;
                }
            }
            // Hides the net, mag and micro sticky footer literals. Each is looked up and
            // null-checked separately, so a missing one does not stop the others.
            var footer = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
            if (footer != null)
            {
                var stickyfooternet = (Literal)Extensions.FindControlInControl("stickyfooternet", footer);
                if (stickyfooternet != null)
                    stickyfooternet.Visible = false;
                stickyfooternet = (Literal)Extensions.FindControlInControl("stickyfootermag", footer);
                if (stickyfooternet != null)
                    stickyfooternet.Visible = false;
                stickyfooternet = (Literal)Extensions.FindControlInControl("stickyfootermicro", footer);
                if (stickyfooternet != null)
                    stickyfooternet.Visible = false;
            }

            // Everything from loading the video onward runs inside this block, so any exception
            // ends in the log-and-transfer handler at the bottom.
            try
            {
                VideoController videoController = new VideoController();

                // A not-found video is not null here. The code relies on its cms_name being
                // "FAILED", which the later branches test.
                videoItem = videoController.Get(videoID);

                // Videos in category 392217 are refused on every site type except magazinepremium.
                // The throw is caught below and leads to the error page. A video marked FAILED
                // skips this check.
                if (videoItem.cms_name != "FAILED" && videoItem.video_category == 392217 && website.website_type.ToLowerInvariant() != "magazinepremium")
                {
                    throw new Exception("Can not play premium video here.");
                }

                if (listingID > 0)
                {
                    // The key combines the base key, listing id, page and take. For example,
                    // listing 55 on page 2 gives cacheKey + "/magvideolisting/55/2/12".
                    string cacheKeyListingPage = cacheKey + "/magvideolisting/" + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString();
                    listingPage = GetListingPageFromCache(cacheKeyListingPage, listingID, page, take);
                }

                //get magazine sales popup
                if (listingPage != null && listingPage.listing_page_list != null)
                {
                    // Every child listing of type MagazineSales is loaded with listingPageTake
                    // rather than take. If several match, the last one loaded is the one kept.
                    foreach (ListingPage lp in listingPage.listing_page_list)
                    {
                        if (lp.listing_type == "MagazineSales")
                        {
                            string cacheKeySalesListingPage = cacheKey + "/listing/" + lp.id.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                            salesListingPage = GetListingPageFromCache(cacheKeySalesListingPage, lp.id, page, listingPageTake);
                        }
                    }
                }
                if (salesListingPage.promo != null)
                {
                    magzineSalesImageURL = salesListingPage.promo.image_url;
                    magzineSalesTargetURL = salesListingPage.promo.url_link_to_item;
                }

                // Non-portal sites require the listing page to belong to the current website.
                // Portal sites may show listings from other sites. With listing id 0 there is no
                // check.
                if (website.website_type.ToLowerInvariant() != "portal")
                {
                    if (listingID > 0 && listingPage.website != website.id)
                    {
                        throw new Exception("Website and listing page id mismatch, content is not correct for this site.");
                    }
                }

                //set the URL / meta tag    
                if (videoItem.cms_name != "FAILED")
                {
                    // Keywords are only overwritten when the video has them, so defaults already
                    // on metaTags survive otherwise.
                    if (videoItem.keywords.IsSet())
                        metaTags.Keywords = videoItem.keywords;

                    metaTags.Template = "/videodetailmagazine.aspx?video-id={0}".Plug(videoID);
                    // Combines the scheme, the site's own host and the request's path and query. A
                    // page reached under another host still gets a canonical URL on website.url.
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = videoItem.meta_description;
                    // Uses the SEO title when set, otherwise the headline. The teaser is blanked
                    // when it matches that title ignoring case, so the same text is not emitted
                    // twice.
                    metaTags.Title = videoItem.meta_page_title.IsSet() ? videoItem.meta_page_title : videoItem.display_name_headline;
                    metaTags.Teaser = videoItem.teaser.ToLowerInvariant() == metaTags.Title.ToLowerInvariant() ? "" : videoItem.teaser;
                    metaTags.StartPublishDate = videoItem.startpublishdate.ToString();
                    metaTags.ModifyDate = videoItem.modifydate.ToStringOrNull();
                    metaTags.ContentType = "Video";
                    metaTags.PhotoURL = videoItem.thumbnail_image_url;

                    // Only the first website returned for the video's website id is used. It
                    // becomes VideoWebsite for the portal cross-site check and the story id.
                    WebsiteController _websiteController = new WebsiteController();
                    Website[] collection = _websiteController.Get(videoItem.website);
                    VideoWebsite = collection[0];

                    //pass this to the meta tags, if null will not create these
                    string Display_Name_Headline = "";
                    string Brands = "";
                    int i = 0;
                    var genreList = videoItem.genre_list;

                    // Builds comma-separated genre names and ids in list order. The comma is added
                    // after every item except the last, because i is compared with Count after
                    // incrementing. Genres A (id 5) and B (id 9) give "A,B" and "5,9".
                    if (genreList != null)
                    {
                        foreach (var genre in genreList)
                        {
                            i++;
                            // The related listing page is stored on the first genre itself, which
                            // is the same object in videoItem.genre_list. The portal menu fallback
                            // and the related-video cache key later read it from there.
                            genreList[0].relatedListingPage = db.GetRelated(ListingPage.Category, genreList[0].id).ToListingPage();
                            Display_Name_Headline = Display_Name_Headline + genre.display_name_headline;
                            Brands = Brands + genre.id;
                            if (i < genreList.Count)
                            {
                                Display_Name_Headline = Display_Name_Headline + ",";
                                Brands = Brands + ",";
                            }
                        }
                    }
                    metaTags.Genre = Display_Name_Headline == "" ? null : Display_Name_Headline;

                    string subGenre = "";
                    string subGenreId = "";
                    i = 0;
                    List<SubGenre> subGenreList = new List<SubGenre>();
                    if (videoItem.subgenre_list != null && videoItem.subgenre_list.Count > 0)
                    {

                        // Subgenres are narrowed to the current websiteID before joining.
                        // Category, SubGenre meta, the JSON filter and the ad tag fallback
                        // therefore all see only this site's subgenres.
                        subGenreList = videoItem.subgenre_list.Where(sg => sg.website == websiteID).ToList();

                        if (subGenreList != null)
                        {
                            foreach (SubGenre genre in subGenreList)
                            {
                                i++;
                                // The list was already filtered by websiteID, so this test passes
                                // for each item and the comma count stays in step with the
                                // filtered Count.
                                if (genre.website == websiteID)
                                {
                                    subGenre += genre.display_name_headline;
                                    subGenreId = subGenreId + genre.id;
                                    if (i < subGenreList.Count)
                                    {
                                        subGenre = subGenre + ",";
                                        subGenreId = subGenreId + ",";
                                    }
                                }else{
                                    continue;
                                }
                            }
                        }
                    }
                    metaTags.SubGenre = subGenre == "" ? null : subGenre;


                    string subGenreTopic = "";
                    string subGenreTopicId = "";
                    i = 0;
                    List<SubGenreTopic> subGenreTopicList = new List<SubGenreTopic>();
                    if (videoItem.subgenretopic_list != null && videoItem.subgenretopic_list.Count > 0)
                    {

                        // Topics are filtered by websiteID the same way as subgenres, so the first
                        // item here is also the one that supplies sgtName, sgtUrl and the
                        // SubCategory meta tag.
                        subGenreTopicList = videoItem.subgenretopic_list.Where(sgt => sgt.website == websiteID).ToList();

                        if (subGenreTopicList != null)
                        {
                            foreach (var genre in subGenreTopicList)
                            {
                                //we want to get the sub genre text for the next page's filter highlighted text (example: videos) for the video detail
                                i++;
                                // Only the first filtered topic sets sgtName and sgtUrl, because i
                                // is 1 on the first pass only.
                                if (i == 1)
                                {
                                    sgtName = genre.display_name_headline;
                                    sgtUrl = genre.url;
                                }

                                if (genre.website == websiteID)
                                {
                                    subGenreTopic += genre.display_name_headline;
                                    subGenreTopicId = subGenreTopicId + genre.id;
                                    if (i < subGenreTopicList.Count)
                                    {
                                        subGenreTopic = subGenreTopic + ",";

                                        subGenreTopicId = subGenreTopicId + ",";
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }

                    metaTags.SubGenreTopic = subGenreTopic == "" ? null : subGenreTopic;

                    // Category and SubCategory use the first filtered subgenre and topic. They are
                    // set only when a name exists, leaving earlier metaTags values otherwise.
                    string category = subGenreList != null && subGenreList.Count > 0 ? subGenreList[0].display_name_headline : "";

                    if (category.IsSet())
                        metaTags.Category = category;

                    string subCategory = subGenreTopicList != null && subGenreTopicList.Count > 0 ? subGenreTopicList[0].display_name_headline : "";

                    if (subCategory.IsSet())
                        metaTags.SubCategory = subCategory;

                    // The setting key is matched ignoring case. Video structured data is emitted
                    // only when the value is "on", also ignoring case.
                    var videoFeature = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "video-structured-data".ToUpper());

                    if (videoFeature.IsSet() && videoFeature.Value.ToLower() == "on")
                    {
                        metaTags.DisplayVideoStrucuredData = true;

                        if (videoItem.duration_ != null && videoItem.duration_ != "")
                        {
                            TimeSpan span = TimeSpan.FromSeconds(1);
                            TimeSpan originalTimeSpanInSeconds = TimeSpan.FromSeconds(videoItem.duration_.ToDouble(0));
                            if (originalTimeSpanInSeconds >= span)
                            {
                                var video_url_length = "PT{0}H{1}M{2}S".Plug(originalTimeSpanInSeconds.Hours, originalTimeSpanInSeconds.Minutes, originalTimeSpanInSeconds.Seconds);
                                metaTags.VideoDuration = video_url_length;
                            }
                        }

                        //if video has video captioning enabled we want to set it in the strucutured video meta-data
                        if (videoItem.enable_closed_captioning_ == 1 && (videoItem.closed_captioning_url != null && videoItem.closed_captioning_url.Length > 0 && videoItem.closed_captioning_url.IndexOf(".vtt") > 0))
                        {
                            metaTags.ClosedCaptionURL = videoItem.closed_captioning_url;
                        }

                        // Falls back to the meta description when the CMS description is empty.
                        metaTags.VideoDescription = videoItem.cms_description.Length > 0 ? videoItem.cms_description : videoItem.meta_description;
                        metaTags.VideoName = videoItem.cms_name;
                        metaTags.VideoThumbnailURL = videoItem.thumbnail_image_url;
                        metaTags.VideoCreateDate = videoItem.createdate.ToString();
                    }

                    //page specific tags set after verifying that they exist.
                    ((dynamic)Master).SiteMetaTags = metaTags;    //header

                    //listing page is optional, if no listing page then grab the brand.
                    websiteID = ConfigurationManager.AppSettings["WebsiteId"].ToInt();
                    // Reloads the website named by the WebsiteId app setting, which also
                    // overwrites websiteID, and attaches its related magazine homepage. Every
                    // later lookup keyed on websiteID uses this configured value.
                    Website wc = db.GetCached(websiteID, DateTime.Now.AddSeconds(cacheSeconds)).ToWebsite();
                    MagazineHomePage mpRelatedHp = db.GetRelated(MagazineHomePage.Category, wc.id).ToMagazineHomePage();
                    wc.magazine_homepage = mpRelatedHp;

                    MagazineHomePage hp = new MagazineHomePage();

                    // hp and portalhp start as empty objects and are only loaded for the matching
                    // site type. Later code that reads them on the other site type sees those
                    // empty objects.
                    if (wc.website_type.ToLowerInvariant() == "magazine")
                    {
                        hp = GetMagazineHomePageFromCache(cacheKeyHomePage, wc.magazine_homepage.id, wc.id);
                    }

                    PortalHomePage portalhp = new PortalHomePage();
                    // Portal sites load their portal homepage through the same cacheKeyHomePage
                    // key and hide the fixed ad footer when it exists.
                    if (wc.website_type.ToLowerInvariant() == "portal")
                    {
                        wc.portal_homepage = db.GetRelated(PortalHomePage.Category, wc.id).ToPortalHomePage();
                        portalhp = GetPortalHomePageFromCache(cacheKeyHomePage, wc.portal_homepage.id, wc.id);
                        var fixedadfooter = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                        if (fixedadfooter != null)
                        {
                            var control = fixedadfooter.FindControl("fixedadfooter");
                            if (control != null)
                                control.Visible = false;
                        }
                    }

                    AdTagsDisplay headerAD = new AdTagsDisplay();

                    string javascript = "";

                    // The video's own script is the default script for the header ad. It is
                    // replaced by the listing page's script, or by an empty string, only when the
                    // video has no ad tags of its own.
                    if (videoItem.javascript != "")
                    {
                        javascript = videoItem.javascript;
                    }
                    else
                    {
                        javascript = "";
                    }


                    // Ad tags are chosen in this order: the video's own tags, then the listing
                    // page's tags, then the magazine or portal homepage's tags when the listing is
                    // missing or FAILED. After that come the portal homepage's tags for an empty
                    // portal list, and finally the site's global tags.
                    List<AdTagsDisplay> AdTags = videoController.GetRelatedAdTagsDisplay(videoID);
                    if (AdTags.Count == 0)
                    {
                        if (wc.website_type.ToLowerInvariant() == "magazine")
                        {
                            AdTags = (listingPage == null || listingPage.cms_name == "FAILED") ? hp.ad_tag_list : listingPage.ad_tag_list;
                            javascript = (listingPage == null || listingPage.cms_name == "FAILED") ? "" : listingPage.javascript;
                        }
                        if (wc.website_type.ToLowerInvariant() == "portal")
                        {
                            AdTags = (listingPage == null || listingPage.cms_name == "FAILED") ? portalhp.ad_tag_list : listingPage.ad_tag_list;
                            javascript = (listingPage == null || listingPage.cms_name == "FAILED") ? "" : listingPage.javascript;
                        }
                    }

                    // A null list from the previous step, or an empty list on a portal site, falls
                    // back to the portal homepage. If that is still empty, the global lookup below
                    // takes over.
                    if (AdTags == null || (AdTags.Count == 0 && wc.website_type.ToLowerInvariant() == "portal"))
                    {
                        AdTags = portalhp.ad_tag_list;
                    }

                    if (AdTags == null || AdTags.Count == 0)
                    {
                        //get the global ad tags
                        AdTags = db.GetRelated(AdTagsDisplay.Category, websiteID).ToAdTagsDisplays();
                    }

                    // The last tag whose type contains "headerscript" wins. Each adpos_top match
                    // configures adpos_top at once, so a later match sets it up again.
                    foreach (AdTagsDisplay a in AdTags)
                    {
                        if (a.ad_type.ToLowerInvariant().Contains("headerscript")) headerAD = a;

                        if (a.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(a, adpos_top);
                    }

                    // If no headerscript tag was found, headerAD is still the empty AdTagsDisplay
                    // created above, and its fields are passed as they are.
                    SetupHeaderAd(headerAD.adtagDFP, headerscript, headerAD.id, javascript, headerAD.ad_type);


                    //get the video ad url
                    Helper helper = new Helper();
                    // The video ad tag URL and id are always fetched together, so adTagId belongs
                    // to the same source as adTagUrl. The id is what reaches the player URL.
                    var adTagUrl = "";
                    int adTagId = 0;

                    // Sources are tried in order, each only while the URL is still unset. The
                    // order is: the video, the first subgenre topic and then its related listing,
                    // the first subgenre and its listing, the first genre and its listing, the
                    // current listing, the homepage, and finally the website id.
                    adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                    adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSeconds));

                    // Uses the filtered topic list, so only a topic of the current site can supply
                    // the ad tag.
                    if (!adTagUrl.IsSet() && (subGenreTopicList != null && subGenreTopicList.Count > 0))
                    {
                        adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, subGenreTopicList[0].id, DateTime.Now.AddSeconds(cacheSeconds));
                        adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, subGenreTopicList[0].id, DateTime.Now.AddSeconds(cacheSeconds));
                        if (!adTagUrl.IsSet())
                        {
                            //get the genre relatedlisitng page and get its ad tag video URL
                            var relatedlp1 = db.GetRelatedCached(ListingPage.Category, subGenreTopicList[0].id, DateTime.Now.AddSeconds(cacheSeconds)).ToListingPage();
                            if (relatedlp1 != null)
                            {
                                adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, relatedlp1.id, DateTime.Now.AddSeconds(cacheSeconds));
                                adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, relatedlp1.id, DateTime.Now.AddSeconds(cacheSeconds));
                            }
                        }
                    }

                    if (!adTagUrl.IsSet() && (subGenreList != null && subGenreList.Count > 0))
                    {
                        adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, subGenreList[0].id, DateTime.Now.AddSeconds(cacheSeconds));
                        adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, subGenreList[0].id, DateTime.Now.AddSeconds(cacheSeconds));
                        if (!adTagUrl.IsSet())
                        {
                            //get the genre relatedlisitng page and get its ad tag video URL
                            var relatedlp1 = db.GetRelatedCached(ListingPage.Category, subGenreList[0].id, DateTime.Now.AddSeconds(cacheSeconds)).ToListingPage();
                            if (relatedlp1 != null)
                            {
                                adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, relatedlp1.id, DateTime.Now.AddSeconds(cacheSeconds));
                                adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, relatedlp1.id, DateTime.Now.AddSeconds(cacheSeconds));
                            }
                        }
                    }

                    //get same on genre
                    if (!adTagUrl.IsSet() && (genreList != null && genreList.Count > 0))
                    {
                        adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, genreList[0].id, DateTime.Now.AddSeconds(cacheSeconds));
                        adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, genreList[0].id, DateTime.Now.AddSeconds(cacheSeconds));
                        if (!adTagUrl.IsSet())
                        {
                            //get the genre relatedlisitng page and get its ad tag video URL
                            var relatedlp1 = db.GetRelatedCached(ListingPage.Category, genreList[0].id, DateTime.Now.AddSeconds(cacheSeconds)).ToListingPage();
                            if (relatedlp1 != null)
                            {
                                adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, relatedlp1.id, DateTime.Now.AddSeconds(cacheSeconds));
                                adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, relatedlp1.id, DateTime.Now.AddSeconds(cacheSeconds));
                            }
                        }
                    }


                    //// on a related listing page, if there is no ad tag set we want to use the origianl url
                    if (!adTagUrl.IsSet() && (listingPage != null && listingPage.id > 0))
                    {
                        adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(cacheSeconds));
                        adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(cacheSeconds));
                    }


                    // The homepage step uses hp on magazine sites and portalhp on portal sites.
                    // Other site types go straight to the website-level lookup below.
                    if (!adTagUrl.IsSet())
                    {
                        //get the brand ad tag vide url
                        if (wc.website_type.ToLowerInvariant() == "magazine")
                        {
                            adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, hp.id, DateTime.Now.AddSeconds(cacheSeconds));
                            adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, hp.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                        if (wc.website_type.ToLowerInvariant() == "portal")
                        {
                            adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, portalhp.id, DateTime.Now.AddSeconds(cacheSeconds));
                            adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, portalhp.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                    }

                    if (!adTagUrl.IsSet())
                    {
                        adTagUrl = helper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                        adTagId = helper.getVideoAdTagID(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                    }


                    //2nd video player
                    string test = Page.AppRelativeVirtualPath;
                    ((dynamic)Master).HasPlayer = true;
                    // Falls back to a fixed background image when the video has no hero image.
                    videoIframeImageURL = (videoItem != null && videoItem.hero_image_url != null) ? videoItem.hero_image_url : "/img/BackgroundGradLoad.jpg"; ;
                    // For example, video 1234 with ad tag id 56 gives
                    // "/Video_iframeV9.aspx?vid=1234&autoplay=true&ad-tag-video-id=56". Portal
                    // sites also get "&websiteType=portal" appended.
                    videoIframeURL = "/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}".Plug(videoID.ToString(), adTagId);

                    if (wc.website_type.ToLowerInvariant() == "portal")
                    {
                        videoIframeURL += "&websiteType={0}".Plug(wc.website_type.ToLowerInvariant());
                    }

                    var lc = new ListingPageController();

                    // On portal sites, menus and breadcrumbs are set only when the video belongs
                    // to another website. A portal showing its own video leaves these controls as
                    // they are.
                    if (wc.website_type.ToLowerInvariant() == "portal")
                    {
                        if (wc.id != VideoWebsite.id)
                        {
                            //2018-12-26 (Portal Legacy Menu)
                            ((dynamic)Master).MainNavMenu = wc.main_menu;
                            ((dynamic)Master).FooterNavMenu = wc.footer_menu;
                            // The portal's social menu and homepage teaser are used, while the
                            // story id points at the video's own website.
                            MainNavigationControl.SocialMenu = wc.social_menu;
                            MainNavigationControl.StoryID_To_Use = VideoWebsite.id;
                            MainNavigationControl.subscribeText = portalhp.teaser;
                            MainNavigationControl.isHomePage = true;

                            // A usable listing page drives the main menu. Without one, the first
                            // genre's related listing page, stored on the genre earlier, replaces
                            // listingPage. If there are no genres, the video's own menu item is
                            // used.
                            if (listingPage != null && listingPage.cms_name != "FAILED")
                                SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                            else
                            {
                                // After this branch, listingPage may be null or a genre listing
                                // page. The breadcrumb and tertiary menu calls below receive
                                // whichever one is current.
                                if (videoItem.genre_list != null && videoItem.genre_list.Count > 0)
                                {
                                    //if listingpage is null try now looking by gernre
                                    listingPage = videoItem.genre_list[0].relatedListingPage;
                                    if (listingPage != null)
                                    {
                                        MenuService service = new MenuService();

                                        // Menus related to the genre listing are fetched with the
                                        // type arguments 8, 9 and 19. The first result of each is
                                        // stored as sub_menu, tertiary_menu and forth_menu.
                                        var subMenuList = service.GetMenuAndChildrenRelatedToContent(listingPage.id, 8);
                                        //OPTIONAL IN PAGE LIST of child menu

                                        var subMenu = subMenuList.FirstOrDefault();
                                        if (subMenu != null)
                                        {
                                            listingPage.sub_menu = subMenu;
                                            listingPage.sub_menu.child_menu_items = subMenu.child_menu_items;
                                        }

                                        var tertiaryMenuList = service.GetMenuAndChildrenRelatedToContent(listingPage.id, 9);
                                        //OPTIONAL IN PAGE LIST of child menu

                                        var tertiaryMenu = tertiaryMenuList.FirstOrDefault();
                                        if (tertiaryMenu != null)
                                        {
                                            listingPage.tertiary_menu = tertiaryMenu;
                                            listingPage.tertiary_menu.child_menu_items = tertiaryMenu.child_menu_items;
                                        }

                                        var fourthMenuList = service.GetMenuAndChildrenRelatedToContent(listingPage.id, 19); //fourth menu              
                                        //OPTIONAL IN PAGE LIST of child menu

                                        var fourthMenu = fourthMenuList.FirstOrDefault();
                                        if (fourthMenu != null)
                                        {
                                            listingPage.forth_menu = fourthMenu;
                                            listingPage.forth_menu.child_menu_items = fourthMenu.child_menu_items;
                                        }

                                    }
                                }
                                else
                                    SetupMainmenuitem(videoItem.main_menu_item, MainNavigationControl);
                            }

                            helper.SetupSubmenuBreadcrumb(SubMenuBreadcrumb1, listingPage, videoItem, "Videos");

                            // The sub menu's headline becomes the active tertiary item when
                            // present. Otherwise the listing's link headline is used, or null when
                            // there is no listing.
                            if (listingPage != null && listingPage.cms_name != "FAILED" && listingPage.sub_menu != null)
                                helper.SetupTertiartyMenu(TertiaryMenuControl1, listingPage, videoItem, "Videos", listingPage.sub_menu.display_name_headline);
                            else
                                helper.SetupTertiartyMenu(TertiaryMenuControl1, listingPage, videoItem, listingPage != null ? listingPage.link_headline : null);
                            // When a fourth-level menu exists, the listing's own headline marks
                            // the active fourth item.
                            if (listingPage != null && listingPage.cms_name != "FAILED" && listingPage.forth_menu != null)
                            {
                                TertiaryMenuControl1.FourthActive = listingPage.display_name_headline;
                            }
                        }
                    }
                    else
                    {

                        // On non-portal sites with no current-site subgenre topics, the first
                        // subgenre's related listing headline becomes sgtName. It keeps its
                        // previous value when that listing is FAILED or missing.
                        if (subGenreTopicList == null || subGenreTopicList.Count == 0)
                        {
                            if (subGenreList != null && subGenreList.Count > 0)
                            {
                                //if listingpage is null try now looking by gernre
                                var relatedlp = db.GetRelated(ListingPage.Category, subGenreList[0].id).ToListingPage();
                                if (relatedlp != null && relatedlp.cms_name != "FAILED")
                                {
                                    sgtName = relatedlp.display_name_headline;
                                }
                            }
                        }
                        

                        // The story id and main menu come from the listing page when it is usable,
                        // otherwise from the video itself.
                        if (listingPage != null && listingPage.cms_name != "FAILED")
                        {
                            MainNavigationControl.StoryID_To_Use = listingPage.id;
                            SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                        }
                        else
                        {
                            MainNavigationControl.StoryID_To_Use = videoItem.id;
                            SetupMainmenuitem(videoItem.main_menu_item, MainNavigationControl);
                        }

                        helper.SetupSubmenuBreadcrumb(SubMenuBreadcrumbControl, listingPage, videoItem, "Videos");

                        // On magazine sites the tertiary menu is built from the listing's main
                        // menu item. Its children come from the menu related to that item, and
                        // they are attached only when both menus exist.
                        if (wc.website_type.ToLowerInvariant() == "magazine")
                        {
                            MenuService service = new MenuService();
                            if (listingPage.main_menu_item != null)
                            {
                                var menu = db.Get(listingPage.main_menu_item.id).ToMenu();
                                Elsavel.Data.Menu relatedMagazineMenu = new Elsavel.Data.Menu();
                                if (menu != null)
                                    relatedMagazineMenu = db.GetRelated(Elsavel.Data.Menu.Category, menu.id).ToMenu();

                                if (menu != null && relatedMagazineMenu != null)
                                    menu.child_menu_items = service.GetMenuItemsListRelatedToContent(relatedMagazineMenu.id);

                                SubMenuBreadcrumbControl.TertiaryMenu = menu;
                            }
                        }

                        // Without a usable sub menu, "Videos" is passed as both labels.
                        if (listingPage != null && listingPage.cms_name != "FAILED" && listingPage.sub_menu != null)
                            helper.SetupTertiartyMenu(TertiaryMenuControl, listingPage, videoItem, "Videos", listingPage.sub_menu.display_name_headline);
                        else
                            helper.SetupTertiartyMenu(TertiaryMenuControl, listingPage, videoItem, "Videos", "Videos");

                        if (listingPage != null && listingPage.cms_name != "FAILED" && listingPage.forth_menu != null)
                        {
                            TertiaryMenuControl.FourthActive = listingPage.display_name_headline;
                        }
                    }

                    if (wc.website_type.ToLowerInvariant() == "magazine")
                    {
                        string filterCMS = "";
                        string filterBrand = "";
                        // The genre and subgenre id strings built earlier are reused as the gID
                        // and sgID filters. They are blank when the lists are empty.
                        string filterBrands = videoItem.genre_list != null && videoItem.genre_list.Count > 0 ? Brands : "";

                        string subGenres = subGenreList != null && subGenreList.Count > 0 ? subGenreId : "";
                        string gSubGenreTopic = subGenreTopicList != null && subGenreTopicList.Count > 0 ? subGenreTopicId : "";
                        string grandparentListingId = showItem != null ? showItem.ID.ToString() : "";
                        // Placeholders {1}, {3}, {4}, {5}, {6}, {7} and {8} are filled with the
                        // site id, take, page, video id, genre ids, subgenre ids and topic ids.
                        // For example, site 3, video 1234, page 1 and genres "5,9" give
                        // websiteID=3&videoid=1234&take=12&page=1&gID=5,9&sgID=. The sgtID
                        // parameter is appended only when topic ids exist.
                        if (gSubGenreTopic == "") filterCMS += "<div id='video-list' data-list-source='/VideoRelatedJSON.aspx?format=json&websiteID={1}&videoid={5}&take={3}&page={4}&gID={6}&sgID={7}' class='col-xs-12 col-sm-4'></div>".Plug(grandparentListingId, wc.id, seasonNumber, take, page, videoItem.id, filterBrands, subGenres);
                        else filterCMS += "<div id='video-list' data-list-source='/VideoRelatedJSON.aspx?format=json&websiteID={1}&videoid={5}&take={3}&page={4}&gID={6}&sgID={7}&sgtID={8}' class='col-xs-12 col-sm-4'></div>".Plug(grandparentListingId, wc.id, seasonNumber, take, page, videoItem.id, filterBrands, subGenres, gSubGenreTopic);
                        FilterSelectHTMLMagazine.Text = filterCMS;

                    }

                    if (wc.website_type.ToLowerInvariant() == "portal")
                    {
                        // The cache key includes page, the fixed take of 30 and the related
                        // listing id, or, for a first genre without a related listing, that
                        // genre's id (0 for a video without genres).
                        string cacheKeyVideos = "";
                        int numVideoRelatedWP = 0;
                        if (videoItem.genre_list != null && videoItem.genre_list.Count > 0 && videoItem.genre_list[0].relatedListingPage != null)
                            cacheKeyVideos = "videos/{0}/{1}/{2}/{3}/{4}".Plug(websiteID, videoItem.genre_list[0].relatedListingPage, page, 30, videoItem.genre_list[0].relatedListingPage.id);
                        else
                            cacheKeyVideos = "videos/{0}/{1}/{2}/{3}/{4}".Plug(websiteID, 0, page, 30, (videoItem.genre_list != null && videoItem.genre_list.Count > 0) ? videoItem.genre_list[0].id : 0);
                        // On a cache miss, the stored procedure is called with the first genre id
                        // (0 without genres), take 30 and the current page. The order comes from
                        // the related listing's listing_order when there is one, otherwise
                        // "sequence".
                        List<Video> relateditems = (List<Video>)cache.Get(cacheKeyVideos);

                        if (relateditems == null)
                        {
                            relateditems = db.Sproc("get_videos_by_genre_orderby")
                                .Parameter("@genreid", (videoItem.genre_list != null && videoItem.genre_list.Count > 0) ? videoItem.genre_list[0].id : 0)
                                .Parameter("@take", 30)
                                .Parameter("@page", page)
                                .Parameter("@orderby", (videoItem.genre_list != null && videoItem.genre_list.Count > 0) ? (videoItem.genre_list[0].relatedListingPage != null ? videoItem.genre_list[0].relatedListingPage.listing_order : "sequence") : "sequence")
                                .Parameter("@filterOutVideo", 361646)
                                .GetTable().ToVideosPremiumFilter();

                            // The list is shuffled once before caching, so the same random order
                            // is served until the entry expires after cacheSecondsQuery.
                            relateditems.Shuffle();
                            cache.Set(cacheKeyVideos, relateditems, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                        }

                        // At most 15 of the up to 30 results are shown. For example, 30 results
                        // show 15 with load-more visible, while 12 results show all 12 and hide
                        // load-more.
                        if (relateditems.Safe().Any())
                        {
                            VideoListingControlMagazineRelated2.listingID = listingID;
                            VideoListingControlMagazineRelated2.videoListing = relateditems.Take(15).ToList();
                            if (VideoListingControlMagazineRelated2.videoListing == null || VideoListingControlMagazineRelated2.videoListing.Count == 0) relatedVideoSection2.Visible = false;
                            if (relateditems.Count <= 15) relatedloadmore.Visible = false;
                        }
                        else
                        {
                            relatedVideoSection2.Visible = false;
                            relatedloadmore.Visible = false;

                        }
                    }

                    if (wc.website_type.ToLowerInvariant() == "portal")
                    {
                        List<Video> recommendedItems = new List<Video>();

                        // Each recommended video's genres are refreshed from its related records
                        // when any exist. The video is added once for each genre matching the
                        // current video's first genre. At most 8 are shown.
                        if (portalhp.Recommended_Videos != null)
                        {
                            foreach (Video recVideo in portalhp.Recommended_Videos)
                            {
                                List<Genre> RelatedGenre = db.GetRelated(Genre.Category, recVideo.id).ToGenres();
                                if (RelatedGenre.Safe().Any())
                                {
                                    recVideo.genre_list = RelatedGenre;
                                }

                                if(recVideo.genre_list.Safe().Any()) {
                                    if (videoItem.genre_list != null && videoItem.genre_list.Count > 0)
                                    {
                                        foreach (var g in recVideo.genre_list)
                                        {
                                            if (g.id == videoItem.genre_list[0].id) recommendedItems.Add(recVideo);
                                        }
                                    }
                                }                                
                            }

                            if (recommendedItems.Safe().Any())
                            {
                                VideoListingControlMagazineRecommended2.listingID = listingID;
                                VideoListingControlMagazineRecommended2.videoListing = recommendedItems.Take(8).ToList();
                                if (VideoListingControlMagazineRecommended2.videoListing == null || VideoListingControlMagazineRecommended2.videoListing.Count == 0) recommendedVideoSection2.Visible = false;
                            }
                            else
                            {
                                recommendedVideoSection2.Visible = false;
                            }
                        }
                    }
                }
                else
                {
                    // Reached when the video's cms_name is "FAILED". Only the two not-found panels
                    // are turned on, and all meta, ad and menu setup is skipped.
                    panel_not_found.Visible = true;
                    panel_not_found_portal.Visible = true;
                }

                // The RSS link is enabled only when the group setting is present and its value is
                // "on", ignoring case. This runs whether or not the video was found.
                if (groupSettings.IsSet())
                {
                    if (groupSettings.Safe().Any())
                    {
                        var gs = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "show-google-discover-RSS".ToUpper());
                        if (gs.IsSet())
                        {
                            if (gs.Value.ToString().ToLower() == "on")
                            {
                                showGoogleDiscoverRSS = true;

                                googleDiscoverRssURL = website.url.StartsWith("http") ? website.url : "https://" + website.url;
                                googleDiscoverRssURL += "/RSS.aspx?websiteid={0}".Plug(websiteID.ToString());
                                if (listingID != 0)
                                    googleDiscoverRssURL += "&listingid={0}".Plug(listingID);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry includes the request path. Server.Transfer then serves the error
                // page with content-id 247055 without a redirect, so the browser keeps the
                // original URL.
                log.Exception(ex, ex.Message + "::Error on URL - {0}".Plug(Request.Url.AbsolutePath));
                Server.Transfer("/errorpage.aspx?content-id=247055");
            }
        }
    }

    /// <summary>
    /// Reads every row related to the given category and id and keeps the URL column of the last
    /// row. With several rows the last one wins, and with no rows the result is the empty string.
    /// </summary>
    public string getAdTagUrl(int category, int id)
    {
        DataTable dt = db.GetRelated(category, id);
        string s = "";
        foreach (DataRow r in dt.Rows)
        {
            if (r["URL"].ToString() != null)
            {
                s = r["URL"].ToString();
            }
        }

        return s;
    }
}
}
