/*
 * Runs keyword searches and single or related lookups for vendors stored in the Stories table.
 * SearchVendorsByKeyword gets its SQL from createVendorSQLString and maps each row by position
 * into a Vendor. For each row it issues one more related-content query to fill the product list,
 * so a search returning n vendors makes n + 1 queries. The result is wrapped in a vendors envelope
 * that reports a single page.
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
    public class VendorControllerService
    {
        public vendors SearchVendorsByKeyword(string SearchTerm)
        {
            var db = new Database();
            var item = new Vendor();
            var searchSql = createVendorSQLString(SearchTerm);
            DataTable dataTable = db.Query(searchSql).GetTable();
            List<Vendor> vendorModels = new List<Vendor>(dataTable.Rows.Count);
            foreach (DataRow r in dataTable.Rows)
            {
                object[] rw = r.ItemArray;
                // Products for each vendor come from relation slot 1, keyed by the vendor id in
                // column 0; the controller's single-vendor Get reads slot 0 instead.
                var list = db.GetRelated(Product.Category, rw[0].ToInt(), 1).ToProducts();
                // Positions 0 to 5 must match the SELECT order in createVendorSQLString: id,
                // intdata2, linkline, stringdata1, keywords, headline.
                var vendor = new Vendor
                {
                    id = rw[0].ToInt(),
                    website = rw[1].ToInt(),
                    cms_name = rw[2].ToString(),
                    cms_description = rw[3].ToString(),
                    keywords = rw[4].ToString(),
                    vendor_name = rw[5].ToString(),
                    product_list = list
                };
                vendorModels.Add(vendor);
            }

            //Page, Pages, Products per page, Total, list of products
            return new vendors { page = 1, pages = 1, stat = "ok", perpage = dataTable.Rows.Count, total = dataTable.Rows.Count, vendorList = vendorModels };
        }

        /// <summary>
        /// Builds the vendor search: the vendor category, each of the first five space-separated
        /// words present in keywords ignoring case, the current time strictly between
        /// startpublishdate and endpublishdate, and rows ordered by StartPublishDate.
        /// </summary>
        protected string createVendorSQLString(string search_terms_value)
        {
            var db = new Database();
            var sqltext = @"SELECT id, intdata2, linkline, stringdata1, keywords, headline
                          FROM [dbo].[Stories] 
                          where category={0}".Plug(Vendor.Category);


            string SearchTermValue = search_terms_value;
            string[] orsearchlist = SearchTermValue.Split(' ');
            string likestr = "";
            string word2 = "";
            string word3 = "";
            string word4 = "";
            string word5 = "";

            int x = 0;
            // Empty entries from repeated spaces keep their position, so "acme  tools" leaves
            // word2 empty and puts "tools" in word3; words beyond the fifth add no filter.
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
        /// Loads one row by id and converts it with ToVendor.
        /// </summary>
        public Vendor GetVendorById(int id)
        {
            var vendor = new Vendor();
            var db = new Database();
            vendor = db.Get(id).ToVendor();

            return vendor;
        }
        /// <summary>
        /// Reads Vendor-category content related to the given id; -1 is passed on when no
        /// subcontentType is given.
        /// </summary>
        public List<Vendor> GetRelatedContent(int id, int subcontentType = -1)
        {
            var vendors = new List<Vendor>();
            var db = new Database();
            vendors = db.GetRelated(Vendor.Category, id, subcontentType).ToVendors();

            return vendors;
        }
    }
    /// <summary>
    /// Search envelope: page and pages are 1, perpage and total equal the vendor count,
    /// STATUSMESSAGE is left unset, and XmlElement writes each vendor directly under the envelope
    /// without a wrapping element.
    /// </summary>
    public class vendors
    {
        public int page { get; set; }
        public int pages { get; set; }
        public int perpage { get; set; }
        public int total { get; set; }
        public string stat { get; set; }

        [System.Xml.Serialization.XmlElement]
        public List<Vendor> vendorList { get; set; }
        public string STATUSMESSAGE { get; set; }
    }
}
