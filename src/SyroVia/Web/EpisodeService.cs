using Elsavel.Data;
using System.Collections.Generic;
using Elsavel;
using System.Data.SqlClient;

namespace SyroVia.Web
{
    /// <summary>
    /// Service for single episodes and episode lists. Each call creates its own Database with null
    /// arguments.
    /// </summary>
    public class EpisodeService
    {
        /// <summary>
        /// Gets a single Episode record by id 
        /// </summary>
        /// <param name="id">id of the episode to get</param>
        /// <returns>Episode object</returns>
        public Episode GetContentById(int id)
        {

            Episode episode = new Episode();

            Database database = new Database(null,null);

            // Fetches by id and maps the row to an Episode, whatever kind of record the id points
            // at.
            episode = database.Get(id).ToEpisode();

            return episode;

        }

        
        /// <summary>
        /// Gets a collection of Episodes related to the passed in category 
        /// </summary>
        /// <param name="category">int of category to check; </param>
        /// <returns>List of Episode objects</returns>
        public List<Episode> GetRelatedContent(int category, int id)
        {

            List<Episode> episode_list = new List<Episode>();

            Database database = new Database(null, null);

            // Related episodes use the date-ordered query, GetRelatedOrderDate1. Order is kept as
            // returned.
            episode_list = database.GetRelatedOrderDate1(category, id).ToEpisodes();

            return episode_list;

        }



    }
}
