<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HomePagePremium" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingFeatured" Src="~/Controls/ArticleListingFeatured.ascx" %>
<%@ Register TagPrefix="uc" TagName="TrendingVideos" Src="~/Controls/TrendingVideos.ascx" %>
<uc:ArticleListingFeatured ID="TopCarousel" runat="server" />
<uc:ArticleListingControl ID="ArticleListingControlLatest" runat="server" />
<asp:Repeater ID="OnlineExclusivePromoRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<uc:TrendingVideos ID="TrendingVideosControl" runat="server" />
