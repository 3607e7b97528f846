/*
 * Serves show data for a web API. Single-show lookups build a Show from its stored record, many
 * related-content groups, an ad-tag list and, when a schedule feed URL is available, that show's
 * entries from the weekly schedule. GetByID and GetByIDAndNetworkWebsite cache the built Show in
 * AspNetCache under a key made from their arguments. They set its expiry from the group setting
 * Page_Output_Cache_In_Seconds by writing the shared cacheSeconds field. Listing methods page
 * through stored procedures, and the count methods rerun the same procedures with page 1 and take
 * 9999 and count the rows. GetShowsFullWithVideos caches its whole filtered list for 7000 seconds
 * and pages it in memory, while the small GetRelated methods return one relation group for a show,
 * with the menu ones also attaching child items.
 */
using log4net;
using log4net.Config;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Configuration;
using Elsavel;
using Elsavel.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Data;

namespace SyroVia.Web
{
    public class ShowsController : BaseController
    {
        /// <summary>
        /// Expiry in seconds for the single-show caches. It keeps its value between calls on the
        /// same instance and stays 0 until a non-empty group settings list has been found, since it
        /// is written only at that step.
        /// </summary>
        public int cacheSeconds;
        // GET api/shows/5
        public Show GetByID(int showid, int websiteid)
        {
            Show shows = new Show();
            var cache = new AspNetCache();
            // The key joins both ids, for example showid 5 and websiteid 3 give "show_5_3", and a
            // cache hit returns the stored Show without any database work.
            var key = "show_" + showid + "_" + websiteid;
            shows = (Show)cache.Get(key);
            if (shows == null)
            {
                // A websiteid of 0 loads the show by id alone; any other value restricts the
                // lookup to that website.
                if (websiteid == 0)
                    shows = db.Get(showid).ToShow();
                else
                    shows = db.GetByIDWebsite(showid, websiteid).ToShow();
                // A show that isn't found is returned as null before anything is cached, so each
                // later request for it queries the database again.
                if (shows == null) return shows;
                // Each relation group is read with GetRelated using the content category and a
                // fixed third argument. The same numbers are repeated in GetByIDAndNetworkWebsite
                // and partly in the list methods, so changing one slot has to be matched there.
                shows.genre_list = db.GetRelated(Genre.Category, shows.ID, 0).ToGenres();
                shows.subgenre_list = db.GetRelated(SubGenre.Category, shows.ID, 1).ToSubGenres();
                shows.ad_tag_list = db.GetRelated(AdTagsDisplay.Category, shows.ID, 2).ToAdTagsDisplays();
                shows.personality_list = db.GetRelated(Personality_Host.Category, shows.ID, 3).ToPersonality_Hosts();
                shows.photo_list = db.GetRelated(Photo.Category, shows.ID, 4).ToPhotos();
                shows.gallery_list = db.GetRelated(Gallery.Category, shows.ID, 5).ToGallerys();
                // Videos pass through ToVideosPremiumFilter rather than a plain list conversion,
                // as every video list in this class does.
                shows.video_list = db.GetRelated(Video.Category,shows.ID,6).ToVideosPremiumFilter();
                shows.episode_list = db.GetRelated(Episode.Category, shows.ID, 7).ToEpisodes();
                shows.podcast_list = db.GetRelated(PodCast.Category, shows.ID, 8).ToPodCasts();
                shows.sponsor_list = db.GetRelated(ContentPage.Category, shows.ID, 9).ToContentPages();
                shows.show_list = db.GetRelated(Show.Category, shows.ID, 10).ToShows();
                shows.social_list = db.GetRelated(ContentPage.Category, shows.ID, 11).ToContentPages();
                // Content pages use -1 here, while sponsor and social pages from the same category
                // use 9 and 11.
                shows.content_list = db.GetRelated(ContentPage.Category, shows.ID, -1).ToContentPages();
                shows.promo_list = db.GetRelated(Promo.Category, shows.ID, 12).ToPromos();
                shows.live_stream_list = db.GetRelated(LiveStream.Category, shows.ID, 16).ToLiveStreams();
                // Single promos and menus use the singular converters ToPromo, ToMenuItems and
                // ToMenu instead of the list ones.
                shows.warmode_promo = db.GetRelated(Promo.Category, shows.ID, 18).ToPromo();
                shows.main_menu_item = db.GetRelated(MenuItems.Category, shows.ID, 14).ToMenuItems();
                shows.sub_menu = db.GetRelated(Menu.Category, shows.ID, 15).ToMenu();
                shows.tertiary_menu = db.GetRelated(Menu.Category, shows.ID, 19).ToMenu();
                shows.fourth_menu = db.GetRelated(Menu.Category, shows.ID, 20).ToMenu();

                shows.listing_page_list = db.GetRelated(ListingPage.Category, shows.ID, 21).ToListingPages();

                var ad_tag_videoservice = new AdTagVideoService();
                //    //Grab the related adtags video ids
                var o_ad_tag_list = ad_tag_videoservice.GetAdTagsRelatedToContent(shows.ID);
                shows.Go_Premium_Subscribe_Promo = db.GetRelated(Promo.Category, shows.ID, 22).ToPromo();
                shows.First_Episode_Video = db.GetRelated(Video.Category, shows.ID, 23).ToVideo();
                // The service result is applied only when it is not null, so a null leaves
                // videoad_tag_list as the converted Show already had it.
                if (o_ad_tag_list != null)
                { shows.videoad_tag_list = o_ad_tag_list; }
                //Edit schedule
                var webservice = new WebsiteController();
                // The feed URL comes from the first website returned for the show's own website
                // value, not from the websiteid argument.
                var websites = webservice.Get(shows.website);
                var scheduleService = new ScheduleController.ScheduleService();
                var rssurl = websites[0].schedule_rssfeed_url;
                // Without a set feed URL the schedule fields are left as the converted Show had
                // them.
                if (rssurl.IsSet())
                {
                    //Call the rss feed for our schedule data
                    try
                    {
                        //get all results
                        var all_schedule_list = scheduleService.GetScheduleWeekly(shows.website, rssurl, page, 9999);
                        // The URL is recorded only after the feed call returns, so a feed that
                        // throws leaves schedule_rss_feed_url unset while the show is still
                        // cached.
                        shows.schedule_rss_feed_url = websites[0].schedule_rssfeed_url;
                        if (all_schedule_list != null)
                        {
                            shows.schedule_week_days = new List<ScheduleWeekdays>();
                            // Matching falls through three rules: the show id, then ScheduleTitle
                            // converted to a number and compared with each entry's showID, then
                            // SeriesTitle equal to ScheduleTitle ignoring case. For example, with
                            // no entry for id 812 and ScheduleTitle "Morning Live", if the numeric
                            // pass also finds nothing, entries whose SeriesTitle is "morning live"
                            // in any casing are kept.
                            var filter_scheduleymdays = all_schedule_list.Where(ep => ep.showID == showid).ToList();
                            
                            //Get a list of scheduleweekdays for this web show in this section then replace each time
                            if (filter_scheduleymdays.Count == 0)
                            {
                                try
                                {
                                    //if no match to a showid then match to the schedule title
                                    filter_scheduleymdays = all_schedule_list.Where(ep => ep.showID == shows.ScheduleTitle.ToInt(0)).ToList();
                                    if (filter_scheduleymdays.Count == 0)
                                        filter_scheduleymdays = all_schedule_list.Where(ep => ep.SeriesTitle.ToLowerInvariant() == shows.ScheduleTitle.ToLowerInvariant()).ToList();
                                }
                                catch
                                {
                                    // Any exception in the two passes above, such as a null
                                    // SeriesTitle or ScheduleTitle reaching ToLowerInvariant,
                                    // switches to comparing each entry's ScheduleTitle field
                                    // instead.
                                    filter_scheduleymdays = all_schedule_list.Where(ep => ep.ScheduleTitle.ToLowerInvariant() == shows.ScheduleTitle.ToLowerInvariant()).ToList();
                                }

                            }
                            all_schedule_list = filter_scheduleymdays;
                            // The list was created fresh just above, so the matched entries
                            // replace any schedule the Show carried instead of adding to it.
                            shows.schedule_week_days.AddRange(all_schedule_list);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Feed failures are logged with message, stack trace and URL and then
                        // swallowed, so the show is still returned and cached.
                        log.Error(ex.Message + "::" + ex.StackTrace + "::" + rssurl);
                    }
                }

                //Set the cache seconds
                var group_settings = GetGroupSettings(shows.website);
                if (group_settings != null && group_settings.Count > 0)
                {
                    // The key is compared in upper case, so any casing of
                    // Page_Output_Cache_In_Seconds matches. A missing key gives 300 through the ??
                    // operator, and a value of "600" gives 600.
                    var cached_seconds = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Page_Output_Cache_In_Seconds".ToUpper());
                    cacheSeconds = cached_seconds?.Value.ToInt(300) ?? 300;
                }
                // The expiry is an absolute UTC time. When no group settings were found, this
                // instance's previous cacheSeconds value is used.
                cache.Set(key, shows, DateTime.UtcNow.AddSeconds(cacheSeconds));
            }

            
            return shows;
        }

        // GET api/shows/5
        public Show GetByIDAndNetworkWebsite(int showid,int networkwebsiteid,string website_schedule_rss, int showwebsiteid)
        {
            Show shows = new Show();
            var cache = new AspNetCache();
            // The key holds the feed URL as well as all three ids, so the same show fetched with
            // two different feeds is cached twice. For example, show 5, network 1, show website 3
            // and feed "x" give "show_network_5_1_3_x".
            var key = "show_network_" + showid + "_" + networkwebsiteid + "_" + showwebsiteid + "_" + website_schedule_rss;
            shows = (Show)cache.Get(key);
            //Get the website of that our show belongs to this is the original website
            //If a show belongs to one website but publishes to another then we need to use the network website id
            //Thus meaning that when i query the show it also should check the original page and video and podcast
            //to get our "website"

            //networkwebsiteid -> this is the main network website
            //showwebsiteid -> this is the show's original website
            
            if (shows == null)
            {
                //Get our data
                shows = db.GetByIDWebsite(showid, showwebsiteid).ToShow();
                // The record is read from the show's own website (showwebsiteid); networkwebsiteid
                // is used only to choose the website for the schedule.
                if (shows == null) return shows;
                //Start assigning all the data
                shows.genre_list = db.GetRelated(Genre.Category, shows.ID, 0).ToGenres();
                // This loads the same relation groups with the same numbers as GetByID, apart from
                // listing pages, the premium promo and the first episode video.
                shows.subgenre_list = db.GetRelated(SubGenre.Category, shows.ID, 1).ToSubGenres();
                shows.ad_tag_list = db.GetRelated(AdTagsDisplay.Category, shows.ID, 2).ToAdTagsDisplays();
                shows.personality_list = db.GetRelated(Personality_Host.Category, shows.ID, 3).ToPersonality_Hosts();
                shows.photo_list = db.GetRelated(Photo.Category, shows.ID, 4).ToPhotos();
                shows.gallery_list = db.GetRelated(Gallery.Category, shows.ID, 5).ToGallerys();
                shows.video_list = db.GetRelated(Video.Category, shows.ID, 6).ToVideosPremiumFilter();
                shows.episode_list = db.GetRelated(Episode.Category, shows.ID, 7).ToEpisodes();
                shows.podcast_list = db.GetRelated(PodCast.Category, shows.ID, 8).ToPodCasts();
                shows.sponsor_list = db.GetRelated(ContentPage.Category, shows.ID, 9).ToContentPages();
                shows.show_list = db.GetRelated(Show.Category, shows.ID, 10).ToShows();
                shows.social_list = db.GetRelated(ContentPage.Category, shows.ID, 11).ToContentPages();
                shows.content_list = db.GetRelated(ContentPage.Category, shows.ID, -1).ToContentPages();
                shows.promo_list = db.GetRelated(Promo.Category, shows.ID, 12).ToPromos();
                shows.live_stream_list = db.GetRelated(LiveStream.Category, shows.ID, 16).ToLiveStreams();
                shows.warmode_promo = db.GetRelated(Promo.Category, shows.ID, 18).ToPromo();
                shows.main_menu_item = db.GetRelated(MenuItems.Category, shows.ID, 14).ToMenuItems();
                shows.sub_menu = db.GetRelated(Menu.Category, shows.ID, 15).ToMenu();
                shows.tertiary_menu = db.GetRelated(Menu.Category, shows.ID, 19).ToMenu();
                shows.fourth_menu = db.GetRelated(Menu.Category, shows.ID, 20).ToMenu();

                var ad_tag_videoservice = new AdTagVideoService();
                //    //Grab the related adtags video ids
                var o_ad_tag_list = ad_tag_videoservice.GetAdTagsRelatedToContent(shows.ID);
                if (o_ad_tag_list != null)
                { shows.videoad_tag_list = o_ad_tag_list; }
                //Edit schedule
                var webservice = new WebsiteController();
                // The website list is read for the network website, and the id of its first entry
                // is what the schedule request uses.
                var websites = webservice.Get(networkwebsiteid);
                var scheduleService = new ScheduleController();
                // A null or empty website_schedule_rss skips the schedule and sets an empty list
                // and an empty URL; a non-empty value is used as the feed URL.
                if (!String.IsNullOrEmpty(website_schedule_rss))
                {
                    var _scheduleService = new ScheduleController.ScheduleService();
                    var rssurl = website_schedule_rss == "" ? websites[0].schedule_rssfeed_url : website_schedule_rss;
                    // No try block surrounds this feed call, so a feed failure propagates to the
                    // caller and nothing is cached.
                    var all_schedule_list = _scheduleService.GetScheduleWeekly(websites[0].id,rssurl, page, 9999);
                    if (all_schedule_list != null)
                    {
                        //Get a list of scheduleweekdays for this web show in this section then replace each time
                        var filter_all_schedule_list = all_schedule_list.Where(ep => ep.showID == showid).ToList();
                        if (filter_all_schedule_list.Count == 0)
                        {
                            try
                            {
                                //if no match to a showid then match to the schedule title
                                filter_all_schedule_list = all_schedule_list.Where(ep => ep.showID == shows.ScheduleTitle.ToInt(0)).ToList();
                                if (filter_all_schedule_list.Count == 0)
                                    filter_all_schedule_list = all_schedule_list.Where(ep => ep.SeriesTitle.ToLowerInvariant() == shows.ScheduleTitle.ToLowerInvariant()).ToList();
                            }
                            catch
                            {
                                filter_all_schedule_list = all_schedule_list.Where(ep => ep.ScheduleTitle.ToLowerInvariant() == shows.ScheduleTitle.ToLowerInvariant()).ToList();
                            }

                        }
                        all_schedule_list = filter_all_schedule_list;

                        // The filtered list is assigned directly, and schedule_rss_feed_url is not
                        // set on this path.
                        shows.schedule_week_days = all_schedule_list;
                    }
                }
                else
                {
                    shows.schedule_rss_feed_url = "";
                    shows.schedule_week_days = new List<ScheduleWeekdays>();
                }

                //Set the cache seconds
                var group_settings = GetGroupSettings(shows.website);
                // Cache expiry follows the same group-setting lookup as GetByID, keyed on the
                // show's website.
                if (group_settings != null && group_settings.Count > 0)
                {
                    var cached_seconds = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Page_Output_Cache_In_Seconds".ToUpper());
                    cacheSeconds = cached_seconds?.Value.ToInt(300) ?? 300;
                }
                cache.Set(key, shows, DateTime.UtcNow.AddSeconds(cacheSeconds));
            }


            return shows;
        }
        // GET api/show?countryid=countryid
        public List<Show> GetShows(int website, int listingID, int page, int take, int filterSubGenre = 0, string filterLetter = "")
        {
            var shows = new List<Show>();
            // Pages through the stored procedure by website, subgenre filter and first-letter
            // filter, sending page and take as given.
            shows = db.Sproc("get_shows_with_website_v3").Parameter("@website", website).Parameter("@filterSubGenre", filterSubGenre).Parameter("@filterLetter", filterLetter).Parameter("@page", page).Parameter("@take", take).GetTable().ToShows();
            return shows;
        }
        /// <summary>
        /// A convenience overload that forwards with filterSubGenre 0 and an empty letter filter.
        /// </summary>
        public List<Show> GetShows(int website, int id, int page, int take, int level) => GetShows(website, id, page, take, 0, "");
        /// <summary>
        /// Counts rows from the same procedure as GetShows with page 1 and take 9999, so the count
        /// covers at most what that single page returns.
        /// </summary>
        public int GetShowsFilterCount(int website, int listingID, int page, int take, int filterSubGenre = 0, string filterLetter = "")
        {
            //Get the full count
            return db.Sproc("get_shows_with_website_v3").Parameter("@website", website).Parameter("@filterSubGenre", filterSubGenre).Parameter("@filterLetter", filterLetter).Parameter("@page", 1).Parameter("@take", 9999).GetTable().Rows.Count;
            
        }
        public int GetTotalShowCount(int websiteid)
        {
            // Counts stories rows in the literal category 306 for the website that are inside
            // their publish window and flagged Active and Archived; Plug formats the integer
            // websiteid into the SQL text.
            return db.Query("select count(*) from stories where category=306 AND intdata2={0} AND StartPublishDate <= GETDATE() AND EndPublishDate >= GETDATE() AND Active = 1 AND Archived = 1".Plug(websiteid)).GetTable().Rows[0][0].ToInt();
        }
        public int GetTotalShowWithVideoCount(int websiteid)
        {
            // Reads the same rows as GetTotalShowCount, then runs one related-video query per show
            // and counts those with at least one video after the premium filter. For example, four
            // shows with 3, 0, 1 and 0 videos give 2.
            var show_table = db.Query("select id from stories where category=306 AND intdata2={0} AND StartPublishDate <= GETDATE() AND EndPublishDate >= GETDATE() AND Active = 1 AND Archived = 1".Plug(websiteid)).GetTable();
            int actualTotal = 0;
            foreach (DataRow row in show_table.Rows)
            {
                if (GetTotalVideoCountForShow(websiteid, row[0].ToInt()) > 0)
                    actualTotal++;
            }

            return actualTotal;
        }
        public int GetTotalVideoCountForShow(int websiteid, int showid)
        {
            // Counts the show's related videos in slot 6 after ToVideosPremiumFilter, the same
            // slot GetByID uses for video_list.
            return db.GetRelated(Video.Category, showid, 6).ToVideosPremiumFilter().Count;
        }
        public List<Show> GetShowsRelatedToListing(int website, int listingID, int page, int take, int filterSubGenre = 0, string filterLetter = "", string orderby = "sequence")
        {
            var shows = new List<Show>();
            // Returns shows related to listingID on the website, ordered by orderby with
            // "sequence" as the default.
            shows = db.Sproc("get_related_shows_with_website_v2").Parameter("@website", website).Parameter("@listingid", listingID).Parameter("@filterSubGenre", filterSubGenre).Parameter("@filterLetter", filterLetter).Parameter("@orderby", orderby).Parameter("@page", page).Parameter("@take", take).GetTable().ToShows();
            return shows;
        }
        public int GetShowCountRelatedToListing(int website, int listingID, int page, int take, int filterSubGenre = 0, string filterLetter = "", string orderby = "sequence")
        {
            int showCount = 0;
            var shows = new List<Show>();
            // Counts by running the related-shows procedure again with page 1 and take 9999 and
            // converting every row to a Show.
            shows = db.Sproc("get_related_shows_with_website_v2").Parameter("@website", website).Parameter("@listingid", listingID).Parameter("@filterSubGenre", filterSubGenre).Parameter("@filterLetter", filterLetter).Parameter("@orderby", orderby).Parameter("@page", 1).Parameter("@take", 9999).GetTable().ToShows();
            showCount = shows.Count;
            return showCount;
        }
        //https://localhost:44332/api/shows/all?websiteID=3&listingID=28673&page=1&take=5&filterSubGenre=0&filterLetter=""
        public List<Show> GetShowsFull(int websiteID, int listingID, int page, int take, int filterSubGenre = 0, string filterLetter = "")
        {
            var shows = new List<Show>();
            var shows_post_query = new List<Show>();
            // One page of shows comes from the procedure, then each show gets nineteen
            // related-content queries and an ad-tag lookup, so take 5 costs about a hundred calls,
            // and nothing here is cached.
            shows_post_query = db.Sproc("get_shows_with_website_v3").Parameter("@website", websiteID).Parameter("@filterSubGenre", filterSubGenre).Parameter("@filterLetter", filterLetter).Parameter("@page", page).Parameter("@take", take).GetTable().ToShows();
            foreach (var show in shows_post_query)
            {
                // Most groups are read with -1 here, while sponsors, social, promos, live streams
                // and menus keep the specific numbers GetByID uses.
                show.genre_list = db.GetRelated(Genre.Category, show.ID, -1).ToGenres();
                show.subgenre_list = db.GetRelated(SubGenre.Category, show.ID, -1).ToSubGenres();
                show.ad_tag_list = db.GetRelated(AdTagsDisplay.Category, show.ID, -1).ToAdTagsDisplays();
                show.personality_list = db.GetRelated(Personality_Host.Category, show.ID, -1).ToPersonality_Hosts();
                show.photo_list = db.GetRelated(Photo.Category, show.ID, -1).ToPhotos();
                show.gallery_list = db.GetRelated(Gallery.Category, show.ID, -1).ToGallerys();
                show.video_list = db.GetRelated(Video.Category, show.ID, -1).ToVideosPremiumFilter();
                show.episode_list = db.GetRelated(Episode.Category, show.ID, -1).ToEpisodes();
                show.podcast_list = db.GetRelated(PodCast.Category, show.ID, -1).ToPodCasts();
                show.sponsor_list = db.GetRelated(ContentPage.Category, show.ID, 9).ToContentPages();
                show.show_list = db.GetRelated(Show.Category, show.ID, -1).ToShows();
                show.social_list = db.GetRelated(ContentPage.Category, show.ID, 11).ToContentPages();
                show.content_list = db.GetRelated(ContentPage.Category, show.ID, -1).ToContentPages();
                show.promo_list = db.GetRelated(Promo.Category, show.ID, 12).ToPromos();
                show.live_stream_list = db.GetRelated(LiveStream.Category, show.ID, 16).ToLiveStreams();
                show.main_menu_item = db.GetRelated(MenuItems.Category,show.ID,14).ToMenuItems();
                show.sub_menu = db.GetRelated(Menu.Category, show.ID, 15).ToMenu();
                show.tertiary_menu = db.GetRelated(Menu.Category, show.ID, 19).ToMenu();
                show.fourth_menu = db.GetRelated(Menu.Category, show.ID, 20).ToMenu();

                var ad_tag_videoservice = new AdTagVideoService();
                //    //Grab the related adtags video ids
                var o_ad_tag_list = ad_tag_videoservice.GetAdTagsRelatedToContent(show.ID);
                if (o_ad_tag_list != null)
                { show.videoad_tag_list = o_ad_tag_list; }

                shows.Add(show);
            }
            return shows;
        }
        //https://localhost:44332/api/shows/all?websiteID=3&listingID=28673&page=1&take=5&filterSubGenre=0&filterLetter=""
        public List<Show> GetShowsFullWithVideos(int websiteID, int listingID, int page, int take, int filterSubGenre = 0, string filterLetter = "")
        {
            var shows = new List<Show>();
            var shows_post_query = new List<Show>();
            // All shows for the website are read as one page of up to 9999 before paging, because
            // shows without videos are dropped and the page boundaries must come from the filtered
            // list.
            shows_post_query = db.Sproc("get_shows_with_website_v3").Parameter("@website", websiteID).Parameter("@filterSubGenre", filterSubGenre).Parameter("@filterLetter", filterLetter).Parameter("@page", 1).Parameter("@take", 9999).GetTable().ToShows();
            // For example, page 3 with take 5 skips 10 entries. A page below 1 with a positive
            // take gives a negative skip, which reaches GetRange and throws
            // ArgumentOutOfRangeException.
            var skipAmount = (page - 1) * take;
            //The cache key expires after 7000 seconds and the data is then rebuilt
            var shows_filtered = new List<Show>();
            var cache = new AspNetCache();
            // The key leaves out page and take, so one cached list serves every page for the same
            // website, listing, subgenre and letter.
            var key = "showswithvideo/{0}/{1}/{2}/{3}".Plug(websiteID, listingID, filterSubGenre, filterLetter);
            shows_filtered = (List<Show>)cache.Get(key);
            if (shows_filtered == null)
            {
                foreach (var show in shows_post_query)
                {
                    show.genre_list = db.GetRelated(Genre.Category, show.ID, -1).ToGenres();
                    show.subgenre_list = db.GetRelated(SubGenre.Category, show.ID, -1).ToSubGenres();
                    show.ad_tag_list = db.GetRelated(AdTagsDisplay.Category, show.ID, -1).ToAdTagsDisplays();
                    show.personality_list = db.GetRelated(Personality_Host.Category, show.ID, -1).ToPersonality_Hosts();
                    show.photo_list = db.GetRelated(Photo.Category, show.ID, -1).ToPhotos();
                    show.gallery_list = db.GetRelated(Gallery.Category, show.ID, -1).ToGallerys();
                    show.video_list = db.GetRelated(Video.Category,show.ID,-1).ToVideosPremiumFilter();
                    show.episode_list = db.GetRelated(Episode.Category, show.ID, -1).ToEpisodes();
                    show.podcast_list = db.GetRelated(PodCast.Category, show.ID, -1).ToPodCasts();
                    show.sponsor_list = db.GetRelated(ContentPage.Category, show.ID, 9).ToContentPages();
                    show.show_list = db.GetRelated(Show.Category, show.ID, -1).ToShows();
                    show.social_list = db.GetRelated(ContentPage.Category, show.ID, 11).ToContentPages();
                    show.content_list = db.GetRelated(ContentPage.Category, show.ID, -1).ToContentPages();
                    show.promo_list = db.GetRelated(Promo.Category, show.ID, 12).ToPromos();
                    show.live_stream_list = db.GetRelated(LiveStream.Category, show.ID, 16).ToLiveStreams();
                    show.main_menu_item = db.GetRelated(MenuItems.Category, show.ID, 14).ToMenuItems();
                    show.sub_menu = db.GetRelated(Menu.Category, show.ID, 15).ToMenu();
                    show.tertiary_menu = db.GetRelated(Menu.Category, show.ID, 19).ToMenu();
                    show.fourth_menu = db.GetRelated(Menu.Category, show.ID, 20).ToMenu();



                    //Grab the related videos for this show
                    var getVideos = db.GetRelated(Video.Category, show.ID, -1).ToVideosPremiumFilter();
                    // Only shows with at least one premium-filtered video enter the list that gets
                    // cached; the others are enriched but then discarded.
                    if (getVideos.Count > 0)
                        shows.Add(show);
                    // The ad-tag list is set after the show is added, and it still reaches the
                    // cached list because the list holds the same Show object.
                    var ad_tag_videoservice = new AdTagVideoService();
                    //Grab the related adtags video ids
                    var o_ad_tag_list = ad_tag_videoservice.GetAdTagsRelatedToContent(show.ID);
                    if (o_ad_tag_list != null)
                    { show.videoad_tag_list = o_ad_tag_list; }
                }
                //Set the cache and make sure to refresh the data every 7000 seconds
                cache.Set(key, shows, DateTime.UtcNow.AddSeconds(7000));
                shows_filtered = shows;
            }

            //Output them based on the page parameters
            if (skipAmount >= shows_filtered.Count)
                return new List<Show>();
            // For example, with 12 cached shows, page 3 and take 5 give skip 10 and Math.Min(5, 2)
            // = 2, so the last two shows are returned; page 4 skips 15, which is at least 12, and
            // gets an empty list.
            shows_filtered = shows_filtered.GetRange(skipAmount, Math.Min(take, shows_filtered.Count - skipAmount));
            return shows_filtered;
        }
        public Show GetShowByScheduleTitle(int website, string scheduleTitle)
        {
            var show = new Show();
            // Looks up by schedule title through a procedure asked for up to 99 rows, and ToShow
            // turns that table into the single Show returned.
            show = db.Sproc("get_shows_with_website_by_scheduleTitle_v2").Parameter("@website", website).Parameter("@scheduletitle", scheduleTitle).Parameter("@filterSubGenre", 0).Parameter("@filterLetter", "").Parameter("@page", 1).Parameter("@take", 99).GetTable().ToShow();
            return show;
        }
        public Show GetShowByShowTitle(int website, string showTitle)
        {
            var show = new Show();
            show = db.Sproc("get_shows_with_website_by_showtitle_v2").Parameter("@website", website).Parameter("@showTitle", showTitle).Parameter("@filterSubGenre", 0).Parameter("@filterLetter", "").Parameter("@page", 1).Parameter("@take", 99).GetTable().ToShow();
            return show;
        }
        public Show GetShowByOrigID(int website, int orig_id)
        {
            var show = new Show();
            // Filters on orig_id within the show category and website; all three values are
            // integers formatted into the SQL text.
            show = db.Query("select * from stories where category={0} and orig_id={1} and intdata2={2}".Plug(Show.Category, orig_id, website)).GetTable().ToShow();
            return show;
        }
        public Show GetShowByID(int website, int id)
        {
            var show = new Show();
            // Filters on the row id, but only within the show category and the given website.
            show = db.Query("select * from stories where category={0} and id={1} and intdata2={2}".Plug(Show.Category, id, website)).GetTable().ToShow();
            return show;
        }
        public Show GetShowByShowSortyByTitle(int website, string showTitle)
        {
            var show = new Show();
            // Matches the author column against showTitle as a bound @author parameter, while
            // category and website are formatted into the text.
            show = db.Query("select * from stories where category={0} and author=@author and intdata2={1}".Plug(Show.Category, website)).Parameter("@author", showTitle).GetTable().ToShow();
            return show;
        }
        public MenuItems GetRelatedMainMenuItems(int showID)
        {
            // Reads main menu items with -1, where GetByID uses 14.
            return db.GetRelated(MenuItems.Category, showID, -1).ToMenuItems();
        }
        public Menu GetRelatedSubMenu(int showID)
        {
            // Loads the show's menu with -1 (GetByID's sub_menu uses 15), then its child items
            // through MenuService by menu id.
            var menu = db.GetRelated(Menu.Category, showID, -1).ToMenu();
            if (menu != null)
            {
                var service = new MenuService();
                var child_items = service.GetRelatedMenu(MenuItems.Category, menu.id);
                // Child items are attached to both the list and the array only when there are
                // some; otherwise the menu is returned as ToMenu built it. When no menu is found,
                // null is returned.
                if (child_items != null && child_items.Count > 0)
                {
                    menu.child_menu_items = child_items;
                    menu.ArrayOfMenuItems = child_items.ToArray();
                }
            }
            return menu;
        }
        public Menu GetRelatedTertiaryMenu(int showID)
        {
            // The same steps as GetRelatedSubMenu, for relation 19, which GetByID stores as
            // tertiary_menu.
            var menu = db.GetRelated(Menu.Category, showID, 19).ToMenu();
            if (menu != null)
            {
                var service = new MenuService();
                var child_items = service.GetRelatedMenu(MenuItems.Category, menu.id);
                if (child_items != null && child_items.Count > 0)
                {
                    menu.child_menu_items = child_items;
                    menu.ArrayOfMenuItems = child_items.ToArray();
                }
            }
            return menu;
        }
        public Menu GetRelatedFourthMenu(int showID)
        {
            // The same steps again, for relation 20, which GetByID stores as fourth_menu.
            var menu = db.GetRelated(Menu.Category, showID, 20).ToMenu();
            if (menu != null)
            {
                var service = new MenuService();
                var child_items = service.GetRelatedMenu(MenuItems.Category, menu.id);
                if (child_items != null && child_items.Count > 0)
                {
                    menu.child_menu_items = child_items;
                    menu.ArrayOfMenuItems = child_items.ToArray();
                }
            }
            return menu;
        }
        public List<AdTagsDisplay> GetRelatedAdTagsDisplay(int showID)
        {
            // These single-group readers pass -1 instead of GetByID's fixed numbers, except for
            // sponsors (9) and social (11).
            return db.GetRelated(AdTagsDisplay.Category, showID, -1).ToAdTagsDisplays();
        }
        public List<Genre> GetRelatedGenres(int showID)
        {
            return db.GetRelated(Genre.Category, showID, -1).ToGenres();

        }
        public List<SubGenre> GetRelatedSubGenres(int showID)
        {
            return db.GetRelated(SubGenre.Category, showID, -1).ToSubGenres();

        }
        public List<Personality_Host> GetRelatedPersonalities(int showID)
        {
            return db.GetRelated(Personality_Host.Category, showID, -1).ToPersonality_Hosts();

        }
        public List<Photo> GetRelatedPhotos(int showID)
        {
            return db.GetRelated(Photo.Category, showID, -1).ToPhotos();
        }
        public List<Gallery> GetRelatedGalleries(int showID)
        {
            return db.GetRelated(Gallery.Category, showID, -1).ToGallerys();
        }
        public List<Video> GetRelatedVideos(int showID)
        {
            // Applies the same premium filter as the video lists built in GetByID.
            return db.GetRelated(Video.Category, showID, -1).ToVideosPremiumFilter();
        }
        public List<Episode> GetRelatedEpisodes(int showID)
        {
            return db.GetRelated(Episode.Category, showID, -1).ToEpisodes();
        }
        public List<PodCast> GetRelatedPodcasts(int showID)
        {
            return db.GetRelated(PodCast.Category, showID, -1).ToPodCasts();
        }
        public List<ContentPage> GetRelatedSponsors(int showID)
        {
            // Sponsor and social pages share ContentPage.Category and differ only by 9 versus 11.
            return db.GetRelated(ContentPage.Category, showID, 9).ToContentPages();
        }
        public List<Show> GetRelatedShows(int showID)
        {
            return db.GetRelated(Show.Category, showID, -1).ToShows();
        }
        public List<ContentPage> GetRelatedSocial(int showID)
        {
            return db.GetRelated(ContentPage.Category, showID, 11).ToContentPages();
        }
        public List<Promo> GetRelatedPromos(int showID)
        {
            return db.GetRelated(Promo.Category, showID, -1).ToPromos();
        }
        public List<LiveStream> GetRelatedLiveStream(int showID)
        {
            return db.GetRelated(LiveStream.Category, showID, -1).ToLiveStreams();
        }
        public List<AdTagsVideo> GetRelatedAdTagVideo(int showID)
        {
            // Reads AdTagsVideo rows through GetRelated, not through AdTagVideoService as the show
            // builders do.
            return db.GetRelated(AdTagsVideo.Category, showID, -1).ToAdTagsVideos();
        }
    }
}
