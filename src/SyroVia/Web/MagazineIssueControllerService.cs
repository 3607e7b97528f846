/*
 * Runs keyword searches and single or related lookups for magazine issues stored as rows of the
 * Stories table. SearchMagazineIssuesByKeyword gets its SQL from createMagazineIssueSQLString and
 * runs it. It maps each row by column position into a MagazineIssue and wraps the list in a
 * magIssues envelope that always reports one page. The other two methods pass straight through to
 * the Database helpers, each opening its own Database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Elsavel;
using Elsavel.Data;


namespace SyroVia.Web
{
    public class MagazineIssueControllerService
    {
        public magIssues SearchMagazineIssuesByKeyword(string SearchTerm)
        {
            var db = new Database();
            var item = new MagazineIssue();
            var searchSql = createMagazineIssueSQLString(SearchTerm);
            DataTable dataTable = db.Query(searchSql).GetTable();
            // The list is sized to the row count since every row yields exactly one issue.
            List<MagazineIssue> issueModels = new List<MagazineIssue>(dataTable.Rows.Count);
            foreach (DataRow r in dataTable.Rows)
            {
                object[] rw = r.ItemArray;
                // Values are read by position, so each index must match the column order of the
                // SELECT in createMagazineIssueSQLString; reordering that list silently shifts
                // fields.
                var magIssue = new MagazineIssue
                {
                    id = rw[0].ToInt(),
                    website = rw[1].ToInt(),
                    cms_name = rw[2].ToString(),
                    cms_description = rw[3].ToString(),
                    keywords = rw[4].ToString(),
                    link_headline = rw[5].ToString(),
                    page_title = rw[6].ToString(),
                    meta_description = rw[7].ToString(),
                    meta_keywords = rw[8].ToString(),
                    publication_code = rw[9].ToString(),
                    issue_code = rw[10].ToString(),
                    issue_title = rw[11].ToString(),
                    issue_year = rw[13].ToInt(),
                    on_sale_date = rw[14].ToDate(),
                    damid = rw[15].ToInt()


                };
                issueModels.Add(magIssue);
            }

            //Page, Pages, Products per page, Total, list of products
            return new magIssues { page = 1, pages = 1, stat = "ok", perpage = dataTable.Rows.Count, total = dataTable.Rows.Count, _magIssueList = issueModels };
        }

        /// <summary>
        /// Builds the search SQL: rows of the magazine issue category whose keywords contain every
        /// search word, limited to rows inside their publish window and ordered by
        /// StartPublishDate.
        /// </summary>
        protected string createMagazineIssueSQLString(string search_terms_value)
        {
            var db = new Database();
            var sqltext = @"SELECT id, intdata2, linkline, stringdata1, keywords, headline, title, stringdata2, stringdata4, 
                            stringdata3, stringdata5, stringdata8, stringdata7, intdata3, date1,  intdata4
                          FROM [dbo].[Stories] 
                          where category={0}".Plug(MagazineIssue.Category);


            string SearchTermValue = search_terms_value;
            // Splitting on single spaces keeps empty entries, so "red  car" gives "red", "",
            // "car"; the empty second slot adds no filter and "car" lands in word3.
            string[] orsearchlist = SearchTermValue.Split(' ');
            string likestr = "";
            string word2 = "";
            string word3 = "";
            string word4 = "";
            string word5 = "";

            int x = 0;
            // Only the first five entries are kept, one per variable; any later words are ignored.
            foreach (var sstr in orsearchlist)
            {
                if (x == 0)
                    likestr = orsearchlist[0];
                else if (x == 1)
                    word2 = orsearchlist[1];
                else if (x == 2)
                    word3 = orsearchlist[2];
                else if (x == 3)
                    word4 = orsearchlist[3];
                else if (x == 4)
                    word5 = orsearchlist[4];

                x++;
            }
            // Each non-empty word adds an ANDed LIKE '%word%' on the lower-cased keywords, with
            // the word lower-cased and its single quotes doubled, so "jazz blues" matches only
            // rows whose keywords contain both.
            if (!String.IsNullOrEmpty(likestr)) sqltext = sqltext + " and lower(keywords) like '%" + likestr.ToLower().Replace("'", "''") + "%' ";
            if (!String.IsNullOrEmpty(word2)) sqltext = sqltext + " and lower(keywords) like '%" + word2.ToLower().Replace("'", "''") + "%' ";
            if (!String.IsNullOrEmpty(word3)) sqltext = sqltext + " and lower(keywords) like '%" + word3.ToLower().Replace("'", "''") + "%' ";
            if (!String.IsNullOrEmpty(word4)) sqltext = sqltext + " and lower(keywords) like '%" + word4.ToLower().Replace("'", "''") + "%' ";
            if (!String.IsNullOrEmpty(word5)) sqltext = sqltext + " and lower(keywords) like '%" + word5.ToLower().Replace("'", "''") + "%' ";
            // The window is exclusive at both ends: a row is returned only while the server's
            // current time is strictly after startpublishdate and before endpublishdate.
            sqltext = sqltext + "and (getdate() > startpublishdate and getdate() < endpublishdate)";
            sqltext = sqltext + " ORDER BY StartPublishDate";
            return sqltext;
        }
        /// <summary>
        /// Loads one row by id through the Database helper and converts it with ToMagazineIssue.
        /// </summary>
        public MagazineIssue GetMagazineIssueById(int id)
        {
            var magazineIssue = new MagazineIssue();
            var db = new Database();
            magazineIssue = db.Get(id).ToMagazineIssue();

            return magazineIssue;
        }
        /// <summary>
        /// Reads content related to the issue in the magazine issue category; the default
        /// subcontentType of -1 is passed on as-is.
        /// </summary>
        public List<MagazineIssue> GetRelatedContent(int id, int subcontentType = -1)
        {
            var magazineIssues = new List<MagazineIssue>();
            var db = new Database();
            magazineIssues = db.GetRelated(MagazineIssue.Category, id, subcontentType).ToMagazineIssues();

            return magazineIssues;
        }
    }
    /// <summary>
    /// Envelope for issue searches; the search sets page and pages to 1 and both perpage and total
    /// to the row count, and leaves STATUSMESSAGE unset.
    /// </summary>
    public class magIssues
    {
        public int page { get; set; }
        public int pages { get; set; }
        public int perpage { get; set; }
        public int total { get; set; }
        public string stat { get; set; }

        /// <summary>
        /// XmlElement writes each issue as a repeated element directly under the envelope rather
        /// than inside a wrapping list element.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public List<MagazineIssue> _magIssueList { get; set; }
        public string STATUSMESSAGE { get; set; }
    }
}
