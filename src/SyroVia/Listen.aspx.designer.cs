namespace SyroVia
{

	public partial class Listen
	{
		protected SyroVia.Controls.AdControl headerscript;

		protected SyroVia.Controls.AudioTopMultiple AudioTopmultiple;

		protected SyroVia.Controls.MainNavigation MainNavigationControl;

		protected SyroVia.Controls.AdControl adpos_top;

		protected SyroVia.Controls.AdControl adpos_mid;

		protected System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Mag;

		protected SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;

		protected SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;

		protected System.Web.UI.WebControls.Repeater PodcastPromoRepeater;

		protected SyroVia.Controls.AudioArticleListing AudioArticleListingControl;
	}
}
