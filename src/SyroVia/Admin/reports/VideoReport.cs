/*
 * Admin report page over video stories (category 202). It joins each video to its website, video
 * type and show records and adds its genres, categories and sub-categories as lists. The rows are
 * then either rendered as an HTML table or sent as a CSV download. RunQuery runs the SQL and fills
 * _VideoReportView through ToVideoReportViews; Run_Click renders from that list, and Export_Click
 * writes it with CsvHelper, running the query first when the list is empty. GetRecordCnt counts
 * the same set of videos into totalvideos on first load. The list is rebuilt empty on every
 * request, so an Export postback queries the database again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Data.Odbc;
using Elsavel;
using Elsavel.Admin;

using System.IO;
using Elsavel.Data;
using System.IO.Compression;
using Elsavel.Admin.Authentication;
using System.Text;
using System.Data.Common;
using CsvHelper;
using System.Globalization;

namespace SyroVia.Admin.reports {
    public static class VideoReportViewDbExtensions
    {
        /// <summary>
        /// Copies each row to a VideoReportView by calling ToString on every column, so a database
        /// NULL becomes an empty string and numbers and dates become text in the server's format.
        /// Columns are looked up by name, and DataRow lookup ignores case when the name is
        /// unambiguous; that is what lets 'subtitle', 'video_type' and 'season_number' match the
        /// query's SubTitle, Video_Type and Season_Number. Columns the query returns but this map
        /// skips, such as show, PhotoUrl1 and old_id, never reach the report.
        /// </summary>
        public static List<VideoReport.VideoReportView> ToVideoReportViews(this DataTable table)
        {
            var result = new List<VideoReport.VideoReportView>();
            foreach (DataRow row in table.Rows)
            {
                VideoReport.VideoReportView data = new VideoReport.VideoReportView()
                {
                    website = row["website"].ToString(),
                    video_id = row["video_id"].ToString(),
                    cms_name = row["cms_name"].ToString(),
                    cms_description = row["cms_description"].ToString(),
                    Keywords = row["Keywords"].ToString(),
                    Headline = row["Headline"].ToString(),
                    subtitle = row["subtitle"].ToString(),
                    meta_page_title = row["meta_page_title"].ToString(),
                    meta_description = row["meta_description"].ToString(),
                    friendly_url = row["friendly_url"].ToString(),
                    Link_Headline = row["Link_Headline"].ToString(),
                    teaser = row["teaser"].ToString(),
                    HLS_URL = row["HLS_URL"].ToString(),
                    MP4_URL = row["MP4_URL"].ToString(),
                    video_type = row["video_type"].ToString(),
                    season_number = row["season_number"].ToString(),
                    episode_number = row["episode_number"].ToString(),
                    Closed_Captioning_URL = row["Closed_Captioning_URL"].ToString(),
                    Enable_Closed_Captioning = row["Enable_Closed_Captioning"].ToString(),
                    genres = row["genres"].ToString(),
                    categorys = row["categorys"].ToString(),
                    sub_categorys = row["sub_categorys"].ToString(),
                    StartPublishDate = row["StartPublishDate"].ToString(),
                    EndPublishDate = row["EndPublishDate"].ToString(),
                    is_active = row["is_active"].ToString(),
                    source_filename = row["source_filename"].ToString()
                };
                result.Add(data);
            }
            return result;
        }
    }
    public partial class VideoReport : compass_base_page
    {
        /// <summary>
        /// Page size handed to Pager7 in GoTo.
        /// </summary>
        public int take;
        /// <summary>
        /// Page number that GoTo moves the pager to.
        /// </summary>
        public int page = 0;
        /// <summary>
        /// Number of videos the report would list. GetRecordCnt sets it on the first request only,
        /// so it stays 0 on postbacks.
        /// </summary>
        public int totalvideos = 0;

        /// <summary>
        /// Replaced by a new Pager7 in GoTo whenever there is at least one item.
        /// </summary>
        protected Elsavel.Pager7 pager;
        protected HtmlForm form1;
        protected Button Export;
        /// <summary>
        /// Receives the HTML table built by Run_Click.
        /// </summary>
        protected Literal results;

        /// <summary>
        /// Both the base OnLoad call and the count query run only on the first request; postbacks
        /// skip both.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                base.OnLoad(e);           

                totalvideos = GetRecordCnt();
            }
        }
        /// <summary>
        /// Runs the video SQL and replaces _VideoReportView with one view per returned row. The
        /// inner select keeps only stories of category 202 and uses left joins, so a video with no
        /// website, type or show still appears with nulls there. The outer WHERE drops videos whose
        /// PhotoUrl1 starts with the media image prefix in the query. Because NOT LIKE on NULL is
        /// not true, it also drops videos with no PhotoUrl1. GROUP BY covers every plain selected
        /// column, so identical rows collapse, and rows come out ordered by website name. is_active
        /// is taken from the Archived column.
        /// </summary>
        protected void RunQuery(string runtype)
        {
            // The inner select flattens each video with its site, type and show; genres,
            // categories and sub-categories are each merged into a "; "-separated list by
            // STRING_AGG in a subquery of their own, so one row comes out per video and no list
            // repeats a name once for every row of another list.
            string basesql = @"select
                                          website
                                        , yy.[id]   video_id
                                        ,yy.cms_name
                                        ,yy.cms_description
                                        ,yy.Keywords
                                        ,yy.Headline
                                        ,yy.SubTitle
                                        ,yy.[Meta_Page_title]
                                        ,yy.[Meta_Description]
                                        ,yy.friendly_url
                                        ,yy.Link_Headline
                                        ,yy.teaser
                                        ,yy.show
,yy.source_filename
                                        ,yy.MP4_URL
                                        ,yy.HLS_URL
                                        ,yy.Video_Type
                                        ,yy.Season_Number
                                        ,yy.Episode_Number
                                        ,yy.Closed_Captioning_URL
                                        ,yy.Enable_Closed_Captioning
                                        ,yy.PhotoUrl1
                                        ,yy.StartPublishDate
                                        ,yy.EndPublishDate
                                        ,yy.is_active
,yy.old_id
                                        ,(select STRING_AGG(genrename.title, '; ') from RelatedContent genre
                                          join stories genrename on genre.relatedid = genrename.id and genrename.category = genre.contenttype
                                          where yy.id = genre.contentid and genre.contenttype = 112 and genre.subcontenttype = 2) AS genres
                                       , (select STRING_AGG (cat_name.title, '; ') from RelatedContent cat
                                          join stories cat_name on cat.relatedid = cat_name.id and cat_name.category = cat.contenttype
                                          where yy.id = cat.contentid and cat.contenttype = 114 and cat.subcontenttype = 3) AS categorys
                                        , (select STRING_AGG (sub_cat_name.title, '; ') from RelatedContent sub_cat
                                          join stories sub_cat_name on sub_cat.relatedid = sub_cat_name.id and sub_cat_name.category = sub_cat.contenttype
                                          where yy.id = sub_cat.contentid and sub_cat.contenttype = 116 and sub_cat.subcontenttype = 4) AS sub_categorys

                                        from(
                                            select

                                            w.id websiteid
                                            , w.linkline website
                                            , v.LinkLine cms_name
                                            , v.StringData1 cms_description
                                            , v.headline
                                            , v.subtitle
                                            , vidType.linkline as [video_type]
                                            , v.intdata3 as [season_number]
                                            , v.intdata4 as [episode_number]
                                            , v.StringData5 as [MP4_URL]
                                            , v.Keywords
                                            , v.id
											, show.linkline as show
,v.[owner] as [source_filename]
                                            , v.photourl
                                            , 'https://' + w.url + '/video/' + cast(v.id as varchar) as url
                                            , v.ModifyDate
                                            , COALESCE(NULLIF(v.stringdata3, ''), v.stringdata5) as video_url
                                            , v.Largesubhead1 as teaser
                                            , v.EndPublishDate
                                            , v.StartPublishDate
                                            , v.Archived is_active
                                            , v.Title as [Meta_Page_title]
                                            , v.StringData2 as [Meta_Description]
                                            , v.[Filename] as friendly_url
                                            , v.LargeSubhead as Link_Headline
                                            , v.StringData3 as [HLS_URL]
	                                        ,v.StringData6 as [Closed_Captioning_URL]
	                                        ,v.intdata5 as [Enable_Closed_Captioning]
                                            ,v.PhotoUrl1
											,v.intdata6
                                            ,v.stringdata11 as old_id
                                            from
                                            stories v
                                            --website
                                                left join stories w on v.intdata2 = w.id
											--video_type
                                                  left join stories vidType on vidType.id=v.intdata6
											--show
												left join stories show on show.id = v.intdata1
                                            where
                                            v.category = 202
                                        ) as YY

                                        where--websiteid = @websiteid
                                       --and isnull(yy.video_url, '') != ''
                                        --and
                                        --  isnull(yy.photourl, '') != ''
                                        --  and isnull(yy.PhotoUrl, '')!= ''
                                        --  and isnull(yy.[Keywords], '')!= ''
                                        --  and isnull(yy.headline, '')!= ''
                                        --  and isnull (yy.[Teaser], '')!= ''
                                        --  and yy.[Teaser]!=yy.headline
                                        --  and isnull(yy.PhotoUrl1,'')!=''
                                        --  and 
                                            yy.PhotoUrl1 not like 'https://media-images.example/SiteMedia/%'
                                        GROUP BY
                                          website
                                        , yy.[id]
                                        , yy.cms_name
                                        , yy.cms_description
                                        , yy.Keywords
                                        , yy.Headline
                                        , yy.[Meta_Page_title]
                                        , yy.[Meta_Description]
                                        , yy.StartPublishDate
                                        , yy.EndPublishDate
                                        , yy.is_active
                                        , yy.friendly_url
                                        , yy.Link_Headline
                                        , yy.teaser
										,yy.show
,yy.source_filename
                                        , yy.HLS_URL
                                        ,yy.Closed_Captioning_URL
                                        ,yy.Enable_Closed_Captioning
                                        ,yy.PhotoUrl1
										,yy.subtitle
										,yy.mp4_url
										,yy.video_type
										,yy.season_number
										,yy.episode_number
,yy.old_id
                                        order by yy.website";

            // A Database created here for this call alone.
            Database db = new Database(null, null);
            // Overwrites any earlier list rather than appending to it.
            _VideoReportView = db.Query(basesql).GetTable().ToVideoReportViews();
        }
        /// <summary>
        /// Counts the videos the report would list: the inner query yields one row per group, that
        /// is per video, and the outer count counts those rows, so the result equals the report's
        /// row count as long as both queries keep the same filter and grouping.
        /// </summary>
        protected int GetRecordCnt()
        {
            // Unlike RunQuery, this query left-joins the genre, category and sub-category rows
            // directly, which can give one video several rows. The GROUP BY over the video columns
            // folds those rows back into one group per video, so the joins do not change the
            // count.
            string cntsql = @"select count(*) from (
select count(*) as cnt
                                        from(
                                            select

                                            w.id websiteid
                                            , w.linkline website
                                            , v.LinkLine cms_name
                                            , v.StringData1 cms_description
                                            , v.headline
                                            , v.subtitle
                                            , vidType.linkline as [video_type]
                                            , v.intdata3 as [season_number]
                                            , v.intdata4 as [episode_number]
                                            , v.StringData5 as [MP4_URL]
                                            , v.Keywords
                                            , v.id
											, show.linkline as show
,v.owner as Source_Filename
                                            , v.photourl
                                            , 'https://' + w.url + '/video/' + cast(v.id as varchar) as url
                                            , v.ModifyDate
                                            , COALESCE(NULLIF(v.stringdata3, ''), v.stringdata5) as video_url
                                            , v.Largesubhead1 as teaser
                                            , v.EndPublishDate
                                            , v.StartPublishDate
                                            , v.Archived is_active
                                            , v.Title as [Meta_Page_title]
                                            , v.StringData2 as [Meta_Description]
                                            , v.[Filename] as friendly_url
                                            , v.LargeSubhead as Link_Headline
                                            , v.StringData3 as [HLS_URL]
	                                        ,v.StringData6 as [Closed_Captioning_URL]
	                                        ,v.intdata5 as [Enable_Closed_Captioning]
                                            ,v.PhotoUrl1
											,v.intdata6
                                            
                                            from
                                            stories v
                                            --website
                                                left join stories w on v.intdata2 = w.id
											--video_type
                                                  left join stories vidType on vidType.id=v.intdata6
											--show
												left join stories show on show.id = v.intdata1
                                            where
                                            v.category = 202
                                        ) as YY

                                         --genre
                                          left join RelatedContent genre on yy.id = genre.contentid and genre.contenttype = 112 and genre.subcontenttype = 2
                                          left join stories genrename on genre.relatedid = genrename.id and genrename.category = genre.contenttype
                                           -- sub category
                                          left join RelatedContent sub_cat on yy.id = sub_cat.contentid and sub_cat.contenttype = 116 and sub_cat.subcontenttype = 4
                                          left join stories sub_cat_name on sub_cat.relatedid = sub_cat_name.id and sub_cat_name.category = sub_cat.contenttype
                                             -- category
                                            left join RelatedContent cat on yy.id = cat.contentid and cat.contenttype = 114 and cat.subcontenttype = 3
                                          left join stories cat_name on cat.relatedid = cat_name.id and cat_name.category = cat.contenttype
                                        where--websiteid = @websiteid
                                       --and isnull(yy.video_url, '') != ''
                                        --and
                                          --isnull(yy.photourl, '') != ''
                                          --and isnull(yy.PhotoUrl, '')!= ''
                                          --and isnull(yy.[Keywords], '')!= ''
                                          --and isnull(yy.headline, '')!= ''
                                          --and isnull (yy.[Teaser], '')!= ''
                                          --and yy.[Teaser]!=yy.headline
                                          --and isnull(yy.PhotoUrl1,'')!=''
                                          --and 
                                            yy.PhotoUrl1 not like 'https://media-images.example/SiteMedia/%'
                                        GROUP BY
                                          website
                                        , yy.[id]
                                        , yy.cms_name
                                        , yy.cms_description
                                        , yy.Keywords
                                        , yy.Headline
                                        , yy.[Meta_Page_title]
                                        , yy.[Meta_Description]
                                        , yy.StartPublishDate
                                        , yy.EndPublishDate
                                        , yy.is_active
                                        , yy.friendly_url
                                        , yy.Link_Headline
                                        , yy.teaser
										,yy.show
,yy.Source_Filename
                                        , yy.HLS_URL
                                        ,yy.Closed_Captioning_URL
                                        ,yy.Enable_Closed_Captioning
                                        ,yy.PhotoUrl1
										,yy.subtitle
										,yy.mp4_url
										,yy.video_type
										,yy.season_number
										,yy.episode_number
                                        
                                         ) x";
            Database db = new Database(null, null);
            // The outer count(*) has no grouping, so it yields exactly one row, holding 0 when no
            // video matches; that makes Rows[0][0] always present.
            return db.Query(cntsql).GetTable().Rows[0][0].ToInt();
        }
        /// <summary>
        /// Sends the report as a CSV attachment in place of the page. Because _VideoReportView
        /// starts empty on each request, this handler normally runs the query itself.
        /// </summary>
        protected void Export_Click(object sender, EventArgs e)
        {
            if (_VideoReportView == null || _VideoReportView.Count == 0) RunQuery("");

            // The filename carries the current month, day, four-digit year, 12-hour hour, minutes
            // and seconds, with no AM/PM marker, so two exports twelve hours apart can share a
            // name.
            string reportFilename = "video_report_{0}.csv".Plug(DateTime.Now.ToString("MMddyyyy_hhmmss"));
            string attachment = "attachment; filename=" + reportFilename;

            // Clears anything already buffered, including headers, so the response holds only the
            // CSV.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ClearHeaders();
            HttpContext.Current.Response.ClearContent();

            // An attachment disposition makes the browser save the body under reportFilename
            // instead of displaying it.
            HttpContext.Current.Response.AddHeader("content-disposition", attachment);
            HttpContext.Current.Response.ContentType = "text/csv";
            HttpContext.Current.Response.AddHeader("Pragma", "public");


            // CsvHelper writes into an in-memory stream first; the writer and the reader share the
            // same MemoryStream.
            using (MemoryStream ms = new MemoryStream())
            {
                using (StreamWriter sw = new StreamWriter(ms))
                {
                    using (StreamReader sr = new StreamReader(ms))
                    {
                        // CultureInfo.CurrentCulture is the culture CsvHelper is given, so the
                        // output follows the server's culture settings.
                        using (CsvWriter csv = new CsvWriter(sw, CultureInfo.CurrentCulture))
                        {
                            // WriteRecords emits a header row from the view type's members, then
                            // one line per view.
                            csv.WriteRecords(_VideoReportView); // where values implements IEnumerable

                            // Flush pushes the buffered text into ms, and setting Position to 0
                            // rewinds it. Without either step, ReadToEnd would return nothing or
                            // only part of the data.
                            sw.Flush();
                            ms.Position = 0;
                            HttpContext.Current.Response.Write(sr.ReadToEnd());
                        }
                    }
                }
            }

            // Ends the response so the page's own markup is not rendered after the CSV.
            HttpContext.Current.Response.End();
        }
        /// <summary>
        /// Hides the Export button, runs the query and renders every view as a row of an HTML table
        /// into results. The button is enabled and shown again only after the table is assigned. If
        /// RunQuery throws, the later steps do not run and the button stays hidden.
        /// </summary>
        protected void Run_Click(object sender, EventArgs e)
        {
            Export.Enabled = false;
            Export.Visible = false;

            RunQuery("html");

            // The whole table is built as one string and assigned to results.Text at the end.
            StringBuilder resultstable = new StringBuilder();


            {
                //**** html table format  **
                resultstable.Append("<table>\r\n" +
        "        <thead>\r\n" +
        "            <tr>\r\n" +
        "                <th colspan='25'>VIDEOS</th>\r\n" +
        "            </tr>\r\n" +
        "            <tr>\r\n" +
        "                <th>website</th>\r\n" +
        "                <th>video_id</th>\r\n" +
        "                <th>cms_name</th>\r\n" +
        "                <th>cms_description</th>\r\n" +
        "                <th>Keywords</th>\r\n" +
        "                <th>Headline</th>\r\n" +
        "                <th>Subtitle</th>\r\n" +
        "                <th>Meta_Page_title</th>\r\n" +
        "                <th>Meta_Description</th>           \r\n" +
        "                <th>friendly_url</th>\r\n" +
        "                <th>link_headline</th>\r\n" +
        "                <th>teaser</th>\r\n" +
        "                <th>HLS_URL</th>\r\n" +
        "                <th>MP4_URL</th>\r\n" +
        "                <th>video_type</th>\r\n" +
                        "<th>Source_Filename</th>\r\n" +
        "                <th>season_number</th>\r\n" +
        "                <th>episode_number</th>\r\n" +
        "                <th>Closed_Captioning_URL</th>\r\n" +
        "                <th>Enable_Closed_Captioning</th>\r\n" +
        "                <th>genres</th>\r\n" +
        "                <th>categorys</th>\r\n" +
        "                <th>sub_categorys</th>\r\n" +
        "                <th>StartPublishDate</th>\r\n" +
        "                <th>EndPublishDate</th>\r\n" +
        "                <th>is_active</th>\r\n" +
        "            </tr>\r\n" +
        "        </thead>    \r\n" +
    "    <tbody>");

                // Each value is HTML-encoded, so markup inside titles or descriptions shows as
                // text. The 26 values are passed in the same order as the header cells and as the
                // placeholders {0} to {25}. Adding a column means adding a header cell, a
                // placeholder and a value at the same position.
                foreach (VideoReportView row in _VideoReportView)
                {
                    resultstable.Append(@"<tr>
                    <td>{0}</td>        
                    <td>{1}</td>
                    <td>{2}</td>
                    <td>{3}</td>
                    <td>{4}</td>
                    <td>{5}</td>
                    <td>{6}</td>
                    <td>{7}</td>
                    <td>{8}</td>           
                    <td>{9}</td>
                    <td>{10}</td>
                    <td>{11}</td>
                    <td>{12}</td>
                    <td>{13}</td>
                    <td>{14}</td>
                    <td>{15}</td>
                    <td>{16}</td>
                    <td>{17}</td>
                    <td>{18}</td>
                    <td>{19}</td>
                    <td>{20}</td>
                    <td>{21}</td>
                    <td>{22}</td>
                    <td>{23}</td>
                    <td>{24}</td>
<td>{25}</td>
                </tr>".Plug( HttpUtility.HtmlEncode(row.website)
                        ,HttpUtility.HtmlEncode(row.video_id)
                        , HttpUtility.HtmlEncode(row.cms_name)
                        , HttpUtility.HtmlEncode(row.cms_description)
                        ,HttpUtility.HtmlEncode(row.Keywords)
                        , HttpUtility.HtmlEncode(row.Headline)
                        , HttpUtility.HtmlEncode(row.subtitle)
                        , HttpUtility.HtmlEncode(row.meta_page_title)
                        ,HttpUtility.HtmlEncode(row.meta_description)
                        , HttpUtility.HtmlEncode(row.friendly_url)
                        , HttpUtility.HtmlEncode(row.Link_Headline)
                        , HttpUtility.HtmlEncode(row.teaser)
                        , HttpUtility.HtmlEncode(row.HLS_URL)
                        , HttpUtility.HtmlEncode(row.MP4_URL)
                        , HttpUtility.HtmlEncode(row.video_type)
                        , HttpUtility.HtmlEncode(row.source_filename)
                        , HttpUtility.HtmlEncode(row.season_number)
                        , HttpUtility.HtmlEncode(row.episode_number)
                        ,HttpUtility.HtmlEncode(row.Closed_Captioning_URL)
                        , HttpUtility.HtmlEncode(row.Enable_Closed_Captioning)
                        , HttpUtility.HtmlEncode(row.genres)
                        ,HttpUtility.HtmlEncode(row.categorys)
                        , HttpUtility.HtmlEncode(row.sub_categorys)
                        ,HttpUtility.HtmlEncode(row.StartPublishDate)
                        , HttpUtility.HtmlEncode(row.EndPublishDate)
                        , HttpUtility.HtmlEncode(row.is_active)));
                }
                resultstable.Append("</tbody></table>");
            }

            // results is a Literal, so the string is written out as markup.
            results.Text = resultstable.ToString();

            Export.Enabled = true;
            Export.Visible = true;
        }

        /// <summary>
        /// Shows the pager only when ContentCount is above 0. For 0 or a negative count it hides
        /// the control and passes 0 on, and GoTo then does nothing.
        /// </summary>
        public void SetUpPager(Control pagerControl, int ContentCount, int page, int take) {
            int ItemCount = 0;
            if(ContentCount > 0) {
                ItemCount = ContentCount;
                pagerControl.Visible = true;
            } else {
                pagerControl.Visible = false;
            }
            GoTo(page, ItemCount);
        }
        /// <summary>
        /// For a positive itemCount, replaces pager with a new Pager7 built from the count and
        /// take, then moves it to page.
        /// </summary>
        public void GoTo(int page, int itemCount) {
            if(itemCount > 0) {
                pager = new Pager7(itemCount, take);
                pager.GoTo(page);
            }
        }

        /// <summary>
        /// Report rows for the current request. The list starts empty each time, is filled by
        /// RunQuery, and is read by Run_Click and Export_Click.
        /// </summary>
        public List<VideoReportView> _VideoReportView = new List<VideoReportView>();
    }
}
