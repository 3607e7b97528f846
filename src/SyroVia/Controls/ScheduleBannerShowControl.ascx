<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ScheduleBannerShowControl" %>
<div id="SchedHeader_network" runat="server">
</div>
<div id="SchedHeader_mag" runat="server">
</div>
<asp:Panel ID="schedulePanel_Network" runat="server">
  <asp:Literal ID="scheduleHTML" runat="server" />
</asp:Panel>
<asp:Panel ID="schedulePanel_Mag" runat="server">
  <asp:Literal ID="scheduleHTML_mag" runat="server" />
</asp:Panel>
