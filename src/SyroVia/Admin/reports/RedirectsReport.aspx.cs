/*
 * Shows rows of redirects_new joined to their website story and to infotypes, either for all
 * websites or for the one chosen in the websiteid dropdown. loadLists fills the dropdown on first
 * load. FilterSubmit_Click runs the parameterized query, maps the rows with ToRedirectsReportViews
 * and stores their count in totalrecords.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Elsavel;
using Elsavel.Data;


namespace SyroVia.Admin.reports
{
    public partial class RedirectsReport : AdminBasePage
    {
        public int totalrecords = 0;

        public List<RedirectsReportView> _RedirectsReport = new List<RedirectsReportView>();

        public string filterwebsitename = "";

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!IsPostBack)
            {
                loadLists();
            }

        }

        public void loadLists()
        {
            Database db = new Database();

            // The union adds an All Websites row with a null id. ORDER BY applies to the whole
            // union, so that row sorts among the site names by its text rather than always coming
            // first.
            DataTable t4 = db.Query(@"select null as id, 'All Websites' as linkline union SELECT id, linkline from stories where category=100 order by linkline").GetTable();
            websiteid.DataSource = t4;
            websiteid.DataTextField = "linkline";
            websiteid.DataValueField = "id";


            websiteid.DataBind();
        }

        public class RedirectsReportView
        {
            public int oldcompassid;
            public int newcompassid;
            public string oldurl;
            public string newcompasscategory;
            public string friendlyurl;
            public string newurl;
            public string websitename;
            public string redirecttype;
            public string redirectsource;
            public DateTime createdate;
        }

        protected void FilterSubmit_Click(object sender, EventArgs e)
        {
            totalrecords = 0;
            string websiteselect = websiteid.SelectedValue;
            // Both "null" and an empty value become null, so the query's "@id is null" test
            // returns every website.
            if (websiteselect == "null" || websiteselect == "") websiteselect = null;
            // Uses the text of the selected item, such as "for All Websites".
            filterwebsitename = "for {0}".Plug(websiteid.Items.FindByValue(websiteid.SelectedValue).Text);

            Database db = new Database();
            // With @id set to, say, 42, only redirects whose website id is 42 come back. The inner
            // joins also drop redirects that have no matching website or infotypes row.
            _RedirectsReport = db.Query(@"
                                   select  r.oldurl, r.newcompassid, i.[type] as newcompasscategory, r.orig_id as oldcompassid, 
		r.friendlyurl, r.newurl, w.Headline as websitename, r.redirect_type as redirecttype, 
		r.redirect_source as redirectsource, r.date_created as createdate  from redirects_new r
		inner join stories w on w.id = r.websiteid
		inner join infotypes i on i.pagedata = r.newcompasscategory
		where @id is null or w.id = @id
		order by websitename, oldurl, newurl
                ").Parameter("@id", websiteselect).GetTable().ToRedirectsReportViews();
            // Counted after mapping, so it equals the number of rows in _RedirectsReport.
            totalrecords = _RedirectsReport.Count;

            return;
        }
    }

    public static class RedirectsReportViewDbExtensions
    {
        /// <summary>
        /// Maps each row by column alias into a new RedirectsReportView, passing 0 or an empty
        /// string as fallbacks and converting createdate with ToDate.
        /// </summary>
        public static List<RedirectsReport.RedirectsReportView> ToRedirectsReportViews(this DataTable table)
        {
            // Initialize empty list. We will return this at the end.
            List<RedirectsReport.RedirectsReportView> rrvList = new List<RedirectsReport.RedirectsReportView>();

            // loop through the data table
            foreach (DataRow row in table.Rows)
            {
                RedirectsReport.RedirectsReportView rcr = new RedirectsReport.RedirectsReportView
                {
                    oldcompassid = row["oldcompassid"].ToInt(0),
                    newcompassid = row["newcompassid"].ToInt(0),
                    oldurl = row["oldurl"].ToStringOr(""),
                    newcompasscategory = row["newcompasscategory"].ToStringOr(""),
                    friendlyurl = row["friendlyurl"].ToStringOr(""),
                    newurl = row["newurl"].ToStringOr(""),
                    websitename = row["websitename"].ToStringOr(""),
                    redirecttype = row["redirecttype"].ToStringOr(""),
                    redirectsource = row["redirectsource"].ToStringOr(""),
                    createdate = row["createdate"].ToDate()
                };

                //add this row to the list
                rrvList.Add(rcr);
            }

            return rrvList;
        }

    }

}
