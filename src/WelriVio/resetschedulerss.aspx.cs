/*
 * Builds the coming week's schedule for one website as plain-text JSON from a remote feed. OnLoad
 * picks the site and day, with defaults. getScheduleFeed finds the feed URL in the site's group
 * settings, downloads and deserializes it, and keeps entries whose src mentions the day.
 * build_schedule_json then keeps entries airing from today through six days ahead, attaches the
 * matching Show and serializes them. Failures while loading settings or fetching give "[]", while
 * failures on a single entry drop only that entry.
 */
using Elsavel;
using System.Web.UI;
using System.Web.Script.Serialization;
using System.Linq;
using System.Collections.Generic;
using Elsavel.Data;
using System.Globalization;
using System.Threading;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using log4net;
using System;
using SyroVia.Web;

namespace WelriVio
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
            // All work happens only on the first request, not on postbacks.
            if (!this.Page.IsPostBack)
            {
                websiteID = Request["websiteid"].ToInt(0);
                // A missing or unparsable websiteid falls back to a fixed site id.
                if (websiteID == 0) websiteID = 81941;
                dow = Request["dow"];
                // Without a dow value, the page uses today's abbreviated weekday name in the
                // current culture, such as "Tue" in English cultures.
                if (!dow.IsSet()) dow = DateTime.Now.ToString("ddd"); ;
                _jsonDoc = getScheduleFeed(websiteID);
                this.Response.Clear();
                Response.ContentType = "text/plain";
                Response.Write(_jsonDoc);
            }
        }

        private string getScheduleFeed(int websiteID)
        {
            // The logger is created here because both catch blocks below write to it.
            log = LogFactory.Create();
            _jsonDoc = "";
            string results = "";
            try
            {
                WebsiteController wc = new WebsiteController();
                // Index 0 throws if the controller returns no rows. The outer catch turns that
                // into "[]".
                var website = wc.GetFull(websiteID)[0];
                GroupSettings gs = new GroupSettings();
                List<GroupSetting> groupsettings = gs.GetByGroup(website.settings_key);
                List<Schedule> schedule = new List<Schedule>();
                // With no group settings nothing is fetched, and the emptied _jsonDoc is returned
                // as it stands.
                if (groupsettings.Count > 0)
                {
                    // The key is matched case-insensitively by upper-casing both sides. If the
                    // setting is missing, FirstOrDefault gives null, reading Value throws, and the
                    // inner catch returns "[]".
                    string SchedulesJsonURL = groupsettings.FirstOrDefault(f => f.Key.ToUpper() == "schedule_json_url".ToUpper()).Value.ToString();
                    try
                    {
                        WebRequest request = WebRequest.Create(SchedulesJsonURL);
                        request.Method = "GET";
                        request.ContentType = "application/json";
                        // GetResponse throws for non-success HTTP statuses and network errors,
                        // which also end in the inner catch.
                        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                        string jsonString = "";
                        using (StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                        {
                            jsonString = sr.ReadToEnd().Trim();
                            string json = jsonString;
                            if (!_jsonDoc.IsSet())
                            {
                                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                                // DateParseHandling.None keeps date-like JSON strings as plain
                                // strings, so rdate and rtime arrive as the feed wrote them and
                                // are parsed later.
                                Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings() { DateParseHandling = Newtonsoft.Json.DateParseHandling.None, DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Local };
                                schedule = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Schedule>>(json,
                                  settings);
                                // The filter is a case-insensitive substring test. For example,
                                // dow "tue" keeps every entry whose src contains "TUE" anywhere.
                                var ScheduleByDOW = schedule.FindAll(a => a.src.ToUpperInvariant().Contains(dow.ToUpperInvariant()));
                                results = build_schedule_json(ScheduleByDOW.ToList(), websiteID);
                                _jsonDoc = results;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure here is logged, schedule_html gets an error paragraph, and the
                        // page returns "[]".
                        log.Exception(ex, "sc resetschedurlrss.aspx Error" + ex.StackTrace);
                        schedule_html = "<p>Unable to get schedule. SC.ResetScheduleRSS.aspx getschedulefeed calling the schedule feed</p><!-- {0} -->".Plug(ex.Message + "::" + ex.StackTrace);
                        return "[]";
                    }
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, "sc resetschedurlrss.aspx Error" + ex.StackTrace);
                schedule_html = "<p>Unable to get schedule. SC.ResetScheduleRSS.aspx getschedulefeed groupsettings</p><!-- {0} -->".Plug(ex.Message + "::" + ex.StackTrace);
                return "[]";
            }
            // This is reached after a successful build or when there were no settings to read.
            return _jsonDoc;
        }

        /// <summary>
        /// The airdate is computed by parsing rdate and rtime joined by a space. Show data must be
        /// found for an entry to be emitted. Otherwise the entry is logged and skipped, unless
        /// SeriesID gives a direct lookup.
        /// </summary>
        private string build_schedule_json(List<Schedule> schedule, int websiteID)
        {
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            TextInfo Ti = currentCulture.TextInfo;
            List<ScheduleWeekdays> listschedule = new List<ScheduleWeekdays>();
            Show show = new Show();
            ShowsController sc = new ShowsController();
            log = LogFactory.Create();
            foreach (Schedule episode in schedule)
            {
                int count = 0;
                var EpisodeTitle = episode.SeriesTitle.Replace(".", "");
                try
                {
                    var list = schedule.Where(e => e.SeriesTitle == episode.SeriesTitle && e.EpisodeTitle == episode.EpisodeTitle).ToList();

                    //Remove anything that aired before today
                    var airdate = (episode.rdate + " " + episode.rtime).ToDate();
                    if (airdate.Date < DateTime.Now.Date) continue;
                    //Remove anything that airs on or after (today + 7)
                    airdate = (episode.rdate + " " + episode.rtime).ToDate();
                    // For example, run on the 10th of a month, entries dated the 10th through the
                    // 16th remain and the 17th is dropped.
                    if (airdate.Date >= DateTime.Now.AddDays(7).Date) continue;

                    ScheduleWeekdays oitem = new ScheduleWeekdays();
                    // The show is looked up by schedule title, then show title, then sort-by
                    // title, then a positive SeriesID. Without a usable SeriesID the entry is
                    // logged and skipped.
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
                    oitem.SeriesTitle = episode.SeriesTitle;
                    oitem.ScheduleTitle = show.ScheduleTitle;
                    oitem.showID = show.ID;
                    oitem.LinkUrl = show.LinkUrl;
                    // A null ListingImageUrl makes Trim throw, and the entry is then dropped by
                    // the catch.
                    oitem.ListingHeroImageUrl = show.ListingImageUrl.Trim();
                    oitem.FriendlyUrl = show.FriendlyUrl;
                    string ShortName = "";
                    string dowLong = "";
                    // A later match overwrites an earlier one, so with several day tokens in src
                    // the last in check order (MON to SUN) decides DOW.
                    if (episode.src.ToUpper().Contains("MON")) { dowLong = "MONDAYS"; ShortName = "MON"; }
                    if (episode.src.ToUpper().Contains("TUE")) { dowLong = "TUESDAYS"; ShortName = "TUE"; }
                    if (episode.src.ToUpper().Contains("WED")) { dowLong = "WEDNESDAYS"; ShortName = "WED"; }
                    if (episode.src.ToUpper().Contains("THU")) { dowLong = "THURSDAYS"; ShortName = "THU"; }
                    if (episode.src.ToUpper().Contains("FRI")) { dowLong = "FRIDAYS"; ShortName = "FRI"; }
                    if (episode.src.ToUpper().Contains("SAT")) { dowLong = "SATURDAYS"; ShortName = "SAT"; }
                    if (episode.src.ToUpper().Contains("SUN")) { dowLong = "SUNDAYS"; ShortName = "SUN"; }
                    // The same rdate plus rtime text is parsed again. Here it supplies the weekday
                    // abbreviation, the AM/PM designator, the minutes and airdatestarttime.
                    var dt = (episode.rdate + " " + episode.rtime).ToDate();
                    String dateDOW = dt.ToString("ddd");
                    var rtime = episode.rtime;
                    var rdate = episode.rdate;
                    var airtime = episode.rtime;
                    oitem.src = dateDOW + " " + episode.rdate;
                    oitem.rtime = airtime;
                    oitem.rdate = rdate;
                    oitem.SeriesTitle = episode.SeriesTitle;
                    oitem.ScheduleTitle = show.ScheduleTitle;
                    oitem.EpisodeTitle = episode.EpisodeTitle;
                    // Double quotes become apostrophes.
                    oitem.EpisodeDescription = episode.EpisodeDescription.Replace("\"", "'");
                    oitem.newweek = episode.newweek;
                    // The first eight characters of newweek are read as a four-digit year,
                    // two-digit month and two-digit day, then joined with hyphens. A value shorter
                    // than eight characters throws and drops the entry.
                    var newdate = (episode.newweek.Substring(0, 4) + "-" + episode.newweek.Substring(4, 2) + "-" + episode.newweek.Substring(6, 2));
                    DateTime newairdate = newdate.ToDate();
                    // An entry counts as new when its airdate falls on the newweek date.
                    oitem.IsNewEpisode = newairdate.ToDate() == episode.rdate.ToDate() ? "YES" : "NO";
                    oitem.DOW = dowLong;
                    var airTime = airtime;
                    var am_pm = dt.ToString("tt");
                    var airtimeHourOnly = airtime;
                    var MinOnly = dt.ToString("mm");
                    // Both operands equal rtime, so AirTime is rtime plus the AM/PM designator of
                    // the parsed time, whatever the minutes are.
                    oitem.AirTime = MinOnly == "00" ? airtimeHourOnly + am_pm : airTime + am_pm;
                    oitem.airdatestarttime = dt;

                    // Equality comes from ScheduleWeekdays, and the first equal item is kept.
                    if (listschedule.Contains(oitem)) continue;
                    listschedule.Add(oitem);
                }
                catch (Exception ex)
                {
                    string errMsg = ex.StackTrace;
                }
            }
            var json = new JavaScriptSerializer().Serialize(listschedule.ToList<ScheduleWeekdays>());
            // The result is a JSON array, "[]" when nothing qualified, with DateTime values in
            // JavaScriptSerializer's \/Date(milliseconds)\/ form.
            return new JavaScriptSerializer().Serialize(listschedule);
        }
    }
}
