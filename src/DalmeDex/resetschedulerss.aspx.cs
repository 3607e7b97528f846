/*
 * Serves one day's TV schedule as plain-text JSON. OnLoad reads websiteid and dow, and
 * getScheduleFeed has SyroVia.build_schedule produce that day's entries. build_schedule_json then
 * maps each entry to a ScheduleWeekdays item filled from the matching Show and serializes the
 * list. Nothing is cached, so every request rebuilds the schedule.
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
    public partial class ResetScheduleRSS : System.Web.UI.Page
    {
        public string schedule_html = "";
        public string _jsonDoc = "";
        public int websiteID = 0;
        public string dow = "";
        protected Elsavel.ILog log;

        protected override void OnLoad(EventArgs e)
        {
            // Request[...] searches the query string, form, cookies and server variables, but this
            // guard only checks the query string. A value is therefore read only when websiteid
            // appears in the URL.
            if (!string.IsNullOrEmpty(Request.QueryString["websiteid"]))
            {
                websiteID = Request["websiteid"].ToInt(0);
            }
            if (!string.IsNullOrEmpty(Request.QueryString["dow"]))
            {
                dow = Request["dow"];
            }
            _jsonDoc = getScheduleFeed(websiteID, dow);
            // Clearing first throws away any buffered output, so the body starts with the JSON,
            // sent as text/plain.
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
                // _jsonDoc was emptied just above, so this condition holds and the schedule is
                // built on every call.
                if (_jsonDoc == null || _jsonDoc == "" || _jsonDoc == "[]")
                {
                    SyroVia.build_schedule bs = new SyroVia.build_schedule(dow, websiteID);
                    var schedule = bs.executedayschedule(dow);
                    _jsonDoc = build_schedule_json(schedule, websiteID);
                }
                return _jsonDoc;
            }
            catch (Exception ex)
            {
                // A failure while building or serializing is logged and becomes an empty JSON
                // array. schedule_html gets an error paragraph that carries the exception text
                // inside an HTML comment.
                log.Exception(ex, "torriria resetschedulerss.aspx Error:" + ex.StackTrace);
                schedule_html = "<p>Unable to get schedule. TORRIRIA.ResetScheduleRSS.aspx getschedulefeed</p><!-- {0} -->".Plug(ex.Message + "::" + ex.StackTrace);
                return "[]";
            }
        }

        /// <summary>
        /// An entry is skipped when it aired before today, when no show matches and it has no
        /// positive SeriesID, when an equal item is already in the list, or when any step for it
        /// throws.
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

                    // Show lookup tries four ways in turn: schedule title, show title, sort-by
                    // title, then SeriesID if it parses to a positive number. The first non-null
                    // result wins.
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
                                {
                                    show = sc.GetShowByID(websiteID, episode.SeriesID.ToInt(0));
                                }
                                else
                                {
                                    log.Info("No show matched schedule title of " + episode.SeriesTitle);
                                    continue;
                                }
                            }
                        }
                    }
                    ScheduleWeekdays oitem = new ScheduleWeekdays();
                    if (show != null)
                    {
                        oitem.ScheduleTitle = show.ScheduleTitle;
                        oitem.showID = show.ID;
                        oitem.LinkUrl = show.LinkUrl;
                        // Trim throws when ListingImageUrl is null, which sends this entry to the
                        // catch below and drops it.
                        oitem.ListingHeroImageUrl = show.ListingImageUrl.Trim();
                        oitem.FriendlyUrl = show.FriendlyUrl;
                    }
                    string ShortName = "";
                    string dowLong = "";
                    // The checks are independent, so the last one that matches wins. A src holding
                    // both "MON" and "SUN" yields SUNDAYS, and a src with no token leaves DOW
                    // empty.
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
                    // "true" in any casing becomes YES and any other value becomes NO. A null
                    // IsNewEpisode throws, so the entry is dropped.
                    oitem.IsNewEpisode = episode.IsNewEpisode.ToLowerInvariant() == "true" ? "YES" : "NO";
                    oitem.DOW = dowLong;
                    var airTime = airtime;
                    var am_pm = episode.airdatestarttime.ToString("tt");
                    var airtimeHourOnly = airtime;
                    var MinOnly = episode.airdatestarttime.ToString("mm");
                    // Both branches add to rtime, so AirTime is rtime followed by the culture's
                    // AM/PM designator whatever the minutes are. For example, rtime "8:00" with
                    // designator "PM" gives "8:00PM".
                    oitem.AirTime = MinOnly == "00" ? airtimeHourOnly + am_pm : airTime + am_pm;
                    oitem.airdatestarttime = episode.airdatestarttime;
                    // Duplicates are judged by ScheduleWeekdays equality, and the first item added
                    // is kept.
                    if (listschedule.Contains(oitem)) continue;
                    listschedule.Add(oitem);
                }
                catch (Exception ex)
                {
                    string errMsg = ex.StackTrace;
                }
            }
            var json = new JavaScriptSerializer().Serialize(listschedule.ToList<ScheduleWeekdays>());
            // JavaScriptSerializer writes the list as a JSON array, with DateTime values in its
            // \/Date(milliseconds)\/ form. An empty list gives "[]".
            return new JavaScriptSerializer().Serialize(listschedule);
        }
    }
}
