/*
 * Builds an HTML fragment of schedule tiles for one website's week, one page at a time. On a first
 * request it loads the website record through the cache. For each weekday it then pulls that day's
 * schedule from the website's feed and reads the day's programming times from the stories table.
 * It keeps airings that start at least one hour after the programming start and appends them in
 * start order to scheduleForWeekday. The take and page query values pick the slice rendered into
 * whatsOnLiteral, and any exception is swallowed, leaving the literal unset.
 */
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;
using System.Web.Mvc;

namespace SyroVia
{
    public partial class HomepageWhatsOnSeeMore : System.Web.UI.Page
    {
        /// <summary>
        /// helper turns each Show into its friendly URL when the tiles are rendered.
        /// </summary>
        protected Elsavel.Helper helper = new Helper();
        protected ScheduleController sc = new ScheduleController();

        public List<ScheduleWeekdays> scheduleForDays;
        /// <summary>
        /// Holds the filtered week in weekday order; it is filled only inside the first-request
        /// branch of OnLoad, and the paging loop indexes into it.
        /// </summary>
        public List<ScheduleWeekdays> scheduleForWeekday;
        /// <summary>
        /// take and page start at 7 and 1 but are overwritten from the query string before paging,
        /// where a missing value converts to 0.
        /// </summary>
        public Int32 take;
        public Int32 page;
        public Int32 websiteID;
        /// <summary>
        /// Set after rendering to the next page number and the same take, e.g. page 2 with take 7
        /// leaves newPage 3 and newTake 7.
        /// </summary>
        public Int32 newTake;
        public Int32 newPage;
        public List<Promo> HomePageWhatsOnPromos { get; set; }
        public List<Show> HomePageWhatsOnShows { get; set; }
        public string openTag { get; set; }
        public string closedTag { get; set; }
        public String WebsiteType { get; set; }
        protected List<string> adLabels { get; set; }
        public ICache cache;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            try
            {
                take = 7;
                page = 1;
                // A missing websiteid converts to 0; the id is part of every cache key and of the
                // database query below.
                websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);
                cache = new AspNetCache();
                if (!IsPostBack)
                {
                    Elsavel.Data.Website curWebsiteData;
                    string cacheKeyWebsite;
                    // The website record is cached for 14000 seconds under a key built from the
                    // id; on a miss the first element returned by GetFull is used, so an empty
                    // result throws into the catch below.
                    cacheKeyWebsite = string.Format("api/website/full/{0}", websiteID);
                    curWebsiteData = (Elsavel.Data.Website)cache.Get(cacheKeyWebsite);
                    if (curWebsiteData == null)
                    {
                        var websiteController = new WebsiteController();
                        curWebsiteData = websiteController.GetFull(websiteID)[0];
                        cache.Set(cacheKeyWebsite, curWebsiteData, DateTime.UtcNow.AddSeconds(14000));
                    }
                    scheduleForWeekday = new List<ScheduleWeekdays>();
                    string cacheKeyWeek;
                    cacheKeyWeek = "whatsOnWeek_" + websiteID;
                    //get for weekday
                    var weekDayList = new Elsavel.Helper().GetWeekDayList();
                    string scheduleLink = "";
                    // Each weekday value must equal the current culture's upper-cased three-letter
                    // day name, e.g. MON, because both the switch and the day filter below compare
                    // it that way.
                    foreach (var weekday in weekDayList)
                    {
                        string cacheKey;
                        cacheKey = "cacheKeyShowDay" + websiteID + weekday;
                        // scheduleForDays is cleared just before the check, so every pass fetches
                        // the day's schedule from the feed URL plus the weekday and writes it
                        // under the per-day cache key.
                        scheduleForDays = null;
                        if (scheduleForDays == null || scheduleForDays.Count == 0)
                        {
                            scheduleLink = curWebsiteData.schedule_rssfeed_url + weekday;
                            scheduleForDays = sc.GetScheduleList(websiteID, scheduleLink, 1, 9999, weekday);
                            cache.Set(cacheKey, scheduleForDays, DateTime.UtcNow.AddSeconds(14400));
                        }
                        string programmingCategory;
                        programmingCategory = "";
                        // Maps the day to the stringdata9 value of its programming story; an
                        // unrecognised day falls back to MONDAYS.
                        switch (weekday.ToUpper())
                        {
                            case "MON":
                                programmingCategory = "MONDAYS";
                                break;
                            case "TUE":
                                programmingCategory = "TUESDAYS";
                                break;
                            case "WED":
                                programmingCategory = "WEDNESDAYS";
                                break;
                            case "THU":
                                programmingCategory = "THURSDAYS";
                                break;
                            case "FRI":
                                programmingCategory = "FRIDAYS";
                                break;
                            case "SAT":
                                programmingCategory = "SATURDAYS";
                                break;
                            case "SUN":
                                programmingCategory = "SUNDAYS";
                                break;
                            default:
                                programmingCategory = "MONDAYS";
                                break;
                        }

                        var db = new Database();
                        // Loads the programming story for this website and day; its StartTime sets
                        // the earliest airing that is kept.
                        var programming = db.Query("select * from stories where category=" + ProgrammingInfo.Category + " and intdata2=" + websiteID + " and stringdata9='" + programmingCategory + "'").GetTable().ToProgrammingInfo();
                        // Only times of day are compared, so with a StartTime of 19:00 the bound
                        // is 20:00: an airing at 19:30 is dropped and one at 20:00 is kept.
                        var primetimeStart = programming.StartTime.AddHours(1);
                        DateTime primetimeEnd = programming.EndTime.AddHours(1);
                        List<ScheduleWeekdays> temp = new List<ScheduleWeekdays>();
                        // The day-name check also drops feed entries whose start falls on a
                        // different weekday.
                        temp = scheduleForDays.Where(t => t.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay && t.airdatestarttime.ToString("ddd").ToUpper() == weekday.ToUpper()).ToList();
                        temp = temp.OrderBy(o => o.airdatestarttime).ToList();
                        scheduleForWeekday.AddRange(temp);
                    }
                    // The assembled week is cached under whatsOnWeek_ plus the website id.
                    cache.Set(cacheKeyWeek, scheduleForWeekday, DateTime.UtcNow.AddSeconds(14400));
                }
                string tilesHtml = "";
                string itemAttribute = "";
                take = Convert.ToInt32(Request.QueryString["take"]);
                page = Convert.ToInt32(Request.QueryString["page"]);
                // With take 7 and page 2, skip is 7 and the loop visits indexes 7 to 13; if the
                // list holds 10 items, only 7, 8 and 9 render and the tile for index 9 gets
                // id='endrequest'.
                var skip = (page - 1) * take;

                var totalItems = skip;
                var newtake = skip + take;
                string tempHtml = "";

                var showController = new ShowsController();

                var startrec = 0;
                for (var i = skip; i < newtake; i++)
                {
                    // Indexes past the end of the list are passed over, so the last page may
                    // render fewer than take tiles, or none.
                    if (i < scheduleForWeekday.Count)
                    {
                        startrec = startrec + 1;
                        // totalItems begins at skip and rises by one per rendered
                        // tile. When it equals the list count, that tile is taken as the final
                        // item of the week.
                        totalItems += 1;
                        if (totalItems == scheduleForWeekday.Count)
                        {
                            itemAttribute = @"id='endrequest'";
                        }
                        // The show is loaded by the entry's showID only to build the tile link.
                        var thisShow = showController.GetByID(scheduleForWeekday[i].showID, websiteID);
                        string link = helper.GenerateShowFriendlyURL(thisShow);
                        string day = scheduleForWeekday[i].airdatestarttime.ToString("ddd");
                        string time = scheduleForWeekday[i].airdatestarttime.ToString("h:mmtt");
                        // Placeholders 0 to 5 receive, in order, the hero image URL, the show
                        // link, the series title, the DOW text, the time such as 8:00PM and the
                        // end marker; all but the marker are HTML-encoded first.
                        tilesHtml += @"<div class='grid-item' {5}>
                                    <div class='lazy feat-img-sm' data-src='{0}'><a href = '{1}' class='article-link'></a></div>
                                    <div class='content'>
                                        <h3><a href = '{1}'>{2}</a></h3>
                                        <p class='by-line'>{3} {4}</p>
                                    </div>
                                </div><!-- .grid-item -->".Plug(HttpUtility.HtmlAttributeEncode(scheduleForWeekday[i].ListingHeroImageUrl), HttpUtility.HtmlAttributeEncode(link), HttpUtility.HtmlEncode(scheduleForWeekday[i].SeriesTitle), HttpUtility.HtmlEncode(scheduleForWeekday[i].DOW), HttpUtility.HtmlEncode(time),itemAttribute);
                    }
                }
                whatsOnLiteral.Text = tilesHtml;
                // page is incremented in place, so after this line it no longer holds the
                // requested page.
                newPage = ++page;
                newTake = take;
            }
            catch (Exception err) { }

        }

        /// <summary>
        /// ItemIndex is zero-based, so the first, third and fifth items count as even and get
        /// "even", the rest "odd".
        /// </summary>
        protected void EpisodesRepeater_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            var data = (Episode)e.Item.DataItem;
            if ((e.Item.ItemIndex % 2) == 0) //if the current index is an even number
            {
                data.template_filename = "even"; //styles last even number in each date range
            }
            else
            {
                data.template_filename = "odd"; //styles odd numbers in each date range
            }
        }

        /// <summary>
        /// Copies the tag's type, DFP tag and id onto the ad control; a null tag leaves the control
        /// untouched.
        /// </summary>
        protected void SetupAd(AdTagsDisplay adtag, Controls.AdControl _adcontrol, int id)
        {
         if (adtag != null)
            {
                _adcontrol.AdPosition = adtag.ad_type;
                _adcontrol.Story = adtag.adtagDFP;
                _adcontrol.AdId = adtag.id;
            }
        }        
    }
}
