/*
 * Page whose load handler does nothing, so it serves only its markup.
 */
using System;
using System.Web.UI;

namespace SyroVia.Admin
{
    public class super_admin : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
