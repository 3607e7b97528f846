/*
 * Holds career statistics for one angler: counts of events, appearances by event level and
 * top-three finishes, total weight, and lists of the events behind several of those counts. It is
 * a plain property bag with no methods.
 */
using System;
using System.Collections.Generic;


namespace Elsavel.Data
{
    public class ZALTEREX_Angler_Statistics
    {
        /// <summary>
        /// Fixed category number for angler statistics. It sits next to 400, which ZALTEREX_Event uses.
        /// </summary>
        public static int Category { get { return 401; } }

        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }

        /// <summary>
        /// Angler is an int, so it holds a number rather than the angler's record.
        /// </summary>
        public int Angler { get; set; }
        public int Total_ZALTEREX_Events { get; set; }
        public int Cup_Apperances { get; set; }
        public int Select_Apperances { get; set; }
        public int Championship_Apperances { get; set; }
        public int World_Championship_Apperances { get; set; }
        public int First_Place_Finishes { get; set; }
        public int Second_Place_Finishes { get; set; }
        public int Third_Place_Finishes { get; set; }
        /// <summary>
        /// Total weight is split into whole pounds and ounces as two ints, so 45 lb 6 oz is stored
        /// as 45 and 6.
        /// </summary>
        public int Total_Weight_Pounds { get; set; }
        public int Total_Weight_Ounces { get; set; }
        public int Total_Wins { get; set; }

        /// <summary>
        /// The event lists sit beside the counts, but nothing here keeps a list's length equal to
        /// its count.
        /// </summary>
        public List<ZALTEREX_Event> cup_events { get; set; }
        public List<ZALTEREX_Event> select_events { get; set; }
        public List<ZALTEREX_Event> first_place_events { get; set; }
        public List<ZALTEREX_Event> second_place_events { get; set; }
        public List<ZALTEREX_Event> third_place_events { get; set; }
        public List<ZALTEREX_Event> world_championship_events { get; set; }

        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
