/*
 * Builds breadcrumb drop-down markup for the main menu item whose id is menuID. On the first load
 * only, it sets public caching and defaults use_h1_or_h2 and StoryID_To_Use. When menuID is
 * positive, it scans the website's main menu and, for the matching item with sub-items, renders a
 * nav with a header and a list of those sub-items into breadcrumb_html. The elapsed stopwatch
 * ticks go to debug output.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;
using System.Collections.Generic;
namespace SyroVia.Controls
{
    public class PremiumDropDownMenuBreadcrumb : BaseUserControl
    {
        ///////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////
        ///// Properties
        ///////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////
        public int StoryID_To_Use { get { return _StoryID_To_Use; } set { _StoryID_To_Use = value; } }
        /// <summary>
        /// Zero means unset; load replaces it with the page's story id.
        /// </summary>
        private int _StoryID_To_Use = 0;

        //////////////////////////////
        public string SubActive { get { return _SubActive; } set { _SubActive = value; } }
        /// <summary>
        /// Shown as the active label next to the down-arrow icon in the header.
        /// </summary>
        private string _SubActive = "";

        //////////////////////////////
        public string extra_css { get; set; }

        //////////////////////////////
        public string fourth_html { get; set; }

        //////////////////////////////
        public Elsavel.Data.Menu FourthMenu { get; set; }

        //////////////////////////////
        public Elsavel.Data.Menu SubMenu { get; set; }

        //////////////////////////////
        public List<Elsavel.Data.MenuItems> SubMenuItems { get; set; }
        public bool has_tert = false;
        public bool has_fourth = false;
        public string selected_fourth_menu_name = "";

        /// <summary>
        /// Assigned only when menuID is positive.
        /// </summary>
        public string breadcrumb_html { get; set; }

        //////////////////////////////
        public string use_h1_or_h2 { get; set; }

        //////////////////////////////
        public int menuID { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            if (IsPostBack == false)
            {
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();

                // Defaults to h1 when ToStringOrNull reports no value.
                if (use_h1_or_h2.ToStringOrNull() == null)
                {
                    use_h1_or_h2 = "h1";
                }

                try
                {
                    base.OnLoad(e);
                    BasePage thisPage = BasePage;

                    if (this.StoryID_To_Use == 0)
                        this.StoryID_To_Use = thisPage.storyID;

                    bool match = false;

                    // A zero or negative menuID returns at once, which leaves breadcrumb_html
                    // unset and skips the timing output.
                    if (menuID > 0)
                    {
                        string menuHTML = "<nav class=\"sub-nav drop-down-menu\" aria-hidden=\"true\">\n" +
                                                        "<ul>\n" +
                                                        "<li>\n";
                        menuHTML += "<li class='active'>\n";

                        string currentMenuHTML = "<ul>\n";
                        // Compares ids against every top-level item of the website's main menu;
                        // the loop does not stop at the first match.
                        foreach (Elsavel.Data.MenuItems menuItemMain in thisPage.website.main_menu.ArrayOfMenuItems)
                        {
                            if (menuItemMain.id == menuID)
                            {
                                Elsavel.Data.Menu subMenu = menuItemMain.menu;

                                // A matched item without sub-items adds nothing to the markup.
                                if (subMenu != null && subMenu.ArrayOfMenuItems != null && subMenu.ArrayOfMenuItems.Length != 0)
                                {


                                    menuHTML += "<h1> <!-- menuitemid : {3} --><span><strong><a href='{0}' title='{2}' class=''>{2}</a> </strong>" +
                                                    "<!-- menuitemid : {3} --> <a href='{0}' class='active'>{4} <span class='icon-arrow-down'></span><!-- added here --></a> </span></h1>\n"
                                                        .Plug(menuItemMain.url,
                                                                menuItemMain.url_target,
                                                                menuItemMain.display_name_headline,
                                                                menuItemMain.id,
                                                                SubActive);
                                    // Each sub-item becomes a list link with its id in an HTML
                                    // comment.
                                    foreach (Elsavel.Data.MenuItems subMenuCurrentItem in subMenu.ArrayOfMenuItems)
                                    {
                                        currentMenuHTML += "<li><a href=\"{0}\">{1}</a></li><!-- menu id = {2} -->\n"
                                                                        .Plug(subMenuCurrentItem.url,
                                                                            subMenuCurrentItem.display_name_headline,
                                                                            subMenuCurrentItem.id);
                                    }

                                    currentMenuHTML += "</ul>\n";
                                    menuHTML += currentMenuHTML;
                                    // Closes the two li elements opened above, then the ul and the
                                    // nav.
                                    menuHTML += "</li>\n" +
                                                    "</li>\n" +
                                                    "</ul>\n" +
                                                    "</nav>\n";
                                }

                            }

                        }

                        this.breadcrumb_html = menuHTML;
                    }
                    else
                    {

                        return;
                    }

                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message);
                    throw ex;
                }

                stopWatch.Stop();
                // Holds Stopwatch ticks, not a converted time unit.
                long TotalMilliseconds_Page_Name = stopWatch.ElapsedTicks;

                System.Diagnostics.Debug.WriteLine("submenubreadcrumb_OnLoad=" + TotalMilliseconds_Page_Name);
            }
        }

    }
}
