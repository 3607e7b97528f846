/*
 * Serves a page that, on its first load, does one of two things. If the query string carries a
 * phrase, it lists the articles containing that phrase. If not, it lists every auto link text
 * entry. The Find button redirects back to this page with the typed phrase in the query string, so
 * each search runs through that first-load path. Each matched article row then shows its website's
 * headline display name.
 */
using SyroVia.Web;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Configuration;
using System.Web.UI.WebControls;
using Elsavel.Data;
using Elsavel.Admin.Authentication;

namespace Elsavel
{

    public partial class auto_link_matches : compass_base_page
    {
        //get articles that contain auto link text

        public string phrase { get; set; }

        public int foundIn { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The count is reset on every request, so it stays 0 unless the phrase branch sets it.
            foundIn = 0;
            phrase = Request.QueryString["phrase"].ToStringOrNull();

            AutoLinkTextController autoLinkTextController = new AutoLinkTextController();

            // Binding happens only on the first request; on a postback nothing is rebound before
            // the click handler redirects.
            if (!IsPostBack)
            {
                if (phrase != null)
                {
                    var myarticles = autoLinkTextController.GetArticlesWithAutoLinkText(phrase);

                    Phrase.Text = phrase;
                    ListofMatchedArticles.DataSource = myarticles;
                    ListofMatchedArticles.DataBind();

                    // Records how many articles matched the phrase.
                    foundIn = myarticles.Count();

                    ArticleListing.Visible = true;
                    AutoTextLink.Visible = false;
                }
                else
                {
                    AllMatches.Visible = false;
                    foundIn = 0;
                    ListofMatchedArticles.Visible = false;
                    List<AutoTextLink> autoLinkText = autoLinkTextController.GetAllAutoLinkText();
                    AutoTextLinkRepeater.DataSource = autoLinkText;
                    AutoTextLinkRepeater.DataBind();

                    ArticleListing.Visible = false;
                    AutoTextLink.Visible = true;
                }
            }



        }

        /// <summary>
        /// Counts articles whose story text contains the phrase. For example, "red car" becomes the
        /// LIKE parameter "%red car%". The result is cached under the key "GetArticleCountred-car"
        /// for 350 seconds from the call.
        /// </summary>
        public DataTable GetArticleCount(string phrase)
        {
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);

            string article_count = @"select count(a.id) articlecount
                from vw_ArticleListing a
                inner join stories w on a.intdata2=w.id
                where a.story like @phrase";

            return
                db.Query(article_count).Parameter("@phrase", "%" + phrase + "%")
                    .Cache("GetArticleCount" + phrase.Replace(" ", "-"), DateTime.Now.AddSeconds(350))
                    .GetTable();

        }

        protected void FindInArticles_Click(object sender, EventArgs e)
        {
            string mystring = Phrase.Text;
            Response.Redirect("auto-link-matches.aspx?phrase=" + Server.UrlEncode(mystring));
        }

        protected void ListofMatchedArticles_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows have no data item, so only data rows are handled.
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                Articles mystoryContent = (Articles)e.Item.DataItem;

                Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
                // The website lookup is cached for 350 seconds per article website value; when it
                // yields null, the name stays "Unknown".
                var websitedata = db.GetCached(mystoryContent.website, DateTime.Now.AddSeconds(350)).ToWebsite();
                string websitename = "Unknown";
                if (websitedata != null)
                {
                    websitename = websitedata.display_name_headline;
                }
                Literal WebsiteName = e.Item.FindControl("WebsiteName") as Literal;
                WebsiteName.Text = websitename;


            }
        }
    }
}
