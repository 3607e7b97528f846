<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HomePageTopCarousel" %>
<div id="topcarousel" runat="server">
  <asp:Repeater ID="homepageTopCarouselRepeater" runat="server" OnItemDataBound="homepageTopCarouselRepeater_ItemDataBound"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
</div>
<asp:Repeater ID="PortalPopularTVRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
