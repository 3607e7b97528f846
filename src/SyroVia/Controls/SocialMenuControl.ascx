<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.SocialMenuControl" %>
<asp:Repeater ID="RepeaterNav" runat="server"><ItemTemplate>
  <a href="<%# Eval("url") %>"><%# Eval("display_name_headline") %></a>
</ItemTemplate></asp:Repeater>
