<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ArticleListingControl" %>
<asp:Repeater ID="ArticleListingRepeater" runat="server" OnItemDataBound="ArticlesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="CssNote" runat="server" />
  <asp:Literal ID="endrequest" runat="server" />
  <asp:Literal ID="ImageOverlayLiteral" runat="server" />
  <asp:Literal ID="ThumbnailLiteral" runat="server" />
  <asp:Literal ID="HeroLiteral" runat="server" />
  <asp:Literal ID="AltTextLiteral" runat="server" />
  <asp:Literal ID="ContentTypeLink" runat="server" />
  <asp:Literal ID="LinkHeadline" runat="server" />
  <asp:Literal ID="SponsorTeaserText" runat="server" />
  <asp:Literal ID="PolarAdUnit" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="ArticleListingRepeater_MicrositePromo" runat="server" OnItemDataBound="ArticleListingRepeater_MicrositePromo_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="ImageOverlayLiteral1" runat="server" />
  <asp:Literal ID="ThumbnailLiteral1" runat="server" />
  <asp:Literal ID="Headline" runat="server" />
  <asp:Literal ID="RightA" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="ArticleListingLatestRepeater_Premium" runat="server" OnItemDataBound="ArticleListingRepeater_Premium_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="itemClass" runat="server" />
  <asp:Literal ID="height" runat="server" />
  <asp:Literal ID="width" runat="server" />
  <asp:Literal ID="isVideoMag" runat="server" />
  <asp:Literal ID="isVideoMagPremium" runat="server" />
  <asp:Literal ID="ImageOverlayLiteralPremium" runat="server" />
  <asp:Literal ID="ThumbnailLiteralPremium" runat="server" />
  <asp:Literal ID="articleSubGenre" runat="server" />
  <asp:Literal ID="Isfree" runat="server" />
  <asp:Literal ID="HeadlinePremium" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="ArticleListingAllPremium" runat="server" OnItemDataBound="ArticleListingRepeater_Premium_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="itemClass" runat="server" />
  <asp:Literal ID="height" runat="server" />
  <asp:Literal ID="width" runat="server" />
  <asp:Literal ID="isVideoMag" runat="server" />
  <asp:Literal ID="isVideoMagPremium" runat="server" />
  <asp:Literal ID="ImageOverlayLiteralPremium" runat="server" />
  <asp:Literal ID="ThumbnailLiteralPremium" runat="server" />
  <asp:Literal ID="articleSubGenre" runat="server" />
  <asp:Literal ID="Isfree" runat="server" />
  <asp:Literal ID="HeadlinePremium" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="ArticleListingRepeater_PortalLatest" runat="server" OnItemDataBound="ArticleListingRepeater_Portal_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="isVideoMag" runat="server" />
  <asp:Literal ID="ImageOverlayLiteralPortal" runat="server" />
  <asp:Literal ID="ThumbnailLiteral1" runat="server" />
  <asp:Literal ID="HeroLiteral" runat="server" />
  <asp:Literal ID="PillText" runat="server" />
  <asp:Literal ID="articleGenre" runat="server" />
  <asp:Literal ID="Headline" runat="server" />
  <asp:Literal ID="Teaser" runat="server" />
  <asp:Literal ID="Teaser2" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="ArticleListingRepeater_PortalRecommended" runat="server" OnItemDataBound="ArticleListingRepeater_Portal_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="isVideoMag" runat="server" />
  <asp:Literal ID="ImageOverlayLiteralPortal" runat="server" />
  <asp:Literal ID="ThumbnailLiteral1" runat="server" />
  <asp:Literal ID="HeroLiteral" runat="server" />
  <asp:Literal ID="PillText" runat="server" />
  <asp:Literal ID="articleGenre" runat="server" />
  <asp:Literal ID="Headline" runat="server" />
  <asp:Literal ID="Teaser" runat="server" />
  <asp:Literal ID="Teaser2" runat="server" />
</ItemTemplate></asp:Repeater>
