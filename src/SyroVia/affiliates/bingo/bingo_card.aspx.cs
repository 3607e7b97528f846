/*
 * Sends a stored PDF as a download on every request, clearing any buffered output first and ending
 * the response so no page markup follows.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace SyroVia.affiliates.bingo {
    public partial class bingo_card : System.Web.UI.Page {
        protected void Page_Load(object sender, EventArgs e) {
            string fileName = "BingoCard.pdf";
            HttpResponse response = HttpContext.Current.Response;
            response.ClearContent();
            response.Clear();
            response.ContentType = "application/pdf";
            // The browser is offered the name BingoCard.pdf rather than the stored file's name.
            response.AddHeader("Content-Disposition", "attachment; filename=" + fileName + ";");
            response.TransmitFile(Server.MapPath("~/bingo/BIngoCard_v03.pdf"));
            response.Flush();
            // Response.End stops page processing by throwing ThreadAbortException.
            response.End();
        }
    }
}
