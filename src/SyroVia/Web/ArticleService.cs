/*
 * Thin wrapper that creates a new Database per call and maps its rows to Articles: either one
 * article by id, or the articles related to an id within a category.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Web.Script.Serialization;
using MySqlConnector;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class ArticleService
    {
        public Elsavel.Data.Articles GetArticleById(int id)
        {
            Elsavel.Data.Articles article = new Elsavel.Data.Articles();
            Elsavel.Data.Database db = new Elsavel.Data.Database();

            article = db.Get(id).ToArticles();

            return article;

        }
        public List<Elsavel.Data.Articles> GetRelatedContent(int category, int id, int subcontentType = -1)
        {
            List<Elsavel.Data.Articles> articles = new List<Elsavel.Data.Articles>();
            Elsavel.Data.Database db = new Elsavel.Data.Database();

            // subcontentType defaults to -1 and is passed unchanged as the last GetRelated
            // argument.
            articles = db.GetRelated(category, id, subcontentType).ToArticless();

            return articles;

        }

    }
}
