/*
 * Loads videos from the Database helper and maps them through ToVideo or ToVideosPremiumFilter.
 * Each method opens its own Database(null, null), or a BaseController for listing pages, so calls
 * share no state.
 */
using Elsavel;
using Elsavel.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace SyroVia.Web
{
    public class VideoService
    {
        public Video GetVideoById(int id)
        {
            var video = new Video();
            var db = new Database(null, null);

            video = db.Get(id).ToVideo();

            return video;
        }

        public Video GetVideoByVid(int orig_id)
        {
            var video = new Video();
            var db = new Database(null, null);

            video = db.GetByOrigID(orig_id).ToVideo();

            return video;
        }

        public Video GetVideoByBrightcoveID(string brightcove_id)
        {
            var video = new Video();
            var db = new Database(null, null);

            // The id is bound as the parameter @stringdata11 rather than concatenated into the
            // SQL, and ToVideo maps the resulting table to one Video.
            string sqlget = "SELECT * FROM Stories WHERE stringdata11 = @stringdata11";
            video = db.Query(sqlget).Parameter("@stringdata11", brightcove_id).GetTable().ToVideo();

            return video;
        }


        public List<Video> GetRelatedContent(int category, int id)
        {
            var videos = new List<Video>();
            var db = new Database(null, null);

            // This is the uncached lookup. VideoController.GetRelated reaches this overload
            // because its call passes only two arguments.
            videos = db.GetRelated(category, id).ToVideosPremiumFilter();

            return videos;
        }

        public List<Video> GetRelatedContent(int category, int id, int subcontenttype = -1, int take = 0, int page = 0)
        {
            var videos = new List<Video>();
            var db = new Database(null, null);
            // A take of 0 means no limit. Otherwise the limit is applied after
            // ToVideosPremiumFilter, so take 5 returns the first five videos that pass the filter.
            // GetRelatedCached receives a local time 1800 seconds (30 minutes) ahead.
            if (take == 0)
                videos = db.GetRelatedCached(category, id, DateTime.Now.AddSeconds(1800), subcontenttype).ToVideosPremiumFilter();
            else
                videos = db.GetRelatedCached(category, id, DateTime.Now.AddSeconds(1800), subcontenttype).ToVideosPremiumFilter().Take(take).ToList();

            return videos;
        }

        public List<Video> GetVideosByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
        {
            var videos = new List<Video>();
            BaseController bc = new BaseController();

            // Passes the same fixed "nohero" argument as the other services.
            videos = bc.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "nohero").ToVideosPremiumFilter();

            return videos;
        }
    }
}
