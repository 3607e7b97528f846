<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.FooterMagazineGlobal" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="LatestArticlesByContentType" Src="~/Controls/LatestArticlesByContentType.ascx" %>
<%@ Register TagPrefix="uc" TagName="PortalMagazineSubscribe" Src="~/Controls/PortalMagazineSubscribe.ascx" %>
<div id="FromOurFamilySection" runat="server">
  <uc:ArticleListingControl ID="FromOurFamilyArticleListing" runat="server" />
</div>
<div id="getmagazineSection" runat="server">
  <uc:PortalMagazineSubscribe ID="OtherMagazineControl" runat="server" />
  <div id="otherMagBtn" runat="server">
  </div>
</div>
<div id="specialinterestSection" runat="server">
  <uc:PortalMagazineSubscribe ID="SpecialInterestMagazineControl" runat="server" />
</div>
<uc:AdControl ID="adpos_bottom" runat="server" />
<div id="moreToWatch" runat="server">
</div>
<uc:LatestArticlesByContentType ID="LatestArticlesByContentType" runat="server" />
<asp:Repeater ID="RepeaterMoreYouMayBeInterested" runat="server"><ItemTemplate>
  <a href="<%# Eval("url") %>"><%# Eval("display_name_headline") %></a>
</ItemTemplate></asp:Repeater>
