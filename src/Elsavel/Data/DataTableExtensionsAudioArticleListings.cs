/*
 * Builds AudioArticleListing objects from DataTable rows, mapping the same article columns as the
 * ArticleListing mapper plus podcastid, podcast_url, podcast_title and podcast_teaser. The list
 * method maps every row in order, and the table method maps only the first row or returns null for
 * an empty table; both delegate to the row overload. Only person_id is read inside a try, so every
 * other column, qr_code included, must exist or the indexer throws ArgumentException.
 */
using System.Collections.Generic;
using System.Data;
using System.Web;

namespace Elsavel.Data
{
    public static class DataTableExtensionsAudioArticleListings
    {
        public static List<Elsavel.Data.AudioArticleListing> ToAudioArticleListings(this DataTable table)
        {
            // An empty table yields an empty list, not null.
            List<Elsavel.Data.AudioArticleListing> list = new List<Elsavel.Data.AudioArticleListing>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(ToAudioArticleListing(row));
            }
            return list;
        }

        public static Elsavel.Data.AudioArticleListing ToAudioArticleListing(this DataTable table)
        {
            // Returns null for zero rows; rows past the first are ignored.
            if (table.Rows.Count == 0) return null;
            else return ToAudioArticleListing(table.Rows[0]);
        }

        public static Elsavel.Data.AudioArticleListing ToAudioArticleListing(this DataRow row)
        {
            Elsavel.Data.AudioArticleListing result = new Elsavel.Data.AudioArticleListing();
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
            // The six image columns go through ReplaceHttpWithSlashSlash; unlike the article
            // mapper there is no fullWidth_promo_url, add_image_overlay or region_id here.
            result.hero_image_url = row["PhotoUrl"].ToString().ReplaceHttpWithSlashSlash();
            result.thumbnail_image_url = row["PhotoUrl1"].ToString().ReplaceHttpWithSlashSlash();
            result.large_thumbnail_image_url = row["PhotoUrl2"].ToString().ReplaceHttpWithSlashSlash();
            result.small_thumbnail_image_url = row["PhotoUrl3"].ToString().ReplaceHttpWithSlashSlash();
            result.alt1_thumbnail_image_url = row["PhotoCaption"].ToString().ReplaceHttpWithSlashSlash();
            result.alt2_thumbnail_image_url = row["PhotoCaption1"].ToString().ReplaceHttpWithSlashSlash();
            result.total_row_count = row["TotalRowCount"].ToInt();
            result.byline = row["Byline"].ToString();
            result.photo_id = row["photo_id"].ToInt();
            // A missing person_id column or a failed conversion is caught and gives 0.
            try
            {
                result.person_id = (row["person_id"] != null) ? row["person_id"].ToInt() : 0;
            }
            catch
            {
                result.person_id = 0;
            }
            result.parent_website = row["parentwebsite"].ToString();
            result.parent_website_url = row["parentwebsiteurl"].ToString();
            result.sponsor_name = row["sponsor_title"].ToString();
            result.sponsor_id = row["sponsor_id"].ToInt();
            result.video_id = row["video_id"].ToInt();
            result.modifydate = row["modifydate"].ToDate();
            // The podcast fields come straight from the row; podcastid is the only one converted
            // with ToInt.
            result.podcast_id = row["podcastid"].ToInt();
            result.podcast_url = row["podcast_url"].ToString();
            result.podcast_title = row["podcast_title"].ToString();
            result.podcast_teaser = row["podcast_teaser"].ToString();
            result.genre_id = row["genre_id"].ToInt();
            result.website_id = row["intdata2"].ToInt();
            // Read without a try, so a table lacking qr_code makes the whole row mapping throw.
            result.qr_code_image_url = row["qr_code"].ToString();
            return result;
        }


    }
}
