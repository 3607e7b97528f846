<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.MainNavigation" %>
<%@ Register TagPrefix="uc" TagName="ScheduleBannerControl" Src="~/Controls/ScheduleBannerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SocialMenuControl" Src="~/Controls/SocialMenuControl.ascx" %>
<asp:Panel ID="magazineMainNavPanel" runat="server">
  <asp:Literal ID="SocialLinks" runat="server" />
  <asp:Literal ID="MenuLinks" runat="server" />
  <asp:Literal ID="cludoOptionsMagLiteral" runat="server" />
</asp:Panel>
<asp:Panel ID="magazinePremiumMainNavPanel" runat="server">
  <asp:Literal ID="PremiumSocialLinks" runat="server" />
  <asp:Literal ID="PremiumMenuLinks" runat="server" />
  <asp:Literal ID="CludoCategoriesPremium" runat="server" />
</asp:Panel>
<asp:Panel ID="networkMainNavPanel" runat="server">
  <uc:SocialMenuControl ID="SocialMenuControl" runat="server" />
  <asp:Literal ID="MenuNavigation" runat="server" />
</asp:Panel>
<asp:Panel ID="micrositepromoMainNavPanel" runat="server">
  <asp:Literal ID="MenuLinksPromo" runat="server" />
</asp:Panel>
<asp:Panel ID="PortalMainNavPanel" runat="server">
  <uc:ScheduleBannerControl ID="ScheduleBannercontrol" runat="server" />
  <asp:Literal ID="cludoOptionsPortalLiteral" runat="server" />
  <asp:Literal ID="PortalMenuLinks" runat="server" />
  <asp:Literal ID="PortalSocialLinks" runat="server" />
</asp:Panel>
