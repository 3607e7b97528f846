/*
 * Assembles a magazine home page. GetFull loads the page by id, then attaches ad tags, two menus,
 * a series of promos, videos and playlists, a show, a listing page, and several article and video
 * lists, each taken from a numbered relation slot. The inherited db handles most slot reads, while
 * the menu, article listing and video services handle the rest. MagazineHomePageService supplies
 * the base record and the related-item queries. Any failure is logged and marked on the result
 * through cms_name and cms_description, rather than surfacing as an HTTP error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using Elsavel.Data;

namespace SyroVia.Web
{
	public class MagazineHomePageController : BaseController
	{
		/// <summary>
		/// The steps run in a fixed order on one object. If a step throws, the fields set before it
		/// stay on the returned page, and the page is marked FAILED.
		/// </summary>
		public Elsavel.Data.MagazineHomePage GetFull(int id, int website_id, int page, int take)
		{
			var returnValue = new Elsavel.Data.MagazineHomePage();
			try
			{
				MagazineHomePageService magazineHomePageService = new MagazineHomePageService();
				returnValue = magazineHomePageService.GetById(id);

				// A missing page ends the work here. returnValue is then null, which is why the
				// catch block has to build a new object.
				if (returnValue == null)
				{
					throw new Exception("Content was not returned.");
				}

				//ad tags
				var adTagDisplay_Service = new AdTagDisplayService();
				var ad_tags_list = adTagDisplay_Service.GetAdTagsRelatedToContent(id);

				// Unlike the content page, an empty ad tag list is still assigned here; only null
				// is skipped.
				if (ad_tags_list != null)
				{
					returnValue.ad_tag_list = ad_tags_list;
				}

				//ad tags - video ads
				var adTagVideoService = new AdTagVideoService();
				var video_ad_tags_list = adTagVideoService.GetAdTagsRelatedToContent(id);

				if (video_ad_tags_list != null)
				{
					returnValue.videoad_tag_list = video_ad_tags_list;
				}


				//menus

				var menu_service = new MenuService();

				//get inside latest menu
				var Menu_list3 = menu_service.GetMenuAndChildrenRelatedToContent(id, 8);
				// Slot 8 feeds Inside_Latest_Menu and slot 9 feeds More_Menu, keeping only the
				// first menu of each result.
				var inside_latest_menu = Menu_list3.FirstOrDefault();

				if (inside_latest_menu != null)
				{
					returnValue.Inside_Latest_Menu = inside_latest_menu;
				}




				//get more menu
				menu_service = new MenuService();

				var Menu_list2 = menu_service.GetMenuAndChildrenRelatedToContent(id, 9);
				var more_menu = Menu_list2.FirstOrDefault();

				if (more_menu != null)
				{
					returnValue.More_Menu = more_menu;
				}


				//Promos

				var promo = db.GetRelated(Promo.Category, id, 3).ToPromo();
				if (promo != null)
				{
					returnValue.Preview_Promo = promo;
				}

				var promo1 = db.GetRelated(Promo.Category, id, 4).ToPromo();
				if (promo1 != null)
				{
					returnValue.TV_Promo = promo1;
				}

				var promo2 = db.GetRelated(Promo.Category, id, 7).ToPromo();
				if (promo2 != null)
				{
					returnValue.Mailing_List_Promo = promo2;
				}

				var promo3 = db.GetRelated(Promo.Category, id, 6).ToPromo();
				if (promo3 != null)
				{
					returnValue.Subscribe_Promo = promo3;
				}

				var promo4 = db.GetRelated(Promo.Category, id, 10).ToPromo();
				if (promo4 != null)
				{
					returnValue.WarMode_Promo = promo4;
				}

				var promo6 = db.GetRelated(Promo.Category, id, 5).ToPromo();
				if (promo6 != null)
				{
					returnValue.Podcast_Promo = promo6;
				}

				//get online exclusive  
				var onlinePromo = db.GetRelated(Promo.Category, id, 21).ToPromos();
				// Online_Exclusive_Promos is set only when slot 21 yields at least one promo.
				if (onlinePromo.Count > 0)
				{
					returnValue.Online_Exclusive_Promos = onlinePromo;
				}

				//get tv video
				var video = db.GetRelated(Video.Category, id, 11).ToVideo();
				if (video != null)
				{
					returnValue.TV_Video = video;
				}

				//get show
				var show = db.GetRelated(Show.Category, id, 12).ToShow();
				if (show != null)
				{
					returnValue.Show = show;
				}

				//Article Video Playlist
				var videoPlalist = db.GetRelated(Video.Category, id, 13).ToVideosPremiumFilter();
				// The playlists from slots 13 and 14 are kept only when the filtered list holds at
				// least one video.
				if (videoPlalist != null && videoPlalist.Count > 0)
				{
					returnValue.Article_Video_Playlist = videoPlalist;
				}

				//Watch Next
				var watchNext = db.GetRelated(Video.Category, id, 14).ToVideosPremiumFilter();
				if (watchNext != null && watchNext.Count > 0)
				{
					returnValue.Watch_Next_Video_Playlist = watchNext;
				}

				var singleIssueCTA = db.GetRelated(Promo.Category, id, 22).ToPromo();
				if (singleIssueCTA != null)
				{
					returnValue.Mag_Single_Issue_Promo = singleIssueCTA;
				}

				//get genre magazine listing page
				var listing = db.GetRelated(ListingPage.Category, id, 23).ToListingPage();
				if (listing != null)
				{
					returnValue.Genre_Magazine_ListingPage = listing;
				}

				//top carousel articles
				var articleListing_Service = new ArticleListingService();
				List<ArticleListing> topArticleCarousel = new List<ArticleListing>();
				// The top carousel uses the fixed order name RelatedOrderBySeq. The article
				// lookups that follow pass the page's own listing_order, so their ordering depends
				// on what GetById loaded.
				topArticleCarousel = articleListing_Service.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 1, "RelatedOrderBySeq", 4, 1, 0);
				if (topArticleCarousel != null && topArticleCarousel.Count > 0)
				{
					returnValue.Top_Articles_Carousel = topArticleCarousel;
				}

				//get our family, podcast sidebar
				List<ArticleListing> articleList = new List<ArticleListing>();
				// From_Our_Family_Articles is assigned without a check, so a null or empty result
				// replaces whatever the page held.
				articleList = articleListing_Service.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 2, returnValue.listing_order, 3, 1, 0);
				returnValue.From_Our_Family_Articles = articleList;

				//get Recommended Articles

				var recommendedArticle = articleListing_Service.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 16, returnValue.listing_order, 30, 1, 0);
				if (recommendedArticle != null && recommendedArticle.Count > 0)
				{
					returnValue.Recommended_Articles = recommendedArticle;
				}

				//get Trending Articles

				var trendingArticle = articleListing_Service.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 17, returnValue.listing_order, 30, 1, 0);
				if (trendingArticle != null && trendingArticle.Count > 0)
				{
					returnValue.Trending_Articles = trendingArticle;
				}


				var videoService = new VideoService();
				//get Recommended Videos 
				var recommendedVideo = videoService.GetRelatedContent(Video.Category, returnValue.id, 18, 99, 0);
				if (recommendedVideo != null && recommendedVideo.Count > 0)
				{
					returnValue.Recommended_Videos = recommendedVideo;
				}

				//get Trending Videos
				var trendingVideo = videoService.GetRelatedContent(Video.Category, returnValue.id, 19, 99, 0);
				if (trendingVideo != null && trendingVideo.Count > 0)
				{
					returnValue.Trending_Videos = trendingVideo;
				}


				//get Editorial & Related Videos
				var EditorialVideo = videoService.GetRelatedContent(Video.Category, returnValue.id, 20 , 99, 0);
				if (EditorialVideo != null && EditorialVideo.Count > 0)
				{
					returnValue.Editorial_Related_Videos = EditorialVideo;
				}

				// The promo variable is reused for slots 24 and 25, which feed the editorial
				// magazine and go-premium subscribe promos.
				promo = db.GetRelated(Promo.Category, returnValue.id, 24).ToPromo();
				if (promo != null)
				{
					returnValue.Editorial_Magazine_Subscribe_Promo = promo;
				}

				promo = db.GetRelated(Promo.Category, returnValue.id, 25).ToPromo();
				if (promo != null)
				{
					returnValue.Go_Premium_Subscribe_Promo = promo;
				}

			}
			catch (Exception ex)
			{
				log.Exception(ex, "Content Page Error");
				// If GetById returned null, a new page is created; otherwise the partly filled
				// page is kept and marked FAILED.
				returnValue = returnValue ?? new Elsavel.Data.MagazineHomePage();
				returnValue.cms_name = "FAILED";
				returnValue.cms_description = "Exception: " + ex.Message;
			}
			return returnValue;
		}

	}
	/// <summary>
	/// Provides data access for magazine home pages. Each read uses a fresh Database, a stored
	/// procedure or a new BaseController, and converts the rows to the needed type.
	/// </summary>
	public class MagazineHomePageService
	{
		public Elsavel.Data.MagazineHomePage GetById(int id)
		{
			Elsavel.Data.MagazineHomePage returnValue = new Elsavel.Data.MagazineHomePage();
			Elsavel.Data.Database data = new Database();

			returnValue = data.Get(id).ToMagazineHomePage();

			return returnValue;
		}

		public List<Elsavel.Data.MagazineHomePage> GetRelatedContent(int category, int id)
		{
			List<Elsavel.Data.MagazineHomePage> returnValue = new List<Elsavel.Data.MagazineHomePage>();
			Elsavel.Data.Database data = new Database();

			returnValue = data.GetRelated(category, id, -1).ToMagazineHomePages();

			return returnValue;
		}

		public List<Elsavel.Data.MagazineHomePage> GetRelatedByCategoryId(int parent_category_id, int child_category_id, int category_id)
		{
			List<Elsavel.Data.MagazineHomePage> returnValue = new List<Elsavel.Data.MagazineHomePage>();
			Elsavel.Data.Database data = new Database();

			// Sends the three ids to get_reverse_related as parent category, child category and
			// id, with @subcontentType fixed at -1.
			Elsavel.Data.Sproc sp = new Elsavel.Data.Sproc("get_reverse_related");
			returnValue = sp.Parameter("@parent_category", parent_category_id)
			   .Parameter("@child_category", child_category_id)
			   .Parameter("@id", category_id)
			   .Parameter("@subcontentType", -1)
			   .GetTable().ToMagazineHomePages();

			return returnValue;
		}

		public List<Elsavel.Data.MagazineHomePage> GetMagazineHomePagesByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
		{
			List<Elsavel.Data.MagazineHomePage> returnValue = new List<Elsavel.Data.MagazineHomePage>();
			BaseController baseController = new BaseController();
			// The two listing queries differ only in the "no-hero" or "hero" string they pass and
			// in the type the rows are converted to.
			returnValue = baseController.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "no-hero").ToMagazineHomePages();
			return returnValue;
		}

		public List<Elsavel.Data.ArticleListing> GetArticlesByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
		{
			List<Elsavel.Data.ArticleListing> returnValue = new List<Elsavel.Data.ArticleListing>();
			BaseController baseController = new BaseController();
			returnValue = baseController.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "hero").ToArticleListings();
			return returnValue;
		}
	}
}
