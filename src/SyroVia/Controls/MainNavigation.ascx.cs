/*
 * Builds the site's main navigation and social links as HTML strings on the first request, and
 * picks the panel to show from the website's type: magazine, magazinepremium, network, microsite
 * or portal. It reads the story id, menus and site data from BasePage. When a menu arrives without
 * items, it loads them through db. It then writes the markup into the Literal of the matching
 * panel. Magazine types also get the subscribe text, link and promo and the Cludo search category
 * options, and portal gets genre options and the schedule banner. OnLoad does nothing at all on a
 * postback.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public class MainNavigation : BaseUserControl
    {
        #region Properties

        /// <summary>
        /// Zero means no story was given, and OnLoad then takes the page's storyID.
        /// </summary>
        private int _StoryID_To_Use = 0;
        private string _MainActive = "";
        private string _SubActive = "";
		/// <summary>
		/// A public list of &lt;option&gt; tags for the magazine and magazinepremium search
		/// selects; OnLoad only ever appends to it.
		/// </summary>
		public List<String> cludoSearchOptions = new List<string>();
		/// <summary>
		/// Set in OnLoad from BasePage.SiteIsPremium, and only for magazine and magazinepremium
		/// sites; for every other type it stays false.
		/// </summary>
		public bool IsPremium = false;

        protected string username;
        /// <summary>
        /// Scratch class for submenu entries, set to "active" or "" for each child item before its
        /// &lt;a&gt; is written.
        /// </summary>
        private string sub_extra_css;

        protected Panel magazineMainNavPanel;
        protected Literal SocialLinks;
        protected Literal MenuLinks;
        protected Literal cludoOptionsMagLiteral;
        protected Panel magazinePremiumMainNavPanel;
        protected Literal PremiumSocialLinks;
        protected Literal PremiumMenuLinks;
        protected Literal CludoCategoriesPremium;
        protected Panel networkMainNavPanel;
        protected SocialMenuControl SocialMenuControl;
        protected Literal MenuNavigation;
        protected Panel micrositepromoMainNavPanel;
        protected Literal MenuLinksPromo;
        protected Panel PortalMainNavPanel;
        protected ScheduleBannerControl ScheduleBannercontrol;
        protected Literal cludoOptionsPortalLiteral;
        protected Literal PortalMenuLinks;
        protected Literal PortalSocialLinks;

        public int StoryID_To_Use
        {
            get { return _StoryID_To_Use; }
            set { _StoryID_To_Use = value; }
        }

        public string MainActive
        {
            get { return _MainActive; }
            set { _MainActive = value; }
        }

        /// <summary>
        /// Scratch class for top-level items, overwritten for every item in the loops and in
        /// RepeaterMainNav_ItemDataBound, so after OnLoad it holds the last item's value.
        /// </summary>
        public string extra_css { get; set; }

        /// <summary>
        /// When the host leaves these null, OnLoad fills them from BasePage.website and loads their
        /// items if they are missing.
        /// </summary>
        public Elsavel.Data.Menu MainMenu { get; set; }
        public Elsavel.Data.Menu SocialMenu { get; set; }

        public string SubActive
        {
            get { return _SubActive; }
            set { _SubActive = value; }
        }

        public string subscribeText { get; set; }
        public string subscribeLink { get; set; }
        public string subscribeImage { get; set; }

        public string websiteName { get; set; }
        public string websiteImgFolder { get; set; }

        public bool isHomePage { get; set; }

        /// <summary>
        /// Replaced in OnLoad only when the homepage data has a Subscribe_Promo; otherwise it stays
        /// the empty Promo created at the start of OnLoad.
        /// </summary>
        public Promo MagPromoSubscribe { get; set; }

        #endregion

        #region Events

        protected override void OnLoad(EventArgs e)
        {
            // Everything, base.OnLoad included, sits inside this check, so a postback skips both
            // the whole build and the base handler.
            if (!IsPostBack)
            {
                try
                {

                    // Created first so that MagPromoSubscribe is not null after a first load, even
                    // on sites that are not magazine types.
                    MagPromoSubscribe = new Promo();


                    base.OnLoad(e);

                    var basePage = BasePage;

                    // Marks the response publicly cacheable for 4800 seconds (80 minutes);
                    // SetValidUntilExpires keeps the cached copy in use until then even when the
                    // client sends cache invalidation headers.
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);
                    // Values set by the caller win: StoryID and MainMenu are taken from the page
                    // only while they are still at their defaults.
                    if (StoryID_To_Use == 0) StoryID_To_Use = basePage.storyID;
                    if (MainMenu == null) MainMenu = basePage.website.main_menu;
                    // A menu whose item array is null or empty gets its items loaded from db by
                    // menu id; a menu that already has items is used as given.
                    if (MainMenu != null && (MainMenu.ArrayOfMenuItems == null || MainMenu.ArrayOfMenuItems.Length == 0)) MainMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, MainMenu.id, 0).ToMenuItemss().ToArray();

                    if (SocialMenu == null)
                    {
                        SocialMenu = basePage.website.social_menu;
                    }

                    if (SocialMenu != null)
                    {
                        // Unlike the main menu, only a null array triggers the load, and only for
                        // an id above zero. An empty array is kept as it is, and so is a null
                        // array on a menu with id 0. A null array with id 0 is later skipped by
                        // the social loops.
                        if (SocialMenu.ArrayOfMenuItems == null && SocialMenu.id > 0)
                        {
                            SocialMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, SocialMenu.id, 0).ToMenuItemss().ToArray();
                        }
                    }

                    websiteName = basePage.website.display_name_headline;
                    websiteImgFolder = basePage.website.img_filepath;

                    // The checks compare website_type in lowercase, so "Magazine" and "MAGAZINE"
                    // both match; each branch is a separate if, but the five values differ, so at
                    // most one of them runs.
                    if (basePage.website.website_type.ToLowerInvariant() == "magazine")
                    {
                        magazineMainNavPanel.Visible = true;
                        magazinePremiumMainNavPanel.Visible = false;
                        networkMainNavPanel.Visible = false;

						// The markup starts with an HTML comment holding the menu id, and then one
						// <li> is appended for each item.
						string menuLinks = "<!-- menu id: {0} -->".Plug(MainMenu.id);

                        foreach (var menuItem in MainMenu.ArrayOfMenuItems)
                        {
                            // Case-insensitive match of the item headline against MainActive: with
                            // MainActive "news", an item titled "News" gets class "active" and
                            // every other item an empty class.
                            if (menuItem.display_name_headline.ToLowerInvariant().Equals(MainActive.ToLowerInvariant()))
                            {
                                extra_css = "active";
                            }
                            else
                            {
                                extra_css = "";
                            }

                            var child_menu = menuItem.menu;

                            // Only an item whose child menu has at least one entry gets the arrow
                            // icon and a nested <ul>; a null or empty child menu falls to the
                            // plain link below.
                            if (child_menu != null && child_menu.ArrayOfMenuItems != null && child_menu.ArrayOfMenuItems.Length > 0)
							{
								// Placeholders take the arguments in order: {0} url, {1}
								// url_target, {2} headline, {3} css class, {4} item id; this
								// magazine variant also writes the url as path in the trailing
								// comment.
								menuLinks += "<li role=\"none\" class=\"{3}\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" >{2}<span class='icon-arrow-down'></span></a><!-- menu id = {4} & path = {0} -->".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, extra_css, menuItem.id);
                                menuLinks += "<ul role=\"menu\" aria-label=\"{2}\">";

                                foreach (var sub_menuItem in child_menu.ArrayOfMenuItems)
                                {
                                    // Sub-items are marked active against SubActive with the same
                                    // case-insensitive match, and the class goes on the <a> rather
                                    // than the <li>.
                                    if (sub_menuItem.display_name_headline.ToLowerInvariant().Equals(SubActive.ToLowerInvariant()))
                                    {
                                        sub_extra_css = "active";
                                    }
                                    else
                                    {
                                        sub_extra_css = "";
                                    }
									menuLinks += "<li role=\"none\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" class=\"{3}\">{2}</a><!-- menu id = {4} -->".Plug(sub_menuItem.url, sub_menuItem.url_target, sub_menuItem.display_name_headline, sub_extra_css, sub_menuItem.id);
                                }

                                menuLinks += "</ul>";
                            }
                            else
                            {
                                menuLinks += "<li role=\"none\" class=\"{3}\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" >{2}</a><!-- menu id = {4} -->".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, extra_css, menuItem.id);
                            }

                            // Closes the item's <li> in both cases, after any nested list.
                            menuLinks += "</li>";
                        }

                        // The whole string replaces the Literal's text in one assignment.
                        MenuLinks.Text = menuLinks;
                    }

					// Same construction as the magazine branch, written into PremiumMenuLinks;
					// here the nested <ul> carries no role attribute.
					if (basePage.website.website_type.ToLowerInvariant() == "magazinepremium")
					{
						magazinePremiumMainNavPanel.Visible = true;
						magazineMainNavPanel.Visible = false;
						networkMainNavPanel.Visible = false;

						string menuLinks = "<!-- menu id: {0} -->".Plug(MainMenu.id);

						foreach (var menuItem in MainMenu.ArrayOfMenuItems)
						{
							if (menuItem.display_name_headline.ToLowerInvariant().Equals(MainActive.ToLowerInvariant()))
							{
								extra_css = "active";
							}
							else
							{
								extra_css = "";
							}

							var child_menu = menuItem.menu;

							if (child_menu != null && child_menu.ArrayOfMenuItems != null && child_menu.ArrayOfMenuItems.Length > 0)
							{
								menuLinks += "<li role=\"none\" class=\"{3}\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" >{2}<span class='icon-arrow-down'></span></a><!-- menu id = {4} -->".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, extra_css, menuItem.id);
								menuLinks += "<ul>";

								foreach (var sub_menuItem in child_menu.ArrayOfMenuItems)
								{
									if (sub_menuItem.display_name_headline.ToLowerInvariant().Equals(SubActive.ToLowerInvariant()))
									{
										sub_extra_css = "active";
									}
									else
									{
										sub_extra_css = "";
									}
									menuLinks += "<li role=\"none\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" class=\"{3}\">{2}</a><!-- menu id = {4} -->".Plug(sub_menuItem.url, sub_menuItem.url_target, sub_menuItem.display_name_headline, sub_extra_css, sub_menuItem.id);
								}

								menuLinks += "</ul>";
							}
							else
							{
								menuLinks += "<li role=\"none\" class=\"{3}\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" >{2}</a><!-- menu id = {4} -->".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, extra_css, menuItem.id);
							}

							menuLinks += "</li>";
						}

						PremiumMenuLinks.Text = menuLinks;
					}

                    // Network sites use the same item markup and render it through MenuNavigation;
                    // their social links are not built as HTML here but handed to
                    // SocialMenuControl further down.
                    if (basePage.website.website_type.ToLowerInvariant() == "network")
                    {
                        magazineMainNavPanel.Visible = false;
                        networkMainNavPanel.Visible = true;
						magazinePremiumMainNavPanel.Visible = false;

						string menuLinks = "<!-- menu id: {0} -->".Plug(MainMenu.id);

                        foreach (var menuItem in MainMenu.ArrayOfMenuItems)
                        {
                            if (menuItem.display_name_headline.ToLowerInvariant().Equals(MainActive.ToLowerInvariant()))
                            {
                                extra_css = "active";
                            }
                            else
                            {
                                extra_css = "";
                            }

                            var child_menu = menuItem.menu;

                            if (child_menu != null && child_menu.ArrayOfMenuItems != null && child_menu.ArrayOfMenuItems.Length > 0)
							{
								menuLinks += "<li role=\"none\" class=\"{3}\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" >{2}<span class='icon-arrow-down'></span></a><!-- menu id = {4} -->".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, extra_css, menuItem.id);
								menuLinks += "<ul>";

								foreach (var sub_menuItem in child_menu.ArrayOfMenuItems)
								{
									if (sub_menuItem.display_name_headline.ToLowerInvariant().Equals(SubActive.ToLowerInvariant()))
									{
										sub_extra_css = "active";
									}
									else
                                    {
                                        sub_extra_css = "";
                                    }
									
									menuLinks += "<li role=\"none\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" class=\"{3}\">{2}</a><!-- menu id = {4} -->".Plug(sub_menuItem.url, sub_menuItem.url_target, sub_menuItem.display_name_headline, sub_extra_css, sub_menuItem.id);
								}

								menuLinks += "</ul>";
							}
							else
							{
								menuLinks += "<li role=\"none\" class=\"{3}\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" >{2}</a><!-- menu id = {4} -->".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, extra_css, menuItem.id);
							}

							menuLinks += "</li>";
						}

						MenuNavigation.Text = menuLinks;
                    }

                    // Microsite output goes to MenuLinksPromo, and this branch does not touch
                    // PortalMainNavPanel.
                    if (basePage.website.website_type.ToLowerInvariant() == "microsite")
                    {
                        magazineMainNavPanel.Visible = false;

                        networkMainNavPanel.Visible = false;
                        micrositepromoMainNavPanel.Visible = true;
						magazinePremiumMainNavPanel.Visible = false;

						string menuLinks = "<!-- menu id: {0} -->".Plug(MainMenu.id);

                        foreach (var menuItem in MainMenu.ArrayOfMenuItems)
                        {
                            if (menuItem.display_name_headline.ToLowerInvariant().Equals(MainActive.ToLowerInvariant()))
                            {
                                extra_css = "active";
                            }
                            else
                            {
                                extra_css = "";
                            }

                            var child_menu = menuItem.menu;

                            if (child_menu != null && child_menu.ArrayOfMenuItems != null && child_menu.ArrayOfMenuItems.Length > 0)
							{
								menuLinks += "<li role=\"none\" class=\"{3}\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" >{2}<span class='icon-arrow-down'></span></a><!-- menu id = {4} -->".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, extra_css, menuItem.id);
								menuLinks += "<ul>";

								foreach (var sub_menuItem in child_menu.ArrayOfMenuItems)
								{
									if (sub_menuItem.display_name_headline.ToLowerInvariant().Equals(SubActive.ToLowerInvariant()))
									{
										sub_extra_css = "active";
                                    }
									else
                                    {
                                        sub_extra_css = "";
                                    }

									menuLinks += "<li role=\"none\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" class=\"{3}\">{2}</a><!-- menu id = {4} -->".Plug(sub_menuItem.url, sub_menuItem.url_target, sub_menuItem.display_name_headline, sub_extra_css, sub_menuItem.id);
								}

								menuLinks += "</ul>";
							}
							else
							{
								menuLinks += "<li role=\"none\" class=\"{3}\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" >{2}</a><!-- menu id = {4} -->".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, extra_css, menuItem.id);
							}

							menuLinks += "</li>";
						}

						MenuLinksPromo.Text = menuLinks;
                    }

                    // Portal is the only branch that sets PortalMainNavPanel, and it hides the
                    // other four panels; its parent-link template has a space before the id
                    // comment.
                    if (basePage.website.website_type.ToLowerInvariant() == "portal")
                    {
                        PortalMainNavPanel.Visible = true;
                        magazineMainNavPanel.Visible = false;
                        networkMainNavPanel.Visible = false;
                        micrositepromoMainNavPanel.Visible = false;
						magazinePremiumMainNavPanel.Visible = false;

						string menuLinks = "<!-- menu id: {0} -->".Plug(MainMenu.id);

                        foreach (var menuItem in MainMenu.ArrayOfMenuItems)
                        {
                            if (menuItem.display_name_headline.ToLowerInvariant().Equals(MainActive.ToLowerInvariant()))
                            {
                                extra_css = "active";
                            }
                            else
                            {
                                extra_css = "";
                            }

                            var child_menu = menuItem.menu;

                            if (child_menu != null && child_menu.ArrayOfMenuItems != null && child_menu.ArrayOfMenuItems.Length > 0)
							{
								menuLinks += "<li role=\"none\" class=\"{3}\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" >{2}<span class='icon-arrow-down'></span></a> <!-- menu id = {4} -->".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, extra_css, menuItem.id);
								menuLinks += "<ul>";

								foreach (var sub_menuItem in child_menu.ArrayOfMenuItems)
								{
									if (sub_menuItem.display_name_headline.ToLowerInvariant().Equals(SubActive.ToLowerInvariant()))
									{
										sub_extra_css = "active";
									}
									else
									{
										sub_extra_css = "";
									}
									menuLinks += "<li role=\"none\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" class=\"{3}\">{2}</a><!-- menu id = {4} -->".Plug(sub_menuItem.url, sub_menuItem.url_target, sub_menuItem.display_name_headline, sub_extra_css, sub_menuItem.id);
								}

								menuLinks += "</ul>";
							}
							else
							{
								menuLinks += "<li role=\"none\" class=\"{3}\"><a href=\"{0}\" role=\"menuitem\" target=\"{1}\" >{2}</a><!-- menu id = {4} -->".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, extra_css, menuItem.id);
							}

							menuLinks += "</li>";
						}

						PortalMenuLinks.Text = menuLinks;
					}

                    // Shared buffer for the social list; the magazine and portal branches below
                    // never both run for one site type, so it holds at most one list.
                    var socialLinks = "";

                    if (SocialMenu != null)
                    {
                        // Social items need a non-null array here; a menu without one produces no
                        // output and leaves these Literals unset by this code.
                        if (SocialMenu.ArrayOfMenuItems != null && (basePage.website.website_type.ToLowerInvariant() == "magazine" || basePage.website.website_type.ToLowerInvariant() == "magazinepremium"))
                        {
                            foreach (var menuItem in SocialMenu.ArrayOfMenuItems)
                            {
                                // Each social link opens in a new tab and shows only an icon; the
                                // headline goes in a screen-reader-only span, and {3}, the item's
                                // css_class, is the icon class.
                                socialLinks += "<li role=\"none\"><a href=\"{0}\" role=\"menuitem\" target=\"_blank\" ><span class='sr-only'>{2}</span><span class='{3}' aria-hidden='true'></span></a>".Plug(menuItem.url, menuItem.url_target, menuItem.display_name_headline, menuItem.css_class);
                                
                                socialLinks += "</li>";
                            }
                            
                            // Magazine and magazinepremium get the same string in both Literals,
                            // and only the visible panel shows it.
                            SocialLinks.Text = socialLinks;
							PremiumSocialLinks.Text = socialLinks;
						}

                        if (basePage.website.website_type.ToLowerInvariant() == "network")
                        {
                            // For network sites the menu object is handed to SocialMenuControl
                            // instead of markup being built here.
                            SocialMenuControl.SocialMenu = SocialMenu;
                        }

                        if (SocialMenu.ArrayOfMenuItems != null && basePage.website.website_type.ToLowerInvariant() == "portal")
                        {
                            foreach (var menuItem in SocialMenu.ArrayOfMenuItems)
                            {
								// Portal uses a different argument order, with css_class as {2}
								// and the headline as {3}, and its icon span has no aria-hidden.
								socialLinks += "<li role=\"none\"><a href=\"{0}\" role=\"menuitem\" target=\"_blank\" ><span class='sr-only'>{3}</span><span class='{2}'></span></a>".Plug(menuItem.url, menuItem.url_target, menuItem.css_class, menuItem.display_name_headline);

                                socialLinks += "</li>";
                            }

                            PortalSocialLinks.Text = socialLinks;
                        }

                    }

                    if (basePage.website.website_type.ToLowerInvariant() == "magazine" || basePage.website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
						// Homepage data comes from BasePage's cache, keyed by cacheKeyHomePage,
						// the magazine homepage id and the website id; its feed_url becomes the
						// subscribe link and its teaser the subscribe text.
						var MagazineHomePageData = basePage.GetMagazineHomePageFromCache(basePage.cacheKeyHomePage, basePage.website.magazine_homepage.id, basePage.website.id);

						subscribeLink = MagazineHomePageData.feed_url;

						// On premium sites the teaser is wrapped in a hide-auth div and IsPremium
						// is set to true.
						if (basePage.SiteIsPremium)
						{
							subscribeText = "<div class='hide-auth'>" + MagazineHomePageData.teaser + "</div>";
							IsPremium = true;
						}
						else
						{
							subscribeText = MagazineHomePageData.teaser;
							IsPremium = false;
						}

						if (MagazineHomePageData.Subscribe_Promo != null)
                        {
                            MagPromoSubscribe = MagazineHomePageData.Subscribe_Promo;
                        }

                    }

                    if (basePage.website.website_type.ToLowerInvariant() == "magazine")
					{
						var content_types = basePage.website.article_content_types;

						// The option list always starts with All, then one option per article
						// content type whose headline is both value and text; two content types
						// give three options.
						var cludoListItem = "<option value=\"All\">All</option>";
						cludoSearchOptions.Add(cludoListItem);

						foreach (ArticleContentType content_type in content_types)
						{
                            cludoListItem = "<option value=\"{0}\">{0}</option>".Plug(content_type.display_name_headline);
                                cludoSearchOptions.Add(cludoListItem);
                        }

						string cludoOptions = "";

						if (cludoSearchOptions != null)
						{
							foreach (var item in cludoSearchOptions)
							{
								// The options are joined with no separator into one string for the
								// Literal.
								cludoOptions += item;
							}

							cludoOptionsMagLiteral.Text = cludoOptions;
						}
					}

					// Same as the magazine branch, but written into CludoCategoriesPremium.
					if (basePage.website.website_type.ToLowerInvariant() == "magazinepremium") {
						var content_types = basePage.website.article_content_types;
						var cludoListItem = "<option value=\"All\">All</option>";
						cludoSearchOptions.Add(cludoListItem);

						foreach (ArticleContentType content_type in content_types)
						{
                            cludoListItem = "<option value=\"{0}\">{0}</option>".Plug(content_type.display_name_headline);
                                cludoSearchOptions.Add(cludoListItem);
                        }

						string cludoOptions = "";

						if (cludoSearchOptions != null)
						{
							foreach (var item in cludoSearchOptions)
							{
								cludoOptions += item;
							}

							CludoCategoriesPremium.Text = cludoOptions;
						}
					}


				// Portal appends the genre options onto cludoListItem itself, so the Literal gets
				// All plus one option per genre, while cludoSearchOptions receives only the All
				// entry.
				if (basePage.website.website_type.ToLowerInvariant() == "portal")
                    {
                        var channels = basePage.website.genres;

                        var cludoListItem = "<option value=\"All\">All</option>";
                        cludoSearchOptions.Add(cludoListItem);

                        foreach (Genre channel in channels)
                        {
                            cludoListItem += "<option value=\"{0}\">{0}</option>".Plug(channel.display_name_headline);
                        }

                        cludoOptionsPortalLiteral.Text = cludoListItem;


                        ScheduleBannercontrol.websiteID = 1263;
                        // The banner receives its website before PopulateTodaysSchedule is called,
                        // so the schedule is built for that site.
                        ScheduleBannercontrol.website_To_Use = this.BasePage.website;
                        ScheduleBannercontrol.PopulateTodaysSchedule();
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and then rethrown, so a failure in the navigation still
                    // fails the page.
                    log.Exception(ex, ex.Message);
                    throw ex;
                }

            }

        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks a repeater row active when its headline matches MainActive case-insensitively,
        /// writing the class both into extra_css and onto the bound MenuItems object itself.
        /// </summary>
        protected void RepeaterMainNav_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var newItem = (MenuItems)e.Item.DataItem;

            if (newItem.display_name_headline.ToLowerInvariant().Equals(MainActive.ToLowerInvariant()))
            {
                extra_css = "active";
                newItem.css_class = "active";
            }
            else
            {
                extra_css = "";
                newItem.css_class = "";
            }

        }


        #endregion

    }
}
