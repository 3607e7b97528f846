<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.MicroSiteScheduleListingControl" %>
<asp:Repeater ID="ScheduleRepeater" runat="server" OnItemDataBound="ScheduleRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="ScheduleName" runat="server" />
  <asp:Literal ID="ScheduleName2" runat="server" />
  <asp:Literal ID="dayLinks" runat="server" />
  <asp:Literal ID="startingDate" runat="server" />
  <asp:Literal ID="FullScheduleLiteral" runat="server" />
  <asp:Literal ID="EpisodesLiteral" runat="server" />
</ItemTemplate></asp:Repeater>
