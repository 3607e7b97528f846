/*
 * On a first request this builds the TV schedule page for one listing; postbacks skip all of it,
 * including base.OnLoad. It works out the listing id and the day, loads the listing through
 * ListingPageController, and uses it to fill the meta tags and three ad slots. It then fetches the
 * episode list from the cache or ScheduleController and writes a seven-day tab strip and the day's
 * episode HTML into two literals, with an ad slot after every fifth episode. Last, it looks up
 * program blocks for the weekday to set up the video player. Several results go into the master
 * through the dynamic Master property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Elsavel;
using Elsavel.Data;
using SyroVia.Controls;
using System.Web.UI.WebControls;
using SyroVia.Web;
using System.Web.Services;

namespace SyroVia
{
    public partial class SchedulePage : BasePage // not "Schedule": that is Elsavel.Data.Schedule, which the code in namespace SyroVia names (one assembly)
    {
        protected static string strSavedSearch = "";
        protected static int intSavedPage = 0;

        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        protected int listingID;
        protected int start;
        protected int take;
        protected int page;
        public string extra_content_css;
        public string adpos_topAd;
        public string day;

        public Promo promo
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as a non-null empty object, so the null check before the page setup still passes
        /// when the GetFull call below throws.
        /// </summary>
        public ListingPage listingPage = new ListingPage();
        List<ScheduleWeekdays> EpisodesList = new List<ScheduleWeekdays>();

        protected override void OnLoad(EventArgs e)           // onload starts
        {
            // Everything, base.OnLoad included, runs only on the first GET, so a postback gets
            // none of the setup below.
            if (!Page.IsPostBack)
            {
                try
                {
                    base.OnLoad(e);
                    take = listingPageTake;
                    // Marks the response as publicly cacheable for cacheSeconds from now, and
                    // SetValidUntilExpires(true) makes the ASP.NET cache ignore client
                    // Cache-Control headers that would invalidate it.
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // The route value wins, and a result of 0 means no route id, so the listing-id
                    // query value is tried next and 0 remains when both are missing.
                    listingID = Page.RouteData.Values["id"].ToInt(0);
                    if (listingID == 0)
                        listingID = Request.QueryString["listing-id"].ToInt(0);

                    // Defaults to page 1 when the query value is absent.
                    page = Request.QueryString["page"].ToInt(1);
                    day = Request.QueryString["day"];
                    // With no day parameter the default is today's abbreviated name in the current
                    // culture, such as "Tue" under an English culture.
                    if (day == null)
                        day = DateTime.Now.ToString("ddd");
                    string dayOfWeek = "";
                    // Turns a three-letter abbreviation, in any case, into the full lowercase
                    // weekday used for the program-block lookup. Anything else, such as "tues" or
                    // a non-English abbreviation, leaves dayOfWeek empty.
                    switch (day.ToLowerInvariant())
                    {
                        case "mon":
                            dayOfWeek = "monday";
                            break;
                        case "tue":
                            dayOfWeek = "tuesday";
                            break;
                        case "wed":
                            dayOfWeek = "wednesday";
                            break;
                        case "thu":
                            dayOfWeek = "thursday";
                            break;
                        case "fri":
                            dayOfWeek = "friday";
                            break;
                        case "sat":
                            dayOfWeek = "saturday";
                            break;
                        case "sun":
                            dayOfWeek = "sunday";
                            break;
                        default:
                            dayOfWeek = "";
                            break;
                    }

                    // Hides three sticky-footer literals in the footer control, and skips any of
                    // them, or the footer itself, when it can't be found.
                    var footer = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                    if (footer != null)
                    {
                        var lit = (Literal)Extensions.FindControlInControl("stickyfooternet", footer);
                        if (lit != null) lit.Visible = false;
                        lit = (Literal)Extensions.FindControlInControl("stickyfootermag", footer);
                        if (lit != null) lit.Visible = false;
                        lit = (Literal)Extensions.FindControlInControl("stickyfootermicro", footer);
                        if (lit != null) lit.Visible = false;
                    }

                    MainNavigationControl.StoryID_To_Use = listingID;


                    // Overrides the listingPageTake value set earlier, so GetFull asks for up to
                    // 999 items.
                    take = 999;

                    var _ListingPageController = new ListingPageController();
                    try
                    {
                        // Exceptions are swallowed here, so a failed load leaves listingPage as
                        // the empty object from the field initializer and the page still renders.
                        listingPage = _ListingPageController.GetFull(listingID, page, take, "", 0);
                    }
                    catch (Exception) { }

                    if (listingPage != null)
                    {
                        // Main menu setup runs only when the listing has a sub menu, though it
                        // passes main_menu_item.
                        if (listingPage.sub_menu != null)
                        {
                            SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                        }

                        if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                        // The day is URI-escaped before it goes into the template because it comes
                        // straight from the query string.
                        metaTags.Template = "/schedule.aspx?listing-id={0}&day={1}".Plug(listingID,Uri.EscapeDataString(day));
                        // The canonical URL keeps the request's full path and query, so each day
                        // and page value gets its own canonical address.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = listingPage.meta_description;
                        // The teaser is blanked when it matches the meta title ignoring case, so
                        // the same text isn't emitted twice.
                        metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                        metaTags.Title = listingPage.meta_title;
                        // The listing promo's logo is the share image when a promo exists;
                        // otherwise the site-wide og.png under the site's image path is used.
                        if (listingPage.promo != null)
                        {
                            metaTags.PhotoURL = listingPage.promo.logo_image_url;
                        }
                        else
                            metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                        metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                        // Master is dynamic, so SiteMetaTags is bound at run time, and a master
                        // without that property throws a RuntimeBinderException.
                        Master.SiteMetaTags = metaTags;

                        // The listing's own ad tags replace the site defaults only when it has at
                        // least one. Each tag goes to the slot whose name matches its ad_type
                        // ignoring case, and other types are ignored.
                        List<AdTagsDisplay> adtags = listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;
                        foreach (AdTagsDisplay ads in adtags)
                        {
                            if (ads.ad_type.ToLowerInvariant().Equals("headerscript"))
                                SetupAd(ads, headerscript);


                            if (ads.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                SetupAd(ads, adpos_top);



                            if (ads.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                                SetupAd(ads, adpos_bottomA);

                        }

                        if (!IsPostBack)
                        {

                            // The raw day string is appended to the feed URL as is.
                            string url = website.schedule_rssfeed_url + day;
                            try
                            {
                                var strToday = DateTime.Now.ToString("ddd");
                                string retString = "";
                                string scheduleTabs = "";
                                ScheduleController sc = new ScheduleController();
                                // The key combines website id and day text, so website 3 with day
                                // "Tue" gives "cacheKeyShowDay3Tue", and "tue" and "Tue" are
                                // separate entries.
                                string cacheKey = "cacheKeyShowDay" + websiteID + day;
                                List<ScheduleWeekdays> li = new List<ScheduleWeekdays>();
                                li = (List<ScheduleWeekdays>)cache.Get(cacheKey);
                                // A missing or empty cached list triggers a fetch for the current
                                // page with a take of 9999.
                                if (li == null || li.Count == 0)
                                    li = sc.GetScheduleList(websiteID, url, page, 9999, day);

                                // With no episodes, neither the tab strip nor the schedule literal
                                // is filled.
                                if (li != null && li.Count > 0)
                                {
                                    string activeDay = "";

                                    // Builds tabs for today and the next six days. A tab is active
                                    // when its abbreviation equals the requested day ignoring
                                    // case, so on a Wednesday with day=fri the tab for i = 2 is
                                    // marked. Each label shows the uppercase abbreviation plus the
                                    // month abbreviation and day number.
                                    for (int i = 0; i < 7; i++)
                                    {
                                        DateTime dt = DateTime.Now.AddDays(i);
                                        if (dt.ToString("ddd").ToLowerInvariant() == day.ToLowerInvariant())
                                            activeDay = "class='active' aria-current='true'";
                                        else
                                            activeDay = "";                                        
                                        scheduleTabs += "<li><a href='/schedule/{0}?day={3}' {2}><strong>{1}</strong>{4}</a></li>".Plug(listingID, dt.ToString("ddd").ToUpper(), activeDay, dt.ToString("ddd"), dt.ToString("MMM d"));
                                    }

                                    scheduletabs.Text = scheduleTabs;

                                    
                                    
                                    // This is a substring match, not equality. Day "T" keeps
                                    // Tuesday, Thursday and Saturday episodes, and an empty day
                                    // keeps every episode.
                                    var episodes = li.Where(p => p.airdatestarttime.ToString("ddd")
                                    .ToUpper().Contains(day.ToUpper())).ToList();
                                    var tempEpisodes = episodes;

                                    int count = 0;
                                    int adCount = 0;
                                    retString = retString ?? "";
                                    Helper helper = new Helper();
                                    string url_598 = "";
                                    Show show = new Show();
                                    // The show is looked up by showID for its friendly URL. When
                                    // no show is found, url_598 keeps the previous episode's URL,
                                    // or stays empty for the first episode.
                                    foreach (ScheduleWeekdays sw in tempEpisodes)
                                    {
                                        show = DataTableExtensionsShow.ToShow(db.Get(sw.showID));
                                        if (show != null)
                                            url_598 = helper.GenerateShowFriendlyURL(show);
                                        // All episode text and URLs are HTML-encoded before they
                                        // go into the markup. The start time is formatted as
                                        // "hh:mm" with leading zeros trimmed, so 09:30 shows as
                                        // "9:30", followed by the uppercase AM/PM designator.
                                        retString +=
                                        @"<div class='row show-item'>
                                            <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-time'>
                                                    <h2>{0} <span><strong>{1}</strong> ET</span></h2>
                                            </div>
                                            <div class='col-xs-12 col-sm-8 col-md-8 col-lg-8 show-desc'>
                                                <div class='row'>
                                                    <div class='col-xs-12 col-sm-5 col-md-5 col-lg-5 show-img'>
                                                        <img src='{2}' alt='{3}' title='{3}' />
                                                    </div>
                                                    <div class='col-xs-12 col-sm-7 col-md-7 col-lg-7 show-title'>
                                                        <h3>{3}</h3>
                                                        {4}
                                                        <p>{5}</p>
                                                    </div>
                                                </div>
                                            </div>
                                            <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-cta'>
                                                <a href='{6}' class='btn transparent blue' aria-label='View Show - {3}'>View Show</a>
                                                <a href='#' class='show-toggle'><span class='sr-only'>Hide and Show Description</span><span class='icon-close' aria-hidden='true'></span></a>
                                            </div>
                                        </div>".Plug
                                            (
                                            sw.airdatestarttime.ToString("hh:mm").TrimStart('0'),
                                            sw.airdatestarttime.ToString("tt").ToUpper(),
                                            HttpUtility.HtmlAttributeEncode(sw.ListingHeroImageUrl),
                                            HttpUtility.HtmlEncode(sw.SeriesTitle),
                                            HttpUtility.HtmlEncode(sw.EpisodeTitle),
                                            HttpUtility.HtmlEncode(sw.EpisodeDescription),HttpUtility.HtmlAttributeEncode(url_598));
                                        count++;

                                        // An ad slot follows every fifth episode, up to seven
                                        // slots, numbered adpos_schedule_1 to _7. For example, 12
                                        // episodes get slots after the 5th and 10th, and 40
                                        // episodes get seven slots after the 5th through 35th but
                                        // none after the 40th.
                                        if (count % 5 == 0)
                                        {
                                            if (adCount < 7)
                                            {
                                                adCount++;
                                                retString = retString + "<section class='ad-wrapper full-width'><div id='adpos_schedule_" + adCount.ToString() + "'><script>googletag.cmd.push(function() {googletag.display('adpos_schedule_" + adCount.ToString() + "');});</script></div></section>";
                                            }
                                        }
                                    }
                                    scheduleHTML.Text = retString;
                                }
                            }
          
                            catch (Exception ex)
                            {

                                // Rethrows so a failure in building the schedule ends the request
                                // instead of rendering a partial page.
                                throw ex;
                            }

                            ProgramBlockController pc = new ProgramBlockController();
                            // An empty dayOfWeek, from an unrecognized day, is passed through as
                            // is.
                            List<ProgramBlock> pbList = pc.GetByWebsiteIdDayOfWeek(websiteID, dayOfWeek);
                            if (pbList != null && pbList.Count > 0)
                            {
                                // Every block with at least one video writes the same
                                // VideoPlayerJSControl, so when several blocks qualify the last
                                // one decides what plays.
                                foreach (ProgramBlock ads in pbList)
                                {
                                    if (ads.videoList != null && ads.videoList.Count > 0)
                                    {


                                        if (ads.videoList != null)
                                        {
                                            Helper helper = new Helper();

                                            // Looks for a category video ad tag in order: first
                                            // video id, block id, network homepage id, then
                                            // website id, stopping at the first that is set. Each
                                            // lookup uses an expiry of now plus cacheSeconds.
                                            string videoAds4 = helper.getAdTagUrl(AdTagsVideo.Category, ads.videoList[0].id, DateTime.Now.AddSeconds(cacheSeconds));
                                            if (!videoAds4.IsSet()) videoAds4 = helper.getAdTagUrl(AdTagsVideo.Category, ads.ID, DateTime.Now.AddSeconds(cacheSeconds));
                                            if (!videoAds4.IsSet()) videoAds4 = helper.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                            if (!videoAds4.IsSet()) videoAds4 = helper.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));

                                            string pageView = Page.AppRelativeVirtualPath;
                                            VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                                            VideoPlayerJSControl.videoId = ads.videoList[0].id;
                                            VideoPlayerJSControl.videoToPlay = ads.videoList[0];
                                            VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                                            VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.Schedule;
                                            VideoPlayerJSControl.videoAds = videoAds4;
                                            VideoPlayerJSControl.pageView = pageView;
                                            VideoPlayerJSControl.Visible = true;
                                            // Tells the master, through the dynamic binding, that
                                            // this page carries a video player.
                                            Master.HasPlayer = true;
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    // Rethrows any failure from the page setup unchanged to the caller.
                    throw err;
                }
            }
        }

    }
}
