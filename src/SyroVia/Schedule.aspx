<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.SchedulePage" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<asp:Literal ID="scheduletabs" runat="server" />
<asp:Literal ID="scheduleHTML" runat="server" />
<uc:AdControl ID="adpos_bottomA" runat="server" />
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" Visible="false" />
</asp:Content>
