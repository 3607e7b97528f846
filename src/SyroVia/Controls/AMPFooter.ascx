<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.AMPFooter" %>
<asp:Panel ID="magazineFooterPanel" runat="server">
  <asp:Literal ID="FooterNavLiteral" runat="server" />
  <asp:Literal ID="TheMagazineLinks" runat="server" />
  <asp:Literal ID="CorporateLinks" runat="server" />
  <asp:Literal ID="SocialLinks" runat="server" />
  <asp:Literal ID="PrivacyMenuLiteral" runat="server" />
  <asp:Literal ID="copyrightLiteral" runat="server" />
</asp:Panel>
<asp:Panel ID="magazinePremiumFooterPanel" runat="server">
</asp:Panel>
<asp:Panel ID="networkFooterPanel" runat="server">
</asp:Panel>
<asp:Panel ID="FooterMicrositePromoGlobal" runat="server">
</asp:Panel>
<asp:Panel ID="portalFooterPanel" runat="server">
</asp:Panel>
