/*
 * SOAP service with the same three web methods as TranscodeWebService, forwarding to
 * TranscodeHandlerPremium. Premium jobs therefore use their own lookup and lock queries and get a
 * fixed video_category. Exceptions become -1 for VideoIdentified and the exception message for the
 * other two methods.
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
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class TranscodeWebServicePremium : System.Web.Services.WebService
    {
        private ILog log = LogFactory.Create();
        /// <summary>
        /// Each service instance builds its own handler, and with it its own Database.
        /// </summary>
        private TranscodeHandlerPremium handler = new TranscodeHandlerPremium();

        [WebMethod]
        public int VideoIdentified(string guid, string title, string fileName, string fileSize, int width, int height, string videoCodec, string audioCodec, int videoBitrate, int audioBitrate, string containerFormat, int duration, string thumbnailUrl, string downloadUrl, string hlsUrl, string hdsUrl)
        {
            try
            {
                // -1 means either an exception or a GUID already seen, while 1 means the handler
                // created and locked a new row.
                return handler.Identified(guid, title, fileName, fileSize, width, height, videoCodec, audioCodec, videoBitrate, audioBitrate, containerFormat, duration, thumbnailUrl, downloadUrl, hlsUrl, hdsUrl, "Identified");
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Transcode Identified");
                return -1;
            }
        }

        [WebMethod]
        public string VideoTranscoded(string guid)
        {
            try
            {
                return handler.Transcoded(guid);
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Transcoded");
                // Any string other than "Succeeded" signals failure, whether it came from the
                // handler or from a caught exception.
                return ex.Message;
            }
        }

        [WebMethod]
        public string VideoErrored(string guid, int clientId, string fileName, string message)
        {
            try
            {
                return handler.Errored(guid, fileName, message);
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Transcode Errored");
                return ex.Message;
            }
        }

         
    }

}
