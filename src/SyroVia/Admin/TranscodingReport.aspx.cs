/*
 * Fills a report view on page load with transcode records from Stories created in the last 30
 * days, read from fixed category and column choices. It also adds counts for the last 30 and 7
 * days, the year to date, and trailing months. The column aliases in the query match the Transcode
 * field names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Elsavel.Data;

namespace SyroVia.Admin
{
    public partial class TranscodingReport : AdminBasePage
    {
        protected View view = new View();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // TranscodeDuration is whole minutes between submission and success. FileSize is bytes
            // divided by 1,000,000 as integers, so 52,400,000 becomes "52".
            view.Transcodes =db.Query($@"
                SELECT 
	                Id, LinkLine, ZipCode [Status],
	                DATEDIFF(MINUTE, Date4, Date5) TranscodeDuration, Date4 IdentifiedTime, Date5 TranscodedTime, 
	                Owner [Filename], CONVERT(VARCHAR, (CONVERT(BIGINT, Phone) / 1000000)) FileSize, --MB
                    StringData8 VideoLengthSeconds
                FROM Stories 
                WHERE Category = 202 AND CreateDate > @Start
	                AND StringData11 = ''
                ORDER BY Id DESC
                ")
                .Parameter("@Start", DateTime.Now.AddDays(-30))
                .GetTable()
                .ToTranscodes();

            // These counts filter on IdentifiedTime, while the query filters on CreateDate, so
            // they can be lower than the number of rows.
            view.UploadsLast30Days = view.Transcodes.Count(x => x.IdentifiedTime > DateTime.Now.AddDays(-30));
            view.UploadsLast7Days = view.Transcodes.Count(x => x.IdentifiedTime > DateTime.Now.AddDays(-7));

            // The year-to-date count runs from 1 January of the current year to now.
            var yearStart = new DateTime(DateTime.Now.Year, 1, 1);
            view.UploadsYtd = db.GetUploadCount(yearStart, DateTime.Now);
            view.UploadsTrailing = db.GetTrailingMonthlyUploadCount();
        }

        #region Classes for data used on tab view

        /// <summary>
        /// Holds everything the report page renders. The lists start empty rather than null.
        /// </summary>
        public class View
        {
            public int UploadsLast30Days;
            public int UploadsLast7Days;
            public int UploadsYtd;
            public List<Transcode> Transcodes = new List<Transcode>();
            public List<UploadCount> UploadsTrailing = new List<UploadCount>();
        }

        public class Transcode
        {
            public int Id;
            public int TranscodeDuration;

            /// <summary>
            /// Duration of video in seconds.
            /// </summary>
            public int VideoLengthSeconds;
            public string LinkLine;
            public string Status;

            /// <summary>
            /// Underlying file name being transcoded eg. 11906_m4_0.5M_-2188902217523719998-05-27-16-016
            /// </summary>
            public string Filename;

            /// <summary>
            /// Size in MB
            /// </summary>
            public string FileSize;

            /// <summary>
            /// Date/Time when HLS job was submitted
            /// </summary>
            public DateTime IdentifiedTime;

            /// <summary>
            /// Date/Time when HLS job reported status of SUCCESS
            /// </summary>
            public DateTime TranscodedTime;

            /// <summary>
            /// For example, 95 seconds gives 00:01:35.
            /// </summary>
            public TimeSpan VideoLength => TimeSpan.FromSeconds(VideoLengthSeconds);
        }

        #endregion
    }
}
