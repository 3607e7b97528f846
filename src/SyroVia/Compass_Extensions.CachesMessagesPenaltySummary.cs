/*
 * Keeps in-memory copies of database rows as fixed-size struct arrays, each paired with a count of
 * valid slots, and moves them to and from SQL Server through stored procedures. The get_ methods
 * open a connection from the DBcon_fishing app setting and pass mode and parm values. They copy
 * each result row into the array by column position, starting at slot 0, then set the count. The
 * modify_ methods send one slot's fields by name as @t0, @t1 and so on, reading nothing back; the
 * init_ methods reset one slot in memory. A caller loads or initialises a slot, edits its fields
 * in place, then calls the matching modify method with the same index.
 */
using System;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Collections.Generic;
using ImageProcessor;
using ImageProcessor.Imaging;
using ImageProcessor.Imaging.Formats;
using System.Web;
using System.Net.NetworkInformation;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Indexing.v3;
using Google.Apis.Indexing.v3.Data;
using Google.Apis.Services;
using System.Net.Http;
using RestSharp;
using System.Net.Http.Headers;
using System.Collections;


namespace SyroVia
{
    public partial class Compass_Extensions
    {





        /// <summary>
        /// Writes one slot of db_dravinia_zalterex_event_round_day_info through
        /// wsp_modify_zalterex_event_round_day_info. record is used as the array index as is, so it
        /// must lie in 0..19999. It is not compared with the count, so a slot past the count is
        /// sent with whatever it holds, which is zeros if it was never filled. The slot is read
        /// when the parameters are built, so edits to it must be made before this call.
        /// </summary>
        public void modify_db_dravinia_zalterex_event_round_day_info(int record)
        {
            int n;

            n = record;

            // Each call makes, opens and closes its own connection, so writing k slots means k
            // opens and k procedure calls. Nothing stays open between calls.
            System.Data.SqlClient.SqlConnection SQLConnection1;
            SQLConnection1 = new System.Data.SqlClient.SqlConnection();

            // The DBcon_fishing app setting is looked up on every call, and every method in this
            // class uses that same setting.
            SQLConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("DBcon_fishing");
            System.Data.SqlClient.SqlCommand SQLCommand1;
            SQLCommand1 = new System.Data.SqlClient.SqlCommand();
            SQLCommand1.Connection = SQLConnection1;

            SQLConnection1.Open();
            // With CommandType.StoredProcedure, CommandText is a procedure name and parameters are
            // bound by their names.
            SQLCommand1.CommandType = System.Data.CommandType.StoredProcedure;

            SQLCommand1.CommandText = "wsp_modify_zalterex_event_round_day_info";
            SQLCommand1.Parameters.Clear();
            // The procedure binds @t0 to @t3 by name. Each name has to keep meaning the same field
            // (id, EventID, RoundID, DayID) or the values land in the wrong columns.
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t0", db_dravinia_zalterex_event_round_day_info[n].id));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t1", db_dravinia_zalterex_event_round_day_info[n].EventID));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t2", db_dravinia_zalterex_event_round_day_info[n].RoundID));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t3", db_dravinia_zalterex_event_round_day_info[n].DayID));
            // CommandTimeout is in seconds, so this call can wait a very long time on a slow
            // procedure before it gives up.
            SQLCommand1.CommandTimeout = 10000000;
            // No result set is read, and the affected-row count that ExecuteNonQuery returns is
            // discarded. The caller learns of a failure only through an exception.
            SQLCommand1.ExecuteNonQuery();

            SQLCommand1.Dispose();

            SQLConnection1.Close();
            SQLConnection1.Dispose();

        }


        /// <summary>
        /// Fills db_dravinia_zalterex_event_round_day_info from slot 0 up. It then sets the count
        /// to the number of rows read. Slots past the new count keep whatever an earlier call left
        /// there. Callers must read only up to the count.
        /// </summary>
        public void get_db_dravinia_zalterex_event_round_day_info(
                                               String mode,
                                               int parm1,
                                               int parm2,
                                               String parm3
              )
        {
            // cnt counts the rows stored; if 3 rows come back it ends at 3, with slots 0 to 2
            // holding them.
            int cnt;
            cnt = 0;

            System.Data.SqlClient.SqlConnection SQLConnection1;
            SQLConnection1 = new System.Data.SqlClient.SqlConnection();

            SQLConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("DBcon_fishing");
            System.Data.SqlClient.SqlCommand SQLCommand1;
            SQLCommand1 = new System.Data.SqlClient.SqlCommand();
            SQLCommand1.Connection = SQLConnection1;

            // The open connection stays busy with the reader from ExecuteReader until the reader
            // is closed further down, so no other command can use it in between.
            SQLConnection1.Open();

            SQLCommand1.CommandType = System.Data.CommandType.StoredProcedure;

            // What mode and parm1 to parm3 select is decided inside the stored procedure. This
            // method only passes them through.
            SQLCommand1.CommandText = "wsp_get_zalterex_event_round_day_info";
            SQLCommand1.Parameters.Clear();
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@mode", mode));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm1", parm1));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm2", parm2));
            // parm3 is a String, and ADO.NET leaves out a parameter whose value is null. A null
            // parm3 therefore drops @parm3 from the call.
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm3", parm3));

            System.Data.SqlClient.SqlDataReader mySQLDataReader;
            // Rows are stored in the order the procedure returns them: the first row goes to slot
            // 0 and the third to slot 2.
            mySQLDataReader = SQLCommand1.ExecuteReader();
            while (mySQLDataReader.Read())
            {

                // Columns are read by position. The result set must return id, EventID, RoundID
                // and DayID as columns 0 to 3, in that order. A NULL in any of them makes
                // Convert.ToInt32 return 0 rather than throw.
                db_dravinia_zalterex_event_round_day_info[cnt].id = Convert.ToInt32(mySQLDataReader.GetValue(0));
                db_dravinia_zalterex_event_round_day_info[cnt].EventID = Convert.ToInt32(mySQLDataReader.GetValue(1));
                db_dravinia_zalterex_event_round_day_info[cnt].RoundID = Convert.ToInt32(mySQLDataReader.GetValue(2));
                db_dravinia_zalterex_event_round_day_info[cnt].DayID = Convert.ToInt32(mySQLDataReader.GetValue(3));

                cnt++;
                // The count never goes above 20000, the length of the array.
                if (cnt >= 20000)
                {
                    break;
                }
            }

            // The count is set only after the reader is fully read. If a read throws, the count
            // keeps its old value, while the slots already overwritten hold new rows.
            db_dravinia_zalterex_event_round_day_info_count = cnt;

            mySQLDataReader.Close();
            SQLCommand1.Dispose();


            SQLConnection1.Close();
            SQLConnection1.Dispose();

        }




        /// <summary>
        /// These records are structs held in arrays, so db_zalterex_bait[n].ID = 5 changes the
        /// array element itself. Copying an element into a local and setting the local's ID changes
        /// only the copy and leaves the cache as it was. The init methods in this class write
        /// through the array index for that reason.
        /// </summary>
        public struct DB_ZALTEREX_Bait : IFormattable, System.Collections.IEnumerable
        {
            public int ID;
            public String Category;
            public String Filename;
            public String Keywords;
            public String LinkLine;
            public String Headline;
            public String Byline;
            public String Code;
            public String Description;
            /// <summary>
            /// IsActive is a String and Active is an int. They are separate fields, and nothing in
            /// this type keeps them in step.
            /// </summary>
            public String IsActive;
            public String Unused1;
            public String Unused2;
            public int Unused3;
            /// <summary>
            /// A new or default struct holds DateTime.MinValue in these four dates.
            /// </summary>
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public String lockedby;


            public string ToString(String format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }



        /// <summary>
        /// Has the same fields as DB_ZALTEREX_Bait, but it is a separate type, so a Bait value
        /// can't be assigned to a Cover slot. Copying between them goes field by field.
        /// </summary>
        public struct DB_ZALTEREX_Cover : IFormattable, System.Collections.IEnumerable
        {
            public int ID;
            public String Category;
            public String Filename;
            public String Keywords;
            public String LinkLine;
            public String Headline;
            public String Byline;
            public String Code;
            public String Description;
            public String IsActive;
            public String Unused1;
            public String Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public String lockedby;


            public string ToString(String format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }


        public partial struct DB_ZALTEREX_Area : IFormattable, System.Collections.IEnumerable
        {
            public int ID;
            public String Category;
            public String Filename;
            public String Keywords;
            public String LinkLine;
            public String Headline;
            public String Byline;
            public String Code;
            public String Description;
            public String IsActive;
            public String Unused1;
            public String Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public String lockedby;
        }

        /// <summary>
        /// Each cache below is a fixed-size array of structs with its own count field. Only the
        /// first count entries are meaningful. The array length sets the most rows a cache can
        /// hold.
        /// </summary>
        public DB_ZALTEREX_Bait[] db_zalterex_bait = new DB_ZALTEREX_Bait[500];
        /// <summary>
        /// An array of structs creates all its elements at once. The 500 Bait slots exist from the
        /// start with ID 0, null strings and DateTime.MinValue dates, and each slot keeps those
        /// defaults until something writes it.
        /// </summary>
        public int db_zalterex_bait_count = 0;

        public DB_ZALTEREX_Cover[] db_zalterex_cover = new DB_ZALTEREX_Cover[500];
        public int db_zalterex_cover_count = 0;

        public DB_ZALTEREX_Area[] db_zalterex_area = new DB_ZALTEREX_Area[500];
        public int db_zalterex_area_count = 0;



        public DB_ZALTEREX_BaitCategory[] db_zalterex_baitcategory = new DB_ZALTEREX_BaitCategory[500];
        public int db_zalterex_baitcategory_count = 0;



        public DB_ZALTEREX_Leagues[] db_zalterex_leagues = new DB_ZALTEREX_Leagues[500];
        public int db_zalterex_leagues_count = 0;



        public DB_ZALTEREX_FishSpecies[] db_zalterex_fishspecies = new DB_ZALTEREX_FishSpecies[500];
        public int db_zalterex_fishspecies_count = 0;


        public DB_ZALTEREX_Seasons[] db_zalterex_seasons = new DB_ZALTEREX_Seasons[500];
        public int db_zalterex_seasons_count = 0;


        public DB_ZALTEREX_Anglers[] db_zalterex_anglers = new DB_ZALTEREX_Anglers[500];
        public int db_zalterex_anglers_count = 0;


        public DB_ZALTEREX_Devices[] db_zalterex_devices = new DB_ZALTEREX_Devices[500];
        public int db_zalterex_devices_count = 0;


        public DB_ZALTEREX_Events[] db_zalterex_events = new DB_ZALTEREX_Events[500];
        public int db_zalterex_events_count = 0;


        public DB_ZALTEREX_EventRounds[] db_zalterex_eventrounds = new DB_ZALTEREX_EventRounds[500];
        public int db_zalterex_eventrounds_count = 0;


        public DB_ZALTEREX_EventDays[] db_zalterex_eventdays = new DB_ZALTEREX_EventDays[500];
        public int db_zalterex_eventdays_count = 0;


        public DB_ZALTEREX_Penalties[] db_zalterex_penalties = new DB_ZALTEREX_Penalties[500];
        public int db_zalterex_penalties_count = 0;


        public DB_ZALTEREX_EventPeriods[] db_zalterex_eventperiods = new DB_ZALTEREX_EventPeriods[500];
        public int db_zalterex_eventperiods_count = 0;


        /// <summary>
        /// Sized 3999, so the valid indexes are 0 to 3998.
        /// </summary>
        public DB_DraviNia_ZALTEREX_active_devices[] db_dravinia_zalterex_active_devices = new DB_DraviNia_ZALTEREX_active_devices[3999];
        public int db_dravinia_zalterex_active_devices_count = 0;


        /// <summary>
        /// The scores and position-tracking caches each have a second, filtered count next to the
        /// raw count. That lets a caller narrow the view without moving rows.
        /// </summary>
        public DB_DraviNia_ZALTEREX_scores[] db_dravinia_zalterex_scores = new DB_DraviNia_ZALTEREX_scores[20000];
        public int db_dravinia_zalterex_scores_count = 0;
        /// <summary>
        /// Code that reads the filtered view should stop at this number. A value above
        /// db_dravinia_zalterex_scores_count would reach slots holding stale or default rows.
        /// </summary>
        public int db_dravinia_zalterex_scores_filtered_count = 0;


        /// <summary>
        /// Field initialisers run for every new Compass_Extensions object. Each instance therefore
        /// allocates all the cache arrays, nine of them with 20000 slots, whether or not it ever
        /// loads them.
        /// </summary>
        public DB_DraviNia_ZALTEREX_score_history[] db_dravinia_zalterex_score_history = new DB_DraviNia_ZALTEREX_score_history[20000];
        public int db_dravinia_zalterex_score_history_count = 0;


        public DB_DraviNia_ZALTEREX_event_penalties[] db_dravinia_zalterex_event_penalties = new DB_DraviNia_ZALTEREX_event_penalties[20000];
        public int db_dravinia_zalterex_event_penalties_count = 0;


        public DB_DraviNia_ZALTEREX_event_locations[] db_dravinia_zalterex_event_locations = new DB_DraviNia_ZALTEREX_event_locations[20000];
        public int db_dravinia_zalterex_event_locations_count = 0;


        public DB_DraviNia_related_ZALTEREX_xref_info[] db_dravinia_related_zalterex_xref_info = new DB_DraviNia_related_ZALTEREX_xref_info[20000];
        public int db_dravinia_related_zalterex_xref_info_count = 0;


        public DB_DraviNia_ZALTEREX_position_tracking[] db_dravinia_zalterex_position_tracking = new DB_DraviNia_ZALTEREX_position_tracking[20000];
        public int db_dravinia_zalterex_position_tracking_count = 0;
        /// <summary>
        /// Same rule as the scores filtered count: keep it at or below
        /// db_dravinia_zalterex_position_tracking_count.
        /// </summary>
        public int db_dravinia_zalterex_position_tracking_filtered_count = 0;


        public DB_DraviNia_ZALTEREX_Leaderboard[] db_dravinia_zalterex_leaderboard = new DB_DraviNia_ZALTEREX_Leaderboard[20000];
        public int db_dravinia_zalterex_leaderboard_count = 0;


        /// <summary>
        /// The leaderboard stats cache holds far fewer rows (200) than the other leaderboard caches
        /// (20000).
        /// </summary>
        public DB_DraviNia_ZALTEREX_Leaderboard_Stats[] db_dravinia_zalterex_leaderboard_stats = new DB_DraviNia_ZALTEREX_Leaderboard_Stats[200];
        /// <summary>
        /// Any index into this cache must stay below 200.
        /// </summary>
        public int db_dravinia_zalterex_leaderboard_stats_count = 0;


        /// <summary>
        /// Filled by get_db_dravinia_zalterex_event_round_day_info and written back one slot at a
        /// time by modify_db_dravinia_zalterex_event_round_day_info.
        /// </summary>
        public DB_DraviNia_zalterex_event_round_day_info[] db_dravinia_zalterex_event_round_day_info = new DB_DraviNia_zalterex_event_round_day_info[20000];
        /// <summary>
        /// The loader in this class sets this count. The modify method neither reads nor changes
        /// it.
        /// </summary>
        public int db_dravinia_zalterex_event_round_day_info_count = 0;


        /// <summary>
        /// Loaded by get_stories_db_zalterex_ipadmessages, reset one slot at a time by
        /// init_db_zalterex_ipadmessages and written back by
        /// modify_compass_db_zalterex_ipadmessages. All three address slots by array index.
        /// </summary>
        public DB_ZALTEREX_iPadMessages[] db_zalterex_ipadmessages = new DB_ZALTEREX_iPadMessages[500];
        public int db_zalterex_ipadmessages_count = 0;

        /// <summary>
        /// Resets one tablet message slot, chosen by its array index. Strings become empty and
        /// numbers become 0. StartTime, EndTime and the four publish/create/modify dates are not
        /// touched, so they keep whatever the slot held before.
        /// </summary>
        public void init_db_zalterex_ipadmessages(int record)
        {
            int n;

            n = record;

            // record must be 0..499. It is not compared with the count, so this can prepare a slot
            // beyond the loaded rows before its fields are filled and it is written.
            db_zalterex_ipadmessages[n].ID = 0;
            // Strings are reset to "" rather than left null. The modify method builds its
            // parameters from these fields, and ADO.NET leaves out a parameter whose value is
            // null, so an empty string keeps each @t parameter present in the call.
            db_zalterex_ipadmessages[n].Category = "";
            db_zalterex_ipadmessages[n].Filename = "";
            db_zalterex_ipadmessages[n].Keywords = "";
            db_zalterex_ipadmessages[n].LinkLine = "";
            db_zalterex_ipadmessages[n].Headline = "";
            db_zalterex_ipadmessages[n].Byline = "";
            db_zalterex_ipadmessages[n].GlobalMessage = "";
            db_zalterex_ipadmessages[n].Angler1_Message = "";
            db_zalterex_ipadmessages[n].Angler2_Message = "";
            db_zalterex_ipadmessages[n].Angler3_Message = "";
            db_zalterex_ipadmessages[n].Angler4_Message = "";
            db_zalterex_ipadmessages[n].Angler5_Message = "";
            db_zalterex_ipadmessages[n].Angler6_Message = "";
            db_zalterex_ipadmessages[n].Angler7_Message = "";
            db_zalterex_ipadmessages[n].Angler8_Message = "";
            db_zalterex_ipadmessages[n].Angler9_Message = "";
            db_zalterex_ipadmessages[n].Angler10_Message = "";
            db_zalterex_ipadmessages[n].Angler11_Message = "";
            db_zalterex_ipadmessages[n].Angler12_Message = "";
            db_zalterex_ipadmessages[n].Angler13_Message = "";
            db_zalterex_ipadmessages[n].Angler14_Message = "";
            db_zalterex_ipadmessages[n].Angler15_Message = "";
            db_zalterex_ipadmessages[n].Angler16_Message = "";
            db_zalterex_ipadmessages[n].Angler17_Message = "";
            db_zalterex_ipadmessages[n].Angler18_Message = "";
            db_zalterex_ipadmessages[n].Angler19_Message = "";
            db_zalterex_ipadmessages[n].Angler20_Message = "";
            db_zalterex_ipadmessages[n].Angler21_Message = "";
            db_zalterex_ipadmessages[n].Angler22_Message = "";
            db_zalterex_ipadmessages[n].Angler23_Message = "";
            db_zalterex_ipadmessages[n].Angler24_Message = "";
            // PostPeriodScoringWindow is an int and goes back as @t34.
            db_zalterex_ipadmessages[n].PostPeriodScoringWindow = 0;
            db_zalterex_ipadmessages[n].IsActive = "";
            db_zalterex_ipadmessages[n].Unused1 = "";
            db_zalterex_ipadmessages[n].Unused2 = "";
            db_zalterex_ipadmessages[n].Unused3 = 0;
            // Active and locked become 0 and lockedby becomes "", so an initialised slot carries
            // no earlier locked or lockedby value into a later write.
            db_zalterex_ipadmessages[n].Active = 0;
            db_zalterex_ipadmessages[n].locked = 0;
            db_zalterex_ipadmessages[n].lockedby = "";

        }

        /// <summary>
        /// Loads tablet messages into db_zalterex_ipadmessages from slot 0. The count then becomes
        /// the number of rows read, up to the cap below. Slots past the count keep data from
        /// earlier loads.
        /// </summary>
        public void get_stories_db_zalterex_ipadmessages(
                                               String mode,
                                               int parm1,
                                               int parm2,
                                               String parm3
              )
        {
            // cnt is the next slot to fill and, after the loop, the number of rows kept.
            int cnt;
            cnt = 0;

            System.Data.SqlClient.SqlConnection SQLConnection1;
            SQLConnection1 = new System.Data.SqlClient.SqlConnection();

            SQLConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("DBcon_fishing");
            System.Data.SqlClient.SqlCommand SQLCommand1;
            SQLCommand1 = new System.Data.SqlClient.SqlCommand();
            SQLCommand1.Connection = SQLConnection1;

            SQLConnection1.Open();

            SQLCommand1.CommandType = System.Data.CommandType.StoredProcedure;

            // The procedure must return the 46 columns in the exact order read below. Every field
            // is read by ordinal, not by column name.
            SQLCommand1.CommandText = "wsp_get_stories_zalterex_ipadmessages";
            SQLCommand1.Parameters.Clear();
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@mode", mode));
            // Takes the same mode, int, int and string parameters as the round/day loader.
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm1", parm1));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm2", parm2));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm3", parm3));

            System.Data.SqlClient.SqlDataReader mySQLDataReader;
            mySQLDataReader = SQLCommand1.ExecuteReader();
            // Every field is assigned for each row, including StartTime, EndTime and the four
            // dates that init_db_zalterex_ipadmessages leaves alone. A slot filled here holds
            // nothing from an earlier load or init.
            while (mySQLDataReader.Read())
            {

                // Convert.ToString turns a DB NULL into an empty string. Convert.ToInt32 turns it
                // into 0. Convert.ToDateTime turns it into DateTime.MinValue. So a NULL column
                // never throws here.
                db_zalterex_ipadmessages[cnt].ID = Convert.ToInt32(mySQLDataReader.GetValue(0));
                db_zalterex_ipadmessages[cnt].Category = Convert.ToString(mySQLDataReader.GetValue(1));
                db_zalterex_ipadmessages[cnt].Filename = Convert.ToString(mySQLDataReader.GetValue(2));
                db_zalterex_ipadmessages[cnt].Keywords = Convert.ToString(mySQLDataReader.GetValue(3));
                db_zalterex_ipadmessages[cnt].LinkLine = Convert.ToString(mySQLDataReader.GetValue(4));
                db_zalterex_ipadmessages[cnt].Headline = Convert.ToString(mySQLDataReader.GetValue(5));
                db_zalterex_ipadmessages[cnt].Byline = Convert.ToString(mySQLDataReader.GetValue(6));
                db_zalterex_ipadmessages[cnt].GlobalMessage = Convert.ToString(mySQLDataReader.GetValue(7));
                // Columns 8 to 31 hold one message for each of anglers 1 to 24. Column 8 + k - 1
                // is angler k's message. For example, angler 10 is column 17.
                db_zalterex_ipadmessages[cnt].Angler1_Message = Convert.ToString(mySQLDataReader.GetValue(8));
                db_zalterex_ipadmessages[cnt].Angler2_Message = Convert.ToString(mySQLDataReader.GetValue(9));
                db_zalterex_ipadmessages[cnt].Angler3_Message = Convert.ToString(mySQLDataReader.GetValue(10));
                db_zalterex_ipadmessages[cnt].Angler4_Message = Convert.ToString(mySQLDataReader.GetValue(11));
                db_zalterex_ipadmessages[cnt].Angler5_Message = Convert.ToString(mySQLDataReader.GetValue(12));
                db_zalterex_ipadmessages[cnt].Angler6_Message = Convert.ToString(mySQLDataReader.GetValue(13));
                db_zalterex_ipadmessages[cnt].Angler7_Message = Convert.ToString(mySQLDataReader.GetValue(14));
                db_zalterex_ipadmessages[cnt].Angler8_Message = Convert.ToString(mySQLDataReader.GetValue(15));
                db_zalterex_ipadmessages[cnt].Angler9_Message = Convert.ToString(mySQLDataReader.GetValue(16));
                db_zalterex_ipadmessages[cnt].Angler10_Message = Convert.ToString(mySQLDataReader.GetValue(17));
                db_zalterex_ipadmessages[cnt].Angler11_Message = Convert.ToString(mySQLDataReader.GetValue(18));
                db_zalterex_ipadmessages[cnt].Angler12_Message = Convert.ToString(mySQLDataReader.GetValue(19));
                db_zalterex_ipadmessages[cnt].Angler13_Message = Convert.ToString(mySQLDataReader.GetValue(20));
                db_zalterex_ipadmessages[cnt].Angler14_Message = Convert.ToString(mySQLDataReader.GetValue(21));
                db_zalterex_ipadmessages[cnt].Angler15_Message = Convert.ToString(mySQLDataReader.GetValue(22));
                db_zalterex_ipadmessages[cnt].Angler16_Message = Convert.ToString(mySQLDataReader.GetValue(23));
                db_zalterex_ipadmessages[cnt].Angler17_Message = Convert.ToString(mySQLDataReader.GetValue(24));
                db_zalterex_ipadmessages[cnt].Angler18_Message = Convert.ToString(mySQLDataReader.GetValue(25));
                db_zalterex_ipadmessages[cnt].Angler19_Message = Convert.ToString(mySQLDataReader.GetValue(26));
                db_zalterex_ipadmessages[cnt].Angler20_Message = Convert.ToString(mySQLDataReader.GetValue(27));
                db_zalterex_ipadmessages[cnt].Angler21_Message = Convert.ToString(mySQLDataReader.GetValue(28));
                db_zalterex_ipadmessages[cnt].Angler22_Message = Convert.ToString(mySQLDataReader.GetValue(29));
                db_zalterex_ipadmessages[cnt].Angler23_Message = Convert.ToString(mySQLDataReader.GetValue(30));
                db_zalterex_ipadmessages[cnt].Angler24_Message = Convert.ToString(mySQLDataReader.GetValue(31));
                // StartTime and EndTime come from columns 32 and 33, between the last angler
                // message and PostPeriodScoringWindow at column 34.
                db_zalterex_ipadmessages[cnt].StartTime = Convert.ToDateTime(mySQLDataReader.GetValue(32));
                db_zalterex_ipadmessages[cnt].EndTime = Convert.ToDateTime(mySQLDataReader.GetValue(33));
                db_zalterex_ipadmessages[cnt].PostPeriodScoringWindow = Convert.ToInt32(mySQLDataReader.GetValue(34));
                db_zalterex_ipadmessages[cnt].IsActive = Convert.ToString(mySQLDataReader.GetValue(35));
                // Unused1 to Unused3 still occupy columns 36 to 38. Dropping them from the
                // procedure's output would shift every later column, so the dates would be read
                // from the wrong positions.
                db_zalterex_ipadmessages[cnt].Unused1 = Convert.ToString(mySQLDataReader.GetValue(36));
                db_zalterex_ipadmessages[cnt].Unused2 = Convert.ToString(mySQLDataReader.GetValue(37));
                db_zalterex_ipadmessages[cnt].Unused3 = Convert.ToInt32(mySQLDataReader.GetValue(38));
                db_zalterex_ipadmessages[cnt].StartPublishDate = Convert.ToDateTime(mySQLDataReader.GetValue(39));
                db_zalterex_ipadmessages[cnt].EndPublishDate = Convert.ToDateTime(mySQLDataReader.GetValue(40));
                db_zalterex_ipadmessages[cnt].CreateDate = Convert.ToDateTime(mySQLDataReader.GetValue(41));
                db_zalterex_ipadmessages[cnt].ModifyDate = Convert.ToDateTime(mySQLDataReader.GetValue(42));
                db_zalterex_ipadmessages[cnt].Active = Convert.ToInt32(mySQLDataReader.GetValue(43));
                db_zalterex_ipadmessages[cnt].locked = Convert.ToInt32(mySQLDataReader.GetValue(44));
                db_zalterex_ipadmessages[cnt].lockedby = Convert.ToString(mySQLDataReader.GetValue(45));

                cnt++;
                // The count never goes above 114, even though the array holds 500 slots.
                if (cnt > 114)
                {
                    cnt = 114;
                }
            }

            // As in the round/day loader, the count is assigned only after the loop ends, so
            // during the loop the old count still describes the slots.
            db_zalterex_ipadmessages_count = cnt;

            mySQLDataReader.Close();
            SQLCommand1.Dispose();


            SQLConnection1.Close();
            SQLConnection1.Dispose();

        }


        /// <summary>
        /// Sends every field of slot record to wsp_modify_compass_zalterex_ipadmessages in one
        /// call. record is the array index (0..499) and is not checked against the count. Callers
        /// fill the slot first, by a load or by init plus assignments, before calling this.
        /// </summary>
        public void modify_compass_db_zalterex_ipadmessages(int record)
        {
            int n;

            n = record;

            System.Data.SqlClient.SqlConnection SQLConnection1;
            SQLConnection1 = new System.Data.SqlClient.SqlConnection();

            SQLConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("DBcon_fishing");
            System.Data.SqlClient.SqlCommand SQLCommand1;
            SQLCommand1 = new System.Data.SqlClient.SqlCommand();
            SQLCommand1.Connection = SQLConnection1;

            SQLConnection1.Open();
            SQLCommand1.CommandType = System.Data.CommandType.StoredProcedure;

            SQLCommand1.CommandText = "wsp_modify_compass_zalterex_ipadmessages";
            SQLCommand1.Parameters.Clear();
            // If @t0 is 0, as init_db_zalterex_ipadmessages sets it, the call carries no existing
            // row id. What the procedure does with it is up to the procedure.
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t0", db_zalterex_ipadmessages[n].ID));
            // Parameter @tK carries the field the loader reads from column K: @t17 is
            // Angler10_Message from column 17, and @t34 is PostPeriodScoringWindow from column 34.
            // Keeping the two lists in this order lets a loaded slot be sent back with every field
            // in its own place.
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t1", db_zalterex_ipadmessages[n].Category));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t2", db_zalterex_ipadmessages[n].Filename));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t3", db_zalterex_ipadmessages[n].Keywords));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t4", db_zalterex_ipadmessages[n].LinkLine));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t5", db_zalterex_ipadmessages[n].Headline));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t6", db_zalterex_ipadmessages[n].Byline));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t7", db_zalterex_ipadmessages[n].GlobalMessage));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t8", db_zalterex_ipadmessages[n].Angler1_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t9", db_zalterex_ipadmessages[n].Angler2_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t10", db_zalterex_ipadmessages[n].Angler3_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t11", db_zalterex_ipadmessages[n].Angler4_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t12", db_zalterex_ipadmessages[n].Angler5_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t13", db_zalterex_ipadmessages[n].Angler6_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t14", db_zalterex_ipadmessages[n].Angler7_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t15", db_zalterex_ipadmessages[n].Angler8_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t16", db_zalterex_ipadmessages[n].Angler9_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t17", db_zalterex_ipadmessages[n].Angler10_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t18", db_zalterex_ipadmessages[n].Angler11_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t19", db_zalterex_ipadmessages[n].Angler12_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t20", db_zalterex_ipadmessages[n].Angler13_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t21", db_zalterex_ipadmessages[n].Angler14_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t22", db_zalterex_ipadmessages[n].Angler15_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t23", db_zalterex_ipadmessages[n].Angler16_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t24", db_zalterex_ipadmessages[n].Angler17_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t25", db_zalterex_ipadmessages[n].Angler18_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t26", db_zalterex_ipadmessages[n].Angler19_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t27", db_zalterex_ipadmessages[n].Angler20_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t28", db_zalterex_ipadmessages[n].Angler21_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t29", db_zalterex_ipadmessages[n].Angler22_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t30", db_zalterex_ipadmessages[n].Angler23_Message));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t31", db_zalterex_ipadmessages[n].Angler24_Message));
            // StartTime and EndTime are sent as they are. If a slot was only initialised, they
            // still hold whatever values the slot had before.
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t32", db_zalterex_ipadmessages[n].StartTime));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t33", db_zalterex_ipadmessages[n].EndTime));
            // Parameter types are inferred from the .NET values: strings go as nvarchar, ints as
            // int and DateTime fields as datetime.
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t34", db_zalterex_ipadmessages[n].PostPeriodScoringWindow));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t35", db_zalterex_ipadmessages[n].IsActive));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t36", db_zalterex_ipadmessages[n].Unused1));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t37", db_zalterex_ipadmessages[n].Unused2));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t38", db_zalterex_ipadmessages[n].Unused3));
            // These dates go as datetime parameters, so each must lie within SQL Server datetime's
            // range. The DateTime.MinValue that a never-filled struct holds is outside that range
            // and makes ExecuteNonQuery throw.
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t39", db_zalterex_ipadmessages[n].StartPublishDate));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t40", db_zalterex_ipadmessages[n].EndPublishDate));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t41", db_zalterex_ipadmessages[n].CreateDate));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t42", db_zalterex_ipadmessages[n].ModifyDate));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t43", db_zalterex_ipadmessages[n].Active));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t44", db_zalterex_ipadmessages[n].locked));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t45", db_zalterex_ipadmessages[n].lockedby));
            // CommandTimeout is in seconds. The same very long wait is used for every write in
            // this class.
            SQLCommand1.CommandTimeout = 10000000;
            // Nothing is read back, so the slot is not refreshed from the database after the
            // write.
            SQLCommand1.ExecuteNonQuery();

            SQLCommand1.Dispose();

            SQLConnection1.Close();
            SQLConnection1.Dispose();

        }



        /// <summary>
        /// A penalty summary row holds an angler id, a Time value and a Count value. Both Time and
        /// Count are read as doubles.
        /// </summary>
        public DB_DraviNia_ZALTEREX_Leaderboard_Penalties_Summary[] db_dravinia_zalterex_leaderboard_penalties_summary = new DB_DraviNia_ZALTEREX_Leaderboard_Penalties_Summary[20000];
        public int db_dravinia_zalterex_leaderboard_penalties_summary_count = 0;



        /// <summary>
        /// Resets AnglerID and Time for one slot. Count keeps its previous value.
        /// </summary>
        public void init_db_dravinia_zalterex_leaderboard_penalties_summary(int record)
        {
            int n;

            n = record;

            // record must be 0..19999, the length of the array.
            db_dravinia_zalterex_leaderboard_penalties_summary[n].AnglerID = 0;
            db_dravinia_zalterex_leaderboard_penalties_summary[n].Time = 0;
        }

        public void modify_db_dravinia_zalterex_leaderboard_penalties_summary(int record)
        {
            int n;

            n = record;

            System.Data.SqlClient.SqlConnection SQLConnection1;
            SQLConnection1 = new System.Data.SqlClient.SqlConnection();

            SQLConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("DBcon_fishing");
            System.Data.SqlClient.SqlCommand SQLCommand1;
            SQLCommand1 = new System.Data.SqlClient.SqlCommand();
            SQLCommand1.Connection = SQLConnection1;

            SQLConnection1.Open();
            SQLCommand1.CommandType = System.Data.CommandType.StoredProcedure;

            SQLCommand1.CommandText = "wsp_modify_zalterex_leaderboard_penalties_summary";
            SQLCommand1.Parameters.Clear();
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t0", db_dravinia_zalterex_leaderboard_penalties_summary[n].AnglerID));
            // Time is a double, so the inferred parameter type is SQL float.
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@t1", db_dravinia_zalterex_leaderboard_penalties_summary[n].Time));
            SQLCommand1.CommandTimeout = 10000000;
            SQLCommand1.ExecuteNonQuery();

            SQLCommand1.Dispose();

            SQLConnection1.Close();
            SQLConnection1.Dispose();

        }

        /// <summary>
        /// parm1 to parm8 are ints and parm9 is a string. They are passed by name to the procedure,
        /// which decides what they filter. Rows fill the summary cache from slot 0, and the count
        /// is set afterwards.
        /// </summary>
        public void get_db_dravinia_zalterex_leaderboard_penalties_summary(
                                               String mode,
                                               int parm1,
                                               int parm2,
                                               int parm3,
                                               int parm4,
                                               int parm5,
                                               int parm6,
                                               int parm7,
                                               int parm8,
                                               String parm9
              )
        {
            int cnt;
            cnt = 0;

            System.Data.SqlClient.SqlConnection SQLConnection1;
            SQLConnection1 = new System.Data.SqlClient.SqlConnection();

            SQLConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("DBcon_fishing");
            System.Data.SqlClient.SqlCommand SQLCommand1;
            SQLCommand1 = new System.Data.SqlClient.SqlCommand();
            SQLCommand1.Connection = SQLConnection1;

            SQLConnection1.Open();

            SQLCommand1.CommandType = System.Data.CommandType.StoredProcedure;

            // This loader takes nine parameters besides mode, where the other loaders here take
            // three.
            SQLCommand1.CommandText = "wsp_get_zalterex_leaderboard_penalties_summary";
            SQLCommand1.Parameters.Clear();
            // mode and parm9 are strings, and ADO.NET leaves out a null one, so the procedure
            // would then need a default for that parameter.
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@mode", mode));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm1", parm1));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm2", parm2));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm3", parm3));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm4", parm4));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm5", parm5));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm6", parm6));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm7", parm7));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm8", parm8));
            SQLCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@parm9", parm9));

            System.Data.SqlClient.SqlDataReader mySQLDataReader;
            mySQLDataReader = SQLCommand1.ExecuteReader();
            while (mySQLDataReader.Read())
            {

                // AnglerID is read from column 0 as an int. Count, read below from column 2, is
                // the one field of the row that the modify method never sends back.
                db_dravinia_zalterex_leaderboard_penalties_summary[cnt].AnglerID = Convert.ToInt32(mySQLDataReader.GetValue(0));
                // Time and Count are read as doubles, so the procedure may return them as decimal,
                // float or int. A NULL becomes 0.
                db_dravinia_zalterex_leaderboard_penalties_summary[cnt].Time = Convert.ToDouble(mySQLDataReader.GetValue(1));
                db_dravinia_zalterex_leaderboard_penalties_summary[cnt].Count = Convert.ToDouble(mySQLDataReader.GetValue(2));

                cnt++;
                // The count never goes above 20000, the length of the summary array.
                if (cnt >= 20000)
                {
                    break;
                }
            }

            // Assigned after the loop: 150 rows give a count of 150, and 25000 rows stop the loop
            // at 20000.
            db_dravinia_zalterex_leaderboard_penalties_summary_count = cnt;

            // The reader is closed before the command and connection are disposed. Disposing the
            // connection while the reader is still open would close the reader with it.
            mySQLDataReader.Close();
            SQLCommand1.Dispose();


            SQLConnection1.Close();
            SQLConnection1.Dispose();

        }

    }
}
