<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowVideoDetail" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingControl" Src="~/Controls/VideoListingControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="AdControl1" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="PageHeader_Network" runat="server">
</div>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<div id="VideoPlayerControl2" runat="server">
</div>
<asp:Literal ID="relatedvideos" runat="server" />
<div id="PageHeader_Mag" runat="server">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Literal ID="FilterSelectHTML" runat="server" />
<uc:VideoListingControl ID="VideoListingControl1" runat="server" />
<uc:AdControl ID="adpos_bottomB" runat="server" />
<uc:VideoListingControl ID="VideoListingControl" runat="server" />
<asp:Panel ID="panel_not_found" runat="server" Visible="false">
</asp:Panel>
<uc:AdControl ID="adpos_bottomA" runat="server" />
</asp:Content>
