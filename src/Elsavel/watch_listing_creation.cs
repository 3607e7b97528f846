/*
 * For the website chosen in the dropdown, one button click writes the video listing setup: an
 * "All" and a "Trending" listing page, their menu items, several menus, and then, for each
 * subgenre row of that site, a listing page with its own menu item and breadcrumb menu. Each
 * record is written with db.Insert and then linked to others through the "relate" stored
 * procedure, which takes a related id and category, a content id and a subcontent type.
 * createBtn_Click stores the loaded site in _website before calling CreateMenuItem and CreateMenu,
 * and both helpers read its display_name_headline. Inserts always come before the relate calls
 * that use their ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Elsavel.Admin.Authentication;
using System.Data.SqlClient;
using Elsavel.Data;
using System.Web.Security.AntiXss;
using Elsavel;
using System.Security.Policy;

namespace Elsavel
{
    public partial class Watch_Listing_Creation : compass_base_page
    {
        /// <summary>
        /// This single instance is shared by every query, insert and relate call on the page, and
        /// it is built without a connection argument.
        /// </summary>
        Database db = new Elsavel.Data.Database();
        /// <summary>
        /// Read from appSettings each time a page instance is created.
        /// </summary>
        String CompassConnectionStringASPNET = System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"];
        
        public int WebsiteId { get; set; }
        public int ArticleContentId { get; set; }

        /// <summary>
        /// Set in createBtn_Click. CreateMenuItem and CreateMenu read its display_name_headline, so
        /// they must only run after it is assigned.
        /// </summary>
        public Website _website { get; set; }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The dropdown is filled only on the first load. On postbacks, its items and selection
            // come back from view state, which the click handler depends on.
            if (!IsPostBack)
            {
                CompassMenuItemRepository cmr = new CompassMenuItemRepository();
                DataTable dt = cmr.GetWebsites();
                ListItem li;
                // The "Select" entry has value 0, and createBtn_Click treats 0 as "no website
                // chosen".
                li = new ListItem() { Text = "Select", Value = "0" };
                selectWebsite.Items.Add(li);
                foreach (DataRow row in dt.Rows)
                {
                    // Each site is shown by its linkline text, with its id as the value.
                    li = new ListItem() { Text = row["linkline"].ToString(), Value = row["id"].ToString() };
                    selectWebsite.Items.Add(li);
                }

            }


        }
        

        /// <summary>
        /// Returns the distinct id, linkline and headline of stories rows with category 114 for the
        /// given site. Each returned row drives one pass of the subgenre loop in createBtn_Click.
        /// </summary>
        public DataTable GetSubgenres(int WebsiteID)
        {
            var sqlQuery = @"select distinct 
                id, linkline, headline
                from stories 
                where category=114
                    and intdata2=@WebsiteId";
            return db.Query(sqlQuery).Parameter("@WebsiteId", WebsiteID).GetTable();
        }


        protected void createBtn_Click(object sender, EventArgs e)
        {
            // Example: leaving "Select" chosen gives 0, so the message is set and nothing is
            // written.
            if (selectWebsite.SelectedValue.ToInt().Equals(0))
            {
                message.Text = "No website selected.";
                return;
            }
            var websiteId = selectWebsite.SelectedValue.ToInt();
            
            // The subgenre list is read before any insert, so it reflects the state before this
            // run.
            var subgenres = GetSubgenres(websiteId);
                
            Helper h = new Helper();
            // This must come before everything below, because every label, and both helpers, use
            // _website.display_name_headline.
            _website = db.Get(websiteId).ToWebsite();



            ////    WATCH LISTINGS
            ////    WATCH LISTINGS
            ////    WATCH LISTINGS
            ////    WATCH LISTINGS
            var listingPage = new ListingPage()
            {
                website = websiteId,
                cms_name = "{0} - Watch All".Plug(_website.display_name_headline),
                cms_description = "{0} - Watch All".Plug(_website.display_name_headline),
                keywords = "{0} - Watch All".Plug(_website.display_name_headline),
                display_name_headline = "All",
                template_filename = "",
                sub_title = "",
                meta_title = "{0} - Watch All".Plug(_website.display_name_headline),
                meta_description = "{0} - Watch All".Plug(_website.display_name_headline),
                friendly_url = "watchall",
                link_headline = "All",
                teaser = "",
                listing_type = "Videos",
                listing_order = "Publish_Date_Desc",
                listing_layout = "Video",
                feed_url = "",
                story = "",
                javascript = "",
                is_active = 1,
                startpublishdate = DateTime.Now,
                endpublishdate = DateTime.Now.AddYears(50)
            };
            // The URLs and relations below read listingPage.id after this insert.
            var listingPageAllId = db.Insert(listingPage);
            // This Secondary-level "All" item links to /watchall/ plus the All page id; for
            // example, an id of 57 gives /watchall/57. Its publish window starts now and ends
            // fifty years later.
            var menuItem = new MenuItems
            {
                website = _website.id,
                cms_name = "{0} - Submenu - Watch All".Plug(_website.display_name_headline),
                cms_description = "{0} - Submenu - Watch All".Plug(_website.display_name_headline),
                keywords = "{0} - Submenu - Watch All".Plug(_website.display_name_headline),
                display_name_headline = "All",
                alt_text = "All",
                url = "/watchall/" + listingPage.id,
                url_target = "_self",
                css_class = "",
                menu_level = "Secondary",
                is_active = 1,
                startpublishdate = DateTime.Now,
                endpublishdate = DateTime.Now.AddYears(50)
            };
            var menuItemAllId = db.Insert(menuItem);

            
            //VIDEOS TRENDING
            var listingPageTrending = new ListingPage()
            {
                website = websiteId,
                cms_name = "{0} - Videos - Trending".Plug(_website.display_name_headline),
                cms_description = "{0} - Videos - Trending".Plug(_website.display_name_headline),
                keywords = "{0} - Videos - Trending".Plug(_website.display_name_headline),
                display_name_headline = "Trending",
                template_filename = "",
                sub_title = "",
                meta_title = "{0} - Videos - Trending".Plug(_website.display_name_headline),
                meta_description = "{0} - Videos - Trending".Plug(_website.display_name_headline),
                friendly_url = "videos-trending",
                link_headline = "Trending",
                teaser = "",
                listing_type = "Videos",
                listing_order = "Publish_Date_Desc",
                listing_layout = "Video",
                feed_url = "",
                story = "",
                javascript = "sect:trending",
                is_active = 1,
                startpublishdate = DateTime.Now,
                endpublishdate = DateTime.Now.AddYears(50)
            };
            // The trending page differs from the All page in its friendly_url, its headlines and
            // the javascript value "sect:trending".
            var listingPageTrendingId = db.Insert(listingPageTrending);
            
            // Because link_headline is "Trending", CreateMenuItem gives this item the fixed
            // /listing/video/videos-trending/{id} URL instead of one built from friendly_url. It
            // returns null if its insert id is 0 or less.
            var menuItemTrending = CreateMenuItem(listingPageTrendingId, listingPageTrending);
                                
            // The "Videos" item's URL points at the trending listing page, built the same way
            // CreateMenuItem builds the trending URL.
            var menuItemWatch = new MenuItems
            {
                website = listingPageTrending.website,
                cms_name = "{0} - Watch - Videos".Plug(_website.display_name_headline),
                cms_description = "{0} - Watch - Videos".Plug(_website.display_name_headline),
                keywords = "{0} - Watch - Videos".Plug(_website.display_name_headline),
                display_name_headline = "Videos",
                alt_text = "Videos",
                url = "/listing/video/videos-trending/" + listingPageTrending.id,
                url_target = "_self",
                css_class = "",
                menu_level = "Secondary",
                is_active = 1,
                startpublishdate = DateTime.Now,
                endpublishdate = DateTime.Now.AddYears(50)
            };
            var menuItemWatchId = db.Insert(menuItemWatch);
                
            // The parent "Watch" item points to the same /watchall/ URL as the All item.
            var menuItemParent = new MenuItems
            {
                website = _website.id,
                cms_name = "{0} - Main Menu - Watch".Plug(_website.display_name_headline),
                cms_description = "{0} - Main Menu - Watch".Plug(_website.display_name_headline),
                keywords = "{0} - Main Menu - Watch".Plug(_website.display_name_headline),
                display_name_headline = "Watch",
                alt_text = "Watch",
                url = "/watchall/" + listingPage.id,
                url_target = "_self",
                css_class = "",
                menu_level = "Secondary",
                is_active = 1,
                startpublishdate = DateTime.Now,
                endpublishdate = DateTime.Now.AddYears(50)
            };
            
            // menuItemParentId, as well as menuItemParent.id, serves as the related id in several
            // relations below.
            var menuItemParentId = db.Insert(menuItemParent);
                
            // This Main-level header menu is created first; the next two relations place the
            // parent Watch item and the Videos item under it, both with subcontent type 0.
            Elsavel.Data.Menu WatchHeaderMenu = new Elsavel.Data.Menu() { website = websiteId, cms_name = "{0} - Main Nav - New Watch".Plug(_website.display_name_headline), cms_description = "{0} - Main Nav - New Watch".Plug(_website.display_name_headline), keywords = "{0} - Main Nav - New Watch".Plug(_website.display_name_headline), display_name_headline = "Watch", css_class = "", menu_level = "Main", is_active = 1, startpublishdate = DateTime.Now, endpublishdate = DateTime.Now.AddYears(50) };
            int NavWatchMenu = db.Insert(WatchHeaderMenu);                              
                
             
            // Reflection reads a property named Category from the object's runtime type and passes
            // null as the target, which works only for a static property. If the type has no
            // public property of that name, GetProperty returns null and this line throws a
            // NullReferenceException.
            var category = menuItemParent.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItemParent.id)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", NavWatchMenu) 
                .Parameter("@SubcontentType", 0)
                .Execute();
                
            category = menuItemWatch.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItemWatch.id)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", NavWatchMenu)
                .Parameter("@SubcontentType", 0)
                .Execute();

            // This Secondary "All" breadcrumb menu receives the parent Watch item and the All item
            // through the two relations that follow.
            Elsavel.Data.Menu WatchAllMenu = new Elsavel.Data.Menu() { website = websiteId, cms_name = "{0} - Submenu Breadcrumb - Watch All".Plug(_website.display_name_headline), cms_description = "{0} - Submenu Breadcrumb - Watch All".Plug(_website.display_name_headline), keywords = "{0} - Submenu Breadcrumb - Watch All".Plug(_website.display_name_headline), display_name_headline = "All", css_class = "", menu_level = "Secondary", is_active = 1, startpublishdate = DateTime.Now, endpublishdate = DateTime.Now.AddYears(50) };
            int NewAllWatchMenu = db.Insert(WatchAllMenu);
              
            category = menuItemWatch.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItemParentId)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", NewAllWatchMenu)
                .Parameter("@SubcontentType", 0)
                .Execute();
            category = menuItem.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItem.id)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", NewAllWatchMenu) 
                .Parameter("@SubcontentType", 0)
                .Execute();
                            
            // This Secondary menu, also labeled "All", receives the All and Videos items. It is
            // then related, with subcontent type 9, to the trending page, the All page and, inside
            // the loop, each subgenre page.
            Elsavel.Data.Menu WatchTierOneMenu = new Elsavel.Data.Menu() { website = websiteId, cms_name = "{0} - Tertiary menu - Watch".Plug(_website.display_name_headline), cms_description = "{0} - Tertiary menu - Watch".Plug(_website.display_name_headline), keywords = "{0} - Tertiary menu - Watch".Plug(_website.display_name_headline), display_name_headline = "All", css_class = "", menu_level = "Secondary", is_active = 1, startpublishdate = DateTime.Now, endpublishdate = DateTime.Now.AddYears(50) };
            int WatchTierOneMenuId = db.Insert(WatchTierOneMenu);                
                
            category = menuItemWatch.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItem.id)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", WatchTierOneMenuId)
                .Parameter("@SubcontentType", 0)
                .Execute();
             
            category = menuItemWatch.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItemWatchId)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", WatchTierOneMenuId)
                .Parameter("@SubcontentType", 0)
                .Execute();
                
            // Subcontent type 9 links this menu to a listing page; the same value is used for the
            // All page and for each subgenre page.
            category = WatchTierOneMenu.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", WatchTierOneMenuId) 
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", listingPageTrending.id)
                .Parameter("@SubcontentType", 9)
                .Execute();
                
            // This "Videos" menu receives the trending item and, inside the loop, each subgenre's
            // menu item.
            Elsavel.Data.Menu VideosWatchMenu = new Elsavel.Data.Menu() { website = websiteId, cms_name = "{0} - Main Menu - Videos".Plug(_website.display_name_headline), cms_description = "{0} - Main Menu - Videos".Plug(_website.display_name_headline), keywords = "{0} - Main Menu - Videos".Plug(_website.display_name_headline), display_name_headline = "Videos", css_class = "", menu_level = "Secondary", is_active = 1, startpublishdate = DateTime.Now, endpublishdate = DateTime.Now.AddYears(50) };
            int WatchVideosMenu = db.Insert(VideosWatchMenu);                  

                
            category = menuItemTrending.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItemTrending.id)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", WatchVideosMenu)
                .Parameter("@SubcontentType", 0)
                .Execute();
                
            // The direction is reversed here: the menu is the related side and the Videos item id
            // is the content.
            category = VideosWatchMenu.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", VideosWatchMenu.id)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", menuItemWatchId)
                .Parameter("@SubcontentType", 0)
                .Execute();  
                
            // This Tertiary trending breadcrumb receives the parent, Videos and trending items,
            // and is itself related to the trending page with subcontent type 8.
            Elsavel.Data.Menu WatchTrendingMenu = new Elsavel.Data.Menu() { website = websiteId, cms_name = "{0} - SubMenu breadcrumb - Trending Videos".Plug(_website.display_name_headline), cms_description = "{0} - SubMenu breadcrumb - Trending Videos".Plug(_website.display_name_headline), keywords = "{0} - SubMenu breadcrumb - Trending Videos".Plug(_website.display_name_headline), display_name_headline = "Trending", css_class = "", menu_level = "Tertiary", is_active = 1, startpublishdate = DateTime.Now, endpublishdate = DateTime.Now.AddYears(50) };
            int VideosTrendingMenu = db.Insert(WatchTrendingMenu);
                
            category = menuItemTrending.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItemParentId)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", VideosTrendingMenu)
                .Parameter("@SubcontentType", 0)
                .Execute();
                
            category = menuItemTrending.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItemWatchId) 
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", VideosTrendingMenu)
                .Parameter("@SubcontentType", 0)
                .Execute();
                
            category = menuItemTrending.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItemTrending.id)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", VideosTrendingMenu)
                .Parameter("@SubcontentType", 0)
                .Execute();
                
            category = WatchTrendingMenu.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", WatchTrendingMenu.id)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", listingPageTrending.id)
                .Parameter("@SubcontentType", 8)
                .Execute();
                
            // Subcontent type 8 links a breadcrumb menu to its listing page; CreateMenu uses the
            // same value for each subgenre page.
            category = WatchAllMenu.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", WatchAllMenu.id)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", listingPage.id)
                .Parameter("@SubcontentType", 8)
                .Execute();
                
            category = WatchTierOneMenu.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", WatchTierOneMenuId)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", listingPage.id)
                .Parameter("@SubcontentType", 9)
                .Execute();
                    
            // The parent Watch item is related to both the All and trending pages with subcontent
            // type 18, and the loop adds each subgenre page the same way.
            category = menuItemTrending.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItemParentId)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", listingPage.id)
                .Parameter("@SubcontentType", 18)
                .Execute();
                
            category = menuItemTrending.GetType().GetProperty("Category").GetValue(null);
            db.Sproc("relate")
                .Parameter("@RelatedId", menuItemParentId)
                .Parameter("@RelatedCategory", category)
                .Parameter("@ContentId", listingPageTrending.id)
                .Parameter("@SubcontentType", 18)
                .Execute();
                
            #region Subgenres
            ////    SUBGENRES
            ////    SUBGENRES
            ////    SUBGENRES
            ////    SUBGENRES
            ////    SUBGENRES
            var subListingPage = new ListingPage();

            // One pass runs for each subgenre row. If the site has none, only the watch and
            // trending records above are written.
            foreach (DataRow r in subgenres.Rows)
            {
                // Example: a headline of "Drama" gives cms_name "<site headline> - Videos -
                // Drama", javascript "sect:drama", and a friendly_url made by CleanUpFriendlyURL
                // from that headline.
                subListingPage = new ListingPage()
                {
                    website = websiteId,
                    cms_name = "{0} - Videos - {1}".Plug(_website.display_name_headline, r["headline"].ToStringOr("")),
                    cms_description = "{0} - Videos - {1}".Plug(_website.display_name_headline, r["headline"].ToStringOr("")),
                    keywords = "{0} - Videos - {1}".Plug(_website.display_name_headline, r["headline"].ToStringOr("")),
                    display_name_headline = r["headline"].ToString(),
                    template_filename = "",
                    sub_title = "",
                    meta_title = "{0} - Videos - {1}".Plug(_website.display_name_headline, r["headline"].ToStringOr("")),
                    meta_description = "{0} - Videos - {1}".Plug(_website.display_name_headline, r["headline"].ToStringOr("")),
                    friendly_url = h.CleanUpFriendlyURL("", r["headline"].ToString()),
                    link_headline = r["headline"].ToString(),
                    teaser = "",
                    listing_type = "RelatedGenreAndSubGenre",
                    listing_order = "Publish_Date_Desc",
                    listing_layout = "VideoNoSubTopic",
                    feed_url = "",
                    story = "",
                    javascript = "sect:" + r["headline"].ToString().ToLowerInvariant(),
                    is_active = 1,
                    startpublishdate = DateTime.Now, endpublishdate = DateTime.Now.AddYears(50)
                };
                // The page is inserted before any relation, because each relation below uses
                // subListingPage.id.
                var subListingPageId = db.Insert(subListingPage);
                

                //build a menu item for it
                var subMenuItem = CreateMenuItem(subListingPageId, subListingPage);

                // get related subgenre
                var subGenre = db.Get(r["id"].ToInt()).ToSubGenre();
                // relate them together
                var listingPageCategory = subListingPage.GetType().GetProperty("Category").GetValue(null);
                // The page and the subgenre are related in both directions: page to subgenre with
                // type 2, then subgenre to page with type 31.
                db.Sproc("relate")
                    .Parameter("@RelatedId", subListingPage.id)
                    .Parameter("@RelatedCategory", listingPageCategory)
                    .Parameter("@ContentId", subGenre.id)
                    .Parameter("@SubcontentType", 2)
                    .Execute();

                listingPageCategory = subGenre.GetType().GetProperty("Category").GetValue(null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", subGenre.id)
                    .Parameter("@RelatedCategory", listingPageCategory)
                    .Parameter("@ContentId", subListingPage.id)
                    .Parameter("@SubcontentType", 31)
                    .Execute();
                    


                //get the genres related to the subgenres
                List<Elsavel.Data.Genre> relatedGenres = new List<Elsavel.Data.Genre>();
                // A reverse lookup finds the genres that have this subgenre related to them. Each
                // one not yet on the page is then related to the new page with subcontent type 15.
                relatedGenres = db.GetReverseRelated(Elsavel.Data.Genre.Category, Elsavel.Data.SubGenre.Category, subGenre.id, 0).ToGenres();
                if (relatedGenres.Count() > 0)
                {
                    //get the already relatedgenres (we do not want to add duplicates
                    List<Elsavel.Data.Genre> existingGenres = db.GetRelated(Elsavel.Data.Genre.Category, subListingPage.id, 15).ToGenres();
                    // existingGenres is read once, before this loop, so every comparison uses the
                    // page's genres as they were before this pass.
                    foreach (var _genre in relatedGenres) //get the genres that are related to the subgenre
                    {
                        //check genre in existing genres
                        var existingGenre = existingGenres.Where(g => g.id == _genre.id).ToList();
                        // A genre is related only when its id matches no existing genre of the
                        // page.
                        if (existingGenre == null || existingGenre.Count == 0)
                        {
                            listingPageCategory = _genre.GetType().GetProperty("Category").GetValue(null);
                            db.Sproc("relate")
                                .Parameter("@RelatedId", _genre.id)
                                .Parameter("@RelatedCategory", listingPageCategory)
                                .Parameter("@ContentId", subListingPage.id)
                                .Parameter("@SubcontentType", 15)//Genres
                                .Execute();
                        }
                    }
                }

                
                // Inserts the subgenre's breadcrumb menu, relates the parent Watch item, the
                // Videos item and this subgenre's item to it, then relates it to the page.
                var watchMenu = CreateMenu(subListingPage.id, subListingPage, subMenuItem, menuItemParent, menuItemWatchId);

                // This guard covers the null that CreateMenuItem returns when its insert id is 0
                // or less.
                if (subMenuItem != null)
                {
                    var menuItemCategory = subMenuItem.GetType().GetProperty("Category").GetValue(null);
                    db.Sproc("relate")
                        .Parameter("@RelatedId", subMenuItem.id)
                        .Parameter("@RelatedCategory", menuItemCategory)
                        .Parameter("@ContentId", WatchVideosMenu) 
                        .Parameter("@SubcontentType", 0)
                        .Execute();
                }
                        

                // The next relation adds this page under the parent Watch item with subcontent
                // type 18, the same way as the All and trending pages.
                listingPageCategory = subMenuItem.GetType().GetProperty("Category").GetValue(null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", menuItemParentId)
                    .Parameter("@RelatedCategory", listingPageCategory)
                    .Parameter("@ContentId", subListingPage.id)
                    .Parameter("@SubcontentType", 18)
                    .Execute();
                        

                // Relates the tier-one "All" menu to this page with subcontent type 9, matching
                // the All and trending pages.
                listingPageCategory = WatchTierOneMenu.GetType().GetProperty("Category").GetValue(null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", WatchTierOneMenuId)
                    .Parameter("@RelatedCategory", listingPageCategory)
                    .Parameter("@ContentId", subListingPage.id)
                    .Parameter("@SubcontentType", 9)
                    .Execute();
            }
            #endregion
                        
            // This line is reached only when every step above ran without throwing.
            message.Text = "DONE";
        }
        /// <summary>
        /// Builds a Tertiary menu item for a listing page. It copies website and headlines from the
        /// page, uses the page's cms_name as description and keywords, and puts _website's headline
        /// into its own cms_name. It returns the item, or null when the insert id is 0 or less.
        /// </summary>
        protected Elsavel.Data.MenuItems CreateMenuItem(int listingID, ListingPage lp)
        {

            MenuItems menuItem = new MenuItems
            {
                website = lp.website,
                cms_name = "{0} - SubMenu - Videos - {1}".Plug(_website.display_name_headline, lp.link_headline),
                cms_description = lp.cms_name,
                keywords = lp.cms_name,
                display_name_headline = lp.display_name_headline,
                alt_text = lp.display_name_headline,
            };

            // Example: a trending page with id 42 gives /listing/video/videos-trending/42, while a
            // page with friendly_url "drama" and id 17 gives /listing/video/drama/17.
            if (lp.link_headline == "Trending")
                menuItem.url = "/listing/video/videos-trending/" + lp.id;
            else
                menuItem.url = "/listing/video/{0}/{1}".Plug(lp.friendly_url, lp.id);


            menuItem.url_target = "_self";
            menuItem.css_class = "";
            menuItem.menu_level = "Tertiary";
            menuItem.is_active = 1;
            menuItem.startpublishdate = DateTime.Now;
            // The item is published from now until fifty years later.
            menuItem.endpublishdate = DateTime.Now.AddYears(50);
            var menuItemId = db.Insert(menuItem);
            if (menuItemId > 0)
                return menuItem;
            else
            { 
                return null; 
            }
        }

        /// <summary>
        /// Inserts a Secondary breadcrumb menu named from lp.link_headline. When the insert id is
        /// positive, it relates three items to the menu with type 0 (the watch parent, the Videos
        /// item by id and the page's own item), then relates the menu to lp with type 8. When the
        /// insert id is 0 or less, it skips every relation and returns null.
        /// </summary>
        protected Elsavel.Data.Menu CreateMenu(int listingID, ListingPage lp, MenuItems mi, MenuItems watchMenuitem, int videosmenuitemID)
        {

            Elsavel.Data.Menu menu = new Elsavel.Data.Menu
            {
                website = lp.website,
                cms_name = "{0} - SubMenu Breadcrumb Nav - Videos - {1}".Plug(_website.display_name_headline, lp.link_headline),
                cms_description = "{0} - SubMenu Breadcrumb Nav - Videos - {1}".Plug(_website.display_name_headline, lp.link_headline),
                keywords = "{0} - SubMenu Breadcrumb Nav - Videos - {1}".Plug(_website.display_name_headline, lp.link_headline),
                display_name_headline = lp.link_headline,
                css_class = "",
                menu_level = "Secondary",
                is_active = 1,
                startpublishdate = DateTime.Now,
                endpublishdate = DateTime.Now.AddYears(50)
            };
            var menuId = db.Insert(menu);
            if (menuId > 0)
            {
                // All three item relations take their category from mi, so mi must be non-null
                // here or GetType throws.
                var watchCategory = mi.GetType().GetProperty("Category").GetValue(null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", watchMenuitem.id)
                    .Parameter("@RelatedCategory", watchCategory)
                    .Parameter("@ContentId", menu.id) 
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                var menuCategory = mi.GetType().GetProperty("Category").GetValue(null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", videosmenuitemID)
                    .Parameter("@RelatedCategory", menuCategory)
                    .Parameter("@ContentId", menu.id) 
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                var miCategory = mi.GetType().GetProperty("Category").GetValue(null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", mi.id)
                    .Parameter("@RelatedCategory", miCategory)
                    .Parameter("@ContentId", menu.id) 
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                var menuCategory2 = menu.GetType().GetProperty("Category").GetValue(null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", menu.id)
                    .Parameter("@RelatedCategory", menuCategory2)
                    .Parameter("@ContentId", lp.id) 
                    .Parameter("@SubcontentType", 8)
                    .Execute();
                return menu;
            }
            else
                return null;
        }

        

        /// <summary>
        /// Clears the previous result or error message whenever the selected site changes.
        /// </summary>
        protected void selectWebsite_SelectedIndexChanged(object sender, EventArgs e)
        {
            message.Text = "";
        }
    }
}
