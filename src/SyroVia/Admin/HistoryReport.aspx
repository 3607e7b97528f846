<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.HistoryReport" %>
<html><head><title>History Report</title></head><body>
<form id="form1" runat="server">
<input type="text" id="transID" runat="server" />
<h1><asp:Literal ID="compassItem" runat="server" /></h1>
<asp:Literal ID="Message" runat="server" />
<asp:Panel ID="HistoryResults" runat="server" Visible="false"><table>
<asp:Repeater ID="historyResultsRepeater" runat="server" OnItemDataBound="historyResultsRepeater_ItemDataBound"><ItemTemplate>
<tr id="htrow" runat="server"><td><%# Eval("ID") %></td><td><%# Eval("transdate") %></td><td><%# HttpUtility.HtmlEncode(Eval("action") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("revision") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("editedBy") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("websiteName") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("infotypeName") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("LinkLine") + "") %></td>
<td><asp:LinkButton ID="compareBtn" runat="server" Text="Compare" PostBackUrl='<%# "HistoryReportCompare.aspx?action=compare&compassid=" + Eval("compassID") + "&fromID=" + Eval("ID") %>' /></td></tr>
</ItemTemplate></asp:Repeater></table></asp:Panel>
</form>
</body></html>
