/*
 * Builds hand-written SQL over the stories table and returns the rows as Articles or AutoTextLink
 * lists. Every result is cached in the inherited _cache for 14400 seconds (four hours) under a
 * fixed prefix plus the method's argument. Each public getter tries the cache first; only on a
 * miss does it open a Database on the CompassConnectionStringASPNET app setting, take query text
 * from a protected builder, run it and store the mapped result. The builders share one long column
 * list, blank the story column in the output, add a windowed total row count, and filter by
 * category and optionally by a substring of the story text.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Web.Script.Serialization;

using MySql.Data.MySqlClient;
using System.Runtime.Serialization.Json;
using System;
using Elsavel.Data;
using Elsavel;
namespace SyroVia.Web
{
    /// <summary>
    /// Relies on BaseController for the _cache field that every getter below reads and writes.
    /// </summary>
    public class AutoLinkTextController : BaseController
    {
        #region "get Stories"
        /// <summary>
        /// Returns Articles-category stories whose story text contains the phrase; a null phrase
        /// drops the text filter and returns the whole category.
        /// </summary>
        public List<Articles> GetArticlesWithAutoLinkText(string phrase)
        {
            List<Articles> results = new List<Articles>();



            // A null from the cache is treated as a miss, while a cached empty list counts as a
            // hit. For phrase garden the key is autolink_GetArticlesWithAutoLinkText_garden, and a
            // null phrase concatenates as empty, giving the bare prefix.
            results = (List<Articles>)_cache.Get("autolink_GetArticlesWithAutoLinkText_" + phrase);
            if (results == null)
            {
                // A new Database is created on every miss, using the connection string from the
                // CompassConnectionStringASPNET app setting.
                Database d = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);

                //First: Get Article By our search type
                string query = getInfoTypeBySearchPhrase(phrase, Articles.Category);

                // Query runs the built SQL, GetTable takes the result set, and ToArticless maps
                // each row to an Articles item.
                results = d.Query(query).GetTable().ToArticless();

                // Expiry is an absolute time 14400 seconds (four hours) after the read, so a newly
                // matching story shows up only after this entry lapses.
                _cache.Set("autolink_GetArticlesWithAutoLinkText_" + phrase, results, DateTime.Now.AddSeconds(14400));

            }
            return results;



        }
        #endregion
        #region "get Link line auto link"

        /// <summary>
        /// Returns the auto-link entries whose headline occurs in the story text of the article
        /// with this id, cached per article for four hours.
        /// </summary>
        public List<AutoTextLink> GetAutoLinkTextForArticle(int articleID)
        {
            List<AutoTextLink> results = new List<AutoTextLink>();



            // Keyed by article id, for example autolink_GetAutoLinkTextForArticle_42 for article
            // 42; a null from the cache means the query must run.
            results = (List<AutoTextLink>)_cache.Get("autolink_GetAutoLinkTextForArticle_" + articleID);
            if (results == null)
            {
                Database d = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);

                // The article id is written into the SQL text rather than passed as a parameter,
                // so each id yields its own query string and its own cache entry.
                string query = getArticleLinkTypesByArticleID(articleID);

                // Rows map to AutoTextLink through ToAutoTextLinks; the constant photo, sponsor
                // and video columns come back as zero or empty.
                results = d.Query(query).GetTable().ToAutoTextLinks();

                _cache.Set("autolink_GetAutoLinkTextForArticle_" + articleID, results, DateTime.Now.AddSeconds(14400));

            }
            return results;



        }
        #endregion
        #region "GetAllAutoLinkText"

        /// <summary>
        /// Returns every story in the AutoTextLink category, cached under a single fixed key for
        /// four hours.
        /// </summary>
        public List<AutoTextLink> GetAllAutoLinkText()
        {
            List<AutoTextLink> results = new List<AutoTextLink>();



            // Because the key has no argument part, all callers share one cached list, and an
            // empty category is not queried again until expiry.
            results = (List<AutoTextLink>)_cache.Get("autolink_GetAllAutoLinkText");
            if (results == null)
            {
                Database d = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);

                //First: Get Article By our search type
                string query = getInfoTypeBySearchPhrase(null, AutoTextLink.Category);

                // Passing null as the phrase makes getInfoTypeBySearchPhrase leave off the story
                // LIKE filter, so only the category condition applies.
                results = d.Query(query).GetTable().ToAutoTextLinks();
                _cache.Set("autolink_GetAllAutoLinkText", results, DateTime.Now.AddSeconds(14400));

            }
            return results;



        }
        #endregion
        #region "GetAutoTextLinkById"
        /// <summary>
        /// Fetches one story by id and maps it to AutoTextLink, caching it per id for four hours.
        /// </summary>
        public AutoTextLink GetAutoTextLinkById(int id)
        {
            AutoTextLink result = new AutoTextLink();



            // The AutoTextLink created above is overwritten here, so the method never returns that
            // fresh instance.
            result = (AutoTextLink)_cache.Get("autolink_GetAutoTextLinkById_" + id);
            if (result == null)
            {
                Database d = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);

                // Unlike the list getters, this reads by id through d.Get instead of a built SQL
                // string.
                result = d.Get(id).ToAutoTextLink();

                // Caches whatever ToAutoTextLink returned; if that is null, the next call reads
                // the database again.
                _cache.Set("autolink_GetAutoTextLinkById_" + id, result, DateTime.Now.AddSeconds(14400));

            }
            return result;



        }
        #endregion


        /// <summary>
        /// Builds the same query as getInfoTypeBySearchPhrase minus the six constant photo, sponsor
        /// and video columns, with the same category and optional phrase filter.
        /// </summary>
        protected string getAutoLinkTextCounts(string phrase, int category)
        {
            Helper help = new Helper();
            List<string> terms = new List<string>();


            // The select list returns an empty string as [story] in place of the real column, so
            // callers never receive story text even though the WHERE clause searches it.
            // TotalRowCount = COUNT(*) OVER() repeats the total number of matching rows on every
            // row.
            string query = " SELECT alt.[id]\r\n" +
		            ",alt.[Category]\r\n" +
		            ",alt.[Filename]\r\n" +
		            ",alt.[LinkLine]\r\n" +
		            ",alt.[Headline]\r\n" +
		            ",alt.[Byline]\r\n" +
		            ",alt.[ColumnistPhoto]\r\n" +
		            ",alt.[PhotoUrl]\r\n" +
		            ",alt.[PhotoCaption]\r\n" +
		            ",alt.[PhotoHeight]\r\n" +
		            ",alt.[PhotoWidth]\r\n" +
		            ",alt.[Largesubhead1]\r\n" +
		            ",alt.[LargeSubhead]\r\n" +
		            ",alt.[PhotoUrl1]\r\n" +
		            ",alt.[SmallSubhead1]\r\n" +
		            ",alt.[SmallSubhead]\r\n" +
		            ",alt.[PhotoCaption1]\r\n" +
		            ",alt.[PhotoHeight1]\r\n" +
		            ",'' as [story]\r\n" +
		            ",alt.[PhotoWidth1]\r\n" +
		            ",alt.[PhotoUrl2]\r\n" +
		            ",alt.[PhotoCaption2]\r\n" +
		            ",alt.[PhotoHeight2]\r\n" +
		            ",alt.[PhotoWidth2]\r\n" +
		            ",alt.[PhotoUrl3]\r\n" +
		            ",alt.[PhotoCaption3]\r\n" +
		            ",alt.[PhotoHeight3]\r\n" +
		            ",alt.[PhotoWidth3]\r\n" +
		            ",alt.[Title]\r\n" +
		            ",alt.[SubTitle]\r\n" +
		            ",alt.[Keywords]\r\n" +
		            ",alt.[StringData1]\r\n" +
		            ",alt.[Date1]\r\n" +
		            ",alt.[Date2]\r\n" +
		            ",alt.[Date3]\r\n" +
		            ",alt.[Date4]\r\n" +
		            ",alt.[Date5]\r\n" +
		            ",alt.[Date6]\r\n" +
		            ",alt.[Date7]\r\n" +
		            ",alt.[Date8]\r\n" +
		            ",alt.[StringData2]\r\n" +
		            ",alt.[StringData3]\r\n" +
		            ",alt.[StringData4]\r\n" +
		            ",alt.[StringData5]\r\n" +
		            ",alt.[StringData6]\r\n" +
		            ",alt.[StringData7]\r\n" +
		            ",alt.[Author]\r\n" +
		            ",alt.[Owner]\r\n" +
		            ",alt.[Address1]\r\n" +
		            ",alt.[Address2]\r\n" +
		            ",alt.[City]\r\n" +
		            ",alt.[State]\r\n" +
		            ",alt.[Zipcode]\r\n" +
		            ",alt.[Country]\r\n" +
		            ",alt.[Phone]\r\n" +
		            ",alt.[URL]\r\n" +
		            ",alt.[intData1]\r\n" +
		            ",alt.[StringData8]\r\n" +
		            ",alt.[StringData9]\r\n" +
		            ",alt.[RealData1]\r\n" +
		            ",alt.[StringData10]\r\n" +
		            ",alt.[StringData11]\r\n" +
		            ",alt.[StringData12]\r\n" +
		            ",alt.[StringData13]\r\n" +
		            ",alt.[StringData14]\r\n" +
		            ",alt.[StringData15]\r\n" +
		            ",alt.[StringData16]\r\n" +
		            ",alt.[StringData17]\r\n" +
		            ",alt.[intData2]\r\n" +
		            ",alt.[intData3]\r\n" +
		            ",alt.[intData4]\r\n" +
		            ",alt.[intdata5]\r\n" +
		            ",alt.[intdata6]\r\n" +
		            ",alt.[intData7]\r\n" +
		            ",alt.[intData8]\r\n" +
		            ",alt.[realData2]\r\n" +
		            ",alt.[intData9]\r\n" +
		            ",alt.[StringData18]\r\n" +
		            ",alt.[intData10]\r\n" +
		            ",alt.[Sequence]\r\n" +
		            ",alt.[Association]\r\n" +
		            ",alt.[CreateDate]\r\n" +
		            ",alt.[ModifyDate]\r\n" +
		            ",alt.[expireDate]\r\n" +
		            ",alt.[Active]\r\n" +
		            ",alt.[Archived]\r\n" +
		            ",alt.[Locked]\r\n" +
		            ",alt.[LockedBY]\r\n" +
		            ",alt.[lastlockdate]\r\n" +
		            ",alt.[StartPublishDate]\r\n" +
		            ",alt.[EndPublishDate]\r\n" +
		            ",alt.[realData3]\r\n" +
		            ",alt.[reaDaat4]\r\n" +
		            ",alt.[realData5]\r\n" +
		            ",alt.[realData6]\r\n" +
		            ",alt.[realData7]\r\n" +
		            ",TotalRowCount = COUNT(*) OVER()	\r\n" +
	            "FROM stories alt\r\n" +
	            " ";
            // The WHERE clause is appended after the FROM clause; category is an int, so it
            // concatenates as plain digits, for example WHERE alt.category =  12.
            query += " WHERE alt.category =  " + category;
            if (phrase != null)
            {
                // Single quotes in the phrase are doubled so they stay inside the SQL string
                // literal; O'Neil becomes AND alt.story like '%O''Neil%'. The % on both sides
                // makes it a substring match anywhere in the story.
                query += " AND alt.story like '%" + phrase.Replace("'", "''") + "%' ";
            }


           

            return query;
        }
        /// <summary>
        /// Shared query builder for GetArticlesWithAutoLinkText and GetAllAutoLinkText: the
        /// category selects the content type, and a non-null phrase adds a substring filter on the
        /// story column.
        /// </summary>
        protected string getInfoTypeBySearchPhrase(string phrase, int category )
        {
            Helper help = new Helper();
            List<string> terms = new List<string>();
            if (phrase != null)
            {
                terms = help.getSearchTerms(phrase);
            }


            // Adds six constant columns, photo_id, parentwebsite, parentwebsiteurl, sponsor_title,
            // sponsor_id and video_id, always zero or empty, so every row has those columns
            // whichever mapper reads it.
            string query = " SELECT alt.[id]\r\n" +
		            ",alt.[Category]\r\n" +
		            ",alt.[Filename]\r\n" +
		            ",alt.[LinkLine]\r\n" +
		            ",alt.[Headline]\r\n" +
		            ",alt.[Byline]\r\n" +
		            ",alt.[ColumnistPhoto]\r\n" +
		            ",alt.[PhotoUrl]\r\n" +
		            ",alt.[PhotoCaption]\r\n" +
		            ",alt.[PhotoHeight]\r\n" +
		            ",alt.[PhotoWidth]\r\n" +
		            ",alt.[Largesubhead1]\r\n" +
		            ",alt.[LargeSubhead]\r\n" +
		            ",alt.[PhotoUrl1]\r\n" +
		            ",alt.[SmallSubhead1]\r\n" +
		            ",alt.[SmallSubhead]\r\n" +
		            ",alt.[PhotoCaption1]\r\n" +
		            ",alt.[PhotoHeight1]\r\n" +
		            ",'' as [story]\r\n" +
		            ",alt.[PhotoWidth1]\r\n" +
		            ",alt.[PhotoUrl2]\r\n" +
		            ",alt.[PhotoCaption2]\r\n" +
		            ",alt.[PhotoHeight2]\r\n" +
		            ",alt.[PhotoWidth2]\r\n" +
		            ",alt.[PhotoUrl3]\r\n" +
		            ",alt.[PhotoCaption3]\r\n" +
		            ",alt.[PhotoHeight3]\r\n" +
		            ",alt.[PhotoWidth3]\r\n" +
		            ",alt.[Title]\r\n" +
		            ",alt.[SubTitle]\r\n" +
		            ",alt.[Keywords]\r\n" +
		            ",alt.[StringData1]\r\n" +
		            ",alt.[Date1]\r\n" +
		            ",alt.[Date2]\r\n" +
		            ",alt.[Date3]\r\n" +
		            ",alt.[Date4]\r\n" +
		            ",alt.[Date5]\r\n" +
		            ",alt.[Date6]\r\n" +
		            ",alt.[Date7]\r\n" +
		            ",alt.[Date8]\r\n" +
		            ",alt.[StringData2]\r\n" +
		            ",alt.[StringData3]\r\n" +
		            ",alt.[StringData4]\r\n" +
		            ",alt.[StringData5]\r\n" +
		            ",alt.[StringData6]\r\n" +
		            ",alt.[StringData7]\r\n" +
		            ",alt.[Author]\r\n" +
		            ",alt.[Owner]\r\n" +
		            ",alt.[Address1]\r\n" +
		            ",alt.[Address2]\r\n" +
		            ",alt.[City]\r\n" +
		            ",alt.[State]\r\n" +
		            ",alt.[Zipcode]\r\n" +
		            ",alt.[Country]\r\n" +
		            ",alt.[Phone]\r\n" +
		            ",alt.[URL]\r\n" +
		            ",alt.[intData1]\r\n" +
		            ",alt.[StringData8]\r\n" +
		            ",alt.[StringData9]\r\n" +
		            ",alt.[RealData1]\r\n" +
		            ",alt.[StringData10]\r\n" +
		            ",alt.[StringData11]\r\n" +
		            ",alt.[StringData12]\r\n" +
		            ",alt.[StringData13]\r\n" +
		            ",alt.[StringData14]\r\n" +
		            ",alt.[StringData15]\r\n" +
		            ",alt.[StringData16]\r\n" +
		            ",alt.[StringData17]\r\n" +
		            ",alt.[intData2]\r\n" +
		            ",alt.[intData3]\r\n" +
		            ",alt.[intData4]\r\n" +
		            ",alt.[intdata5]\r\n" +
		            ",alt.[intdata6]\r\n" +
		            ",alt.[intData7]\r\n" +
		            ",alt.[intData8]\r\n" +
		            ",alt.[realData2]\r\n" +
		            ",alt.[intData9]\r\n" +
		            ",alt.[StringData18]\r\n" +
		            ",alt.[intData10]\r\n" +
		            ",alt.[Sequence]\r\n" +
		            ",alt.[Association]\r\n" +
		            ",alt.[CreateDate]\r\n" +
		            ",alt.[ModifyDate]\r\n" +
		            ",alt.[expireDate]\r\n" +
		            ",alt.[Active]\r\n" +
		            ",alt.[Archived]\r\n" +
		            ",alt.[Locked]\r\n" +
		            ",alt.[LockedBY]\r\n" +
		            ",alt.[lastlockdate]\r\n" +
		            ",alt.[StartPublishDate]\r\n" +
		            ",alt.[EndPublishDate]\r\n" +
		            ",alt.[realData3]\r\n" +
		            ",alt.[reaDaat4]\r\n" +
		            ",alt.[realData5]\r\n" +
		            ",alt.[realData6]\r\n" +
		            ",alt.[realData7]\r\n" +

"                    ,0 photo_id\r\n" +
"                    ,'' parentwebsite\r\n" +
"                    ,'' parentwebsiteurl\r\n" +
"                    ,'' sponsor_title\r\n" +
"                    ,0 sponsor_id   \r\n" +
"                    ,0 video_id\r\n" +

		            ",TotalRowCount = COUNT(*) OVER()	\r\n" +
	            "FROM stories alt\r\n" +
	            " ";
            // With category 12 and phrase garden, the tail reads WHERE alt.category =  12 AND
            // alt.story like '%garden%'.
            query += " WHERE alt.category =  " + category;
            if (phrase  != null)
            {
                // The raw phrase is searched as one substring; an empty string gives like '%%',
                // which matches every non-null story in the category.
                query += " AND alt.story like '%" + phrase.Replace("'", "''") + "%' ";
            }




            return query;
        }

        /// <summary>
        /// Builds the query for GetAutoLinkTextForArticle: stories in category 144 joined to
        /// vw_ArticleListing rows whose story contains the story's headline, limited to the listing
        /// row with the given id.
        /// </summary>
        protected string getArticleLinkTypesByArticleID(int articleid)
        {
            // DISTINCT removes identical result rows produced by the LIKE join. A headline of
            // Tomato matches any listing whose story contains that text, and the article id is
            // concatenated into the SQL after ToInt(0).
            return " SELECT distinct alt.[id]\r\n" +
		            ",alt.[Category]\r\n" +
		            ",alt.[Filename]\r\n" +
		            ",alt.[LinkLine]\r\n" +
		            ",alt.[Headline]\r\n" +
		            ",alt.[Byline]\r\n" +
		            ",alt.[ColumnistPhoto]\r\n" +
		            ",alt.[PhotoUrl]\r\n" +
		            ",alt.[PhotoCaption]\r\n" +
		            ",alt.[PhotoHeight]\r\n" +
		            ",alt.[PhotoWidth]\r\n" +
		            ",alt.[Largesubhead1]\r\n" +
		            ",alt.[LargeSubhead]\r\n" +
		            ",alt.[PhotoUrl1]\r\n" +
		            ",alt.[SmallSubhead1]\r\n" +
		            ",alt.[SmallSubhead]\r\n" +
		            ",alt.[PhotoCaption1]\r\n" +
		            ",alt.[PhotoHeight1]\r\n" +
		            ",'' as [story]\r\n" +
		            ",alt.[PhotoWidth1]\r\n" +
		            ",alt.[PhotoUrl2]\r\n" +
		            ",alt.[PhotoCaption2]\r\n" +
		            ",alt.[PhotoHeight2]\r\n" +
		            ",alt.[PhotoWidth2]\r\n" +
		            ",alt.[PhotoUrl3]\r\n" +
		            ",alt.[PhotoCaption3]\r\n" +
		            ",alt.[PhotoHeight3]\r\n" +
		            ",alt.[PhotoWidth3]\r\n" +
		            ",alt.[Title]\r\n" +
		            ",alt.[SubTitle]\r\n" +
		            ",alt.[Keywords]\r\n" +
		            ",alt.[StringData1]\r\n" +
		            ",alt.[Date1]\r\n" +
		            ",alt.[Date2]\r\n" +
		            ",alt.[Date3]\r\n" +
		            ",alt.[Date4]\r\n" +
		            ",alt.[Date5]\r\n" +
		            ",alt.[Date6]\r\n" +
		            ",alt.[Date7]\r\n" +
		            ",alt.[Date8]\r\n" +
		            ",alt.[StringData2]\r\n" +
		            ",alt.[StringData3]\r\n" +
		            ",alt.[StringData4]\r\n" +
		            ",alt.[StringData5]\r\n" +
		            ",alt.[StringData6]\r\n" +
		            ",alt.[StringData7]\r\n" +
		            ",alt.[Author]\r\n" +
		            ",alt.[Owner]\r\n" +
		            ",alt.[Address1]\r\n" +
		            ",alt.[Address2]\r\n" +
		            ",alt.[City]\r\n" +
		            ",alt.[State]\r\n" +
		            ",alt.[Zipcode]\r\n" +
		            ",alt.[Country]\r\n" +
		            ",alt.[Phone]\r\n" +
		            ",alt.[URL]\r\n" +
		            ",alt.[intData1]\r\n" +
		            ",alt.[StringData8]\r\n" +
		            ",alt.[StringData9]\r\n" +
		            ",alt.[RealData1]\r\n" +
		            ",alt.[StringData10]\r\n" +
		            ",alt.[StringData11]\r\n" +
		            ",alt.[StringData12]\r\n" +
		            ",alt.[StringData13]\r\n" +
		            ",alt.[StringData14]\r\n" +
		            ",alt.[StringData15]\r\n" +
		            ",alt.[StringData16]\r\n" +
		            ",alt.[StringData17]\r\n" +
		            ",alt.[intData2]\r\n" +
		            ",alt.[intData3]\r\n" +
		            ",alt.[intData4]\r\n" +
		            ",alt.[intdata5]\r\n" +
		            ",alt.[intdata6]\r\n" +
		            ",alt.[intData7]\r\n" +
		            ",alt.[intData8]\r\n" +
		            ",alt.[realData2]\r\n" +
		            ",alt.[intData9]\r\n" +
		            ",alt.[StringData18]\r\n" +
		            ",alt.[intData10]\r\n" +
		            ",alt.[Sequence]\r\n" +
		            ",alt.[Association]\r\n" +
		            ",alt.[CreateDate]\r\n" +
		            ",alt.[ModifyDate]\r\n" +
		            ",alt.[expireDate]\r\n" +
		            ",alt.[Active]\r\n" +
		            ",alt.[Archived]\r\n" +
		            ",alt.[Locked]\r\n" +
		            ",alt.[LockedBY]\r\n" +
		            ",alt.[lastlockdate]\r\n" +
		            ",alt.[StartPublishDate]\r\n" +
		            ",alt.[EndPublishDate]\r\n" +
		            ",alt.[realData3]\r\n" +
		            ",alt.[reaDaat4]\r\n" +
		            ",alt.[realData5]\r\n" +
		            ",alt.[realData6]\r\n" +
		            ",alt.[realData7]\r\n" +

"                    ,0 photo_id\r\n" +
"                    ,'' parentwebsite\r\n" +
"                    ,'' parentwebsiteurl\r\n" +
"                    ,'' sponsor_title\r\n" +
"                    ,0 sponsor_id   \r\n" +
"                    ,0 video_id\r\n" +

		            ",TotalRowCount = COUNT(*) OVER()	\r\n" +
	            "   from stories alt\r\n" +
"inner join vw_ArticleListing al on al.story like '%'+alt.headline+'%'\r\n" +
"where alt.category=144 and al.id="+articleid.ToInt(0)+" " +
	            " ";
        }
    }
}
