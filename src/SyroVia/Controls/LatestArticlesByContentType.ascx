<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.LatestArticlesByContentType" %>
<asp:Repeater ID="LatestByGenreRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
