<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PodcastListingControl" %>
<asp:Panel ID="PodcastListingPanel" runat="server">
  <asp:Literal ID="PodcastListHtml" runat="server" />
</asp:Panel>
<asp:Panel ID="panel_not_found" runat="server">
</asp:Panel>
