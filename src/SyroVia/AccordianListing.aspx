<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.AccordianListing" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<h1><%= _Title %></h1>
<%= Story %>
</asp:Content>
