/*
 * Page code-behind with an empty Page_Load, so loading the page runs no code from this class.
 */
using System;
using System.Net.Http;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Elsavel;

namespace SyroVia
{
    public partial class sitemap_news : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
