<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ErrorPage404" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<asp:Panel ID="NetworkPanel" runat="server"></asp:Panel>
<uc:AdControl ID="adpos_bottom" runat="server" />
<h1><%= contentItem?.display_name_headline %></h1>
<%= contentItem?.story %>
</asp:Content>
