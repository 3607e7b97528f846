/*
 * Serves one day's schedule as plain-text JSON and caches the result per website and day for two
 * hours. OnLoad reads websiteid and dow. getScheduleFeed returns a cached document when one
 * exists, and otherwise builds one through SyroVia.build_schedule and build_schedule_json and
 * stores it. Failures in the feed give "[]", while failures on a single entry drop only that
 * entry.
 */
using Elsavel;
using SyroVia.Web;
using System.Web.UI;
using System.Web.Script.Serialization;
using System.Linq;
using System.Collections.Generic;
using Elsavel.Data;
using System.Globalization;
using System.Threading;
using System.Text.RegularExpressions;
using System;

namespace DalmeDex
{
    public partial class ScheduleRSS : System.Web.UI.Page
    {
        public string schedule_html = "";
        public string _jsonDoc = "";
        public int websiteID = 0;
        public string dow = "";
        protected Elsavel.ILog log;

        protected override void OnLoad(EventArgs e)
        {
            // The guard looks only at the query string, although Request[...] would also find the
            // value in form data or cookies.
            if (!string.IsNullOrEmpty(Request.QueryString["websiteid"]))
            {
                websiteID = Request["websiteid"].ToInt(0);
            }
            if (!string.IsNullOrEmpty(Request.QueryString["dow"]))
            {
                dow = Request["dow"];
            }
            _jsonDoc = getScheduleFeed(websiteID, dow);
            // Buffered page output is cleared so that only the JSON text reaches the client.
            this.Response.Clear();
            Response.ContentType = "text/plain";
            Response.Write(_jsonDoc);
        }

        private string getScheduleFeed(int websiteID, string dow)
        {
            _jsonDoc = "";
            string results = "";
            try
            {
                Elsavel.ICache cache = new Elsavel.AspNetCache();
                // The key joins a fixed prefix, the numeric site id and dow as given. For example,
                // websiteID 12 and dow "Mon" give "cacheKeyShowDayJSON12Mon". A different casing
                // of dow is a separate cache entry.
                string CacheKey = "cacheKeyShowDayJSON" + websiteID + dow;
                _jsonDoc = cache.Get(CacheKey).ToStringOrNull();
                // A missing, empty or "[]" cached value triggers a rebuild, so an empty schedule
                // is never served from the cache and is recomputed on each request.
                if (_jsonDoc == null || _jsonDoc == "" || _jsonDoc == "[]")
                {
                    SyroVia.build_schedule bs = new SyroVia.build_schedule(dow, websiteID);
                    var schedule = bs.executedayschedule(dow);
                    _jsonDoc = build_schedule_json(schedule, websiteID);
                    // The expiry is absolute, 7200 seconds (two hours) after the build, measured
                    // in UTC.
                    cache.Set(CacheKey, _jsonDoc, DateTime.UtcNow.AddSeconds(7200));
                }
                return _jsonDoc;
            }
            catch (Exception ex)
            {
                // On any error "[]" is returned and nothing is cached, so the next request tries
                // again.
                log.Exception(ex, "torriria schedulerss.aspx Error:" + ex.StackTrace);
                schedule_html = "<p>Unable to get schedule. TORRIRIA.ScheduleRSS.aspx getschedulefeed</p><!-- {0} -->".Plug(ex.Message + "::" + ex.StackTrace);
                return "[]";
            }
        }

        /// <summary>
        /// Entries dated before today are skipped, along with duplicates and entries whose
        /// processing throws. The remaining entries are enriched from the matching Show and
        /// serialized as a JSON array.
        /// </summary>
        private string build_schedule_json(SyroVia.schedule schedule, int websiteID)
        {
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            TextInfo Ti = currentCulture.TextInfo;
            SyroVia.schedule dayschedule = schedule;
            List<ScheduleWeekdays> listschedule = new List<ScheduleWeekdays>();
            Show show = new Show();
            ShowsController sc = new ShowsController();
            foreach (Schedule episode in dayschedule.entries)
            {
                var list = schedule.entries.Where(e => e.SeriesTitle == episode.SeriesTitle && e.EpisodeTitle == episode.EpisodeTitle).ToList();
                try
                {
                    if (episode.airdatestarttime.Date < DateTime.Now.Date) continue;
                    String SeriesName = Regex.Unescape(episode.SeriesTitle.ToUpperInvariant());

                    // Lookups run in order: schedule title, show title, sort-by title, then a
                    // positive SeriesID. Unlike the reset page, there is no logged skip here, so
                    // show can still be null after this block.
                    show = sc.GetShowByScheduleTitle(websiteID, episode.SeriesTitle);
                    if (show == null)
                    {
                        show = sc.GetShowByShowTitle(websiteID, episode.SeriesTitle);
                        if (show == null)
                        {
                            show = sc.GetShowByShowSortyByTitle(websiteID, episode.SeriesTitle);
                            if (show == null)
                            {
                                if (episode.SeriesID != null && episode.SeriesID.ToInt(0) > 0)
                                    show = sc.GetShowByID(websiteID, episode.SeriesID.ToInt(0));
                            }
                        }
                    }
                    ScheduleWeekdays oitem = new ScheduleWeekdays();
                    // With a null show these fields stay unset. The later show.ScheduleTitle read
                    // then throws, and the catch drops the entry.
                    if (show != null)
                    {
                        oitem.ScheduleTitle = show.ScheduleTitle;
                        oitem.showID = show.ID;
                        oitem.LinkUrl = show.LinkUrl;
                        oitem.ListingHeroImageUrl = show.ListingImageUrl.Trim();
                        oitem.FriendlyUrl = show.FriendlyUrl;
                    }
                    string ShortName = "";
                    string dowLong = "";
                    // The last matching day token wins, so a src containing both "TUE" and "FRI"
                    // is labelled FRIDAYS.
                    if (episode.src.ToUpper().Contains("MON")) { dowLong = "MONDAYS"; ShortName = "MON"; }
                    if (episode.src.ToUpper().Contains("TUE")) { dowLong = "TUESDAYS"; ShortName = "TUE"; }
                    if (episode.src.ToUpper().Contains("WED")) { dowLong = "WEDNESDAYS"; ShortName = "WED"; }
                    if (episode.src.ToUpper().Contains("THU")) { dowLong = "THURSDAYS"; ShortName = "THU"; }
                    if (episode.src.ToUpper().Contains("FRI")) { dowLong = "FRIDAYS"; ShortName = "FRI"; }
                    if (episode.src.ToUpper().Contains("SAT")) { dowLong = "SATURDAYS"; ShortName = "SAT"; }
                    if (episode.src.ToUpper().Contains("SUN")) { dowLong = "SUNDAYS"; ShortName = "SUN"; }

                    String dateDOW = episode.airdatestarttime.ToString("ddd");
                    var rtime = episode.rtime;
                    var rdate = episode.rdate;
                    var airtime = episode.rtime;
                    oitem.src = dateDOW + " " + episode.rdate;
                    oitem.rtime = airtime;
                    oitem.rdate = rdate;
                    oitem.SeriesTitle = episode.SeriesTitle;
                    oitem.ScheduleTitle = show.ScheduleTitle;
                    oitem.EpisodeTitle = episode.EpisodeTitle;
                    oitem.EpisodeDescription = episode.EpisodeDescription;
                    // Only the text "true", ignoring case, counts as new. A null value throws and
                    // the entry is lost.
                    oitem.IsNewEpisode = episode.IsNewEpisode.ToLowerInvariant() == "true" ? "YES" : "NO";
                    oitem.DOW = dowLong;
                    var airTime = airtime;
                    var am_pm = episode.airdatestarttime.ToString("tt");
                    var airtimeHourOnly = airtime;
                    var MinOnly = episode.airdatestarttime.ToString("mm");
                    // Both branches hold rtime, so the result is always rtime plus the current
                    // culture's AM/PM designator. In cultures without one, that designator is
                    // empty.
                    oitem.AirTime = MinOnly == "00" ? airtimeHourOnly + am_pm : airTime + am_pm;
                    oitem.airdatestarttime = episode.airdatestarttime;
                    // Items equal to one already added are skipped, keeping the first occurrence.
                    if (listschedule.Contains(oitem)) continue;
                    listschedule.Add(oitem);
                }
                catch (Exception ex)
                {
                    string errMsg = ex.StackTrace;
                }
            }
            var json = new JavaScriptSerializer().Serialize(listschedule.ToList<ScheduleWeekdays>());
            // An empty list serializes to "[]". DateTime fields use JavaScriptSerializer's
            // \/Date(milliseconds)\/ form.
            return new JavaScriptSerializer().Serialize(listschedule);
        }
    }
}
