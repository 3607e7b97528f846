/*
 * Web API actions return videos and their related data. They read through the inherited db and
 * log, and cache results in an AspNetCache for one hour. On a cache miss, the single-video and
 * related-list actions call VideoService, while the recent-video listing picks a stored procedure
 * from its filter arguments. Errors are not rethrown: the cached actions answer with a Video whose
 * cms_name is "FAILED" and whose cms_description carries the exception message, and these
 * fallbacks are never cached, so the next call tries the database again. The last few actions
 * query db directly, with no cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class VideoController : BaseController
    {
        /// <summary>
        /// Each controller instance creates its own AspNetCache, and the field is public, so it can
        /// be replaced from outside.
        /// </summary>
        public ICache cache = new AspNetCache();
        /// <summary>
        /// 60 * 60 = 3600 seconds, so every entry stored below is given an absolute UTC time one
        /// hour after it is set.
        /// </summary>
        private int cacheSecondsQuery = 60 * 60;

        [ActionName("GetById")]
        public Video Get(int id)
        {
            try
            {
                var video = new Video();
                // The key is "getVideo" plus the id through Plug. GetByVid uses a different
                // prefix, so the same number looked up as an id and as a vid is cached under
                // separate keys.
                string cacheKey = "getVideo{0}".Plug(id);
                video = (Video)cache.Get(cacheKey);
                // A hit skips the service and all of the related-data queries below.
                if (video == null)
                {
                    var videoService = new VideoService();

                    video = videoService.GetVideoById(id);

                    // Turning a null result into an exception sends it down the same FAILED path
                    // as a database error and keeps it out of the cache.
                    if (video == null)
                    {
                        throw new Exception("An video was not returned.");
                    }

                    // Each related list comes from GetRelated with its category, the video id and
                    // a distinct third argument. A missing or empty table stores null in the
                    // field, not an empty list.
                    DataTable dr = db.GetRelated(AdTagsDisplay.Category, id, 0);
                    if (dr != null && dr.Rows != null && dr.Rows.Count > 0)
                        video.ad_tag_list = dr.Rows.Count > 0 ? dr.ToAdTagsDisplays() : null;
                    else
                        video.ad_tag_list = null;
                    dr = db.GetRelated(AdTagsVideo.Category, id, 1);
                    video.videoad_tag_list = dr != null && dr.Rows != null && dr.Rows.Count > 0 ? dr.ToAdTagsVideos() : null;

                    dr = db.GetRelated(Genre.Category, id, 2);
                    video.genre_list = dr != null && dr.Rows != null && dr.Rows.Count > 0 ? dr.ToGenres() : null;

                    dr = db.GetRelated(SubGenre.Category, id, 3);
                    video.subgenre_list = dr != null && dr.Rows != null && dr.Rows.Count > 0 ? dr.ToSubGenres() : null;

                    dr = db.GetRelated(SubGenreTopic.Category, id, 4);
                    video.subgenretopic_list = dr != null && dr.Rows != null && dr.Rows.Count > 0 ? dr.ToSubGenreTopics() : null;

                    dr = db.GetRelated(MenuItems.Category, id, 5);
                    video.main_menu_item = dr != null && dr.Rows != null && dr.Rows.Count > 0 ? dr.ToMenuItems() : null;

                    // Both menu lookups use Menu.Category, so only the third argument, 6 versus 7,
                    // separates submenu_list from tertiarymenu_list.
                    dr = db.GetRelated(Menu.Category, id, 6);
                    video.submenu_list = dr != null && dr.Rows != null && dr.Rows.Count > 0 ? dr.ToMenus() : null;

                    dr = db.GetRelated(Menu.Category, id, 7);
                    video.tertiarymenu_list = dr != null && dr.Rows != null && dr.Rows.Count > 0 ? dr.ToMenus() : null;

                    dr = db.GetRelated(Articles.Category, id, 8);
                    video.related_article = (dr != null && dr.Rows != null && dr.Rows.Count > 0 ? dr.ToArticles():null);

                    // The video is cached only after every related list has been filled, so a
                    // later hit returns the complete object.
                    cache.Set(cacheKey, video, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                }
                return video;
            }
            catch (Exception ex)
            {
                // The referral URL is added only when Request is set, so writing the log entry
                // never dereferences a missing Request.
                if (this.Request != null)
                    log.Exception(ex, "Video Controller Get() Error:: video id=" + id + " ::" + ex.Message + " " + ex.StackTrace + " :: REFERALURL=" + this.Request.RequestUri.AbsoluteUri);
                else
                    log.Exception(ex, "Video Controller Get() Error:: video id=" + id + " ::" + ex.Message + " " + ex.StackTrace);
                // The fallback is returned, not thrown, so callers must check cms_name for
                // "FAILED" to tell it apart from a real video.
                var video = new Video();
                video.cms_name = "FAILED";
                video.cms_description = "Exception: " + ex.Message;
                return video;
            }
        }

        [ActionName("GetByVid")]
        public Video GetByVid(int vid)
        {
            try
            {
                var video = new Video();

                // Follows the same flow as Get, but the video is found by orig_id through
                // GetVideoByVid and cached under its own prefix.
                string cacheKey = "getVideoByVid{0}".Plug(vid);
                video = (Video)cache.Get(cacheKey);
                if (video == null)
                {
                    var videoService = new VideoService();

                    video = videoService.GetVideoByVid(vid);

                    // The related lists are looked up with vid, the same value that was used to
                    // find the video.
                    DataTable dr = db.GetRelated(AdTagsDisplay.Category, vid, 0);
                    video.ad_tag_list = dr.Rows.Count > 0 ? dr.ToAdTagsDisplays() : null;

                    dr = db.GetRelated(AdTagsVideo.Category, vid, 1);
                    video.videoad_tag_list = dr.Rows.Count > 0 ? dr.ToAdTagsVideos() : null;

                    dr = db.GetRelated(Genre.Category, vid, 2);
                    video.genre_list = dr.Rows.Count > 0 ? dr.ToGenres() : null;

                    dr = db.GetRelated(SubGenre.Category, vid, 3);
                    video.subgenre_list = dr.Rows.Count > 0 ? dr.ToSubGenres() : null;

                    dr = db.GetRelated(SubGenreTopic.Category, vid, 4);
                    video.subgenretopic_list = dr.Rows.Count > 0 ? dr.ToSubGenreTopics() : null;

                    dr = db.GetRelated(MenuItems.Category, vid, 5);
                    video.main_menu_item = dr.Rows.Count > 0 ? dr.ToMenuItems() : null;

                    dr = db.GetRelated(Menu.Category, vid, 6);
                    video.submenu_list = dr.Rows.Count > 0 ? dr.ToMenus() : null;

                    dr = db.GetRelated(Menu.Category, vid, 7);
                    video.tertiarymenu_list = dr.Rows.Count > 0 ? dr.ToMenus() : null;

                    dr = db.GetRelated(Articles.Category, vid, 8);
                    video.related_article = (dr != null && dr.Rows != null && dr.Rows.Count > 0 ? dr.ToArticles() : null);

                    if (video == null)
                    {
                        throw new Exception("An video was not returned.");
                    }

                    cache.Set(cacheKey, video, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                }
                return video;
            }
            catch (Exception ex)
            {
                // Logs with the referral URL and returns the same FAILED placeholder that Get
                // returns.
                log.Exception(ex, "Video Controller GetByVid() Error:: video id=" + vid + " ::" + ex.Message + " " + ex.StackTrace + " :: REFERALURL=" + this.Request.RequestUri.AbsoluteUri);
                var video = new Video();
                video.cms_name = "FAILED";
                video.cms_description = "Exception: " + ex.Message;
                return video;
            }
        }

        [ActionName("GetRelated")]
        public List<Video> GetRelated(int category, int id, int start = 0, int take = 0)
        {
            try
            {
                var videos = new List<Video>();
                // start and take are part of the key, so each combination of them is cached
                // separately.
                string cacheKey = "getVideo{0}_{1}_{2}_{3}".Plug(category, id, start, take);
                videos = (List<Video>)cache.Get(cacheKey);
                if (videos == null)
                {
                    var videoService = new VideoService();

                    // The two-argument call binds to VideoService.GetRelatedContent(int, int),
                    // because C# prefers the overload that needs no default arguments.
                    videos = videoService.GetRelatedContent(category, id);

                    // An empty list counts as failure, so it is never cached, and the caller gets
                    // a one-item list holding the FAILED video.
                    if (videos == null || videos.Count == 0)
                    {
                        throw new Exception("No related videos were returned.");
                    }

                    cache.Set(cacheKey, videos, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                }
                return videos;
            }
            catch (Exception ex)
            {
                // The error list holds a single placeholder, so a count of one does not by itself
                // mean success.
                var video = new Video();
                var videos = new List<Video>();
                video.cms_name = "FAILED";
                video.cms_description = "Exception: " + ex.Message;
                videos.Add(video);
                return videos;
            }
        }

        [ActionName("GetRecentVideos")]
        public List<Video> GetRecentVideos(Website website, int take = 0, int page = 1, string genreID = "", string subgenreID = "", string subgenretopicID = "", string filteroutVideos = "")
        {
            try
            {
                var videos = new List<Video>();
                // filteroutVideos is part of the key, so requests with different filters cache
                // their pages separately.
                string cacheKey = "recentvideos{0}_{1}_{2}_{3}_{4}_{5}_{6}".Plug(website.id, take, page, genreID, subgenreID, subgenretopicID, filteroutVideos);
                videos = (List<Video>)cache.Get(cacheKey);
                // An empty cached list is treated as a miss, so a page with no videos is queried
                // again on every call.
                if (videos == null || videos.Count == 0)
                {

                    // Filters are tested from most to least specific, and each one counts only
                    // when all broader ones are present. For example, genre "5", subgenre "" and
                    // topic "9" fall to the genre-only branch, and topic "9" is ignored; with no
                    // genre, both subgenre and topic are ignored.
                    if (subgenretopicID != "" && subgenreID != "" && genreID != "")
                    {
                        // Each genre branch orders by Publish_Date_Desc and passes the lowercased
                        // website_type but not website.id. These branches do not set
                        // total_row_count.
                        videos = db.Sproc("get_videos_by_genre_subgenre_subgenretopic_orderby_pagination_fix").Parameter("@genreList", genreID).Parameter("@subgenreList", subgenreID).Parameter("@subgenretopicList", subgenretopicID).Parameter("@take", take).Parameter("@page", page).Parameter("@orderby", "Publish_Date_Desc").Parameter("@filterOutVideo", filteroutVideos).Parameter("@websiteType", website.website_type.ToLowerInvariant()).GetTable().ToVideos();
                    }
                    else
                        if (subgenreID != "" && genreID != "")
                    {
                        videos = db.Sproc("[get_videos_by_genre_subgenre_orderby_pagination_fix]").Parameter("@genreList", genreID).Parameter("@subgenreList", subgenreID).Parameter("@take", take).Parameter("@page", page).Parameter("@orderby", "Publish_Date_Desc").Parameter("@filterOutVideo", filteroutVideos).Parameter("@websiteType", website.website_type.ToLowerInvariant()).GetTable().ToVideos();
                    }
                    else if (genreID != "")
                    {
                        videos = db.Sproc("get_videos_by_genre_orderby_pagination_fix").Parameter("@genreList", genreID).Parameter("@take", take).Parameter("@page", page).Parameter("@orderby", "Publish_Date_Desc").Parameter("@filterOutVideo", filteroutVideos).Parameter("@websiteType", website.website_type.ToLowerInvariant()).GetTable().ToVideos();
                    }
                    else if (website.website_type.ToLowerInvariant() != "portal")
                    {
                        // With no genre filter, non-portal sites use get_video_orderby for this
                        // website.id and fall back to get_VideoListing in mode "All" when it
                        // returns nothing.
                        DataTable dt = new DataTable();
                        // The same procedure runs twice, once mapped to videos and once as the raw
                        // table whose TotalRowCount is stored.
                        videos = db.Sproc("get_video_orderby").Parameter("@take", take).Parameter("@page", page).Parameter("@websiteid", website.id).Parameter("@orderby", "Publish_Date_Desc").Parameter("@filterOutVideo", filteroutVideos).GetTable().ToVideos();
                        dt = db.Sproc("get_video_orderby").Parameter("@take", take).Parameter("@page", page).Parameter("@websiteid", website.id).Parameter("@orderby", "Publish_Date_Desc").Parameter("@filterOutVideo", filteroutVideos).GetTable();
                        // If the fallback also returns no rows, the list stays empty and no total
                        // is recorded.
                        if (videos == null || videos.Count == 0)
                        {
                            videos = db.Sproc("get_VideoListing").Parameter("@take", take).Parameter("@page", page).Parameter("@mode", "All").Parameter("@website_id", website.id).GetTable().ToVideos();
                            dt = db.Sproc("get_VideoListing").Parameter("@take", take).Parameter("@page", page).Parameter("@mode", "All").Parameter("@website_id", website.id).GetTable();
                        }
                        // total_row_count is set only on the first item and equals the count
                        // over all pages (the TotalRowCount column).
                        if (videos.Count > 0)
                            videos[0].total_row_count = dt.Rows[0]["TotalRowCount"].ToInt();
                    }
                    else
                    {
                        // Portal sites go straight to get_VideoListing, again running it twice to
                        // get the table that holds TotalRowCount.
                        videos = db.Sproc("get_VideoListing").Parameter("@take", take).Parameter("@page", page).Parameter("@mode", "All").Parameter("@website_id", website.id).GetTable().ToVideos();
                        DataTable dt = db.Sproc("get_VideoListing").Parameter("@take", take).Parameter("@page", page).Parameter("@mode", "All").Parameter("@website_id", website.id).GetTable();
                        if (videos.Count > 0)
                            videos[0].total_row_count = dt.Rows[0]["TotalRowCount"].ToInt();
                    }
                    // Whatever branch ran, the result is stored for an hour under the full filter
                    // key, including an empty list, which later calls treat as a miss.
                    cache.Set(cacheKey, videos, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                }
                return videos;
            }
            catch (Exception ex)
            {
                // Returns the same single-item FAILED list as GetRelated.
                var video = new Video();
                var videos = new List<Video>();
                video.cms_name = "FAILED";
                video.cms_description = "Exception: " + ex.Message;
                videos.Add(video);
                return videos;
            }
        }

        [ActionName("GetRelatedMainMenuItems")]
        public MenuItems GetRelatedMainMenuItems(int videoID)
        {
            // This action and the ones below read db directly, with no cache and no catch, so any
            // exception from db propagates to the caller.
            return db.GetRelated(MenuItems.Category, videoID).ToMenuItems();
        }

        [ActionName("GetRelatedSubMenu")]
        public Menu GetRelatedSubMenu(int videoID)
        {
            // Maps the related rows to a single Menu with ToMenu, whereas Get builds submenu_list
            // with ToMenus.
            return db.GetRelated(Menu.Category, videoID).ToMenu();
        }

        [ActionName("GetRelatedAdTagsDisplay")]
        public List<AdTagsDisplay> GetRelatedAdTagsDisplay(int videoID)
        {
            return db.GetRelated(AdTagsDisplay.Category, videoID).ToAdTagsDisplays();
        }

        [ActionName("GetRelatedVideos")]
        public List<Video> GetRelatedVideos(int showID, int take, int page)
        {
            // The show's videos are paged by take and page inside get_video_related_to_show and
            // then passed through ToVideosPremiumFilter.
            return db.Sproc("get_video_related_to_show").Parameter("showid", showID).Parameter("take", take).Parameter("page", page).GetTable().ToVideosPremiumFilter();
        }

        [ActionName("GetTotalShowVideoCount_ForGenre")]
        public int GetTotalShowVideoCount_ForGenre(int websiteid, int genrelistingID) 
        {
            var listvideos = new List<Video>();
            var listgenres = new List<Genre>();

            // Counts videos by walking genre to show to video: for each genre related to the
            // listing, every show reverse-related to that genre adds its filtered related videos.
            listgenres = db.GetRelated(Genre.Category, genrelistingID).ToGenres();


            foreach (Genre genre in listgenres)
            {
                List<Video> listvid;
                var listag = db.GetReverseRelated(Show.Category, Genre.Category, genre.id).ToShows();
                if (listag != null && listag.Count > 0)
                {
                    foreach (Show ag in listag)
                    {
                        listvid = db.GetRelated(Video.Category, ag.ID).ToVideosPremiumFilter();
                        // Videos are appended without removing duplicates, so a video reached
                        // through two shows or two genres is counted twice. For example, two
                        // genres that each lead to one show with 3 videos give 6.
                        listvideos.AddRange(listvid);
                    }
                }
            }

            // Only when the listing has no genres does the count come from
            // vw_active_videos_related_to_shows where intdata2 equals websiteid; websiteid is not
            // used otherwise.
            if (listgenres.Count == 0)
            {
                string sqlget = "select count(*) from vw_active_videos_related_to_shows where intdata2=" + websiteid;
                return Convert.ToInt32(db.Query(sqlget).GetTable().Rows[0][0]);
            }
            else
            {
                return listvideos.Count;
            }

        }


    }
}
