<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.AMPMainNavigation" %>
<asp:Panel ID="magazineMainNavPanel" runat="server">
  <asp:Literal ID="MenuLinks" runat="server" />
</asp:Panel>
<asp:Panel ID="magazinePremiumMainNavPanel" runat="server">
</asp:Panel>
<asp:Panel ID="networkMainNavPanel" runat="server">
</asp:Panel>
<asp:Panel ID="PortalMainNavPanel" runat="server">
</asp:Panel>
