<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HostTop10Control" %>
<asp:Panel ID="IntroPanel" runat="server">
</asp:Panel>
<asp:Panel ID="AdPanel" runat="server">
  <asp:Literal ID="AdControlRectangle" runat="server" />
</asp:Panel>
<asp:Panel ID="MomentsIntroPanel" runat="server">
</asp:Panel>
<asp:Panel ID="HeroArticleListingPanel" runat="server">
</asp:Panel>
<asp:Repeater ID="articleRepeater" runat="server" OnItemCreated="articleRepeater_ItemCreated"><ItemTemplate>
  <%# Eval("link_headline") %>
</ItemTemplate></asp:Repeater>
