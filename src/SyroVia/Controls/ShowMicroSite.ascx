<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ShowMicroSite" %>
<%@ Register TagPrefix="uc" TagName="PortalMagazineSubscribe" Src="~/Controls/PortalMagazineSubscribe.ascx" %>
<%@ Register TagPrefix="uc" TagName="WarMode" Src="~/Controls/WarMode.ascx" %>
<uc:WarMode ID="WarMode" runat="server" />
<asp:Repeater ID="ArticleListingRepeater" runat="server" OnItemDataBound="ArticleListingRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="ThumbnailLiteral1" runat="server" />
  <asp:Literal ID="PillText" runat="server" />
  <asp:Literal ID="articleGenre" runat="server" />
  <asp:Literal ID="genrelistingurl1" runat="server" />
  <asp:Literal ID="Headline" runat="server" />
  <asp:Literal ID="Teaser" runat="server" />
  <asp:Literal ID="Teaser2" runat="server" />
</ItemTemplate></asp:Repeater>
<div id="seemore" runat="server">
</div>
<div id="video_of_day" runat="server">
</div>
<asp:Repeater ID="TrendingVideoRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<div id="personalitiesSection" runat="server">
  <asp:Repeater ID="HostsTeaserRepeater" runat="server"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
</div>
<div id="getmagazineSection" runat="server">
  <uc:PortalMagazineSubscribe ID="SubscribeMagazineControl" runat="server" />
</div>
