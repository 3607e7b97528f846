namespace SyroVia.Admin.reports
{
    public partial class RecentVideoReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.CheckBoxList WebsiteBrandList;

        protected global::System.Web.UI.WebControls.TextBox txtTake;

        protected global::System.Web.UI.WebControls.Button Reset;

        protected global::System.Web.UI.WebControls.Button btnSubmit;

        protected global::System.Web.UI.WebControls.Button Export;
    }
}
