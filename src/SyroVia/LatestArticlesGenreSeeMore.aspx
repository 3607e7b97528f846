<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.LatestArticlesGenreSeeMore" %>
<div id="addiv" runat="server"></div>
<asp:Repeater ID="ArticleListingRepeater_Portal" runat="server" OnItemDataBound="ArticleListingRepeater_Portal_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="PillText" runat="server" />
  <asp:Literal ID="articleGenre" runat="server" />
  <asp:Literal ID="Headline" runat="server" />
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="ThumbnailLiteral1" runat="server" />
  <asp:Literal ID="endrequest" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Literal ID="SeeMoreJSON" runat="server" />
