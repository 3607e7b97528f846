<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HomePageNewsletterSignup" %>
<asp:Panel ID="newsletterPanel" runat="server">
  <%= Title %>
</asp:Panel>
<asp:Panel ID="PoralNewsletterPanel" runat="server">
  <%= Title %>
</asp:Panel>
