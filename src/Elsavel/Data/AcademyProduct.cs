using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Elsavel.Data
{
    /// <summary>A product of the Academy import table as AcadamyHTML shows it: its rating (stars) and everyday price.</summary>
    public class AcademyProduct
    {
        public decimal rating { get; set; }
        public decimal EDLP { get; set; }
    }

    public static class DataTableExtensionsAcademyProduct
    {
        public static List<AcademyProduct> ToAcademyProducts(this DataTable table) =>
            table.Rows.Cast<DataRow>().Select(r => new AcademyProduct { rating = r["Rating"].ToDecimal(), EDLP = r["EDLP"].ToDecimal() }).ToList();
    }
}
