/*
 * Admin form that creates Compass users and grants them access to info types. The first request
 * fills InfoTypesCheckBoxList from the infotypes table. Submit_Click then looks the login up in
 * users and either shows an existing user's current permissions or creates the user through
 * insert_compass_user. It finally writes one insert_compass_permission row for each checked info
 * type. validateUser fetches the body of an asp2netbridge.asp page on the referring host and
 * forwards the classic ASP session cookies with the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Elsavel.Data;

namespace Elsavel
{
    public class CompassUserManager : Page
    {
        protected Literal Message;
        protected Literal Permissions;
        protected CheckBoxList permissionsCheckBoxList;
        protected TextBox UserID;
        protected TextBox Password;
        protected TextBox FirstName;
        protected TextBox LastName;
        protected CheckBoxList InfoTypesCheckBoxList;
        protected Button submit;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Binding only on the first request keeps the user's checkbox choices across the
            // postback that runs Submit_Click.
            if (!IsPostBack)
            {
                loadCheckboxList();
                Message.Text = "";
                this.Permissions.Text = "";
            }
        }

        public void loadCheckboxList()
        {
            Database db = new Database();
            // Each checkbox shows an info type's Type and carries its pageData, which later
            // becomes the @PageData of a permission row.
            System.Data.DataTable AllInfoTypes = db.Query("SELECT [pageData], [Type] from infotypes order by [type]").GetTable();

            InfoTypesCheckBoxList.DataSource = AllInfoTypes;
            InfoTypesCheckBoxList.DataTextField = "Type";
            InfoTypesCheckBoxList.DataValueField = "pageData";
            InfoTypesCheckBoxList.DataBind();
        }

        protected void Submit_Click(object sender, EventArgs e)
        {
            Message.Text = "";
            Database db = new Database();
            //add the user to the db and then get back the id of the new user.  
            int newUserID = 0;

            System.Data.DataTable existingUser = db.Query("select * from users where userid=@UserID").Parameter("@UserID", UserID.Text).GetTable();
            // A login that is already in users takes this branch, and the ID of the first matching
            // row is used instead of inserting a new user.
            if (existingUser.Rows.Count > 0)
            {
                newUserID = existingUser.Rows[0]["ID"].ToInt(0);
                if (newUserID > 0)
                {
                    //Populate a table to see if the user already has permissions

                    System.Data.DataTable permissions = db.Query(@"select it.pageData as pageData, it.Type from infotypes it
                        inner join permissions p on p.pagedata = it.pagedata
                        where p.Userid = " + newUserID.ToString() + " order by[type]").GetTable();

                    //Set All Checkboxes below to checked = true
                    this.permissionsCheckBoxList.DataSource = permissions;
                    this.permissionsCheckBoxList.DataTextField = "Type";
                    this.permissionsCheckBoxList.DataValueField = "pageData";
                    this.permissionsCheckBoxList.DataBind();

                    // The list was just bound from these same rows, so each pageData lookup finds
                    // its item and every current permission is shown ticked.
                    for (int i = 0; i < permissions.Rows.Count; i++)
                    {
                        System.Web.UI.WebControls.ListItem currentCheckbox = this.permissionsCheckBoxList.Items.FindByValue(permissions.Rows[i]["pagedata"].ToString());
                        currentCheckbox.Selected = true;
                    }
                    // An existing user who already has permissions stops here. A user with none
                    // falls through and is granted the checked info types below.
                    if (permissions.Rows.Count > 0)
                    {
                        this.permissionsCheckBoxList.Visible = true;
                        Message.Text = "User already exists with access to the following InfoTypes.";
                        return;
                    }

                }
            }
            else
            {
                try
                {
                    // The procedure's result is read as the first cell of its first row and taken
                    // as the new user's ID. Any exception ends with the error message, including
                    // an empty result where Rows[0] cannot be read.
                    newUserID = db.Sproc("insert_compass_user").Parameter("@FirstName", FirstName.Text.Trim()).Parameter("@LastName", LastName.Text.Trim())
                    .Parameter("@UserID", UserID.Text.Trim()).Parameter("@Password", Password.Text.Trim()).GetTable().Rows[0][0].ToInt(0);
                }
                catch (Exception)
                {
                    Message.Text = "Error adding user to compass. Contact an administrator.";
                    return;
                }
            }

            IEnumerable<string> selectedItems =
                from ListItem item in InfoTypesCheckBoxList.Items
                where item.Selected
                select item.Value;

            // Permissions are written only when an ID above zero was found or created.
            if (newUserID > 0)
            {
                foreach (string x in selectedItems)
                {
                    int rowsaffected = 0;
                    try
                    {
                        // Every checked type is granted with CanAdd 1 and CanDelete 0. A failure
                        // stops the loop, and the rows already inserted for earlier types stay in
                        // place.
                        rowsaffected = db.Sproc("insert_compass_permission").
                            Parameter("@UserID", newUserID.ToInt(0)).
                            Parameter("@PageData", x.ToInt(0)).
                            Parameter("@CanAdd", 1).
                            Parameter("@CanDelete", 0).Execute();
                    }
                    catch (Exception)
                    {
                        Message.Text = "Error adding permissions. Contact administrator.";
                        return;
                    }
                }
            }

            Message.Text = "Compass User Created Successfully.";
            FirstName.Text = "";
            LastName.Text = "";
            UserID.Text = "";
            Password.Text = "";
            // Rebinding the info types clears the ticks before the next entry.
            loadCheckboxList();

        }



        /// <summary>
        /// Picks the host from the referrer path. For a referrer ending in /host/admin/page.asp the
        /// split's second-to-last part is admin, so the third-to-last part, host, is used instead.
        /// </summary>
        private string validateUser(string sessionValue)
        {

            string[] siteparts = Request.UrlReferrer.ToString().Split('/');
            string site = siteparts[siteparts.Length - 2];
            if (site == "admin")
                site = siteparts[siteparts.Length - 3];

            System.Uri uriAddress = new System.Uri("http://" + site + "/admin/asp2netbridge.asp?q=" + sessionValue);

            System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uriAddress);
            req.ContentType = "text/html";
            req.Credentials = System.Net.CredentialCache.DefaultCredentials;
            // Get the ASP.Net session cookies and setup the cookie container
            // so that HttpWebRequest will pick them up on the outbound request
            if (req.CookieContainer == null)
                req.CookieContainer = new System.Net.CookieContainer();
            // Only the ASPSESSIONID cookies are copied, so the bridge page sees the same classic
            // ASP session. A cookie with no domain is given the current request's host.
            foreach (string cookieName in System.Web.HttpContext.Current.Request.Cookies.Keys)
            {
                if (cookieName.StartsWith("ASPSESSIONID"))
                {
                    HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies[cookieName.ToString()];
                    req.CookieContainer.Add(new System.Net.Cookie(cookie.Name, cookie.Value, cookie.Path,
                    string.IsNullOrEmpty(cookie.Domain) ? System.Web.HttpContext.Current.Request.Url.Host : cookie.Domain));
                }
            }

            // A WebException is not rethrown. Its message text is returned in place of the
            // response body, so callers get a string in both cases.
            try
            {
                System.Net.HttpWebResponse resp = (System.Net.HttpWebResponse)req.GetResponse();
                System.IO.StreamReader sr = new System.IO.StreamReader(resp.GetResponseStream());

                return sr.ReadToEnd();
            }
            catch (System.Net.WebException ex)
            {
                return ex.Message;
            }

        }

    }
}
