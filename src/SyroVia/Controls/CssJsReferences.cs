/*
 * Supplies a default stylesheet path and image folder for the page markup, and marks the rendered
 * output as publicly cacheable for 4800 seconds.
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
    public class CssJsReferences : BaseUserControl
    {
        public string cssfile;
        public string imgfolder;
        public string websiteType;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            BasePage website = BasePage;
            // Expiry is 80 minutes after load, and SetValidUntilExpires(true) stops the ASP.NET
            // output cache from discarding the entry on a client no-cache request.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            // Only null triggers the default, so an empty string supplied from markup stays empty.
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
