/*
 * Admin page that lists websites and, when a website-id query value is given, the article content
 * types recorded for that site. OnLoad parses the id and labels it on every request, but it binds
 * the website list from CompassMenuItemRepository and the content types from
 * GetArticleContentTypesByWebsite only on the first request.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Elsavel.Admin.Authentication;
using Elsavel.Data;


namespace Elsavel
{
    public class article_content_types : compass_base_page
    {
        protected Repeater WebsiteListRepeater;
        protected Literal WebsiteName;
        protected Repeater ACTRepeater;

        public int WebsiteId { get; set; }

        public int ArticleContentId { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The id is read with 0 as the fallback, and any value not above zero skips both the
            // label and the content-type query.
            WebsiteId = Request.QueryString["website-id"].ToInt(0);
            if (WebsiteId > 0)
            {
                WebsiteName.Text = " WebsiteID: " + WebsiteId;
            }
            if (!IsPostBack)
            {
                CompassMenuItemRepository cmi = new CompassMenuItemRepository();
                DataTable dDataTable = cmi.GetWebsites();

                WebsiteListRepeater.DataSource = dDataTable;
                WebsiteListRepeater.DataBind();
                if (WebsiteId > 0)
                {
                    DataTable dt = GetArticleContentTypesByWebsite(WebsiteId);
                    ACTRepeater.DataSource = dt;
                    ACTRepeater.DataBind();
                }
            }
        }

        public DataTable GetArticleContentTypesByWebsite(int WebsiteID)
        {
            // This reads the CompassConnectionStringASPNET app setting instead of using the
            // default connection of Database.
            Database sp = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            // Content types are stories rows in category 138 whose intdata2 holds the website id.
            // The id is sent as a parameter and is not spliced into the SQL text.
            string query = @"select distinct 
                id, linkline
                from stories 
                where category=138
and intdata2=@WebsiteId";
            return sp.Query(query).Parameter("@WebsiteId", WebsiteID).GetTable();
        }
    }
}
