<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoListingOneSubGenreorSubTopic" %>
<%@ Register TagPrefix="uc" TagName="PagerControl" Src="~/Controls/PagerControl.ascx" %>
<div id="messageSection" runat="server">
  <asp:Literal ID="Message" runat="server" />
</div>
<asp:Literal ID="PopularVidosHtml" runat="server" />
<uc:PagerControl ID="PagerControl" runat="server" />
