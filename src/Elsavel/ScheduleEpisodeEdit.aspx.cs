/*
 * Edits one broadcast schedule episode, stored in Schedule or in Schedule_temp depending on the
 * isTemp query value. OnInit runs first on every request: it copies isTemp into a hidden field and
 * fills the show dropdown through getShowData, so the list exists before OnLoad and the submit
 * handler read it. On the first request, OnLoad loads the episode through a stored procedure,
 * fills the form and selects the saved show. submitEditEpisode_Click rebuilds the row from the
 * form, derives the weekday and end time and updates the episode. It then gives every row with the
 * same website and show title the chosen show key.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Elsavel
{
    /// <summary>
    /// schedID and webID carry the episode and website ids from the first request to the submit
    /// postback, and the isTemp hidden field carries the table choice.
    /// </summary>
    public class ScheduleEpisodeEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Headline of the website story, set in OnLoad when a websiteID other than "0" is given.
        /// </summary>
        public string _websiteName;
        public string sch_id;
        /// <summary>
        /// Read from the ConnectionString app setting when the type is first used, then shared by
        /// every request.
        /// </summary>
        private static string connString = ConfigurationManager.AppSettings["ConnectionString"];

        protected HtmlForm ScheduleImporter;
        protected Literal Message;
        protected Literal ErrorMessage;
        protected HtmlInputHidden isTemp;
        protected Panel closePanel;
        protected HtmlInputSubmit closeWindow;
        protected Panel fields;
        protected TextBox sch_channel;
        protected TextBox sch_date;
        protected TextBox sch_starttime;
        protected TextBox sch_duration;
        protected TextBox sch_showtitle;
        protected TextBox sch_episodetitle;
        protected HtmlTextArea sch_description;
        protected TextBox sch_seasonnumber;
        protected TextBox sch_episodenumber;
        protected TextBox sch_broadcastyear;
        protected HtmlInputCheckBox sch_isnew;
        protected HtmlSelect sch_showselect;
        protected Button submitEditEpisode;
        protected Button CancelButton;
        protected HtmlInputText schedID;
        protected HtmlInputText webID;

        /// <summary>
        /// Reads all query values up front but fills the form only on a non-postback request, so
        /// edits posted by the submit button are not overwritten by stored values.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            var action = Convert.ToString(Request.QueryString["action"]);
            var episodeID = Convert.ToString(Request.QueryString["episodeID"]);
            var isTemp = Convert.ToString(Request.QueryString["isTemp"]);
            var websiteID = Convert.ToString(Request.QueryString["websiteID"]);
            var success = "";
            if (!this.IsPostBack)
            {
                // Only non-null ids other than "0" look up the website name and set webID. The
                // submit handler later sends webID as @websiteID.
                if (websiteID != null && websiteID != "0")
                {
                    _websiteName = getWebsiteName(websiteID);
                    webID.Value = websiteID;
                }

                if (action != null && action.ToLowerInvariant() == "editepisode")
                {
                    // Only the literal "0" is refused here. A missing websiteID is null, passes
                    // this test and still loads the episode.
                    if (websiteID != "0")
                    {
                        using (SqlConnection conn = new SqlConnection(connString))
                        {
                            try
                            {
                                DataSet dtSet = new DataSet();
                                // The procedure receives episodeID and isTemp as text. The first
                                // row of its first result table supplies the form values, and no
                                // row leaves success empty. SqlDataAdapter.Fill opens and closes
                                // the connection itself, which is why conn.Open is not called
                                // here.
                                SqlCommand cmd = new SqlCommand("sp_Schedule_Editor_Get_Episode", conn);
                                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Parameters.AddWithValue("@episodeID", episodeID);
                                cmd.Parameters.AddWithValue("@isTemp", isTemp);
                                sda.Fill(dtSet);
                                if (dtSet.Tables[0].Rows.Count > 0)
                                {
                                    DataRow row = dtSet.Tables[0].Rows[0];
                                    schedID.Value = episodeID;
                                    this.sch_id = episodeID.ToString();
                                    this.sch_channel.Text = row["sch_Channel"].ToString();
                                    // The date is shown as month/day/year. The submit handler
                                    // parses this text back with ToDate and stores it as
                                    // year-month-day.
                                    this.sch_date.Text = row["sch_Date"].ToDate().ToString("MM/dd/yyyy");
                                    this.sch_starttime.Text = row["sch_StartTime"].ToString();
                                    this.sch_showtitle.Text = row["sch_ShowTitle"].ToString();
                                    this.sch_episodetitle.Text = row["sch_EpisodeTitle"].ToString();
                                    this.sch_description.Value = row["sch_Description"].ToString();
                                    // Only the exact value "Premiere" checks the box. On submit,
                                    // "Premiere" or "Repeat" is written back, so any other stored
                                    // value becomes "Repeat" after a save.
                                    this.sch_isnew.Checked = row["sch_IsFirstAiring"].ToString() == "Premiere" ? true : false;
                                    this.sch_seasonnumber.Text = row["sch_SeasonNumber"].ToString();
                                    this.sch_episodenumber.Text = row["sch_EpisodeNumber"].ToString();
                                    this.sch_broadcastyear.Text = row["sch_BroadcastYear"].ToString();
                                    this.sch_duration.Text = row["sch_Duration"].ToString();             

                                    // Depends on the show list that OnInit already filled.
                                    // FindByValue returns null when the key is not among the
                                    // loaded shows, and the resulting NullReferenceException lands
                                    // in the catch below. The error message then appears even
                                    // though the fields above were filled.
                                    if (row["sch_showkey"].ToStringOrNull() != null && row["sch_showkey"].ToInt() > 0)
                                        this.sch_showselect.Items.FindByValue(row["sch_showkey"].ToString()).Selected = true;

                                    success = "1";
                                }
                            }
                            catch (Exception err)
                            {
                                success = err.Message;
                            }
                            finally
                            {
                                if (conn != null && conn.State == ConnectionState.Open)
                                    conn.Close();
                                conn.Dispose();
                            }
                        }
                    }
                    else
                    {
                        ErrorMessage.Text = "You must select a website.";
                    }

                    // Any outcome other than a found row shows this generic text. In the websiteID
                    // "0" case it replaces "You must select a website."
                    if (success == "1")
                    {
                    }
                    else
                    {
                        ErrorMessage.Text = "Could not get episode.";
                    }
                }
            }
        }

        /// <summary>
        /// Runs before OnLoad and before posted values are applied, on every request including
        /// postbacks. This way the dropdown items exist when the posted selection is restored and
        /// when FindByValue runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            var websiteID = System.Convert.ToString(Request.QueryString["websiteID"]);
            var isTempValue = System.Convert.ToString(Request.QueryString["isTemp"]);
            // A missing isTemp becomes an empty string. The submit handler then uses Schedule,
            // since only "1" selects Schedule_temp.
            this.isTemp.Value = isTempValue ?? "";
            this.getShowData(websiteID);
        }

        /// <summary>
        /// Returns the headline of the stories row with the given id, or an empty string when none
        /// matches; if several rows match, the last one read wins. On an exception, the returned
        /// name is the error message plus the stack trace.
        /// </summary>
        public string getWebsiteName(string websiteID)
        {
            string result = "";
            string success = "0";
            int returnCount = 0;
            string error = "";
            SqlDataReader dr = null;
            SqlDataReader boxidDR = null;

            using (SqlConnection conn = new SqlConnection(connString))
            {
                try
                {
                    string commandString = "SELECT id, headline from stories where id=@id";
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = commandString;
                    cmd.Parameters.AddWithValue("@id", websiteID);

                    conn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        result = dr["headline"].ToString();
                    }

                    if (returnCount > 0)
                    {
                        success = error;
                    }
                    else
                    {
                        success = "1";
                    }
                }
                catch (Exception err)
                {
                    result = err.Message + err.StackTrace;
                }
                finally
                {
                    if (conn != null && conn.State == ConnectionState.Open)
                        conn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Appends the shows that get_shows_with_website returns for this website to
        /// sch_showselect. They follow a "--Select Show--" entry whose value "0" the submit handler
        /// reads as no show.
        /// </summary>
        private void getShowData(string websiteID)
        {            
            using (SqlConnection conn = new SqlConnection(connString))
            {
                try
                {
                    DataSet dtSet = new DataSet();
                    SqlCommand cmd = new SqlCommand("get_shows_with_website", conn);
                    SqlDataAdapter sda = new SqlDataAdapter(cmd);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@website", websiteID);
                    cmd.Parameters.AddWithValue("@filterGenre", "");
                    cmd.Parameters.AddWithValue("@filterLetter", "");
                    cmd.Parameters.AddWithValue("@page", 1);
                    cmd.Parameters.AddWithValue("@take", 500);
                    sda.Fill(dtSet);

                    //FILL THE SHOW title data here
                    if (dtSet.Tables[0].Rows.Count > 0)
                    {
                        // Skips the append when the list already holds exactly the placeholder
                        // plus one item per row, so the same shows are not added twice. Any other
                        // count, such as an empty list, triggers a full append.
                        if (sch_showselect.Items.Count != (dtSet.Tables[0].Rows.Count + 1))
                        {
                            // The array holds rows + 1 items so that slot 0 can take the
                            // placeholder. For example, 3 shows give 4 items, with ct running from
                            // 1 to 3 for the shows.
                            ListItem[] newShowItems = new ListItem[dtSet.Tables[0].Rows.Count + 1];
                            var ct = 0;
                            string showTitle = "";
                            string showKey = "0";
                            newShowItems[ct] = new ListItem("--Select Show--", "0");
                            foreach (DataRow row in dtSet.Tables[0].Rows)
                            {
                                ct = ct + 1;
                                // StringData14 supplies the display title and the row id supplies
                                // the value, which becomes the show key saved on submit.
                                showTitle = row["StringData14"].ToString();
                                showKey = row["id"].ToString();
                                newShowItems[ct] = new ListItem(showTitle, showKey);
                            }

                            sch_showselect.Items.AddRange(newShowItems);
                        }
                    }
                }
                catch (Exception err)
                {
                    // The error is discarded: the dropdown keeps whatever items it had, and no
                    // message is shown.
                    string err1 = err.Message;
                }
                finally
                {
                    if (conn != null && conn.State == ConnectionState.Open)
                        conn.Close();
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds EpisodeEditUpdateData from the form, then runs two UPDATEs on one connection.
        /// Exceptions, including unparseable date, time or duration text, end in the catch, which
        /// shows the message and stack trace.
        /// </summary>
        protected void submitEditEpisode_Click(object sender, EventArgs e)
        {            
            using (SqlConnection conn = new SqlConnection(connString))
            {
                try
                {
                    EpisodeEditUpdateData schedData = new EpisodeEditUpdateData();

                    // An empty schedID means the first request never loaded an episode, so nothing
                    // is updated.
                    if (schedID.Value.ToString() != "")
                    {
                        schedData.websiteID = webID.Value;
                        schedData.sch_id = schedID.Value.ToString();
                        schedData.sch_channel = sch_channel.Text.ToString();
                        // The stored date and the upper-case weekday abbreviation come from the
                        // same parsed text. "ddd" follows the current culture, giving "MON" under
                        // English.
                        schedData.sch_date = sch_date.Text.ToDate().ToString("yyyy-MM-dd");
                        schedData.sch_dow = sch_date.Text.ToDate().ToString("ddd").ToUpperInvariant();
                        schedData.sch_starttime = sch_starttime.Text.ToString();
                        schedData.sch_showtitle = sch_showtitle.Text.ToString();
                        schedData.sch_episodetitle = sch_episodetitle.Text.ToString();
                        schedData.sch_description = sch_description.Value.ToString();
                        schedData.sch_isfirstairing = this.sch_isnew.Checked ? "Premiere" : "Repeat";
                        schedData.sch_seasonnumber = sch_seasonnumber.Text.ToString();
                        schedData.sch_episodenumber = sch_episodenumber.Text.ToString();
                        schedData.sch_broadcastyear = sch_broadcastyear.Text.ToString();
                        schedData.sch_duration = sch_duration.Text.ToString();
                        schedData.sch_timezone = "EST";

                        // The stored date is turned back into month-day-year, joined with the
                        // start time and parsed with en-US rules. The start time must therefore be
                        // text that culture accepts, such as "20:00" or "8:00 PM".
                        var formatString = schedData.sch_date.ToDate().ToString("MM-dd-yyyy") + " " + schedData.sch_starttime;
                        
                        DateTime startDT = DateTime.Parse(formatString, System.Globalization.CultureInfo.GetCultureInfo("en-US"));

                        // Duration must be hours:minutes; a value without a colon makes index 1
                        // fail and drops into the catch. For example, 20:00 with "01:45" ends at
                        // 21:45, and 23:30 with "01:00" ends at 00:30, while the stored date stays
                        // that of the start.
                        var durationHour = schedData.sch_duration.Split(":")[0].ToString();
                        var durationMinute = schedData.sch_duration.Split(":")[1].ToString();
                        var endTime = startDT.AddHours(durationHour.ToDouble()).AddMinutes(durationMinute.ToDouble());

                        // Stored on the 24-hour clock, as the start time is, so 22:15 is "22:15".
                        schedData.sch_endtime = endTime.ToString("HH:mm");

                        // The placeholder value "0" maps to show key 0; any other selected value
                        // must be an integer string.
                        var id = sch_showselect.Items[sch_showselect.SelectedIndex].Value != "0" ?
                        System.Convert.ToInt32(sch_showselect.Items[sch_showselect.SelectedIndex].Value) : 0;

                        schedData.sch_showkey = id.ToString();

                        var isTemp = this.isTemp.Value;

                        string sql = "";

                        // Only isTemp "1" targets Schedule_temp. Both statements set the same
                        // columns on the row matched by sch_id.
                        if (isTemp == "1")
                            sql = "UPDATE Schedule_temp SET [sch_Channel]=@channel,[sch_Date]=@date,[sch_DayOfWeek]=@dow,[sch_StartTime]=@starttime,[sch_ShowTitle]=@showtitle,[sch_EpisodeTitle]=@episodetitle,[sch_Description]=@description\r\n                                        ,[sch_IsFirstAiring]=@isfirstairing,[sch_SeasonNumber]=@seasonnumber,[sch_EpisodeNumber]=@episodenumber,[sch_BroadcastYear]=@broadcastyear,[sch_Duration]=@duration,[sch_ShowKey]=@showkey,[sch_Timezone]=@timezone\r\n                                        ,[sch_EndTime]=@endtime WHERE sch_id=@id";
                        else
                            sql = "UPDATE Schedule SET [sch_Channel]=@channel,[sch_Date]=@date,[sch_DayOfWeek]=@dow,[sch_StartTime]=@starttime,[sch_ShowTitle]=@showtitle,[sch_EpisodeTitle]=@episodetitle,[sch_Description]=@description\r\n                                        ,[sch_IsFirstAiring]=@isfirstairing,[sch_SeasonNumber]=@seasonnumber,[sch_EpisodeNumber]=@episodenumber,[sch_BroadcastYear]=@broadcastyear,[sch_Duration]=@duration,[sch_ShowKey]=@showkey,[sch_Timezone]=@timezone\r\n                                        ,[sch_EndTime]=@endtime WHERE sch_id=@id";

                        SqlCommand cmd1 = new SqlCommand();
                        cmd1.Connection = conn;
                        cmd1.CommandType = CommandType.Text;
                        cmd1.CommandText = sql;
                        cmd1.Parameters.AddWithValue("@channel", schedData.sch_channel);
                        cmd1.Parameters.AddWithValue("@date", schedData.sch_date);
                        cmd1.Parameters.AddWithValue("@dow", schedData.sch_dow);
                        cmd1.Parameters.AddWithValue("@starttime", schedData.sch_starttime);
                        cmd1.Parameters.AddWithValue("@showtitle", schedData.sch_showtitle);
                        cmd1.Parameters.AddWithValue("@episodetitle", schedData.sch_episodetitle);
                        cmd1.Parameters.AddWithValue("@description", schedData.sch_description);
                        cmd1.Parameters.AddWithValue("@isfirstairing", schedData.sch_isfirstairing);
                        cmd1.Parameters.AddWithValue("@seasonnumber", schedData.sch_seasonnumber);
                        cmd1.Parameters.AddWithValue("@episodenumber", schedData.sch_episodenumber);
                        cmd1.Parameters.AddWithValue("@broadcastyear", schedData.sch_broadcastyear);
                        cmd1.Parameters.AddWithValue("@duration", schedData.sch_duration);
                        // Sent as the int id, so the column receives a number rather than the text
                        // in schedData.sch_showkey.
                        cmd1.Parameters.AddWithValue("@showkey", id);
                        cmd1.Parameters.AddWithValue("@timezone", schedData.sch_timezone);
                        cmd1.Parameters.AddWithValue("@endtime", schedData.sch_endtime);
                        cmd1.Parameters.AddWithValue("@id", schedData.sch_id);
                        // The connection opens only after all parameters are built, and both
                        // updates share it.
                        conn.Open();
                        int update = cmd1.ExecuteNonQuery();

                        // Zero rows affected means the chosen table has no row with that sch_id.
                        if (update == 0)
                        {
                            ErrorMessage.Text = "Could not update episode.";
                        }
                        else
                        {
                            this.Message.Text = "Episode Updated.";
                            this.closePanel.Visible = true;
                            this.ErrorMessage.Visible = false;
                        }

                        //HERE UPDATE THE SHOW RELATED EPISODES
                        SqlCommand cmd2 = new SqlCommand();
                        // Applies the chosen show key to every row in the same table with this
                        // website id and the exact show title now in the form, not only to the
                        // edited episode. Choosing "--Select Show--" sets key 0 on all of them.
                        cmd2.Connection = conn;
                        cmd2.CommandType = CommandType.Text;
                        if (isTemp == "1")
                            cmd2.CommandText = "Update schedule_temp set sch_showKey=@showkey where websiteid=@websiteID and sch_showtitle=@showtitle";
                        else
                            cmd2.CommandText = "Update schedule set sch_showKey=@showkey where websiteid=@websiteID and sch_showtitle=@showtitle";
                        cmd2.Parameters.AddWithValue("@showkey", id);
                        // A null website id is sent as DBNull, which matches no rows under an SQL
                        // equality test.
                        cmd2.Parameters.AddWithValue("@websiteID", (object)schedData.websiteID ?? DBNull.Value);
                        cmd2.Parameters.AddWithValue("@showtitle", schedData.sch_showtitle);

                        update = cmd2.ExecuteNonQuery();

                        // These messages are written after the first update's, so they overwrite
                        // its text. ErrorMessage.Visible stays as the first update left it.
                        if (update == 0)
                        {
                            ErrorMessage.Text = "Could not update episode.";
                        }
                        else
                        {
                            this.Message.Text = "Episode Updated.";
                            this.closePanel.Visible = true;
                            this.ErrorMessage.Visible = false;
                        }
                    }
                    else
                    {
                        ErrorMessage.Text = "Could not update episode.";
                    }
                    conn.Close();
                }
                catch (Exception err)
                {
                    // The two statements run without a transaction. If the failure comes after the
                    // first update, that row's change stays in the database.
                    ErrorMessage.Text = err.Message + err.StackTrace;
                }
                finally
                {
                    if (conn != null && conn.State == ConnectionState.Open)
                        conn.Close();
                }
            }
        }
    }
}
