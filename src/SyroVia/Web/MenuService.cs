/*
 * Reads menus and menu items through Database.GetRelated, keyed by a category constant and an id,
 * and converts the rows with ToMenus, ToMenu or ToMenuItemss. Two methods assemble a menu tree by
 * repeating GetRelated down two levels. The single-result lookups return the first row or null
 * instead of an empty list. Each method opens its own Database, so no state is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class MenuService
    {

        
        public MenuItems[] GetMenuItemsById(int menu_id)
        {
            var list = new List<MenuItems>();
            var database = new Database();
            // The converted list is copied to an array for the controller's array-returning Get
            // action.
            list = database.Get(menu_id).ToMenuItemss();
            return list.ToArray();
        }

        public List<MenuItems> GetRelatedMenu(int info_type, int menu_id)
        {
            var list = new List<MenuItems>();
            var database = new Database();
            // info_type is passed as the category for GetRelated, with subcontent type fixed at
            // -1.
            list = database.GetRelated(info_type, menu_id, -1).ToMenuItemss();
            return list;
        }

        public List<Menu> GetMenuAndChildrenRelatedToContent(int id, int subcontentType = -1)
        {
            var database = new Database();
            // Only this top-level query uses subcontentType; the nested lookups below fix it at
            // -1.
            var parent_menus = database.GetRelated(Menu.Category, id, subcontentType).ToMenus();
            foreach (var item in parent_menus)
            {
                var related_items = new List<MenuItems>();
                related_items = GetRelatedMenu(MenuItems.Category, item.id);
                foreach (var mitem in related_items)
                {
                    // Each item may link to one menu; when it does, that menu's own items are
                    // loaded, giving two levels of items under each parent menu.
                    var related_menus = database.GetRelated(Menu.Category, mitem.id, -1).ToMenu();
                    if (related_menus != null)
                    {
                        mitem.menu = related_menus;
                        var child_menu_items = GetRelatedMenu(MenuItems.Category, related_menus.id);
                        if (child_menu_items != null)
                        {
                            mitem.menu.ArrayOfMenuItems = child_menu_items.ToArray();
                            // Both forms are kept: ArrayOfMenuItems is a copied array, while
                            // child_menu_items shares the list instance, so later edits to the
                            // list show only in child_menu_items.
                            mitem.menu.child_menu_items = child_menu_items;
                        }
                    }
                }
                item.ArrayOfMenuItems = related_items.ToArray();
                item.child_menu_items = related_items;
            }
            return parent_menus;
        }

        public List<Menu> GetRelatedMenus(int id, int subcontentType = -1)
        {
            var database = new Database();
            // Builds the same tree as GetMenuAndChildrenRelatedToContent, using identical steps.
            var parent_menus = database.GetRelated(Menu.Category, id, subcontentType).ToMenus();
            foreach (var item in parent_menus)
            {
                var related_items = new List<MenuItems>();
                related_items = GetRelatedMenu(MenuItems.Category, item.id);
                foreach (var mitem in related_items)
                {
                    var related_menus = database.GetRelated(Menu.Category, mitem.id, -1).ToMenu();
                    if (related_menus != null)
                    {
                        mitem.menu = related_menus;
                        var child_menu_items = GetRelatedMenu(MenuItems.Category, related_menus.id);
                        if (child_menu_items != null)
                        {
                            mitem.menu.ArrayOfMenuItems = child_menu_items.ToArray();
                            mitem.menu.child_menu_items = child_menu_items;
                        }
                    }
                }
                item.ArrayOfMenuItems = related_items.ToArray();
                item.child_menu_items = related_items;
            }
            return parent_menus;
        }

        public List<Menu> GetMenusbyWebsiteId(int website_id)
        {
            var list = new List<Menu>();
            var database = new Database();
            list = database.GetRelated(Menu.Category, website_id, -1).ToMenus();
            return list;
        }

        public List<Menu> GetRelatedByCategoryId(int parent_category_id, int child_category_id, int category_id)
        {
            var list = new List<Menu>();
            var database = new Database();
            var sproc = new Sproc("get_reverse_related");
            // Uses the same stored procedure and parameter mapping as
            // ListingPageService.GetRelatedByCategoryId, with the rows converted to Menu instead.
            list = sproc.Parameter("@parent_category", parent_category_id)
                .Parameter("@child_category", child_category_id)
                .Parameter("@id", category_id)
                .Parameter("@subcontentType", -1)
                .GetTable().ToMenus();
            return list;
        }

        public MenuItems GetMenuItemsRelatedToContent(int id, int subcontentType = -1)
        {
            var database = new Database();
            var content = database.GetRelated(MenuItems.Category, id, subcontentType).ToMenuItemss();
            // Returns only the first related item, or null when there is none; callers test for
            // null rather than for an empty result.
            if (content.Count > 0) return content[0]; else return null;

        }

        public List<MenuItems> GetMenuItemsListRelatedToContent(int id, int subcontentType = -1)
        {
            var database = new Database();
            var content = database.GetRelated(MenuItems.Category, id, subcontentType).ToMenuItemss();
            // An empty result becomes null, so callers must check for null rather than for Count.
            if (content.Count > 0) return content; else return null;

        }


        public Menu GetMenuRelatedToContent(int id, int subcontentType = -1)
        {
            var database = new Database();
            var content = database.GetRelated(Menu.Category, id, subcontentType).ToMenus();
            // Like the item lookup above, this yields the first related menu or null.
            if (content.Count > 0) return content[0]; else return null;

        }

    }
}
