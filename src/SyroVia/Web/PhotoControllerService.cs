/*
 * Reads photo records. SearchPhotosByKeyword builds a SQL string with createPhotoSQLString, runs
 * it and maps each row's columns by position into a photos result that reports every match on one
 * page. GetPhotoById and GetRelatedContent go through Database.Get and Database.GetRelated and
 * convert with ToPhoto and ToPhotos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Elsavel;
using Elsavel.Data;
using System.Data.SqlTypes;

namespace SyroVia.Web
{
    /// <summary>
    /// Retrieve the data from the database
    /// </summary>
    public class PhotoControllerService
    {
        public photos SearchPhotosByKeyword(string SearchTerm)
        {
            Database ad = new Database();

            string sql = createPhotoSQLString(SearchTerm);

            List<photo> mt = new List<photo>();

            DataTable dt = ad.Query(sql).GetTable();
            // The list is sized to the row count. Each row is read by index, so the mapping
            // depends on the SELECT column order: 0 id, 1 headline, 4 thumbnail, 5 hero_photo.
            mt = new List<photo>(dt.Rows.Count);

            foreach (DataRow dr in dt.Rows)
            {
                object[] it = dr.ItemArray;
                photo h = new photo()
                {
                    id = it[0].ToInt(),
                    title = it[1].ToString(),
                    thumbnail = it[4].ToString(),
                    hero = it[5].ToString(),
                };
                mt.Add(h);
            }

            // The paging fields are fixed: page and pages are 1, and perpage and total both equal
            // the row count.
            return new photos
            {
                page = 1,
                pages = 1,
                stat = "ok",
                perpage = dt.Rows.Count,
                total = dt.Rows.Count,
                photo = mt
            };


        }


        /// <summary>
        /// Only the first five space-separated terms are used, and each non-empty one adds an AND
        /// keyword LIKE filter, so a row must contain all of them. Example: "Red  Fish" splits into
        /// "Red", "", "Fish"; the empty second term is skipped, leaving filters for red and fish.
        /// Both sides are lower-cased and single quotes are doubled; a null query throws at Split.
        /// </summary>
        protected string createPhotoSQLString(string search_terms_value)
        {
            Database ad = new Database();

            string sql = @"SELECT id, headline,photocaption,keywords,photourl as thumbnail,photourl1 as hero_photo
                          FROM [dbo].[Stories] 
                          where category='200'

            ";

            //Get values and append SQL statement with where clause string concats.

            string search_t = search_terms_value;

            string[] substrings = search_t.Split(' ');
            string term1 = "";
            string term2 = "";
            string term3 = "";
            string term4 = "";
            string term5 = "";

            int count = 0;
            foreach (var item in substrings)
            {
                //loop between the tokens
                if (count == 0)
                    term1 = substrings[0];
                else if (count == 1)
                    term2 = substrings[1];
                else if (count == 2)
                    term3 = substrings[2];
                else if (count == 3)
                    term4 = substrings[3];
                else if (count == 4)
                    term5 = substrings[4];

                count++;
            }
            if (!string.IsNullOrEmpty(term1))
            {
                sql += " and lower(keywords) like '%" + term1.ToLower().Replace("'", "''") + "%' ";
            }

            if (!string.IsNullOrEmpty(term2))
            {
                sql += " and lower(keywords) like '%" + term2.ToLower().Replace("'", "''") + "%' ";
            }

            if (!string.IsNullOrEmpty(term3))
            {
                sql += " and lower(keywords) like '%" + term3.ToLower().Replace("'", "''") + "%' ";
            }

            if (!string.IsNullOrEmpty(term4))
            {
                sql += " and lower(keywords) like '%" + term4.ToLower().Replace("'", "''") + "%' ";
            }

            if (!string.IsNullOrEmpty(term5))
            {
                sql += " and lower(keywords) like '%" + term5.ToLower().Replace("'", "''") + "%' ";
            }

            // The publish-window filter and the ORDER BY are appended after any keyword filters.
            // This piece has no leading space, so it relies on the trailing space of a keyword
            // clause or the whitespace that ends the base query.
            sql += "and (getdate() > startpublishdate and getdate() < endpublishdate)";
            sql += " ORDER BY StartPublishDate";

            return sql;
        }

        /// <summary>
        /// Get the SparkPhoto by ID
        /// </summary>
        public Photo GetPhotoById(int id)
        {
            Photo newReturn = new Photo();
            Database db = new Database();
            // The item is read with Database.Get by id alone and converted with ToPhoto.
            newReturn = db.Get(id).ToPhoto();


            return newReturn;
        }

        /// <summary>
        /// Always queries Photo.Category for the given id; subcontentType is -1 when omitted.
        /// </summary>
        public List<Photo> GetRelatedContent(int id, int subcontentType = -1)
        {
            List<Photo> newReturn = new List<Photo>();
            Database db = new Database();
             newReturn = db.GetRelated(Photo.Category, id, subcontentType).ToPhotos();
            return newReturn;
        }
    }
}
