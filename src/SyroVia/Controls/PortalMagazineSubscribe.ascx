<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PortalMagazineSubscribe" %>
<asp:Repeater ID="SubscribeRepeater" runat="server"><ItemTemplate>
  <%# Eval("title") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="SubscribeRepeater2" runat="server"><ItemTemplate>
  <%# Eval("title") %>
</ItemTemplate></asp:Repeater>
