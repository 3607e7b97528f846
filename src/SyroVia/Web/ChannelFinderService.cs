/*
 * Finds TV providers and channel numbers for a network and zip code by posting an XML request to
 * an external endpoint and deserializing the reply into K2DATA. Get first maps the network name to
 * a client id. An unknown network returns a FAILED response without any HTTP call.
 */
using System.IO;
using System.Net;
using System.Security;
using System.Xml.Serialization;
using Elsavel;

namespace SyroVia.Web
{
    public class ChannelFinderService
    {
        /// <summary>
        /// Plain concatenation, so the ViewerlinkXmlApi setting needs a trailing slash: a base
        /// ending in "/api/" gives "/api/collectXML.asp".
        /// </summary>
        readonly string url = System.Configuration.ConfigurationManager.AppSettings["ViewerlinkXmlApi"] + "collectXML.asp";

        public K2DATA Get(string network, string zipCode)
        {
            var client = K2Client.For(network);
            if (client == null)
            {
                return new K2DATA
                {
                    K2STATUS = "FAILED",
                    STATUSMESSAGE = "NOT-APPROVED-CLIENT"
                };
            }

            var rawXml = GetRawXml(client.Id, zipCode);
            
            var serializer = new XmlSerializer(typeof(K2DATA));
            var rsp = (K2DATA)serializer.Deserialize(new StringReader(rawXml));
            // Provider names arrive URL-encoded and are decoded in place, so "Foo%20TV" or
            // "Foo+TV" becomes "Foo TV".
            if (rsp.PROVIDER != null)
                foreach (var provider in rsp.PROVIDER)
                    provider.NAME = System.Web.HttpUtility.UrlDecode(provider.NAME);

            return rsp;
        }

        public string GetRawXml(string k2ClientId, string zipCode)
        {
            // SecurityElement.Escape turns markup characters into entities, e.g. "A&B" becomes
            // "A&amp;B", so caller text stays element content.
            var reqBody = $@"<?xml version=""1.0"" encoding=""UTF-8""?>
<K2DATACOLLECTOR>
    <CLIENT>{SecurityElement.Escape(k2ClientId)}</CLIENT>
    <ZIPCODE>{SecurityElement.Escape(zipCode)}</ZIPCODE>
</K2DATACOLLECTOR>";
            return WebRequest.Create(url).PostXml(reqBody).ReadToEnd();
        }
    }
}
