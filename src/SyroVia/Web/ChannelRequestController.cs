using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Xml.Serialization;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    /// <summary>
    /// Channel-request endpoints. One forwards the request to the Viewerlink user service; the
    /// other stores it locally.
    /// </summary>
    public class ChannelRequestController : ApiController
    {
        private ILog log = LogFactory.Create();

        /// <summary>
        /// This query sends the viewer requests to our middle layer.
        /// This query can be also be used to validate their user if they are already registered.
        /// </summary>
        public K2DATARESPONSE Get(
            string network,
            string K2UserId,
            string firstName, string lastName, string emailAddress, string zip, string provider,
            string optin, string source, string crisis, string city, string state)
        {
            // Any exception becomes K2STATUS "FAILED" with the message in STATUSMESSAGE; an
            // unknown network gives NOT-APPROVED-CLIENT.
            try
            {
                var service = new ChannelRequestService();
                return service.Get(network, K2UserId, firstName, lastName, emailAddress, zip, provider, optin, source, crisis, city, state);
            }
            catch (Exception exception)
            {
                log.Exception(exception, "Channel Request");

                return new K2DATARESPONSE
                {
                    K2STATUS = "FAILED",
                    STATUSMESSAGE = "Exception: " + exception.Message
                };
            }
        }

        /// <summary>
        /// This query saves requests sent from the website to the database, not using the middle layer.
        /// This query returns back the K2USERID.
        /// </summary>
        public int RequestSave(
            string network,
            string firstName, string lastName, string emailAddress,
            string provider, string submittedFrom, string country, string state, string zip, string city)
        {
            try
            {
                Database db = new Database();
                // Argument order differs from the parameter order: zip and city come before state.
                // This follows SaveRequestForm's signature.
                return db.SaveRequestForm(network, firstName, lastName, emailAddress, provider, submittedFrom, country, zip, city, state);
            }
            catch (Exception exception)
            {
                log.Exception(exception, "Saving Request Form to DB Failed.");
                return 0;
            }
        }        
    }
}
