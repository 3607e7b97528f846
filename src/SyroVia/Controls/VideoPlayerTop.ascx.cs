/*
 * Code-behind for a user control whose Page_Load is empty, so it adds no server-side behaviour to
 * the control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace SyroVia.Controls
{
    public partial class VideoPlayerTop : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
