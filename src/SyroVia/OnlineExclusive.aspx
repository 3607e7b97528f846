<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.OnlineExclusive" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="ShowAboutControl" Src="~/Controls/ShowAboutControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ShowVideoPlayerControl" Src="~/Controls/ShowVideoPlayerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<div id="SchedHeader_mag" runat="server"></div>
<div id="PageHeader_Network" runat="server"></div>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<asp:Literal ID="FilterSelectHTML" runat="server" />
<asp:Repeater ID="videoRepeaterPremium" runat="server" OnItemDataBound="videoRepeaterPremium_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="PremiumVideoHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<uc:ShowVideoPlayerControl ID="ShowVideoPlayerControl" runat="server" />
<div id="NoVideos" runat="server"></div>
<asp:Repeater ID="videoRepeater" runat="server" OnItemDataBound="videoRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="VideoHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="videoRepeaterNetwork" runat="server" OnItemDataBound="videoRepeaterNetwork_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="VideoHTML" runat="server" />
  <asp:Literal ID="NetworkVideoHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<uc:ShowAboutControl ID="ShowAbout" runat="server" />
<div id="hostsection" runat="server"></div>
<asp:Repeater ID="PersonalityRepeater_Mag" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="PersonalityRepeater_Network" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
</asp:Content>
