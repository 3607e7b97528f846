/*
 * Renders the sidebar navigation for magazine websites as AMP markup. On the first request of a
 * page, and not on postback, it sets public caching and shows only the magazine panel. It then
 * turns MainMenu into HTML in MenuLinks: items with sub-items become collapsible amp-accordion
 * sections, and the rest become single links. A repeater item handler separately marks as active
 * the item whose headline matches MainActive.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;
namespace SyroVia.Controls
{
    public partial class AMPMainNavigation : BaseUserControl
    {
        ///////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////
        ///// Properties
        ///////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////

        public Elsavel.Data.Menu MainMenu { get; set; }

        //////////////////////////////
        public string MainActive { get; set; }

        //////////////////////////////
        public string SubActive { get; set; }

        /// <summary>
        /// Filled with the website's headline name during load.
        /// </summary>
        public string websiteName;
        public string sub_extra_css;
        /// <summary>
        /// Written by RepeaterMainNav_ItemDataBound for each row, so after binding it holds the
        /// value for the last item bound.
        /// </summary>
        public string extra_css;
        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                try
                {
                    base.OnLoad(e);

                    BasePage thisPage = BasePage;

                    // Public caching for 4800 seconds, as in the other controls.
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    websiteName = thisPage.website.display_name_headline;

                    // Only a website_type of magazine, ignoring case, qualifies; for other types
                    // the panels and MenuLinks are left unchanged. MainMenu is not looked up from
                    // the website here, so the caller must assign it with its items before load.
                    if (thisPage.website.website_type.ToLowerInvariant() == "magazine")
                    {
                        magazineMainNavPanel.Visible = true;
                        magazinePremiumMainNavPanel.Visible = false;
                        networkMainNavPanel.Visible = false;

                        // The leading HTML comment records the menu id in the page source.
                        string liHTML = "<!-- menu id: {0} -->".Plug(MainMenu.id);
                        foreach (MenuItems mi in MainMenu.ArrayOfMenuItems)
                        {
                            Elsavel.Data.Menu loopSubMenu = mi.menu;

                            // A sub-menu counts only when it has at least one item; an empty one
                            // falls through to a plain link.
                            if (loopSubMenu != null && loopSubMenu.ArrayOfMenuItems != null && loopSubMenu.ArrayOfMenuItems.Length != 0)
                            {
                                //html for menu display
                                liHTML += "\r\n                                    <amp-accordion class='sidebar-menu'>\r\n                                        <section>\r\n                                            <h4>{0}<i class='fa fa-angle-down'></i></h4>\r\n                                                <ul>".Plug(
                                                           mi.display_name_headline);

                                foreach (MenuItems loopSubMenuItem in loopSubMenu.ArrayOfMenuItems)
                                {
                                    // Each sub-item becomes a list entry with its id in an HTML
                                    // comment; the parent item's own url is not linked inside an
                                    // accordion.
                                    liHTML += "<li><a href='{0}'>{1}</a></li><!-- menu id = {2} -->\r\n                                                ".Plug(loopSubMenuItem.url,
                                                                                                               loopSubMenuItem.display_name_headline,
                                                                                                               loopSubMenuItem.id);
                                }
                                liHTML += "\r\n                                            </ul>\r\n                                        </section>\r\n                                    </amp-accordion>";
                            }
                            else
                            {
                                //only item
                                liHTML += "\r\n                                    <div class='sidebar-menu'>\r\n                                        <a href='{0}' class='sidebar-item'>{1}</a>\r\n                                    </div><!-- menu id = {2} -->".Plug(
                                                           mi.url,
                                                           mi.display_name_headline,
                                                           mi.id);
                            }
                        }
                        MenuLinks.Text = liHTML;
                    }


                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// The data item is the MenuItems object bound to the row, and its css_class is changed on
        /// that object.
        /// </summary>
        protected void RepeaterMainNav_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            MenuItems menuItems = (MenuItems)e.Item.DataItem;

            // Case-insensitive comparison, so a MainActive of news marks an item headlined News.
            // MainActive and every item headline must be non-null.
            if (menuItems.display_name_headline.ToLowerInvariant().Equals(this.MainActive.ToLowerInvariant()))
            {
                extra_css = "active";
                menuItems.css_class = "active";
            }
            else
            {
                extra_css = "";
                menuItems.css_class = "";
            }
        }
    }
}
