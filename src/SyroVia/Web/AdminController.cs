/*
 * Web API controller for admin actions: its POST route copies one Stories row, chosen by id, from
 * the database in the ConnectionString app setting to ConnectionString.Production through Copier.
 */
using System.Configuration;
using System.Web;
using System.Web.Http;
using System.Web.Security;
using Elsavel.Data;

namespace SyroVia.Web
{
	public class AdminController : ElsavelApiController
	{
        public class CopyToProductionRequest
        {
            public int id { get; set; }
        }

        [HttpPost, Route("api/AdminController/copytoproduction")]
        public void CopyToProduction([FromBody]CopyToProductionRequest request)
        {
            new Copier(
                System.Configuration.ConfigurationManager.AppSettings["ConnectionString"], 
                ConnectionString.Production, 
                string.Format("SELECT * FROM Stories WHERE Id = {0}", request.id), 
                "Stories")
            .Copy();
        }

        public string Cookie(string name)
		{
			// Returns null when there is no request or no cookie with that name.
			return HttpContext.Current.Request?.Cookies[name]?.Value;
		}
	}
}
