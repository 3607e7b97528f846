<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PromoCarouselControl" %>
<asp:Panel ID="MagazinePanel" runat="server">
  <asp:Repeater ID="MagazineOnlineExclusivePromoRepeater" runat="server"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="MagazinePremiumPanel" runat="server">
  <asp:Repeater ID="MagazinePremiumOnlineExclusivePromoRepeater" runat="server"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
