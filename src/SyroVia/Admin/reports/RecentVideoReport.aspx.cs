/*
 * Lists recent videos for each checked website and can export them as CSV. submitSearch calls
 * VideoController.GetRecentVideos once per site, passing the txtTake value (default 9) as the
 * count. It stamps each video with its site's cms_name in cms_description and concatenates the
 * results into RecentVideos. Export_Click reruns the search, maps RecentVideos to
 * RecentVideoReportView rows through ToRecentVideoReportReportViews and streams them with
 * CsvHelper. All page state sits in instance fields that start over on each request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Elsavel;
using Elsavel.Data;
using System.Web.UI.WebControls;
using System.IO;
using CsvHelper;
using System.Globalization;
using System.Net.Mail;

namespace SyroVia.Admin.reports
{
    public partial class RecentVideoReport : AdminBasePage
    {
        
        
        /// <summary>
        /// Reused for each checked site inside submitSearch; after the loop it holds the last site
        /// found.
        /// </summary>
        private Website _website { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!IsPostBack)
            {
                // Offers the same website list as the other report pages: category 100 stories
                // with one of four SubTitle values.
                string sql = "select * from stories where category=100 and SubTitle in ('Microsite','Magazine','MagazinePremium','Portal') order by Headline";
                _WebsiteList = db.Query(sql).GetTable().ToWebsites();

                WebsiteBrandList.DataSource = _WebsiteList;
                WebsiteBrandList.DataTextField = "cms_name";
                WebsiteBrandList.DataValueField = "id";
                WebsiteBrandList.DataBind();
                searchDone = false;

            }

        }

        protected void search_submit_Click(object sender, EventArgs e)
        {
            submitSearch(sender, e);
        }

        protected void submitSearch(object sender, EventArgs e)
        {
            // An empty box means 9. Text that is not a number reaches GetRecentVideos as 0 through
            // ToInt(0).
            string take = txtTake.Text.Length > 0 ? txtTake.Text : "9";

            //GET LIST OF SELECTED BRANDS
            List<string> letters = new List<string>();

            foreach (ListItem item in WebsiteBrandList.Items)
            {
                if (item.Selected)
                {

                    letters.Add(item.Value);
                }
            }

            // The list is reset only when something is checked. With nothing checked it keeps its
            // empty per-request value and no lookups run.
            if (letters.Count > 0) { RecentVideos = new List<Video>(); }

            foreach (string s in letters)
            {
                // Non-numeric checkbox values become id 0, and ids that do not resolve to a
                // website are skipped.
                _website = db.Get(s.ToInt(0)).ToWebsite();

                if (_website != null)
                {
                    SyroVia.Web.VideoController vc = new SyroVia.Web.VideoController();

                    // The first playlist id is always excluded. The second is added unless
                    // website_type is magazinepremium in any casing, giving "361646,392217" for
                    // all other sites.
                    string excluded_playlists = "361646";
                    if (_website.website_type.ToLowerInvariant() != "magazinepremium") excluded_playlists += ",392217";

                    List<Elsavel.Data.Video> recentvideos1 = vc.GetRecentVideos(_website, take.ToInt(0), 1, "", "", "", excluded_playlists);

                    foreach (Video v in recentvideos1) {
                        // cms_description is overwritten with the site name so
                        // ToRecentVideoReportReportViews can fill websiteName from it. The video
                        // objects are changed in place.
                        v.cms_description = _website.cms_name;
                    }

                    // Appends this site's videos after the earlier ones, so rows stay grouped in
                    // checkbox order.
                    RecentVideos = RecentVideos.Concat(recentvideos1).ToList();
                }
            }

            searchDone = true;
            
        }

        public List<RecentVideoReportView> _RecentVideoReport = new List<RecentVideoReportView>();

        public bool searchDone = false;

        public List<Video> RecentVideos = new List<Video>();

        protected void Export_Click(object sender, EventArgs e)
        {
            submitSearch(sender, e);

            // Nothing is exported when no site was checked or no videos came back.
            if (RecentVideos == null || RecentVideos.Count == 0) { return; }

            _RecentVideoReport = RecentVideos.ToRecentVideoReportReportViews();

            string sFilename = "Recent_Video_Report_{0}.csv".Plug(DateTime.Now.ToString("MMddyyyy_hhmmss"));
            string sDisposition = "attachment; filename=" + sFilename;
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ClearHeaders();
            HttpContext.Current.Response.ClearContent();
            HttpContext.Current.Response.AddHeader("content-disposition", sDisposition);
            HttpContext.Current.Response.ContentType = "text/csv";
            HttpContext.Current.Response.AddHeader("Pragma", "public");
            using (MemoryStream mem = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(mem))
                {
                    using (StreamReader ms = new StreamReader(mem))
                    {

                        using (var csvWriter = new CsvWriter(writer, CultureInfo.CurrentCulture))
                        {
                            csvWriter.WriteRecords(_RecentVideoReport);
                            writer.Flush();

                            // Rewinds the shared MemoryStream so the reader returns the CSV that
                            // was just written.
                            mem.Position = 0;

                            HttpContext.Current.Response.Write(ms.ReadToEnd());
                        }
                    }

                }
            }
            // Stops the page so only the CSV reaches the browser.
            HttpContext.Current.Response.End();
        }

        protected void Reset_Click(object sender, EventArgs e)
        {
            foreach (ListItem item in WebsiteBrandList.Items)
            {
                if (item.Selected)
                {
                    item.Selected = false;
                }
            }

            txtTake.Text = "";
            // After a reset, RecentVideos is null rather than an empty list.
            RecentVideos = null;

            return;
        }

        public List<Website> _WebsiteList;

        public class RecentVideoReportView
        {
            public int videoID { get; set; }
            public int websiteID { get; set; }
            public string videoTitle { get; set; }
            public string websiteName { get; set; }
            public string activeFlag { get; set; }
            public DateTime startpublishdate { get; set; }
            public DateTime endpublishdate { get; set; }
        }


    }

    public static class RecentVideoReportReportViewDbExtensions
    {
        /// <summary>
        /// Copies each video into a report row, taking websiteName from cms_description as set by
        /// submitSearch and converting the publish dates with ToDate. An empty list gives an empty
        /// result.
        /// </summary>
        public static List<RecentVideoReport.RecentVideoReportView> ToRecentVideoReportReportViews(this List<Video> RecentVideos)
        {
            List<RecentVideoReport.RecentVideoReportView> rvrList = new List<RecentVideoReport.RecentVideoReportView>();

            foreach (Video v in RecentVideos) {
                

                RecentVideoReport.RecentVideoReportView rvr = new RecentVideoReport.RecentVideoReportView
                {
                    videoID = v.id.ToInt(0),
                    videoTitle = v.cms_name.ToStringOr(""),
                    websiteID = v.website.ToInt(0),
                    websiteName = v.cms_description.ToStringOr(""),
                    activeFlag = v.is_active.ToStringOr(""),
                    startpublishdate = v.startpublishdate.ToDate(),
                    endpublishdate = v.endpublishdate.ToDate()
                };
                rvrList.Add(rvr);
            }

            return rvrList;
        }

    }
}
