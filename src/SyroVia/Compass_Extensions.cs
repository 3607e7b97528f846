/*
 * Loads, blanks and saves in-memory copies of database rows for four record sets (bait, cover,
 * area and bait category), each kept in its own array field with a matching count field. For each
 * set, an init method blanks one element. A get method runs a reading stored procedure and copies
 * rows into the array from index 0, up to a fixed cap. A modify method sends every field of one
 * element to a writing stored procedure. The usual path is a get, then edits to an element, then a
 * modify with that element's index. Each method opens and closes its own connection, and a fifth
 * init method blanks one league element.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Configuration;
using System.Net.Http;

namespace SyroVia
{
    public partial class Compass_Extensions
    {
        /// <summary>
        /// Resets one bait element: every string field becomes an empty string and every integer
        /// field becomes 0. The four date fields are not touched, so they keep whatever an earlier
        /// get wrote there. The record argument is used directly as the index, so it must lie
        /// inside the array bounds.
        /// </summary>
        public void init_db_zalterex_bait(int record)
        {
            int p_rec = record;
            db_zalterex_bait[p_rec].ID = 0;
            db_zalterex_bait[p_rec].Category = "";
            db_zalterex_bait[p_rec].Filename = "";

            db_zalterex_bait[p_rec].Keywords = "";
            db_zalterex_bait[p_rec].LinkLine = "";
            db_zalterex_bait[p_rec].Headline = "";
            db_zalterex_bait[p_rec].Byline = "";
            db_zalterex_bait[p_rec].Code = "";
            db_zalterex_bait[p_rec].Description = "";
            db_zalterex_bait[p_rec].IsActive = "";
            db_zalterex_bait[p_rec].Unused1 = "";
            db_zalterex_bait[p_rec].Unused2 = "";
            db_zalterex_bait[p_rec].Unused3 = 0;

            db_zalterex_bait[p_rec].Active = 0;
            db_zalterex_bait[p_rec].locked = 0;
            db_zalterex_bait[p_rec].lockedby = "";

        }

        /// <summary>
        /// Fills db_zalterex_bait from index 0 with the rows returned by the stored procedure and
        /// sets db_zalterex_bait_count. The mode and parm values are passed through unchanged, and
        /// their meaning is decided by the procedure.
        /// </summary>
        public void get_compass_db_zalterex_bait(string mode, int parm1, int parm2, string parm3)
        {
            // rn is both the next index to write and, after the loop, the number of rows kept.
            // Because it starts at 0, a procedure that returns no rows sets the count to 0 and
            // leaves the array as it was.
            int rn = 0;

            SqlConnection conn_de = new SqlConnection();
            // The connection string comes from appSettings under DBcon_fishing, not from the
            // connectionStrings section. If the key is missing, Get returns null and Open throws
            // because the connection string was never initialised.
            conn_de.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd_de = new SqlCommand();
            cmd_de.Connection = conn_de;
            conn_de.Open();

            // This read runs under the default 30-second command timeout, unlike the modify
            // methods, which raise it.
            cmd_de.CommandType = CommandType.StoredProcedure;
            cmd_de.CommandText = "wsp_get_stories_zalterex_bait";
            cmd_de.Parameters.Clear();
            // SqlParameter infers nvarchar for the string values and int for the integers. A null
            // mode or parm3 becomes a parameter with no value, which SQL Server reports as not
            // supplied unless the procedure declares a default for it.
            cmd_de.Parameters.Add(new SqlParameter("@mode", mode));
            cmd_de.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd_de.Parameters.Add(new SqlParameter("@parm2", parm2));

            cmd_de.Parameters.Add(new SqlParameter("@parm3", parm3));

            // Only the first result set is read, because NextResult is never called.
            SqlDataReader dr = cmd_de.ExecuteReader();

            
            // Each row is copied by column ordinal, not by name, so the procedure's select list
            // must keep exactly this order of 20 columns. A reordered list puts values into the
            // wrong fields, and a shorter list throws when an ordinal runs past the end.
            while (dr.Read())
            {
                // Convert.ToString turns a database NULL into an empty string, but Convert.ToInt32
                // and Convert.ToDateTime throw InvalidCastException on it. Columns 0, 12 and 13
                // through 18 must therefore be non-NULL for a row to load.
                db_zalterex_bait[rn].ID = Convert.ToInt32(dr.GetValue(0));
                db_zalterex_bait[rn].Category = Convert.ToString(dr.GetValue(1));
                db_zalterex_bait[rn].Filename = Convert.ToString(dr.GetValue(2));

                db_zalterex_bait[rn].Keywords = Convert.ToString(dr.GetValue(3));
                db_zalterex_bait[rn].LinkLine = Convert.ToString(dr.GetValue(4));
                db_zalterex_bait[rn].Headline = Convert.ToString(dr.GetValue(5));
                db_zalterex_bait[rn].Byline = Convert.ToString(dr.GetValue(6));
                db_zalterex_bait[rn].Code = Convert.ToString(dr.GetValue(7));
                db_zalterex_bait[rn].Description = Convert.ToString(dr.GetValue(8));

                // IsActive is kept as text while Active at ordinal 17 is an integer. The two are
                // read and written independently, and nothing here keeps them in step.
                db_zalterex_bait[rn].IsActive = Convert.ToString(dr.GetValue(9));
                db_zalterex_bait[rn].Unused1 = Convert.ToString(dr.GetValue(10));
                db_zalterex_bait[rn].Unused2 = Convert.ToString(dr.GetValue(11));
                // Unlike Unused1 and Unused2, Unused3 is converted to an integer, so its column
                // must hold a number within Int32 range or Convert.ToInt32 throws
                // OverflowException.
                db_zalterex_bait[rn].Unused3 = Convert.ToInt32(dr.GetValue(12));

                db_zalterex_bait[rn].StartPublishDate = Convert.ToDateTime(dr.GetValue(13));
                db_zalterex_bait[rn].EndPublishDate = Convert.ToDateTime(dr.GetValue(14));
                db_zalterex_bait[rn].CreateDate = Convert.ToDateTime(dr.GetValue(15));
                db_zalterex_bait[rn].ModifyDate = Convert.ToDateTime(dr.GetValue(16));
                db_zalterex_bait[rn].Active = Convert.ToInt32(dr.GetValue(17));
                // locked and lockedby are loaded and saved like any other field, and no code here
                // checks or sets them before a save.
                db_zalterex_bait[rn].locked = Convert.ToInt32(dr.GetValue(18));
                db_zalterex_bait[rn].lockedby = Convert.ToString(dr.GetValue(19));

                rn += 1;
                // Once rn passes 101 it is pulled back, so the 102nd row lands at index 101 and
                // every later row overwrites that same slot. Trace: row 101 goes to index 100 and
                // leaves rn at 101. Row 102 goes to index 101, rn becomes 102 and is reset to 101.
                // Row 103 goes to index 101 again. The array needs at least 102 elements, the
                // count never exceeds 101, and the row held at index 101 lies outside that count.
                if (rn > 101) { rn = 101; }
            }

            // Only the count marks how many entries are fresh. Entries at or beyond it are left
            // over from earlier loads or inits and are not cleared, so readers must stop at the
            // count.
            db_zalterex_bait_count = rn;
            dr.Close();
            cmd_de.Dispose();
            conn_de.Close();
            conn_de.Dispose();
        }

        /// <summary>
        /// Writes one bait element back by passing all 20 of its fields to the modifying procedure.
        /// Nothing is returned and the array is not reloaded, so the element keeps the values that
        /// were sent even if the procedure stores something else.
        /// </summary>
        public void modify_compass_db_zalterex_bait(int record)
        {
            int p_rec = record;
            SqlConnection conn_de = new SqlConnection();
            conn_de.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd_de = new SqlCommand();

            cmd_de.Connection = conn_de;
            conn_de.Open();
            cmd_de.CommandType = CommandType.StoredProcedure;
            cmd_de.CommandText = "wsp_modify_compass_zalterex_bait";

            cmd_de.Parameters.Clear();

            // @t0 to @t19 follow the same order as column ordinals 0 to 19 in the read, so each
            // slot number maps to the same field in both directions. Adding a field means changing
            // the read, this list and both procedures together. String fields are empty rather
            // than null after a get or an init, which matters because a parameter with a null
            // value is sent as not supplied.
            cmd_de.Parameters.Add(new SqlParameter("@t0", db_zalterex_bait[p_rec].ID));
            cmd_de.Parameters.Add(new SqlParameter("@t1", db_zalterex_bait[p_rec].Category));
            cmd_de.Parameters.Add(new SqlParameter("@t2", db_zalterex_bait[p_rec].Filename));

            cmd_de.Parameters.Add(new SqlParameter("@t3", db_zalterex_bait[p_rec].Keywords));
            cmd_de.Parameters.Add(new SqlParameter("@t4", db_zalterex_bait[p_rec].LinkLine));
            cmd_de.Parameters.Add(new SqlParameter("@t5", db_zalterex_bait[p_rec].Headline));
            cmd_de.Parameters.Add(new SqlParameter("@t6", db_zalterex_bait[p_rec].Byline));

            cmd_de.Parameters.Add(new SqlParameter("@t7", db_zalterex_bait[p_rec].Code));
            cmd_de.Parameters.Add(new SqlParameter("@t8", db_zalterex_bait[p_rec].Description));
            
            cmd_de.Parameters.Add(new SqlParameter("@t9", db_zalterex_bait[p_rec].IsActive));
            cmd_de.Parameters.Add(new SqlParameter("@t10", db_zalterex_bait[p_rec].Unused1));
            cmd_de.Parameters.Add(new SqlParameter("@t11", db_zalterex_bait[p_rec].Unused2));
            cmd_de.Parameters.Add(new SqlParameter("@t12", db_zalterex_bait[p_rec].Unused3));


            // If the element was only blanked by init and never loaded, these dates still hold
            // whatever they had before the init, since init does not set them.
            cmd_de.Parameters.Add(new SqlParameter("@t13", db_zalterex_bait[p_rec].StartPublishDate));
            cmd_de.Parameters.Add(new SqlParameter("@t14", db_zalterex_bait[p_rec].EndPublishDate));
            cmd_de.Parameters.Add(new SqlParameter("@t15", db_zalterex_bait[p_rec].CreateDate));
            cmd_de.Parameters.Add(new SqlParameter("@t16", db_zalterex_bait[p_rec].ModifyDate));
            cmd_de.Parameters.Add(new SqlParameter("@t17", db_zalterex_bait[p_rec].Active));

            cmd_de.Parameters.Add(new SqlParameter("@t18", db_zalterex_bait[p_rec].locked));
            cmd_de.Parameters.Add(new SqlParameter("@t19", db_zalterex_bait[p_rec].lockedby));


            // CommandTimeout is measured in seconds, so 10000000 allows about 115 days before the
            // client gives up. The calling thread blocks for as long as the procedure runs.
            cmd_de.CommandTimeout = 10000000;
            // The affected-row count from ExecuteNonQuery is discarded, so a save that changes no
            // row completes without any sign of it.
            cmd_de.ExecuteNonQuery();
            cmd_de.Dispose();

            conn_de.Close();
            conn_de.Dispose();

        }

        /// <summary>
        /// Blanks one cover element the same way the bait init does: strings become empty, integers
        /// become 0, and dates are left as they were.
        /// </summary>
        public void init_db_zalterex_cover(int record)
        {
            int p_rec = record;
            db_zalterex_cover[p_rec].ID = 0;
            db_zalterex_cover[p_rec].Category = "";
            db_zalterex_cover[p_rec].Filename = "";
            db_zalterex_cover[p_rec].Keywords = "";
            db_zalterex_cover[p_rec].LinkLine = "";
            db_zalterex_cover[p_rec].Headline = "";
            db_zalterex_cover[p_rec].Byline = "";

            db_zalterex_cover[p_rec].Code = "";
            db_zalterex_cover[p_rec].Description = "";
            db_zalterex_cover[p_rec].IsActive = "";
            db_zalterex_cover[p_rec].Unused1 = "";
            db_zalterex_cover[p_rec].Unused2 = "";
            db_zalterex_cover[p_rec].Unused3 = 0;

            db_zalterex_cover[p_rec].Active = 0;
            db_zalterex_cover[p_rec].locked = 0;
            db_zalterex_cover[p_rec].lockedby = "";

        }

        /// <summary>
        /// Reads covers into db_zalterex_cover and sets db_zalterex_cover_count. It expects the
        /// same 20-column layout as the bait read.
        /// </summary>
        public void get_compass_db_zalterex_cover(string mode, int parm1, int parm2, string parm3)
        {
            // Follows the same flow as the bait read, against the cover procedure and the cover
            // array; only the cap differs.
            int rn = 0;

            SqlConnection conn_de = new SqlConnection();
            conn_de.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd_de = new SqlCommand();
            cmd_de.Connection = conn_de;
            conn_de.Open();

            cmd_de.CommandType = CommandType.StoredProcedure;
            cmd_de.CommandText = "wsp_get_stories_zalterex_cover";
            cmd_de.Parameters.Clear();
            cmd_de.Parameters.Add(new SqlParameter("@mode", mode));
            cmd_de.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd_de.Parameters.Add(new SqlParameter("@parm2", parm2));

            cmd_de.Parameters.Add(new SqlParameter("@parm3", parm3));

            SqlDataReader dr = cmd_de.ExecuteReader();

            
            // The count field is assigned only after this loop. If a NULL or an out-of-range value
            // throws part way through, the rows already copied stay in the array, but the count
            // keeps its value from the previous load.
            while (dr.Read())
            {
                db_zalterex_cover[rn].ID = Convert.ToInt32(dr.GetValue(0));
                db_zalterex_cover[rn].Category = Convert.ToString(dr.GetValue(1));
                db_zalterex_cover[rn].Filename = Convert.ToString(dr.GetValue(2));

                db_zalterex_cover[rn].Keywords = Convert.ToString(dr.GetValue(3));
                db_zalterex_cover[rn].LinkLine = Convert.ToString(dr.GetValue(4));
                db_zalterex_cover[rn].Headline = Convert.ToString(dr.GetValue(5));
                db_zalterex_cover[rn].Byline = Convert.ToString(dr.GetValue(6));
                db_zalterex_cover[rn].Code = Convert.ToString(dr.GetValue(7));
                db_zalterex_cover[rn].Description = Convert.ToString(dr.GetValue(8));

                db_zalterex_cover[rn].IsActive = Convert.ToString(dr.GetValue(9));
                db_zalterex_cover[rn].Unused1 = Convert.ToString(dr.GetValue(10));
                db_zalterex_cover[rn].Unused2 = Convert.ToString(dr.GetValue(11));
                db_zalterex_cover[rn].Unused3 = Convert.ToInt32(dr.GetValue(12));

                db_zalterex_cover[rn].StartPublishDate = Convert.ToDateTime(dr.GetValue(13));
                db_zalterex_cover[rn].EndPublishDate = Convert.ToDateTime(dr.GetValue(14));
                db_zalterex_cover[rn].CreateDate = Convert.ToDateTime(dr.GetValue(15));
                db_zalterex_cover[rn].ModifyDate = Convert.ToDateTime(dr.GetValue(16));
                db_zalterex_cover[rn].Active = Convert.ToInt32(dr.GetValue(17));
                db_zalterex_cover[rn].locked = Convert.ToInt32(dr.GetValue(18));
                db_zalterex_cover[rn].lockedby = Convert.ToString(dr.GetValue(19));

                rn += 1;
                // The same capping applies here with 103. Rows beyond the cap overwrite index 103,
                // so the cover array needs at least 104 elements, and db_zalterex_cover_count
                // never exceeds 103.
                if (rn > 103) { rn = 103; }
            }

            db_zalterex_cover_count = rn;
            dr.Close();
            cmd_de.Dispose();
            conn_de.Close();
            conn_de.Dispose();
        }

        public void modify_compass_db_zalterex_cover(int record)
        {
            int p_rec = record;
            SqlConnection conn_de = new SqlConnection();
            conn_de.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd_de = new SqlCommand();

            cmd_de.Connection = conn_de;
            conn_de.Open();
            cmd_de.CommandType = CommandType.StoredProcedure;
            cmd_de.CommandText = "wsp_modify_compass_zalterex_cover";

            cmd_de.Parameters.Clear();

            cmd_de.Parameters.Add(new SqlParameter("@t0", db_zalterex_cover[p_rec].ID));
            cmd_de.Parameters.Add(new SqlParameter("@t1", db_zalterex_cover[p_rec].Category));
            cmd_de.Parameters.Add(new SqlParameter("@t2", db_zalterex_cover[p_rec].Filename));

            cmd_de.Parameters.Add(new SqlParameter("@t3", db_zalterex_cover[p_rec].Keywords));
            cmd_de.Parameters.Add(new SqlParameter("@t4", db_zalterex_cover[p_rec].LinkLine));
            cmd_de.Parameters.Add(new SqlParameter("@t5", db_zalterex_cover[p_rec].Headline));
            cmd_de.Parameters.Add(new SqlParameter("@t6", db_zalterex_cover[p_rec].Byline));

            cmd_de.Parameters.Add(new SqlParameter("@t7", db_zalterex_cover[p_rec].Code));
            cmd_de.Parameters.Add(new SqlParameter("@t8", db_zalterex_cover[p_rec].Description));

            cmd_de.Parameters.Add(new SqlParameter("@t9", db_zalterex_cover[p_rec].IsActive));
            cmd_de.Parameters.Add(new SqlParameter("@t10", db_zalterex_cover[p_rec].Unused1));
            cmd_de.Parameters.Add(new SqlParameter("@t11", db_zalterex_cover[p_rec].Unused2));
            cmd_de.Parameters.Add(new SqlParameter("@t12", db_zalterex_cover[p_rec].Unused3));


            cmd_de.Parameters.Add(new SqlParameter("@t13", db_zalterex_cover[p_rec].StartPublishDate));
            cmd_de.Parameters.Add(new SqlParameter("@t14", db_zalterex_cover[p_rec].EndPublishDate));
            cmd_de.Parameters.Add(new SqlParameter("@t15", db_zalterex_cover[p_rec].CreateDate));
            cmd_de.Parameters.Add(new SqlParameter("@t16", db_zalterex_cover[p_rec].ModifyDate));
            cmd_de.Parameters.Add(new SqlParameter("@t17", db_zalterex_cover[p_rec].Active));

            cmd_de.Parameters.Add(new SqlParameter("@t18", db_zalterex_cover[p_rec].locked));
            cmd_de.Parameters.Add(new SqlParameter("@t19", db_zalterex_cover[p_rec].lockedby));


            // This uses the same seconds-based timeout as the bait save, so a slow procedure holds
            // the caller for just as long.
            cmd_de.CommandTimeout = 10000000;
            cmd_de.ExecuteNonQuery();
            cmd_de.Dispose();

            conn_de.Close();
            conn_de.Dispose();

        }

        /// <summary>
        /// Blanks one area element. Like the other init methods, it resets only strings and
        /// integers and leaves the four date fields untouched.
        /// </summary>
        public void init_db_zalterex_area(int record)
        {
            int p_rec = record;
            db_zalterex_area[p_rec].ID = 0;
            db_zalterex_area[p_rec].Category = "";
            db_zalterex_area[p_rec].Filename = "";
            db_zalterex_area[p_rec].Keywords = "";
            db_zalterex_area[p_rec].LinkLine = "";
            db_zalterex_area[p_rec].Headline = "";
            db_zalterex_area[p_rec].Byline = "";

            db_zalterex_area[p_rec].Code = "";
            db_zalterex_area[p_rec].Description = "";
            db_zalterex_area[p_rec].IsActive = "";
            db_zalterex_area[p_rec].Unused1 = "";
            db_zalterex_area[p_rec].Unused2 = "";
            db_zalterex_area[p_rec].Unused3 = 0;

            db_zalterex_area[p_rec].Active = 0;
            db_zalterex_area[p_rec].locked = 0;
            db_zalterex_area[p_rec].lockedby = "";

        }

        /// <summary>
        /// Reads areas into db_zalterex_area and sets db_zalterex_area_count, with the same column
        /// layout and ordinal reads as above.
        /// </summary>
        public void get_compass_db_zalterex_area(string mode, int parm1, int parm2, string parm3)
        {
            // Reads area rows with the same flow and column layout as the bait read; this set has
            // the lowest cap of the four.
            int rn = 0;

            SqlConnection conn_de = new SqlConnection();
            conn_de.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd_de = new SqlCommand();
            cmd_de.Connection = conn_de;
            conn_de.Open();

            cmd_de.CommandType = CommandType.StoredProcedure;
            cmd_de.CommandText = "wsp_get_stories_zalterex_area";
            cmd_de.Parameters.Clear();
            cmd_de.Parameters.Add(new SqlParameter("@mode", mode));
            cmd_de.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd_de.Parameters.Add(new SqlParameter("@parm2", parm2));

            cmd_de.Parameters.Add(new SqlParameter("@parm3", parm3));

            SqlDataReader dr = cmd_de.ExecuteReader();

            
            while (dr.Read())
            {
                db_zalterex_area[rn].ID = Convert.ToInt32(dr.GetValue(0));
                db_zalterex_area[rn].Category = Convert.ToString(dr.GetValue(1));
                db_zalterex_area[rn].Filename = Convert.ToString(dr.GetValue(2));

                db_zalterex_area[rn].Keywords = Convert.ToString(dr.GetValue(3));
                db_zalterex_area[rn].LinkLine = Convert.ToString(dr.GetValue(4));
                db_zalterex_area[rn].Headline = Convert.ToString(dr.GetValue(5));
                db_zalterex_area[rn].Byline = Convert.ToString(dr.GetValue(6));
                db_zalterex_area[rn].Code = Convert.ToString(dr.GetValue(7));
                db_zalterex_area[rn].Description = Convert.ToString(dr.GetValue(8));

                db_zalterex_area[rn].IsActive = Convert.ToString(dr.GetValue(9));
                db_zalterex_area[rn].Unused1 = Convert.ToString(dr.GetValue(10));
                db_zalterex_area[rn].Unused2 = Convert.ToString(dr.GetValue(11));
                db_zalterex_area[rn].Unused3 = Convert.ToInt32(dr.GetValue(12));

                db_zalterex_area[rn].StartPublishDate = Convert.ToDateTime(dr.GetValue(13));
                db_zalterex_area[rn].EndPublishDate = Convert.ToDateTime(dr.GetValue(14));
                db_zalterex_area[rn].CreateDate = Convert.ToDateTime(dr.GetValue(15));
                db_zalterex_area[rn].ModifyDate = Convert.ToDateTime(dr.GetValue(16));
                db_zalterex_area[rn].Active = Convert.ToInt32(dr.GetValue(17));
                db_zalterex_area[rn].locked = Convert.ToInt32(dr.GetValue(18));
                db_zalterex_area[rn].lockedby = Convert.ToString(dr.GetValue(19));

                rn += 1;
                // Cap trace: rows 1 to 100 fill indexes 0 to 99 and leave rn at 100. Row 101 goes
                // to index 100, rn becomes 101 and is reset to 100, so every later row rewrites
                // index 100. The area array needs at least 101 elements, and the count never
                // exceeds 100.
                if (rn > 100) { rn = 100; }
            }

            db_zalterex_area_count = rn;
            dr.Close();
            cmd_de.Dispose();
            conn_de.Close();
            conn_de.Dispose();
        }

        /// <summary>
        /// Saves one area element. Parameter types and sizes are inferred from each field's value
        /// rather than declared, so each string parameter's size follows the length of that string.
        /// </summary>
        public void modify_compass_db_zalterex_area(int record)
        {
            int p_rec = record;
            SqlConnection conn_de = new SqlConnection();
            conn_de.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd_de = new SqlCommand();

            cmd_de.Connection = conn_de;
            conn_de.Open();
            cmd_de.CommandType = CommandType.StoredProcedure;
            cmd_de.CommandText = "wsp_modify_compass_zalterex_area";

            cmd_de.Parameters.Clear();

            cmd_de.Parameters.Add(new SqlParameter("@t0", db_zalterex_area[p_rec].ID));
            cmd_de.Parameters.Add(new SqlParameter("@t1", db_zalterex_area[p_rec].Category));
            cmd_de.Parameters.Add(new SqlParameter("@t2", db_zalterex_area[p_rec].Filename));

            cmd_de.Parameters.Add(new SqlParameter("@t3", db_zalterex_area[p_rec].Keywords));
            cmd_de.Parameters.Add(new SqlParameter("@t4", db_zalterex_area[p_rec].LinkLine));
            cmd_de.Parameters.Add(new SqlParameter("@t5", db_zalterex_area[p_rec].Headline));
            cmd_de.Parameters.Add(new SqlParameter("@t6", db_zalterex_area[p_rec].Byline));

            cmd_de.Parameters.Add(new SqlParameter("@t7", db_zalterex_area[p_rec].Code));
            cmd_de.Parameters.Add(new SqlParameter("@t8", db_zalterex_area[p_rec].Description));

            cmd_de.Parameters.Add(new SqlParameter("@t9", db_zalterex_area[p_rec].IsActive));
            cmd_de.Parameters.Add(new SqlParameter("@t10", db_zalterex_area[p_rec].Unused1));
            cmd_de.Parameters.Add(new SqlParameter("@t11", db_zalterex_area[p_rec].Unused2));
            cmd_de.Parameters.Add(new SqlParameter("@t12", db_zalterex_area[p_rec].Unused3));


            cmd_de.Parameters.Add(new SqlParameter("@t13", db_zalterex_area[p_rec].StartPublishDate));
            cmd_de.Parameters.Add(new SqlParameter("@t14", db_zalterex_area[p_rec].EndPublishDate));
            cmd_de.Parameters.Add(new SqlParameter("@t15", db_zalterex_area[p_rec].CreateDate));
            cmd_de.Parameters.Add(new SqlParameter("@t16", db_zalterex_area[p_rec].ModifyDate));
            cmd_de.Parameters.Add(new SqlParameter("@t17", db_zalterex_area[p_rec].Active));

            cmd_de.Parameters.Add(new SqlParameter("@t18", db_zalterex_area[p_rec].locked));
            cmd_de.Parameters.Add(new SqlParameter("@t19", db_zalterex_area[p_rec].lockedby));


            // As in the other saves, the long timeout applies only to this write; the area read
            // keeps the default.
            cmd_de.CommandTimeout = 10000000;
            cmd_de.ExecuteNonQuery();
            cmd_de.Dispose();

            conn_de.Close();
            conn_de.Dispose();

        }

        /// <summary>
        /// Blanks one bait category element, using the same fields and the same empty and zero
        /// defaults as the bait init.
        /// </summary>
        public void init_db_zalterex_baitcategory(int record)
        {
            int p_rec = record;
            db_zalterex_baitcategory[p_rec].ID = 0;
            db_zalterex_baitcategory[p_rec].Category = "";
            db_zalterex_baitcategory[p_rec].Filename = "";
            db_zalterex_baitcategory[p_rec].Keywords = "";
            db_zalterex_baitcategory[p_rec].LinkLine = "";
            db_zalterex_baitcategory[p_rec].Headline = "";
            db_zalterex_baitcategory[p_rec].Byline = "";

            db_zalterex_baitcategory[p_rec].Code = "";
            db_zalterex_baitcategory[p_rec].Description = "";
            db_zalterex_baitcategory[p_rec].IsActive = "";
            db_zalterex_baitcategory[p_rec].Unused1 = "";
            db_zalterex_baitcategory[p_rec].Unused2 = "";
            db_zalterex_baitcategory[p_rec].Unused3 = 0;

            db_zalterex_baitcategory[p_rec].Active = 0;
            db_zalterex_baitcategory[p_rec].locked = 0;
            db_zalterex_baitcategory[p_rec].lockedby = "";

        }

        /// <summary>
        /// Reads bait categories into db_zalterex_baitcategory and sets its count.
        /// </summary>
        public void get_compass_db_zalterex_baitcategory(string mode, int parm1, int parm2, string parm3)
        {
            // Reads bait category rows through their own procedure and forwards mode and the three
            // parm values unchanged.
            int rn = 0;

            SqlConnection conn_de = new SqlConnection();
            conn_de.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd_de = new SqlCommand();
            cmd_de.Connection = conn_de;
            conn_de.Open();

            cmd_de.CommandType = CommandType.StoredProcedure;
            cmd_de.CommandText = "wsp_get_stories_zalterex_baitcategory";
            cmd_de.Parameters.Clear();
            cmd_de.Parameters.Add(new SqlParameter("@mode", mode));
            cmd_de.Parameters.Add(new SqlParameter("@parm1", parm1));
            cmd_de.Parameters.Add(new SqlParameter("@parm2", parm2));

            cmd_de.Parameters.Add(new SqlParameter("@parm3", parm3));

            SqlDataReader dr = cmd_de.ExecuteReader();

            
            while (dr.Read())
            {
                db_zalterex_baitcategory[rn].ID = Convert.ToInt32(dr.GetValue(0));
                db_zalterex_baitcategory[rn].Category = Convert.ToString(dr.GetValue(1));
                db_zalterex_baitcategory[rn].Filename = Convert.ToString(dr.GetValue(2));

                db_zalterex_baitcategory[rn].Keywords = Convert.ToString(dr.GetValue(3));
                db_zalterex_baitcategory[rn].LinkLine = Convert.ToString(dr.GetValue(4));
                db_zalterex_baitcategory[rn].Headline = Convert.ToString(dr.GetValue(5));
                db_zalterex_baitcategory[rn].Byline = Convert.ToString(dr.GetValue(6));
                db_zalterex_baitcategory[rn].Code = Convert.ToString(dr.GetValue(7));
                db_zalterex_baitcategory[rn].Description = Convert.ToString(dr.GetValue(8));

                db_zalterex_baitcategory[rn].IsActive = Convert.ToString(dr.GetValue(9));
                db_zalterex_baitcategory[rn].Unused1 = Convert.ToString(dr.GetValue(10));
                db_zalterex_baitcategory[rn].Unused2 = Convert.ToString(dr.GetValue(11));
                db_zalterex_baitcategory[rn].Unused3 = Convert.ToInt32(dr.GetValue(12));

                db_zalterex_baitcategory[rn].StartPublishDate = Convert.ToDateTime(dr.GetValue(13));
                db_zalterex_baitcategory[rn].EndPublishDate = Convert.ToDateTime(dr.GetValue(14));
                db_zalterex_baitcategory[rn].CreateDate = Convert.ToDateTime(dr.GetValue(15));
                db_zalterex_baitcategory[rn].ModifyDate = Convert.ToDateTime(dr.GetValue(16));
                db_zalterex_baitcategory[rn].Active = Convert.ToInt32(dr.GetValue(17));
                db_zalterex_baitcategory[rn].locked = Convert.ToInt32(dr.GetValue(18));
                db_zalterex_baitcategory[rn].lockedby = Convert.ToString(dr.GetValue(19));

                rn += 1;
                // Cap trace for 102: row 102 goes to index 101 and leaves rn at 102. Row 103 goes
                // to index 102, rn becomes 103 and is reset to 102, so every later row rewrites
                // index 102. The array needs at least 103 elements, and the count never exceeds
                // 102.
                if (rn > 102) { rn = 102; }
            }

            db_zalterex_baitcategory_count = rn;
            dr.Close();
            cmd_de.Dispose();
            conn_de.Close();
            conn_de.Dispose();
        }

        /// <summary>
        /// Saves one bait category element. The order of fields to parameters must stay aligned
        /// with the read's column order, or values land in the wrong columns of the procedure.
        /// </summary>
        public void modify_compass_db_zalterex_baitcategory(int record)
        {
            int p_rec = record;
            SqlConnection conn_de = new SqlConnection();
            conn_de.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
            SqlCommand cmd_de = new SqlCommand();

            cmd_de.Connection = conn_de;
            conn_de.Open();
            cmd_de.CommandType = CommandType.StoredProcedure;
            cmd_de.CommandText = "wsp_modify_compass_zalterex_baitcategory";

            cmd_de.Parameters.Clear();

            cmd_de.Parameters.Add(new SqlParameter("@t0", db_zalterex_baitcategory[p_rec].ID));
            cmd_de.Parameters.Add(new SqlParameter("@t1", db_zalterex_baitcategory[p_rec].Category));
            cmd_de.Parameters.Add(new SqlParameter("@t2", db_zalterex_baitcategory[p_rec].Filename));

            cmd_de.Parameters.Add(new SqlParameter("@t3", db_zalterex_baitcategory[p_rec].Keywords));
            cmd_de.Parameters.Add(new SqlParameter("@t4", db_zalterex_baitcategory[p_rec].LinkLine));
            cmd_de.Parameters.Add(new SqlParameter("@t5", db_zalterex_baitcategory[p_rec].Headline));
            cmd_de.Parameters.Add(new SqlParameter("@t6", db_zalterex_baitcategory[p_rec].Byline));

            cmd_de.Parameters.Add(new SqlParameter("@t7", db_zalterex_baitcategory[p_rec].Code));
            cmd_de.Parameters.Add(new SqlParameter("@t8", db_zalterex_baitcategory[p_rec].Description));

            cmd_de.Parameters.Add(new SqlParameter("@t9", db_zalterex_baitcategory[p_rec].IsActive));
            cmd_de.Parameters.Add(new SqlParameter("@t10", db_zalterex_baitcategory[p_rec].Unused1));
            cmd_de.Parameters.Add(new SqlParameter("@t11", db_zalterex_baitcategory[p_rec].Unused2));
            cmd_de.Parameters.Add(new SqlParameter("@t12", db_zalterex_baitcategory[p_rec].Unused3));


            cmd_de.Parameters.Add(new SqlParameter("@t13", db_zalterex_baitcategory[p_rec].StartPublishDate));
            cmd_de.Parameters.Add(new SqlParameter("@t14", db_zalterex_baitcategory[p_rec].EndPublishDate));
            cmd_de.Parameters.Add(new SqlParameter("@t15", db_zalterex_baitcategory[p_rec].CreateDate));
            cmd_de.Parameters.Add(new SqlParameter("@t16", db_zalterex_baitcategory[p_rec].ModifyDate));
            cmd_de.Parameters.Add(new SqlParameter("@t17", db_zalterex_baitcategory[p_rec].Active));

            cmd_de.Parameters.Add(new SqlParameter("@t18", db_zalterex_baitcategory[p_rec].locked));
            cmd_de.Parameters.Add(new SqlParameter("@t19", db_zalterex_baitcategory[p_rec].lockedby));


            // The timeout is set just before execution and applies only to this one command, which
            // is disposed right after.
            cmd_de.CommandTimeout = 10000000;
            cmd_de.ExecuteNonQuery();
            cmd_de.Dispose();

            conn_de.Close();
            conn_de.Dispose();

        }


        /// <summary>
        /// Blanks one league element. Only the fields listed are reset, so any field not named here
        /// keeps its previous value.
        /// </summary>
        public void init_db_zalterex_leagues(int record)
        {
            int p_rec = record;
            db_zalterex_leagues[p_rec].ID = 0;
            db_zalterex_leagues[p_rec].Category = "";
            db_zalterex_leagues[p_rec].Filename = "";

            db_zalterex_leagues[p_rec].Keywords = "";
            db_zalterex_leagues[p_rec].LinkLine = "";
            db_zalterex_leagues[p_rec].Headline = "";
            db_zalterex_leagues[p_rec].Byline = "";

            db_zalterex_leagues[p_rec].Code = "";
            // Name sits between Code and Description here, and none of the other init methods
            // reset a field with that name.
            db_zalterex_leagues[p_rec].Name = "";
            db_zalterex_leagues[p_rec].Description = "";
            db_zalterex_leagues[p_rec].IsActive = "";
            db_zalterex_leagues[p_rec].Unused1 = "";
            db_zalterex_leagues[p_rec].Unused2 = "";
            db_zalterex_leagues[p_rec].Unused3 = 0;

            db_zalterex_leagues[p_rec].Active = 0;
            db_zalterex_leagues[p_rec].locked = 0;
            db_zalterex_leagues[p_rec].lockedby = "";

        }
    }
}
