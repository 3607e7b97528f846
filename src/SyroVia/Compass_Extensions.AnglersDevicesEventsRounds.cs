/*
 * Copies records between SQL Server stored procedures and in-memory slot arrays for anglers,
 * devices, events, event rounds and event days. Read methods fill an array from slot 0 using
 * column positions and then set the matching count field. Blanking methods reset one slot, and
 * save methods send one slot's fields as numbered @t parameters. A save sends whatever the slot
 * holds, so the slot must first be filled by a read, or by a blank plus field assignments. Each
 * call opens its own connection and releases it before returning, so the only state shared between
 * calls is the slot arrays and their count fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using ImageProcessor;
using ImageProcessor.Imaging;
using ImageProcessor.Imaging.Formats;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace SyroVia
{
    public partial class Compass_Extensions
    {
        /// <summary>
        /// Sends the angler in slot record of db_zalterex_anglers to the modify procedure. The
        /// record must be a valid index into that array. Nothing here checks that the slot was
        /// loaded or initialised first.
        /// </summary>
        public void modify_compass_db_zalterex_anglers(int record)
        {
            int i2 = record;

            // Every call builds a new connection from the DBcon_fishing appSettings entry, so a
            // change to that setting applies from the next call. If the entry is absent, the
            // connection string is left empty and Open throws before any parameter is read.
            SqlConnection conn2 = new SqlConnection();
            conn2.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd2 = new SqlCommand();
            cmd2.Connection = conn2;
            conn2.Open();
            // With StoredProcedure, CommandText holds a procedure name rather than SQL text. The
            // parameters are matched to the procedure's declared parameters by name, so each @t
            // name added below must exist there.
            cmd2.CommandType = System.Data.CommandType.StoredProcedure;
            cmd2.CommandText = "wsp_modify_compass_zalterex_anglers"; // SProc Name Here.

            cmd2.Parameters.Clear();
            // Each property is tied to a numbered name: @t0 is ID, @t1 Category, and so on up to
            // @t27 lockedby, 28 values in all. Adding a field in the middle means renumbering
            // every later @t name, both here and in the procedure. Each SqlParameter takes its SQL
            // type from the runtime type of the value, so strings go as nvarchar, ints as int and
            // DateTime values as datetime.
            cmd2.Parameters.Add(new SqlParameter("@t0", db_zalterex_anglers[i2].ID));
            cmd2.Parameters.Add(new SqlParameter("@t1", db_zalterex_anglers[i2].Category));
            cmd2.Parameters.Add(new SqlParameter("@t2", db_zalterex_anglers[i2].Filename));
            cmd2.Parameters.Add(new SqlParameter("@t3", db_zalterex_anglers[i2].Keywords));
            cmd2.Parameters.Add(new SqlParameter("@t4", db_zalterex_anglers[i2].LinkLine));
            cmd2.Parameters.Add(new SqlParameter("@t5", db_zalterex_anglers[i2].Headline));
            cmd2.Parameters.Add(new SqlParameter("@t6", db_zalterex_anglers[i2].Byline));
            cmd2.Parameters.Add(new SqlParameter("@t7", db_zalterex_anglers[i2].Code));
            cmd2.Parameters.Add(new SqlParameter("@t8", db_zalterex_anglers[i2].FirstName));
            cmd2.Parameters.Add(new SqlParameter("@t9", db_zalterex_anglers[i2].LastName));
            cmd2.Parameters.Add(new SqlParameter("@t10", db_zalterex_anglers[i2].Number));
            cmd2.Parameters.Add(new SqlParameter("@t11", db_zalterex_anglers[i2].Hometown));
            cmd2.Parameters.Add(new SqlParameter("@t12", db_zalterex_anglers[i2].TournamentCount));
            cmd2.Parameters.Add(new SqlParameter("@t13", db_zalterex_anglers[i2].Day2Cuts));
            cmd2.Parameters.Add(new SqlParameter("@t14", db_zalterex_anglers[i2].Day3Cuts));
            cmd2.Parameters.Add(new SqlParameter("@t15", db_zalterex_anglers[i2].Wins));
            cmd2.Parameters.Add(new SqlParameter("@t16", db_zalterex_anglers[i2].WinningsAmount));
            // IsActive (@t17) and Active (@t25) are separate fields and go as separate parameters,
            // so changing one leaves the other as it was.
            cmd2.Parameters.Add(new SqlParameter("@t17", db_zalterex_anglers[i2].IsActive));
            cmd2.Parameters.Add(new SqlParameter("@t18", db_zalterex_anglers[i2].Unused1));
            cmd2.Parameters.Add(new SqlParameter("@t19", db_zalterex_anglers[i2].Unused2));
            cmd2.Parameters.Add(new SqlParameter("@t20", db_zalterex_anglers[i2].Unused3));
            // All four dates go exactly as held in the slot. Nothing here sets ModifyDate to the
            // current time, so a caller that wants it changed must set the field before calling.
            cmd2.Parameters.Add(new SqlParameter("@t21", db_zalterex_anglers[i2].StartPublishDate));
            cmd2.Parameters.Add(new SqlParameter("@t22", db_zalterex_anglers[i2].EndPublishDate));
            cmd2.Parameters.Add(new SqlParameter("@t23", db_zalterex_anglers[i2].CreateDate));
            cmd2.Parameters.Add(new SqlParameter("@t24", db_zalterex_anglers[i2].ModifyDate));
            cmd2.Parameters.Add(new SqlParameter("@t25", db_zalterex_anglers[i2].Active));
            cmd2.Parameters.Add(new SqlParameter("@t26", db_zalterex_anglers[i2].locked));
            cmd2.Parameters.Add(new SqlParameter("@t27", db_zalterex_anglers[i2].lockedby));


            // CommandTimeout is in seconds. 10000000 / 86400 is about 115.7 days, so in practice
            // the call waits until the server answers or the connection fails.
            cmd2.CommandTimeout = 10000000;
            // The row count that ExecuteNonQuery returns is not kept, so the caller gets no sign
            // of how many rows the procedure changed. An error raised on the server surfaces here
            // as a SqlException.
            cmd2.ExecuteNonQuery();
            cmd2.Dispose();
            // With pooling left on in the connection string, which is the default, Close hands the
            // underlying connection back to the pool instead of ending it.
            conn2.Close();
            conn2.Dispose();
        }

        /// <summary>
        /// Blanks slot record of db_zalterex_devices, setting text fields to empty strings and
        /// numbers to 0, so it can be filled and saved. RegistrationDate and the four publish and
        /// record dates are not touched, and keep their earlier values.
        /// </summary>
        public void init_db_zalterex_devices(int record)
        {

            // The slot is changed in place. An index outside db_zalterex_devices throws
            // IndexOutOfRangeException at the ID line, before any field changes. Text fields
            // become empty strings rather than null, so a blanked slot sent by
            // modify_compass_db_zalterex_devices passes empty text for them.
            int i3 = record;

            db_zalterex_devices[i3].ID = 0;
            db_zalterex_devices[i3].Category = "";
            db_zalterex_devices[i3].Filename = "";
            db_zalterex_devices[i3].Keywords = "";
            db_zalterex_devices[i3].LinkLine = "";
            db_zalterex_devices[i3].Headline = "";
            db_zalterex_devices[i3].Byline = "";
            db_zalterex_devices[i3].Code = "";
            db_zalterex_devices[i3].VerificationCode = "";
            db_zalterex_devices[i3].IsActive = "";
            db_zalterex_devices[i3].Unused1 = "";
            db_zalterex_devices[i3].Unused2 = "";
            // Unused3 is numeric while Unused1 and Unused2 are text, which is why it is reset to
            // 0. The same split holds in every blanking method here.
            db_zalterex_devices[i3].Unused3 = 0;
            db_zalterex_devices[i3].Active = 0;
            // locked and lockedby are cleared together, so a blanked slot carries neither a lock
            // flag nor a lockedby name.
            db_zalterex_devices[i3].locked = 0;
            db_zalterex_devices[i3].lockedby = "";
        }
        /// <summary>
        /// Runs the devices read procedure and copies each returned row into db_zalterex_devices,
        /// starting at slot 0, then sets db_zalterex_devices_count to the number of slots filled.
        /// The meaning of mode and the three parm values is decided by the stored procedure; they
        /// are passed through as given.
        /// </summary>
        public void get_compass_db_zalterex_devices(string mode, int parm1, int parm2, string parm3)
        {
            // i2 is both the next slot to write and, once the loop ends, the number of rows kept.
            int i2 = 0;

            SqlConnection conn2 = new SqlConnection();
            conn2.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd2 = new SqlCommand();
            cmd2.Connection = conn2;
            conn2.Open();
            cmd2.CommandType = System.Data.CommandType.StoredProcedure;
            cmd2.CommandText = "wsp_get_stories_zalterex_devices"; // SProc Name Here.

            cmd2.Parameters.Clear();
            cmd2.Parameters.Add(new SqlParameter("@mode", mode));
            cmd2.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd2.Parameters.Add(new SqlParameter("@parm2", parm2));
            cmd2.Parameters.Add(new SqlParameter("@parm3", parm3));

            // Only the first result set is read. Any later result set the procedure returns is not
            // visited.
            SqlDataReader reader = cmd2.ExecuteReader();

            // With no rows the loop body never runs, so the count is set to 0 and the array keeps
            // what earlier calls left in it. Slots at or past the count also keep data from
            // earlier, longer reads, so only slots below the count belong to this read.
            while (reader.Read())
            {
                // Columns are read by position, not by name, so the procedure's select list must
                // keep this order: 0 ID to 7 Code, 8 RegistrationDate, 9 VerificationCode, 10
                // IsActive, 11 to 13 Unused1 to Unused3, 14 to 17 the publish and record dates,
                // then 18 Active, 19 locked and 20 lockedby. A NULL in a text column becomes an
                // empty string through Convert.ToString. A NULL in an int or date column makes
                // Convert.ToInt32 or Convert.ToDateTime throw InvalidCastException, which leaves
                // earlier slots already overwritten and the count unchanged.
                db_zalterex_devices[i2].ID = Convert.ToInt32(reader.GetValue(0));
                db_zalterex_devices[i2].Category = Convert.ToString(reader.GetValue(1));
                db_zalterex_devices[i2].Filename = Convert.ToString(reader.GetValue(2));
                db_zalterex_devices[i2].Keywords = Convert.ToString(reader.GetValue(3));
                db_zalterex_devices[i2].LinkLine = Convert.ToString(reader.GetValue(4));
                db_zalterex_devices[i2].Headline = Convert.ToString(reader.GetValue(5));
                db_zalterex_devices[i2].Byline = Convert.ToString(reader.GetValue(6));
                db_zalterex_devices[i2].Code = Convert.ToString(reader.GetValue(7));
                db_zalterex_devices[i2].RegistrationDate = Convert.ToDateTime(reader.GetValue(8));
                db_zalterex_devices[i2].VerificationCode = Convert.ToString(reader.GetValue(9));
                db_zalterex_devices[i2].IsActive = Convert.ToString(reader.GetValue(10));
                db_zalterex_devices[i2].Unused1 = Convert.ToString(reader.GetValue(11));
                db_zalterex_devices[i2].Unused2 = Convert.ToString(reader.GetValue(12));
                db_zalterex_devices[i2].Unused3 = Convert.ToInt32(reader.GetValue(13));
                db_zalterex_devices[i2].StartPublishDate = Convert.ToDateTime(reader.GetValue(14));
                db_zalterex_devices[i2].EndPublishDate = Convert.ToDateTime(reader.GetValue(15));
                db_zalterex_devices[i2].CreateDate = Convert.ToDateTime(reader.GetValue(16));
                db_zalterex_devices[i2].ModifyDate = Convert.ToDateTime(reader.GetValue(17));
                db_zalterex_devices[i2].Active = Convert.ToInt32(reader.GetValue(18));
                db_zalterex_devices[i2].locked = Convert.ToInt32(reader.GetValue(19));
                db_zalterex_devices[i2].lockedby = Convert.ToString(reader.GetValue(20));
                i2++;
                // The index stops at 105, so db_zalterex_devices_count is never more than 105.
                // After the index reaches 105, every further row is written into slot 105, so the
                // array needs at least 106 slots. For example, a result of 120 rows fills slots 0
                // to 104 and then writes rows 106 to 120 into slot 105 one after another. The
                // count ends at 105.
                if (i2 > 105) { i2 = 105; }
            }

            // The count is written only after the loop. Until then it still holds the previous
            // read's value, so code running during a failed read sees the old count.
            db_zalterex_devices_count = i2;

            // The reader is closed first because an open SqlDataReader keeps its connection busy.
            // After that the command and the connection are released.
            reader.Close();
            cmd2.Dispose();
            conn2.Close();
            conn2.Dispose();
        }

        public void modify_compass_db_zalterex_devices(int record)
        {
            int i2 = record;

            SqlConnection conn2 = new SqlConnection();
            conn2.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd2 = new SqlCommand();
            cmd2.Connection = conn2;
            conn2.Open();
            cmd2.CommandType = System.Data.CommandType.StoredProcedure;
            cmd2.CommandText = "wsp_modify_compass_zalterex_devices"; // SProc Name Here.

            cmd2.Parameters.Clear();
            cmd2.Parameters.Add(new SqlParameter("@t0", db_zalterex_devices[i2].ID));
            cmd2.Parameters.Add(new SqlParameter("@t1", db_zalterex_devices[i2].Category));
            cmd2.Parameters.Add(new SqlParameter("@t2", db_zalterex_devices[i2].Filename));
            cmd2.Parameters.Add(new SqlParameter("@t3", db_zalterex_devices[i2].Keywords));
            cmd2.Parameters.Add(new SqlParameter("@t4", db_zalterex_devices[i2].LinkLine));
            cmd2.Parameters.Add(new SqlParameter("@t5", db_zalterex_devices[i2].Headline));
            cmd2.Parameters.Add(new SqlParameter("@t6", db_zalterex_devices[i2].Byline));
            cmd2.Parameters.Add(new SqlParameter("@t7", db_zalterex_devices[i2].Code));
            // RegistrationDate is sent even for a slot blanked by init_db_zalterex_devices, so
            // such a slot carries the date from whatever record last used it.
            cmd2.Parameters.Add(new SqlParameter("@t8", db_zalterex_devices[i2].RegistrationDate));
            cmd2.Parameters.Add(new SqlParameter("@t9", db_zalterex_devices[i2].VerificationCode));
            cmd2.Parameters.Add(new SqlParameter("@t10", db_zalterex_devices[i2].IsActive));
            cmd2.Parameters.Add(new SqlParameter("@t11", db_zalterex_devices[i2].Unused1));
            cmd2.Parameters.Add(new SqlParameter("@t12", db_zalterex_devices[i2].Unused2));
            cmd2.Parameters.Add(new SqlParameter("@t13", db_zalterex_devices[i2].Unused3));
            cmd2.Parameters.Add(new SqlParameter("@t14", db_zalterex_devices[i2].StartPublishDate));
            cmd2.Parameters.Add(new SqlParameter("@t15", db_zalterex_devices[i2].EndPublishDate));
            cmd2.Parameters.Add(new SqlParameter("@t16", db_zalterex_devices[i2].CreateDate));
            cmd2.Parameters.Add(new SqlParameter("@t17", db_zalterex_devices[i2].ModifyDate));
            cmd2.Parameters.Add(new SqlParameter("@t18", db_zalterex_devices[i2].Active));
            cmd2.Parameters.Add(new SqlParameter("@t19", db_zalterex_devices[i2].locked));
            cmd2.Parameters.Add(new SqlParameter("@t20", db_zalterex_devices[i2].lockedby));

            // Same timeout as the angler save, in seconds.
            cmd2.CommandTimeout = 10000000;
            // An error raised by the procedure surfaces here as a SqlException, and the count of
            // affected rows is not kept.
            cmd2.ExecuteNonQuery();
            cmd2.Dispose();
            conn2.Close();
            conn2.Dispose();
        }

        /// <summary>
        /// Blanks slot record of db_zalterex_events. StartDate, EndDate and the four publish and
        /// record dates are not reset, and keep their earlier values.
        /// </summary>
        public void init_db_zalterex_events(int record)
        {

            // As with devices, the index is used as given, and an index outside db_zalterex_events
            // throws at the ID line before any field changes.
            int i3 = record;

            db_zalterex_events[i3].ID = 0;
            db_zalterex_events[i3].Category = "";
            db_zalterex_events[i3].Filename = "";
            db_zalterex_events[i3].Keywords = "";
            db_zalterex_events[i3].LinkLine = "";
            db_zalterex_events[i3].Headline = "";
            db_zalterex_events[i3].Byline = "";
            db_zalterex_events[i3].Code = "";
            db_zalterex_events[i3].Name = "";
            db_zalterex_events[i3].Description = "";
            db_zalterex_events[i3].Location = "";
            db_zalterex_events[i3].PenaltyMode = "";
            // A blanked event has WinningAnglerID 0 rather than a null, and a save sends that 0 as
            // @t14.
            db_zalterex_events[i3].WinningAnglerID = 0;
            db_zalterex_events[i3].IsActive = "";
            db_zalterex_events[i3].Unused1 = "";
            db_zalterex_events[i3].Unused2 = "";
            db_zalterex_events[i3].Unused3 = 0;
            db_zalterex_events[i3].Active = 0;
            db_zalterex_events[i3].locked = 0;
            db_zalterex_events[i3].lockedby = "";
        }
        /// <summary>
        /// Reads events into db_zalterex_events with the same pattern as the devices read: columns
        /// by position, one row per slot, count stored afterwards.
        /// </summary>
        public void get_compass_db_zalterex_events(string mode, int parm1, int parm2, string parm3)
        {
            // i2 is the next slot to fill and, after the loop, the number of rows kept.
            int i2 = 0;

            SqlConnection conn2 = new SqlConnection();
            conn2.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd2 = new SqlCommand();
            cmd2.Connection = conn2;
            conn2.Open();
            cmd2.CommandType = System.Data.CommandType.StoredProcedure;
            cmd2.CommandText = "wsp_get_stories_zalterex_events"; // SProc Name Here.

            cmd2.Parameters.Clear();
            cmd2.Parameters.Add(new SqlParameter("@mode", mode));
            cmd2.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd2.Parameters.Add(new SqlParameter("@parm2", parm2));
            cmd2.Parameters.Add(new SqlParameter("@parm3", parm3));

            SqlDataReader reader = cmd2.ExecuteReader();

            while (reader.Read())
            {
                // Column order for events is 0 ID to 7 Code as for devices, then 8 Name, 9
                // Description, 10 Location, 11 StartDate, 12 EndDate, 13 PenaltyMode, 14
                // WinningAnglerID, 15 IsActive, 16 to 18 Unused1 to Unused3, 19 to 22 the publish
                // and record dates, 23 Active, 24 locked and 25 lockedby. A NULL StartDate,
                // EndDate or WinningAnglerID throws InvalidCastException, like the other int and
                // date columns.
                db_zalterex_events[i2].ID = Convert.ToInt32(reader.GetValue(0));
                db_zalterex_events[i2].Category = Convert.ToString(reader.GetValue(1));
                db_zalterex_events[i2].Filename = Convert.ToString(reader.GetValue(2));
                db_zalterex_events[i2].Keywords = Convert.ToString(reader.GetValue(3));
                db_zalterex_events[i2].LinkLine = Convert.ToString(reader.GetValue(4));
                db_zalterex_events[i2].Headline = Convert.ToString(reader.GetValue(5));
                db_zalterex_events[i2].Byline = Convert.ToString(reader.GetValue(6));
                db_zalterex_events[i2].Code = Convert.ToString(reader.GetValue(7));
                db_zalterex_events[i2].Name = Convert.ToString(reader.GetValue(8));
                db_zalterex_events[i2].Description = Convert.ToString(reader.GetValue(9));
                db_zalterex_events[i2].Location = Convert.ToString(reader.GetValue(10));
                db_zalterex_events[i2].StartDate = Convert.ToDateTime(reader.GetValue(11));
                db_zalterex_events[i2].EndDate = Convert.ToDateTime(reader.GetValue(12));
                db_zalterex_events[i2].PenaltyMode = Convert.ToString(reader.GetValue(13));
                db_zalterex_events[i2].WinningAnglerID = Convert.ToInt32(reader.GetValue(14));
                db_zalterex_events[i2].IsActive = Convert.ToString(reader.GetValue(15));
                db_zalterex_events[i2].Unused1 = Convert.ToString(reader.GetValue(16));
                db_zalterex_events[i2].Unused2 = Convert.ToString(reader.GetValue(17));
                db_zalterex_events[i2].Unused3 = Convert.ToInt32(reader.GetValue(18));
                db_zalterex_events[i2].StartPublishDate = Convert.ToDateTime(reader.GetValue(19));
                db_zalterex_events[i2].EndPublishDate = Convert.ToDateTime(reader.GetValue(20));
                db_zalterex_events[i2].CreateDate = Convert.ToDateTime(reader.GetValue(21));
                db_zalterex_events[i2].ModifyDate = Convert.ToDateTime(reader.GetValue(22));
                db_zalterex_events[i2].Active = Convert.ToInt32(reader.GetValue(23));
                db_zalterex_events[i2].locked = Convert.ToInt32(reader.GetValue(24));
                db_zalterex_events[i2].lockedby = Convert.ToString(reader.GetValue(25));
                i2++;
                // Same limit for events, but at 108. db_zalterex_events needs at least 109 slots,
                // and db_zalterex_events_count never goes above 108.
                if (i2 > 108) { i2 = 108; }
            }

            // As with devices, an empty result sets the count to 0 and leaves older slot contents
            // in place.
            db_zalterex_events_count = i2;

            // The reader is closed before the connection because an open reader keeps the
            // connection busy.
            reader.Close();
            cmd2.Dispose();
            conn2.Close();
            conn2.Dispose();
        }

        public void modify_compass_db_zalterex_events(int record)
        {
            int i2 = record;

            SqlConnection conn2 = new SqlConnection();
            conn2.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd2 = new SqlCommand();
            cmd2.Connection = conn2;
            conn2.Open();
            cmd2.CommandType = System.Data.CommandType.StoredProcedure;
            cmd2.CommandText = "wsp_modify_compass_zalterex_events"; // SProc Name Here.

            cmd2.Parameters.Clear();
            cmd2.Parameters.Add(new SqlParameter("@t0", db_zalterex_events[i2].ID));
            cmd2.Parameters.Add(new SqlParameter("@t1", db_zalterex_events[i2].Category));
            cmd2.Parameters.Add(new SqlParameter("@t2", db_zalterex_events[i2].Filename));
            cmd2.Parameters.Add(new SqlParameter("@t3", db_zalterex_events[i2].Keywords));
            cmd2.Parameters.Add(new SqlParameter("@t4", db_zalterex_events[i2].LinkLine));
            cmd2.Parameters.Add(new SqlParameter("@t5", db_zalterex_events[i2].Headline));
            cmd2.Parameters.Add(new SqlParameter("@t6", db_zalterex_events[i2].Byline));
            cmd2.Parameters.Add(new SqlParameter("@t7", db_zalterex_events[i2].Code));
            cmd2.Parameters.Add(new SqlParameter("@t8", db_zalterex_events[i2].Name));
            cmd2.Parameters.Add(new SqlParameter("@t9", db_zalterex_events[i2].Description));
            cmd2.Parameters.Add(new SqlParameter("@t10", db_zalterex_events[i2].Location));
            // StartDate and EndDate go as datetime parameters built from the DateTime fields, with
            // no check that the start comes before the end.
            cmd2.Parameters.Add(new SqlParameter("@t11", db_zalterex_events[i2].StartDate));
            cmd2.Parameters.Add(new SqlParameter("@t12", db_zalterex_events[i2].EndDate));
            cmd2.Parameters.Add(new SqlParameter("@t13", db_zalterex_events[i2].PenaltyMode));
            cmd2.Parameters.Add(new SqlParameter("@t14", db_zalterex_events[i2].WinningAnglerID));
            cmd2.Parameters.Add(new SqlParameter("@t15", db_zalterex_events[i2].IsActive));
            cmd2.Parameters.Add(new SqlParameter("@t16", db_zalterex_events[i2].Unused1));
            cmd2.Parameters.Add(new SqlParameter("@t17", db_zalterex_events[i2].Unused2));
            cmd2.Parameters.Add(new SqlParameter("@t18", db_zalterex_events[i2].Unused3));
            cmd2.Parameters.Add(new SqlParameter("@t19", db_zalterex_events[i2].StartPublishDate));
            cmd2.Parameters.Add(new SqlParameter("@t20", db_zalterex_events[i2].EndPublishDate));
            cmd2.Parameters.Add(new SqlParameter("@t21", db_zalterex_events[i2].CreateDate));
            cmd2.Parameters.Add(new SqlParameter("@t22", db_zalterex_events[i2].ModifyDate));
            cmd2.Parameters.Add(new SqlParameter("@t23", db_zalterex_events[i2].Active));
            cmd2.Parameters.Add(new SqlParameter("@t24", db_zalterex_events[i2].locked));
            cmd2.Parameters.Add(new SqlParameter("@t25", db_zalterex_events[i2].lockedby));

            // Timeout in seconds, the same as the other saves.
            cmd2.CommandTimeout = 10000000;
            cmd2.ExecuteNonQuery();
            cmd2.Dispose();
            conn2.Close();
            conn2.Dispose();
        }

        /// <summary>
        /// Blanks slot record of db_zalterex_eventrounds. StartDateTime, EndDateTime and the
        /// publish and record dates keep their earlier values.
        /// </summary>
        public void init_db_zalterex_eventrounds(int record)
        {

            // The index is used as given. A value outside db_zalterex_eventrounds throws
            // IndexOutOfRangeException at the ID line, before any field changes.
            int i3 = record;

            db_zalterex_eventrounds[i3].ID = 0;
            db_zalterex_eventrounds[i3].Category = "";
            db_zalterex_eventrounds[i3].Filename = "";
            db_zalterex_eventrounds[i3].Keywords = "";
            db_zalterex_eventrounds[i3].LinkLine = "";
            db_zalterex_eventrounds[i3].Headline = "";
            db_zalterex_eventrounds[i3].Byline = "";
            db_zalterex_eventrounds[i3].Code = "";
            db_zalterex_eventrounds[i3].Name = "";
            db_zalterex_eventrounds[i3].Description = "";
            db_zalterex_eventrounds[i3].IsActive = "";
            db_zalterex_eventrounds[i3].Unused1 = "";
            db_zalterex_eventrounds[i3].Unused2 = "";
            db_zalterex_eventrounds[i3].Unused3 = 0;
            db_zalterex_eventrounds[i3].Active = 0;
            db_zalterex_eventrounds[i3].locked = 0;
            db_zalterex_eventrounds[i3].lockedby = "";
        }
        /// <summary>
        /// Reads event rounds into db_zalterex_eventrounds through
        /// wsp_get_stories_zalterex_eventrounds, with mode and the three parm values passed through
        /// unchanged. Columns 0 to 9 are ID to Description, 10 and 11 are StartDateTime and
        /// EndDateTime, 12 is IsActive, and 13 to 22 run from Unused1 to lockedby. A NULL in any
        /// int or date column throws InvalidCastException before the count is set, while a NULL
        /// text column becomes an empty string.
        /// </summary>
        public void get_stories_db_zalterex_eventrounds(string mode, int parm1, int parm2, string parm3)
        {
            int i2 = 0;

            SqlConnection conn2 = new SqlConnection();
            conn2.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd2 = new SqlCommand();
            cmd2.Connection = conn2;
            conn2.Open();
            cmd2.CommandType = System.Data.CommandType.StoredProcedure;
            cmd2.CommandText = "wsp_get_stories_zalterex_eventrounds"; // SProc Name Here.

            cmd2.Parameters.Clear();
            cmd2.Parameters.Add(new SqlParameter("@mode", mode));
            cmd2.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd2.Parameters.Add(new SqlParameter("@parm2", parm2));
            cmd2.Parameters.Add(new SqlParameter("@parm3", parm3));

            // Only the first result set is read. With no rows the count becomes 0 and earlier slot
            // contents stay.
            SqlDataReader reader = cmd2.ExecuteReader();

            while (reader.Read())
            {
                db_zalterex_eventrounds[i2].ID = Convert.ToInt32(reader.GetValue(0));
                db_zalterex_eventrounds[i2].Category = Convert.ToString(reader.GetValue(1));
                db_zalterex_eventrounds[i2].Filename = Convert.ToString(reader.GetValue(2));
                db_zalterex_eventrounds[i2].Keywords = Convert.ToString(reader.GetValue(3));
                db_zalterex_eventrounds[i2].LinkLine = Convert.ToString(reader.GetValue(4));
                db_zalterex_eventrounds[i2].Headline = Convert.ToString(reader.GetValue(5));
                db_zalterex_eventrounds[i2].Byline = Convert.ToString(reader.GetValue(6));
                db_zalterex_eventrounds[i2].Code = Convert.ToString(reader.GetValue(7));
                db_zalterex_eventrounds[i2].Name = Convert.ToString(reader.GetValue(8));
                db_zalterex_eventrounds[i2].Description = Convert.ToString(reader.GetValue(9));
                db_zalterex_eventrounds[i2].StartDateTime = Convert.ToDateTime(reader.GetValue(10));
                db_zalterex_eventrounds[i2].EndDateTime = Convert.ToDateTime(reader.GetValue(11));
                db_zalterex_eventrounds[i2].IsActive = Convert.ToString(reader.GetValue(12));
                db_zalterex_eventrounds[i2].Unused1 = Convert.ToString(reader.GetValue(13));
                db_zalterex_eventrounds[i2].Unused2 = Convert.ToString(reader.GetValue(14));
                db_zalterex_eventrounds[i2].Unused3 = Convert.ToInt32(reader.GetValue(15));
                db_zalterex_eventrounds[i2].StartPublishDate = Convert.ToDateTime(reader.GetValue(16));
                db_zalterex_eventrounds[i2].EndPublishDate = Convert.ToDateTime(reader.GetValue(17));
                db_zalterex_eventrounds[i2].CreateDate = Convert.ToDateTime(reader.GetValue(18));
                db_zalterex_eventrounds[i2].ModifyDate = Convert.ToDateTime(reader.GetValue(19));
                db_zalterex_eventrounds[i2].Active = Convert.ToInt32(reader.GetValue(20));
                db_zalterex_eventrounds[i2].locked = Convert.ToInt32(reader.GetValue(21));
                db_zalterex_eventrounds[i2].lockedby = Convert.ToString(reader.GetValue(22));
                i2++;
                // Same limit for event rounds, but at 110. db_zalterex_eventrounds needs at least
                // 111 slots, and db_zalterex_eventrounds_count never goes above 110.
                if (i2 > 110) { i2 = 110; }
            }

            // Only slots below this count were written by this call. Slots above it keep whatever
            // an earlier read or blank put there.
            db_zalterex_eventrounds_count = i2;

            // The reader is closed first, then the command and connection, in the same order as
            // the other reads.
            reader.Close();
            cmd2.Dispose();
            conn2.Close();
            conn2.Dispose();
        }

        public void modify_compass_db_zalterex_eventrounds(int record)
        {
            int i2 = record;

            SqlConnection conn2 = new SqlConnection();
            conn2.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd2 = new SqlCommand();
            cmd2.Connection = conn2;
            conn2.Open();
            cmd2.CommandType = System.Data.CommandType.StoredProcedure;
            cmd2.CommandText = "wsp_modify_compass_zalterex_eventrounds"; // SProc Name Here.

            cmd2.Parameters.Clear();
            cmd2.Parameters.Add(new SqlParameter("@t0", db_zalterex_eventrounds[i2].ID));
            cmd2.Parameters.Add(new SqlParameter("@t1", db_zalterex_eventrounds[i2].Category));
            cmd2.Parameters.Add(new SqlParameter("@t2", db_zalterex_eventrounds[i2].Filename));
            cmd2.Parameters.Add(new SqlParameter("@t3", db_zalterex_eventrounds[i2].Keywords));
            cmd2.Parameters.Add(new SqlParameter("@t4", db_zalterex_eventrounds[i2].LinkLine));
            cmd2.Parameters.Add(new SqlParameter("@t5", db_zalterex_eventrounds[i2].Headline));
            cmd2.Parameters.Add(new SqlParameter("@t6", db_zalterex_eventrounds[i2].Byline));
            cmd2.Parameters.Add(new SqlParameter("@t7", db_zalterex_eventrounds[i2].Code));
            cmd2.Parameters.Add(new SqlParameter("@t8", db_zalterex_eventrounds[i2].Name));
            cmd2.Parameters.Add(new SqlParameter("@t9", db_zalterex_eventrounds[i2].Description));
            // StartDateTime and EndDateTime are sent as held, including for a slot blanked by
            // init_db_zalterex_eventrounds, which leaves them unchanged.
            cmd2.Parameters.Add(new SqlParameter("@t10", db_zalterex_eventrounds[i2].StartDateTime));
            cmd2.Parameters.Add(new SqlParameter("@t11", db_zalterex_eventrounds[i2].EndDateTime));
            cmd2.Parameters.Add(new SqlParameter("@t12", db_zalterex_eventrounds[i2].IsActive));
            cmd2.Parameters.Add(new SqlParameter("@t13", db_zalterex_eventrounds[i2].Unused1));
            cmd2.Parameters.Add(new SqlParameter("@t14", db_zalterex_eventrounds[i2].Unused2));
            cmd2.Parameters.Add(new SqlParameter("@t15", db_zalterex_eventrounds[i2].Unused3));
            cmd2.Parameters.Add(new SqlParameter("@t16", db_zalterex_eventrounds[i2].StartPublishDate));
            cmd2.Parameters.Add(new SqlParameter("@t17", db_zalterex_eventrounds[i2].EndPublishDate));
            cmd2.Parameters.Add(new SqlParameter("@t18", db_zalterex_eventrounds[i2].CreateDate));
            cmd2.Parameters.Add(new SqlParameter("@t19", db_zalterex_eventrounds[i2].ModifyDate));
            cmd2.Parameters.Add(new SqlParameter("@t20", db_zalterex_eventrounds[i2].Active));
            cmd2.Parameters.Add(new SqlParameter("@t21", db_zalterex_eventrounds[i2].locked));
            cmd2.Parameters.Add(new SqlParameter("@t22", db_zalterex_eventrounds[i2].lockedby));

            // Timeout in seconds, the same as the other saves.
            cmd2.CommandTimeout = 10000000;
            cmd2.ExecuteNonQuery();
            cmd2.Dispose();
            conn2.Close();
            conn2.Dispose();
        }

        /// <summary>
        /// Blanks slot record of db_zalterex_eventdays, with the same field rules as the round
        /// blanking. Any date fields are left as they were.
        /// </summary>
        public void init_db_zalterex_eventdays(int record)
        {

            // The index is used as given. A value outside db_zalterex_eventdays throws
            // IndexOutOfRangeException at the ID line, before any field changes.
            int i3 = record;

            db_zalterex_eventdays[i3].ID = 0;
            db_zalterex_eventdays[i3].Category = "";
            db_zalterex_eventdays[i3].Filename = "";
            db_zalterex_eventdays[i3].Keywords = "";
            db_zalterex_eventdays[i3].LinkLine = "";
            db_zalterex_eventdays[i3].Headline = "";
            db_zalterex_eventdays[i3].Byline = "";
            db_zalterex_eventdays[i3].Code = "";
            db_zalterex_eventdays[i3].Name = "";
            db_zalterex_eventdays[i3].Description = "";
            // Here too the text flag IsActive is emptied while the numeric Active below is set to
            // 0. They are separate fields and neither is derived from the other.
            db_zalterex_eventdays[i3].IsActive = "";
            db_zalterex_eventdays[i3].Unused1 = "";
            db_zalterex_eventdays[i3].Unused2 = "";
            db_zalterex_eventdays[i3].Unused3 = 0;
            db_zalterex_eventdays[i3].Active = 0;
            db_zalterex_eventdays[i3].locked = 0;
            // locked and lockedby are cleared together, so a blanked day carries neither a lock
            // flag nor a lockedby name.
            db_zalterex_eventdays[i3].lockedby = "";
        }
    }
}
