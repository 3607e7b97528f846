/*
 * Turns query results into report objects and counts Stories rows of one category by creation
 * date, either for one window or month by month. The monthly version builds one SELECT per month
 * and joins them with UNION into a single statement. It then maps each result row to an
 * UploadCount.
 */
using System;
using System.Collections.Generic;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Admin
{
    public static class TranscodeDbExtensions 
    {
        /// <summary>
        /// Maps each row to a Transcode by the column names shown. A missing column makes the
        /// DataRow indexer throw, so the table must carry all nine.
        /// </summary>
        public static List<TranscodingReport.Transcode> ToTranscodes (this System.Data.DataTable table) 
        {
            List<TranscodingReport.Transcode> list = new List<TranscodingReport.Transcode>();

            foreach (System.Data.DataRow row in table.Rows)
            {
                TranscodingReport.Transcode transcode = new TranscodingReport.Transcode
                {
                    Id = row["Id"].ToInt(),
                    LinkLine = row["LinkLine"].ToStringOr(""),
                    Status = row["Status"].ToStringOr(""),
                    Filename = row["Filename"].ToStringOr(""),
                    FileSize = row["FileSize"].ToStringOr(""),
                    IdentifiedTime = row["IdentifiedTime"].ToDate(),
                    TranscodedTime = row["TranscodedTime"].ToDate(),
                    TranscodeDuration = row["TranscodeDuration"].ToInt(),
                    VideoLengthSeconds = row["VideoLengthSeconds"].ToInt(),
                };
                list.Add(transcode);
            }

            return list;
        }
        
        /// <summary>
        /// The window excludes start and includes end, so a story created exactly at end is counted
        /// and one created exactly at start is not.
        /// </summary>
        public static int GetUploadCount (this Database db, DateTime start, DateTime end)
        {
            return db.Query(@"SELECT COUNT(Id) FROM Stories WHERE Category = 202 AND CreateDate > @Start AND CreateDate <= @End")
                .Parameter("@Start", start)
                .Parameter("@End", end)
                .GetTable().Rows[0][0].ToInt();
        }


        public static List<UploadCount> GetTrailingMonthlyUploadCount (this Database db, DateTime? endMonth = null, int numberOfTrailingMonths = 12)
        {
            if (!endMonth.HasValue) endMonth = DateTime.Now;
            // Truncating to the first of the month gives the same result for any day in that
            // month. For i = 0 the window runs from the first of the previous month to the first
            // of this month, so the current partial month is never counted; with 12 months, i = 11
            // reaches twelve months back.
            endMonth = new DateTime(endMonth.Value.Year, endMonth.Value.Month, 1);

            string sql = "";
            for (int i = 0; i < numberOfTrailingMonths; i++) {
                DateTime end = endMonth.Value.AddMonths(-i);
                DateTime start = end.AddMonths(-1);

                sql += getUploadCountSql(start, end);
            }

            // Cuts the trailing UNION of the last fragment. At least one fragment is needed: with
            // numberOfTrailingMonths 0 the string is empty, LastIndexOf returns -1 and Substring
            // throws.
            sql = sql.Substring(0, sql.LastIndexOf("UNION"));
            var uploads = db.Query(sql);
            var result = uploads.GetTable();
            List<UploadCount> list = new List<UploadCount>();
            // Month is parsed back from the yyyy-MM-dd window start written into the SQL. The
            // query has no ORDER BY, so the database decides the list order.
            foreach (System.Data.DataRow row in result.Rows) list.Add(new UploadCount { Month = DateTime.Parse(row["Month"].ToString()), Count = row["Count"].ToInt() });
            return list;
        }

        /// <summary>
        /// Builds one SELECT that labels its count with the window's start date. Both dates are
        /// written as yyyy-MM-dd literals, and the fragment ends in UNION so the fragments can be
        /// concatenated.
        /// </summary>
        private static string getUploadCountSql(DateTime start, DateTime end)
        {
            return string.Format(@"
            SELECT '{0}' [Month], COUNT(Id) [Count] FROM Stories WHERE Category = 202 AND CreateDate > '{1}' AND CreateDate <= '{2}'
            UNION", start.ToString("yyyy-MM-dd"), start.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd"));
        }
    }

    /// <summary>
    /// One monthly result: Month is the first day of the counted month, Count the number of
    /// matching stories in it.
    /// </summary>
    public class UploadCount 
    {
        public DateTime Month;
        public int Count;
    }

}
