<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ForecastListingControl" %>
<asp:Repeater ID="LatestArticleList" runat="server" OnItemDataBound="ArticlesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="ForecastRegionName" runat="server" />
  <asp:Literal ID="ForecastRegionName2" runat="server" />
  <asp:Literal ID="Teaser" runat="server" />
</ItemTemplate></asp:Repeater>
