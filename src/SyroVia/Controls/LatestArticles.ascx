<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.LatestArticles" %>
<asp:Repeater ID="LatestArticleList" runat="server" OnItemDataBound="ArticlesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="ContentTypeLink" runat="server" />
  <asp:Literal ID="SponsorBylineText" runat="server" />
  <%# Eval("link_headline") %>
</ItemTemplate></asp:Repeater>
