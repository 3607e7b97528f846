/*
 * Takes image uploads for one photo pack and turns each into a saved Photo record plus three
 * .jpg-named files in the pack's storage folder. Page_Load reads the pack, website and user ids
 * from the query string and loads the website and the pack. On postback it walks every uploaded
 * file whose name ends in an accepted image extension. For each file it saves the Photo first to
 * get its id and prefixes that id to the original, hero and thumbnail names. It then writes the
 * three images, updates the Photo with their locations and relates it to the pack. The remaining
 * helpers only join strings.
 */
namespace SyroVia.Admin.PhotoPack
{
    using System;
    using Elsavel;
    using Elsavel.Data;
    using SyroVia.Admin.PhotoPack.controls;
    using SyroVia.Web;

    public partial class PhotoPackDropZone : System.Web.UI.Page
    {
        public string PhotoPackName;
        public string WebsiteName;
        public string KeywordTags;
        public int RelatedPhotoCount;

        public int WebsiteId { get; set; }
        public int PhotoPackId { get; set; }
        public int compassUserId { get; set; }

        public string foldername { get; set; }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            var database = new Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            // gallery-id picks the pack that every upload in this request is attached to.
            PhotoPackId = Request.QueryString["gallery-id"].ToInt();
            WebsiteId = Request.QueryString["websiteID"].ToInt();
            compassUserId = Request.QueryString["cid"].ToInt();

            var controller = new WebsiteController();
            // websites[0] supplies the storage base later, so this lookup must return at least one
            // entry whenever a postback carries an accepted file.
            var websites = controller.Get(WebsiteId);



            var photopack = database.Get(PhotoPackId).ToGallery();
            // With no matching pack nothing happens, even on postback.
            if (photopack != null)
            {
                if (IsPostBack)
                {
                    var helper = new Helper();
                    foreach (string f in Request.Files)
                    {
                        var success = false;
                        var file = Request.Files[f];
                        // Case-insensitive match on the final extension: photo.JPG and a.jpeg
                        // pass, scan.tiff and photo.bmp do not.
                        var exts = new System.Text.RegularExpressions.Regex("(?i).*\\.(gif|jpe?g|png|tif)$");

                        var fileName = file.FileName;
                        if (exts.IsMatch(fileName))
                        {
                            var contentLength = file.ContentLength;

                            // The site's storage base and the pack folder are joined directly, so
                            // one of them must supply the separator between them.
                            foldername = websites[0].photopack_cdn_base_url + photopack.photo_pack_folder;

                            //determine image filenames
                            var image_origname = helper.CleanUpFriendlyURL("", file.FileName.Replace(".jpg", "").Replace(".tif", "").Replace(".tiff", "").Replace(".jpeg", "").Replace(".png", "").Replace(".gif", ""));
                            // The extension removals just before this are case-sensitive and match
                            // anywhere in the name, so Beach.JPG keeps .JPG in the text given to
                            // CleanUpFriendlyURL. getImageName then appends a suffix: beach gives
                            // beach_hero and beach_thumbnail.
                            var image_nameHero = getImageName(image_origname, "hero");
                            var image_nameThumb = getImageName(image_origname, "thumbnail");

                            //save photo info to database
                            var photodata = new Photo();
                            {
                                // Most text fields reuse the uploaded file name; description and
                                // keywords prefix it with the pack's headline.
                                photodata.cms_name = file.FileName;
                                photodata.display_name_headline = file.FileName;
                                photodata.cms_description = photopack.display_name_headline + " " + file.FileName;
                                photodata.filename = helper.CleanUpFriendlyURL("", file.FileName);
                                photodata.keywords = photopack.display_name_headline + " " + file.FileName;
                                photodata.link_headline = file.FileName;
                                photodata.meta_description = file.FileName;
                                photodata.meta_page_title = file.FileName;
                                photodata.teaser = "";
                                photodata.story = "";
                                photodata.website = photopack.website;
                                photodata.is_active = 1;
                                photodata.startpublishdate = DateTime.Now;
                                photodata.endpublishdate = DateTime.Now.AddYears(50);
                            }

                            // Saving first supplies newid, which the file names below depend on,
                            // so the Photo row exists before any file is written.
                            int newid = database.Save(photodata);

                            // ChangeExtension forces .jpg whatever the upload was: id 42 and beach
                            // give 42_beach.jpg, 42_beach_hero.jpg and 42_beach_thumbnail.jpg.
                            image_origname = System.IO.Path.ChangeExtension(newid + "_" + image_origname, "jpg");
                            image_nameHero = System.IO.Path.ChangeExtension(newid + "_" + image_nameHero, "jpg");
                            image_nameThumb = System.IO.Path.ChangeExtension(newid + "_" + image_nameThumb, "jpg");



                            // The appended / guarantees a separator; Path.Combine adds none after
                            // a trailing slash.
                            var savePathOrgn = System.IO.Path.Combine(foldername + "/", image_origname);

                            // Decoding happens here, so a file that is not a readable image throws
                            // after its Photo row was already saved.
                            var uploadedimage = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(file.InputStream);

                            // The original is always re-encoded as JPEG, whatever format was
                            // uploaded.
                            uploadedimage.Save(savePathOrgn, System.Drawing.Imaging.ImageFormat.Jpeg);

                            // This is the same bitmap object, not a copy, so disposing
                            // uploadedimage at the end also releases it.
                            var _newHardResizeimage = uploadedimage;


                            var ImageResizer = new ImageResizer();
                            //resize image
                            var savePathHero = System.IO.Path.Combine(foldername + "/", image_nameHero);

                            // The hero is made at 840 by 560 from the original, and the thumbnail
                            // at 420 by 280 from the hero, so the hero must stay undisposed until
                            // the thumbnail exists.
                            var _newimage = ImageResizer.HardResizeImage(840, 560, _newHardResizeimage);
                            // Save with only a path does not choose the format from the .jpg name;
                            // the format comes from the bitmap the resizer returns.
                            _newimage.Save(savePathHero);

                            var _newimageThumb = ImageResizer.ResizeImage(420, 280, _newimage);
                            var savePathThumb = System.IO.Path.Combine(foldername + "/", image_nameThumb);
                            _newimageThumb.Save(savePathThumb);
                            // Disposal runs thumbnail, hero, then the decoded upload, the reverse
                            // of creation.
                            _newimageThumb.Dispose();
                            _newimage.Dispose();
                            uploadedimage.Dispose();

                            // update database
                            photodata.orginal_image_url = savePathOrgn;
                            // The hero field gets only the file name, while the original and
                            // thumbnail fields get the full save path.
                            photodata.hero_image_url = image_nameHero;
                            photodata.large_thumbnail_image_url = savePathThumb;
                            // Update writes the three locations onto the row that Save created.
                            database.Update(photodata);

                            //relate Photo to photopack
                            database.Relate(Photo.Category, photodata.id, photopack.id, (int)Photo.SubCategories.Image);
                        }
                        else
                            success = false;
                    }
                }
            }
        }

        /// <summary>
        /// Joins name and suffix with an underscore: beach and hero give beach_hero.
        /// </summary>
        public string getImageName(string image_orginal_name, string type)
        {
            return image_orginal_name + "_" + type;
        }

        /// <summary>
        /// Plain concatenation of base, folder and name; no separators are added, so the inputs
        /// must carry them.
        /// </summary>
        public string getUploadImagePath(string upload_image_name, string photopack_cdn_base_url, string gallery_folder_name)
        {
            return photopack_cdn_base_url + gallery_folder_name + upload_image_name;
        }


        /// <summary>
        /// Same concatenation as getUploadImagePath, but starting from the fully qualified base
        /// URL.
        /// </summary>
        public string getViewImagePath(string upload_image_name, string photopack_fully_qualified_base_url, string gallery_folder_name)
        {
            return photopack_fully_qualified_base_url + gallery_folder_name + upload_image_name;
        }
    }
}
