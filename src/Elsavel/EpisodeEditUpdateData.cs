/*
 * Holds one record as flat string properties, all prefixed sch_ except websiteID. Every value is
 * kept as text, including the date, day, start and end time, duration, numbering, first-airing
 * flag and import date. Any parsing or checking happens wherever this object is consumed.
 */
namespace Elsavel
{
    public class EpisodeEditUpdateData
    {
        public string sch_id { get; set; }
        public string websiteID { get; set; }
        public string sch_channel { get; set; }
        public string sch_date { get; set; }
        public string sch_dow { get; set; }
        public string sch_starttime { get; set; }
        public string sch_showtitle { get; set; }
        public string sch_episodetitle { get; set; }
        public string sch_description { get; set; }
        public string sch_isfirstairing { get; set; }
        public string sch_seasonnumber { get; set; }
        public string sch_episodenumber { get; set; }
        public string sch_broadcastyear { get; set; }
        public string sch_duration { get; set; }
        public string sch_showkey { get; set; }
        public string sch_timezone { get; set; }
        public string sch_endtime { get; set; }
        public string sch_importdate { get; set; }
    }
}
