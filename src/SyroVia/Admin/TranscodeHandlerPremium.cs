/*
 * Tracks a premium transcoding job as a video row in Stories, keyed by the job GUID. Identified
 * creates the row and locks it, and Transcoded marks it done and unlocks it. Errored marks the row
 * as failed, or creates a failed row when none exists yet. Each step finds the row through
 * GetVideoPremium. The status text changes at each step, and the cms_name prefix moves from
 * "Transcoding:" to "Transcoded:" or "Transcode Error:".
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlTypes;
using System.Web;
using System.Web.Services;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Admin
{ 
    public class TranscodeHandlerPremium
    {
        private ILog log;
        /// <summary>
        /// One Database, made in the constructor, serves every call on this handler.
        /// </summary>
        private Database db;

        public TranscodeHandlerPremium()
        {
            log = LogFactory.Create();
            db = new Database();
        }

        public int Identified(string guid, string title, string filename, string fileSize, int width, int height, string videoCodec, string audioCodec, int videoBitrate, int audioBitrate, string containerFormat, int duration, string thumbnailUrl, string downloadUrl, string hlsUrl, string hdsUrl, string status)
        {
            log.Info(string.Format("Transcode web service premium Identified called. GUID: {0}, Filename: {1}", guid, filename));
            log.Info(string.Format("-- Title: {0}, File Size: {1}, Download URL: {2}, Thumbnail URL: {3}, Width: {4}, Height: {5}, Video Codec: {6}, Audio Codec: {7}, Video Bitrate: {8}, Audio Bitrate: {9}, Container Format: {10}, Duration: {11}", title, fileSize, downloadUrl, thumbnailUrl, width, height, videoCodec, audioCodec, videoBitrate, audioBitrate, containerFormat, duration));

            // A row with this GUID means the message was already handled. Returning -1 keeps a
            // repeated Identified message from creating a second row.
            Video video = db.GetVideoPremium(guid);

            if (video != null)
            {
                log.Warn("-- Already received Identified message for this guid");
                return -1;
            }

            // The other image URLs are built by swapping the "_thumb.jpeg" suffix. "a_thumb.jpeg"
            // gives "a_2_thumb.jpeg", "a_3_thumb.jpeg" and "a_4_thumb.jpeg", and "a_slate.jpeg"
            // serves as both the hero and the large image. Both publish dates are set to now.
            video = new Elsavel.Data.Video
            {
                cms_name = string.Format("Transcoding: {0}", title),
                cms_description = string.Format("Transcoded by Isocentric. {0}, {1}. File Size:{2}, Width:{3}, Height:{4}, Bitrate:{5}", guid, filename, fileSize, width, height, videoBitrate),
                keywords = string.Format("{0}, {1}, {2}", title, filename, guid),
                video_category = 392217,
                display_name_headline = title,
                transcode_status = "Identified",
                transcode_guid = guid,
                identified_time = DateTime.Now,
                source_filename = filename,
                source_file_size = fileSize,
                thumbnail_image_url = thumbnailUrl,
                small_thumbnail_image_url = thumbnailUrl.Replace("_thumb.jpeg", "_2_thumb.jpeg"),
                alt1_thumbnail_image_url = thumbnailUrl.Replace("_thumb.jpeg", "_3_thumb.jpeg"),
                alt2_thumbnail_image_url = thumbnailUrl.Replace("_thumb.jpeg", "_4_thumb.jpeg"),
                hero_image_url = thumbnailUrl.Replace("_thumb.jpeg", "_slate.jpeg"),
                large_thumbnail_image_url = thumbnailUrl.Replace("_thumb.jpeg", "_slate.jpeg"),
                duration_ = duration.ToString(),
                startpublishdate = DateTime.Now,
                endpublishdate = DateTime.Now,
                hls_url_apple = hlsUrl,
                hds_url_flash = hdsUrl,
                mp4_url_no_flash = downloadUrl,
                story = "",
                definition = "",
                closed_captioning_url = string.Format("https://media.example/Captions/")
            };

            // Insert must run first because LockPremium needs the new row's id.
            video.id = db.Insert(video);
            db.LockPremium(video.id, "Transcoding");

            return 1;
        }

        public string Transcoded(string guid)
        {
            log.Info(string.Format("Transcode web service premium Transcoded called. GUID: {0}", guid));

            Video video = db.GetVideoPremium(guid);
            // A missing GUID is returned as a message string rather than thrown, and the service
            // passes it back unchanged.
            if (video == null)
            {
                string message = string.Format("Video with GUID not found: {0}", guid);
                log.Error(string.Format("-- Transcoded: {0}", message));
                return message;
            }

            log.Info(string.Format("-- Transcoded: Video ID: {0}, Title: {1}", video.id, video.display_name_headline));
            // Replacing the marker turns "Transcoding: Intro" into "Transcoded: Intro"; a name
            // without that text stays as it is.
            video.cms_name = video.cms_name.Replace("Transcoding:", "Transcoded:");
            video.transcode_status = "Transcoded";
            video.transcoded_time = DateTime.Now;
            db.Update(video);

            // Unlock runs after Update, so the row stays locked until its new status is saved.
            db.UnlockPremium(video.id);
            return "Succeeded";
        }

        public string Errored(string guid, string filename, string message)
        {
            log.Error(string.Format("Transcode web service premium Errored called. GUID: {0}", guid));
            log.Error(string.Format("-- Errored: {0}, Message: {1}", filename, message));

            Video video = db.GetVideoPremium(guid);

            // An error can arrive before any Identified message. In that case a new errored row
            // carrying the GUID is inserted, so later lookups find it, and this row is not locked.
            if (video == null)
            {
                int id = db.Insert(new Elsavel.Data.Video
                {
                    cms_name = string.Format("Transcode Error: {0}, {1}", filename, guid),
                    cms_description = "Status:Errored",
                    transcode_status = "Errored",
                    transcode_message = message,
                    transcode_guid = guid,
                    errored_time = DateTime.Now,
                    keywords = message,
                    source_filename = filename,
                    story = "",
                    definition = ""
                });
                return string.Format("Video not found. Created errored video: {0}", id);
            }

            // This path saves the error details but does not call UnlockPremium, so a row locked
            // by Identified keeps its lock.
            video.cms_name = video.cms_name.Replace("Transcoding:", "Transcode Error:");
            video.transcode_status = "Errored";
            video.transcode_message = message;
            video.errored_time = DateTime.Now;
            video.source_filename = filename;
            db.Update(video);
            return "Succeeded";
        }
    }



}
