/*
 * Loads one day's schedule for a website from a remote feed, saves the raw JSON to a file and
 * returns it parsed. GetScheduleList reads the schedule_file_path and resetschedule_url group
 * settings into the writeto and readfrom fields. It then looks up the website, caching it for four
 * hours, to find resetschedule_feed_baseURL, and appends the day to form the feed address.
 * GetFileContents downloads that feed, and Write_Day_Schedule overwrites the file at writeto plus
 * the file name. The helpers read these fields, so GetScheduleList must run first on the same
 * instance.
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
using static Elsavel.ObjectExtensions;
using static Elsavel.DataTableExtensions;





namespace SyroVia.Web
{
    public class ResetScheduleController : BaseController
    {
        public List<Schedule> scheduleList;
        /// <summary>
        /// This is what GetScheduleList returns. An exception thrown before this field is reset
        /// leaves the value from an earlier call, or null on a new instance; an exception thrown
        /// during parsing leaves an empty list.
        /// </summary>
        public List<ScheduleWeekdays> scheduleForWeekday;
        protected ICache cache;
        /// <summary>
        /// Folder or path prefix for saved schedule files, taken from the schedule_file_path
        /// setting.
        /// </summary>
        protected string writeto;
        protected string readfrom;
        /// <summary>
        /// Yesterday's abbreviated day name in upper case, for example "MON" when run on a Tuesday
        /// under an English culture.
        /// </summary>
        protected string previousDay;
        /// <summary>
        /// Returns null without any request when the group settings, schedule_file_path or
        /// resetschedule_url are missing. Otherwise it returns scheduleForWeekday, even after a
        /// logged exception.
        /// </summary>
        public List<ScheduleWeekdays> GetScheduleList(int websiteID, string scheduleFeedURL, int page, int take, string day)
        {
            cache = new AspNetCache();
            string fileName = "";

            Elsavel.Helper h = new Elsavel.Helper();
            List<string> WeekDays = h.GetWeekDayList();
            GroupSetting setting;
            GroupSetting setting1;

            groupSettings = GetGroupSettings(websiteID);

            if (groupSettings == null) { return null; }

            // Keys are matched case-insensitively by upper-casing both sides, and the first match
            // wins.
            setting = (groupSettings.Where(f => (f.Key.ToUpper() == ("schedule_file_path").ToUpper()))).FirstOrDefault();
            
            if (setting == null) { return null; }
            writeto = setting.Value;
            setting1 = (groupSettings.Where(f => (f.Key.ToUpper() == ("resetschedule_url").ToUpper()))).FirstOrDefault();
            if (setting1 == null) { return null; }
            readfrom = setting1.Value;

            try
            {

                var websiteController = new WebsiteController();
                var websiteKey = "schedulecontroller_website_" + websiteID;
                var website = new Website();

                // The website is cached per site id under this controller's own key prefix, so
                // repeat calls within four hours skip GetFull.
                website = (Website)cache.Get(websiteKey);

                if (website == null)
                {
                    // Only the first website returned by GetFull is used.
                    website = websiteController.GetFull(websiteID)[0];

                    cache.Set(websiteKey, website, DateTime.Now.AddHours(4));
                }

                // This local shadows the groupSettings member inside the try block only; the
                // settings here are loaded by the website's settings_key, not by site id.
                var groupSettings = new GroupSettings();
                var setting_schedules = groupSettings.GetByGroup(website.settings_key);



                if (setting_schedules.Count > 0)
                {
                    // When any settings exist, the caller's scheduleFeedURL is replaced by the
                    // base URL plus the day, so base B and day "Tue" give "BTue". If settings
                    // exist but this key is absent, FirstOrDefault returns null, the .Value access
                    // throws, and control reaches the catch block.
                    scheduleFeedURL = setting_schedules.Where(f => (f.Key.ToUpper() == ("resetschedule_feed_baseURL").ToUpper())).FirstOrDefault().Value.ToString() + day;
                }

                var MMddyyyy = DateTime.Now.ToString("yyy_MM_dd");

                // File names are chosen only for these three site ids; for any other id fileName
                // stays empty and the save path is writeto alone.
                if (websiteID == 1262)
                {
                    // The day is upper-cased before it is plugged into the {0} slot of the name,
                    // so "Tue" and "TUE" map to the same file.
                    fileName = "torriria_schedule{0}.json".Plug(day.ToUpper());
                }
                if (websiteID == 1263)
                {
                    fileName = "oc_schedule{0}.json".Plug(day.ToUpper());
                }
                if (websiteID == 81941)
                {
                    fileName = "sc_schedule{0}.json".Plug(day.ToUpper());
                }

                previousDay = DateTime.Now.AddDays(-1).ToString("ddd").ToUpper();

                // The content always comes from the feed address. If both attempts fail, "[]"
                // comes back and parsing yields an empty list.
                string json = GetFileContents(fileName, websiteID, day.ToUpper(), scheduleFeedURL);

                scheduleForWeekday = new List<ScheduleWeekdays>();
                // DateParseHandling.None keeps date-like values as strings, so rdate and rtime
                // arrive as written and are combined below.
                JsonSerializerSettings serializerSettings2 = new JsonSerializerSettings
                {
                    DateParseHandling = Newtonsoft.Json.DateParseHandling.None,
                    DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Local
                };

                scheduleForWeekday = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ScheduleWeekdays>>(json, serializerSettings2);

                var kl = new List<ScheduleWeekdays>();

                // Each entry's airdatestarttime comes from joining rdate and rtime with a space
                // and converting the result with ToDate.
                scheduleForWeekday.ForEach(c => c.airdatestarttime = (c.rdate + " " + c.rtime).ToDate());

                kl.AddRange(scheduleForWeekday);

            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, and the caller still receives
                // scheduleForWeekday.
                log.Exception(ex, ex.Message + ":" + ex.StackTrace);
            }

            return scheduleForWeekday;
        }



        /// <summary>
        /// The request built from readfrom plus the file name is replaced before it is sent, so
        /// both the main attempt and the catch path fetch scheduleFeedURL with the same settings,
        /// giving one retry. Each successful body is trimmed, its escaped apostrophe and ampersand
        /// sequences become the literal characters, and it is saved and then returned.
        /// </summary>
        protected string GetFileContents(string fileName, int websiteID, string day, string scheduleFeedURL)
        {
            string returnMessage = "";

            WebRequest request = WebRequest.Create(readfrom + fileName);


            try

            #region "Try Block"

            {
                //Neulion Datafeed
                request = WebRequest.Create(scheduleFeedURL);

                request.Method = "GET";
                request.ContentType = "application/json";
                // The timeout is in milliseconds: 100 seconds, the WebRequest default, so a stalled feed
                // fails the request instead of blocking its thread.
                request.Timeout = 100000;


                // GetResponse throws on timeouts and on error status codes, which sends control to
                // the retry in the catch block.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                string message = "";

                using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                {
                    message = stream.ReadToEnd().Trim();
                    returnMessage = message.Replace("\\u0027", "'").Replace("\\u0026", "&");

                    // The body is saved before it is returned, so what the caller parses matches
                    // the copy on disk.
                    Write_Day_Schedule(websiteID, fileName, returnMessage);

                    return returnMessage;
                }
            }

            #endregion

            catch (Exception ex)
            {
                try
                {
                    request = WebRequest.Create(scheduleFeedURL);

                    request.Method = "GET";
                    request.ContentType = "application/json";
                    request.Timeout = 100000;


                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    string message = "";

                    using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                    {
                        message = stream.ReadToEnd().Trim();
                        returnMessage = message.Replace("\\u0027", "'").Replace("\\u0026", "&");

                        Write_Day_Schedule(websiteID, fileName, returnMessage);

                        return returnMessage;

                    }


                }
                catch (Exception)
                {
                    // This logs the first exception, not the retry's, with the feed address
                    // appended. It then returns an empty JSON array so that parsing still
                    // succeeds.
                    log.Exception(ex, ex.Message + ":" + ex.StackTrace + "::::" + scheduleFeedURL);
                    return "[]";
                }
            }

        }
        /// <summary>
        /// Applies the same replacements again, which changes nothing on text already replaced. It
        /// then deletes any existing file and writes the message as a new text file at writeto plus
        /// fileName. Errors are logged and printed to the console, never thrown.
        /// </summary>
        protected void Write_Day_Schedule(int websiteID
            , string fileName
            , string returnmessage
            )
        {
            try
            {
                returnmessage = returnmessage.Replace("\\u0027", "'").Replace("\\u0026", "&");


                if (File.Exists(writeto + fileName)) { File.Delete(writeto + fileName); }

                using (StreamWriter sw = File.CreateText(writeto + fileName))
                {
                    sw.Write(returnmessage);
                }

            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message + ":" + ex.StackTrace);
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Delegates to ScheduleController rather than to this class, so its results follow that
        /// controller's cache and static-file logic.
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
                    // Each weekday name from GetWeekDayList is appended to the base url and also
                    // passed as the day.
                    var temp = scheduleController.GetScheduleList(websiteID,scheduleurl + e, page, take, e);
                    returnList.AddRange(temp);

                }

                return returnList;

            }

            public List<ScheduleWeekdays> GetSchedulePrimetime(int websiteID, string scheduleurl, int page, int take, string dow)
            {
                bool service = true;

                var scheduleController = new ScheduleController();
                // The url and dow pass through unchanged, so the caller supplies the complete
                // address for that single day.
                return scheduleController.GetScheduleList(websiteID, scheduleurl, page, take, dow);
            }

        }
    }
}
