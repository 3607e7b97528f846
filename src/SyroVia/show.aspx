<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowPage" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="PersonalityHostListingControl" Src="~/Controls/PersonalityHostListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="PhotoListingControl" Src="~/Controls/PhotoListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ScheduleBannerShowControl" Src="~/Controls/ScheduleBannerShowControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ShowAboutControl" Src="~/Controls/ShowAboutControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ShowVideoPlayerControl" Src="~/Controls/ShowVideoPlayerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ValnoTixShowsControl" Src="~/Controls/ValnoTixShowsControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingControl" Src="~/Controls/VideoListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:AdControl ID="rectangle2" runat="server" />
<uc:AdControl ID="rectangle3" runat="server" />
<uc:AdControl ID="rectangle4" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="PageHeader_Network" runat="server">
</div>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<div id="PageHeader_Mag" runat="server">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Panel ID="WarmodePanel" runat="server">
</asp:Panel>
<uc:ScheduleBannerShowControl ID="ScheduleBannerShowControl" runat="server" />
<uc:ShowVideoPlayerControl ID="ShowVideoPlayerControl" runat="server" />
<uc:VideoListingControl ID="VideoListingControl" runat="server" />
<uc:AdControl ID="adpos_mid" runat="server" Visible="false" />
<uc:ShowAboutControl ID="ShowAboutControl" runat="server" />
<uc:PhotoListingControl ID="PhotoListingControl" runat="server" />
<uc:AdControl ID="adpos_bottomA" runat="server" />
<uc:PersonalityHostListingControl ID="PersonalityHostListingControl" runat="server" />
<asp:Panel ID="fullseasonsPromoPanel" runat="server">
</asp:Panel>
<asp:Panel ID="FullSeasonPromoPanel_Mag" runat="server">
</asp:Panel>
<uc:ValnoTixShowsControl ID="ValnoTixShowsControl1" runat="server" />
<asp:Panel ID="CoveragePanel" runat="server">
</asp:Panel>
<uc:ArticleListingControl ID="ArticleListingCoverage" runat="server" />
<asp:Panel ID="panel_not_found" runat="server">
</asp:Panel>
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" />
</asp:Content>
