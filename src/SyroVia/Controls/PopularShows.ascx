<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PopularShows" %>
<asp:Repeater ID="PopularShowsMOTVRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
