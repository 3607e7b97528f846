/*
 * XML contract for the channel finder reply: a status, a user id, a message and repeated provider
 * entries, each with comma-separated channel lists.
 */
using System;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using Elsavel;



namespace SyroVia.Web
{
    #region Search

    public class K2DATA
    {
        public string K2STATUS { get; set; }
        public string K2USERID { get; set; }
        /// <summary>
        /// XmlElement makes each PROVIDER element sit directly under the root, with no wrapping
        /// element.
        /// </summary>
        [XmlElement]
        public List<PROVIDER> PROVIDER { get; set; }
        public string STATUSMESSAGE { get; set; }
    }

    public class PROVIDER
    {
        public string NAME { get; set; }
        public string STATUS { get; set; }
        public string CHANNEL { get; set; }
        public string HDCHANNEL { get; set; }
        public string WEBSITE { get; set; }

        /// <summary>
        /// Built fresh on each read and not trimmed: "5, 12" yields "5" and " 12".
        /// </summary>
        [XmlIgnore]
        public List<string> Channels =>
            CHANNEL.NotSet()
            ? new List<string>()
            : new List<string>(CHANNEL.Split(','));
        [XmlIgnore]
        public List<string> HDChannels =>
            HDCHANNEL.NotSet()
            ? new List<string>()
            : new List<string>(HDCHANNEL.Split(','));
    }
    #endregion Search
}
