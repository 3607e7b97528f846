<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.EditorialSeeMore" %>
<div id="addiv0" runat="server"></div>
<asp:Repeater ID="ArticleListingRepeater" runat="server" OnItemDataBound="ArticlesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="endrequest" runat="server" />
  <asp:Literal ID="endrequestA" runat="server" />
  <asp:Literal ID="LinkHeadline" runat="server" />
  <asp:Literal ID="SponsorTeaserText" runat="server" />
  <asp:Literal ID="ThumbnailLiteral" runat="server" />
  <asp:Literal ID="HeroLiteral" runat="server" />
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="ContentTypeLink" runat="server" />
</ItemTemplate></asp:Repeater>
<div id="addiv" runat="server">
  <asp:Literal ID="SeeMoreJSONPremium" runat="server" />
</div>
<asp:Literal ID="SeeMoreJSON" runat="server" />
<div id="addivPortal" runat="server">
  <asp:Literal ID="SeeMoreJSONPortal" runat="server" />
</div>
<asp:Repeater ID="ArticleListingRepeater_Portal" runat="server" OnItemDataBound="ArticleListingRepeater_Portal_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="portalEndRequest" runat="server" />
  <asp:Literal ID="articleGenre" runat="server" />
  <asp:Literal ID="PillText" runat="server" />
  <asp:Literal ID="Headline" runat="server" />
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="ThumbnailLiteral1" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="ArticleListingRepeater_Premium" runat="server" OnItemDataBound="ArticleListingRepeater_Premium_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="HeadlinePremium" runat="server" />
  <asp:Literal ID="Isfree" runat="server" />
  <asp:Literal ID="articleSubGenre" runat="server" />
  <asp:Literal ID="isVideoMagPremium" runat="server" />
  <asp:Literal ID="isVideoMag" runat="server" />
  <asp:Literal ID="ThumbnailLiteralPremium" runat="server" />
</ItemTemplate></asp:Repeater>
