/*
 * Gives video ad tags the same lookups as the display ad tags. The service either fetches one row
 * by id and converts it to AdTagsVideo, or fetches rows related to a content id under the
 * AdTagsVideo category with sub-content -1. Each call builds its own Database, and the controller
 * class is empty.
 */
using System.Collections.Generic;
using System.Web.Services;
using Elsavel;
using Elsavel.Data;
using static Elsavel.DateTimeExtensions;
using static Elsavel.ObjectExtensions;
using static Elsavel.StringExtensions;
using static Elsavel.DataTableExtensions;

namespace SyroVia.Web
{
    public class AdTagVideoController : BaseController
    {
        
    }

    public class AdTagVideoService{

        public AdTagsVideo GetById(int id)
        {
            var returnItem = new AdTagsVideo();
            var db = new Database();

            returnItem = db.Get(id).ToAdTagsVideo();
            
            return returnItem;
        }

        public List<AdTagsVideo> GetAdTagsRelatedToContent(int id){
            var articles = new List<AdTagsVideo>();
            var db = new Database();
            int type = AdTagsVideo.Category;
            // Related rows are requested with -1 as the sub-content argument, the same value the
            // display ad tag lookup uses.
            int subContent = -1;
            articles = db.GetRelated(type, id, subContent).ToAdTagsVideos();
            return articles;
        }



    }
}
