<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ContentPages.ContentPage" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<asp:Panel ID="NetworkSubmenuPanel" runat="server"></asp:Panel>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<asp:Panel ID="MagazineMenuPanel" runat="server"></asp:Panel>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<asp:Literal ID="fourthMenu" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Panel ID="MagazinePremiumPanel" runat="server"></asp:Panel>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbPremium" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControlPremium" runat="server" />
<asp:Panel ID="PortalMenuPanel" runat="server"></asp:Panel>
<uc:SubMenuBreadcrumb ID="PortalSubMenuBreadcrumb" runat="server" />
<uc:TertiaryMenuControl ID="PortalTertiaryMenuControl" runat="server" />
<div id="VideoPlayerDiv" runat="server"></div>
<asp:Panel ID="NetworkPanel" runat="server"></asp:Panel>
<uc:AdControl ID="adpos_bottom" runat="server" />
<asp:Panel ID="panel_not_found" runat="server"></asp:Panel>
<div id="videowrapper" runat="server"></div>
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl1" runat="server" />
<h1><%= contentItem?.display_name_headline %></h1>
<%= contentItem?.story %>
</asp:Content>
