/*
 * Maps rows of the generic content table to Country records, naming the generic columns as country
 * name, display name, ISO code and country code. The list and single-record methods on DataTable
 * delegate to the DataRow mapper. Unlike most of these types, Country has no website or is_active
 * field, so neither intData2 nor Archived is read. Every mapped column must still exist in the
 * result set.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
    public class Country
    {
        /// <summary>
        /// Fixed number for the type. The row mapper does not use it.
        /// </summary>
        public static int Category { get { return 122; } }
        public int id { get; set; }
        public string keywords { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string country { get; set; }
        public string NiceName { get; set; }
        public string isoCode { get; set; }
        public string CountryCode { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
    public static class DataTableExtensionsCountry
    {
        public static List<Country> ToCountrys(this DataTable table)
        {
            List<Country> items = new List<Country>();
            foreach (DataRow row in table.Rows) items.Add(row.ToCountry());
            return items;
        }

        public static Country ToCountry(this DataTable table)
        {
            // Null when there are no rows. Only the first row is mapped.
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToCountry();
        }

        public static Country ToCountry(this DataRow row)
        {
            Country item = new Country();
            item.id = row["id"].ToInt();
            item.keywords = row["Keywords"].ToString();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            // The name comes from the Country column. The mappings of NiceName to StringData9,
            // isoCode to StringData2 and CountryCode to Byline below are easy to mix up.
            item.country = row["Country"].ToString();
            item.NiceName = row["StringData9"].ToString();
            item.isoCode = row["StringData2"].ToString();
            item.CountryCode = row["Byline"].ToString();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();

            return item;
        }
    }
}
