/*
 * Code-behind for a page holding header, navigation, two text boxes and a submit button; both
 * handlers are empty, so the markup alone decides what the page shows.
 */
namespace SyroVia.Admin.PhotoPack
{
    using System;
    using SyroVia.Admin.PhotoPack.controls;

    public partial class _default : System.Web.UI.Page
    {
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void submit_Click(object sender, EventArgs e)
        {
        }
    }
}
