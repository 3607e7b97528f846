/*
 * Relates imported articles to state records by keyword match. Page_Load loads the site's articles
 * from import_get_articles and the site's StateProvince items. For each article it calls the
 * relate procedure once for every state whose State text occurs in the article's keywords, passing
 * subcontent type 15. Besides the heading nothing is written, so matches are not reported on the
 * page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Elsavel;
using Elsavel.Data;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace SyroVia._Generator
{
    public class RelateArticlesToStates : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            int WebsiteID = 181647;
            String WebsiteName = "Game & Fish";
            String websiteWPCode = "14-GAF";

            Response.Write("RelateArticlesToStates");

            Database Database = new Elsavel.Data.Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
            DataTable dtArticles = Database.Sproc("import_get_articles").Parameter("@WEBSITE_ID", WebsiteID).GetTable();
            List<StateProvince> listStates = new List<StateProvince>();
            listStates= Database.GetByWebsiteIdCategory(WebsiteID, StateProvince.Category, "Linkline").ToStateProvinces();

            foreach (DataRow row in dtArticles.Rows)
            {
                importArticlePhoto i = new importArticlePhoto();
                i.article_id = row["id"].ToInt();
                i.article_wordpress_id = row["orig_id"].ToInt();
                i.article_story = row["story"].ToString();
                i.article_linkline = row["linkline"].ToString();
                // A database null in keywords becomes "" through DBNull.ToString, which matches no
                // state unless a State value is itself empty. IndexOf("") returns 0, so an empty
                // State would be related to every article.
                i.article_keywords = row["keywords"].ToString();

                foreach (StateProvince  sp in listStates) {
                    // The match is a plain substring search, so one state name contained
                    // in a longer one also matches.
                    if (i.article_keywords.IndexOf(sp.State)>=0)
                    {
                        Database.Sproc("relate").Parameter("@RelatedId", sp.id)
                           .Parameter("@RelatedCategory", StateProvince.Category)
                           .Parameter("@ContentId", i.article_id)
                           .Parameter("@SubcontentType", 15).Execute();
                    }
                }
            }
        }
    }
}
