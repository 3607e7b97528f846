/*
 * Shape of the JSON body of a transcoding callback, as read by JavaScriptSerializer. Every field
 * is text, so numeric values such as sourceLengthSeconds are converted by the code that reads
 * them.
 */
using System.Collections.Generic;

namespace EvleTra.Web.admin
{
    public class AkamaiCallbackStatus
    {
        public string action { get; set; }
        public string collectionName { get; set; }
        public string deliveryBaseURL { get; set; }
        /// <summary>
        /// Null when the JSON has no derivatives entry; readers check for that before looping.
        /// </summary>
        public List<Derivatives> derivatives { get; set; }
        public string errorCode { get; set; }
        public string foreignID { get; set; }
        public string libraryID { get; set; }
        public string libraryName { get; set; }
        public string mediaId { get; set; }
        public string objectId { get; set; }
        public string resultCode { get; set; }
        public string resultDescription { get; set; }
        public string sourceFileName { get; set; }
        public string sourceLengthSeconds { get; set; }
        public string status { get; set; }
        public string transcodingJobId { get; set; }
        public string watchFolderId { get; set; }
        public string workspaceId { get; set; }
    }

    /// <summary>
    /// One rendition listed in a callback. The handlers store each one as its own row, linked to
    /// the callback record.
    /// </summary>
    public class Derivatives
    {
        public string audioBitRateKbps { get; set; }
        public string frameHeight { get; set; }
        public string frameWidth { get; set; }
        public string path { get; set; }
        public string videoBitRateKbps { get; set; }
    }
}
