<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.MidPagePromo" %>
<asp:Panel ID="MidPagePromoPanel" runat="server">
  <%= Title %>
</asp:Panel>
