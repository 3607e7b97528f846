/*
 * Sends every request for this page to a permanent redirect, with the target taken from the
 * redirects_new table. OnLoad works out an article id, builds several spellings of the requested
 * path and looks each one up: first within the websiteid query value, then across all websites,
 * and last by orig_id. The first lookup that returns rows ends the search. If no row gives a
 * usable newurl, the request goes to /default.aspx.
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
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class Article : System.Web.UI.Page
    {
        //globals
        protected int articleID { get; set; }
        protected string articleType { get; set; }
        protected string key { get; set; }
        

        protected int orig_id { get; set; }
        protected int newurl { get; set; }

        protected int page { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The route value wins, and the query values are read only while the id is still 0.
            // Convert.ToInt32 of a missing query value (null) gives 0, so the next fallback runs.
            articleID = ObjectExtensions.ToInt(this.Page.RouteData.Values["id"], 0);

            if (articleID == 0) articleID = System.Convert.ToInt32(Request.QueryString["article-id"]);
            if (articleID == 0) articleID = System.Convert.ToInt32(Request.QueryString["id"]);
            

            //redirection for non existant urls
            string newpathtoRedirect = "/default.aspx";
            // PathAndQuery keeps the query string, so stored oldurl values are matched against
            // path plus query unless a variant below strips it.
            string oldurl = Request.Url.PathAndQuery;
            int websiteid = 0;

            // A missing websiteid gives 0, which is still used as the filter in the website-scoped
            // lookups.
            websiteid = System.Convert.ToInt32(Request.QueryString["websiteid"]);
            string encodedURL_Param = System.Web.HttpUtility.UrlEncode(oldurl);
            string unencodedURL_Param = System.Web.HttpUtility.UrlDecode(oldurl);
            unencodedURL_Param = unencodedURL_Param.Replace("\\", "");
            //url without query_string
            string paramurl = "";
            // paramurl is the path before the first '?'. It stays empty when there is no query or
            // the '?' comes first.
            if (unencodedURL_Param.IndexOf("?") > 0)
                paramurl = unencodedURL_Param.Substring(0, unencodedURL_Param.IndexOf("?"));
            //remove trailing slash
            string newVal = "";
            // newVal drops one trailing slash, so "/news/story/" becomes "/news/story". It stays
            // empty when the string does not end in '/' or its only '/' is at position 0.
            if (unencodedURL_Param.LastIndexOf("/") > 0 &&
                unencodedURL_Param.LastIndexOf("/") == (unencodedURL_Param.Length - 1))
                newVal = unencodedURL_Param.Substring(0, unencodedURL_Param.LastIndexOf("/"));

            string newVal1 = "";
            // newVal1 drops the leading slash, so "/news/story/" gives "news/story/".
            if (unencodedURL_Param.StartsWith("/"))
                newVal1 = unencodedURL_Param.Substring(1);

            string newVal2 = "";
            // newVal2 adds a missing trailing slash; for "/news/story/" it stays empty.
            if (!unencodedURL_Param.EndsWith("/"))
                newVal2 = unencodedURL_Param + "/";


            Elsavel.Data.Database _db = new Elsavel.Data.Database(null, null);
            // Each lookup runs only while the one before it found no rows. The order is: no
            // leading slash, full decoded path, path without query, added slash, removed slash.
            // The scoped pass comes first, then the unscoped one.
            System.Data.DataTable dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid").Parameter("@oldurl", newVal1).Parameter("@websiteid", websiteid).GetTable();
            if (dtRedirects.Rows.Count == 0)
            {
                dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid").Parameter("@oldurl", unencodedURL_Param).Parameter("@websiteid", websiteid).GetTable();
            }
            if (dtRedirects.Rows.Count == 0)
            {
                dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid").Parameter("@oldurl", paramurl).Parameter("@websiteid", websiteid).GetTable();
            }

            if (dtRedirects.Rows.Count == 0)
            {
                dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid").Parameter("@oldurl", newVal2).Parameter("@websiteid", websiteid).GetTable();
            }
            if (dtRedirects.Rows.Count == 0)
            {
                dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid").Parameter("@oldurl", newVal).Parameter("@websiteid", websiteid).GetTable();
            }
            
            //find by url only if no match by url and website
            if(dtRedirects.Rows.Count == 0)
            {
                dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl").Parameter("@oldurl", newVal1).GetTable();
            }
            if (dtRedirects.Rows.Count == 0)
            {
                dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid").Parameter("@oldurl", unencodedURL_Param).Parameter("@websiteid", websiteid).GetTable();
            }
            if (dtRedirects.Rows.Count == 0)
            {
                dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl").Parameter("@oldurl", unencodedURL_Param).GetTable();
            }
            if (dtRedirects.Rows.Count == 0)
            {
                dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl").Parameter("@oldurl", paramurl).GetTable();
            }

            if (dtRedirects.Rows.Count == 0)
            {
                dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl").Parameter("@oldurl", newVal2).GetTable();
            }
            if (dtRedirects.Rows.Count == 0)
            {
                dtRedirects = _db.Query("select * from redirects_new where oldurl=@oldurl").Parameter("@oldurl", newVal).GetTable();
            }
            if (dtRedirects.Rows.Count == 0)
            {
                // As a last resort, rows recorded against the old article id for this website are
                // used.
                dtRedirects = _db.Query("select * from redirects_new where orig_id=@origid and websiteid=@websiteid").Parameter("@origid", articleID).Parameter("@websiteid", websiteid).GetTable();
            }
            //for manually entering urls
            foreach (DataRow r in dtRedirects.Rows)
            {
                string oldRedirecturl = r["oldurl"].ToStringOrNull();
                string newRedirecturl = r["newurl"].ToStringOrNull();
                int newcompassid = r["newcompassid"].ToInt(0);
                // When several rows match, each nonblank newurl overwrites the previous one, so
                // the last such row returned wins.
                if (!string.IsNullOrWhiteSpace(newRedirecturl))
                {
                    newpathtoRedirect = newRedirecturl.Trim();
                }
            }

            // RedirectPermanent answers with a 301, which browsers and crawlers may cache.
            Response.RedirectPermanent(newpathtoRedirect);
        }
    }
}
