/*
 * Supplies a default stylesheet path and image folder for the page markup to read, and marks the
 * rendered output as publicly cacheable for 4800 seconds.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Elsavel;
using System.Web.Configuration;

namespace SyroVia.Controls
{
    public class AMPCssReferences : BaseUserControl
    {
        public string cssfile;
        public string imgfolder;
        public string websiteType;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            BasePage website = BasePage;
            // Expiry is 80 minutes after load, and SetValidUntilExpires(true) stops the ASP.NET
            // output cache from dropping the entry when a client sends a no-cache request.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            // Defaults apply only to null, so an empty string set from markup is kept.
            if (cssfile == null)
            {
                cssfile = "/magazine/css/base-gaa.css";
            }

            if (imgfolder == null)
            {
                imgfolder = "/magazine/css/torralix";
            }
        }
    }
}
