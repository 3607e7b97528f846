<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HomePageOnlineExclusive" %>
<asp:Panel ID="OnlineExlusivesPanel" runat="server">
  <%= promoHTML %>
  <asp:Repeater ID="onlineExclusiveRepeater" runat="server" OnItemCreated="onlineExclusiveRepeater_ItemCreated"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
