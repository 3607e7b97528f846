/*
 * Declares an empty class whose only member is a parameterless constructor, so it holds no state
 * and performs no work.
 */
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.Compilation;
using System.Web.Configuration;
using System.Web.Http.Controllers;
using System.Web.Http.Hosting;
using System.Net.Http.Headers;
using System.Net.Http;
using Elsavel.Data;
using Elsavel;
using SyroVia.Web;

namespace SyroVia.Admin.Authentication
{
    public class compass_base_page_photopack
    {

        public compass_base_page_photopack()
        {
        }

    }
}
