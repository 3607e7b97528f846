/*
 * Exposes script-callable web methods that edit imported TV schedule rows and move them from the
 * Schedule_temp staging table into Schedule for one website. Commit reads the website's staged
 * rows in date and start-time order. For each row it looks in Schedule for an entry with the same
 * date, start time and website, then updates that entry or inserts a new one. ClearTemp, which
 * empties the staging rows, is called from Commit only when no write affected zero rows. Every
 * method builds its own connections from the shared static connection string, and each method that
 * touches the database catches exceptions and reports them, if at all, through its return value.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Elsavel;
using Elsavel.Admin.Authentication;

namespace SyroVia.Admin
{
    /// <summary>
    /// Lets ASP.NET AJAX client script call these web methods and receive JSON-serialized results.
    /// </summary>
    [System.Web.Script.Services.ScriptService]
    public class ScheduleImportWebService : System.Web.Services.WebService
    {
        /// <summary>
        /// Read once, when the type is first used, from the appSettings key "ConnectionString";
        /// every method creates fresh connections from it rather than sharing one.
        /// </summary>
        private static string connString = ConfigurationManager.AppSettings["ConnectionString"];

        /// <summary>
        /// Echoes the given website ID after a fixed prefix without touching any data.
        /// </summary>
        [WebMethod]
        public string HelloWorld(string websitID)
        {
            return "Hello World : " + websitID;
        }

        /// <summary>
        /// Runs sp_Schedule_Type_Update with the record id and type code from myData. It returns
        /// "1" once the procedure runs without throwing, or the exception's message otherwise.
        /// </summary>
        [WebMethod]
        public string setType(Elsavel.epData myData)
        {
            string retData = "0";

            SqlConnection con = new SqlConnection(connString);
            try
            {
                SqlCommand dCom = new SqlCommand();
                dCom.Connection = con;
                dCom.CommandType = CommandType.StoredProcedure;
                dCom.CommandText = "sp_Schedule_Type_Update";
                dCom.Parameters.AddWithValue("@schedID", myData.id);
                dCom.Parameters.AddWithValue("@typeCD", myData.typeCD);
                // The command is fully built before the connection opens, so a failure during
                // setup leaves the connection closed and the finally block skips Close.
                con.Open();
                dCom.ExecuteNonQuery();
                retData = "1";
            }
            catch (System.Exception ex)
            {
                retData = ex.Message;
            }
            finally
            {
                // The state check avoids closing a connection that never opened, for example when
                // Open itself threw.
                if (con != null && con.State == ConnectionState.Open)
                {
                    con.Close();
                }
            }
            return retData;
        }

        /// <summary>
        /// Copies every staged row for the website into Schedule, one row at a time. It returns "1"
        /// after a run with no zero-row writes, the accumulated error log otherwise, or the
        /// exception message plus stack trace if anything throws.
        /// </summary>
        [WebMethod]
        public string Commit(string _websiteID)
        {
            string retData = "0";
            // errors counts staged rows whose write affected no rows; errorLog collects the SQL
            // text of each such write, separated by "::".
            int errors = 0;
            string errorLog = "";
            SqlDataReader srStory = null;
            SqlDataReader drSchedule = null;

            SqlConnection con = new SqlConnection(connString);
            try
            {
                // The left join keeps staged rows that match no Stories entry in category 306 for
                // this website. Only Schedule_temp columns are selected, so DISTINCT collapses any
                // duplicates the join produces when several stories match one show key. The
                // website ID goes through ToInt before being spliced into the text.
                string query = "SELECT DISTINCT sch_id, websiteID, sch_Channel, sch_Date, sch_DayOfWeek, sch_StartTime, sch_ShowTitle, sch_EpisodeTitle," +
                            "\r\n\t\t                    sch_Description, sch_IsFirstAiring, sch_SeasonNumber, sch_EpisodeNumber, sch_BroadcastYear, sch_Duration, sch_Timezone, sch_EndTime, sch_ShowKey, sch_ImportDate" +
                            "\r\n\t\t            FROM Schedule_temp" +
                            "\r\n\t\t\t            LEFT JOIN (SELECT ID, LinkLine FROM Stories WHERE Category=306 and intData2=" + _websiteID.ToInt() + ") shows ON sch_ShowKey=ID WHERE websiteID=" + _websiteID.ToInt() + " ORDER BY sch_Date, sch_StartTime";

                SqlCommand sCom = new SqlCommand();
                sCom.Connection = con;
                sCom.CommandType = CommandType.Text;
                sCom.CommandText = query;

                con.Open();
                // This reader keeps con busy for the whole loop, which is why each lookup and each
                // write below opens its own connection (cnn and newCon).
                srStory = sCom.ExecuteReader();

                while (srStory.Read())
                {
                    int schID = Convert.ToInt32(srStory["sch_ID"]);
                    string chan = srStory["sch_Channel"].ToString();
                    string sDate = srStory["sch_Date"].ToString();
                    // The day of week is recomputed from the date rather than read from
                    // sch_DayOfWeek. It uses the current culture's abbreviated name, upper-cased,
                    // so "Mon" becomes "MON".
                    string sDow = sDate.ToDate().ToString("ddd").ToUpperInvariant();
                    string sTime = srStory["sch_StartTime"].ToString();
                    string sTitle = srStory["sch_ShowTitle"].ToString();
                    string sEpi = srStory["sch_EpisodeTitle"].ToString();
                    string sDesc = srStory["sch_Description"].ToString();
                    string sIf = srStory["sch_IsFirstAiring"].ToString();
                    string sSeason = srStory["sch_SeasonNumber"].ToString();
                    string sEpiN = srStory["sch_EpisodeNumber"].ToString();
                    string sBY = srStory["sch_BroadcastYear"].ToString();
                    string sDur = srStory["sch_Duration"].ToString();
                    string sZone = srStory["sch_Timezone"].ToString();
                    string sEnd = srStory["sch_EndTime"].ToString();
                    // A missing show key is stored as 0 instead of NULL.
                    int sKey = srStory["sch_ShowKey"] != DBNull.Value ? Convert.ToInt32(srStory["sch_ShowKey"]) : 0;
                    string sImportDate = srStory["sch_ImportDate"].ToString();

                    SqlCommand cSched = new SqlCommand();
                    SqlConnection cnn = new SqlConnection(connString);
                    cSched.Connection = cnn;
                    cSched.CommandType = CommandType.Text;
                    // Rows are matched on date, start time and website, not on sch_ID, so a staged
                    // row takes over whatever Schedule entry already occupies that slot.
                    cSched.CommandText = "select * from Schedule where sch_date=@date and sch_starttime=@time and websiteID = @websiteID";
                    cSched.Parameters.AddWithValue("@date", sDate);
                    cSched.Parameters.AddWithValue("@time", sTime);
                    cSched.Parameters.AddWithValue("@websiteID", _websiteID.ToInt());
                    cnn.Open();
                    drSchedule = cSched.ExecuteReader();

                    string queryString = "";
                    string dateValue = sDate;
                    // Any matching row selects the UPDATE path; no match selects the INSERT path.
                    if (drSchedule.HasRows)
                    {
                        while (drSchedule.Read())
                        {
                            // The UPDATE leaves sch_ID, websiteID and sch_Channel of the existing
                            // row untouched. It changes every row matching the WHERE clause,
                            // however many times this loop runs.
                            queryString = "update Schedule set [sch_Date] = @date" +
                              "\r\n                              ,[sch_DayOfWeek] = @dow" +
                              "\r\n                              ,[sch_StartTime] = @time" +
                              "\r\n                              ,[sch_ShowTitle] = @title" +
                              "\r\n                              ,[sch_EpisodeTitle] = @episodeTitle" +
                              "\r\n                              ,[sch_Description] = @description" +
                              "\r\n                              ,[sch_IsFirstAiring] = @isFirstAiring" +
                              "\r\n                              ,[sch_SeasonNumber] = @seasonNumber" +
                              "\r\n                              ,[sch_EpisodeNumber] = @episodeNumber" +
                              "\r\n                              ,[sch_BroadcastYear] = @broadcastYear" +
                              "\r\n                              ,[sch_Duration] = @duration" +
                              "\r\n                              ,[sch_ShowKey] = @showKey" +
                              "\r\n                              ,[sch_Timezone] = @timezone" +
                              "\r\n                              ,[sch_EndTime] = @endTime" +
                              "\r\n                              ,[sch_ImportDate] = @importDate" +
                              "\r\n                              where sch_date=@date and sch_starttime=@time and websiteID = @websiteID";
                            // Only on the update path is @date rewritten as yyyy-MM-dd. That
                            // single parameter feeds both the SET and the WHERE, so the update
                            // matches rows by this formatted value, not by the raw string used in
                            // the lookup above.
                            dateValue = sDate.ToDate().ToString("yyyy-MM-dd");

                        }
                    }
                    else
                    {
                        // The insert carries the staged sch_ID over into Schedule and writes
                        // exactly one row built from the parameters.
                        queryString =
                          "INSERT INTO Schedule ([sch_ID]" +
                                    "\r\n                                    ,[websiteID],[sch_Channel],[sch_Date],[sch_DayOfWeek],[sch_StartTime],[sch_ShowTitle],[sch_EpisodeTitle],[sch_Description]" +
                                    "\r\n                                    ,[sch_IsFirstAiring],[sch_SeasonNumber],[sch_EpisodeNumber],[sch_BroadcastYear],[sch_Duration],[sch_ShowKey],[sch_Timezone]" +
                                    "\r\n                                    ,[sch_EndTime],[sch_ImportDate])" +
                                    "\r\n\t                        SELECT @schID, @websiteID, @channel, @date, @dow, @time, @title, @episodeTitle, @description" +
                                    ", @isFirstAiring, @seasonNumber, @episodeNumber, @broadcastYear, @duration, @showKey, @timezone, @endTime, @importDate";
                    }

                    // One parameter set serves both statements; @schID and @channel are sent on
                    // the update path too but are not referenced there.
                    SqlConnection newCon = new SqlConnection(connString);
                    SqlCommand nCom = new SqlCommand();
                    nCom.Connection = newCon;
                    nCom.CommandType = CommandType.Text;
                    nCom.CommandText = queryString;
                    nCom.Parameters.AddWithValue("@schID", schID);
                    nCom.Parameters.AddWithValue("@websiteID", _websiteID.ToInt());
                    nCom.Parameters.AddWithValue("@channel", chan);
                    nCom.Parameters.AddWithValue("@date", dateValue);
                    nCom.Parameters.AddWithValue("@dow", sDow);
                    nCom.Parameters.AddWithValue("@time", sTime);
                    nCom.Parameters.AddWithValue("@title", sTitle);
                    nCom.Parameters.AddWithValue("@episodeTitle", sEpi);
                    nCom.Parameters.AddWithValue("@description", sDesc);
                    nCom.Parameters.AddWithValue("@isFirstAiring", sIf);
                    nCom.Parameters.AddWithValue("@seasonNumber", sSeason);
                    nCom.Parameters.AddWithValue("@episodeNumber", sEpiN);
                    nCom.Parameters.AddWithValue("@broadcastYear", sBY);
                    nCom.Parameters.AddWithValue("@duration", sDur);
                    nCom.Parameters.AddWithValue("@showKey", sKey);
                    nCom.Parameters.AddWithValue("@timezone", sZone);
                    nCom.Parameters.AddWithValue("@endTime", sEnd);
                    // The import date is normalized to yyyy-MM-dd on both paths.
                    nCom.Parameters.AddWithValue("@importDate", sImportDate.ToDate().ToString("yyyy-MM-dd"));
                    newCon.Open();
                    // ExecuteNonQuery returns the number of rows affected. An insert gives 1; an
                    // update whose WHERE matches nothing gives 0, which is counted as an error
                    // without stopping the remaining rows.
                    int success = nCom.ExecuteNonQuery();

                    if (success == 0)
                    {
                        errors++;
                        errorLog += "action errored= " + queryString + "::";
                    }
                    if (newCon != null && newCon.State == ConnectionState.Open)
                        newCon.Close();

                    if (cnn != null && cnn.State == ConnectionState.Open)
                        cnn.Close();
                }
                // Staging rows are deleted only after a run with no zero-row writes, so any
                // counted error leaves all of them in Schedule_temp. ClearTemp's returned string
                // is not checked here.
                if (errors > 0)
                {
                    retData = errorLog;
                }
                else
                {
                    retData = "1";
                    ClearTemp(_websiteID);
                }
            }
            catch (System.Exception ex)
            {
                retData = ex.Message + ex.StackTrace;
            }
            finally
            {
                if (con != null && con.State == ConnectionState.Open)
                {
                    con.Close();
                }
            }
            return retData;
        }

        /// <summary>
        /// Runs sp_Schedule_Editor_Get for the date range and website and hands the first result
        /// table, when it has rows, to formatSchedule with false. It also parses the first cell of
        /// the second table. All results stay in locals and nothing is returned.
        /// </summary>
        [WebMethod]
        private void getCommitedData(string startDate, string endDate, string websiteID)
        {
            SqlConnection con = new SqlConnection(connString);
            ScheduleImporter si = new ScheduleImporter();

            try
            {
                DataSet ds = new DataSet();
                SqlCommand dCom = new SqlCommand("sp_Schedule_Editor_Get", con);
                SqlDataAdapter dAda = new SqlDataAdapter(dCom);
                dCom.CommandType = CommandType.StoredProcedure;
                dCom.Parameters.AddWithValue("@startDate", startDate);
                dCom.Parameters.AddWithValue("@endDate", endDate);
                dCom.Parameters.AddWithValue("@websiteID", websiteID);
                // Fill opens the closed connection itself and closes it again afterwards, so the
                // finally block normally finds it closed and only disposes it.
                dAda.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    si.formatSchedule(ds.Tables[0], false);
                }

                int check;
                // This needs a second result set with at least one row; otherwise the indexing
                // throws and the catch below absorbs it.
                Boolean test = int.TryParse(ds.Tables[1].Rows[0][0].ToString(), out check);
            }
            catch (System.Exception ex)
            {
                string exMessage = ex.Message;
            }
            finally
            {
                if (con != null && con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                con.Dispose();
            }
        }

        [WebMethod]
        public string ClearTemp(string websiteID)
        {
            string retData = "0";
            SqlConnection con = new SqlConnection(connString);
            try
            {
                SqlCommand dCom = new SqlCommand();
                dCom.Connection = con;
                dCom.CommandType = CommandType.Text;
                dCom.CommandText = "DELETE FROM Schedule_Temp where websiteID=" + websiteID.ToInt();
                con.Open();
                dCom.ExecuteNonQuery();
                retData = "1";
            }
            catch
            {
                retData = "error in clear temp code behind.";
            }
            finally
            {
                if (con != null && con.State == ConnectionState.Open)
                {
                    con.Close();
                }
            }
            return retData;
        }

        /// <summary>
        /// Runs sp_Schedule_Field_Update to set the column named by myData.col to myData.value for
        /// record sID. It returns the affected-row count as a string, or "0" when an exception is
        /// swallowed.
        /// </summary>
        [WebMethod]
        public string Save(Elsavel.EpisodeUpdateData myData)
        {
            SqlConnection con = new SqlConnection(connString);
            SqlCommand dCom = new SqlCommand();
            int success = 0;
            try
            {
                dCom.Connection = con;
                con.Open();
                dCom.CommandType = CommandType.StoredProcedure;
                dCom.CommandText = "sp_Schedule_Field_Update";
                dCom.Parameters.AddWithValue("@id", myData.sID);
                dCom.Parameters.AddWithValue("@col", myData.col);
                dCom.Parameters.AddWithValue("@value", myData.value);
                // The count comes from ExecuteNonQuery, which reports -1 if the procedure turns
                // row counts off with SET NOCOUNT ON.
                success = dCom.ExecuteNonQuery();

            }
            catch (System.Exception ex)
            {
                string exMessage = ex.Message;
            }
            finally
            {
                // Close and Dispose run unconditionally; closing a connection that never opened
                // does not throw.
                dCom.Dispose();
                con.Close();
                con.Dispose();
            }
            return success.ToString();
        }

        /// <summary>
        /// Returns an HTML fragment of matching show titles for the website. On error it returns
        /// only a div holding the exception message, because the table stays empty.
        /// </summary>
        [WebMethod]
        public string searchShows(Elsavel.searchData myData)
        {
            StringBuilder sb = new StringBuilder();
            SqlConnection con = new SqlConnection(connString);
            DataTable myTable = new DataTable();
            try
            {
                // Because the connection is opened explicitly, Fill leaves it open, so the finally
                // block must close it.
                con.Open();
                SqlDataAdapter myAdapter = new SqlDataAdapter("sp_Schedule_ShowTitle_Results_Get", con);
                myAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                myAdapter.SelectCommand.Parameters.AddWithValue("@input", myData.input);
                myAdapter.SelectCommand.Parameters.AddWithValue("@websiteID", myData.websiteID);
                myAdapter.Fill(myTable);
            }
            catch (System.Exception ex)
            {

                sb.AppendFormat("<div>{0}</div>", ex.Message);
            }
            finally
            {
                con.Close();
                con.Dispose();
            }

            if (myTable.Rows.Count > 0)
            {
                for (int i = 0; i < myTable.Rows.Count; i++)
                {
                    // Column 0 becomes the showID attribute and column 1 the HTML-encoded text; a
                    // row (12, "A & B") yields <div class='selector' showID='12'>A &amp; B</div>.
                    sb.AppendFormat("<div class='selector' showID='{0}'>{1}</div>",
                        myTable.Rows[i][0].ToString(), HttpUtility.HtmlEncode(myTable.Rows[i][1].ToString()));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Removes one row from Schedule_Temp by sch_ID, leaving Schedule unchanged. It returns "1"
        /// on success or "0" when an exception is swallowed.
        /// </summary>
        [WebMethod]
        public string DeleteEpisode(string episodeID)
        {
            string retData = "0";
            SqlConnection con = new SqlConnection(connString);
            try
            {
                SqlCommand dCom = new SqlCommand();
                dCom.Connection = con;
                dCom.CommandType = CommandType.Text;
                dCom.CommandText = "DELETE FROM Schedule_Temp where sch_ID=" + episodeID.ToInt();
                con.Open();
                dCom.ExecuteNonQuery();
                retData = "1";
            }
            catch
            {
            }
            finally
            {
                if (con != null && con.State == ConnectionState.Open)
                {
                    con.Close();
                }
            }
            return retData;
        }

        /// <summary>
        /// Loads one episode through sp_Schedule_Editor_Get_Episode, using the website ID fixed
        /// below rather than one supplied by the caller. It returns the first row's values, or an
        /// empty EpisodeEditUpdateData when nothing matches or an error occurs.
        /// </summary>
        [WebMethod]
        public Elsavel.EpisodeEditUpdateData EditEpisode(string episodeID)
        {
            string retData = "0";
            string websiteID = "1262";
            SqlConnection con = new SqlConnection(connString);
            EpisodeEditUpdateData myData = new EpisodeEditUpdateData();
            try
            {
                DataSet ds = new DataSet();
                SqlCommand dCom = new SqlCommand("sp_Schedule_Editor_Get_Episode", con);
                SqlDataAdapter dAda = new SqlDataAdapter(dCom);
                dCom.CommandType = CommandType.StoredProcedure;
                dCom.Parameters.AddWithValue("@episodeID", episodeID);
                dCom.Parameters.AddWithValue("@websiteID", websiteID);
                dAda.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    myData.sch_id = dr["sch_ID"].ToString();
                    myData.sch_channel = dr["sch_Channel"].ToString();
                    // The date is reformatted as MM/dd/yyyy for the editor.
                    myData.sch_date = dr["sch_Date"].ToDate().ToString("MM/dd/yyyy");
                    myData.sch_dow = dr["sch_DayOfWeek"].ToString();
                    myData.sch_starttime = dr["sch_StartTime"].ToString();
                    myData.sch_showtitle = dr["sch_ShowTitle"].ToString();
                    myData.sch_episodetitle = dr["sch_EpisodeTitle"].ToString();
                    myData.sch_description = dr["sch_Description"].ToString();
                    myData.sch_isfirstairing = dr["sch_IsFirstAiring"].ToString();
                    myData.sch_seasonnumber = dr["sch_SeasonNumber"].ToString();
                    myData.sch_episodenumber = dr["sch_EpisodeNumber"].ToString();
                    myData.sch_broadcastyear = dr["sch_BroadcastYear"].ToString();
                    myData.sch_duration = dr["sch_Duration"].ToString();
                    // The time zone is always reported as "EST", whatever sch_Timezone holds.
                    myData.sch_timezone = "EST";
                    myData.sch_importdate = dr["sch_ImportDate"].ToString();
                    // Returning from inside try still runs the finally block, so the connection is
                    // closed and disposed on this path as well.
                    return myData;
                }

            }
            catch (System.Exception ex)
            {
                string error = ex.Message;
            }
            finally
            {
                if (con != null && con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                con.Dispose();
            }
            return myData;
        }

    }
}
