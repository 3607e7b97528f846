/*
 * Holds TV schedule rows in three shapes. A TimeSlot is one airing, a Schedule is an episode with
 * its own airing plus a list of further slots, and a ScheduleWeekdays row flattens one airing with
 * show links and the weekday and time already as text. None of them has methods.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections.Generic;


namespace Elsavel.Data
{
    public class TimeSlot
    {
        public string src { get; set; }
        public string rdate { get; set; }
        public string rtime { get; set; }
    }
    /// <summary>
    /// Schedule repeats TimeSlot's src, rdate and rtime for its own airing, while TimeSlots holds
    /// the other airings as a list.
    /// </summary>
    public class Schedule
    {
        public int websiteID { get; set; }
        public string SeriesTitle { get; set; }
        public string ScheduleTitle { get; set; }
        public string SeriesID { get; set; }
        public string EpisodeNum { get; set; }
        public string EpisodeID { get; set; }
        public string EpisodeTitle { get; set; }
        public string EpisodeDescription { get; set; }
        public string IsNewEpisode { get; set; }
        public string newweek { get; set; }

        public string src { get; set; }
        public string rdate { get; set; }
        public string rtime { get; set; }
        public DateTime airdatestarttime { get; set; }
        public List<TimeSlot> TimeSlots { get; set; }
    }

    public class ScheduleWeekdays
    {
        public string SeriesTitle { get; set; }
        public string ScheduleTitle { get; set; }
        public string EpisodeTitle { get; set; }
        public string EpisodeDescription { get; set; }
        public string IsNewEpisode { get; set; }
        public string newweek { get; set; }
        public string ListingHeroImageUrl { get; set; }
        public string LinkUrl { get; set; }
        public string FriendlyUrl { get; set; }
        public string DOW { get; set; }
        public string AirTime { get; set; }
        public string src { get; set; }
        public string rdate { get; set; }
        public string rtime { get; set; }
        /// <summary>
        /// airdatestarttime is a DateTime kept beside the string rdate and rtime, so airings can be
        /// compared or sorted without parsing the strings.
        /// </summary>
        public DateTime airdatestarttime { get; set; }
        public int showID { get; set; }
    }
}
