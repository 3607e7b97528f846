using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Elsavel.Data;

namespace Elsavel
{
    public partial class compass_photopack : System.Web.UI.MasterPage
    {


    }
}
