<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ChannelFinder" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ChannelFinderControl" Src="~/Controls/ChannelFinderControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%= contentItem?.display_name_headline %></h1>
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:ChannelFinderControl ID="ChannelFinderControl" runat="server" />
</asp:Content>
