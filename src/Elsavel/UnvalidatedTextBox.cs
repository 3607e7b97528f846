/*
 * Text box that reads its posted value from the unvalidated form collection, so ASP.NET request
 * validation is skipped for that field.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Elsavel
{
    public class UnvalidatedTextBox : System.Web.UI.WebControls.TextBox
    {
        protected override bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            return base.LoadPostData(postDataKey, HttpContext.Current.Request.Unvalidated.Form);
        }
    }
}
