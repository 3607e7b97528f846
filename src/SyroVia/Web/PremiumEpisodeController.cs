/*
 * Web API endpoints for premium episodes that forward each request to
 * PremiumEpisodeControllerService and turn empty results into exceptions. Each catch block logs
 * the error and returns an ordinary-looking value. For a single episode, that is an episode whose
 * Title is "FAILED" and whose Description holds the message. For a list, it is that list with such
 * an episode added, and for the count it is 0. Callers therefore inspect Title rather than rely on
 * HTTP errors.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class PremiumEpisodeController : BaseController
    {
        private ILog log = LogFactory.Create();

        /// <summary>
        /// Returns one episode by id. A null from the service is raised as an exception and comes
        /// back as the failed-episode shape.
        /// </summary>
        public PremiumEpisode Get(int id)
        {
            try
            {
                
                var premiumEpisode = new PremiumEpisode();
                var premiumEpisodeService = new PremiumEpisodeControllerService();
                premiumEpisode = premiumEpisodeService.GetPremiumEpisodesById(id);

                if (premiumEpisode == null)
                {
                    throw new Exception("A PremiumEpisode was not returned.");
                }

                return premiumEpisode;

            }
            catch (Exception e)
            {
                log.Exception(e, "PremiumEpisode Error");
                var premiumEpisode = new PremiumEpisode();
                premiumEpisode.Title = "FAILED";
                premiumEpisode.Description = "Exception: " + e.Message;
                return premiumEpisode;
            }
        }
        /// <summary>
        /// An empty list counts as a failure. For example, a series and season with no rows returns
        /// a one-item list holding the FAILED episode instead of an empty list.
        /// </summary>
        public List<PremiumEpisode> GetPremiumEpisodesBySeasonAndSeries(int seriesId, int seasonNumber)
        {
            PremiumEpisode premiumEpisodeOne = new PremiumEpisode();
            List<PremiumEpisode> premiumEpisodeList = new List<PremiumEpisode>();
            try
            {
                var premiumEpisodeService = new PremiumEpisodeControllerService();
                premiumEpisodeList = premiumEpisodeService.GetPremiumEpisodeBySeasonAndSeries(seriesId, seasonNumber);

                if (premiumEpisodeList.Count == 0)
                {
                    throw new Exception("A PremiumEpisode List was not returned.");
                }
                return premiumEpisodeList;
            }
            catch (Exception e)
            {
                log.Exception(e, "PremiumEpisode List Error");
                premiumEpisodeOne.Title = "FAILED";
                premiumEpisodeOne.Description = "Exception: " + e.Message;
                // The marker is added to whatever premiumEpisodeList holds when the exception
                // occurs. In the empty case, that is the service's empty list. If the service
                // itself threw, it is the list created above.
                premiumEpisodeList.Add(premiumEpisodeOne);
                return premiumEpisodeList;
            }
        }
        public List<PremiumEpisode> GetPremiumEpisodesBySeries(int seriesId)
        {
            PremiumEpisode premiumEpisodeOne = new PremiumEpisode();
            List<PremiumEpisode> premiumEpisodeList = new List<PremiumEpisode>();
            try
            {
                var premiumEpisodeService = new PremiumEpisodeControllerService();
                premiumEpisodeList = premiumEpisodeService.GetPremiumEpisodeBySeries(seriesId);

                if (premiumEpisodeList.Count == 0)
                {
                    throw new Exception("A PremiumEpisode List was not returned.");
                }
                return premiumEpisodeList;
            }
            catch (Exception e)
            {
                log.Exception(e, "PremiumEpisode List Error");
                premiumEpisodeOne.Title = "FAILED";
                premiumEpisodeOne.Description = "Exception: " + e.Message;
                premiumEpisodeList.Add(premiumEpisodeOne);
                return premiumEpisodeList;
            }
        }

        /// <summary>
        /// Returns the newest free episode of a series. A null result is treated as failure like in
        /// Get.
        /// </summary>
        public PremiumEpisode GetLatestFreePremiumEpisode(int seriesId)
        {
            PremiumEpisode premiumEpisode = new PremiumEpisode();
            try
            {
                var premiumEpisodeService = new PremiumEpisodeControllerService();
                premiumEpisode = premiumEpisodeService.GetLatestFreePremiumEpisode(seriesId);

                if (premiumEpisode == null)
                {
                    throw new Exception("A PremiumEpisode was not returned.");
                }
                return premiumEpisode;
            }
            catch (Exception e)
            {
                log.Exception(e, "PremiumEpisode List Error");
                // The service may have returned null, so a fresh episode is created before the
                // failure fields are set.
                premiumEpisode = premiumEpisode ?? new PremiumEpisode();
                premiumEpisode.Title = "FAILED";
                premiumEpisode.Description = "Exception: " + e.Message;
                return premiumEpisode;
            }
        }

        public int GetPremiumEpisodeTotalCountBySeries(int seriesId)
        {
            try
            {
                int total = 0;
                var premiumEpisodeService = new PremiumEpisodeControllerService();
                total = premiumEpisodeService.GetPremiumEpisodeTotalCountBySeries(seriesId);
                // A negative count is treated as failure. Because every exception also yields 0, a
                // result of 0 means either a series with no episodes or an error.
                if (total < 0)
                {
                    throw new Exception("A PremiumEpisode Count was not returned.");
                }
                return total;
            }
            catch (Exception e)
            {
                log.Exception(e, "PremiumEpisode Count Error");
                return 0;
            }
        }

    }
}
