<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HomePagePortalSite" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="LatestDealsControl" Src="~/Controls/LatestDealsControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="PortalMagazineSubscribe" Src="~/Controls/PortalMagazineSubscribe.ascx" %>
<%@ Register TagPrefix="uc" TagName="TrendingArticlesByGenre" Src="~/Controls/TrendingArticlesByGenre.ascx" %>
<%@ Register TagPrefix="uc" TagName="TrendingVideos" Src="~/Controls/TrendingVideos.ascx" %>
<%@ Register TagPrefix="uc" TagName="WarMode" Src="~/Controls/WarMode.ascx" %>
<uc:WarMode ID="WarMode" runat="server" />
<asp:Repeater ID="TopTenHeadlinesRepeater" runat="server"><ItemTemplate>
  <asp:Literal ID="Pill" runat="server" />
  <%# Eval("link_headline") %>
</ItemTemplate></asp:Repeater>
<uc:ArticleListingControl ID="ArticleListingControlLatest" runat="server" />
<div id="video_of_day" runat="server">
</div>
<uc:TrendingVideos ID="TrendingVideosControl" runat="server" />
<uc:TrendingArticlesByGenre ID="TrendingArticlesByGenre" runat="server" />
<asp:Repeater ID="PodcastPromoRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="LiveEventRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<uc:LatestDealsControl ID="LatestDealsControl" runat="server" />
<div id="getmagazineSection" runat="server">
  <uc:PortalMagazineSubscribe ID="SubscribeMagazineControl" runat="server" />
</div>
