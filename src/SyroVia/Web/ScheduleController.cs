/*
 * Returns one day's schedule for a website, using a cached copy of the JSON first, then a static
 * file under the schedule_url base, then a remote feed. GetScheduleList sets the writeto, readfrom
 * and previousDay fields that GetFileContents and Write_Day_Schedule read, so it has to run first
 * on the same instance. Cached JSON is reused unless it is missing, empty or mentions yesterday's
 * abbreviated day name. Otherwise GetFileContents chooses between the static file and the feed,
 * saving the text to disk on some paths. The parsed list is cached for two hours alongside the raw
 * JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsavel;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using static Elsavel.StringExtensions;
using static Elsavel.DateTimeExtensions;
using Elsavel.Data;
using static Elsavel.DataTableExtensions;





namespace SyroVia.Web
{
    public class ScheduleController : BaseController
    {
        public List<Schedule> scheduleList;
        /// <summary>
        /// This is what GetScheduleList returns. It is reset to an empty list just before parsing,
        /// so a parse failure returns an empty list, while an earlier failure returns whatever an
        /// earlier call on this instance left, or null.
        /// </summary>
        public List<ScheduleWeekdays> scheduleForWeekday;
        protected ICache cache;
        protected string writeto;
        /// <summary>
        /// Base address for static schedule files, taken from schedule_url; GetFileContents
        /// prefixes it to the file name.
        /// </summary>
        protected string readfrom;
        /// <summary>
        /// Yesterday's abbreviated day name in upper case, for example "MON" on a Tuesday under an
        /// English culture. It is used both to reject stale cached JSON and to send requests for
        /// that day to the feed.
        /// </summary>
        protected string previousDay;
        
        /// <summary>
        /// Returns null without touching the cache when the group settings, schedule_file_path or
        /// schedule_url are missing. Any later exception is logged and the current
        /// scheduleForWeekday is returned instead.
        /// </summary>
        public List<ScheduleWeekdays> GetScheduleList(int websiteID, string scheduleFeedURL, int page, int take, string day)
        {
            string cacheKey = websiteID + "_weeklySchedule";
            string showKey = websiteID + "_weeklyShow";

            cache = new AspNetCache();
            string fileName = "";

            Elsavel.Helper h = new Elsavel.Helper();
            List<string> WeekDays = h.GetWeekDayList();
            GroupSetting setting;
            GroupSetting setting1;

            groupSettings = GetGroupSettings(websiteID);

            if (groupSettings == null) { return null; }

            // Keys are compared case-insensitively by upper-casing both sides, and the first match
            // wins.
            setting = (groupSettings.Where(f => (f.Key.ToUpper() == ("schedule_file_path").ToUpper()))).FirstOrDefault();
            if (setting == null) { return null; }
            writeto = setting.Value;
            setting1 = (groupSettings.Where(f => (f.Key.ToUpper() == ("schedule_url").ToUpper()))).FirstOrDefault();
            if (setting1 == null) { return null; }
            readfrom = setting1.Value;

            try
            {

                var MMddyyyy = DateTime.Now.ToString("yyy_MM_dd");

                if (websiteID == 1262)
                {
                    fileName = "torriria_schedule{0}.json".Plug(day.ToUpper());
                }
                // Site 368992 shares the oc_ file name with 1263. Any id not listed here leaves
                // fileName empty.
                if (websiteID == 1263 || websiteID==368992)
                {
                    fileName = "oc_schedule{0}.json".Plug(day.ToUpper());
                }
                if (websiteID == 81941)
                {
                    fileName = "sc_schedule{0}.json".Plug(day.ToUpper());

                }
                
                // ToString("ddd") follows the current culture, so the name compared against the
                // JSON and the file name depends on it.
                previousDay = DateTime.Now.AddDays(-1).ToString("ddd").ToUpper();

                // There is one JSON cache entry per site and upper-cased day; for example, site
                // 1262 and day "tue" give cacheKeyShowDayJSON1262TUE.
                string cacheKeyShowDayJson = "cacheKeyShowDayJSON" + websiteID + day.ToUpper();

                string json = "";

                json = (string)cache.Get(cacheKeyShowDayJson);
                // Fetches again when the cached JSON is null or empty, or when its upper-cased
                // text contains yesterday's day name; on a Wednesday, any cached text containing
                // "TUE" is refreshed. The emptiness test comes first and short-circuits, so
                // Contains is never called on null.
                if (!(json != null && json != "" ) || json.ToUpper().Contains(previousDay))
                    json = GetFileContents(fileName, websiteID, day.ToUpper(), scheduleFeedURL);    
                

                scheduleForWeekday = new List<ScheduleWeekdays>();
                JsonSerializerSettings serializerSettings2 = new JsonSerializerSettings
                {
                    DateParseHandling = Newtonsoft.Json.DateParseHandling.None,
                    DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Local
                };

               
                    // A deserialization error jumps to the catch block before either cache entry
                    // is written, so unparseable JSON is never cached.
                    scheduleForWeekday = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ScheduleWeekdays>>(json, serializerSettings2);

                    // The JSON is re-cached for two hours on every call once it parses, even when it
                    // came from the cache, so the expiry keeps sliding forward while requests continue.
                    cache.Set(cacheKeyShowDayJson, json, DateTime.UtcNow.AddSeconds(7200));
               


                #region "Get all shows daily"

                // A second per-day entry holds the parsed list rather than the text, also for two
                // hours.
                var cacheKeyShowDay = "cacheKeyShowDay" + websiteID + day.ToUpper();
             

                var returnList = new List<ScheduleWeekdays>();
                returnList = scheduleForWeekday;

                
                    cache.Set(cacheKeyShowDay, returnList, DateTime.UtcNow.AddSeconds(7200));


                
                #endregion
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message + ":" + ex.StackTrace);
            }

            return scheduleForWeekday;
        }



        /// <summary>
        /// Chooses a source by comparing the file name with previousDay. If the upper-cased name
        /// lacks yesterday's day name, the static file is returned without being saved; otherwise
        /// the feed is tried first. Any exception falls to a single retry against the feed, which
        /// saves what it gets; if the retry fails too, "[]" is returned.
        /// </summary>
        protected string GetFileContents(string fileName, int websiteID, string day, string scheduleFeedURL)
        {
            string returnMessage = "";

            WebRequest request = WebRequest.Create(readfrom + fileName);


            try

            #region "Try Block"

            {

                // For example, on a Wednesday a request for "Tue" builds a name ending in TUE.json
                // and takes the feed branch, while a request for "Thu" reads the static file. An
                // empty file name never contains the day, so it always takes the static branch.
                if (!fileName.ToUpper().Contains(previousDay))
                {
                    //Static Folder Schedule
                    request.Method = "GET";
                    request.ContentType = "application/json";
                    request.Timeout = 100000;


                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    string message = "";

                    using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                    {
                        message = stream.ReadToEnd().Trim();
                        returnMessage = message.Replace("\\u0027", "'").Replace("\\u0026", "&");

                        return returnMessage;
                    }

                }
                else
                { 
                    //Neulion Datafeed
                    request = WebRequest.Create(scheduleFeedURL);

                    request.Method = "GET";
                    request.ContentType = "application/json";
                    request.Timeout = 100000;


                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    string message = "";

                    using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                    {
                        message = stream.ReadToEnd().Trim();

                        // If the feed text does not mention the requested day, compared
                        // case-insensitively, the static file is read instead.
                        if (!message.ToLower().Contains(day.ToLower()))
                        {
                            //Static Folder Schedule
                            request = WebRequest.Create(readfrom + fileName);

                            request.Method = "GET";
                            request.ContentType = "application/json";
                            request.Timeout = 100000;


                            HttpWebResponse response1 = (HttpWebResponse)request.GetResponse();
                            string message1 = "";

                            using (StreamReader stream1 = new StreamReader(response1.GetResponseStream()))
                            {
                                message1 = stream1.ReadToEnd().Trim();
                            }

                            message = message1;
                            returnMessage = message.Replace("\\u0027", "'").Replace("\\u0026", "&");
                            // The static text is saved to writeto only when it mentions the
                            // requested day; it is returned either way.
                            if (message.ToLower().Contains(day.ToLower()))
                            {
                                Write_Day_Schedule(websiteID, fileName, returnMessage);
                            }

                            return returnMessage;
                        }
                        else
                        {
                            // Feed text that mentions the day is returned without being saved to
                            // disk.
                            returnMessage = message.Replace("\\u0027", "'").Replace("\\u0026", "&");
                            return returnMessage;
                        }
                    }

                }

                
            }

            #endregion

            catch (Exception ex)
            {
                try
                {
                    // The retry always uses the feed, whichever branch failed, and saves the
                    // result before returning it.
                    request = WebRequest.Create(scheduleFeedURL);

                    request.Method = "GET";
                    request.ContentType = "application/json";
                    request.Timeout = 100000;


                    HttpWebResponse response2 = (HttpWebResponse)request.GetResponse();
                    string message2 = "";

                    using (StreamReader stream2 = new StreamReader(response2.GetResponseStream()))
                    {
                        message2 = stream2.ReadToEnd().Trim();
                        returnMessage = message2.Replace("\\u0027", "'").Replace("\\u0026", "&");
                        Write_Day_Schedule(websiteID, fileName, returnMessage);
                        stream2.Close();
                        stream2.Dispose();
                        return returnMessage;
                    }
                   

                }
                catch (Exception)
                {
                    // This logs the original exception with the feed address appended and returns
                    // an empty JSON array, which parses to an empty list.
                    log.Exception(ex, ex.Message + ":" + ex.StackTrace + "::::" + scheduleFeedURL);
                    return "[]";
                }
            }

        }

        /// <summary>
        /// Applies the same replacements again, which changes nothing on text already replaced. A
        /// failed delete is logged and the write still goes ahead. A failed write is logged and
        /// printed to the console but not rethrown, so callers never see file errors.
        /// </summary>
        protected void Write_Day_Schedule(int websiteID
            , string fileName
            , string returnmessage
            )
        {
            try
            {
                try
                {
                    returnmessage = returnmessage.Replace("\\u0027", "'").Replace("\\u0026", "&");


                    if (File.Exists(writeto + fileName))
                    {
                        try
                        {
                            File.Delete(writeto + fileName);
                        }
                        catch (Exception ex)
                        {
                            log.Exception(ex, ex.Message + ":" + ex.StackTrace);
                            Console.WriteLine(ex.ToString());
                        }
                    }

                    using (StreamWriter sw = File.CreateText(writeto + fileName))
                    {
                        sw.Write(returnmessage);
                        sw.Close();
                        sw.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message + ":" + ex.StackTrace);
                    Console.WriteLine(ex.ToString());
                }

            }
            finally
            {

            }
        }

        /// <summary>
        /// Builds schedules through fresh ScheduleController instances, either one per weekday or
        /// one for a single day.
        /// </summary>
        public class ScheduleService
        {
            public List<ScheduleWeekdays> GetScheduleWeekly(int websiteID, string scheduleurl, int page, int take)
            {
                var scheduleController = new ScheduleController();

                Helper h = new Helper();
                var weekDays = h.GetWeekDayList();

                var returnList = new List<ScheduleWeekdays>();

                foreach (var e in weekDays)
                {
                    // The weekday name is appended to the base url, and the result becomes the
                    // feed address that GetFileContents falls back on.
                    var temp = scheduleController.GetScheduleList(websiteID,scheduleurl + e, page, take, e);
                    // A null for any day, such as when settings are missing, abandons the whole
                    // week and returns null instead of a partial list.
                    if (temp == null) { return null; }
                    returnList.AddRange(temp);

                }

                return returnList;

            }

            public List<ScheduleWeekdays> GetSchedulePrimetime(int websiteID, string scheduleurl, int page, int take, string dow)
            {
                bool service = true;

                var scheduleController = new ScheduleController();
                // The url and dow pass through unchanged, so the caller supplies the complete feed
                // address for that day.
                return scheduleController.GetScheduleList(websiteID, scheduleurl, page, take, dow);
            }

        }
    }
}
