<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideosByGenreControl" %>
<asp:Panel ID="VideoListingPanel" runat="server">
  <asp:Panel ID="networkVideoListingPanel" runat="server">
    <asp:Literal ID="SubGenreSelectHTML" runat="server" />
    <asp:Literal ID="videoHtml" runat="server" />
    <asp:Panel ID="LoadMorePanel" runat="server">
    </asp:Panel>
  </asp:Panel>
  <asp:Panel ID="magazineVideoPanel" runat="server">
    <asp:Repeater ID="VideoListingRepeater" runat="server"><ItemTemplate>
      <%# Eval("display_name_headline") %>
    </ItemTemplate></asp:Repeater>
    <asp:Button ID="LoadMoreButton" runat="server" Text="Load More" />
  </asp:Panel>
</asp:Panel>
