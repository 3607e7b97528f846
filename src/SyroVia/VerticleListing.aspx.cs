/*
 * Renders a vertical listing page on the first request only. The listing id comes from the route
 * or query string, the listing loads through a cached lookup, and its articles bind to a repeater
 * whose item handler picks each link and target. The method then builds the canonical URL and meta
 * tags and hands them, with the site menus, to the master. It sets main, sub, tertiary and fourth
 * menu state. Finally it places header and position ads and adjusts footer sections; postbacks
 * skip all of it, including base.OnLoad.
 */
using SyroVia.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using System.Web.UI;


namespace SyroVia
{
    public class VerticleListing : BasePage
    {
        public ListingPage listingPage { get; set; }
        public ArticleContentType act { get; set; }
        public List<ArticleListing> articleListing = new List<ArticleListing>();
        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        protected string backgroundImage;
        protected int listingID;
        protected int page;
        protected int take;
        protected int start;
        protected List<AdTagsDisplay> adtaglist;
        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected HtmlGenericControl magazine_listing_layout;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected Repeater articleRepeater;
        protected static string strSavedSearch = "";
        protected static int intSavedPage = 0;

        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                base.OnLoad(e);

                // Master is reached through dynamic, so the webSite member name is resolved at run
                // time.
                dynamic theMaster = Master;
                theMaster.webSite = website;

                // Responses are publicly cacheable for cacheSeconds, and
                // SetValidUntilExpires(true) keeps the output cache from honouring client
                // cache-invalidation headers until expiry.
                Response.Cache.SetExpires(System.DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // page stays 1 for the whole method, so the cache key and canonical URL always
                // describe the first page.
                take = 100;
                page = 1;

                //get it from the request
                listingID = RouteData.Values["id"].ToInt();
                // Falls back to the listing-id query string when the route gives no usable id.
                if (listingID == 0)
                    listingID = Request.QueryString["listing-id"].ToInt();

                // Response.Redirect ends the response here, so no later code runs with an id of
                // zero.
                if (listingID == 0)
                    Response.Redirect("default.aspx");

                // With cacheKey k, listing 12, page 1 and listingPageTake 20, the key is
                // k/listing/12/1/20.
                var cacheKeyListing = cacheKey + "/listing/" + listingID.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();

                listingPage = GetListingPageFromCache(cacheKeyListing, listingID, page, listingPageTake, "", 0);

                // A null result or a cms_name of FAILED goes to the 404 path; Server.Transfer ends
                // the request, so the code below never sees a missing listing.
                if (listingPage == null || listingPage.cms_name == "FAILED")
                {
                    Helper helper = new Helper();
                    var error404Path = helper.GetRedirect404Path();
                    Server.Transfer(error404Path);
                }

                //pass the category/listing so we know we just want the articles and not the actual articles assigned
                if (listingPage.listing_set.article_listing != null && listingPage.listing_set.article_listing.Count > 0)
                {
                    // Binding only happens when articles exist, and it raises ItemDataBound once
                    // per article; an empty list leaves the repeater without items.
                    articleRepeater.DataSource = listingPage.listing_set.article_listing;
                    articleRepeater.DataBind();
                }

                //ADS
                if (website.ad_tag_display_defaults.Safe().Any()) adtaglist = website.ad_tag_display_defaults;
                if (adtaglist.Safe().Any())
                {
                    foreach (AdTagsDisplay addDefault in adtaglist)
                    {
                        if (addDefault.ad_type.ToLowerInvariant().Equals("headerscript"))
                        {
                            // The header script ad is first set up from the site defaults; the
                            // listing's own tags below may set it up again through SetupHeaderAd.
                            this.SetupAd(addDefault, headerscript, addDefault.id);
                            headerscript.AdId = addDefault.id;
                        }
                    }
                }

                metaTags.Template = "/verticleListing.aspx?listing-id=" + listingID;

                Helper help = new Helper();
                var url = "";
                // listingID is always positive here, since zero redirected earlier, so the
                // friendly URL is always generated.
                if (listingID > 0)
                {
                    url = help.GenerateListingFriendlyURL(listingPage);
                }


                //page parmaterised?? Add to
                bool pageParmsAttached = false;
                // Adds a page query string only beyond page one, for example ?page=3; with page
                // fixed at 1 this adds nothing.
                if (page > 1)
                {
                    url += "?page=" + page.ToString();
                    pageParmsAttached = true;
                }


                // Method calls bind tighter than +, so Plug runs on the literal alone and the
                // scheme is prepended to its result.
                metaTags.CanonicalURL = this.http_or_https + "://{0}{1}".Plug(website.url, url);
                metaTags.URL = metaTags.CanonicalURL;
                if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                metaTags.Description = listingPage.meta_description;
                // The teaser is blanked when it matches meta_title ignoring case, so a teaser
                // Recipes with a title RECIPES yields an empty teaser.
                metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                metaTags.Title = listingPage.meta_title;

                PageTitle = metaTags.Title;

                // Only the first content type's headline becomes the category; a null or empty
                // list leaves Category unchanged.
                var firstCategoryName = (listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count > 0) ? listingPage.contenttypes_list[0].display_name_headline : "";
                if (firstCategoryName.IsSet()) metaTags.Category = firstCategoryName;

                var firstSubCategoryName = (listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0) ? listingPage.subcontenttypes_list[0].display_name_headline : "";
                if (firstSubCategoryName.IsSet()) metaTags.SubCategory = firstSubCategoryName;

                // Without a promo, the share image falls back to icons/og.png under the site's
                // image path on the site host.
                if (listingPage.promo != null)
                {
                    metaTags.PhotoURL = listingPage.promo.logo_image_url;
                }
                else
                    metaTags.PhotoURL = this.http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");

                metaTags.StartPublishDate = listingPage.startpublishdate.ToString();

                ((dynamic)Master).SiteMetaTags = metaTags;

                //main menu & Footer Menu
                ((dynamic)Master).MainNavMenu = website.main_menu;
                ((dynamic)Master).FooterNavMenu = website.footer_menu;

                //Main Navigation (Control)
                MainNavigationControl.SocialMenu = website.social_menu;
                // The listing id is passed as the story id for the main navigation.
                MainNavigationControl.StoryID_To_Use = listingID;

                //pass the main menu item object to the main nav to set up the arrows etc.
                this.SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);


                SyroVia.Web.MenuService mservice = new SyroVia.Web.MenuService();


                //sub menu & Breadcrumb(Control)
                if (listingPage.sub_menu != null)
                {
                    //setup the menu items for below
                    listingPage.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, listingPage.sub_menu.id).ToMenuItemss();

                    //Save this for later if necessary----
                    List<MenuItems> sub_menus = mservice.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id);

                    // The sub menu's child items are loaded by category relation before being
                    // handed to the breadcrumb control.
                    SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                    SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                }


                //tertiary menu (Control)
                if (listingPage.tertiary_menu != null && listingPage.sub_menu != null)
                {
                    //setup the menu items for below
                    listingPage.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, listingPage.tertiary_menu.id).ToMenuItemss();

                    //Save this for later if necessary----
                    List<MenuItems> tert_menus = mservice.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id);

                    // The tertiary block reads sub_menu, so it runs only when the listing has a
                    // sub menu as well.
                    TertiaryMenuControl.SubActive = listingPage.sub_menu.display_name_headline;
                    // With more than two sub menu items the tertiary headline is marked active,
                    // otherwise the sub menu headline; for example, three items picks the tertiary
                    // name.
                    TertiaryMenuControl.TertActive = listingPage.sub_menu.child_menu_items.Count > 2 ? listingPage.tertiary_menu.display_name_headline : listingPage.sub_menu.display_name_headline;
                    // The chained assignment replaces the child items just loaded by category with
                    // the related-content list, and the control and the listing share that same
                    // list.
                    TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items = tert_menus;
                    TertiaryMenuControl.SubMenu = listingPage.sub_menu;

                }

                if (listingPage.forth_menu != null)
                {
                    //Save this for later if necessary----
                    List<MenuItems> fourth_menus = mservice.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id);

                    // FourthActive takes the listing's own headline and is set whenever a fourth
                    // menu exists, even if the tertiary block was skipped.
                    TertiaryMenuControl.FourthActive = listingPage.display_name_headline;

                }

                //**** Footer -- Control ****
                string pageCMS = "";

                //JAVASCRIPT
                if (listingPage.javascript != "")
                {
                    // A null javascript value also takes this branch, so pageCMS may be null
                    // rather than empty.
                    pageCMS = listingPage.javascript;
                }
                else
                {
                    //testing just passing an empty string so as not to confuse the front end
                    pageCMS = "";
                }

                AdTagsDisplay addDefault_li = new AdTagsDisplay();
                // The listing's own ad tags win when it has any; otherwise the site defaults apply
                // again.
                var listingAdTags = (listingPage.ad_tag_list.Count > 0) ? listingPage.ad_tag_list : website.ad_tag_display_defaults;
                if (listingAdTags.Safe().Any())
                {
                    foreach (AdTagsDisplay addDefault in listingAdTags)
                    {
                        if (addDefault.ad_type.ToLowerInvariant().Equals("headerscript"))
                        {
                            addDefault_li = addDefault;
                            // Header script ads get the listing's script text through pageCMS
                            // along with the adtagDFP value, id and type.
                            this.SetupHeaderAd(addDefault_li.adtagDFP, headerscript, addDefault_li.id, pageCMS, addDefault_li.ad_type);
                        }
                        if (addDefault.ad_type.ToLowerInvariant().Equals("adpos_top"))
                        {
                            this.SetupAd(addDefault, adpos_top, addDefault.id);
                            adpos_top.AdId = addDefault.id;
                        }
                        if (addDefault.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                        {
                            // The bottom ad lives inside the footer control on the master, so it
                            // is looked up there and set up only when found.
                            FooterMagazineGlobal footerMagazineGlobal = ((SiteMaster_Magazine)this.Page.Master).FindControl("FooterMagazineGlobal") as FooterMagazineGlobal;
                            var adpos_bottom = (AdControl)footerMagazineGlobal.FindControl("adpos_bottom");
                            if (adpos_bottom != null)
                            {
                                this.SetupAd(addDefault, adpos_bottom);
                                adpos_bottom.AdId = addDefault.id;
                            }
                        }
                    }
                }

                //other magazines
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    // Magazine sites switch on three extra footer sections when the footer control
                    // is found anywhere in the page.
                    FooterMagazineGlobal footerMagazineGlobal = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                    if (footerMagazineGlobal != null)
                    {
                        footerMagazineGlobal.ShowOtherMagazines = true;
                        footerMagazineGlobal.ShowSpecialInterestMagazines = true;
                        footerMagazineGlobal.ShowMagIssuePromo = true;
                    }
                }

                //hide ads (not for this site)
                Footer footer = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                // Four sticky or fixed footer ad literals are hidden whenever they exist in the
                // footer.
                if (footer != null)
                {
                    var stickyAdFooter = (Literal)Extensions.FindControlInControl("stickyfooternet", footer);
                    if (stickyAdFooter != null) stickyAdFooter.Visible = false;

                    stickyAdFooter = (Literal)Extensions.FindControlInControl("stickyfootermag", footer);
                    if (stickyAdFooter != null) stickyAdFooter.Visible = false;

                    stickyAdFooter = (Literal)Extensions.FindControlInControl("stickyfootermicro", footer);
                    if (stickyAdFooter != null) stickyAdFooter.Visible = false;

                    stickyAdFooter = (Literal)Extensions.FindControlInControl("fixedadfooter", footer);
                    if (stickyAdFooter != null) stickyAdFooter.Visible = false;
                }

            }
        }

        /// <summary>
        /// Marks video articles and fills the three link literals and the target for each repeater
        /// row.
        /// </summary>
        protected void articlerepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            ArticleListing article = (ArticleListing)e.Item.DataItem;

            if (article.video_id > 0)
            {
                Literal isVideo = (Literal)e.Item.FindControl("isVideo");
                isVideo.Text = " video";
            }

            Literal forecastURL = (Literal)e.Item.FindControl("forecastURL");
            Literal forecastURL1 = (Literal)e.Item.FindControl("forecastURL1");
            Literal forecastURL2 = (Literal)e.Item.FindControl("forecastURL2");
            Literal targetHref = (Literal)e.Item.FindControl("target");

            // A friendly_url containing http counts as external: it is used as is in all three
            // links and opens in a new window via _blank, while other articles get the editorial
            // friendly URL from Helper.
            if (article.friendly_url.Contains("http") && forecastURL != null && forecastURL1 != null && forecastURL2 != null)
            {
                forecastURL.Text = article.friendly_url;
                forecastURL1.Text = article.friendly_url;
                forecastURL2.Text = article.friendly_url;
                targetHref.Text = "_blank";
            }
            else
            {
                forecastURL.Text = FormatEditorialLink(article);
                forecastURL1.Text = FormatEditorialLink(article);
                forecastURL2.Text = FormatEditorialLink(article);
                targetHref.Text = "";
            }
        }
        /// <summary>
        /// Builds the editorial friendly URL for an article through Helper.
        /// </summary>
        protected static string FormatEditorialLink(ArticleListing article)
        {
            Helper helper = new Helper();
            string url = helper.GenerateEditorialFriendlyURL(article);
            return url;
        }
        /// <summary>
        /// Returns the byline and posted-date text Helper builds for an article.
        /// </summary>
        protected static string FormatByline(ArticleListing article)
        {
            Helper helper = new Helper();
            string url = helper.SetUpBylineAndPostedDate(article);
            return url;
        }
    }
}
