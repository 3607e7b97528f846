<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoListingControl" %>
<%@ Register TagPrefix="uc" TagName="PagerControl" Src="~/Controls/PagerControl.ascx" %>
<asp:Panel ID="VideoListingPanel" runat="server">
  <asp:Panel ID="networkVideoListingPanel" runat="server">
    <asp:Literal ID="videoHtml" runat="server" />
    <asp:Panel ID="ShowVideoSeeMorePanel" runat="server">
    </asp:Panel>
    <asp:Panel ID="LiveVideoSeeMorePanel" runat="server">
    </asp:Panel>
  </asp:Panel>
  <% if (!networkVideoListingPanel.Visible && !portalVideoListingPanel.Visible && !portalFullVideoListingPanel.Visible) { %>
  <asp:Literal ID="videoHtmlMag" runat="server" />
  <% } %>
  <div id="seeMorediv" runat="server">
  </div>
  <div id="seeAlldiv" runat="server">
  </div>
  <div id="pagerSection" runat="server">
    <uc:PagerControl ID="PagerControl" runat="server" />
  </div>
  <asp:Panel ID="portalVideoListingPanel" runat="server">
    <asp:Literal ID="portalVideoHtml" runat="server" />
    <div id="portalSeeAllTopGenreVideos" runat="server">
    </div>
    <div id="portalSeeAllVideos" runat="server">
    </div>
    <div id="portalLoadMoreVideos" runat="server">
    </div>
  </asp:Panel>
  <asp:Panel ID="portalFullVideoListingPanel" runat="server" Visible="false">
    <asp:Literal ID="portalAllGenreVidosHtml" runat="server" />
    <div id="portalSeeAllGenreVideos" runat="server">
    </div>
    <div id="PortalLoadMore" runat="server">
    </div>
    <div id="portalSeeAll" runat="server">
    </div>
  </asp:Panel>
</asp:Panel>
