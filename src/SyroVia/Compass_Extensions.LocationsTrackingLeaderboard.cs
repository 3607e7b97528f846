/*
 * Moves rows between SQL Server stored procedures and class-level arrays of records. The arrays
 * hold event locations, related-content cross references, position tracking, leaderboard weights
 * and leaderboard statistics. For each of these the pattern is the same. An init method resets one
 * slot. A modify method sends that slot's fields as numbered @t parameters to a wsp_modify
 * procedure. A get method runs a wsp_get procedure, copies its rows into the array from index 0,
 * and stores how many it kept in a matching _count field. Every database call opens its own
 * connection from the DBcon_fishing app setting and closes it before returning, so calls share
 * only the arrays and counts, never a connection. The round-day info array has only an init method
 * here.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SyroVia
{
    public partial class Compass_Extensions
    {
        /// <summary>
        /// Resets slot record to zero ids and coordinates and stamps the three dates with the
        /// current time. The slot is written in place and not allocated, so it must already exist.
        /// Running this before modify_db_dravinia_zalterex_event_locations sends id 0 and these
        /// defaults to the procedure.
        /// </summary>
        public void init_db_dravinia_zalterex_event_locations(int record)
        {
            int i = record;
            db_dravinia_zalterex_event_locations[i].id = 0;
            db_dravinia_zalterex_event_locations[i].AnglerID = 0;
            db_dravinia_zalterex_event_locations[i].EventID = 0;
            db_dravinia_zalterex_event_locations[i].EventRoundID = 0;
            db_dravinia_zalterex_event_locations[i].EventDayID = 0;
            db_dravinia_zalterex_event_locations[i].EventPeriodID = 0;
            // TimestampGMT takes DateTime.Now, which is the machine's local clock with
            // DateTimeKind.Local, just like CreateDate and ModifyDate below.
            db_dravinia_zalterex_event_locations[i].TimestampGMT = DateTime.Now;
            db_dravinia_zalterex_event_locations[i].Latitude = 0;
            db_dravinia_zalterex_event_locations[i].Longitude = 0;
            db_dravinia_zalterex_event_locations[i].IsActive = 0;
            db_dravinia_zalterex_event_locations[i].CreateDate = DateTime.Now;
            db_dravinia_zalterex_event_locations[i].ModifyDate = DateTime.Now;
        }

        /// <summary>
        /// This sends slot record as it stands to wsp_modify_zalterex_event_locations. The value in id
        /// decides which row the procedure acts on.
        /// </summary>
        public void modify_db_dravinia_zalterex_event_locations(int record)
        {
            int i = record;
            SqlConnection modifyconnection2 = new SqlConnection();
            // Every database method in this file reads the same DBcon_fishing key from the
            // application settings, so they all reach one database.
            modifyconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd7 = new SqlCommand();
            cmd7.Connection = modifyconnection2;
            // The connection is opened before any parameter is built, so a server that cannot be
            // reached fails here before the slot is read.
            modifyconnection2.Open();
            cmd7.CommandType = CommandType.StoredProcedure;
            cmd7.CommandText = "wsp_modify_zalterex_event_locations";      // modification stored procedure 
            cmd7.Parameters.Clear();
            // The procedure binds parameters by name, and these @t0 to @t11 names follow the field
            // order of the record. Adding or reordering a field means changing both this list and
            // wsp_modify_zalterex_event_locations together.
            cmd7.Parameters.Add(new SqlParameter("@t0", db_dravinia_zalterex_event_locations[i].id));
            cmd7.Parameters.Add(new SqlParameter("@t1", db_dravinia_zalterex_event_locations[i].AnglerID));
            cmd7.Parameters.Add(new SqlParameter("@t2", db_dravinia_zalterex_event_locations[i].EventID));
            cmd7.Parameters.Add(new SqlParameter("@t3", db_dravinia_zalterex_event_locations[i].EventRoundID));
            cmd7.Parameters.Add(new SqlParameter("@t4", db_dravinia_zalterex_event_locations[i].EventDayID));
            cmd7.Parameters.Add(new SqlParameter("@t5", db_dravinia_zalterex_event_locations[i].EventPeriodID));
            // SqlParameter infers the SQL type from each value's .NET type, so the DateTime fields
            // go out as datetime and the double coordinates as float.
            cmd7.Parameters.Add(new SqlParameter("@t6", db_dravinia_zalterex_event_locations[i].TimestampGMT));
            cmd7.Parameters.Add(new SqlParameter("@t7", db_dravinia_zalterex_event_locations[i].Latitude));
            cmd7.Parameters.Add(new SqlParameter("@t8", db_dravinia_zalterex_event_locations[i].Longitude));
            // IsActive is an int, so it is sent as an integer rather than a bit.
            cmd7.Parameters.Add(new SqlParameter("@t9", db_dravinia_zalterex_event_locations[i].IsActive));
            cmd7.Parameters.Add(new SqlParameter("@t10", db_dravinia_zalterex_event_locations[i].CreateDate));
            cmd7.Parameters.Add(new SqlParameter("@t11", db_dravinia_zalterex_event_locations[i].ModifyDate));
            // CommandTimeout is in seconds, so 10000000 lets the procedure run for about 115 days
            // (10000000 / 86400 ≈ 115.7) before the client gives up.
            cmd7.CommandTimeout = 10000000;
            // The affected-row count that ExecuteNonQuery returns is not kept, so the caller gets
            // no sign of whether any row matched the id. An exception here leaves the method
            // before the cleanup calls below run.
            cmd7.ExecuteNonQuery();
            // The command is disposed first and the connection second; with SqlClient's default
            // pooling, Close hands the physical connection back to the pool.
            cmd7.Dispose();
            modifyconnection2.Close();
            modifyconnection2.Dispose();
        }
        /// <summary>
        /// This refills db_dravinia_zalterex_event_locations from row 0 onward. Slots at and past the
        /// new count keep data from earlier loads, so readers must stop at
        /// db_dravinia_zalterex_event_locations_count.
        /// </summary>
        public void get_db_dravinia_zalterex_event_locations(String mode, int parm1, int parm2, String parm3)
        {
            // i is both the next slot to fill and, after the loop, the number of rows kept.
            int i = 0;
            SqlConnection selectconnection2 = new SqlConnection();
            // A fresh connection object is made on every call; pooling lets repeated loads reuse
            // physical connections.
            selectconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd5 = new SqlCommand();
            cmd5.Connection = selectconnection2;
            selectconnection2.Open();
            cmd5.CommandType = CommandType.StoredProcedure;
            cmd5.CommandText = "wsp_get_zalterex_event_locations";	// selection stored procedure 
            cmd5.Parameters.Clear();
            // The four arguments pass through unchanged as @mode and @parm1 to @parm3. Which rows
            // come back for a given mode is decided inside wsp_get_zalterex_event_locations.
            cmd5.Parameters.Add(new SqlParameter("@mode", mode));
            cmd5.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd5.Parameters.Add(new SqlParameter("@parm2", parm2));
            cmd5.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader reader3;
            // ExecuteReader streams the rows one at a time, so the array fills row by row while
            // the connection stays open.
            reader3 = cmd5.ExecuteReader();
            while (reader3.Read())
            {
                // Slot i is overwritten in place and never allocated here, so
                // db_dravinia_zalterex_event_locations must already hold an element at every index
                // reached.
                db_dravinia_zalterex_event_locations[i].id = Convert.ToInt32(reader3.GetValue(0));
                // Columns are read by position, 0 to 11, in the same order as the @t0 to @t11
                // parameters of the modify method. A DBNull column makes Convert throw
                // InvalidCastException. The load then stops with the earlier slots already
                // overwritten and the count still unchanged.
                db_dravinia_zalterex_event_locations[i].AnglerID = Convert.ToInt32(reader3.GetValue(1));
                db_dravinia_zalterex_event_locations[i].EventID = Convert.ToInt32(reader3.GetValue(2));
                db_dravinia_zalterex_event_locations[i].EventRoundID = Convert.ToInt32(reader3.GetValue(3));
                db_dravinia_zalterex_event_locations[i].EventDayID = Convert.ToInt32(reader3.GetValue(4));
                db_dravinia_zalterex_event_locations[i].EventPeriodID = Convert.ToInt32(reader3.GetValue(5));
                db_dravinia_zalterex_event_locations[i].TimestampGMT = Convert.ToDateTime(reader3.GetValue(6));
                db_dravinia_zalterex_event_locations[i].Latitude = Convert.ToDouble(reader3.GetValue(7));
                db_dravinia_zalterex_event_locations[i].Longitude = Convert.ToDouble(reader3.GetValue(8));
                db_dravinia_zalterex_event_locations[i].IsActive = Convert.ToInt32(reader3.GetValue(9));
                db_dravinia_zalterex_event_locations[i].CreateDate = Convert.ToDateTime(reader3.GetValue(10));
                db_dravinia_zalterex_event_locations[i].ModifyDate = Convert.ToDateTime(reader3.GetValue(11));
                i = i + 1;
                // Once i passes 20000 it is set back to 20000. Trace: rows 1 to 20001 fill slots 0
                // to 20000, then i becomes 20001 and drops back to 20000. Each later row therefore
                // rewrites slot 20000, and the count ends at 20000. With 20005 rows, slot 20000
                // holds the last row, so the array needs at least 20001 entries.
                if (i > 20000)
                {
                    i = 20000;
                }
            }
            // The count is set after the loop. An empty result gives 0, while an exception during
            // reading leaves the previous count in place.
            db_dravinia_zalterex_event_locations_count = i;
            // The reader is closed before the connection because an open SqlDataReader keeps its
            // connection busy.
            reader3.Close();
            cmd5.Dispose();
            selectconnection2.Close();
            selectconnection2.Dispose();
        }

        /// <summary>
        /// Zeroes all four fields of one cross-reference slot, which must already exist in the
        /// array.
        /// </summary>
        public void init_db_dravinia_related_zalterex_xref_info(int record)
        {
            int i = record;
            db_dravinia_related_zalterex_xref_info[i].id = 0;
            db_dravinia_related_zalterex_xref_info[i].ContentID = 0;
            db_dravinia_related_zalterex_xref_info[i].RelatedID = 0;
            db_dravinia_related_zalterex_xref_info[i].Sequence = 0;
        }

        public void modify_db_dravinia_related_zalterex_xref_info(int record)
        {
            int i = record;
            SqlConnection modifyconnection2 = new SqlConnection();
            modifyconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd7 = new SqlCommand();
            cmd7.Connection = modifyconnection2;
            modifyconnection2.Open();
            cmd7.CommandType = CommandType.StoredProcedure;
            cmd7.CommandText = "wsp_modify_related_zalterex_xref_info";      // modification stored procedure 
            cmd7.Parameters.Clear();
            cmd7.Parameters.Add(new SqlParameter("@t0", db_dravinia_related_zalterex_xref_info[i].id));
            cmd7.Parameters.Add(new SqlParameter("@t1", db_dravinia_related_zalterex_xref_info[i].ContentID));
            cmd7.Parameters.Add(new SqlParameter("@t2", db_dravinia_related_zalterex_xref_info[i].RelatedID));
            cmd7.Parameters.Add(new SqlParameter("@t3", db_dravinia_related_zalterex_xref_info[i].Sequence));
            cmd7.CommandTimeout = 10000000;
            cmd7.ExecuteNonQuery();
            cmd7.Dispose();
            modifyconnection2.Close();
            modifyconnection2.Dispose();
        }
        /// <summary>
        /// Loads cross-reference rows into db_dravinia_related_zalterex_xref_info and its count,
        /// with the same 20000 cap and in-place overwrite as the event-location loader.
        /// </summary>
        public void get_db_dravinia_related_zalterex_xref_info(String mode, int parm1, int parm2, String parm3)
        {
            int i = 0;
            SqlConnection selectconnection2 = new SqlConnection();
            selectconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd5 = new SqlCommand();
            cmd5.Connection = selectconnection2;
            selectconnection2.Open();
            cmd5.CommandType = CommandType.StoredProcedure;
            cmd5.CommandText = "wsp_get_related_zalterex_xref_info";	// selection stored procedure 
            cmd5.Parameters.Clear();
            cmd5.Parameters.Add(new SqlParameter("@mode", mode));
            // Unlike the other loaders, parm1 and parm2 go out as @contentID and @subContentID.
            // Stored procedure parameters bind by name, so these names must match the ones
            // declared by wsp_get_related_zalterex_xref_info.
            cmd5.Parameters.Add(new SqlParameter("@contentID", parm1));
            cmd5.Parameters.Add(new SqlParameter("@subContentID", parm2));
            cmd5.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader reader3;
            reader3 = cmd5.ExecuteReader();
            while (reader3.Read())
            {
                // Columns 0 to 3 map in order to id, ContentID, RelatedID and Sequence, all read
                // as Int32.
                db_dravinia_related_zalterex_xref_info[i].id = Convert.ToInt32(reader3.GetValue(0));
                db_dravinia_related_zalterex_xref_info[i].ContentID = Convert.ToInt32(reader3.GetValue(1));
                db_dravinia_related_zalterex_xref_info[i].RelatedID = Convert.ToInt32(reader3.GetValue(2));
                db_dravinia_related_zalterex_xref_info[i].Sequence = Convert.ToInt32(reader3.GetValue(3));
                i = i + 1;
                if (i > 20000)
                {
                    i = 20000;
                }
            }
            db_dravinia_related_zalterex_xref_info_count = i;
            reader3.Close();
            cmd5.Dispose();
            selectconnection2.Close();
            selectconnection2.Dispose();
        }

        /// <summary>
        /// Same reset as the event-location init with DeviceID added; all three dates again take
        /// the local DateTime.Now.
        /// </summary>
        public void init_db_dravinia_zalterex_position_tracking(int record)
        {
            int i = record;
            db_dravinia_zalterex_position_tracking[i].id = 0;
            db_dravinia_zalterex_position_tracking[i].AnglerID = 0;
            db_dravinia_zalterex_position_tracking[i].EventID = 0;
            db_dravinia_zalterex_position_tracking[i].EventRoundID = 0;
            db_dravinia_zalterex_position_tracking[i].EventDayID = 0;
            db_dravinia_zalterex_position_tracking[i].EventPeriodID = 0;
            db_dravinia_zalterex_position_tracking[i].DeviceID = 0;
            db_dravinia_zalterex_position_tracking[i].TimestampGMT = DateTime.Now;
            db_dravinia_zalterex_position_tracking[i].Latitude = 0;
            db_dravinia_zalterex_position_tracking[i].Longitude = 0;
            db_dravinia_zalterex_position_tracking[i].IsActive = 0;
            db_dravinia_zalterex_position_tracking[i].CreateDate = DateTime.Now;
            db_dravinia_zalterex_position_tracking[i].ModifyDate = DateTime.Now;
        }

        public void modify_db_dravinia_zalterex_position_tracking(int record)
        {
            int i = record;
            SqlConnection modifyconnection2 = new SqlConnection();
            modifyconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd7 = new SqlCommand();
            cmd7.Connection = modifyconnection2;
            modifyconnection2.Open();
            cmd7.CommandType = CommandType.StoredProcedure;
            cmd7.CommandText = "wsp_modify_zalterex_position_tracking";      // modification stored procedure 
            cmd7.Parameters.Clear();
            cmd7.Parameters.Add(new SqlParameter("@t0", db_dravinia_zalterex_position_tracking[i].id));
            cmd7.Parameters.Add(new SqlParameter("@t1", db_dravinia_zalterex_position_tracking[i].AnglerID));
            cmd7.Parameters.Add(new SqlParameter("@t2", db_dravinia_zalterex_position_tracking[i].EventID));
            cmd7.Parameters.Add(new SqlParameter("@t3", db_dravinia_zalterex_position_tracking[i].EventRoundID));
            cmd7.Parameters.Add(new SqlParameter("@t4", db_dravinia_zalterex_position_tracking[i].EventDayID));
            cmd7.Parameters.Add(new SqlParameter("@t5", db_dravinia_zalterex_position_tracking[i].EventPeriodID));
            cmd7.Parameters.Add(new SqlParameter("@t6", db_dravinia_zalterex_position_tracking[i].DeviceID));
            cmd7.Parameters.Add(new SqlParameter("@t7", db_dravinia_zalterex_position_tracking[i].TimestampGMT));
            cmd7.Parameters.Add(new SqlParameter("@t8", db_dravinia_zalterex_position_tracking[i].Latitude));
            cmd7.Parameters.Add(new SqlParameter("@t9", db_dravinia_zalterex_position_tracking[i].Longitude));
            cmd7.Parameters.Add(new SqlParameter("@t10", db_dravinia_zalterex_position_tracking[i].IsActive));
            cmd7.Parameters.Add(new SqlParameter("@t11", db_dravinia_zalterex_position_tracking[i].CreateDate));
            cmd7.Parameters.Add(new SqlParameter("@t12", db_dravinia_zalterex_position_tracking[i].ModifyDate));
            cmd7.CommandTimeout = 10000000;
            cmd7.ExecuteNonQuery();
            cmd7.Dispose();
            modifyconnection2.Close();
            modifyconnection2.Dispose();
        }
        /// <summary>
        /// This loader and get_db_dravinia_zalterex_position_tracking write into the same
        /// db_dravinia_zalterex_position_tracking array but set different count fields. Whichever runs
        /// last owns the rows, so a count set by the other call can describe rows that have since
        /// been overwritten.
        /// </summary>
        public void get_db_dravinia_zalterex_position_tracking_filtered(String mode, int parm1, int parm2, int parm3,
          int parm4, int parm5, int parm6, int parm7, int parm8, String parm9)
        {
            int i = 0;
            SqlConnection selectconnection2 = new SqlConnection();
            selectconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd5 = new SqlCommand();
            cmd5.Connection = selectconnection2;
            selectconnection2.Open();
            cmd5.CommandType = CommandType.StoredProcedure;
            cmd5.CommandText = "wsp_get_zalterex_position_tracking_filtered";	// selection stored procedure 
            cmd5.Parameters.Clear();
            // Ten values are forwarded unchanged: @mode, the integers @parm1 to @parm8, and the
            // text @parm9. What each filter value means is decided by
            // wsp_get_zalterex_position_tracking_filtered.
            cmd5.Parameters.Add(new SqlParameter("@mode", mode));
            cmd5.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd5.Parameters.Add(new SqlParameter("@parm2", parm2));
            cmd5.Parameters.Add(new SqlParameter("@parm3", parm3));
            cmd5.Parameters.Add(new SqlParameter("@parm4", parm4));
            cmd5.Parameters.Add(new SqlParameter("@parm5", parm5));
            cmd5.Parameters.Add(new SqlParameter("@parm6", parm6));
            cmd5.Parameters.Add(new SqlParameter("@parm7", parm7));
            cmd5.Parameters.Add(new SqlParameter("@parm8", parm8));
            cmd5.Parameters.Add(new SqlParameter("@parm9", parm9));
            SqlDataReader reader3;
            reader3 = cmd5.ExecuteReader();
            while (reader3.Read())
            {
                // Columns 0 to 12 map in the same order as the @t0 to @t12 parameters of
                // modify_db_dravinia_zalterex_position_tracking, with DeviceID in column 6.
                db_dravinia_zalterex_position_tracking[i].id = Convert.ToInt32(reader3.GetValue(0));
                db_dravinia_zalterex_position_tracking[i].AnglerID = Convert.ToInt32(reader3.GetValue(1));
                db_dravinia_zalterex_position_tracking[i].EventID = Convert.ToInt32(reader3.GetValue(2));
                db_dravinia_zalterex_position_tracking[i].EventRoundID = Convert.ToInt32(reader3.GetValue(3));
                db_dravinia_zalterex_position_tracking[i].EventDayID = Convert.ToInt32(reader3.GetValue(4));
                db_dravinia_zalterex_position_tracking[i].EventPeriodID = Convert.ToInt32(reader3.GetValue(5));
                db_dravinia_zalterex_position_tracking[i].DeviceID = Convert.ToInt32(reader3.GetValue(6));
                db_dravinia_zalterex_position_tracking[i].TimestampGMT = Convert.ToDateTime(reader3.GetValue(7));
                db_dravinia_zalterex_position_tracking[i].Latitude = Convert.ToDouble(reader3.GetValue(8));
                db_dravinia_zalterex_position_tracking[i].Longitude = Convert.ToDouble(reader3.GetValue(9));
                db_dravinia_zalterex_position_tracking[i].IsActive = Convert.ToInt32(reader3.GetValue(10));
                db_dravinia_zalterex_position_tracking[i].CreateDate = Convert.ToDateTime(reader3.GetValue(11));
                db_dravinia_zalterex_position_tracking[i].ModifyDate = Convert.ToDateTime(reader3.GetValue(12));
                i = i + 1;
                // Same 20000 cap as the other loaders, so the shared array needs at least 20001
                // entries.
                if (i > 20000)
                {
                    i = 20000;
                }
            }
            // Only the filtered count is updated here. db_dravinia_zalterex_position_tracking_count
            // keeps the value from the last unfiltered load.
            db_dravinia_zalterex_position_tracking_filtered_count = i;
            reader3.Close();
            cmd5.Dispose();
            selectconnection2.Close();
            selectconnection2.Dispose();
        }
        /// <summary>
        /// Takes only mode and three parameters, against the ten of the filtered loader, and calls
        /// wsp_get_zalterex_position_tracking.
        /// </summary>
        public void get_db_dravinia_zalterex_position_tracking(String mode, int parm1, int parm2, String parm3)
        {
            int i = 0;
            SqlConnection selectconnection2 = new SqlConnection();
            selectconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd5 = new SqlCommand();
            cmd5.Connection = selectconnection2;
            selectconnection2.Open();
            cmd5.CommandType = CommandType.StoredProcedure;
            cmd5.CommandText = "wsp_get_zalterex_position_tracking";	// selection stored procedure 
            cmd5.Parameters.Clear();
            cmd5.Parameters.Add(new SqlParameter("@mode", mode));
            cmd5.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd5.Parameters.Add(new SqlParameter("@parm2", parm2));
            cmd5.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader reader3;
            reader3 = cmd5.ExecuteReader();
            while (reader3.Read())
            {
                // The column layout is identical to the filtered loader. Both must change together
                // if wsp_get_zalterex_position_tracking or its filtered form changes shape.
                db_dravinia_zalterex_position_tracking[i].id = Convert.ToInt32(reader3.GetValue(0));
                db_dravinia_zalterex_position_tracking[i].AnglerID = Convert.ToInt32(reader3.GetValue(1));
                db_dravinia_zalterex_position_tracking[i].EventID = Convert.ToInt32(reader3.GetValue(2));
                db_dravinia_zalterex_position_tracking[i].EventRoundID = Convert.ToInt32(reader3.GetValue(3));
                db_dravinia_zalterex_position_tracking[i].EventDayID = Convert.ToInt32(reader3.GetValue(4));
                db_dravinia_zalterex_position_tracking[i].EventPeriodID = Convert.ToInt32(reader3.GetValue(5));
                db_dravinia_zalterex_position_tracking[i].DeviceID = Convert.ToInt32(reader3.GetValue(6));
                db_dravinia_zalterex_position_tracking[i].TimestampGMT = Convert.ToDateTime(reader3.GetValue(7));
                db_dravinia_zalterex_position_tracking[i].Latitude = Convert.ToDouble(reader3.GetValue(8));
                db_dravinia_zalterex_position_tracking[i].Longitude = Convert.ToDouble(reader3.GetValue(9));
                db_dravinia_zalterex_position_tracking[i].IsActive = Convert.ToInt32(reader3.GetValue(10));
                db_dravinia_zalterex_position_tracking[i].CreateDate = Convert.ToDateTime(reader3.GetValue(11));
                db_dravinia_zalterex_position_tracking[i].ModifyDate = Convert.ToDateTime(reader3.GetValue(12));
                i = i + 1;
                // Same cap as the filtered loader. Because the two share one array, a row past
                // 20000 from either call rewrites slot 20000.
                if (i > 20000)
                {
                    i = 20000;
                }
            }
            // Only the unfiltered count is updated here.
            // db_dravinia_zalterex_position_tracking_filtered_count keeps the value from the last
            // filtered load.
            db_dravinia_zalterex_position_tracking_count = i;
            reader3.Close();
            cmd5.Dispose();
            selectconnection2.Close();
            selectconnection2.Dispose();
        }

        /// <summary>
        /// Zeroes AnglerID and Weight of one leaderboard slot, which must already exist.
        /// </summary>
        public void init_db_dravinia_zalterex_leaderboard(int record)
        {
            int i = record;
            db_dravinia_zalterex_leaderboard[i].AnglerID = 0;
            db_dravinia_zalterex_leaderboard[i].Weight = 0;
        }

        public void modify_db_dravinia_zalterex_leaderboard(int record)
        {
            int i = record;
            SqlConnection modifyconnection2 = new SqlConnection();
            modifyconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd7 = new SqlCommand();
            cmd7.Connection = modifyconnection2;
            modifyconnection2.Open();
            cmd7.CommandType = CommandType.StoredProcedure;
            cmd7.CommandText = "wsp_modify_zalterex_leaderboard";      // modification stored procedure 
            cmd7.Parameters.Clear();
            cmd7.Parameters.Add(new SqlParameter("@t0", db_dravinia_zalterex_leaderboard[i].AnglerID));
            cmd7.Parameters.Add(new SqlParameter("@t1", db_dravinia_zalterex_leaderboard[i].Weight));
            cmd7.CommandTimeout = 10000000;
            cmd7.ExecuteNonQuery();
            cmd7.Dispose();
            modifyconnection2.Close();
            modifyconnection2.Dispose();
        }
        /// <summary>
        /// Fills db_dravinia_zalterex_leaderboard from wsp_get_zalterex_scores_filtered. It does
        /// not use wsp_get_zalterex_leaderboard, which feeds
        /// get_db_dravinia_zalterex_leaderboard_stats instead.
        /// </summary>
        public void get_db_dravinia_zalterex_leaderboard(String mode, int parm1, int parm2, int parm3,
            int parm4, int parm5, int parm6, int parm7, int parm8, String parm9)
        {
            int i = 0;
            SqlConnection selectconnection2 = new SqlConnection();
            selectconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd5 = new SqlCommand();
            cmd5.Connection = selectconnection2;
            selectconnection2.Open();
            cmd5.CommandType = CommandType.StoredProcedure;
            cmd5.CommandText = "wsp_get_zalterex_scores_filtered";	// selection stored procedure 
            cmd5.Parameters.Clear();
            cmd5.Parameters.Add(new SqlParameter("@mode", mode));
            cmd5.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd5.Parameters.Add(new SqlParameter("@parm2", parm2));
            cmd5.Parameters.Add(new SqlParameter("@parm3", parm3));
            cmd5.Parameters.Add(new SqlParameter("@parm4", parm4));
            cmd5.Parameters.Add(new SqlParameter("@parm5", parm5));
            cmd5.Parameters.Add(new SqlParameter("@parm6", parm6));
            cmd5.Parameters.Add(new SqlParameter("@parm7", parm7));
            cmd5.Parameters.Add(new SqlParameter("@parm8", parm8));
            cmd5.Parameters.Add(new SqlParameter("@parm9", parm9));
            SqlDataReader reader3;
            reader3 = cmd5.ExecuteReader();
            while (reader3.Read())
            {
                // Only two columns are read, column 0 as the Int32 AnglerID and column 1 as the
                // double Weight; any further columns in the result are ignored.
                db_dravinia_zalterex_leaderboard[i].AnglerID = Convert.ToInt32(reader3.GetValue(0));
                db_dravinia_zalterex_leaderboard[i].Weight = Convert.ToDouble(reader3.GetValue(1));
                i = i + 1;
                // Capped at 20000, unlike the 200 cap in the stats loader.
                if (i > 20000)
                {
                    i = 20000;
                }
            }
            // An empty result sets the count to 0, while the old slots keep their previous values.
            db_dravinia_zalterex_leaderboard_count = i;
            reader3.Close();
            cmd5.Dispose();
            selectconnection2.Close();
            selectconnection2.Dispose();
        }

        /// <summary>
        /// Clears one stats slot and sets AnglerName to the empty string rather than null, so a
        /// reset slot always yields a non-null name.
        /// </summary>
        public void init_db_dravinia_zalterex_leaderboard_stats(int record)
        {
            int i = record;
            db_dravinia_zalterex_leaderboard_stats[i].AnglerID = 0;
            db_dravinia_zalterex_leaderboard_stats[i].AnglerName = "";
            db_dravinia_zalterex_leaderboard_stats[i].TotalWeight = 0;
            db_dravinia_zalterex_leaderboard_stats[i].AverageWeight = 0;
            db_dravinia_zalterex_leaderboard_stats[i].Totalfish = 0;
            db_dravinia_zalterex_leaderboard_stats[i].MaxWeight = 0;
            db_dravinia_zalterex_leaderboard_stats[i].MinWeight = 0;
            db_dravinia_zalterex_leaderboard_stats[i].StdDevWeight = 0;
        }

        /// <summary>
        /// Sends one stats slot to wsp_modify_zalterex_leaderboard_stats with the same open,
        /// execute and close sequence as the other modify methods.
        /// </summary>
        public void modify_db_dravinia_zalterex_leaderboard_stats(int record)
        {
            int i = record;
            SqlConnection modifyconnection2 = new SqlConnection();
            modifyconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd7 = new SqlCommand();
            cmd7.Connection = modifyconnection2;
            modifyconnection2.Open();
            cmd7.CommandType = CommandType.StoredProcedure;
            cmd7.CommandText = "wsp_modify_zalterex_leaderboard_stats";      // modification stored procedure 
            cmd7.Parameters.Clear();
            // AnglerName is not sent. Only the id and the six numeric statistics reach
            // wsp_modify_zalterex_leaderboard_stats, in the order @t0 to @t6.
            cmd7.Parameters.Add(new SqlParameter("@t0", db_dravinia_zalterex_leaderboard_stats[i].AnglerID));
            cmd7.Parameters.Add(new SqlParameter("@t1", db_dravinia_zalterex_leaderboard_stats[i].TotalWeight));
            cmd7.Parameters.Add(new SqlParameter("@t2", db_dravinia_zalterex_leaderboard_stats[i].AverageWeight));
            cmd7.Parameters.Add(new SqlParameter("@t3", db_dravinia_zalterex_leaderboard_stats[i].Totalfish));
            cmd7.Parameters.Add(new SqlParameter("@t4", db_dravinia_zalterex_leaderboard_stats[i].MaxWeight));
            cmd7.Parameters.Add(new SqlParameter("@t5", db_dravinia_zalterex_leaderboard_stats[i].MinWeight));
            cmd7.Parameters.Add(new SqlParameter("@t6", db_dravinia_zalterex_leaderboard_stats[i].StdDevWeight));
            cmd7.CommandTimeout = 10000000;
            cmd7.ExecuteNonQuery();
            cmd7.Dispose();
            modifyconnection2.Close();
            modifyconnection2.Dispose();
        }
        /// <summary>
        /// This fills db_dravinia_zalterex_leaderboard_stats from wsp_get_zalterex_leaderboard. Columns 0 to
        /// 6 map in order to AnglerID, TotalWeight, AverageWeight, Totalfish, MaxWeight, MinWeight
        /// and StdDevWeight.
        /// </summary>
        public void get_db_dravinia_zalterex_leaderboard_stats(String mode, int parm1, int parm2, int parm3,
          int parm4, int parm5, int parm6, int parm7, int parm8, String parm9)
        {
            // Takes the same arguments as the leaderboard loader, mode, eight integers and a text
            // value, and forwards them unchanged to wsp_get_zalterex_leaderboard.
            int i = 0;
            SqlConnection selectconnection2 = new SqlConnection();
            selectconnection2.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd5 = new SqlCommand();
            cmd5.Connection = selectconnection2;
            selectconnection2.Open();
            cmd5.CommandType = CommandType.StoredProcedure;
            cmd5.CommandText = "wsp_get_zalterex_leaderboard";	// selection stored procedure 
            cmd5.Parameters.Clear();
            cmd5.Parameters.Add(new SqlParameter("@mode", mode));
            cmd5.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd5.Parameters.Add(new SqlParameter("@parm2", parm2));
            cmd5.Parameters.Add(new SqlParameter("@parm3", parm3));
            cmd5.Parameters.Add(new SqlParameter("@parm4", parm4));
            cmd5.Parameters.Add(new SqlParameter("@parm5", parm5));
            cmd5.Parameters.Add(new SqlParameter("@parm6", parm6));
            cmd5.Parameters.Add(new SqlParameter("@parm7", parm7));
            cmd5.Parameters.Add(new SqlParameter("@parm8", parm8));
            cmd5.Parameters.Add(new SqlParameter("@parm9", parm9));
            SqlDataReader reader3;
            reader3 = cmd5.ExecuteReader();
            while (reader3.Read())
            {
                db_dravinia_zalterex_leaderboard_stats[i].AnglerID = Convert.ToInt32(reader3.GetValue(0));
                // AnglerName is not in the result, so every loaded row gets an empty name, and
                // TotalWeight is read from column 1 right after AnglerID. Any name shown for a
                // loaded row has to be set after this method returns.
                db_dravinia_zalterex_leaderboard_stats[i].AnglerName = "";
                db_dravinia_zalterex_leaderboard_stats[i].TotalWeight = Convert.ToDouble(reader3.GetValue(1));
                db_dravinia_zalterex_leaderboard_stats[i].AverageWeight = Convert.ToDouble(reader3.GetValue(2));
                // Totalfish is read as Int32, while the five weight figures are doubles.
                db_dravinia_zalterex_leaderboard_stats[i].Totalfish = Convert.ToInt32(reader3.GetValue(3));
                db_dravinia_zalterex_leaderboard_stats[i].MaxWeight = Convert.ToDouble(reader3.GetValue(4));
                db_dravinia_zalterex_leaderboard_stats[i].MinWeight = Convert.ToDouble(reader3.GetValue(5));
                db_dravinia_zalterex_leaderboard_stats[i].StdDevWeight = Convert.ToDouble(reader3.GetValue(6));
                i = i + 1;
                // This loader caps at 200, not 20000, so db_dravinia_zalterex_leaderboard_stats needs
                // at least 201 entries. From the 201st row on, every row lands in slot 200 and the
                // count stays at 200.
                if (i > 200)
                {
                    i = 200;
                }
            }
            // Because of the 200 cap, the count never exceeds 200 even when the procedure returns
            // more rows. An empty result gives 0.
            db_dravinia_zalterex_leaderboard_stats_count = i;
            reader3.Close();
            cmd5.Dispose();
            selectconnection2.Close();
            selectconnection2.Dispose();
        }

        /// <summary>
        /// Resets one slot of db_dravinia_zalterex_event_round_day_info. Nothing in this file saves or
        /// loads that array.
        /// </summary>
        public void init_db_dravinia_zalterex_event_round_day_info(int record)
        {
            // Zeroes id, EventID, RoundID and DayID of the given slot, which must already exist in
            // the array.
            int i = record;
            db_dravinia_zalterex_event_round_day_info[i].id = 0;
            db_dravinia_zalterex_event_round_day_info[i].EventID = 0;
            db_dravinia_zalterex_event_round_day_info[i].RoundID = 0;
            db_dravinia_zalterex_event_round_day_info[i].DayID = 0;
        }
    }
}
