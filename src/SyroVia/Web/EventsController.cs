/*
 * Serves ZALTEREX_Event records over Web API, reading them through the nested EventService.
 * GetById returns the bare record. GetByIdFull loads the same record and then adds sub and
 * tertiary menus, ad tags, a Personality_Host roster, coverage, lake and community listing pages,
 * and related lakes, each looked up from the event id. GetRelated pages a related-event list in
 * memory. Every action logs exceptions and answers with an item whose cms_name is "FAILED" and
 * whose cms_description holds the message. As a result, a failure at any step of GetByIdFull
 * discards everything gathered before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using SyroVia.Web;
using Newtonsoft.Json;
using System.Web;
using System.Security.Cryptography;
using System.Data.SqlClient;
using Elsavel;
using Newtonsoft.Json.Linq;
using Elsavel.Data;


namespace SyroVia.Web
{
    public class EventsController : BaseController
    {
        /// <summary>
        /// Gets a single event
        /// </summary>
        /// <param name="event_id">id of event to fetch; </param>
        /// <returns>The event object</returns>
        public ZALTEREX_Event GetById(int event_id)
        {
            ZALTEREX_Event ZALTEREX_Event = new ZALTEREX_Event();

            try
            {

                EventService cs = new EventService();
                ZALTEREX_Event = cs.GetEventById(event_id);

                return ZALTEREX_Event;

            }
            catch (Exception e)
            {
                // The error item is a new, empty event apart from those two fields, so the caller
                // gets none of the data the service may have read.
                log.Exception(e, "Event Error");
                ZALTEREX_Event errorItem = new ZALTEREX_Event();
                errorItem.cms_name = "FAILED";
                errorItem.cms_description = "Exception: " + e.Message;
                return errorItem;
            }

        }

        /// <summary>
        /// Gets a single event AND ITS MENU AND RELATED CONTENT
        /// </summary>
        /// <param name="event_id">id of event to fetch; </param>
        /// <returns>The event object</returns>
        /// 

        public ZALTEREX_Event GetByIdFull(int event_id)
        {
            ZALTEREX_Event ZALTEREX_Event = new ZALTEREX_Event();

            try
            {

                EventService cs = new EventService();
                // The event is loaded first because every later step writes into it; a null event
                // makes the unconditional ad_tag_list assignment throw, sending the whole call to
                // the catch block.
                ZALTEREX_Event = cs.GetEventById(event_id);

                //get menu if any
                MenuService ms = new MenuService();
                // Only the first menu returned is kept; when the list is empty, sub_menu keeps
                // whatever value the loaded event already had.
                List<Menu> menu_list = ms.GetMenuAndChildrenRelatedToContent(event_id, 10);
                var sub_menu = menu_list.FirstOrDefault();
                if (sub_menu != null)
                {
                    ZALTEREX_Event.sub_menu = sub_menu;

                }
                // The same lookup with the other menu kind fills tertiary_menu, again keeping only
                // the first entry and leaving the field alone on an empty list.
                List<Menu> menu_list1 = ms.GetMenuAndChildrenRelatedToContent(event_id, 11);
                var tertiary_menu = menu_list1.FirstOrDefault();
                if (tertiary_menu != null)
                {
                    ZALTEREX_Event.tertiary_menu = tertiary_menu;
                }

                //get ad_tag if any
                AdTagDisplayService adtds = new AdTagDisplayService();
                // Ad tags are assigned unconditionally, so whatever the service returns, null
                // included, is stored on the event.
                ZALTEREX_Event.ad_tag_list = adtds.GetAdTagsRelatedToContent(event_id);

                // One Database instance, built with both arguments null, serves the roster,
                // listing-page and lake lookups that follow.
                Database db = new Database(null, null);
                //get anglers roster for this event if any
                List<Personality_Host> anglers = db.GetRelated(Personality_Host.Category, event_id).ToPersonality_Hosts();
                // A null roster leaves angler_list untouched, while an empty list is still
                // assigned.
                if (anglers != null)
                {
                    ZALTEREX_Event.angler_list = anglers;
                }

                //get related coverage page
                List<ListingPage> coverage_page_list = db.GetRelated(ListingPage.Category, event_id,12).ToListingPages();
                var coverage_page = coverage_page_list.FirstOrDefault();
                if (coverage_page != null)
                {
                    // The coverage page's menus are keyed by the page's own id, not the event id,
                    // using the named Sub and Tertiary kinds.
                    List<Menu> coverage_page_menu_list = ms.GetMenuAndChildrenRelatedToContent(coverage_page.id, (int)Menu.SubCategories.Sub);
                    var coverage_sub_menu = coverage_page_menu_list.FirstOrDefault();
                    if (coverage_sub_menu != null)
                    {
                        coverage_page.sub_menu = coverage_sub_menu;

                    }
                    List<Menu> coverage_page_menu_list1 = ms.GetMenuAndChildrenRelatedToContent(coverage_page.id, (int)Menu.SubCategories.Tertiary);
                    var coverage_tertiary_menu = coverage_page_menu_list1.FirstOrDefault();
                    if (coverage_page_menu_list1 != null)
                    {
                        coverage_page.tertiary_menu = coverage_tertiary_menu;
                    }

                    // The coverage page is attached only when one was found, and only after its
                    // menus have been filled.
                    ZALTEREX_Event.coverage_page = coverage_page;

                }

                //get related lake page
                List<ListingPage> lake_page_list = db.GetRelated(ListingPage.Category, event_id, 13).ToListingPages();
                var lake_page = lake_page_list.FirstOrDefault();
                if (lake_page != null)
                {

                    // Unlike the coverage and community pages, the lake page is attached without
                    // loading any menus.
                    ZALTEREX_Event.lake_page = lake_page;

                }

                //get related community page
                List<ListingPage> community_page_list = db.GetRelated(ListingPage.Category, event_id, 14).ToListingPages();
                var community_page = community_page_list.FirstOrDefault();
                if (community_page != null)
                {

                    // Community page menus follow the coverage pattern: first the Sub menu, then
                    // the Tertiary menu, both keyed by the community page's id.
                    List<Menu> community_page_menu_list = ms.GetMenuAndChildrenRelatedToContent(community_page.id, (int)Menu.SubCategories.Sub);
                    var community_sub_menu = community_page_menu_list.FirstOrDefault();
                    if (community_sub_menu != null)
                    {
                        community_page.sub_menu = community_sub_menu;

                    }
                    List<Menu> community_page_menu_list1 = ms.GetMenuAndChildrenRelatedToContent(community_page.id, (int)Menu.SubCategories.Tertiary);
                    var community_tertiary_menu = community_page_menu_list1.FirstOrDefault();
                    if (community_page_menu_list1 != null)
                    {
                        community_page.tertiary_menu = community_tertiary_menu;
                    }


                    ZALTEREX_Event.community_page = community_page;

                }


                //get related lakes
                List<ZALTEREX_Lake> lake_list = db.GetRelated(ZALTEREX_Lake.Category, event_id).ToZALTEREX_Lakes();
                // Related lakes are stored as the whole list rather than reduced to their first
                // entry.
                if (lake_list != null)
                {
                    ZALTEREX_Event.lake_list = lake_list;
                }




                return ZALTEREX_Event;

            }
            catch (Exception e)
            {
                log.Exception(e, "Event Error");
                ZALTEREX_Event errorItem = new ZALTEREX_Event();
                errorItem.cms_name = "FAILED";
                errorItem.cms_description = "Exception: " + e.Message;
                return errorItem;
            }

        }


        /// <summary>
        /// The related events come from a GetRelated overload that takes the list, the category and
        /// the id. Paging is then applied in memory, so the full related set is read before start
        /// and take trim it.
        /// </summary>
        public List<ZALTEREX_Event> GetRelated(int category, int id, int start = 0, int take = 0)
        {
            try
            {
                List<ZALTEREX_Event> event_list = new List<ZALTEREX_Event>();
                event_list = this.GetRelated(event_list, category, id);
                // A value of zero skips either step. For example, start 5 and take 10 over 30
                // events first drops events 1 to 5, then keeps events 6 through 15.
                if (start > 0) event_list = event_list.Skip(start).ToList();
                if (take > 0) event_list = event_list.Take(take).ToList();


                return event_list;

            }
            catch (Exception e)
            {
                // On failure the caller gets a one-element list holding the FAILED item rather
                // than an empty list.
                log.Exception(e, "Related Event Error");
                ZALTEREX_Event errorItem = new ZALTEREX_Event();
                List<ZALTEREX_Event> event_list = new List<ZALTEREX_Event>();
                errorItem.cms_name = "FAILED";
                errorItem.cms_description = "Exception: " + e.Message;
                event_list.Add(errorItem);
                return event_list;
            }

        }



        /// <summary>
        /// Service Layer
        /// </summary>
        public class EventService
        {

            /// <summary>
            /// Gets a single ZALTEREX_Event 
            /// </summary>
            /// <param name="id">id of event to fetch; </param>
            /// <returns>ZALTEREX_Event object</returns>
            public ZALTEREX_Event GetEventById(int id)
            {

                ZALTEREX_Event ZALTEREX_Event = new ZALTEREX_Event();

                Database database = new Database(null, null);

                // Each call constructs its own Database with both arguments null and maps the raw
                // record through ToZALTEREX_Event.
                ZALTEREX_Event = database.Get(id).ToZALTEREX_Event();

                return ZALTEREX_Event;

            }

            
            /// <summary>
            /// Gets a collection of ZALTEREX_Event related to the passed in category 
            /// </summary>
            /// <param name="category">int of category to check; </param>
            /// <returns>List of ZALTEREX_Event objects</returns>
            public List<ZALTEREX_Event> GetRelatedContent(int category, int id)
            {

                List<ZALTEREX_Event> events_list = new List<ZALTEREX_Event>();

                Database database = new Database(null, null);

                // The category comes from the caller here, whereas EpisodeService fixes it to
                // Episode.Category.
                events_list = database.GetRelated(category, id).ToZALTEREX_Events();

                return events_list;

            }

            
        }
    }
    
}
