namespace Elsavel
{
    public partial class article_sub_content_display_name
    {
        protected global::System.Web.UI.WebControls.Repeater WebsiteListRepeater;

        protected global::System.Web.UI.WebControls.Literal WebsiteName;

        protected global::System.Web.UI.WebControls.Repeater LPRepeater;
    }
}
