/*
 * Builds the magazine issue detail page on its first, non-postback load. It finds the issue id in
 * the route or the query string and loads the issue. It then copies the issue's cover, buttons and
 * links into the public right-rail fields and fills the meta tags, byline, navigation menus, ad
 * slots and footer controls. If the id is zero the request is redirected, and if the issue is
 * missing it is transferred to the 404 path. FormatByline builds the byline HTML, and
 * FormatEditorialLink turns an issue's link fields into an editorial URL.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Linq;
using Elsavel;
using Elsavel.Data;
using SyroVia;
using SyroVia.Controls;
using SyroVia.Web;
using System.Web.Routing;

namespace SyroVia
{
    public class MagazineIssueDetail : BasePage
    {
        /// <summary>
        /// Static, so a single value is shared by every instance of this page in the application.
        /// </summary>
        protected static string strSavedSearch = "";
        protected static int intSavedPage = 0;
        public string PageTitle;
        public string websiteUrl;
        public string relatedArticleUrl;
        public string issueDate;
        /// <summary>
        /// The right-rail fields are set in OnLoad straight from the issue, each label paired with
        /// the URL of the same number.
        /// </summary>
        public string rightrail_coverImgage;
        public string rightrail_btn_1;
        public string rightrail_url_1;
        public string rightrail_btn_2;
        public string rightrail_url_2;
        public string rightrail_btn_3;
        public string rightrail_url_3;
        public string rightrail_btn_4;
        public string rightrail_url_4;
        public string rightrail_link_1;
        public string rightrail_linkurl_1;
        public string rightrail_link_2;
        public string rightrail_linkurl_2;
        
        /// <summary>
        /// Comes from the route value "id", or else from the "issue-id" query string; 0 means
        /// neither gave a usable id.
        /// </summary>
        protected int magazineIssueID;

        public MagazineIssue issueItem;
      
        /// <summary>
        /// Stays null unless the website has default ad tags; the code reads it only through
        /// Safe().
        /// </summary>
        protected List<AdTagsDisplay> adtaglist;


        /// <summary>
        /// Static, so each first load overwrites the list for every instance and request in the
        /// application.
        /// </summary>
        public static List<GroupSetting> _gsList;

        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected HtmlGenericControl magazine_listing_layout;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected Literal BylineandPostedDate;
        protected HtmlGenericControl readfullbutton;

        /// <summary>
        /// All the work, including the call to base.OnLoad, happens only on the first request; a
        /// postback skips it entirely.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                base.OnLoad(e);

                var type = Master.GetType();

                magazineIssueID = Page.RouteData.Values["id"].ToInt(0);
                
                //This is for the magazine issue article page link
                if (magazineIssueID == 0)
                    magazineIssueID = Request.QueryString["issue-id"].ToInt(0);

                // Response.Redirect with a single argument ends the response, so nothing below
                // runs without an id.
                if (magazineIssueID == 0)
                    Response.Redirect("default.aspx");

                
                var objHelper = new Elsavel.Helper();
                // The 404 path is fetched up front, but it is only used when the issue cannot be
                // loaded.
                var redir = objHelper.GetRedirect404Path();
                var controller = new MagazineIssueController();
                
                issueItem = controller.Get(magazineIssueID);
                //This is for the bfcache
                if (issueItem != null)
                    Response.Cache.SetLastModified(issueItem.modifydate);

                // Server.Transfer ends the current page, so past this point issueItem is not null
                // and not marked "FAILED".
                if (issueItem == null || issueItem.cms_name == "FAILED")
                {
                    Server.Transfer(redir);
                }

                // The group settings are requested under a key unique to each website, such as
                // "GroupSettings" followed by the websiteID.
                var GroupSetKey = "GroupSettings" + websiteID;
                _gsList = GetGroupSettings(GroupSetKey);

                rightrail_coverImgage = issueItem.issue_cover_image;

                rightrail_btn_1 = issueItem.button_1_label;
                rightrail_url_1 = issueItem.button_1_url;
                rightrail_btn_2 = issueItem.button_2_label;
                rightrail_url_2 = issueItem.button_2_url;
                rightrail_btn_3 = issueItem.button_3_label;
                rightrail_url_3 = issueItem.button_3_url;
                rightrail_btn_4 = issueItem.button_4_label;
                rightrail_url_4 = issueItem.button_4_url;

                rightrail_linkurl_1 = issueItem.link_1_url;
                rightrail_link_1 = issueItem.link_1_label;
                rightrail_linkurl_2 = issueItem.link_2_url;
                rightrail_link_2 = issueItem.link_2_label;


                // Gives the full month name, the day without a leading zero, then a four-digit
                // year.
                issueDate = issueItem.on_sale_date.ToString("MMMM d, yyyy");

                BylineandPostedDate.Text = FormatByline(issueItem);

                if (website.ad_tag_display_defaults.Safe().Any())
                    adtaglist = website.ad_tag_display_defaults;

                // This first pass sets up the header script from the website defaults. The issue's
                // own ad tags can set it up again in the loop further down.
                if (adtaglist.Safe().Any())
                {
                    foreach (var adtag in adtaglist)
                    {
                        if (adtag.ad_type.ToLowerInvariant().Equals("headerscript"))
                        {
                            SetupAd(adtag, headerscript, adtag.id);
                            headerscript.AdId = adtag.id;
                        }
                    }
                }

                var objHelperMgz = new Elsavel.Helper();
                var pageURL = "";
                // For a non-positive id pageURL stays empty, so the canonical URL below would be
                // just the scheme and host.
                if (magazineIssueID > 0)
                {
                    pageURL = objHelperMgz.GenerateMagIssueFriendlyURL(issueItem);
                }

                metaTags.Template = "/magzineissuedetail.aspx?issue-id=" + magazineIssueID + "";

                if (issueItem.keywords.IsSet())
                    metaTags.Keywords = issueItem.keywords;

                var newURL = pageURL;
                // The canonical URL is the page's scheme, "://", the website URL and the issue's
                // friendly path. The page URL copies it.
                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, newURL);
                metaTags.URL = metaTags.CanonicalURL;

                metaTags.Description = issueItem.meta_description.ToNonSpecialCharacters();
                // The teaser is blanked when it equals the meta description ignoring case, so the
                // same text is not emitted twice.
                metaTags.Teaser = issueItem.teaser.ToLowerInvariant() == issueItem.meta_description.ToLowerInvariant() ? "" : issueItem.teaser.ToNonSpecialCharacters();


                metaTags.Title = issueItem.page_title.ToNonSpecialCharacters();
                metaTags.PhotoURL = issueItem.hero_image_url.ReplaceHttpWithSlashSlash();

                metaTags.StartPublishDate = issueItem.startpublishdate.ToString("yyyy-MM-ddTHH:mm:ss");
                metaTags.ModifyDate = issueItem.modifydate.ToString("yyyy-MM-ddTHH:mm:ss");


                metaTags.ContentType = "Article";
                metaTags.DisplayNoIndex = false;
                metaTags.DisplayStrucuredData = true;
                if (issueItem.byline != null && issueItem.byline != "")
                {
                    metaTags.Author = issueItem.byline;
                }

                // Any nonzero flag shows the date here, but FormatByline prints the date only when
                // the flag is exactly 1.
                if (issueItem.display_posted_date == 0)
                    metaTags.ShowDate = false;
                else
                    metaTags.ShowDate = true;

                ((dynamic)Master).SiteMetaTags = metaTags;

          
                // Without a related article the read-full button is hidden; otherwise the link
                // points to the related article's editorial URL.
                if (issueItem.related_article == null)
                {
                    relatedArticleUrl = "#";
                    readfullbutton.Visible = false;
                }
                else
                {
                    // The path is "/editorial/", then the cleaned-up friendly URL built from the
                    // related article's friendly_url and headline, then its id.
                    relatedArticleUrl = "/editorial/{0}/{1}".Plug(objHelperMgz.CleanUpFriendlyURL(issueItem.related_article.friendly_url, issueItem.related_article.link_headline), issueItem.related_article.id);
                }

                //Setups the Main and Footer menus
                ((dynamic)Master).MainNavMenu = website.main_menu;
                ((dynamic)Master).FooterNavMenu = website.footer_menu;
                
                // Passes the issue id to the navigation control as the story id.
                MainNavigationControl.SocialMenu = website.social_menu;
                MainNavigationControl.StoryID_To_Use= magazineIssueID;

                //Setup the subscribe link
                var itemPortalHomePage = db.GetbyCategory(PortalHomePage.Category).ToPortalHomePage();
                var strFeedURL = itemPortalHomePage.feed_url;

                // Only the first semicolon-separated entry is used, so a feed URL of "a;b" gives
                // the subscribe link "a".
                var arrItemFeedURL = strFeedURL.Split(";");

                if (arrItemFeedURL != null && arrItemFeedURL.Length > 0)
                {
                    string itemFeedURL = arrItemFeedURL[0];
                    MainNavigationControl.subscribeLink = itemFeedURL;
                }
                SetupMainmenuitem(issueItem.main_menu_item, MainNavigationControl);



                //Handle if the right rail menus
                var svcMenu = new MenuService();
                // When the issue has a sub menu, its children are loaded from the database and
                // shown in the breadcrumb under the sub menu's headline.
                if (issueItem.sub_menu != null)
                {
                    //Get the child menu items
                    issueItem.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, issueItem.sub_menu.id, -1).ToMenuItemss();

                    //get the auto menu items
                    var mnuSubMenuItems = svcMenu.GetMenuItemsListRelatedToContent(issueItem.sub_menu.id, -1);

                    SubMenuBreadcrumbControl.SubActive = issueItem.sub_menu.display_name_headline;
                    SubMenuBreadcrumbControl.SubMenuItems = issueItem.sub_menu.child_menu_items;



                }

                if (issueItem.tertiary_menu != null)
                {
                    //Get the child menu items
                    issueItem.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, issueItem.tertiary_menu.id, -1).ToMenuItemss();

                     //get the auto menu items
                    var mnuTertiaryMenuItems = svcMenu.GetMenuItemsListRelatedToContent(issueItem.tertiary_menu.id, -1);

                    // Uses null-conditional access, so SubActive is null when there is no sub
                    // menu.
                    TertiaryMenuControl.SubActive = issueItem.sub_menu?.display_name_headline;
                    // With no sub menu or more than two sub menu children the tertiary name is shown
                    // as active, otherwise the sub menu name.
                    TertiaryMenuControl.TertActive=(issueItem.sub_menu == null || issueItem.sub_menu.child_menu_items.Count > 2) ? issueItem.tertiary_menu.display_name_headline: issueItem.sub_menu.display_name_headline;
                    // This chained assignment replaces the tertiary children loaded from the
                    // database a few lines up with the related-content menu items. The control and
                    // the issue then hold the same list.
                    TertiaryMenuControl.MenuItems  = issueItem.tertiary_menu.child_menu_items = mnuTertiaryMenuItems;
                    TertiaryMenuControl.SubMenu = issueItem.sub_menu;
                }

                if (issueItem.fourth_menu != null)
                {
                    //get the auto menu items
                    var mnufourthMenuItems = svcMenu.GetMenuItemsListRelatedToContent(issueItem.fourth_menu.id, -1);

                    // The fourth-level active label is the issue's own headline, not the fourth
                    // menu's.
                    TertiaryMenuControl.FourthActive = issueItem.display_name_headline;
                    
                }



                var script_header_adtag = "";
                // The issue's JavaScript is handed to the header ad setup below.
                if (issueItem.javascript != "")
                {
                    script_header_adtag = issueItem.javascript;
                }
                else
                {
                    script_header_adtag = "";
                }


                var headerAdTag = new AdTagsDisplay();


                // When the issue has its own ad tag list, that list is used; otherwise the website
                // defaults.
                var itemAdTags = (issueItem.ad_tag_list != null && issueItem.ad_tag_list.Count > 0) ? issueItem.ad_tag_list : website.ad_tag_display_defaults;


                // Each tag is matched on its lowercased ad_type. "headerscript", "adpos_top" and
                // "adpos_bottom" are handled, and any other type is ignored.
                if (itemAdTags.Safe().Any())
                {
                    foreach (var adtag in itemAdTags)
                    {

                        if (adtag.ad_type.ToLowerInvariant().Equals("headerscript"))
                        {
                            headerAdTag = adtag;
                            SetupHeaderAd(headerAdTag.adtagDFP, headerscript, headerAdTag.id, script_header_adtag, headerAdTag.ad_type);
                        }
                        if (adtag.ad_type.ToLowerInvariant().Equals("adpos_top"))
                        {

                            SetupAd(adtag, adpos_top, adtag.id);
                            adpos_top.AdId = adtag.id;
                        }
                        if (adtag.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                        {
                            // The bottom slot is filled only on "magazine" websites. The master
                            // page is cast to SiteMaster_Magazine, and adpos_bottom is looked up
                            // inside its FooterMagazineGlobal control.
                            if (website.website_type.ToLowerInvariant() == "magazine")
                            {
                                //I found the adpos_bottom control
                                var FooterMagazine = ((SiteMaster_Magazine)this.Page.Master).FindControl("FooterMagazineGlobal") as FooterMagazineGlobal;
                                AdControl adpos_bottom = (AdControl)FooterMagazine.FindControl("adpos_bottom");

                                if (adpos_bottom != null)
                                {
                                    SetupAd(adtag, adpos_bottom);
                                    adpos_bottom.AdId = adtag.id;
                                }
                            }
                        }
                    }
                }

               // When the magazine footer is present, this page turns on its other-magazines,
               // special-interest and issue-promo sections.
               var footerMagGlobal = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                if (footerMagGlobal != null)
                {
                    footerMagGlobal.ShowOtherMagazines = true;
                    footerMagGlobal.ShowSpecialInterestMagazines = true;
                    footerMagGlobal.ShowMagIssuePromo = true;
                }

                // The sticky and fixed footer literals are hidden one by one, and any that are not
                // found are skipped.
                var footer = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                if (footer != null)
                {
                    var litFooterNet = (Literal)Extensions.FindControlInControl("stickyfooternet", footer);
                    if (litFooterNet != null)
                        litFooterNet.Visible = false;

                    var litFooterMag = (Literal)Extensions.FindControlInControl("stickyfootermag", footer);
                    if (litFooterMag != null)
                        litFooterMag.Visible = false;

                    var litFooterMicro = (Literal)Extensions.FindControlInControl("stickyfootermicro", footer);
                    if (litFooterMicro != null)
                        litFooterMicro.Visible = false;

                    var litFooter = (Literal)Extensions.FindControlInControl("fixedadfooter", footer);

                    if (litFooter != null)
                        litFooter.Visible = false;
                
                }

            }
        }

        /// <summary>
        /// Copies the issue's friendly URL, id and link headline into an ArticleListing, so the
        /// editorial URL generator can build the link.
        /// </summary>
        public static string FormatEditorialLink(MagazineIssue a)
        {
            var objEdit = new ArticleListing();

            objEdit.friendly_url = a.friendly_url;
            objEdit.id = a.id;
            objEdit.link_headline = a.link_headline;


            var objHelper = new Elsavel.Helper();
            return objHelper.GenerateEditorialFriendlyURL(objEdit);
        }

        /// <summary>
        /// Returns byline HTML, or an empty string when there is neither a byline nor a posted date
        /// to show.
        /// </summary>
        public static string FormatByline(MagazineIssue a)
        {
            // The date fills both the content attribute and the visible text, because {0} appears
            // twice.
            var str = @"<div class='post-info by-line'>
                                        <span class='date' itemprop='datePublished' content='{0}'>{0}</span>
                                        <span  class='author ' itemprop='author'  itemscope itemtype='https://schema.org/Person'><span itemprop='name'>By {1}</span></span>
                                    </div>";

            var str2 = @"<div class='post-info by-line'>
                                            <span  class='author ' itemprop='author'  itemscope itemtype='https://schema.org/Person'><span itemprop='name'>By {0}</span></span>
                                        </div>";

            var str3 = @"<div class='post-info by-line'>
                                            <span class='date' itemprop='datePublished' content='{0}'>{0}</span>
                                        </div>";


            var html = "";
            var foundByline = false;
            if (a.byline != null && a.byline != "")
            {

                foundByline = true;

            }
            // With the flag at 1 and a posted date, a byline gives the date-and-author block and
            // no byline gives the date-only block.
            if (a.display_posted_date == 1)
            {
                if (a.posted_date_ != null)
                {
                    if (foundByline)
                    {
                        // The date uses a two-digit day here, unlike the single-digit day in
                        // issueDate.
                        html = str.Plug(a.posted_date_.ToString("MMMM dd, yyyy"), a.byline);
                    }
                    else
                    {
                        html = str3.Plug(a.posted_date_.ToString("MMMM dd, yyyy"));
                    }
                }
                else
                {
                    // With the flag at 1 but no posted date, the author-only block is used.
                    html = str2.Plug(a.byline);
                }
            }
            else
            {
                // With any other flag value, the date is never printed, and the author block
                // appears only when there is a byline.
                if (foundByline)
                {
                    html = str2.Plug(a.byline);
                }
            }

            return html;
        }
    }
}
