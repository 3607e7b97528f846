namespace SyroVia
{

    public partial class ShowPhotos
    {
        protected global::SyroVia.Controls.AdControl headerscript;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl leaderboard;

        protected global::SyroVia.Controls.SubMenuControl SubMenuControl;

        protected global::SyroVia.Controls.PhotoGalleryListingControl PhotoGalleryListingControl;

        protected global::SyroVia.Controls.AdControl leaderboard2;
    }
}
