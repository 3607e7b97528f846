/*
 * Shared base for the site's Web Forms pages. It loads the configured website record and its group
 * settings into per-request fields, picks the master page, and offers cache-aside loaders and
 * helpers that fill user controls. Page_PreInit runs first: it builds the Database, cache and log,
 * reads WebsiteId, ApiToken and BaseAddress from app settings, and gets the Website from cache or
 * from WebsiteController. OnLoad then turns group settings into fields such as page sizes, asset
 * paths, listing IDs and cache lifetimes, fills content types, and sets public output-cache
 * headers. Derived pages call the Get...FromCache methods, which reuse the keys and lifetimes
 * computed here, and the Setup... helpers to bind ads, promos and menus. Premium sign-in state
 * lives in a per-website cookie and a session entry; SetCookie writes both and Logout clears them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using Elsavel;
using Elsavel.Data;
using Menu = Elsavel.Data.Menu;
using System.IO;

namespace SyroVia
{
	/// <summary>
	/// Most fields are public or protected so derived pages and markup can read them. They hold the
	/// defaults below until Page_PreInit and OnLoad fill them.
	/// </summary>
	public class BasePage : System.Web.UI.Page
	{
		public Database db = null;
		public ICache cache = null;
		public ILog log = null;
		public string alertMessage = null;
		/// <summary>
		/// Key/value settings for this website's settings group. Keys are matched
		/// case-insensitively throughout by upper-casing both sides of each comparison.
		/// </summary>
		public List<GroupSetting> groupSettings;
		public MetaTags metaTags;
		public int storyID = 0;

		/// <summary>
		/// Lifetime of the public output cache set in OnLoad. GetGroupSettings replaces it with
		/// Page_Output_Cache_In_Seconds.
		/// </summary>
		public int cacheSeconds = 300;
		/// <summary>
		/// Lifetime of the cached magazine feed lists, taken from
		/// Long_Page_Output_Cache_In_Seconds.
		/// </summary>
		public int cacheSecondsLong = 300;
		/// <summary>
		/// Lifetime of cached data objects (website, settings, home and listing pages), taken from
		/// Query_Data_Cache_In_Seconds.
		/// </summary>
		public int cacheSecondsQuery = 300;
		public int websiteID = 0;
		public string apiToken = null;
		public string baseAddress = null;
		/// <summary>
		/// Key of the cached Website. For example, websiteID 7 gives api/website/full/7, and
		/// cacheKeyHomePage appends /home to it.
		/// </summary>
		public string cacheKey { set; get; }
		public string cacheKeyHomePage { set; get; }
		public string cacheKeyMagIssueList { set; get; }
		/// <summary>
		/// Cache key for the settings list: GroupSettings followed by websiteID, for example
		/// GroupSettings7.
		/// </summary>
		public string grpCacheKey = null;
		public Website website = null;
		public List<ArticleContentType> articleContentTypes = null;
		public List<ArticleSubContentType> articleSubContentTypes = null;
		public List<ArticleSubContentTypeTopic> articleSubContentTypeTopics = null;
		public List<ArticleMediaType> articleMediaTypes = null;
		/// <summary>
		/// Page sizes used when no Listing_Take or Carousel_Take setting is present.
		/// </summary>
		public int listingPageTake = 18;
		public int carouselTake = 8;


		/// <summary>
		/// Listing page IDs read from settings in OnLoad. Each is 0 when its key is missing.
		/// </summary>
		public int shows_all_listingID { set; get; }
		public int shows_current_listingID { set; get; }
		public int shows_online_listingID { set; get; }
		public int shows_podcasts_listingID { set; get; }
		public int videobygenre_default_listingID { set; get; }
		public int show_personalities_listingID { set; get; }

		public int page = 1;
		/// <summary>
		/// Page IDs taken from the privacyID, termsID and cookieID settings. Each keeps 0 when its
		/// key is absent.
		/// </summary>
		public int privacyID = 0;
		public int termsID = 0;
		public int cookieID = 0;
		/// <summary>
		/// Asset path prefixes. Each is replaced by the matching website_base_*_path setting when
		/// that setting is present.
		/// </summary>
		public string website_base_img_path = "/img";
		public string website_base_css_path = "/css";
		public string website_base_js_path = "/js";
		public string website_base_font_path = "/font";
		/// <summary>
		/// Scheme used to build canonical URLs. It is http unless an http_status setting supplies
		/// another.
		/// </summary>
		public string http_or_https { set; get; }
		public List<MagazineFeed> magazineIssuesList { set; get; }
		public List<PremiumMagazineFeed> premiumMagazineIssuesList { set; get; }
		public PremiumUser premiumUser { set; get; }
		/// <summary>
		/// True only when the MagazinePremium-2nd-layout setting is on, compared
		/// case-insensitively.
		/// </summary>
		public bool SiteIsPremium { set; get; }
		public int SiteSeriesID { set; get; }
		/// <summary>
		/// Search page URL from the searchurl setting. It stays null when that key is absent.
		/// </summary>
		public string searchResultsURL = null;
		/// <summary>
		/// ASP.NET lets MasterPageFile be set only in PreInit or earlier, so the master page is
		/// chosen here. website must also be set here because OnLoad reads it without a null check.
		/// </summary>
		private void Page_PreInit(object sender, EventArgs e)
		{
			db = new Database();
			cache = new AspNetCache();
			log = LogFactory.Create();
			// A missing or non-numeric WebsiteId goes through ToInt with 0 as its argument.
			websiteID = ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);
			apiToken = ConfigurationManager.AppSettings["ApiToken"];
			baseAddress = ConfigurationManager.AppSettings["BaseAddress"];
			website = new Website();
			cacheKey = $"api/website/full/{websiteID}";
			cacheKeyHomePage = cacheKey + "/home";

			// A cached Website is used as is. On a miss the full record is loaded and cached.
			website = (Website)cache.Get(cacheKey);
			grpCacheKey = "GroupSettings" + websiteID;

			if (website == null)
			{
				var WebsiteCntrl = new SyroVia.Web.WebsiteController();
				website = WebsiteCntrl.GetFull(websiteID)[0];
				// Settings are loaded before cache.Set for two reasons: GetGroupSettings needs
				// website.settings_key, and it may change cacheSecondsQuery, which sets the
				// lifetime used on the next line.
				groupSettings = GetGroupSettings(grpCacheKey);
				cache.Set(cacheKey, website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
			}

			var masterpagefile = website.master_file;

			// Any path containing ampeditorial, in any case, gets the AMP master whatever the
			// website's master_file is. A null or empty master_file falls back to Site.Master;
			// otherwise the path is built from master_file through Plug.
			if(Request.Url.AbsolutePath.ToLowerInvariant().Contains("ampeditorial"))
				this.MasterPageFile = "~/Site_AMP.Master";


			else if (masterpagefile == null || masterpagefile == "")
				this.MasterPageFile = "~/Site.Master";
			else
				this.MasterPageFile = "~{0}".Plug(masterpagefile);
		}

		/// <summary>
		/// base.OnLoad raises the Load event, so Page_Load handlers in derived pages run before the
		/// assignments below.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			http_or_https = "http";

			metaTags = new MetaTags();
			metaTags.BaseURL = website.url;
			metaTags.SiteName = website.display_name_headline;
			metaTags.Title = website.page_title;
			metaTags.Description = website.meta_description;
			metaTags.Keywords = website.meta_keywords;
			metaTags.BaseURL = website.url;
			// This first canonical URL always uses http. It is rebuilt once http_status has been
			// read.
			metaTags.CanonicalURL = http_or_https + "://" + website.url;
			metaTags.URL = website.url;

			// Read again here because Page_PreInit only loads settings on a website cache miss.
			// This call also refreshes the three cache lifetimes on every request.
			groupSettings = GetGroupSettings(grpCacheKey);
			// With an empty settings list, every field in this block keeps its default.
			if (groupSettings.Count > 0)
			{
				GroupSetting listingPageSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Listing_Take".ToUpper());
				// A missing key keeps 18. A present key is converted with ToInt(0), so the setting
				// replaces the default.
				listingPageTake = listingPageSetting == null ? listingPageTake : listingPageSetting.Value.ToInt(0);


				GroupSetting carouselPageSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Carousel_Take".ToUpper());
				carouselTake = carouselPageSetting == null ? carouselTake : carouselPageSetting.Value.ToInt(0);


				GroupSetting websiteBaseImgPathSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_img_path".ToUpper());
				website_base_img_path = websiteBaseImgPathSetting == null ? website_base_img_path : websiteBaseImgPathSetting.Value.ToString();

				GroupSetting websiteBaseCssPathSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_css_path".ToUpper());
				website_base_css_path = websiteBaseCssPathSetting == null ? website_base_css_path : websiteBaseCssPathSetting.Value.ToString();


				GroupSetting websiteBaseFontPathSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_font_path".ToUpper());
				website_base_font_path = websiteBaseFontPathSetting == null ? website_base_font_path : websiteBaseFontPathSetting.Value.ToString();

				GroupSetting websiteBaseJsPathSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_js_path".ToUpper());
				website_base_js_path = websiteBaseJsPathSetting == null ? website_base_js_path : websiteBaseJsPathSetting.Value.ToString();

				// Each listing ID becomes 0 when its key is missing. Note that the key
				// shows_personalities_listingID feeds the field show_personalities_listingID.
				GroupSetting ShowsShowAllListingIdSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_all_listingID".ToUpper());
				shows_all_listingID = ShowsShowAllListingIdSetting == null ? 0 : ShowsShowAllListingIdSetting.Value.ToInt(0);

				GroupSetting ShowsCurrentListingIdSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_current_listingID".ToUpper());
				shows_current_listingID = ShowsCurrentListingIdSetting == null ? 0 : ShowsCurrentListingIdSetting.Value.ToInt(0);

				GroupSetting ShowsOnlineListingIdSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_online_listingID".ToUpper());
				shows_online_listingID = ShowsOnlineListingIdSetting == null ? 0 : ShowsOnlineListingIdSetting.Value.ToInt(0);

				GroupSetting ShowsPodcastsListingIdSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_podcasts_listingID".ToUpper());
				shows_podcasts_listingID = ShowsPodcastsListingIdSetting == null ? 0 : ShowsPodcastsListingIdSetting.Value.ToInt(0);


				GroupSetting VideosByGenreDefaultListingIdSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "videobygenre_default_listingID".ToUpper());
				videobygenre_default_listingID = VideosByGenreDefaultListingIdSetting == null ? 0 : VideosByGenreDefaultListingIdSetting.Value.ToInt(0);

				GroupSetting ShowsAllPersonalitiesListingIdSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_personalities_listingID".ToUpper());
				show_personalities_listingID = ShowsAllPersonalitiesListingIdSetting == null ? 0 : ShowsAllPersonalitiesListingIdSetting.Value.ToInt(0);


				// These null-conditional lookups keep the current value when the key is absent.
				searchResultsURL = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "searchurl".ToUpper())?.Value.ToString() ?? searchResultsURL;


				this.cookieID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "cookieID".ToUpper())?.Value.ToInt(0) ?? this.cookieID;

				this.termsID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "termsID".ToUpper())?.Value.ToInt(0) ?? this.termsID;
				this.privacyID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "privacyID".ToUpper())?.Value.ToInt(0) ?? this.privacyID;

				// Network sites copy schedule_feed_baseURL onto website.schedule_rssfeed_url.
				// GetGroupSettings performs the same step.
				if (website.website_type.ToLowerInvariant() == "network")
				{
					var schedule_baseurl = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "schedule_feed_baseURL".ToUpper()).Value.ToString();
					website.schedule_rssfeed_url = schedule_baseurl == null ? "" : schedule_baseurl;
				}

				var _http_status = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
				http_or_https = _http_status == null ? "http" : _http_status.Value.ToString();
				metaTags.CanonicalURL = http_or_https + "://" + website.url;

				// BenefitsPageID reaches metaTags only on magazinepremium sites.
				var _BenefitsPageID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "BenefitsPageID".ToUpper());
				if (_BenefitsPageID != null)
				{
					GroupSetting benefitPagId = _BenefitsPageID;
					if (website.website_type.ToLowerInvariant() == "magazinepremium" && benefitPagId != null)
					{
						metaTags.BenefitsPageID = benefitPagId.Value.ToString();
					}
				}

				// When this key is missing, SiteIsPremium keeps its earlier value.
				var _SiteIsPremium = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "MagazinePremium-2nd-layout".ToUpper());
				if (_SiteIsPremium != null)
				{
					if (_SiteIsPremium != null && _SiteIsPremium.Value.ToLower() == "on")
						SiteIsPremium = true;
					else
						SiteIsPremium = false;
				}

				// Reset first so that a missing key yields 0.
				SiteSeriesID = 0;
				var _SiteSeriesID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "MagazinePremium-2nd-layout-series-id".ToUpper());
				if (_SiteSeriesID != null)
				{
					 SiteSeriesID = _SiteSeriesID.Value.ToInt(0);
				}
			}


			// Content and sub-content types are loaded only when the Website object lacks them,
			// and they are stored on that object itself.
			if (website.article_content_types == null)
			{
				var ActCntrl = new SyroVia.Web.ArticleContentTypeController();
				website.article_content_types = ActCntrl.GetRelated(website.id, ArticleContentType.Category, null, 0, 0);
			}

			if (website.article_sub_content_types == null)
			{
				var ActCntrl = new SyroVia.Web.ArticleSubContentTypeController();
				website.article_sub_content_types = ActCntrl.GetRelated(website.id, ArticleSubContentType.Category, null, 0, 0);
			}

			// Each content type's listing page is fetched from the database on every request.
			foreach (var lp in website.article_content_types)
			{
				lp.listing_page = db.GetRelated(ListingPage.Category, lp.id, -1).ToListingPage();
			}

			articleContentTypes = website.article_content_types;
			articleMediaTypes = website.article_media_types;
			articleSubContentTypes = website.article_sub_content_types;

			// Responses are cached publicly for cacheSeconds. Each VaryByParams name keeps a
			// separate cached copy for each distinct value of that query parameter.
			Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
			Response.Cache.SetCacheability(HttpCacheability.Public);
			Response.Cache.VaryByParams["id"] = true;
			Response.Cache.VaryByParams["show-id"] = true;
			Response.Cache.VaryByParams["event-id"] = true;
			Response.Cache.VaryByParams["article-id"] = true;
			Response.Cache.VaryByParams["vid"] = true;
			Response.Cache.VaryByParams["bid"] = true;
			Response.Cache.VaryByParams["type"] = true;
			Response.Cache.VaryByParams["page"] = true;
			Response.Cache.VaryByParams["index"] = true;
			Response.Cache.VaryByParams["resetcache"] = true;
			Response.Cache.VaryByParams["gallery-id"] = true;
			Response.Cache.VaryByParams["listing-id"] = true;
			Response.Cache.VaryByParams["query"] = true;
			Response.Cache.VaryByParams["search"] = true;
			Response.Cache.VaryByParams["jq"] = true;
			Response.Cache.VaryByParams["zip"] = true;
			Response.Cache.VaryByParams["content-id"] = true;
			Response.Cache.VaryByParams["page, g"] = true;
			Response.Cache.VaryByParams["subcat"] = true;
			Response.Cache.VaryByParams["f"] = true;
			Response.Cache.VaryByParams["guid"] = true;
			Response.Cache.VaryByParams["angler-id"] = true;
			Response.Cache.VaryByParams["t"] = true;
			Response.Cache.VaryByParams["person-id"] = true;
			Response.Cache.VaryByParams["event-id"] = true;
			Response.Cache.VaryByParams["ts"] = true;
			Response.Cache.VaryByParams["day"] = true;
			Response.Cache.VaryByParams["filterGenre"] = true;
			Response.Cache.VaryByParams["filterSubGenre"] = true;
			Response.Cache.VaryByParams["filterLetter"] = true;
			Response.Cache.VaryByParams["channel"] = true;
			Response.Cache.VaryByParams["provider"] = true;
			Response.Cache.VaryByParams["submitted"] = true;
			Response.Cache.VaryByParams["dow"] = true;

			// Indicates output caching is valid until expiration or cache dependency create event occurs.
			Response.Cache.SetValidUntilExpires(true);

			// The first non-zero value wins, checked in this order: route id, then query id,
			// content-id, article-id, show-id and listing-id. Convert.ToInt32 returns 0 for a
			// missing parameter and throws FormatException for a non-numeric one.
			int storyID = this.Page.RouteData.Values["id"].ToInt(0);
			if (storyID == 0)
				storyID = Convert.ToInt32(Request.QueryString["id"]);
			if (storyID == 0)
				storyID = Convert.ToInt32(Request.QueryString["content-id"]);
			if (storyID == 0)
				storyID = Convert.ToInt32(Request.QueryString["article-id"]);
			if (storyID == 0)
				storyID = Convert.ToInt32(Request.QueryString["show-id"]);
			if (storyID == 0)
				storyID = Convert.ToInt32(Request.QueryString["listing-id"]);
		}

		/// <summary>
		/// Cache-aside read of the settings list that also sets the groupSettings field and all
		/// three cache lifetimes. It needs website to be set, since a miss loads by
		/// website.settings_key. An empty list is not cached, so it is fetched again on every call.
		/// </summary>
		protected List<GroupSetting> GetGroupSettings(string grpCacheKey)
		{
			groupSettings = (List<GroupSetting>)cache.Get(grpCacheKey);

			if (groupSettings == null)
			{
				var groupSettingModel = new GroupSettings();
				groupSettings = groupSettingModel.GetByGroup(website.settings_key);
				if (groupSettings.Count > 0)
				{
					// The data lifetime is read before caching so the list itself lives for
					// Query_Data_Cache_In_Seconds. This key must exist whenever the list is
					// non-empty.
					cacheSecondsQuery = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Query_Data_Cache_In_Seconds".ToUpper()).Value.ToInt(300);
					cache.Set(grpCacheKey, groupSettings, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
				}

			}

			GroupSetting cachePageOutputCacheSetting = null;
			GroupSetting cachePageOutputCacheLongSetting = null;
			// This block runs on cache hits too, so the lifetimes always follow the current list.
			// For example, Page_Output_Cache_In_Seconds 60 makes OnLoad expire the response 60
			// seconds out. All three lifetime keys must be present here.
			if (groupSettings.Count > 0)
			{
				cachePageOutputCacheSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Page_Output_Cache_In_Seconds".ToUpper());
				cacheSeconds = cachePageOutputCacheSetting.Value.ToInt(300);

				cachePageOutputCacheLongSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Long_Page_Output_Cache_In_Seconds".ToUpper());
				cacheSecondsQuery = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Query_Data_Cache_In_Seconds".ToUpper()).Value.ToInt(300);

				cacheSecondsLong = cachePageOutputCacheLongSetting.Value.ToInt(300);


				//network specific
				if (website.website_type.ToLowerInvariant() == "network")
				{
					var schedule_baseurl = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "schedule_feed_baseURL".ToUpper()).Value.ToString();
					website.schedule_rssfeed_url = schedule_baseurl == null ? "" : schedule_baseurl;
				}


			}



			return groupSettings;
		}

		/// <summary>
		/// Cache-aside read stored under cacheKeyHomePage, the key set in Page_PreInit. A miss
		/// loads the home page by magHomepageID and websiteID and caches it for cacheSecondsQuery.
		/// </summary>
		public MagazineHomePage GetMagazineHomePageFromCache(string magCacheKey, int magHomepageID, int websiteID)
		{
			MagazineHomePage magazineHomepage = new MagazineHomePage();
			magazineHomepage = (MagazineHomePage)cache.Get(cacheKeyHomePage);

			if (magazineHomepage == null)
			{
				var MagHPCntrl = new SyroVia.Web.MagazineHomePageController();
				magazineHomepage = MagHPCntrl.GetFull(magHomepageID, websiteID, 1, 5);
				cache.Set(cacheKeyHomePage, magazineHomepage, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
			}


			return magazineHomepage;

		}
		/// <summary>
		/// Same cache-aside pattern, stored under portCacheKey.
		/// </summary>
		public PortalHomePage GetPortalHomePageFromCache(string portCacheKey, int portHomepageID, int websiteID)
		{
			PortalHomePage portalHomePage = new PortalHomePage();
			portalHomePage = (PortalHomePage)cache.Get(portCacheKey);

			if (portalHomePage == null)
			{
				var portalHPCntrl = new SyroVia.Web.PortalHomePageController();
				portalHomePage = portalHPCntrl.GetFull(portHomepageID, websiteID, 1, 5);
				cache.Set(portCacheKey, portalHomePage, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
			}


			return portalHomePage;

		}
		/// <summary>
		/// Cache-aside read of a listing page. A hit returns whatever is stored under lpCacheKey
		/// regardless of the other arguments, so the key has to encode page, take, filteroutvideos
		/// and start.
		/// </summary>
		public ListingPage GetListingPageFromCache(string lpCacheKey, int listingPageID, int page, int take, string filteroutvideos = "",int start=0)
		{
			ListingPage listingpage = new ListingPage();
			listingpage = (ListingPage)cache.Get(lpCacheKey);

			if (listingpage == null)
			{
				var LPcntrl = new SyroVia.Web.ListingPageController();
				listingpage = LPcntrl.GetFull(listingPageID, page, take, filteroutvideos,start);
				cache.Set(lpCacheKey, listingpage, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
			}


			return listingpage;
		}
		/// <summary>
		/// Same cache-aside pattern for the network home page, stored under netCacheKey with
		/// lifetime cacheSecondsQuery.
		/// </summary>
		protected NetworkHomePage GetNetworkHomePageFromCache(string netCacheKey, int netHomepageID, int websiteID)
		{
			NetworkHomePage networkHomepage = new NetworkHomePage();
			networkHomepage = (NetworkHomePage)cache.Get(netCacheKey);

			if (networkHomepage == null)
			{
				var NetHPCntrl = new SyroVia.Web.NetworkHomePageController();
				networkHomepage = NetHPCntrl.GetFull(netHomepageID, websiteID, 1, 5);
				cache.Set(netCacheKey, networkHomepage, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
			}


			return networkHomepage;

		}

		/// <summary>
		/// Returns the list cached under actCacheKey, or null on a miss. Nothing is stored here.
		/// </summary>
		public List<ArticleContentType> GetArticleContentTypeFromCache(string actCacheKey, int websiteID)
		{
			List<ArticleContentType> articleContentTypes = new List<ArticleContentType>();
			articleContentTypes = (List<ArticleContentType>)cache.Get(actCacheKey);

			if (articleContentTypes == null)
			{
				var ActCntrl = new SyroVia.Web.ArticleContentTypeController();
			}


			return articleContentTypes;
		}
		/// <summary>
		/// For example, ContentCount 40, page 2 and take 18 show the pager and call GoTo(2, 40,
		/// 18). A ContentCount of 0 or less hides the pager and passes a total of 0.
		/// </summary>
		public void SetUpPager(SyroVia.Controls.PagerControl pagerControl, int ContentCount, int page, int take)
		{
			int totalCount = 0;

			if (ContentCount > 0)
			{
				totalCount = ContentCount;
				pagerControl.Visible = true;
			}
			else
			{
				pagerControl.Visible = false;
			}

			pagerControl.GoTo(page, totalCount, take);
		}

		/// <summary>
		/// A throwaway Panel is passed, so only the ad control is set and the visibility change has
		/// no effect on the page.
		/// </summary>
		protected void SetupAd(AdTagsDisplay _AdTag, SyroVia.Controls.AdControl _AdControl)
		{
			Panel panel = new Panel();
			SetupAd(_AdTag, _AdControl, panel);
		}

		/// <summary>
		/// Copies position and tag from _AdTag onto the control and sets AdId. A null tag leaves
		/// the control untouched.
		/// </summary>
		internal void SetupAd(AdTagsDisplay _AdTag, Controls.AdControl _AdControl, int id)
		{
			Panel panel = new Panel();
			if (_AdTag != null)
			{
				_AdControl.AdPosition = _AdTag.ad_type;
				_AdControl.Story = _AdTag.adtagDFP;
				_AdControl.AdId = id;
				panel.Visible = true;
			}
			else
			{
				panel.Visible = false;
			}
		}

		/// <summary>
		/// Fills placeholders in a header ad tag from replaceMentText, a semicolon-separated list
		/// of name:value pairs, then sets up the control. replaceMentText must be non-null whenever
		/// _adtagDFP is.
		/// </summary>
		internal void SetupHeaderAd(string _adtagDFP, Controls.AdControl _AdControl, int id, string replaceMentText, string _adType)
		{
			Panel panel = new Panel();
			if (_adtagDFP != null)
			{
				Helper helper = new Helper();

				string[] replacements;
				replacements = replaceMentText.Split(";");

				// An empty text, or an empty first entry, sends control to the else branch, which
				// blanks all four placeholder kinds.
				if (replacements.Length > 0 && replacements[0].IsSet())
				{

					for (int ri = 0; ri < replacements.Length; ri++)
					{
						bool isRelacementDone = false;
						string[] replacement;
						replacement = replacements[ri].Split(":");

						if (replacement.Length > 0 && replacement[0].IsSet())
						{

							// The name sect must match exactly. show, camp and articleid match as
							// substrings and are tested in that order, so a name containing both
							// show and camp is treated as show.
							if (replacement[0].ToLowerInvariant() == "sect")
							{
								if (replacement.Length > 1)
								{
									_adtagDFP = helper.ReplaceAdTagDynamicSectionString(_adtagDFP, replacement[1]);
									isRelacementDone = true;
								}
							}
							else if (replacement[0].ToLowerInvariant().Contains("show"))
							{
								if (replacement.Length > 1)
								{
									_adtagDFP = helper.ReplaceAdTagDynamicShowString(_adtagDFP, replacement[1]);
									isRelacementDone = true;
								}
							}
							else if (replacement[0].ToLowerInvariant().Contains("camp"))
							{
								if (replacement.Length > 1)
								{
									_adtagDFP = helper.ReplaceAdTagDynamicCampString(_adtagDFP, replacement[1]);
									isRelacementDone = true;
								}

							}
							else if (replacement[0].ToLowerInvariant().Contains("articleid"))
							{
								if (replacement.Length > 1)
								{
									_adtagDFP = helper.ReplaceAdTagDynamicArticleIdString(_adtagDFP, replacement[1]);
									isRelacementDone = true;
								}
							}
							else
								_adtagDFP = helper.ReplaceAdTagDynamicSectionString(_adtagDFP, replacement[0]);
						}
						// For example, sect:news;show:abc fills the section with news and the show
						// with abc. An entry with no value, such as sports, passes the name itself
						// as the section value.
						if (!isRelacementDone)
							_adtagDFP = helper.ReplaceAdTagDynamicSectionString(_adtagDFP, replacement[0]);
					}
				}
				else
				{
					_adtagDFP = helper.ReplaceAdTagDynamicSectionString(_adtagDFP, "");
					_adtagDFP = helper.ReplaceAdTagDynamicShowString(_adtagDFP, "");
					_adtagDFP = helper.ReplaceAdTagDynamicCampString(_adtagDFP, "");
					_adtagDFP = helper.ReplaceAdTagDynamicArticleIdString(_adtagDFP, "");
				}

				// Clears leftover placeholders. It makes one pass per piece from the split on {{,
				// and each pass blanks the first kind whose word still appears anywhere in the
				// tag, not only in that piece.
				if (_adtagDFP.Contains("{{"))
				{
					string[] leftovers;
					leftovers = _adtagDFP.Split("{{");
					if (leftovers.Length > 0)
					{
						for (int li = 0; li < leftovers.Length; li++)
						{
							if (_adtagDFP.ToLowerInvariant().Contains("sect"))
							{
								_adtagDFP = helper.ReplaceAdTagDynamicSectionString(_adtagDFP, "");
							}
							else if (_adtagDFP.ToLowerInvariant().Contains("show"))
							{
								_adtagDFP = helper.ReplaceAdTagDynamicShowString(_adtagDFP, "");
							}
							else if (_adtagDFP.ToLowerInvariant().Contains("camp"))
							{
								_adtagDFP = helper.ReplaceAdTagDynamicCampString(_adtagDFP, "");
							}
							else if (_adtagDFP.ToLowerInvariant().Contains("articleid"))
							{
								_adtagDFP = helper.ReplaceAdTagDynamicArticleIdString(_adtagDFP, "");
							}
						}
					}
				}

				// Here the position comes from the _adType argument rather than from a tag object.
				_AdControl.AdPosition = _adType;
				_AdControl.Story = _adtagDFP;
				_AdControl.AdId = id;
				panel.Visible = true;
			}
			else
			{
				panel.Visible = false;
			}
		}

		/// <summary>
		/// Binds the tag to the control. The wrapping panel is visible only when a tag exists.
		/// </summary>
		protected void SetupAd(AdTagsDisplay _AdTag, SyroVia.Controls.AdControl _AdControl, Panel AdControlPanel)
		{
			if (_AdTag != null)
			{
				_AdControl.AdPosition = _AdTag.ad_type;
				_AdControl.Story = _AdTag.adtagDFP;
				AdControlPanel.Visible = true;
			}
			else
			{
				AdControlPanel.Visible = false;
			}
		}
		/// <summary>
		/// A throwaway Panel is passed, so only the promo control is set.
		/// </summary>
		protected void SetupPromo(Promo promo, SyroVia.Controls.PromoControl _PromoControl)
		{
			Panel panel = new Panel();
			SetupPromo(promo, _PromoControl, panel);
		}

		protected void SetupPromo(Promo promo, SyroVia.Controls.PromoControl _PromoControl, Panel PromoControlPanel)
		{
			if (promo != null)
			{
				_PromoControl.promo = promo;
				PromoControlPanel.Visible = true;
			}
			else
			{
				PromoControlPanel.Visible = false;
			}
		}
		/// <summary>
		/// Marks the main navigation item active by its headline. A null item leaves the navigation
		/// unchanged.
		/// </summary>
		protected void SetupMainmenuitem(MenuItems main_menu_item, SyroVia.Controls.MainNavigation main_nav_control)
		{
			if (main_menu_item != null)
			{
				main_nav_control.MainActive = main_menu_item.display_name_headline;
			}
		}


		protected void SetupSubmenu(Menu sub_menu, SyroVia.Controls.SubMenuControl _SubMenuControl)
		{
			Panel panel = new Panel();
			SetupSubmenu(sub_menu, _SubMenuControl, panel);
		}
		/// <summary>
		/// When sub_menu exists the panel is shown, if one is given. Otherwise the panel is hidden.
		/// </summary>
		protected void SetupSubmenu(Menu sub_menu, SyroVia.Controls.SubMenuControl _SubMenuControl, Panel SubMenuControlPanel)
		{
			if (sub_menu != null)
			{
				_SubMenuControl.SubMenu = sub_menu;
				if (SubMenuControlPanel != null)
					SubMenuControlPanel.Visible = true;
			}
			else
			{
				SubMenuControlPanel.Visible = false;
			}
		}

		protected void SetupSubmenuitem(MenuItems sub_menu_item, SyroVia.Controls.SubMenuControl _SubMenuControl)
		{
			Panel panel = new Panel();
			SetupSubmenuitem(sub_menu_item, _SubMenuControl, panel);
		}
		/// <summary>
		/// If the control's menu already has items, slot 0 is overwritten with sub_menu_item and
		/// the panel is shown. Otherwise the control gets a new Menu whose slot 0 holds only that
		/// item.
		/// </summary>
		protected void SetupSubmenuitem(MenuItems sub_menu_item, SyroVia.Controls.SubMenuControl _SubMenuControl, Panel SubMenuControlPanel)
		{
			if (sub_menu_item != null)
			{
				if (_SubMenuControl.SubMenu != null && _SubMenuControl.SubMenu.ArrayOfMenuItems.Length > 0)
				{
					if (_SubMenuControl.SubMenu.ArrayOfMenuItems == null)
						_SubMenuControl.SubMenu.ArrayOfMenuItems = new MenuItems[1];

					_SubMenuControl.SubMenu.ArrayOfMenuItems[0] = sub_menu_item;
					SubMenuControlPanel.Visible = true;
				}
				else
				{
					_SubMenuControl.SubMenu = new Menu();

					if (_SubMenuControl.SubMenu.ArrayOfMenuItems == null)
						_SubMenuControl.SubMenu.ArrayOfMenuItems = new MenuItems[1];

					_SubMenuControl.SubMenu.ArrayOfMenuItems[0] = sub_menu_item;
				}
			}
			else
			{
				SubMenuControlPanel.Visible = false;
			}
		}


		/// <summary>
		/// Both breadcrumb overloads ignore null input and leave the control's previous value in
		/// place.
		/// </summary>
		protected void SetupSubmenuBreadcrumb(List<MenuItems> sub_menu_items, SyroVia.Controls.SubMenuBreadcrumb _SubMenuControl)
		{
			if (sub_menu_items != null)
			{
				_SubMenuControl.SubMenuItems = sub_menu_items;
			}
		}
		protected void SetupSubmenuBreadcrumb(Menu sub_menu, SyroVia.Controls.SubMenuBreadcrumb _SubMenuControl)
		{
			if (sub_menu != null)
			{
				_SubMenuControl.SubMenu = sub_menu;
			}
		}

		/// <summary>
		/// A throwaway Panel is passed, so only the social menu control is set.
		/// </summary>
		protected void SetupSocialMediaMenu(Menu social_media_menu, SyroVia.Controls.SocialMenuControl _SocialMediaMenuControl)
		{
			Panel panel = new Panel();
			SetupSocialMediaMenu(social_media_menu, _SocialMediaMenuControl, panel);
		}
		protected void SetupSocialMediaMenu(Menu social_media_menu, SyroVia.Controls.SocialMenuControl _SocialMediaMenuControl, Panel SocialMediaMenuControlPanel)
		{
			if (social_media_menu != null)
			{
				_SocialMediaMenuControl.SocialMenu = social_media_menu;
				SocialMediaMenuControlPanel.Visible = true;
			}
			else
			{
				SocialMediaMenuControlPanel.Visible = false;
			}
		}

		/// <summary>
		/// Looks up redirects_new for this websiteid, trying URL variants in turn until one returns
		/// rows. It returns the first row's trimmed non-blank newurl, or url unchanged. url must be
		/// non-empty, since the first variant drops its first character.
		/// </summary>
		protected string CheckForRedirect(string url, int id, int orig_id, string friendlyurl = "", int websiteid = 0)
		{
			string urlOnly = "";
			// The query string is cut only when the ? is past index 0.
			if (url.IndexOf("?") > 0)
				urlOnly = url.Substring(0, url.IndexOf("?"));

			string urlOnlySlashedAtFront = "";

			// A trailing slash is trimmed only when it is not a lone leading slash: /news/story/
			// gives /news/story, and / gives nothing.
			if (url.LastIndexOf("/") > 0 && (url.LastIndexOf("/") == url.Length - 1))
				urlOnlySlashedAtFront = url.Substring(0, url.LastIndexOf("/"));


			// Variants are tried in this order: without the first character, as given, without the
			// query, with a trailing slash added, and without the trailing slash. For example,
			// /news/story/ tries news/story/, then /news/story/, skips the query form, then tries
			// /news/story// and /news/story.
			DataTable Redirect = db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid")
				.Parameter("@oldurl", url.Substring(1))
				.Parameter("@websiteid", websiteid)
				.GetTable();

			if (Redirect.Rows.Count == 0)
				Redirect = db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid")
				    .Parameter("@oldurl", url)
				    .Parameter("@websiteid", websiteid)
				    .GetTable();

			if (Redirect.Rows.Count == 0 && urlOnly != "")
				Redirect = db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid")
					.Parameter("@oldurl", urlOnly)
					.Parameter("@websiteid", websiteid)
					.GetTable();

			if (Redirect.Rows.Count == 0)
				Redirect = db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid")
					.Parameter("@oldurl", url + "/")
					.Parameter("@websiteid", websiteid)
					.GetTable();


			if (Redirect.Rows.Count == 0 && urlOnlySlashedAtFront != "")
				Redirect = db.Query("select * from redirects_new where oldurl=@oldurl and websiteid=@websiteid")
					.Parameter("@oldurl", urlOnlySlashedAtFront)
					.Parameter("@websiteid", websiteid)
					.GetTable();

			// Rows with a blank newurl are skipped, and the first non-blank one wins in table
			// order.
			foreach (DataRow r in Redirect.Rows)
			{
				string oldurl = r["oldurl"].ToStringOrNull();
				string newurl = r["newurl"].ToStringOrNull();
				int compassID = r["newcompassid"].ToInt(0);
				if (!string.IsNullOrWhiteSpace(newurl))
				{
					return newurl.Trim();
				}
			}
			return url;
		}

		/// <summary>
		/// Cache-aside fetch of a JSON list of magazine issues, keyed by the feed URL and kept for
		/// cacheSecondsLong. The result is also stored in magazineIssuesList.
		/// </summary>
		public List<MagazineFeed> GetPortalMagazinesListingFeed(string feedurl)
		{

			// -1 means no sipfeed_timeout was configured. The request then uses 100000 ms,
			// the WebRequest default. HttpWebRequest.Timeout is in milliseconds.
			var timeoutTime = -1;
			string feedoutputstring = "";
			var req = WebRequest.Create(feedurl);
			magazineIssuesList = new List<MagazineFeed>();
			var _cacheKeyMag = $"api/magazineIssuesList/full/{feedurl}";
			magazineIssuesList = (List<MagazineFeed>)cache.Get(_cacheKeyMag);

			// On a miss with an empty feedurl, the method returns the null it got from the cache.
			if (magazineIssuesList == null)
			{
				if (feedurl != null && feedurl != "")
				{
					try
					{
						//get url time
						if (feedurl.ToLower().Contains("sipfeed"))
						{
							// Only URLs containing sipfeed read sipfeed_timeout, in milliseconds.
							// For example, 5000 gives a five-second limit.
							var list = GetGroupSettings(grpCacheKey);
							var time = list.FirstOrDefault(f => f.Key.ToUpper() == "sipfeed_timeout".ToUpper());
							if (time.IsSet() && time.Value != "" && time.Value != null)

							{
								timeoutTime = time.Value.ToInt(-1);
							}
						}

						req = WebRequest.Create(feedurl);
						req.Method = "GET";
						req.ContentType = "text/plain";
						if (timeoutTime > -1)
							req.Timeout = timeoutTime;
						else
							req.Timeout = 100000;

						// HttpWebRequest throws WebException on error statuses and timeouts, which
						// lands in the catch below.
						var response = (HttpWebResponse)req.GetResponse();

						string json = "";
						using (StreamReader sr = new StreamReader(response.GetResponseStream()))
						{
							json = sr.ReadToEnd().Trim();

							// For example, https:\/\/host\/a.jpg becomes //host/a.jpg, a
							// scheme-relative link.
							json = json.Replace("https:", "").Replace("\\", "");// escape the image path replacing https: with ""

							JsonSerializer js = new JsonSerializer();
							JsonSerializerSettings jsonSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None, DateTimeZoneHandling = DateTimeZoneHandling.Local };

							
							// DateParseHandling.None keeps date-like JSON strings as strings
							// instead of converting them to DateTime.
							magazineIssuesList = JsonConvert.DeserializeObject<List<MagazineFeed>>(json, jsonSettings);

							// Only a successful parse is cached, so a failure is retried on the
							// next call.
							cache.Set(_cacheKeyMag, magazineIssuesList, DateTime.UtcNow.AddSeconds(cacheSecondsLong));
						}

						return magazineIssuesList;
					}
					catch (Exception ex)
					{
						// The failure is logged with the feed URL and swallowed. The method then
						// returns magazineIssuesList, which is null unless parsing had already
						// succeeded.
						var msg = ex.Message + "::::::FEEDURL USED " + feedurl;
						log.Exception(ex, msg);
						var _msg = ex.Message;
					}
				}
			}
			return magazineIssuesList;
		}
		/// <summary>
		/// Same steps as GetPortalMagazinesListingFeed for PremiumMagazineFeed items, with its own
		/// cache key prefix and the same lifetime and timeout rules.
		/// </summary>
		public List<PremiumMagazineFeed> GetPremiumMagazinesListingFeed(string feedurl)
		{
			var timeoutTime = -1;
			var req = WebRequest.Create(feedurl);
			premiumMagazineIssuesList = new List<PremiumMagazineFeed>();
			var _cacheKeyMag = $"api/premiumMagazineIssuesList/full/{feedurl}";
			premiumMagazineIssuesList = (List<PremiumMagazineFeed>)cache.Get(_cacheKeyMag);

			if (premiumMagazineIssuesList == null)
			{
				if (feedurl != null && feedurl != "")
				{
					try
					{
						//get url time
						if (feedurl.ToLower().Contains("sipfeed"))
						{
							var list = GetGroupSettings(grpCacheKey);
							var time = list.FirstOrDefault(f => f.Key.ToUpper() == "sipfeed_timeout".ToUpper());
							if (time.IsSet() && time.Value != "" && time.Value != null)

							{
								timeoutTime = time.Value.ToInt(-1);
							}
						}

						req = WebRequest.Create(feedurl);
						req.Method = "GET";
						req.ContentType = "text/plain";
						if (timeoutTime > -1)
							req.Timeout = timeoutTime;
						else
							req.Timeout = 100000;

						var response = (HttpWebResponse)req.GetResponse();

						string json = "";
						using (StreamReader sr = new StreamReader(response.GetResponseStream()))
						{
							json = sr.ReadToEnd().Trim();

							json = json.Replace("https:", "").Replace("\\", "");// escape the image path replacing https: with ""

							JsonSerializer js = new JsonSerializer();
							JsonSerializerSettings jsonSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None, DateTimeZoneHandling = DateTimeZoneHandling.Local };

							
							premiumMagazineIssuesList = JsonConvert.DeserializeObject<List<PremiumMagazineFeed>>(json, jsonSettings);

							cache.Set(_cacheKeyMag, premiumMagazineIssuesList, DateTime.UtcNow.AddSeconds(cacheSecondsLong));
						}

						return premiumMagazineIssuesList;
					}
					catch (Exception ex)
					{
						var msg = ex.Message + "::::::FEEDURL USED " + feedurl;
						log.Exception(ex, msg);
						var _msg = ex.Message;
					}
				}
			}
			return premiumMagazineIssuesList;
		}
		/// <summary>
		/// Writes the premium user's details as subkeys of a cookie named PremiumUser plus
		/// websiteID, for example PremiumUser7, and stores the info object in Session. The cookie
		/// is rewritten whether or not the request carried it, which renews its 30-day expiry.
		/// </summary>
		protected void SetCookie(PremiumUserCookieorSessionInfo premiumUserCookieorSessionInfo)
		{
			var _cookieKey = "PremiumUser" + websiteID;
			var _cookieToSet = Request.Cookies.Get(_cookieKey);
			if (_cookieToSet == null)
			{
				Response.Cookies[_cookieKey]["Name"] = premiumUserCookieorSessionInfo.name;
				Response.Cookies[_cookieKey]["Email"] = premiumUserCookieorSessionInfo.email;
				Response.Cookies[_cookieKey]["Token"] = premiumUserCookieorSessionInfo.token;
				Response.Cookies[_cookieKey]["expireIssue"] = premiumUserCookieorSessionInfo.expireIssue;
				Response.Cookies[_cookieKey]["authenticated"] = premiumUserCookieorSessionInfo.authenticated;
				// The expiry is also stored as MM/dd/yyyy text in UTC, because browsers do not
				// send a cookie's Expires value back to the server.
				Response.Cookies[_cookieKey]["cookieExpireDate"] = DateTime.UtcNow.AddDays(30).ToString("MM/dd/yyyy");
				//adding the expire part
				Response.Cookies[_cookieKey].Expires = DateTime.UtcNow.AddDays(30);
				// HttpSessionState.Add overwrites any earlier entry under this name.
				Session.Add("premiumUserCookieorSessionInfo", premiumUserCookieorSessionInfo);
			}
			else
			{

				Response.Cookies[_cookieKey]["Name"] = premiumUserCookieorSessionInfo.name;
				Response.Cookies[_cookieKey]["Email"] = premiumUserCookieorSessionInfo.email;
				Response.Cookies[_cookieKey]["Token"] = premiumUserCookieorSessionInfo.token;
				Response.Cookies[_cookieKey]["expireIssue"] = premiumUserCookieorSessionInfo.expireIssue;
				Response.Cookies[_cookieKey]["authenticated"] = premiumUserCookieorSessionInfo.authenticated;
				Response.Cookies[_cookieKey]["cookieExpireDate"] = DateTime.UtcNow.AddDays(30).ToString("MM/dd/yyyy");
				//adding the expire part
				Response.Cookies[_cookieKey].Expires = DateTime.UtcNow.AddDays(30);
				Session.Add("premiumUserCookieorSessionInfo", premiumUserCookieorSessionInfo);

			}
		}

		/// <summary>
		/// Blanks the subkeys, sets authenticated to false and dates the cookie 30 days in the past
		/// so the browser drops it, then removes the session entry. cookieName has to match the
		/// name SetCookie used, PremiumUser plus websiteID.
		/// </summary>
		public void Logout(string cookieName)
		{
			Response.Cookies[cookieName]["Name"] = "";
			Response.Cookies[cookieName]["Email"] = "";
			Response.Cookies[cookieName]["Token"] = "";
			Response.Cookies[cookieName]["expireIssue"] = "";
			Response.Cookies[cookieName]["authenticated"] = "false";
			Response.Cookies[cookieName]["cookieExpireDate"] = DateTime.UtcNow.AddDays(-30).ToString("MM/dd/yyyy");
			//adding the expire part
			Response.Cookies[cookieName].Expires = DateTime.UtcNow.AddDays(-30);
			Session.Remove("premiumUserCookieorSessionInfo");
		}
	}
}
