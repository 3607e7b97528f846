/*
 * A user control with an empty Page_Load, so its output comes only from its markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SyroVia.Controls
{
    public partial class VideoPlayerTopV9 : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
