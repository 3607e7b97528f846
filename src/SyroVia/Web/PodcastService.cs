using Elsavel.Data;
using System.Collections.Generic;
using Elsavel;
using System.Data.SqlClient;

namespace SyroVia.Web
{
    /// <summary>
    /// Service for single podcasts and podcast lists. Each call opens its own Database built with
    /// null arguments.
    /// </summary>
    public class PodcastService
    {
        /// <summary>
        /// Gets a single PodCast record by id 
        /// </summary>
        /// <param name="id">id of the podcast to get</param>
        /// <returns>PodCast object</returns>
        public PodCast GetContentById(int id)
        {

            PodCast episode = new PodCast();

            Database database = new Database(null,null);

            // The record is fetched by id alone and then mapped, so a record of another kind comes
            // back mapped as a podcast.
            episode = database.Get(id).ToPodCast();

            return episode;

        }




        /// <summary>
        /// Gets a collection of PodCasts related to the passed in category 
        /// </summary>
        /// <param name="category">int of category to check; </param>
        /// <returns>List of PodCast objects</returns>
        public List<PodCast> GetRelatedContent(int category, int id)
        {

            List<PodCast> episode_list = new List<PodCast>();

            Database database = new Database(null, null);

            // Related podcasts come through GetRelatedOrderDate1, not plain GetRelated. The list
            // keeps whatever order that query returns.
            episode_list = database.GetRelatedOrderDate1(category, id).ToPodCasts();

            return episode_list;

        }



        /// <summary>
        /// Returns an empty PodCast whatever the show id is.
        /// </summary>
        public PodCast GetContentByShowId(int showid)
        {

            PodCast episode = new PodCast();

            Database database = new Database(null, null);

            return episode;

        }



    }
}
