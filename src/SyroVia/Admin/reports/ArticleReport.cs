/*
 * Admin report page that lists recently published articles with their website, headline, byline,
 * public link, any attached video, and a flag for articles whose linked status record reads
 * inactive. On first load it fills the website checkbox list and runs a fixed query over the last
 * 30 days. The search button runs the same select with a WHERE clause assembled from the
 * calendars, website selections, id and comma-separated text filters, and it binds the LIKE terms
 * as named parameters. Both paths turn the DataTable into ArticleReportView objects through
 * ToArticleReportViews and store them in _ArticleReport, which starts empty on every request.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Odbc;
using System.Web;

using System.Data;
using Elsavel;
using System.Collections.Generic;

using Elsavel.Data;
using System.Web.UI.HtmlControls;
using System.Linq;

namespace SyroVia.Admin.reports {
    /// <summary>
    /// Summary description for Article Report.
    /// 
    /// Verify the articles set up and if any have incorrectly set up inactive and active flags to give user a display report to modify through Compass
    /// </summary>
    public static class ArticleReportViewDbExtensions
    {
        /// <summary>
        /// Maps every row to an ArticleReportView by column name, so each listed column must exist
        /// in the table or the DataRow indexer throws. Text columns are read with "" as the
        /// fallback value and Id with 0, and an empty table gives an empty list.
        /// </summary>
        public static List<ArticleReport.ArticleReportView> ToArticleReportViews(this DataTable table)
        {
            var result = new List<ArticleReport.ArticleReportView>();
            foreach (DataRow row in table.Rows)
            {
                ArticleReport.ArticleReportView data = new ArticleReport.ArticleReportView()
                {
                    Id = ObjectExtensions.ToInt(row["Id"], 0),
                    Website = ObjectExtensions.ToStringOr(row["Website"], ""),
                    Headline = ObjectExtensions.ToStringOr(row["Headline"], ""),
                    Byline = ObjectExtensions.ToStringOr(row["Byline"], ""),
                    Link = ObjectExtensions.ToStringOr(row["Link"], ""),
                    WeekPublished = ObjectExtensions.ToDate(row["WeekPublished"]),
                    StartPublishDate = ObjectExtensions.ToDate(row["StartPublishDate"]),
                    VideoId = ObjectExtensions.ToStringOr(row["VideoId"], ""),
                    VideoTitle = ObjectExtensions.ToStringOr(row["VideoTitle"], ""),
                    Keywords = ObjectExtensions.ToStringOr(row["Keywords"], ""),
                    InactiveWrong = ObjectExtensions.ToStringOr(row["InactiveWrong"], "")
                };
                result.Add(data);
            }
            return result;
        }
    }
    /// <summary>
    /// Page class whose protected control fields are filled by ASP.NET from server controls with
    /// matching ids; the report rows are exposed through the public _ArticleReport list.
    /// </summary>
    public class ArticleReport : AdminBasePage {

        protected HtmlForm form1;
        /// <summary>
        /// When checked, the search keeps only articles on active websites whose status record
        /// matches '%inactive%'. Together with chkIgnoreDates it also decides whether the date
        /// conditions are applied.
        /// </summary>
        protected CheckBox chkIncorrectInactiveSetting;
        /// <summary>
        /// Has an effect only together with chkIncorrectInactiveSetting; see the date step in
        /// search_submit_Click.
        /// </summary>
        protected CheckBox chkIgnoreDates;
        /// <summary>
        /// Filled on first load with website records; the values of the selected items become the
        /// a.intdata2 IN list.
        /// </summary>
        protected CheckBoxList WebsiteBrandList;
        /// <summary>
        /// Parsed with ToInt; only a result above 0 adds an exact article id match.
        /// </summary>
        protected TextBox compassid_textbox;
        protected TextBox headline_textbox;
        protected TextBox videotitle_textbox;
        protected TextBox keywords_textbox;
        /// <summary>
        /// StartPublishDate and EndPublishDate bound a.StartPublishDate, and the end day is
        /// included in full.
        /// </summary>
        protected Calendar StartPublishDate;
        protected Calendar EndPublishDate;
        /// <summary>
        /// These two bound a.ModifyDate in the same way as the publish-date pair.
        /// </summary>
        protected Calendar ModifyPublishDateStart;
        protected Calendar ModifyPublishDateEnd;
        protected Button Reset;
        protected Button btnSubmit;

        /// <summary>
        /// Holder for one report line. InactiveWrong carries 'ERROR' when the article's status
        /// record matches '%inactive%' and is otherwise empty after mapping. WeekPublished is the
        /// start publish date truncated to its week.
        /// </summary>
        public class ArticleReportView
        {
            public int Id;
            public string Website;
            public string Headline;
            public string Byline;
            public string Link;
            public string VideoId;
            public string VideoTitle;
            public string InactiveWrong;
            public string Keywords;
            public DateTime WeekPublished;
            public DateTime StartPublishDate;
        }
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            
            // Runs only on the initial GET. Postbacks neither rebind the list nor rerun the
            // default query, so _ArticleReport stays empty unless a click handler fills it.
            if (!IsPostBack) {
                // Website records are stories of category 100 whose SubTitle is one of the four
                // listed site kinds.
                string sql2 = "select * from stories where category=100 and " +
                        "SubTitle in ('Microsite','Magazine','MagazinePremium','Portal')";

                // DataBind below reads cms_name as the text and id as the value from each item
                // that ToWebsites returns.
                var ws = db.Query(sql2).GetTable().ToWebsites();

                WebsiteBrandList.DataSource = ws;
                WebsiteBrandList.DataTextField = "cms_name";
                WebsiteBrandList.DataValueField = "id";
                WebsiteBrandList.DataBind();

                // Default report of articles whose start publish date falls within the 30 days
                // before now. The left joins keep articles that have no video or no status record,
                // and an article with several related videos (content type 202) appears once per
                // video. Rows sort newest week first, then by website, then by start publish date.
                _ArticleReport = db.Query(@"
                                   select 
                        w.linkline Website
                        ,dateadd(week, datediff(week, 0, a.startpublishdate), 0) WeekPublished
                        , a.StartPublishDate
                        ,a.Id
                        , a.largesubhead Headline
                        , a.Byline
                        ,  'http://'+w.url+'/editorial/'+a.filename+'/'+cast(a.id as varchar) as Link

                        ,rcs.id as 'VideoId'
                        ,rcs.Headline as 'VideoTitle'

                        ,case when act.LinkLine like '%inactive%'
                        then 'ERROR' else NULL
                        end
                        as 'InactiveWrong'

                        ,a.Keywords

                        from vw_ArticleListing a
                        inner join stories w on a.intdata2=w.id
                        --where a.startpublishdate>='2018/12/30'

                        left join RelatedContent rc on a.id = rc.ContentID and rc.ContentType=202	--video type
                        left join Stories rcs on rc.RelatedID = rcs.id

                        left join stories act on a.intData8=act.id and act.category=138

                        where a.startpublishdate between dateadd(day,-30, GETDATE()) and GETDATE()
                        order by  dateadd(week, datediff(week, 0, a.startpublishdate), 0) desc,website,a.startpublishdate

                ").GetTable().ToArticleReportViews();
            }
        }

        /// <summary>
        /// Builds the search SQL in stages: the fixed select, the optional date conditions, the
        /// website list, the id, the headline, video title and keyword LIKE groups, the inactive
        /// check, then the ordering. Every condition is ANDed onto 'where 1=1', so any subset can
        /// be added. Text filter values are collected in searchParameters and bound by name before
        /// the query runs.
        /// </summary>
        protected void search_submit_Click(object sender, EventArgs e)
        {
            List<string> websiteIds = new List<string>();
            Dictionary<string, string> searchParameters = new Dictionary<string, string>();

            foreach (ListItem item in WebsiteBrandList.Items)
            {
                if (item.Selected)
                {
                    websiteIds.Add(item.Value);
                }
            }

            string sql = @"
                                   select 
                       w.linkline Website
                       ,dateadd(week, datediff(week, 0, a.startpublishdate), 0) WeekPublished
                       , a.StartPublishDate
                       ,a.Id
                       , a.largesubhead Headline
                       , a.Byline
                       ,  'http://'+w.url+'/editorial/'+a.filename+'/'+cast(a.id as varchar) as Link
                      
                        ,rcs.id as 'VideoId'
                        ,rcs.Headline as 'VideoTitle'

                        ,case when act.LinkLine like '%inactive%'
                        then 'ERROR' else NULL
                        end
                        as 'InactiveWrong'

                        ,a.Keywords

                        from vw_ArticleListing a
                        inner join stories w on a.intdata2=w.id
                        --where a.startpublishdate>='2018/12/30'

                        left join RelatedContent rc on a.id = rc.ContentID and rc.ContentType=202	--video type
                        left join Stories rcs on rc.RelatedID = rcs.id

                        left join stories act on a.intData8=act.id and act.category=138

                      where 1=1 
                ";

            // Calendar.SelectedDate is DateTime.MinValue when nothing is picked, and that is
            // earlier than this value, so each check below passes only for a picked date.
            DateTime defaultDate = new DateTime(1900, 1, 1);

            DateTime startPublishDateTextbox = StartPublishDate.SelectedDate;
            DateTime endPublishDateTextbox = EndPublishDate.SelectedDate;

            DateTime modifyPublishDateStartTextbox = ModifyPublishDateStart.SelectedDate;
            DateTime modifyPublishDateEndTextbox = ModifyPublishDateEnd.SelectedDate;

            bool dateConditionExist = false;

            string sqlDateCondition = "";
            if (startPublishDateTextbox >= defaultDate)
            {
                sqlDateCondition = " and a.StartPublishDate >= '{0}'".Plug(startPublishDateTextbox.ToString());
                dateConditionExist = true;
            }
            // The end bound must also not precede the start; an unpicked start is MinValue, so any
            // picked end then qualifies. AddDays(1) with < makes the end day inclusive: an end of
            // day D matches everything before the midnight that begins D+1.
            if (endPublishDateTextbox >= defaultDate && endPublishDateTextbox >= startPublishDateTextbox)
            {
                sqlDateCondition += " and a.StartPublishDate < '{0}'".Plug(endPublishDateTextbox.AddDays(1).ToString());
                dateConditionExist = true;
            }

            if (modifyPublishDateStartTextbox >= defaultDate)
            {
                sqlDateCondition += " and a.ModifyDate >= '{0}'".Plug(modifyPublishDateStartTextbox.ToString());
                dateConditionExist = true;
            }
            if (modifyPublishDateEndTextbox >= defaultDate && modifyPublishDateEndTextbox >= modifyPublishDateStartTextbox)
            {
                sqlDateCondition += " and a.ModifyDate < '{0}'".Plug(modifyPublishDateEndTextbox.AddDays(1).ToString());
                dateConditionExist = true;
            }

            // When no date is picked at all, a fixed earliest start publish date is used instead,
            // so a default search does not span every article.
            if (!dateConditionExist)
            {
                sqlDateCondition += " and a.startpublishdate>='2018/12/30'";
            }

            // The date conditions are appended in every case except when both chkIgnoreDates and
            // chkIncorrectInactiveSetting are checked; only that combination searches across all
            // dates.
            if (!chkIgnoreDates.Checked)
            {
                sql += sqlDateCondition;
            }
            else if (chkIgnoreDates.Checked && !chkIncorrectInactiveSetting.Checked)
            {
                sql += sqlDateCondition;
            }

            if (websiteIds.Count > 0)
            {
                // Each selected value goes through ToInt and back to a string, so the IN list is
                // built from the integers that ToInt returns rather than from the raw item values.
                var websiteIdsToSearch = websiteIds.Select((siteId, index) => siteId.ToInt().ToString()).ToArray();
                sql += "  and a.intdata2 in ({0})".Plug(string.Join(",", websiteIdsToSearch));
            }

            int compassid = compassid_textbox.Text.ToInt();

            if (compassid > 0)
            {
                // compassid is an int here, so it is concatenated into the SQL as a number.
                sql = sql + " and a.id=" + compassid + " ";
            }

            if (headline_textbox.Text.Length > 0)
            {
                // A comma turns the text into a list. Each piece is trimmed and matched as a
                // substring, and the pieces are ORed inside one AND group. For 'fire, flood' this
                // gives ' AND (a.largesubhead like @headline0 OR a.largesubhead like @headline1 )
                // ' with '%fire%' and '%flood%'. An empty piece, as in 'fire,', becomes '%%' and
                // matches every non-null headline.
                if (headline_textbox.Text.Contains(","))
                {
                    string manySql = " AND (";

                    string[] keywords = headline_textbox.Text.Split(",");
                    int keywordIndex = 0;

                    foreach(string keyword in keywords)
                    {
                        string parameterName = "@headline" + keywordIndex++;
                        manySql += "a.largesubhead like " + parameterName + " OR ";
                        searchParameters.Add(parameterName, "%" + keyword.Trim() + "%");
                    }

                    // Cutting three characters removes 'OR ' and keeps the space before it, so the
                    // closing parenthesis follows a space.
                    manySql = manySql.Substring(0, manySql.Length - 3); // to drop last OR
                    manySql += ") ";
                    sql += manySql;
                }
                else
                {
                    // Without a comma, the whole text is one substring match, and it is not
                    // trimmed.
                    sql = sql + " and a.largesubhead like @headline ";
                    searchParameters.Add("@headline", "%" + headline_textbox.Text.ToString() + "%");
                }
                
            }

            // Same list handling as the headline, applied to the related video's headline. Because
            // rcs comes from a left join, articles with no video have a null headline and drop out
            // once this filter is set.
            if (videotitle_textbox.Text.Length > 0)
            {
                if (videotitle_textbox.Text.Contains(","))
                {
                    string manySql = " AND (";

                    string[] videotitleKeywords = videotitle_textbox.Text.Split(",");
                    int keywordIndex = 0;

                    foreach (string keyword in videotitleKeywords)
                    {
                        string parameterName = "@videotitle" + keywordIndex++;
                        manySql += "rcs.Headline like " + parameterName + " OR ";
                        searchParameters.Add(parameterName, "%" + keyword.Trim() + "%");
                    }

                    manySql = manySql.Substring(0, manySql.Length - 3); // to drop last OR
                    manySql += ") ";
                    sql += manySql;
                }
                else
                {
                    sql = sql + " and rcs.Headline like @videotitle ";
                    searchParameters.Add("@videotitle", "%" + videotitle_textbox.Text.ToString() + "%");
                }
            }

            // Same list handling again, applied to the article Keywords column.
            if (keywords_textbox.Text.Length > 0)
            {
                if (keywords_textbox.Text.Contains(","))
                {
                    string manySql = " AND (";

                    string[] keywords = keywords_textbox.Text.Split(",");
                    int keywordIndex = 0;

                    foreach (string keyword in keywords)
                    {
                        string parameterName = "@keywords" + keywordIndex++;
                        manySql += "a.Keywords like " + parameterName + " OR ";
                        searchParameters.Add(parameterName, "%" + keyword.Trim() + "%");
                    }

                    manySql = manySql.Substring(0, manySql.Length - 3); // to drop last OR
                    manySql += ") ";
                    sql += manySql;
                }
                else
                {
                    sql = sql + " and a.Keywords like @keywords ";
                    searchParameters.Add("@keywords", "%" + keywords_textbox.Text.ToString() + "%");
                }
            }

            // Keeps only the rows whose InactiveWrong column would read 'ERROR', and only for
            // websites flagged Active=1.
            if (chkIncorrectInactiveSetting.Checked)
            {
                sql += " and w.Active=1 and act.LinkLine like '%inactive%' ";
            }

            // Uses the same ordering as the default query, so both views sort alike.
            sql += " order by  dateadd(week, datediff(week, 0, a.startpublishdate), 0) desc,website,a.startpublishdate ";

            var command = db.Query(sql);
            // Each collected LIKE value is bound under its @name. The names do not collide because
            // each filter uses its own prefix plus a running index.
            foreach (KeyValuePair<string, string> parameter in searchParameters)
            {
                command.Parameter(parameter.Key, parameter.Value);
            }

            // Replaces the report list with the search result.
            _ArticleReport = command
                              .Parameter("@Start", DateTime.Now.AddDays(-30))
                              .GetTable()
                              .ToArticleReportViews();

        }


        /// <summary>
        /// Report rows read by the page. It is a new empty list on each request and is filled
        /// either on first load or by a search.
        /// </summary>
        public List<ArticleReportView> _ArticleReport = new List<ArticleReportView>();

        /// <summary>
        /// Clears every filter control but runs no query, so the report list stays empty for this
        /// postback.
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


            compassid_textbox.Text = "";
            headline_textbox.Text = "";
            videotitle_textbox.Text = "";
            keywords_textbox.Text = "";
            StartPublishDate.SelectedDates.Clear();
            EndPublishDate.SelectedDates.Clear();
            ModifyPublishDateStart.SelectedDates.Clear();
            ModifyPublishDateEnd.SelectedDates.Clear();
        }
    }
}
