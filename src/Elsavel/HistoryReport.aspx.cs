/*
 * Shows the change history of one compass item. OnLoad reads compassid from the query string and
 * runs one query that joins compass_transaction_history to stories, infotypes and users. Each row
 * is mapped to a Transaction by the DataTableExtensionsToTransaction helpers, and the list is
 * bound to a repeater. During binding, historyResultsRepeater_ItemDataBound styles each row by its
 * action and shows the compare button only on update_to rows. Transaction is a flat record of the
 * history columns plus three joined display names; User and its mapper follow the same pattern on
 * a smaller scale.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.HtmlControls;

namespace Elsavel
{
    /// <summary>
    /// The controls are wired from markup by name. OnLoad does not check IsPostBack, so the query
    /// and binding run on every request, including postbacks raised by the compare links.
    /// </summary>
    public class HistoryReport : Page
    {
        /// <summary>
        /// Parsed from the compassid query value in OnLoad. Zero means no usable id was given, and
        /// the page then shows only the parameter message.
        /// </summary>
        public int CompassID { get; set; }
        /// <summary>
        /// Created with each page instance. OnLoad sends its history query through it and turns the
        /// result into a table with GetTable.
        /// </summary>
        public Database db = new Database(null, null);
        public string WebsiteName, infotype, edited_by;

        protected Literal compassItem;
        protected Literal Message;
        protected Panel HistoryResults;
        protected Repeater historyResultsRepeater;
        protected HtmlInputText transID;

        /// <summary>
        /// The history query runs only when compassid is positive and no action is given. Every
        /// other combination ends with a message instead of results.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            string Action = Request.QueryString["action"];
            int FromID = Request.QueryString["fromID"].ToInt(0);

            base.OnLoad(e);

            CompassID = Request.QueryString["compassid"].ToInt(0);

            // Both conditions must hold. For example, ?compassid=42 runs the query, while
            // ?compassid=42&action=x or ?compassid=0 falls to the else branch, whose message names
            // only compassid.
            if (CompassID > 0 && (Action == null || Action == ""))
            {
                // Copies the requested id into the transID input before querying, so the input is
                // filled even when no history is found.
                this.transID.Value = this.CompassID.ToString();
                string strSql = "";
                // ToTransaction reads columns by name, so the aliases websiteName, infotypeName
                // and editedBy must keep exactly these names. Ordering by transdate puts records
                // oldest first, both for the repeater and for LastOrDefault below. The inner joins
                // keep only history rows whose story, info type and user all exist.
                strSql = String.Format(@"select *, s.headline as websiteName, c.[type] as infotypeName, u.Firstname + ' ' + u.Lastname as editedBy from compass_transaction_history h 
                        inner join stories s on s.id = h.intdata2
                        inner join infotypes c on c.PageData = h.category
                        inner join users u on u.id = h.userid
                        where compassID = {0} order by h.compassid, h.transdate", this.CompassID);
                
                // ToTransactions always returns a new list, so an empty table gives an empty list
                // rather than null; the count check below covers that case.
                List<Transaction> results = db.Query(strSql).GetTable().ToTransactions();

                if(results != null && results.Count > 0)
                {
                    // The last record is the newest by transdate, so its LinkLine labels the item.
                    // For example, LinkLine "Spring Gala" with CompassID 42 shows "Spring
                    // Gala(42)", with no space before the parenthesis.
                    this.compassItem.Text = results.LastOrDefault().LinkLine + "(" + this.CompassID + ")";
                    this.historyResultsRepeater.DataSource = results;
                    this.historyResultsRepeater.DataBind();
                    // HistoryResults is made visible only here; the other branches leave it as the
                    // markup declares it.
                    this.HistoryResults.Visible = true;
                }
                else
                    this.Message.Text = "No Transaction History Records Found for Compass ID = " + this.CompassID;

                
            }
            else
                this.Message.Text = "Parameter 'compassid' must be greater than 0.";
        }

        /// <summary>
        /// Runs once per repeater item as DataBind walks the list. Items whose template has no
        /// HtmlTableRow named htrow are left unstyled. When htrow exists, the template must also
        /// contain a LinkButton named compareBtn, because link is used directly.
        /// </summary>
        protected void historyResultsRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {            
            var act = (Transaction)e.Item.DataItem;
            var row = e.Item.FindControl("htrow") as HtmlTableRow;
            var link = e.Item.FindControl("compareBtn") as LinkButton;
            if (row != null)
            {
                // The match ignores case, so "Update_To" and "UPDATE_TO" both count. action is
                // never null here: ToTransaction turns a database null into an empty string
                // through DBNull.ToString, and such rows take the else branch.
                if (act.action.ToLower() == "update_to")
                {
                    // update_to rows get the alternateTo CSS class and a visible compare link;
                    // every other action gets alternateFrom and a hidden link.
                    row.Attributes.Add("class", "alternateTo");
                    link.Visible = true;
                }
                else
                {
                    row.Attributes.Add("class", "alternateFrom");
                    link.Visible = false;
                }
            }
        }

    }

    /// <summary>
    /// Four-field user record filled by ToUser. userid is text, while id is numeric.
    /// </summary>
    public class User
    {
        public int id { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string userid { get; set; }
    }

    /// <summary>
    /// One property per column read in ToTransaction, plus websiteName, infotypeName and editedBy
    /// from the joined tables. Most numeric columns map to int and date columns to DateTime, but
    /// PhotoHeight2/3, PhotoWidth2/3 and the realData columns are kept as strings. Nothing maps
    /// these properties automatically, so renaming one means editing its line in ToTransaction as
    /// well.
    /// </summary>
    public class Transaction
    {
        public int ID { get; set; }
        public int userid { get; set; }       
        public string action { get; set; }
        public string revision { get; set; }
        public DateTime transdate { get; set; }
        public int sentForIndexing { get; set; }
        public int compassID { get; set; }
        public int Category { get; set; }
        public string Filename { get; set; }
        public string LinkLine { get; set; }
        public string Headline { get; set; }
        public string Byline { get; set; }
        public string ColumnistPhoto { get; set; }
        public string PhotoUrl { get; set; }
        public string PhotoCaption { get; set; }
        public int PhotoHeight { get; set; }
        public int PhotoWidth { get; set; }
        public string Largesubhead1 { get; set; }
        public string LargeSubhead { get; set; }
        public string PhotoUrl1 { get; set; }
        public string SmallSubhead1 { get; set; }
        public string SmallSubhead { get; set; }
        public string PhotoCaption1 { get; set; }
        public int PhotoHeight1 { get; set; }
        public int PhotoWidth1 { get; set; }
        public string PhotoUrl2 { get; set; }
        public string PhotoCaption2 { get; set; }
        public string PhotoHeight2 { get; set; }
        public string PhotoWidth2 { get; set; }
        public string PhotoUrl3 { get; set; }
        public string PhotoCaption3 { get; set; }
        public string PhotoHeight3 { get; set; }
        public string PhotoWidth3 { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Keywords { get; set; }
        public string StringData1 { get; set; }
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }
        public DateTime Date3 { get; set; }
        public DateTime Date4 { get; set; }
        public DateTime Date5 { get; set; }
        public DateTime Date6 { get; set; }
        public DateTime Date7 { get; set; }
        public DateTime Date8 { get; set; }
        public string StringData2 { get; set; }
        public string StringData3 { get; set; }
        public string StringData4 { get; set; }
        public string StringData5 { get; set; }
        public string StringData6 { get; set; }
        public string StringData7 { get; set; }
        public string Author { get; set; }
        public string Owner { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zipcode { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string URL { get; set; }
        public int intData1 { get; set; }
        public string StringData8 { get; set; }
        public string StringData9 { get; set; }
        public string RealData1 { get; set; }
        public string StringData10 { get; set; }
        public string StringData11 { get; set; }
        public string StringData12 { get; set; }
        public string StringData13 { get; set; }
        public string StringData14 { get; set; }
        public string StringData15 { get; set; }
        public string StringData16 { get; set; }
        public string StringData17 { get; set; }
        public int intData2 { get; set; }
        public int intData3 { get; set; }
        public int intData4 { get; set; }
        public int intdata5 { get; set; }
        public int intdata6 { get; set; }
        public int intData7 { get; set; }
        public int intData8 { get; set; }
        public string realData2 { get; set; }
        public int intData9 { get; set; }
        public string StringData18 { get; set; }
        public int intData10 { get; set; }
        public string Story { get; set; }
        public int Sequence { get; set; }
        public string Association { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public DateTime expireDate { get; set; }
        public int Active { get; set; }
        public int Archived { get; set; }
        public int Locked { get; set; }
        public string LockedBY { get; set; }
        public DateTime lastlockdate { get; set; }
        public DateTime StartPublishDate { get; set; }
        public DateTime EndPublishDate { get; set; }
        public string realData3 { get; set; }
        public string reaDaat4 { get; set; }
        public string realData5 { get; set; }
        public string realData6 { get; set; }
        public string realData7 { get; set; }
        public int orig_id { get; set; }        
        public string websiteName { get; set; }
        public string editedBy { get; set; }
        public string infotypeName { get; set; }
    }

    /// <summary>
    /// Maps DataTable and DataRow data to Transaction; HistoryReport.OnLoad uses it on the history
    /// query result.
    /// </summary>
    public static class DataTableExtensionsToTransaction
    {
        /// <summary>
        /// Maps rows in table order, so the list keeps the query's ORDER BY. Zero rows yield an
        /// empty list.
        /// </summary>
        public static List<Transaction> ToTransactions(this DataTable table)
        {
            var records = new List<Transaction>();
            foreach (DataRow row in table.Rows) records.Add(ToTransaction(row));

            return records;
        }


        /// <summary>
        /// Returns the first row as a Transaction, or null when the table has no rows; any later
        /// rows are ignored.
        /// </summary>
        public static Transaction ToTransaction(this DataTable table)
        {
            if (table.Rows.Count == 0) return null;
            return ToTransaction(table.Rows[0]);
        }

        /// <summary>
        /// Copies each column through the DataRow string indexer, which throws ArgumentException
        /// when a named column is absent, so the query feeding this must return every column listed
        /// here. Text columns go through ToString, which turns a database null into an empty
        /// string. Ints and dates go through the project's ToInt(0) and ToDate.
        /// </summary>
        public static Transaction ToTransaction(this DataRow row)
        {
            Transaction newRecord = new Transaction();

            newRecord.ID = row["id"].ToInt(0);
            newRecord.userid = row["userid"].ToInt(0);
            newRecord.action = row["action"].ToString();
            newRecord.revision = row["revision"].ToString();
            newRecord.transdate = row["transdate"].ToDate();
            newRecord.sentForIndexing = row["sentForIndexing"].ToInt(0);
            newRecord.compassID = row["compassID"].ToInt(0);
            newRecord.Category = row["Category"].ToInt(0);
            newRecord.Filename = row["Filename"].ToString();
            // The column is spelled Linkline, unlike the property. DataRow lookup by name falls
            // back to a case-insensitive match, so casing differences like this, or intdata5
            // below, still resolve.
            newRecord.LinkLine = row["Linkline"].ToString();
            newRecord.Headline = row["Headline"].ToString();
            newRecord.Byline = row["Byline"].ToString();
            newRecord.ColumnistPhoto = row["ColumnistPhoto"].ToString();
            newRecord.PhotoUrl = row["PhotoUrl"].ToString();
            newRecord.PhotoCaption = row["PhotoCaption"].ToString();
            newRecord.PhotoHeight = row["PhotoHeight"].ToInt(0);
            newRecord.PhotoWidth = row["PhotoWidth"].ToInt(0);
            newRecord.Largesubhead1 = row["Largesubhead1"].ToString();
            newRecord.LargeSubhead = row["LargeSubhead"].ToString();
            newRecord.PhotoUrl1 = row["PhotoUrl1"].ToString();
            newRecord.SmallSubhead1 = row["SmallSubhead1"].ToString();
            newRecord.SmallSubhead = row["SmallSubhead"].ToString();
            newRecord.PhotoCaption1 = row["PhotoCaption1"].ToString();
            newRecord.PhotoHeight1 = row["PhotoHeight1"].ToInt(0);
            newRecord.PhotoWidth1 = row["PhotoWidth1"].ToInt(0);
            newRecord.PhotoUrl2 = row["PhotoUrl2"].ToString();
            newRecord.PhotoCaption2 = row["PhotoCaption2"].ToString();
            newRecord.PhotoHeight2 = row["PhotoHeight2"].ToString();
            newRecord.PhotoWidth2 = row["PhotoWidth2"].ToString();
            newRecord.PhotoUrl3 = row["PhotoUrl3"].ToString();
            newRecord.PhotoCaption3 = row["PhotoCaption3"].ToString();
            newRecord.PhotoHeight3 = row["PhotoHeight3"].ToString();
            newRecord.PhotoWidth3 = row["PhotoWidth3"].ToString();
            newRecord.Title = row["Title"].ToString();
            newRecord.SubTitle = row["SubTitle"].ToString();
            newRecord.Keywords = row["Keywords"].ToString();
            newRecord.StringData1 = row["StringData1"].ToString();
            newRecord.Date1 = row["Date1"].ToDate();
            newRecord.Date2 = row["Date2"].ToDate();
            newRecord.Date3 = row["Date3"].ToDate();
            newRecord.Date4 = row["Date4"].ToDate();
            newRecord.Date5 = row["Date5"].ToDate();
            newRecord.Date6 = row["Date6"].ToDate();
            newRecord.Date7 = row["Date7"].ToDate();
            newRecord.Date8 = row["Date8"].ToDate();
            newRecord.StringData2 = row["StringData2"].ToString();
            newRecord.StringData3 = row["StringData3"].ToString();
            newRecord.StringData4 = row["StringData4"].ToString();
            newRecord.StringData5 = row["StringData5"].ToString();
            newRecord.StringData6 = row["StringData6"].ToString();
            newRecord.StringData7 = row["StringData7"].ToString();
            newRecord.Author = row["Author"].ToString();
            newRecord.Owner = row["Owner"].ToString();
            newRecord.Address1 = row["Address1"].ToString();
            newRecord.Address2 = row["Address2"].ToString();
            newRecord.City = row["City"].ToString();
            newRecord.State = row["State"].ToString();
            newRecord.Zipcode = row["Zipcode"].ToString();
            newRecord.Country = row["Country"].ToString();
            newRecord.Phone = row["Phone"].ToString();
            newRecord.URL = row["URL"].ToString();
            newRecord.intData1 = row["intData1"].ToInt(0);
            newRecord.StringData8 = row["StringData8"].ToString();
            newRecord.StringData9 = row["StringData9"].ToString();
            newRecord.RealData1 = row["RealData1"].ToString();
            newRecord.StringData10 = row["StringData10"].ToString();
            newRecord.StringData11 = row["StringData11"].ToString();
            newRecord.StringData12 = row["StringData12"].ToString();
            newRecord.StringData13 = row["StringData13"].ToString();
            newRecord.StringData14 = row["StringData14"].ToString();
            newRecord.StringData15 = row["StringData15"].ToString();
            newRecord.StringData16 = row["StringData16"].ToString();
            newRecord.StringData17 = row["StringData17"].ToString();
            newRecord.intData2 = row["intData2"].ToInt(0);
            newRecord.intData3 = row["intData3"].ToInt(0);
            newRecord.intData4 = row["intData4"].ToInt(0);
            newRecord.intdata5 = row["intdata5"].ToInt(0);
            newRecord.intdata6 = row["intdata6"].ToInt(0);
            newRecord.intData7 = row["intData7"].ToInt(0);
            newRecord.intData8 = row["intData8"].ToInt(0);
            newRecord.realData2 = row["realData2"].ToString();
            newRecord.intData9 = row["intData9"].ToInt(0);
            newRecord.StringData18 = row["StringData18"].ToString();
            newRecord.intData10 = row["intData10"].ToInt(0);
            newRecord.Story = row["Story"].ToString();
            newRecord.Sequence = row["Sequence"].ToInt(0);
            newRecord.Association = row["Association"].ToString();
            newRecord.CreateDate = row["CreateDate"].ToDate();
            newRecord.ModifyDate = row["ModifyDate"].ToDate();
            newRecord.expireDate = row["expireDate"].ToDate();
            newRecord.Active = row["Active"].ToInt(0);
            newRecord.Archived = row["Archived"].ToInt(0);
            newRecord.Locked = row["Locked"].ToInt(0);
            newRecord.LockedBY = row["LockedBY"].ToString();
            newRecord.lastlockdate = row["lastlockdate"].ToDate();
            newRecord.StartPublishDate = row["StartPublishDate"].ToDate();
            newRecord.EndPublishDate = row["EndPublishDate"].ToDate();
            newRecord.realData3 = row["realData3"].ToString();
            newRecord.reaDaat4 = row["reaDaat4"].ToString();
            newRecord.realData5 = row["realData5"].ToString();
            newRecord.realData6 = row["realData6"].ToString();
            newRecord.realData7 = row["realData7"].ToString();
            newRecord.orig_id = row["orig_id"].ToInt(0);
            // These three columns come from the aliases in HistoryReport's query, not from the
            // history table itself.
            newRecord.websiteName = row["websiteName"].ToString();
            newRecord.infotypeName = row["infotypeName"].ToString();
            newRecord.editedBy = row["editedBy"].ToString();

            return newRecord;
            
        }
        
    }

    /// <summary>
    /// Same mapping pattern as the Transaction helpers, applied to the User record.
    /// </summary>
    public static class DataTableExtensionsToUser
    {
        public static User ToUser(this DataTable table)
        {
            if (table.Rows.Count == 0) return null;
            return ToUser(table.Rows[0]);
        }

        /// <summary>
        /// Reads id, Firstname, Lastname and userid by name. A missing column throws, and a null
        /// text column becomes an empty string.
        /// </summary>
        public static User ToUser(this DataRow row)
        {
            User newRecord = new User();
            newRecord.id = row["id"].ToInt(0);
            newRecord.Firstname = row["Firstname"].ToString();
            newRecord.Lastname = row["Lastname"].ToString();
            newRecord.userid = row["userid"].ToString();

            return newRecord;

        }
    }
}
