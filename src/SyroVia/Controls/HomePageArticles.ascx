<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HomePageArticles" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="AdControlMagSales" Src="~/Controls/AdControlMagSales.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TrendingVideos" Src="~/Controls/TrendingVideos.ascx" %>
<asp:Repeater ID="MagazineSalesPromosRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<div id="homepage_right_rail" runat="server">
</div>
<div id="sales_page_right_rail" runat="server">
  <uc:AdControlMagSales ID="adpos_rightSales" runat="server" />
</div>
<uc:ArticleListingControl ID="ArticleListingControlLatest" runat="server" />
<asp:Panel ID="ArticleListingControlPanelNoneFound" runat="server">
</asp:Panel>
<uc:AdControl ID="adpos_bottomA" runat="server" />
<asp:Repeater ID="OnlineExclusivePromoRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<uc:TrendingVideos ID="RecentVideosControl" runat="server" />
