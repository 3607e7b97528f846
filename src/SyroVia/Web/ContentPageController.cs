/*
 * Serves content pages as Web API actions. Get returns the bare record. GetFull loads the record
 * and then attaches ad tags, a featured menu with its items, three menus chosen by relation slot,
 * and a promo and a video. GetRelated returns the pages related to an item. ContentPageService
 * does the page reads, each through its own Database, while GetFull also reads through the
 * inherited db. Every action logs any exception and returns a ContentPage whose cms_name is FAILED
 * and whose cms_description carries the message, so callers must check cms_name rather than expect
 * an HTTP error.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Hosting;
using System.Web.Http;
using Elsavel.Data;

namespace SyroVia.Web
{
	public class ContentPageController : BaseController
	{

		public Elsavel.Data.ContentPage Get(int id)
		{

			try
			{
				var returnValue = new Elsavel.Data.ContentPage();

				if (returnValue == null)
				{
					throw new Exception("Content was not returned.");
				}
				// The page comes straight from ContentPageService; any exception it raises is
				// caught below and becomes the FAILED page.
				return new ContentPageService().GetContentById(id); 
			}
			catch (Exception ex)
			{
				log.Exception(ex, "Content Page Error");
				Elsavel.Data.ContentPage errorreturnValue = new Elsavel.Data.ContentPage();
				errorreturnValue.cms_name = "FAILED";
				errorreturnValue.cms_description = "Exception: " + ex.Message;
				return errorreturnValue;
			}
		}

		/// <summary>
		/// Optional pieces are assigned only when their lookup yields something, so the loaded page
		/// keeps its own values for those fields otherwise. Any exception in any step discards
		/// everything gathered so far, and a fresh FAILED page is returned instead.
		/// </summary>
		public Elsavel.Data.ContentPage GetFull(int id)
		{

			try
			{
				var returnValue = new Elsavel.Data.ContentPage();

				returnValue = new ContentPageService().GetContentById(id);

				//ad tags
				var adTagDisplay_Service = new AdTagDisplayService();
				var ad_tags_list = adTagDisplay_Service.GetAdTagsRelatedToContent(id);

				// An empty ad tag list is treated like null and leaves ad_tag_list as the loaded
				// page had it.
				if (ad_tags_list != null && ad_tags_list.Count > 0)
				{
					returnValue.ad_tag_list = ad_tags_list;
				}

				//menus

				var menu_service = new MenuService();

				// The menu in relation slot 10 is the featured one. Its item list, fetched next
				// with the featured menu's id, is hung beneath main_menu_item as secondary_menus.
				var featured_menu = menu_service.GetMenuRelatedToContent(id, 10);

				if (featured_menu != null)
				{
					var featured_menu_item_list_check = menu_service.GetMenuItemsListRelatedToContent(featured_menu.id, 0);

					List<MenuItems> featured_menu_items_list = new List<MenuItems>();

					if (featured_menu_item_list_check != null && featured_menu_item_list_check.Count > 0)
					{
						// Only the first element returned for the featured menu id is used as
						// main_menu_item.
						var featured_menu_item = menu_service.GetMenuItemsById(featured_menu.id);
						if (featured_menu_item.Length > 0)
							returnValue.main_menu_item = featured_menu_item[0];

						featured_menu_items_list = featured_menu_item_list_check;
						if (featured_menu_items_list.Count > 0)
							returnValue.main_menu_item.secondary_menus = featured_menu_items_list;

					}
				}

				//get main menu
				var Menu_list2 = menu_service.GetMenuAndChildrenRelatedToContent(id, 6);
				// Slots 6, 7 and 9 fill sub_menu, tertiary_menu and forth_menu in turn, and only
				// the first menu of each result is kept.
				var main_menu = Menu_list2.FirstOrDefault();

				if (main_menu != null)
				{
					returnValue.sub_menu = main_menu;
				}

				//get right rail menu
				var Menu_list3 = menu_service.GetMenuAndChildrenRelatedToContent(id, 7);
				var right_rail_menu = Menu_list3.FirstOrDefault();

				if (right_rail_menu != null)
				{
					returnValue.tertiary_menu = right_rail_menu;
				}

				//get footer menu
				var Menu_list4 = menu_service.GetMenuAndChildrenRelatedToContent(id, 9);
				var footer_menu = Menu_list4.FirstOrDefault();

				if (footer_menu != null)
				{
					returnValue.forth_menu = footer_menu;
				}

				//get promo
				var promo = db.GetRelated(Promo.Category, id, -1).ToPromo();
				if (promo != null)
				{
					returnValue.promo = promo;
				}

				//Get Video
				var video = db.GetRelated(Video.Category, id, -1).ToVideo();
				if (video != null)
				{
					returnValue.video = video;
				}


				if (returnValue == null)
				{
					throw new Exception("Content was not returned.");
				}
				return returnValue;
			}
			catch (Exception ex)
			{
				log.Exception(ex, "Content Page Error");
				Elsavel.Data.ContentPage errorreturnValue = new Elsavel.Data.ContentPage();
				errorreturnValue.cms_name = "FAILED";
				errorreturnValue.cms_description = "Exception: " + ex.Message;
				return errorreturnValue;
			}
		}

		[HttpGet]
		public List<Elsavel.Data.ContentPage> GetRelated(int category, int id, int start = 0, int take = 0)
		{

			try
			{
				var returnValue = new List<ContentPage>();

				// The category argument is passed through unchanged, so the caller chooses which
				// kind of related content is returned for the given id.
				returnValue = new ContentPageService().GetRelatedContent(category, id);

				// An empty result is turned into an exception, so the catch below returns a
				// one-element list holding a FAILED page; the caller never receives an empty list.
				if (returnValue == null || returnValue.Count == 0)
				{
					throw new Exception("No related articles were returned.");
				}

				return returnValue;
			}
			catch (Exception ex)
			{
				log.Exception(ex, "Related Content Error");
				Elsavel.Data.ContentPage errorreturnValue = new Elsavel.Data.ContentPage();
				List<Elsavel.Data.ContentPage> errorReturnValue = new List<Elsavel.Data.ContentPage>();

				errorreturnValue.cms_name = "FAILED";
				errorreturnValue.cms_description = "Exception: " + ex.Message;
				errorReturnValue.Add(errorreturnValue);
				return errorReturnValue;
			}
		}

	}

	/// <summary>
	/// Each method opens a new Database, runs one read and converts the rows to ContentPage
	/// objects. The controllers create a new service per request, so nothing is shared between
	/// calls.
	/// </summary>
	public class ContentPageService
	{
		public Elsavel.Data.ContentPage GetContentById(int id)
		{
			Elsavel.Data.ContentPage returnValue = new Elsavel.Data.ContentPage();
			Elsavel.Data.Database data = new Database();

			// The empty ContentPage built above is always replaced by whatever ToContentPage
			// returns for this id.
			returnValue = data.Get(id).ToContentPage();

			return returnValue;
		}

		public List<Elsavel.Data.ContentPage> GetRelatedContent(int category, int id)
		{
			List<Elsavel.Data.ContentPage> returnValue = new List<Elsavel.Data.ContentPage>();
			Elsavel.Data.Database data = new Database();

			returnValue = data.GetRelated(category, id, -1).ToContentPages();

			return returnValue;
		}

	}
}
