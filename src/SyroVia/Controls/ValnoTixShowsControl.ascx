<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ValnoTixShowsControl" %>
<div id="motvrefWrapper" runat="server">
  <asp:Repeater ID="WatchMoreSeriesRepeater" runat="server" OnItemDataBound="WatchMoreSeriesRepeater_ItemDataBound"><ItemTemplate>
    <asp:Literal ID="videoPermalinkLiteral" runat="server" />
    <asp:Literal ID="videoImageUrlLiteral" runat="server" />
  </ItemTemplate></asp:Repeater>
</div>
