<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.LatestDealsControl" %>
<asp:Repeater ID="LatestDealsRepeater" runat="server" OnItemDataBound="LatestDealsRepeater_ItemDataBound"><ItemTemplate>
  <%# Eval("link_headline") %>
</ItemTemplate></asp:Repeater>
