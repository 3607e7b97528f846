<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.video_edit_thumnail" MasterPageFile="~/Admin/admin.master" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<% if (videoItem != null) { %><h1><%: videoItem.display_name_headline %></h1><% } %>
<%= season_episode_html %>
<asp:Panel ID="panel_not_found" runat="server" Visible="false">Video not found.</asp:Panel>
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" Visible="false" />
</asp:Content>
