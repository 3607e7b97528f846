/*
 * Code-behind for a master page with an empty load handler and a settable HasPlayer flag.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SyroVia
{
    public partial class Site_iFrame : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        public bool HasPlayer { get; set; }
    }
}
