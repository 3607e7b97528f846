/*
 * Registers attribute routes first, then two conventional Web API routes in priority order.
 */
using System.Web.Http;

namespace EvleTra.Web
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Web API routes
            config.MapHttpAttributeRoutes();

            // The controllers' several GET actions are reached by name: /api/website/getfull?website_id=1.
            config.Routes.MapHttpRoute(
                name: "ActionApi",
                routeTemplate: "api/{controller}/{action}/{id}",
                defaults: new { id = RouteParameter.Optional },
                constraints: new { action = @"[A-Za-z]\w*" }
            );

            // Used when ActionApi does not match. In api/website/5, the segment 5 fails the
            // letter-first action constraint, so it is taken as the id here.
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
