/*
 * Fetches a module's page data over HTTP and maps the reply onto plain classes. Response holds
 * modules, each Module holds contentData entries, and each entry wraps one Gist of display fields.
 */
using System.Collections.Generic;
using Elsavel.FluentHttp;

namespace SyroVia.ViewLift.PagesApi
{
    public class Api
    {
        public Response Get(string moduleId)
        {
            string siteUrl = System.Configuration.ConfigurationManager.AppSettings["ViewLiftPagesApi"];
            // moduleId is appended directly to the ViewLiftPagesApi app setting with no separator,
            // so that setting must end exactly where the id begins.
            string httpUrl = string.Format("{0}{1}", siteUrl,moduleId);
            return Http.Get(httpUrl)
                .ReadResponse(false)
                .As<Response>();
        }
    }
    public class Response
    {
        public string id;
        public string title;
        public int moduleCount;
        public List<Module> modules;
    }

    public class Module
    {
        public string id;
        public string title;
        public List<ContentData> contentData;
    }

    public class ContentData
    {
        public Gist gist;
    }

    public class Gist
    {
        public string id;
        public string title;
        public string description;
        public string videoImageUrl;
        public string permalink;
    }
}
