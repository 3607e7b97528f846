<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.LeftRailMenuControl" %>
<asp:Repeater ID="LeftRailMenuRepeater" runat="server"><ItemTemplate>
  <a href="<%# Eval("url") %>"><%# Eval("display_name_headline") %></a>
</ItemTemplate></asp:Repeater>
