using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Elsavel;
using Elsavel.Data;

namespace SyroVia {
	public partial class Video_Search_Results : BasePage {
		protected string PageTitle;
		protected string subnavStr;
		protected string tertnavStr;
		protected string subnavLink;
		protected string ternavLink;
		protected string subnavText;
		protected string tertnav;
		protected string tertnav_mobile;
		protected string strSearchText;
		/// <summary>
		/// Static fields are shared by every request in the app domain, not held per user.
		/// </summary>
		protected static string strSavedSearch = "";
		protected static int intSavedPage = 0;
		protected int listingID;
		protected List<AdTagsDisplay> adtaglist;
		protected int start;
		protected int take;
		protected int page;

		public List<string> cludoSearchOptions { get; set; }

		public int pagerPageCount { get; set; }
		public int pagerCurrentPage { get; set; }
		public ListingPage listingPage = new ListingPage();

		protected override void OnLoad(EventArgs e) {
			if (!IsPostBack) {
				// Base load runs only on first request; a postback skips all setup below,
				// including caching and ads.
				base.OnLoad(e);

				((dynamic)Master).webSite = website;
				// Public caching lets proxies serve this page to any visitor, so nothing
				// user-specific may be rendered into it.
				Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
				Response.Cache.SetCacheability(HttpCacheability.Public);
				Response.Cache.SetValidUntilExpires(true);

				// Get route data for listing story id
				listingID = Page.RouteData.Values["id"].ToInt(0);
				// try querystring if not in route data
				if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt(0);

				// on magazine sites show 18 per page
				take = listingPageTake;
				if (website.website_type.ToLowerInvariant() == "magazine") {
					take = 18;
					// Only the page-size field is lowered here; this page's own take stays 18.
					listingPageTake = 6;
				}
				// get the incoming page number or default to page #1
				page = Request.QueryString["page"].ToInt(1);
				// get current magazine home page
				var magazineHomePageID = website.magazine_homepage.id;
				var magazineHomePage = GetMagazineHomePageFromCache(cacheKeyHomePage, magazineHomePageID, website.id);

				// adtag list from the magazine home page
				if (magazineHomePage.ad_tag_list.Safe().Any()) {
					adtaglist = magazineHomePage.ad_tag_list;
				}

				// process all of the ad tags and place ads on the page
				if (adtaglist.Safe().Any()) {
					// Each tag is matched case-insensitively against every slot name, so a tag
					// whose type fits none is ignored and two tags of one type both reach the same
					// slot.
					foreach (AdTagsDisplay tag in adtaglist) {
						if (tag.ad_type.ToLowerInvariant().Equals("headerscript")) SetupAd(tag, headerscript);
						if (tag.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(tag, adpos_top, tag.id);
						if (tag.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(tag, rectangle1, tag.id);
						if (tag.ad_type.ToLowerInvariant().Equals("adpos_rightb")) SetupAd(tag, rectangle2, tag.id);
						if (tag.ad_type.ToLowerInvariant().Equals("adpos_rightc")) SetupAd(tag, rectangle3, tag.id);
						if (tag.ad_type.ToLowerInvariant().Equals("adpos_rightd")) SetupAd(tag, rectangle4, tag.id);
					}
				}

				if (magazineHomePage.keywords.IsSet()) metaTags.Keywords = magazineHomePage.keywords;
				// use the canonical non 404 url
				metaTags.Template = $"/video_search_results.aspx?listing-id={listingID}";
				// The canonical URL keeps the requested path and query, so the page number stays
				// in it.
				metaTags.CanonicalURL = $"{http_or_https}{"://{0}{1}".Plug(website.url, Request.Url.PathAndQuery)}";
				metaTags.URL = metaTags.CanonicalURL;
				// seo description
				metaTags.Description = magazineHomePage.meta_description;
				// A teaser equal to the meta title, ignoring case, is blanked so the same text
				// isn't shown twice.
				metaTags.Teaser = magazineHomePage.teaser.ToLowerInvariant() == magazineHomePage.meta_title.ToLowerInvariant() ? "" : magazineHomePage.teaser;
				metaTags.Title = magazineHomePage.meta_title; // will get combined with website short title for the page title
				metaTags.PhotoURL = $"{http_or_https}{"://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png")}";
				metaTags.StartPublishDate = magazineHomePage.startpublishdate.ToString();

				((dynamic)Master).SiteMetaTags = metaTags;

				if (listingID > 0) {
					// The key includes listing id, page and take, so each page size and page
					// number is cached separately; 18 per page on magazine sites never shares an
					// entry with the default size.
					var listingCacheKey = cacheKey + "/magvideolisting/" + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString();
					listingPage = GetListingPageFromCache(listingCacheKey, listingID, page, take, "", 0);
				}

				// A listing whose cms name is "FAILED" leaves the navigation unset, as does an id
				// of zero, which never loads a listing.
				if ((listingPage != null) && (listingPage.cms_name != "FAILED")) {
					// use this story id for the special section
					MainNavigationControl.StoryID_To_Use = listingID;

					SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

					if (listingPage.sub_menu != null) {
						SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
						SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
					}

					// The tertiary menu needs its parent sub menu, so it is only set up when both
					// exist.
					if ((listingPage.tertiary_menu != null) && (listingPage.sub_menu != null)) {
						TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;
						TertiaryMenuControl.SubActive = listingPage.sub_menu.display_name_headline;
						TertiaryMenuControl.TertActive = listingPage.tertiary_menu.display_name_headline;
						TertiaryMenuControl.SubMenu = listingPage.sub_menu; // the parent of the tertiary menu
					}
					if (listingPage.forth_menu != null) {
						TertiaryMenuControl.FourthActive = listingPage.display_name_headline; // listingPage for this page is really the 4th level menu item NOT THe listing
					}
				}

				if (website.website_type.ToLowerInvariant() == "magazine") {
					// show sister magazine promos and mag issue promo on the footer
					var footer = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
					// The footer lookup can find nothing; promos are then skipped.
					if (footer != null) {
						footer.ShowOtherMagazines = true;
						footer.ShowSpecialInterestMagazines = true;
						footer.ShowMagIssuePromo = true;
					}
				}
			}
		}
	}
}
