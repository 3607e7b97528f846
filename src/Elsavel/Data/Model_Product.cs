/*
 * Declares the Product record and the mapper that fills it from query rows. The mapper has a list
 * overload, a first-row overload that returns null on an empty table, and the row overload that
 * does the mapping. Product has no website property, so its mapper reads no intData2 column.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public class Product
    {
        /// <summary>
        /// A fixed category number, exposed statically and the same for every Product.
        /// </summary>
        public static int Category { get { return 416; } }
        public int id { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string product_name { get; set; }
        public string url { get; set; }
        public string product_identifier { get; set; }
        public string model_number { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

    public static class DataTableExtensionsProduct
    {
        /// <summary>
        /// One Product per row in table order; an empty table yields an empty list.
        /// </summary>
        public static List<Product> ToProducts(this DataTable table)
        {
            List<Product> list = new List<Product>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToProduct());
            }
            return list;
        }

        public static Product ToProduct(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToProduct();
        }

        /// <summary>
        /// Every column read here must exist in the row's table or the indexer throws. product_name
        /// comes from Title, product_identifier from StringData3 and model_number from StringData4,
        /// and is_active copies Archived unchanged.
        /// </summary>
        public static Product ToProduct(this DataRow row)
        {
            var item = new Product();
            item.id = row["id"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.product_name = row["Title"].ToString();
            item.url = row["URL"].ToString();
            item.product_identifier = row["StringData3"].ToString();
            item.model_number = row["StringData4"].ToString();
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();
            return item;
        }
    }
}
