<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowVideoListing" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="ShowVideoPlayerControl" Src="~/Controls/ShowVideoPlayerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingControl" Src="~/Controls/VideoListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<div id="PageHeader_Network" runat="server">
</div>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<div id="PageHeader_Mag" runat="server">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Panel ID="panel_not_found" runat="server" Visible="false">
</asp:Panel>
<uc:ShowVideoPlayerControl ID="ShowVideoPlayerControl" runat="server" />
<uc:VideoListingControl ID="VideoListingControl" runat="server" />
<asp:Panel ID="NetworkPanel" runat="server">
</asp:Panel>
<uc:AdControl ID="leaderboard2" runat="server" />
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" />
</asp:Content>
