/*
 * Lets an editor pick a website, lists that site's rows from the stories table with category 140
 * in a repeater, and saves an edited row's title and headline back to the database. OnLoad reads
 * website-id from the query string on every request, but binds the site list and the rows only on
 * the first request. Each row carries the website id in a hidden field, so the update command can
 * rebind the same site after saving.
 */
using System;
using System.Linq;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Elsavel.Admin.Authentication;
using System.Data.SqlClient;
using Elsavel.Data;
using System.Web.Security.AntiXss;
using Elsavel;
using System.Security.Policy;

namespace Elsavel
{
    public partial class article_sub_content_display_name : compass_base_page
    {

        public int WebsiteId { get; set; }
        public int ArticleContentId { get; set; }



        protected override void OnLoad(EventArgs e)
        {
         
            base.OnLoad(e);
            // This runs on every request, postbacks included, so WebsiteId is set whenever the
            // repeater is rebound after an update and ItemDataBound can copy it into each row.
            WebsiteId = Request.QueryString["website-id"].ToInt();
          
            if (!IsPostBack)
            {

                CompassMenuItemRepository cmr = new CompassMenuItemRepository();
                DataTable dt = cmr.GetWebsites();
                this.WebsiteListRepeater.DataSource = dt;
                this.WebsiteListRepeater.DataBind();

                // If website-id is absent or parses to zero or less, only the website list is
                // shown.
                if (WebsiteId > 0 )
                {
                    BindListingPageRepeater(WebsiteId);
                }
            }

        }

       /// <summary>
       /// Returns distinct id, linkline, title and headline for the site. The id column is aliased
       /// as ListingPageId, and WebsiteID is passed as a SQL parameter rather than spliced into the
       /// query text.
       /// </summary>
       public DataTable GetListingPagesByWebsite(int WebsiteID)
        {
            Database CompassDatabase = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            var sqlQuery = @"select distinct 
                id ListingPageId,
                linkline,
                title, headline
                from stories 
                where category=140
and intdata2=@WebsiteId";
            return CompassDatabase.Query(sqlQuery).Parameter("@WebsiteId", WebsiteID).GetTable();
        }

        protected void BindListingPageRepeater(int WebsiteID)
        {
            LPRepeater.DataSource = GetListingPagesByWebsite(WebsiteID);
           
            LPRepeater.DataBind();

           
        }

        /// <summary>
        /// Runs once for each bound row and stores the page's WebsiteId in that row's hidden field,
        /// which the update command reads back.
        /// </summary>
        protected void LPRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            HiddenField websiteId = e.Item.FindControl("WebsiteId") as HiddenField;
            websiteId.Value = WebsiteId.ToString();

            HiddenField ASCTID = e.Item.FindControl("ASCTID") as HiddenField;

        }

        protected void LPRepeater_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // Only the "update" command is handled; any other command name does nothing.
            if (e.CommandName == "update")
            {
                HiddenField ASCTID = e.Item.FindControl("ASCTID") as HiddenField;
                HiddenField websiteid = e.Item.FindControl("WebsiteId") as HiddenField;
                Label linkline = e.Item.FindControl("Linkline") as Label;
                TextBox title = e.Item.FindControl("title") as TextBox;
                TextBox friendlyurl = e.Item.FindControl("headline") as TextBox;

                // The filename and headline columns both take the text of the "headline" box,
                // title takes the "title" box, and ModifyDate comes from the database server's
                // GetDate().
                Database CompassDatabase = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
                //update listingpage
                CompassDatabase.Query(@"UPDATE stories Set 
                [filename] = @friendlyurl,
                [title] = @title,
                [headline] = @listingorder,
                [ModifyDate] = GetDate()
                            Where [id] = @ListingPageId ")
                            .Parameter("@ListingPageId", ASCTID.Value.ToInt())
                            .Parameter("@title", title.Text)
                            .Parameter("@listingorder", friendlyurl.Text)
                            .Parameter("@friendlyurl", friendlyurl.Text)
                            .Execute(); 



                // Rebinding reloads the rows from the database so they show the saved values. The
                // site id comes from the row's hidden field, not from the query string.
                BindListingPageRepeater(websiteid.Value.ToInt());

            }
        }
    }
}
