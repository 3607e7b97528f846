/*
 * Builds Schedule lists from stored procedures on a SQL Server connection. get_weekly_episodes and
 * get_daily_episodes each open a connection and read rows into Schedule objects. They resolve
 * every row to a Show through a chain of ShowsController lookups, and drop rows that no lookup
 * matches. get_block_episodes filters the weekly result by air time. Both reader methods close the
 * connection and reader in finally and rethrow any error to the caller.
 */
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.schedule_database
{
	public class database
	{

		/// <summary>
		/// Runs GetWeeklySchedule, or GetWeeklySchedule_OrderBy_airdatetime_v2 when orderby is
		/// anything but empty. Only its emptiness matters; its text is not sent. The procedure gets
		/// no parameters, and websiteID is used only for the show lookups.
		/// </summary>
		public List<Schedule> get_weekly_episodes(int websiteID, string orderby = "")
		{
			IDbConnection cn = create_connection(websiteID);
			IDbCommand mycommand = cn.CreateCommand();
			if (orderby == "")
                mycommand.CommandText = "GetWeeklySchedule";
			else
                mycommand.CommandText = "GetWeeklySchedule_OrderBy_airdatetime_v2";
			mycommand.CommandType = CommandType.StoredProcedure;

			IDataReader dr = null;
			List<Schedule> episodes = new List<Schedule>();
            bool result = false;
            int records = 0;
            int show_found = 0;
            try
			{
				Show curr_show = null;
				ShowsController ShowsCont = new ShowsController();
				
				cn.Open();
				dr = mycommand.ExecuteReader();

                int curr_show_id = 0;
                
                while (dr.Read())
                {
                    records++;
					Schedule episode = new Schedule();
					// Cleared for every row, so a show matched on an earlier row is never reused
					// and each row runs the lookup chain from the start.
					curr_show = null;
					episode.airdatestarttime = Convert.ToDateTime(dr["AirDateTime"]);
                    curr_show_id = ((IDataRecord)dr)["ShowKey"].ToInt(0);
                    episode.ScheduleTitle = ((IDataRecord)dr)["Show"].ToString().Trim();
					episode.EpisodeDescription = ((IDataRecord)dr)["EpisodeDescription"].ToString();
					episode.EpisodeTitle = ((IDataRecord)dr)["EpisodeTitle"].ToString();
					episode.EpisodeNum = ((IDataRecord)dr)["EpisodeNumber"].ToString();
					// TryParse always assigns result, so no value carries over from the previous
					// row. Text that is not a recognized boolean, such as "1", leaves the episode
					// marked "false".
					Boolean.TryParse(((IDataRecord)dr)["IsNew"].ToString(), out result);
					episode.IsNewEpisode = result ? "true" : "false";

					episode.EpisodeID = ((IDataRecord)dr)["ScheduleID"].ToString();
					if (curr_show != null)
					{
						episode.SeriesID = curr_show.ID.ToString();
						episode.SeriesTitle = curr_show.Title;
					}
					else
					{
						// Lookups run in a fixed order: exact show title, then sort title, then
						// SeriesID, then the row's ShowKey as an ID, then the ShowKey as an
						// original ID. The first non-null match fills SeriesID and SeriesTitle.
						curr_show = ShowsCont.GetShowByShowTitle(websiteID, episode.ScheduleTitle);

						if (curr_show != null)
						{
							episode.SeriesID = curr_show.ID.ToString();
							episode.SeriesTitle = curr_show.Title;
						}
						else
						{
							curr_show = ShowsCont.GetShowByShowSortyByTitle(websiteID, episode.ScheduleTitle);
							if (curr_show != null)
							{
								episode.SeriesID = curr_show.ID.ToString();
								episode.SeriesTitle = curr_show.Title;
							}
							else
							{
								if (episode.SeriesID != null && episode.SeriesID.ToInt(0) > 0)
									curr_show = ShowsCont.GetShowByID(websiteID, episode.SeriesID.ToInt(0));
								if (curr_show != null)
								{
									episode.SeriesID = curr_show.ID.ToString();
									episode.SeriesTitle = curr_show.Title;
								}
								else
								{
									// Falls back to the ShowKey column read above, first as a show
									// ID and then through GetShowByOrigID.
									curr_show = ShowsCont.GetShowByID(websiteID, curr_show_id);
									if (curr_show != null)
									{
										episode.SeriesID = curr_show.ID.ToString();
										episode.SeriesTitle = curr_show.Title;
									}
									else
									{
										curr_show = ShowsCont.GetShowByOrigID(websiteID, curr_show_id);
										if (curr_show != null)
										{
											episode.SeriesID = curr_show.ID.ToString();
											episode.SeriesTitle = curr_show.Title;
										}
									}
								}
							}
						}
					}
					
					// Only rows matched to a show are returned; unmatched schedule entries are
					// skipped without any error.
					if (curr_show != null)
						episodes.Add(episode);
				}
                
            }
            catch (Exception)
            { throw; }
			finally
			{
				// Runs whether reading finished or threw, so the connection and reader are
				// released before the exception propagates.
				if (cn.State != ConnectionState.Closed)
				{
					cn.Close();
				}
				if (dr != null)
				{
					dr.Close();
				}
			}

			return episodes;
        }

        public List<Schedule> get_daily_episodes(int websiteID, string day)
        {
            IDbConnection cn = create_connection(websiteID);
            IDbCommand mycommand = cn.CreateCommand();
            Database db = new Database(null, null);
            
            mycommand.CommandText = "GetDaySchedule";
            SqlParameter p1 = new SqlParameter("@dow", SqlDbType.VarChar, 10);
            SqlParameter p2 = new SqlParameter("@websiteID", SqlDbType.Int);

            p1.Value = day;
            p2.Value = websiteID;

            mycommand.Parameters.Add(p1);
            mycommand.Parameters.Add(p2);

            mycommand.CommandType = CommandType.StoredProcedure;

	        IDataReader dr = null;
	        List<Schedule> episodes = new List<Schedule>();
            bool result = false;
            int records = 0;
            int show_found = 0;
            try
	        {
		        Show curr_show = null; //default the curr_show to null.
		        ShowsController ShowsCont = new ShowsController();

		        cn.Open();
		        dr = mycommand.ExecuteReader();

				int curr_show_id = 0;
				while (dr.Read())
                {
                    records++;
			        Schedule episode = new Schedule();

			        episode.websiteID = ((IDataRecord)dr)["websiteID"].ToInt(0);
			        episode.airdatestarttime = Convert.ToDateTime(dr["AirDateTime"]);
			        curr_show_id = ((IDataRecord)dr)["sch_ShowKey"].ToInt(0);
			        episode.ScheduleTitle = ((IDataRecord)dr)["sch_ShowTitle"].ToString().Trim();
			        string pDescription = ((IDataRecord)dr)["sch_Description"].ToString();
			        // When the description begins with a double quote, the first character and
			        // then the last two characters of what remains are removed.
			        if (pDescription.StartsWith("\""))
			        {
				        pDescription = pDescription.Substring(1);
				        pDescription = pDescription.Substring(0, pDescription.Length - 2);
			        }
                    // Any double quotes still left become single quotes.
                    episode.EpisodeDescription = pDescription.Replace("\"", "'");
                    episode.EpisodeTitle = ((IDataRecord)dr)["sch_EpisodeTitle"].ToString();
			        episode.EpisodeNum = ((IDataRecord)dr)["sch_EpisodeNumber"].ToString();
                    Boolean.TryParse(((IDataRecord)dr)["sch_IsFirstAiring"].ToString(), out result);
                    episode.IsNewEpisode = result ? "true" : "false";
			        episode.EpisodeID = ((IDataRecord)dr)["sch_ID"].ToString();
                    
			        episode.TimeSlots = new List<TimeSlot>();

			        TimeSlot ts = new TimeSlot();					
			        // All four strings come from the same air time in the current culture. In an
			        // English culture, 19:30 on a Tuesday gives src "Tue 7:30PM" and rtime
			        // "19:30:00".
			        string src = episode.airdatestarttime.ToString("ddd");
			        string time = episode.airdatestarttime.ToString("h:mmtt");
			        string rdate = episode.airdatestarttime.ToString("MM/dd/yyyy");
			        string rtime = episode.airdatestarttime.ToString("HH:mm:ss");

			        ts.src = src + " " + time;
			        ts.rdate = rdate;
			        ts.rtime = rtime;

			        // The same values are copied onto the episode itself, so callers can read them
			        // without going through TimeSlots, which always holds exactly one slot here.
			        episode.src = src + " " + time;
			        episode.rdate = rdate;
			        episode.rtime = rtime;

			        episode.TimeSlots.Add(ts);

                    // Matching tries GetShowByScheduleTitle first, then follows the same chain as
                    // the weekly method.
                    curr_show = ShowsCont.GetShowByScheduleTitle(websiteID, episode.ScheduleTitle);
                    if (curr_show != null)
                    {
                        episode.SeriesID = curr_show.ID.ToString();
                        episode.SeriesTitle = curr_show.Title;
                    }
                    else
                    {

                        curr_show = ShowsCont.GetShowByShowTitle(websiteID, episode.ScheduleTitle);
                        if (curr_show != null)
                        {
                            episode.SeriesID = curr_show.ID.ToString();
                            episode.SeriesTitle = curr_show.Title;
                        }
                        else
                        {
                            curr_show = ShowsCont.GetShowByShowSortyByTitle(websiteID, episode.ScheduleTitle);
                            if (curr_show != null)
                            {
                                episode.SeriesID = curr_show.ID.ToString();
                                episode.SeriesTitle = curr_show.Title;
                            }
                            else
                            {
                                if (episode.SeriesID != null && episode.SeriesID.ToInt(0) > 0)
                                    curr_show = ShowsCont.GetShowByID(websiteID, episode.SeriesID.ToInt(0));

                                if (curr_show != null)
                                {
                                    episode.SeriesID = curr_show.ID.ToString();
                                    episode.SeriesTitle = curr_show.Title;
                                }
                                else
                                {
                                    curr_show = ShowsCont.GetShowByID(websiteID, curr_show_id);
                                    if (curr_show != null)
                                    {
                                        episode.SeriesID = curr_show.ID.ToString();
                                        episode.SeriesTitle = curr_show.Title;
                                    }
                                    else
                                    {
                                        curr_show = ShowsCont.GetShowByOrigID(websiteID, curr_show_id);
                                        if (curr_show != null)
                                        {
                                            episode.SeriesID = curr_show.ID.ToString();
                                            episode.SeriesTitle = curr_show.Title;
                                        }
                                    }
                                }
                            }
                        }
                    }


                    if (curr_show != null)
                        episodes.Add(episode);
                }
	        }
	        catch (Exception ex)
	        {
		        var strtrc = ex.StackTrace;
		        throw;
	        }
	        finally
	        {
		        if (cn.State != ConnectionState.Closed)
		        {
			        cn.Close();
		        }
		        if (dr != null)
		        {
			        dr.Close();
		        }
	        }


            return episodes;
        }

        /// <summary>
        /// Filters the default-ordered weekly list to air times in the half-open range from start
        /// to end. An episode at exactly start is kept and one at exactly end is not. Order is
        /// whatever GetWeeklySchedule returns.
        /// </summary>
        public List<Schedule> get_block_episodes(int websiteID, DateTime start, DateTime end)
        {
            List<Schedule> all_episodes = get_weekly_episodes(websiteID);

            List<Schedule> block_episodes = new List<Schedule>();
            foreach(Schedule episode in all_episodes)
                if (episode.airdatestarttime >= start && episode.airdatestarttime < end)
                    block_episodes.Add(episode);

            return block_episodes;
        }

		/// <summary>
		/// Returns a new, unopened connection on each call, built from the DBConn_BelviTro2 app
		/// setting. The reader methods open it and close it in their finally blocks.
		/// </summary>
		private IDbConnection create_connection(int websiteid)
		{
            string pProfile = ConfigurationManager.AppSettings.Get("DBConn_BelviTro2");
            return new SqlConnection(pProfile);
		}

        
        
    }
	
}
