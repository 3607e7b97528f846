<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoPlayerJSControl" %>
<asp:Panel ID="VideoPlayerJSPanel" runat="server">
  <%= message %>
</asp:Panel>
