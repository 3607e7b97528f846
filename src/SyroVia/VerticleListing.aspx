<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.VerticleListing" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="magazine_listing_layout" runat="server">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Repeater ID="articleRepeater" runat="server" OnItemDataBound="articlerepeater_ItemDataBound"><ItemTemplate>
  <%# Eval("link_headline") %>
  <asp:Literal ID="forecastURL" runat="server" />
  <asp:Literal ID="forecastURL1" runat="server" />
  <asp:Literal ID="forecastURL2" runat="server" />
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="target" runat="server" />
</ItemTemplate></asp:Repeater>
</asp:Content>
