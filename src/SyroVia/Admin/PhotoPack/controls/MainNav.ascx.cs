/*
 * Navigation control whose create-pack button appears only when the hosting page turns ShowCreate
 * on.
 */
namespace SyroVia.Admin.PhotoPack.controls
{
    using System;

    public partial class MainNav : System.Web.UI.UserControl
    {
        public bool ShowCreate { get; set; }

        public int compass_userid { get; set; }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // ShowCreate defaults to false, so the button stays visible only if the host sets it
            // to true before this Load runs.
            if (!ShowCreate)
                createPack.Visible = false;
        }
    }
}
