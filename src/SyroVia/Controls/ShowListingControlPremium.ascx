<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ShowListingControlPremium" %>
<asp:Literal ID="ShowListingHtml" runat="server" />
<asp:Literal ID="PremiumShowListingHtmlPart1" runat="server" />
<div id="MidPagePromoPanel" runat="server">
</div>
<asp:Literal ID="PremiumShowListingHtmlPart2" runat="server" />
