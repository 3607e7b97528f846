<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.MagazineIssueDetail" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="magazine_listing_layout" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Literal ID="BylineandPostedDate" runat="server" />
<div id="readfullbutton" runat="server"><a href="<%= relatedArticleUrl %>">Read full article</a></div>
<h1><%= PageTitle %></h1>
</asp:Content>
