/*
 * Relates imported articles that have no photo to photo stories of the same site. Page_Load reads
 * such articles from import_get_articles_without_photos, asks import_get_articles_and_photos for
 * each article's candidate photos, and calls relate for the chosen ones. A single candidate is
 * related directly. Otherwise the first inline image's wp-image number, if any, is related first
 * and the remaining candidates follow. Candidates must have an intData2 equal to WebsiteID, but
 * the number taken from the story is not checked.
 */
using System;
using System.Data;
using System.Linq;
using Elsavel;
using Elsavel.Data;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.XPath;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace SyroVia._Generator
{
    public class RelatePhotosToArticles : System.Web.UI.Page
    {
        private int WebsiteID = 294701;
        private String WebsiteName = "Sample Archery Magazine";
        private String websiteWPCode = "4-BWG";

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write("Reading with XmlReader");

            Database Database = new Elsavel.Data.Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
            DataTable dtArticles = Database.Sproc("import_get_articles_without_photos").Parameter("@WEBSITE_ID", WebsiteID).GetTable();

            //Check if any pictures
            foreach (DataRow row in dtArticles.Rows)
            {
                importArticlePhoto i = new importArticlePhoto();
                i.article_id = row["id"].ToInt();
                i.article_wordpress_id = row["orig_id"].ToInt();
                i.article_story = row["story"].ToString();
                i.article_linkline = row["linkline"].ToString();

                DataTable dtStoryArticlePhotos = Database.Sproc("import_get_articles_and_photos").Parameter("@WEBSITE_ID", WebsiteID).Parameter("@article_id", i.article_id).GetTable();
                // With exactly one candidate, it is related only if its intData2 equals WebsiteID,
                // so a candidate from another site leaves the article unrelated.
                if (dtStoryArticlePhotos.Rows.Count==1)
                {
                    int photo_id = dtStoryArticlePhotos.Rows[0]["photo_id"].ToInt();
                    int websiteid = dtStoryArticlePhotos.Rows[0]["intData2"].ToInt();
                    if (websiteid == WebsiteID)
                    {
                        Database.Sproc("relate").Parameter("@RelatedId", photo_id)
                           .Parameter("@RelatedCategory", Photo.Category)
                           .Parameter("@ContentId", i.article_id)
                           .Parameter("@SubcontentType", Photo.ObjectSubType.Article).Execute();
                    }
                }
                else
                {
                    //try to find the image in the story
                    string photoINeed = getBetween(i.article_story, "<img", " />");
                    // For example, a story holding <img class="wp-image-512" src="a.jpg" /> gives
                    // photoINeed as the attribute text between "<img" and " />". The second cut,
                    // from after "wp-image-" to the next double quote, gives "512". Only the first
                    // <img tag is examined, and with zero candidate rows this branch still runs.
                    int photoId= getBetween(photoINeed, "wp-image-","\"").ToInt();
                    // A story without a wp-image number leaves photoId at 0, and then every
                    // candidate of this site is related and logged; with no candidates nothing is
                    // related.
                    if (photoId == 0)
                    {
                        foreach (DataRow photos in dtStoryArticlePhotos.Rows)
                        {
                            int photo_id = photos["photo_id"].ToInt();
                            int websiteid = photos["intData2"].ToInt();
                            if (websiteid == WebsiteID)
                            {
                                Database.Sproc("relate").Parameter("@RelatedId", photo_id)
                               .Parameter("@RelatedCategory", Photo.Category)
                               .Parameter("@ContentId", i.article_id)
                               .Parameter("@SubcontentType", Photo.ObjectSubType.Article).Execute();
                                Response.Write("<br>Article: " + i.article_id + " photo: " + photo_id);

                            }
                        }
                    }
                    else
                    {
                        // The number from the story is passed as the related id as is. The loop
                        // below skips it so the same pair is not sent to relate twice.
                        Database.Sproc("relate").Parameter("@RelatedId", photoId)
                               .Parameter("@RelatedCategory", Photo.Category)
                               .Parameter("@ContentId", i.article_id)
                               .Parameter("@SubcontentType", Photo.ObjectSubType.Article).Execute();
                        foreach (DataRow photos in dtStoryArticlePhotos.Rows)
                        {
                            int photo_id = photos["photo_id"].ToInt();
                            if (photo_id != photoId && photos["intData2"].ToInt() == WebsiteID)
                            {
                                Database.Sproc("relate").Parameter("@RelatedId", photo_id)
                                 .Parameter("@RelatedCategory", Photo.Category)
                                 .Parameter("@ContentId", i.article_id)
                                 .Parameter("@SubcontentType", Photo.ObjectSubType.Article).Execute();
                            }
                        }
                    }
                }
            }
            Response.Write("IMPORT COMPLETE");
        }

        /// <summary>
        /// Example: ("a[b]c", "[", "]") gives Start = 1 + 1 = 2 and End = IndexOf("]", 2) = 3, so
        /// Substring(2, 1) returns "b". If strEnd occurs only before strStart, IndexOf returns -1,
        /// End &lt; Start, and "" comes back. strSource must not be null, since Contains is called
        /// on it.
        /// </summary>
        public static string getBetween(string strSource, string strStart, string strEnd)
        {
            if (strSource.Contains(strStart) && strSource.Contains(strEnd))
            {
                int Start = (strSource.IndexOf(strStart, 0)).ToInt() + (strStart.Length).ToInt();
                int End = (strSource.IndexOf(strEnd, Start)).ToInt();
                if (End < Start)
                {
                    return "";
                }
                else
                {
                    return strSource.Substring(Start, End - Start);
                }
            }
            else
            {
                return "";
            }
        }
        }
}
