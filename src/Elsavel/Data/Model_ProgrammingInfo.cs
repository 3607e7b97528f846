/*
 * Defines ProgrammingInfo, which holds a text field and four DateTime values besides the common
 * publish fields, and the extension methods that fill it from query rows. The row overload reads
 * each column directly. The list overload calls it for every row, and the single-item overload
 * calls it for the first row or returns null.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public class ProgrammingInfo
    {
        /// <summary>
        /// The static getter returns a fixed number shared by all instances.
        /// </summary>
        public static int Category { get { return 142; } }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        /// <summary>
        /// PrimetimeDOW is free text read from StringData9, not a DayOfWeek value, so its format is
        /// whatever the stored string holds.
        /// </summary>
        public string PrimetimeDOW { get; set; }
        /// <summary>
        /// The four DateTime properties come from Date1 through Date4 in order: StartTime, EndTime,
        /// then the On_Tonight start and end.
        /// </summary>
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime On_Tonight_StartTime { get; set; }
        public DateTime On_Tonight_EndTime { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

    public static class DataTableExtensionsProgrammingInfo
    {
        public static List<ProgrammingInfo> ToProgrammingInfos(this DataTable table)
        {
            List<ProgrammingInfo> list = new List<ProgrammingInfo>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToProgrammingInfo());
            }
            return list;
        }

        /// <summary>
        /// An empty table yields null; otherwise only Rows[0] is mapped.
        /// </summary>
        public static ProgrammingInfo ToProgrammingInfo(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToProgrammingInfo();
        }

        /// <summary>
        /// Every column is indexed directly, so a missing one throws; the Date columns pass through
        /// ToDate just like the publish dates.
        /// </summary>
        public static ProgrammingInfo ToProgrammingInfo(this DataRow row)
        {
            var item = new ProgrammingInfo();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.PrimetimeDOW = row["StringData9"].ToString();
            item.StartTime = row["Date1"].ToDate();
            item.EndTime = row["Date2"].ToDate();
            item.On_Tonight_StartTime = row["Date3"].ToDate();
            item.On_Tonight_EndTime = row["Date4"].ToDate();
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();
            return item;
        }
    }
}
