/*
 * Renders a personalities page for one listing. The id comes from route value "id" or query
 * "listing-id", and a request without one goes to the home page. The response is marked publicly
 * cacheable for cacheSeconds. After meta tags, navigation and four ad slots are set, the first
 * child listing titled exactly "Network Pros" and the first other child are each loaded in full.
 * Their personalities are bound to two repeaters, whose ItemCreated handlers rewrite each person's
 * friendly_url before the items render. Any exception is logged and the request is redirected to
 * /default.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Menu = Elsavel.Data.Menu;
using System.Web.UI.WebControls.WebParts;
using SyroVia.Controls;
using SyroVia.Web;
using Elsavel;
using Elsavel.Data;
using System.Collections.Generic;

namespace SyroVia
{
    public partial class Personalities : BasePage
    {
        public Helper helper = new Helper();

        protected int listingId
        {
            set;
            get;
        }

        public ListingPage listingPage { get; set; }

        public string ListingTitle { get; set; }

        public Personality_Host personalityItem { get; set; }

        public List<Personality_Host> personalities_list { get; set; }

        public Menu tertiary_menu { get; set; }

        public string extra_content_css { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            listingId = Page.RouteData.Values["id"].ToInt();
            if (listingId == 0)
            {
                listingId = Convert.ToInt32(Request.QueryString["listing-id"]);
            }

            if (listingId == 0)
            {
                Response.Redirect("/default.aspx");
            }

            // Public caching that expires cacheSeconds from now; SetValidUntilExpires(true) keeps
            // the cached copy in use until then, even when a client sends cache-invalidating
            // headers.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);
            try
            {
                var ListingPageController = new ListingPageController();
                // Uses the page and listingPageTake members, which this class does not declare,
                // for paging.
                listingPage = ListingPageController.GetFull(listingId, page, listingPageTake, "", 0);

                if(listingPage == null)
                {
                    Response.Redirect("default.aspx");
                }

                if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                metaTags.Template = "/personalities.aspx?listing-id={0}".Plug(listingId);
                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                metaTags.URL = metaTags.CanonicalURL;
                metaTags.Description = listingPage.meta_description;
                metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                metaTags.Title = listingPage.meta_title;
                metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                metaTags.ContentType = "Personality";
                var Category = listingPage.genre_list != null && listingPage.genre_list.Count > 0 ? listingPage.genre_list[0].display_name_headline : "";
                if (Category.IsSet()) metaTags.Category = Category;

                var SubCategory = listingPage.subgenre_list != null && listingPage.subgenre_list.Count > 0 ? listingPage.subgenre_list[0].display_name_headline : "";
                if (SubCategory.IsSet()) metaTags.SubCategory = SubCategory;

                // The share image is always the site's og.png icon rather than a listing photo.
                metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");

                ((dynamic)Master).SiteMetaTags = metaTags;

                var menu_item = listingPage.main_menu_item;
                SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

                // "Shows" is marked active regardless of the listing's own menu item.
                MainNavigationControl.MainActive = "Shows";

                // The listing's ad tags win; site defaults apply only when the listing has none.
                var ad_tag_list = listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;

                foreach (var atag in ad_tag_list)
                {
                    if (atag.ad_type.ToLowerInvariant().Equals("headerscript")) SetupAd(atag, headerscript);
                    if (atag.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(atag, adpos_top);
                    if (atag.ad_type.ToLowerInvariant().Equals("adpos_rightb")) SetupAd(atag, adpos_rightb);
                    if (atag.ad_type.ToLowerInvariant().Equals("adpos_bottom")) SetupAd(atag, adpos_bottom);
                }

                var LP_List = listingPage.listing_page_list;

                // The exact, case-sensitive title splits the children; only the first of each
                // group is used. For example, children [Hosts, Network Pros, Guests] give pros
                // from "Network Pros" and others from "Hosts".
                var NPs = LP_List.Where(p => p.link_headline == "Network Pros").ToList();
                var np = NPs.FirstOrDefault();

                if (np != null)
                {
                    // Loads page 1 with take 999 so the child's personalities come back in one
                    // request.
                    var ListingPage = ListingPageController.GetFull(np.id, 1, 999, "", 0);
                    var prolist = ListingPage.personalities_list;
                    if (prolist.Count > 0)
                    {
                        ProsRepeater.DataSource = prolist;
                        ProsRepeater.DataBind();
                        // Panel visibility is set only when a matching child exists; without one,
                        // the panel keeps its markup default.
                        ProsPanel.Visible = true;
                    }
                    else
                    {
                        ProsPanel.Visible = false;
                    }

                }

                var others = LP_List.Where(p => p.link_headline != "Network Pros").ToList();
                var other = others.FirstOrDefault();

                if (other != null)
                {
                    var ListingPage = ListingPageController.GetFull(other.id, 1, 999, "", 0);
                    var otherlist = ListingPage.personalities_list;
                    if (otherlist.Count > 0)
                    {
                        OtherRepeater.DataSource = otherlist;
                        OtherRepeater.DataBind();
                        PersonalitiesPanel.Visible = true;
                    }
                    else
                    {
                        PersonalitiesPanel.Visible = false;
                    }
                }



            }
            catch (Exception ex)
            {
                // The error is logged before the redirect sends the visitor to /default.
                log.Exception(ex, ex.Message);
                Response.Redirect("/default");
            }


        }

        /// <summary>
        /// DataItem is null for items created without fresh data binding, such as header and footer
        /// items, so those are skipped. For data items, the cleaned URL is written back onto the
        /// bound object itself, and the item's template bindings later read that value.
        /// </summary>
        protected void ProsRepeater_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
            var mi = (Personality_Host)e.Item.DataItem;
            if (mi == null)
                return;
            var ffu = helper.CleanUpFriendlyURL(mi.friendly_url, mi.display_name_headline);
            mi.friendly_url = ffu;
        }
        /// <summary>
        /// Same rewrite as ProsRepeater_ItemCreated, applied to the second repeater's items.
        /// </summary>
        protected void OtherRepeater_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
            var mi = (Personality_Host)e.Item.DataItem;
            if (mi == null)
                return;
            var ffu = helper.CleanUpFriendlyURL(mi.friendly_url, mi.display_name_headline);
            mi.friendly_url = ffu;
        }

    }
}
