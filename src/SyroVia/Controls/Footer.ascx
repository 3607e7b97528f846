<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.Footer" %>
<%@ Register TagPrefix="uc" TagName="SocialMenuControl" Src="~/Controls/SocialMenuControl.ascx" %>
<asp:Panel ID="magazineFooterPanel" runat="server">
  <asp:Literal ID="SocialLinks" runat="server" />
  <asp:Literal ID="FooterNavLiteral" runat="server" />
  <asp:Literal ID="CorporateLinks" runat="server" />
  <div id="magmenu" runat="server">
  </div>
  <asp:Literal ID="TheMagazineLinks" runat="server" />
  <asp:Literal ID="PrivacyMenuLiteral" runat="server" />
  <asp:Literal ID="copyrightLiteral" runat="server" />
  <asp:Literal ID="stickyfootermag" runat="server" />
</asp:Panel>
<asp:Panel ID="magazinePremiumFooterPanel" runat="server">
  <asp:Literal ID="SocailLinksPremium" runat="server" />
  <asp:Literal ID="FooterNavLiteralPremium" runat="server" />
  <asp:Literal ID="CorporateLinksPremium" runat="server" />
  <div id="magpremiummenu" runat="server">
  </div>
  <asp:Literal ID="TheMagazineLinksPremiuim" runat="server" />
  <asp:Literal ID="PrivacyLinksPremium" runat="server" />
  <asp:Literal ID="CopyrightLiteralPremium" runat="server" />
</asp:Panel>
<asp:Panel ID="networkFooterPanel" runat="server">
  <asp:Literal ID="networkMainMenuLiteral" runat="server" />
  <uc:SocialMenuControl ID="SocialMenuControl" runat="server" />
  <asp:Literal ID="MenuHeadline" runat="server" />
  <asp:Literal ID="MenuHeadline2" runat="server" />
  <asp:Literal ID="networkMenuLiteral" runat="server" />
  <asp:Literal ID="CorporateMenuHeadline" runat="server" />
  <asp:Literal ID="CorporateMenuHeadline2" runat="server" />
  <asp:Literal ID="networkCorpLiteral" runat="server" />
  <asp:Literal ID="networkPrivacyMenuLiteral" runat="server" />
  <asp:Literal ID="networkCopyrightLiteral" runat="server" />
  <asp:Literal ID="stickyfooternet" runat="server" />
</asp:Panel>
<asp:Panel ID="FooterMicrositePromoGlobal" runat="server">
  <asp:Literal ID="MicrositePrivacyMenuLiteral" runat="server" />
  <asp:Literal ID="copyrightMicrositeLiteral" runat="server" />
  <asp:Literal ID="stickyfootermicro" runat="server" />
</asp:Panel>
<asp:Panel ID="portalFooterPanel" runat="server">
  <asp:Literal ID="portalSocialLinks" runat="server" />
  <asp:Literal ID="PortalFooterNavLiteral" runat="server" />
  <asp:Literal ID="PortalCorporateLinks" runat="server" />
  <asp:Literal ID="PortalPrivacyMenuLiteral" runat="server" />
  <asp:Literal ID="PortalcopyrightLiteral" runat="server" />
</asp:Panel>
<asp:Literal ID="fixedadfooter" runat="server" />
