/*
 * Provides the same lookups as the live stream service, but for shows: by id, by orig_id, by
 * related category and by listing page, each mapped through ToShow or ToShows. Every method builds
 * its own Database or BaseController, so nothing is shared between calls.
 */
using Elsavel;
using Elsavel.Data;
using System.Collections.Generic;
using System.Web;

namespace SyroVia.Web
{
    public class ShowService
    {
        public Show GetShowById(int id)
        {
            var show = new Show();
            var db = new Database(null, null);

            show = db.Get(id).ToShow();

            return show;
        }

        public Show GetShowByVid(int orig_id)
        {
            var show = new Show();
            var db = new Database(null, null);

            show = db.GetByOrigID(orig_id).ToShow();

            return show;
        }

        public List<Show> GetRelatedContent(int category, int id)
        {
            var shows = new List<Show>();
            var db = new Database(null, null);

            shows = db.GetRelated(category, id).ToShows();

            return shows;
        }

        public List<Show> GetVideosByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
        {
            var shows = new List<Show>();
            BaseController bc = new BaseController();

            // As in the other services, the listing query gets the fixed "nohero" argument
            // together with take and page.
            shows = bc.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "nohero").ToShows();

            return shows;
        }
        public Show GetShowByRelatedVideoId(int videoID)
        {
            var show = new Show();
            var db = new Database(null, null);

            // The lookup runs from the video side: Show.Category, Video.Category and videoID go to
            // GetReverseRelated, and the resulting table is mapped to a single Show.
            show = db.GetReverseRelated(Show.Category, Video.Category, videoID).ToShow();

            return show;
        }
    }
}
