/*
 * Shows which fields changed between two saved revisions of a Compass item. On first load the page
 * reads compassid from the query string, loads the item's stories row to find its category, and
 * loads that category's info rows into infoFieldList. That list both gates the comparison and
 * later supplies display titles. When action is compare, the page loads the history row named by
 * fromID and the row whose revision is 0.001 higher, diffs them property by property through
 * Delta.DetailedCompare, and binds the differing fields to the repeater.
 * fieldCompareRepeater_ItemCreated then relabels each field through GetFieldMapping, so
 * infoFieldList must be filled before binding.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using System.Web.Script.Serialization;

namespace Elsavel
{
    public class HistoryReportCompare : System.Web.UI.Page
    {
        public int CompassID { get; set; }
        public Database db = new Database();
        public string WebsiteName;
        public string infotype;
        public string edited_by;
        /// <summary>
        /// Raw field names that keep their property name in the repeater instead of getting a title
        /// from infoFieldList; reassigned on every load in OnLoad.
        /// </summary>
        public string[] fields2exclude;
        /// <summary>
        /// Info rows for the item's category. It stays null when the category is 0 or has no rows,
        /// and then no comparison is attempted.
        /// </summary>
        public List<InfoFields> infoFieldList;

        protected Literal RecordLinkline;
        protected Literal Message;
        protected Panel ComparePanel;
        protected Repeater fieldCompareRepeater;

        protected override void OnLoad(EventArgs e)
        {
            string action = Request.QueryString["action"];
            // Read before the postback check. ToInt(0) supplies 0 as the default, and a fromID of
            // 0 skips the comparison branch.
            int fromID = Request.QueryString["fromID"].ToInt(0);

            fields2exclude = new string[] { "ID", "action", "Locked", "Locked" };
            if (!IsPostBack)
            {
                base.OnLoad(e);
                // The whole lookup runs only on the first request. A compassid that ends up as 0
                // leads to the error message in the else branch.
                CompassID = Request.QueryString["compassid"].ToInt(0);
                if(CompassID > 0)
                {
                    string sqlfindstory;
                    int catid = 0;
                    sqlfindstory = "select * from stories where id=" + CompassID;

                    //get the stories record for info
                    DataTable rec = db.Query(sqlfindstory).GetTable();

                    // Only the first matching row is used. With no row, catid stays 0 and nothing
                    // further is loaded.
                    if (rec != null && rec.Rows.Count > 0)
                    {
                        catid = rec.Rows[0]["Category"].ToInt(0);
                        RecordLinkline.Text = "Compass Item: " + rec.Rows[0]["Linkline"].ToString() + "(" + CompassID.ToString() + ")";
                    }

                
                    //get the matching info fields records for the category that matches the article
                    if(catid > 0)
                    {
                        // Info types are numbered one above the story category, so a story in
                        // category 4 reads info rows of type 5. Rows with edittype 'alsosee' are
                        // left out.
                        string sqlCatFields = "select * from info where type = {0} and edittype != 'alsosee' order by grouping".Plug(catid+1);
                        List<InfoFields> rsfields =db.Query(sqlCatFields).GetTable().ToInfoFieldss();
                        if(rsfields != null && rsfields.Count > 0)
                        {
                            infoFieldList = rsfields;
                            
                        }
                    }

                    

                    if (infoFieldList != null)
                    {

                        //look to see if this is a compare request and get the 2 items to compare

                        double fromrevision = 0, torevision = 0;
                        if (action == "compare")
                        {
                            string sqlfindrev = "";

                            // fromID names a compass_transaction_history row by its id, and that
                            // row's revision becomes torevision.
                            if(fromID > 0)
                            {
                                // The inner joins add the website headline, the info type name and
                                // the editor's full name. A history row that lacks any of the
                                // joined records is not returned.
                                sqlfindrev = @"select *, s.headline as websiteName, c.[type] as infotypeName, u.Firstname + ' ' + u.Lastname as editedBy from compass_transaction_history h 
                        inner join stories s on s.id = h.intdata2
                        inner join infotypes c on c.PageData = h.category
                        inner join users u on u.id = h.userid
                        where compassID={0} and h.id={1} order by h.compassid, h.transdate".Plug(CompassID, fromID);
                                Transaction row = db.Query(sqlfindrev).GetTable().ToTransaction();
                                if (row != null)
                                {
                                    torevision = row.revision.ToDouble(0);
                                    
                                }
                                else
                                    Message.Text = "No Transaction Record found for Compass ID = {0} and Transaction ID = {1}".Plug(CompassID, fromID);

                                //now go find the previous revision
                                fromrevision = torevision + 0.001;
                                // The partner row is the one whose revision is 0.001 above
                                // torevision, so 2.004 pairs with 2.005. If the first lookup
                                // failed, torevision is still 0 and revision 0.001 is searched. A
                                // failure here overwrites the earlier message.
                                sqlfindrev = @"select *, s.headline as websiteName, c.[type] as infotypeName, u.Firstname + ' ' + u.Lastname as editedBy from compass_transaction_history h 
                        inner join stories s on s.id = h.intdata2
                        inner join infotypes c on c.PageData = h.category
                        inner join users u on u.id = h.userid
                        where compassID={0} and h.revision={1} order by h.compassid, h.transdate".Plug(CompassID, fromrevision);
                                Transaction row2 = db.Query(sqlfindrev).GetTable().ToTransaction();
                                if (row2 != null)
                                {
                                    fromrevision = row2.revision.ToDouble(0);

                                }
                                else
                                    Message.Text = "No Transaction Record found for Compass ID = {0} and Revision = {1}".Plug(CompassID, fromrevision);

                                

                                // DetailedCompare is called on row, so each fromString holds the
                                // fromID row's value and each toString holds the value from row2.
                                if(row != null && row2 != null)
                                {
                                    //both dataset are complete and its time to compare
                                    List<detailCompare> compareList = row.DetailedCompare(row2);
                                    // An empty list means every property of the two rows rendered
                                    // to the same text.
                                    if(compareList != null && compareList.Count > 0)
                                    {
                                        //loaded list with compares
                                        fieldCompareRepeater.DataSource = compareList;
                                        fieldCompareRepeater.DataBind();
                                        ComparePanel.Visible = true;
                                    }
                                    else
                                    {
                                        //no compare item found
                                        Message.Text = "No changes found.";
                                    }
                                }
                                

                            }
                        }


                    }
                }
                else
                    Message.Text = "Parameter 'compassid' must be greater than 0.";

                
                
            
            }
        }

        /// <summary>
        /// Runs for each item during DataBind, where DataItem is the detailCompare being shown.
        /// fname keeps the raw property name, so the checks below still see it after fieldName has
        /// been replaced.
        /// </summary>
        protected void fieldCompareRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            //exclude fields that aren't displayed with infotypes
            var name = (detailCompare)e.Item.DataItem;
            string fname = name.fieldName;
            var list = fields2exclude.ToList();
            // A name with no matching info row becomes an empty string, because GetFieldMapping
            // returns "" in that case.
            if(!list.Contains(fname))
                name.fieldName = GetFieldMapping(fname);

            // Revision is relabelled last, so it always gets this caption whether or not an info
            // row matched it.
            if (fname.ToLowerInvariant() == "revision")
                name.fieldName = "Revision";
        }

        /// <summary>
        /// Returns the Title of the info row whose Application_Field_Name matches fieldName,
        /// ignoring case, cut before the first " &lt;span". For "Intro &lt;span&gt;x&lt;/span&gt;"
        /// the result is "Intro". A title that starts with " &lt;span" gives index 0 and is kept
        /// whole. Needs infoFieldList to be set.
        /// </summary>
        protected string GetFieldMapping(string fieldName)
        {
            string ret = "";
            //<span>&nbsp;(#INTRO,   INTRODUCTION,   DISPLAY HEADLINE)&nbsp;</span>
            var field = infoFieldList.Find(x => x.Application_Field_Name.ToLowerInvariant() == fieldName.ToLowerInvariant());
            if(field != null)
            {
                int index = field.Title.IndexOf(" <span");
                if (index > 0)
                {
                    ret = field.Title.Substring(0, field.Title.IndexOf(" <span"));
                }
                else
                    ret = field.Title;
            }
            return ret;
        }
    }

    /// <summary>
    /// One changed property: its name, which is later replaced by a display title, and both of its
    /// values as text.
    /// </summary>
    public class detailCompare
    {
        public string fieldName { get; set; }
        public string fromString { get; set; }
        public string toString { get; set; }
    }

    /// <summary>
    /// One row of the info table, with one property per column, filled by
    /// DataTableExtensionsToInfoFields.
    /// </summary>
    public class InfoFields
    {
        public int IDKey { get; set; }
        public int Type { get; set; }
        public int Grouping { get; set; }
        public string Title { get; set; }
        public string Data { get; set; }
        public string Application_Field_Name { get; set; }
        public string Graphic { get; set; }
        public string Unique_Name { get; set; }
        public string EditType { get; set; }
        public int NumberRows { get; set; }
        public int NumberColumns { get; set; }
        public int FormType { get; set; }
        public int ColSpanTitle { get; set; }
        public int ColSpanData { get; set; }
        public int EditField { get; set; }
        public int convertreturns { get; set; }
    }

    public static class DataTableExtensionsToInfoFields
    {
        /// <summary>
        /// An empty table gives an empty list, never null.
        /// </summary>
        public static List<InfoFields> ToInfoFieldss(this DataTable table)
        {
            var results = new List<InfoFields>();
            foreach (DataRow row in table.Rows)
                results.Add(ToInfoFields(row));
            return results;
        }

        /// <summary>
        /// Returns null for a table with no rows; otherwise only the first row is mapped.
        /// </summary>
        public static InfoFields ToInfoFields(this DataTable table)
        {
            if (table.Rows.Count == 0) return null;

            return ToInfoFields(table.Rows[0]);

        }

        /// <summary>
        /// Every listed column must exist in the row, or the DataRow indexer throws. Numeric
        /// columns default to 0 through ToInt(0), and text columns are taken through ToString.
        /// </summary>
        public static InfoFields ToInfoFields(this DataRow row)
        {
            InfoFields object2return = new InfoFields();

            object2return.IDKey = row["IDKey"].ToInt(0);
            object2return.Type = row["Type"].ToInt(0);
            object2return.Grouping = row["Grouping"].ToInt(0);
            object2return.Title = row["Title"].ToString();
            object2return.Data = row["Data"].ToString();
            object2return.Application_Field_Name = row["Application_Field_Name"].ToString();
            object2return.Graphic = row["Graphic"].ToString();
            object2return.Unique_Name = row["Unique_Name"].ToString();
            object2return.EditType = row["EditType"].ToString();
            object2return.NumberRows = row["NumberRows"].ToInt(0);
            object2return.NumberColumns = row["NumberColumns"].ToInt(0);
            object2return.FormType = row["FormType"].ToInt(0);
            object2return.ColSpanTitle = row["ColSpanTitle"].ToInt(0);
            object2return.ColSpanData = row["ColSpanData"].ToInt(0);
            object2return.EditField = row["EditField"].ToInt(0);
            object2return.convertreturns = row["convertreturns"].ToInt(0);
            return object2return;

        }

    }

    public static class Delta
    {
        /// <summary>
        /// Lists the public properties of from's runtime type and reads the same properties from
        /// to, so both objects must be of that type. Each value is turned to text with ToString and
        /// compared with object.Equals. Only properties whose text differs are returned, in the
        /// order reflection yields them. Every property must be non-null on both objects, since
        /// ToString is called on each value directly.
        /// </summary>
        public static List<detailCompare> DetailedCompare<T>(this T from, T to)
        {

            List<detailCompare> retList = new List<detailCompare>();

            var props = from.GetType().GetProperties();

            foreach (var prop in props)
            {
                detailCompare newItem = new detailCompare();

                newItem.fieldName = prop.Name.ToString();
                newItem.fromString = prop.GetValue(from).ToString();
                newItem.toString = prop.GetValue(to).ToString();

                if(!object.Equals(newItem.fromString, newItem.toString))
                {
                    retList.Add(newItem);
                }
            }

            return retList;

        }
    }
}
