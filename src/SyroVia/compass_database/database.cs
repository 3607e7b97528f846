/*
 * Finds shows whose StringData14 matches any given title among category 306 stories, and gets one
 * website's program blocks whose start day equals a day name, ignoring case. Each method returns
 * an empty list rather than null when nothing matches, and the second also does so on any error.
 */
using SyroVia.Web;
using System;
using System.Collections.Generic;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.compass_database
{
	public class database
	{
        public List<Show> get_shows_with_matching_titles(string[] titles)
        {
            List<Show> records = new List<Show>();

            // Returning here means the comma removal below is never reached when no comma exists.
            if (titles.Length == 0)
                return records;

            string tbl = "";

            foreach (string title in titles)
            {
                // Doubles single quotes so a title like O'Neil stays one SQL string literal.
                string title_temp = title.Replace("'", "''");
                tbl += "'{0}',".Plug(title_temp);
            }

            // Drops the comma left after the last title.
            tbl = tbl.Remove(tbl.LastIndexOf(","), 1);

            string SQL = @"select * from stories
            where category = 306
            and StringData14 in ({0})".Plug(tbl);

            Database db = new Database(null, null);

            List<Show> rcrds = db.Query(SQL).GetTable().ToShows();
            if (rcrds.Count > 0)
                records = rcrds;

            return records;
        }

        public List<ProgramBlock> get_daily_program_blocks(string day, int websiteID)
        {
            
            List<ProgramBlock> records = new List<ProgramBlock>();

            // Any exception leaves the empty list created above.
            try
            {
                ProgramBlockController pbc = new ProgramBlockController();
                records = pbc.GetProgramBlocks(ProgramBlock.Category, websiteID).FindAll(pb => string.Equals(pb.StartDayOfWeek, day, StringComparison.OrdinalIgnoreCase));
            }
            catch
            {
            }
            return records;
        }
        
    }
}
