/*
 * Exposes a premium series by id and the distinct season numbers found among its episodes. Get
 * reports failure the same way as the episode controller: Title set to "FAILED" and the exception
 * message in Description.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Http;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class PremiumSeriesController : BaseController
    {
        private ILog log = LogFactory.Create();

        public PremiumSeries Get(int id)
        {
            try
            {
                var premiumSeries = new PremiumSeries();
                var premiumSeriesService = new PremiumSeriesControllerService();
                premiumSeries = premiumSeriesService.GetPremiumSeriesById(id);

                if (premiumSeries == null)
                {
                    throw new Exception("A PremiumSeries was not returned.");
                }
                // The series is loaded a second time for the return value, so a successful call
                // queries the database twice.
                return new PremiumSeriesControllerService().GetPremiumSeriesById(id);

            }
            catch (Exception e)
            {
                log.Exception(e, "PremiumSeries Error");
                var premiumSeries = new PremiumSeries();
                premiumSeries.Title = "FAILED";
                premiumSeries.Description = "Exception: " + e.Message;
                return premiumSeries;
            }
        }

        public List<int> GetPremiumSeriesSeasons(int seriesid) {
            List<int> seasons=new List<int>();
            Database db = new Database();
            // DISTINCT without ORDER BY means that episodes in seasons 1, 1 and 2 give [1, 2] in
            // database order. Each value is read through ToInt(0), and a series with no episodes
            // gives an empty list.
            string sql = @" select distinct SeasonNumber from PremiumEpisode where seriesid = @SeriesId ";

            var dt = db.Query(sql)
                .Parameter("@SeriesId", seriesid)
                .GetTable();

            foreach (DataRow row in dt.Rows)
            {
                seasons.Add(row[0].ToInt(0));
            }

            return seasons;

        }

    }
}
