/*
 * Assembles a network home page. GetFull loads the page, attaches display and video ad tags, and
 * then fills promo lists from numbered relation slots: one list per weekday plus online exclusive,
 * personality and podcast lists. It then adds a watch-next playlist and a mid-page promo.
 * NetworkHomePageService supplies the base record and the related-item queries through a fresh
 * Database, a stored procedure or a new BaseController. Any exception is logged, and the page, or
 * a new one if loading failed, is returned with cms_name set to FAILED.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using Elsavel.Data;

namespace SyroVia.Web
{
	public class NetworkHomePageController : BaseController
	{
		/// <summary>
		/// The fields are filled in sequence on one object. A throw keeps whatever was already set,
		/// and marks the page FAILED in the catch block.
		/// </summary>
		public Elsavel.Data.NetworkHomePage GetFull(int id, int website_id, int page, int take)
		{
			var returnValue = new Elsavel.Data.NetworkHomePage();
			try
			{
				NetworkHomePageService networkHomePageService = new NetworkHomePageService();
				returnValue = networkHomePageService.GetById(id);
				if (returnValue == null)
				{
					throw new Exception("Content was not returned.");
				}

				//ad tags
				var adTagDisplay_Service = new AdTagDisplayService();
				var ad_tags_list = adTagDisplay_Service.GetAdTagsRelatedToContent(id);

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
				// Slots 12 through 18 map in order to the Monday through Sunday popular show
				// lists, so slot 15, for example, fills popular_show_promo_thu_list.
				var schedulePromo = db.GetRelated(Promo.Category, id, 12).ToPromos();
				if (schedulePromo != null)
				{
					returnValue.popular_show_promo_mon_list = schedulePromo;
				}

				schedulePromo = db.GetRelated(Promo.Category, id, 13).ToPromos();
				if (schedulePromo != null)
				{
					returnValue.popular_show_promo_tue_list = schedulePromo;
				}

				schedulePromo = db.GetRelated(Promo.Category, id, 14).ToPromos();
				if (schedulePromo != null)
				{
					returnValue.popular_show_promo_wed_list = schedulePromo;
				}

				schedulePromo = db.GetRelated(Promo.Category, id, 15).ToPromos();
				if (schedulePromo != null)
				{
					returnValue.popular_show_promo_thu_list = schedulePromo;
				}

				schedulePromo = db.GetRelated(Promo.Category, id, 16).ToPromos();
				if (schedulePromo != null)
				{
					returnValue.popular_show_promo_fri_list = schedulePromo;
				}
				schedulePromo = db.GetRelated(Promo.Category, id, 17).ToPromos();
				if (schedulePromo != null)
				{
					returnValue.popular_show_promo_sat_list = schedulePromo;
				}

				schedulePromo = db.GetRelated(Promo.Category, id, 18).ToPromos();
				if (schedulePromo != null)
				{
					returnValue.popular_show_promo_sun_list = schedulePromo;
				}

				// Slot 2 fills the online exclusive list and slot 3 the personality list; only
				// null is skipped, so empty lists are assigned.
				var onlineExclusivePromo = db.GetRelated(Promo.Category, id, 2).ToPromos();
				if (onlineExclusivePromo != null)
				{
					returnValue.online_exclusive_show_promo_list = onlineExclusivePromo;
				}

				var personalityPromo = db.GetRelated(Promo.Category, id, 3).ToPromos();
				if (personalityPromo != null)
				{
					returnValue.personality_promo_list = personalityPromo;
				}

				var podCastPromo = db.GetRelated(Promo.Category, id, 4).ToPromos();
				// The podcast list from slot 4 is assigned only when it holds at least one promo.
				if (podCastPromo.Count > 0)
				{
					returnValue.podcast_promo_list = podCastPromo;
				}

				//Watch Next
				var watchNext = db.GetRelated(Video.Category, id, 19).ToVideosPremiumFilter();
				// The watch-next playlist from slot 19 is kept only when the filtered list is
				// non-empty.
				if (watchNext != null && watchNext.Count > 0)
				{
					returnValue.Watch_Next_Video_Playlist = watchNext;
				}

				//Mid page Promo
				var pgpromo = db.GetRelated(Promo.Category, id, 21).ToPromo();
				if (pgpromo != null)
				{
					// A promo object with an id of 0 or less is not attached, so midpage_promo
					// stays unset unless slot 21 holds a real record.
					if (pgpromo.id > 0)
					{
						returnValue.midpage_promo = pgpromo;
					}
				}
			}
			catch (Exception ex)
			{
				log.Exception(ex, "Content Page Error");
				// If GetById returned null, a new page is created here so that the FAILED marker
				// can be set.
				returnValue = returnValue ?? new Elsavel.Data.NetworkHomePage();
				returnValue.cms_name = "FAILED";
				returnValue.cms_description = "Exception: " + ex.Message;
			}
			return returnValue;
		}

	}

	/// <summary>
	/// Each method runs one read and converts the rows to NetworkHomePage or ArticleListing
	/// objects, opening a new connection object per call.
	/// </summary>
	public class NetworkHomePageService
	{
		public Elsavel.Data.NetworkHomePage GetById(int id)
		{
			Elsavel.Data.NetworkHomePage returnValue = new Elsavel.Data.NetworkHomePage();
			Elsavel.Data.Database data = new Database();

			returnValue = data.Get(id).ToNetworkHomePage();

			return returnValue;
		}

		public List<Elsavel.Data.NetworkHomePage> GetRelatedContent(int category, int id)
		{
			List<Elsavel.Data.NetworkHomePage> returnValue = new List<Elsavel.Data.NetworkHomePage>();
			Elsavel.Data.Database data = new Database();

			returnValue = data.GetRelated(category, id, -1).ToNetworkHomePages();

			return returnValue;
		}
		public List<Elsavel.Data.NetworkHomePage> GetRelatedByCategoryId(int parent_category_id, int child_category_id, int category_id)
		{
			List<Elsavel.Data.NetworkHomePage> returnValue = new List<Elsavel.Data.NetworkHomePage>();
			Elsavel.Data.Database data = new Database();

			Elsavel.Data.Sproc sp = new Elsavel.Data.Sproc("get_reverse_related");
			returnValue = sp.Parameter("@parent_category", parent_category_id)
			   .Parameter("@child_category", child_category_id)
			   .Parameter("@id", category_id)
			   .Parameter("@subcontentType", -1)
			   .GetTable().ToNetworkHomePages();

			return returnValue;
		}

		public List<Elsavel.Data.NetworkHomePage> GetNetworkHomePagesByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
		{
			List<Elsavel.Data.NetworkHomePage> returnValue = new List<Elsavel.Data.NetworkHomePage>();
			BaseController baseController = new BaseController();
			returnValue = baseController.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "no-hero").ToNetworkHomePages();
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
