/*
 * Builds a report that pairs related stories (aliased videoID/videoName) with their parent stories
 * (homepageid/homepagename) from relatedcontent, and lets an admin view it or download it as CSV.
 * OnLoad fills the WebsiteBrandList checkboxes with website stories and seeds the report from a
 * query that returns no rows. submitSearch turns the checked websites into an intdata2 filter and
 * runs the real query. Export_Click reruns that search and streams the rows through CsvHelper.
 * ToArticleVideoPlaylistReportViews maps the query's column aliases onto
 * ArticleVidoePlaylistReportView objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.Compilation;
using System.Web.Configuration;
using System.Web.Http.Controllers;
using System.Web.Http.Hosting;
using System.Net.Http.Headers;
using System.Net.Http;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System.IO;
using CsvHelper;
using System.Globalization;
using System.Web.UI.WebControls;

namespace SyroVia.Admin.reports
{
    /// <summary>
    /// Page state lives in instance fields, so the report list and searchDone start empty and false
    /// on every request. They are refilled only by OnLoad on first load or by submitSearch.
    /// </summary>
    public class ArticleVideoPlaylist : AdminBasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected CheckBoxList WebsiteBrandList;
        protected Button Reset;
        protected Button btnSubmit;
        protected Button Export;

        /// <summary>
        /// Holds the rows shown on the page and written by Export_Click. Each query replaces the
        /// list; nothing is appended to it.
        /// </summary>
        public List<ArticleVidoePlaylistReportView> _ArticleVideoPlaylistReport = new List<ArticleVidoePlaylistReportView>();

        /// <summary>
        /// True only after submitSearch has run in the current request.
        /// </summary>
        public bool searchDone = false;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!IsPostBack)
            {
                // Only category 100 stories whose SubTitle is one of the four listed types are
                // offered. cms_name is the checkbox text and id is its value.
                string sql = "select * from stories where category=100 and SubTitle in ('Microsite','Magazine','MagazinePremium','Portal') order by Headline";
                List<Website> _WebsiteList = db.Query(sql).GetTable().ToWebsites();

                WebsiteBrandList.DataSource = _WebsiteList;
                WebsiteBrandList.DataTextField = "cms_name";
                WebsiteBrandList.DataValueField = "id";
                WebsiteBrandList.DataBind();
                // The 1=0 condition returns no rows, so the list starts empty while the query
                // keeps the same columns as the real search.
                _ArticleVideoPlaylistReport = db.Query("\r\n                        select v.id as videoID, v.linkline as videoName, h.id as homepageid, h.linkline as homepagename \r\n\r\n                        from relatedcontent rc\r\n                        inner join stories v on v.id = rc.relatedid\r\n                        inner join stories h on h.id = rc.contentid\r\n\r\n                        where rc.contenttype = 202\r\n                        and rc.subcontenttype=13\r\n                        and h.category=326\r\n                        and (h.id != 370753 and h.id != 452325)\r\n\r\n                        and 1=0     --used to pull schema with no results as default\r\n\r\n                        order by h.id, rc.sequence\r\n\r\n                ").GetTable().ToArticleVideoPlaylistReportViews();
                searchDone = false;
            }
        }

        protected void search_submit_Click(object sender, EventArgs e)
        {
            submitSearch(sender, e);
        }

        protected void submitSearch(object sender, EventArgs e)
        {

            //GET LIST OF SELECTED BRANDS
            List<string> letters = new List<string>();

            foreach (ListItem item in WebsiteBrandList.Items)
            {
                if (item.Selected)
                {

                    letters.Add(item.Value);
                }
            }

            string sql = @"
                    select v.id as videoID, v.linkline as videoName, h.id as homepageid, h.linkline as homepagename 

                    from relatedcontent rc
                    inner join stories v on v.id = rc.relatedid
                    inner join stories h on h.id = rc.contentid

                    where rc.contenttype = 202
                    and rc.subcontenttype=13
                    and h.category=326
                    and (h.id != 370753 and h.id != 452325)
                ";
            

            // With nothing checked, no query runs and the list keeps its empty per-request value.
            // Export_Click then returns without sending anything.
            if (letters.Count > 0)
            {
                // Each checked value goes through ToInt(0) before it is put into the SQL, so a
                // non-numeric value becomes 0. For example, checked values 12 and 40 give "and
                // h.intdata2 in (12,40)".
                string[] includedSites = letters.Select((siteId, index) => siteId.ToInt(0).ToString()).ToArray(); // Build a string array

                sql += "  and h.intdata2 in ({0})".Plug(string.Join(",", includedSites));
                // ORDER BY has to come after the IN filter, because the base SQL ends with its
                // WHERE conditions.
                sql += " order by h.id, rc.sequence ";
                _ArticleVideoPlaylistReport = db.Query(sql).GetTable().ToArticleVideoPlaylistReportViews();
            }



            searchDone = true;
        }

        /// <summary>
        /// Re-runs the search from the current checkbox state, because results from an earlier
        /// request are not kept in the instance fields.
        /// </summary>
        protected void Export_Click(object sender, EventArgs e)
        {
            submitSearch(sender, e);

            // For an empty result no CSV is sent, and the page renders normally.
            if (_ArticleVideoPlaylistReport == null || _ArticleVideoPlaylistReport.Count == 0) { return; }

   

            
            // hh is the 12-hour clock with no AM/PM marker in the file name.
            string sFilename = "Article_Video_Playlist_Report_{0}.csv".Plug(DateTime.Now.ToString("MMddyyyy_hhmmss"));
            string sDisposition = "attachment; filename=" + sFilename;
            // Clearing first removes anything already buffered, so the download holds only the
            // CSV.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ClearHeaders();
            HttpContext.Current.Response.ClearContent();
            HttpContext.Current.Response.AddHeader("content-disposition", sDisposition);
            HttpContext.Current.Response.ContentType = "text/csv";
            HttpContext.Current.Response.AddHeader("Pragma", "public");
            // The writer and the reader share one MemoryStream. Records are written and flushed,
            // then the position is reset to 0 so the reader can read the whole text back for
            // Response.Write.
            using (MemoryStream mem = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(mem))
                {
                    using (StreamReader ms = new StreamReader(mem))
                    {

                        using (var csvWriter = new CsvWriter(writer, CultureInfo.CurrentCulture))
                        {
                            csvWriter.WriteRecords(_ArticleVideoPlaylistReport);
                            writer.Flush();

                            // Without this rewind the reader would start at the end of the written
                            // data and return nothing.
                            mem.Position = 0;

                            HttpContext.Current.Response.Write(ms.ReadToEnd());
                        }
                    }

                }
            }
            // Ends the response so no page markup follows the CSV.
            HttpContext.Current.Response.End();
        }

        /// <summary>
        /// Only unchecks the boxes. The report list is already empty on this postback because
        /// nothing queries it.
        /// </summary>
        protected void Reset_Click(object sender, EventArgs e)
        {
            foreach (ListItem item in WebsiteBrandList.Items)
            {
                if (item.Selected)
                {
                    item.Selected = false;
                }
            }

            return;
        }


        /// <summary>
        /// Property names match the SQL aliases and become the CSV header columns.
        /// </summary>
        public class ArticleVidoePlaylistReportView
        {
            public int videoID { get; set; }
            public int homepageid { get; set; }
            public string videoName { get; set; }
            public string homepagename { get; set; }
        }


    }

    public static class ArticleVideoPlaylistReportViewDbExtensions
    {
        /// <summary>
        /// Reads videoID, homepageid, videoName and homepagename by name, passing 0 or an empty
        /// string as fallbacks. An empty table gives an empty list.
        /// </summary>
        public static List<ArticleVideoPlaylist.ArticleVidoePlaylistReportView> ToArticleVideoPlaylistReportViews(this DataTable table)
        {
            // Initialize empty list. We will return this at the end.
            List<ArticleVideoPlaylist.ArticleVidoePlaylistReportView> cvmList = new List<ArticleVideoPlaylist.ArticleVidoePlaylistReportView>();

            // loop through the data table
            foreach (DataRow row in table.Rows)
            { 
                ArticleVideoPlaylist.ArticleVidoePlaylistReportView cvm = new ArticleVideoPlaylist.ArticleVidoePlaylistReportView
                {
                    videoID = row["videoID"].ToInt(0),
                    homepageid = row["homepageid"].ToInt(0),
                    videoName = row["videoName"].ToStringOr(""),
                    homepagename = row["homepagename"].ToStringOr(""),
                };

                //add this row to the list
                cvmList.Add(cvm);
            }

            return cvmList;
        }

    }
}
