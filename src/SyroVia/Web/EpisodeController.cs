/*
 * Serves episode data over Web API: each action creates an EpisodeService for the main lookup, and
 * Get then adds related records through the db member. Exceptions are logged through the log
 * member and turned into an Episode whose cms_name is "FAILED" and whose cms_description carries
 * the exception message. Callers must check that field, because a failure does not produce an HTTP
 * error status.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using SyroVia.Web;
using Newtonsoft.Json;
using System.Net.Http;
using System.Security.Cryptography;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class EpisodeController : BaseController
    {
        /// <summary>
        /// Fetches a single Episode
        /// </summary>
        /// <param name="id">The id of the Episode</param>
        /// <returns>Newly fetched Episode of the specified id</returns>
        public Episode Get(int id)
        {
            try
            {

                Episode Episode = new Episode();
                if (Episode == null)
                {
                    throw new Exception("Episode was not returned.");
                }

                EpisodeService cs = new EpisodeService();
                // The service result replaces the freshly built Episode; if it were null, the
                // property assignments below would throw and the catch path would answer.
                Episode = cs.GetContentById(id);
                // Photos and the show are both looked up by relation to this same id, with
                // Photo.Category and Show.Category picking which kind of related record to load.
                Episode.photos = db.GetRelated(Photo.Category, id).ToPhotos();
                Episode.show = db.GetRelated(Show.Category, id).ToShow();//show info
                return Episode;

            }
            catch (Exception e)
            {
                log.Exception(e, "Episode  Error");
                Episode errorItem = new Episode();
                errorItem.cms_name = "FAILED";
                errorItem.cms_description = "Exception: " + e.Message;
                return errorItem;

            }
        }

        /// <summary>
        /// Fetches a list of related episodes
        /// </summary>
        /// <param name="id">The id of the content</param>
        /// <returns>List of episodes related to the specified id</returns>

        public List<Episode> GetRelated(int id, int start = 0, int take = 0)
        {
            try
            {
                List<Episode> ep_list = new List<Episode>();

                EpisodeService cs = new EpisodeService();
                // Related episodes are selected with the fixed Episode.Category against the given
                // id; the start and take arguments do not take part in this lookup.
                ep_list = cs.GetRelatedContent(Episode.Category, id);

                // A null or empty result is deliberately turned into an exception so it reaches
                // the catch block. Callers therefore never receive an empty list: they get either
                // real episodes or a one-element list holding the FAILED item.
                if (ep_list == null || ep_list.Count == 0)
                {
                    throw new Exception("No related articles were returned.");
                }

                return ep_list;

            }
            catch (Exception e)
            {
                log.Exception(e, "Related Content Error");
                Episode errorItem = new Episode();
                List<Episode> ep_list = new List<Episode>();
                errorItem.cms_name = "FAILED";
                errorItem.cms_description = "Exception: " + e.Message;
                ep_list.Add(errorItem);
                return ep_list;

            }

        }
        
    }
}
