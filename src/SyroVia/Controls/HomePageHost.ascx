<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HomePageHost" %>
<%= openTag %>
<asp:Repeater ID="HostsPromoRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<%= closedTag %>
<asp:Repeater ID="HostsTeaserRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
