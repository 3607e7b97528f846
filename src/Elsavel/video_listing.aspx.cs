/*
 * Lists video stories in a paged HTML grid and lets the user filter them by genre, sub-genre,
 * topic, numeric ids, keywords and status. A first, non-postback load runs the get_VideoListing
 * procedure, renders the rows into the videoHtmlMag literal, sets the headline and pager, and
 * fills the three dropdowns. On submit, control values and up to five keywords are copied into
 * page fields, createSQLString turns them into a query, and the matching branch binds the keyword
 * parameters before the same rendering runs. Each query sets totalRowCount before
 * PrintVideoListing and SetUpPager read it.
 */
using Newtonsoft.Json;
using Elsavel.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;

namespace Elsavel
{
    public partial class video_listing : System.Web.UI.Page
    {

        public List<Video> videoListing = new List<Video>();
        /// <summary>
        /// Filter ids set by submit_Click and read by createSQLString; 0, the value of each
        /// dropdown's Please Select item, adds no join or condition.
        /// </summary>
        public int genreid = 0;
        public int subgenreid = 0;
        public int subgenretopicid = 0;
        public int brightcoveid = 0; 
        public int compassid = 0; 

        public int WebsiteId { get; set; }
        public int ArticleContentId { get; set; }
        /// <summary>
        /// page is 1-based: createSQLString fetches page * take rows and submit_Click skips (page -
        /// 1) * take of them.
        /// </summary>
        public int page { get; set; }
        public int take { get; set; }

        public int totalRowCount { get; set; }
        public string VideoHeadline { get; set; }
        public string search_terms { get; set; }

        /// <summary>
        /// Keyword slots filled in order by getSearchTerms; an empty string marks an unused slot,
        /// so after that call the non-empty slots form a leading run such as qs_0 and qs_1.
        /// </summary>
        public string qs_0 = "";
        public string qs_1 = "";
        public string qs_2 = "";
        public string qs_3 = "";
        public string qs_4 = "";
        public string g_id_list = "";
        public string sg_id_list = "";

        protected override void OnLoad(EventArgs e)
        {
            Data.Database db = new Data.Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            // Parsed on every request, postbacks included, because submit_Click and
            // createSQLString also use page and take; 1 and 50 are the defaults handed to ToInt.
            page = Request.QueryString["page"].ToInt(1);
            take = Request.QueryString["take"].ToInt(50);

            // Starting value for the counter PrintVideoListing uses to spot the last item of the
            // whole result.
            int idx = 0; 

            // On postbacks the dropdowns keep their bound items through view state, which is what
            // lets submit_Click read SelectedValue.
            if (!IsPostBack)
            {
                base.OnLoad(e);

                // Must run before the print call and the headline, because it is what sets
                // totalRowCount.
                videoListing = GetVideoListing(take, page);
                PrintVideoListing(videoListing, idx);
                VideoHeadline = "Viewing videos Page: " + page.ToString() + " take: " + take.ToString() + " of " + totalRowCount.ToString() + " videos";

                SetUpPager(PagerControl, totalRowCount, page, take);

                List<Genre> _genres = this.GetGenreList();
                GenreListBox.DataSource = _genres;
                GenreListBox.DataTextField = "page_title";
                GenreListBox.DataValueField = "id";
                GenreListBox.DataBind();
                // The inserted first item has value 0, which submit_Click turns into genreid 0 and
                // so no genre join.
                GenreListBox.Items.Insert(0, new ListItem("Please Select", "0"));
                GenreListBox.SelectedIndex = 0;

                List<SubGenre> _sub_genres = this.GetSubGenreList();
                SubGenreListBox.DataSource = _sub_genres;
                SubGenreListBox.DataTextField = "page_title";
                SubGenreListBox.DataValueField = "id";
                SubGenreListBox.DataBind();
                SubGenreListBox.Items.Insert(0, new ListItem("Please Select", "0"));
                SubGenreListBox.SelectedIndex = 0;

                List<SubGenreTopic> _sub_genre_topics = this.GetSubGenreTopicList();
                SubGenreTopicListBox.DataSource = _sub_genre_topics;
                SubGenreTopicListBox.DataTextField = "page_title";
                SubGenreTopicListBox.DataValueField = "id";
                SubGenreTopicListBox.DataBind();
                SubGenreTopicListBox.Items.Insert(0, new ListItem("Please Select", "0"));
                SubGenreTopicListBox.SelectedIndex = 0;
            }
        }
        #region protected void PrintVideoListing
        /// <summary>
        /// Builds the grid markup for the given videos in one string. displayTotal is a running
        /// count incremented per video; when it equals totalRowCount the id='endrequest' attribute
        /// is switched on and, because id is not cleared afterwards, that item and any after it
        /// carry it. For example, starting from 0 with totalRowCount 3 and three videos, only the
        /// third item gets the attribute.
        /// </summary>
        protected void PrintVideoListing(List<Video> videoListing, int displayTotal)
        {
            string myId = "id='endrequest'";
            string id = "";
            string output = "";

            foreach (Video video in videoListing)
            {
                displayTotal++;
                 if(displayTotal == totalRowCount){
                    id = myId;
                }
                string video_detail = "video-detail.aspx?video-id=" + video.id.ToString();
                // Thumbnail URL, headline and teaser are HTML-encoded because they go inside
                // single-quoted attributes and element text; the detail link is built from the
                // numeric id alone.
                string thumbnail_url = System.Web.HttpUtility.HtmlEncode(video.thumbnail_image_url);
                string headline = System.Web.HttpUtility.HtmlEncode(video.display_name_headline);
                string teaser = System.Web.HttpUtility.HtmlEncode(video.teaser);

            output += $@"<div class='grid-item' {id}>       
            <div class='content'>                
                <a href ='{video_detail}'
                    class='article-link video'
                    ><img class='feat-img-sm feat-img-sm' src='{thumbnail_url}' 
                        data-src='{thumbnail_url}' 
                        alt='{headline}' /></a>
                <div class='article-content'>
                    <h3><a href = '{video_detail}'>
                    {headline}
                    </a></h3>
                    <p>{teaser}</p>
                </div>
            </div>
        </div><!-- .grid-item -->";
              }

                this.videoHtmlMag.Text = output;
        } 
        #endregion
        #region public void SetUpPager
        /// <summary>
        /// Hides the pager when there is no content but still calls GoTo, passing a count of 0 for
        /// any ContentCount of 0 or below, e.g. -5 becomes 0; positive counts pass through
        /// unchanged.
        /// </summary>
        protected void SetUpPager(SyroVia.Controls.PagerControlAdmin pagerControl, int ContentCount, int page, int take)
        {
            var count = 0;
            if (ContentCount > 0)
            {
                count = ContentCount;
                pagerControl.Visible = true;
            }
            else
            {
                pagerControl.Visible = false;
            }
            pagerControl.GoTo(page, count, take);
        } 
        #endregion


        #region public List<Genre> GetGenreList
        /// <summary>
        /// Creates its own Database from the CompassConnectionStringASPNET setting on each call,
        /// loads stories in category 112 ordered by linkline and maps them with ToGenres. These ids
        /// are the values genreid takes, and createSQLString joins them against RelatedContent rows
        /// of contenttype 112.
        /// </summary>
        public List<Genre> GetGenreList()
        {
            Data.Database db = new Data.Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            List<Genre> genreList = new List<Genre>();

            DataTable dt = db.Query("select * from stories where category = 112 ORDER BY linkline").GetTable();

            genreList = dt.ToGenres();
            return genreList;
        } 
        #endregion
        #region public List<SubGenre> GetSubGenreList
        /// <summary>
        /// Same pattern for the sub-genre dropdown: category 114 here pairs with the contenttype
        /// 114 join for subgenreid, as 116 below does for subgenretopicid.
        /// </summary>
        public List<SubGenre> GetSubGenreList()
        {
            Data.Database db = new Data.Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            List<SubGenre> subGenreList = new List<SubGenre>();

            DataTable dt = db.Query("select * from stories where category = 114 ORDER BY linkline").GetTable();

            subGenreList = dt.ToSubGenres();
            return subGenreList;
        } 
        #endregion
        #region public List<SubGenreTopic> GetSubGenreTopicList
        public List<SubGenreTopic> GetSubGenreTopicList()
        {
            Data.Database db = new Data.Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            List<SubGenreTopic> subGenreTopicList = new List<SubGenreTopic>();

            DataTable dt = db.Query("select * from stories where category = 116 ORDER BY linkline").GetTable();

            subGenreTopicList = dt.ToSubGenreTopics();
            return subGenreTopicList;
        } 
        #endregion

        #region public List<Video> GetVideoListing(int take,int page)
        /// <summary>
        /// Runs the get_VideoListing stored procedure for one page with mode all and maps the rows
        /// with ToVideos. Besides returning the list it sets totalRowCount, so callers that print
        /// or page the result must call it first.
        /// </summary>
        public List<Video> GetVideoListing(int take, int page)
        {
            Data.Database db = new Data.Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            List<Video> videoListing = new List<Video>();

            DataTable dt = db.Sproc("[get_VideoListing]")
                .Parameter("@take", take)
                .Parameter("@page", page)
                .Parameter("@mode", "all")
                .GetTable();
            videoListing = dt.ToVideos();
            // Only the first row's TotalRowCount is read; an empty table yields 0, which later
            // hides the pager.
            totalRowCount = dt.Rows.Count == 0 ? 0 : dt.Rows[0]["TotalRowCount"].ToInt(0);
            return videoListing;
        }
        #endregion

        /// <summary>
        /// Returns each dropdown to its Please Select item and clears the three text boxes; the
        /// status checkboxes and the current listing are left as they are.
        /// </summary>
        protected void Reset_Click(object sender, EventArgs e)
        {
            GenreListBox.SelectedIndex = 0;
            SubGenreListBox.SelectedIndex = 0;
            SubGenreTopicListBox.SelectedIndex = 0;

            keywords.Text = "";
            brightcoveidtextbox.Text = "";
            compassidtextbox.Text = "";
        }
        /// <summary>
        /// Reads the controls into the page fields, builds the SQL, runs it with the keyword
        /// parameters it references, then trims the rows to the requested page and renders them.
        /// The local search_terms, not the property of the same name, holds the keyword text.
        /// </summary>
        protected void submit_Click(object sender, EventArgs e)
        {
            string search_terms = keywords.Text;

            Data.Database db = new Data.Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            if (!String.IsNullOrEmpty(search_terms))
            {
                if (!String.IsNullOrEmpty(search_terms))
                {
                    // getSearchTerms returns its input unchanged; the call matters for filling
                    // qs_0 to qs_4.
                    search_terms = getSearchTerms(search_terms);
                }
            }

            // Dropdown values and text boxes become ints with 0 as the ToInt default; any id of 0
            // or less adds no filter in createSQLString.
            genreid = GenreListBox.SelectedValue.ToInt(0);
            subgenreid = SubGenreListBox.SelectedValue.ToInt(0);
            subgenretopicid = SubGenreTopicListBox.SelectedValue.ToInt(0);
            brightcoveid = brightcoveidtextbox.Text.ToInt(0);
            compassid = compassidtextbox.Text.ToInt(0);

            // Must follow the assignments above, since createSQLString reads the ids, qs_0 to qs_4
            // and the checkboxes while building the string.
            string sql = createSQLString();

            List<Video> videoListing = new List<Video>();

            // The query mentions @qs_n only for non-empty slots, so each branch binds exactly the
            // parameters its SQL contains, from five down to none. Because getSearchTerms fills
            // slots in order, checking the leading run is enough; e.g. keywords 'red car' set qs_0
            // and qs_1 and take the two-parameter branch.
            if (!String.IsNullOrEmpty(qs_0) && !String.IsNullOrEmpty(qs_1) && !String.IsNullOrEmpty(qs_2) && !String.IsNullOrEmpty(qs_3) && !String.IsNullOrEmpty(qs_4))
            {
                DataTable videoDt = db.Query(sql)
                .Parameter("@qs_0", qs_0)
                .Parameter("@qs_1", qs_1)
                .Parameter("@qs_2", qs_2)
                .Parameter("@qs_3", qs_3)
                .Parameter("@qs_4", qs_4)
                .GetTable();

                videoListing = videoDt.ToVideos();

                if (videoDt.Rows.Count == 0)
                {
                    totalRowCount = 0;
                }
                else
                {
                    totalRowCount = videoDt.Rows[0]["TotalRowCount"].ToInt(0);
                }
            }
            else if(!String.IsNullOrEmpty(qs_0) && !String.IsNullOrEmpty(qs_1) && !String.IsNullOrEmpty(qs_2) && !String.IsNullOrEmpty(qs_3)){

                DataTable videoDt = db.Query(sql)
                    .Parameter("@qs_0", qs_0)
                    .Parameter("@qs_1", qs_1)
                    .Parameter("@qs_2", qs_2)
                    .Parameter("@qs_3", qs_3)
                    .GetTable();

                    videoListing = videoDt.ToVideos();

                if (videoDt.Rows.Count == 0)
                {
                    totalRowCount = 0;
                }
                else
                {
                    totalRowCount = videoDt.Rows[0]["TotalRowCount"].ToInt(0);
                }
            }
            else if(!String.IsNullOrEmpty(qs_0) && !String.IsNullOrEmpty(qs_1) && !String.IsNullOrEmpty(qs_2)){
                DataTable videoDt = db.Query(sql)
                .Parameter("@qs_0", qs_0)
                .Parameter("@qs_1", qs_1)
                .Parameter("@qs_2", qs_2)
                .GetTable();

                        videoListing = videoDt.ToVideos();

                if (videoDt.Rows.Count == 0)
                {
                    totalRowCount = 0;
                }
                else
                {
                    totalRowCount = videoDt.Rows[0]["TotalRowCount"].ToInt(0);
                }
            }
            else if (!String.IsNullOrEmpty(qs_0) && !String.IsNullOrEmpty(qs_1)){

                DataTable videoDt = db.Query(sql)
                    .Parameter("@qs_0", qs_0)
                    .Parameter("@qs_1", qs_1)
                    .GetTable();

                    videoListing = videoDt.ToVideos();

                    if (videoDt.Rows.Count == 0)
                    {
                        totalRowCount = 0;
                    }
                    else
                    {
                        totalRowCount = videoDt.Rows[0]["TotalRowCount"].ToInt(0);
                    }
            }
            else if(!String.IsNullOrEmpty(qs_0)){

                DataTable videoDt = db.Query(sql)
                    .Parameter("@qs_0", qs_0)
                    .GetTable();

                    videoListing = videoDt.ToVideos();

                if (videoDt.Rows.Count == 0)
                {
                    totalRowCount = 0;
                }
                else
                {
                    totalRowCount = videoDt.Rows[0]["TotalRowCount"].ToInt(0);
                }
            }
            else{

                DataTable videoDt = db.Query(sql)
                   .GetTable();

                videoListing = videoDt.ToVideos();

                if (videoDt.Rows.Count == 0)
                {
                    totalRowCount = 0;
                }
                else
                {
                    totalRowCount = videoDt.Rows[0]["TotalRowCount"].ToInt(0);
                }
            }

            // The SQL returns the first page * take matches, and this step drops the earlier pages
            // in memory. With page 3 and take 50, TOP 150 is requested and skip is 100; if 120
            // rows match, rows 101 to 120 remain, and if only 80 match, Math.Min caps skip at 80
            // so GetRange gets a valid start and the list becomes empty.
            if (totalRowCount > 0)
            {
                int skip = Math.Min((page - 1) * take, videoListing.Count);
                videoListing = videoListing.GetRange(skip, videoListing.Count - skip);
                PrintVideoListing(videoListing, totalRowCount);
                VideoHeadline = "Viewing videos Page: " + page.ToString() + " take: " + take.ToString() + " of " + totalRowCount.ToString() + " videos";

                SetUpPager(PagerControl, totalRowCount, page, take);
            }
            else
            {
                // With no matches only the headline changes; the listing literal and pager are not
                // touched in this branch.
                VideoHeadline = "0 results found";
            }
        }

        #region private string createSQLString()
        private string createSQLString(){

            // TOP returns rows up to the end of the requested page, while COUNT(*) OVER() still
            // reports the full match count before that cap.
            string _sql = " SELECT top " + (page * take).ToString() + " videos.[id]\r\n" +
            "		    ,videos.[Category]\r\n" +
            "		    ,videos.[Filename]\r\n" +
            "		    ,videos.[LinkLine]\r\n" +
            "		    ,videos.[Headline]\r\n" +
            "		    ,videos.[Byline]\r\n" +
            "		    ,videos.[ColumnistPhoto]\r\n" +
            "		    ,videos.[PhotoUrl]\r\n" +
            "		    ,videos.[PhotoCaption]\r\n" +
            "		    ,videos.[PhotoHeight]\r\n" +
            "		    ,videos.[PhotoWidth]\r\n" +
            "		    ,videos.[Largesubhead1]\r\n" +
            "		    ,videos.[LargeSubhead]\r\n" +
            "		    ,videos.[PhotoUrl1]\r\n" +
            "		    ,videos.[SmallSubhead1]\r\n" +
            "		    ,videos.[SmallSubhead]\r\n" +
            "		    ,videos.[PhotoCaption1]\r\n" +
            "		    ,videos.[PhotoHeight1]\r\n" +
            "		    ,'' as [story]\r\n" +
            "		    ,videos.[PhotoWidth1]\r\n" +
            "		    ,videos.[PhotoUrl2]\r\n" +
            "		    ,videos.[PhotoCaption2]\r\n" +
            "		    ,videos.[PhotoHeight2]\r\n" +
            "		    ,videos.[PhotoWidth2]\r\n" +
            "		    ,videos.[PhotoUrl3]\r\n" +
            "		    ,videos.[PhotoCaption3]\r\n" +
            "		    ,videos.[PhotoHeight3]\r\n" +
            "		    ,videos.[PhotoWidth3]\r\n" +
            "		    ,videos.[Title]\r\n" +
            "		    ,videos.[SubTitle]\r\n" +
            "		    ,videos.[Keywords]\r\n" +
            "		    ,videos.[StringData1]\r\n" +
            "		    ,videos.[Date1]\r\n" +
            "		    ,videos.[Date2]\r\n" +
            "		    ,videos.[Date3]\r\n" +
            "		    ,videos.[Date4]\r\n" +
            "		    ,videos.[Date5]\r\n" +
            "		    ,videos.[Date6]\r\n" +
            "		    ,videos.[Date7]\r\n" +
            "		    ,videos.[Date8]\r\n" +
            "		    ,videos.[StringData2]\r\n" +
            "		    ,videos.[StringData3]\r\n" +
            "		    ,videos.[StringData4]\r\n" +
            "		    ,videos.[StringData5]\r\n" +
            "		    ,videos.[StringData6]\r\n" +
            "		    ,videos.[StringData7]\r\n" +
            "		    ,videos.[Author]\r\n" +
            "		    ,videos.[Owner]\r\n" +
            "		    ,videos.[Address1]\r\n" +
            "		    ,videos.[Address2]\r\n" +
            "		    ,videos.[City]\r\n" +
            "		    ,videos.[State]\r\n" +
            "		    ,videos.[Zipcode]\r\n" +
            "		    ,videos.[Country]\r\n" +
            "		    ,videos.[Phone]\r\n" +
            "		    ,videos.[URL]\r\n" +
            "		    ,videos.[intData1]\r\n" +
            "		    ,videos.[StringData8]\r\n" +
            "		    ,videos.[StringData9]\r\n" +
            "		    ,videos.[RealData1]\r\n" +
            "		    ,videos.[StringData10]\r\n" +
            "		    ,videos.[StringData11]\r\n" +
            "		    ,videos.[StringData12]\r\n" +
            "		    ,videos.[StringData13]\r\n" +
            "		    ,videos.[StringData14]\r\n" +
            "		    ,videos.[StringData15]\r\n" +
            "		    ,videos.[StringData16]\r\n" +
            "		    ,videos.[StringData17]\r\n" +
            "		    ,videos.[intData2]\r\n" +
            "		    ,videos.[intData3]\r\n" +
            "		    ,videos.[intData4]\r\n" +
            "		    ,videos.[intdata5]\r\n" +
            "		    ,videos.[intdata6]\r\n" +
            "		    ,videos.[intData7]\r\n" +
            "		    ,videos.[intData8]\r\n" +
            "		    ,videos.[realData2]\r\n" +
            "		    ,videos.[intData9]\r\n" +
            "		    ,videos.[StringData18]\r\n" +
            "		    ,videos.[intData10]\r\n" +
            "		    ,videos.[Sequence]\r\n" +
            "		    ,videos.[Association]\r\n" +
            "		    ,videos.[CreateDate]\r\n" +
            "		    ,videos.[ModifyDate]\r\n" +
            "		    ,videos.[expireDate]\r\n" +
            "		    ,videos.[Active]\r\n" +
            "		    ,videos.[Archived]\r\n" +
            "		    ,videos.[Locked]\r\n" +
            "		    ,videos.[LockedBY]\r\n" +
            "		    ,videos.[lastlockdate]\r\n" +
            "		    ,videos.[StartPublishDate]\r\n" +
            "		    ,videos.[EndPublishDate]\r\n" +
            "		    ,videos.[realData3]\r\n" +
            "		    ,videos.[reaDaat4]\r\n" +
            "		    ,videos.[realData5]\r\n" +
            "		    ,videos.[realData6]\r\n" +
            "		    ,videos.[realData7]\r\n" +
            "\t\t    ,TotalRowCount = COUNT(*) OVER()\t\r\n" +
            "\t            FROM stories videos\r\n\t ";

            // Each join keeps only videos with a RelatedContent row of that contenttype pointing
            // at the chosen id; choosing several levels requires a matching relation for each.
            if(genreid > 0){
                _sql =  _sql + " inner join[dbo].[RelatedContent] genre on videos.id = genre.ContentID and genre.contenttype = 112 and genre.RelatedID = " + genreid.ToString();
            }
            if(subgenreid > 0){
                _sql =  _sql + " inner join[dbo].[RelatedContent] subgenre on videos.id=subgenre.ContentID and subgenre.contenttype=114 and subgenre.RelatedID=" + subgenreid.ToString();
            }

            if(subgenretopicid > 0){
                _sql =  _sql +  " inner join[dbo].[RelatedContent] subgenretopic on videos.id=subgenretopic.ContentID and subgenretopic.contenttype=116 and subgenretopic.RelatedID=" + subgenretopicid.ToString();
            }

            // Every condition appended after this line starts with AND, so it relies on this WHERE
            // being present and on the joins coming before it.
            _sql = _sql + " WHERE videos.category = 202 ";

            // brightcoveid is compared with stringdata11 and compassid with the story id; both
            // combine with the other conditions, so a compassid that fails any other filter
            // returns nothing.
            if (brightcoveid > 0)
            {
                _sql = _sql + "  AND stringdata11 =" + brightcoveid.ToString();
            }

            if (compassid > 0)
            {
                _sql = _sql + " AND id =" + compassid.ToString();
            }


            // Each filled slot adds its own condition, so a video must contain every keyword
            // somewhere in its keywords column, in any order; 'red car' matches keywords 'car,
            // red'. LIKE still treats % and _ inside a term as wildcards.
            if (!String.IsNullOrEmpty(qs_0))
            {
                _sql = _sql + " AND videos.keywords like '%' + @qs_0 + '%' ";
            }


            if (!String.IsNullOrEmpty(qs_1))
            {
                _sql = _sql + " AND videos.keywords like '%' + @qs_1 + '%' ";
            }


            if (!String.IsNullOrEmpty(qs_2))
            {
                _sql = _sql + " AND videos.keywords like '%' + @qs_2 + '%' ";
            }


            if (!String.IsNullOrEmpty(qs_3))
            {
                _sql = _sql + " AND videos.keywords like '%' + @qs_3 + '%' ";
            }

            if (!String.IsNullOrEmpty(qs_4))
            {
                _sql = _sql + " AND videos.keywords like '%' + @qs_4 + '%' ";
            }

            // Builds an OR group from the checked status boxes, or an empty string when none is
            // checked. With Identified and Errored checked it yields AND (Zipcode = 'Identified'
            // OR Zipcode = 'Errored'); the parentheses keep the Transcoded clause's own OR, which
            // also admits NULL Zipcode, from escaping the preceding AND conditions.
            var statusQuery = new Func<string>(() =>
            {
                if (!IdentifiedCheckBox.Checked && !TranscodedCheckBox.Checked && !ErroredCheckBox.Checked) return "";
                var statusList = new List<string>();
                if (IdentifiedCheckBox.Checked) statusList.Add("Zipcode = 'Identified'");
                if (TranscodedCheckBox.Checked) statusList.Add("Zipcode = 'Transcoded' OR ZipCode IS NULL");
                if (ErroredCheckBox.Checked) statusList.Add("Zipcode = 'Errored'");
                var combinedStatus = "";
                foreach (var tValue in statusList)
                {
                    combinedStatus = combinedStatus + tValue + " OR ";
                }
                // Drops the four-character trailing ' OR ' left by the loop; the early return
                // above ensures at least one entry, so the string is long enough.
                combinedStatus = combinedStatus.Substring(0, combinedStatus.Length - 4);
                return string.Format(" AND ({0})", combinedStatus);
            })();
            if (statusQuery.IsSet()) _sql = _sql + statusQuery;
            return _sql;
        } 
        #endregion
        #region protected string getSearchTerms(string _search_terms)
        /// <summary>
        /// Splits on spaces, dropping empty entries so repeated spaces create no blank terms, and
        /// stores the first five words in qs_0 to qs_4; further words are ignored and tabs are not
        /// separators. For '  blue  sky ' it sets qs_0 to 'blue' and qs_1 to 'sky'.
        /// </summary>
        protected string getSearchTerms(string _search_terms)
        {
            String[] words = _search_terms.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            foreach (string word in words)
            {
                if (i == 0)
                {
                    qs_0 = words[0];
                }
                else if (i == 1)
                {
                    qs_1 = words[1];
                }
                else if (i == 2)
                {
                    qs_2 = words[2];
                }
                else if (i == 3)
                {
                    qs_3 = words[3];
                }
                else if (i == 4)
                {
                    qs_4 = words[4];
                }

                i++;
            }
            return _search_terms;
        }
        #endregion 
    }
}
