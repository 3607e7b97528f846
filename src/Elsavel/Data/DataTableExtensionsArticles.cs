using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
#if false // repeats class Articles of Articles.cs, which builds; only the mapper below adds to it
    /// <summary>
    /// Article read from the generic content table. Its category is the Content member of
    /// ContentTypes rather than a fixed number.
    /// </summary>
    public class Articles
    {
        public static int Category { get { return (int)ContentTypes.Content; } }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string parent_website { get; set; }
        public string parent_website_url { get; set; }
        public string template_filename { get; set; }
        public string sub_title { get; set; }
        public string meta_title { get; set; }
        public string meta_description { get; set; }
        public string friendly_url { get; set; }
        public string link_headline { get; set; }
        public string teaser { get; set; }
        public DateTime posted_date_ { get; set; }
        public int display_posted_date { get; set; }
        public string byline { get; set; }
        public string website_content_source { get; set; }
        public int article_media_type { get; set; }
        public int article_content_type { get; set; }
        public int article_sub_content_type { get; set; }
        public int article_sub_content_type_topic { get; set; }
        public string story { get; set; }
        public string qr_code_image_url { get; set; }
        public string camp_value { get; set; }
        public int hide_sponsor_text { get; set; }
        public int no_popup_player { get; set; }
        public int is_hero { get; set; }
        public int is_premium { get; set; }
        public int exclude_from_rss_feed { get; set; }
        public int is_active { get; set; }
        public int orig_id { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
#endif
  
    public static class DataTableExtensionsArticles
    {
        /// <summary>
        /// One record per row. An empty table gives an empty list.
        /// </summary>
        public static List<Articles> ToArticless(this DataTable table)
        {
            List<Articles> items = new List<Articles>();
            foreach (DataRow row in table.Rows) items.Add(row.ToArticles());
            return items;
        }

        /// <summary>
        /// Null for an empty table. Only the first row is mapped.
        /// </summary>
        public static Articles ToArticles(this DataTable table)
        {
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToArticles();
        }

        /// <summary>
        /// Each field is set only when its column is in the result set, so partial selects work.
        /// Fields whose column is absent keep their defaults: 0, null or DateTime.MinValue. Lookups
        /// use lowercase names, and DataColumnCollection.Contains matches names without regard to
        /// case.
        /// </summary>
        public static Articles ToArticles(this DataRow row)
        {
            Articles item = new Articles();
            if (row.Table.Columns.Contains("id")) item.id = row["id"].ToInt();
            if (row.Table.Columns.Contains("intdata2")) item.website = row["intdata2"].ToInt();
            if (row.Table.Columns.Contains("linkline")) item.cms_name = row["linkline"].ToString();
            if (row.Table.Columns.Contains("stringdata1")) item.cms_description = row["stringdata1"].ToString();
            if (row.Table.Columns.Contains("keywords")) item.keywords = row["keywords"].ToString();
            if (row.Table.Columns.Contains("headline")) item.display_name_headline = row["headline"].ToString();
            if (row.Table.Columns.Contains("stringdata4")) item.parent_website = row["stringdata4"].ToString();
            if (row.Table.Columns.Contains("stringdata5")) item.parent_website_url = row["stringdata5"].ToString();
            if (row.Table.Columns.Contains("stringdata9")) item.template_filename = row["stringdata9"].ToString();

            // The SEO and listing fields come from the generic text columns. Filename carries the
            // friendly URL.
            if (row.Table.Columns.Contains("subtitle")) item.sub_title = row["subtitle"].ToString();
            if (row.Table.Columns.Contains("title")) item.meta_title = row["title"].ToString();
            if (row.Table.Columns.Contains("stringdata2")) item.meta_description = row["stringdata2"].ToString();
            if (row.Table.Columns.Contains("filename")) item.friendly_url = row["filename"].ToString();
            if (row.Table.Columns.Contains("largesubhead")) item.link_headline = row["largesubhead"].ToString();
            if (row.Table.Columns.Contains("largesubhead1")) item.teaser = row["largesubhead1"].ToString();
            // A missing date1 column leaves posted_date_ at DateTime.MinValue.
            if (row.Table.Columns.Contains("date1")) item.posted_date_ = row["date1"].ToDate();
            if (row.Table.Columns.Contains("intdata3")) item.display_posted_date = row["intdata3"].ToInt();
            if (row.Table.Columns.Contains("byline")) item.byline = row["byline"].ToString();
            if (row.Table.Columns.Contains("owner")) item.website_content_source = row["owner"].ToString();

            // These four ints reference media type, content type, sub content type and topic
            // records by id.
            if (row.Table.Columns.Contains("intdata7")) item.article_media_type = row["intdata7"].ToInt();
            if (row.Table.Columns.Contains("intdata8")) item.article_content_type = row["intdata8"].ToInt();
            if (row.Table.Columns.Contains("intdata9")) item.article_sub_content_type = row["intdata9"].ToInt();
            if (row.Table.Columns.Contains("intdata10")) item.article_sub_content_type_topic = row["intdata10"].ToInt();

            if (row.Table.Columns.Contains("story")) item.story = row["story"].ToString();
            if (row.Table.Columns.Contains("stringdata6")) item.qr_code_image_url = row["stringdata6"].ToString();
            if (row.Table.Columns.Contains("stringdata3")) item.camp_value = row["stringdata3"].ToString();
            // These are flags read as ints from generic int columns.
            if (row.Table.Columns.Contains("intdata5")) item.hide_sponsor_text = row["intdata5"].ToInt();
            if (row.Table.Columns.Contains("intdata6")) item.no_popup_player = row["intdata6"].ToInt();
            if (row.Table.Columns.Contains("intdata4")) item.is_hero = row["intdata4"].ToInt();

            // The photo height columns carry the premium and RSS-exclusion flags, not heights.
            if (row.Table.Columns.Contains("photoheight1")) item.is_premium = row["photoheight1"].ToInt();
            if (row.Table.Columns.Contains("photoheight2")) item.exclude_from_rss_feed = row["photoheight2"].ToInt();

            // The Archived value is copied as stored.
            if (row.Table.Columns.Contains("archived")) item.is_active = row["archived"].ToInt();
            // orig_id is read only when the query selects it.
            if (row.Table.Columns.Contains("orig_id")) item.orig_id = row["orig_id"].ToInt();
            if (row.Table.Columns.Contains("startpublishdate")) item.startpublishdate = row["startpublishdate"].ToDate();
            if (row.Table.Columns.Contains("endpublishdate")) item.endpublishdate = row["endpublishdate"].ToDate();
            if (row.Table.Columns.Contains("createdate")) item.createdate = row["createdate"].ToDate();
            if (row.Table.Columns.Contains("modifydate")) item.modifydate = row["modifydate"].ToDate();

            return item;
        }
    }
}
