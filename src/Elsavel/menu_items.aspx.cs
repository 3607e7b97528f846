/*
 * Admin page that lets a user pick a website, then one of its menus, and then edit that menu's
 * items in place. The website-id and menu-id query string values decide which repeaters are filled
 * on the first request: websites always, menus only with a website id, and items only with both
 * ids. Editing happens through the item repeater's update command. It writes the row's text boxes
 * back to the stories table and, when the sequence text changed, to RelatedContent, then rebinds
 * the items.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Admin.Authentication;
using System.Configuration;
using Elsavel.Data;

namespace Elsavel
{
    public class menu_items : compass_base_page
    {
        protected Repeater WebsiteListRepeater;

        protected Repeater MenuListRepeater;
        protected Repeater SettingRepeater;

        public int WebsiteId { get; set; }
        public int MenuId { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // ToInt is given 0 as the fallback, and 0 means nothing selected below; for example a
            // request with only website-id=5 binds the websites and that site's menus but no
            // items.
            WebsiteId = Request.QueryString["website-id"].ToInt(0);
            MenuId = Request.QueryString["menu-id"].ToInt(0);

            // Binding only on the first request keeps a postback from rebinding the repeaters
            // before the item command event is handled.
            if (!IsPostBack)
            {
                var Repo = new CompassMenuItemRepository();
                DataTable result = Repo.GetWebsites();
                WebsiteListRepeater.DataSource = result;
                WebsiteListRepeater.DataBind();
                if (this.WebsiteId > 0)
                {
                    var resultMenu = Repo.GetMenuByWebsite(this.WebsiteId);
                    MenuListRepeater.DataSource = resultMenu;
                    MenuListRepeater.DataBind();
                    if (this.MenuId > 0)
                    {
                        BindMenuItemRepeater(this.MenuId);
                    }
                }
            }

        }
        /// <summary>
        /// Called both on first load and after a save, so the repeater shows the values now in the
        /// database.
        /// </summary>
        protected void BindMenuItemRepeater(int MenuId)
        {
            var Repo = new CompassMenuItemRepository();
            var result=Repo.GetMenuItemsByMenuID(MenuId);
            SettingRepeater.DataSource = result;
            SettingRepeater.DataBind();

        }
        /// <summary>
        /// Any command name other than update is ignored.
        /// </summary>
        protected void SettingRepeater_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "update")
            {

                // Controls are looked up by ID inside the row that raised the command; the locals
                // named WebsiteId and MenuId shadow the page properties, which is why the rebind
                // below uses this.MenuId.
                HiddenField WebsiteId = e.Item.FindControl("WebsiteId") as HiddenField;
                HiddenField MenuId = e.Item.FindControl("MenuId") as HiddenField;
                HiddenField relatedcontent_id = e.Item.FindControl("relatedcontent_id") as HiddenField;
                Label CompassMenuItemId = e.Item.FindControl("CompassMenuItemId") as Label;
                TextBox url = e.Item.FindControl("url") as TextBox;
                TextBox alttext = e.Item.FindControl("alttext") as TextBox;
                TextBox title = e.Item.FindControl("title") as TextBox;
                TextBox cssclass = e.Item.FindControl("cssclass") as TextBox;
                TextBox targetwindow = e.Item.FindControl("targetwindow") as TextBox;
                HiddenField orig_sequence = e.Item.FindControl("orig_sequence") as HiddenField;
                TextBox new_sequence = e.Item.FindControl("new_sequence") as TextBox;

                // Opens a Database on the connection string in the CompassConnectionStringASPNET
                // app setting and reuses it for both updates.
                var db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
                // Menu item fields are stored in story columns: alttext goes to headline, cssclass
                // to byline and targetwindow to columnistphoto, keyed by the id shown in the
                // CompassMenuItemId label.
                db.Query(
                @"UPDATE stories Set 
                [headline] = @alttext, 
                [title] = @title, 
                [url] = @url,
                [byline] = @cssclass,
                columnistphoto=@targetwindow,
                                [ModifyDate] = GetDate()
                            Where [id] = @CompassMenuItemId "
                )
                .Parameter("@CompassMenuItemId", CompassMenuItemId.Text.ToInt(0))
                    .Parameter("@alttext", alttext.Text)
                    .Parameter("@title", title.Text)
                    .Parameter("@url", url.Text)
                    .Parameter("@cssclass", cssclass.Text)
                    .Parameter("@targetwindow", targetwindow.Text)
                    .Execute();

                // Compares raw text, so the RelatedContent row is written only when the box text
                // differs from the stored original; "03" against "3" still counts as a change.
                if (new_sequence.Text != orig_sequence.Value)
                {
                    db.Query(
                    @"UPDATE RelatedContent 
                        Set 
                         [sequence] = @new_Sequence, 
                         [DateTime] = GetDate()
                         Where [id] = @RelatedContentID "
                    ).Parameter("@new_Sequence", new_sequence.Text.ToInt(0))
                        .Parameter("@RelatedContentID", relatedcontent_id.Value.ToInt(0))
                    .Execute();
                }

                // Rebinds with the menu id taken from the query string, not from the row's hidden
                // field.
                BindMenuItemRepeater(this.MenuId);

            }
        }
    }
}
