/*
 * Loads a single premium series row by id with a parameterized query on PremiumSeries and converts
 * the table through ToPremiumSeries.
 */
using Elsavel.Data;

namespace SyroVia.Web
{
    public class PremiumSeriesControllerService
    {
        public PremiumSeries GetPremiumSeriesById(int seriesid)
        {
            PremiumSeries PremiumSeries = new PremiumSeries();

            Database db = new Database();
            Vendor vendor = new Vendor();

            string sql = @" Select [Id]
                              ,[Title]
                              ,[Description]
                              ,[LastUpdate]
                              ,[DateInserted]
                              ,[DateUpdated]
                          FROM [dbo].[PremiumSeries]
                          WHERE [Id] = @SeriesId ";

            // The converter's result is returned directly. The controller treats null as not
            // found.
            PremiumSeries =

                db.Query(sql)
                .Parameter("@SeriesId", seriesid)
                .GetTable().ToPremiumSeries();


            return PremiumSeries;

        }

    }
}
