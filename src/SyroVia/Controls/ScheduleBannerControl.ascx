<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ScheduleBannerControl" %>
<asp:Literal ID="scheduletabs" runat="server" />
<asp:Literal ID="scheduleHTML" runat="server" />
<asp:Literal ID="portalscheduletabs" runat="server" />
<asp:Literal ID="portalscheduleHTML" runat="server" />
<asp:Literal ID="scheduleDayHTML" runat="server" />
