/*
 * Builds the breadcrumb heading markup for a sub menu into breadcrumb_html on the first load,
 * shaping it by the site's website_type. The items in SubMenuItems are walked in order, and their
 * position decides which item is bold, marked active or closes the span. TertiaryMenu adds a down
 * arrow and, on magazine sites, a nested list. When FourthMenu has items, a select list is built
 * into fourth_html and both parts are wrapped in a filter container. The host must set the menu
 * properties before Load, and the method does no work on postbacks.
 */
using Elsavel;
using System;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SyroVia.Controls {
	public partial class SubMenuBreadcrumb : BaseUserControl {

        private string _SubActive = "";
        public bool has_fourth = false;
        /// <summary>
        /// Compared case-insensitively with each fourth-menu headline to choose the preselected
        /// option; left empty, the placeholder option is preselected instead.
        /// </summary>
        public string selected_fourth_menu_name = "";

        protected override void OnLoad(EventArgs e)
        {
            // Everything, base.OnLoad included, runs only on the first request, so on postbacks
            // this control neither builds markup nor runs the base Load logic.
            if (!IsPostBack)
            {
                //Output Caching - Static Cache.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                // These settings act on the page's shared response, not only this control, making
                // the whole page publicly cacheable until the expiry set above.
                Response.Cache.SetCacheability(HttpCacheability.Public);
                // Makes the ASP.NET output cache ignore client Cache-Control headers that would
                // otherwise invalidate the cached copy before it expires.
                Response.Cache.SetValidUntilExpires(true);
                //END Output Caching - Static Cache.

                if (this.use_h1_or_h2.ToStringOrNull()==null) {
                    // The heading tag wraps the breadcrumb on every site type, so the markup opens
                    // and closes with h1 unless the host sets another tag.
                    this.use_h1_or_h2 = "h1";
                }
                
                try
                {
                    // The base Load logic runs inside the try, so its exceptions are logged by the
                    // catch below too.
                    base.OnLoad(e);
                    var bp = this.BasePage;
                    var has_3rd_menu = false;

                    string actualPage = Request.Url.AbsoluteUri;

                    // With no sub menu items the control returns early and breadcrumb_html keeps
                    // whatever value it had.
                    if (SubMenuItems.Safe().Any())
                    {
                        int menunumber = 0;
                        bool isswfchannel = false;
                        string arrowMenu = "<span class='icon-arrow-down'></span>";

                        // The assignment starts breadcrumb_html afresh with an HTML comment naming
                        // the sub menu; when SubMenu is null, the appends below build onto any
                        // earlier value instead.
                        if(this.SubMenu!=null) breadcrumb_html = "<!-- SubMenu ID : {0} {1} -->".Plug(this.SubMenu.id, this.SubMenu.cms_name);

                        // Magazine sites get a drop-down nav shell around the heading; its open
                        // tags are closed after the loop.
                        if (bp.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            breadcrumb_html += "<nav class='sub-nav drop-down-menu' aria-hidden='true'>\r\n" +
                                "                                    <ul>\r\n" +
                                "                                        <li>\r\n" +
                                "                                            <li class='active'>";

                            breadcrumb_html += "<" + this.use_h1_or_h2 + "><span>";
                        }
                        else
                            breadcrumb_html += "<" + this.use_h1_or_h2 + "> ";

                        // menunumber tracks position so each site type can style first, middle and
                        // last items differently; it advances for every item, including items a
                        // branch writes nothing for.
                        foreach (var item in SubMenuItems)
                        {
                            // Microsite breadcrumbs render only the first item, as a bold link;
                            // later items add nothing.
                            if (bp.website.website_type.ToLowerInvariant() == "microsite")
                            {
                                if (menunumber == 0)
                                {
                                    breadcrumb_html += "<!-- menuitemid : "+item.id+" -->";
                                    breadcrumb_html += "<span><strong><a href='{1}' title='{0}'>{0}</a></strong>".Plug(item.display_name_headline, item.url);
                                }
                            }
                            else if (bp.website.website_type.ToLowerInvariant() == "portal")
                            {
                                // Portal sites show the first item as a plain link and every later
                                // item as a bold link, each with its target attribute.
                                if (menunumber == 0)
                                {
                                    breadcrumb_html += "<a href='{0}' title='{1}' target='{2}'>{1}</a>"
                                        .Plug(item.url, item.display_name_headline, item.url_target);
                                }
                                else if (menunumber == 1)
                                {
                                    breadcrumb_html += " <a href='{1}' title='{0}' target='{2}'><strong>{0}</strong></a>"
                                        .Plug(item.display_name_headline, item.url, item.url_target);
                                }
                                else if (menunumber>1)
                                {
                                    breadcrumb_html += " <a href='{1}' title='{0}' target='{2}'><strong>{0}</strong></a>"
                                        .Plug(item.display_name_headline, item.url, item.url_target);
                                }
                            }
                            else
                            {
                                // Magazine and all other site types land here. The first item is
                                // always bold with class active; for items A, B, C, A is bold, B
                                // is a plain active link, and C is a link followed by a closing
                                // span.
                                if (menunumber == 0 && SubMenuItems.Count == 1)
                                {
                                    breadcrumb_html += "<!-- menuitemid : "+item.id+" -->";
                                    breadcrumb_html += "<strong><a href='{1}' title='{0}' class='active'>{0}</a></strong> "
                                        .Plug(item.display_name_headline.Trim(),item.url);
                                }
                                
                                if (menunumber == 0 && SubMenuItems.Count > 1)
                                {
                                    breadcrumb_html += "<!-- menuitemid : " + item.id + " -->";
                                    breadcrumb_html += "<strong><a href='{1}' title='{0}' class='active'>{0}</a></strong> "
                                        .Plug(item.display_name_headline.Trim(), item.url);
                                }                                
                                else if (menunumber >= 1)
                                {
                                    // Middle items get plain links; the last item instead may
                                    // carry the down-arrow icon.
                                    if (menunumber != SubMenuItems.Count - 1)
                                    {
                                        breadcrumb_html += "<!-- menuitemid : " + item.id + " -->";
                                        breadcrumb_html += "<a href='{1}' title='{0}' class='active'>{0}</a> "
                                            .Plug(item.display_name_headline.Trim(), item.url);
                                    }
                                    else
                                    {
                                        if (actualPage.Contains("/editorial/") || actualPage.Contains("/content/") || !actualPage.Contains("/listing/video/") || !actualPage.Contains("/watch"))
                                            arrowMenu = "";

                                        breadcrumb_html += "<!-- menuitemid : " + item.id + " -->";
                                        // The down-arrow span goes inside the last link only when
                                        // TertiaryMenu has at least one child item.
                                        breadcrumb_html += "<a href='{1}' title='{0}' class='active'>{0}{2}</a></span>"
                                            .Plug(item.display_name_headline.Trim(), item.url, TertiaryMenu != null && TertiaryMenu.child_menu_items != null && TertiaryMenu.child_menu_items.Count > 0 ? "<span class='icon-arrow-down'></span>" : "", arrowMenu);
                                    }
                                }
                            }
                            menunumber++;
                        }

                        // Magazine markup closes the heading, optionally adds the tertiary list,
                        // then closes the nav shell opened before the loop.
                        if (bp.website.website_type.ToLowerInvariant() == "magazine")
                        {                            
                            breadcrumb_html += "</" +this.use_h1_or_h2 + ">";
                            // The nested list needs more than one tertiary child, while the arrow
                            // needs only one, so a single child shows the arrow with no list.
                            if (TertiaryMenu != null && TertiaryMenu.child_menu_items != null && TertiaryMenu.child_menu_items.Count > 1)
                            {
                                breadcrumb_html += "<ul>";
                                foreach (var item in TertiaryMenu.child_menu_items)
                                {
                                     breadcrumb_html += "\r\n" +
                                        "                                        <li><a href='{0}'>{1}</a></li>".Plug(item.url, item.display_name_headline.Trim());
                                }
                                breadcrumb_html += "</ul>";
                            }

                            breadcrumb_html += "</li></li></ul></nav>";
                        }
                        else
                            breadcrumb_html += "</" + this.use_h1_or_h2 + "> ";

                        // Template with two slots, the finished breadcrumb and the fourth-menu
                        // select; it is used only when the fourth menu has items.
                        var html = "<div class='filter-container'>\r\n" +
                                "                            <div class='has-head'>\r\n" +
                                "                                {0}<!--breadcrumb_html-->\r\n" +
                                "                            </div>\r\n" +
                                "                            <div class='has-filter'>\r\n" +
                                "                                {1}<!--fourth_html-->\r\n" +
                                "                            </div>\r\n" +
                                "                        </div>\r\n" +
                                "                    ";
                        //fourth
                        if (this.FourthMenu != null)
                        {
                            if (FourthMenu.ArrayOfMenuItems.Safe().Any())
                            {
                                has_3rd_menu = true;
                                var optionHtml = "";
                                foreach (var item in FourthMenu.ArrayOfMenuItems)
                                {
                                    var selected = "";
                                    // Case-insensitive match against the headline; every matching
                                    // option is marked selected.
                                    if (this.selected_fourth_menu_name.ToUpperInvariant() == item.display_name_headline.ToUpperInvariant())
                                    {
                                        selected = "selected='selected'";
                                    }

                                    // Each option's value is the item's URL, and its text is the
                                    // trimmed headline.
                                    optionHtml += "<option value='{1}' {2}>{0}</option>".Plug(item.display_name_headline.Trim(), item.url, selected);
                                }

                                var selectHtml = "";
                                // An empty selected_fourth_menu_name preselects the leading
                                // option, which shows the fourth menu's own headline and has an
                                // empty value.
                                if (this.selected_fourth_menu_name == "")
                                {
                                    selectHtml = "selected='selected'";
                                }
                                this.fourth_html = ("<select name='state' class='not-styled has-redirect transparent'>\r\n" +
                                        "                                        <option value='' {2}>{0}</option>\r\n" +
                                        "                                    {1}\r\n" +
                                        "                                </select>").Plug(FourthMenu.display_name_headline.Trim(), optionHtml, selectHtml);

                                // breadcrumb_html is replaced by the wrapper holding both parts;
                                // without fourth-menu items it stays unwrapped.
                                breadcrumb_html = html.Plug(breadcrumb_html, this.fourth_html);
                            }
                        }//end fourth

                    }
                    else 
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and then rethrown, so the request still fails after it
                    // is recorded.
                    log.Exception(ex, ex.Message);
                    throw ex;
                }
            }
        }
	}
}
