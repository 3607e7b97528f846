/*
 * Renders the detail page for one episode of a show, with its navigation, ads, SEO meta tags,
 * season picker and an episode carousel. On the first request OnLoad reads the show ID, video ID
 * and season from route values, falling back to the query string. It turns on public output
 * caching and adjusts the footer. On a magazine site it loads the show through the network website
 * named in group settings, and may redirect permanently first. It then builds menus and ads. The
 * premium-episode work runs only on a premium site for a show that is not an online exclusive: it
 * picks the current episode, fills the meta tags and season dropdown, and binds the carousel
 * repeater. ItemDataBound then renders each card using the showID and premiumEpisode that OnLoad
 * set. Any failure other than a thread abort is logged and reported as a 404.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using static Elsavel.ObjectExtensions;

namespace SyroVia
{
    public partial class ShowEpisodeDetail : BasePage
    {
        /// <summary>
        /// Supplies the 404 redirect path in OnLoad and the cleaned episode slug for carousel URLs.
        /// </summary>
        public Helper helper = new Helper();
        protected String season_episode_html;
        /// <summary>
        /// OnLoad normalises a missing season to an empty string, so later code treats null and
        /// empty alike; once an episode is chosen it holds that episode's season number as text.
        /// </summary>
        public string seasonNumber;
        public string episodeNumber;
        public string videoCategory;
        /// <summary>
        /// Becomes "?premium&amp;" on a premium site and "?" otherwise, a ready-made query-string
        /// prefix.
        /// </summary>
        public string premium;
        // Current show ID
        protected int showID { get; set; }
        /// <summary>
        /// Zero means no video was requested; OnLoad then falls back to choosing an episode by
        /// season or by series.
        /// </summary>
        protected int videoID { get; set; }

        /// <summary>
        /// The episode treated as current; ItemDataBound compares each card's Id with it to set the
        /// active class.
        /// </summary>
        public PremiumEpisode premiumEpisode { get; set; }
        public Show showItem { get; set; }
        public string ShowTitle { get; set; }
        public string returnurl { get; set; }
        /// <summary>
        /// Mirrors the current episode's IsFree flag, set only inside the premium block.
        /// </summary>
        public bool videoIsFree { get; set; }

        /// <summary>
        /// All work runs only on the first request; on a postback this override does nothing, and
        /// base.OnLoad is not called either.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                base.OnLoad(e);
                ((dynamic)Master).webSite = website;
                returnurl = "/default.aspx";

                // The route value wins and the query string is the fallback; zero counts as
                // missing, so an ID of 0 from both sources ends in a 404.
                showID = Page.RouteData.Values["id"].ToInt(0);
                if (showID == 0) showID = Request.QueryString["show-id"].ToInt(0);
                if (showID == 0)
                {
                    returnurl = "/default.aspx";
                    // The message carries the requested URL and the referrer, which may be null
                    // when no referrer was sent.
                    throw new HttpException(404, "Show Video Detail Not Found {0}:: Referring URL={1}".Plug(Request.Url.AbsoluteUri, Request.UrlReferrer?.AbsoluteUri));
                }
                videoID = Page.RouteData.Values["video-id"].ToInt(0);
                if (videoID == 0) videoID = Request.QueryString["video-id"].ToInt(0);
                seasonNumber = Page.RouteData.Values["season"].ToStringOrNull();
                // Route first, then query string; the next line turns any remaining null into an
                // empty string.
                if (seasonNumber == null | seasonNumber == "") seasonNumber = Request.QueryString["season"];
                if (seasonNumber == null | seasonNumber == "") seasonNumber = "";

                // Tells the main navigation which show to highlight.
                MainNavigationControl.StoryID_To_Use = showID;

                // Caches the response publicly for cacheSeconds from now;
                // SetValidUntilExpires(true) makes the ASP.NET output cache ignore client
                // cache-control headers that would otherwise invalidate the entry.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // Case-insensitive check; only magazine sites switch on the extra footer sections,
                // and only when the footer control is found.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    var FooterMagazineGlobal = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
                    if (FooterMagazineGlobal != null)
                    {
                        FooterMagazineGlobal.ShowOtherMagazines = true;
                        FooterMagazineGlobal.ShowSpecialInterestMagazines = true;
                        FooterMagazineGlobal.ShowMagIssuePromo = true;
                    }
                }

                // Hides all three sticky-footer literals; each lookup is null-checked, so a
                // missing footer or literal is skipped.
                Controls.Footer footer = (Controls.Footer)Extensions.FindControlInControl("FooterNavigation", Page);
                if (footer != null)
                {
                    Literal stickyfooternetLiteral = (Literal)Extensions.FindControlInControl("stickyfooternet", footer);
                    if (stickyfooternetLiteral != null) stickyfooternetLiteral.Visible = false;

                    stickyfooternetLiteral = (Literal)Extensions.FindControlInControl("stickyfootermag", footer);
                    if (stickyfooternetLiteral != null) stickyfooternetLiteral.Visible = false;

                    stickyfooternetLiteral = (Literal)Extensions.FindControlInControl("stickyfootermicro", footer);
                    if (stickyfooternetLiteral != null) stickyfooternetLiteral.Visible = false;
                }

                try
                {
                    //Get site mode.  Premium or not.
                    if (SiteIsPremium) premium = "?premium&";
                    else premium = "?";

                    // Stays null unless the magazine branch loads it, so a non-magazine site
                    // always fails the check below with a 404.
                    Show showsitem = null;
                    var myTVShowsCon = new Web.ShowsController();

                    // This comparison is case-sensitive, unlike the ToLowerInvariant checks
                    // elsewhere in OnLoad, so only the exact value Magazine loads the show.
                    if (website.website_type == "Magazine")
                    {
                        string schedule_rssfeed_url = "";
                        int network_website_id = 0;
                        GroupSettings GroupSetting = new GroupSettings();
                        var network_settings = GroupSetting.GetByGroup(website.settings_key);
                        if (network_settings.Count > 0)
                        {
                            // The key is matched case-insensitively by upper-casing both sides; a
                            // missing key or value gives 0, and a value such as "42" gives 42.
                            int newnetwork_website_id = network_settings.FirstOrDefault(f => f.Key.ToUpper() == "network_website_id".ToUpper())
                                                                                ?.Value.ToInt(0) ?? 0;
                            network_website_id = newnetwork_website_id;
                        }
                        var _service = new Web.WebsiteService();
                        var wInfo = _service.GetWebsiteById(network_website_id);
                        // Only the first returned website record supplies the schedule RSS feed
                        // URL; otherwise it stays empty.
                        if (wInfo != null && wInfo.Length > 0)
                        {
                            schedule_rssfeed_url = wInfo[0].schedule_rssfeed_url;
                        }


                        // showsitem is still null here, so the redirect check runs on every
                        // magazine request.
                        if (showsitem == null)
                        {
                            returnurl = this.CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", network_website_id);
                            // Redirects only when a target is set and differs from the current
                            // path and query, which prevents redirecting a page to itself.
                            if (returnurl.IsSet() && returnurl != (Request.Url.PathAndQuery))
                            {
                                // RedirectPermanent ends the response by throwing a
                                // ThreadAbortException, which the first catch block rethrows so
                                // that it is not turned into a 404.
                                Response.RedirectPermanent(returnurl);
                            }
                        }
                        showsitem = myTVShowsCon.GetByIDAndNetworkWebsite(showID, network_website_id, schedule_rssfeed_url, websiteID);
                    }

                    // A missing show, or a show belonging to another website, is answered with a
                    // 404 rather than shown under the wrong site.
                    if (showsitem == null || showsitem.website != websiteID)
                    {
                        string redirect404 = helper.GetRedirect404Path(); ;
                        returnurl = redirect404;

                        throw new HttpException(404, "File Not Found");
                    }
                    ShowTitle = showsitem.Title; ;
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        Web.MenuService menu = new Web.MenuService();
                        SetupMainmenuitem(showsitem.main_menu_item, MainNavigationControl);
                        if (showsitem.sub_menu != null)
                        {
                            // The sub menu's children are filled from related items here and then
                            // replaced by subnav in the chained assignment below, so the
                            // breadcrumb and the show's sub menu end up sharing one list.
                            showsitem.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, showsitem.sub_menu.id).ToMenuItemss();
                            var subnav = menu.GetMenuItemsListRelatedToContent(showsitem.sub_menu.id);
                            showsitem.sub_menu.display_name_headline = showsitem.Title + " Episodes";
                            SubMenuBreadcrumbControl.SubActive = showsitem.sub_menu.display_name_headline;
                            SubMenuBreadcrumbControl.SubMenuItems = showsitem.sub_menu.child_menu_items = subnav;
                            // The main menu is reloaded; when it has a related Menu, that menu's
                            // items become its children, and it is shown as the breadcrumb's
                            // tertiary menu.
                            var smain = db.Get(showsitem.main_menu_item.id).ToMenu();
                            var relatedMenu = db.GetRelated(Elsavel.Data.Menu.Category, smain.id).ToMenu(); //grab from main bolt up new MODEL
                            if (relatedMenu != null) smain.child_menu_items = menu.GetMenuItemsListRelatedToContent(relatedMenu.id);
                            SubMenuBreadcrumbControl.TertiaryMenu = smain;

                        }
                        if (showsitem.tertiary_menu != null)
                        {
                            // Same pattern as the sub menu: the related items are replaced by
                            // tertiaryNav, and the control shows "Episodes" as the active entry.
                            showsitem.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, showsitem.tertiary_menu.id).ToMenuItemss();
                            var tertiaryNav = menu.GetMenuItemsListRelatedToContent(showsitem.tertiary_menu.id);
                            TertiaryMenuControl.SubActive = showsitem.Title + " Episodes";
                            TertiaryMenuControl.TertActive = "Episodes";
                            TertiaryMenuControl.MenuItems = showsitem.tertiary_menu.child_menu_items = tertiaryNav;
                        }
                        if (showsitem.fourth_menu != null)
                        {
                            var fourthNav = menu.GetMenuItemsListRelatedToContent(showsitem.fourth_menu.id);
                        }
                    }
                    // Starts as an empty tag so the header-ad call below has an object even when
                    // no headerscript entry exists.
                    var adTag = new AdTagsDisplay();
                    string HeaderScript = "";

                    // A null Javascript value also passes this test and is passed on as the header
                    // script.
                    if (showsitem.Javascript != "")
                    {
                        HeaderScript = showsitem.Javascript;
                    }
                    else
                    {
                        HeaderScript = "";
                    }

                    {
                        // The list is new and empty, so the show's own ad tags are always loaded
                        // first.
                        var ad_tag_displays = new List<AdTagsDisplay>();
                        if (ad_tag_displays.Count == 0)
                        {
                            if (showsitem != null) ad_tag_displays = myTVShowsCon.GetRelatedAdTagsDisplay(showsitem.ID);
                        }

                        // Falls back to the website's default ad tags only when the show has none.
                        if (ad_tag_displays.Count == 0) ad_tag_displays = website.ad_tag_display_defaults;

                        // ad_type is matched case-insensitively; if several headerscript entries
                        // exist, the last one wins.
                        foreach (var ads in ad_tag_displays)
                        {
                            if (ads.ad_type.ToLowerInvariant().Equals("headerscript")) adTag = ads;
                            if (ads.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ads, this.adpos_top);
                            if (ads.ad_type.ToLowerInvariant().Equals("adpos_bottoma")) SetupAd(ads, adpos_bottomA);
                        }
                    }

                    SetupHeaderAd(adTag.adtagDFP, AdControl1, adTag.id, HeaderScript, adTag.ad_type);

                    string SeasonChoices = "";
                    string selected = "";
                    // For example, FriendlyUrl "my-show" and ID 12 give
                    // "/showepisode/my-show/videos/12/"; a season option appends its number, as in
                    // ".../12/2".
                    string baseURL = "/showepisode/" + showsitem.FriendlyUrl + "/videos/" + showsitem.ID + "/";


                    // All premium output, including meta tags, the season dropdown and carousel
                    // binding, happens only here; otherwise the repeater is never bound.
                    if (SiteIsPremium && showsitem.Is_Online_Exclusive == 0)
                    {
                        var premiumEpiosdeCon = new Web.PremiumEpisodeController();
                        premiumEpisode = new PremiumEpisode();


                        premiumEpisode = premiumEpiosdeCon.Get(videoID);
                        // A title of FAILED in any letter case is treated the same as no episode
                        // found.
                        if (premiumEpisode != null && premiumEpisode.Title.ToUpperInvariant() != "FAILED")
                        {
                            seasonNumber = premiumEpisode.SeasonNumber.ToString();
                            episodeNumber = premiumEpisode.EpisodeNumber.ToString();

                            // The description is HTML-encoded before being wrapped in a trimmed
                            // three-line block; an empty description hides the teaser.
                            if (premiumEpisode.Description != null && premiumEpisode.Description != "")
                                videoTeaser.Text = "<div class='trim' data-lines='3'><p>" + System.Web.HttpUtility.HtmlEncode(premiumEpisode.Description).StripCuteEditor() + "</p></div>";
                            else
                                videoTeaser.Visible = false;
                        }

                        // This list is keyed by the site's series ID, whereas the season lookups
                        // below use the show's PremiumSeriesId.
                        List<PremiumEpisode> SeriesEpisodes = premiumEpiosdeCon.GetPremiumEpisodesBySeries(this.SiteSeriesID);
                        // Falls back whenever the lookup failed or no video ID was given, even if
                        // Get(0) returned an episode.
                        if (premiumEpisode == null || premiumEpisode.Title.ToUpperInvariant() == "FAILED" || videoID == 0)
                        {
                            if (seasonNumber == null || seasonNumber == "")
                            {
                                if (SeriesEpisodes != null && SeriesEpisodes.Count > 0)
                                {
                                    // Orders by SeriesId descending and takes the first entry as
                                    // the current episode.
                                    SeriesEpisodes = SeriesEpisodes.OrderByDescending(ep => ep.SeriesId).ToList();

                                    premiumEpisode = SeriesEpisodes[0];
                                    seasonNumber = premiumEpisode.SeasonNumber.ToString();
                                    episodeNumber = premiumEpisode.EpisodeNumber.ToString();
                                }
                            }
                            else
                            {
                                // The first episode of the requested season becomes current; if
                                // the season is empty, premiumEpisode keeps its earlier value.
                                List<PremiumEpisode> ssEpisode = premiumEpiosdeCon.GetPremiumEpisodesBySeasonAndSeries(showsitem.PremiumSeriesId, seasonNumber.ToInt(0));
                                if (ssEpisode != null && ssEpisode.Count > 0)
                                    premiumEpisode = ssEpisode[0];

                                seasonNumber = premiumEpisode.SeasonNumber.ToString();
                                episodeNumber = premiumEpisode.EpisodeNumber.ToString();
                            }
                        }


                        // premiumEpisode must be non-null from here on; a null raises an exception
                        // that the final catch turns into a 404.
                        if (premiumEpisode.IsFree) videoIsFree = true;
                        else videoIsFree = false;

                        metaTags.Keywords = premiumEpisode.Title + " " + premiumEpisode.Description;
                        metaTags.Template = "/showepisodeeetail.aspx?show-id={0}&video-id=".Plug(showID, videoID);
                        // Built from the site's configured host plus the current path and query,
                        // so query parameters remain part of the canonical and og URL.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.PhotoURL = premiumEpisode.ThumbnailUrl;
                        metaTags.Description = premiumEpisode.Description;
                        metaTags.Title = premiumEpisode.Title;
                        metaTags.Teaser = premiumEpisode.Description;
                        metaTags.StartPublishDate = premiumEpisode.DateInserted.ToString();
                        metaTags.ModifyDate = premiumEpisode.DateUpdated.ToStringOrNull();
                        metaTags.ContentType = "Video";
                        // Uses only the first genre and first sub-genre headline; an empty result
                        // leaves the existing meta value unchanged.
                        var category = (showsitem.genre_list != null && showsitem.genre_list.Count > 0) ? showsitem.genre_list[0].display_name_headline : "";
                        if (category.IsSet()) metaTags.Category = category;
                        var subcategory = (showsitem.subgenre_list != null && showsitem.subgenre_list.Count > 0) ? showsitem.subgenre_list[0].display_name_headline : "";

                        if (subcategory.IsSet()) metaTags.SubCategory = subcategory;
                        videoCategory = "";
                        // Prefers a related sub-genre topic, then a sub-genre, otherwise stays
                        // empty; both lookups are cached until cacheSecondsQuery seconds from now.
                        var subgenretopic = db.GetRelatedCached(SubGenreTopic.Category, showsitem.ID, DateTime.Now.AddSeconds(cacheSecondsQuery)).ToSubGenreTopic();
                        if (subgenretopic != null)
                        {
                            videoCategory = subgenretopic.display_name_headline;
                        }
                        else
                        {
                            var subgenre = db.GetRelatedCached(SubGenre.Category, showsitem.ID, DateTime.Now.AddSeconds(cacheSecondsQuery)).ToSubGenre();
                            if (subgenre != null) videoCategory = subgenre.display_name_headline;
                        }

                        // Structured video data is emitted only when the video-structured-data
                        // group setting (key matched case-insensitively) is "on" in any case.
                        var EnableVSDormatDefault = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "video-structured-data".ToUpper());
                        if (EnableVSDormatDefault.IsSet() && (EnableVSDormatDefault.Value.ToLower() == "on"))
                        {
                            metaTags.DisplayVideoStrucuredData = true;
                            metaTags.VideoDescription = premiumEpisode.Description;
                            metaTags.VideoName = premiumEpisode.Title;
                            metaTags.VideoThumbnailURL = premiumEpisode.ThumbnailUrl;
                            metaTags.VideoCreateDate = premiumEpisode.DateInserted.ToString();
                        }
                        ((dynamic)Master).SiteMetaTags = metaTags;
                        string HTMLFilterItems = "";

                        var serieCon = new Web.PremiumSeriesController();
                        // Seasons of the show's premium series; when no season has been chosen
                        // yet, the first listed season becomes the default.
                        List<Int32> seasons = serieCon.GetPremiumSeriesSeasons(showsitem.PremiumSeriesId);
                        if (seasons != null && seasons.Count > 0 && (seasonNumber == null || seasonNumber == "")) seasonNumber = seasons[0].ToString();
                        foreach (Int32 seasondata in seasons)
                        {
                            SeasonChoices = seasondata.ToString();

                            // Plain string comparison, so seasonNumber "2" marks the Season 2
                            // option as selected.
                            if (seasonNumber == seasondata.ToString()) selected = "selected"; else selected = "";
                            // Each option's value is the season URL built from baseURL, so the
                            // select carries a target URL per season.
                            HTMLFilterItems += @"
                               <option value='{0}' {2} >Season {1}</option>".Plug(
                                    baseURL + SeasonChoices.ToString(),
                                    SeasonChoices.ToString(),
                                    selected
                                    );
                        }

                        HTMLFilterItems = @"
                            <div class='season-drop padding-top'>
                                <select class='has-redirect'>
                                    " + HTMLFilterItems + @"
                                </select>
                            </div>";
                        // The finished select markup is written into the page through the literal.
                        FilterSelectPremiumHTML.Text = HTMLFilterItems;

                        // A non-numeric season converts with a fallback of 0; if this season has
                        // no episodes, the carousel shows the whole site series instead, and with
                        // neither nothing is bound.
                        var FirstPremiumEpisodeData = premiumEpiosdeCon.GetPremiumEpisodesBySeasonAndSeries(showsitem.PremiumSeriesId, seasonNumber.ToInt(0));
                        if (FirstPremiumEpisodeData != null && FirstPremiumEpisodeData.Count > 0)
                        {
                            // DataBind fires ItemDataBound once per episode, which relies on
                            // showID and premiumEpisode already being set above.
                            MagPremiumEpisodeCarouselRepeater.DataSource = FirstPremiumEpisodeData;
                            MagPremiumEpisodeCarouselRepeater.DataBind();
                        }
                        else
                        {
                            if (SeriesEpisodes != null && SeriesEpisodes.Count > 0)
                            {
                                MagPremiumEpisodeCarouselRepeater.DataSource = SeriesEpisodes;
                                MagPremiumEpisodeCarouselRepeater.DataBind();
                            }
                        }

                        ValnoTixShows.showItem = showsitem;
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Lets the redirect's thread abort pass through unchanged.
                    throw;
                }
                catch (Exception exc)
                {
                    // Every other exception, including the HttpExceptions thrown inside the try,
                    // is logged and rethrown as a 404 whose message includes the stack trace.
                    log.Exception(exc, exc.Message);
                    throw new HttpException(404, "Show Video Detail Not Found {0}:: Referring URL={1} :: {2}".Plug(Request.Url.AbsoluteUri, Request.UrlReferrer?.AbsoluteUri, exc.StackTrace));
                }
            }
        }
        // This is the action for the magpremiumeposdierepeater
        protected void MagPremiumEpisodeCarouselRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Builds the markup for one carousel card from the bound PremiumEpisode.
            string finalHTML = "";
            PremiumEpisode premiumEpisodeItem = (PremiumEpisode)e.Item.DataItem;
            int count = e.Item.ItemIndex + 1;

            // The show is loaded again for every bound item, to supply its FriendlyUrl and title.
            Show show = db.Get(showID).ToShow();

            string activeclass = "";
            // premiumEpisode is non-null whenever binding happens, because OnLoad dereferences it
            // before calling DataBind.
            if (premiumEpisodeItem.Id == premiumEpisode.Id) activeclass = "active";


            // For example, FriendlyUrl "my-show", showID 12, slug "pilot" and Id 345 give
            // "/showepisode/my-show/videos/12/pilot/345".
            string epUrl = helper.CleanUpFriendlyURL("", premiumEpisodeItem.Title);
            string url = "/showepisode/{0}/videos/{1}/{2}/{3}".Plug(show.FriendlyUrl
                , showID
                , epUrl
                , premiumEpisodeItem.Id);

            // Free episodes get a Free label and a play overlay for everyone; Title and
            // Description are HTML-encoded, while url and ThumbnailUrl are inserted unchanged, and
            // "S{4} E{3}" shows the season and episode, such as S2 E5.
            if (premiumEpisodeItem.IsFree)
            {
                finalHTML = @"
                <div class='grid-item online-orig'>
                    <div class='content'>                        
                        <a href='{0}' class='article-link video is-premium is-free' >
                            <span class='free-label'>Free</span><!--  Premium Update: this is added when we have a free episode -->
                            <img class='lazy feat-img-sm' data-src='{1}'alt='{2}' />
                        </a>
                        <div class='article-content'>
                            <strong class='gray'>S{4} E{3}</strong>
                            <h3><a href='{0}' class='is-free'>{2}</a></h3>
                        </div>
                        <span class='sr-only'>Premium Content -</span><!--  Premium Update: this is for screen readers only -->
                        <div class='article-hover' aria-hidden='true'><!--  Premium Update: hover state for free episode -->
                            <div class='hover-anon hover-auth'>
                                <div class='hover-top'>
                                    <a href='{0}' class='video is-free'><span class='sr-only'>Play</span><span class='icon-play-video'></span></a>
                                </div>
                            </div>
                            <strong class='gray'>S{4} E{3}</strong>
                            <h3><a href='{0}' class='is-free'>{2}</a></h3>
                            <p>{5}</p>
                        </div>
                    </div>
                </div><!-- .grid-item -->".Plug(url
                                , premiumEpisodeItem.ThumbnailUrl
                                , System.Web.HttpUtility.HtmlEncode(premiumEpisodeItem.Title)
                                , premiumEpisodeItem.EpisodeNumber
                                , premiumEpisodeItem.SeasonNumber
                                , System.Web.HttpUtility.HtmlEncode(premiumEpisodeItem.Description)
                                , premiumEpisodeItem.Id
                                , premiumEpisodeItem.ViewLiftGuid
                                , activeclass);
            }
            else
            {
                // Paid episodes show the play overlay to signed-in users and a subscribe prompt to
                // anonymous users; placeholder {9} inserts the show title unchanged.
                finalHTML = @"
                <div class='grid-item online-orig'>
                    <div class='content'>                        
                        <a href='{0}' class='article-link video is-premium' >
                            <img class='lazy feat-img-sm' data-src='{1}' alt='{2}' />
                        </a>
                        <div class='article-content'>
                            <strong class='gray'>S{4} E{3}</strong>
                            <h3><a href='{0}'>{2}</a></h3>
                        </div>
                        <span class='sr-only'>Premium Content -</span><!--  Premium Update: this is for screen readers only -->
                        <div class='article-hover' aria-hidden='true'>
                            <div class='hover-auth hide-anon'><!--  Premium Update: hover state for free episode -->
                                <div class='hover-top'>
                                    <a href='{0}' class='video'><span class='sr-only'>Play</span><span class='icon-play-video'></span></a>
                                </div>
                            </div>
                            <div class='hover-anon hide-auth'><!--  Premium Update: For anon users -->
                                <div class='hover-top'>
                                    <div class='center'>To watch this episode and every other episode of {9}</div>
                                    <a href='/website-top-right' class='btn'>Subscribe to the Magazine</a>
                                </div>
                            </div>
                            <strong class='gray'>S{4} E{3}</strong>
                            <h3><a href='{0}'>{2}</a></h3>
                            <p>{5}</p>
                        </div>
                    </div>
                </div><!-- .grid-item -->".Plug(url
                                    , premiumEpisodeItem.ThumbnailUrl
                                    , System.Web.HttpUtility.HtmlEncode(premiumEpisodeItem.Title)
                                    , premiumEpisodeItem.EpisodeNumber
                                    , premiumEpisodeItem.SeasonNumber
                                    , System.Web.HttpUtility.HtmlEncode(premiumEpisodeItem.Description)
                                    , premiumEpisodeItem.Id
                                    , premiumEpisodeItem.ViewLiftGuid
                                    , activeclass
                                    , show.Title);
            }

            // The repeater's item template must contain a Literal with this ID, since the result
            // is cast and used without a null check.
            Literal MagazinePremiumVideoRepeaterHTML = (Literal)e.Item.FindControl("MagazinePremiumVideoRepeaterHTML");
            MagazinePremiumVideoRepeaterHTML.Text = finalHTML;

        }
    }
}
