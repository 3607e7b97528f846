<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Video_iframeV9" MasterPageFile="~/Site_iFrame.Master" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerControlV9" Src="~/Controls/VideoPlayerControlV9.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControlV9" Src="~/Controls/VideoPlayerJSControlV9.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTopV9" Src="~/Controls/VideoPlayerTopV9.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:VideoPlayerTopV9 ID="VideoPlayerTop" runat="server" />
<uc:VideoPlayerControlV9 ID="VideoPlayerControl" runat="server" />
<uc:VideoPlayerJSControlV9 ID="VideoPlayerJSControl" runat="server" Visible="false" />
</asp:Content>
