/*
 * Holds a FlashConfig handed in through Prepare so the user control's markup can read it through
 * the protected config field.
 */
namespace SyroVia.Controls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Elsavel;
    using Elsavel.Data;

    public partial class FlashConfigControl : System.Web.UI.UserControl
    {
        protected FlashConfig config;

        public void Prepare(FlashConfig config)
        {
            this.config = config;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
    }
}
