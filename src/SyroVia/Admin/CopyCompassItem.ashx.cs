/*
 * Handles an admin request that copies one Stories row, picked by the "id" request value, from the
 * database in the ConnectionString app setting to the one given by ConnectionString.Production. It
 * does this by running a single-row SELECT through Copier.
 */
using System.Web;
using System.Web.Script.Serialization;
using Elsavel;
using Elsavel.Data;
using Newtonsoft.Json;


namespace SyroVia.Admin
{
    public class CopyCompassItem : IHttpHandler
    {
        public string ServerEnvironment;
        public ILog log;
        public int CompassUserId { get; set; }
        public int CompassItemId { get; set; }

        public void ProcessRequest(HttpContext context)
        {
            log = LogFactory.Create();
            var id = context.Request["id"];
            var userid = context.Request["userid"];
            var server = context.Request["server"];
            var itemId = id.ToInt();

            context.Response.ContentType = "text/plain";
            context.Response.Write("Copying to production");

            // An id of zero or below skips the copy, so the response is only the message text.
            if (itemId > 0)
            {
                // itemId is a positive int, so the formatted query holds only digits. For id 42 it
                // reads "SELECT * FROM Stories WHERE Id = 42", and "Stories" is passed as the
                // table name.
                Copier copier = new Copier(global::System.Configuration.ConfigurationManager.AppSettings["ConnectionString"], ConnectionString.Production, string.Format("SELECT * FROM Stories WHERE Id = {0}", itemId), "Stories");
                copier.Copy();
            }
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
