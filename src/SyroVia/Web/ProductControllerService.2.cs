/*
 * Runs keyword searches, single lookups and related or reverse-related lookups for products stored
 * in the Stories table. SearchProductByKeyword gets its SQL from createProductSQLString and runs
 * it. It maps rows into Product objects by column name and returns one products envelope reporting
 * a single page. GetReverseRelatedContent walks a relation the other way, from a product id to a
 * Vendor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Elsavel;
using Elsavel.Data;


namespace SyroVia.Web
{
    public class ProductControllerService
    {
        public products SearchProductByKeyword(string SearchTerm)
        {
            var db = new Database();
            var item = new Product();
            var searchSql = createProductSQLString(SearchTerm);
            DataTable dataTable = db.Query(searchSql).GetTable();

            List<Product> productModels = new List<Product>(dataTable.Rows.Count);
            foreach (DataRow r in dataTable.Rows)
            {
                object[] rw = r.ItemArray;
                // Columns are read by name, and DataRow name lookups ignore case, so "LinkLine"
                // finds the selected linkline column; every name here must appear in the SELECT
                // list or the lookup throws.
                var product = new Product
                {
                    id = r["id"].ToInt(),
                    cms_name = r["LinkLine"].ToString(),
                    cms_description = r["StringData1"].ToString(),
                    keywords = r["Keywords"].ToString(),
                    product_name = r["Title"].ToString(),
                    url = r["URL"].ToString(),
                    product_identifier = r["StringData3"].ToString(),
                    model_number = r["StringData4"].ToString()
                };
                productModels.Add(product);
            }

            //Page, Pages, Products per page, Total, list of products
            return new products { page=1, pages=1, stat="ok", perpage = dataTable.Rows.Count, total= dataTable.Rows.Count, productList = productModels};
        }

        /// <summary>
        /// Same query shape as the other search builders: the product category, every one of up to
        /// five space-separated words present in keywords, the current time strictly inside the
        /// publish window, ordered by StartPublishDate.
        /// </summary>
        protected string createProductSQLString(string search_terms_value)
        {
            var db = new Database();
            var sqltext = @"SELECT id, linkline, stringdata1, keywords, Title, url, stringdata3, stringdata4
                          FROM [dbo].[Stories] 
                          where category={0}".Plug(Product.Category);


            string SearchTermValue = search_terms_value;
            // A null search term throws here at Split; an empty one yields a single empty word,
            // which adds no LIKE filter.
            string[] orsearchlist = SearchTermValue.Split(' ');
            string likestr = "";
            string word2 = "";
            string word3 = "";
            string word4 = "";
            string word5 = "";

            int x = 0;
            // Word positions follow the split array, so for "a  b" the empty second entry is
            // skipped and "b" becomes word3; a sixth word onward is dropped.
            foreach (var sstr in orsearchlist)
            {
                if (x == 0)
                    likestr = orsearchlist[0];
                else if (x == 1)
                    word2 = orsearchlist[1];
                else if (x == 2)
                    word3 = orsearchlist[2];
                else if (x == 3)
                    word4 = orsearchlist[3];
                else if (x == 4)
                    word5 = orsearchlist[4];

                x++;
            }
            // Lower-casing both the word and the keywords column makes the match case-insensitive;
            // doubling single quotes keeps a quote in the word inside the string literal.
            if (!String.IsNullOrEmpty(likestr)) sqltext = sqltext + " and lower(keywords) like '%" + likestr.ToLower().Replace("'", "''") + "%' ";
            if (!String.IsNullOrEmpty(word2)) sqltext = sqltext + " and lower(keywords) like '%" + word2.ToLower().Replace("'", "''") + "%' ";
            if (!String.IsNullOrEmpty(word3)) sqltext = sqltext + " and lower(keywords) like '%" + word3.ToLower().Replace("'", "''") + "%' ";
            if (!String.IsNullOrEmpty(word4)) sqltext = sqltext + " and lower(keywords) like '%" + word4.ToLower().Replace("'", "''") + "%' ";
            if (!String.IsNullOrEmpty(word5)) sqltext = sqltext + " and lower(keywords) like '%" + word5.ToLower().Replace("'", "''") + "%' ";
            sqltext = sqltext + "and (getdate() > startpublishdate and getdate() < endpublishdate)";
            sqltext = sqltext + " ORDER BY StartPublishDate";
            return sqltext;
        }
        /// <summary>
        /// Loads one row by id and converts it with ToProduct.
        /// </summary>
        public Product GetProductById(int id)
        {
            var product = new Product();
            var db = new Database();
            product = db.Get(id).ToProduct();

            return product;
        }
        public List<Product> GetRelatedContent(int id, int subcontentType = -1)
        {
            var products = new List<Product>();
            var db = new Database();
            products = db.GetRelated(Product.Category, id, subcontentType).ToProducts();

            return products;
        }
        /// <summary>
        /// Asks for the Vendor-category content that relates to this product, the reverse direction
        /// of GetRelatedContent, and converts the result to a single Vendor.
        /// </summary>
        public Vendor GetReverseRelatedContent(int productid, int subcontentType = -1)
        {
            var vendor = new Vendor();
            var db = new Database();
            vendor = db.GetReverseRelated(Vendor.Category, Product.Category, productid, subcontentType).ToVendor();

            return vendor;
        }
    }
    /// <summary>
    /// Search envelope: page and pages are 1, perpage and total both equal the row count, and
    /// STATUSMESSAGE stays unset; XmlElement on productList writes each product directly under the
    /// envelope.
    /// </summary>
    public class products
    {
        public int page { get; set; }
        public int pages { get; set; }
        public int perpage { get; set; }
        public int total { get; set; }
        public string stat { get; set; }

        [System.Xml.Serialization.XmlElement]
        public List<Product> productList { get; set; }
        public string STATUSMESSAGE { get; set; }
    }
}
