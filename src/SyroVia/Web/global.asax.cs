/*
 * Provides a base class for Web API controllers with shared cache, logging and database access, a
 * token check, and small factories for status-coded responses. The extension methods return the
 * same message they change, so a reply can be built in one chain such as
 * Response.Ok200().Header(name, value).Body(text).
 */
using System.Web;
using System.Web.Http;
using System.Web.Optimization;
using Elsavel.Data;
using Elsavel;
using Google.Apis.Indexing.v3.Data;
using Newtonsoft.Json;
using System.IO;
using MySqlConnector;
using SyroVia.Web;
using System.Net.Http;
using System.Net;

namespace SyroVia.Web
{
    public class ElsavelApiController : ApiController
    {
        protected Elsavel.ICache cache;
        protected ILog log;
        protected Database db;

        /// <summary>
        /// Without a cache argument an AspNetCache is created, and the Database receives that same
        /// cache instance.
        /// </summary>
        public ElsavelApiController(ICache cache = null)
        {
            if (cache == null) cache = new AspNetCache();
            this.cache = cache;
            log = LogFactory.Create();
            db = new Database(null, cache);
        }

        protected bool ValidateToken(string token)
        {
            // This is exact, case-sensitive equality, so null or any other string returns false.
            return token == "<api-token>";
        }
    }

    public static class Response
    {
        /// <summary>
        /// Each call returns a new message, so headers or a body set on one reply never carry into
        /// another.
        /// </summary>
        public static Ok200          Ok200()          { return new Ok200();          }
        public static NoContent204   NoContent204()   { return new NoContent204();   }
        public static BadRequest400  BadRequest400()  { return new BadRequest400();  }
        public static NotFound404    NotFound404()    { return new NotFound404();    }

    }

    public class Ok200 : HttpResponseMessage
    {
        public Ok200() : base(HttpStatusCode.OK) { }
    }

    public class NoContent204 : HttpResponseMessage
    {
        public NoContent204() : base(HttpStatusCode.NoContent) { }
    }

    public class BadRequest400 : HttpResponseMessage
    {
        public BadRequest400() : base(HttpStatusCode.BadRequest) { }
    }

    public class NotFound404 : HttpResponseMessage
    {
        public NotFound404() : base(HttpStatusCode.NotFound) { }
    }

    public static class HttpResponseMessageExtensions
    {
        public static HttpResponseMessage Header(this HttpResponseMessage response, string name, string value)
        {
            // Headers.Add rejects content headers such as Content-Type; those belong on Content
            // once Body has set it.
            response.Headers.Add(name, value);
            return response;
        }

        public static HttpResponseMessage Body(this HttpResponseMessage response, string body)
        {
            // StringContent replaces any earlier Content and defaults to text/plain with UTF-8.
            response.Content = new StringContent(body);
            return response;
        }
    }
}
