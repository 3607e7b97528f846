/*
 * Regenerates the sitemap XML file for each active website record in one pass and reports the
 * outcome as HTML. Page_Load reads the website ids and resolves each site's sitemap_filepath group
 * setting. It then downloads the sitemap XML from an admin page chosen by the EnvironmentName
 * setting and hands it to WriteXMLFile, which replaces the file on disk. Both methods append
 * progress and errors to writemessage, which is shown in outputmessage at the end. A failure for
 * one site is logged and the loop moves on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using System.Net;
using System.Net.Http;
using System.IO;
using Elsavel.Data;
using System.Data;

namespace SyroVia
{
    public class WriteSitemapXMLFile : System.Web.UI.Page
    {
        public string writemessage;
        public int websiteID;
        public ILog log;
        protected Literal outputmessage;
        protected void Page_Load(object sender, EventArgs e)
        {
            log = LogFactory.Create();
            writemessage = "<h1>Write Sitemap XML Files For All Sites</h1><p>started @ {0}</p>".Plug(DateTime.Now.ToString());
            Database DBcompass = new Database();

            // Each row is a website id: a record of Website.Category that has archived=1 and whose
            // publish window contains the current time.
            var q = "select id from stories where category={0} and archived=1 and (startpublishdate < getdate() and endpublishdate >= getdate())".Plug(Website.Category);
            DataTable dt = DBcompass.Query(q).GetTable();
            foreach (DataRow dr in dt.Rows)
            {
                websiteID = dr[0].ToInt();
                var website = DBcompass.Get(websiteID).ToWebsite();
                if (website == null)
                {
                    writemessage += "<p style='color:red;'>ERROR with websiteID {0} - Not Found.</p>".Plug(websiteID);
                    continue;
                }
                string cachekeyGroupSettings = "GroupSettings" + websiteID;
                var groupsettings = new GroupSettings();
                List<GroupSetting> groupsettingsList = groupsettings.GetByGroup(website.settings_key);
                // Sites without group settings or without a sitemap_filepath setting are skipped
                // with no message. Otherwise the file name is that path followed by sitemap_, the
                // site url and .xml.
                if (!groupsettingsList.IsSet()) continue;
                var groupsetting = groupsettingsList.FirstOrDefault(f => f.Key.ToUpper() == "sitemap_filepath".ToUpper());
                string sitemapfilepath = "";
                if (groupsetting.IsSet())
                    sitemapfilepath = groupsetting.Value + "sitemap_{0}.xml".Plug(website.url);
                else
                    continue;

                string TXT_URL = "";
                try
                {
                    string environmentName = System.Configuration.ConfigurationManager.AppSettings["EnvironmentName"];
                    // Only prod, dev and local choose a URL. Any other value leaves TXT_URL empty,
                    // so WebRequest.Create throws; a missing EnvironmentName also throws, at
                    // ToLowerInvariant. Both are handled by the catch below.
                    if (environmentName.ToLowerInvariant() == "prod")
                        TXT_URL = "https://compass.example/admin/generatesitemapxmlfile.aspx?websiteid={0}".Plug(websiteID);
                    if (environmentName.ToLowerInvariant() == "dev")
                        TXT_URL = "http://stagecompass.example/admin/generatesitemapxmlfile.aspx?websiteid={0}".Plug(websiteID);
                    if (environmentName.ToLowerInvariant() == "local")
                    {
                        int portnumber = Request.Url.Port;
                        TXT_URL = "http://localhost:{0}/admin/generatesitemapxmlfile.aspx?websiteid={1}".Plug(portnumber, websiteID);
                    }

                    WebRequest request = WebRequest.Create(TXT_URL);
                    request.Method = "GET";
                    request.ContentType = "application/xml";
                    // Timeout is in milliseconds, and 1999999999 is roughly 23 days, so a slow
                    // generation request is waited out.
                    request.Timeout = 1999999999;
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    string xmldata = "";
                    using (var dataStream = new StreamReader(response.GetResponseStream()))
                    {
                        // The body is trimmed of leading and trailing whitespace before it is
                        // written.
                        string xmlData = dataStream.ReadToEnd().Trim();
                        WriteXMLFile(sitemapfilepath, xmlData, website.display_name_headline);

                        dataStream.Close();
                        dataStream.Dispose();
                    }
                    
                }
                catch (Exception ieox)
                {
                    // A failure for one site is logged with the target path and reported in red,
                    // then the loop continues with the next website.
                    log.Exception(ieox,ieox.Message+ ":" + ieox.StackTrace + "::::" + sitemapfilepath);
                    writemessage += "<p style='color:red;'>ERROR with Sitemap XML File {0} for website {1}.<br/>{2}<br/>{3}</p>".Plug(sitemapfilepath, website.display_name_headline, ieox.Message, ieox.StackTrace);
                    continue;
                }
            }
            writemessage += "<p>writing completed at {0}</p>".Plug(DateTime.Now.ToString());
            outputmessage.Text = this.writemessage;
        }

        /// <summary>
        /// Writes xmldata to xmlfilepath, replacing any existing file, and appends a success or
        /// error line to writemessage; it relies on log having been created in Page_Load.
        /// </summary>
        protected void WriteXMLFile(string xmlfilepath, string xmldata, string websiteName)
        {
            try
            {
                if (File.Exists(xmlfilepath))
                {
                    try
                    {
                        // A failed delete is only logged, and File.CreateText below still
                        // truncates and overwrites the existing file if it can open it.
                        File.Delete(xmlfilepath);
                    }
                    catch (Exception ieox)
                    {
                        log.Exception(ieox, ieox.Message + ":" + ieox.StackTrace + "::::" + xmlfilepath);
                    }
                }
                // File.CreateText writes UTF-8 text and throws if the directory does not exist,
                // which the outer catch reports.
                using (StreamWriter sw = File.CreateText(xmlfilepath))
                {
                    string sxml = xmldata;
                    sw.Write(sxml);

                    sw.Close();
                    sw.Dispose();
                    writemessage += "Sitemap XML File written to {0} for website {1}.<br/>".Plug(xmlfilepath, websiteName);
                }
            }
            catch (Exception ieox)
            {
                log.Exception(ieox, ieox.Message + ":" + ieox.StackTrace);
                writemessage += "<p style='color:red;'>ERROR with writing Sitemap XML File {0}.<br/>{1}<br/>{2}</p>".Plug(xmlfilepath, ieox.Message, ieox.StackTrace);
            }
            finally
            {
            }
        }
    }
}
