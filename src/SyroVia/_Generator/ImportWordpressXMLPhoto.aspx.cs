/*
 * Starts a server-side photo import for one fixed site. Page_Load builds PathsPhoto from the
 * application root, whose constructor creates the code-output folders if they are missing. It then
 * calls a stored procedure in the CompassConnectionStringASPNET database with the site name, site
 * ID and a null batch GUID, and writes a completion marker once Execute returns. getBetween
 * returns the text between two markers.
 */
using System;
using System.Linq;
using Elsavel;
using Elsavel.Data;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.XPath;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace SyroVia._Generator
{
    public class ImportWordpressXMLPhoto : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected DropDownList WebsiteIDDropdownList;
        protected DropDownList ImportFile;

        private int WebsiteID = 294701;
        private String WebsiteName = "Sample Archery Magazine";
        private String websiteWPCode = "4-BWG";

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write("Reading with XmlReader");

            PathsPhoto paths = null;
            paths = new PathsPhoto(Server.MapPath("~"));

            Database Database = new Elsavel.Data.Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
            Database.Sproc("import_wordpress_photos_to_compass_torriria").Parameter("@website_name",this.WebsiteName)
                .Parameter("@WEBSITE_ID", WebsiteID)
                .Parameter("@batchguid", null).Execute();
            Response.Write("IMPORT COMPLETE");
        }

        /// <summary>
        /// Returns the text between the first strStart and the next strEnd after it, or "" when
        /// either marker is absent or strEnd occurs only before strStart.
        /// </summary>
        public static string getBetween(string strSource, string strStart, string strEnd)
        {
            if (strSource.Contains(strStart) && strSource.Contains(strEnd))
            {
                int Start = (strSource.IndexOf(strStart, 0)).ToInt() + (strStart.Length ).ToInt();
                int End = (strSource.IndexOf(strEnd, Start)).ToInt();
                if (End < Start)
                {
                    return "";
                }
                else
                {
                    return strSource.Substring(Start, End - Start);
                }
            }
            else
            {
                return "";
            }
        }
    }
}
