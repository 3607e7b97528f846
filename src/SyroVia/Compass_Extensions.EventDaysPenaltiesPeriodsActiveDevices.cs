/*
 * Moves event-day, penalty, event-period and active-device rows between SQL Server stored
 * procedures and four record arrays held by the class, each array paired with a count field. Each
 * loader and writer opens its own connection from the DBcon_fishing app setting. A loader passes a
 * mode and three parameters to a read procedure, copies columns by position into slots from 0
 * upward, and then stores how many slots it filled. The init methods blank one slot in memory
 * without touching the database, and the modify methods send one slot's fields to a write
 * procedure. The usual order is: load or init a slot, change its fields, then call the matching
 * modify method with the same index.
 */
using System;
using System.Web;
using System.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using ImageProcessor;

namespace SyroVia
{
    public partial class Compass_Extensions
    {
        /// <summary>
        /// Fills db_zalterex_eventdays from the stored procedure, starting at slot 0, and sets
        /// db_zalterex_eventdays_count. Slots at and beyond the new count keep whatever an earlier
        /// load left there, so callers must bound their loops by the count, not by the array
        /// length.
        /// </summary>
        public void get_stories_db_zalterex_eventdays(string mode, int parm1, int parm2, string parm3)
        {
            // i is the slot being written inside the loop, and after the loop it is the number of
            // rows kept, so it starts at 0 on every load.
            int i = 0;

            // A fresh connection and command are built on each call, so two loads share nothing
            // except the arrays and counts they write into.
            SqlConnection ls_con = new SqlConnection();
            // The connection string comes from the appSettings key DBcon_fishing, not from the
            // connectionStrings section. If the key is absent, Get returns null and Open throws
            // because the connection string was never set.
            ls_con.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand ls_cmd = new SqlCommand();
            ls_cmd.Connection = ls_con;

            ls_con.Open();
            // With CommandType.StoredProcedure, CommandText is taken as a procedure name and the
            // parameters are bound by name, so @mode and @parm1 to @parm3 must match what the
            // procedure declares.
            ls_cmd.CommandType = System.Data.CommandType.StoredProcedure;
            ls_cmd.CommandText = "wsp_get_stories_zalterex_eventdays";
            ls_cmd.Parameters.Clear();
            ls_cmd.Parameters.Add(new SqlParameter("@mode", mode));
            ls_cmd.Parameters.Add(new SqlParameter("@parm1", parm1));
            ls_cmd.Parameters.Add(new SqlParameter("@parm2", parm2));
            ls_cmd.Parameters.Add(new SqlParameter("@parm3", parm3));
            // The loop below reads columns by ordinal, so the column order of the procedure's
            // select list is the real contract. If a column shifts, a string column lands silently
            // in the wrong field, or Convert throws when the value cannot become the target type.
            SqlDataReader ls_dr = ls_cmd.ExecuteReader();

            while (ls_dr.Read())
            {
                // A SQL NULL arrives as DBNull.Value. Convert.ToString turns it into an empty
                // string, so string fields loaded here are never null. Convert.ToInt32 throws on
                // it instead, which stops the load at that row.
                db_zalterex_eventdays[i].ID = Convert.ToInt32(ls_dr.GetValue(0));
                db_zalterex_eventdays[i].Category = Convert.ToString(ls_dr.GetValue(1));
                db_zalterex_eventdays[i].Filename = Convert.ToString(ls_dr.GetValue(2));
                db_zalterex_eventdays[i].Keywords = Convert.ToString(ls_dr.GetValue(3));
                db_zalterex_eventdays[i].LinkLine = Convert.ToString(ls_dr.GetValue(4));
                db_zalterex_eventdays[i].Headline = Convert.ToString(ls_dr.GetValue(5));
                db_zalterex_eventdays[i].Byline = Convert.ToString(ls_dr.GetValue(6));
                db_zalterex_eventdays[i].Code = Convert.ToString(ls_dr.GetValue(7));
                db_zalterex_eventdays[i].Name = Convert.ToString(ls_dr.GetValue(8));
                db_zalterex_eventdays[i].Description = Convert.ToString(ls_dr.GetValue(9));
                // Convert.ToDateTime also throws on DBNull, so all six date columns (10, 11 and 16
                // to 19) must hold values for every row returned.
                db_zalterex_eventdays[i].StartDateTime = Convert.ToDateTime(ls_dr.GetValue(10));
                db_zalterex_eventdays[i].EndDateTime = Convert.ToDateTime(ls_dr.GetValue(11));
                // IsActive (text, column 12) and Active (integer, column 20) are separate fields.
                // Each is read here and sent back on its own by the modify method.
                db_zalterex_eventdays[i].IsActive = Convert.ToString(ls_dr.GetValue(12));
                db_zalterex_eventdays[i].Unused1 = Convert.ToString(ls_dr.GetValue(13));
                db_zalterex_eventdays[i].Unused2 = Convert.ToString(ls_dr.GetValue(14));
                db_zalterex_eventdays[i].Unused3 = Convert.ToInt32(ls_dr.GetValue(15));
                db_zalterex_eventdays[i].StartPublishDate = Convert.ToDateTime(ls_dr.GetValue(16));
                db_zalterex_eventdays[i].EndPublishDate = Convert.ToDateTime(ls_dr.GetValue(17));
                db_zalterex_eventdays[i].CreateDate = Convert.ToDateTime(ls_dr.GetValue(18));
                db_zalterex_eventdays[i].ModifyDate = Convert.ToDateTime(ls_dr.GetValue(19));
                db_zalterex_eventdays[i].Active = Convert.ToInt32(ls_dr.GetValue(20));
                db_zalterex_eventdays[i].locked = Convert.ToInt32(ls_dr.GetValue(21));
                db_zalterex_eventdays[i].lockedby = Convert.ToString(ls_dr.GetValue(22));

                // Worked example with the cap of 111 and 115 rows: rows 1 to 111 fill slots 0 to
                // 110. Row 112 lands in slot 111, and i rises to 112 and is clamped back to 111.
                // Rows 113 to 115 then each overwrite slot 111.
                i++;

                // The clamp keeps i at or below 111, so the array needs at least 112 slots. Once
                // the clamp is hit, slot 111 holds the last row read, but the stored count stays
                // 111 and so leaves that slot out.
                if (i > 111)
                    i = 111;
            }

            // The count is stored only after the loop ends. With zero rows it becomes 0 and no
            // slot is touched. If a conversion throws partway, this line is not reached: the
            // previous count remains while the leading slots already hold new rows.
            db_zalterex_eventdays_count = i;

            // The reader is closed before the command and connection are released, since the
            // reader holds the connection while it is open.
            ls_dr.Close();
            ls_cmd.Dispose();
            ls_con.Close();
            ls_con.Dispose();
        }

        /// <summary>
        /// Sends slot `record` of db_zalterex_eventdays to the modify procedure. `record` must be a
        /// valid array index. It is not checked against db_zalterex_eventdays_count, so a stale
        /// slot past the count would be written as well.
        /// </summary>
        public void modify_compass_db_zalterex_eventdays(int record)
        {
            int i = record;

            SqlConnection ls_con = new SqlConnection();
            ls_con.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand ls_cmd = new SqlCommand();
            ls_cmd.Connection = ls_con;

            ls_con.Open();
            ls_cmd.CommandType = System.Data.CommandType.StoredProcedure;
            ls_cmd.CommandText = "wsp_modify_compass_zalterex_eventdays";
            ls_cmd.Parameters.Clear();
            // @t0 to @t22 carry the fields in the same order as the loader's columns 0 to 22. A
            // slot that is loaded and written back unchanged therefore sends exactly what was
            // read, and the procedure matches the values by parameter name.
            ls_cmd.Parameters.Add(new SqlParameter("@t0", db_zalterex_eventdays[i].ID));
            ls_cmd.Parameters.Add(new SqlParameter("@t1", db_zalterex_eventdays[i].Category));
            ls_cmd.Parameters.Add(new SqlParameter("@t2", db_zalterex_eventdays[i].Filename));
            ls_cmd.Parameters.Add(new SqlParameter("@t3", db_zalterex_eventdays[i].Keywords));
            ls_cmd.Parameters.Add(new SqlParameter("@t4", db_zalterex_eventdays[i].LinkLine));
            ls_cmd.Parameters.Add(new SqlParameter("@t5", db_zalterex_eventdays[i].Headline));
            ls_cmd.Parameters.Add(new SqlParameter("@t6", db_zalterex_eventdays[i].Byline));
            ls_cmd.Parameters.Add(new SqlParameter("@t7", db_zalterex_eventdays[i].Code));
            ls_cmd.Parameters.Add(new SqlParameter("@t8", db_zalterex_eventdays[i].Name));
            ls_cmd.Parameters.Add(new SqlParameter("@t9", db_zalterex_eventdays[i].Description));
            // SqlParameter infers a datetime type from a DateTime value. A default DateTime, in
            // year 1, is outside that SQL type's range, so the call fails with an overflow if the
            // slot's dates were never set.
            ls_cmd.Parameters.Add(new SqlParameter("@t10", db_zalterex_eventdays[i].StartDateTime));
            ls_cmd.Parameters.Add(new SqlParameter("@t11", db_zalterex_eventdays[i].EndDateTime));
            ls_cmd.Parameters.Add(new SqlParameter("@t12", db_zalterex_eventdays[i].IsActive));
            ls_cmd.Parameters.Add(new SqlParameter("@t13", db_zalterex_eventdays[i].Unused1));
            ls_cmd.Parameters.Add(new SqlParameter("@t14", db_zalterex_eventdays[i].Unused2));
            ls_cmd.Parameters.Add(new SqlParameter("@t15", db_zalterex_eventdays[i].Unused3));
            ls_cmd.Parameters.Add(new SqlParameter("@t16", db_zalterex_eventdays[i].StartPublishDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t17", db_zalterex_eventdays[i].EndPublishDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t18", db_zalterex_eventdays[i].CreateDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t19", db_zalterex_eventdays[i].ModifyDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t20", db_zalterex_eventdays[i].Active));
            ls_cmd.Parameters.Add(new SqlParameter("@t21", db_zalterex_eventdays[i].locked));
            ls_cmd.Parameters.Add(new SqlParameter("@t22", db_zalterex_eventdays[i].lockedby));
            // CommandTimeout is in seconds. Only the write methods set it, while the loaders keep
            // the SqlCommand default.
            ls_cmd.CommandTimeout = 10000000;
            // The affected-row count from ExecuteNonQuery is discarded, so the caller gets no sign
            // of whether a row matched. Failures surface only as a SqlException.
            ls_cmd.ExecuteNonQuery();
            ls_cmd.Dispose();
            ls_con.Close();
            ls_con.Dispose();
        }


        /// <summary>
        /// Blanks slot record of db_zalterex_penalties in memory: every string field becomes "" and
        /// every numeric field 0. Nothing reaches the database until
        /// modify_compass_db_zalterex_penalties runs for the same index. Empty strings matter
        /// because a SqlParameter whose value is null counts as not supplied when the procedure is
        /// called.
        /// </summary>
        public void init_db_zalterex_penalties(int record)
        {
            int i = record;

            db_zalterex_penalties[i].ID = 0;
            db_zalterex_penalties[i].Category = "";
            db_zalterex_penalties[i].Filename = "";
            db_zalterex_penalties[i].Keywords = "";
            db_zalterex_penalties[i].LinkLine = "";
            db_zalterex_penalties[i].Headline = "";
            db_zalterex_penalties[i].Byline = "";
            db_zalterex_penalties[i].Code = "";
            db_zalterex_penalties[i].Name = "";
            db_zalterex_penalties[i].Description = "";
            // PenaltyType, Duration and Weight are the three fields this record has beyond the
            // event-day layout, and they are cleared alongside the shared ones.
            db_zalterex_penalties[i].PenaltyType = "";
            db_zalterex_penalties[i].Duration = 0;
            db_zalterex_penalties[i].Weight = 0;
            db_zalterex_penalties[i].IsActive = "";
            db_zalterex_penalties[i].Unused1 = "";
            db_zalterex_penalties[i].Unused2 = "";
            db_zalterex_penalties[i].Unused3 = 0;
            db_zalterex_penalties[i].Active = 0;
            db_zalterex_penalties[i].locked = 0;
            db_zalterex_penalties[i].lockedby = "";
        }

        /// <summary>
        /// Fills db_zalterex_penalties the same way as the event-day loader, but with one more
        /// column (PenaltyType, Duration and Weight sit before IsActive). The cap is 112, so the
        /// array needs at least 113 slots.
        /// </summary>
        public void get_compass_db_zalterex_penalties(string mode, int parm1, int parm2, string parm3)
        {
            // As in the event-day loader, i doubles as the write slot and the final count. Here
            // the clamp is one higher.
            int i = 0;

            SqlConnection ls_con = new SqlConnection();
            ls_con.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand ls_cmd = new SqlCommand();
            ls_cmd.Connection = ls_con;

            ls_con.Open();
            ls_cmd.CommandType = System.Data.CommandType.StoredProcedure;
            ls_cmd.CommandText = "wsp_get_stories_zalterex_penalties";
            ls_cmd.Parameters.Clear();
            ls_cmd.Parameters.Add(new SqlParameter("@mode", mode));
            ls_cmd.Parameters.Add(new SqlParameter("@parm1", parm1));
            ls_cmd.Parameters.Add(new SqlParameter("@parm2", parm2));
            ls_cmd.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader ls_dr = ls_cmd.ExecuteReader();

            // Columns 10 to 12 hold the penalty fields, so every field after them sits one ordinal
            // later than in the event-day layout. For example, lockedby is column 23 here.
            while (ls_dr.Read())
            {
                db_zalterex_penalties[i].ID = Convert.ToInt32(ls_dr.GetValue(0));
                db_zalterex_penalties[i].Category = Convert.ToString(ls_dr.GetValue(1));
                db_zalterex_penalties[i].Filename = Convert.ToString(ls_dr.GetValue(2));
                db_zalterex_penalties[i].Keywords = Convert.ToString(ls_dr.GetValue(3));
                db_zalterex_penalties[i].LinkLine = Convert.ToString(ls_dr.GetValue(4));
                db_zalterex_penalties[i].Headline = Convert.ToString(ls_dr.GetValue(5));
                db_zalterex_penalties[i].Byline = Convert.ToString(ls_dr.GetValue(6));
                db_zalterex_penalties[i].Code = Convert.ToString(ls_dr.GetValue(7));
                db_zalterex_penalties[i].Name = Convert.ToString(ls_dr.GetValue(8));
                db_zalterex_penalties[i].Description = Convert.ToString(ls_dr.GetValue(9));
                db_zalterex_penalties[i].PenaltyType = Convert.ToString(ls_dr.GetValue(10));
                // Duration goes through Convert.ToInt32, so a NULL duration throws and ends the
                // load at that row.
                db_zalterex_penalties[i].Duration = Convert.ToInt32(ls_dr.GetValue(11));
                db_zalterex_penalties[i].Weight = Convert.ToDouble(ls_dr.GetValue(12));
                db_zalterex_penalties[i].IsActive = Convert.ToString(ls_dr.GetValue(13));
                db_zalterex_penalties[i].Unused1 = Convert.ToString(ls_dr.GetValue(14));
                db_zalterex_penalties[i].Unused2 = Convert.ToString(ls_dr.GetValue(15));
                db_zalterex_penalties[i].Unused3 = Convert.ToInt32(ls_dr.GetValue(16));
                db_zalterex_penalties[i].StartPublishDate = Convert.ToDateTime(ls_dr.GetValue(17));
                db_zalterex_penalties[i].EndPublishDate = Convert.ToDateTime(ls_dr.GetValue(18));
                db_zalterex_penalties[i].CreateDate = Convert.ToDateTime(ls_dr.GetValue(19));
                db_zalterex_penalties[i].ModifyDate = Convert.ToDateTime(ls_dr.GetValue(20));
                db_zalterex_penalties[i].Active = Convert.ToInt32(ls_dr.GetValue(21));
                db_zalterex_penalties[i].locked = Convert.ToInt32(ls_dr.GetValue(22));
                db_zalterex_penalties[i].lockedby = Convert.ToString(ls_dr.GetValue(23));

                i++;

                // Worked example with the cap of 112 and 200 rows: rows 1 to 112 fill slots 0 to
                // 112? No: rows 1 to 112 fill slots 0 to 111, row 113 goes to slot 112, and rows
                // 114 to 200 each overwrite slot 112. The count stays 112.
                if (i > 112)
                    i = 112;
            }

            // With no rows this becomes 0. Slots from the new count upward keep whatever an
            // earlier load or init put there.
            db_zalterex_penalties_count = i;

            ls_dr.Close();
            ls_cmd.Dispose();
            ls_con.Close();
            ls_con.Dispose();
        }

        public void modify_compass_db_zalterex_penalties(int record)
        {
            int i = record;

            SqlConnection ls_con = new SqlConnection();
            ls_con.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand ls_cmd = new SqlCommand();
            ls_cmd.Connection = ls_con;

            ls_con.Open();
            ls_cmd.CommandType = System.Data.CommandType.StoredProcedure;
            ls_cmd.CommandText = "wsp_modify_compass_zalterex_penalties";
            ls_cmd.Parameters.Clear();
            // The slot's publish, create and modify dates are sent as they are. Those fields are
            // not reset by init_db_zalterex_penalties, so a slot reused after init still carries
            // the dates of its previous occupant.
            ls_cmd.Parameters.Add(new SqlParameter("@t0", db_zalterex_penalties[i].ID));
            ls_cmd.Parameters.Add(new SqlParameter("@t1", db_zalterex_penalties[i].Category));
            ls_cmd.Parameters.Add(new SqlParameter("@t2", db_zalterex_penalties[i].Filename));
            ls_cmd.Parameters.Add(new SqlParameter("@t3", db_zalterex_penalties[i].Keywords));
            ls_cmd.Parameters.Add(new SqlParameter("@t4", db_zalterex_penalties[i].LinkLine));
            ls_cmd.Parameters.Add(new SqlParameter("@t5", db_zalterex_penalties[i].Headline));
            ls_cmd.Parameters.Add(new SqlParameter("@t6", db_zalterex_penalties[i].Byline));
            ls_cmd.Parameters.Add(new SqlParameter("@t7", db_zalterex_penalties[i].Code));
            ls_cmd.Parameters.Add(new SqlParameter("@t8", db_zalterex_penalties[i].Name));
            ls_cmd.Parameters.Add(new SqlParameter("@t9", db_zalterex_penalties[i].Description));
            // The three penalty fields take @t10 to @t12, which shifts every later field one
            // parameter number above the event-day writer.
            ls_cmd.Parameters.Add(new SqlParameter("@t10", db_zalterex_penalties[i].PenaltyType));
            ls_cmd.Parameters.Add(new SqlParameter("@t11", db_zalterex_penalties[i].Duration));
            // Weight is a double, which SqlParameter maps to a float-typed SQL parameter.
            ls_cmd.Parameters.Add(new SqlParameter("@t12", db_zalterex_penalties[i].Weight));
            ls_cmd.Parameters.Add(new SqlParameter("@t13", db_zalterex_penalties[i].IsActive));
            ls_cmd.Parameters.Add(new SqlParameter("@t14", db_zalterex_penalties[i].Unused1));
            ls_cmd.Parameters.Add(new SqlParameter("@t15", db_zalterex_penalties[i].Unused2));
            ls_cmd.Parameters.Add(new SqlParameter("@t16", db_zalterex_penalties[i].Unused3));
            ls_cmd.Parameters.Add(new SqlParameter("@t17", db_zalterex_penalties[i].StartPublishDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t18", db_zalterex_penalties[i].EndPublishDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t19", db_zalterex_penalties[i].CreateDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t20", db_zalterex_penalties[i].ModifyDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t21", db_zalterex_penalties[i].Active));
            ls_cmd.Parameters.Add(new SqlParameter("@t22", db_zalterex_penalties[i].locked));
            ls_cmd.Parameters.Add(new SqlParameter("@t23", db_zalterex_penalties[i].lockedby));
            ls_cmd.CommandTimeout = 10000000;
            ls_cmd.ExecuteNonQuery();
            ls_cmd.Dispose();
            ls_con.Close();
            ls_con.Dispose();
        }

        /// <summary>
        /// Clears slot `record` of db_zalterex_eventperiods for a new period.
        /// PostPeriodScoringWindow starts at 0.
        /// </summary>
        public void init_db_zalterex_eventperiods(int record)
        {
            int i = record;

            db_zalterex_eventperiods[i].ID = 0;
            db_zalterex_eventperiods[i].Category = "";
            db_zalterex_eventperiods[i].Filename = "";
            db_zalterex_eventperiods[i].Keywords = "";
            db_zalterex_eventperiods[i].LinkLine = "";
            db_zalterex_eventperiods[i].Headline = "";
            db_zalterex_eventperiods[i].Byline = "";
            db_zalterex_eventperiods[i].Code = "";
            db_zalterex_eventperiods[i].Name = "";
            db_zalterex_eventperiods[i].Description = "";
            // PostPeriodScoringWindow is the only period-specific field cleared here. StartTime
            // and EndTime are not reset, nor are the publish, create and modify dates, so they
            // keep whatever the slot held before.
            db_zalterex_eventperiods[i].PostPeriodScoringWindow = 0;
            db_zalterex_eventperiods[i].IsActive = "";
            db_zalterex_eventperiods[i].Unused1 = "";
            db_zalterex_eventperiods[i].Unused2 = "";
            db_zalterex_eventperiods[i].Unused3 = 0;
            db_zalterex_eventperiods[i].Active = 0;
            db_zalterex_eventperiods[i].locked = 0;
            db_zalterex_eventperiods[i].lockedby = "";
        }


        /// <summary>
        /// Fills db_zalterex_eventperiods. StartTime and EndTime take columns 10 and 11, and
        /// PostPeriodScoringWindow takes column 12. The cap is 113, so the array needs at least 114
        /// slots.
        /// </summary>
        public void get_compass_db_zalterex_eventperiods(string mode, int parm1, int parm2, string parm3)
        {
            // i is the write slot and, after the loop, the count. The event-period clamp is 113.
            int i = 0;

            SqlConnection ls_con = new SqlConnection();
            ls_con.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand ls_cmd = new SqlCommand();
            ls_cmd.Connection = ls_con;

            ls_con.Open();
            ls_cmd.CommandType = System.Data.CommandType.StoredProcedure;
            ls_cmd.CommandText = "wsp_get_stories_zalterex_eventperiods";
            ls_cmd.Parameters.Clear();
            ls_cmd.Parameters.Add(new SqlParameter("@mode", mode));
            ls_cmd.Parameters.Add(new SqlParameter("@parm1", parm1));
            ls_cmd.Parameters.Add(new SqlParameter("@parm2", parm2));
            ls_cmd.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader ls_dr = ls_cmd.ExecuteReader();

            while (ls_dr.Read())
            {
                // Every integer and date field here goes through a Convert call that throws on
                // DBNull, while the string fields become "" on NULL. Only a row whose ints and
                // dates are all present loads completely.
                db_zalterex_eventperiods[i].ID = Convert.ToInt32(ls_dr.GetValue(0));
                db_zalterex_eventperiods[i].Category = Convert.ToString(ls_dr.GetValue(1));
                db_zalterex_eventperiods[i].Filename = Convert.ToString(ls_dr.GetValue(2));
                db_zalterex_eventperiods[i].Keywords = Convert.ToString(ls_dr.GetValue(3));
                db_zalterex_eventperiods[i].LinkLine = Convert.ToString(ls_dr.GetValue(4));
                db_zalterex_eventperiods[i].Headline = Convert.ToString(ls_dr.GetValue(5));
                db_zalterex_eventperiods[i].Byline = Convert.ToString(ls_dr.GetValue(6));
                db_zalterex_eventperiods[i].Code = Convert.ToString(ls_dr.GetValue(7));
                db_zalterex_eventperiods[i].Name = Convert.ToString(ls_dr.GetValue(8));
                db_zalterex_eventperiods[i].Description = Convert.ToString(ls_dr.GetValue(9));
                // StartTime and EndTime use columns 10 and 11, the same ordinals the event-day
                // loader uses for StartDateTime and EndDateTime.
                db_zalterex_eventperiods[i].StartTime = Convert.ToDateTime(ls_dr.GetValue(10));
                db_zalterex_eventperiods[i].EndTime = Convert.ToDateTime(ls_dr.GetValue(11));
                db_zalterex_eventperiods[i].PostPeriodScoringWindow = Convert.ToInt32(ls_dr.GetValue(12));
                db_zalterex_eventperiods[i].IsActive = Convert.ToString(ls_dr.GetValue(13));
                db_zalterex_eventperiods[i].Unused1 = Convert.ToString(ls_dr.GetValue(14));
                db_zalterex_eventperiods[i].Unused2 = Convert.ToString(ls_dr.GetValue(15));
                db_zalterex_eventperiods[i].Unused3 = Convert.ToInt32(ls_dr.GetValue(16));
                db_zalterex_eventperiods[i].StartPublishDate = Convert.ToDateTime(ls_dr.GetValue(17));
                db_zalterex_eventperiods[i].EndPublishDate = Convert.ToDateTime(ls_dr.GetValue(18));
                db_zalterex_eventperiods[i].CreateDate = Convert.ToDateTime(ls_dr.GetValue(19));
                db_zalterex_eventperiods[i].ModifyDate = Convert.ToDateTime(ls_dr.GetValue(20));
                db_zalterex_eventperiods[i].Active = Convert.ToInt32(ls_dr.GetValue(21));
                db_zalterex_eventperiods[i].locked = Convert.ToInt32(ls_dr.GetValue(22));
                db_zalterex_eventperiods[i].lockedby = Convert.ToString(ls_dr.GetValue(23));

                i++;

                // Worked example with the cap of 113: exactly 113 rows fill slots 0 to 112 and
                // leave i at 113, which is not above the cap. With 114 rows, row 114 goes to slot
                // 113, i becomes 114 and is clamped to 113, and the count is 113.
                if (i > 113)
                    i = 113;
            }

            // The count is written only after every row converts. A throw during the loop leaves
            // the previous count in place while earlier slots are already replaced.
            db_zalterex_eventperiods_count = i;

            ls_dr.Close();
            ls_cmd.Dispose();
            ls_con.Close();
            ls_con.Dispose();
        }

        public void modify_compass_db_zalterex_eventperiods(int record)
        {
            int i = record;

            SqlConnection ls_con = new SqlConnection();
            ls_con.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand ls_cmd = new SqlCommand();
            ls_cmd.Connection = ls_con;

            ls_con.Open();
            ls_cmd.CommandType = System.Data.CommandType.StoredProcedure;
            ls_cmd.CommandText = "wsp_modify_compass_zalterex_eventperiods";
            ls_cmd.Parameters.Clear();
            ls_cmd.Parameters.Add(new SqlParameter("@t0", db_zalterex_eventperiods[i].ID));
            ls_cmd.Parameters.Add(new SqlParameter("@t1", db_zalterex_eventperiods[i].Category));
            ls_cmd.Parameters.Add(new SqlParameter("@t2", db_zalterex_eventperiods[i].Filename));
            ls_cmd.Parameters.Add(new SqlParameter("@t3", db_zalterex_eventperiods[i].Keywords));
            ls_cmd.Parameters.Add(new SqlParameter("@t4", db_zalterex_eventperiods[i].LinkLine));
            ls_cmd.Parameters.Add(new SqlParameter("@t5", db_zalterex_eventperiods[i].Headline));
            ls_cmd.Parameters.Add(new SqlParameter("@t6", db_zalterex_eventperiods[i].Byline));
            ls_cmd.Parameters.Add(new SqlParameter("@t7", db_zalterex_eventperiods[i].Code));
            ls_cmd.Parameters.Add(new SqlParameter("@t8", db_zalterex_eventperiods[i].Name));
            ls_cmd.Parameters.Add(new SqlParameter("@t9", db_zalterex_eventperiods[i].Description));
            // StartTime and EndTime are sent as datetime-typed parameters inferred from DateTime,
            // so an unset default value fails with a range overflow.
            ls_cmd.Parameters.Add(new SqlParameter("@t10", db_zalterex_eventperiods[i].StartTime));
            ls_cmd.Parameters.Add(new SqlParameter("@t11", db_zalterex_eventperiods[i].EndTime));
            ls_cmd.Parameters.Add(new SqlParameter("@t12", db_zalterex_eventperiods[i].PostPeriodScoringWindow));
            ls_cmd.Parameters.Add(new SqlParameter("@t13", db_zalterex_eventperiods[i].IsActive));
            ls_cmd.Parameters.Add(new SqlParameter("@t14", db_zalterex_eventperiods[i].Unused1));
            ls_cmd.Parameters.Add(new SqlParameter("@t15", db_zalterex_eventperiods[i].Unused2));
            ls_cmd.Parameters.Add(new SqlParameter("@t16", db_zalterex_eventperiods[i].Unused3));
            ls_cmd.Parameters.Add(new SqlParameter("@t17", db_zalterex_eventperiods[i].StartPublishDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t18", db_zalterex_eventperiods[i].EndPublishDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t19", db_zalterex_eventperiods[i].CreateDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t20", db_zalterex_eventperiods[i].ModifyDate));
            ls_cmd.Parameters.Add(new SqlParameter("@t21", db_zalterex_eventperiods[i].Active));
            ls_cmd.Parameters.Add(new SqlParameter("@t22", db_zalterex_eventperiods[i].locked));
            ls_cmd.Parameters.Add(new SqlParameter("@t23", db_zalterex_eventperiods[i].lockedby));
            ls_cmd.CommandTimeout = 10000000;
            ls_cmd.ExecuteNonQuery();
            ls_cmd.Dispose();
            ls_con.Close();
            ls_con.Dispose();
        }

        /// <summary>
        /// Resets slot `record` of db_dravinia_zalterex_active_devices. All IDs become 0 and
        /// IsActive becomes "".
        /// </summary>
        public void init_db_dravinia_zalterex_active_devices(int record)
        {
            // record is used directly as the index into db_dravinia_zalterex_active_devices. Like
            // the other init methods, this works only in memory.
            int i = record;

            db_dravinia_zalterex_active_devices[i].id = 0;
            db_dravinia_zalterex_active_devices[i].DeviceID = 0;
            db_dravinia_zalterex_active_devices[i].AnglerID = 0;
            db_dravinia_zalterex_active_devices[i].EventID = 0;
            db_dravinia_zalterex_active_devices[i].EventRoundID = 0;
            db_dravinia_zalterex_active_devices[i].EventDayID = 0;
            db_dravinia_zalterex_active_devices[i].EventPeriodID = 0;
            db_dravinia_zalterex_active_devices[i].IsActive = "";
            // Both timestamps take DateTime.Now, the local clock at the moment init runs, not the
            // time the row is written. The loader replaces them with the stored database values.
            db_dravinia_zalterex_active_devices[i].LastUpdated = DateTime.Now;
            db_dravinia_zalterex_active_devices[i].DateCreated = DateTime.Now;
        }

        public void modify_db_dravinia_zalterex_active_devices(int record)
        {
            int i = record;

            SqlConnection ls_con = new SqlConnection();
            ls_con.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand ls_cmd = new SqlCommand();
            ls_cmd.Connection = ls_con;

            ls_con.Open();
            ls_cmd.CommandType = System.Data.CommandType.StoredProcedure;
            ls_cmd.CommandText = "wsp_modify_zalterex_active_devices";
            ls_cmd.Parameters.Clear();
            // id and the six other integer IDs go first, @t0 to @t6, then IsActive and the two
            // timestamps, matching columns 0 to 9 of the loader.
            ls_cmd.Parameters.Add(new SqlParameter("@t0", db_dravinia_zalterex_active_devices[i].id));
            ls_cmd.Parameters.Add(new SqlParameter("@t1", db_dravinia_zalterex_active_devices[i].DeviceID));
            ls_cmd.Parameters.Add(new SqlParameter("@t2", db_dravinia_zalterex_active_devices[i].AnglerID));
            ls_cmd.Parameters.Add(new SqlParameter("@t3", db_dravinia_zalterex_active_devices[i].EventID));
            ls_cmd.Parameters.Add(new SqlParameter("@t4", db_dravinia_zalterex_active_devices[i].EventRoundID));
            ls_cmd.Parameters.Add(new SqlParameter("@t5", db_dravinia_zalterex_active_devices[i].EventDayID));
            ls_cmd.Parameters.Add(new SqlParameter("@t6", db_dravinia_zalterex_active_devices[i].EventPeriodID));
            ls_cmd.Parameters.Add(new SqlParameter("@t7", db_dravinia_zalterex_active_devices[i].IsActive));
            ls_cmd.Parameters.Add(new SqlParameter("@t8", db_dravinia_zalterex_active_devices[i].LastUpdated));
            ls_cmd.Parameters.Add(new SqlParameter("@t9", db_dravinia_zalterex_active_devices[i].DateCreated));
            ls_cmd.CommandTimeout = 10000000;
            ls_cmd.ExecuteNonQuery();
            ls_cmd.Dispose();
            ls_con.Close();
            ls_con.Dispose();
        }

        /// <summary>
        /// Loads active devices into db_dravinia_zalterex_active_devices. The array must hold at
        /// least 4000 slots, because the cap is 3999.
        /// </summary>
        public void get_db_dravinia_zalterex_active_devices(string mode, int parm1, int parm2, string parm3)
        {
            // i is the write slot and final count, as in the other loaders. This array's clamp is
            // 3999.
            int i = 0;

            SqlConnection ls_con = new SqlConnection();
            ls_con.ConnectionString = ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand ls_cmd = new SqlCommand();
            ls_cmd.Connection = ls_con;

            ls_con.Open();
            ls_cmd.CommandType = System.Data.CommandType.StoredProcedure;
            ls_cmd.CommandText = "wsp_get_zalterex_active_devices";
            ls_cmd.Parameters.Clear();
            ls_cmd.Parameters.Add(new SqlParameter("@mode", mode));
            ls_cmd.Parameters.Add(new SqlParameter("@parm1", parm1));
            ls_cmd.Parameters.Add(new SqlParameter("@parm2", parm2));
            ls_cmd.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader ls_dr = ls_cmd.ExecuteReader();

            while (ls_dr.Read())
            {
                // All seven ID columns pass through Convert.ToInt32, so each must be non-null.
                // IsActive is the only text column and becomes "" on NULL.
                db_dravinia_zalterex_active_devices[i].id = Convert.ToInt32(ls_dr.GetValue(0));
                db_dravinia_zalterex_active_devices[i].DeviceID = Convert.ToInt32(ls_dr.GetValue(1));
                db_dravinia_zalterex_active_devices[i].AnglerID = Convert.ToInt32(ls_dr.GetValue(2));
                db_dravinia_zalterex_active_devices[i].EventID = Convert.ToInt32(ls_dr.GetValue(3));
                db_dravinia_zalterex_active_devices[i].EventRoundID = Convert.ToInt32(ls_dr.GetValue(4));
                db_dravinia_zalterex_active_devices[i].EventDayID = Convert.ToInt32(ls_dr.GetValue(5));
                db_dravinia_zalterex_active_devices[i].EventPeriodID = Convert.ToInt32(ls_dr.GetValue(6));
                db_dravinia_zalterex_active_devices[i].IsActive = Convert.ToString(ls_dr.GetValue(7));
                // LastUpdated and DateCreated come straight from the database, replacing any
                // DateTime.Now an earlier init set in this slot.
                db_dravinia_zalterex_active_devices[i].LastUpdated = Convert.ToDateTime(ls_dr.GetValue(8));
                db_dravinia_zalterex_active_devices[i].DateCreated = Convert.ToDateTime(ls_dr.GetValue(9));

                i++;

                // Worked example with 4005 rows: rows 1 to 3999 fill slots 0 to 3998 and row 4000
                // goes to slot 3999. Rows 4001 to 4005 each overwrite slot 3999, and the count
                // stays 3999.
                if (i > 3999)
                    i = 3999;
            }

            // Zero rows give a count of 0 and leave every slot untouched, so readers of the array
            // must stop at this count.
            db_dravinia_zalterex_active_devices_count = i;

            ls_dr.Close();
            ls_cmd.Dispose();
            ls_con.Close();
            ls_con.Dispose();
        }
    }
}
