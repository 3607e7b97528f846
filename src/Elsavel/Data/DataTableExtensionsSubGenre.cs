/*
 * Maps query rows to SubGenre objects. Both table overloads hand rows to the DataRow overload,
 * which reads every column it names with no existence check, so a result missing any of them makes
 * the indexer throw.
 */
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public static class DataTableExtensionsSubGenre
    {
        public static List<SubGenre> ToSubGenres(this DataTable table)
        {
            List<SubGenre> list = new List<SubGenre>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToSubGenre());
            }
            return list;
        }

        /// <summary>
        /// Returns null for an empty table and otherwise maps only Rows[0].
        /// </summary>
        public static SubGenre ToSubGenre(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToSubGenre();
        }

        /// <summary>
        /// page_title comes from Title and url from URL. PhotoUrl, PhotoUrl1 and PhotoUrl2 hold the
        /// poster, thumbnail and hero images, and PhotoUrl3 carries link_url, which is not an image
        /// slot. Archived is copied unchanged into is_active.
        /// </summary>
        public static SubGenre ToSubGenre(this DataRow row)
        {
            var item = new SubGenre();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.page_title = row["Title"].ToString();
            item.url = row["URL"].ToString();
            item.meta_description = row["StringData2"].ToString();
            item.poster_image_url = row["PhotoUrl"].ToString();
            item.thumbnail_image_url = row["PhotoUrl1"].ToString();
            item.hero_image_url = row["PhotoUrl2"].ToString();
            item.link_url = row["PhotoUrl3"].ToString();
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();
            return item;
        }
    }
}
