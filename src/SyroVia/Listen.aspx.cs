/*
 * Builds the audio listing page for one listing ID, taken from the route or the old "listing-id"
 * query string, and sends the visitor home when no ID or page can be found. OnLoad marks the
 * response publicly cacheable and adjusts the footer first. Inside the try block it loads the
 * cached listing page, then fills meta tags, navigation, ads, menus, the promo repeater and a list
 * of audio articles. Any exception inside that block is logged and ends in a redirect home.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Elsavel;
using SyroVia.Web;
using Elsavel.Data;
using SyroVia.Controls;

namespace SyroVia
{

	public partial class Listen : BasePage
	{
		protected int listingID
		{
			get;
			set;
		}

		public ListingPage listingPage
		{
			get;
			set;
		}

		public string ListingTitle
		{
			get;
			set;
		}

		public string mediaAnalyticsBeacon
		{
			get;
			set;
		}

		public string extra_content_css
		{
			get;
			set;
		}

		protected override void OnLoad(EventArgs e)
		{

			base.OnLoad(e);

			listingID = this.Page.RouteData.Values["id"].ToInt();

			/******* Backward compatible for old links ***********************/
			if (listingID == 0)
				listingID = Convert.ToInt32(Request.QueryString["listing-id"]);

			// Response.Redirect with one argument ends the request, so nothing after it runs for
			// an unknown listing.
			if (listingID == 0)
				Response.Redirect("/default.aspx");

			//Added for the Previous & Next Navigation links between ajax page loads
			MainNavigationControl.StoryID_To_Use = listingID;

			// The page may be cached publicly by clients and proxies for cacheSeconds from now.
			Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
			Response.Cache.SetCacheability(HttpCacheability.Public);

			// http://stackoverflow.com/questions/2383174/how-to-set-cache-time-in-asp-net
			Response.Cache.SetValidUntilExpires(true);

			if (website.website_type.ToLowerInvariant() == "magazine")
			{
				FooterMagazineGlobal fmg = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
				if (fmg != null)
				{
					fmg.ShowOtherMagazines = true;
					fmg.ShowSpecialInterestMagazines = true;
					fmg.ShowMagIssuePromo = true;
				}
			}

			// All three sticky footer literals are hidden on this page whatever the site type;
			// each is hidden only if it is found.
			var footer = (Footer)Extensions.FindControlInControl("FooterNavigation", Page);
			if (footer != null)
			{
				var sticky = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfooternet", footer);
				if (sticky != null)
					sticky.Visible = false;

				sticky = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfootermag", footer);
				if (sticky != null)
					sticky.Visible = false;

				sticky = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfootermicro", footer);
				if (sticky != null)
					sticky.Visible = false;
			}

			try
			{
				var listingPageController = new ListingPageController();
				// The key separates cache entries by listing, page and take, e.g. ID 42, page 1,
				// take 10 gives cacheKey + "/listen/42/1/10".
				String lkey = cacheKey + "/listen/" + listingID.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();

				listingPage = GetListingPageFromCache(lkey, listingID, page, listingPageTake);

				if (listingPage == null)
					Response.Redirect("/default.aspx");

				listingPage.listing_page_list = Elsavel.Data.DataTableExtensionsListingPage.ToListingPages(db.GetRelatedOrderSequence(ListingPage.Category, listingPage.id, 26));

				if (listingPage.keywords.IsSet())
					metaTags.Keywords = listingPage.keywords;

				metaTags.Template = "/listen.aspx?id={0}".Plug(listingID);
				// The canonical URL keeps the request's path and query string and puts the site's
				// own host after the scheme.
				metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);

				metaTags.URL = metaTags.CanonicalURL;
				metaTags.Description = listingPage.meta_description;

				// The teaser is blanked when it equals the meta title ignoring case, e.g. "Jazz
				// Hour" against "JAZZ HOUR"; otherwise its special characters are removed.
				metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser.ToNonSpecialCharacters();
				metaTags.Title = listingPage.meta_title;

				metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
				metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");

				((dynamic)Master).SiteMetaTags = metaTags;

				this.SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
				MainNavigationControl.MainActive = listingPage.link_headline;

				mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;

				AudioTopmultiple.Visible = true;
				AudioTopmultiple.mediaAnalyticsBeacon = mediaAnalyticsBeacon;

				var ad_list = listingPage.ad_tag_list;

				// if the listingPage doesn't have an ad then let's look for a default one at the website level
				if (ad_list.Count == 0)
					ad_list = website.ad_tag_display_defaults;

				// let's setup advertisements
				foreach (var ad in ad_list)
				{
					// Types are matched lowercased, so "HeaderScript" matches too; ads with any
					// other type are skipped.
					if (ad.ad_type.ToLowerInvariant().Equals("headerscript"))
						SetupAd(ad, headerscript);

					if (ad.ad_type.ToLowerInvariant().Equals("adpos_top"))
						SetupAd(ad, adpos_top);

					// The "adpos_mid_inline" type is placed in the adpos_mid control.
					if (ad.ad_type.ToLowerInvariant().Equals("adpos_mid_inline"))
						SetupAd(ad, adpos_mid);
				}

				/***********Mag Listing H1 Header *****************/
				PageHeader_Mag.Visible = true;

				/***********Sub Menu Breadcrumb *****************/
				if (listingPage.sub_menu is not null)
				{
					SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
					SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
				}

				/**********Tertiary Menu Control*****************/
				if (listingPage.tertiary_menu is not null)
				{
					TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;

					// The tertiary menu's active states and sub menu are set only when a sub menu
					// exists; otherwise it gets just its items.
					if (listingPage.sub_menu is not null)
					{
						TertiaryMenuControl.SubActive = listingPage.sub_menu.display_name_headline;
						TertiaryMenuControl.TertActive = listingPage.display_name_headline;
						TertiaryMenuControl.SubMenu = listingPage.sub_menu;
					}
				}

				/********** This section is to show the listen.aspx footer *****************/
				var newestListsection = "";
				var ps = Elsavel.Data.DataTableExtensionsPromo.ToPromos(db.GetRelated(Promo.Category, website.portal_homepage.id, 14));
				// The repeater is bound only when promos exist, so an empty result leaves it
				// unbound.
				if (ps.Safe().Any())
				{
					PodcastPromoRepeater.DataSource = ps;
					PodcastPromoRepeater.DataBind();
				}
				var articleListingService = new ArticleListingService();
				var audioArticles = articleListingService.GetAudioArticlesByListingPageID(listingID, 5, 1);
				var acs = new List<AudioArticle>();
				foreach (var item in audioArticles)
				{
					var ac = new AudioArticle();
					ac.audio_article = item;
					// Articles without a genre or website ID get a placeholder with id 0 in place
					// of a lookup; lookups are cached for cacheSecondsLong.
					if (item.genre_id > 0)
					{
						ac.genre = DataTableExtensionsGenre.ToGenre(db.GetCached(item.genre_id, DateTime.Now.AddSeconds(cacheSecondsLong)));
					}
					else
					{
						var genre = new Genre();
						genre.id = 0;
						ac.genre = genre;
					}

					if (item.website_id > 0)
					{
						ac.website = DataTableExtensionsWebsite.ToWebsite(db.GetCached(item.website_id, DateTime.Now.AddSeconds(cacheSecondsLong)));
					}
					else
					{
						var ws = new Website();
						ws.id = 0;
						ac.website = ws;
					}

					#region Get Article Link
					var h = new Elsavel.Helper();

					var articleListing = new ArticleListing();
					articleListing.alt1_thumbnail_image_url = item.alt1_thumbnail_image_url;
					articleListing.friendly_url = item.friendly_url;

					articleListing.link_headline = item.link_headline.ToNonSpecialCharacters();
					articleListing.id = item.id;
					var wsurl = "";
					if (ac.website is not null)
					{
						wsurl = "https://" + ac.website.url;
					}
					ac.article_link = wsurl + h.GenerateEditorialFriendlyURL(articleListing);

					#endregion

					acs.Add(ac);

				}

				AudioArticleListingControl.AudioArticleList = acs;
				// The audio list is shown without its "see more" link.
				AudioArticleListingControl.showSeeMore = false;
			}
			catch (Exception ex)
			{
				log.Exception(ex, ex.Message);

				// Every failure in the block above ends at the home page after the exception is
				// logged.
				Response.Redirect("/default.aspx");
			}
		}
	}
}
