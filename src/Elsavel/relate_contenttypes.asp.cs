/*
 * Imports photo records on page load from a MySQL posts table into the story store and links them
 * to articles and galleries. It first reads published attachments into FLsPhoto objects, inserts a
 * Photo for each one not yet imported, and relates it to every article whose orig_id matches the
 * attachment's parent post. It then walks every gallery story, reads that gallery's rows from the
 * flsgalleries_import table, inserts any missing photos and relates each photo to the gallery.
 * Existing records are found by orig_id under the fixed website value, so a rerun skips those
 * inserts but repeats the Relate calls. Results and errors are reported only through _Message.
 */
using Elsavel.Admin.Authentication;
using Elsavel.Data;

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;

namespace Elsavel
{
    public class relate_contenttypes : compass_base_page
    {
        /// <summary>
        /// Start time, captured after base.OnLoad and used in the final message.
        /// </summary>
        public string _dtstart;

        /// <summary>
        /// Shows the run's result: first the created count, then overwritten by the start and end
        /// times, or on failure the earlier text plus counters, exception message and stack trace.
        /// </summary>
        public string _Message { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // i and k only feed the error message; k ends up holding the article row count found
            // for the most recent attachment.
            var i = 0;
            var j = 0;
            var k = 0;
            try
            {
                base.OnLoad(e);
                _dtstart = DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss");
                var database = new Database();
                var _mySqlConnection = new MySqlConnector.MySqlConnection();
                // The connection string comes from the mySql entry; the connection is closed as
                // soon as the reader has been drained, before any writes to the story database.
                _mySqlConnection.ConnectionString = ConfigurationManager.ConnectionStrings["mySql"].ConnectionString;
                _mySqlConnection.Open();
                // Selects attachments newer than the fixed cutoff whose parent post is published,
                // oldest first; because of the filter on parent.post_status, the LEFT JOIN still
                // drops attachments without a parent.
                var sql = @"SELECT img.ID AS WordpressID,
img.post_excerpt AS caption,
parent.post_title as posttitle,
img.guid AS filename,
parent.ID AS WordpressPostID,
img.post_date AS `CreateDate`
FROM wp_posts img
LEFT JOIN wp_posts parent ON img.post_parent = parent.ID
WHERE img.post_type = 'attachment'
AND parent.post_status = 'publish'
and img.post_date > '2021-07-05 11:14:41'
ORDER BY img.post_date";
                var _mySqlCommand = new MySqlConnector.MySqlCommand(sql, _mySqlConnection);
                _mySqlCommand = new MySqlConnector.MySqlCommand(sql, _mySqlConnection);
                var _mySqlReader = _mySqlCommand.ExecuteReader();
                var photos = new List<FLsPhoto>();
                // Values are read by column position, so reordering the SELECT changes which
                // property gets which value; the CreateDate column is never read.
                while (_mySqlReader.Read())
                {
                    FLsPhoto flsphoto = new FLsPhoto();
                    flsphoto.WordpressID = Convert.ToString(_mySqlReader.GetValue(0));
                    flsphoto.caption = Convert.ToString(_mySqlReader.GetValue(1));
                    flsphoto.PostTitle = Convert.ToString(_mySqlReader.GetValue(2));

                    flsphoto.filename = Convert.ToString(_mySqlReader.GetValue(3));
                    flsphoto.WordpressPostID = Convert.ToString(_mySqlReader.GetValue(4));

                    photos.Add(flsphoto);
                }
                _mySqlReader.Close();
                _mySqlConnection.Close();
                _mySqlConnection.Dispose();
                // count tallies only Photo inserts that return a positive id, not photos found by
                // the lookup.
                var count = 0;
                foreach (var fp in photos)
                {
                    var photoid = 0;
                    
                    // An attachment counts as already imported when a category 200 story under the
                    // fixed website value has its id as orig_id; a null from ToPhoto means no such
                    // story exists.
                    var photo0 = database.Query("select * from stories where intdata2=325957 and category=200 and orig_id=@origId").Parameter("@origId", fp.WordpressID).GetTable().ToPhoto();
                    if (photo0 == null)
                    {
                        
                        var photo = new Photo();
                        photo.website = 325957;
                        photo.cms_name = fp.PostTitle;
                        // The description embeds the parent title, caption, source id and the
                        // import day in MM/dd/yyyy form.
                        photo.cms_description = fp.PostTitle + " " + fp.caption + " - Photo WPID: " + fp.WordpressID + " - imported:" + DateTime.Now.ToString("MM/dd/yyyy");
                        photo.keywords = fp.PostTitle + " Photo WPID: " + fp.WordpressID;
                        photo.photo_credit = fp.caption;
                        photo.display_name_headline = fp.PostTitle;
                        photo.sub_title = fp.caption;
                        photo.meta_page_title = fp.PostTitle;
                        photo.meta_description = fp.PostTitle;
                        photo.link_headline = fp.PostTitle;
                        photo.teaser = fp.PostTitle;
                        photo.story = fp.PostTitle;
                        // Every image URL field gets the same value: the source file URL with
                        // either of the two old host prefixes swapped for the protocol-relative
                        // media prefix; a URL matching neither prefix passes through unchanged.
                        photo.orginal_image_url = fp.filename.Replace("http://www.magazine-site.example/files/", "//files.media-network.example/magazine/uploads/").Replace("http://legacy-mags.example/magazine/files/", "//files.media-network.example/magazine/uploads/");
                        photo.hero_image_url = fp.filename.Replace("http://www.magazine-site.example/files/", "//files.media-network.example/magazine/uploads/").Replace("http://legacy-mags.example/magazine/files/", "//files.media-network.example/magazine/uploads/");
                        photo.large_thumbnail_image_url = fp.filename.Replace("http://www.magazine-site.example/files/", "//files.media-network.example/magazine/uploads/").Replace("http://legacy-mags.example/magazine/files/", "//files.media-network.example/magazine/uploads/");
                        photo.small_thumbnail_image_url = fp.filename.Replace("http://www.magazine-site.example/files/", "//files.media-network.example/magazine/uploads/").Replace("http://legacy-mags.example/magazine/files/", "//files.media-network.example/magazine/uploads/");
                        photo.in_page_crop_url = fp.filename.Replace("http://www.magazine-site.example/files/", "//files.media-network.example/magazine/uploads/").Replace("http://legacy-mags.example/magazine/files/", "//files.media-network.example/magazine/uploads/");
                        photo.is_active = 1;
                        photo.startpublishdate = DateTime.Now;
                        // The photo is published from now until 54 years ahead.
                        photo.endpublishdate = DateTime.Now.AddYears(54);
                        // ToInt turns the string source id into the integer orig_id that the
                        // lookup above matches against.
                        photo.orig_id = fp.WordpressID.ToInt();
                        photoid = database.Insert(photo);
                        if (photoid > 0) count++;
                    }
                    else
                        photoid = photo0.id;
                    var relatedArticles = new List<Articles>();
                    // Articles are category 302 stories whose orig_id matches the attachment's
                    // parent post id; the photo is related to each one with the Article subtype.
                    var table = database.Query("select * from Stories where intdata2=325957 and category=302 and orig_id=@origId").Parameter("@origId", fp.WordpressPostID).GetTable();
                    k = table.Rows.Count;
                    var y = 0;
                    if (table.Rows.Count > 0)
                    {
                        foreach (DataRow dr in table.Rows)
                        {
                            var article = dr.ToArticles();
                            database.Relate(Photo.Category, photoid, article.id, Photo.ObjectSubType.Article);
                        }
                    }
                }
                _Message = "num photos created: " + count;

                // Galleries are category 134 stories under the same website value; each gallery's
                // orig_id and sub_title select its rows from the import table, and a null
                // sub_title is matched as an empty slug.
                var galleries = database.Query("select * from stories where intdata2=325957 and category=134").GetTable().ToGallerys();
                foreach (var gallery in galleries)
                {
                    var wpgid = gallery.orig_id;
                    var galleryId = gallery.id;
                    var slug = gallery.sub_title;
                    if (galleryId > 0)
                    {
                        // GROUP BY over every selected column collapses duplicate import rows, and
                        // sortorder is cast to int so that 10 sorts after 9 rather than after 1.
                        var galleryPhotos = database.Query(@"select gid, slug, pid, cast(sortorder as int) as sortorder, friendlyurl, img_url, thumbnail, alttext, photo_desc from flsgalleries_import
                    where gid=@gid and slug=@slug
                    group by gid, slug, pid, sortorder, friendlyurl, img_url, thumbnail, alttext, photo_desc
                    order by gid, slug, cast(sortorder as int)").Parameter("@gid", wpgid).Parameter("@slug", slug ?? "").GetTable();
                        foreach (DataRow dr in galleryPhotos.Rows)
                        {
                            // The image and thumbnail paths have their content-folder segment
                            // replaced with the media host prefix, while the original-image URL
                            // keeps the raw path with the old site host put in front.
                            var newImgUrl = dr["img_url"].ToString().Replace("/wp-content/","//files.media-network.example/magazine/");
                            var newThumbnail = dr["thumbnail"].ToString().Replace("/wp-content/", "//files.media-network.example/magazine/");
                            var newphotoid = 0;
                            
                            // A gallery photo is reused only when both its source pid and its
                            // rewritten image URL match, so the same pid with a different URL
                            // produces a new Photo.
                            var photo = database.Query(@"select distinct id from stories where intdata2=325957 and category=200 and orig_id=@origId
                                         and photourl=@photoUrl").Parameter("@origId", dr["pid"].ToString()).Parameter("@photoUrl", newImgUrl).GetTable().ToPhoto();
                            if (photo == null)
                            {
                                var newPhoto = new Photo();
                                newPhoto.website = 325957;
                                // Empty alt text falls back to the gallery headline and the slug:
                                // for example, headline Spring Show and slug day-one give Spring
                                // Show - day-one; the same fallback fills the headline, page title
                                // and link headline.
                                newPhoto.cms_name = dr["alttext"].ToString()==""?(gallery.display_name_headline +" - "+slug):dr["alttext"].ToString();
                                newPhoto.cms_description = dr["photo_desc"].ToString() + " - Gallery WPID:" + dr["gid"].ToString() + " Photo WPID: " + dr["pid"].ToString();
                                newPhoto.keywords = dr["alttext"].ToString() + ", " + dr["photo_desc"].ToString() + " - Gallery WPID:" + dr["gid"].ToString() + " Photo WPID: " + dr["pid"].ToString();
                                newPhoto.display_name_headline = dr["alttext"].ToString() == "" ? (gallery.display_name_headline + " - " + slug) : dr["alttext"].ToString();
                                newPhoto.sub_title = "";
                                newPhoto.meta_page_title = dr["alttext"].ToString() == "" ? (gallery.display_name_headline + " - " + slug) : dr["alttext"].ToString();
                                newPhoto.meta_description = dr["photo_desc"].ToString();
                                newPhoto.link_headline = dr["alttext"].ToString() == "" ? (gallery.display_name_headline + " - " + slug) : dr["alttext"].ToString();
                                newPhoto.teaser = dr["photo_desc"].ToString();
                                newPhoto.story = dr["photo_desc"].ToString();
                                newPhoto.orginal_image_url = "//www.magazine-site.example" + dr["img_url"].ToString();
                                newPhoto.hero_image_url = newImgUrl;
                                newPhoto.large_thumbnail_image_url = newThumbnail;
                                newPhoto.small_thumbnail_image_url = newThumbnail;
                                newPhoto.in_page_crop_url = newThumbnail;
                                newPhoto.is_active = 1;
                                // Gallery photos start one year in the past and end 55 years
                                // ahead.
                                newPhoto.startpublishdate = DateTime.Now.AddYears(-1);
                                newPhoto.endpublishdate = DateTime.Now.AddYears(55);
                                newPhoto.orig_id = dr["pid"].ToInt();
                                newphotoid = database.Insert(newPhoto);
                                // A new photo is related to the gallery only when Insert returned
                                // a positive id; a photo found by the lookup is related directly
                                // with the same Image subcategory.
                                if (newphotoid > 0)
                                {
                                    database.Relate(Photo.Category, newphotoid, galleryId, (int)Photo.SubCategories.Image);
                                }
                            }
                            else
                            {
                                database.Relate(Photo.Category, photo.id, galleryId, (int)Photo.SubCategories.Image);
                            }
                        }

                    }
                }
                // Replaces the created-count message with the start and finish times.
                _Message = "started: " + _dtstart + "   done at: " + DateTime.Now.ToString("MM/dd/yyy hh:mm:ss");
            }
            catch(Exception ex2)
            {
                // Any exception, including one from base.OnLoad or the MySQL read, stops the run
                // at that point; inserts and relations made earlier stay in place.
                _Message = _Message + i + " out of " + k + " articles <br/> " + ex2.Message + ex2.StackTrace;
            }
        }
    }

    public class FLsArticleTypeMapping
    {
        public string oldcontenttype { get; set; }
        public string amt { get; set; }
        public string act { get; set; }
        public string asct { get; set; }
        public string asctt { get; set; }
    }


    public class FLsArticle
    {
        public string WordpressID { get; set; }
        public string post_content { get; set; }
    }


    /// <summary>
    /// Holds one attachment row from the MySQL query, with every value kept as a string;
    /// WordpressPostID is the parent post id used to find related articles.
    /// </summary>
    public class FLsPhoto
    {
        public string WordpressID { get; set; }
        public string caption { get; set; }

        public string PostTitle { get; set; }

        public string filename { get; set; }
        public string WordpressPostID { get; set; }
    }

}
