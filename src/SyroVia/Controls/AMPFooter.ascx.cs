using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;
namespace SyroVia.Controls
{
    public partial class AMPFooter : BaseUserControl
    {
        ///////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////
        ///// Properties
        ///////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////
        public BasePage thisPage;

        //////////////////////////////

        public Elsavel.Data.Menu FooterMenu { get; set; }

        //////////////////////////////

        public Elsavel.Data.Menu MainMenu { get; set; }

        //////////////////////////////

        public Elsavel.Data.Menu FooterMainMenu { get; set; }

        //////////////////////////////

        public Elsavel.Data.Menu SocialMenu { get; set; }

        //////////////////////////////

        public Elsavel.Data.Menu CorpMenu { get; set; }

        //////////////////////////////

        public Elsavel.Data.Menu PrivacyMenu { get; set; }

        /// <summary>
        /// Rendered only when the website type is magazine or magazinepremium and this menu has
        /// items; otherwise the magazine literal is hidden or left as it was.
        /// </summary>
        public Elsavel.Data.Menu TheMagazineMenu { get; set; }

        //////////////////////////////

        public string WebsiteName { get; set; }

        //////////////////////////////

        public string WebsiteHomePage { get; set; }

        //////////////////////////////

        public int StoryID_To_Use { get; set; }

        /// <summary>
        /// Menus assigned by a parent control before load take priority, because each one is
        /// replaced from thisPage.website only while it is still null.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                // Kept in the public field thisPage; every later step reads the website and story
                // id through it.
                thisPage = BasePage;

                // Marks the response as cacheable by shared caches for 4800 seconds (80 minutes).
                // SetValidUntilExpires makes the ASP.NET output cache ignore client cache-control
                // headers that would otherwise invalidate the entry sooner.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // Zero means the caller did not set a story id, so the page's own id is used.
                if (this.StoryID_To_Use == 0)
                    this.StoryID_To_Use = thisPage.storyID;

                WebsiteName = thisPage.website.display_name_headline;

                if (MainMenu == null)
                    MainMenu = thisPage.website.main_menu;

                // A menu that already has items is kept as it is. Only a null or empty item array
                // triggers a data-layer fetch by the menu's id. The result is stored on the same
                // menu object that thisPage.website holds. The same resolve-then-load pattern
                // repeats for each menu below.
                if (MainMenu != null)
                    if (MainMenu.ArrayOfMenuItems == null || MainMenu.ArrayOfMenuItems.Length == 0)
                        MainMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, MainMenu.id, 0).ToMenuItemss().ToArray();

                if (SocialMenu == null)
                {
                    SocialMenu = thisPage.website.social_menu;
                }
                if (SocialMenu != null)
                {
                    if (SocialMenu.ArrayOfMenuItems == null || SocialMenu.ArrayOfMenuItems.Length == 0)
                    {
                        SocialMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, SocialMenu.id, 0).ToMenuItemss().ToArray();
                    }
                }

                if (FooterMenu == null)
                {
                    FooterMenu = thisPage.website.footer_menu;
                }

                if (FooterMenu != null)
                {
                    if (FooterMenu.ArrayOfMenuItems == null || FooterMenu.ArrayOfMenuItems.Length == 0)
                    {
                        FooterMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, FooterMenu.id, 0).ToMenuItemss().ToArray();
                    }
                }

                if (CorpMenu == null)
                {
                    CorpMenu = thisPage.website.corporate_menu;
                }
                if (CorpMenu != null)
                {
                    if (CorpMenu.ArrayOfMenuItems == null || CorpMenu.ArrayOfMenuItems.Length == 0)
                    {
                        CorpMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, CorpMenu.id, 0).ToMenuItemss().ToArray();
                    }
                }

                if (TheMagazineMenu== null)
                {
                    TheMagazineMenu = thisPage.website.the_magazine_menu;
                }
                if (TheMagazineMenu!= null)
                {
                    if ( TheMagazineMenu.ArrayOfMenuItems == null || TheMagazineMenu.ArrayOfMenuItems.Length == 0)
                    {
                        TheMagazineMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, TheMagazineMenu.id, 0).ToMenuItemss().ToArray();
                    }
                }

                if (PrivacyMenu == null)
                {
                    PrivacyMenu = thisPage.website.privacy_menu;
                }
                if (PrivacyMenu != null)
                {
                    if (PrivacyMenu.ArrayOfMenuItems == null || PrivacyMenu.ArrayOfMenuItems.Length == 0)
                    {
                        PrivacyMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, PrivacyMenu.id, 0).ToMenuItemss().ToArray();
                    }
                }

                if (FooterMainMenu == null)
                    FooterMainMenu = thisPage.website.footer_main_menu;

                if (FooterMainMenu != null)
                    if (FooterMainMenu != null && (FooterMainMenu.ArrayOfMenuItems == null || FooterMainMenu.ArrayOfMenuItems.Length == 0))
                        FooterMainMenu.ArrayOfMenuItems = db.GetRelated(MenuItems.Category, FooterMainMenu.id, 0).ToMenuItemss().ToArray();


                //##############################################################

                string liHTML = "";
                // i counts the rows of the list being built, so the first and last rows can get
                // border classes; it is reset before each list that uses it.
                int i = 0;
                string border = "";
                if (FooterMenu != null)
                {
                    foreach (MenuItems mi in FooterMenu.ArrayOfMenuItems)
                    {
                        border = "";
                        // The first row gets border-top and the last gets full-bottom. With three
                        // items the classes are border-top, none, full-bottom. With a single item
                        // the row is both first and last, so the later assignment wins and it gets
                        // full-bottom only.
                        if (i == 0)
                            border = " border-top";

                        if (i == FooterMenu.ArrayOfMenuItems.Length - 1)
                            border = " full-bottom";


                        // The arguments follow placeholder order: {0} url, {1} headline, {2}
                        // border class, {3} target attribute. The target attribute is left out
                        // when url_target is an empty string.
                        liHTML += "\r\n                            <a href='{0}' class='link-block {2}' {3}>{1} <i class='fa fa-angle-right'></i></a>".Plug(
                                                    mi.url,
                                                    mi.display_name_headline,
                                                    border,
                                                    (mi.url_target == "" ? "" : "target='" + mi.url_target + "'"));
                        i++;
                    }
                }
                // Assigned even when FooterMenu is null, so the literal is then set to an empty
                // string.
                FooterNavLiteral.Text = liHTML;



                //##############################################################
                liHTML = "";
                i = 0;

                if (CorpMenu != null)
                {
                    // The Corporate heading is written whenever the menu exists, so a menu with no
                    // items renders the heading alone.
                    liHTML = "\r\n                    <h2>Corporate</h2>";
                    foreach (MenuItems mi in CorpMenu.ArrayOfMenuItems)
                    {
                        border = "";
                        if (i == 0)
                            border = " border-top";

                        if (i == CorpMenu.ArrayOfMenuItems.Length - 1)
                            border = " full-bottom";


                        liHTML += "\r\n                            <a href='{0}' class='link-block {2}' {3}>{1}  <i class='fa fa-angle-right'></i></a>".Plug(
                                                    mi.url,
                                                    mi.display_name_headline,
                                                    border,
                                                    (mi.url_target == "" ? "" : "target='" + mi.url_target + "'"));
                        i++;
                    }
                }
                // Like the footer list, this literal is emptied when there is no corporate menu.
                CorporateLinks.Text = liHTML;

                //##########Privacy#################################################
                liHTML = "";
                if (PrivacyMenu != null)
                {
                    foreach (MenuItems mi in PrivacyMenu.ArrayOfMenuItems)
                    {
                        // Privacy links always open in a new tab, carry no border classes, and are
                        // each followed by a line break.
                        liHTML += "\r\n                            <a href='{0}' target='_blank' >{1}</a><br />".Plug(
                                                    mi.url,
                                                    mi.display_name_headline);
                    }
                }

                PrivacyMenuLiteral.Text = liHTML;

                copyrightLiteral.Text = thisPage.website.meta_copyright.Replace("{{copyright}}", "&copy;");

                string currentHTML = "";
                if (SocialMenu != null)
                {
                    // Opens the social wrapper with a home logo link and the icon container. The
                    // matching closing tags are appended after the loop, together with the
                    // back-to-top link.
                    currentHTML += "<div class='footer full-top'>\r\n                            <a href = '/' class='footer-logo'></a>\r\n                            <div class='footer-socials'>";

                    foreach (MenuItems mi in SocialMenu.ArrayOfMenuItems)
                    {
                        // The icon class is the lowercased headline, so an item named Twitter
                        // renders fa-twitter. The headline itself appears only as screen-reader
                        // text.
                        currentHTML += "\r\n                                <a href='{0}' target='_blank'><span class='sr-only'>{1}</span><i class='fa fa-{2}'></i></a>\r\n                                ".Plug(
                                                mi.url,
                                                mi.display_name_headline,
                                                mi.display_name_headline.ToLowerInvariant());
                    }
                    // SocialLinks keeps its markup value when there is no social menu.
                    SocialLinks.Text = currentHTML + "<a href='#top'><i class='fa fa-chevron-up'></i></a>\r\n                            <div class='clear'></div>\r\n                        </div>\r\n                    </div>";
                }

                ////##############################################################




                string currentHTML2 = "";
                liHTML = "";
                i = 0;

                if (currentHTML2 != null)
                {
                    // The website type is compared case-insensitively, so Magazine or
                    // MAGAZINEPREMIUM also match. Other site types never touch TheMagazineLinks.
                    if (thisPage.website.website_type.ToLowerInvariant() == "magazine" || thisPage.website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        // A non-empty array is checked again here because the fetch above can
                        // still return no items.
                        if (TheMagazineMenu != null && TheMagazineMenu.ArrayOfMenuItems != null && TheMagazineMenu.ArrayOfMenuItems.Length != 0)
                        {
                            foreach (MenuItems mi in TheMagazineMenu.ArrayOfMenuItems)
                            {
                                border = "";
                                if (i == 0)
                                    border = " border-top";

                                if (i == TheMagazineMenu.ArrayOfMenuItems.Length - 1)
                                    border = " full-bottom";


                                // The placeholders match the footer list: url, headline, border
                                // class and optional target attribute.
                                liHTML += "                                    \r\n                                    <a href='{0}' class='link-block {2}' {3}>{1}  <i class='fa fa-angle-right'></i></a>".Plug(
                                        mi.url,
                                        mi.display_name_headline,
                                        border,
                                        (mi.url_target == "" ? "" : "target='" + mi.url_target + "'"));
                                i++;
                            }
                            // The heading is prepended once, after all rows have been built.
                            TheMagazineLinks.Text = "<h2>The Magazine</h2>" + liHTML;
                        }

                        // liHTML is still empty when the magazine menu is missing or has no items,
                        // and in that case the literal is hidden.
                        if (liHTML == null || liHTML == "")
                        {
                            TheMagazineLinks.Visible = false;
                        }

                    }
                }


            }
            catch (Exception ex)
            {
                // The message is logged before the same exception object is thrown on to the page.
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

    }
}
