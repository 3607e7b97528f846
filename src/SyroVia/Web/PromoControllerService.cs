/*
 * Runs a keyword search over stories in the promo category and turns the rows into a one-page
 * promos result; it also loads a single promo by id and the promos related to one.
 * SearchPromosByKeyword gets its SQL text from createPromoSQLString, runs it and copies the first
 * four columns of each row into promo objects. Each method creates its own Database, so calls
 * share no state.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class PromoControllerService
    {
        public promos SearchPromosByKeyword(string SearchTerm)
        {

            Database db = new Database(null, null);

            promos pro = new promos();
            var sqlCommand = createPromoSQLString(SearchTerm);
            
            var table = db.Query(sqlCommand).GetTable();
            var ListValue = new List<promo>(table.Rows.Count);
            foreach (DataRow dr in table.Rows)
            {
                // Columns are read by position, so this relies on the SELECT order of id,
                // headline, title and largesubhead1; the other selected columns are not read, and
                // the remaining promo fields are set to empty strings or zero.
                var fields = dr.ItemArray;
                ListValue.Add(new promo()
                {
                    id = fields[0].ToInt()
                  , display_name_headline = (fields[1]).ToString()
                  , page_title = (fields[2]).ToString()
                  , description = (fields[3]).ToString()
                  , background_image_url = ""
                  , logo_image_url = ""
                  , link_text = ""
                  , style = ""
                  , html = ""
                  , is_this_a_show = 0
                  , url_link_to_item = ""
                });
            }
            // Every matching row goes into one page, so perpage and total both equal the row
            // count: 7 rows give page 1 of 1 with perpage 7 and total 7.
            pro.page = 1;
            pro.pages = 1;
            pro.stat = "ok";
            pro.perpage = table.Rows.Count;
            pro.total = table.Rows.Count;
            pro.promo = ListValue;
            return pro;
        }

        /// <summary>
        /// Each of the first five space-separated terms adds its own keyword condition joined by
        /// AND, so a row must match all of them; the query then keeps only stories whose publish
        /// window contains the current time and sorts them by start publish date.
        /// </summary>
        protected string createPromoSQLString(string search_terms_value)
        {
            Database db = new Database(null, null);

            string _query = "SELECT id, headline,title,largesubhead1,photourl1,photourl2,LargeSubhead,Byline,StringData10,intData1\r\n                          FROM [dbo].[Stories] \r\n                          where category={0}".Plug(Elsavel.Data.Promo.Category); ;



            String search_terms = search_terms_value;
            // A null search term throws here. Consecutive spaces produce empty entries: "red  car"
            // splits into "red", "" and "car", so term2 is empty and skipped and term3 is "car".
            // Any words after the fifth are ignored.
            string[] terms = search_terms.Split(' ');
            string term1 = "";
            string term2 = "";
            string term3 = "";
            string term4 = "";
            string term5 = "";
            int i = 0;
            foreach (string term in terms)
            {
                if (i == 0)
                {
                    term1 = terms[0];
                }
                else if (i == 1)
                {
                    term2 = terms[1];
                }
                else if (i == 2)
                {
                    term3 = terms[2];
                }
                else if (i == 3)
                {
                    term4 = terms[3];
                }
                else if (i == 4)
                {
                    term5 = terms[4];
                }
                i++;
            }

            if (!string.IsNullOrEmpty(term1))
            {
                // Both the term and the keywords column are lower-cased, so the match ignores
                // case; the % on each side matches anywhere in the keywords, so "car" also matches
                // "carpet".
                _query = _query + " and lower(keywords) like '%" + EscapeSqlLiteral(term1.ToLower()) + "%' ";
            }
            if (!string.IsNullOrEmpty(term2))
            {
                _query = _query + " and lower(keywords) like '%" + EscapeSqlLiteral(term2.ToLower()) + "%' ";
            }
            if (!string.IsNullOrEmpty(term3))
            {
                _query = _query + " and lower(keywords) like '%" + EscapeSqlLiteral(term3.ToLower()) + "%' ";
            }
            if (!string.IsNullOrEmpty(term4))
            {
                _query = _query + " and lower(keywords) like '%" + EscapeSqlLiteral(term4.ToLower()) + "%' ";
            }
            if (!string.IsNullOrEmpty(term5))
            {
                _query = _query + " and lower(keywords) like '%" + EscapeSqlLiteral(term5.ToLower()) + "%' ";
            }

            _query = _query + "and (getdate() > startpublishdate and getdate() < endpublishdate)";
            
            _query = _query + " ORDER BY StartPublishDate";

            return _query;
        }

        /// <summary>
        /// Doubles each single quote so that "o'neil" becomes "o''neil" and the quote stays inside
        /// the SQL string literal.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value.Replace("'", "''");
        }

        public Elsavel.Data.Promo GetPromoById(int id)
        {
           

            Elsavel.Data.Promo promoItem = new Elsavel.Data.Promo();
            Database db = new Database(null, null);
            // The empty Promo created above is replaced by the value returned from this call.
            promoItem = db.Get(id).ToPromo();

            return promoItem;
        }

        public List<Elsavel.Data.Promo> GetRelatedContent(int id, int subcontentType = -1)
        {
            

            List<Elsavel.Data.Promo> items = new List<Elsavel.Data.Promo>();
            Database db = new Database(null, null);
            // subcontentType defaults to -1 and is passed unchanged, together with the promo
            // category and the id.
            items = db.GetRelated(Elsavel.Data.Promo.Category, id, subcontentType).ToPromos();

            return items;
        }

    }
}
