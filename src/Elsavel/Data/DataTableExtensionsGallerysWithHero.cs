/*
 * Maps DataTable rows to Gallery objects, including hero and thumbnail image URLs and a
 * TotalRowCount. The plural method maps every row in order, and the table overload maps the first
 * row or returns null when there are none; both go through the row overload. Every column read
 * here is unguarded, so each must exist in the table.
 */
using System.Collections.Generic;
using System.Data;
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public static class DataTableExtensionsGallerysWithHero
    {
        public static List<Gallery> ToGallerysWithHeros(this DataTable table)
        {
            List<Gallery> list = new List<Gallery>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(ToGallerysWithHero(row));
            }
            return list;
        }

        public static Gallery ToGallerysWithHero(this DataTable table)
        {
            if (table.Rows.Count == 0) return null;
            else return ToGallerysWithHero(table.Rows[0]);            
        }

        public static Gallery ToGallerysWithHero(this DataRow row)
        {
            Gallery result = new Gallery();            
            result.id = row["id"].ToInt();
            // Column names differ from field names: intData2 fills website, Title fills
            // meta_page_title, Byline fills photo_pack_folder and Owner fills created_by.
            result.website = row["intData2"].ToInt();
            result.cms_name = row["LinkLine"].ToString();
            result.cms_description = row["StringData1"].ToString();
            result.keywords = row["Keywords"].ToString();
            result.display_name_headline = row["Headline"].ToString();
            result.sub_title = row["SubTitle"].ToString();
            result.meta_page_title = row["Title"].ToString();
            result.meta_description = row["StringData2"].ToString();
            result.friendly_url = row["Filename"].ToString();
            result.photo_pack_folder = row["Byline"].ToString();
            result.link_headline = row["LargeSubhead"].ToString();
            result.teaser = row["Largesubhead1"].ToString();
            result.story = row["Story"].ToString();
            // is_active is copied from the Archived column value as it stands.
            result.is_active = row["Archived"].ToInt();
            result.is_photopack = row["intData4"].ToInt();
            result.created_by = row["Owner"].ToInt();
            result.startpublishdate = row["StartPublishDate"].ToDate();
            result.endpublishdate = row["EndPublishDate"].ToDate();
            result.createdate = row["CreateDate"].ToDate();
            result.modifydate = row["ModifyDate"].ToDate();            
            // Unlike the article mappers, these URLs are kept as ToString returns them, without
            // ReplaceHttpWithSlashSlash; photos and orig_id are not set here.
            result.hero_image_url = row["PhotoUrl"].ToString();
            result.thumbnail_image_url = row["PhotoUrl1"].ToString();
            result.large_thumbnail_image_url = row["PhotoUrl2"].ToString();
            result.small_thumbnail_image_url = row["PhotoUrl3"].ToString();
            result.alt1_thumbnail_image_url = row["PhotoCaption"].ToString();
            result.alt2_thumbnail_image_url = row["PhotoCaption1"].ToString();
            result.total_row_count = row["TotalRowCount"].ToInt();
            return result;
        }


    }
}
