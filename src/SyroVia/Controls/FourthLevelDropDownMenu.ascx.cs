/*
 * Builds the drop-down filter menu for a listing page that sits under a tertiary menu whose items
 * have their own child menus. OnLoad scans the listing page's tertiary items for the first one
 * whose url, or one of whose child urls, contains the listing id as a whole number. It then
 * renders that item's child menu as nav markup into menu_html. ContainsWholeNumber does the id
 * matching. The work runs only on first load, sets public caching, and writes the elapsed
 * stopwatch ticks to debug output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Web;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public class FourthLevelDropDownMenu : BaseUserControl
    {
        ///////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////
        ///// Properties
        ///////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////
        public int StoryID_To_Use { get { return _StoryID_To_Use; } set { _StoryID_To_Use = value; } }
        /// <summary>
        /// Zero means unset; OnLoad then replaces it with the page's story id.
        /// </summary>
        private int _StoryID_To_Use = 0;

        public string SubActive { get { return _SubActive; } set { _SubActive = value; } }
        private string _SubActive = "";

        public string extra_css { get; set; }


        public string fourth_html { get; set; }


        public Elsavel.Data.Menu FourthMenu { get; set; }

        public Elsavel.Data.Menu SubMenu { get; set; }

        public List<Elsavel.Data.MenuItems> SubMenuItems { get; set; }
        public bool has_tert = false;
        public bool has_fourth = false;
        public string selected_fourth_menu_name = "";
        /// <summary>
        /// Defaults to h1 during load when no value is set.
        /// </summary>
        public string use_h1_or_h2 { get; set; }

        public int menuID { get; set; }

        /// <summary>
        /// Stays null unless a matching tertiary item with a non-empty child menu is found.
        /// </summary>
        public string menu_html { get; set; }
        /// <summary>
        /// Must have sub_menu, tertiary_menu and tertiary child items, or OnLoad returns without
        /// building anything.
        /// </summary>
        public ListingPage listingPage { get; set; }
        /// <summary>
        /// Zero means unset, in which case the listing page's own id is the number searched for.
        /// </summary>
        public int listingID { get; set; }
        /// <summary>
        /// Receives the headline of the matched tertiary item.
        /// </summary>
        public string TertActiveText { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            if (IsPostBack == false)
            {
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();

                // Falls back to h1 when ToStringOrNull reports no value.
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
                    // All four parts must be present; otherwise the else branch returns at once.
                    if (this.listingPage != null && this.listingPage.sub_menu != null
                        && this.listingPage.tertiary_menu != null
                        && this.listingPage.tertiary_menu.child_menu_items != null)
                    {
                        int indexToUse = -1;
                        bool matchButGoFourth = false;

                        List<Elsavel.Data.MenuItems> allTertItems = this.listingPage.tertiary_menu.child_menu_items;
                        if (listingID == 0)
                            listingID = this.listingPage.id;

                        // Scans the items in order and stops at the first tertiary item that
                        // matches, either on its own url or on a child's url.
                        for (int i = 0; i < allTertItems.Count; i++)
                        {
                            MenuItems loopItem = allTertItems[i];
                            // Items with no child menu or no child items are skipped, even if
                            // their url would match.
                            if (loopItem != null && loopItem.menu != null && loopItem.menu.child_menu_items != null)//fourth
                            {
                                string tertUrl = loopItem.url;
                                // The ID must appear as a whole number, not inside a longer run of
                                // digits, and the first matching item wins.
                                if (ContainsWholeNumber(tertUrl, listingID))
                                {
                                    indexToUse = i;
                                    break;
                                }
                                else
                                {
                                    // Child urls are checked only when the tertiary item's own url
                                    // did not match.
                                    for (int j = 0; j < loopItem.menu.child_menu_items.Count; j++)
                                    {
                                        string fourthTertUrl = loopItem.menu.child_menu_items[j].url;
                                        if (ContainsWholeNumber(fourthTertUrl, listingID))
                                        {
                                            indexToUse = i;
                                            // The flag only ends the outer loop. The same tertiary
                                            // item is rendered whichever url matched, so a listing
                                            // reached through a child shows its parent's child
                                            // menu.
                                            matchButGoFourth = true;
                                            break;
                                        }
                                    }
                                    if (matchButGoFourth)
                                    {
                                        break;
                                    }
                                }

                            }

                        }
                        // indexToUse stays -1 when nothing matched, which leaves menu_html unset.
                        if (indexToUse > -1)
                        {
                            MenuItems itemToUse = allTertItems[indexToUse];

                            if (itemToUse != null)
                            {
                                string menuHTML = "<nav class=\"sub-nav drop-down-menu quad-nav\" aria-hidden=\"true\">\n" +
                                                    "<ul>\n" +
                                                    "<li>\n";
                                menuHTML += "<li class='active'>\n";

                                string currentMenuHTML = "<ul>\n";
                                Elsavel.Data.Menu subMenu = itemToUse.menu;
                                // Renders only when the child menu's ArrayOfMenuItems has entries;
                                // the scan above tested child_menu_items instead.
                                if (subMenu != null && subMenu.ArrayOfMenuItems != null && subMenu.ArrayOfMenuItems.Length != 0)
                                {
                                    menuHTML += "<h1> <!-- menuitemid : {3} --><span><strong><a href='{0}' title='{2}' class=''>{2} |</a> </strong>"
                                                    .Plug(itemToUse.url,
                                                            itemToUse.url_target,
                                                            itemToUse.display_name_headline,
                                                            itemToUse.id,
                                                            (itemToUse.display_name_headline.ToLower() == this.listingPage.display_name_headline.ToLower() ?
                                                                "All" :
                                                                this.listingPage.display_name_headline
                                                                )
                                                          );
                                    this.TertActiveText = itemToUse.display_name_headline;
                                    // The second part reads All when the tertiary headline equals
                                    // the listing's headline, ignoring case, and otherwise shows
                                    // the listing's headline. For a tertiary item Comedy on
                                    // listing Comedy this gives Filter Comedy Videos By All; on
                                    // listing Stand-Up it gives Filter Comedy Videos By Stand-Up.
                                    menuHTML +=
                                        "<small>Filter {0} Videos By {1} <span class='icon-arrow-down'></span></small></span></h1>\n"
                                        .Plug(itemToUse.display_name_headline,
                                              (itemToUse.display_name_headline.ToLower() == this.listingPage.display_name_headline.ToLower() ?
                                                               "All" :
                                                               this.listingPage.display_name_headline
                                                               ));



                                    foreach (MenuItems subMenuCurrentItem in subMenu.ArrayOfMenuItems)
                                    {
                                        // Each child link carries its item id in an HTML comment.
                                        currentMenuHTML += "<li><a href=\"{0}\">{1}</a></li><!-- menu id = {2} -->\n"
                                                                        .Plug(subMenuCurrentItem.url,
                                                                            subMenuCurrentItem.display_name_headline,
                                                                            subMenuCurrentItem.id);
                                    }

                                    currentMenuHTML += "</ul>\n";
                                    menuHTML += currentMenuHTML;
                                    // Closes the two li elements opened above, then the outer ul
                                    // and the nav.
                                    menuHTML += "</li>\n" +
                                                    "</li>\n" +
                                                    "</ul>\n" +
                                                    "</nav>\n";

                                    this.menu_html = menuHTML;
                                }
                            }
                        }
                    }
                    else
                    {
                        // This exit comes before the stopwatch output, so nothing is written to
                        // debug for pages without a usable tertiary menu.
                        return;//no menu so ...
                    }
                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message);
                    throw ex;
                }

                stopWatch.Stop();
                // Holds Stopwatch ticks, whose duration depends on Stopwatch.Frequency.
                long TotalMilliseconds_fourth_Name = stopWatch.ElapsedTicks;

                System.Diagnostics.Debug.WriteLine("fourthleveldropdownmenu_OnLoad=" + TotalMilliseconds_fourth_Name);
            }
        }

        /// <summary>
        /// Returns true when the decimal form of id occurs in url with no digit directly before or
        /// after it. With id 12, /show/12?x=1 matches, while /show/112 and /show/123 do not. After
        /// a rejected hit the search resumes one character later, so every occurrence is tried. url
        /// must not be null.
        /// </summary>
        private static bool ContainsWholeNumber(string url, int id)
        {
            string token = "" + id + "";
            int start = url.IndexOf(token, StringComparison.Ordinal);
            while (start >= 0)
            {
                int end = start + token.Length;
                // The start > 0 and end < url.Length checks keep the neighbour lookups inside the
                // string when the id sits at either edge.
                bool digitBefore = start > 0 && char.IsDigit(url[start - 1]);
                bool digitAfter = end < url.Length && char.IsDigit(url[end]);
                if (!digitBefore && !digitAfter)
                    return true;
                start = url.IndexOf(token, start + 1, StringComparison.Ordinal);
            }
            return false;
        }
    }
}
