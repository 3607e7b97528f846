<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Video_iframe" MasterPageFile="~/Site_iFrame.Master" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerControl" Src="~/Controls/VideoPlayerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:VideoPlayerControl ID="VideoPlayerControl" runat="server" />
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" Visible="false" />
</asp:Content>
