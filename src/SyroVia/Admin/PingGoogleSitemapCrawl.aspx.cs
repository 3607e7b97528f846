/*
 * Regenerates sitemap XML files whenever the page is requested, and writes nothing to the
 * response. The websiteID query-string value picks one site; a missing, zero or non-numeric value
 * regenerates every site returned by the stories/groupsettings query. For each site, the
 * sitemap_filepath group setting gives the folder, GetSitemap downloads the XML from the
 * environment's generatesitemapxmlfile.aspx page, and WriteXMLFileLocal saves it. Every failure is
 * swallowed, so the caller gets no sign of whether any file was written.
 */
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
    public class PingGoogleSitemapCrawl : System.Web.UI.Page
    {



        /// <summary>
        /// There is no IsPostBack check, so every hit, postback or not, rewrites the files.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Database db = new Database();
            // ToInt(0) turns a missing or non-numeric value into 0, which selects the all-sites
            // branch. For example, ?websiteID=abc regenerates every site.
            int websiteID = Request.QueryString["websiteID"].ToInt(0);
            string filepath = "";

            if (websiteID > 0) //SPECIFIC microsite selected
            {
                Website w = db.Get(websiteID).ToWebsite();
                // An unknown id ends the request silently.
                if (w == null)
                {
                    return;
                }

                string key = "GroupSettings" + websiteID;       

                GroupSettings gs = new GroupSettings();
                List<GroupSetting> groupsettings = gs.GetByGroup(w.settings_key);
                GroupSetting setting = groupsettings.FirstOrDefault(f => f.Key.ToUpper() == "sitemap_filepath".ToUpper());
                if (setting.IsSet())
                {
                    // No separator is added, so the setting value must already end with one.
                    filepath = setting.Value + "sitemap_{0}.xml".Plug(w.url);
                    GetSitemap(websiteID, w.display_name_headline, filepath);
                }
            }
            else        //ALL microsites selected
            {
                //get list of microsites to create sitemaps for
                string q = "select id, Headline, url from stories s inner join groupsettings gs on gs.[group] = s.Association where category={0} and archived=1 and (startpublishdate < getdate() and endpublishdate >= getdate()) and gs.[key]='sitemap_filepath' order by headline".Plug(Website.Category);
                // This is the same site query as the admin sitemap page: archived=1 stories in the
                // website category, inside their publish window, joined to a sitemap_filepath
                // setting.
                DataTable tbl = db.Query(q).GetTable();

                //process each microsite id selected
                foreach (DataRow row in tbl.Rows)
                {
                    websiteID = row[0].ToInt(0);
                    Website w = db.Get(websiteID).ToWebsite();
                    if (w == null)
                    {
                        continue;
                    }

                    string key = "GroupSettings" + websiteID;           

                    GroupSettings gs = new GroupSettings();
                    List<GroupSetting> groupsettings = gs.GetByGroup(w.settings_key);

                    // Sites without any group settings are skipped.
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
        }

        /// <summary>
        /// Chooses the generator URL from the EnvironmentName app setting: prod, dev or local,
        /// compared case-insensitively, with local reusing this request's port. It then downloads
        /// the XML and saves it. Any exception, including the one from an empty URL for another
        /// environment name, is caught and dropped.
        /// </summary>
        protected void GetSitemap(int websiteID, string websitename, string xmlfilepath)
        {
            try
            {
                string url = "";
                string environment = ConfigurationManager.AppSettings["EnvironmentName"];
                if (environment.ToLowerInvariant() == "prod") { url = "https://compass.example/admin/generatesitemapxmlfile.aspx?websiteid={0}".Plug(websiteID); }
                if (environment.ToLowerInvariant() == "dev") { url = "http://stagecompass.example/admin/generatesitemapxmlfile.aspx?websiteid={0}".Plug(websiteID); }

                if (environment.ToLowerInvariant() == "local")
                {
                    int port = Request.Url.Port;
                    url = "http://localhost:{0}/admin/generatesitemapxmlfile.aspx?websiteid={1}".Plug(port, websiteID);
                }

                WebRequest request = WebRequest.Create(url);
                request.Method = "GET";
                request.ContentType = "application/xml";
                // 1999999999 ms is about 23 days, so the request in effect waits for the generator
                // page to finish.
                request.Timeout = 1999999999;

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                string result = "";
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    result = sr.ReadToEnd().Trim();

                    WriteXMLFileLocal(xmlfilepath, result, websitename);

                    sr.Close();
                    sr.Dispose();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Deletes any existing file, ignoring a failed delete because File.CreateText overwrites
        /// anyway, then writes xmldata. Every exception is swallowed.
        /// </summary>
        protected void WriteXMLFileLocal(string xmlfilepath, string xmldata, string websitename)
        {
            try
            {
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
                }
            }
            catch (Exception ex)
            {
            }
            finally { }
        }


        
    }
}
