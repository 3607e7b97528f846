using Elsavel;
using Newtonsoft.Json.Linq;

namespace SyroVia.Web
{
    /// <summary>
    /// Client IP address
    /// </summary>
    public class IpData
    {
        /// <summary>
        /// Holds the address as text, or "failed" when the lookup threw.
        /// </summary>
        public string ip { get; set; }
        
    }
}
