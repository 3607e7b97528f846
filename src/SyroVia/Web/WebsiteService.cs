/*
 * Loads website records from the database by id or by website type. For a network site, the first
 * record also gets schedule_rssfeed_url from the group settings named by its settings_key. The
 * type lookups query stories rows with category 100 whose SubTitle equals the type.
 * GetWebsiteByWebsiteType also runs WebsiteController.GetFull for each match.
 */
using System.Collections.Generic;
using Elsavel.Data;
using Newtonsoft.Json;
using Elsavel;
using System.Linq;
using System;
using System.Web;
using SyroVia.ViewLift.PagesApi;

namespace SyroVia.Web
{
    public class WebsiteService
    {
        public List<Website> GetWebsiteListById(int id)
        {
            var websites = new List<Website>();
            Database db = new Database();
            websites = db.Get(id).ToWebsites();
            // Only the first record is examined, and its website_type is compared
            // case-insensitively with "network".
            if(websites.Count > 0 && websites[0].website_type.ToLowerInvariant() == "network")
            {
                GroupSettings gs = new GroupSettings();
                string grpCacheKey = "GroupSettings" + websites[0].id;
                var groups = GetGroupSettings(websites[0], grpCacheKey);
                if (groups.Count > 0) {
                    // The key match ignores case, and a missing key or null value sets the URL to
                    // an empty string rather than null.
                    string schedule_rssfeed_url = groups.FirstOrDefault(f => f.Key.ToUpper() == "schedule_feed_baseURL".ToUpper())?.Value?.ToString();
                    websites[0].schedule_rssfeed_url = (schedule_rssfeed_url == null ? "" : schedule_rssfeed_url);
                }
            }
             return websites;
        }
        public Website[] GetWebsiteById(int id)
        {
            // The network step runs again here on the first record of the list returned above, and
            // the list is then returned as an array.
            var  websites = GetWebsiteListById(id);
            if (websites.Count > 0 && websites[0].website_type.ToLowerInvariant() == "network")
            {
                GroupSettings gs = new GroupSettings();
                string grpCacheKey = "GroupSettings" + websites[0].id;
                var groups = GetGroupSettings(websites[0], grpCacheKey);
                if (groups.Count > 0)
                {
                    string schedule_rssfeed_url = groups.FirstOrDefault(f => f.Key.ToUpper() == "schedule_feed_baseURL".ToUpper())?.Value?.ToString();
                    websites[0].schedule_rssfeed_url = (schedule_rssfeed_url == null ? "" : schedule_rssfeed_url);
                }
            }
            return websites.ToArray();
        }

        public List<Website> GetWebsiteByWebsiteType(string websiteType)
        {
            Database db = new Database();
            WebsiteController websiteController = new WebsiteController();
            List<Website> websites = new List<Website>();
            // EscapeSql doubles backslashes and single quotes before the value goes inside the
            // quoted literal, so a'b becomes a''b.
            string sql = "select * from stories where category=100 and SubTitle='{0}'".Plug(EscapeSql(websiteType));
            List<Website> lisOfWebsites = db.Query(sql).GetTable().ToWebsites();
            foreach (var web in lisOfWebsites)
            {
                // Each match costs a full GetFull round of lookups. A site whose enrichment fails
                // contributes its FAILED marker instead of stopping the loop.
                var lisWebsites = websiteController.GetFull(web.id).ToList();
                websites.AddRange(lisWebsites);
            }
            return websites;
        }
        public List<Website> GetWebsiteListByWebsiteType(string websiteType)
        {
            Database db = new Database();
            WebsiteController websiteController = new WebsiteController();
            List<Website> websites = new List<Website>();
            string sql = "select * from stories where category=100 and SubTitle='{0}'".Plug(EscapeSql(websiteType));
            // This runs the same query as above but returns the records without any enrichment.
            return db.Query(sql).GetTable().ToWebsites();
        }

        protected List<GroupSetting> GetGroupSettings(Website website, string grpCacheKey)
        {
            List<GroupSetting> groupSettings = new List<GroupSetting>();
            // Sites of any other type get an empty list and keep their schedule_rssfeed_url
            // untouched.
            if (website.website_type.ToLowerInvariant() == "network")
            {
                GroupSettings gs = new GroupSettings();
                groupSettings = gs.GetByGroup(website.settings_key);
                string schedule_rssfeed_url = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "schedule_feed_baseURL".ToUpper())?.Value?.ToString();
                website.schedule_rssfeed_url = (schedule_rssfeed_url == null ? "" : schedule_rssfeed_url);
            }
            return groupSettings;
        }

        private static string EscapeSql(string value)
        {
            // Null passes through as null; otherwise, for example, a\b'c becomes a\\b''c.
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
