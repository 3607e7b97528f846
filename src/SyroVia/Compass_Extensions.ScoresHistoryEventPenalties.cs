/*
 * Keeps three kinds of rows in shared arrays on the partial class and moves them to and from SQL
 * Server: scores, score history and event penalties. For each kind, an init method resets one slot
 * in memory, and a modify method sends one slot's fields to a stored procedure as named
 * parameters. Get methods run a stored procedure and copy each result row into consecutive slots
 * from 0 up, then store the number kept in a count field. Every database call opens its own
 * connection from the DBcon_fishing app setting and closes it at the end. Callers must read a
 * get's results before the next get on the same array overwrites them, and a slot must hold the
 * wanted values before modify sends it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Configuration;
using System.Data;

using System.Data.SqlClient;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;

using Newtonsoft.Json;
using RestSharp;

using System.Drawing.Imaging;
using ImageProcessor.Imaging.Formats;
using ImageProcessor;
using ImageProcessor.Plugins;

using Google.Apis.Indexing.v3;
using Google.Apis.Indexing.v3.Data;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;


namespace SyroVia
{
    public partial class Compass_Extensions
    {

        /// <summary>
        /// Resets one slot of the scores array to defaults. Numeric fields become 0 and every date
        /// field becomes the current time from DateTime.Now. The slot index must already exist in
        /// the array, or indexing throws.
        /// </summary>
        public void init_db_dravinia_zalterex_scores(int record)
        {
            int t = record;

            // If the element type is a class and this slot was never given an instance, this first
            // assignment throws NullReferenceException. With a struct, the fields are set in place
            // inside the array.
            db_dravinia_zalterex_scores[t].id = 0;
            db_dravinia_zalterex_scores[t].AnglerID = 0;
            db_dravinia_zalterex_scores[t].EventID = 0;
            db_dravinia_zalterex_scores[t].EventRoundID = 0;
            db_dravinia_zalterex_scores[t].EventDayID = 0;
            db_dravinia_zalterex_scores[t].EventPeriodID = 0;
            db_dravinia_zalterex_scores[t].FishSpeciesID = 0;
            db_dravinia_zalterex_scores[t].Weight = 0;
            db_dravinia_zalterex_scores[t].BaitcategoryID = 0;
            db_dravinia_zalterex_scores[t].BaitID = 0;
            db_dravinia_zalterex_scores[t].AreaID = 0;
            db_dravinia_zalterex_scores[t].CoverID = 0;
            // DeviceID ends the run of integer ids. The position of each field here has no effect,
            // since each is set by name.
            db_dravinia_zalterex_scores[t].DeviceID = 0;
            // All date fields take DateTime.Now from a single call each, so they can differ by a
            // few ticks within one reset.
            db_dravinia_zalterex_scores[t].TimestampGMT = DateTime.Now;
            db_dravinia_zalterex_scores[t].Latitude = 0;
            db_dravinia_zalterex_scores[t].Longitude = 0;
            // IsActive is an integer on scores, so its reset value is 0 and not an empty string as
            // on penalties.
            db_dravinia_zalterex_scores[t].IsActive = 0;
            // DateTime.Now gives local time with Kind Local. The modify method sends such a value
            // unchanged.
            db_dravinia_zalterex_scores[t].CreateDate = DateTime.Now;
            db_dravinia_zalterex_scores[t].ModifyDate = DateTime.Now;
            // Depth is the last field and maps to ordinal 19 in both score loads and to @t19 on
            // save.
            db_dravinia_zalterex_scores[t].Depth = 0;
        }

        /// <summary>
        /// Saves slot record of the scores array by calling wsp_modify_zalterex_scores with all
        /// twenty fields. Nothing is read back: the slot, including its id, is the same after the
        /// call as before.
        /// </summary>
        public void modify_db_dravinia_zalterex_scores(int record)
        {
            // record is used only to index the array when each parameter is built. An index
            // outside the array throws IndexOutOfRangeException at the first Add.
            int t = record;

            // A new connection on every call. With ADO.NET pooling, which stays on unless the
            // connection string turns it off, Close and Dispose return the physical connection to
            // the pool.
            SqlConnection db_dravinia_objConnection = new SqlConnection();
            // The connection string is read from the DBcon_fishing app setting on every call. If
            // the setting is absent, Get returns null and Open fails.
            db_dravinia_objConnection.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");

            // The command is bound to the connection before Open. The connection only has to be
            // open by the time ExecuteNonQuery runs.
            SqlCommand db_dravinia_objCmdSelect = new SqlCommand();
            db_dravinia_objCmdSelect.Connection = db_dravinia_objConnection;

            // Open also throws SqlException when the server cannot be reached or the login fails.
            // In that case no parameter is built and nothing is sent.
            db_dravinia_objConnection.Open();

            // With StoredProcedure, CommandText is a procedure name and not SQL text. The
            // parameters are matched to the procedure's own parameters by name.
            db_dravinia_objCmdSelect.CommandType = CommandType.StoredProcedure;

            string qry = "wsp_modify_zalterex_scores";
            db_dravinia_objCmdSelect.CommandText = qry;

            // The command is freshly created, so this Clear has nothing to remove. Each parameter
            // is added exactly once below.
            db_dravinia_objCmdSelect.Parameters.Clear();
            
            // Parameters are bound by name, @t0 through @t19, in field order. Renaming or
            // reordering them here means the procedure's parameter names must change to match.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t0", db_dravinia_zalterex_scores[t].id));
            // AnglerID through DeviceID are integers, so each @t parameter from @t1 to @t12 except
            // @t7 is sent as an int.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t1", db_dravinia_zalterex_scores[t].AnglerID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t2", db_dravinia_zalterex_scores[t].EventID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t3", db_dravinia_zalterex_scores[t].EventRoundID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t4", db_dravinia_zalterex_scores[t].EventDayID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t5", db_dravinia_zalterex_scores[t].EventPeriodID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t6", db_dravinia_zalterex_scores[t].FishSpeciesID));
            // Weight is passed with its .NET type, so SqlParameter infers the SQL type from the
            // value rather than from a declared type.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t7", db_dravinia_zalterex_scores[t].Weight));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t8", db_dravinia_zalterex_scores[t].BaitcategoryID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t9", db_dravinia_zalterex_scores[t].BaitID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t10", db_dravinia_zalterex_scores[t].AreaID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t11", db_dravinia_zalterex_scores[t].CoverID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t12", db_dravinia_zalterex_scores[t].DeviceID));
            // DateTime values are sent as they are, with no time zone conversion. After an init
            // they hold local time from DateTime.Now.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t13", db_dravinia_zalterex_scores[t].TimestampGMT));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t14", db_dravinia_zalterex_scores[t].Latitude));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t15", db_dravinia_zalterex_scores[t].Longitude));
            // IsActive is sent as an integer at @t16, matching the integer that the loads read
            // from ordinal 16.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t16", db_dravinia_zalterex_scores[t].IsActive));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t17", db_dravinia_zalterex_scores[t].CreateDate));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t18", db_dravinia_zalterex_scores[t].ModifyDate));
            // @t19 is the twentieth and last parameter. The procedure must declare all twenty, or
            // SQL Server rejects the call.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t19", db_dravinia_zalterex_scores[t].Depth));

            // CommandTimeout is in seconds. 10000000 seconds is about 115.7 days, so in practice
            // the call waits for the procedure to finish.
            db_dravinia_objCmdSelect.CommandTimeout = 10000000;
            // The count of affected rows that ExecuteNonQuery returns is discarded, so a call that
            // changes no row ends the same way as one that does. Errors raised by the procedure
            // surface as SqlException.
            db_dravinia_objCmdSelect.ExecuteNonQuery();
            // The command is disposed before the connection is closed, which is the reverse of the
            // order they were created in.
            db_dravinia_objCmdSelect.Dispose();
            db_dravinia_objConnection.Close();
            // Dispose after Close is harmless on SqlConnection. Both end this call's use of the
            // session.
            db_dravinia_objConnection.Dispose();
        }

        /// <summary>
        /// Loads rows from wsp_get_zalterex_scores_filtered into the shared scores array, starting at
        /// slot 0. It overwrites whatever an earlier load left there and sets
        /// db_dravinia_zalterex_scores_filtered_count rather than the plain count.
        /// </summary>
        public void get_db_dravinia_zalterex_scores_filtered(string mode, int parm1, int parm2, int parm3, int parm4, int parm5, int parm6, int parm7, int parm8, string parm9)
        {
            // t is both the next slot to write and, after the loop, the number of rows kept.
            int t = 0;

            SqlConnection db_dravinia_objConnection = new SqlConnection();
            db_dravinia_objConnection.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");

            SqlCommand db_dravinia_objCmdSelect = new SqlCommand();
            db_dravinia_objCmdSelect.Connection = db_dravinia_objConnection;

            db_dravinia_objConnection.Open();

            db_dravinia_objCmdSelect.CommandType = CommandType.StoredProcedure;

            string qry = "wsp_get_zalterex_scores_filtered";
            db_dravinia_objCmdSelect.CommandText = qry;

            db_dravinia_objCmdSelect.Parameters.Clear();
            // mode and parm1 to parm9 are passed through unchanged. Their meaning is decided by
            // the procedure, not by this method.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@mode", mode));
            // parm1 to parm8 are ints, so they always carry a value, and 0 is sent as 0 and not as
            // NULL.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm1", parm1));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm2", parm2));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm3", parm3));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm4", parm4));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm5", parm5));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm6", parm6));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm7", parm7));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm8", parm8));
            // A null parm9 gives a SqlParameter with a null value. ADO.NET does not send that as a
            // value, so the procedure sees its default or an error for that parameter.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm9", parm9));

            // This method sets no CommandTimeout, so the SqlCommand default of 30 seconds applies,
            // unlike the long timeout in the modify methods.
            SqlDataReader objSDR_dravinia = db_dravinia_objCmdSelect.ExecuteReader();

            // Columns are read by ordinal 0 to 19. The procedure's result set must keep exactly
            // this column order, or fields are filled from the wrong columns or conversion throws.
            while (objSDR_dravinia.Read())
            {

                // Convert.ToInt32 throws InvalidCastException on DBNull and OverflowException on a
                // bigint outside int range. Every id column must therefore be non-NULL and fit an
                // int.
                db_dravinia_zalterex_scores[t].id = Convert.ToInt32(objSDR_dravinia.GetValue(0));
                db_dravinia_zalterex_scores[t].AnglerID = Convert.ToInt32(objSDR_dravinia.GetValue(1));
                db_dravinia_zalterex_scores[t].EventID = Convert.ToInt32(objSDR_dravinia.GetValue(2));
                db_dravinia_zalterex_scores[t].EventRoundID = Convert.ToInt32(objSDR_dravinia.GetValue(3));
                db_dravinia_zalterex_scores[t].EventDayID = Convert.ToInt32(objSDR_dravinia.GetValue(4));
                db_dravinia_zalterex_scores[t].EventPeriodID = Convert.ToInt32(objSDR_dravinia.GetValue(5));
                db_dravinia_zalterex_scores[t].FishSpeciesID = Convert.ToInt32(objSDR_dravinia.GetValue(6));
                db_dravinia_zalterex_scores[t].Weight = Convert.ToDouble(objSDR_dravinia.GetValue(7));
                db_dravinia_zalterex_scores[t].BaitcategoryID = Convert.ToInt32(objSDR_dravinia.GetValue(8));
                db_dravinia_zalterex_scores[t].BaitID = Convert.ToInt32(objSDR_dravinia.GetValue(9));
                db_dravinia_zalterex_scores[t].AreaID = Convert.ToInt32(objSDR_dravinia.GetValue(10));
                db_dravinia_zalterex_scores[t].CoverID = Convert.ToInt32(objSDR_dravinia.GetValue(11));
                db_dravinia_zalterex_scores[t].DeviceID = Convert.ToInt32(objSDR_dravinia.GetValue(12));
                // A SQL datetime arrives as a DateTime and is kept as is. A string column would be
                // parsed with the current culture.
                db_dravinia_zalterex_scores[t].TimestampGMT = Convert.ToDateTime(objSDR_dravinia.GetValue(13));
                db_dravinia_zalterex_scores[t].Latitude = Convert.ToDouble(objSDR_dravinia.GetValue(14));
                db_dravinia_zalterex_scores[t].Longitude = Convert.ToDouble(objSDR_dravinia.GetValue(15));
                db_dravinia_zalterex_scores[t].IsActive = Convert.ToInt32(objSDR_dravinia.GetValue(16));
                db_dravinia_zalterex_scores[t].CreateDate = Convert.ToDateTime(objSDR_dravinia.GetValue(17));
                db_dravinia_zalterex_scores[t].ModifyDate = Convert.ToDateTime(objSDR_dravinia.GetValue(18));
                // Depth is read as a double from ordinal 19, the last column this loop expects.
                // Extra columns after it are ignored.
                db_dravinia_zalterex_scores[t].Depth = Convert.ToDouble(objSDR_dravinia.GetValue(19));

                // t advances only after all twenty fields convert. A failure partway through a row
                // throws out of the loop, leaving that slot partly overwritten and the count not
                // updated.
                t++;

                // Once t reaches 20000 it stays there. Every later row is written into slot 20000,
                // and the stored count never goes above 20000. For example, 20005 rows leave a
                // count of 20000, and slot 20000 holds the last row.
                if (t > 20000) { t = 20000; }
            }

            // With no matching rows the loop never runs, so the count is set to 0. Slots from
            // earlier loads keep their old values.
            db_dravinia_zalterex_scores_filtered_count = t;

            // The reader is closed before the connection, as SqlDataReader requires, because it
            // holds the connection busy while open.
            objSDR_dravinia.Close();
            // The command is disposed only after the reader has been closed and the count stored.
            db_dravinia_objCmdSelect.Dispose();
            db_dravinia_objConnection.Close();
            db_dravinia_objConnection.Dispose();
        }

        /// <summary>
        /// Loads rows from wsp_get_zalterex_scores into the same scores array that the filtered load
        /// uses, and sets db_dravinia_zalterex_scores_count. Running either load replaces the
        /// other's rows from slot 0 up.
        /// </summary>
        public void get_db_dravinia_zalterex_scores(string mode, int parm1, int parm2, string parm3)
        {
            // Follows the same steps as the filtered load with four parameters, and stores its
            // total in db_dravinia_zalterex_scores_count instead.
            int t = 0;

            SqlConnection db_dravinia_objConnection = new SqlConnection();
            // The same DBcon_fishing setting as every other method here, read again on this call.
            db_dravinia_objConnection.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");

            SqlCommand db_dravinia_objCmdSelect = new SqlCommand();
            db_dravinia_objCmdSelect.Connection = db_dravinia_objConnection;

            db_dravinia_objConnection.Open();

            db_dravinia_objCmdSelect.CommandType = CommandType.StoredProcedure;

            string qry = "wsp_get_zalterex_scores";
            db_dravinia_objCmdSelect.CommandText = qry;

            db_dravinia_objCmdSelect.Parameters.Clear();
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@mode", mode));
            // parm1 and parm2 are ints and always carry a value. Only parm3, a string, can be
            // null.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm1", parm1));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm2", parm2));
            // As with parm9 in the filtered load, a null parm3 sends no value for @parm3.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm3", parm3));

            // The reader keeps this connection busy until it is closed below. No other command
            // uses the connection, since it is local to this call.
            SqlDataReader objSDR_dravinia = db_dravinia_objCmdSelect.ExecuteReader();

            // The column layout is identical to the filtered load, ordinals 0 to 19. Both
            // procedures must return the same columns in the same order.
            while (objSDR_dravinia.Read())
            {

                // Each field of the slot is assigned from its column, so a completed row leaves
                // nothing from the slot's earlier contents.
                db_dravinia_zalterex_scores[t].id = Convert.ToInt32(objSDR_dravinia.GetValue(0));
                db_dravinia_zalterex_scores[t].AnglerID = Convert.ToInt32(objSDR_dravinia.GetValue(1));
                db_dravinia_zalterex_scores[t].EventID = Convert.ToInt32(objSDR_dravinia.GetValue(2));
                db_dravinia_zalterex_scores[t].EventRoundID = Convert.ToInt32(objSDR_dravinia.GetValue(3));
                db_dravinia_zalterex_scores[t].EventDayID = Convert.ToInt32(objSDR_dravinia.GetValue(4));
                db_dravinia_zalterex_scores[t].EventPeriodID = Convert.ToInt32(objSDR_dravinia.GetValue(5));
                db_dravinia_zalterex_scores[t].FishSpeciesID = Convert.ToInt32(objSDR_dravinia.GetValue(6));
                // Weight is read from ordinal 7, the same position as in the filtered load, where
                // it follows FishSpeciesID.
                db_dravinia_zalterex_scores[t].Weight = Convert.ToDouble(objSDR_dravinia.GetValue(7));
                db_dravinia_zalterex_scores[t].BaitcategoryID = Convert.ToInt32(objSDR_dravinia.GetValue(8));
                db_dravinia_zalterex_scores[t].BaitID = Convert.ToInt32(objSDR_dravinia.GetValue(9));
                db_dravinia_zalterex_scores[t].AreaID = Convert.ToInt32(objSDR_dravinia.GetValue(10));
                db_dravinia_zalterex_scores[t].CoverID = Convert.ToInt32(objSDR_dravinia.GetValue(11));
                db_dravinia_zalterex_scores[t].DeviceID = Convert.ToInt32(objSDR_dravinia.GetValue(12));
                // TimestampGMT comes from ordinal 13 with no time zone adjustment, as it was
                // stored.
                db_dravinia_zalterex_scores[t].TimestampGMT = Convert.ToDateTime(objSDR_dravinia.GetValue(13));
                db_dravinia_zalterex_scores[t].Latitude = Convert.ToDouble(objSDR_dravinia.GetValue(14));
                db_dravinia_zalterex_scores[t].Longitude = Convert.ToDouble(objSDR_dravinia.GetValue(15));
                db_dravinia_zalterex_scores[t].IsActive = Convert.ToInt32(objSDR_dravinia.GetValue(16));
                db_dravinia_zalterex_scores[t].CreateDate = Convert.ToDateTime(objSDR_dravinia.GetValue(17));
                db_dravinia_zalterex_scores[t].ModifyDate = Convert.ToDateTime(objSDR_dravinia.GetValue(18));
                db_dravinia_zalterex_scores[t].Depth = Convert.ToDouble(objSDR_dravinia.GetValue(19));

                // For example, 3 rows fill slots 0, 1 and 2 and leave t at 3, which becomes the
                // count. Slot 3 and beyond still hold whatever earlier loads or inits put there.
                t++;

                // Same 20000 cap as the filtered load: extra rows keep landing in slot 20000.
                if (t > 20000) { t = 20000; }
            }

            // Callers should read slots 0 to count minus one. Slots at or past the count may hold
            // stale rows.
            db_dravinia_zalterex_scores_count = t;

            // The reader is closed before the command and connection it depends on are released.
            objSDR_dravinia.Close();
            db_dravinia_objCmdSelect.Dispose();
            db_dravinia_objConnection.Close();
            db_dravinia_objConnection.Dispose();
        }

        /// <summary>
        /// Resets one slot of the score history array. Ids become 0, and all five date fields,
        /// including DateDeleted, become the current time.
        /// </summary>
        public void init_db_dravinia_zalterex_score_history(int record) {
            // No bounds check is made. An index outside the history array throws at the first
            // assignment.
            int t = record;

            db_dravinia_zalterex_score_history[t].id = 0;
            // ScoreID is the field that the scores layout lacks. Here it sits second, which shifts
            // later parameters and ordinals by one.
            db_dravinia_zalterex_score_history[t].ScoreID = 0;
            db_dravinia_zalterex_score_history[t].AnglerID = 0;
            db_dravinia_zalterex_score_history[t].EventID = 0;
            db_dravinia_zalterex_score_history[t].EventRoundID = 0;
            db_dravinia_zalterex_score_history[t].EventDayID = 0;
            db_dravinia_zalterex_score_history[t].EventPeriodID = 0;
            db_dravinia_zalterex_score_history[t].FishSpeciesID = 0;
            // Weight resets to 0 here, as on scores. In the history layout it is @t8 and ordinal
            // 8.
            db_dravinia_zalterex_score_history[t].Weight = 0;
            db_dravinia_zalterex_score_history[t].BaitCategoryID = 0;
            db_dravinia_zalterex_score_history[t].BaitID = 0;
            db_dravinia_zalterex_score_history[t].AreaID = 0;
            db_dravinia_zalterex_score_history[t].CoverID = 0;
            db_dravinia_zalterex_score_history[t].DeviceID = 0;
            // Each of the five date fields gets its own DateTime.Now call.
            db_dravinia_zalterex_score_history[t].TimestampGMT = DateTime.Now;
            db_dravinia_zalterex_score_history[t].DateCreated = DateTime.Now;
            db_dravinia_zalterex_score_history[t].DateUpdated = DateTime.Now;
            db_dravinia_zalterex_score_history[t].DateDeleted = DateTime.Now;
            db_dravinia_zalterex_score_history[t].ActionDate = DateTime.Now;
            // ActionDeviceID resets to 0 and is the twentieth field, @t19 on save and ordinal 19
            // on load.
            db_dravinia_zalterex_score_history[t].ActionDeviceID = 0;
        }

        public void modify_db_dravinia_zalterex_score_history(int record) {
            int t = record;

            SqlConnection db_dravinia_objConnection = new SqlConnection();
            // Connection setup matches the scores save: a new connection from DBcon_fishing,
            // opened below before the parameters are built.
            db_dravinia_objConnection.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");

            SqlCommand db_dravinia_objCmdSelect = new SqlCommand();
            db_dravinia_objCmdSelect.Connection = db_dravinia_objConnection;

            // Open throws if the setting is missing or the server cannot be reached. Nothing is
            // sent in that case.
            db_dravinia_objConnection.Open();

            db_dravinia_objCmdSelect.CommandType = CommandType.StoredProcedure;

            string qry = "wsp_modify_zalterex_score_history";
            db_dravinia_objCmdSelect.CommandText = qry;

            // Clear on the new command has nothing to remove. Each @t name below is added once.
            db_dravinia_objCmdSelect.Parameters.Clear();

            // @t0 carries the history row's own id, and @t1 carries the ScoreID it belongs to.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t0", db_dravinia_zalterex_score_history[t].id));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t1", db_dravinia_zalterex_score_history[t].ScoreID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t2", db_dravinia_zalterex_score_history[t].AnglerID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t3", db_dravinia_zalterex_score_history[t].EventID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t4", db_dravinia_zalterex_score_history[t].EventRoundID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t5", db_dravinia_zalterex_score_history[t].EventDayID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t6", db_dravinia_zalterex_score_history[t].EventPeriodID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t7", db_dravinia_zalterex_score_history[t].FishSpeciesID));
            // Weight is sent as the .NET type it holds, so the SQL type of @t8 is inferred from
            // the value.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t8", db_dravinia_zalterex_score_history[t].Weight));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t9", db_dravinia_zalterex_score_history[t].BaitCategoryID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t10", db_dravinia_zalterex_score_history[t].BaitID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t11", db_dravinia_zalterex_score_history[t].AreaID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t12", db_dravinia_zalterex_score_history[t].CoverID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t13", db_dravinia_zalterex_score_history[t].DeviceID));
            // Dates are sent unchanged, so local times from an init reach the server as local
            // times.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t14", db_dravinia_zalterex_score_history[t].TimestampGMT));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t15", db_dravinia_zalterex_score_history[t].DateCreated));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t16", db_dravinia_zalterex_score_history[t].DateUpdated));
            // DateDeleted is always sent with a date value, never NULL, because the field is a
            // DateTime that init and the load both fill.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t17", db_dravinia_zalterex_score_history[t].DateDeleted));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t18", db_dravinia_zalterex_score_history[t].ActionDate));
            // @t19 is ActionDeviceID, an int. The procedure must declare the same twenty names.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t19", db_dravinia_zalterex_score_history[t].ActionDeviceID));

            // 10000000 seconds is roughly 115.7 days, the same effectively unbounded wait as the
            // other saves.
            db_dravinia_objCmdSelect.CommandTimeout = 10000000;
            // The row count is discarded, and procedure errors surface as SqlException to the
            // caller.
            db_dravinia_objCmdSelect.ExecuteNonQuery();
            db_dravinia_objCmdSelect.Dispose();
            db_dravinia_objConnection.Close();
            // Dispose after Close releases the connection object, and with pooling the underlying
            // session goes back to the pool.
            db_dravinia_objConnection.Dispose();
        }
        /// <summary>
        /// Loads history rows into the history array from slot 0 and sets
        /// db_dravinia_zalterex_score_history_count.
        /// </summary>
        public void get_db_dravinia_zalterex_score_history(string mode, int parm1, int parm2, string parm3) {
            // t counts kept rows and indexes the next history slot to fill, starting again at 0 on
            // each call.
            int t = 0;

            SqlConnection db_dravinia_objConnection = new SqlConnection();
            db_dravinia_objConnection.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");

            SqlCommand db_dravinia_objCmdSelect = new SqlCommand();
            db_dravinia_objCmdSelect.Connection = db_dravinia_objConnection;

            db_dravinia_objConnection.Open();

            db_dravinia_objCmdSelect.CommandType = CommandType.StoredProcedure;

            string qry = "wsp_get_zalterex_score_history";
            db_dravinia_objCmdSelect.CommandText = qry;

            db_dravinia_objCmdSelect.Parameters.Clear();
            // mode and the three parameters are passed through unchanged. parm3 is a string and
            // may be null.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@mode", mode));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm1", parm1));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm2", parm2));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm3", parm3));

            // No CommandTimeout is set here, so the 30-second SqlCommand default applies.
            SqlDataReader objSDR_dravinia = db_dravinia_objCmdSelect.ExecuteReader();

            // History columns come in this order: ScoreID at 1 shifts every later field one
            // ordinal past its position in the scores layout, ending with ActionDeviceID at 19.
            while (objSDR_dravinia.Read())
            {

                // Ordinal 0 is the history row's id, and ordinal 1 is its ScoreID.
                db_dravinia_zalterex_score_history[t].id = Convert.ToInt32(objSDR_dravinia.GetValue(0));
                db_dravinia_zalterex_score_history[t].ScoreID = Convert.ToInt32(objSDR_dravinia.GetValue(1));
                db_dravinia_zalterex_score_history[t].AnglerID = Convert.ToInt32(objSDR_dravinia.GetValue(2));
                db_dravinia_zalterex_score_history[t].EventID = Convert.ToInt32(objSDR_dravinia.GetValue(3));
                db_dravinia_zalterex_score_history[t].EventRoundID = Convert.ToInt32(objSDR_dravinia.GetValue(4));
                db_dravinia_zalterex_score_history[t].EventDayID = Convert.ToInt32(objSDR_dravinia.GetValue(5));
                db_dravinia_zalterex_score_history[t].EventPeriodID = Convert.ToInt32(objSDR_dravinia.GetValue(6));
                db_dravinia_zalterex_score_history[t].FishSpeciesID = Convert.ToInt32(objSDR_dravinia.GetValue(7));
                // Weight is at ordinal 8 here but at ordinal 7 in the score loads, because ScoreID
                // comes first.
                db_dravinia_zalterex_score_history[t].Weight = Convert.ToDouble(objSDR_dravinia.GetValue(8));
                db_dravinia_zalterex_score_history[t].BaitCategoryID = Convert.ToInt32(objSDR_dravinia.GetValue(9));
                db_dravinia_zalterex_score_history[t].BaitID = Convert.ToInt32(objSDR_dravinia.GetValue(10));
                db_dravinia_zalterex_score_history[t].AreaID = Convert.ToInt32(objSDR_dravinia.GetValue(11));
                db_dravinia_zalterex_score_history[t].CoverID = Convert.ToInt32(objSDR_dravinia.GetValue(12));
                db_dravinia_zalterex_score_history[t].DeviceID = Convert.ToInt32(objSDR_dravinia.GetValue(13));
                // The timestamp and the creation and update dates are read from ordinals 14 to 16
                // with Convert.ToDateTime, which throws on NULL.
                db_dravinia_zalterex_score_history[t].TimestampGMT = Convert.ToDateTime(objSDR_dravinia.GetValue(14));
                db_dravinia_zalterex_score_history[t].DateCreated = Convert.ToDateTime(objSDR_dravinia.GetValue(15));
                db_dravinia_zalterex_score_history[t].DateUpdated = Convert.ToDateTime(objSDR_dravinia.GetValue(16));
                // DateDeleted is converted like the other dates, so a NULL there throws just as it
                // would for any other column.
                db_dravinia_zalterex_score_history[t].DateDeleted = Convert.ToDateTime(objSDR_dravinia.GetValue(17));
                // ActionDate comes from ordinal 18.
                db_dravinia_zalterex_score_history[t].ActionDate = Convert.ToDateTime(objSDR_dravinia.GetValue(18));
                // ActionDeviceID is read from ordinal 19 as an int. A result set with fewer than
                // twenty columns throws IndexOutOfRangeException at the first missing ordinal.
                db_dravinia_zalterex_score_history[t].ActionDeviceID = Convert.ToInt32(objSDR_dravinia.GetValue(19));

                // t moves on only after a whole row converts. A failure leaves the slot partly
                // written and the count unchanged.
                t++;

                // Capped at 20000 in the same way: rows beyond that overwrite slot 20000.
                if (t > 20000) { t = 20000; }
            }

            // Zero matching rows leave the count at 0, and the old slot contents stay as they
            // were.
            db_dravinia_zalterex_score_history_count = t;

            // The reader is closed first, then the command and the connection are released.
            objSDR_dravinia.Close();
            db_dravinia_objCmdSelect.Dispose();
            db_dravinia_objConnection.Close();
            db_dravinia_objConnection.Dispose();
        }

        /// <summary>
        /// Resets one penalty slot. Active is a string here, reset to empty, unlike the integer
        /// IsActive on scores.
        /// </summary>
        public void init_db_dravinia_zalterex_event_penalties(int record) {
            // No bounds check is made. The penalties array must already hold this index.
            int t = record;

            db_dravinia_zalterex_event_penalties[t].id = 0;
            // PenaltyID is a second integer id, next to the row's own id, and goes to @t1 on save.
            db_dravinia_zalterex_event_penalties[t].PenaltyID = 0;
            db_dravinia_zalterex_event_penalties[t].AnglerID = 0;
            db_dravinia_zalterex_event_penalties[t].EventID = 0;
            db_dravinia_zalterex_event_penalties[t].EventRoundID = 0;
            db_dravinia_zalterex_event_penalties[t].EventDayID = 0;
            db_dravinia_zalterex_event_penalties[t].EventPeriodID = 0;
            db_dravinia_zalterex_event_penalties[t].DeviceID = 0;
            // TimestampGMT resets to local time from DateTime.Now, like the other dates.
            db_dravinia_zalterex_event_penalties[t].TimestampGMT = DateTime.Now;
            db_dravinia_zalterex_event_penalties[t].Latitude = 0;
            db_dravinia_zalterex_event_penalties[t].Longitude = 0;
            // Duration resets to 0. It is an integer field, read with Convert.ToInt32 on load.
            db_dravinia_zalterex_event_penalties[t].Duration = 0;
            // Weight on a penalty resets to 0 and is sent at @t12, after Duration.
            db_dravinia_zalterex_event_penalties[t].Weight = 0;
            db_dravinia_zalterex_event_penalties[t].Active = "";
            db_dravinia_zalterex_event_penalties[t].DateCreated = DateTime.Now;
            // DateUpdated is the last of the sixteen penalty fields and maps to @t15 and ordinal
            // 15.
            db_dravinia_zalterex_event_penalties[t].DateUpdated = DateTime.Now;
        }
        public void modify_db_dravinia_zalterex_event_penalties(int record) {
            int t = record;

            SqlConnection db_dravinia_objConnection = new SqlConnection();
            // Connection setup is the same as in the other saves: a new connection from
            // DBcon_fishing on each call.
            db_dravinia_objConnection.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");

            SqlCommand db_dravinia_objCmdSelect = new SqlCommand();
            db_dravinia_objCmdSelect.Connection = db_dravinia_objConnection;

            // The connection opens before the slot is read, so a bad record index throws only once
            // the parameters are built.
            db_dravinia_objConnection.Open();

            db_dravinia_objCmdSelect.CommandType = CommandType.StoredProcedure;

            string qry = "wsp_modify_zalterex_event_penalties";
            db_dravinia_objCmdSelect.CommandText = qry;

            db_dravinia_objCmdSelect.Parameters.Clear();

            // @t0 is the penalty row's id and @t1 its PenaltyID, both ints.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t0", db_dravinia_zalterex_event_penalties[t].id));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t1", db_dravinia_zalterex_event_penalties[t].PenaltyID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t2", db_dravinia_zalterex_event_penalties[t].AnglerID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t3", db_dravinia_zalterex_event_penalties[t].EventID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t4", db_dravinia_zalterex_event_penalties[t].EventRoundID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t5", db_dravinia_zalterex_event_penalties[t].EventDayID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t6", db_dravinia_zalterex_event_penalties[t].EventPeriodID));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t7", db_dravinia_zalterex_event_penalties[t].DeviceID));
            // @t8 carries TimestampGMT unchanged, with no time zone conversion.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t8", db_dravinia_zalterex_event_penalties[t].TimestampGMT));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t9", db_dravinia_zalterex_event_penalties[t].Latitude));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t10", db_dravinia_zalterex_event_penalties[t].Longitude));
            // Duration goes as an int at @t11.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t11", db_dravinia_zalterex_event_penalties[t].Duration));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t12", db_dravinia_zalterex_event_penalties[t].Weight));
            // Active goes as a string, so the procedure's @t13 must accept character data.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t13", db_dravinia_zalterex_event_penalties[t].Active));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t14", db_dravinia_zalterex_event_penalties[t].DateCreated));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@t15", db_dravinia_zalterex_event_penalties[t].DateUpdated));

            // 10000000 seconds, the same long wait the scores and history saves use, so the call
            // waits for the procedure to finish.
            db_dravinia_objCmdSelect.CommandTimeout = 10000000;
            // The affected row count is ignored, and errors surface as SqlException.
            db_dravinia_objCmdSelect.ExecuteNonQuery();
            db_dravinia_objCmdSelect.Dispose();
            db_dravinia_objConnection.Close();
            // The connection is disposed last, after the command.
            db_dravinia_objConnection.Dispose();

        }
        /// <summary>
        /// Loads penalty rows into the penalties array from slot 0 and sets
        /// db_dravinia_zalterex_event_penalties_count.
        /// </summary>
        public void get_db_dravinia_zalterex_event_penalties(string mode, int parm1, int parm2, string parm3) {
            // t is the next penalty slot and, at the end, the number of rows kept.
            int t = 0;

            SqlConnection db_dravinia_objConnection = new SqlConnection();
            db_dravinia_objConnection.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");

            SqlCommand db_dravinia_objCmdSelect = new SqlCommand();
            db_dravinia_objCmdSelect.Connection = db_dravinia_objConnection;

            db_dravinia_objConnection.Open();

            db_dravinia_objCmdSelect.CommandType = CommandType.StoredProcedure;

            string qry = "wsp_get_zalterex_event_penalties";
            db_dravinia_objCmdSelect.CommandText = qry;

            db_dravinia_objCmdSelect.Parameters.Clear();
            // mode and parm1 to parm3 pass through unchanged. A null parm3 sends no value for
            // @parm3.
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@mode", mode));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm1", parm1));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm2", parm2));
            db_dravinia_objCmdSelect.Parameters.Add(new SqlParameter("@parm3", parm3));

            // The default 30-second command timeout applies, since none is set on this read.
            SqlDataReader objSDR_dravinia = db_dravinia_objCmdSelect.ExecuteReader();

            // The penalty result set has 16 columns, read by ordinal 0 to 15. Duration is read as
            // an integer and Active as a string.
            while (objSDR_dravinia.Read())
            {

                // Every integer column from ordinal 0 to 7 must be non-NULL and within int range,
                // or Convert.ToInt32 throws.
                db_dravinia_zalterex_event_penalties[t].id = Convert.ToInt32(objSDR_dravinia.GetValue(0));
                db_dravinia_zalterex_event_penalties[t].PenaltyID = Convert.ToInt32(objSDR_dravinia.GetValue(1));
                db_dravinia_zalterex_event_penalties[t].AnglerID = Convert.ToInt32(objSDR_dravinia.GetValue(2));
                db_dravinia_zalterex_event_penalties[t].EventID = Convert.ToInt32(objSDR_dravinia.GetValue(3));
                db_dravinia_zalterex_event_penalties[t].EventRoundID = Convert.ToInt32(objSDR_dravinia.GetValue(4));
                db_dravinia_zalterex_event_penalties[t].EventDayID = Convert.ToInt32(objSDR_dravinia.GetValue(5));
                db_dravinia_zalterex_event_penalties[t].EventPeriodID = Convert.ToInt32(objSDR_dravinia.GetValue(6));
                db_dravinia_zalterex_event_penalties[t].DeviceID = Convert.ToInt32(objSDR_dravinia.GetValue(7));
                // TimestampGMT is at ordinal 8 in this layout, earlier than in the other two,
                // because penalties have fewer id columns.
                db_dravinia_zalterex_event_penalties[t].TimestampGMT = Convert.ToDateTime(objSDR_dravinia.GetValue(8));
                db_dravinia_zalterex_event_penalties[t].Latitude = Convert.ToDouble(objSDR_dravinia.GetValue(9));
                db_dravinia_zalterex_event_penalties[t].Longitude = Convert.ToDouble(objSDR_dravinia.GetValue(10));
                // Duration throws on NULL like the other integer columns, unlike Active two
                // columns later.
                db_dravinia_zalterex_event_penalties[t].Duration = Convert.ToInt32(objSDR_dravinia.GetValue(11));
                db_dravinia_zalterex_event_penalties[t].Weight = Convert.ToDouble(objSDR_dravinia.GetValue(12));
                // Convert.ToString turns a DBNull into an empty string instead of throwing, so
                // Active is the one column here that tolerates NULL.
                db_dravinia_zalterex_event_penalties[t].Active = Convert.ToString(objSDR_dravinia.GetValue(13));
                db_dravinia_zalterex_event_penalties[t].DateCreated = Convert.ToDateTime(objSDR_dravinia.GetValue(14));
                // DateUpdated at ordinal 15 is the last column read. A result set with only
                // fifteen columns throws IndexOutOfRangeException here.
                db_dravinia_zalterex_event_penalties[t].DateUpdated = Convert.ToDateTime(objSDR_dravinia.GetValue(15));

                // For example, 2 penalty rows fill slots 0 and 1 and leave t at 2.
                t++;

                // The same 20000 cap: later rows overwrite slot 20000 and the count stops at
                // 20000.
                if (t > 20000) { t = 20000; }
            }

            // Callers should read slots 0 to count minus one, because later slots may hold rows
            // from an earlier load.
            db_dravinia_zalterex_event_penalties_count = t;

            // The reader closes before the command and connection, as in the other loads.
            objSDR_dravinia.Close();
            db_dravinia_objCmdSelect.Dispose();
            db_dravinia_objConnection.Close();
            db_dravinia_objConnection.Dispose();
        }
    }
}
