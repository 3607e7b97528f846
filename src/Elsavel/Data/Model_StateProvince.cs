/*
 * Defines StateProvince, a record with a fixed category number and a SubCategories enum, and the
 * extension methods that build it from query rows. The row overload reads named columns without
 * checks. The list overload maps each row, and the single-item table overload maps the first row
 * or returns null for an empty table.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public class StateProvince
    {
        /// <summary>
        /// A static constant, so every StateProvince shares the same category number.
        /// </summary>
        public static int Category { get { return 124; } }
        /// <summary>States related to a listing page: Listing.aspx reads the state of a region welcome page from 29; the venue slot 30 is chosen.</summary>
        public enum SubCategories { SourceState = 29, Venue = 30 }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string State { get; set; }
        public string Abrreviation { get; set; }
        public string CountryIsoCode { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

    public static class DataTableExtensionsStateProvince
    {
        /// <summary>
        /// Maps rows in table order; an empty table yields an empty list.
        /// </summary>
        public static List<StateProvince> ToStateProvinces(this DataTable table)
        {
            var list = new List<StateProvince>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToStateProvince());
            }
            return list;
        }

        /// <summary>
        /// Any rows after the first are ignored, and an empty table gives null.
        /// </summary>
        public static StateProvince ToStateProvince(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToStateProvince();
        }

        /// <summary>
        /// A column missing from the result makes the indexer throw. The mappings cross over: the
        /// State property reads Headline, Abrreviation reads the State column, and CountryIsoCode
        /// reads Title, so check a change to any of them against the query that fills these
        /// columns.
        /// </summary>
        public static StateProvince ToStateProvince(this DataRow row)
        {
            var item = new StateProvince();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.State = row["Headline"].ToString();
            item.Abrreviation = row["State"].ToString();
            item.CountryIsoCode = row["Title"].ToString();
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();
            return item;
        }
    }
}
