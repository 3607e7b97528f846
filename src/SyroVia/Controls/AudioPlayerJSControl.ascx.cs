/*
 * A user control whose Page_Load is empty, so its code-behind adds no server-side work beyond the
 * UserControl base class.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using Elsavel.Data;
using Elsavel;
using System.Data.SqlClient;

namespace SyroVia.Controls
{
    public partial class AudioPlayerJSControl : System.Web.UI.UserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }



    }
}
