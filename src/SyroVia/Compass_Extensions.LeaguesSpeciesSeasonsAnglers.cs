/*
 * Copies rows between stored procedures on the database named by the DBcon_fishing app setting and
 * fixed-size slot arrays kept on the partial Compass_Extensions class. Each get_ method opens its
 * own connection, runs a read procedure with a mode string and three parms, and copies every row's
 * columns by position into its array from slot 0, then stores how many slots it kept in the
 * matching _count field. Each modify_ method reads one slot back out of the array and sends all of
 * its fields to a write procedure as @t0, @t1 and so on, in the same order the read procedure
 * returns them. The init_ methods reset one slot's non-date fields to zero or empty. Nothing
 * passes between the methods except those arrays and counts, so a slot must already hold the
 * wanted values, loaded, reset or edited, before modify is called.
 */
using System;
using System.Data.SqlClient;

namespace SyroVia
{
    public partial class Compass_Extensions
    {
        /// <summary>
        /// Loads league rows into db_zalterex_leagues from slot 0 upward. The mode and parm values go to
        /// the procedure unchanged, so their meaning is set by the procedure.
        /// </summary>
        public void get_compass_db_zalterex_leagues(string mode, int parm1, int parm2, string parm3)

        {
            // Serves both as the next slot to fill and, after the loop, as the number saved in
            // db_zalterex_leagues_count; with no rows it stays 0.
            int local_record = 0;							
            SqlConnection  _Connection = new SqlConnection();
            // AppSettings.Get returns null when the key is absent, which leaves the connection
            // string empty, and Open below then throws instead of connecting.
            _Connection.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
										
            SqlCommand _Cmd = new SqlCommand();
            _Cmd.Connection = _Connection;
            // The connection is opened and closed within this one call, so no connection is held
            // on the class between calls.
            _Connection.Open();
            _Cmd.CommandType = System.Data.CommandType.StoredProcedure;
            _Cmd.CommandText = "wsp_get_stories_zalterex_leagues";	 					
            // The command is new, so Clear has nothing to remove; the four parameters below are
            // the procedure's whole input.
            _Cmd.Parameters.Clear();
            _Cmd.Parameters.Add(new SqlParameter ("@mode", mode));
            _Cmd.Parameters.Add(new SqlParameter("@parm1", parm1));
            _Cmd.Parameters.Add(new SqlParameter("@parm2", parm2));
            _Cmd.Parameters.Add(new SqlParameter("@parm3", parm3));
            // Columns are read by ordinal, not by name, so the procedure's result must keep
            // exactly this column order, 0 through 20; adding or moving a column shifts every
            // field after it.
            SqlDataReader _SQLreader = _Cmd.ExecuteReader();	
            while (_SQLreader.Read())					
            {						
                // Convert.ToString turns a DBNull column into an empty string, but Convert.ToInt32
                // and Convert.ToDateTime throw on DBNull, so every int and date column here must
                // be non-null. If one throws, the count below is never set and keeps its previous
                // value, while the slots already written hold the new rows.
                db_zalterex_leagues[local_record].ID = Convert.ToInt32(_SQLreader.GetValue(0));						
                db_zalterex_leagues[local_record].Category = Convert.ToString(_SQLreader.GetValue(1));						
                db_zalterex_leagues[local_record].Filename = Convert.ToString(_SQLreader.GetValue(2));						
                db_zalterex_leagues[local_record].Keywords = Convert.ToString(_SQLreader.GetValue(3));						
                db_zalterex_leagues[local_record].LinkLine = Convert.ToString(_SQLreader.GetValue(4));						
                db_zalterex_leagues[local_record].Headline = Convert.ToString(_SQLreader.GetValue(5));						
                db_zalterex_leagues[local_record].Byline = Convert.ToString(_SQLreader.GetValue(6));						
                db_zalterex_leagues[local_record].Code = Convert.ToString(_SQLreader.GetValue(7));						
                // Name sits at column 8 for leagues; the fishspecies read has no Name column, so
                // its later ordinals are one lower.
                db_zalterex_leagues[local_record].Name = Convert.ToString(_SQLreader.GetValue(8));						
                db_zalterex_leagues[local_record].Description = Convert.ToString(_SQLreader.GetValue(9));						
                db_zalterex_leagues[local_record].IsActive = Convert.ToString(_SQLreader.GetValue(10));						
                db_zalterex_leagues[local_record].Unused1 = Convert.ToString(_SQLreader.GetValue(11));						
                db_zalterex_leagues[local_record].Unused2 = Convert.ToString(_SQLreader.GetValue(12));						
                db_zalterex_leagues[local_record].Unused3 = Convert.ToInt32(_SQLreader.GetValue(13));						
                db_zalterex_leagues[local_record].StartPublishDate = Convert.ToDateTime(_SQLreader.GetValue(14));						
                db_zalterex_leagues[local_record].EndPublishDate = Convert.ToDateTime(_SQLreader.GetValue(15));						
                db_zalterex_leagues[local_record].CreateDate = Convert.ToDateTime(_SQLreader.GetValue(16));						
                db_zalterex_leagues[local_record].ModifyDate = Convert.ToDateTime(_SQLreader.GetValue(17));						
                db_zalterex_leagues[local_record].Active = Convert.ToInt32(_SQLreader.GetValue(18));						
                db_zalterex_leagues[local_record].locked = Convert.ToInt32(_SQLreader.GetValue(19));						
                db_zalterex_leagues[local_record].lockedby = Convert.ToString(_SQLreader.GetValue(20));
                // Increments first, then clamps, so the last usable slot is 109 and the array
                // needs at least 110 slots. With 112 rows, rows 1 to 109 fill slots 0 to 108; rows
                // 110, 111 and 112 each land in slot 109, the last one stays there, and the count
                // ends at 109.
                local_record = local_record + 1;						
                if (local_record > 109)						
                {							
                    local_record = 109;						
                }					
            }										
            // Only slots 0 to count minus 1 come from this call; slots past the count keep
            // whatever an earlier call or init left in them, so readers must stop at the count.
            db_zalterex_leagues_count = local_record;					
            // The reader is closed before the command and connection are released.
            _SQLreader.Close();					
            _Cmd.Dispose();					
            _Connection.Close();					
            _Connection.Dispose();    
        }		

        /// <summary>
        /// record is used directly as the array index with no range check, so it must name an
        /// existing slot; the method reads only that slot and sends all 21 of its fields.
        /// </summary>
        public void modify_compass_db_zalterex_leagues(int record)
        {   			
            int local_record = record;					
            SqlConnection _Connection = new SqlConnection();					
            _Connection.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");					
            SqlCommand _Cmd = new SqlCommand();					
            _Cmd.Connection = _Connection;	
            _Connection.Open();					
            _Cmd.CommandType = System.Data.CommandType.StoredProcedure;					
            _Cmd.CommandText = "wsp_modify_compass_zalterex_leagues";

            _Cmd.Parameters.Clear();
            // @t0 to @t20 follow the same order as result columns 0 to 20 of the read procedure,
            // so a slot filled by get_compass_db_zalterex_leagues is sent back field for field.
            _Cmd.Parameters.Add(new SqlParameter("@t0", db_zalterex_leagues[local_record].ID) );
            _Cmd.Parameters.Add(new SqlParameter("@t1", db_zalterex_leagues[local_record].Category) );
            _Cmd.Parameters.Add(new SqlParameter("@t2", db_zalterex_leagues[local_record].Filename) );
            _Cmd.Parameters.Add(new SqlParameter("@t3", db_zalterex_leagues[local_record].Keywords) );
            _Cmd.Parameters.Add(new SqlParameter("@t4", db_zalterex_leagues[local_record].LinkLine) );
            _Cmd.Parameters.Add(new SqlParameter("@t5", db_zalterex_leagues[local_record].Headline) );
            _Cmd.Parameters.Add(new SqlParameter("@t6", db_zalterex_leagues[local_record].Byline) );
            _Cmd.Parameters.Add(new SqlParameter("@t7", db_zalterex_leagues[local_record].Code) );
            _Cmd.Parameters.Add(new SqlParameter("@t8", db_zalterex_leagues[local_record].Name) );
            _Cmd.Parameters.Add(new SqlParameter("@t9", db_zalterex_leagues[local_record].Description) );
            _Cmd.Parameters.Add(new SqlParameter("@t10", db_zalterex_leagues[local_record].IsActive) );
            _Cmd.Parameters.Add(new SqlParameter("@t11", db_zalterex_leagues[local_record].Unused1) );
            _Cmd.Parameters.Add(new SqlParameter("@t12", db_zalterex_leagues[local_record].Unused2) );
            _Cmd.Parameters.Add(new SqlParameter("@t13", db_zalterex_leagues[local_record].Unused3) );
            // The four date fields are sent as they sit in the slot; nothing here sets ModifyDate
            // or any other date before the call.
            _Cmd.Parameters.Add(new SqlParameter("@t14", db_zalterex_leagues[local_record].StartPublishDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t15", db_zalterex_leagues[local_record].EndPublishDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t16", db_zalterex_leagues[local_record].CreateDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t17", db_zalterex_leagues[local_record].ModifyDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t18", db_zalterex_leagues[local_record].Active) );
            _Cmd.Parameters.Add(new SqlParameter("@t19", db_zalterex_leagues[local_record].locked) );
            _Cmd.Parameters.Add(new SqlParameter("@t20", db_zalterex_leagues[local_record].lockedby) );
            // CommandTimeout is in seconds, so 10000000 lets the call wait about 115.7 days
            // (10000000 / 86400) before timing out.
            _Cmd.CommandTimeout = 10000000;					
            // The rows-affected count that ExecuteNonQuery returns is dropped, so the caller gets
            // no sign whether the procedure changed any row.
            _Cmd.ExecuteNonQuery();					
            _Cmd.Dispose();					
            _Connection.Close();					
            _Connection.Dispose();   					

        } //end of modify_compass_db_zalterex_leagues

        /// <summary>
        /// Resets one slot's ID, text, flag and counter fields to 0 or an empty string, with no
        /// range check on record. The four date fields are left as they were, so a later modify of
        /// this slot sends whatever dates it held before.
        /// </summary>
        public void init_db_zalterex_fishspecies(int record)
        {   			
            int local_record = record;					
            db_zalterex_fishspecies[local_record].ID = 0;					
            db_zalterex_fishspecies[local_record].Category = "";					
            db_zalterex_fishspecies[local_record].Filename = "";					
            db_zalterex_fishspecies[local_record].Keywords = "";					
            db_zalterex_fishspecies[local_record].LinkLine = "";					
            db_zalterex_fishspecies[local_record].Headline = "";					
            db_zalterex_fishspecies[local_record].Byline = "";					
            db_zalterex_fishspecies[local_record].Code = "";					
            db_zalterex_fishspecies[local_record].Description = "";					
            db_zalterex_fishspecies[local_record].IsActive = "";					
            db_zalterex_fishspecies[local_record].Unused1 = "";					
            db_zalterex_fishspecies[local_record].Unused2 = "";					
            db_zalterex_fishspecies[local_record].Unused3 = 0;					
            db_zalterex_fishspecies[local_record].Active = 0;					
            db_zalterex_fishspecies[local_record].locked = 0;					
            db_zalterex_fishspecies[local_record].lockedby = "";

        } //end of init_db_zalterex_fishspecies

        /// <summary>
        /// Loads fishspecies rows into db_zalterex_fishspecies from slot 0 upward, passing mode and parm
        /// values to the procedure unchanged.
        /// </summary>
        public void get_compass_db_zalterex_fishspecies(string mode, int parm1, int parm2, string parm3)

        {
            // Same loading pattern as the leagues read: local_record is the next slot and ends as
            // the count.
            int local_record = 0;							
            SqlConnection  _Connection = new SqlConnection();
            // Read afresh on each call; a missing key fails at Open below.
            _Connection.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
										
            SqlCommand _Cmd = new SqlCommand();
            _Cmd.Connection = _Connection;
            _Connection.Open();
            _Cmd.CommandType = System.Data.CommandType.StoredProcedure;
            _Cmd.CommandText = "wsp_get_stories_zalterex_fishspecies";	 					
            _Cmd.Parameters.Clear();
            _Cmd.Parameters.Add(new SqlParameter ("@mode", mode));
            _Cmd.Parameters.Add(new SqlParameter("@parm1", parm1));
            _Cmd.Parameters.Add(new SqlParameter("@parm2", parm2));
            _Cmd.Parameters.Add(new SqlParameter("@parm3", parm3));
            // This result has 20 columns, 0 through 19. With no Name column, Description is at 8
            // and every later field is one ordinal lower than in the leagues read.
            SqlDataReader _SQLreader = _Cmd.ExecuteReader();	
            while (_SQLreader.Read())					
            {						
                // Int and date columns must be non-null, since their conversions throw on DBNull;
                // text columns turn DBNull into an empty string.
                db_zalterex_fishspecies[local_record].ID = Convert.ToInt32(_SQLreader.GetValue(0));						
                db_zalterex_fishspecies[local_record].Category = Convert.ToString(_SQLreader.GetValue(1));						
                db_zalterex_fishspecies[local_record].Filename = Convert.ToString(_SQLreader.GetValue(2));						
                db_zalterex_fishspecies[local_record].Keywords = Convert.ToString(_SQLreader.GetValue(3));						
                db_zalterex_fishspecies[local_record].LinkLine = Convert.ToString(_SQLreader.GetValue(4));						
                db_zalterex_fishspecies[local_record].Headline = Convert.ToString(_SQLreader.GetValue(5));						
                db_zalterex_fishspecies[local_record].Byline = Convert.ToString(_SQLreader.GetValue(6));						
                db_zalterex_fishspecies[local_record].Code = Convert.ToString(_SQLreader.GetValue(7));						
                db_zalterex_fishspecies[local_record].Description = Convert.ToString(_SQLreader.GetValue(8));						
                db_zalterex_fishspecies[local_record].IsActive = Convert.ToString(_SQLreader.GetValue(9));						
                db_zalterex_fishspecies[local_record].Unused1 = Convert.ToString(_SQLreader.GetValue(10));						
                db_zalterex_fishspecies[local_record].Unused2 = Convert.ToString(_SQLreader.GetValue(11));						
                db_zalterex_fishspecies[local_record].Unused3 = Convert.ToInt32(_SQLreader.GetValue(12));						
                db_zalterex_fishspecies[local_record].StartPublishDate = Convert.ToDateTime(_SQLreader.GetValue(13));						
                db_zalterex_fishspecies[local_record].EndPublishDate = Convert.ToDateTime(_SQLreader.GetValue(14));						
                db_zalterex_fishspecies[local_record].CreateDate = Convert.ToDateTime(_SQLreader.GetValue(15));						
                db_zalterex_fishspecies[local_record].ModifyDate = Convert.ToDateTime(_SQLreader.GetValue(16));						
                db_zalterex_fishspecies[local_record].Active = Convert.ToInt32(_SQLreader.GetValue(17));						
                db_zalterex_fishspecies[local_record].locked = Convert.ToInt32(_SQLreader.GetValue(18));						
                db_zalterex_fishspecies[local_record].lockedby = Convert.ToString(_SQLreader.GetValue(19));
                // Clamps at 104, so the array needs at least 105 slots. With 106 rows, rows 1 to
                // 104 fill slots 0 to 103; rows 105 and 106 both write slot 104, the second
                // overwriting the first, and the count ends at 104.
                local_record = local_record + 1;						
                if (local_record > 104)						
                {							
                    local_record = 104;						
                }					
            }										
            // Slots from the count upward are not cleared and may hold rows from an earlier call.
            db_zalterex_fishspecies_count = local_record;					
            _SQLreader.Close();					
            _Cmd.Dispose();					
            _Connection.Close();					
            _Connection.Dispose();    
        }		

        /// <summary>
        /// Sends the 20 fields of one fishspecies slot; record is not range-checked.
        /// </summary>
        public void modify_compass_db_zalterex_fishspecies(int record)
        {   			
            int local_record = record;					
            SqlConnection _Connection = new SqlConnection();					
            _Connection.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");					
            SqlCommand _Cmd = new SqlCommand();					
            _Cmd.Connection = _Connection;	
            _Connection.Open();					
            _Cmd.CommandType = System.Data.CommandType.StoredProcedure;					
            _Cmd.CommandText = "wsp_modify_compass_zalterex_fishspecies";

            _Cmd.Parameters.Clear();
            // @t0 to @t19 follow result columns 0 to 19 of the fishspecies read, with no Name
            // parameter, so the write procedure takes one parameter fewer than the leagues one.
            _Cmd.Parameters.Add(new SqlParameter("@t0", db_zalterex_fishspecies[local_record].ID) );
            _Cmd.Parameters.Add(new SqlParameter("@t1", db_zalterex_fishspecies[local_record].Category) );
            _Cmd.Parameters.Add(new SqlParameter("@t2", db_zalterex_fishspecies[local_record].Filename) );
            _Cmd.Parameters.Add(new SqlParameter("@t3", db_zalterex_fishspecies[local_record].Keywords) );
            _Cmd.Parameters.Add(new SqlParameter("@t4", db_zalterex_fishspecies[local_record].LinkLine) );
            _Cmd.Parameters.Add(new SqlParameter("@t5", db_zalterex_fishspecies[local_record].Headline) );
            _Cmd.Parameters.Add(new SqlParameter("@t6", db_zalterex_fishspecies[local_record].Byline) );
            _Cmd.Parameters.Add(new SqlParameter("@t7", db_zalterex_fishspecies[local_record].Code) );
            _Cmd.Parameters.Add(new SqlParameter("@t8", db_zalterex_fishspecies[local_record].Description) );
            _Cmd.Parameters.Add(new SqlParameter("@t9", db_zalterex_fishspecies[local_record].IsActive) );
            _Cmd.Parameters.Add(new SqlParameter("@t10", db_zalterex_fishspecies[local_record].Unused1) );
            _Cmd.Parameters.Add(new SqlParameter("@t11", db_zalterex_fishspecies[local_record].Unused2) );
            _Cmd.Parameters.Add(new SqlParameter("@t12", db_zalterex_fishspecies[local_record].Unused3) );
            // Date fields go out unchanged from the slot; init_db_zalterex_fishspecies does not
            // reset them.
            _Cmd.Parameters.Add(new SqlParameter("@t13", db_zalterex_fishspecies[local_record].StartPublishDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t14", db_zalterex_fishspecies[local_record].EndPublishDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t15", db_zalterex_fishspecies[local_record].CreateDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t16", db_zalterex_fishspecies[local_record].ModifyDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t17", db_zalterex_fishspecies[local_record].Active) );
            _Cmd.Parameters.Add(new SqlParameter("@t18", db_zalterex_fishspecies[local_record].locked) );
            _Cmd.Parameters.Add(new SqlParameter("@t19", db_zalterex_fishspecies[local_record].lockedby) );
            // Same timeout in seconds as the leagues write, roughly 115.7 days.
            _Cmd.CommandTimeout = 10000000;					
            // The rows-affected result is dropped here too.
            _Cmd.ExecuteNonQuery();					
            _Cmd.Dispose();					
            _Connection.Close();					
            _Connection.Dispose();   					

        } //end of modify_compass_db_zalterex_fishspecies

        /// <summary>
        /// Besides the common fields, this reset also zeroes LeagueID and ChampionAnglerID. It
        /// leaves StartDate and EndDate, as well as the four publish and audit dates, as they were.
        /// </summary>
        public void init_db_zalterex_seasons(int record)
        {   			
            int local_record = record;					
            db_zalterex_seasons[local_record].ID = 0;					
            db_zalterex_seasons[local_record].Category = "";					
            db_zalterex_seasons[local_record].Filename = "";					
            db_zalterex_seasons[local_record].Keywords = "";					
            db_zalterex_seasons[local_record].LinkLine = "";					
            db_zalterex_seasons[local_record].Headline = "";					
            db_zalterex_seasons[local_record].Byline = "";					
            db_zalterex_seasons[local_record].Code = "";					
            db_zalterex_seasons[local_record].Name = "";					
            db_zalterex_seasons[local_record].Description = "";					
            db_zalterex_seasons[local_record].LeagueID = 0;					
            db_zalterex_seasons[local_record].ChampionAnglerID = 0;					
            db_zalterex_seasons[local_record].IsActive = "";					
            db_zalterex_seasons[local_record].Unused1 = "";					
            db_zalterex_seasons[local_record].Unused2 = "";					
            db_zalterex_seasons[local_record].Unused3 = 0;					
            db_zalterex_seasons[local_record].Active = 0;					
            db_zalterex_seasons[local_record].locked = 0;					
            db_zalterex_seasons[local_record].lockedby = "";

        } //end of init_db_zalterex_seasons

        /// <summary>
        /// Loads seasons rows into db_zalterex_seasons from slot 0 upward, passing mode and parm values
        /// to the procedure unchanged.
        /// </summary>
        public void get_compass_db_zalterex_seasons(string mode, int parm1, int parm2, string parm3)

        {
            // local_record is the next slot and, after the loop, the value stored in
            // db_zalterex_seasons_count.
            int local_record = 0;							
            SqlConnection  _Connection = new SqlConnection();
            _Connection.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
										
            SqlCommand _Cmd = new SqlCommand();
            _Cmd.Connection = _Connection;
            _Connection.Open();
            _Cmd.CommandType = System.Data.CommandType.StoredProcedure;
            _Cmd.CommandText = "wsp_get_stories_zalterex_seasons";	 					
            _Cmd.Parameters.Clear();
            _Cmd.Parameters.Add(new SqlParameter ("@mode", mode));
            _Cmd.Parameters.Add(new SqlParameter("@parm1", parm1));
            _Cmd.Parameters.Add(new SqlParameter("@parm2", parm2));
            _Cmd.Parameters.Add(new SqlParameter("@parm3", parm3));
            // This result has 25 columns, 0 through 24. LeagueID is at 10, StartDate and EndDate
            // at 11 and 12, and ChampionAnglerID at 13, which pushes IsActive and every later
            // field four places past its leagues position.
            SqlDataReader _SQLreader = _Cmd.ExecuteReader();	
            while (_SQLreader.Read())					
            {						
                db_zalterex_seasons[local_record].ID = Convert.ToInt32(_SQLreader.GetValue(0));						
                db_zalterex_seasons[local_record].Category = Convert.ToString(_SQLreader.GetValue(1));						
                db_zalterex_seasons[local_record].Filename = Convert.ToString(_SQLreader.GetValue(2));						
                db_zalterex_seasons[local_record].Keywords = Convert.ToString(_SQLreader.GetValue(3));						
                db_zalterex_seasons[local_record].LinkLine = Convert.ToString(_SQLreader.GetValue(4));						
                db_zalterex_seasons[local_record].Headline = Convert.ToString(_SQLreader.GetValue(5));						
                db_zalterex_seasons[local_record].Byline = Convert.ToString(_SQLreader.GetValue(6));						
                db_zalterex_seasons[local_record].Code = Convert.ToString(_SQLreader.GetValue(7));						
                db_zalterex_seasons[local_record].Name = Convert.ToString(_SQLreader.GetValue(8));						
                db_zalterex_seasons[local_record].Description = Convert.ToString(_SQLreader.GetValue(9));						
                // LeagueID and ChampionAnglerID are int conversions, so a DBNull in either throws
                // and stops the load partway.
                db_zalterex_seasons[local_record].LeagueID = Convert.ToInt32(_SQLreader.GetValue(10));						
                // StartDate and EndDate must be non-null, because Convert.ToDateTime throws on
                // DBNull.
                db_zalterex_seasons[local_record].StartDate = Convert.ToDateTime(_SQLreader.GetValue(11));						
                db_zalterex_seasons[local_record].EndDate = Convert.ToDateTime(_SQLreader.GetValue(12));						
                db_zalterex_seasons[local_record].ChampionAnglerID = Convert.ToInt32(_SQLreader.GetValue(13));						
                db_zalterex_seasons[local_record].IsActive = Convert.ToString(_SQLreader.GetValue(14));						
                db_zalterex_seasons[local_record].Unused1 = Convert.ToString(_SQLreader.GetValue(15));						
                db_zalterex_seasons[local_record].Unused2 = Convert.ToString(_SQLreader.GetValue(16));						
                db_zalterex_seasons[local_record].Unused3 = Convert.ToInt32(_SQLreader.GetValue(17));						
                db_zalterex_seasons[local_record].StartPublishDate = Convert.ToDateTime(_SQLreader.GetValue(18));						
                db_zalterex_seasons[local_record].EndPublishDate = Convert.ToDateTime(_SQLreader.GetValue(19));						
                db_zalterex_seasons[local_record].CreateDate = Convert.ToDateTime(_SQLreader.GetValue(20));						
                db_zalterex_seasons[local_record].ModifyDate = Convert.ToDateTime(_SQLreader.GetValue(21));						
                db_zalterex_seasons[local_record].Active = Convert.ToInt32(_SQLreader.GetValue(22));						
                db_zalterex_seasons[local_record].locked = Convert.ToInt32(_SQLreader.GetValue(23));						
                db_zalterex_seasons[local_record].lockedby = Convert.ToString(_SQLreader.GetValue(24));
                // Clamps at 106, so the array needs at least 107 slots. With 108 rows, rows 1 to
                // 106 fill slots 0 to 105; rows 107 and 108 both land in slot 106, and the count
                // stays 106.
                local_record = local_record + 1;						
                if (local_record > 106)						
                {							
                    local_record = 106;						
                }					
            }										
            // Only slots below the count belong to this load; the rest keep earlier contents.
            db_zalterex_seasons_count = local_record;					
            _SQLreader.Close();					
            _Cmd.Dispose();					
            _Connection.Close();					
            _Connection.Dispose();    
        }		

        /// <summary>
        /// Sends all 25 fields of one seasons slot, with no range check on record.
        /// </summary>
        public void modify_compass_db_zalterex_seasons(int record)
        {   			
            int local_record = record;					
            SqlConnection _Connection = new SqlConnection();					
            _Connection.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");					
            SqlCommand _Cmd = new SqlCommand();					
            _Cmd.Connection = _Connection;	
            _Connection.Open();					
            _Cmd.CommandType = System.Data.CommandType.StoredProcedure;					
            _Cmd.CommandText = "wsp_modify_compass_zalterex_seasons";

            _Cmd.Parameters.Clear();
            // @t0 to @t24 follow result columns 0 to 24 of the seasons read, so the write
            // procedure's parameter order must keep the same layout, with LeagueID at @t10 and
            // ChampionAnglerID at @t13.
            _Cmd.Parameters.Add(new SqlParameter("@t0", db_zalterex_seasons[local_record].ID) );
            _Cmd.Parameters.Add(new SqlParameter("@t1", db_zalterex_seasons[local_record].Category) );
            _Cmd.Parameters.Add(new SqlParameter("@t2", db_zalterex_seasons[local_record].Filename) );
            _Cmd.Parameters.Add(new SqlParameter("@t3", db_zalterex_seasons[local_record].Keywords) );
            _Cmd.Parameters.Add(new SqlParameter("@t4", db_zalterex_seasons[local_record].LinkLine) );
            _Cmd.Parameters.Add(new SqlParameter("@t5", db_zalterex_seasons[local_record].Headline) );
            _Cmd.Parameters.Add(new SqlParameter("@t6", db_zalterex_seasons[local_record].Byline) );
            _Cmd.Parameters.Add(new SqlParameter("@t7", db_zalterex_seasons[local_record].Code) );
            _Cmd.Parameters.Add(new SqlParameter("@t8", db_zalterex_seasons[local_record].Name) );
            _Cmd.Parameters.Add(new SqlParameter("@t9", db_zalterex_seasons[local_record].Description) );
            _Cmd.Parameters.Add(new SqlParameter("@t10", db_zalterex_seasons[local_record].LeagueID) );
            // StartDate and EndDate are sent from the slot as they are; after
            // init_db_zalterex_seasons they still hold their values from before the reset.
            _Cmd.Parameters.Add(new SqlParameter("@t11", db_zalterex_seasons[local_record].StartDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t12", db_zalterex_seasons[local_record].EndDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t13", db_zalterex_seasons[local_record].ChampionAnglerID) );
            _Cmd.Parameters.Add(new SqlParameter("@t14", db_zalterex_seasons[local_record].IsActive) );
            _Cmd.Parameters.Add(new SqlParameter("@t15", db_zalterex_seasons[local_record].Unused1) );
            _Cmd.Parameters.Add(new SqlParameter("@t16", db_zalterex_seasons[local_record].Unused2) );
            _Cmd.Parameters.Add(new SqlParameter("@t17", db_zalterex_seasons[local_record].Unused3) );
            _Cmd.Parameters.Add(new SqlParameter("@t18", db_zalterex_seasons[local_record].StartPublishDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t19", db_zalterex_seasons[local_record].EndPublishDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t20", db_zalterex_seasons[local_record].CreateDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t21", db_zalterex_seasons[local_record].ModifyDate) );
            _Cmd.Parameters.Add(new SqlParameter("@t22", db_zalterex_seasons[local_record].Active) );
            _Cmd.Parameters.Add(new SqlParameter("@t23", db_zalterex_seasons[local_record].locked) );
            _Cmd.Parameters.Add(new SqlParameter("@t24", db_zalterex_seasons[local_record].lockedby) );
            // Timeout in seconds, about 115.7 days, as in the other write methods.
            _Cmd.CommandTimeout = 10000000;					
            // The rows-affected result is dropped.
            _Cmd.ExecuteNonQuery();					
            _Cmd.Dispose();					
            _Connection.Close();					
            _Connection.Dispose();   					

        } //end of modify_compass_db_zalterex_seasons

        /// <summary>
        /// Besides the common fields, this reset clears the name, number and hometown text and
        /// zeroes TournamentCount, Day2Cuts, Day3Cuts, Wins and WinningsAmount. The date fields are
        /// left untouched, and record is not range-checked.
        /// </summary>
        public void init_db_zalterex_anglers(int record)
        {   			
            int local_record = record;					
            db_zalterex_anglers[local_record].ID = 0;					
            db_zalterex_anglers[local_record].Category = "";					
            db_zalterex_anglers[local_record].Filename = "";					
            db_zalterex_anglers[local_record].Keywords = "";					
            db_zalterex_anglers[local_record].LinkLine = "";					
            db_zalterex_anglers[local_record].Headline = "";					
            db_zalterex_anglers[local_record].Byline = "";					
            db_zalterex_anglers[local_record].Code = "";					
            db_zalterex_anglers[local_record].FirstName = "";					
            db_zalterex_anglers[local_record].LastName = "";					
            db_zalterex_anglers[local_record].Number = "";					
            db_zalterex_anglers[local_record].Hometown = "";					
            db_zalterex_anglers[local_record].TournamentCount = 0;					
            db_zalterex_anglers[local_record].Day2Cuts = 0;					
            db_zalterex_anglers[local_record].Day3Cuts = 0;					
            db_zalterex_anglers[local_record].Wins = 0;					
            db_zalterex_anglers[local_record].WinningsAmount = 0;					
            db_zalterex_anglers[local_record].IsActive = "";					
            db_zalterex_anglers[local_record].Unused1 = "";					
            db_zalterex_anglers[local_record].Unused2 = "";					
            db_zalterex_anglers[local_record].Unused3 = 0;					
            db_zalterex_anglers[local_record].Active = 0;					
            db_zalterex_anglers[local_record].locked = 0;					
            db_zalterex_anglers[local_record].lockedby = "";					

        } //end of init_db_zalterex_anglers		

        /// <summary>
        /// Loads anglers rows into db_zalterex_anglers from slot 0 upward, passing mode and parm values
        /// to the procedure unchanged.
        /// </summary>
        public void get_compass_db_zalterex_anglers(string mode, int parm1, int parm2, string parm3)

        {
            // local_record is the next slot and ends as db_zalterex_anglers_count.
            int local_record = 0;							
            SqlConnection  _Connection = new SqlConnection();
            _Connection.ConnectionString = System.Configuration.ConfigurationManager.AppSettings.Get("DBcon_fishing");
										
            SqlCommand _Cmd = new SqlCommand();
            _Cmd.Connection = _Connection;
            _Connection.Open();
            _Cmd.CommandType = System.Data.CommandType.StoredProcedure;
            _Cmd.CommandText = "wsp_get_stories_zalterex_anglers";	 					
            _Cmd.Parameters.Clear();
            _Cmd.Parameters.Add(new SqlParameter ("@mode", mode));
            _Cmd.Parameters.Add(new SqlParameter("@parm1", parm1));
            _Cmd.Parameters.Add(new SqlParameter("@parm2", parm2));
            _Cmd.Parameters.Add(new SqlParameter("@parm3", parm3));
            // This result has 28 columns, 0 through 27, the widest of the four reads. FirstName,
            // LastName, Number and Hometown sit at 8 to 11, the counters at 12 to 15, and
            // WinningsAmount at 16.
            SqlDataReader _SQLreader = _Cmd.ExecuteReader();	
            while (_SQLreader.Read())					
            {						
                db_zalterex_anglers[local_record].ID = Convert.ToInt32(_SQLreader.GetValue(0));						
                db_zalterex_anglers[local_record].Category = Convert.ToString(_SQLreader.GetValue(1));						
                db_zalterex_anglers[local_record].Filename = Convert.ToString(_SQLreader.GetValue(2));						
                db_zalterex_anglers[local_record].Keywords = Convert.ToString(_SQLreader.GetValue(3));						
                db_zalterex_anglers[local_record].LinkLine = Convert.ToString(_SQLreader.GetValue(4));						
                db_zalterex_anglers[local_record].Headline = Convert.ToString(_SQLreader.GetValue(5));						
                db_zalterex_anglers[local_record].Byline = Convert.ToString(_SQLreader.GetValue(6));						
                db_zalterex_anglers[local_record].Code = Convert.ToString(_SQLreader.GetValue(7));						
                db_zalterex_anglers[local_record].FirstName = Convert.ToString(_SQLreader.GetValue(8));						
                db_zalterex_anglers[local_record].LastName = Convert.ToString(_SQLreader.GetValue(9));						
                db_zalterex_anglers[local_record].Number = Convert.ToString(_SQLreader.GetValue(10));						
                db_zalterex_anglers[local_record].Hometown = Convert.ToString(_SQLreader.GetValue(11));						
                // TournamentCount, Day2Cuts, Day3Cuts and Wins are int conversions that throw on
                // DBNull, so those columns must be non-null for the load to finish.
                db_zalterex_anglers[local_record].TournamentCount = Convert.ToInt32(_SQLreader.GetValue(12));						
                db_zalterex_anglers[local_record].Day2Cuts = Convert.ToInt32(_SQLreader.GetValue(13));						
                db_zalterex_anglers[local_record].Day3Cuts = Convert.ToInt32(_SQLreader.GetValue(14));						
                db_zalterex_anglers[local_record].Wins = Convert.ToInt32(_SQLreader.GetValue(15));						
                db_zalterex_anglers[local_record].WinningsAmount = Convert.ToDouble(_SQLreader.GetValue(16));						
                db_zalterex_anglers[local_record].IsActive = Convert.ToString(_SQLreader.GetValue(17));						
                db_zalterex_anglers[local_record].Unused1 = Convert.ToString(_SQLreader.GetValue(18));						
                db_zalterex_anglers[local_record].Unused2 = Convert.ToString(_SQLreader.GetValue(19));						
                db_zalterex_anglers[local_record].Unused3 = Convert.ToInt32(_SQLreader.GetValue(20));						
                db_zalterex_anglers[local_record].StartPublishDate = Convert.ToDateTime(_SQLreader.GetValue(21));						
                db_zalterex_anglers[local_record].EndPublishDate = Convert.ToDateTime(_SQLreader.GetValue(22));						
                db_zalterex_anglers[local_record].CreateDate = Convert.ToDateTime(_SQLreader.GetValue(23));						
                db_zalterex_anglers[local_record].ModifyDate = Convert.ToDateTime(_SQLreader.GetValue(24));						
                db_zalterex_anglers[local_record].Active = Convert.ToInt32(_SQLreader.GetValue(25));						
                db_zalterex_anglers[local_record].locked = Convert.ToInt32(_SQLreader.GetValue(26));						
                db_zalterex_anglers[local_record].lockedby = Convert.ToString(_SQLreader.GetValue(27));
                // Clamps at 107, so the array needs at least 108 slots. With 110 rows, rows 1 to
                // 107 fill slots 0 to 106; rows 108, 109 and 110 each overwrite slot 107, and the
                // count ends at 107.
                local_record = local_record + 1;						
                if (local_record > 107)						
                {							
                    local_record = 107;						
                }					
            }										
            // Slots at or above the count may still hold anglers from an earlier call, so loops
            // over this array should stop at the count.
            db_zalterex_anglers_count = local_record;					
            _SQLreader.Close();					
            _Cmd.Dispose();					
            _Connection.Close();					
            _Connection.Dispose();    
        }		
    }
}
