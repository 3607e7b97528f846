/*
 * Defines Region, a record with a fixed category number and a SubCategories enum, and the
 * extension methods that fill it from query rows. The row overload reads id, the website number in
 * intData2, descriptive text and the publish dates. The table overloads map every row or only the
 * first, and the first-row overload returns null when there are no rows.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public class Region
    {
        /// <summary>
        /// A static constant, identical for every Region and read through the type.
        /// </summary>
        public static int Category { get { return 212; } }
        /// <summary>Regions related to a listing page; 28 is the slot an article keeps its regions in (ArticleController).</summary>
        public enum SubCategories { ListingPage = 28 }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string page_title { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

    public static class DataTableExtensionsRegion
    {
        /// <summary>
        /// Returns one Region per row in table order; an empty table gives an empty list.
        /// </summary>
        public static List<Region> ToRegions(this DataTable table)
        {
            List<Region> list = new List<Region>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToRegion());
            }
            return list;
        }

        /// <summary>
        /// Only the first row is mapped; an empty table yields null.
        /// </summary>
        public static Region ToRegion(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToRegion();
        }

        /// <summary>
        /// Indexes each column directly, so the result must include all twelve columns read here;
        /// display_name_headline comes from Headline and page_title from Title.
        /// </summary>
        public static Region ToRegion(this DataRow row)
        {
            var item = new Region();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.page_title = row["Title"].ToString();
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();
            return item;
        }
    }
}
