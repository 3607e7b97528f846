/*
 * Admin page for searching and adding URL redirects kept in the redirects_new table. The first
 * request prefills the form from query-string values and binds the website, template and category
 * dropdowns through loadLists. Submit_Click refuses an old URL that already has a redirect for the
 * chosen website; otherwise it inserts an active row and resets the form. SearchSubmit_Click runs
 * search_for_redirect and maps the rows to Redirect objects for the results repeater. The UTM
 * checkbox and button add tracking parameters to the new URL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace Elsavel
{
    public class Redirects : System.Web.UI.Page
    {
        protected TextBox searchRedirectString;
        protected Button SearchSubmit;
        protected ImageButton RefreshSearch;
        protected Literal NotFound;
        protected Panel SearchResultsPanel;
        protected Repeater searchResultsRepeater;
        protected Literal Message;
        protected TextBox oldurl;
        protected DropDownList newtemplate;
        protected TextBox newcompassid;
        protected DropDownList newcompasscategory;
        protected TextBox orig_id;
        protected TextBox friendlyurl;
        protected TextBox newurl;
        protected CheckBox HasUTM;
        protected Panel UTMEntryPanel;
        protected TextBox utmsource;
        protected TextBox utmmedium;
        protected TextBox utmcampaign;
        protected Button AppendUTMBtn;
        protected DropDownList websiteid;
        protected TextBox redirect_type;
        protected TextBox redirect_source;
        protected Button submit;

        private void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            // Defaults are applied only on the first request. On postbacks the controls keep their
            // posted values, and the event handlers work with those values.
            if (!IsPostBack)
            {
                base.OnLoad(e);
                loadLists(true);
                Message.Text = "";
            }
        }

        public void loadLists(bool adddefaults = false )
        {
            // All defaults come from the query string, so a link to this page can open it with a
            // redirect partly filled in. Numeric values are read with 0 as the fallback.
            int new_website_id = Request.QueryString["websiteid"].ToInt(0);
            string new_template = Request.QueryString["newtemplate"];
            string old_url = Request.QueryString["oldurl"];
            int new_compass_category = Request.QueryString["newcompasscategory"].ToInt(0);
            int new_compass_id = Request.QueryString["newcompassid"].ToInt(0);
            string friendlyurl = Request.QueryString["friendlyurl"];
            string new_url = Request.QueryString["newurl"];

            // Only values that are present, or ids above zero, overwrite the text boxes.
            if (adddefaults)
            {
                if (new_compass_id > 0)
                    newcompassid.Text = new_compass_id.ToString();
                if (old_url != null)
                    oldurl.Text = old_url;
                if (friendlyurl != null)
                    this.friendlyurl.Text = friendlyurl;
                if (new_url != null)
                    this.newurl.Text = new_url;
            }

            Database db = new Database();
            // Websites are the category 100 stories, shown by linkline, with the story id as the
            // value posted as @websiteid.
            System.Data.DataTable Websites = db.Query("SELECT id, linkline from stories where category=100 order by linkline").GetTable();
            websiteid.DataSource = Websites;
            websiteid.DataTextField = "linkline";
            websiteid.DataValueField = "id";
            // SelectedValue is set before DataBind. A ListControl keeps such a value and applies
            // it once the items exist, and DataBind throws if no bound item has that value.
            if (adddefaults)
            {
                if (new_website_id > 0)
                    websiteid.SelectedValue = new_website_id.ToString();
            }
            websiteid.DataBind();

            //-------- NEW TEMPLATE DDL
            newtemplate.Items.Clear();
            // The list was cleared just above because loadLists runs again after each submit, and
            // without the clear these twelve fixed template names would pile up.
            newtemplate.Items.Add(new ListItem("content"));
            newtemplate.Items.Add(new ListItem("editorial"));
            newtemplate.Items.Add(new ListItem("hosts"));
            newtemplate.Items.Add(new ListItem("listing"));
            newtemplate.Items.Add(new ListItem("show"));
            newtemplate.Items.Add(new ListItem("showabout"));
            newtemplate.Items.Add(new ListItem("showhostlisting"));
            newtemplate.Items.Add(new ListItem("showvideodetail"));
            newtemplate.Items.Add(new ListItem("showvideolisting"));
            newtemplate.Items.Add(new ListItem("showphotos"));
            newtemplate.Items.Add(new ListItem("personalities"));
            newtemplate.Items.Add(new ListItem("live"));
            if (adddefaults)
            {
                // The query-string template must equal one of the names above, because setting
                // SelectedValue on an already filled list to an unknown value throws.
                if (new_template != null)
                    newtemplate.SelectedValue = new_template;
            }

            //------- COMPASS CATEGORY DDL
            System.Data.DataTable CompassCategories = db.Query("SELECT pagedata, type from infotypes order by type").GetTable();
            // Categories come from infotypes, showing type and posting pagedata as
            // @newcompasscategory.
            newcompasscategory.DataSource = CompassCategories;
            newcompasscategory.DataTextField = "type";
            newcompasscategory.DataValueField = "pagedata";
            if (adddefaults)
            {
                if (new_compass_category > 0)
                    newcompasscategory.SelectedValue = new_compass_category.ToString();
            }
            newcompasscategory.DataBind();
        }

        protected void Submit_Click(object sender, EventArgs e)
        {
            //Check to see if we are trying to add a redirect that already exists.  If it exists and it's active then don't add it because it's already there.
            Database db_redirects = new Database();
            string check_for_existing_redirect_sql = @"select * from redirects_new where oldurl = @oldurl and websiteid = @websiteid";

            System.Data.DataTable redirect_check_dt = db_redirects.Query(check_for_existing_redirect_sql)
                .Parameter("@oldurl", oldurl.Text.Trim())
                .Parameter("@websiteid", websiteid.SelectedValue)
                .GetTable();
            if (redirect_check_dt.Rows.Count > 0)
            {
                // A match counts only when the first column of the first row is above zero. Rows
                // inserted here carry active 1 in that first column, so a matching row holding 0
                // there does not block a new insert.
                if (redirect_check_dt.Rows[0][0].ToInt(0) > 0)
                {
                    // Plug fills {0} with the existing target, so the message shows where the old
                    // URL already redirects.
                    Message.Text = "Redirect already exists.<br/>Redirects to \"{0}\"".Plug(redirect_check_dt.Rows[0]["newurl"].ToString());

                    //CLEAR ALL FIELDS OUT
                    oldurl.Text = "";
                    newurl.Text = "";
                    newtemplate.SelectedIndex = 0;
                    newcompassid.Text = "";
                    newcompasscategory.SelectedIndex = 0;
                    orig_id.Text = "";
                    friendlyurl.Text = "";
                    websiteid.SelectedIndex = 0;
                    redirect_source.Text = "";
                    redirect_type.Text = "";
                    // loadLists is called without defaults, so the lists are rebound but the
                    // query-string values are not put back into the cleared fields.
                    loadLists();
                    return;
                }
            }

            //First column is 1 for ACTIVE 
            string sql = @"insert into redirects_new select 1 as active, @oldurl as oldurl, @newtemplate as newtemplate, @newcompassid as newcompassid, @newcompasscategory as newcompasscategory,
                @orig_id as orig_id, @friendlyurl as friendlyurl, @newurl as newurl, @websiteid as websiteid, @redirect_type as redirect_type, @redirect_source as redirect_source, getdate() as date_created
                ,getdate() as date_modified";
            db_redirects = new Database();
            // A blank orig_id is stored as NULL. Every other field is trimmed and stored as given,
            // including empty text. The statement itself sets active, date_created and
            // date_modified.
            int rows_affected = db_redirects.Query(sql)
                .Parameter("@oldurl", oldurl.Text.Trim())
                .Parameter("@newtemplate", newtemplate.SelectedValue)
                .Parameter("@newcompassid", newcompassid.Text.Trim())
                .Parameter("@newcompasscategory", newcompasscategory.SelectedValue)
                .Parameter("@orig_id", (orig_id.Text.Trim() == "" ? (object)DBNull.Value : orig_id.Text))
                .Parameter("@friendlyurl", friendlyurl.Text.Trim())
                .Parameter("@newurl", newurl.Text.Trim())
                .Parameter("@websiteid", websiteid.SelectedValue)
                .Parameter("@redirect_type", redirect_type.Text.Trim())
                .Parameter("@redirect_source", redirect_source.Text.Trim())
                .Execute();
            // Success is judged by rows affected. On a zero count the entered values stay in place
            // so they can be corrected.
            if (rows_affected > 0)
            {
                Message.Text = "Redirect Created Successfully.";
                //CLEAR ALL FIELDS OUT
                oldurl.Text = "";
                newurl.Text = "";
                newtemplate.SelectedIndex = 0;
                newcompassid.Text = "";
                newcompasscategory.SelectedIndex = 0;
                orig_id.Text = "";
                friendlyurl.Text = "";
                websiteid.SelectedIndex = 0;
                redirect_source.Text = "";
                redirect_type.Text = "";
                loadLists();
                // After a successful add, earlier search results are hidden and the search box is
                // emptied.
                SearchResultsPanel.Visible  = false;
                searchRedirectString.Text = "";
            }
            else
                Message.Text = "Error with adding redirect.  Please check your values.";
        }

        protected void SearchSubmit_Click(object sender, EventArgs e)
        {
            string redirectvalue = searchRedirectString.Text;

            Database db = new Database();
            // The search text is passed unchanged to search_for_redirect, and the procedure
            // decides how it matches.
            System.Data.DataTable dt = db.Sproc("search_for_redirect").Parameter("@redirect", redirectvalue).GetTable();

            var listItems = new List<Redirect>();
            // Each row is copied into a Redirect so the repeater binds typed properties. Id
            // columns are read with 0 as the fallback.
            foreach (System.Data.DataRow dataRow in dt.Rows)
            {
                var redirect = new Redirect();
                redirect.id = dataRow["id"].ToInt(0);
                redirect.oldurl = dataRow["oldurl"].ToString();
                redirect.newcompassid = dataRow["newcompassid"].ToInt(0);
                redirect.newcompasscategory = dataRow["newcompasscategory"].ToString();
                redirect.oldcompassid = dataRow["oldcompassid"].ToInt(0);
                redirect.friendlyurl = dataRow["friendlyurl"].ToString();
                redirect.newurl = dataRow["newurl"].ToString();
                redirect.websitename = dataRow["websitename"].ToString();
                redirect.redirecttype = dataRow["redirecttype"].ToString();
                redirect.redirectsource = dataRow["redirectsource"].ToString();
                redirect.createdate = dataRow["createdate"].ToDate();

                listItems.Add(redirect);
            }

            searchResultsRepeater.DataSource = listItems;
            searchResultsRepeater.DataBind();

            // Only one of the results panel and the not-found note is made visible, and neither is
            // hidden here.
            if (dt.Rows.Count > 0)
                SearchResultsPanel.Visible = true;
            else
                NotFound.Visible = true;
        }

        /// <summary>
        /// The UTM entry fields are shown only while the box is ticked.
        /// </summary>
        protected void HasUTM_CheckedChanged(object sender, EventArgs e)
        {
            bool is_checked = HasUTM.Checked;
            if (is_checked)
                UTMEntryPanel.Visible = true;
            else
                UTMEntryPanel.Visible = false;
        }

        protected void AppendUTM_Click(object sender, EventArgs e)
        {
            // The separator is chosen so the parameters extend any existing query. For example,
            // /page becomes /page?utm_source=a&utm_medium=b&utm_campaign=c, while /page?x=1 gets
            // &utm_source=a and the rest appended.
            if (newurl.Text.Contains("?"))
                newurl.Text += "&";
            else
                newurl.Text += "?";

            newurl.Text += "utm_source={0}&utm_medium={1}&utm_campaign={2}".Plug(utmsource.Text.Trim(),utmmedium.Text.Trim(), utmcampaign.Text.Trim());
            // The marker is appended to the current type text, so each click adds the parameters
            // and the marker once more.
            redirect_type.Text += "utm-redirect"; 
        }

    }

    /// <summary>
    /// Row shape for search results, filled field by field in SearchSubmit_Click from the columns
    /// that search_for_redirect returns.
    /// </summary>
    public class Redirect
    {
        public int id { get; set; }
        public string oldurl { get; set; }

        public int newcompassid { get; set; }

        public string newcompasscategory { get; set; }
        public int oldcompassid { get; set; }

        public string friendlyurl { get; set; }

        public string newurl { get; set; }

        public string websitename { get; set; }
        public string redirecttype { get; set; }

        public string redirectsource { get; set; }

        public DateTime createdate { get; set; }
    }
}
