/*
 * Serves one live stream by id through LiveStreamService. A null result is turned into an
 * exception, so both that case and any failure are logged with the request URL and answered with a
 * blank LiveStream instead of an HTTP error.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class LiveStreamController : BaseController
    {
        [ActionName("GetById")]
        public LiveStream Get(int id)
        {
            try
            {
                var liveStream = new LiveStream();
                var liveStreamService = new LiveStreamService();

                liveStream = liveStreamService.GetLiveStreamById(id);

                if (liveStream == null)
                {
                    throw new Exception("An live stream was not returned.");
                }
                return liveStream;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Video Listing Error::" + ex.StackTrace + " :: referralurl=" + this.Request.RequestUri.AbsoluteUri);
                return new LiveStream();
            }
        }
    }
}
