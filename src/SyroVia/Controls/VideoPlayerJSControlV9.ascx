<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoPlayerJSControlV9" %>
<asp:Panel ID="VideoPlayerJSPanel" runat="server">
  <%= message %>
</asp:Panel>
