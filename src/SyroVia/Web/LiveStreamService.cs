/*
 * Reads live streams from the Database helper and maps the rows through the ToLiveStream and
 * ToLiveStreams extensions. Each lookup builds its own Database(null, null), and the listing query
 * builds a new BaseController, so the class holds no state and its calls need no particular order.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class LiveStreamService
    {
        public LiveStream GetLiveStreamById(int id)
        {
            var liveStream = new LiveStream();
            var db = new Database(null, null);

            liveStream = db.Get(id).ToLiveStream();

            return liveStream;
        }

        public LiveStream GetVideoByVid(int orig_id)
        {
            var liveStream = new LiveStream();
            var db = new Database(null, null);

            liveStream = db.GetByOrigID(orig_id).ToLiveStream();

            return liveStream;
        }

        public List<LiveStream> GetRelatedContent(int category, int id)
        {
            var liveStream = new List<LiveStream>();
            var db = new Database(null, null);

            liveStream = db.GetRelated(category, id).ToLiveStreams();

            return liveStream;
        }

        public List<LiveStream> GetVideosByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
        {
            var liveStream = new List<LiveStream>();
            BaseController bc = new BaseController();

            // The fixed "nohero" argument is passed to GetByRelatedToItemRelatedToListing along
            // with the paging values take and page.
            liveStream = bc.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "nohero").ToLiveStreams();

            return liveStream;
        }
    }
}
