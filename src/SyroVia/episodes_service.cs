/*
 * Thin service over the schedule database. The daily and weekly lookups return its episode lists
 * unchanged. get_block_episodes also enriches each episode with series data from the compass
 * database through a case-insensitive title join and returns the result sorted by air start time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Elsavel.Data;

namespace SyroVia
{
	public class episodes_service
	{
		public List<Schedule> get_daily_episodes(int websiteID, string day)
		{
			SyroVia.schedule_database.database schedule_db = new SyroVia.schedule_database.database();
			return schedule_db.get_daily_episodes(websiteID,day);
		}
        public List<Schedule> get_weekly_episodes(int websiteID)
        {
            SyroVia.schedule_database.database schedule_db = new SyroVia.schedule_database.database();
            // The weekly lookup always passes the fixed key "orderbyairdatetime" as its second
            // argument.
            return schedule_db.get_weekly_episodes(websiteID,"orderbyairdatetime");
        }

        public List<Schedule> get_block_episodes(int websiteID, DateTime start, DateTime end)
        {
            SyroVia.schedule_database.database schedule_db = new SyroVia.schedule_database.database();
            return merge_with_compass(schedule_db.get_block_episodes(websiteID, start, end));
        }
        /// <summary>
        /// Left join of episodes to shows by schedule title, ignoring case; an episode takes the id
        /// and title of its first matching show, and an episode with no matching show is kept.
        /// </summary>
        private List<Schedule> merge_with_compass(List<Schedule> incomplete_episodes)
        {
            SyroVia.compass_database.database database = new SyroVia.compass_database.database();
            // Titles are upper-cased for the show lookup, while the join below compares
            // lower-cased invariant titles. An episode with a null ScheduleTitle throws
            // NullReferenceException here.
            string[] titles = incomplete_episodes.Select(episode => episode.ScheduleTitle.ToUpper()).ToArray();
            List<Show> compass_shows = database.get_shows_with_matching_titles(titles);

            var joined_rows = 
               from ep in incomplete_episodes
                    join sh in compass_shows
                      on ep.ScheduleTitle.ToLowerInvariant() equals sh.ScheduleTitle.ToLowerInvariant()
                      into gj
                 from sub_sh in gj.Take(1).DefaultIfEmpty()
                           select new {ep, sub_sh}
                                     into a
                                select new Schedule()
                                {
                                    // Without a matching show, the episode keeps its own SeriesID
                                    // and SeriesTitle; Schedule properties not listed here are
                                    // left at their defaults.
                                    SeriesID = a.sub_sh != null ? a.sub_sh.ID.ToString() : a.ep.SeriesID,
                                    SeriesTitle = a.sub_sh != null ? a.sub_sh.Title : a.ep.SeriesTitle,
                                    EpisodeTitle = a.ep.EpisodeTitle,
                                    EpisodeDescription = a.ep.EpisodeDescription,
                                    airdatestarttime = a.ep.airdatestarttime,
                                    ScheduleTitle = a.ep.ScheduleTitle,
                                    EpisodeNum = a.ep.EpisodeNum,
                                    IsNewEpisode = a.ep.IsNewEpisode,
                                    EpisodeID = a.ep.EpisodeID
                                };
            // OrderBy is stable, so episodes with equal start times stay in their join order.
            return joined_rows.OrderBy(a => a.airdatestarttime).ToList();
        }
	}
}
