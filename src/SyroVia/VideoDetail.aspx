<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.VideoDetail" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerControl" Src="~/Controls/VideoPlayerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:VideoPlayerControl ID="VideoPlayerControl" runat="server" />
<asp:Panel ID="NetworkAdPanel" runat="server">
</asp:Panel>
<uc:AdControl ID="adpos_bottom" runat="server" />
<asp:Panel ID="panel_not_found" runat="server" Visible="false">
</asp:Panel>
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" Visible="false" />
</asp:Content>
