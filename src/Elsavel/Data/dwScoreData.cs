using System;
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{
    public class dwScoreData
    {
        public int id { get; set; }
        public int anglerid { get; set; }
        public int eventid { get; set; }
        public int eventroundid { get; set; }
        public int eventdayid { get; set; }
        public int eventperiodid { get; set; }
        public int fishspeciesid { get; set; }
        public string fishspecies { get; set; }
        public double weight { get; set; }
        public string pounds { get; set; }
        public string oz { get; set; }
        public string weight_pounds_oz { get; set; }
        public int baitcategoryid { get; set; }
        public string baitcategory { get; set; }
        public int baitid { get; set; }
        public string bait { get; set; }
        public int areaid { get; set; }
        public string area { get; set; }
        public int coverid { get; set; }
        public string cover { get; set; }
        public DateTime timestampGMT { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public double depth { get; set; }
    }

    public static class DataTableExtensionsdwScoreData
    {
        /// <summary>
        /// Returns one score per row in row order; a table with no rows gives an empty list, not
        /// null.
        /// </summary>
        public static List<dwScoreData> TodwScoreDatas(this System.Data.DataTable table)
        {
            List<dwScoreData> scores = new List<dwScoreData>();
            foreach (System.Data.DataRow dr in table.Rows)
                scores.Add(dr.TodwScoreData());
            return scores;
        }

        /// <summary>
        /// Reads only the first row and returns null for an empty table, so callers have to test
        /// the result.
        /// </summary>
        public static dwScoreData TodwScoreData(this System.Data.DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;
            return table.Rows[0].TodwScoreData();
        }

        /// <summary>
        /// Indexing a DataRow by a column name it lacks throws ArgumentException, so the table must
        /// carry every column read here.
        /// </summary>
        public static dwScoreData TodwScoreData(this System.Data.DataRow row)
        {
            dwScoreData score = new dwScoreData();
            score.id = row["id"].ToInt(0);
            score.anglerid = row["anglerid"].ToInt(0);
            // Text columns use ToString, which turns a DBNull into an empty string.
            score.area = row["area"].ToString();
            score.areaid = row["areaid"].ToInt(0);
            score.bait = row["bait"].ToString();
            score.baitid = row["baitid"].ToInt(0);
            score.cover = row["cover"].ToString();
            score.coverid = row["coverid"].ToInt(0);
            score.baitcategory = row["baitcategory"].ToString();
            score.baitcategoryid = row["baitcategoryid"].ToInt(0);
            score.depth = row["depth"].ToDouble(0d);
            score.eventid = row["eventid"].ToInt(0);
            score.eventperiodid = row["eventperiodid"].ToInt(0);
            score.eventdayid = row["eventdayid"].ToInt(0);
            score.eventroundid = row["eventroundid"].ToInt(0);
            score.fishspecies = row["fishspecies"].ToString();
            score.fishspeciesid = row["fishspeciesid"].ToInt(0);
            score.latitude = row["latitude"].ToDouble(0d);
            score.longitude = row["longitude"].ToDouble(0d);
            score.weight = row["weight"].ToDouble(0d);
            score.timestampGMT = row["timestampGMT"].ToDate();
            // Whole pounds come from truncating weight: 3.75 gives "3".
            score.pounds = Math.Truncate(score.weight).ToString("f0");
            // The fraction times 16 is rounded by Convert.ToInt32 and padded to two digits: 3.75
            // gives 12 and "12", while 2.25 gives 4 and "04".
            score.oz = Convert.ToInt32((score.weight - Math.Truncate(score.weight)) * 16d).ToString("d2");
            // The two parts are joined as in "3 lb 12 oz".
            score.weight_pounds_oz = score.pounds + " lb " + score.oz + " oz";
            return score;
        }
    }
}
