<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.GroupSettingsPage" %>
<html><head><title>Group Settings</title></head><body>
<asp:Repeater ID="GroupRepeater" runat="server"><ItemTemplate><h2><%# HttpUtility.HtmlEncode(Container.DataItem + "") %></h2></ItemTemplate></asp:Repeater>
<table><asp:Repeater ID="SettingRepeater" runat="server"><ItemTemplate><tr><td><%# HttpUtility.HtmlEncode(Eval("Group") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("Key") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("Value") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("Description") + "") %></td></tr></ItemTemplate></asp:Repeater></table>
</body></html>
