/*
 * Reports the caller's IP address over Web API as an IpData object. The first entry of the
 * X-Forwarded-For header is preferred over the connection's remote address. Any exception is
 * logged and answered with ip set to "failed".
 */
using Elsavel;
using System;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Web;

namespace SyroVia.Web
{
    /// <summary>
    /// Returns the IP address of the calling client
    /// </summary>
    public class GetClientIpController : ApiController
    {
        ILog log = LogFactory.Create();

        public GetClientIpController(){
        }  

        /// <summary>
        /// Gets the client's IP address
        /// </summary>
        /// <returns>IpData object</returns>
        public IpData Get()
        {
            try {
                return GetIPAddress();
            }
            catch (Exception ex)
            {
                IpData err_data = new IpData();
                log.Exception(ex, "ip clietn retriever");
                err_data.ip = "failed";
                return err_data;
            }

        }
        
       

        protected IpData GetIPAddress()
        {
            // HttpContext.Current is null outside a request; the next line would then throw, and
            // Get would answer "failed".
            HttpContext context = System.Web.HttpContext.Current;
            // HTTP_X_FORWARDED_FOR holds a comma-separated chain when a request passed through
            // proxies. Only its first entry is kept, untrimmed; for example, "a, b" yields "a".
            string ipAddress = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];

            IpData ip_address_to_return = new IpData();

            if (!string.IsNullOrEmpty(ipAddress))
            {
                string[] addresses = ipAddress.Split(',');
                if (addresses.Length != 0)
                {
                    ip_address_to_return.ip = addresses[0];
                }
            }
            else
            {
                // REMOTE_ADDR, the address of the direct connection, is used only when the
                // forwarded header is absent or empty.
                ip_address_to_return.ip = context.Request.ServerVariables["REMOTE_ADDR"];
            }

            return ip_address_to_return;

        }
    }
}
