namespace SyroVia.Admin.PhotoPack.controls
{
    using System;
    using Elsavel;
    using Elsavel.Data;
    using Newtonsoft.Json;
    using SyroVia.Admin.PhotoPack.controls;
    using SyroVia.Web;

    public partial class NewPhotoPack : System.Web.UI.UserControl
    {
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
          
        }
    }
}
