/*
 * Exposes menu data over Web API, with each action delegating to MenuService, and for website
 * menus also to Database, and turning failures into a logged placeholder result. Errors are caught
 * in the same method, including the null or empty results the actions throw on themselves and
 * failed token checks. They are logged and returned as a single item whose cms_name is "FAILED"
 * and whose cms_description carries the exception message. Callers therefore tell success from
 * failure by that marker, not by an HTTP error.
 */
using System.Linq;
using System.Web.Http;
using System.Net.Http;
using System;
using System.Collections.Generic;
using Elsavel.Data;

namespace SyroVia.Web
{
    
    public class MenuController : BaseController
    {

        
        public MenuItems[] Get(int menu_id)
        {
            try
            {


                var items = new MenuItems[] { };
                MenuService _service = new MenuService();
                items = _service.GetMenuItemsById(menu_id);
                // Only null counts as a failure here; an empty array is returned as is, unlike
                // GetRelatedMenus, which also rejects an empty list.
                if (items == null)
                {
                    throw new Exception("No menu items were returned.");
                }                
                return items;
            }
            catch (Exception ex)
            {
                // The throw above lands in this catch, so the caller gets a one-element array,
                // e.g. cms_name "FAILED" and cms_description "Exception: No menu items were
                // returned.".
                log.Exception(ex, "Website Listing");
                var items = new List<MenuItems>();
                var item = new MenuItems();
                item.cms_name = "FAILED";
                item.cms_description = "Exception: " + ex.Message;
                items.Add(item);
                return items.ToArray();
            }

        }
        [System.Web.Http.Route("api/menu/related/{category}/{menu_id}/{tk=null}/{start?}/{take?}")]
        public List<MenuItems> GetRelatedMenus(int category, int menu_id, string tk, int start = 0, int take = 0)
        {
            try
            {
                // The token check comes first, so a bad or missing tk yields the FAILED item
                // before MenuService is called.
                if (!ValidToken(tk))
                {
                    throw new Exception("Token mismatch or token not present.");
                }
                var items = new List<MenuItems>();
                MenuService _service = new MenuService();
                items = _service.GetRelatedMenu(category, menu_id);
                if (items == null || items.Count == 0)
                {
                    throw new Exception("No related menu items were returned.");
                }
                return items;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Menu Listing Error");
                var items = new List<MenuItems>();
                var item = new MenuItems();
                item.cms_name = "FAILED";
                item.cms_description = "Exception: " + ex.Message;
                items.Add(item);
                return items;
            }

        }

        public List<Menu> GetMenusForWebsite(int website_id, int start, int take)
        {
            try
            {
                MenuService _service = new MenuService();
                var items = _service.GetMenusbyWebsiteId(website_id);
                
                    // Builds a two-level tree: each website menu gets its related items, each item
                    // gets the menu related to it, and that menu gets its own items. This costs
                    // one GetRelated query per item plus one GetRelatedMenu call per linked menu.
                    foreach (var item in items)
                    {
                        var related_items = new List<MenuItems>();
                        var database = new Database();
                        related_items = _service.GetRelatedMenu(MenuItems.Category, item.id);
                        foreach (var mitem in related_items)
                        {
                            var related_menus = database.GetRelated(Menu.Category, mitem.id, -1).ToMenu();
                            if (related_menus != null)
                            {
                                // An item is given a nested menu only when one is found; items
                                // without one are left unchanged.
                                mitem.menu = related_menus;
                                var child_menu_items = _service.GetRelatedMenu(MenuItems.Category, related_menus.id);
                                if (child_menu_items != null)
                                {
                                    mitem.menu.ArrayOfMenuItems = child_menu_items.ToArray();
                                }
                            }
                        }
                        // The array is filled only after every item in the list has had its nested
                        // menu attached by the inner loop.
                        item.ArrayOfMenuItems = related_items.ToArray();

                    }
                
                // A null list would already have thrown in the foreach above and landed in the
                // same catch, so this check mainly rejects an empty list.
                if (items == null || items.Count == 0)
                {
                    throw new Exception("No related menu items were returned.");
                }
                return items;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Menu Listing Error");
                var item = new Menu();
                var items = new List<Menu>();
                item.cms_name = "FAILED";
                item.cms_description = "Exception: " + ex.Message;
                items.Add(item);
                return items;
            }
        }

        [System.Web.Http.Route("api/menu/related/category/{website_id}/{category_id}/{parent_category_id}/{child_category_id}/{tk=null}")]
        public List<Menu> GetByRelatedCategory(int category_id, int parent_category_id, int child_category_id, string tk)
        {
            Menu menu = new Menu();
            var menus = new List<Menu>();
            try
            {
                if (!ValidToken(tk))
                {
                    throw new Exception("Token mismatch or token not present.");
                }

                MenuService _service = new MenuService();
                // The argument order differs from this method's parameters: category_id is passed
                // last, matching MenuService's (parent, child, category) signature.
                var list = _service.GetRelatedByCategoryId(parent_category_id, child_category_id, category_id);
                if (list == null)
                {
                    throw new Exception("Content was not returned.");
                }                        
                // Results are copied into menus, which is returned after the try block; an empty
                // list passes through as an empty result, not as a failure.
                foreach (var item in list)
                {
                    menus.Add(item);
                }
            }
            catch (Exception ex)
            {
                // The same exception is logged twice, under two labels, before the FAILED menu is
                // returned.
                log.Exception(ex, "Listing Page Error");

                log.Exception(ex, "Menu Listing Error");
                var item = new Menu();
                var items = new List<Menu>();
                item.cms_name = "FAILED";
                item.cms_description = "Exception: " + ex.Message;
                items.Add(item);
                return items;
            }

            return menus;
        }

        public MenuItems GetRelatedMenuItem(int menuid, int subcontentType = -1)
        {
            try
            {

               
                var items = new MenuItems();
                MenuService _service = new MenuService();
                // subcontentType defaults to -1 and is passed through; the service returns the
                // first related item or null, and null becomes the FAILED item.
                items = _service.GetMenuItemsRelatedToContent(menuid, subcontentType);
                if (items == null)
                {
                    throw new Exception("No related menu items were returned.");
                }
                return items;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Menu Listing Error");
                var item = new MenuItems();
                item.cms_name = "FAILED";
                item.cms_description = "Exception: " + ex.Message;
                return item;
            }

        }
    }
}
