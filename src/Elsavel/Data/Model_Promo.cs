/*
 * Declares the Promo record, with its fixed category number and a SubCategories enum, and the
 * mapper that builds Promo objects from query rows. The row overload reads 28 named columns,
 * mostly generic ones such as PhotoUrl1, StringData3 or Owner, into descriptive properties. The
 * list overload maps each row, and the single-item table overload maps only the first row and
 * returns null for an empty table.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public class Promo
    {
        /// <summary>
        /// Static and constant, so every Promo reports the same category through the type.
        /// </summary>
        public static int Category { get { return 110; } }
        /// <summary>Slots of a listing page's promos. No code gives their numbers: these are chosen, in the order ListingPageController reads them.</summary>
        public enum SubCategories { Promo = 1, Specialty = 2, MagazineSales = 3, RelatedPersons = 4 }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string page_title { get; set; }
        public string description { get; set; }
        public string image_url { get; set; }
        public string background_image_url { get; set; }
        public string background_image_url_sm { get; set; }
        public string logo_image_url { get; set; }
        public string link_text { get; set; }
        public string url_link_to_item { get; set; }
        public string url_target { get; set; }
        public string video_url { get; set; }
        public string time_text { get; set; }
        public string style { get; set; }
        public string color { get; set; }
        public string marker_text { get; set; }
        public string promotype { get; set; }
        public string html { get; set; }
        public int is_this_a_show { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

    public static class DataTableExtensionsPromo
    {
        /// <summary>
        /// Keeps row order; an empty table gives an empty list.
        /// </summary>
        public static List<Promo> ToPromos(this DataTable table)
        {
            List<Promo> list = new List<Promo>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToPromo());
            }
            return list;
        }

        public static Promo ToPromo(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToPromo();
        }

        /// <summary>
        /// Every column listed must be in the row's table; a single missing one makes the indexer
        /// throw ArgumentException and stops the whole list in ToPromos.
        /// </summary>
        public static Promo ToPromo(this DataRow row)
        {
            var item = new Promo();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.page_title = row["Title"].ToString();
            // description comes from Largesubhead1, while link_text, further down, comes from
            // LargeSubhead.
            item.description = row["Largesubhead1"].ToString();
            // The PhotoUrl slots are not in property order: background_image_url is PhotoUrl1,
            // logo_image_url is PhotoUrl2 and background_image_url_sm is PhotoUrl3.
            item.image_url = row["PhotoUrl"].ToString();
            item.background_image_url = row["PhotoUrl1"].ToString();
            item.background_image_url_sm = row["PhotoUrl3"].ToString();
            item.logo_image_url = row["PhotoUrl2"].ToString();
            item.link_text = row["LargeSubhead"].ToString();
            item.url_link_to_item = row["URL"].ToString();
            // url_target reads StringData3, the column beside URL's link.
            item.url_target = row["StringData3"].ToString();
            item.video_url = row["SmallSubhead1"].ToString();
            // time_text, style, color and marker_text are stored in columns named ColumnistPhoto,
            // Byline, Author and Owner, so the mapper, not the column name, decides what each
            // column holds.
            item.time_text = row["ColumnistPhoto"].ToString();
            item.style = row["Byline"].ToString();
            item.color = row["Author"].ToString();
            item.marker_text = row["Owner"].ToString();
            // promotype reads StringData2 and html reads StringData4, both as plain strings.
            item.promotype = row["StringData2"].ToString();
            item.html = row["StringData4"].ToString();
            // is_this_a_show stays the raw integer from intData1 rather than a bool.
            item.is_this_a_show = row["intData1"].ToInt();
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();
            return item;
        }
    }
}
