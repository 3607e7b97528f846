/*
 * Runs parameterized SQL against the PremiumEpisode table. Each method creates a fresh Database
 * and maps the resulting DataTable through ToPremiumEpisode, through ToPremiumEpisodes, or by
 * reading one cell directly. All four row queries select the same twelve columns, so the
 * converters always see one row shape.
 */
using System.Collections.Generic;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class PremiumEpisodeControllerService
    {
        public PremiumEpisode GetPremiumEpisodesById(int episodeId)
        {
            PremiumEpisode PremiumEpisode = new PremiumEpisode();

            Database db = new Database();
            Vendor vendor = new Vendor();

            // The episode id is bound as @EpisodeId rather than written into the SQL text. Id is
            // expected to match at most one row.
            string sql = @" SELECT [Id]
                              ,[SeriesId]
                              ,[Title]
                              ,[Description]
                              ,[SeasonNumber]
                              ,[EpisodeNumber]
                              ,[ViewLiftGuid]
                              ,[ThumbnailUrl]
                              ,[IsFree]
                              ,[LastUpdate]
                              ,[DateInserted]
                              ,[DateUpdated]
                          FROM [dbo].[PremiumEpisode]
                          WHERE [Id] = @EpisodeId ";

            // The result of ToPremiumEpisode replaces the initial object. The controller treats a
            // null result as not found.
            PremiumEpisode =

                db.Query(sql)
                .Parameter("@EpisodeId", episodeId)
                .GetTable().ToPremiumEpisode();


            return PremiumEpisode;

        }
        public PremiumEpisode GetLatestFreePremiumEpisode(int seriesId)
        {
            PremiumEpisode PremiumEpisode = new PremiumEpisode();

            Database db = new Database();

            // TOP 1 with SeasonNumber and then EpisodeNumber, both descending, picks the free
            // episode with the highest season and, within it, the highest episode number. For
            // example, free episodes S1E5, S2E1 and S2E3 give S2E3.
            string sql = @" SELECT top 1 [Id]
                              ,[SeriesId]
                              ,[Title]
                              ,[Description]
                              ,[SeasonNumber]
                              ,[EpisodeNumber]
                              ,[ViewLiftGuid]
                              ,[ThumbnailUrl]
                              ,[IsFree]
                              ,[LastUpdate]
                              ,[DateInserted]
                              ,[DateUpdated]
                          FROM [dbo].[PremiumEpisode]
						  where isfree=1 and [SeriesId]=@SeriesId
						  order by [SeasonNumber] desc, episodenumber desc ";

            PremiumEpisode =

                db.Query(sql)
                .Parameter("@SeriesId", seriesId)
                .GetTable().ToPremiumEpisode();

            return PremiumEpisode;

        }
        public List<PremiumEpisode> GetPremiumEpisodeBySeasonAndSeries(int seriesid, int seasonnum)
        {
            List<PremiumEpisode> PremiumEpisodes = new List<PremiumEpisode>();

            Database db = new Database();
            Vendor vendor = new Vendor();

            // Filters on both series and season. With no ORDER BY, episodes come back in whatever
            // order the database returns them.
            string sql = @"SELECT[Id]
                              ,[SeriesId]
                              ,[Title]
                              ,[Description]
                              ,[SeasonNumber]
                              ,[EpisodeNumber]
                              ,[ViewLiftGuid]
                              ,[ThumbnailUrl]
                              ,[IsFree]
                              ,[LastUpdate]
                              ,[DateInserted]
                              ,[DateUpdated]
                          FROM [dbo].[PremiumEpisode]
                          WHERE [SeriesId] = @SeriesId and SeasonNumber = @SeasonNumber";

            PremiumEpisodes =

                db.Query(sql)
                .Parameter("@SeriesId", seriesid)
                .Parameter("@SeasonNumber", seasonnum)
                .GetTable().ToPremiumEpisodes();


            return PremiumEpisodes;

        }

        public List<PremiumEpisode> GetPremiumEpisodeBySeries(int seriesid)
        {
            List<PremiumEpisode> PremiumEpisodes = new List<PremiumEpisode>();

            Database db = new Database();

            // Returns every episode of the series across all seasons, also without ordering.
            string sql = @"SELECT[Id]
                              ,[SeriesId]
                              ,[Title]
                              ,[Description]
                              ,[SeasonNumber]
                              ,[EpisodeNumber]
                              ,[ViewLiftGuid]
                              ,[ThumbnailUrl]
                              ,[IsFree]
                              ,[LastUpdate]
                              ,[DateInserted]
                              ,[DateUpdated]
                          FROM [dbo].[PremiumEpisode]
                          WHERE [SeriesId] = @SeriesId ";

            PremiumEpisodes =

                db.Query(sql)
                .Parameter("@SeriesId", seriesid)
                .GetTable().ToPremiumEpisodes();


            return PremiumEpisodes;

        }

        public int GetPremiumEpisodeTotalCountBySeries(int seriesid)
        {
            int total = 0;

            Database db = new Database();

            // COUNT always returns exactly one row, so Rows[0][0] exists even for a series with no
            // episodes, where it holds 0. ToInt is given 0 as the fallback value.
            string sql = @"SELECT Count([Id])
                          FROM [dbo].[PremiumEpisode]
                          WHERE [SeriesId] = @SeriesId ";

            total = db.Query(sql)
                .Parameter("@SeriesId", seriesid)
                .GetTable().Rows[0][0].ToInt(0);

            return total;

        }

    }


}
