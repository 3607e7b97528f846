/*
 * Renders a weekly schedule for each listing page in listingPage_list, one repeater item per page,
 * with each page's episodes grouped into per-day carousels. OnLoad marks the response publicly
 * cacheable and binds the repeater. ScheduleRepeater_ItemDataBound then fills each item's literals
 * from the ListingPage. It gets the page's episodes from the cache or the database, sorts them
 * into the seven private weekday lists, and turns those lists into one HTML string. The weekday
 * lists are instance state shared across items, so they are emptied after each item's markup is
 * built.
 */
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class MicroSiteScheduleListingControl : BaseUserControl
    {
        /// <summary>
        /// Link target for the "See Full Schedule" anchor written into every repeater item.
        /// </summary>
        public string FullScheduleURL { get; set; }
        public string schedulenum;
        /// <summary>
        /// Data source for ScheduleRepeater; the host must set it before OnLoad runs, because
        /// binding happens there.
        /// </summary>
        public List<ListingPage> listingPage_list { get; set; }
        public string dayLinks { get; set; }
        public string startingDate { get; set; }
        public string ScheduleName { get; set; }
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                var page = this.BasePage;
                // 4800 seconds is 80 minutes of public caching; SetValidUntilExpires keeps that
                // expiry from being cut short.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                // Binding raises ScheduleRepeater_ItemDataBound once per ListingPage, and that is
                // where the per-item markup is produced.
                ScheduleRepeater.DataSource = listingPage_list;
                ScheduleRepeater.DataBind();
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so a load failure still reaches the page.
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Fills one repeater item from its ListingPage. Headline, story, subtitle and the
        /// full-schedule link go into literals. The episode carousels go into EpisodesLiteral.
        /// Failures while building the carousels are only logged, which leaves that literal unset,
        /// but the cache and database lookups above the try are not guarded.
        /// </summary>
        protected void ScheduleRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            ListingPage scheduleDays = (ListingPage)e.Item.DataItem;

            var scheduleName = (Literal)e.Item.FindControl("ScheduleName");
            // Spaces are removed so the headline can serve as an id fragment, e.g. "Late Night"
            // becomes "LateNight".
            scheduleName.Text = scheduleDays.link_headline.Replace(" ", "");
            var scheduleName2 = (Literal)e.Item.FindControl("ScheduleName2");
            scheduleName2.Text = scheduleDays.link_headline.Replace(" ", "");
            var daysLinks = (Literal)e.Item.FindControl("dayLinks");
            daysLinks.Text = scheduleDays.story;
            var startDate = (Literal)e.Item.FindControl("startingDate");
            startDate.Text = scheduleDays.sub_title;
            var FullScheduleLit = (Literal)e.Item.FindControl("FullScheduleLiteral");
            // Plug puts FullScheduleURL into the {0} slot of the anchor markup.
            FullScheduleLit.Text = "<a href='{0}' class='highlight'>See Full Schedule</a>".Plug(FullScheduleURL);

            List<Episode> episodelist = new List<Episode>();


            // The cache key is per listing page, e.g. id 12 gives "listing/episodelist/12".
            string EpisodeListCachePath = "listing/episodelist/" + scheduleDays.id;
            episodelist = (List<Episode>)cache.Get(EpisodeListCachePath);

            // A null or empty cached list both fall back to loading the episodes related to this
            // page from the database.
            if (episodelist == null || episodelist.Count == 0)
                episodelist = this.db.GetRelated(Episode.Category, scheduleDays.id).ToEpisodes();

            try
            {
                if (episodelist != null && episodelist.Count > 0)
                {
                    // When the first episode's cms_name is "FAILED", no markup is built and
                    // EpisodesLiteral keeps its default text.
                    if (episodelist[0].cms_name != "FAILED")
                    {
                        // Sorting by start time first keeps each day's carousel in chronological
                        // order, because the day lists are filled in this order.
                        var episodes = episodelist.OrderBy(c => c.airdatestarttime).ToList();
                        string s = "<div class='tabgroup' id='{0}Days'>";

                        // The outer tab group id keeps the headline's casing plus "Days", e.g.
                        // "LateNightDays". The inner carousel ids below are lowercased, e.g.
                        // "latenightmon".
                        s = s.Plug(scheduleDays.link_headline.Replace(" ", ""));
                        foreach (var e1 in episodes)
                        {
                            // Buckets are by day of the week only, so episodes from different
                            // weeks on the same weekday share one carousel.
                            switch (e1.airdatestarttime.DayOfWeek)
                            {
                                case DayOfWeek.Sunday:
                                    SundayEpisodesList.Add(e1);
                                    break;
                                case DayOfWeek.Monday:
                                    MondayEpisodesList.Add(e1);
                                    break;
                                case DayOfWeek.Tuesday:
                                    TuesdayEpisodesList.Add(e1);
                                    break;
                                case DayOfWeek.Wednesday:
                                    WednesdayEpisodesList.Add(e1);
                                    break;
                                case DayOfWeek.Thursday:
                                    ThursdayEpisodesList.Add(e1);
                                    break;
                                case DayOfWeek.Friday:
                                    FridayEpisodesList.Add(e1);
                                    break;
                                case DayOfWeek.Saturday:
                                    SaturdayEpisodesList.Add(e1);
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Carousels are emitted Monday through Sunday whatever the bucket order;
                        // days without episodes produce no markup.
                        if (MondayEpisodesList != null && MondayEpisodesList.Count > 0)
                        {
                            s += "<div class='schedule-carousel wrapper fixed-padding' id='{0}mon'>".Plug(scheduleDays.link_headline.Replace(" ", "").ToLower());
                            foreach (var i in MondayEpisodesList)
                            {
                                // The time uses the 12-hour "h:mm" format with no designator, so
                                // 20:30 renders as "8:30" inside the fixed label text.
                                s += @"<div class='carousel-cell'>
                                    <div class='show-time'>
                                        <strong>{0}</strong>PM ET
                                    </div>
                                    <div class='show-title'>{1}</div>
                                </div>".Plug(i.airdatestarttime.ToString("h:mm"), i.link_headline);
                            }
                            s += "</div><!-- .tab -->";
                        }


                        if (TuesdayEpisodesList != null && TuesdayEpisodesList.Count > 0)
                        {
                            s += "<div class='schedule-carousel wrapper fixed-padding' id='{0}tue'>".Plug(scheduleDays.link_headline.Replace(" ", "").ToLower());
                            foreach (var i in TuesdayEpisodesList)
                            {
                                s += @"<div class='carousel-cell'>
                                    <div class='show-time'>
                                        <strong>{0}</strong>PM ET
                                    </div>
                                    <div class='show-title'>{1}</div>
                                </div>".Plug(i.airdatestarttime.ToString("h:mm"), i.link_headline);
                            }
                            s += "</div><!-- .tab -->";
                        }


                        if (WednesdayEpisodesList != null && WednesdayEpisodesList.Count > 0)
                        {
                            s += "<div class='schedule-carousel wrapper fixed-padding' id='{0}wed'>".Plug(scheduleDays.link_headline.Replace(" ", "").ToLower());
                            foreach (var i in WednesdayEpisodesList)
                            {
                                s += @"<div class='carousel-cell'>
                                    <div class='show-time'>
                                        <strong>{0}</strong>PM ET
                                    </div>
                                    <div class='show-title'>{1}</div>
                                </div>".Plug(i.airdatestarttime.ToString("h:mm"), i.link_headline);
                            }
                            s += "</div><!-- .tab -->";
                        }


                        if (ThursdayEpisodesList != null && ThursdayEpisodesList.Count > 0)
                        {
                            s += "<div class='schedule-carousel wrapper fixed-padding' id='{0}thu'>".Plug(scheduleDays.link_headline.Replace(" ", "").ToLower());
                            foreach (var i in ThursdayEpisodesList)
                            {
                                s += @"<div class='carousel-cell'>
                                        <div class='show-time'>
                                            <strong>{0}</strong>PM ET
                                        </div>
                                        <div class='show-title'>{1}</div>
                                    </div>".Plug(i.airdatestarttime.ToString("h:mm"), i.link_headline);
                            }
                            s += "</div><!-- .tab -->";
                        }


                        if (FridayEpisodesList != null && FridayEpisodesList.Count > 0)
                        {
                            s += "<div class='schedule-carousel wrapper fixed-padding' id='{0}fri'>".Plug(scheduleDays.link_headline.Replace(" ", "").ToLower());
                            foreach (var i in FridayEpisodesList)
                            {
                                s += @"<div class='carousel-cell'>
                                    <div class='show-time'>
                                        <strong>{0}</strong>PM ET
                                    </div>
                                    <div class='show-title'>{1}</div>
                                </div>".Plug(i.airdatestarttime.ToString("h:mm"), i.link_headline);
                            }
                            s += "</div><!-- .tab -->";
                        }


                        if (SaturdayEpisodesList != null && SaturdayEpisodesList.Count > 0)
                        {
                            s += "<div class='schedule-carousel wrapper fixed-padding' id='{0}sat'>".Plug(scheduleDays.link_headline.Replace(" ", "").ToLower());
                            foreach (var i in SaturdayEpisodesList)
                            {
                                s += @"<div class='carousel-cell'>
                                    <div class='show-time'>
                                        <strong>{0}</strong>PM ET
                                    </div>
                                    <div class='show-title'>{1}</div>
                                </div>".Plug(i.airdatestarttime.ToString("h:mm"), i.link_headline);
                            }
                            s += "</div><!-- .tab -->";
                        }


                        if (SundayEpisodesList != null && SundayEpisodesList.Count > 0)
                        {
                            s += "<div class='schedule-carousel wrapper fixed-padding' id='{0}sun'>".Plug(scheduleDays.link_headline.Replace(" ", "").ToLower());
                            foreach (var i in SundayEpisodesList)
                            {
                                s += @"<div class='carousel-cell'>
                                    <div class='show-time'>
                                        <strong>{0}</strong>PM ET
                                    </div>
                                    <div class='show-title'>{1}</div>
                                </div>".Plug(i.airdatestarttime.ToString("h:mm"), i.link_headline);
                            }
                            s += "</div><!-- .tab -->";
                        }


                        // The closing tag matches the tabgroup div opened before the day loop.
                        s += "</div><!-- .tabgroup -->";
                        var episodesLiteral = (Literal)e.Item.FindControl("EpisodesLiteral");
                        episodesLiteral.Text = s;
                        // The weekday lists are fields shared by every item, so they are replaced
                        // here; otherwise the next item's carousels would include this item's
                        // episodes.
                        MondayEpisodesList = new List<Episode>();
                        TuesdayEpisodesList = new List<Episode>();
                        WednesdayEpisodesList = new List<Episode>();
                        ThursdayEpisodesList = new List<Episode>();
                        FridayEpisodesList = new List<Episode>();
                        SaturdayEpisodesList = new List<Episode>();
                        SundayEpisodesList = new List<Episode>();


                    }
                }
            }
            catch (Exception ex)
            { log.Exception(ex, ex.Message); }
        }
        /// <summary>
        /// Per-weekday buckets that ScheduleRepeater_ItemDataBound fills and then resets while it
        /// handles each item.
        /// </summary>
        private List<Episode> SundayEpisodesList = new List<Episode>();
        private List<Episode> MondayEpisodesList = new List<Episode>();
        private List<Episode> TuesdayEpisodesList = new List<Episode>();
        private List<Episode> WednesdayEpisodesList = new List<Episode>();
        private List<Episode> ThursdayEpisodesList = new List<Episode>();
        private List<Episode> FridayEpisodesList = new List<Episode>();
        private List<Episode> SaturdayEpisodesList = new List<Episode>();

    }
}
