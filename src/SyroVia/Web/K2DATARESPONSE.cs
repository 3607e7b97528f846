/*
 * Reply of the request endpoint. Only K2STATUS is read from XML; STATUSMESSAGE is set in code.
 */
using System.Xml.Serialization;

namespace SyroVia.Web
{
    #region Request
    public class K2DATARESPONSE
    {
        public string K2STATUS { get; set; }
        [XmlIgnore]
        public string STATUSMESSAGE { get; set; }
    }

    #endregion Request        
}
