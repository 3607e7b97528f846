/*
 * Turns schedule rows into an HTML table string, one tr per row keyed by sch_ID, with every value
 * encoded before it goes into the markup.
 */
using System.Data;
using System.Text;
using System.Web;

namespace SyroVia.Admin
{
    /// <summary>Formats schedule rows (the Schedule table's sch_ columns) as an HTML table for the schedule editor.</summary>
    public class ScheduleImporter
    {
        /// <summary>
        /// No header row is written, and an empty table yields "&lt;table&gt;&lt;/table&gt;". A
        /// DBNull cell renders as an empty cell because its ToString is empty.
        /// </summary>
        public string formatSchedule(DataTable schedule, bool editable)
        {
            var sb = new StringBuilder("<table>");
            foreach (DataRow r in schedule.Rows)
                sb.AppendFormat(editable ? "<tr id='{0}' class='editable'>" : "<tr id='{0}'>", HttpUtility.HtmlAttributeEncode(r["sch_ID"].ToString()))
                  .AppendFormat("<td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>", HttpUtility.HtmlEncode(r["sch_Date"].ToString()),
                      HttpUtility.HtmlEncode(r["sch_StartTime"].ToString()), HttpUtility.HtmlEncode(r["sch_ShowTitle"].ToString()), HttpUtility.HtmlEncode(r["sch_EpisodeTitle"].ToString()));
            return sb.Append("</table>").ToString();
        }
    }
}
