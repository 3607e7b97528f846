<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.HistoryReportCompare" %>
<html><head><title>History Compare</title></head><body>
<h1><asp:Literal ID="RecordLinkline" runat="server" /></h1>
<asp:Literal ID="Message" runat="server" />
<asp:Panel ID="ComparePanel" runat="server" Visible="false"><table>
<asp:Repeater ID="fieldCompareRepeater" runat="server" OnItemCreated="fieldCompareRepeater_ItemCreated"><ItemTemplate><tr><td><%# HttpUtility.HtmlEncode(Eval("fieldName") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("fromString") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("toString") + "") %></td></tr></ItemTemplate></asp:Repeater>
</table></asp:Panel>
</body></html>
