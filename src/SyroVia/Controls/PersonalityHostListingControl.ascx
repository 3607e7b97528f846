<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PersonalityHostListingControl" %>
<asp:Panel ID="PersonalityListingPanel" runat="server">
  <asp:Panel ID="networkPersonalityPanel" runat="server">
    <asp:Repeater ID="PersonalityRepeater" runat="server"><ItemTemplate>
      <%# Eval("display_name_headline") %>
    </ItemTemplate></asp:Repeater>
  </asp:Panel>
  <asp:Panel ID="magazinePersonalityPanel" runat="server">
    <asp:Repeater ID="PersonalityRepeater_Mag" runat="server" OnItemCreated="PersonalityRepeater_Mag_ItemCreated"><ItemTemplate>
      <%# Eval("display_name_headline") %>
    </ItemTemplate></asp:Repeater>
  </asp:Panel>
  <asp:Panel ID="PortalPersonalityPanel" runat="server">
    <asp:Repeater ID="PersonalityRepeater_portal" runat="server"><ItemTemplate>
      <%# Eval("display_name_headline") %>
    </ItemTemplate></asp:Repeater>
  </asp:Panel>
</asp:Panel>
