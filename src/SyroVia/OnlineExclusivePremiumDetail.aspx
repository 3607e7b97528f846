<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.OnlineExclusivePremiumDetail" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<div id="VideoPlayerSection" runat="server" Visible="false">
  <uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
</div>
<div id="ShowPromoSection" runat="server" Visible="false">
  <%= promoPageTitle %> <%= promoLinkText %>
</div>
<asp:Repeater ID="videoRepeater" runat="server" OnItemDataBound="videoRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="VideoHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="OtherYouMayLikeRepeater" runat="server"><ItemTemplate>
  <%# Eval("Title") %>
</ItemTemplate></asp:Repeater>
<% if (videoIsFree) { %><uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" Visible="false" /><% } %>
</asp:Content>
