<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.AudioArticleListing" %>
<asp:Panel ID="AudioArticlePanel" runat="server">
  <asp:Literal ID="AudioArticlesListLiteral" runat="server" />
  <asp:Literal ID="SeeMoreHtml" runat="server" />
</asp:Panel>
