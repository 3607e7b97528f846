<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ArticleListingFeatured" %>
<asp:Repeater ID="FeaturedRepeater" runat="server" OnItemDataBound="FeaturedRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="thumbnailImage" runat="server" />
  <%# Eval("link_headline") %>
</ItemTemplate></asp:Repeater>
