/*
 * Defines an ASP.NET page class whose load handler does nothing; its only other member is a
 * protected head control field.
 */
using System;
using System.Web;
using System.Web.UI;
using Elsavel;
using Elsavel.Data;
using System.Web.Script.Serialization;

namespace Elsavel
{  
    public class AkamaiFormTest : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;

        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
        
        
    }
}
