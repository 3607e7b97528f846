/*
 * Page that lists category 100 rows as websites and, for the website-id in the query string, that
 * website's category 300 rows as listing pages. OnLoad binds both repeaters on the first request
 * only. As each listing-page row binds, it runs three related-content queries and shows their
 * LinkLine values. An update command on a row writes the row's four text boxes back to its stories
 * row, then rebinds the list, which runs those queries again.
 */
using System;
using System.Configuration;
using System.Data;
using System.Dynamic;
using System.Web.UI.WebControls;
using Elsavel.Admin.Authentication;
using Elsavel.Data;

namespace Elsavel
{
    public class listing_page : compass_base_page
    {
        protected Repeater WebsiteListRepeater;
        protected Literal WebsiteName;
        protected Repeater LPRepeater;

        /// <summary>
        /// Set from the query string on every request, postbacks included, and copied into each
        /// listing row's WebsiteId hidden field while the rows bind.
        /// </summary>
        public int WebsiteId { get; set; }

        public int ArticleContentId { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            WebsiteId = Request.QueryString["website-id"].ToInt(0);
            // Binding only on the first request lets ASP.NET rebuild the repeater rows from view
            // state on postback. That way the text the user typed is still in the TextBoxes when
            // LPRepeater_ItemCommand reads it.
            if (!IsPostBack)
            {
                CompassMenuItemRepository cmi = new CompassMenuItemRepository();
                DataTable websitesDataTable = cmi.GetWebsites();

                WebsiteListRepeater.DataSource = websitesDataTable;
                WebsiteListRepeater.DataBind();
                // Without a positive website-id, only the website list is shown.
                if (WebsiteId > 0)
                {
                    BindListingPageRepeater(WebsiteId);
                }
            }
        }

        /// <summary>
        /// Renames columns to the names the page binds to: id to ListingPageId, filename to
        /// friendlyurl, PhotoCaption to listingtype, StringData10 to listingorder and City to
        /// listinglayout. The UPDATE in LPRepeater_ItemCommand writes to these same columns, so the
        /// two must change together.
        /// </summary>
        public DataTable GetListingPagesByWebsite(int WebsiteID)
        {
            Database sp = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            string query = @"select distinct 
                id ListingPageId,
                linkline,
                filename friendlyurl,
                PhotoCaption listingtype,
                StringData10 listingorder,
                City listinglayout
                from stories 
                where category=300
and intdata2=@WebsiteId";

            return sp.Query(query).Parameter("@WebsiteId", WebsiteID).GetTable();
        }

        protected void BindListingPageRepeater(int WebsiteID)
        {
            LPRepeater.DataSource = GetListingPagesByWebsite(WebsiteID);
            LPRepeater.DataBind();
        }

        /// <summary>
        /// Runs once per repeater item as it binds, so a website with 20 listing pages costs 60
        /// extra queries on every bind.
        /// </summary>
        protected void LPRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            HiddenField websiteIdHiddenField = e.Item.FindControl("WebsiteId") as HiddenField;
            websiteIdHiddenField.Value = WebsiteId.ToString();

            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            // All three queries return ID, RelatedID and LinkLine in that order, since the other
            // columns are commented out. They differ only in the contenttype and SubContentType
            // pair: 138/13, 140/14 and 104/18.
            string sqlContentTypes = @"/****** RELATED CONTENT TYPES 138 13  ******/
            SELECT  r.[ID]
                  --,[ContentType]
                 -- ,[SubContentType]
                  --,[ContentID]
                  ,[RelatedID]
                  --,r.[Sequence]
                  --,[Datetime]
	              ,a.LinkLine
              FROM [elrenor_magazine_test].[dbo].[RelatedContent] r
              inner join stories a on a.id=r.RelatedID 
              where contenttype=138
              and SubContentType=13
              and contentid=@ListingPageID
              order by r.Sequence";

            string sqlSubContentTypes = @"/****** RELATED SUB CONTENT TYPES 140 14  ******/
            SELECT  r.[ID]
                  --,[ContentType]
                 -- ,[SubContentType]
                  --,[ContentID]
                  ,[RelatedID]
                  --,r.[Sequence]
                  --,[Datetime]
	              ,a.LinkLine
              FROM [elrenor_magazine_test].[dbo].[RelatedContent] r
              inner join stories a on a.id=r.RelatedID 
              where contenttype=140
              and SubContentType=14
              and contentid=@ListingPageID
              order by r.Sequence";

            string sqlContentTypesMainMenu = @"/****** RELATED MAIN MENU 104 18  ******/
            SELECT  r.[ID]
                  --,[ContentType]
                 -- ,[SubContentType]
                  --,[ContentID]
                  ,[RelatedID]
                  --,r.[Sequence]
                  --,[Datetime]
	              ,a.LinkLine
              FROM [elrenor_magazine_test].[dbo].[RelatedContent] r
              inner join stories a on a.id=r.RelatedID 
              where contenttype=104
              and SubContentType=18
              and contentid=@ListingPageID
              order by r.Sequence";

            Literal RelatedContentTypes = e.Item.FindControl("RelatedContentTypes") as Literal;
            Literal RelatedSubContentTypes = e.Item.FindControl("RelatedSubContentTypes") as Literal;
            Literal RelatedMainMenu = e.Item.FindControl("RelatedMainMenu") as Literal;

            HiddenField ListingPageID = e.Item.FindControl("ListingPageID") as HiddenField;

            // The listing page id comes from the row's ListingPageID hidden field, which must
            // already hold its value when this event fires.
            DataTable dtContentTypes = db.Query(sqlContentTypes).Parameter("@ListingPageID", ListingPageID.Value.ToInt(0)).GetTable();
            DataTable dtSubContentTypes = db.Query(sqlSubContentTypes).Parameter("@ListingPageID", ListingPageID.Value.ToInt(0)).GetTable();
            DataTable dtContentTypesMainMenu = db.Query(sqlContentTypesMainMenu).Parameter("@ListingPageID", ListingPageID.Value.ToInt(0)).GetTable();

            string rcontenttypes = "";
            string rsubcontenttypes = "";
            string rcontenttypesmainmenu = "";
            foreach (DataRow dtrow in dtContentTypes.Rows)
            {
                // dtrow[2] picks LinkLine by position, so adding or reordering columns in the
                // SELECTs changes what is shown. Each name is followed by a line break: rows A and
                // B give "A<br />B<br />", and no rows give an empty string.
                rcontenttypes = rcontenttypes + dtrow[2] + @"<br />";
            }

            foreach (DataRow dtrow in dtSubContentTypes.Rows)
            {
                rsubcontenttypes = rsubcontenttypes + dtrow[2] + @"<br />";
            }

            foreach (DataRow dtrow in dtContentTypesMainMenu.Rows)
            {
                rcontenttypesmainmenu = rcontenttypesmainmenu + dtrow[2] + @"<br />";
            }

            RelatedContentTypes.Text = rcontenttypes;
            RelatedSubContentTypes.Text = rsubcontenttypes;
            RelatedMainMenu.Text = rcontenttypesmainmenu;
        }

        protected void LPRepeater_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // Any other command name on the repeater does nothing here.
            if (e.CommandName == "update")
            {
                HiddenField ListingPageID = e.Item.FindControl("ListingPageID") as HiddenField;
                HiddenField websiteId = e.Item.FindControl("WebsiteId") as HiddenField;
                Label Linkline = e.Item.FindControl("Linkline") as Label;
                TextBox friendlyurl = e.Item.FindControl("friendlyurl") as TextBox;
                TextBox listingtype = e.Item.FindControl("listingtype") as TextBox;
                TextBox listingorder = e.Item.FindControl("listingorder") as TextBox;
                TextBox listinglayout = e.Item.FindControl("listinglayout") as TextBox;

                Database database = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
                // Writes the four text boxes as typed, so an empty box becomes an empty string,
                // and stamps ModifyDate.
                database.Query(
                @"UPDATE stories Set 
                [filename] = @friendlyurl,
                [PhotoCaption] = @listingtype,
                [StringData10] = @listingorder,
                [City] = @listinglayout,
                [ModifyDate] = GetDate()
                            Where [id] = @ListingPageId "
                ).Parameter("@ListingPageId", ListingPageID.Value.ToInt(0))
                .Parameter("@listingtype", listingtype.Text)
                .Parameter("@friendlyurl", friendlyurl.Text)
                .Parameter("@listinglayout", listinglayout.Text)
                .Parameter("@listingorder", listingorder.Text)
                .Execute();

                // Rebinding reloads the list from the database so the row shows the saved values,
                // and ItemDataBound runs again for every row.
                BindListingPageRepeater(websiteId.Value.ToInt(0));
            }
        }
    }
}
