<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.MagazineBrowse" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<div id="PastIssueListingSection" runat="server"></div>
<asp:Literal ID="PastIssueListingHtml" runat="server" />
<asp:Panel ID="panel_not_found" runat="server"></asp:Panel>
<h1><%= linkHeadline %></h1>
<%= story %>
</asp:Content>
