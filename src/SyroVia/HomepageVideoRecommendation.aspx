<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.HomepageVideoRecommendation" %>
<asp:Repeater ID="VideoListingRepeater" runat="server" OnItemDataBound="VideoRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="LinkHeadline" runat="server" />
  <asp:Literal ID="ThumbnailLiteral" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Literal ID="SeeMoreJSON" runat="server" />
