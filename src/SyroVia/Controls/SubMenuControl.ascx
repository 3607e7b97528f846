<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.SubMenuControl" %>
<asp:Panel ID="magazinePanel" runat="server">
  <asp:Literal ID="SubMenuHtml" runat="server" />
  <asp:Repeater ID="RepeaterNav" runat="server"><ItemTemplate>
    <a href="<%# Eval("url") %>"><%# Eval("display_name_headline") %></a>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="networkPanel" runat="server">
  <asp:Literal ID="NetworkNavHtml" runat="server" />
</asp:Panel>
<asp:Panel ID="micrositePanel" runat="server">
  <asp:Literal ID="MicroSiteNavHtml" runat="server" />
</asp:Panel>
