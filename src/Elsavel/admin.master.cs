/*
 * Master page for the admin screens, declaring its head, form and placeholder controls plus a
 * HasPlayer flag that content pages can set.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Elsavel
{
    public class compass_master_page : System.Web.UI.MasterPage
    {
        protected HtmlHead Head1;
        protected ContentPlaceHolder HeadPlaceHolder;
        protected HtmlForm form1;
        protected ContentPlaceHolder ContentPlaceHolder;
        protected ContentPlaceHolder JavascriptPlaceholder;

        public bool HasPlayer { get; set; }
    }
}
