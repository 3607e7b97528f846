<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.EditorialAjax" %>
<asp:Repeater ID="ArticleListingRepeater" runat="server" OnItemDataBound="ArticlesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="endrequest" runat="server" />
  <asp:Literal ID="LinkHeadline" runat="server" />
  <asp:Literal ID="SponsorTeaserText" runat="server" />
  <asp:Literal ID="isVideo" runat="server" />
  <asp:Literal ID="ContentTypeLink" runat="server" />
</ItemTemplate></asp:Repeater>
