<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.OnlineExclusiveHosts" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<%= ShowTitle %>
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<div id="HostList_Mag" runat="server">
  <asp:Repeater ID="MagazineHostDetailRepeater" runat="server"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
</div>
<div id="mp_article01" runat="server">
  <asp:Repeater ID="PremiumHostRepeater" runat="server"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
</div>
<uc:AdControl ID="adpos_mid" runat="server" />
</asp:Content>
