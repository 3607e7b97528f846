using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SyroVia.Controls;

namespace SyroVia
{
    public partial class OnlineExclusive
    {
        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected HtmlGenericControl SchedHeader_mag;
        protected HtmlGenericControl PageHeader_Network;
        protected SubMenuControl SubMenuControl;
        protected Literal FilterSelectHTML;
        protected Repeater videoRepeaterPremium;
        protected ShowVideoPlayerControl ShowVideoPlayerControl;
        protected HtmlGenericControl NoVideos;
        protected Repeater videoRepeater;
        protected Repeater videoRepeaterNetwork;
        protected ShowAboutControl ShowAbout;
        protected HtmlGenericControl hostsection;
        protected Repeater PersonalityRepeater_Mag;
        protected Repeater PersonalityRepeater_Network;
    }
}
