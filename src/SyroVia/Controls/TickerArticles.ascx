<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.TickerArticles" %>
<asp:Panel ID="TickerArticlesPanel" runat="server">
  <asp:Literal ID="TickerArticlesListLiteral" runat="server" />
</asp:Panel>
