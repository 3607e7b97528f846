/*
 * Builds the site footer for the current page's website in OnLoad. Each of seven menus that the
 * caller has not set is taken from the page's website record, and its items are loaded from the
 * database when it has none. Items are joined into link markup that is copied into the literals of
 * every footer variant. The website type (network, magazine, magazinepremium, microsite, portal,
 * compared case-insensitively) decides label casing, which panel is visible and which fixed ad
 * markup is emitted. Any exception is logged and rethrown.
 */
namespace SyroVia.Controls
{
    using System;
    using System.Linq;
    using System.Web;
    using Elsavel;
    using Elsavel.Data;

    public partial class Footer : BaseUserControl
    {
        #region Member Variables
        /// <summary>
        /// Zero means "not set"; OnLoad replaces it with the page's storyID, so a caller who wants
        /// another story must assign it before OnLoad runs.
        /// </summary>
        private int _StoryID_To_Use = 0;
        #endregion

        #region Properties
        public int StoryID_To_Use
        {
            get { return this._StoryID_To_Use; }
            set { this._StoryID_To_Use = value; }
        }

        private string _MainActive = "";
        public string MainActive
        {
            get { return this._MainActive; }
            set { this._MainActive = value; }
        }
        /// <summary>
        /// A caller may assign any of these menus before OnLoad to override the website's menu. A
        /// menu that already has items keeps them, because items are fetched only for a null or
        /// empty ArrayOfMenuItems.
        /// </summary>
        public Elsavel.Data.Menu FooterMenu { get; set; }
        public Elsavel.Data.Menu MainMenu { get; set; }
        public Elsavel.Data.Menu FooterMainMenu { get; set; }
        public Elsavel.Data.Menu SocialMenu { get; set; }

        public Elsavel.Data.Menu CorpMenu { get; set; }

        public Elsavel.Data.Menu PrivacyMenu { get; set; }

        public Elsavel.Data.Menu TheMagazineMenu { get; set; }

        public string WebsiteName { get; set; }

        public string WebsiteFooterLogo { get; set; }
        public string WebsiteHomePage { get; set; }

        public string divClass;
        public string divclose;

        /// <summary>
        /// Assigned from BasePage at the start of OnLoad and null before that; every later step
        /// reads the website record through it.
        /// </summary>
        public BasePage thisPage;

        #endregion
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                //
                this.thisPage = this.BasePage;
                //
                // set up caching
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(60 * 80));
                // The expiry set just above is 60 * 80 = 4800 seconds, i.e. 80 minutes. Public
                // lets shared caches store the response, and SetValidUntilExpires(true) makes the
                // ASP.NET output cache ignore client headers that would invalidate it early.
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // Default to current Story ID if Story ID to use is not set.
                if (this.StoryID_To_Use == 0) this.StoryID_To_Use = thisPage.storyID;



                // Read before any menu work, so a null website record fails here and is logged by
                // the catch block.
                this.WebsiteName = thisPage.website.display_name_headline;

                // Locate the main menu
                if (this.MainMenu == null) this.MainMenu = thisPage.website.main_menu;
                // Load menu items for the menu.
                if (this.MainMenu != null)
                {
                    // Items are fetched only when the array is missing or empty; the related
                    // MenuItems rows for the menu's id are converted and stored on the menu
                    // itself. The same rule repeats for every menu below.
                    if (this.MainMenu.ArrayOfMenuItems == null || this.MainMenu.ArrayOfMenuItems.Length == 0)
                        this.MainMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, this.MainMenu.id).ToMenuItemss().ToArray();
                }

                // Locate the Social menu
                if (this.SocialMenu == null)
                {
                    this.SocialMenu = thisPage.website.social_menu;
                }
                // Load menu items for the menu.
                if (this.SocialMenu != null)
                {
                    if (this.SocialMenu.ArrayOfMenuItems == null || this.SocialMenu.ArrayOfMenuItems.Length == 0)
                    {
                        this.SocialMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, this.SocialMenu.id).ToMenuItemss().ToArray();
                    }
                }
                // Locate the Footer menu
                if (this.FooterMenu == null)
                {
                    this.FooterMenu = thisPage.website.footer_menu;
                }
                // Load menu items for the menu.
                if (this.FooterMenu != null)
                {
                    if (this.FooterMenu.ArrayOfMenuItems == null || this.FooterMenu.ArrayOfMenuItems.Length == 0)
                    {
                        this.FooterMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, this.FooterMenu.id).ToMenuItemss().ToArray();
                    }
                }

                // Locate the Corporate menu
                if (this.CorpMenu == null)
                {
                    this.CorpMenu = thisPage.website.corporate_menu;
                }
                // Load menu items for the menu.
                if (this.CorpMenu != null)
                {
                    if (this.CorpMenu.ArrayOfMenuItems == null || this.CorpMenu.ArrayOfMenuItems.Length == 0)
                    {
                        this.CorpMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, this.CorpMenu.id).ToMenuItemss().ToArray();
                    }
                }


                // Locate the The Magazine menu
                if (this.TheMagazineMenu == null)
                {
                    this.TheMagazineMenu = thisPage.website.the_magazine_menu;
                }
                // Load menu items for the menu.
                if (this.TheMagazineMenu != null)
                {
                    if (this.TheMagazineMenu.ArrayOfMenuItems == null || this.TheMagazineMenu.ArrayOfMenuItems.Length == 0)
                    {
                        this.TheMagazineMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, this.TheMagazineMenu.id).ToMenuItemss().ToArray();
                    }
                }

                // Locate the Privacy menu
                if (this.PrivacyMenu == null)
                {
                    this.PrivacyMenu = thisPage.website.privacy_menu;
                }
                // Load menu items for the menu.
                if (this.PrivacyMenu != null)
                {
                    if (this.PrivacyMenu.ArrayOfMenuItems == null || this.PrivacyMenu.ArrayOfMenuItems.Length == 0)
                    {
                        this.PrivacyMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, this.PrivacyMenu.id).ToMenuItemss().ToArray();
                    }
                }

                // Locate the Footer Main menu
                if (this.FooterMainMenu == null) this.FooterMainMenu = thisPage.website.footer_main_menu;
                // Load menu items for the menu.
                if (this.FooterMainMenu != null && (this.FooterMainMenu != null && (this.FooterMainMenu.ArrayOfMenuItems == null || this.FooterMainMenu.ArrayOfMenuItems.Length == 0))) this.FooterMainMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, this.FooterMainMenu.id).ToMenuItemss().ToArray();


                // Network sites use a dedicated footer logo; every other type uses the main logo.
                // For example, img_filepath "/img" gives "/img/logo-footer.svg" on a network site
                // and "/img/logo.svg" elsewhere.
                if (thisPage.website.website_type.ToLowerInvariant() == "network")
                {
                    this.WebsiteFooterLogo = thisPage.website.img_filepath + "/logo-footer.svg";
                }
                else
                {
                    this.WebsiteFooterLogo = thisPage.website.img_filepath + "/logo.svg";
                }

                string string_li = "";

                // The network main menu is built only for network sites, with labels upper-cased
                // in both title and text. For any other type, or a missing menu, the literal
                // receives an empty string.
                if (this.FooterMainMenu != null)
                {
                    if (thisPage.website.website_type.ToLowerInvariant() == "network")
                    {
                        foreach (MenuItems li in this.FooterMainMenu.ArrayOfMenuItems)
                        {
                            string_li += "<li><a href='" + li.url + "' title='" + li.display_name_headline.ToUpperInvariant() + "' target='" + li.url_target + "'>" + li.display_name_headline.ToUpperInvariant() + "</a></li>";
                        }
                    }
                }
                this.networkMainMenuLiteral.Text = string_li;
                string_li = "";

                // Network sites upper-case labels; magazine, magazinepremium and portal keep them
                // as stored. Any other type, such as microsite, adds nothing, so the footer links
                // come out empty even though the headlines are still set.
                if (this.FooterMenu != null)
                {
                    foreach (MenuItems li in this.FooterMenu.ArrayOfMenuItems)
                    {
                        if (thisPage.website.website_type.ToLowerInvariant() == "network")
                        {
                            string_li = string_li + "<li><a href='" + li.url + "' class='" + li.css_class + "' target='" + li.url_target + "'>" + li.display_name_headline.ToUpperInvariant() + "</a></li>";
                        }
                        else if (thisPage.website.website_type.ToLowerInvariant() == "magazine" || thisPage.website.website_type.ToLowerInvariant() == "magazinepremium" || thisPage.website.website_type.ToLowerInvariant() == "portal")
                        {
                            string_li =  string_li + "<li><a href='" + li.url + "' class='" + li.css_class + "' target='" + li.url_target + "'>" + li.display_name_headline + "</a></li>";
                        }

                    }

                    this.MenuHeadline.Text = this.FooterMenu.display_name_headline;
                    this.MenuHeadline2.Text = this.FooterMenu.display_name_headline;

                }
                // The same markup goes to each variant's literal; the panel visibility chosen at
                // the end decides which copy is rendered.
                this.FooterNavLiteral.Text = string_li;

                this.networkMenuLiteral.Text = string_li;

                this.PortalFooterNavLiteral.Text = string_li;
                this.FooterNavLiteralPremium.Text = string_li;

                string_li = "";
                // Unlike the footer menu, every non-network type, microsite included, gets
                // corporate links with labels in their stored case.
                if (CorpMenu != null)
                {
                    foreach (MenuItems li in CorpMenu.ArrayOfMenuItems)
                    {

                        if (thisPage.website.website_type.ToLowerInvariant() == "network")
                        {
                            string_li = string_li + "<li><a href='" + li.url + "' class='" + li.css_class + "' target='" + li.url_target + "'>" + li.display_name_headline.ToUpperInvariant() + "</a></li>";
                        }
                        else

                        {
                            string_li = string_li + "<li><a href='" + li.url + "' class='" + li.css_class + "' target='" + li.url_target + "'>" + li.display_name_headline + "</a></li>";
                        }
                    }
                    this.CorporateMenuHeadline.Text = CorpMenu.display_name_headline;
                    this.CorporateMenuHeadline2.Text = CorpMenu.display_name_headline;
                }



                this.CorporateLinks.Text = string_li;

                this.CorporateLinksPremium.Text = string_li;
                this.networkCorpLiteral.Text = string_li;
                this.PortalCorporateLinks.Text = string_li;


                string_li = "";
                // Three shapes: network uses upper-cased labels in list items; magazine,
                // magazinepremium and portal keep stored case; every other type (e.g. microsite)
                // gets bare upper-cased anchors with no li wrapper.
                if (PrivacyMenu != null)
                {
                    foreach (MenuItems li in PrivacyMenu.ArrayOfMenuItems)
                    {
                        if (thisPage.website.website_type.ToLowerInvariant() == "network")
                        {
                            string_li = string_li + "<li><a href='" + li.url + "' class='" + li.css_class + "' target='" + li.url_target + "'>" + li.display_name_headline.ToUpperInvariant() + "</a></li>";
                        }
                        else if (thisPage.website.website_type.ToLowerInvariant() == "magazine" || thisPage.website.website_type.ToLowerInvariant() == "magazinepremium" || thisPage.website.website_type.ToLowerInvariant() == "portal")
                        {
                            string_li = string_li + "<li><a href='" + li.url + "' class='" + li.css_class + "' target='" + li.url_target + "'>" + li.display_name_headline + "</a></li>";
                        }
                        else

                        {
                            string_li = string_li + "<a href='" + li.url + "' class='" + li.css_class + "' target='" + li.url_target + "'>" + li.display_name_headline.ToUpperInvariant() + "</a>";
                        }

                    }
                }

                PrivacyMenuLiteral.Text = string_li;

                this.PrivacyLinksPremium.Text = string_li;
                this.networkPrivacyMenuLiteral.Text = string_li;
                this.MicrositePrivacyMenuLiteral.Text = string_li;
                this.PortalPrivacyMenuLiteral.Text = string_li;
                this.copyrightLiteral.Text = thisPage.website.meta_copyright.Replace("{{copyright}}", "&copy;");
                this.networkCopyrightLiteral.Text = thisPage.website.meta_copyright.Replace("{{copyright}}", "&copy;");
                this.copyrightMicrositeLiteral.Text = thisPage.website.meta_copyright.Replace("{{copyright}}", "&copy;");
                this.PortalcopyrightLiteral.Text = thisPage.website.meta_copyright.Replace("{{copyright}}", "&copy;");
                this.CopyrightLiteralPremium.Text = thisPage.website.meta_copyright.Replace("{{copyright}}", "&copy;");



                string link = "";
                // Only one of the three branches below can match a given type, so link starts
                // empty in whichever branch runs. Other types emit no social links.
                if (this.SocialMenu != null)
                {
                    if (thisPage.website.website_type.ToLowerInvariant() == "magazine" || thisPage.website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        foreach (MenuItems li in this.SocialMenu.ArrayOfMenuItems)
                        {
                            // The template uses placeholders {0}, {2} and {3} but not {1}, so
                            // url_target has no effect and links always open with _blank. {2}
                            // carries the display name as screen-reader text and {3} the css class
                            // on the icon span.
                            link += "<li><a href=\"{0}\" target=\"_blank\" ><span class=\"sr-only\">{2}</span><span class='{3}' aria-hidden=\"true\"></span></a>".Plug(li.url, li.url_target, li.display_name_headline, li.css_class);
                            link += "</li>";
                        }
                        this.SocialLinks.Text = link;
                        this.SocailLinksPremium.Text = link;

                    }


                    if (thisPage.website.website_type.ToLowerInvariant() == "network")
                    {
                        // Network sites do not build markup here; the whole menu is handed to the
                        // embedded SocialMenuControl to render.
                        this.SocialMenuControl.SocialMenu = this.SocialMenu;

                    }

                    if (thisPage.website.website_type.ToLowerInvariant() == "portal")
                    {
                        foreach (MenuItems li in this.SocialMenu.ArrayOfMenuItems)
                        {
                            // The arguments are ordered differently from the magazine template,
                            // and the placeholders {2} and {3} are swapped to match, so the css
                            // class and display name land in the same spans as above.
                            link += "<li><a href=\"{0}\" target=\"_blank\" ><span class=\"sr-only\">{3}</span><span class='{2}' aria-hidden=\"true\"></span></a>".Plug(li.url, li.url_target, li.css_class, li.display_name_headline);
                            link += "</li>";
                        }
                        this.portalSocialLinks.Text = link;
                    }
                }

                string magMenu = "";

                if (magMenu != null)
                {
                    if (thisPage.website.website_type.ToLowerInvariant() == "magazine" || thisPage.website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        // Items are built only when the magazine menu exists and has at least one
                        // item. Otherwise magMenu stays empty, and the check below hides both
                        // magazine menu containers.
                        if ((this.TheMagazineMenu != null && this.TheMagazineMenu.ArrayOfMenuItems != null && this.TheMagazineMenu.ArrayOfMenuItems.Length != 0))
                        {
                            foreach (MenuItems li in this.TheMagazineMenu.ArrayOfMenuItems)
                            {
                                magMenu = magMenu + "<li><a href='" + li.url + "' class='" + li.css_class + "' target='" + li.url_target + "'>" + li.display_name_headline + "</a></li>";
                            }
                            this.TheMagazineLinks.Text = magMenu;
                            this.TheMagazineLinksPremiuim.Text = magMenu;
                        }
                        if (magMenu == null || magMenu == "")
                        {
                            this.magpremiummenu.Visible = false;
                            this.magmenu.Visible = false;
                        }
                    }
                }
                else
                {
                    this.magpremiummenu.Visible = false;
                    this.magmenu.Visible = false;
                }
                // Each type block below sets all footer panels explicitly. A type matching none of
                // them leaves panel visibility and the ad literals as declared in the markup.
                if (thisPage.website.website_type.ToLowerInvariant() == "network")
                {
                    if (thisPage.websiteID == 1263) this.WebsiteHomePage = "default.aspx";
                    this.networkFooterPanel.Visible = true;
                    this.magazineFooterPanel.Visible = false;
                    this.portalFooterPanel.Visible = false;
                    this.magazinePremiumFooterPanel.Visible = false;
                    this.fixedadfooter.Text = "";
                    // Network sites get the sticky bottom ad in stickyfooternet, using the
                    // adpos_bottomfixed slot that is displayed through googletag.cmd.
                    // fixedadfooter is cleared so the portal ad is not also shown.
                    this.stickyfooternet.Text = "<section class='ad-wrapper full-width'><div class='fixed-ad'>\r\n    <div class='advertisement-label has-ad'>Advertisement</div>\r\n    <a href='#' class='close-fixed-ad'><span class='icon-close'></span></a>\r\n    <div id='adpos_bottomfixed' >\r\n        <script>\r\n            googletag.cmd.push(function() { googletag.display('adpos_bottomfixed');\r\n    });\r\n        </script>\r\n    </div>\r\n</div></section>";

                }


                if (thisPage.website.website_type.ToLowerInvariant() == "magazine")
                {
                    this.networkFooterPanel.Visible = false;
                    this.magazineFooterPanel.Visible = true;
                    this.portalFooterPanel.Visible = false;
                    this.magazinePremiumFooterPanel.Visible = false;
                    this.fixedadfooter.Text = "";
                    // The magazine sticky ad uses the adpos_bottomB slot and a different label
                    // layout than the network version.
                    this.stickyfootermag.Text = "<section class='ad-wrapper full-width'><div class='fixed-ad'>\r\n    <span class='ad-label'>Advertisement</span>\r\n    <a href='#' class='close-fixed-ad'><span class='icon-close'></span></a>\r\n    <div id='adpos_bottomB' >\r\n        <script>\r\n            googletag.cmd.push(function() { googletag.display('adpos_bottomB');\r\n    });\r\n        </script>\r\n    </div>\r\n</div></section>";


                }
                if (thisPage.website.website_type.ToLowerInvariant() == "magazinepremium")
                {
                    this.networkFooterPanel.Visible = false;
                    this.magazineFooterPanel.Visible = false;
                    this.portalFooterPanel.Visible = false;
                    this.magazinePremiumFooterPanel.Visible = true;
                    this.fixedadfooter.Text = "";
                    // Premium magazine pages clear both ad literals, so no fixed bottom ad is
                    // emitted.
                    this.stickyfootermag.Text = "";
                }

                if (thisPage.website.website_type.ToLowerInvariant() == "microsite")
                {
                    this.networkFooterPanel.Visible = false;
                    this.magazineFooterPanel.Visible = false;
                    // Microsite is the only type that turns the global promo panel on; its sticky
                    // ad also uses the adpos_bottomB slot.
                    this.FooterMicrositePromoGlobal.Visible = true;
                    this.portalFooterPanel.Visible = false;
                    this.magazinePremiumFooterPanel.Visible = false;
                    this.fixedadfooter.Text = "";
                    this.stickyfootermicro.Text = "<section class='ad-break'><div class='fixed-ad grid=item advertisement'>\r\n    \r\n    <a href='#' class='close-fixed-ad'><span class='icon-close'></span></a>\r\n    <div id='adpos_bottomB' >\r\n        <script>\r\n            googletag.cmd.push(function() { googletag.display('adpos_bottomB');\r\n    });\r\n        </script>\r\n    </div>\r\n    <span class='ad-label'>Advertisement</span>\r\n</div></section>";
                }

                if (thisPage.website.website_type.ToLowerInvariant() == "portal")
                {
                    this.portalFooterPanel.Visible = true;
                    this.networkFooterPanel.Visible = false;
                    this.magazineFooterPanel.Visible = false;
                    this.FooterMicrositePromoGlobal.Visible = false;
                    this.magazinePremiumFooterPanel.Visible = false;
                    // Portal puts its ad in fixedadfooter rather than a sticky literal, and
                    // explicitly hides the microsite promo panel.
                    this.fixedadfooter.Text = "<div class='fixed-ad'>\r\n    <span class='ad-label'>Advertisement</span>\r\n    <a href='#' class='close-fixed-ad'><span class='icon-close'></span></a>\r\n    <div id='adpos_bottomB' >\r\n        <script>\r\n            googletag.cmd.push(function() { googletag.display('adpos_bottomB');\r\n    });\r\n        </script>\r\n    </div>\r\n</div>";
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its message and then rethrown, so the page still
                // fails. The empty finally block does nothing.
                this.log.Exception(ex, ex.Message);
                throw ex;
            }
            finally
            {
            }

        }
    }
}
