<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PersonalityHostControl" %>
<asp:Panel ID="PersonalityHostControlPanel" runat="server">
  <%= promo != null ? promo.display_name_headline : "" %>
</asp:Panel>
<asp:Panel ID="panel_not_found" runat="server">
</asp:Panel>
