/*
 * Creates a photo record from a video story's metadata and relates it to an article story; both
 * stories are chosen by the articleid and videoid query-string values. On first load it reads both
 * stories and copies the video's headline, descriptive, meta and image fields into a new Photo. It
 * then inserts the photo, relates it to the article, and writes the article, video and photo
 * labels into the page literals. Any exception replaces the message with a generic failure text.
 */
using System;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Admin.Authentication;
using Elsavel.Data;

namespace SyroVia.Admin
{
    public class HeroPhotoFromVideo : compass_base_page
    {
        protected Literal message;
        protected Literal article;
        protected Literal video;
        protected Literal herophoto;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    base.OnLoad(e);
                    Database db = new Database(null, null);
                    string articleId = Request.QueryString["articleid"];
                    string videoId = Request.QueryString["videoid"];

                    // Each story is shown as its headline followed by its id in parentheses, e.g.
                    // id 12 renders as "headline (12)".
                    Articles articleRecord = db.Query("select * from stories where id=" + articleId.ToInt()).GetTable().ToArticles();
                    article.Text = string.Concat(articleRecord.link_headline, " (", articleRecord.id, ")");

                    Video videoRecord = db.Query("select * from stories where id=" + videoId.ToInt()).GetTable().ToVideo();
                    video.Text = string.Concat(videoRecord.link_headline, " (", videoRecord.id, ")");

                    Photo photo = new Photo();
                    photo.website = videoRecord.website;
                    photo.cms_name = videoRecord.cms_name;
                    photo.cms_description = videoRecord.cms_description;
                    photo.keywords = videoRecord.keywords;
                    photo.display_name_headline = videoRecord.display_name_headline;
                    photo.sub_title = videoRecord.sub_title;
                    photo.meta_page_title = videoRecord.meta_page_title;
                    photo.meta_description = videoRecord.meta_description;
                    photo.link_headline = videoRecord.link_headline;
                    photo.teaser = videoRecord.teaser;
                    photo.story = videoRecord.story;
                    photo.hero_image_url = videoRecord.hero_image_url;
                    // The video has a single thumbnail URL, so it fills both the large and small
                    // thumbnails, and the hero image doubles as the in-page crop.
                    photo.large_thumbnail_image_url = videoRecord.thumbnail_image_url;
                    photo.small_thumbnail_image_url = videoRecord.thumbnail_image_url;
                    photo.in_page_crop_url = videoRecord.hero_image_url;
                    // The new photo has no overlay, is active, and is not excluded from galleries;
                    // its create and modify times are now and its creator is the base page's
                    // userid.
                    photo.add_overlay = 0;
                    photo.is_active = 1;
                    photo.startpublishdate = videoRecord.startpublishdate;
                    photo.endpublishdate = videoRecord.endpublishdate;
                    photo.createdate = DateTime.Now;
                    photo.modifydate = DateTime.Now;
                    photo.exclude_from_galleries = 0;
                    photo.created_by = userid;

                    // Insert returns the new id that Relate needs, so the insert must come first.
                    // If Relate throws, the photo already exists without the relation and the page
                    // shows the generic failure.
                    int photoId = db.Insert(photo);
                    db.Relate(Photo.Category, photoId, articleRecord.id, Photo.ObjectSubType.Article);

                    herophoto.Text = string.Concat(photo.link_headline, "(", photoId, ")");
                    message.Text = "Hero Photo was created from the video and related to the article";
                }
            }
            catch (Exception)
            {
                // Literals filled before the failure keep their text, so the page can show the
                // article and video labels next to this message.
                message.Text = "Problem with creating the photo or relating it to an article.";
            }
        }
    }
}
