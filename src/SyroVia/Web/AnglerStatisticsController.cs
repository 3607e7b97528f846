/*
 * Builds an angler's statistics record. The controller loads the base row through a stored
 * procedure, then fills six event lists by asking for events related to that record's id under the
 * ZALTEREX_Event category, with sub-content values 0 through 5. Every list ends up non-null: it
 * holds the query result when that result has entries, and a fresh empty list otherwise. Any
 * exception, including a missing base record, is logged and turned into a placeholder record, so
 * callers receive a value instead of an exception. The nested service keeps no state and opens a
 * new Database on each call.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using Elsavel;
using Elsavel.Data;
using static Elsavel.DataTableExtensions;
using static Elsavel.DateTimeExtensions;
using static Elsavel.ObjectExtensions;
using static Elsavel.StringExtensions;

namespace SyroVia.Web
{
   public class AnglerStatisticsController : BaseController
   {
       /// <summary>
       /// angler_id only feeds the stored procedure; every related-event query uses returnItem.id
       /// from the loaded record.
       /// </summary>
       public ZALTEREX_Angler_Statistics GetById(int angler_id){
           try {
               var returnItem = new ZALTEREX_Angler_Statistics();
               var service = new ZALTEREX_Angler_StatisticsService();
               returnItem = service.GetAnglerStatisticsById(angler_id);
               // A null record is raised as an exception on purpose, so the catch block produces
               // the FAILED placeholder.
               if (returnItem == null) {throw new Exception("No Angler Statistics was returned.");}
               var cup_list = new List<ZALTEREX_Event>();
               // Sub-content values map to lists in a fixed order: 0 cup, 1 select, 2 first place,
               // 3 second place, 4 third place and 5 world championship.
               cup_list = service.GetRelatedEvents(ZALTEREX_Event.Category, returnItem.id, 0);
               // Count is read without a null check, so a null list from GetRelatedEvents would
               // throw NullReferenceException and end in the catch block.
               if (cup_list.Count > 0){
                   returnItem.cup_events = cup_list;
               }
               else {
                   returnItem.cup_events = new List<ZALTEREX_Event>();
               } 
               var select_list = new List<ZALTEREX_Event>();
               select_list = service.GetRelatedEvents(ZALTEREX_Event.Category, returnItem.id, 1);
               if (select_list.Count > 0){
                   returnItem.select_events = select_list;
               }
               else {
                   returnItem.select_events = new List<ZALTEREX_Event>();
               } 
               var first_place_list = new List<ZALTEREX_Event>();
               first_place_list = service.GetRelatedEvents(ZALTEREX_Event.Category, returnItem.id, 2);
               if (first_place_list.Count > 0){
                   returnItem.first_place_events = first_place_list;
               }
               else {
                   returnItem.first_place_events = new List<ZALTEREX_Event>();
               } 
               var second_place_list = new List<ZALTEREX_Event>();
               second_place_list = service.GetRelatedEvents(ZALTEREX_Event.Category, returnItem.id, 3);
               if (second_place_list.Count > 0){
                   returnItem.second_place_events = second_place_list;
               }
               else {
                   returnItem.second_place_events = new List<ZALTEREX_Event>();
               } 
               var third_place_list = new List<ZALTEREX_Event>();
               third_place_list = service.GetRelatedEvents(ZALTEREX_Event.Category, returnItem.id, 4);
               if (third_place_list.Count > 0){
                   returnItem.third_place_events = third_place_list;
               }
               else {
                   returnItem.third_place_events = new List<ZALTEREX_Event>();
               } 
               var world_championship_list = new List<ZALTEREX_Event>();
               world_championship_list = service.GetRelatedEvents(ZALTEREX_Event.Category, returnItem.id, 5);
               if (world_championship_list.Count > 0){
                   returnItem.world_championship_events = world_championship_list;
               }
               else {
                   returnItem.world_championship_events = new List<ZALTEREX_Event>();
               } 
               return returnItem;
           }
           catch (Exception ex) {
               // The exception is logged under a fixed label and then swallowed.
               log.Exception(ex, "Angler Statistics Error");
               // The placeholder carries "FAILED" in cms_name and "Exception: " plus the message
               // in cms_description; callers can test cms_name to detect the failure.
               var errorMsg = new  ZALTEREX_Angler_Statistics();
               errorMsg.cms_name = "FAILED";
               errorMsg.cms_description = "Exception: " + ex.Message;
               return errorMsg;
           }
       }

       public class ZALTEREX_Angler_StatisticsService
       {
           public ZALTEREX_Angler_Statistics GetAnglerStatisticsById(int angler_id)
           {
              var returnItem = new ZALTEREX_Angler_Statistics();
              var db = new Database();
              // Calls get_zalterex_angler_statistics with the angler id bound to @anglerid and
              // converts the returned table into the statistics model.
              returnItem = new Sproc("get_zalterex_angler_statistics")
              .Parameter("@anglerid", angler_id)
              .GetTable().ToZALTEREX_Angler_Statistics();
              return returnItem;
            }
            /// <summary>
            /// subcontentType defaults to -1 when omitted, while the controller always passes 0 to
            /// 5.
            /// </summary>
            public List<ZALTEREX_Event> GetRelatedEvents(int category, int id, int subcontentType = -1){
                var equipment = new List<ZALTEREX_Event>();
                var db = new Database();
                equipment = db.GetRelated(category, id, subcontentType).ToZALTEREX_Events();
                return equipment;
            }
       }
   }
}
