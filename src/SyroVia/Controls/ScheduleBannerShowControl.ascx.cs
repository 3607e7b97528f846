/*
 * Renders one show's weekly airing schedule as two HTML variants, one for network sites and one
 * for magazine-style sites, and sets the "New"/"Next" label for the earliest episode. On first
 * load, OnLoad walks the weekday codes from Helper.GetWeekDayList and picks from EpisodesList the
 * episodes of ShowTitle that air on each day. It keeps them in seven per-day lists, dropping
 * repeats of the same time of day, and appends one schedule item per kept episode to both HTML
 * strings. The website type decides which header and panel stay visible, and the panels are hidden
 * when no episode lands on any day. EpisodesList, ShowTitle and network_website are read during
 * OnLoad, so they must be assigned before it runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Linq;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls {
    /// <summary>
    /// User control whose state is filled once per first request in OnLoad and then read when the
    /// control renders; no other member does work.
    /// </summary>
    public class ScheduleBannerShowControl : BaseUserControl {

        /// <summary>
        /// Set from the earliest episode as the upper-case abbreviated day, a dash and the time,
        /// for example "THU - 6:00 PM".
        /// </summary>
        protected string NewEpisodeDayTime;
        /// <summary>
        /// Holds "New" when the earliest episode's IsNewEpisode flag equals "yes" in any letter
        /// case, otherwise "Next"; it stays null when there are no episodes.
        /// </summary>
        protected string NeworNextEpisode;
        /// <summary>
        /// Always the same span wrapping the label "ET"; no time zone conversion is done on the
        /// episode times.
        /// </summary>
        protected string NewEpisodeTimezone;
        /// <summary>
        /// Holds only the AM/PM designator of the earliest episode, not a zone name.
        /// </summary>
        protected string timezone;
        public string ShowTitle { get; set; }
        public string ListingHeroImageUrl { get; set; }
        /// <summary>
        /// Its id selects the programming row for each weekday, so it must be non-null whenever
        /// EpisodesList has items; otherwise the inner catch logs the failure and no schedule HTML
        /// is set.
        /// </summary>
        public Website network_website { get; set; }
        /// <summary>
        /// May hold episodes of many series; only those whose SeriesTitle equals ShowTitle exactly
        /// (case-sensitive) are scheduled.
        /// </summary>
        public List<ScheduleWeekdays> EpisodesList = new List<ScheduleWeekdays>();
        /// <summary>
        /// Filled only on premium sites, with the first promo of showItem; it stays null when
        /// showItem or its promo list is missing or empty.
        /// </summary>
        public Promo fullEpPromo;
        protected int listingID;
        protected int start;
        protected int take;
        protected int page;
        public BasePage thisPage;
        public string RSSFeedURL { get; set; }
        private int _StoryID_To_Use = 0;
        /// <summary>
        /// Zero means no story was chosen, and OnLoad then falls back to the hosting page's
        /// storyID.
        /// </summary>
        public int StoryID_To_Use {
            get {
                return _StoryID_To_Use;
            }

            set {
                _StoryID_To_Use = value;
            }
        }

        /// <summary>
        /// The network and magazine headers and panels are toggled as pairs: exactly one variant of
        /// each is visible after the website type check.
        /// </summary>
        protected HtmlGenericControl SchedHeader_network;
        protected HtmlGenericControl SchedHeader_mag;
        protected Panel schedulePanel_Network;
        /// <summary>
        /// Receives the accumulated network HTML as raw text, so the markup built in OnLoad is
        /// emitted without encoding.
        /// </summary>
        protected Literal scheduleHTML;
        protected Panel schedulePanel_Mag;
        protected Literal scheduleHTML_mag;

        // SUN
        private List<ScheduleWeekdays> SundayEpisodesList = new List<ScheduleWeekdays>();
        // MON
        private List<ScheduleWeekdays> MondayEpisodesList = new List<ScheduleWeekdays>();
        // TUE
        private List<ScheduleWeekdays> TuesdayEpisodesList = new List<ScheduleWeekdays>();
        // WED
        private List<ScheduleWeekdays> WednesdayEpisodesList = new List<ScheduleWeekdays>();
        // THU
        private List<ScheduleWeekdays> ThursdayEpisodesList = new List<ScheduleWeekdays>();
        // FRI
        private List<ScheduleWeekdays> FridayEpisodesList = new List<ScheduleWeekdays>();
        // SAT
        private List<ScheduleWeekdays> SaturdayEpisodesList = new List<ScheduleWeekdays>();
        protected ListingPage listingPage = new ListingPage();
        public Show showItem { get; set; }
        /// <summary>
        /// Runs base loading first, sets caching, reads query values, and builds the schedule only
        /// when the request is not a postback. Errors in the schedule building are logged and
        /// swallowed, while errors anywhere else are logged and rethrown.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            try {
                base.OnLoad(e);

                thisPage = BasePage;
                // Marks the response as publicly cacheable with an absolute expiry, and
                // SetValidUntilExpires(true) keeps the cached copy in use until it expires even
                // when the browser asks for a fresh one.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // A value set by the host before load is kept; only the default zero is replaced
                // by the page's story id.
                if (StoryID_To_Use == 0)
                    StoryID_To_Use = thisPage.storyID;


                Response.Cache.SetExpires(DateTime.Now.AddSeconds(7200));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // Convert.ToInt32 turns a missing "listing-id" (null) into 0, but a non-numeric
                // value throws a FormatException, which reaches the outer catch and is rethrown.
                listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
                page = Request.QueryString["page"].ToInt(1);

                if (!IsPostBack) {

                    // The full-episode promo is only considered on premium sites; on other sites
                    // fullEpPromo keeps whatever value it already had.
                    if (thisPage.SiteIsPremium) {
                        if (showItem != null && showItem.promo_list != null && showItem.promo_list.Count > 0) {
                            fullEpPromo = showItem.promo_list[0];
                        }
                    }

                    // An RSS URL given by the host wins; the site's schedule feed URL is used only
                    // when it is null or empty.
                    if (String.IsNullOrEmpty(RSSFeedURL)) {
                        RSSFeedURL = BasePage.website.schedule_rssfeed_url;
                    }
                    // The comparison is exact and case-sensitive, so any website_type other than
                    // "Network", including null, selects the magazine variant.
                    if (BasePage.website.website_type == "Network") {
                        SchedHeader_network.Visible = true;
                        SchedHeader_mag.Visible = false;
                        schedulePanel_Network.Visible = true;
                        schedulePanel_Mag.Visible = false;
                    } else {
                        SchedHeader_network.Visible = false;
                        SchedHeader_mag.Visible = true;
                        schedulePanel_Network.Visible = false;
                        schedulePanel_Mag.Visible = true;
                    }

                    // Failures while building the schedule are logged here and do not stop the
                    // page, but then the literals keep their previous text and the panel
                    // visibility stays as set above.
                    try {
                        string today = System.DateTime.Now.ToString("ddd");

                        string networkHtml = "";
                        string magHtml = "";

                        // A null or empty EpisodesList skips all day processing and hides both
                        // panels, and the literals are then set to empty strings.
                        if (EpisodesList != null && EpisodesList.Count > 0) {
                            Helper helper = new Helper();
                            List<string> weekDayList = helper.GetWeekDayList();
                            string weekday = "";
                            // The output follows the order of the list returned by GetWeekDayList,
                            // so the days appear in the HTML in that order.
                            foreach (var weekday1 in weekDayList) {
                                // Determine which day the episodes are on for this particular show
                                switch (weekday1) {
                                    // Maps each three-letter code to the plural upper-case day
                                    // name used in the programming lookup; an unknown code falls
                                    // back to "MONDAYS".
                                    case "MON":
                                        weekday = "MONDAYS";
                                        break;
                                    case "TUE":
                                        weekday = "TUESDAYS";
                                        break;
                                    case "WED":
                                        weekday = "WEDNESDAYS";
                                        break;
                                    case "THU":
                                        weekday = "THURSDAYS";
                                        break;
                                    case "FRI":
                                        weekday = "FRIDAYS";
                                        break;
                                    case "SAT":
                                        weekday = "SATURDAYS";
                                        break;
                                    case "SUN":
                                        weekday = "SUNDAYS";
                                        break;
                                    default:
                                        weekday = "MONDAYS";
                                        break;
                                }

                                // Looks up the programming row for this category, network website
                                // id and day name, once per weekday code.
                                var sql = "select * from stories where category=" + ProgrammingInfo.Category + " and intdata2=" + network_website.id + " and stringdata9='" + weekday + "'";
                                var dr = db.Query(sql);
                                ProgrammingInfo pi = dr.GetTable().ToProgrammingInfo();
                                // Start and end are taken from the programming row and each moved
                                // one hour later.
                                DateTime startTime = pi.StartTime.AddHours(1);
                                DateTime endTime = pi.EndTime.AddHours(1);


                                // Fetching specific episodes for this weekday.  Eliminate duplicates based on air time
                                foreach (ScheduleWeekdays episode in EpisodesList) {
                                    // The inner loop runs again for every weekday code, but each
                                    // branch below only accepts episodes whose air date's
                                    // abbreviated day name matches the current code, so a day list
                                    // is filled only during its own pass.
                                    if (episode.SeriesTitle == ShowTitle) {
                                        // handle Sunday episodes
                                        if (weekday1.ToUpperInvariant().Contains("SUN") && (episode.airdatestarttime.ToString("ddd").ToUpper().Contains(weekday1.ToUpper()))) {
                                            // An episode is added only if no earlier kept Sunday
                                            // episode starts at the same time of day, so 9:00 PM
                                            // airings on two different Sundays produce one item.
                                            // The day match relies on the current culture's "ddd"
                                            // names upper-casing to codes such as "SUN".
                                            if (SundayEpisodesList.Count == 0 || SundayEpisodesList.Find(s => s.airdatestarttime.TimeOfDay == episode.airdatestarttime.TimeOfDay) == null)
                                                SundayEpisodesList.Add(episode);
                                        }
                                        // handle Monday episodes
                                        if (weekday1.ToUpperInvariant().Contains("MON") && episode.airdatestarttime.ToString("ddd").ToUpper().Contains(weekday1.ToUpper())) {
                                            // The same rule applies to Monday: the first episode
                                            // at each time of day is kept and later ones with the
                                            // same clock time are skipped, whatever their date.
                                            if (MondayEpisodesList.Count == 0 || MondayEpisodesList.Find(s => s.airdatestarttime.TimeOfDay == episode.airdatestarttime.TimeOfDay) == null)
                                                MondayEpisodesList.Add(episode);

                                        }
                                        // handle Tuesday episodes
                                        if (weekday1.ToUpperInvariant().Contains("TUE") && (episode.airdatestarttime.ToString("ddd").ToUpper().Contains(weekday1.ToUpper()))) {
                                            // The Tuesday list keeps one episode per distinct time
                                            // of day.
                                            if (TuesdayEpisodesList.Count == 0 || TuesdayEpisodesList.Find(s => s.airdatestarttime.TimeOfDay == episode.airdatestarttime.TimeOfDay) == null) TuesdayEpisodesList.Add(episode);
                                        }
                                        // handle Wednesday episodes
                                        if (weekday1.ToUpperInvariant().Contains("WED") && (episode.airdatestarttime.ToString("ddd").ToUpper().Contains(weekday1.ToUpper()))) {
                                            if (WednesdayEpisodesList.Count == 0 || WednesdayEpisodesList.Find(s => s.airdatestarttime.TimeOfDay == episode.airdatestarttime.TimeOfDay) == null) WednesdayEpisodesList.Add(episode);
                                        }
                                        // handle Thursday episodes
                                        if (weekday1.ToUpperInvariant().Contains("THU") && (episode.airdatestarttime.ToString("ddd").ToUpper().Contains(weekday1.ToUpper()))) {
                                            if (ThursdayEpisodesList.Count == 0 || ThursdayEpisodesList.Find(s => s.airdatestarttime.TimeOfDay == episode.airdatestarttime.TimeOfDay) == null) ThursdayEpisodesList.Add(episode);
                                        }
                                        // handle Friday episodes
                                        if (weekday1.ToUpperInvariant().Contains("FRI") && (episode.airdatestarttime.ToString("ddd").ToUpper().Contains(weekday1.ToUpper()))) {
                                            if (FridayEpisodesList.Count == 0 || FridayEpisodesList.Find(s => s.airdatestarttime.TimeOfDay == episode.airdatestarttime.TimeOfDay) == null) FridayEpisodesList.Add(episode);
                                        }
                                        // handle Saturday episodes
                                        if (weekday1.ToUpperInvariant().Contains("SAT") && (episode.airdatestarttime.ToString("ddd").ToUpper().Contains(weekday1.ToUpper()))) {
                                            if (SaturdayEpisodesList.Count == 0 || SaturdayEpisodesList.Find(s => s.airdatestarttime.TimeOfDay == episode.airdatestarttime.TimeOfDay) == null) SaturdayEpisodesList.Add(episode);
                                        }
                                    }
                                }


                                // Sunday items are written in ascending air date order, so the
                                // earliest Sunday episode comes first.
                                if (weekday1.ToUpper() == "SUN" && SundayEpisodesList.Count > 0 && SundayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0) {

                                    List<ScheduleWeekdays> slist = SundayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    foreach (ScheduleWeekdays t in slist) {
                                        // The time is formatted with "hh:mm" and its leading zero
                                        // trimmed, so 09:30 PM becomes "9:30" and "PM", while
                                        // 10:00 PM stays "10:00". Both go into the {0} and {1}
                                        // slots of the network template.
                                        networkHtml += "<div class='schedule-item'>\r\n                                                    <div class='show-time'>\r\n                                                        <div class='day'>SUN</div>\r\n                                                        <strong>{0}</strong><span>{1} ET</span>\r\n                                                    </div>\r\n                                                </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });

                                        // The magazine template uses the same time and designator
                                        // values with a title-case day label, so both variants
                                        // always list the same episodes.
                                        magHtml += "<div class='schedule-item'>\r\n                                                <div class='label'>Sun</div>\r\n                                                <div class='time'>{0}</div>\r\n                                                <div class='timezone'>{1} ET</div>\r\n                                            </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });
                                    }
                                }

                                // Monday items are emitted in air date order into both HTML
                                // strings.
                                if (weekday1.ToUpper() == "MON" && MondayEpisodesList.Count > 0 && MondayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0) {
                                    List<ScheduleWeekdays> slist = MondayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    foreach (ScheduleWeekdays t in slist) {
                                        networkHtml += "<div class='schedule-item'>\r\n                                                    <div class='show-time'>\r\n                                                        <div class='day'>MON</div>\r\n                                                        <strong>{0}</strong><span>{1} ET</span>\r\n                                                    </div>\r\n                                                </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });

                                        magHtml += "<div class='schedule-item'>\r\n                                                <div class='label'>Mon</div>\r\n                                                <div class='time'>{0}</div>\r\n                                                <div class='timezone'>{1} ET</div>\r\n                                            </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });
                                    }
                                }

                                // Tuesday items are emitted the same way from a sorted copy,
                                // leaving the field's order unchanged.
                                if (weekday1.ToUpper() == "TUE" && TuesdayEpisodesList.Count > 0 && TuesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0) {
                                    List<ScheduleWeekdays> slist = TuesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();

                                    foreach (ScheduleWeekdays t in slist) {
                                        networkHtml += "<div class='schedule-item'>\r\n                                                    <div class='show-time'>\r\n                                                        <div class='day'>TUE</div>\r\n                                                        <strong>{0}</strong><span>{1} ET</span>\r\n                                                    </div>\r\n                                                </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });

                                        magHtml += "<div class='schedule-item'>\r\n                                                <div class='label'>Tue</div>\r\n                                                <div class='time'>{0}</div>\r\n                                                <div class='timezone'>{1} ET</div>\r\n                                            </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });
                                    }
                                }

                                // The Wednesday list is replaced by its sorted copy before
                                // emitting, so the field itself ends up in air date order.
                                if (weekday1.ToUpper() == "WED" && WednesdayEpisodesList.Count > 0 && WednesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0) {
                                    WednesdayEpisodesList = WednesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    foreach (ScheduleWeekdays t in WednesdayEpisodesList) {
                                        networkHtml += "<div class='schedule-item'>\r\n                                                    <div class='show-time'>\r\n                                                        <div class='day'>WED</div>\r\n                                                        <strong>{0}</strong><span>{1} ET</span>\r\n                                                    </div>\r\n                                                </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });

                                        magHtml += "<div class='schedule-item'>\r\n                                                <div class='label'>Wed</div>\r\n                                                <div class='time'>{0}</div>\r\n                                                <div class='timezone'>{1} ET</div>\r\n                                            </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });
                                    }
                                }

                                // Thursday follows the Wednesday pattern: the list is sorted in
                                // place and then emitted to both variants.
                                if (weekday1.ToUpper() == "THU" && ThursdayEpisodesList.Count > 0 && ThursdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0) {
                                    ThursdayEpisodesList = ThursdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    foreach (ScheduleWeekdays t in ThursdayEpisodesList) {
                                        networkHtml += "<div class='schedule-item'>\r\n                                                    <div class='show-time'>\r\n                                                        <div class='day'>THU</div>\r\n                                                        <strong>{0}</strong><span>{1} ET</span>\r\n                                                    </div>\r\n                                                </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });

                                        magHtml += "<div class='schedule-item'>\r\n                                                <div class='label'>Thu</div>\r\n                                                <div class='time'>{0}</div>\r\n                                                <div class='timezone'>{1} ET</div>\r\n                                            </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });
                                    }
                                }

                                // Friday items are sorted into the field and emitted in air date
                                // order.
                                if (weekday1.ToUpper() == "FRI" && FridayEpisodesList.Count > 0 && FridayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0) {
                                    FridayEpisodesList = FridayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    foreach (ScheduleWeekdays t in FridayEpisodesList) {
                                        networkHtml += "<div class='schedule-item'>\r\n                                                    <div class='show-time'>\r\n                                                        <div class='day'>FRI</div>\r\n                                                        <strong>{0}</strong><span>{1} ET</span>\r\n                                                    </div>\r\n                                                </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });

                                        magHtml += "<div class='schedule-item'>\r\n                                                <div class='label'>Fri</div>\r\n                                                <div class='time'>{0}</div>\r\n                                                <div class='timezone'>{1} ET</div>\r\n                                            </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });
                                    }
                                }

                                // Saturday items are sorted into the field and emitted in air date
                                // order.
                                if (weekday1.ToUpper() == "SAT" && SaturdayEpisodesList.Count > 0 && SaturdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0) {
                                    SaturdayEpisodesList = SaturdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    foreach (ScheduleWeekdays t in SaturdayEpisodesList) {
                                        networkHtml += "<div class='schedule-item'>\r\n                                                    <div class='show-time'>\r\n                                                        <div class='day'>SAT</div>\r\n                                                        <strong>{0}</strong><span>{1} ET</span>\r\n                                                    </div>\r\n                                                </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });
                                        magHtml += "<div class='schedule-item'>\r\n                                                <div class='label'>Sat</div>\r\n                                                <div class='time'>{0}</div>\r\n                                                <div class='timezone'>{1} ET</div>\r\n                                            </div>".Plug(new object[] { t.airdatestarttime.ToString("hh:mm").TrimStart('0'), t.airdatestarttime.ToString("tt").ToUpper() });
                                    }
                                }

                            }

                            // EpisodesList can hold items yet fill no day, for example when no
                            // SeriesTitle equals ShowTitle. In that case both panels are hidden,
                            // while the headers keep the visibility chosen earlier.
                            if (SundayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count == 0
                                && MondayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count == 0
                                && TuesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count == 0
                                && WednesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count == 0
                                && ThursdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count == 0
                                && FridayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count == 0
                                && SaturdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count == 0) {
                                // there are no schedule for this show.
                                // don't render the 'see more', 'rss button'
                                // just hide the schedule panel itself.
                                schedulePanel_Network.Visible = false;
                                schedulePanel_Mag.Visible = false;
                            }

                            // Getting the most recent episode.

                            var orderedEpList = EpisodesList.OrderBy(a => a.airdatestarttime).ToList();
                            // After the ascending sort, element 0 is the episode with the earliest
                            // air date and time across all days and titles in EpisodesList.
                            if (orderedEpList != null && orderedEpList.Count > 0) {
                                if (orderedEpList[0].IsNewEpisode.ToLowerInvariant() == "yes")
                                    NeworNextEpisode = "New";
                                else
                                    NeworNextEpisode = "Next";
                            }
                            // This is reached only when EpisodesList is non-empty, so element 0
                            // exists. The value is used as stored; it is not converted to another
                            // zone.
                            var localTime = orderedEpList[0].airdatestarttime;

                            // With "h:mm tt", 18:00 becomes "6:00 PM"; the designator text depends
                            // on the current culture.
                            string time = localTime.ToString("h:mm tt"); // "6:00 PM"
                            timezone = localTime.ToString("tt"); // "AM/PM"

                            NewEpisodeTimezone = "<span> " + "ET" + "</span>";
                            // For an episode on a Thursday at 18:00 this gives "THU - 6:00 PM".
                            NewEpisodeDayTime = localTime.ToString("ddd").ToUpper() + " - " + time;
                        } else {
                            // there are no schedule for this show.
                            // don't render the 'see more', 'rss button'
                            // just hide the schedule panel itself. 
                            schedulePanel_Network.Visible = false;
                            schedulePanel_Mag.Visible = false;
                        }

                        // Both literals are always assigned, even when empty, but only the one
                        // inside the visible panel is shown.
                        scheduleHTML.Text = networkHtml;
                        scheduleHTML_mag.Text = magHtml;

                    } catch (Exception ex) {
                        // Only logs, so the page still renders, possibly without schedule content.
                        log.Exception(ex, ex.Message);
                    }
                }
            } catch (Exception ex) {
                // Errors from caching, query parsing or base loading are logged and then rethrown
                // to the page.
                log.Exception(ex, ex.Message);
                throw (ex);
            }
        }
    }
}
