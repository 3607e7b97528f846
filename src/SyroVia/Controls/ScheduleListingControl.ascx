<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ScheduleListingControl" %>
<asp:Literal ID="scheduletabs" runat="server" />
<asp:Literal ID="scheduleHTML" runat="server" />
