<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ArticleListingRecommendedControl" %>
<asp:Repeater ID="ArticleListingRepeater" runat="server" OnItemDataBound="ArticlesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="gridClass" runat="server" />
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="CssNote" runat="server" />
  <asp:Literal ID="endrequest" runat="server" />
  <asp:Literal ID="ThumbnailLiteral" runat="server" />
  <asp:Literal ID="AltTextLiteral" runat="server" />
  <asp:Literal ID="ContentTypeLink" runat="server" />
  <asp:Literal ID="LinkHeadline" runat="server" />
  <asp:Literal ID="SponsorTeaserText" runat="server" />
  <asp:Literal ID="PolarAdUnit" runat="server" />
</ItemTemplate></asp:Repeater>
