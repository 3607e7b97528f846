/*
 * Renders a tertiary menu with optional fourth-level lists, with the layout chosen by the current
 * site's website_type. OnLoad does the work on first load only, so callers must set MenuItems and
 * the SubActive, TertActive and FourthActive names before the control loads. For network and
 * microsite sites the item list is bound straight to a repeater. For portal, magazine and
 * magazinepremium sites, each item's related menus are fetched from MenuService and the HTML is
 * built by hand, with the first related menu's child items as the fourth level. Headlines are
 * compared with the active names to set an "active" class, the markup goes into a Literal, and
 * only that layout's panel is left visible. The two ItemDataBound handlers apply the same headline
 * test to repeater rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;
using Elsavel;
using SyroVia.Web;

namespace SyroVia.Controls
{
    /// <summary>
    /// A tertiary menu control which also has an optional sub/fourth menu
    /// </summary>
    public partial class TertiaryMenuControl : BaseUserControl
    {
        /// <summary>
        /// Zero means no story id was supplied; OnLoad then takes the id from the hosting page.
        /// </summary>
        private int _StoryID_To_Use = 0;
        /// <summary>
        /// Starts as an empty string rather than null. A caller can still assign null through the
        /// setter, which is why OnLoad normalises it again before anything is bound.
        /// </summary>
        private string _SubActive = "";
        public bool has_tert = false;

        /// <summary>
        /// Gets or sets the id of the story.
        /// </summary>
        /// <value>The id of the story.</value>
        public int StoryID_To_Use
        {
            get { return _StoryID_To_Use; }
            set { _StoryID_To_Use = value; }
        }

        /// <summary>
        /// Gets or sets the sub active.
        /// </summary>
        /// <value>The sub active.</value>
        public string SubActive
        {
            get { return _SubActive; }
            set { _SubActive = value; }
        }


        /// <summary>
        /// Gets or sets the extra_css.
        /// </summary>
        /// <value>The extra_css.</value>
        public string extra_css { get; set; }

        /// <summary>
        /// Gets or sets the menu items.
        /// </summary>
        /// <value>The menu items.</value>
        public List<MenuItems> MenuItems { get; set; }

        /// <summary>
        /// Gets or sets the tert active.
        /// </summary>
        /// <value>The tert active.</value>
        public string TertActive { get; set; }

        /// <summary>
        /// Gets or sets the fourth active.
        /// </summary>
        /// <value>The fourth active.</value>
        public string FourthActive { get; set; }

        /// <summary>
        /// Gets or sets the menu.
        /// </summary>
        /// <value>The menu.</value>
        public Elsavel.Data.Menu SubMenu { get; set; }



        /// <summary>
        /// When set, the related sub/fourth level menus are not looked up for the magazine menu.
        /// </summary>
        /// <value><c>true</c> if [bypass related sub menus]; otherwise, <c>false</c>.</value>
        public bool bypassRelatedSubMenus { get; set; }

        /// <summary>
        /// Raises the <see cref="E:Load" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> object that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Any exception raised while building the menu is logged with its message and then
            // thrown again, so the page still sees the failure.
            try
            {
                // base.OnLoad runs on every request. On a postback the rest of this method does
                // not run, and the menu keeps whatever state the page restores.
                base.OnLoad(e);
                if (!IsPostBack)
                {
                    // The hosting page is read once and reused for the story id and for the
                    // website_type checks below.
                    BasePage basepage = BasePage;
                    // The response is marked publicly cacheable for 4800 seconds from now, which
                    // is 80 minutes. SetValidUntilExpires(true) keeps the cached copy until that
                    // expiry.
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800d));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // An id set by the caller wins. For example, a control declared without
                    // StoryID_To_Use keeps 0 until this point and then gets basepage.storyID.
                    if (StoryID_To_Use == 0) StoryID_To_Use = basepage.storyID;
                    // Null names become empty strings so the ToLowerInvariant calls on them below
                    // cannot fail. This must run before the DataBind calls further down, because
                    // the repeater ItemDataBound handlers call SubActive.ToLowerInvariant on every
                    // row. An empty name only matches an item whose headline is also empty.
                    if (SubActive == null) SubActive = "";
                    if (TertActive == null) TertActive = "";
                    if (FourthActive == null) FourthActive = "";

                    // A null or empty MenuItems list skips everything and returns at the else
                    // branch. Nothing is bound and every panel keeps the visibility declared in
                    // markup.
                    if ((MenuItems != null) && (MenuItems.Count > 0))
                    {
                        // website_type is lowercased before each comparison, so "Magazine" and
                        // "MAGAZINE" take the same path. For a magazine site this check only hides
                        // panels; the block further down builds the menu.
                        if (basepage.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            NetworkPanel.Visible = false;
                            MicrositePanel.Visible = false;
                            WithFourthMenuPanel.Visible = false;
                            PortalPanel.Visible = false;
                            MagazinePremiumPanel.Visible = false;
                        }
                        // For magazinepremium this shows MagazinePremiumPanel, but the
                        // magazinepremium block further down hides it again and shows
                        // WithFourthMenuPanel. The final state therefore comes from that later
                        // block.
                        if (basepage.website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            NetworkPanel.Visible = false;
                            MicrositePanel.Visible = false;
                            WithFourthMenuPanel.Visible = false;
                            PortalPanel.Visible = false;
                            MagazinePremiumPanel.Visible = true;
                        }

                        if (basepage.website.website_type.ToLowerInvariant() == "network")
                        {
                            // Network sites bind MenuItems directly. No related menus are looked
                            // up and no fourth level is built for this type.
                            NetworkRepeaterNav.DataSource = MenuItems;
                            NetworkRepeaterNav.DataBind();
                            NetworkPanel.Visible = true;
                            MagazinePanel.Visible = false;
                            MicrositePanel.Visible = false;
                            WithFourthMenuPanel.Visible = false;
                            PortalPanel.Visible = false;
                            MagazinePremiumPanel.Visible = false;
                        }
                        if (basepage.website.website_type.ToLowerInvariant() == "microsite")
                        {
                            // Microsite sites are handled like network sites: a direct bind, with
                            // no related-menu lookup and no fourth level.
                            MicrositeRepeaterNav.DataSource = MenuItems;
                            MicrositeRepeaterNav.DataBind();
                            MicrositePanel.Visible = true;
                            NetworkPanel.Visible = false;
                            MagazinePanel.Visible = false;
                            WithFourthMenuPanel.Visible = false;
                            PortalPanel.Visible = false;
                            MagazinePremiumPanel.Visible = false;
                        }
                        if (basepage.website.website_type.ToLowerInvariant() == "portal")
                        {
                            // tempString collects one <li> per menu item. Each <li> is opened by a
                            // template and closed after the if/else for that item.
                            string tempString = "";
                            // loop ensures only the first entry matching SubActive is expanded
                            // with its highlighted fourth-level list. activeMarked ensures that at most one
                            // third-level entry is marked active.
                            bool loop = false;
                            bool activeMarked = false;
                            // sub_class holds the arrow-icon markup that goes after the headline.
                            // It is reset for every item so that one item's icon never carries
                            // over to the next.
                            string sub_class = "";
                            MagazinePremiumPanel.Visible = false;

                            // GetRelatedMenus is called once for each menu item. A list of ten
                            // items therefore means ten lookups on every uncached first load.
                            MenuService ms = new MenuService();
                            foreach (MenuItems menuitem in MenuItems)
                            {
                                // Only the first related menu, jump_menu[0], is used. Its
                                // child_menu_items become this item's fourth-level list.
                                List<Elsavel.Data.Menu> jump_menu = ms.GetRelatedMenus(menuitem.id);
                                sub_class = "";
                                // Items that have at least one related menu take the SubActive
                                // layout, where the anchor is left open for a fourth-level list.
                                // Items whose lookup returned null or an empty list take the
                                // TertActive layout below.
                                if (jump_menu != null && jump_menu.Count > 0)
                                {
                                    if (jump_menu != null && jump_menu.Count > 0)
                                    {
                                        // The arrow icon is added only when the first related menu
                                        // has children. With 3 children the headline gets the
                                        // icon; with null or 0 children sub_class stays empty.
                                        if (jump_menu[0].child_menu_items != null &&
                                            jump_menu[0].child_menu_items.Count() > 0)
                                        {
                                            sub_class =
                                                "<span class='icon-arrow-down'></span><!-- added here -->";
                                        }
                                        else
                                        {
                                            sub_class = "";
                                        }
                                    }

                                    // The match ignores case, and activeMarked limits it to the
                                    // first hit. For example, with SubActive "news" and headlines
                                    // "News" then "NEWS", only "News" becomes active.
                                    if ((SubActive != null) &&
                                        (menuitem.display_name_headline.ToLowerInvariant()
                                             .Equals(SubActive.ToLowerInvariant()) && !activeMarked))
                                    {
                                        extra_css = "active";
                                        // css_class is written onto the objects held in MenuItems
                                        // itself. A caller that keeps the list sees these classes
                                        // after load, and the template reads the value just set.
                                        menuitem.css_class = "active";
                                        activeMarked = true;
                                    }
                                    else
                                    {
                                        // extra_css is a public property that is overwritten for
                                        // every item. After the loop it holds whatever the last
                                        // item processed set, not a summary of the whole menu.
                                        extra_css = "";
                                        menuitem.css_class = "";
                                    }
                                    // Plug fills placeholders {0} to {4} with the css class, url,
                                    // target, headline and id. The url and target are attribute-encoded
                                    // and the headline HTML-encoded. The closing </a> is added after the
                                    // sub-list.
                                    tempString +=
                                        (@"    <!-- tertiary menu menuitem id :   {4}      -->    
                                        <li class='{0}' style='border: 0px;'>
                                            <a href='{1}' 
                                            target='{2}' class='{0}'>{3}" + sub_class + @"                
                                        ").Plug(menuitem.css_class, HttpUtility.HtmlAttributeEncode(menuitem.url), HttpUtility.HtmlAttributeEncode(menuitem.url_target),
                                                HttpUtility.HtmlEncode(menuitem.display_name_headline), menuitem.id);
                                    // A null child_menu_items is treated as an empty list on this
                                    // path and on the else path.
                                    if ((SubActive != null) && (SubActive == menuitem.display_name_headline) && !loop)
                                    {
                                        // The expand test just above uses exact, case-sensitive
                                        // equality, unlike the case-insensitive active test. With
                                        // SubActive "news" and headline "News", the item is marked
                                        // active but takes the else branch, so its children render
                                        // without any highlighting.
                                        string tempstring2 = "<ul style='padding-bottom: 15px;'>";
                                        foreach (MenuItems menuitem2 in jump_menu[0].child_menu_items ?? Enumerable.Empty<MenuItems>())
                                        {
                                            // FourthActive is matched without case, and nothing
                                            // here stops more than one child from matching. Every
                                            // child whose headline equals FourthActive is marked
                                            // active.
                                            if ((FourthActive != null) &&
                                                (menuitem2.display_name_headline.ToLowerInvariant()
                                                     .Equals(FourthActive.ToLowerInvariant())))
                                            {
                                                extra_css = "active";
                                                menuitem2.css_class = "active";
                                                // Setting activeMarked here means a matching fourth-level
                                                // item also prevents any later third-level item from
                                                // being marked active.
                                                activeMarked = true;
                                            }
                                            else
                                            {
                                                extra_css = "";
                                                menuitem2.css_class = "";
                                            }
                                            tempstring2 +=
                                                (@"    <!--fourth menu menuitem id :   {4}      -->    
                                                    <li class='{0}'  style='border: 0px;'>
                                                     <a href='{1}' class='{0}' 
                                                        target='{2}'>{3}</a>                 
                                                    </li>  
                                                    ").Plug(menuitem2.css_class, HttpUtility.HtmlAttributeEncode(menuitem2.url), HttpUtility.HtmlAttributeEncode(menuitem2.url_target),
                                                            HttpUtility.HtmlEncode(menuitem2.display_name_headline), menuitem2.id);
                                        }
                                        // The anchor left open by the tertiary template is closed
                                        // here, so the fourth-level <ul> follows the link inside
                                        // the same <li>.
                                        tempString += "</a>" + tempstring2 + " </ul>";
                                        // After the first exact match has been expanded, any later
                                        // item with the same headline falls to the else branch and
                                        // renders its children without highlighting.
                                        loop = true;
                                    }
                                    else
                                    {
                                        // Children of items that are not expanded are still
                                        // written out, but with an empty class passed to Plug.
                                        // None of them is highlighted, and the list gets no
                                        // padding style.
                                        string tempstring2 = "<ul>";
                                        foreach (MenuItems menuitem2 in jump_menu[0].child_menu_items ?? Enumerable.Empty<MenuItems>())
                                        {
                                            tempstring2 +=
                                                (@"    <!--fourth menu menuitem id :   {4}      -->    
                                                    <li class='{0}'  style='border: 0px;'>
                                                     <a href='{1}'  class='{0}'
                                                        target='{2}'>{3}</a>                 
                                                    </li>  
                                                    ").Plug("", HttpUtility.HtmlAttributeEncode(menuitem2.url), HttpUtility.HtmlAttributeEncode(menuitem2.url_target),
                                                            HttpUtility.HtmlEncode(menuitem2.display_name_headline), menuitem2.id);
                                        }
                                        tempString += "</a>" + tempstring2 + " </ul>";
                                    }
                                }
                                else
                                {
                                    // Items reach this branch when the related-menu lookup
                                    // returned null or an empty list. Highlighting here is driven
                                    // by TertActive instead of SubActive.
                                    sub_class = "";
                                    if (jump_menu != null && jump_menu.Count > 0)
                                    {
                                        if (jump_menu[0].child_menu_items != null &&
                                            jump_menu[0].child_menu_items.Count() > 0)
                                        {
                                            sub_class = "<span class='icon-arrow-down'></span>";
                                        }
                                        else
                                        {
                                            sub_class = "";
                                        }
                                    }

                                    // TertActive shares activeMarked with the SubActive branch, so
                                    // any earlier match in either branch blocks this one. For
                                    // example, if item 1 matches SubActive and item 3 matches
                                    // TertActive, only item 1 is marked active.
                                    if ((TertActive != null) &&
                                        (menuitem.display_name_headline.ToLowerInvariant()
                                             .Equals(TertActive.ToLowerInvariant()) && !activeMarked))
                                    {
                                        extra_css = "active";
                                        menuitem.css_class = "active";
                                        activeMarked = true;
                                    }
                                    else
                                    {
                                        extra_css = "";
                                        menuitem.css_class = "";
                                    }

                                    // In this template the anchor is closed inside the item
                                    // itself, because no list is appended inside the link on this
                                    // path.
                                    tempString +=
                                        (@"    <!-- tertiary menu menuitem id :   {4}      -->    
                                        <li class='{0}'  style='border: 0px;'>
                                            <a href='{1}'  class='{0}'
                                            target='{2}'>{3}"+sub_class+@"</a>                 
                                        ").Plug(menuitem.css_class, HttpUtility.HtmlAttributeEncode(menuitem.url), HttpUtility.HtmlAttributeEncode(menuitem.url_target),
                                                HttpUtility.HtmlEncode(menuitem.display_name_headline), menuitem.id);
                                    if (jump_menu != null && jump_menu.Count > 0)
                                    {
                                        if (jump_menu[0].child_menu_items != null &&
                                            jump_menu[0].child_menu_items.Count() > 0)
                                        {
                                            string tempstring2 = "<ul  style='padding-bottom: 15px;'>";
                                            foreach (MenuItems menuitem2 in jump_menu[0].child_menu_items)
                                            {
                                                tempstring2 +=
                                                    (@"    <!--fourth menu menuitem id :   {4}      -->    
                                                    <li class='{0}'  style='border: 0px;'>
                                                     <a href='{1}'  class='{0}'
                                                        target='{2}'>{3}</a>                 
                                                    </li>  
                                                    ").Plug(menuitem2.css_class, HttpUtility.HtmlAttributeEncode(menuitem2.url), HttpUtility.HtmlAttributeEncode(menuitem2.url_target),
                                                            HttpUtility.HtmlEncode(menuitem2.display_name_headline), menuitem2.id);
                                            }
                                            tempString += tempstring2 + " </ul>";
                                        }
                                    }
                                }
                                // Closes the <li> opened by whichever template ran for this item,
                                // whether or not a fourth-level list was appended.
                                tempString += @"</li>";
                            }
                            // The Literal writes the string unchanged. The only escaping is the
                            // per-field HtmlEncode and HtmlAttributeEncode done in the Plug calls.
                            portalMenuLiteral.Text = tempString;
                            // For a portal site only PortalPanel ends up visible.
                            WithFourthMenuPanel.Visible = false;
                            NetworkPanel.Visible = false;
                            MicrositePanel.Visible = false;
                            MagazinePanel.Visible = false;
                            PortalPanel.Visible = true;
                        }

                        if (basepage.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            // The magazine layout mirrors the portal one but has no activeMarked flag.
                            // Every entry whose name matches is marked active, not just the first.
                            string tempString = "";
                            bool loop = false;
                            string sub_class = "";

                            MenuService ms = new MenuService();
                            foreach (MenuItems menuitem in MenuItems)
                            {
                                // jump_menu starts as null, so when bypassRelatedSubMenus is set
                                // no lookup is made. Each item then takes the TertActive branch
                                // with no arrow icon and no fourth-level list.
                                List<Elsavel.Data.Menu> jump_menu = null;
                                if (!bypassRelatedSubMenus)
                                    jump_menu = ms.GetRelatedMenus(menuitem.id);
                                sub_class = "";
                                if (jump_menu != null && jump_menu.Count > 0)
                                {
                                    if (jump_menu != null && jump_menu.Count > 0)
                                    {
                                        if (jump_menu[0].child_menu_items != null &&
                                            jump_menu[0].child_menu_items.Count() > 0)
                                        {
                                            sub_class =
                                                "<span class='icon-arrow-down'></span><!-- added here -->";
                                        }
                                        else
                                        {
                                            sub_class = "";
                                        }
                                    }

                                    // With no activeMarked flag, every matching item is marked.
                                    // For example, with SubActive "news", items "News" and "news"
                                    // both get the "active" class.
                                    if ((SubActive != null) &&
                                        (menuitem.display_name_headline.ToLowerInvariant()
                                             .Equals(SubActive.ToLowerInvariant())))
                                    {
                                        extra_css = "active";
                                        menuitem.css_class = "active";
                                    }
                                    else
                                    {
                                        extra_css = "";
                                        menuitem.css_class = "";
                                    }
                                    tempString +=
                                        (@"    <!-- tertiary menu menuitem id :   {4}      -->    
                                        <li class='{0}'>
                                            <a href='{1}' 
                                            target='{2}'>{3}" + sub_class + @"                
                                        ").Plug(menuitem.css_class, HttpUtility.HtmlAttributeEncode(menuitem.url), HttpUtility.HtmlAttributeEncode(menuitem.url_target),
                                                HttpUtility.HtmlEncode(menuitem.display_name_headline), menuitem.id);
                                    // loop still limits expansion and fourth-level highlighting to
                                    // the first item whose headline equals SubActive exactly,
                                    // including case.
                                    if ((SubActive != null) && (SubActive == menuitem.display_name_headline) && !loop)
                                    {
                                        string tempstring2 = "<ul>";
                                        // A null child_menu_items becomes an empty sequence, which
                                        // produces an empty <ul></ul> after the link.
                                        foreach (MenuItems menuitem2 in jump_menu[0].child_menu_items ?? Enumerable.Empty<MenuItems>())
                                        {
                                            // As on the portal path, every child whose headline
                                            // matches FourthActive, ignoring case, is marked
                                            // active.
                                            if ((FourthActive != null) &&
                                                (menuitem2.display_name_headline.ToLowerInvariant()
                                                     .Equals(FourthActive.ToLowerInvariant())))
                                            {
                                                extra_css = "active";
                                                menuitem2.css_class = "active";
                                            }
                                            else
                                            {
                                                extra_css = "";
                                                menuitem2.css_class = "";
                                            }
                                            tempstring2 +=
                                                (@"    <!--fourth menu menuitem id :   {4}      -->    
                                                    <li class='{0}'>
                                                     <a href='{1}' 
                                                        target='{2}'>{3}</a>                 
                                                    </li>  
                                                    ").Plug(menuitem2.css_class, HttpUtility.HtmlAttributeEncode(menuitem2.url), HttpUtility.HtmlAttributeEncode(menuitem2.url_target),
                                                            HttpUtility.HtmlEncode(menuitem2.display_name_headline), menuitem2.id);
                                        }
                                        tempString += "</a>" + tempstring2 + " </ul>";
                                        loop = true;
                                    }
                                    else
                                    {
                                        // Children of items that are not expanded are rendered
                                        // with an empty class, so none of them is highlighted.
                                        string tempstring2 = "<ul>";
                                        foreach (MenuItems menuitem2 in jump_menu[0].child_menu_items ?? Enumerable.Empty<MenuItems>())
                                        {
                                            tempstring2 +=
                                                (@"    <!--fourth menu menuitem id :   {4}      -->    
                                                    <li class='{0}'>
                                                     <a href='{1}' 
                                                        target='{2}'>{3}</a>                 
                                                    </li>  
                                                    ").Plug("", HttpUtility.HtmlAttributeEncode(menuitem2.url),
                                                            HttpUtility.HtmlAttributeEncode(menuitem2.url_target), HttpUtility.HtmlEncode(menuitem2.display_name_headline),
                                                            menuitem2.id);
                                        }
                                        tempString += "</a>" + tempstring2 + " </ul>";
                                    }
                                }
                                else
                                {
                                    sub_class = "";
                                    if (jump_menu != null && jump_menu.Count > 0)
                                    {
                                        if (jump_menu[0].child_menu_items != null &&
                                            jump_menu[0].child_menu_items.Count() > 0)
                                        {
                                            sub_class = "<span class='icon-arrow-down'></span>";
                                        }
                                        else
                                        {
                                            sub_class = "";
                                        }
                                    }

                                    // TertActive matching here also has no first-only limit. Every
                                    // item on this branch whose headline matches, ignoring case,
                                    // becomes active.
                                    if ((TertActive != null) &&
                                        (menuitem.display_name_headline.ToLowerInvariant()
                                             .Equals(TertActive.ToLowerInvariant())))
                                    {
                                        extra_css = "active";
                                        menuitem.css_class = "active";
                                    }
                                    else
                                    {
                                        extra_css = "";
                                        menuitem.css_class = "";
                                    }

                                    // Uses the same template as the portal version but without the
                                    // inline border style or the class on the anchor. Only the
                                    // <li> carries the class.
                                    tempString +=
                                        (@"    <!-- tertiary menu menuitem id :   {4}      -->    
                                        <li class='{0}'>
                                            <a href='{1}' 
                                            target='{2}'>{3}" + sub_class + @"</a>                 
                                        ").Plug(menuitem.css_class, HttpUtility.HtmlAttributeEncode(menuitem.url), HttpUtility.HtmlAttributeEncode(menuitem.url_target),
                                                HttpUtility.HtmlEncode(menuitem.display_name_headline), menuitem.id);
                                    if (jump_menu != null && jump_menu.Count > 0)
                                    {
                                        if (jump_menu[0].child_menu_items != null &&
                                            jump_menu[0].child_menu_items.Count() > 0)
                                        {
                                            string tempstring2 = "<ul>";
                                            foreach (MenuItems menuitem2 in jump_menu[0].child_menu_items)
                                            {
                                                tempstring2 +=
                                                    (@"    <!--fourth menu menuitem id :   {4}      -->    
                                                    <li class='{0}'>
                                                     <a href='{1}' 
                                                        target='{2}'>{3}</a>                 
                                                    </li>  
                                                    ").Plug(menuitem2.css_class, HttpUtility.HtmlAttributeEncode(menuitem2.url),
                                                            HttpUtility.HtmlAttributeEncode(menuitem2.url_target), HttpUtility.HtmlEncode(menuitem2.display_name_headline),
                                                            menuitem2.id);
                                            }
                                            tempString += tempstring2 + " </ul>";
                                        }
                                    }
                                }
                                tempString += @"</li>";
                            }
                            // The magazine layout writes to menuLiteral and shows
                            // WithFourthMenuPanel. MagazinePanel and the other layouts are hidden.
                            menuLiteral.Text = tempString;
                            WithFourthMenuPanel.Visible = true;
                            MicrositePanel.Visible = false;
                            NetworkPanel.Visible = false;
                            MagazinePanel.Visible = false;
                            PortalPanel.Visible = false;
                        }
                        // magazinepremium builds the same markup as the magazine block. The
                        // difference is that it always calls GetRelatedMenus, regardless of
                        // bypassRelatedSubMenus.
                        if (basepage.website.website_type.ToLowerInvariant() ==
                            "magazinepremium")
                        {
                            string tempString = "";
                            bool loop = false;
                            string sub_class = "";

                            MenuService ms = new MenuService();
                            foreach (MenuItems menuitem in MenuItems)
                            {
                                // Because no bypass check is made here, every item costs one
                                // related-menu lookup on this path.
                                List<Elsavel.Data.Menu> jump_menu = ms.GetRelatedMenus(menuitem.id);
                                sub_class = "";
                                if (jump_menu != null && jump_menu.Count > 0)
                                {
                                    if (jump_menu != null && jump_menu.Count > 0)
                                    {
                                        if (jump_menu[0].child_menu_items != null &&
                                            jump_menu[0].child_menu_items.Count() > 0)
                                        {
                                            sub_class =
                                                "<span class='icon-arrow-down'></span><!-- added here -->";
                                        }
                                        else
                                        {
                                            sub_class = "";
                                        }
                                    }

                                    // Every item whose headline matches SubActive, ignoring case,
                                    // is marked active, just as on the magazine path.
                                    if ((SubActive != null) &&
                                        (menuitem.display_name_headline.ToLowerInvariant()
                                             .Equals(SubActive.ToLowerInvariant())))
                                    {
                                        extra_css = "active";
                                        menuitem.css_class = "active";
                                    }
                                    else
                                    {
                                        extra_css = "";
                                        menuitem.css_class = "";
                                    }
                                    tempString +=
                                        (@"    <!-- tertiary menu menuitem id :   {4}      -->    
                                        <li class='{0}'>
                                            <a href='{1}' 
                                            target='{2}'>{3}" + sub_class + @"                
                                        ").Plug(menuitem.css_class, HttpUtility.HtmlAttributeEncode(menuitem.url), HttpUtility.HtmlAttributeEncode(menuitem.url_target),
                                                HttpUtility.HtmlEncode(menuitem.display_name_headline), menuitem.id);
                                    // The exact-case test and the loop flag again limit expansion
                                    // to the first item whose headline equals SubActive exactly.
                                    if ((SubActive != null) && (SubActive == menuitem.display_name_headline) && !loop)
                                    {
                                        string tempstring2 = "<ul>";
                                        foreach (MenuItems menuitem2 in jump_menu[0].child_menu_items ?? Enumerable.Empty<MenuItems>())
                                        {
                                            if ((FourthActive != null) &&
                                                (menuitem2.display_name_headline.ToLowerInvariant()
                                                     .Equals(FourthActive.ToLowerInvariant())))
                                            {
                                                extra_css = "active";
                                                menuitem2.css_class = "active";
                                            }
                                            else
                                            {
                                                extra_css = "";
                                                menuitem2.css_class = "";
                                            }
                                            tempstring2 +=
                                                (@"    <!--fourth menu menuitem id :   {4}      -->    
                                                    <li class='{0}'>
                                                     <a href='{1}' 
                                                        target='{2}'>{3}</a>                 
                                                    </li>  
                                                    ").Plug(menuitem2.css_class, HttpUtility.HtmlAttributeEncode(menuitem2.url), HttpUtility.HtmlAttributeEncode(menuitem2.url_target),
                                                            HttpUtility.HtmlEncode(menuitem2.display_name_headline), menuitem2.id);
                                        }
                                        tempString += "</a>" + tempstring2 + " </ul>";
                                        loop = true;
                                    }
                                    else
                                    {
                                        string tempstring2 = "<ul>";
                                        // The null-coalescing fallback makes an item with related
                                        // menus but no children render an empty <ul> after its
                                        // link.
                                        foreach (MenuItems menuitem2 in jump_menu[0].child_menu_items ?? Enumerable.Empty<MenuItems>())
                                        {
                                            tempstring2 +=
                                                (@"    <!--fourth menu menuitem id :   {4}      -->    
                                                    <li class='{0}'>
                                                     <a href='{1}' 
                                                        target='{2}'>{3}</a>                 
                                                    </li>  
                                                    ").Plug("", HttpUtility.HtmlAttributeEncode(menuitem2.url),
                                                            HttpUtility.HtmlAttributeEncode(menuitem2.url_target), HttpUtility.HtmlEncode(menuitem2.display_name_headline),
                                                            menuitem2.id);
                                        }
                                        tempString += "</a>" + tempstring2 + " </ul>";
                                    }
                                }
                                else
                                {
                                    sub_class = "";
                                    if (jump_menu != null && jump_menu.Count > 0)
                                    {
                                        if (jump_menu[0].child_menu_items != null &&
                                            jump_menu[0].child_menu_items.Count() > 0)
                                        {
                                            sub_class = "<span class='icon-arrow-down'></span>";
                                        }
                                        else
                                        {
                                            sub_class = "";
                                        }
                                    }

                                    // TertActive matching here works the same way as on the
                                    // magazine path: case-insensitive, and every match is marked.
                                    if ((TertActive != null) &&
                                        (menuitem.display_name_headline.ToLowerInvariant()
                                             .Equals(TertActive.ToLowerInvariant())))
                                    {
                                        extra_css = "active";
                                        menuitem.css_class = "active";
                                    }
                                    else
                                    {
                                        extra_css = "";
                                        menuitem.css_class = "";
                                    }

                                    tempString +=
                                        (@"    <!-- tertiary menu menuitem id :   {4}      -->    
                                        <li class='{0}'>
                                            <a href='{1}' 
                                            target='{2}'>{3}" + sub_class + @"</a>                 
                                        ").Plug(menuitem.css_class, HttpUtility.HtmlAttributeEncode(menuitem.url), HttpUtility.HtmlAttributeEncode(menuitem.url_target),
                                                HttpUtility.HtmlEncode(menuitem.display_name_headline), menuitem.id);
                                    if (jump_menu != null && jump_menu.Count > 0)
                                    {
                                        if (jump_menu[0].child_menu_items != null &&
                                            jump_menu[0].child_menu_items.Count() > 0)
                                        {
                                            string tempstring2 = "<ul>";
                                            foreach (MenuItems menuitem2 in jump_menu[0].child_menu_items)
                                            {
                                                tempstring2 +=
                                                    (@"    <!--fourth menu menuitem id :   {4}      -->    
                                                    <li class='{0}'>
                                                     <a href='{1}' 
                                                        target='{2}'>{3}</a>                 
                                                    </li>  
                                                    ").Plug(menuitem2.css_class, HttpUtility.HtmlAttributeEncode(menuitem2.url),
                                                            HttpUtility.HtmlAttributeEncode(menuitem2.url_target), HttpUtility.HtmlEncode(menuitem2.display_name_headline),
                                                            menuitem2.id);
                                            }
                                            tempString += tempstring2 + " </ul>";
                                        }
                                    }
                                }
                                tempString += @"</li>";
                            }
                            // Shares menuLiteral and WithFourthMenuPanel with the magazine layout.
                            // The MagazinePremiumPanel shown earlier is hidden again on the last
                            // line of this block.
                            menuLiteral.Text = tempString;
                            NetworkPanel.Visible = false;
                            MicrositePanel.Visible = false;
                            WithFourthMenuPanel.Visible = true;
                            PortalPanel.Visible = false;
                            MagazinePremiumPanel.Visible = false;

                        }
                    }
                    else
                    {
                        // Empty or missing MenuItems ends the method here, leaving the output
                        // caching already applied and the active names normalised.
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its message as the text, then thrown again to the
                // caller.
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Handles the ItemDataBound event of the RepeaterNav control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.RepeaterItemEventArgs" /> instance containing the event data.</param>
        protected void RepeaterNav_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is the MenuItems element the repeater is binding, since the repeaters get
            // the MenuItems list as their DataSource.
            MenuItems menuItem = (MenuItems) e.Item.DataItem;

            // SubActive is matched without case and there is no first-only limit, so every
            // matching row is marked active. This relies on SubActive being non-null, which OnLoad
            // ensures before it binds.
            if (menuItem.display_name_headline.ToLowerInvariant().Equals(SubActive.ToLowerInvariant()))
            {
                extra_css = "active";
                // The class is written onto the shared list element, so any other code reading
                // MenuItems afterwards sees it.
                menuItem.css_class = "active";
            }
            else
            {
                extra_css = "";
                menuItem.css_class = "";
            }
        }

        /// <summary>
        /// Magazine Premium Panels the repeater nav_ item data bound.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RepeaterItemEventArgs"/> instance containing the event data.</param>
        protected void MagazinePremiumPanelRepeaterNav_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Applies the same test as RepeaterNav_ItemDataBound: a case-insensitive match against
            // SubActive sets "active", and anything else clears the class.
            MenuItems menuItem = (MenuItems)e.Item.DataItem;

            // SubActive must be non-null when this runs, or ToLowerInvariant throws. OnLoad's
            // normalisation only covers binds that happen after that point.
            if (menuItem.display_name_headline.ToLowerInvariant().Equals(SubActive.ToLowerInvariant()))
            {
                extra_css = "active";
                menuItem.css_class = "active";
            }
            else
            {
                extra_css = "";
                menuItem.css_class = "";
            }
        }
        
    }
}
