/*
 * Turns DataTable rows into ArticleListing objects, mapping column names such as Filename,
 * LargeSubhead and intData7 onto listing fields. ToArticleListings maps every row in table order,
 * and the table overload of ToArticleListing maps only the first row; both go through the row
 * overload, which does all the work. Reading a missing column throws ArgumentException, and only
 * add_image_overlay, person_id, region_id and qr_code are wrapped so that their absence yields a
 * default.
 */
using System.Collections.Generic;
using System.Data;
using System.Web;

namespace Elsavel.Data
{
    public static class DataTableExtensionsArticleListings
    {
        public static List<Elsavel.Data.ArticleListing> ToArticleListings(this DataTable table)
        {
            // An empty table gives an empty list, never null; a table with 3 rows gives 3 listings
            // in the same order.
            List<Elsavel.Data.ArticleListing> list = new List<Elsavel.Data.ArticleListing>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(ToArticleListing(row));
            }
            return list;
        }

        public static Elsavel.Data.ArticleListing ToArticleListing(this DataTable table)
        {
            // Zero rows returns null, so callers must check; with 3 rows only Rows[0] is mapped
            // and the other two are ignored.
            if (table.Rows.Count == 0) return null;
            else return ToArticleListing(table.Rows[0]);
        }

        public static Elsavel.Data.ArticleListing ToArticleListing(this DataRow row)
        {
            Elsavel.Data.ArticleListing result = new Elsavel.Data.ArticleListing();
            result.id = row["id"].ToInt();
            result.friendly_url = row["Filename"].ToString();
            result.link_headline = row["LargeSubhead"].ToString();
            result.subheadline = row["SubTitle"].ToString();
            result.teaser = row["Largesubhead1"].ToString();
            result.posted_date_ = row["Date1"].ToDate();
            result.display_posted_date = row["intData3"].ToInt();
            result.article_media_type = row["intData7"].ToInt();
            result.article_content_type = row["intData8"].ToInt();
            result.article_sub_content_type = row["intData9"].ToInt();
            // Any exception while reading or converting add_image_overlay, including a missing
            // column, leaves 0.
            try
            {
                result.add_image_overlay = row["add_image_overlay"].ToInt();
            }
            catch
            {
                result.add_image_overlay = 0;
            }
            // These seven image columns each go through ReplaceHttpWithSlashSlash; the two
            // PhotoCaption columns fill the alt thumbnail URLs.
            result.hero_image_url = row["PhotoUrl"].ToString().ReplaceHttpWithSlashSlash();
            result.thumbnail_image_url = row["PhotoUrl1"].ToString().ReplaceHttpWithSlashSlash();
            result.large_thumbnail_image_url = row["PhotoUrl2"].ToString().ReplaceHttpWithSlashSlash();
            result.small_thumbnail_image_url = row["PhotoUrl3"].ToString().ReplaceHttpWithSlashSlash();
            result.alt1_thumbnail_image_url = row["PhotoCaption"].ToString().ReplaceHttpWithSlashSlash();
            result.alt2_thumbnail_image_url = row["PhotoCaption1"].ToString().ReplaceHttpWithSlashSlash();
            result.fullWidth_promo_image_url = row["fullWidth_promo_url"].ToString().ReplaceHttpWithSlashSlash();
            // TotalRowCount is copied from each row itself, not computed from the number of
            // listings built.
            result.total_row_count = row["TotalRowCount"].ToInt();
            result.byline = row["Byline"].ToString();
            result.photo_id = row["photo_id"].ToInt();
            result.hide_sponsor_text = row["intdata5"].ToInt();
            result.is_premium_article = row["is_premium_article"].ToInt();
            result.exclude_from_rss_feed = row["exclude_from_rss_feed"].ToInt();
            // As with region_id below, a missing column or a failed conversion falls to the catch
            // and gives 0.
            try
            {
                result.person_id = (row["person_id"] != null) ? row["person_id"].ToInt() : 0;
            }
            catch
            {
                result.person_id = 0;
            }
            try
            {
                result.region_id = (row["region_id"] != null) ? row["region_id"].ToInt() : 0;
            }
            catch
            {
                result.region_id = 0;
            }
            result.parent_website = row["parentwebsite"].ToString();
            result.parent_website_url = row["parentwebsiteurl"].ToString();
            result.sponsor_name = row["sponsor_title"].ToString();
            result.sponsor_id = row["sponsor_id"].ToInt();
            result.video_id = row["video_id"].ToInt();
            result.modifydate = row["modifydate"].ToDate();
            result.genre_id = row["genre_id"].ToInt();
            result.website_id = row["intdata2"].ToInt();
            // qr_code falls back to an empty string when the column is missing.
            try
            {
                result.qr_code_image_url = row["qr_code"].ToString();
            }
            catch
            {
                result.qr_code_image_url = "";
            }
            return result;
        }


    }
}
