/*
 * Converts a DataTable of redirect records into RedirectsReport.RedirectsReportView objects, one
 * per row and in table order.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Odbc;
using System.Web;

using System.Data;
using Elsavel;
using System.Collections.Generic;

using Elsavel.Data;
using System.Web.UI.HtmlControls;

namespace SyroVia.Admin.reports
{
    public static class RedirectsReportViewDbExtensions
    {
        /// <summary>
        /// Reads each column by name, so the table must contain all ten listed columns. The two ids
        /// use 0 and the text columns "" as their fallback values, and createdate goes through
        /// ToDate.
        /// </summary>
        public static List<RedirectsReport.RedirectsReportView> ToRedirectsReportViews(this DataTable table)
        {
            var result = new List<RedirectsReport.RedirectsReportView>();
            foreach (DataRow row in table.Rows)
            {
                RedirectsReport.RedirectsReportView data = new RedirectsReport.RedirectsReportView()
                {
                    oldcompassid = ObjectExtensions.ToInt(row["oldcompassid"],0),
                    newcompassid = ObjectExtensions.ToInt(row["newcompassid"], 0),
                    oldurl = ObjectExtensions.ToStringOr(row["oldurl"], ""),
                    newcompasscategory = ObjectExtensions.ToStringOr(row["newcompasscategory"], ""),
                    friendlyurl = ObjectExtensions.ToStringOr(row["friendlyurl"], ""),
                    newurl = ObjectExtensions.ToStringOr(row["newurl"], ""),
                    websitename = ObjectExtensions.ToStringOr(row["websitename"], ""),
                    redirecttype = ObjectExtensions.ToStringOr(row["redirecttype"], ""),
                    redirectsource = ObjectExtensions.ToStringOr(row["redirectsource"], ""),
                    createdate = ObjectExtensions.ToDate(row["createdate"])
                };
                result.Add(data);
            }
            return result;
        }       
    }
}
