using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace Elsavel.FluentHttp
{
    /// <summary>
    /// Small fluent HTTP client: Http.Get(url).ReadResponse(throwOnError).As&lt;T&gt;() sends the
    /// request, reads the body and maps the JSON body to T.
    /// </summary>
    public static class Http
    {
        public static HttpCall Get(string url) { return new HttpCall("GET", url); }
    }

    public class HttpCall
    {
        private readonly string method, url;

        public HttpCall(string method, string url) { this.method = method; this.url = url; }

        /// <summary>
        /// With throwOnError false, an error status still gives its body; otherwise it throws.
        /// </summary>
        public HttpResult ReadResponse(bool throwOnError)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse()) return new HttpResult(response);
            }
            catch (WebException ex) when (!throwOnError && ex.Response != null)
            {
                using (var response = (HttpWebResponse)ex.Response) return new HttpResult(response);
            }
        }
    }

    public class HttpResult
    {
        public int StatusCode { get; private set; }
        public string Body { get; private set; }

        public HttpResult(HttpWebResponse response)
        {
            StatusCode = (int)response.StatusCode;
            using (var reader = new StreamReader(response.GetResponseStream())) Body = reader.ReadToEnd();
        }

        public T As<T>() { return JsonConvert.DeserializeObject<T>(Body); }
    }
}
