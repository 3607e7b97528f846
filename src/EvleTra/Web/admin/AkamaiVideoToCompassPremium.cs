/*
 * Accepts a transcoding callback posted over HTTP and turns it into stored records. The raw body
 * and request details are logged through Compass before any parsing. The parsed JSON then becomes
 * one callback record and one derivative row per rendition, linked by the id returned from the
 * callback save. When the job reports completed, the handler derives image, streaming and MP4
 * addresses from the delivery path and file name. These are saved as an inactive Video with a
 * fixed category through a separate Database.
 */
using System;
using System.Web;
using System.Web.UI;
using Elsavel;
using Elsavel.Data;
using System.Web.Script.Serialization;
using System.IO;
namespace EvleTra.Web.admin
{ 
    public class AkamaiVideoToCompassPremium:IHttpHandler
    {       
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            // A fixed reply; outcomes are recorded only in the database.
            context.Response.Write("Akamai Handler Premium");

            // The body is read in full once, then both logged unchanged and deserialized.
            string pData = new StreamReader(context.Request.InputStream).ReadToEnd();
            Compass c = new Compass();
            Compass.akamai_access aa = new Compass.akamai_access();
            aa.id = 0;
            aa.Info = pData;
            aa.date_created = DateTime.Now;
            // IP stores the request method and the referrer rather than a client address.
            aa.IP = context.Request.RequestType + " " + context.Request.UrlReferrer;
            // The access row is written before deserializing, so even a body that fails to parse
            // leaves a record.
            c.modify_db_akamai_access(aa);
            
            var js = new JavaScriptSerializer();
            AkamaiCallbackStatus jsstatus = js.Deserialize<AkamaiCallbackStatus>(pData);

            Compass.akamai_callback ac = new Compass.akamai_callback();
            ac.data_dump = pData;
            ac.date_created = DateTime.Now;
            ac.action = jsstatus.action;
            ac.collectionName = jsstatus.collectionName;
            ac.deliveryBaseURL = jsstatus.deliveryBaseURL;
            // Kept empty; each rendition gets its own row in the loop below instead.
            ac.derivatives = "";
            ac.errorCode = jsstatus.errorCode;
            ac.foreignID = jsstatus.foreignID;
            ac.id = 0;
            ac.libraryID = jsstatus.libraryID;
            ac.libraryName = jsstatus.libraryName;
            ac.mediaId = jsstatus.mediaId;
            ac.objectId = jsstatus.objectId;
            ac.resultCode = jsstatus.resultCode;
            ac.resultDescription = jsstatus.resultDescription;
            ac.sourceFileName = jsstatus.sourceFileName;
            ac.sourceLengthSeconds = jsstatus.sourceLengthSeconds.ToInt();
            ac.status = jsstatus.status;
            ac.transcodingJobId = jsstatus.transcodingJobId;
            ac.watchFolderId = jsstatus.watchFolderId;
            ac.workspaceId = jsstatus.workspaceId;
            ///insert record into db

            int akamai_callback_id = c.modify_db_tveverywhere_akamai_callback(ac);

            // Every derivative row takes the value returned by the callback save as its link. When
            // the JSON carries no derivatives list, the loop is skipped.
            if (jsstatus.derivatives != null)
            foreach (Derivatives d in jsstatus.derivatives)
            {
                Compass.akamai_derivatives ad = new Compass.akamai_derivatives();
                ad.id = 0;
                ad.audioBitRateKbps = d.audioBitRateKbps;
                ad.date_created = DateTime.Now;
                ad.frameHeight = d.frameHeight;
                ad.frameWidth = d.frameWidth;
                ad.path = d.path;
                ad.akamai_callback_id = akamai_callback_id;
                ad.videoBitRateKbps = d.videoBitRateKbps;
                c.modify_db_akamai_derivatives(ad);
            }


            // A Video is created only for a status of exactly "completed"; other statuses end
            // after the callback and derivative rows.
            if (ac.status == "completed")
            {
              // delivery_url drops everything from the last '/' of deliveryBaseURL, so "a/b/clip"
              // gives "a/b". A path without '/' makes Substring receive -1 and throw. file_prefix
              // keeps the file name up to its first '.', so "clip.v2.mp4" gives "clip".
              int chars_at_end =  ac.deliveryBaseURL.LastIndexOf("/");
              string delivery_url = ac.deliveryBaseURL.Substring(0, chars_at_end);
              string[] source_file_name = ac.sourceFileName.Split('.');
              string file_prefix = source_file_name[0];

                // Every branch assigns the same hosts, and the three streaming prefixes share one
                // value, so collectionName leaves the URLs unchanged.
                string check_collection_name = "https://images-premium.cdn.example/Thumbnails/";
                string check_collection_name_hds_url_flash = "https://premium.cdn.example/delivery/";
                string check_collection_name_hls_url_iphone = "https://premium.cdn.example/delivery/";
                string check_collection_name_mp4_url_no_flash = "https://premium.cdn.example/delivery/";
                switch ( ac.collectionName )
                {                   
                    case "ELRENOR Web Transcoding":
                        check_collection_name = "https://images-premium.cdn.example/Thumbnails/";
                        check_collection_name_hds_url_flash = "https://premium.cdn.example/delivery/";
                        check_collection_name_hls_url_iphone = "https://premium.cdn.example/delivery/";
                        check_collection_name_mp4_url_no_flash = "https://premium.cdn.example/delivery/";
                        break;
                    default:
                        check_collection_name = "https://images-premium.cdn.example/Thumbnails/";
                        check_collection_name_hds_url_flash = "https://premium.cdn.example/delivery/";
                        check_collection_name_hls_url_iphone = "https://premium.cdn.example/delivery/";
                        check_collection_name_mp4_url_no_flash = "https://premium.cdn.example/delivery/";
                       break;
                }

                //prepare an insert statement for Video
                Video v = new Video();

                v.cms_name = " Imported video " + ac.sourceFileName;
                v.display_name_headline = " Imported video " + ac.sourceFileName;
                v.cms_description = " Imported video " + ac.sourceFileName;
                v.friendly_url = "";
                // Each image URL joins the thumbnail host, the folder, "/", the file prefix and a
                // size suffix, so "a/b" and "clip" give "a/b/clip_400x224_00h.00m.07s.jpg" for the
                // small one.
                v.large_thumbnail_image_url = check_collection_name + delivery_url + "/" + file_prefix + "_1280x720_00h.00m.07s.jpg";
                v.small_thumbnail_image_url = check_collection_name + delivery_url + "/" + file_prefix + "_400x224_00h.00m.07s.jpg";
                v.story = "";
                v.sub_title = "";
                v.id = 0;
                v.source_file_name = jsstatus.sourceFileName;
                v.keywords = " Imported video " + ac.sourceFileName;
                v.link_headline = " Imported video " + ac.sourceFileName;
                v.teaser = " Imported video " + ac.sourceFileName;
                v.hero_image_url = check_collection_name + delivery_url + "/" + file_prefix + "_1280x720_00h.00m.07s.jpg";
                v.thumbnail_image_url = check_collection_name + delivery_url + "/" + file_prefix + "_400x224_00h.00m.07s.jpg";
                v.hero_image_url = check_collection_name + delivery_url + "/" + file_prefix + "_1280x720_00h.00m.07s.jpg";
                v.hero_image_url = check_collection_name + delivery_url + "/" + file_prefix + "_1280x720_00h.00m.07s.jpg";
                // Manifest URLs append ".csmil/..." to the whole deliveryBaseURL, while the MP4
                // address below is built from the folder and file prefix.
                v.hls_url_apple = check_collection_name_hls_url_iphone + ac.deliveryBaseURL + ".csmil/master.m3u8";
                v.hds_url_flash = check_collection_name_hds_url_flash + ac.deliveryBaseURL + ".csmil/manifest.f4m";
                v.mp4_url_no_flash = check_collection_name_mp4_url_no_flash + delivery_url + "/" + file_prefix + "_720k.mp4";
                v.season_number = 0;
                v.episode_number = 0;
                v.episode_year = "";
                v.akamai_callback_id_ = akamai_callback_id.ToString();
                v.rating = "";
                v.duration_ = "";
                v.enable_closed_captioning_ = 0;
                // No captions address is set, and captioning stays disabled.
                v.closed_captioning_url = "";
                v.is_active = 0;
                //formal definition
                v.definition = "";
                v.source_file_name = ac.sourceFileName;
                // Every imported video gets this same fixed category.
                v.video_category = 392217;
               //run save
               Database db = new Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
               // The save goes through a Database opened from the CompassConnectionStringASPNET
               // setting, apart from the Compass object that wrote the log rows.
               db.Save(v);

            }   

        }
        /// <summary>
        /// Returns false, so a fresh handler instance serves each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
