<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.TrendingVideos" %>
<asp:Repeater ID="TrendingVideoRepeater" runat="server" OnItemCreated="MicroTrendingVideoRepeater_ItemCreated"><ItemTemplate>
  <asp:Literal ID="Pill" runat="server" />
  <asp:Literal ID="VideoGenreURLMicro" runat="server" />
  <asp:Literal ID="VideoGenreName" runat="server" />
  <asp:Literal ID="VideoGenreURL" runat="server" />
  <asp:Literal ID="VideoFriendlyURL" runat="server" />
  <asp:Literal ID="VideoFriendlyURL2" runat="server" />
  <asp:Literal ID="VideoFriendlyURL3" runat="server" />
  <asp:Literal ID="VideoFriendlyURL4" runat="server" />
  <asp:Literal ID="VideoFriendlyURL5" runat="server" />
  <asp:Literal ID="VideoFriendlyURL6" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="TrendingVideoRepeater2" runat="server" OnItemCreated="PortalTrendingVideoRepeater_ItemCreated"><ItemTemplate>
  <asp:Literal ID="Pill2" runat="server" />
  <asp:Literal ID="VideoGenreURLPortal" runat="server" />
  <asp:Literal ID="VideoFriendlyURL4" runat="server" />
  <asp:Literal ID="VideoFriendlyURL5" runat="server" />
  <asp:Literal ID="VideoFriendlyURL6" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="PopularVideoRepeater" runat="server" OnItemCreated="TrendingVideoRepeater_ItemCreated"><ItemTemplate>
  <asp:Literal ID="VideoGenreURLMag" runat="server" />
  <asp:Literal ID="VideoGenreURLNet" runat="server" />
  <asp:Literal ID="VideoFriendlyURL" runat="server" />
  <asp:Literal ID="VideoFriendlyURL2" runat="server" />
  <asp:Literal ID="VideoFriendlyURL3" runat="server" />
  <asp:Literal ID="VideoFriendlyURL4" runat="server" />
  <asp:Literal ID="VideoGenreTitle" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="OnlineExclusiveEpisodeRepeater" runat="server" OnItemCreated="OnlineExclusiveEpisodeRepeater_ItemCreated"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="PopularVideosPremium" runat="server" OnItemCreated="PremiumPopularVideosRepeater_ItemCreated"><ItemTemplate>
  <asp:Literal ID="VideoFriendlyURLPremium" runat="server" />
  <asp:Literal ID="VideoFriendlyURLPremium2" runat="server" />
  <asp:Literal ID="show_dvd_thumbnail_image" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="CantMissVideoRepeater" runat="server" OnItemCreated="PremiumCantMissVideoRepeater_ItemCreated"><ItemTemplate>
  <asp:Literal ID="VideoFriendlyURLCantMiss" runat="server" />
  <asp:Literal ID="VideoFriendlyURLCantMiss2" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
