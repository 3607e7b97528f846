/*
 * Runs an admin page that edits one photo pack (a gallery record) and its related photos, and
 * rebuilds cropped, compressed and optionally watermarked JPEG and WebP versions of each photo.
 * OnLoad reads the pack id and user id from the query string on every request. On the first
 * request it also fills the form, the website and editor dropdowns and the photo repeater from the
 * stored gallery. EditPhotoPackSave_Click validates and writes the pack's own fields.
 * PhotoListing_ItemCommand deletes or updates one photo; for an update it decides, for each of the
 * hero, thumbnail and custom in-page renditions, whether SavePhoto must rebuild it. Every change
 * path ends with FillRepeater, so the list shows what was stored.
 */
namespace Elsavel {
    using System;
    using System.Configuration;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using Data;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Net;
    using System.Net.Mail;
    using ImageProcessor;
    using ImageProcessor.Plugins.WebP.Imaging.Formats;
    using ImageProcessor.Imaging.Formats;
    using log4net;
    using Newtonsoft.Json;

    public partial class PhotoPackDetail : System.Web.UI.Page {
        /// <summary>
        /// Set from the loaded gallery only on the first request; on postbacks it stays 0.
        /// </summary>
        public int WebsiteId { get; set; }
        public int PhotoPackId { get; set; }
        public string PhotoPackName;
        public string WebsiteName;
        public string KeywordTags;
        public string compass_username { get; set; }
        public int website_id { get; set; }
        public int compass_userid { get; set; }
        public string photopack_foldername { get; set; }
        /// <summary>
        /// Set in the update branch of PhotoListing_ItemCommand to the website's CDN base URL plus
        /// the pack folder. SavePhoto writes its files under this path, so it must be set before
        /// SavePhoto runs.
        /// </summary>
        public string photopack_upload_base_path { get; set; }
        /// <summary>
        /// Public base URL plus the pack folder. The update branch uses it to build the URL stored
        /// on the photo for each rebuilt rendition.
        /// </summary>
        public string photopack_view_base_path { get; set; }
        /// <summary>
        /// Set by FillRepeater to the number of photos related to the pack; it stays 0 when the
        /// gallery is not found.
        /// </summary>
        public int RelatedPhotoCount = 0;
        public string message {get;set;}
        /// <summary>
        /// Either "webp" or "jpg", chosen from the photo's file name in the update branch; it only
        /// decides the extension of the rendition names passed to SavePhoto.
        /// </summary>
        public string SelectedImageFormat { get; set; }
        /// <summary>
        /// Created in OnLoad. SavePhoto logs WebP conversion failures through it, so it can only be
        /// used after OnLoad has run.
        /// </summary>
        public ILog log = null;

        /// <summary>
        /// Runs on every request before the control event handlers, so the ids it reads from the
        /// query string are ready for EditPhotoPackSave_Click and PhotoListing_ItemCommand on
        /// postbacks.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            log = LogFactory.Create();
            // Each id is parsed with ToInt, with 0 passed as the fallback. A compass user id of 0
            // later suppresses the history rows.
            website_id = Request.QueryString["websiteID"].ToInt(0);
            compass_userid = Request.QueryString["compass-user-id"].ToInt(0);
            MainNav.compass_userid = compass_userid;
            PhotoPackId = Request.QueryString["gallery-id"].ToInt(0);
            compass_username = this.GetCompassUserName(compass_userid.ToString());
            // The id is copied into a hidden field so that EditPhotoPackSave_Click can read it
            // back from the posted form.
            CompassUserId.Value = compass_userid.ToString();
            if (PhotoPackId==0) {
                Label1.Text = "PhotoPackId=0;";
                Label1.Visible = true;
            }
            // The form is only filled on the first request. On postbacks view state keeps the
            // dropdowns and inputs, and the handlers rebind the repeater themselves.
            if (!IsPostBack) {
                Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
                Gallery gallery = db.Get(PhotoPackId).ToGallery();
                this.FillRepeater(PhotoPackId);
                this.FillWebsiteDropdownEdit();
                // Preselects the user recorded as the pack's creator.
                this.FillEditorDropdownAdd(gallery.created_by);
                this.WebsiteId = gallery.website;
                // EditPhotoPackSave_Click stores the name HTML-encoded, so it is decoded here to
                // show plain text in the input.
                this.input_photoPackName.Value = HttpUtility.HtmlDecode(gallery.display_name_headline);
                this.keywords.Value = gallery.keywords;
                // Relies on FillWebsiteDropdownEdit having run first, because it selects the
                // pack's website among the items bound there.
                websiteSelect.Items.FindByValue(gallery.website.ToString()).Selected = true;
            }

        }

        public DataTable GetCompassUserList() {
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            DataTable result = new DataTable();
            Sproc sp = new Sproc("get_photogallery_photopacks_users");
            result = sp.Parameter("@mode", "All").GetTable();
            return result;
        }

        /// <summary>
        /// Binds the editor dropdown to all users. When the given id is positive it marks the
        /// matching item as selected; with 0 or less the list's default selection is left as it is.
        /// </summary>
        protected void FillEditorDropdownAdd(int this_compass_userid) {
            DataTable dt = this.GetCompassUserList();
            ListItem liItem = new ListItem();
            liItem.Text = "Please select your name";
            liItem.Value = "0";
            liItem.Selected = true;
            this.editorSelect.DataSource = dt;
            this.editorSelect.DataTextField = "compass_user_name";
            this.editorSelect.DataValueField = "compass_user_id";
            this.editorSelect.DataBind();
            if (this_compass_userid > 0) {
                this.editorSelect.Items.FindByValue(this_compass_userid.ToString()).Selected = true;
            }
        }

        /// <summary>
        /// Binds the website dropdown, then inserts a "Select a Website" item with value 0 at index
        /// 0. The item is added after DataBind so the binding does not replace it. Validation in
        /// EditPhotoPackSave_Click treats index 0 as no choice.
        /// </summary>
        protected void FillWebsiteDropdownEdit() {
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
			// Selects id and headline from stories rows of category '100'. It leaves out rows
			// whose SubTitle is 'Network' and rows whose address1 or address2 is null or empty,
			// and orders the rest by linkline.
			DataTable dt = db.Query("select id as id, headline as headline from stories where category = '100' and SubTitle != 'Network' and isnull(address1, '') != '' and isnull(address2, '') != ''  order by linkline").GetTable(); ;
            ListItem liItem = new ListItem();
            liItem.Text = "Select a Website";
            liItem.Value = "0";
            this.websiteSelect.DataSource = dt;
            this.websiteSelect.DataTextField = "headline";
            this.websiteSelect.DataValueField = "id";
            this.websiteSelect.DataBind();
            this.websiteSelect.Items.Insert(0, liItem);
        }

        /// <summary>
        /// Reloads the pack and its photos from the database and rebinds the PhotoListing repeater.
        /// Every save, delete and update path calls it afterwards. If the gallery is not found,
        /// nothing is bound and the page fields keep their earlier values.
        /// </summary>
        public void FillRepeater(int PhotoPackId) {
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            Gallery gallery = db.Get(PhotoPackId).ToGallery();
            if (gallery != null) {
                this.PhotoPackName = gallery.display_name_headline;
                this.KeywordTags = gallery.keywords;
                Website website = db.Get(gallery.website).ToWebsite();
                if (website != null) {
                    // A website with id 0 or less gives an empty name, while no website at all
                    // gives "Website unknown".
                    this.WebsiteName = "";
                    if (website.id > 0) {
                        this.WebsiteName = website.display_name_headline;
                    }
                } else {
                    this.WebsiteName = "Website unknown";
                }
                List<Photo> photos = new List<Photo>();
                // Fetches the photos related to this pack under Photo.Category, passing -1 as the
                // last argument.
                photos = db.GetRelated(Photo.Category, PhotoPackId, -1).ToPhotos();
                this.RelatedPhotoCount = photos.Count;
                foreach (Photo photo in photos) {
                    if (photo.add_overlay == 1) {
                        photo.hero_image_overlay_class = "image-overlay";
                    }
                    // Uses the custom in-page crop when one has been saved, with its stored size.
                    // Otherwise it falls back to the hero image at 1200 by 800, the fixed size
                    // SavePhoto gives hero renditions.
                    if (photo.in_page_crop_url.Length>0) {
                        photo.inline_image_url = photo.in_page_crop_url;
                        photo.inline_image_width = photo.in_page_crop_url_width.ToString();
                        photo.inline_image_height = photo.in_page_crop_url_height.ToString();
                    } else {
                        photo.inline_image_url = photo.hero_image_url;
                        photo.inline_image_width = "1200";
                        photo.inline_image_height = "800";
                    }
                }
                this.PhotoListing.DataSource = photos;
                this.PhotoListing.DataBind();
                // An empty pack hides the repeater instead of rendering an empty list.
                if (photos.Count == 0) {
                    this.PhotoListing.Visible = false;
                }
            }
        }

        /// <summary>
        /// Runs for each repeater row as it is bound and fills the row's controls from its Photo:
        /// thumbnail URL, checkboxes, delete button text, cropper starting values and the story as
        /// plain text.
        /// </summary>
        protected void PhotoListing_ItemDataBound(object sender, RepeaterItemEventArgs e) {
            // Header, footer and separator rows carry no Photo data item, so only data rows are
            // handled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) {
                RepeaterItem ri = e.Item;
                Photo photo = (Photo)e.Item.DataItem;
                //BACKGROUND IMAGE URL
                Literal BackgroundImageURL = (Literal)ri.FindControl("BackgroundImageURL");
                // The current time, passed through CleanUpFriendlyURL, is added as a query string
                // so each render asks the browser for a fresh copy. SavePhoto overwrites
                // renditions under the same file name, so the URL by itself would not change after
                // an edit.
                DateTime sysdate = DateTime.Now;
                string fileDatestring = sysdate.ToString();
                Helper h = new Helper();
                fileDatestring = h.CleanUpFriendlyURL(fileDatestring, "");
                BackgroundImageURL.Text = photo.large_thumbnail_image_url + "?" + fileDatestring;
                CheckBox input_exclude_from_galleries = (CheckBox)ri.FindControl("input_exclude_from_galleries");
                CheckBox input_add_overlay = (CheckBox)ri.FindControl("input_add_overlay");
                Button btnDelete = (Button)ri.FindControl("ButtonDelete");
                // The delete button names the photo, so the confirmation shows which photo will be
                // removed.
                btnDelete.Text = "Yes, delete " + photo.display_name_headline;
                if (photo.exclude_from_galleries == 1) {
                    input_exclude_from_galleries.Checked = true;
                }
                if (photo.add_overlay == 1) {
                    input_add_overlay.Checked = true;
                }
                photo.hero_image_url_modifier = photo.orginal_image_url_width / 840;
                photo.hero_image_url_width_cropper_value = 840;
                photo.hero_image_url_height_cropper_value = (int)(Math.Round((photo.hero_image_url_modifier) * photo.orginal_image_url_height));
                // The cropper starts from the crop origin already saved for the hero and thumbnail
                // renditions.
                photo.hero_image_url_x_cropper_value = photo.hero_image_url_x;
                photo.hero_image_url_y_cropper_value = photo.hero_image_url_y;
                photo.large_thumbnail_image_url_modifier = photo.large_thumbnail_image_url_width / 420;
                photo.large_thumbnail_image_url_width_cropper_value = 420;
                photo.large_thumbnail_image_url_height_cropper_value = (int)(Math.Round((photo.large_thumbnail_image_url_modifier) * photo.orginal_image_url_height));
                photo.large_thumbnail_image_url_x_cropper_value = photo.large_thumbnail_image_url_x;
                photo.large_thumbnail_image_url_y_cropper_value = photo.large_thumbnail_image_url_y;
                photo.created_by = photo.created_by;
                // HTML is stripped from the story before it is shown in the literal.
                string story = photo.story.RemoveHtml();
                Literal photoStory = (Literal)e.Item.FindControl("photoStory");

                photoStory.Text = story;
            }
        }

        /// <summary>
        /// Checks the pack name, keywords and website and shows every failure at once. When all
        /// three pass, it rebuilds the pack record from the form, writes it with db.Update, records
        /// history and refreshes the photo list.
        /// </summary>
        protected void EditPhotoPackSave_Click(object sender, EventArgs e) {
            this.MessageLiteral.Visible = false;
            // On a postback the user id comes back from the hidden field filled in OnLoad.
            compass_userid = this.CompassUserId.Value.ToInt(0);
            bool goodToGo = true;
            string msg = "";
            if (this.input_photoPackName.Value == "") {
                goodToGo = false;
                msg += "<label style=\"color:red\">Please enter a Photo Pack Name.</label><br/>";
            }
            if (this.keywords.Value == "") {
                goodToGo = false;
                msg += "<label style=\"color:red\">Please enter Photo Pack Keywords.</label><br/>";
            }
            // Index 0 is the inserted placeholder and -1 means nothing is selected; in both cases
            // the dropdown is rebound.
            if (websiteSelect.SelectedIndex == 0 || websiteSelect.SelectedIndex==-1) {
                goodToGo = false;
                msg += "<label style=\"color:red\">Please select a Website.</label><br/>";
                this.FillWebsiteDropdownEdit();
            }
            if (!goodToGo) {
                this.MessageLiteral.Text = msg;
                this.MessageLiteral.Visible = true;
            } else {
                Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
                // Name and keywords are stored HTML-encoded. OnLoad decodes the name for display,
                // so the two steps must stay paired.
                string display_name_headline = HttpUtility.HtmlEncode(this.input_photoPackName.Value);
                string keywords = HttpUtility.HtmlEncode(this.keywords.Value);
                Gallery galleryEx = db.Get(PhotoPackId).ToGallery();
                Helper h = new Helper();
                // A fresh Gallery object is filled with this pack's id. The single name feeds the
                // title, description, teaser, story and meta fields alike.
                Gallery gallery = new Gallery();
                gallery.id = PhotoPackId; 
                gallery.cms_name = display_name_headline;
                gallery.display_name_headline = display_name_headline;
                gallery.cms_description = display_name_headline;
                // The friendly URL is rebuilt from the encoded name on every save, so renaming the
                // pack changes it.
                gallery.friendly_url = h.CleanUpFriendlyURL("", display_name_headline);
                gallery.is_photopack = 1;
                gallery.keywords = keywords;
                gallery.link_headline = display_name_headline;
                gallery.meta_description = display_name_headline;
                gallery.meta_page_title = display_name_headline;
                gallery.teaser = display_name_headline;
                gallery.story = display_name_headline;
                gallery.website = this.websiteSelect.SelectedValue.ToInt(0);
                gallery.is_active = 1;
                // Publication runs from a fixed start date to fifty years after the save.
                gallery.startpublishdate = "01/01/2020".ToDate();
                gallery.endpublishdate = DateTime.Now.AddYears(50);
                // Creator and folder are not on the form, so they are copied from the stored
                // record. The folder is what the update branch builds SavePhoto's upload and view
                // paths from.
                gallery.created_by = galleryEx.created_by;
                gallery.photo_pack_folder = galleryEx.photo_pack_folder;
                int galleryId = db.Update(gallery);
                // A history row is only written when a compass user id was supplied.
                if (compass_userid > 0) {
                    int historyId = h.Insert_Compass_History(PhotoPackId, compass_userid, "update");
                }
                this.FillRepeater(PhotoPackId);
            }
        }

        /// <summary>
        /// Handles the repeater's row buttons. CommandArgument carries the photo id and CommandName
        /// picks delete or update. Both branches use the PhotoPackId and compass_userid set by
        /// OnLoad earlier in the same request.
        /// </summary>
        protected void PhotoListing_ItemCommand(object source, RepeaterCommandEventArgs e) {
            Helper h = new Helper();
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            int itemID = e.CommandArgument.ToInt(0);
            if (e.CommandName == "delete") {
                // The history row is inserted before the photo is deleted.
                if (compass_userid > 0) {
                    int historyId = h.Insert_Compass_History(itemID, compass_userid, "delete");
                }
                // After the photo is deleted and unlinked from the pack, the remaining active
                // links are renumbered from 1 in the order returned. For example, sequences 1, 2,
                // 4, 5 become 1, 2, 3, 4, so no gap is left.
                db.Delete(itemID);
                db.Unrelate(itemID, this.PhotoPackId, 3);
                List<RelatedContent> relatedItems = db.GetRelatedTableActive(Photo.Category, PhotoPackId, 3).ToRelatedContents();
                int rowcount = 0;
                foreach (RelatedContent rc in relatedItems) {
                    rowcount += 1;
                    db.UpdateRelatedSequence(rc.id, rowcount);
                }
                this.FillRepeater(this.PhotoPackId);
            }
            //UPDATE
            if (e.CommandName == "update") {
                // photoEx is the stored state before the edit. The posted crop values are compared
                // with it to decide which renditions must be rebuilt.
                Photo photoEx = db.Get(itemID).ToPhoto();
                CheckBox input_add_overlay = e.Item.FindControl("input_add_overlay") as CheckBox;
                CheckBox input_exclude_from_galleries = e.Item.FindControl("input_exclude_from_galleries") as CheckBox;
                CheckBox changeCompressionHero = (e.Item.FindControl("changeCompressionHero") as CheckBox);
                HtmlInputControl compressionLevelHero = e.Item.FindControl("compressionLevelHero") as HtmlInputControl;
                // Each rendition has its own compression checkbox and level input; the level is
                // passed to SavePhoto as text.
                string changeCompressionHeroLevel = compressionLevelHero.Value;
                //thumb
                CheckBox changeCompressionThumb = (e.Item.FindControl("changeCompressionThumb") as CheckBox);
                HtmlInputControl compressionLevelThumb = e.Item.FindControl("compressionLevelThumb") as HtmlInputControl;
                string changeCompressionThumbLevel = compressionLevelThumb.Value;
                //custom
                CheckBox changeCompressionCustom = (e.Item.FindControl("changeCompressionCustom") as CheckBox);
                HtmlInputControl compressionLevelCustom = e.Item.FindControl("compressionLevelCustom") as HtmlInputControl;
                string changeCompressionCustomLevel = compressionLevelCustom.Value;

                int add_overlay = 0;
                if (input_add_overlay.Checked) {
                    add_overlay = 1;
                }
                int exclude_from_galleries = 0;
                if (input_exclude_from_galleries.Checked) {
                    exclude_from_galleries = 1;
                }
                TextBox input_photo_title_display_name_headline = e.Item.FindControl("input_photo_title_display_name_headline") as TextBox;
                TextBox input_photo_alt_text_link_headline = e.Item.FindControl("input_photo_alt_text_link_headline") as TextBox;
                TextBox input_photo_filename = e.Item.FindControl("input_photo_filename") as TextBox;
                TextBox input_photo_credit = e.Item.FindControl("input_photo_credit") as TextBox;
                //crop
                TextBox input_large_thumbnail_image_url_x_data = (e.Item.FindControl("input_large_thumbnail_image_url_x_data") as TextBox);
                TextBox input_large_thumbnail_image_url_y_data = (e.Item.FindControl("input_large_thumbnail_image_url_y_data") as TextBox);
                TextBox input_large_thumbnail_image_url_height_data = (e.Item.FindControl("input_large_thumbnail_image_url_height_data") as TextBox);
                TextBox input_large_thumbnail_image_url_width_data = (e.Item.FindControl("input_large_thumbnail_image_url_width_data") as TextBox);
                TextBox input_hero_image_url_x_data = (e.Item.FindControl("input_hero_image_url_x_data") as TextBox);
                TextBox input_hero_image_url_y_data = (e.Item.FindControl("input_hero_image_url_y_data") as TextBox);
                TextBox input_hero_image_url_height_data = (e.Item.FindControl("input_hero_image_url_height_data") as TextBox);
                TextBox input_hero_image_url_width_data = (e.Item.FindControl("input_hero_image_url_width_data") as TextBox);
                TextBox input_in_page_crop_url_x_data = (e.Item.FindControl("input_in_page_crop_url_x_data") as TextBox);
                TextBox input_in_page_crop_url_y_data = (e.Item.FindControl("input_in_page_crop_url_y_data") as TextBox);
                TextBox input_in_page_crop_url_height_data = (e.Item.FindControl("input_in_page_crop_url_height_data") as TextBox);
                TextBox input_in_page_crop_url_width_data = (e.Item.FindControl("input_in_page_crop_url_width_data") as TextBox);

                TextBox input_large_thumbnail_image_url_x = (e.Item.FindControl("input_large_thumbnail_image_url_x") as TextBox);
                TextBox input_large_thumbnail_image_url_y = (e.Item.FindControl("input_large_thumbnail_image_url_y") as TextBox);
                TextBox input_large_thumbnail_image_url_height = (e.Item.FindControl("input_large_thumbnail_image_url_height") as TextBox);
                TextBox input_large_thumbnail_image_url_width = (e.Item.FindControl("input_large_thumbnail_image_url_width") as TextBox);
                TextBox input_hero_image_url_x = (e.Item.FindControl("input_hero_image_url_x") as TextBox);
                TextBox input_hero_image_url_y = (e.Item.FindControl("input_hero_image_url_y") as TextBox);
                TextBox input_hero_image_url_height = (e.Item.FindControl("input_hero_image_url_height") as TextBox);
                TextBox input_hero_image_url_width = (e.Item.FindControl("input_hero_image_url_width") as TextBox);
                TextBox input_in_page_crop_url_x = (e.Item.FindControl("input_in_page_crop_url_x") as TextBox);
                TextBox input_in_page_crop_url_y = (e.Item.FindControl("input_in_page_crop_url_y") as TextBox);
                TextBox input_in_page_crop_url_height = (e.Item.FindControl("input_in_page_crop_url_height") as TextBox);
                TextBox input_in_page_crop_url_width = (e.Item.FindControl("input_in_page_crop_url_width") as TextBox);
                TextBox input_story = (e.Item.FindControl("input_story") as TextBox);
                string story = input_story.Text;

                // The text inputs are HTML-encoded before they are stored; the story is stored as
                // typed.
                string display_name_headline = HttpUtility.HtmlEncode(input_photo_title_display_name_headline.Text);
                string link_headline = HttpUtility.HtmlEncode(input_photo_alt_text_link_headline.Text);
                string filename = HttpUtility.HtmlEncode(input_photo_filename.Text);
                string photo_credit = HttpUtility.HtmlEncode(input_photo_credit.Text);
                // The photo is read again as a separate object that receives the new values, so
                // photoEx stays untouched for the comparison.
                Photo photo = db.Get(itemID).ToPhoto();
                photo.cms_name = display_name_headline;
                photo.display_name_headline = display_name_headline;
                photo.cms_description = display_name_headline;
                photo.filename = filename;
                // Keywords are built from the title and the file name rather than entered
                // separately.
                photo.keywords = display_name_headline + " " + filename;
                photo.meta_description = display_name_headline;
                photo.meta_page_title = display_name_headline;
                photo.link_headline = link_headline;
                photo.teaser = "";
                photo.story = story;
                photo.photo_credit = photo_credit;
                photo.orginal_image_url = photoEx.orginal_image_url;
                photo.website = photoEx.website;
                photo.is_active = 1;
                photo.startpublishdate = "01/01/2020".ToDate();
                photo.endpublishdate = "01/01/2070".ToDate();
                photo.modifydate = DateTime.Now;
                // A rendition counts as edited when any of its four crop values differs from the
                // stored one. For example, a stored hero x of 0 and a posted x of 40 sets
                // hero_edited.
                bool hero_edited = false;
                photo.hero_image_url_x = input_hero_image_url_x_data.Text.ToInt(0);
                photo.hero_image_url_y = input_hero_image_url_y_data.Text.ToInt(0);
                photo.hero_image_url_height = input_hero_image_url_height_data.Text.ToInt(0);
                photo.hero_image_url_width = input_hero_image_url_width_data.Text.ToInt(0);
                if (photo.hero_image_url_x != photoEx.hero_image_url_x) {
                    hero_edited = true;
                }
                if (photo.hero_image_url_y != photoEx.hero_image_url_y) {
                    hero_edited = true;
                }
                if (photo.hero_image_url_height != photoEx.hero_image_url_height) {
                    hero_edited = true;
                }
                if (photo.hero_image_url_width != photoEx.hero_image_url_width) {
                    hero_edited = true;
                }
                // When all four plain boxes read exactly "0", the change is dropped. The
                // compression checkbox is tested afterwards, so a checked box still forces a
                // rebuild.
                if ((input_hero_image_url_x.Text == "0") && (input_hero_image_url_y.Text =="0") && (input_hero_image_url_width.Text=="0") && (input_hero_image_url_height.Text=="0")) {
                    hero_edited = false;
                    }
                if (changeCompressionHero.Checked) {
                    hero_edited = true;
                }
                bool thumb_edited = false;
                photo.large_thumbnail_image_url_x = input_large_thumbnail_image_url_x_data.Text.ToInt(0);
                photo.large_thumbnail_image_url_y = input_large_thumbnail_image_url_y_data.Text.ToInt(0);
                photo.large_thumbnail_image_url_height = input_large_thumbnail_image_url_height_data.Text.ToInt(0);
                photo.large_thumbnail_image_url_width = input_large_thumbnail_image_url_width_data.Text.ToInt(0);
                if (photo.large_thumbnail_image_url_x != photoEx.large_thumbnail_image_url_x) {
                    thumb_edited = true;
                }
                if (photo.large_thumbnail_image_url_y != photoEx.large_thumbnail_image_url_y) {
                    thumb_edited = true;
                }
                if (photo.large_thumbnail_image_url_height != photoEx.large_thumbnail_image_url_height) {
                    thumb_edited = true;
                }
                if (photo.large_thumbnail_image_url_width != photoEx.large_thumbnail_image_url_width) {
                    thumb_edited = true;
                }
                // Same rules as the hero: an all-"0" form clears the flag, and a checked
                // compression box sets it again.
                if ((input_large_thumbnail_image_url_x.Text =="0") && (input_large_thumbnail_image_url_y.Text=="0") && (input_large_thumbnail_image_url_width.Text=="0") && (input_large_thumbnail_image_url_height.Text=="0")) {
                    thumb_edited = false;
                }
                if (changeCompressionThumb.Checked) {
                    thumb_edited = true;
                }

                bool in_page_crop_edited = false;
                photo.in_page_crop_url_x = input_in_page_crop_url_x_data.Text.ToInt(0);
                photo.in_page_crop_url_y = input_in_page_crop_url_y_data.Text.ToInt(0);
                photo.in_page_crop_url_width = input_in_page_crop_url_width_data.Text.ToInt(0);
                photo.in_page_crop_url_height = input_in_page_crop_url_height_data.Text.ToInt(0);
                if (photo.in_page_crop_url_x != photoEx.in_page_crop_url_x) {
                    in_page_crop_edited = true;
                }
                if (photo.in_page_crop_url_y != photoEx.in_page_crop_url_y) {
                    in_page_crop_edited = true;
                }
                if (photo.in_page_crop_url_width != photoEx.in_page_crop_url_width) {
                    in_page_crop_edited = true;
                }
                if (photo.in_page_crop_url_height != photoEx.in_page_crop_url_height) {
                    in_page_crop_edited = true;
                }
                // Same pattern for the custom in-page crop.
                if ((input_in_page_crop_url_x.Text=="0") && (input_in_page_crop_url_y.Text =="0") && (input_in_page_crop_url_width.Text =="0") && (input_in_page_crop_url_height.Text=="0")) {
                    in_page_crop_edited = false;
                }
                if (changeCompressionCustom.Checked) {
                    in_page_crop_edited = true;
                }
                photo.add_overlay = add_overlay;
                photo.exclude_from_galleries = exclude_from_galleries;
                // Gallery and website are loaded to build the upload and view paths. These fields
                // must be set before SavePhoto runs, because SavePhoto reads
                // photopack_upload_base_path.
                Gallery gallery = db.Get(this.PhotoPackId).ToGallery();
                Website website = db.Get(gallery.website).ToWebsite();
                photopack_foldername = gallery.photo_pack_folder;
                photopack_upload_base_path = website.photopack_cdn_base_url + photopack_foldername;
                photopack_view_base_path = website.photopack_fully_qualified_base_url + photopack_foldername;

                string thumbWaterMark = "";
                // Only radio buttons that are direct children of the row are searched. The first
                // checked one in the group gives the watermark colour, in lower case.
                var thumbSelectedRadioButton = e.Item.Controls.OfType<RadioButton>().FirstOrDefault(rb => rb.Checked && rb.GroupName == "tnWatermark");
                if (thumbSelectedRadioButton != null) { thumbWaterMark = thumbSelectedRadioButton.Text.ToLower(); }

                string ThumbwaterMarkPosition = "";
                // The position is built as "vertical:horizontal" from two groups, e.g. "top:left".
                // If only the horizontal group is checked, the result is ":left", which SavePhoto
                // places at the bottom left.
                var thumbSelectedRadioButtonLocTB = e.Item.Controls.OfType<RadioButton>().FirstOrDefault(rb => rb.Checked && rb.GroupName == "tnWatermarkTB");
                if (thumbSelectedRadioButtonLocTB != null) { ThumbwaterMarkPosition = thumbSelectedRadioButtonLocTB.Text.ToLower(); }
                var thumbSelectedRadioButtonLocLR = e.Item.Controls.OfType<RadioButton>().FirstOrDefault(rb => rb.Checked && rb.GroupName == "tnWatermarkLR");
                if (thumbSelectedRadioButtonLocLR != null) { ThumbwaterMarkPosition = ThumbwaterMarkPosition + ":" + thumbSelectedRadioButtonLocLR.Text.ToLower(); }

                // Any watermark choice other than "none" or no choice forces the thumbnail to be
                // rebuilt, whatever the crop comparison found.
                if (thumbWaterMark != "none" && thumbWaterMark != "") { thumb_edited = true; }
                
                string heroWaterMark = "";
                var heroSelectedRadioButton = e.Item.Controls.OfType<RadioButton>().FirstOrDefault(rb => rb.Checked && rb.GroupName == "heroWatermark");
                if (heroSelectedRadioButton != null) { heroWaterMark = heroSelectedRadioButton.Text.ToLower(); }

                string heroWaterMarkPosition = "";
                var heroSelectedRadioButtonLocTB = e.Item.Controls.OfType<RadioButton>().FirstOrDefault(rb => rb.Checked && rb.GroupName == "heroWatermarkTB");
                if (heroSelectedRadioButtonLocTB != null) { heroWaterMarkPosition = heroSelectedRadioButtonLocTB.Text.ToLower(); }
                var heroSelectedRadioButtonLocLR = e.Item.Controls.OfType<RadioButton>().FirstOrDefault(rb => rb.Checked && rb.GroupName == "heroWatermarkLR");
                if (heroSelectedRadioButtonLocLR != null) { heroWaterMarkPosition = heroWaterMarkPosition + ":" + heroSelectedRadioButtonLocLR.Text.ToLower(); }

                // Hero watermark choices drive hero_edited the same way.
                if (heroWaterMark != "none" && heroWaterMark != "") { hero_edited = true; }

                string customWaterMark = "";
                var customSelectedRadioButton = e.Item.Controls.OfType<RadioButton>().FirstOrDefault(rb => rb.Checked && rb.GroupName == "customWatermark");
                if (customSelectedRadioButton != null) { customWaterMark = customSelectedRadioButton.Text.ToLower(); }

                string customWaterMarkPosition = "";
                var customSelectedRadioButtonLocTB = e.Item.Controls.OfType<RadioButton>().FirstOrDefault(rb => rb.Checked && rb.GroupName == "customWatermarkTB");
                if (customSelectedRadioButtonLocTB != null) { customWaterMarkPosition = customSelectedRadioButtonLocTB.Text.ToLower(); }
                var customSelectedRadioButtonLocLR = e.Item.Controls.OfType<RadioButton>().FirstOrDefault(rb => rb.Checked && rb.GroupName == "customWatermarkLR");
                if (customSelectedRadioButtonLocLR != null) { customWaterMarkPosition = customWaterMarkPosition + ":" + customSelectedRadioButtonLocLR.Text.ToLower(); }

                // Custom watermark choices drive in_page_crop_edited the same way.
                if (customWaterMark != "none" && customWaterMark != "") { in_page_crop_edited = true; }

                // Known image extensions are removed from the file name, and the rest is passed
                // through CleanUpFriendlyURL to form the base of every rendition name.
                string new_filename = h.CleanUpFriendlyURL("", photo.filename.Replace(".jpg", "").Replace(".tif", "").Replace(".tiff", "").Replace(".jpeg", "").Replace(".png", "").Replace(".gif", "").Replace(".webp", ""));
                // A file name containing ".webp" makes the rendition names end in .webp, anything
                // else in .jpg. SavePhoto writes both a .jpg and a .webp file in either case.
                if (photo.filename.ToLower().Contains(".webp")) {
                    SelectedImageFormat = "webp";
                } else {
                    SelectedImageFormat = "jpg";
                }
                // Each rendition kind has a fixed suffix, so a rebuild overwrites the earlier file
                // of the same kind.
                string image_host_file_hero = new_filename + "_hero_1200x800.{0}".Plug(SelectedImageFormat);
                string image_host_file_thumb = new_filename + "_thumbnail_420x280.{0}".Plug(SelectedImageFormat);
                string image_host_file_custom = new_filename + "_custom.{0}".Plug(SelectedImageFormat);

                // PhotoUpdateAlert collects a running report of which renditions were rebuilt and
                // the sizes stored for them.
                PhotoUpdateAlert.Text = "hero_edited=" + hero_edited.ToString() + "<br>";
                if (hero_edited) {
                    // SavePhoto always works from the stored original URL, never from an earlier
                    // rendition.
                    string[] heroResult = SavePhoto(
                        photoEx.orginal_image_url,
                        image_host_file_hero,
                        photo.hero_image_url_height,
                        photo.hero_image_url_width,
                        photo.hero_image_url_x,
                        photo.hero_image_url_y,
                        "hero",
                        changeCompressionHero.Checked,
                        changeCompressionHeroLevel,
                        heroWaterMark,
                        heroWaterMarkPosition,
                        website
                        );
                    // The hero URL is set to the view path whether or not the save reports
                    // success.
                    photo.hero_image_url = Path.Combine(photopack_view_base_path + @"/", image_host_file_hero);
                    // On success, elements 1 and 2 of the result are the crop width and height
                    // that were passed in, and they replace the photo's stored size.
                    if (heroResult[0] == "not-saved") {
                        this.PhotoUpdateAlert.Text += "hero save result=not saved<br>";
                    } else {
                        photo.hero_image_url_width = heroResult[1].ToInt(0);
                        photo.hero_image_url_height = heroResult[2].ToInt(0);
                        this.PhotoUpdateAlert.Text += "Hero SAVED: height=" + photo.hero_image_url_height + " width=" + photo.hero_image_url_width + " x:" + photo.hero_image_url_x + " y=" + photo.hero_image_url_y + "<br />";
                    }
                }
                this.PhotoUpdateAlert.Text += "thumb_edited=" + thumb_edited.ToString() + "<br>";
                if (thumb_edited) {
                    // Same flow as the hero, for the thumbnail rendition.
                    string[] thumbResult = SavePhoto(
                        photoEx.orginal_image_url,
                            image_host_file_thumb,
                            photo.large_thumbnail_image_url_height,
                            photo.large_thumbnail_image_url_width,
                            photo.large_thumbnail_image_url_x,
                            photo.large_thumbnail_image_url_y,
                            "thumb",
                            changeCompressionThumb.Checked,
                            changeCompressionThumbLevel,
                            thumbWaterMark,
                            ThumbwaterMarkPosition,
                            website
                        );
                    photo.large_thumbnail_image_url = Path.Combine(photopack_view_base_path + @"/", image_host_file_thumb);
                    if (thumbResult[0] == "not-saved") {
                        this.PhotoUpdateAlert.Text += "thumb save result=not saved<br>";
                    } else {
                        photo.large_thumbnail_image_url_width = thumbResult[1].ToInt(0);
                        photo.large_thumbnail_image_url_height = thumbResult[2].ToInt(0);
                        this.PhotoUpdateAlert.Text += "<Br/ >Thumb SAVED: height=" + photo.large_thumbnail_image_url_height + " width=" + photo.large_thumbnail_image_url_width + " x:" + photo.large_thumbnail_image_url_x + " y=" + photo.large_thumbnail_image_url_y + "<br />";
                    }
                }
                this.PhotoUpdateAlert.Text += "in_page_crop_edited=" + in_page_crop_edited.ToString() + "<br>";
                if (in_page_crop_edited) {
                    // Same flow for the custom in-page crop, whose size SavePhoto only limits to
                    // 1200 wide.
                    string[] inpageResult = SavePhoto(
                        photoEx.orginal_image_url,
                        image_host_file_custom,
                            photo.in_page_crop_url_height,
                            photo.in_page_crop_url_width,
                            photo.in_page_crop_url_x,
                            photo.in_page_crop_url_y,
                            "inpage",
                            changeCompressionCustom.Checked,
                            changeCompressionCustomLevel,
                            customWaterMark,
                            customWaterMarkPosition,
                            website
                        );
                    photo.in_page_crop_url = Path.Combine(photopack_view_base_path + @"/", image_host_file_custom);
                    if (inpageResult[0] == "not-saved") {
                        this.PhotoUpdateAlert.Text += "in_page_crop_edited save result=not saved<br>";
                    } else {
                        photo.in_page_crop_url_width = inpageResult[1].ToInt(0);
                        photo.in_page_crop_url_height = inpageResult[2].ToInt(0);
                        this.PhotoUpdateAlert.Text += "<Br/ >in_page_crop SAVED: height=" + photo.in_page_crop_url_height + " width=" + photo.in_page_crop_url_width + " x:" + photo.in_page_crop_url_x + " y=" + photo.in_page_crop_url_y + "<br />";
                    }
                }
                // History and the database write come after all renditions are saved, so the
                // stored URLs and sizes include their results.
                if (compass_userid > 0) {
                    int historyId = h.Insert_Compass_History(itemID, compass_userid, "update");
                }
                db.Update(photo);
                // The whole updated photo is added to the on-page report as JSON.
                this.PhotoUpdateAlert.Text += JsonConvert.SerializeObject(photo);
                this.FillRepeater(this.PhotoPackId);

            }


        }

        /// <summary>
        /// Builds one rendition of a photo and returns {path, width, height} on success, or
        /// {"not-saved"} if the JPEG stage does not complete. It crops the downloaded original,
        /// resizes it by type, and encodes a JPEG either at the requested quality or by lowering
        /// quality until the file fits a size budget. It can stamp a watermark, writes the JPEG
        /// under photopack_upload_base_path, and then writes a WebP copy beside it.
        /// </summary>
        public string[] SavePhoto(
            string photo_orginal_image_url,
            string image_being_saved_name,
            int height, int width, int x, int y,
            string type,
            bool changeCompression,
            string newCompressionLevel,
            string waterMarkColor,
            string waterMarkPosition,
            Website website
        ) {

            // Stays {"not-saved"} unless the JPEG stage runs to its end.
            string[] result = { "not-saved" };
            string waterMarkPath = "";
            // A watermark file is only chosen for these two website ids and for the colours white
            // or black. Any other case leaves the path empty, which skips every watermark step
            // below.
            if (website.id == 1000) {
                if (waterMarkColor == "white") {
                    waterMarkPath = website.photopack_cdn_base_url + "ADMIN_DO_NOT_DELETE\\GA_wht.png";
                } else if (waterMarkColor=="black") {
                    waterMarkPath = website.photopack_cdn_base_url + "ADMIN_DO_NOT_DELETE\\GA_blk.png";
                }
            } else if (website.id == 77508) {
                if (waterMarkColor == "white") {
                    waterMarkPath = website.photopack_cdn_base_url + "ADMIN_DO_NOT_DELETE\\FirearmsNewsCom_wht.png";
                } else if (waterMarkColor == "black") {
                    waterMarkPath = website.photopack_cdn_base_url + "ADMIN_DO_NOT_DELETE\\FirearmsNewsCom_blk.png";
                }
            }

            using (WebClient client = new WebClient()) {
                // Every "webp" in the original URL is replaced by "jpg" before download, so the
                // JPEG form of the original is fetched.
                byte[] bytes = client.DownloadData(photo_orginal_image_url.Replace("webp","jpg"));
                using (MemoryStream memStream = new MemoryStream(bytes)) {
                    // The output name also has "webp" replaced by "jpg", so this stage always
                    // writes a .jpg file.
                    string s = Path.Combine(photopack_upload_base_path + @"/", image_being_saved_name.Replace("webp", "jpg"));

                    System.Drawing.Image image = null;
                    System.Drawing.Image watermarkImage = null;
                    // compLevel tracks the JPEG quality actually used, so the watermark pass can
                    // re-encode at the same quality.
                    long compLevel = 70;
                    using (System.Drawing.Image returnImage = System.Drawing.Image.FromStream(memStream)) {
                        System.Drawing.Image originalImage = returnImage;
                        SyroVia.ImageResizer imgR = new SyroVia.ImageResizer();
                        int resizeToWidth = width;
                        int resizeToHeight = height;
                        bool sizeOverride = false;
                        int compressionLimitReCalc = 0;
                        // The type sets the target size and a size budget in kilobytes for the
                        // automatic quality search: hero is 1200x800 within 105 KB, thumb is
                        // 420x280 within 55 KB.
                        if (type == "hero") {
                            resizeToWidth = 1200;
                            resizeToHeight = 800;
                            compressionLimitReCalc = 105;
                            sizeOverride = true;
                        }
                        if (type == "thumb") {
                            resizeToWidth = 420;
                            resizeToHeight = 280;
                            compressionLimitReCalc = 55;
                            sizeOverride = true;
                        }
                        // In-page crops keep their own size and get a 155 KB budget. Only crops
                        // wider than 1200 are scaled to 1200 wide with the same ratio, e.g.
                        // 1800x900 becomes 1200x600. Any other type value leaves the budget at 0.
                        if (type == "inpage") {
                            compressionLimitReCalc = 155;
                            if (width > 1200) {
                                float ratio = ((float)height / (float)width);
                                resizeToWidth = 1200;
                                resizeToHeight = (int)(resizeToWidth * ratio);
                                sizeOverride = true;
                            }
                        }

                        // The crop rectangle is applied to the original before any resize.
                        image = imgR.CropImage(originalImage, height, width, x, y);

                        // Hero and thumbnail images are stretched to their fixed size, whatever
                        // the crop's aspect ratio.
                        if (sizeOverride) {
                            image = new Bitmap(image, new Size(resizeToWidth, resizeToHeight));   // resize with your settings
                        }
                        // Any earlier file at the JPEG path is removed before writing.
                        if (File.Exists(s)) {
                            File.Delete(s);
                        }
                        // With an explicit level, the quality is 100 minus that level, e.g. level
                        // 30 gives quality 70.
                        if (changeCompression) {
                            long compressionImageSize = (100 - newCompressionLevel.ToInt(0));
                            compLevel = compressionImageSize;
                            using (MemoryStream stream = new MemoryStream()) {
                                using (EncoderParameters ep = new EncoderParameters(1)) {
                                    using (EncoderParameter p = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, compressionImageSize)) {
                                        ImageCodecInfo jpgEncoder = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                        ep.Param[0] = p;
                                        // Without a watermark the JPEG goes straight to disk. With
                                        // one, it is encoded to memory and reloaded below as a new
                                        // Bitmap, so the watermark is drawn onto the compressed
                                        // result.
                                        if (waterMarkPath.Length>0) image.Save(stream, jpgEncoder, ep); else image.Save(s, jpgEncoder, ep);
                                    }
                                }
                                if (waterMarkPath.Length>0) { stream.Position = 0; using (System.Drawing.Image tmp = System.Drawing.Image.FromStream(stream)) { watermarkImage = new Bitmap(tmp); } } else watermarkImage = image;
                            }
                        } else if (!changeCompression) {
                            // Automatic mode encodes to memory at quality 70 and lowers the
                            // quality by 2 until the output, in whole kilobytes, fits the type's
                            // budget. Example for a hero: 130 KB at 70, 112 at 68 and 101 at 66,
                            // so it is saved at quality 66.
                            bool comLimitReached = false;
                            long comLimit = 70;
                            using (MemoryStream ms = new MemoryStream()) {
                                while (!comLimitReached) {

                                    using (EncoderParameters ep = new EncoderParameters(1)) {
                                        using (EncoderParameter p = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, comLimit)) {
                                            ImageCodecInfo jpgEncoder = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                            ep.Param[0] = p;
                                            image.Save(ms, jpgEncoder, ep);
                                            var bytesArr = ms.ToArray();
                                            int imageSize = (bytesArr.Length / 1024);
                                            // The stream is emptied after each trial, so the next
                                            // encode, or the final save into it, starts from
                                            // nothing.
                                            ms.Position = 0;
                                            ms.SetLength(0);
                                            // On success the same quality is used for the final
                                            // output, written to the file or, when watermarking,
                                            // to the emptied stream.
                                            if (imageSize <= compressionLimitReCalc) {
                                                if (waterMarkPath.Length>0) image.Save(ms, jpgEncoder, ep); else image.Save(s, jpgEncoder, ep);
                                                comLimitReached = true;
                                                break;
                                            }
                                            // The loop stops once quality reaches 20 or less, so
                                            // the lowest quality tried is 22.
                                            comLimit = comLimit - 2;
                                            compLevel = comLimit;
                                            if (comLimit.ToInt(0) <= 20) { break; }
                                        }
                                    }
                                }
                                // If no tried quality fits, the image is encoded at quality 70
                                // instead and compLevel is reset to match.
                                if (!comLimitReached) {
                                    compLevel = 70;
                                    using (EncoderParameters ep = new EncoderParameters(1)) {
                                        using (EncoderParameter p = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 70L)) {
                                            ImageCodecInfo jpgEncoder = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                            ep.Param[0] = p;
                                            if (waterMarkPath.Length>0) image.Save(ms, jpgEncoder, ep); else image.Save(s, jpgEncoder, ep);
                                        }
                                    }
                                }
                                // With a watermark, the stream holds the chosen encoding and is
                                // reloaded into watermarkImage. Without one, watermarkImage is the
                                // cropped image itself, which the WebP stage also reads.
                                if (waterMarkPath.Length>0) { ms.Position = 0; using (System.Drawing.Image tmp = System.Drawing.Image.FromStream(ms)) { watermarkImage = new Bitmap(tmp); } } else watermarkImage = image;
                            }
                        }
                        if (waterMarkPath.Length>0) {
                            using (System.Drawing.Image bitmap = System.Drawing.Image.FromFile(waterMarkPath)) {
                                System.Drawing.Image overlay = null;
                                // The watermark is scaled to a quarter of the image width and
                                // keeps its own aspect ratio.
                                float ratio = ((float)bitmap.Height / (float)bitmap.Width);
                                resizeToWidth = watermarkImage.Width / 4;
                                resizeToHeight = (int)(resizeToWidth * ratio);
                                overlay = new Bitmap(bitmap, new Size(resizeToWidth, resizeToHeight));   // resize with your settings
                                using (EncoderParameters ep = new EncoderParameters(1)) {
                                    using (EncoderParameter p = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, compLevel)) {
                                        ImageCodecInfo jpgEncoder = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                        ep.Param[0] = p;
                                        // Drawing happens in place on watermarkImage, which is
                                        // then saved to the JPEG path at compLevel.
                                        using (Graphics g = Graphics.FromImage(watermarkImage)) {
                                            using (TextureBrush transpBrush = new TextureBrush(overlay)) {

                                                string[] positionArray = waterMarkPosition.Split(':');
                                                // The default place is bottom right, inset by 5% of
                                                // the width and 6.25% of the height. Example on
                                                // 1200x800 with a 300x75 overlay: x is 1200-300-60 =
                                                // 840 and y is 800-75-50 = 675. "top" moves y to 50
                                                // and "left" moves x to 60.
                                                int xShift = (int)(watermarkImage.Width * .05);
                                                int yShift = (int)(watermarkImage.Height * .0625);
                                                int posX = watermarkImage.Width - resizeToWidth - xShift;
                                                int posY = watermarkImage.Height - resizeToHeight - yShift;
                                                if (positionArray[0]=="top") posY = yShift;
                                                if (positionArray.Length > 1 && positionArray[1]=="left") posX = xShift;

                                                // The brush is shifted to the rectangle's corner, so
                                                // the overlay tile starts at the top left of the
                                                // filled area rather than at the image origin.
                                                transpBrush.TranslateTransform(posX, posY);
                                                g.FillRectangle(transpBrush, new System.Drawing.Rectangle(new System.Drawing.Point(posX, posY), new Size(resizeToWidth + 1, resizeToHeight)));
                                                //Save the changes made to our original Image
                                                watermarkImage.Save(s, jpgEncoder, ep);
                                            }
                                        }
                                    }
                                }
                                overlay.Dispose();
                            }
                        }

                        // The success result holds the JPEG path and the width and height
                        // parameters, not the resized size.
                        result = new string[] { s, width.ToString(), height.ToString() };
                    }
                    // The WebP copy uses quality 75 by default, or 100 minus the explicit level,
                    // the same rule as the JPEG stage.
                    int compLevel2 = 75;
                    if (changeCompression) {
                        compLevel2 = (100 - newCompressionLevel.ToInt(0));
                    }

                    WebPFormat webPFormat = new WebPFormat();
                    webPFormat.Quality = compLevel2;
                    ISupportedImageFormat iSupportedImageFormat = webPFormat;

                    // "jpg" is replaced by "webp" in the name, so the WebP file sits next to the
                    // JPEG with the same base name.
                    s = Path.Combine(photopack_upload_base_path + @"/", image_being_saved_name.Replace("jpg", "webp"));
                    if (File.Exists(s)) {
                        File.Delete(s);
                    }
                    // Conversion failures are only logged and do not change the returned result,
                    // so a saved JPEG is reported as saved even when its WebP copy is missing.
                    try {
                        byte[] photoBytes;
                        using (var streamEx = new System.IO.MemoryStream()) {
                            // watermarkImage is re-encoded as JPEG in memory and loaded into
                            // ImageFactory, which writes the WebP file with its EXIF data kept.
                            watermarkImage.Save(streamEx, System.Drawing.Imaging.ImageFormat.Jpeg);
                            photoBytes = streamEx.ToArray();
                        }

                        using (MemoryStream msNew = new MemoryStream(photoBytes)) {
                            using (ImageFactory imageFactory = new ImageFactory(preserveExifData: true)) {
                                try {
                                    imageFactory.Load(msNew).Format(iSupportedImageFormat).Save(s);
                                } catch (Exception e) {
                                    log.Info("webp edit conversion error 1 - " + e.Message);
                                }
                            }
                        }
                    } catch (Exception e) {
                        log.Info("webp edit conversion error 2 - " + e.Message);
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first column of the first row from the ByUserID lookup, or 0 when no row
        /// matches.
        /// </summary>
        protected int GetCompassUserID(string userid) {
            int result = 0;
            DataTable dt = this.GetCompassUserByUserID(userid);
            if (dt.Rows.Count > 0) {
                result = dt.Rows[0][0].ToInt(0);
            }
            return result;
        }
        
        /// <summary>
        /// Returns the first name and last name joined by a space for the given id, or an empty
        /// string when no row comes back.
        /// </summary>
        protected string GetCompassUserName(string userid) {
            string compass_username = "";
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            // The id is converted to an int before it is joined into the query text.
            var dt = db.Query("select firstname + ' ' + lastname as editorName from users where id='" + userid.ToInt(0) + "'").GetTable();
            if (dt!=null&&dt.Rows.Count>0) {
                compass_username = dt.Rows[0]["editorName"].ToString();
            }
            return compass_username;
        }
        public DataTable GetCompassUserByUserID(string compass_userid) {
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            DataTable result = new DataTable();
            Sproc sp = new Sproc("get_photogallery_photopacks_users");
            result = sp.Parameter("@mode", "ByUserID").Parameter("@userid", compass_userid).GetTable();
            return result;
        }
    }

}
