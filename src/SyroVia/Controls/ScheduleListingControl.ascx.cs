/*
 * Renders a week of broadcast schedule into two literals: a tab strip with one link per day, and a
 * set of day panels holding one row per episode. On a first (non-postback) load it looks for both
 * strings in the shared cache under keys built from the site id and the listing-id query value,
 * and on a hit it writes them and stops. Otherwise it walks the helper's weekday list and gets
 * each day's episodes from the per-day cache or from the schedule controller. It files them into
 * the day lists by air date, sorts them and appends markup, then caches both strings for the
 * page's cacheSeconds.
 */
using log4net;
using Newtonsoft.Json;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;


namespace SyroVia.Controls
{
    public partial class ScheduleListingControl : BaseUserControl
    {
        #region Variables

        /// <summary>
        /// Backing store for StoryID_To_Use. The value 0 marks it as unset, and OnLoad then
        /// replaces it with the page's story id, so a host that wants a specific story must set it
        /// before the load phase.
        /// </summary>
        private int _StoryID_To_Use = 0;
        /// <summary>
        /// Parsed from the listing-id query value on every load. It goes into both HTML cache keys
        /// and into each tab link, so different listings get separate cached HTML, while the
        /// per-day episode keys ignore it.
        /// </summary>
        protected int listingID;
        protected int start;
        protected int take;
        /// <summary>
        /// Page number from the page query value. It is passed, together with a take of 9999, to
        /// GetScheduleList whenever a day's episodes are not found in the cache.
        /// </summary>
        protected int page;

        /// <summary>
        /// One list per weekday, filled only while the loop is on that day: an episode joins a list
        /// when the abbreviated day name of its airdatestarttime matches the current item. The
        /// lists live on the instance and start empty for each control instance. They are not
        /// cached; only the final HTML is.
        /// </summary>
        private List<ScheduleWeekdays> SundayEpisodesList = new List<ScheduleWeekdays>();
        private List<ScheduleWeekdays> MondayEpisodesList = new List<ScheduleWeekdays>();
        private List<ScheduleWeekdays> TuesdayEpisodesList = new List<ScheduleWeekdays>();
        private List<ScheduleWeekdays> WednesdayEpisodesList = new List<ScheduleWeekdays>();
        private List<ScheduleWeekdays> ThursdayEpisodesList = new List<ScheduleWeekdays>();
        private List<ScheduleWeekdays> FridayEpisodesList = new List<ScheduleWeekdays>();
        private List<ScheduleWeekdays> SaturdayEpisodesList = new List<ScheduleWeekdays>();

        protected ListingPage listingPage = new ListingPage();

        protected string day { set; get; }
        /// <summary>
        /// Story id for this control. A host may set it before the load phase; if it is still 0
        /// when OnLoad runs, OnLoad copies basePage.storyID into it. Nothing else in this control
        /// reads it.
        /// </summary>
        public int StoryID_To_Use
        {
            get
            {
                return _StoryID_To_Use;
            }
            set
            {
                _StoryID_To_Use = value;
            }
        }

        #endregion


        /// <summary>
        /// Runs the whole build in the load phase. The outer try logs and rethrows anything from
        /// reading the base page, setting cache headers or parsing the query string. The inner try
        /// around the schedule build logs and swallows its errors, so a failing feed leaves the two
        /// literals empty instead of failing the page.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {

            try
            {
                base.OnLoad(e);
                var basePage = this.BasePage;

                // These headers are set on every load, postbacks included. They let any cache,
                // public ones too, store the response for 4800 seconds (80 minutes) counted from
                // the server's local clock.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                // With this set, ASP.NET keeps the cached output until it expires and ignores
                // cache-invalidation headers sent by the client.
                Response.Cache.SetValidUntilExpires(true);

                // A value of 0 means no host set a story id, so the page's own story id is used.
                if (StoryID_To_Use == 0)
                    StoryID_To_Use = basePage.storyID;

                // Convert.ToInt32 turns a missing listing-id into 0, so the HTML keys then end in
                // _0 and the tab links carry listing-id=0. A non-numeric value throws a
                // FormatException, which the outer catch logs and rethrows.
                listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
                page = Request.QueryString["page"].ToInt(1);

                // The schedule is looked up and built only on the first request. On a postback
                // this whole block is skipped, so neither the cache lookup nor the rebuild
                // happens.
                if (!IsPostBack)
                {
                    var scheduleURL = this.BasePage.website.schedule_rssfeed_url;
                    int websiteID = this.BasePage.websiteID;
                    // The site id is the site part of every cache key built below, both for the
                    // finished HTML and for each day's episode list.
                    int WebSiteHighlightDaySchedule = websiteID;
                    
                    // Any failure inside the build jumps to the catch below before either literal
                    // or the cache is written. Nothing partial is cached, and the next first-load
                    // request tries the build again.
                    try
                    {
                        ScheduleController schedulecontroller = new ScheduleController();
                        // Today's abbreviated day name, from the server's local clock in the
                        // current culture. It is lowercased and compared with each lowercased item
                        // to mark today's tab active; with an English culture on a Tuesday it is
                        // Tue, which matches TUE.
                        string currentWeekDay = DateTime.Now.ToString("ddd");
                        // InnerHtml gathers the day panels and TabHTML the tab list items. Both
                        // start empty and are appended to in weekday order.
                        string InnerHtml = "";
                        string TabHTML = "";

                        // The tabs link to the listing, so both keys hold the site and the listing.
                        string cacheKeyShowDayHtml = "cacheKeyShowDayHtml" + WebSiteHighlightDaySchedule + "_" + listingID;
                        // For site 3 and listing 7 the keys are cacheKeyShowDayHtml3_7 and
                        // cacheKeyShowDayTabs3_7.
                        string cacheKeyShowDayTabs = "cacheKeyShowDayTabs" + WebSiteHighlightDaySchedule + "_" + listingID;
                        // This is empty when nothing is cached under the key.
                        InnerHtml = (string)cache.Get(cacheKeyShowDayHtml) ?? "";

                        // When finished HTML is already cached for this site, it and its tabs are
                        // written and the method returns here and skips the whole rebuild.
                        if (InnerHtml.IsSet())
                        {
                            // Only the HTML entry was checked. The tabs come from their own entry,
                            // so if that entry alone is missing, the cast yields null and the tab
                            // literal gets null text.
                            scheduletabs.Text = (string)cache.Get(cacheKeyShowDayTabs);
                            scheduleHTML.Text = InnerHtml;
                            // Returning here leaves the day lists empty and skips the cache write,
                            // which happens only at the end of a full build.
                            return;
                        }

                        Helper help = new Helper();
                        // The order of this list sets both the tab order and the panel order.
                        // Items are compared in upper case with the codes MON to SUN, so an item
                        // outside those codes that has episodes gets a tab but no panel.
                        var lstWeekDay = help.GetWeekDayList();
                        string fullDayName = "";
                        foreach (var item in lstWeekDay)
                        {
                            // Key for one day's episodes, with no listing id and no separator:
                            // site 3 and item MON give cacheKeyShowDay3MON. This control only
                            // reads this key; a miss falls through to the schedule controller
                            // below.
                            string cacheKeyShowDay = "cacheKeyShowDay" + WebSiteHighlightDaySchedule + item;
                            List<ScheduleWeekdays> episodes = new List<ScheduleWeekdays>();
                            // The cached object is cast straight to the list type. A value of
                            // another type throws, and the inner catch logs it, which ends the
                            // whole build.
                            episodes = (List<ScheduleWeekdays>)cache.Get(cacheKeyShowDay);
                            // An empty cached list counts as a miss, so a day with no episodes is
                            // fetched again on every rebuild. The fetched list is not stored back
                            // into the cache here.
                            if (episodes == null || episodes.Count == 0)
                                episodes = schedulecontroller.GetScheduleList(basePage.websiteID, basePage.website.schedule_rssfeed_url, page, 9999, item);

                            // A day with no episodes gets neither a tab nor a panel.
                            if (episodes.Count > 0)
                            {
                                switch (item)
                                {
                                    case "MON":
                                        fullDayName = "MONDAYS";
                                        break;
                                    case "TUE":
                                        fullDayName = "TUESDAYS";
                                        break;
                                    case "WED":
                                        fullDayName = "WEDNESDAYS";
                                        break;
                                    case "THU":
                                        fullDayName = "THURSDAYS";
                                        break;
                                    case "FRI":
                                        fullDayName = "FRIDAYS";
                                        break;
                                    case "SAT":
                                        fullDayName = "SATURDAYS";
                                        break;
                                    case "SUN":
                                        fullDayName = "SUNDAYS";
                                        break;
                                    default:
                                        fullDayName = "MONDAYS";
                                        break;
                                }

                                // The placeholders are the lowercase day for the link, the
                                // uppercase day for the label, the active class and the listing.
                                // For item "TUE" on a Tuesday and listing 7 this gives <li><a
                                // href='schedule.aspx?listing-id=7&day=tue' class='active'>TUE</a></li>.
                                TabHTML += "<li><a href='schedule.aspx?listing-id={3}&day={0}' {2}>{1}</a></li>".Plug(item.ToLower(), item.ToUpper(), item.ToLower() == currentWeekDay.ToLower() ? "class='active'" : "", listingID);

                                // Each episode returned for the day is kept only if its
                                // airdatestarttime falls on that same day: the date's abbreviated
                                // name in the current culture, upper-cased, must contain the item.
                                // An episode dated on another day is left out of every panel. For
                                // a three-letter item, only the check for that code can pass.
                                foreach (var sw in episodes)
                                {
                                    // Example: for item SUN, an episode whose airdatestarttime is
                                    // a Sunday formats as Sun, upper-cases to SUN and is added,
                                    // while one dated Monday gives MON and is skipped.
                                    if (item.ToUpperInvariant().Contains("SUN") && sw.airdatestarttime.ToString("ddd").ToUpper().Contains(item.ToUpper()))
                                        SundayEpisodesList.Add(sw);
                                    if (item.ToUpperInvariant().Contains("MON") && sw.airdatestarttime.ToString("ddd").ToUpper().Contains(item.ToUpper()))
                                        MondayEpisodesList.Add(sw);
                                    if (item.ToUpperInvariant().Contains("TUE") && sw.airdatestarttime.ToString("ddd").ToUpper().Contains(item.ToUpper()))
                                        TuesdayEpisodesList.Add(sw);
                                    if (item.ToUpperInvariant().Contains("WED") && sw.airdatestarttime.ToString("ddd").ToUpper().Contains(item.ToUpper()))
                                        WednesdayEpisodesList.Add(sw);
                                    if (item.ToUpperInvariant().Contains("THU") && sw.airdatestarttime.ToString("ddd").ToUpper().Contains(item.ToUpper()))
                                        ThursdayEpisodesList.Add(sw);
                                    if (item.ToUpperInvariant().Contains("FRI") && sw.airdatestarttime.ToString("ddd").ToUpper().Contains(item.ToUpper()))
                                        FridayEpisodesList.Add(sw);
                                    if (item.ToUpperInvariant().Contains("SAT") && sw.airdatestarttime.ToString("ddd").ToUpper().Contains(item.ToUpper()))
                                        SaturdayEpisodesList.Add(sw);
                                }

                               
                                // Only the block matching the current item runs, so panels appear
                                // in the order of the weekday list. Each panel's id is the
                                // lowercase day, the same value the tab passes as day.
                                if (item.ToUpper() == "SUN" && SundayEpisodesList.Count > 0 && SundayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
                                {
                                    // Rows are ordered by airdatestarttime ascending, but the time
                                    // shown in each row comes from rtime. One field decides the
                                    // order and the other the display, so they can disagree if the
                                    // feed sets them differently.
                                    var sortedEpisodes = SundayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    InnerHtml += "<div id='sun'>";
                                    // A start at 00:15 formats with hh as 12:15 and shows as 12:15
                                    // with AM in an English culture. TrimStart removes only
                                    // leading zeros, so 10:00 stays 10:00.
                                    foreach (var sw in sortedEpisodes)
                                    {
                                        // {0} is the 12-hour time with the leading zero trimmed,
                                        // so 09:30 shows as "9:30". {1} is the AM/PM marker in
                                        // upper case. {3}, the series title, fills the alt text,
                                        // the title and the heading. {4}, the episode title, is
                                        // placed directly between the tags. Every feed-supplied
                                        // field is HTML- or attribute-encoded.
                                        InnerHtml += ("<div class='row show-item'>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-time'>\r\n" +
                                            "                                                            <h2>{0} <span><strong>{1}</strong> E</span></h2>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-8 col-md-8 col-lg-8 show-desc'>\r\n" +
                                            "                                                        <div class='row'>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-5 col-md-5 col-lg-5 show-img'>\r\n" +
                                            "                                                                <img src='{2}' alt='{3}' title='{3}' />\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-7 col-md-7 col-lg-7 show-title'>\r\n" +
                                            "                                                                <h3>{3}</h3>\r\n" +
                                            "                                                                {4}\r\n" +
                                            "                                                                <p>{5}</p>\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                        </div>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-cta'>\r\n" +
                                            "                                                        <a href='#' class='btn transparent blue'>View Show</a>\r\n" +
                                            "                                                        <a href='#' class='show-toggle'><span class='icon-close'></span></a>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                             </div>").Plug(sw.rtime.ToDate().ToString("hh:mm").TrimStart('0'), sw.rtime.ToDate().ToString("tt").ToUpper(), HttpUtility.HtmlAttributeEncode(sw.ListingHeroImageUrl), HttpUtility.HtmlEncode(sw.SeriesTitle), HttpUtility.HtmlEncode(sw.EpisodeTitle), HttpUtility.HtmlEncode(sw.EpisodeDescription));
                                    }
                                    // Closes the Sunday panel; every day panel ends with this same
                                    // closing tag and marker comment.
                                    InnerHtml += "</div><!-- .tab -->";
                                }
                                // Same as the Sunday block, for Monday: a sorted copy goes into a
                                // local variable, the panel gets id mon, and each row uses the
                                // same template and encoded fields.
                                if (item.ToUpper() == "MON" && MondayEpisodesList.Count > 0 && MondayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
                                {
                                    var sortedEpisodes = MondayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    InnerHtml += "<div id='mon'>";
                                    foreach (var sw in sortedEpisodes)
                                    {
                                        // Row markup and placeholders are identical to the Sunday
                                        // template. A change to the row layout has to be repeated
                                        // in all seven day blocks to keep the panels consistent.
                                        InnerHtml += ("<div class='row show-item'>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-time'>\r\n" +
                                            "                                                            <h2>{0} <span><strong>{1}</strong> E</span></h2>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-8 col-md-8 col-lg-8 show-desc'>\r\n" +
                                            "                                                        <div class='row'>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-5 col-md-5 col-lg-5 show-img'>\r\n" +
                                            "                                                                <img src='{2}' alt='{3}' title='{3}' />\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-7 col-md-7 col-lg-7 show-title'>\r\n" +
                                            "                                                                <h3>{3}</h3>\r\n" +
                                            "                                                                {4}\r\n" +
                                            "                                                                <p>{5}</p>\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                        </div>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-cta'>\r\n" +
                                            "                                                        <a href='#' class='btn transparent blue'>View Show</a>\r\n" +
                                            "                                                        <a href='#' class='show-toggle'><span class='icon-close'></span></a>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                             </div>").Plug(sw.rtime.ToDate().ToString("hh:mm").TrimStart('0'), sw.rtime.ToDate().ToString("tt").ToUpper(), HttpUtility.HtmlAttributeEncode(sw.ListingHeroImageUrl), HttpUtility.HtmlEncode(sw.SeriesTitle), HttpUtility.HtmlEncode(sw.EpisodeTitle), HttpUtility.HtmlEncode(sw.EpisodeDescription));
                                    }

                                    // Closes the Monday panel.
                                    InnerHtml += "</div><!-- .tab -->";
                                }
                                // Tuesday panel, built the same way as Sunday and Monday with id
                                // tue.
                                if (item.ToUpper() == "TUE" && TuesdayEpisodesList.Count > 0 && TuesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
                                {
                                    var sortedEpisodes = TuesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    InnerHtml += "<div id='tue'>";
                                    foreach (var sw in sortedEpisodes)
                                    {
                                        InnerHtml += ("<div class='row show-item'>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-time'>\r\n" +
                                            "                                                            <h2>{0} <span><strong>{1}</strong> E</span></h2>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-8 col-md-8 col-lg-8 show-desc'>\r\n" +
                                            "                                                        <div class='row'>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-5 col-md-5 col-lg-5 show-img'>\r\n" +
                                            "                                                                <img src='{2}' alt='{3}' title='{3}' />\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-7 col-md-7 col-lg-7 show-title'>\r\n" +
                                            "                                                                <h3>{3}</h3>\r\n" +
                                            "                                                                {4}\r\n" +
                                            "                                                                <p>{5}</p>\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                        </div>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-cta'>\r\n" +
                                            "                                                        <a href='#' class='btn transparent blue'>View Show</a>\r\n" +
                                            "                                                        <a href='#' class='show-toggle'><span class='icon-close'></span></a>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                             </div>").Plug(sw.rtime.ToDate().ToString("hh:mm").TrimStart('0'), sw.rtime.ToDate().ToString("tt").ToUpper(), HttpUtility.HtmlAttributeEncode(sw.ListingHeroImageUrl), HttpUtility.HtmlEncode(sw.SeriesTitle), HttpUtility.HtmlEncode(sw.EpisodeTitle), HttpUtility.HtmlEncode(sw.EpisodeDescription));
                                    }
                                    // Closes the Tuesday panel.
                                    InnerHtml += "</div><!-- .tab -->";
                                }
                                // From Wednesday on, the day list field itself is replaced by its
                                // sorted copy instead of using a local variable. The rendered
                                // output matches what the earlier days produce.
                                if (item.ToUpper() == "WED" && WednesdayEpisodesList.Count > 0 && WednesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
                                {
                                    // Overwriting the field is harmless here because each day list
                                    // is filled and read only during its own day's pass through
                                    // the loop.
                                    WednesdayEpisodesList = WednesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    InnerHtml += "<div id='wed'>";
                                    foreach (var sw in WednesdayEpisodesList)
                                    {
                                        InnerHtml += ("<div class='row show-item'>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-time'>\r\n" +
                                            "                                                            <h2>{0} <span><strong>{1}</strong> E</span></h2>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-8 col-md-8 col-lg-8 show-desc'>\r\n" +
                                            "                                                        <div class='row'>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-5 col-md-5 col-lg-5 show-img'>\r\n" +
                                            "                                                                <img src='{2}' alt='{3}' title='{3}' />\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-7 col-md-7 col-lg-7 show-title'>\r\n" +
                                            "                                                                <h3>{3}</h3>\r\n" +
                                            "                                                                {4}\r\n" +
                                            "                                                                <p>{5}</p>\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                        </div>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-cta'>\r\n" +
                                            "                                                        <a href='#' class='btn transparent blue'>View Show</a>\r\n" +
                                            "                                                        <a href='#' class='show-toggle'><span class='icon-close'></span></a>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                             </div>").Plug(sw.rtime.ToDate().ToString("hh:mm").TrimStart('0'), sw.rtime.ToDate().ToString("tt").ToUpper(), HttpUtility.HtmlAttributeEncode(sw.ListingHeroImageUrl), HttpUtility.HtmlEncode(sw.SeriesTitle), HttpUtility.HtmlEncode(sw.EpisodeTitle), HttpUtility.HtmlEncode(sw.EpisodeDescription));
                                    }
                                    // Closes the Wednesday panel.
                                    InnerHtml += "</div><!-- .tab -->";
                                }
                                // Thursday panel, id thu, sorted and rendered like Wednesday.
                                if (item.ToUpper() == "THU" && ThursdayEpisodesList.Count > 0 && ThursdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
                                {
                                    ThursdayEpisodesList = ThursdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    InnerHtml += "<div id='thu'>";
                                    foreach (var sw in ThursdayEpisodesList)
                                    {
                                        InnerHtml += ("<div class='row show-item'>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-time'>\r\n" +
                                            "                                                            <h2>{0} <span><strong>{1}</strong> E</span></h2>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-8 col-md-8 col-lg-8 show-desc'>\r\n" +
                                            "                                                        <div class='row'>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-5 col-md-5 col-lg-5 show-img'>\r\n" +
                                            "                                                                <img src='{2}' alt='{3}' title='{3}' />\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-7 col-md-7 col-lg-7 show-title'>\r\n" +
                                            "                                                                <h3>{3}</h3>\r\n" +
                                            "                                                                {4}\r\n" +
                                            "                                                                <p>{5}</p>\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                        </div>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-cta'>\r\n" +
                                            "                                                        <a href='#' class='btn transparent blue'>View Show</a>\r\n" +
                                            "                                                        <a href='#' class='show-toggle'><span class='icon-close'></span></a>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                             </div>").Plug(sw.rtime.ToDate().ToString("hh:mm").TrimStart('0'), sw.rtime.ToDate().ToString("tt").ToUpper(), HttpUtility.HtmlAttributeEncode(sw.ListingHeroImageUrl), HttpUtility.HtmlEncode(sw.SeriesTitle), HttpUtility.HtmlEncode(sw.EpisodeTitle), HttpUtility.HtmlEncode(sw.EpisodeDescription));
                                    }
                                    InnerHtml += "</div><!-- .tab -->";
                                }
                                // Friday panel, id fri, sorted and rendered like Wednesday.
                                if (item.ToUpper() == "FRI" && FridayEpisodesList.Count > 0 && FridayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
                                {
                                    FridayEpisodesList = FridayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    InnerHtml += "<div id='fri'>";
                                    foreach (var sw in FridayEpisodesList)
                                    {
                                        // The Plug call below is split over several lines, but its
                                        // arguments and their encoding match every other day.
                                        InnerHtml += ("<div class='row show-item'>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-time'>\r\n" +
                                            "                                                            <h2>{0} <span><strong>{1}</strong> E</span></h2>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-8 col-md-8 col-lg-8 show-desc'>\r\n" +
                                            "                                                        <div class='row'>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-5 col-md-5 col-lg-5 show-img'>\r\n" +
                                            "                                                                <img src='{2}' alt='{3}' title='{3}' />\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-7 col-md-7 col-lg-7 show-title'>\r\n" +
                                            "                                                                <h3>{3}</h3>\r\n" +
                                            "                                                                {4}\r\n" +
                                            "                                                                <p>{5}</p>\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                        </div>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-cta'>\r\n" +
                                            "                                                        <a href='#' class='btn transparent blue'>View Show</a>\r\n" +
                                            "                                                        <a href='#' class='show-toggle'><span class='icon-close'></span></a>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                             </div>").Plug(sw.rtime.ToDate().ToString("hh:mm").TrimStart('0'),
                                               sw.rtime.ToDate().ToString("tt").ToUpper(),
                                               HttpUtility.HtmlAttributeEncode(sw.ListingHeroImageUrl),
                                               HttpUtility.HtmlEncode(sw.SeriesTitle), HttpUtility.HtmlEncode(sw.EpisodeTitle), HttpUtility.HtmlEncode(sw.EpisodeDescription));
                                    }

                                    // Closes the Friday panel.
                                    InnerHtml += "</div><!-- .tab -->";
                                }
                                // Saturday panel, id sat, sorted and rendered like Wednesday.
                                if (item.ToUpper() == "SAT" && SaturdayEpisodesList.Count > 0 && SaturdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
                                {
                                    SaturdayEpisodesList = SaturdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
                                    InnerHtml += "<div id='sat'>";
                                    foreach (var sw in SaturdayEpisodesList)
                                    {
                                        InnerHtml += ("<div class='row show-item'>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-time'>\r\n" +
                                            "                                                            <h2>{0} <span><strong>{1}</strong> E</span></h2>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-8 col-md-8 col-lg-8 show-desc'>\r\n" +
                                            "                                                        <div class='row'>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-5 col-md-5 col-lg-5 show-img'>\r\n" +
                                            "                                                                <img src='{2}' alt='{3}' title='{3}' />\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                            <div class='col-xs-12 col-sm-7 col-md-7 col-lg-7 show-title'>\r\n" +
                                            "                                                                <h3>{3}</h3>\r\n" +
                                            "                                                                {4}\r\n" +
                                            "                                                                <p>{5}</p>\r\n" +
                                            "                                                            </div>\r\n" +
                                            "                                                        </div>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                                    <div class='col-xs-12 col-sm-2 col-md-2 col-lg-2 show-cta'>\r\n" +
                                            "                                                        <a href='#' class='btn transparent blue'>View Show</a>\r\n" +
                                            "                                                        <a href='#' class='show-toggle'><span class='icon-close'></span></a>\r\n" +
                                            "                                                    </div>\r\n" +
                                            "                                             </div>").Plug(sw.rtime.ToDate().ToString("hh:mm").TrimStart('0'), sw.rtime.ToDate().ToString("tt").ToUpper(), HttpUtility.HtmlAttributeEncode(sw.ListingHeroImageUrl), HttpUtility.HtmlEncode(sw.SeriesTitle), HttpUtility.HtmlEncode(sw.EpisodeTitle), HttpUtility.HtmlEncode(sw.EpisodeDescription));
                                    }
                                    // Closes the Saturday panel.
                                    InnerHtml += "</div><!-- .tab -->";
                                }

                            }
                        }
                        // Both literals are written only after every day has been processed.
                        scheduletabs.Text = TabHTML;
                        scheduleHTML.Text = InnerHtml;
                        // Both strings are cached with an absolute expiry of basePage.cacheSeconds
                        // from now in UTC. Later first loads for the same site and listing then
                        // take the early return above until the entries expire.
                        cache.Set(cacheKeyShowDayTabs, TabHTML, DateTime.UtcNow.AddSeconds(basePage.cacheSeconds));
                        cache.Set(cacheKeyShowDayHtml, InnerHtml, DateTime.UtcNow.AddSeconds(basePage.cacheSeconds));
                    }
                    catch (Exception ex)
                    {
                        // Errors in the build are logged and not rethrown, so the page still
                        // renders, with both literals left empty and nothing cached.
                        log.Exception(ex, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the build, such as a non-numeric listing-id or a missing
                // BasePage, are logged and then passed on to the page.
                log.Exception(ex, ex.Message);
                throw ex;
            }
}
    }
}
