/*
 * Builds a forecast listing page on its first request; postbacks do nothing. It takes a listing id
 * from the route or the query string, loads that listing through a cache, and hands off to a 404
 * path when nothing comes back. The loaded listing then drives everything else: the forecast
 * control's articles, the genre id, ad slots, meta tags on the master page, the navigation menus
 * and the footer controls. The listing must be loaded before any of these steps run. Sub menu
 * children must be fetched before the tertiary menu works out which headline is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    /// <summary>
    /// Web Forms code-behind for the forecast listing. All of its work happens in OnLoad, which
    /// fills the controls and fields below for the markup to render.
    /// </summary>
    public class ForecastListing : BasePage
    {
        /// <summary>
        /// Holds the meta title once meta tags are built, for the markup to show.
        /// </summary>
        protected string PageTitle;

        protected static string strSavedSearch = "";
        protected static int intSavedPage = 0;

        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        protected string backgroundImage;

        /// <summary>
        /// The listing loaded in OnLoad from cacheKey, listing id, page and listingPageTake; every
        /// later step reads from it.
        /// </summary>
        public Elsavel.Data.ListingPage listingPage { get; set; }
        /// <summary>
        /// Set from the first genre in the list when a related genre is found, then replaced by the
        /// first forecast article's genre_id when articles exist.
        /// </summary>
        public int genreID { get; set; }
        /// <summary>
        /// page is fixed at 1 in OnLoad. take is set to 100, but the cache key and lookup use
        /// listingPageTake.
        /// </summary>
        protected int listingID = 0, page, take, start = 0;
        /// <summary>
        /// Ad tags for this listing, or the website's defaults when the listing has none.
        /// </summary>
        protected List<Elsavel.Data.AdTagsDisplay> adtaglist;
        protected Controls.AdControl headerscript;
        protected Controls.MainNavigation MainNavigationControl;
        protected Controls.AdControl adpos_top;
        protected System.Web.UI.HtmlControls.HtmlGenericControl magazine_listing_layout;
        protected Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected Controls.TertiaryMenuControl TertiaryMenuControl;
        protected Controls.ForecastListingControl ForecastListingControl;

        /// <summary>
        /// OnLoad event function
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // All setup is skipped on postback, so controls keep their state from the first
            // render.
            if (!IsPostBack)
            {
                base.OnLoad(e);

                ((dynamic)Master).webSite = website;

                // The response may be cached publicly for cacheSeconds. SetValidUntilExpires(true)
                // keeps the cached copy until it expires, even if the client sends cache-control
                // headers.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);


                take = 100;
                page = 1;


                // The route value "id" is tried first and the "listing-id" query string second. If
                // neither yields a non-zero id, the request is redirected to default.aspx.
                listingID = this.Page.RouteData.Values["id"].ToInt();
                if (listingID == 0)
                    listingID = Request.QueryString["listing-id"].ToInt();

                if (listingID == 0)
                    Response.Redirect("default.aspx");

                // For example, cacheKey "site", listing 42, page 1 and listingPageTake 20 give the
                // key "site/listing/42/1/20".
                string key = cacheKey + "/listing/" + listingID + "/" + page + "/" + listingPageTake;
                listingPage = GetListingPageFromCache(key, listingID, page, listingPageTake);

                // A null result or a cms_name of "FAILED" both count as not found. Server.Transfer
                // ends the current request, so the code below only runs when a listing was loaded.
                if (listingPage == null || listingPage.cms_name == "FAILED")
                {
                    var notFoundHelper = new Elsavel.Helper();
                    var url = notFoundHelper.GetRedirect404Path();
                    Server.Transfer(url);
                }

                

                if (listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                {

                    // Looks up the genre related in reverse to the listing's first content type
                    // and converts the result to a Genre.
                    Elsavel.Data.Genre _relatedgenre = db.GetReverseRelated(Elsavel.Data.Genre.Category, Elsavel.Data.ArticleContentType.Category, listingPage.contenttypes_list[0].id).ToGenre();

                    if (_relatedgenre != null)
                    {
                        // The related genre is appended to the list, and genreID takes the first
                        // genre's id, which may not be the one just added.
                        listingPage.genre_list.Add(_relatedgenre);
                        this.genreID = listingPage.genre_list[0].id;
                    }
                }

                

                //forecast schedule
                var articleslist = listingPage.listing_set.article_listing.Distinct(x => x.article_sub_content_type).ToList();
                // The articles are deduplicated by article_sub_content_type before they go to the
                // forecast control.
                ForecastListingControl.ArticleListingData = articleslist;
                ForecastListingControl.Visible = true;
                
                if (articleslist != null && articleslist.Count > 0)
                {
                    // genreID follows the first forecast article only when the listing already has
                    // genres.
                    if (listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                        this.genreID = articleslist[0].genre_id;

                }



                // Listing-specific ad tags take priority; the website defaults are the fallback.
                if (listingPage.ad_tag_list.Safe().Any()) adtaglist = listingPage.ad_tag_list;
                if (adtaglist == null || adtaglist.Count==0) adtaglist = website.ad_tag_display_defaults;

                if (adtaglist.Safe().Any())
                {
                    // Every headerscript tag is set up and overwrites AdId, so the last one in the
                    // list wins.
                    foreach (var adtag in adtaglist)
                    {
                        if (adtag.ad_type.ToLowerInvariant().Equals("headerscript"))
                        {
                            //Get Ad from database. We need this to override the default ones
                            SetupAd(adtag, headerscript, adtag.id);
                            headerscript.AdId = adtag.id;
                        }
                    }
                }
                // Set up meta tags
                metaTags.Template = "/forecastlisting.aspx?listing-id=" + listingID;
                // The friendly URL is generated only for a positive id, which is guaranteed by
                // this point after the redirect above.
                var helper = new Elsavel.Helper();
                var strLink = "";
                if (listingID > 0)
                {
                    strLink = helper.GenerateListingFriendlyURL(listingPage);
                }
                // page is 1 here, so no page query is appended.
                if (page > 1)
                {
                    strLink += "?page=" + page.ToString();
                }

                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, strLink);
                metaTags.URL = metaTags.CanonicalURL;

                if (listingPage.keywords.IsSet())
                    metaTags.Keywords = listingPage.keywords;


                metaTags.Description = listingPage.meta_description;
                // The teaser is blanked when it matches the title apart from case. For example,
                // "Weather" against "WEATHER" gives "".
                metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                metaTags.Title = listingPage.meta_title;
                this.PageTitle = metaTags.Title;


                // Category and subcategory come from the first entry of each list. They are only
                // assigned when non-empty, so metaTags keeps its existing value otherwise.
                var category = listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count > 0 ? listingPage.contenttypes_list[0].display_name_headline : "";
                if (category.IsSet()) metaTags.Category = category;

                var subCategory = listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0 ? listingPage.subcontenttypes_list[0].display_name_headline : "";
                if (subCategory.IsSet()) metaTags.SubCategory = subCategory;

                // Without a promo, the site's og.png icon under img_filepath is used as the share
                // image.
                if (listingPage.promo != null)
                {
                    metaTags.PhotoURL = listingPage.promo.logo_image_url;
                }
                else
                    metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                

                metaTags.StartPublishDate = listingPage.startpublishdate.ToString(); ;
                
                ((dynamic)Master).SiteMetaTags = metaTags;

                ((dynamic)Master).MainNavMenu = website.main_menu;
                ((dynamic)Master).FooterNavMenu = website.footer_menu;

                var SocialMenu = website.social_menu;
                this.MainNavigationControl.SocialMenu = SocialMenu;
                // The navigation control is given the listing id as its story id.
                this.MainNavigationControl.StoryID_To_Use = this.listingID;
                SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);



                if (listingPage.sub_menu != null)
                {
                    // Child items are loaded from the database onto the listing's sub menu object
                    // itself. The tertiary branch below reads their Count, so this step must come
                    // first.
                    listingPage.sub_menu.child_menu_items = db.GetRelated(Elsavel.Data.MenuItems.Category, listingPage.sub_menu.id).ToMenuItemss();
                    SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                }


                if (listingPage.tertiary_menu != null)
                {
                    // This first assignment of the tertiary items is replaced further down by the
                    // menu service result.
                    listingPage.tertiary_menu.child_menu_items = db.GetRelated(Elsavel.Data.MenuItems.Category, listingPage.tertiary_menu.id).ToMenuItemss();
                    TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;

                }


                SyroVia.Web.MenuService _menu = new SyroVia.Web.MenuService();

                if (listingPage.sub_menu != null)
                {
                    var sub = _menu.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id);
                    SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                }
                if (listingPage.tertiary_menu != null)
                {
                    var ter = _menu.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id);
                    TertiaryMenuControl.SubActive = listingPage.sub_menu?.display_name_headline;
                    // The tertiary headline is marked active when there is no sub menu or the sub
                    // menu has more than two children. Otherwise the sub menu headline is used.
                    TertiaryMenuControl.TertActive = listingPage.sub_menu == null || listingPage.sub_menu.child_menu_items.Count > 2 ? listingPage.tertiary_menu.display_name_headline : listingPage.sub_menu.display_name_headline;
                    // The chained assignment stores the service's items both on the listing's
                    // tertiary menu and on the control.
                    TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items = ter;
                    TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                }

                if (listingPage.forth_menu != null)
                {
                    var fourth = _menu.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id);
                    // The fourth level is marked by the listing's own headline, not the fourth
                    // menu's.
                    TertiaryMenuControl.FourthActive = listingPage.display_name_headline;
                }

                string javascript = "";

                // An empty listing javascript leaves this as "".
                if (listingPage.javascript != "")
                {
                    javascript = listingPage.javascript;
                }
                else
                {
                    javascript = "";
                }

                // Starts as an empty tag and is replaced by each headerscript tag found in the
                // loop.
                var headerAdTag = new Elsavel.Data.AdTagsDisplay();

                // Applies the same listing-or-default choice as adtaglist above.
                var _adtaglist = listingPage.ad_tag_list.Safe().Any() ? listingPage.ad_tag_list : website.ad_tag_display_defaults;

                if (_adtaglist.Safe().Any())
                {
                    foreach (var adtag in _adtaglist)
                    {
                        if (adtag.ad_type.ToLowerInvariant().Equals("headerscript"))
                        {


                            headerAdTag = adtag;
                            // Header tags are set up a second time here, this time with the
                            // listing javascript and the DFP tag.
                            SetupHeaderAd(headerAdTag.adtagDFP, headerscript, headerAdTag.id, javascript, headerAdTag.ad_type);
                        }
                        if (adtag.ad_type.ToLowerInvariant().Equals("adpos_top"))
                        {
                            //Get Ad from database. We need this to override the default ones
                            SetupAd(adtag, adpos_top, adtag.id);
                            adpos_top.AdId = adtag.id;
                        }
                        if (adtag.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                        {
                            // The bottom ad lives inside the master page's FooterMagazineGlobal
                            // control. It is set up only when both that control and the slot are
                            // found.
                            var c = ((SiteMaster_Magazine)this.Page.Master).FindControl("FooterMagazineGlobal") as Controls.FooterMagazineGlobal;
                            var adpos_bottom = c != null ? (Controls.AdControl)c.FindControl("adpos_bottom") : null;
                            if (adpos_bottom != null)
                            {
                                SetupAd(adtag, adpos_bottom);
                                adpos_bottom.AdId = adtag.id;
                            }
                        }
                    }

                }

                // Only magazine-type websites switch on these footer sections.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    var footer = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);

                    if (footer != null)
                    {
                        footer.ShowOtherMagazines = true;
                        footer.ShowSpecialInterestMagazines = true;
                        footer.ShowMagIssuePromo = true;
                    }
                }

                // All four sticky or fixed footer literals are hidden when present; each lookup is
                // null-checked on its own.
                var foot = (Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                if (foot != null)
                {
                    var lit = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfooternet", foot);
                    if (lit != null) lit.Visible = false;
                    lit = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfootermag", foot);
                    if (lit != null) lit.Visible = false;
                    lit = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfootermicro", foot);
                    if (lit != null) lit.Visible = false;
                    lit = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("fixedadfooter", foot);
                    if (lit != null) lit.Visible = false;
                }

            }
        }
    }
}
