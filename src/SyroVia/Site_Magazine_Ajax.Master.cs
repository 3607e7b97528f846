/*
 * Bare master page that only supplies the AJAXArea content placeholder.
 */
using System;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class Site_Magazine_Ajax : System.Web.UI.MasterPage
    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }

    }
}
