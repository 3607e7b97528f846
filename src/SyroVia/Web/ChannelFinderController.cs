using System;
using System.Net.Http;
using System.Web.Http;
using Elsavel;

namespace SyroVia.Web
{
    /// <summary>
    /// To search for channels in a particular area you need to know the Network and ZipCode
    /// Example Request:
    /// http://api.example/api/channelFinder/get?network=belvitro&amp;zipCode=33012
    /// </summary>
    public class ChannelFinderController : ApiController
    {
        /// <summary>
        /// Errors are logged here and returned as a K2DATA with K2STATUS "FAILED", not as an HTTP
        /// error.
        /// </summary>
        private ILog log = LogFactory.Create();

        /// <summary>
        /// This query uses the Viewerlink's EPG to find the channels in a particular Zip Code.
        /// </summary>
        /// <param name="network">
        /// This value must be one of the following:<br />
        /// belvitro - BelviTro<br />
        /// welrivio - WelriVio<br />
        /// torriria - DalmeDex
        /// </param>
        /// <param name="zipCode">Zipcode</param>
        public K2DATA Get(string network, string zipCode)
        {
            // An unknown network does not throw; the service returns a FAILED response with the
            // message NOT-APPROVED-CLIENT.
            try
            {
                var service = new ChannelFinderService();
                return service.Get(network, zipCode);
            }
            catch (Exception exception)
            {
                log.Exception(exception, "Channel Finder");

                // The exception message is sent to the caller inside STATUSMESSAGE.
                return new K2DATA
                {
                    K2STATUS = "FAILED",
                    STATUSMESSAGE = "Exception: " + exception.Message
                };
            }
        }

        /// <summary>
        /// This query uses the Viewerlink's EPG to find the channels in a particular Zip Code.
        /// </summary>
        /// <param name="k2ClientId">
        /// Here are a examples of what the value should look like:<br />
        /// F4EF159E - BelviTro<br />
        /// B9E02C1B - WelriVio<br />
        /// F6E3AFEF - DalmeDex<br />
        /// </param>
        /// <param name="zipCode">Your client must supply this value.</param>
        public HttpResponseMessage GetRawXml(string k2ClientId, string zipCode)
        {
            var service = new ChannelFinderService();
            var xml = service.GetRawXml(k2ClientId, zipCode);

            return new HttpResponseMessage
            {
                Content = new System.Net.Http.StringContent(xml)
            };
        }


    }
}
