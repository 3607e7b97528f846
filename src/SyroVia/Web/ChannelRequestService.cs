/*
 * Sends a viewer's channel request to an external XML endpoint and returns the parsed status. Get
 * resolves the network to an approved client id, has GetRawXml build and post the body, and
 * deserializes the reply into K2DATARESPONSE. Unknown networks return FAILED without contacting
 * the endpoint. HTTP and deserialization exceptions propagate to the caller.
 */
using System.IO;
using System.Net;
using System.Security;
using System.Web;
using System.Xml.Serialization;
using Elsavel;

namespace SyroVia.Web
{
    public class ChannelRequestService
    {
        /// <summary>
        /// Uses the same base setting as the channel finder, with "UserXML.asp" appended.
        /// </summary>
        readonly string url = System.Configuration.ConfigurationManager.AppSettings["ViewerlinkXmlApi"] + "UserXML.asp";

        public K2DATARESPONSE Get(
            string network,
            string K2UserId, string firstName, string lastName, string emailAddress, string zip,
            string provider, string optin, string source, string crisis, string city, string state)
        {
            var client = K2Client.For(network);
            if (client == null)
            {
                return new K2DATARESPONSE
                {
                    K2STATUS = "FAILED",
                    STATUSMESSAGE = "NOT-APPROVED-CLIENT"
                };
            }

            var rawXml = GetRawXml(client.Id, K2UserId, firstName, lastName, emailAddress, zip, provider, optin, source, crisis, city, state);

            var serializer = new XmlSerializer(typeof(K2DATARESPONSE));
            // K2DATARESPONSE ignores STATUSMESSAGE during deserialization, so only K2STATUS is
            // taken from the reply.
            return (K2DATARESPONSE)serializer.Deserialize(new StringReader(rawXml));
        }

        public string GetRawXml(
            string k2ClientId,
            string K2UserId, string firstName, string lastName, string emailAddress, string zip,
            string provider, string optin, string source, string crisis, string city, string state)
        {
            // Every value is entity-escaped. A null argument escapes to null and interpolates as
            // an empty string, so an omitted field is sent as an empty element such as
            // <CITY></CITY>. The indentation inside the literal is sent as-is, but it comes after
            // the XML declaration, so the document stays well-formed.
            var reqBody = $@"<?xml version=""1.0"" encoding=""UTF-8""?>
            <K2DATACOLLECTOR>
                <CLIENT>{SecurityElement.Escape(k2ClientId)}</CLIENT>
                <K2USERID>{SecurityElement.Escape(K2UserId)}</K2USERID>
                <FIRSTNAME>{SecurityElement.Escape(firstName)}</FIRSTNAME>
                <LASTNAME>{SecurityElement.Escape(lastName)}</LASTNAME>
                <CITY>{SecurityElement.Escape(city)}</CITY>
                <STATE>{SecurityElement.Escape(state)}</STATE>
                <EMAILADDRESS>{SecurityElement.Escape(emailAddress)}</EMAILADDRESS>
                <ZIPCODE>{SecurityElement.Escape(zip)}</ZIPCODE>
                <PROVIDER>{SecurityElement.Escape(provider)}</PROVIDER>
                <OPTIN>{SecurityElement.Escape(optin)}</OPTIN>
                <SOURCE>{SecurityElement.Escape(source)}</SOURCE>
                <CRISIS>{SecurityElement.Escape(crisis)}</CRISIS>
            </K2DATACOLLECTOR>";
            var rspStream = WebRequest.Create(url).PostXml(reqBody);
            return rspStream.ReadToEnd();
        }
    }
}
