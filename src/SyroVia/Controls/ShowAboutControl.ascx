<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ShowAboutControl" %>
<asp:Panel ID="ShowAboutPanel_Network" runat="server">
  <%= Title %>
</asp:Panel>
<asp:Panel ID="ShowAboutPanel_Mag" runat="server">
  <%= Title %>
</asp:Panel>
