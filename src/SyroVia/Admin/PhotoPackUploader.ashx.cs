/*
 * Receives a multipart POST of image files for one gallery and, for each accepted file, creates a
 * photo record and writes several files: a full-size JPEG (optionally watermarked), full-size,
 * 1200x800 and 420x280 WebP copies, and 1200x800 and 420x280 JPEGs whose quality is stepped down
 * until they fit a size limit. The record's URLs and sizes are then stored and the photo is linked
 * to the gallery. ProcessRequest reads the form fields and loads the gallery and its website to
 * get the upload folder and the public URL base. It streams JSON back as it goes: a photo count
 * first, then one serialized photo per file. The handler's fields carry per-request state between
 * these steps, and ImageNames carries the rename pairs sent with the upload.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Imaging;
using ImageProcessor;
using ImageProcessor.Imaging;
using ImageProcessor.Imaging.Formats;
using ImageProcessor.Plugins.WebP.Imaging.Formats;
using Elsavel;
using Elsavel.Data;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace SyroVia.Admin
{
    /// <summary>
    /// Handles one upload request per instance; the public fields are filled by ProcessRequest and
    /// read only within that same call.
    /// </summary>
    public class PhotoPackUploader:IHttpHandler
    {
        // POST
        //The PhotoPackUploader is responsible for uploading files
        //The expectation is that only image files will be processed
        //
        //Based on system calculations we want to crop 2 more sizes
        //  1. hero size 1200x800
        //  2. thumnail size 420x280
        public int WebsiteId { get; set; }
        /// <summary>
        /// Parsed from the gallery_id form field and used to load the gallery record.
        /// </summary>
        public int PhotoPackId { get; set; }
        public string PhotoPackName;
        public string WebsiteName;
        public string KeywordTags;
        public int RelatedPhotoCount;
        /// <summary>
        /// Taken from the gallery record; it is appended to both base paths below.
        /// </summary>
        public string photopack_foldername { get; set; }
        /// <summary>
        /// Website upload base plus the gallery folder; every image file is written under this
        /// path.
        /// </summary>
        public string photopack_upload_base_path { get; set; }
        /// <summary>
        /// Website public URL base plus the gallery folder; the URLs stored on the photo record are
        /// built from this, so they mirror the upload paths file for file.
        /// </summary>
        public string photopack_view_base_path { get; set; }
        public string SelectedImageFormat { get; set; }
        /// <summary>
        /// A value above zero turns on the history entries written after the photo is saved and
        /// again after it is updated.
        /// </summary>
        public int compassUserId;
        public Elsavel.ILog log;

        public void ProcessRequest(HttpContext context)
        {
            // The logger is created first so the outer catch can always log, even when reading the
            // form fails.
            log = Elsavel.LogFactory.Create();
            try
            {
                // Each form field may arrive as a comma-joined repeat, so only the first value is
                // kept; "42,42" becomes "42". Every field read this way must be present, because
                // Split on a missing field throws, and the outer catch turns that into the generic
                // error.
                string _PhotoPackId = context.Request.Form["gallery_id"];
                _PhotoPackId = _PhotoPackId.Split(",")[0];
                
                string _WebsiteId = context.Request.Form["website_id"];
                _WebsiteId = _WebsiteId.Split(",")[0];

                string _compassUserId = context.Request.Form["compass_user_id"];
                _compassUserId = _compassUserId.Split(",")[0];

                // "none" or a missing value turns watermarking off; "white" or "black" selects the
                // overlay file further down.
                string _watermark_setting = context.Request.Form["watermark_setting"];
                _watermark_setting = _watermark_setting.Split(",")[0];

                // Only "top" moves the watermark to the top edge; any other value leaves it at the
                // bottom.
                string _watermark_setting_TB = context.Request.Form["watermark_setting_TB"];
                _watermark_setting_TB = _watermark_setting_TB.Split(",")[0];

                // Only "left" moves the watermark to the left edge; any other value leaves it at
                // the right.
                string _watermark_setting_LR = context.Request.Form["watermark_setting_LR"];
                _watermark_setting_LR = _watermark_setting_LR.Split(",")[0];


                string _jsonFormattedList = context.Request.Form["jsonFormattedList"];
                // The rename list can arrive as several JSON arrays joined together, and only the
                // last one is used. For example, "[a],[b]" splits into "[a" and "b]", and the
                // leading bracket is put back to give "[b]". A single array has no "],[" and is
                // used as it is.
                string[] jsonListArray = _jsonFormattedList.Split("],[");
                string jsonListObject = jsonListArray[jsonListArray.Length - 1];
                jsonListObject = jsonListArray.Length > 1 ? "[" + jsonListObject : jsonListObject;
                // Each entry maps an uploaded file name to the name the editor chose. It is looked
                // up per file inside the loop.
                List<ImageNames> oldNewNameList = JsonConvert.DeserializeObject<List<ImageNames>>(jsonListObject);
                Elsavel.Helper _HELPER = new Helper();

                PhotoPackId = _HELPER.GetIntFromStringorCommaDelimitedString(_PhotoPackId);
                WebsiteId = _HELPER.GetIntFromStringorCommaDelimitedString(_WebsiteId);
                compassUserId = _HELPER.GetIntFromStringorCommaDelimitedString(_compassUserId);
                log.Info("WebsiteId " + WebsiteId.ToString());
                log.Info("PhotoPackId " + PhotoPackId.ToString());
                log.Info("compassUserId " + compassUserId.ToString());

                // The connection string comes from the CompassConnectionStringASPNET app setting;
                // this one Database object serves every read and write in the request.
                Elsavel.Data.Database DB = new Elsavel.Data.Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
                // The website is taken from the gallery's own website field, not from the
                // website_id form value, so the paths always belong to the gallery's site.
                Elsavel.Data.Gallery _gallery = DB.Get(this.PhotoPackId).ToGallery();
                log.Info("_gallery " + _gallery.cms_name);
                Elsavel.Data.Website _website = DB.Get(_gallery.website).ToWebsite();
                log.Info("_website " + _website.cms_name);

                string editorName = "";
                // The query is parameterized with the user id. editorName stays empty when no user
                // row matches, and it is stored as created_by on every photo.
                System.Data.DataTable tbl_user = DB.Query("select firstname + ' ' + lastname as editorName from users where id=@id").Parameter("@id", compassUserId).GetTable();
                if (tbl_user != null && tbl_user.Rows.Count > 0)
                {
                    editorName = tbl_user.Rows[0]["editorName"].ToString();
                }
                if (_gallery != null)
                {
                    if (_website != null)
                    {
                        // Photos are only processed when both records have positive ids. Otherwise
                        // one or two error objects with id 0 are written in place of the photo
                        // count.
                        if (_gallery.id > 0 && _website.id > 0)
                        {
                            int fileCount = context.Request.Files.Count;
                            // The response is a comma-joined run of JSON objects without enclosing
                            // brackets. This count object and its trailing comma come first,
                            // followed by one object per file.
                            context.Response.Write("{\"photo_count\":" + fileCount.ToString() + "},");
                            log.Info("reached photpackuploader.ashx -- 1 filecount: " + fileCount.ToString());
                            photopack_foldername = _gallery.photo_pack_folder;
                            photopack_upload_base_path = _website.photopack_cdn_base_url + photopack_foldername;
                            photopack_view_base_path = _website.photopack_fully_qualified_base_url + photopack_foldername;

                            // This is a 1-based counter of photos written so far; it decides
                            // whether a comma follows each photo object.
                            int i = 1;


                            //Watermark Conditionals
                            Boolean watermarkSetting = _watermark_setting != null && _watermark_setting != "none" ? true : false;
                            // Overlay images are kept in the ADMIN_DO_NOT_DELETE folder of the
                            // site's upload base. A file name is appended only for website_id
                            // "1000" or "77508" with "white" or "black". This compares the raw
                            // first form value, not the parsed WebsiteId.
                            String backgroundPath = _website.photopack_cdn_base_url + "ADMIN_DO_NOT_DELETE\\";
                            if (_WebsiteId == "1000")
                            {
                                if (_watermark_setting == "white")
                                {
                                    backgroundPath += "GA_wht.png";
                                }
                                else if (_watermark_setting == "black")
                                {
                                    backgroundPath += "GA_blk.png";
                                }
                            }
                            else if (_WebsiteId == "77508")
                            {
                                if (_watermark_setting == "white")
                                {
                                    backgroundPath += "FirearmsNewsCom_wht.png";
                                }
                                else if (_watermark_setting == "black")
                                {
                                    backgroundPath += "FirearmsNewsCom_blk.png";
                                }
                            }




                            // Enumerating Request.Files yields the form keys. Each key is then
                            // used to fetch its posted file.
                            foreach (string file in context.Request.Files)
                            {
                                log.Info("reached photpackuploader.ashx -- 2");
                                var hpf = context.Request.Files[file];
                                var _isSuccessful = false;
                                var photoName = hpf.FileName;
                                //Check to see if the image has an approved format 

                                Regex reg = new Regex(@"(?i).*\.(gif|jpe?g|png|tif|webp)$");
                                Match match = reg.Match(photoName);
                                if (match.Success)
                                {
                                    log.Info("reached photpackuploader.ashx -- 3");

                                    int inputStreamLength = hpf.ContentLength;
                                    string orginal_file_name = hpf.FileName;
                                    // A TIFF rename such as "a.tiff" loses ".tif" first and keeps
                                    // "f", because the replacements below run in order and are
                                    // case-sensitive.
                                    bool is_webp = orginal_file_name.ToLower().EndsWith(".webp");// the uploaded image is already webp
                                    int orginalImageHeight = 0; int orginalImageWidth = 0;
                                    // The lookup uses the exact uploaded file name. A non-empty
                                    // newName replaces it as the basis for the photo's name.
                                    var newNames = oldNewNameList.Find(x => x.oldName == orginal_file_name);
                                    var editedName = newNames.newName;
                                    if (editedName != null)
                                    {
                                        if (editedName != "")
                                        {
                                            orginal_file_name = editedName;
                                        }
                                    }

                                    //Generate the default image filename
                                    var _tmpPhotoName = _HELPER.CleanUpFriendlyURL("", orginal_file_name.Replace(".jpg", "").Replace(".tif", "").Replace(".tiff", "").Replace(".jpeg", "").Replace(".png", "").Replace(".gif", "").Replace(".webp",""));                                 
                                    // This keeps the cleaned base name without the key or
                                    // extension. _tmpPhotoName is overwritten below, and the WebP
                                    // names are built from this copy.
                                    var _tmpPhotoName2 = _tmpPhotoName;
                                    // The hero and thumbnail names share the base name with a size
                                    // suffix, so all files for one photo sort together.
                                    var _tmpHeroPhotoName = _tmpPhotoName + "_hero_1200x800";
                                    var _tmpLargeThumbnailPhotoName = _tmpPhotoName + "_thumbnail_420x280";
                                    log.Info("reached photpackuploader.ashx -- 4");

                                    // Every text field starts as the cleaned base name. The crop
                                    // boxes start at zero, and the publish window is fixed.
                                    var _photo = new Elsavel.Data.Photo();
                                    _photo.cms_name = _tmpPhotoName;
                                    _photo.display_name_headline = _tmpPhotoName;
                                    _photo.cms_description = _gallery.display_name_headline + " " + _tmpPhotoName;
                                    _photo.filename = _tmpPhotoName;
                                    _photo.keywords = _gallery.display_name_headline + " " + _tmpPhotoName;
                                    _photo.link_headline = _tmpPhotoName;
                                    _photo.meta_description = _tmpPhotoName;
                                    _photo.meta_page_title = _tmpPhotoName;
                                    _photo.teaser = "";
                                    _photo.story = "";
                                    _photo.website = _gallery.website;
                                    _photo.is_active = 1;
                                    _photo.startpublishdate = "01/01/2020".ToDate();
                                    _photo.endpublishdate = "01/01/2070".ToDate();
                                    _photo.modifydate = DateTime.Now;
                                    _photo.createdate = DateTime.Now;
                                    _photo.hero_image_url_x = 0;
                                    _photo.hero_image_url_y = 0;
                                    _photo.hero_image_url_width = 0;
                                    _photo.hero_image_url_height = 0;
                                    _photo.large_thumbnail_image_url_x = 0;
                                    _photo.large_thumbnail_image_url_y = 0;
                                    _photo.large_thumbnail_image_url_width = 0;
                                    _photo.large_thumbnail_image_url_height = 0;
                                    _photo.in_page_crop_url_x = 0;
                                    _photo.in_page_crop_url_y = 0;
                                    _photo.in_page_crop_url_width = 0;
                                    _photo.in_page_crop_url_height = 0;
                                    _photo.add_overlay = 0;
                                    _photo.exclude_from_galleries = 0;
                                    _photo.created_by = editorName;

                                    // The record is saved before any file is written because its
                                    // returned key prefixes every file name. The URLs are filled
                                    // in by the update further down.
                                    var _photo_PK = DB.Save(_photo);
                                    if (compassUserId > 0) { var res = _HELPER.Insert_Compass_History(_photo_PK, compassUserId, "add"); }
                                    log.Info("reached photpackuploader.ashx -- 5");

                                    //Update default image filename
                                    _tmpPhotoName = Path.ChangeExtension(_photo_PK + "_" + _tmpPhotoName, ".jpg");
                                    _tmpHeroPhotoName = Path.ChangeExtension(_photo_PK + "_" + _tmpHeroPhotoName, ".jpg");
                                    _tmpLargeThumbnailPhotoName = Path.ChangeExtension(_photo_PK + "_" + _tmpLargeThumbnailPhotoName, ".jpg");

                                    log.Info("reached photpackuploader.ashx -- 6");
                                    // The "/" is added before Combine so the file name is joined
                                    // under the folder, not appended to it.
                                    string strDestPath = Path.Combine(photopack_upload_base_path + "/", _tmpPhotoName);
                                    string strFullyQualifiedSrcPath = Path.Combine(photopack_view_base_path+ "/", _tmpPhotoName);

                                    log.Info("reached photpackuploader.ashx -- 7");

                                    // This first decode is used only to read the original
                                    // dimensions. The stream position is reset so the second
                                    // decode reads from the start.
                                    Bitmap tmpImage = (Bitmap)Image.FromStream(hpf.InputStream);
                                    orginalImageHeight = tmpImage.Height; orginalImageWidth = tmpImage.Width;
                                    hpf.InputStream.Position = 0;
                                    Image image = Image.FromStream(hpf.InputStream);
                                    //Set Image Quality
                                    long qualityPercent = 75;
                                    // Without a watermark, the full-size file is re-encoded as
                                    // JPEG at quality 75 whatever the uploaded format was.
                                    if (!watermarkSetting)
                                    {
                                        using (EncoderParameters enParams = new EncoderParameters(1))
                                        using (EncoderParameter enParam = new EncoderParameter(Encoder.Quality, qualityPercent))
                                        {
                                            var imageCodec = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                            enParams.Param[0] = enParam;
                                            image.Save(strDestPath, imageCodec, enParams);
                                        }
                                    }else
                                    {
                                        // With a watermark, the image is first encoded to JPEG in
                                        // memory and decoded again. The overlay is then drawn onto
                                        // that JPEG-decoded bitmap, which is saved to the same
                                        // destination path.
                                        using (MemoryStream watermarkTempStream = new MemoryStream())
                                        {
                                            using (EncoderParameters enParams = new EncoderParameters(1))
                                            using (EncoderParameter enParam = new EncoderParameter(Encoder.Quality, qualityPercent))
                                            {
                                                var imageCodec = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                                enParams.Param[0] = enParam;
                                                image.Save(watermarkTempStream, imageCodec, enParams);
                                            }
                                            Image baseimage = Image.FromStream(new MemoryStream(watermarkTempStream.ToArray()));
                                            int backimageH = 0, backimageW=0;
                                            Image background = null;
                                            using (Image backimage = Image.FromFile(backgroundPath))
                                            {
                                                // The overlay is scaled to a quarter of the photo's
                                                // width and keeps its own aspect ratio. For example,
                                                // a 2000-wide photo and a 300x150 overlay give
                                                // 500x250.
                                                float hwratio = (float)backimage.Height / backimage.Width;
                                                backimageW = baseimage.Width / 4;
                                                backimageH = (int)(backimageW * hwratio);
                                                background = new Bitmap(backimage, new Size(backimageW, backimageH));
                                            }

                                            watermarkTempStream.Dispose();

                                            using (EncoderParameters enParams = new EncoderParameters(1))
                                            using (EncoderParameter enParam = new EncoderParameter(Encoder.Quality, qualityPercent))
                                            {

                                                var imageCodec = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                                enParams.Param[0] = enParam;
                                                using (Graphics overlay = Graphics.FromImage(baseimage))
                                                {
                                                    using (TextureBrush texture = new TextureBrush(background))
                                                    {
                                                        // The padding is 5% of the width and 6.25% of the
                                                        // height. For a 2000x1200 photo with a 500x250
                                                        // overlay, x_padding is 100 and y_padding is 75. The
                                                        // default bottom-right spot is then x=1400, y=875;
                                                        // "left" gives x=100 and "top" gives y=75.
                                                        int x_padding = (int)(baseimage.Width * 0.05);
                                                        int y_padding = (int)(baseimage.Height * 0.0625);
                                                        int x = baseimage.Width - backimageW - x_padding;
                                                        int y = baseimage.Height - backimageH - y_padding;
                                                        if(_watermark_setting_LR=="left")x= x_padding;
                                                        if (_watermark_setting_TB == "top") y= y_padding;
                                                        // Shifting the brush origin to (x, y) makes the
                                                        // overlay start at the rectangle's corner instead of
                                                        // tiling from the image's top-left.
                                                        texture.TranslateTransform(x, y);
                                                        overlay.FillRectangle(texture, new Rectangle(new Point(x, y), new System.Drawing.Size(backimageW+ 1, backimageH)));
                                                        baseimage.Save(strDestPath, imageCodec, enParams);
                                                    }
                                                }
                                            }
                                            // From here on the watermarked bitmap replaces the
                                            // upload, so the WebP copies, hero and thumbnail all
                                            // carry the watermark.
                                            image = baseimage;
                                        }
                                    }
                                    // Despite the variable names, this name is for the full-size
                                    // WebP copy. The next two are the 1200x800 copy (named
                                    // _hero_1200x800) and the 420x280 copy (named
                                    // _thumbnail_420x280).
                                    string webpHeroPhotoName = Path.ChangeExtension(_photo_PK + "_" + _tmpPhotoName2, ".webp");
                                    string webpHeroPhotoDestinationPath = Path.Combine(photopack_upload_base_path + "/", webpHeroPhotoName);
                                    string webpHeroPhotoSourcePath = Path.Combine(photopack_view_base_path + "/", webpHeroPhotoName);

                                    string webpSmallThumbPhotoName = Path.ChangeExtension(_photo_PK + "_" + _tmpPhotoName2 + "_hero_1200x800", ".webp");
                                    string webpSmallThumbPhotoDestinationPath = Path.Combine(photopack_upload_base_path + "/", webpSmallThumbPhotoName);
                                    string webpSmallThumbPhotoSourcePath = Path.Combine(photopack_view_base_path + "/", webpSmallThumbPhotoName);

                                    string webpLargeThumbPhotoName = Path.ChangeExtension(_photo_PK + "_" + _tmpPhotoName2 + "_thumbnail_420x280", ".webp");
                                    string webpLargeThumbPhotoDestinationPath = Path.Combine(photopack_upload_base_path + "/", webpLargeThumbPhotoName);
                                    string webpLargeThumbPhotoSourcePath = Path.Combine(photopack_view_base_path + "/", webpLargeThumbPhotoName);

                                    // WebP copies use quality 75, the same as the full-size JPEG.
                                    var qualityProcent = 75;

                                    var webPFormat = new WebPFormat();
                                    webPFormat.Quality = qualityProcent;
                                    ISupportedImageFormat format = webPFormat;

                                    try
                                    {
                                        byte[] sourceBytes;
                                        using (var stream = new MemoryStream())
                                        {
                                            // RawFormat is JPEG for a watermarked image, because
                                            // it was decoded from a JPEG stream. Otherwise it is
                                            // the uploaded format. The bytes are copied so the
                                            // WebP encoder gets its own stream.
                                            image.Save(stream, image.RawFormat);
                                            sourceBytes = stream.ToArray();
                                        }

                                        using (MemoryStream ms = new MemoryStream(sourceBytes))
                                        {
                                            using (ImageFactory imageFactory = new ImageFactory(true))
                                            {
                                                // A failure in either WebP step is only logged. The
                                                // upload still goes on to write the JPEG hero and
                                                // thumbnail and update the record.
                                                try
                                                {
                                                    imageFactory.Load(ms).Format(format).Save(webpHeroPhotoDestinationPath);
                                                    imageFactory.Load(ms).Format(format).Resize(new Size(1200, 800)).Save(webpSmallThumbPhotoDestinationPath);
                                                    imageFactory.Load(ms).Format(format).Resize(new Size(420, 280)).Save(webpLargeThumbPhotoDestinationPath);

                                                }
                                                catch (Exception webpConvertToError)
                                                {
                                                    log.Info("webp conversion error 1 - " + webpConvertToError.Message);
                                                }

                                            }
                                        }
                                    }
                                    catch (Exception convertToError)
                                    {
                                        log.Info("webp conversion error 2 - " + convertToError.Message);
                                    }
                                    log.Info("reached photpackuploader.ashx -- 7.5");
                                    tmpImage.Dispose();
                                    log.Info("reached photpackuploader.ashx -- 8");
                                    //File uploaded successfully, just save the file and journey on



                                    //each image defaults to a maximum size of 1200x800
                                    ImageResizer _img = new ImageResizer();
                                    //resize the uploaded image to make it a hero shot
                                    Image heroImg = _img.HardResizeImage(1200, 800, image);
                                    log.Info("reached photpackuploader.ashx -- 9");
                                    string strHeroDestPath = Path.Combine(photopack_upload_base_path + "/", _tmpHeroPhotoName);
                                    string strHeroFullyQualifiedSrcPath = Path.Combine(photopack_view_base_path + "/", _tmpHeroPhotoName);

                                    // The hero JPEG is encoded in memory starting at quality 70,
                                    // dropping 2 each time until it is at most 105 KB. Qualities
                                    // 70, 68, ..., 22 are tried, which is 25 attempts, and the
                                    // loop stops once the value reaches 20.
                                    bool _heroImageResizeComplete = false;
                                    long heroImageCompression = 70;
                                    using (MemoryStream heroStream = new MemoryStream())
                                    {
                                        while (!_heroImageResizeComplete)
                                        {
                                            using (EncoderParameters heroParams = new EncoderParameters(1))
                                            using (EncoderParameter heroParam = new EncoderParameter(Encoder.Quality, heroImageCompression))
                                            {
                                                var imageCodec = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                                heroParams.Param[0] = heroParam;
                                                heroImg.Save(heroStream, imageCodec, heroParams);
                                                byte[] byteArray = heroStream.ToArray();
                                                // Integer division rounds down, so 108,000 bytes
                                                // counts as 105 KB and passes.
                                                int currFileSizeInk = byteArray.Length / 1024;
                                                heroStream.Position = 0;
                                                // Clearing the stream ensures each attempt measures
                                                // only its own encoding, not earlier attempts'
                                                // bytes.
                                                heroStream.SetLength(0);

                                                // check if we are good to stop
                                                if (currFileSizeInk <= 105)
                                                {
                                                    // Only the first encoding that fits is written to
                                                    // disk, using the same parameters that passed the
                                                    // size check.
                                                    heroImg.Save(strHeroDestPath, imageCodec, heroParams);
                                                    _heroImageResizeComplete = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    // decrease quality by 2 points and try again
                                                    heroImageCompression -= 2;

                                                    // abort if quality gets below 20 points
                                                    if (heroImageCompression.ToInt(0) <= 20)
                                                    {
                                                        break;
                                                    }
                                                }

                                            }
                                        }

                                        // If no quality down to 22 fits within the limit, the hero
                                        // is written at quality 70 regardless of size.
                                        if (!_heroImageResizeComplete)
                                        {
                                            using (EncoderParameters heroParams = new EncoderParameters(1))
                                            using (EncoderParameter heroParam = new EncoderParameter(Encoder.Quality, 70L))
                                            {
                                                var imageCodec = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                                heroParams.Param[0] = heroParam;
                                                heroImg.Save(strHeroDestPath, imageCodec, heroParams);
                                            }
                                        }
                                    }

                                    //resize the uploaded image to make it a thumbnail shot
                                    Image _uploadedImg = heroImg;
                                    log.Info("reached photpackuploader.ashx -- 10");
                                    _img = new ImageResizer();
                                    Image thumbImg = _img.HardResizeImage(420, 280, _uploadedImg);
                                    log.Info("reached photpackuploader.ashx -- 11");
                                    string strThumbDestPath = Path.Combine(photopack_upload_base_path + "/", _tmpLargeThumbnailPhotoName);
                                    string strThumbFullyQualifiedSrcPath = Path.Combine(photopack_view_base_path + "/", _tmpLargeThumbnailPhotoName);

                                    // The thumbnail follows the same stepping as the hero: start
                                    // at 70, drop 2 per try, stop at 20. The limit here is 55 KB.
                                    bool _thumbImageResizeComplete = false;
                                    long thumbImageCompression = 70;
                                    using (MemoryStream thumbStream = new MemoryStream())
                                    {
                                        while (!_thumbImageResizeComplete)
                                        {
                                            using (EncoderParameters thumbParams = new EncoderParameters(1))
                                            using (EncoderParameter thumbParam = new EncoderParameter(Encoder.Quality, thumbImageCompression))
                                            {
                                                var imageCodec = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                                thumbParams.Param[0] = thumbParam;
                                                thumbImg.Save(thumbStream, imageCodec, thumbParams);

                                                byte[] thumbByteArray = thumbStream.ToArray();
                                                int currThumbFileSizeInk = thumbByteArray.Length / 1024;
                                                thumbStream.Position = 0;
                                                thumbStream.SetLength(0);

                                                // check if we are good to stop
                                                if (currThumbFileSizeInk <= 55)
                                                {
                                                    thumbImg.Save(strThumbDestPath, imageCodec, thumbParams);
                                                    _thumbImageResizeComplete = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    // decrease quality by 2 points and try again
                                                    thumbImageCompression -= 2;

                                                    // abort if quality gets below 20 points
                                                    if (thumbImageCompression.ToInt(0) <= 20)
                                                    {
                                                        break;
                                                    }
                                                }

                                            }
                                        }

                                        // If no tried quality fits, the thumbnail is written at
                                        // quality 70.
                                        if (!_thumbImageResizeComplete)
                                        {
                                            using (EncoderParameters thumbParams = new EncoderParameters(1))
                                            using (EncoderParameter thumbParam = new EncoderParameter(Encoder.Quality, 70L))
                                            {
                                                var imageCodec = ImageCodecInfo.GetImageDecoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                                                thumbParams.Param[0] = thumbParam;
                                                thumbImg.Save(strThumbDestPath, imageCodec, thumbParams);
                                            }
                                        }
                                    }
                                    log.Info("reached photpackuploader.ashx -- 12");

                                    thumbImg.Dispose();
                                    heroImg.Dispose();
                                    _uploadedImg.Dispose();
                                    image.Dispose();
                                    tmpImage.Dispose();

                                    // filename now holds the key-prefixed .jpg name. The URLs use
                                    // the public base, and the hero and thumbnail sizes are the
                                    // fixed targets, not measured from the files.
                                    _photo.filename = _tmpPhotoName;
                                    _photo.orginal_image_url = strFullyQualifiedSrcPath;
                                    _photo.hero_image_url = strHeroFullyQualifiedSrcPath;
                                    _photo.large_thumbnail_image_url = strThumbFullyQualifiedSrcPath;
                                    _photo.hero_image_url_width = 1200;
                                    _photo.hero_image_url_height = 800;
                                    _photo.large_thumbnail_image_url_width = 420;
                                    _photo.large_thumbnail_image_url_height = 280;
                                    _photo.in_page_crop_url_width = 0;
                                    _photo.in_page_crop_url_height = 0;
                                    _photo.orginal_image_url_height = orginalImageHeight;
                                    _photo.orginal_image_url_width = orginalImageWidth;
                                    // This second write stores the URLs and sizes on the record
                                    // created before the files were written.
                                    DB.Update(_photo);

                                    if (compassUserId > 0) { var res = _HELPER.Insert_Compass_History(_photo_PK, compassUserId, "update"); }

                                    // This links the photo to the gallery under the Image
                                    // subcategory, so it appears in the gallery.
                                    DB.Relate(Photo.Category, _photo.id, _gallery.id, (int)Photo.SubCategories.Image);

                                    _isSuccessful = true;

                                    //Pass the photo back
                                    context.Response.Write(JsonConvert.SerializeObject(_photo));

                                    // A comma is written only while fewer than fileCount photos
                                    // have been written, so the last photo has none.
                                    if (i < fileCount) { context.Response.Write(","); }

                                    i++;
                                }
                                else
                                {
                                    // A rejected file gets an object with id 0 and "Upload failed"
                                    // in place of a photo. No record is saved and no file is
                                    // written.
                                    _isSuccessful = false;
                                    log.Info("reached photpackuploader.ashx -- false");
                                    Elsavel.Data.Photo _photoToReturn = new Elsavel.Data.Photo();
                                    _photoToReturn.id = 0;
                                    _photoToReturn.cms_name = "Upload failed";
                                    context.Response.Write(JsonConvert.SerializeObject(_photoToReturn));
                                }
                            }

                        }
                        else
                        {
                            //creatre a cms object saying websiteid or photopackid is missing 
                            log.Info("no website or gallery");
                            // Both checks run, so a response can contain both the website and the
                            // gallery messages.
                            if (_website.id == 0)
                            {
                                log.Info("no website");
                                Elsavel.Data.Photo _photoToReturn = new Elsavel.Data.Photo();
                                _photoToReturn.id = 0;
                                _photoToReturn.cms_name = "No website";
                                context.Response.Write(JsonConvert.SerializeObject(_photoToReturn));
                            }
                            if (_gallery.id == 0)
                            {
                                log.Info("no gallery");
                                Elsavel.Data.Photo _photoToReturn = new Elsavel.Data.Photo();
                                _photoToReturn.id = 0;
                                _photoToReturn.cms_name = "no gallery";
                                context.Response.Write(JsonConvert.SerializeObject(_photoToReturn));
                            }
                        }
                    }
                    else
                    {
                        log.Info("gallery null");
                        Elsavel.Data.Photo _photoToReturn = new Elsavel.Data.Photo();
                        _photoToReturn.id = 0;
                        _photoToReturn.cms_name = "gallery null";
                        context.Response.Write(JsonConvert.SerializeObject(_photoToReturn));
                    }
                }
                else
                {
                    log.Info("website null");
                    Elsavel.Data.Photo _photoToReturn = new Elsavel.Data.Photo();
                    _photoToReturn.id = 0;
                    _photoToReturn.cms_name = "website null";
                    context.Response.Write(JsonConvert.SerializeObject(_photoToReturn));
                }
            }
            catch (Exception ex)
            {
                // The full exception is logged, but the caller receives only a generic message
                // without the original as an inner exception.
                log.Exception(ex, ex.Message);
                throw new Exception("An error has occurred, see log for details.");
            }
        }


        /// <summary>
        /// Returning false means ASP.NET does not reuse an instance across requests. This matters
        /// because the fields hold one request's state.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The rename pair for one upload: oldName must equal the posted file name exactly, and a
    /// non-empty newName is used instead of it.
    /// </summary>
    public class ImageNames
    {
        public string oldName { get; set; }
        public string newName { get; set; }
    }
}
