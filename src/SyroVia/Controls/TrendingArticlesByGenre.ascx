<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.TrendingArticlesByGenre" %>
<asp:Repeater ID="TrendingByGenreRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
