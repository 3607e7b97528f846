/*
 * Edits one row of redirects_new, chosen by the id query string. OnInit fills the website,
 * template and category lists on every request, so posted selections can match list items before
 * OnLoad and Submit_Click run. On the first request OnLoad copies the row into the fields,
 * selecting a list item only when the stored value exists in that list. Submit_Click writes every
 * field back and counts exactly one affected row as success, then clears the form and shows the
 * close panel. validateUser asks the referring site's bridge page about a session value and
 * forwards the ASPSESSIONID cookies.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net;
using Elsavel;
using Elsavel.Data;
using System.IO;
using Newtonsoft.Json;


namespace Elsavel
{
    public class RedirectEdit : System.Web.UI.Page
    {
        public string _class;

        public string id;

        protected Literal Message;

        protected Literal ErrorMessage;

        protected Panel closePanel;

        protected HtmlInputSubmit closeWindow;

        protected Panel fields;

        protected TextBox oldurl;

        protected DropDownList newtemplate;

        protected TextBox newcompassid;

        protected DropDownList newcompasscategory;

        protected TextBox orig_id;

        protected TextBox friendlyurl;

        protected TextBox newurl;

        protected DropDownList websiteid;

        protected TextBox redirect_type;

        protected TextBox redirect_source;

        protected Button submit;

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);

            loadLists();
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // Read on every request, since Submit_Click uses it as the key of the update.
            id = Request.QueryString["id"];

            if (!IsPostBack)
            {
                _class = "hide";
                Message.Text = "";
                Elsavel.Data.Database db = new Elsavel.Data.Database();

                // When no row has this id, the fields stay empty.
                DataTable dt = db.Query("select * from redirects_new where id=@id").Parameter("@id", id).GetTable();
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    oldurl.Text = dr["oldurl"].ToString();

                    // FindByValue returns null for a value that is not in the list; the check
                    // keeps the default selection instead of setting SelectedValue to an unknown
                    // value, which would throw.
                    ListItem item = newtemplate.Items.FindByValue(dr["newtemplate"].ToString());
                    if (item != null)
                        newtemplate.SelectedValue = item.Value;

                    newcompassid.Text = dr["newcompassid"].ToString();

                    ListItem item2 = newcompasscategory.Items.FindByValue(dr["newcompasscategory"].ToString());
                    if (item2 != null)
                        newcompasscategory.SelectedValue = item2.Value;
                    orig_id.Text = dr["orig_id"].ToString();
                    friendlyurl.Text = dr["friendlyurl"].ToString();
                    newurl.Text = dr["newurl"].ToString();

                    ListItem item3 = websiteid.Items.FindByValue(dr["websiteid"].ToString());
                    if (item3 != null)
                        websiteid.SelectedValue = item3.Value;
                    redirect_type.Text = dr["redirect_type"].ToString();
                    redirect_source.Text = dr["redirect_source"].ToString();
                }
            }
        }

        /// <summary>
        /// Called from OnInit and again after a successful update. Website values are category 100
        /// story ids shown by linkline; the templates are fixed items whose value equals their
        /// text; categories show type and use pagedata as their value.
        /// </summary>
        public void loadLists()
        {
            Elsavel.Data.Database db = new Elsavel.Data.Database();

            DataTable dt = db.Query("SELECT id, linkline from stories where category=100 order by linkline").GetTable();
            websiteid.DataSource = dt;
            websiteid.DataTextField = "linkline";
            websiteid.DataValueField = "id";
            websiteid.DataBind();

            // Cleared first because the fixed items are added rather than bound, and loadLists
            // runs a second time in a request after an update.
            newtemplate.Items.Clear();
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

            DataTable dt2 = db.Query("SELECT pagedata, type from infotypes order by type").GetTable();
            newcompasscategory.DataSource = dt2;
            newcompasscategory.DataTextField = "type";
            newcompasscategory.DataValueField = "pagedata";
            newcompasscategory.DataBind();
        }

        protected void Submit_Click(object sender, EventArgs e)
        {
            Elsavel.Data.Database db = new Elsavel.Data.Database();
            // The update and select @@ROWCOUNT run in one batch, so the single result cell holds
            // the number of rows the update changed.
            string sql = @"Update redirects_new set  
                    oldurl = @oldurl,
                    newurl = @newurl,
                    newtemplate = @newtemplate,
                    newcompassid = @newcompassid,
                    newcompasscategory = @newcompasscategory,
                    orig_id = @orig_id,
                    friendlyurl = @friendlyurl,
                    websiteid = @websiteid,
                    redirect_source = @redirect_source,
                    redirect_type = @redirect_type
                where id=@id;
                select @@ROWCOUNT";

            DataTable result = db.Query(sql)
                .Parameter("@oldurl", oldurl.Text)
                .Parameter("@newurl", newurl.Text)
                .Parameter("@newtemplate", newtemplate.SelectedValue)
                .Parameter("@newcompassid", newcompassid.Text)
                .Parameter("@newcompasscategory", newcompasscategory.SelectedValue)
                .Parameter("@orig_id", orig_id.Text)
                .Parameter("@friendlyurl", friendlyurl.Text)
                .Parameter("@websiteid", websiteid.SelectedValue)
                .Parameter("@redirect_source", redirect_source.Text)
                .Parameter("@redirect_type", redirect_type.Text)
                .Parameter("@id", id)
                .GetTable();

            // A missing result row counts as 0.
            int rt = result.Rows.Count > 0 ? result.Rows[0][0].ToInt(0) : 0;

            // Only exactly one updated row counts as success; 0 means no row had this id.
            if (rt == 1)
            {
                Message.Text = "Redirect has been updated.";
                ErrorMessage.Text = "";
                // Lists are rebuilt before each is reset to index 0 and the text boxes are
                // blanked; the fields panel is then hidden and the close panel shown.
                loadLists();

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
                closePanel.Visible = true;
                fields.Visible = false;
            }
            else
            {
                ErrorMessage.Text = "Error with updating redirect.  Please check your values.";
                Message.Text = "";
            }
        }

        /// <summary>
        /// Builds the bridge URL from the referrer, which is split on '/'. The second-last segment
        /// is taken as the site, or the third-last when the second-last is admin. For a referrer
        /// ending host/admin/page.asp, the split ends with host, admin, page.asp, so host is used.
        /// </summary>
        private string validateUser(string sessionValue)
        {
            try
            {
                string[] u = Request.UrlReferrer.ToString().Split('/');
                string siteTitle = u[u.Length - 2];
                if (siteTitle == "admin")
                    siteTitle = u[u.Length - 3];

                string host = "http://" + siteTitle + "/admin/asp2netbridge.asp?q=";

                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(new Uri(host + sessionValue));
                myRequest.ContentType = "text/html";

                myRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;

                if (myRequest.CookieContainer == null)
                    myRequest.CookieContainer = new CookieContainer();
                // Copy all cookies from the original request to the new one.
                foreach (string key in HttpContext.Current.Request.Cookies.Keys)
                {
                    // Only ASPSESSIONID cookies are forwarded; when a cookie has no domain, the
                    // current request's host is used, because the cookie container needs a domain
                    // to accept a cookie.
                    if (key.StartsWith("ASPSESSIONID"))
                    {
                        // Create a new cookie
                        HttpCookie cookie = HttpContext.Current.Request.Cookies[key.ToString()];
                        Cookie newCookie = new Cookie(cookie.Name,
                                                        cookie.Value,
                                                        cookie.Path,
                                                        (!string.IsNullOrEmpty(cookie.Domain))
                                                            ? cookie.Domain
                                                            : HttpContext.Current.Request.Url.Host);
                        myRequest.CookieContainer.Add(newCookie);
                    }
                }

                try
                {
                    // Returns the bridge page's body as text; on a WebException the exception
                    // message is returned instead, so the caller receives one or the other.
                    HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
                    StreamReader reader = new StreamReader(myResponse.GetResponseStream());

                    return reader.ReadToEnd();
                }
                catch (WebException wex)
                {
                    return wex.Message;
                }
            }
            catch
            {
                Response.Redirect("/admin/");
                return "";
            }
        }
    }
}
