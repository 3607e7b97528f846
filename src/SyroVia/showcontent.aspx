<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowContent" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<div id="PageHeader_Network" runat="server">
</div>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<div id="PageHeader_Mag" runat="server">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<div id="ContentArea_Network" runat="server">
</div>
<div id="ContentArea_Mag" runat="server">
</div>
<%= ContentTitle %> <%= Teaser %> <%= Story %>
<uc:AdControl ID="adpos_bottomA" runat="server" />
</asp:Content>
