<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.MagazineSubscribeListing" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumb" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<div id="OtherMagazineSubscribeSection" runat="server"></div>
<asp:Literal ID="SubscribeLiteral" runat="server" />
<asp:Repeater ID="MagazineSubscribeRepeater" runat="server"><ItemTemplate>
  <%# Eval("title") %>
</ItemTemplate></asp:Repeater>
<div id="SpecialInterestMagazineSubscribeSection" runat="server"></div>
<asp:Literal ID="BuyMagazinesLiteral" runat="server" />
<asp:Repeater ID="MagazineBuyRepeater" runat="server"><ItemTemplate>
  <%# Eval("title") %>
</ItemTemplate></asp:Repeater>
</asp:Content>
