/*
 * Builds the detail page for one program block: it reads the block id from the route or query
 * string, loads the block and fills page fields, meta tags, ad slots, a sidebar list of the site's
 * blocks grouped by weekday, the block's airing schedule and an optional video player. Program
 * block data comes from ProgramBlockController, and schedule rows come from ScheduleController,
 * which reads a day-specific feed and is also written to the shared cache. The schedule text is
 * built in steps that depend on order: fetch the start-day and end-day rows, filter the start day
 * to today's airings from the block's start time, then add next-day airings when the block crosses
 * midnight. All work happens in OnLoad, so the protected fields hold their values by the time the
 * page renders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;

namespace SyroVia
{
    public partial class ProgramBlockDetail : BasePage
    {
        /// <summary>
        /// Starts as an empty instance but is replaced by the controller result in OnLoad, which
        /// may be null; later code runs only after that result passes the null and LinkLine check.
        /// </summary>
        protected ProgramBlock programBlock = new ProgramBlock();
        /// <summary>
        /// The protected string fields are filled from the loaded block during OnLoad, so the
        /// page's markup can read them only after load has run.
        /// </summary>
        protected string PageTitle;
        protected string programblockphoto;
        protected string programblockHeroPhoto;
        /// <summary>
        /// Shifted start and end time text with an " ET" suffix, built in OnLoad.
        /// </summary>
        protected string timespan;
        protected string sponsorBy;
        protected string showlisthtml;
        protected string Story;
        protected string Teaser;
        protected int programBlockID;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                // The response is cached publicly for cacheSeconds, and SetValidUntilExpires(true)
                // makes the output cache ignore client cache-control headers that would otherwise
                // invalidate it before it expires.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                // The route value is tried first and the query string second; a zero from both is
                // treated as no id, and Response.Redirect with true ends the request before any
                // lookup runs.
                programBlockID = this.Page.RouteData.Values["id"].ToInt();
                if (programBlockID == 0) programBlockID = Request.QueryString["id"].ToInt();
                if (programBlockID == 0)
                    Response.Redirect("/default.aspx", true);
                // The listing page number defaults to 1 when the query string has none.
                page = Request.QueryString["page"].ToInt(1);
                MainNavigationControl.StoryID_To_Use = programBlockID;
                // The sticky footer literal is hidden only when both the footer control and the
                // literal are found; a missing control is skipped rather than raising an error.
                SyroVia.Controls.Footer footer = (SyroVia.Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);

                if (footer != null)
                {
                    System.Web.UI.WebControls.Literal stickyfooternet = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfooternet", footer);

                    if (stickyfooternet != null)
                        stickyfooternet.Visible = false;
                }


                try
                {
                    ProgramBlockController programBlockController = new ProgramBlockController();
                    programBlock = programBlockController.Get(programBlockID);

                    // Page content is filled only for a non-null block whose LinkLine is not
                    // "FAILED"; otherwise every field keeps its default and no meta tags, ads or
                    // schedule are set.
                    if (programBlock != null && programBlock.LinkLine != "FAILED")
                    {
                        programblockphoto = programBlock.ListingHeroImageUrl;
                        programblockHeroPhoto = programBlock.DetailHeroImageUrl;
                        Story = programBlock.Story;

                        Teaser = programBlock.Teaser;

                        if (programBlock.Keywords.IsSet())
                            metaTags.Keywords = programBlock.Keywords;

                        // The placeholder is filled with this page control's ID, not with
                        // programBlockID.
                        metaTags.Template = "programmblockdetail.aspx?id={0}".Plug(this.ID);
                        // The canonical URL joins the scheme, the site host and the request path
                        // with its query, so any "page" parameter is kept in it.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = programBlock.Teaser;
                        // The teaser is blanked when it matches the title ignoring case, e.g.
                        // Teaser "Late Night" and Title "late night" give an empty meta teaser; a
                        // null Teaser or Title would throw here.
                        metaTags.Teaser = programBlock.Teaser.ToLowerInvariant() == programBlock.Title.ToLowerInvariant() ? "" : programBlock.Teaser;
                        metaTags.Title = programBlock.Title;
                        PageTitle = programBlock.Title;

                        // The detail hero image is used when it is not null; otherwise the site's
                        // og.png icon under img_filepath is used as the share image.
                        if (programBlock.DetailHeroImageUrl != null)
                        {
                            metaTags.PhotoURL = programBlock.DetailHeroImageUrl;
                        }
                        else
                            metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                        metaTags.StartPublishDate = programBlock.StartPublishDate.ToString();

                        Master.SiteMetaTags = metaTags;

                        SetupMainmenuitem(programBlock.main_menu_item, MainNavigationControl);
                        MainNavigationControl.MainActive = "Schedule";

                        // The block's own ad tags are used when it has at least one, else the site
                        // defaults; the next line also covers an empty block list.
                        List<AdTagsDisplay> adTagDisplays = (programBlock.ad_tag_list != null && programBlock.ad_tag_list.Count > 0) ? programBlock.ad_tag_list : website.ad_tag_display_defaults;
                        if (adTagDisplays.Count == 0) adTagDisplays = website.ad_tag_display_defaults;// default for rest of site
                        foreach (var adtagdisplay in adTagDisplays)
                        {
                            // ad_type is matched ignoring case to three slots; other types are
                            // ignored, and repeated entries of one type each call SetupAd on the
                            // same control.
                            if (adtagdisplay.ad_type.ToLowerInvariant().Equals("headerscript"))
                                SetupAd(adtagdisplay, headerscript);
                            if (adtagdisplay.ad_type.ToLowerInvariant().Equals("adpos_righta"))
                                SetupAd(adtagdisplay, rectangle1);
                            if (adtagdisplay.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                SetupAd(adtagdisplay, leaderboard);
                        }



                        sponsorBy = programBlock.SubTitle;
                        // Both times are moved one hour later before formatting; for example a
                        // stored 7:00 PM to 9:00 PM block shows as "8:00 PM - 10:00 PM ET" under a
                        // culture whose short time pattern looks like that.
                        timespan = string.Format("{0:t}", programBlock.StartTime.AddHours(1)) + " - " + string.Format("{0:t}", programBlock.EndTime.AddHours(1)) + " ET";

                        // All program blocks in the category for this website, used only to build
                        // the sidebar list.
                        List<ProgramBlock> programBlocks = programBlockController.GetProgramBlocks(ProgramBlock.Category, websiteID);

                        string linelist = "";

                        // Blocks are grouped in fixed order from Monday to Sunday by exact
                        // lowercase match of StartDayOfWeek; a block with any other value, such as
                        // "Monday" without the s, is left out of the sidebar.
                        List<ProgramBlock> daylist = programBlocks.Where(d => d.StartDayOfWeek.ToLowerInvariant() == "mondays").ToList();
                        Helper urlHelper = new Helper();
                        string URLtoBuild = "";

                        foreach (ProgramBlock dayitem in daylist)
                        {
                            URLtoBuild = urlHelper.CleanUpFriendlyURL(dayitem.FriendlyUrl, dayitem.Title);

                            // Each link is built from the block id alone, e.g. id 42 gives
                            // "/programblock/42".
                            linelist += "<li><a href='/programblock/{0}'>{1}</a></li>".Plug(dayitem.ID, dayitem.Title);
                        }
                        daylist = programBlocks.Where(d => d.StartDayOfWeek.ToLowerInvariant() == "tuesdays").ToList();
                        foreach (ProgramBlock dayitem in daylist)
                        {
                            URLtoBuild = urlHelper.CleanUpFriendlyURL(dayitem.FriendlyUrl, dayitem.Title);

                            linelist += "<li><a href='/programblock/{0}'>{1}</a></li>".Plug(dayitem.ID, dayitem.Title);
                        }
                        daylist = programBlocks.Where(d => d.StartDayOfWeek.ToLowerInvariant() == "wednesdays").ToList();
                        foreach (ProgramBlock dayitem in daylist)
                        {
                            URLtoBuild = urlHelper.CleanUpFriendlyURL(dayitem.FriendlyUrl, dayitem.Title);

                            linelist += "<li><a href='/programblock/{0}'>{1}</a></li>".Plug(dayitem.ID, dayitem.Title);
                        }
                        daylist = programBlocks.Where(d => d.StartDayOfWeek.ToLowerInvariant() == "thursdays").ToList();
                        foreach (ProgramBlock dayitem in daylist)
                        {
                            URLtoBuild = urlHelper.CleanUpFriendlyURL(dayitem.FriendlyUrl, dayitem.Title);

                            linelist += "<li><a href='/programblock/{0}'>{1}</a></li>".Plug(dayitem.ID, dayitem.Title);
                        }
                        daylist = programBlocks.Where(d => d.StartDayOfWeek.ToLowerInvariant() == "fridays").ToList();
                        foreach (ProgramBlock dayitem in daylist)
                        {
                            URLtoBuild = urlHelper.CleanUpFriendlyURL(dayitem.FriendlyUrl, dayitem.Title);

                            linelist += "<li><a href='/programblock/{0}'>{1}</a></li>".Plug(dayitem.ID, dayitem.Title);
                        }
                        daylist = programBlocks.Where(d => d.StartDayOfWeek.ToLowerInvariant() == "saturdays").ToList();
                        foreach (ProgramBlock dayitem in daylist)
                        {
                            URLtoBuild = urlHelper.CleanUpFriendlyURL(dayitem.FriendlyUrl, dayitem.Title);

                            linelist += "<li><a href='/programblock/{0}'>{1}</a></li>".Plug(dayitem.ID, dayitem.Title);
                        }
                        daylist = programBlocks.Where(d => d.StartDayOfWeek.ToLowerInvariant() == "sundays").ToList();
                        foreach (ProgramBlock dayitem in daylist)
                        {
                            URLtoBuild = urlHelper.CleanUpFriendlyURL(dayitem.FriendlyUrl, dayitem.Title);

                            linelist += "<li><a href='/programblock/{0}'>{1}</a></li>".Plug(dayitem.ID, dayitem.Title);
                        }

                        // The sidebar list is wrapped in a ul only when at least one block matched
                        // a weekday; otherwise the literal is emptied.
                        if (linelist != "")
                        {
                            AllProgramBlocks.Text = "<ul class='sidebar-nav'>" + linelist + "</ul>";
                        }
                        else
                            AllProgramBlocks.Text = "";

                        // Doing the calendar stuff.
                        SyroVia.Web.ScheduleController scheduleController = new ScheduleController();
                        // The first three letters of the start day become both the feed suffix and
                        // the cache key part, e.g. "Mondays" gives "Mon"; a value shorter than
                        // three characters would throw.
                        string DayOfWeek = programBlock.StartDayOfWeek.Substring(0, 3);
                        string localCacheKey = "cacheKeyShowDay" + websiteID + DayOfWeek;
                        System.Collections.Generic.List<Elsavel.Data.ScheduleWeekdays> startDaySchedule = new System.Collections.Generic.List<Elsavel.Data.ScheduleWeekdays>();

                        // The list was created empty on the line above, so this branch runs on
                        // every request and the feed is read each time, then stored in the cache
                        // under localCacheKey for 300 seconds.
                        if (startDaySchedule == null || startDaySchedule.Count == 0)
                        {
                            try
                            {
                                string feedurl = website.schedule_rssfeed_url + DayOfWeek;
                                // If the feed call throws, startDaySchedule stays the empty list
                                // and that empty list is what gets cached.
                                startDaySchedule = scheduleController.GetScheduleList(websiteID, feedurl, 1, 999, DayOfWeek);
                            }
                            catch (Exception ex)
                            {
                                string exline = ex.StackTrace;
                            }
                            cache.Set(localCacheKey, startDaySchedule, DateTime.UtcNow.AddSeconds(300));
                        }
                        // A block whose start and end days differ crosses midnight, so the end
                        // day's airings are fetched and merged into the start-day list.
                        if (programBlock.StartDayOfWeek != programBlock.EndDayOfWeek)
                        {
                            DayOfWeek = programBlock.EndDayOfWeek.Substring(0, 3);
                            // A different key prefix from the start-day key keeps the two cached
                            // lists apart.
                            string localCacheKey2 = "cacheKeyShowDay2" + websiteID + DayOfWeek;
                            System.Collections.Generic.List<Elsavel.Data.ScheduleWeekdays> endDaySchedule = new System.Collections.Generic.List<Elsavel.Data.ScheduleWeekdays>();

                            // See if the data is cached and if so, use that data instead of retrieving again
                            endDaySchedule = (System.Collections.Generic.List<Elsavel.Data.ScheduleWeekdays>)cache.Get(localCacheKey2);
                            // A cached end-day list is reused only when it holds rows; a missing
                            // or empty entry triggers a fresh fetch, which is then cached for 300
                            // seconds.
                            if (endDaySchedule == null || endDaySchedule.Count == 0)
                            {
                                try
                                {
                                    string feedurl = website.schedule_rssfeed_url + DayOfWeek;
                                    endDaySchedule = scheduleController.GetScheduleList(websiteID, feedurl, 1, 999, DayOfWeek);
                                }
                                catch (Exception ex)
                                {
                                    string exline = ex.StackTrace;
                                }
                                cache.Set(localCacheKey2, endDaySchedule, DateTime.UtcNow.AddSeconds(300));
                            }

                            // Appending to startDaySchedule lets the later end-day filter read
                            // both days from one list.
                            if (endDaySchedule != null && endDaySchedule.Count > 0)
                                startDaySchedule.AddRange(endDaySchedule);
                        }

                        System.Collections.Generic.List<Elsavel.Data.ScheduleWeekdays> shows = new System.Collections.Generic.List<Elsavel.Data.ScheduleWeekdays>();

                        // Only rows whose DOW equals the block's start day ignoring case are kept,
                        // so the merged end-day rows drop out here.
                        shows = startDaySchedule.Where(d => d.DOW.ToLowerInvariant() == programBlock.StartDayOfWeek.ToLowerInvariant()).ToList();


                        string theshows = "";


                        // The same one-hour shift as the displayed time range is used, so the
                        // filters below match the times shown to the reader.
                        DateTime start = programBlock.StartTime.AddHours(1);

                        DateTime end = programBlock.EndTime.AddHours(1);


                        System.String weekDay = programBlock.StartDayOfWeek;

                        System.String weekDayEnd = programBlock.EndDayOfWeek;


                        DateTime today = DateTime.Now;

                        // Today's date combined with the shifted start time, e.g. a 20:00 start on
                        // any date gives today at 20:00.
                        DateTime starttime = new DateTime(today.Year, today.Month, today.Day, start.Hour, start.Minute, start.Second);
                        // One second is taken off the end, so a 22:00 end gives 21:59:59 and an
                        // airing at exactly 22:00 is excluded.
                        DateTime endhours = end.AddSeconds(-1);

                        List<ScheduleWeekdays> airingsFromStart = new List<ScheduleWeekdays>();
                        // Only airings dated at or after today at the start time are kept, so
                        // earlier dates and earlier times today are dropped before the loop.
                        airingsFromStart = shows.Where(d => d.airdatestarttime >= starttime).ToList();


                        shows = airingsFromStart.Where(t => t.airdatestarttime.TimeOfDay >= starttime.TimeOfDay && t.airdatestarttime.ToString("ddd").ToUpper() == weekDay.ToUpper()).ToList();

                        // TEST BLOCK:
                        string scheduleformat = "\r\n<!-- PROGRAM BLOCK SCHEDULE FORMAT\r\n<section aria-label=\"Schedule\">\r\n<div id=\"monday\" class=\"wrapper has-show-times\">\r\n";

                        int counter = 0;

                        foreach (Elsavel.Data.ScheduleWeekdays airing in airingsFromStart)
                        {

                            // The loop walks airingsFromStart; the narrower list just built in
                            // shows is not what it iterates.
                            string airTime = airing.airdatestarttime.TimeOfDay.ToString();
                            // For a block that crosses midnight, the start-day window runs from
                            // the start time to 23:59:59 and adds only the plain text line, not
                            // the formatted markup.
                            if (weekDay != weekDayEnd)
                            {
                                endhours = new DateTime(starttime.Year, starttime.Month, starttime.Day, 23, 59, 59);
                                if (airing.airdatestarttime.TimeOfDay >= starttime.TimeOfDay && airing.airdatestarttime.TimeOfDay < endhours.TimeOfDay)
                                {
                                    theshows += "<strong>{0}</strong>{1}<br />".Plug(String.Format("{0:t}   ", airing.airdatestarttime), System.Web.HttpUtility.HtmlEncode(airing.SeriesTitle));
                                }
                            }
                            else
                            {
                                // For a same-day block, airings from the start time up to the
                                // second before the end are included, e.g. 20:00 to 21:59:59 takes
                                // 21:30 but not 22:00.
                                if (airing.airdatestarttime.TimeOfDay >= starttime.TimeOfDay && airing.airdatestarttime.TimeOfDay < endhours.TimeOfDay)
                                {
                                    theshows += "<strong>{0}</strong>{1}<br />".Plug(String.Format("{0:t}   ", airing.airdatestarttime), System.Web.HttpUtility.HtmlEncode(airing.SeriesTitle));

                                    // TEST BLOCK:
                                                                                                                                scheduleformat += @"
<div class=""row show-item"">
    <div class=""col-xs-12 col-sm-2 col-md-2 col-lg-2 show-time"">
        <h2>{0} <span><strong>{1}</strong> ET</span></h2>
    </div>
    <div class=""col-xs-12 col-sm-8 col-md-8 col-lg-8 show-desc"">
        <div class=""row"">
            <div class=""col-xs-12 col-sm-5 col-md-5 col-lg-5 show-img"">
                <img src=""{2}"" alt='{3}' title='{3}' />
            </div>
            <div class=""col-xs-12 col-sm-7 col-md-7 col-lg-7 show-title"">
                <h3>{3}</h3>
                {4}
                <p>{5}</p>
            </div>
        </div>
    </div>
    <div class=""col-xs-12 col-sm-2 col-md-2 col-lg-2 show-cta"">
        <a href=""{6}"" class=""btn transparent blue"" aria-label=""View Show - {3}"">View Show</a>
        <a href=""#"" class=""show-toggle""><span class=""sr-only"">Hide and Show Description</span><span class=""icon-close"" aria-hidden=""true""></span></a>
    </div>
</div>".Plug(
                                                        airing.airdatestarttime.ToString("hh:mm").TrimStart(new Char[] { '0' }),//{0}
                                                        airing.airdatestarttime.ToString("tt").ToUpper(),//{1}
                                                        System.Web.HttpUtility.HtmlEncode(airing.ListingHeroImageUrl),//{2}
                                                        System.Web.HttpUtility.HtmlEncode(airing.SeriesTitle),//{3}
                                                        System.Web.HttpUtility.HtmlEncode(airing.EpisodeTitle),//{4}
                                                        System.Web.HttpUtility.HtmlEncode(airing.EpisodeDescription),//{5}
                                                        System.Web.HttpUtility.HtmlEncode("/show/" + airing.FriendlyUrl + "/" + airing.showID)//{6}
                                                    );


                                    // The ad block is appended right after the third formatted
                                    // show, since counter is still 2 when that row is added.
                                    if (counter == 2)
                                    {
                                        scheduleformat += @"<div class=""row show-item"">
<div class=""col-xs-12"">
<section class=""ad-wrapper bkg-clear center"">
<div id=""adpos_schedule_1"">
<script>
                                        googletag.cmd.push(function() {googletag.display('adpos_schedule_1');});
                                    </script>
</div>
</section>
</div>
</div>";
                                    }
                                    // counter only counts rows added in the same-day branch, so no
                                    // ad row is placed for a block that crosses midnight.
                                    counter++;
                                }
                            }
                        }
                                                    // The formatted markup opens with "<!--" and closes
                                                    // here with "-->", so once written to the page the
                                                    // browser treats it as a comment and does not render
                                                    // it.
                                                    scheduleformat += "</div></section>\r\n END PROGRAM BLOCK SCHEDULE FORMAT -->";

                        // Next-day airings are added for a block that crosses midnight; the window
                        // runs from midnight to the block's shifted end time.
                        if (weekDay != weekDayEnd)
                        {
                            DateTime endtime = programBlock.EndTime.AddHours(1);
                            // Only TimeOfDay is compared below, so the dates set here have no
                            // effect on which airings match.
                            starttime = new DateTime(starttime.Year, starttime.Month, starttime.AddDays(1).Day, 0, 0, 0);
                            endhours = new DateTime(starttime.Year, starttime.Month, starttime.Day, endtime.Hour, endtime.Minute, endtime.Second);

                            shows = startDaySchedule.Where(d => d.DOW.ToLowerInvariant() == programBlock.EndDayOfWeek.ToLowerInvariant()).ToList();


                            foreach (Elsavel.Data.ScheduleWeekdays airing in shows)
                            {

                                // One minute is taken off the end, so a 02:00 end includes a 01:30
                                // airing but excludes 01:59 and 02:00.
                                if (airing.airdatestarttime.TimeOfDay >= starttime.TimeOfDay && airing.airdatestarttime.TimeOfDay < endhours.AddMinutes(-1).TimeOfDay)
                                    theshows += "<strong>{0}</strong>{1}<br />".Plug(String.Format("{0:t}   ", airing.airdatestarttime), System.Web.HttpUtility.HtmlEncode(airing.SeriesTitle));

                            }
                        }

                        // Get the related AdPositions for the What's On tuner ads.
                        if (programBlock.videoList != null)
                        {
                            Helper adHelper = new Helper();
                            // The video ad tag is looked up in order by first video id, then block
                            // id, network homepage id and website id, stopping at the first value
                            // that is set.
                            string videoAds1 = programBlock.videoList.Count > 0 ? adHelper.getAdTagUrl(AdTagsVideo.Category, programBlock.videoList[0].id, DateTime.Now.AddSeconds(cacheSeconds)) : "";

                            // if some rule was not found then we want to check against the network homepage and website ad tags
                            // if still not found then just move on
                            if (!videoAds1.IsSet())
                                videoAds1 = adHelper.getAdTagUrl(AdTagsVideo.Category, programBlock.ID, DateTime.Now.AddSeconds(cacheSeconds));
                            if (!videoAds1.IsSet())
                                videoAds1 = adHelper.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                            if (!videoAds1.IsSet())
                                videoAds1 = adHelper.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));

                            // The app-relative path of this page, e.g.
                            // "~/ProgramBlockDetail.aspx", is passed as the player's page view
                            // name.
                            string videoPageTitle = this.Page.AppRelativeVirtualPath;

                            // Only the first video in the list is played; both player controls get
                            // it, and the master page is told that a player is present.
                            if (programBlock.videoList.Count > 0)
                            {

                                VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                                VideoPlayerJSControl.videoId = programBlock.videoList[0].id;
                                VideoPlayerJSControl.videoToPlay = programBlock.videoList[0];
                                VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                                VideoPlayerJSControl.mediaAnalyticsPlayerId = SyroVia.Controls.AkamaiPlayerIdValue.ProgramBlock;
                                VideoPlayerJSControl.videoAds = videoAds1;
                                VideoPlayerJSControl.pageView = videoPageTitle;
                                VideoPlayerJSControl.Visible = true;

                                VideoPlayerControl.Visible = true;
                                VideoPlayerControl.videoId = programBlock.videoList[0].id;
                                VideoPlayerControl.videoPlayer = website.vod_video_player;
                                VideoPlayerControl.videoId = programBlock.videoList[0].id;
                                VideoPlayerControl.videoToPlay = programBlock.videoList[0];
                                Master.HasPlayer = true;

                            }
                            else
                            {
                                // With an empty video list both player controls are hidden; with a
                                // null list neither control's visibility is changed.
                                VideoPlayerControl.Visible = false;
                                VideoPlayerJSControl.Visible = false;
                            }

                        }
                        // With no matching airings the schedule panel is hidden and the
                        // ScheduledShows literal is left unset.
                        if (theshows == "")
                            theshowspanel.Visible = false;
                        else
                        ScheduledShows.Text = theshows+"<br/>" + scheduleformat;
                            
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
