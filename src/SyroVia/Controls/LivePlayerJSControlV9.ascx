<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.LivePlayerJSControlV9" %>
<asp:Panel ID="LivePlayerJSPanel" runat="server">
  <%= message %>
</asp:Panel>
