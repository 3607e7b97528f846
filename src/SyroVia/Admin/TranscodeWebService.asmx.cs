/*
 * SOAP service that a transcoding system calls at three points of a job: when a video is
 * identified, when it is transcoded and when it fails. Each web method forwards to
 * TranscodeHandler, which keeps one Stories row per job GUID. The handler creates and locks the
 * row on identify, marks it transcoded and unlocks it on completion, and marks it errored on
 * failure. The lookup and lock queries are in DatabaseTranscodeExtensions at the end of the file.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Admin
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class TranscodeWebService : System.Web.Services.WebService
    {
        /// <summary>
        /// Field initializers run for each service instance, so each instance gets its own logger
        /// and handler.
        /// </summary>
        private ILog log = LogFactory.Create();
        private TranscodeHandler handler = new TranscodeHandler();

        [WebMethod]
        public int VideoIdentified (
            string guid, 
            string title, 
            string fileName,
            string fileSize,
            int width,
            int height,
            string videoCodec,
            string audioCodec,
            int videoBitrate, 
            int audioBitrate,
            string containerFormat,
            int duration,
            string thumbnailUrl,
            string downloadUrl,
            string hlsUrl,
            string hdsUrl
        ) 
        { 
            // Any exception is logged and turned into -1, the same value the handler returns for a
            // duplicate GUID. Callers therefore see one failure code for both cases.
            try { 
                return handler.Identified(guid, title, fileName, fileSize, width, height, videoCodec, audioCodec, videoBitrate, audioBitrate, containerFormat, duration, thumbnailUrl, downloadUrl, hlsUrl, hdsUrl, "Identified");
            }
            catch (Exception exc) { 
                this.log.Exception(exc, "Transcode Identified"); 
                return -1;
            } 
        }

        [WebMethod]
        public string VideoTranscoded (string guid)
        {
            // A failure comes back as the exception message rather than a SOAP fault, so callers
            // must compare the result with "Succeeded".
            try { 
                return this.handler.Transcoded(guid);
            } 
            catch (Exception exc) {
                this.log.Exception(exc, "Transcoded");
                return exc.Message;
            }
        }

        [WebMethod]
        public string VideoErrored(string guid, int clientId, string fileName, string message)
        {
            try {  
                return handler.Errored(guid, fileName, message);
            }
            catch (Exception exc)
            {
                this.log.Exception(exc, "Transcode Errored");
                return exc.Message;
            } 
        }
    }

    /// <summary>
    /// Carries out each job step against Stories. It follows the same flow as
    /// TranscodeHandlerPremium but uses GetVideo, Lock and Unlock, and it sets no video_category.
    /// </summary>
    public class TranscodeHandler 
    {
        private ILog log;
        private Elsavel.Data.Database db;

        public TranscodeHandler()
        {
            this.log = LogFactory.Create();
            this.db = new Elsavel.Data.Database();
        }

        public int Identified (
            string guid, 
            string title, 
            string filename,
            string fileSize,
            int width,
            int height,
            string videoCodec,
            string audioCodec,
            int videoBitrate, 
            int audioBitrate,
            string containerFormat,
            int duration,
            string thumbnailUrl,
            string downloadUrl,
            string hlsUrl,
            string hdsUrl,
            string status
        ) 
        {
            log.Info("Transcode web service Identified called. GUID: " + guid + ", Filename: " + filename);
            log.Info(String.Format("-- Title: {0}, File Size: {1}, Download URL: {2}, Thumbnail URL: {3}, Width: {4}, Height: {5}, Video Codec: {6}, Audio Codec: {7}, Video Bitrate: {8}, Audio Bitrate: {9}, Container Format: {10}, Duration: {11}",
                title, fileSize, downloadUrl, thumbnailUrl, width, height, videoCodec, audioCodec, videoBitrate, audioBitrate, containerFormat, duration
            ));

            // A second Identified message for the same GUID returns -1 and leaves the first row
            // untouched.
            var video = this.db.GetVideo(guid);
            if (video != null)
            {
                log.Warn("-- Already received Identified message for this guid");
                return -1;
            }

            // The thumbnail suffix "_thumb.jpeg" is swapped to build the other image URLs, so
            // "v_thumb.jpeg" gives "v_2_thumb.jpeg", "v_3_thumb.jpeg", "v_4_thumb.jpeg" and
            // "v_slate.jpeg". thumbnailUrl must be non-null, because Replace is called on it.
            video = new Elsavel.Data.Video
            {
                cms_name = String.Format("Transcoding: {0}", title),
                cms_description = String.Format("Transcoded by Isocentric. {0}, {1}. File Size:{2}, Width:{3}, Height:{4}, Bitrate:{5}", guid, filename, fileSize, width, height, videoBitrate),
                keywords = String.Format("{0}, {1}, {2}", title, filename, guid),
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
                closed_captioning_url = "https://captions.media.example/Captions/"
            };

            // Insert returns the new id that Lock needs, so the row is locked only once it exists.
            video.id = this.db.Insert(video);
            this.db.Lock(video.id, "Transcoding");
            return 1;
        }

        public string Transcoded (string guid) 
        {
            log.Info(String.Format("Transcode web service Transcoded called. GUID: {0}", guid));

            var video = this.db.GetVideo(guid);
            // For an unknown GUID the message is returned and nothing is written.
            if (video == null) {
                string error = String.Format("Video with GUID not found: {0}", guid);
                log.Error(String.Format("-- Transcoded: {0}", error));
                return error;
            }
            
            log.Info(String.Format("-- Transcoded: Video ID: {0}, Title: {1}", video.id, video.display_name_headline));

            // Only the marker changes, so "Transcoding: Intro" becomes "Transcoded: Intro". A null
            // cms_name makes Replace throw, and the service then returns the exception message.
            video.cms_name = video.cms_name.Replace("Transcoding:", "Transcoded:");
            video.transcode_status = "Transcoded";
            video.transcoded_time = DateTime.Now;
            this.db.Update(video);
            this.db.Unlock(video.id);

            return "Succeeded";
        }

        public string Errored (string guid, string filename, string message)
        {
            log.Error(String.Format("Transcode web service Errored called. GUID: {0}", guid));
            log.Error(String.Format("-- Errored: {0}, Message: {1}", filename, message));


            var video = this.db.GetVideo(guid);
            // With no earlier Identified row, an errored row carrying the GUID is inserted so the
            // failure is still recorded. It has no image or stream URLs and is not locked.
            if (video == null) {

                int id = db.Insert(new Elsavel.Data.Video { 
                    cms_name = String.Format("Transcode Error: {0}, {1}", filename, guid), 
                    cms_description = "Status:Errored", 
                    transcode_status = "Errored", 
                    transcode_message = message, 
                    transcode_guid = guid, 
                    errored_time = DateTime.Now ,
                    keywords = message,
                    source_filename = filename,
                    story = "",
                    definition = "",
                });

                return String.Format("Video not found. Created errored video: {0}", id);
            }

            // The existing row gets the error message and time, and its "Transcoding:" marker
            // becomes "Transcode Error:". Unlock is not called on this path.
            video.cms_name = video.cms_name.Replace("Transcoding:", "Transcode Error:");
            video.transcode_status = "Errored";
            video.transcode_message = message;
            video.errored_time = DateTime.Now;
            video.source_filename = filename;
            this.db.Update(video);
            return "Succeeded";
        }
    }

    public static class DatabaseTranscodeExtensions
    {
        /// <summary>
        /// Finds a job's video by matching the GUID against the Country column among rows of
        /// Video.Category. Callers treat a null result as meaning no row exists yet.
        /// </summary>
        public static Elsavel.Data.Video GetVideo (this Elsavel.Data.Database db, string guid)
        {
            return db.Query(@"
                SELECT * FROM Stories
                WHERE Category = @Category
                    AND Country = @Guid
                ")
                .Parameter("@Category", Elsavel.Data.Video.Category)
                .Parameter("@Guid", guid)
                .GetTable().ToVideo();
        }

        /// <summary>
        /// Sets the flag and records the lock holder, which TranscodeHandler always passes as
        /// "Transcoding".
        /// </summary>
        public static void Lock(this Elsavel.Data.Database db, int id, string lockedBy)
        {
            db.Query("UPDATE Stories SET Locked = 1, LockedBy = @LockedBy WHERE Id = @Id")
                .Parameter("@Id", id)
                .Parameter("@LockedBy", lockedBy)
                .Execute();
        }

        /// <summary>
        /// Clears both the flag and the holder, so the row counts as unlocked again.
        /// </summary>
        public static void Unlock(this Elsavel.Data.Database db, int id)
        {
            db.Query("UPDATE Stories SET Locked = 0, LockedBy = NULL WHERE Id = @Id")
                .Parameter("@Id", id)
                .Execute();
        }
    }
}
