using System.Web;

namespace Elsavel
{
    /// <summary>
    /// Response.WriteLine, which Compass_Info_Entry_Builder uses to report each step: the text and a line break.
    /// </summary>
    public static class HttpResponseExtensions
    {
        public static void WriteLine(this HttpResponse response, string text)
        {
            response.Write(text + "<br/>");
        }
    }
}
