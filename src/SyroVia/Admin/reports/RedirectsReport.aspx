<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.reports.RedirectsReport" %>
<html><head><title>Redirects Report</title></head><body>
<form id="form1" runat="server">
<asp:DropDownList ID="websiteid" runat="server" />
<asp:Button ID="Run" runat="server" Text="Run" OnClick="FilterSubmit_Click" />
</form>
<p><%= totalrecords %> redirects <%: filterwebsitename %></p>
<table><% foreach (var r in _RedirectsReport) { %><tr><td><%: r.websitename %></td><td><%: r.oldurl %></td><td><%: r.newurl %></td><td><%= r.oldcompassid %></td><td><%= r.newcompassid %></td><td><%: r.newcompasscategory %></td><td><%: r.friendlyurl %></td><td><%: r.redirecttype %></td><td><%: r.redirectsource %></td><td><%= r.createdate %></td></tr><% } %></table>
</body></html>
