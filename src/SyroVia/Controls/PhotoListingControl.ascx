<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PhotoListingControl" %>
<asp:Panel ID="PhotoControlPanel" runat="server">
  <asp:Repeater ID="PhotoRepeater" runat="server"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
