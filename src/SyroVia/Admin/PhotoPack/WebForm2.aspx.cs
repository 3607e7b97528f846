/*
 * Upload test page: on postback it writes each uploaded file's encoded name to the response and
 * into the Message input, then redirects to webform2.aspx with the name as the message query
 * value.
 */
namespace SyroVia.Admin.PhotoPack
{
    using System;
    using System.Web.UI;

    public partial class WebForm2 : System.Web.UI.Page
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
                Message.Value = "There were " + transferredFilesCount + " files transferred";
                foreach (string f in Request.Files)
                {
                    var success = false;
                    var file = Request.Files[f];
                    var fileName = file.FileName;
                    Response.Write("<br>" + Server.HtmlEncode(fileName));

                    Message.Value += "<br>" + fileName;

                    // Response.Redirect with one argument ends the current response, so the loop
                    // stops at the first file.
                    Response.Redirect("webform2.aspx?message=" + fileName);
                }
            }
        }
    }
}
