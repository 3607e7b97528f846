/*
 * Builds the show listing page: it reads a listing ID, paging and filter values from the route and
 * query string, loads the listing page record, and fills meta tags, navigation, ad slots, the
 * promo carousel and the show list control from it. Control flows once through OnLoad, where the
 * listing record has to load first because the menus, ads and list all read from it. Show lists
 * and their totals are cached under keys built from the site, listing, page, page size and
 * filters, so each filtered or paged view is cached on its own.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using SyroVia.Controls;

namespace SyroVia
{
	/// <summary>
	/// Page code-behind for a single listing; all of its work happens in OnLoad.
	/// </summary>
	public class ShowListing : BasePage
	{

		/// <summary>
		/// Taken from the route's "id" value first, then from the "listing-id" query value.
		/// </summary>
		protected int listingID { get; set; }
		public ListingPage listingPage { get; set; }
		public string ListingTitle { get; set; }


		public string extra_content_css { get; set; }

        /// <summary>
        /// Page size for the show list: 11 normally, or 999 when a subgenre or letter filter is
        /// active.
        /// </summary>
        protected int take;
        protected int page;
		protected AdControl headerscript;
		protected AdControl adpos_righta;
		protected MainNavigation MainNavigationControl;
		protected AdControl adpos_top;
		protected Panel WatchBySubmenuPanel;
		protected SubMenuControl SubMenuControl;
		protected Panel carouselPromoPanel;
		protected Repeater PromoListingRepeater;
		protected ShowListingControl ShowListingControl;
		protected AdControl adpos_bottom;
		/// <summary>
		/// Zero means no subgenre filter.
		/// </summary>
		protected int filterSubGenre { get; set; }
		/// <summary>
		/// An empty string means no letter filter.
		/// </summary>
		protected string filterLetter { get; set; }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			Type type = this.Master.GetType();

			((dynamic)Master).webSite = website;


			// A route value that converts to 0 falls back to the query string, and if that is also
			// 0 the visitor is sent to the home page.
			this.listingID = Page.RouteData.Values["id"].ToInt();
			if (this.listingID == 0) listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
			if (this.listingID == 0) Response.Redirect("/default.aspx");

			// A missing or zero "filterSubGenre" value ends up as 0, so "?filterSubGenre=5" gives
			// 5 and no parameter gives 0.
			filterSubGenre = Request.QueryString["filterSubGenre"].ToInt() == 0 ? 0 : Request.QueryString["filterSubGenre"].ToInt();
			// When "filterletter" is absent, the filter becomes "" rather than null, which the
			// later checks against "" depend on.
			filterLetter = Request.QueryString["filterletter"].ToStringOrNull() == null ? "" : Request.QueryString["filterletter"].ToString();


			this.take = 11;
			// The page number comes from the query string, with 1 passed to ToInt as the fallback.
			this.page = Request.QueryString["page"].ToInt(1);

			// The response may be cached publicly until cacheSeconds from now.
			Response.Cache.SetExpires(DateTime.Now.AddSeconds(Convert.ToDouble(cacheSeconds)));
			Response.Cache.SetCacheability(HttpCacheability.Public);
			Response.Cache.SetValidUntilExpires(true);


			try
			{
				ListingPageController listingPageController = new SyroVia.Web.ListingPageController();
				this.listingPage = listingPageController.GetFull(this.listingID, this.page, listingPageTake);
				// A null listingPage or a "FAILED" cms_name sends the visitor home.
				if(this.listingPage == null || this.listingPage.cms_name == "FAILED") Response.Redirect("/default.aspx");

				if (this.listingPage.keywords.IsSet()) this.metaTags.Keywords = this.listingPage.keywords;

				this.metaTags.Template = "/showlisting.aspx?id={0}".Plug(this.listingID);
				// The canonical URL keeps the current path and query, so paged and filtered views
				// each get their own canonical address.
				this.metaTags.CanonicalURL = this.http_or_https + "://{0}{1}".Plug(this.website.url, Request.Url.PathAndQuery);
				this.metaTags.URL = this.metaTags.CanonicalURL;
				this.metaTags.Description = this.listingPage.meta_description;
				// The teaser is blanked when it matches the meta title ignoring case, so a teaser
				// "Drama" with a title "DRAMA" gives "".
				this.metaTags.Teaser = this.listingPage.teaser.ToLowerInvariant() == this.listingPage.meta_title.ToLowerInvariant() ? "" : this.listingPage.teaser;
				this.metaTags.Title = this.listingPage.meta_title;
				this.metaTags.PhotoURL = this.http_or_https + "://{0}{1}".Plug(this.website.url, this.website.img_filepath + "/icons/og.png");  
				this.metaTags.StartPublishDate = this.listingPage.startpublishdate.ToString();
				this.metaTags.ContentType = "Show";

				// The first genre's headline becomes the category, or "" when the list is null or
				// empty.
				string mainCategory = listingPage.genre_list != null && listingPage.genre_list.Count > 0 ? this.listingPage.genre_list[0].display_name_headline : "";
				if (mainCategory.IsSet()) this.metaTags.Category = mainCategory;
				string subCategory = listingPage.subgenre_list != null && listingPage.subgenre_list.Count > 0 ? this.listingPage.subgenre_list[0].display_name_headline : "";
				if (subCategory.IsSet()) this.metaTags.SubCategory = subCategory;

				((dynamic)Master).SiteMetaTags = this.metaTags;

				


				Elsavel.Data.Menu sub_menu = this.listingPage.sub_menu;
				
				MenuItems mainMenuItem = this.listingPage.main_menu_item;
				MainNavigationControl.StoryID_To_Use = this.listingID;
				
				// With a sub menu, both navigation controls are set up; without one, the sub menu
				// panel is hidden and only the main navigation is set.
				if (sub_menu != null)
				{
					
					this.SetupMainmenuitem(this.listingPage.main_menu_item, this.MainNavigationControl);
					this.MainNavigationControl.MainActive = this.listingPage.main_menu_item.display_name_headline;				

					this.SetupSubmenu(sub_menu, this.SubMenuControl);
					// The first child menu item is marked active, so the sub menu needs at least
					// one child.
					this.SubMenuControl.MainActive = this.listingPage.sub_menu.child_menu_items[0].display_name_headline;					
					this.SubMenuControl.StoryID_To_Use = this.listingID;

				}
				else
				{
					this.WatchBySubmenuPanel.Visible = false;
					this.SetupMainmenuitem(this.listingPage.main_menu_item, this.MainNavigationControl);
					this.MainNavigationControl.MainActive = this.listingPage.main_menu_item.display_name_headline;
					
					
				}
				
				//Ads
				AdTagsDisplay AdForHeader = new AdTagsDisplay();

				String javascript = "";
				if (this.listingPage.javascript != "")
				{
					javascript = this.listingPage.javascript;
				}
				else
				{
					javascript = "";
				}
				

				//Output ads
				List<AdTagsDisplay> adList = this.listingPage.ad_tag_list;
				// When the listing has no ad tags of its own, the site's default ad tags are used
				// instead.
				if (adList.Count == 0) adList = this.website.ad_tag_display_defaults;


				foreach (AdTagsDisplay a in adList)
				{
					// Ad types are compared in lower case; if several entries are "headerscript",
					// the last one wins.
					if (a.ad_type.ToLowerInvariant().Equals("headerscript")) AdForHeader = a;
					if (a.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(a, this.adpos_righta);
					if (a.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(a, this.adpos_top);
					if (a.ad_type.ToLowerInvariant().Equals("adpos_bottom")) SetupAd(a, this.adpos_bottom);
				}
				
				// When no header script entry was found, this passes the fields of the freshly
				// constructed AdTagsDisplay.
				SetupHeaderAd(AdForHeader.adtagDFP, this.headerscript, AdForHeader.id, javascript, AdForHeader.ad_type);
				
				
				//Main Show List
				ShowsController showsController = new ShowsController();


				take = 11;
				// Filtering raises take to 999 so that every match shows on one page.
				if (filterSubGenre != 0 || filterLetter != "") take = 999;         //filtering by genre, turn off pagination and show everything

				// For example, site 3, listing 42, page 2, no filters gives "shows/3/42/2/11/0/".
				var cacheshowtag = "shows/" + this.websiteID + "/" + listingID + "/" + this.page + "/" + take + "/" + filterSubGenre + "/" + filterLetter;
				var cacheshowswithvideotag = "showswithvideo/" + this.websiteID + "/" + listingID + "/" + this.page + "/" + take + "/" + filterSubGenre + "/" + filterLetter;

				var cachedListing = (List<Show>)this.cache.Get(cacheshowtag);
				var cacheShowCount = "totalshowscount/" + this.websiteID + "/" + listingID + "/" + this.page + "/" + take + "/" + filterSubGenre + "/" + filterLetter;
				// A count missing from the cache becomes 0.
				var cachedTotalShowCount = this.cache.Get(cacheShowCount).ToInt(0);
				

				// An empty cached list counts as a miss, so both the list and its count are
				// reloaded.
				if (cachedListing == null || cachedListing.Count == 0)
				{
					

					if (this.listingPage.listing_type.ToLowerInvariant() == "relatedshows")
					{
						//returns shows that are related to the LISTING PAGE and & page NUMBER that you passed in
						ShowListingControl.showListing = showsController.GetShowsRelatedToListing(website.id, listingID, page, take,
																								 filterSubGenre, filterLetter, listingPage.listing_order);
						// The total is counted across page 1 with take 9999999, so it covers every
						// matching show, not just this page.
						ShowListingControl.TotalShowCount = showsController.GetShowCountRelatedToListing(website.id, listingID, 1, 9999999,
																								 filterSubGenre, filterLetter, listingPage.listing_order);



					}
					else
					{
						//returns shows that are related to the GENRE and SUBGENRE that you passed in
						ShowListingControl.showListing = showsController.GetShows(this.website.id, this.listingID, page, take, filterSubGenre, filterLetter);
						// The total comes from loading all matching shows and taking the count of
						// the returned list.
						ShowListingControl.TotalShowCount = showsController.GetShows(this.website.id, this.listingID, 1, 9999999, filterSubGenre, filterLetter).Count;
					}
					

					// The list and its count are cached together for 7000 seconds, so they expire
					// at about the same time.
					cache.Set(cacheshowtag, ShowListingControl.showListing, DateTime.UtcNow.AddSeconds(7000));
					cache.Set(cacheShowCount, ShowListingControl.TotalShowCount, DateTime.UtcNow.AddSeconds(7000));
				}
				else
				{
					ShowListingControl.showListing = cachedListing;
					ShowListingControl.TotalShowCount = cachedTotalShowCount;
				}



				//Output Promo Carousel Items
				if (this.listingPage.promo_list != null && this.listingPage.promo_list.Count > 0)
				{
					this.PromoListingRepeater.DataSource = this.listingPage.promo_list;
					this.PromoListingRepeater.DataBind();
					this.carouselPromoPanel.Visible = true;
				}
				else this.carouselPromoPanel.Visible = false;


				ShowListingControl.listingPage = this.listingPage;
				ShowListingControl.adpos_rightA_adtag = this.adpos_righta.Story;
				ShowListingControl.showLoadMore = true;
				// The load-more link asks for the next page with the same take and filters.
				ShowListingControl.nextPage = this.page + 1;
				ShowListingControl.take = this.take;
				ShowListingControl.filterSubGenre = this.filterSubGenre;
				ShowListingControl.filterLetter = this.filterLetter;

				// Subgenres are handed to the list control only when the site has at least one.
				if(website.subgenres.Count > 0) ShowListingControl.subgenreListing = this.website.subgenres;
            }
			catch (Exception)
			{
				throw;
			}
		}
    }
}
