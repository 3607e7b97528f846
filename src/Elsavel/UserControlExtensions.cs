using System.IO;
using System.Text;
using System.Web.UI;

namespace Elsavel
{
    public static class UserControlExtensions
    {
        /// <summary>
        /// Render a server user control and return its content as a string
        /// </summary>
        /// <param name="control">The UserControl object to operate upon</param>
        public static string ToRenderedStringWinner( this UserControl control )
        {
            StringBuilder html = new StringBuilder();
            var textWriter = new StringWriter( html );
            var htmlWriter = new HtmlTextWriter( textWriter );
            // Rendering goes straight into the builder through the writers, so its contents after
            // this call are the full control output.
            control.RenderControl( htmlWriter );
            return html.ToString();
        }
    }
}
