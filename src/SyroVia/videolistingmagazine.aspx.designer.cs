namespace SyroVia
{
	public partial class VideoListingMagazine
	{
		public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
		protected global::SyroVia.Controls.AdControl headerscript;
		protected global::SyroVia.Controls.AdControl rectangle1;
		protected global::SyroVia.Controls.AdControl rectangle2;
		protected global::SyroVia.Controls.AdControl rectangle3;
		protected global::SyroVia.Controls.AdControl rectangle4;
		protected global::SyroVia.Controls.VideoPlayerTop VideoPlayerTop;
		protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
		protected global::SyroVia.Controls.AdControl adpos_top;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl magazine_listing_layout;
		protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;
		protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;
		protected global::SyroVia.Controls.FourthLevelDropDownMenu FourthLevelDropDownMenuControl;
		protected global::System.Web.UI.WebControls.Literal fourthMenu;
		protected global::System.Web.UI.WebControls.Panel magazineVideoListingPanel;
		protected global::SyroVia.Controls.VideoListingAllSubGenre VideoListingAllSubGenre;
		protected global::SyroVia.Controls.VideoListingAllSubGenreTopic VideoListingAllSubGenreTopic;
		protected global::SyroVia.Controls.VideoListingOneSubGenreorSubTopic VideoListingOneSubGenreorSubTopic;
		protected global::SyroVia.Controls.VideoListingLanding VideoListingLanding;
		protected global::SyroVia.Controls.VideoListingControl VideoListingControl;
		protected global::System.Web.UI.WebControls.Repeater VideoLandingMagRepeater;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl moreToWatchFromGenre;
		protected global::System.Web.UI.WebControls.Literal moretowatchHTML;
		protected global::System.Web.UI.WebControls.Panel NoVideosPanel;
		protected global::System.Web.UI.WebControls.Literal Message;
		protected global::SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl;
	}
}
