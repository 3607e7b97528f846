/*
 * Builds the markup for a network site's "What's On" strip. A week of prime-time schedule entries
 * is assembled from a per-day schedule feed and filtered by per-day prime-time settings stored as
 * stories. Up to seven of those entries are turned into show cards, with an ad block after the
 * third. Two caches sit in front of this work, one for the week list and one for the finished
 * HTML, each held for two hours, so the feed and the prime-time query run only on a first load
 * when the list cache is empty. Any exception in OnLoad is logged and swallowed.
 */
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web;


namespace SyroVia.Controls
{
    /// <summary>
    /// Important note to developers: This user control Homepage "What's On" (weekly schedule) is
    /// inherited from BaseUserControl.
    /// </summary>
    public partial class HomePageWhatsOn : BaseUserControl
    {
        #region public attributes

        /// <summary>
        /// Supplies the weekday token list and the show friendly URLs.
        /// </summary>
        protected Elsavel.Helper helper = new Elsavel.Helper();
        /// <summary>
        /// Fetches each day's schedule list from the feed.
        /// </summary>
        protected ScheduleController sc = new ScheduleController();

        /// <summary>
        /// Scratch list holding one day's feed entries inside the rebuild loop.
        /// </summary>
        public List<ScheduleWeekdays> scheduleForDays;
        /// <summary>
        /// Week list rendered by the widget: each day's filtered, time-ordered entries,
        /// concatenated in day-list order; only filled on a first load.
        /// </summary>
        public List<ScheduleWeekdays> scheduleForWeekday;
        public int websiteid;
        public int newTake;
        public int newPage;

        /// <summary>
        /// Ad position A (adpos_rightA) inserted after the third schedule item.
        /// </summary>
        public string adpos_rightA_html
        {
            get;
            set;
        }

        /// <summary>
        /// List of promos that are configured to show.
        /// </summary>
        public List<Promo> HomePageWhatsOnPromos
        {
            get;
            set;
        }

        /// <summary>
        /// List of shows that are set by editors to be shown in the "What's on" widget.
        /// </summary>
        public List<Show> HomePageWhatsOnShows
        {
            get;
            set;
        }

        /// <summary>
        /// CSS information for ads.
        /// </summary>
        public string openTag
        {
            get;
            set;
        }

        /// <summary>
        /// CSS information for ads.
        /// </summary>
        public string closedTag
        {
            get;
            set;
        }

        public string WebsiteType { get; set; }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var page = BasePage;
            // The response is marked publicly cacheable for 4800 seconds whether or not the strip
            // renders anything.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
            Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            // Failures below, including a null website_type or a feed error, are logged and
            // swallowed so the host page still renders without this strip.
            try
            {
                // Only network sites get the strip; for any other type the literal is left
                // untouched.
                if (this.BasePage.website.website_type.ToLowerInvariant() == "network")
                {
                    #region populate data

                    if (!IsPostBack)
                    {
                        // Overwrites the page's cacheKey; the week list is read from and stored
                        // under this per-site key.
                        page.cacheKey = "whatsOnWeek_" + page.websiteID;
                        websiteid = page.websiteID;

                        scheduleForWeekday = new List<ScheduleWeekdays>();

                        // A cache miss yields null, replacing the empty list created just above.
                        scheduleForWeekday = (List<ScheduleWeekdays>)cache.Get(page.cacheKey);

                        if (scheduleForWeekday == null || scheduleForWeekday.Count == 0)
                        {
                            // Without a feed URL nothing is built or cached, and the literal is
                            // left untouched.
                            if (!ObjectExtensions.IsSet(page.website.schedule_rssfeed_url)) return;

                            scheduleForWeekday = new List<ScheduleWeekdays>();
                            //MON, TUE, WED, THU, FRI, SAT, SUN
                            var schedurl = page.website.schedule_rssfeed_url;


                            // These tokens drive the feed URL, the per-day cache key, the
                            // prime-time lookup and the day filter, so they must match the
                            // three-letter cases in the switch below.
                            List<string> weekDays = helper.GetWeekDayList();
                            foreach (var dayofweek in weekDays)
                            {
                                var key = "cacheKeyShowDay" + page.websiteID + dayofweek;
                                // Resetting to null makes the next check always pass, so each day
                                // is fetched from the feed whenever the week list is rebuilt.
                                scheduleForDays = null;
                                if (scheduleForDays == null || scheduleForDays.Count == 0)
                                {
                                    // The day token is appended to the base feed URL, and page 1
                                    // is requested with a page size of 9999.
                                    schedurl = page.website.schedule_rssfeed_url + dayofweek;
                                    // load data from the schedule feed for the day
                                    scheduleForDays = sc.GetScheduleList(
                                            page.websiteID,
                                            schedurl,
                                            1,
                                            9999,
                                            dayofweek
                                            );
                                    // Stored for two hours under the per-site, per-day key.
                                    cache.Set(key,
                                        scheduleForDays,
                                        DateTime.UtcNow.AddSeconds(7200)
                                        );
                                }

                                //load minitued setting from stories
                                var dayMinutiesKey = "";
                                // Maps the token to the plural day name the prime-time stories
                                // use; an unrecognized token falls back to Monday's settings.
                                switch (dayofweek.ToUpper())
                                {
                                    case "MON":
                                        dayMinutiesKey = "MONDAYS";
                                        break;
                                    case "TUE":
                                        dayMinutiesKey = "TUESDAYS";
                                        break;
                                    case "WED":
                                        dayMinutiesKey = "WEDNESDAYS";
                                        break;
                                    case "THU":
                                        dayMinutiesKey = "THURSDAYS";
                                        break;
                                    case "FRI":
                                        dayMinutiesKey = "FRIDAYS";
                                        break;
                                    case "SAT":
                                        dayMinutiesKey = "SATURDAYS";
                                        break;
                                    case "SUN":
                                        dayMinutiesKey = "SUNDAYS";
                                        break;
                                    default:
                                        dayMinutiesKey = "MONDAYS";
                                        break;
                                }


                                // Prime-time settings for this site and day come from the stories
                                // row whose category, intdata2 and stringdata9 match.
                                var primeTimeSQL = "select * from stories where category=" +
                                                ProgrammingInfo.Category + " and intdata2=" + page.websiteID +
                                                " and stringdata9='" + dayMinutiesKey + "'";

                                var primeTimeInfo =
                                    db.Query(primeTimeSQL)
                                    .GetTable()
                                    .ToProgrammingInfo();

                                // The bounds are shifted one hour later. Example: a StartTime of
                                // 19:00 gives 20:00, so a 20:30 airing is kept and a 19:45 one
                                // dropped. A StartTime of 23:30 wraps to 00:30 as a time of day,
                                // which keeps almost every airing of that day.
                                var primetimeStart = primeTimeInfo.StartTime.AddHours(1);
                                var primetimeEnd = primeTimeInfo.EndTime.AddHours(1);

                                var scheduleForDayDay = new List<ScheduleWeekdays>();

                                // Keeps airings at or after the shifted start whose abbreviated
                                // day name, in the current culture and upper-cased, equals the
                                // token; this drops entries for other days.
                                scheduleForDayDay = scheduleForDays
                                                        .Where(t => t.airdatestarttime.TimeOfDay >=
                                                            primetimeStart.TimeOfDay &&
                                                            t.airdatestarttime.ToString("ddd").ToUpper() == dayofweek.ToUpper())
                                                            .ToList();

                                // Sorts the day's airings chronologically.
                                scheduleForDayDay = scheduleForDayDay.OrderBy(o => o.airdatestarttime)
                                                    .ToList();

                                var testDayOfWeek = JSONHelper.ToJSON(scheduleForDayDay);

                                // Days are appended in day-list order, so the week list is grouped
                                // by day rather than sorted across the week.
                                scheduleForWeekday.AddRange(scheduleForDayDay);
                            }
                            //cache the results
                            cache.Set(page.cacheKey,
                                scheduleForWeekday,
                                DateTime.UtcNow.AddSeconds(7200));
                        }

                 

                    }

                    #endregion

                    var newHTML = "";
                    var counter = 0;
                    var scheduleController = new SyroVia.Web.ShowsController();

                    // Finished markup is cached separately per site, so a hit skips the show
                    // lookups and the card building.
                    var cacheKeyHTML = "whatsOnWeek_html_" + page.websiteID;

                    newHTML = (string)cache.Get(cacheKeyHTML);

                    if (newHTML == null || newHTML == "")
                    {

                        // Only the first seven entries are rendered. They come from the earliest
                        // days in day-list order, not from the next seven airings.
                        foreach (var show in scheduleForWeekday.Take(7))
                        {
                            // Each card looks up its show by the entry's showID to build the link.
                            var scheduleShow = scheduleController.GetByID(show.showID, websiteid);
                            var showURL = helper.GenerateShowFriendlyURL(scheduleShow);
                            counter++;

                            var DOW = show.airdatestarttime.ToString("ddd");
                            // Hour without a leading zero plus the designator; for example 20:30
                            // becomes 8:30PM under an English culture.
                            var airTime = show.airdatestarttime.ToString("h:mmtt");

                            // The image URL, link, title and day text are HTML-encoded; the day
                            // text is the entry's own DOW value, and airTime is inserted as
                            // formatted.
                            newHTML += @"<div class='grid-item'>
                                    <div class='lazy feat-img-sm' data-src='{0}'><a href = '{1}' class='article-link'></a></div>
                                    <div class='content'>
                                        <h3><a href = '{1}'>{2}</a></h3>
                                        <p class='by-line'>{3} {4}</p>
                                    </div>
                                </div><!-- .grid-item -->"
                                                        .Plug(
                                                        HttpUtility.HtmlAttributeEncode(show.ListingHeroImageUrl),
                                                        HttpUtility.HtmlAttributeEncode(showURL),
                                                        HttpUtility.HtmlEncode(show.SeriesTitle),
                                                        HttpUtility.HtmlEncode(show.DOW),
                                                        airTime
                                                        );

                            // The ad block is added once, after the third card; with fewer than
                            // three entries it is never added.
                            if (counter == 3)
                            {
                                // Because the ad HTML becomes part of the cached markup, whatever
                                // this request supplied is replayed for up to two hours.
                                newHTML += adpos_rightA_html;
                            }

                        }

                        // Empty output is not cached, so an empty week list is retried on every
                        // request.
                        if (newHTML != "")
                            cache.Set(cacheKeyHTML,
                                newHTML,
                                DateTime.UtcNow.AddSeconds(7200));
                    }

                    whatsOnLiteral.Text = newHTML;
                    newPage = 2;

                }
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace; the exception is not rethrown.
                log.Exception(ex, ex.Message + " : " + ex.StackTrace);
                var test = ex.StackTrace;
            }

        }

    }

}
