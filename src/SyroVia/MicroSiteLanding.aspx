<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.MicroSiteLanding" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="MicroSiteScheduleListingControl" Src="~/Controls/MicroSiteScheduleListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ShowMicroSite" Src="~/Controls/ShowMicroSite.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="WarMode" Src="~/Controls/WarMode.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:AdControl ID="rectangle2" runat="server" />
<uc:AdControl ID="rectangle3" runat="server" />
<uc:AdControl ID="rectangle4" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<uc:WarMode ID="WarMode" runat="server" />
<asp:Repeater ID="PromoRepeater" runat="server" OnItemDataBound="PromoRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="promoHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<div id="miniScheduleTabs" runat="server"></div>
<asp:Repeater ID="scheduleTabLinks" runat="server" OnItemDataBound="scheduleTabLinks_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="tabAnchor" runat="server" />
  <asp:Literal ID="ScheduleName" runat="server" />
  <asp:Literal ID="activeTab" runat="server" />
</ItemTemplate></asp:Repeater>
<uc:MicroSiteScheduleListingControl ID="MicroScheduleBanner" runat="server" />
<uc:ShowMicroSite ID="ShowMicroSite" runat="server" />
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" />
</asp:Content>
