/*
 * Lets an admin regenerate sitemap XML files for one site or for every site that has a
 * sitemap_filepath group setting. Page_Load fills two dropdowns from one stories/groupsettings
 * query: one is keyed by id and the other by url. submit_Click turns each chosen site into a file
 * path and calls GetSitemap. GetSitemap fetches the XML over HTTP from the environment's
 * generatesitemapxmlfile.aspx page, and WriteXMLFileLocal saves it to disk. Each step adds green
 * or red HTML to writemessage, which is copied into the outputmessage literal so results and
 * errors show on the page. PingGoogle_Click only builds a link and touches no files.
 */
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Admin
{
    public partial class GenerateSitemap : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the anchor HTML built by PingGoogle_Click and stays null until that handler runs
        /// in the current request.
        /// </summary>
        public string googleurl;
        public string websitedomain;

        /// <summary>
        /// Collects HTML status lines from every GetSitemap and WriteXMLFileLocal call in one
        /// request. As an instance field it starts empty on each request.
        /// </summary>
        public string writemessage = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // An expiry 5000 seconds in the past makes the response already stale, so the site
            // list is not served from a cache.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(-5000));      //Clearcache
            Response.Cache.SetValidUntilExpires(true);
            if (!Page.IsPostBack)
            {
                Database db = new Database();
                // Selects stories in the website category that are archived=1, inside their
                // publish window right now, and joined to a sitemap_filepath group setting, sorted
                // by headline. submit_Click repeats this same query for the all-sites case.
                string q = "select id, Headline, url from stories s inner join groupsettings gs on gs.[group] = s.Association where category={0} and archived=1 and (startpublishdate < getdate() and endpublishdate >= getdate()) and gs.[key]='sitemap_filepath' order by headline".Plug(Website.Category);
                
                DataTable tbl = db.Query(q).GetTable();

                // Inserted before the loop adds the sites, so "All Websites" with value 0 stays
                // first. submit_Click treats value 0 as the all-sites branch.
                if (!IsPostBack) websiteSelect.Items.Insert(0, new ListItem("All Websites", "0"));
                string h = "";
                string s = "";
                string u = "";
                // Both lists get the same headlines in the same order. websiteSelect stores the
                // id, while websiteURLSelect stores the url that PingGoogle_Click uses.
                foreach (DataRow row in tbl.Rows)
                {
                    h = row["Headline"].ToString();
                    s = row["id"].ToString();
                    u = row["url"].ToString();
                    websiteSelect.Items.Add(new ListItem(h, s));
                    websiteURLSelect.Items.Add(new ListItem(h, u));
                }

            }
        }



        protected void submit_Click(object sender, EventArgs e)
        {
            Database db = new Database();
            // A missing or non-numeric value falls back to 0 and so runs the all-sites branch.
            int websiteID = websiteSelect.SelectedValue.ToInt(0);
            string websitename = websiteSelect.SelectedItem.Text;
            string filepath = "";

            if (websiteID > 0) //SPECIFIC microsite selected
            {
                Website w = db.Get(websiteID).ToWebsite();
                // An unknown id stops here with a red message, and no file is written.
                if (w == null)
                {
                    writemessage += "<p style='color:red;'>ERROR with websiteID {0} - Not Found.</p>".Plug(websiteID);
                    outputmessage.Text = writemessage;
                    return;
                }

                string key = "GroupSettings" + websiteID;      

                GroupSettings gs = new GroupSettings();
                List<GroupSetting> groupsettings = gs.GetByGroup(w.settings_key);
                // The key match ignores case, so SITEMAP_FILEPATH would also match.
                GroupSetting setting = groupsettings.FirstOrDefault(f => f.Key.ToUpper() == "sitemap_filepath".ToUpper());
                if (setting.IsSet())
                {
                    // The setting value is joined to the file name with no separator, so it must
                    // end in one. For example, a value of C:\sitemaps\ and url abc give
                    // C:\sitemaps\sitemap_abc.xml.
                    filepath = setting.Value + "sitemap_{0}.xml".Plug(w.url);
                    GetSitemap(websiteID, w.display_name_headline, filepath);
                }
            }
            else        //ALL microsites selected
            {
                //get list of microsites to create sitemaps for
                string q = "select id, Headline, url from stories s inner join groupsettings gs on gs.[group] = s.Association where category={0} and archived=1 and (startpublishdate < getdate() and endpublishdate >= getdate()) and gs.[key]='sitemap_filepath' order by headline".Plug(Website.Category);
                DataTable tbl = db.Query(q).GetTable();

                //process each microsite id selected
                foreach (DataRow row in tbl.Rows)
                {
                    websiteID = row[0].ToInt(0);
                    Website w = db.Get(websiteID).ToWebsite();
                    // Unlike the single-site branch, a missing site only records an error, and the
                    // loop moves on to the next row.
                    if (w == null)
                    {
                        writemessage += "<p style='color:red;'>ERROR with websiteID {0} - Not Found.</p>".Plug(websiteID);
                        continue;
                    }

                    string key = "GroupSettings" + websiteID;

                    GroupSettings gs = new GroupSettings();
                    List<GroupSetting> groupsettings = gs.GetByGroup(w.settings_key);

                    // Sites with no group settings are skipped without any message.
                    if (!groupsettings.IsSet())
                    {
                        continue;
                    }

                    GroupSetting setting = groupsettings.FirstOrDefault(f => f.Key.ToUpper() == "sitemap_filepath".ToUpper());
                    if (setting.IsSet())
                    {
                        filepath = setting.Value + "sitemap_{0}.xml".Plug(w.url);
                        GetSitemap(websiteID, w.display_name_headline, filepath);
                    }
                }
            }

            // Set once after the loop, so the page shows every success and error line from all
            // sites together.
            outputmessage.Text = writemessage;
        }


        /// <summary>
        /// Any exception while building the URL, sending the request or reading the reply is caught
        /// and added to writemessage with its message and stack trace. This way one failing site
        /// does not stop the loop in submit_Click.
        /// </summary>
        protected void GetSitemap(int websiteID, string websitename, string xmlfilepath)
        {
            try
            {
                string url = "";
                // Only prod, dev and local (compared case-insensitively) set a URL. Any other
                // value leaves url empty, so WebRequest.Create throws and the catch reports it.
                string environment = ConfigurationManager.AppSettings["EnvironmentName"];
                if (environment.ToLowerInvariant() == "prod") { url = "https://compass.example/admin/generatesitemapxmlfile.aspx?websiteid={0}".Plug(websiteID); }
                if (environment.ToLowerInvariant() == "dev") { url = "http://stagecompass.example/admin/generatesitemapxmlfile.aspx?websiteid={0}".Plug(websiteID); }

                if (environment.ToLowerInvariant() == "local")
                {
                    // Locally, the generator page is reached on the same port as the current
                    // request.
                    int port = Request.Url.Port;
                    url = "http://localhost:{0}/admin/generatesitemapxmlfile.aspx?websiteid={1}".Plug(port, websiteID);
                }

                WebRequest request = WebRequest.Create(url);
                request.Method = "GET";
                request.ContentType = "application/xml";
                // Timeout is in milliseconds; 1999999999 ms is about 23 days, so the call in
                // practice waits as long as the generator page takes.
                request.Timeout = 1999999999;

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                string result = "";
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    // The whole body is read into one trimmed string first, so the file is written
                    // only after the download completes.
                    result = sr.ReadToEnd().Trim();

                    WriteXMLFileLocal(xmlfilepath, result, websitename);

                    sr.Close();
                    sr.Dispose();
                }
            }
            catch (Exception ex)
            {
                writemessage += "<p style='color:red;'>ERROR with Sitemap XML File {0} for website {1}.<br/>{2}<br/>{3}</p>".Plug(xmlfilepath, websitename, ex.Message, ex.StackTrace);
            }

            outputmessage.Text = writemessage;
        }

        /// <summary>
        /// Replaces the file at xmlfilepath with xmldata and adds a green success line or a red
        /// error line to writemessage. Exceptions are caught and reported rather than thrown to the
        /// caller.
        /// </summary>
        protected void WriteXMLFileLocal(string xmlfilepath, string xmldata, string websitename)
        {
            try
            {
                // A failed delete is ignored because File.CreateText overwrites an existing file
                // anyway. A real access problem then comes from CreateText and is reported by the
                // outer catch.
                if (File.Exists(xmlfilepath))
                {
                    try
                    {
                        File.Delete(xmlfilepath);
                    }
                    catch (Exception ex) { }
                }
                using (StreamWriter sw1 = File.CreateText(xmlfilepath))
                {
                    sw1.Write(xmldata);
                    sw1.Close();
                    sw1.Dispose();
                    // Added only after the data has been written and the writer closed without
                    // error.
                    writemessage += "<p style='color:green;'>Sitemap XML File written to {0} for website {1}.<br/></p>".Plug(xmlfilepath, websitename);
                }
            }
            catch (Exception ex)
            {
                writemessage += "<p style='color:red;'>ERROR with writing Sitemap XML File {0}.<br/>{1}<br/>{2}</p>".Plug(xmlfilepath, ex.Message, ex.StackTrace);
            }
            finally { }
        }





        /// <summary>
        /// Builds a link, not a request. The selected url fills the sitemap host, the
        /// sitemap_{url}.xml file name and the link text, matching the naming used when the file is
        /// saved.
        /// </summary>
        protected void PingGoogle_Click(object sender, EventArgs e)
        {
            String websiteurl = websiteURLSelect.SelectedItem.Value;
            googleurl = "<a href='https://www.google.com/ping?sitemap=https://{0}/magazine/sitemap/sitemap_{0}.xml' target='_blank' style='text-decoration:underline' > >> Cick to Ping Google to index new sitemap for {0}</a>".Plug(websiteurl);
        }

        
    }
}
