<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.TertiaryMenuControl" %>
<asp:Panel ID="MagazinePanel" runat="server">
  <asp:Repeater ID="RepeaterNav" runat="server" OnItemDataBound="RepeaterNav_ItemDataBound"><ItemTemplate>
    <a href="<%# Eval("url") %>"><%# Eval("display_name_headline") %></a>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="MagazinePremiumPanel" runat="server">
  <asp:Repeater ID="MagazinePremiumPanelRepeater1" runat="server" OnItemDataBound="MagazinePremiumPanelRepeaterNav_ItemDataBound"><ItemTemplate>
    <a href="<%# Eval("url") %>"><%# Eval("display_name_headline") %></a>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="NetworkPanel" runat="server">
  <asp:Repeater ID="NetworkRepeaterNav" runat="server"><ItemTemplate>
    <a href="<%# HttpUtility.HtmlAttributeEncode(Eval("url") + "") %>"><%# HttpUtility.HtmlEncode(Eval("display_name_headline") + "") %></a>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="MicrositePanel" runat="server">
  <asp:Repeater ID="MicrositeRepeaterNav" runat="server"><ItemTemplate>
    <a href="<%# HttpUtility.HtmlAttributeEncode(Eval("url") + "") %>"><%# HttpUtility.HtmlEncode(Eval("display_name_headline") + "") %></a>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PortalPanel" runat="server">
  <asp:Literal ID="portalMenuLiteral" runat="server" />
</asp:Panel>
<asp:Panel ID="WithFourthMenuPanel" runat="server">
  <asp:Literal ID="menuLiteral" runat="server" />
</asp:Panel>
