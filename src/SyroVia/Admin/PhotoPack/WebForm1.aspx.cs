/*
 * Echoes a multi-file upload: on postback it writes the number of files received, then each file
 * name, to the Message label; a first load does nothing.
 */
namespace SyroVia.Admin.PhotoPack
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public partial class WebForm1 : System.Web.UI.Page
    {
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                var transferredFilesCount = Request.Files.Count;
                Message.Text = "There were " + transferredFilesCount + " files transferred";
                foreach (string f in Request.Files)
                {
                    var success = false;
                    var file = Request.Files[f];
                    var fileName = file.FileName;
                    // Names are HTML-encoded because the label's text is emitted as HTML, which
                    // the <br> tags also rely on.
                    Message.Text += "<br>" + Server.HtmlEncode(fileName);
                }
            }
        }
    }
}
