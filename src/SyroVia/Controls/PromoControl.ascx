<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PromoControl" %>
<asp:Panel ID="PromoControlPanel" runat="server">
  <%= promo != null ? promo.display_name_headline : "" %>
</asp:Panel>
<asp:Panel ID="PanelPromoNotFound" runat="server">
</asp:Panel>
