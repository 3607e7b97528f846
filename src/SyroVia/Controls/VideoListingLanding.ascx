<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoListingLanding" %>
<asp:Panel ID="MagazinePremiumLayout" runat="server">
  <asp:Panel ID="FeatureTrendingPanel" runat="server">
    <asp:Literal ID="FeaturedVideoLiteral" runat="server" />
  </asp:Panel>
  <asp:Literal ID="PopularVidosHtml" runat="server" />
  <asp:Literal ID="LoadMorePopular" runat="server" />
  <asp:Literal ID="CategoryVideosHTML" runat="server" />
</asp:Panel>
<asp:Panel ID="MagazineLayout" runat="server">
  <asp:Literal ID="RecentVideoHTML" runat="server" />
</asp:Panel>
