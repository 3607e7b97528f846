/*
 * Puts together a schedule object from two sources: episodes from the schedule database through
 * episodes_service, and program blocks from the compass database. execute uses the stored day for
 * both. executeschedule pairs the weekly episodes with program blocks from all seven days, in
 * order from Mondays to Sundays. executedayschedule takes its episodes for one given day but
 * collects program blocks for the whole week, the same way as executeschedule.
 */
using System.Collections.Generic;
using Elsavel.Data;

namespace SyroVia
{
    public class build_schedule
    {
        /// <summary>
        /// Set only by the constructor; the stored day is read by execute alone.
        /// </summary>
        string day;
        int websiteID;

        public build_schedule(string day,int websiteID)
        {
            this.day=day;
            this.websiteID=websiteID;
        }

        /// <summary>
        /// The same day string goes to both lookups, so the episodes and the blocks describe one
        /// day.
        /// </summary>
        public schedule execute()
        {
            episodes_service episodes_s = new episodes_service();
            List<Schedule> episodes = episodes_s.get_daily_episodes(this.websiteID, this.day);
            SyroVia.compass_database.database compass_db = new SyroVia.compass_database.database();
            List<ProgramBlock> pbs = compass_db.get_daily_program_blocks(this.day, this.websiteID);
            schedule result = new schedule();
            result.program_blocks = pbs;
            result.entries = episodes;
            return result;
        }

        public schedule executeschedule()
        {
            episodes_service episodes_s = new episodes_service();
            List<Schedule> episodes = episodes_s.get_weekly_episodes(this.websiteID);
            SyroVia.compass_database.database compass_db = new SyroVia.compass_database.database();
            List<ProgramBlock> pbs = new List<ProgramBlock>();
            // The blocks are concatenated day by day, so the list is grouped Monday first through
            // Sunday last, using the plural day names as keys.
            pbs.AddRange(compass_db.get_daily_program_blocks("Mondays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Tuesdays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Wednesdays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Thursdays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Fridays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Saturdays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Sundays", this.websiteID));
            schedule result = new schedule();
            result.program_blocks = pbs;
            result.entries = episodes;
            return result;
        }

        /// <summary>
        /// Only dow filters the episodes; the program blocks cover all seven days, and this.day is
        /// not used here.
        /// </summary>
        public schedule executedayschedule(string dow)
        {
            episodes_service episodes_s = new episodes_service();
            List<Schedule> episodes = episodes_s.get_daily_episodes(this.websiteID, dow);
            SyroVia.compass_database.database compass_db = new SyroVia.compass_database.database();
            List<ProgramBlock> pbs = new List<ProgramBlock>();
            pbs.AddRange(compass_db.get_daily_program_blocks("Mondays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Tuesdays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Wednesdays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Thursdays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Fridays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Saturdays", this.websiteID));
            pbs.AddRange(compass_db.get_daily_program_blocks("Sundays", this.websiteID));
            schedule result = new schedule();
            result.program_blocks = pbs;
            result.entries = episodes;
            return result;
        }


    }
}
