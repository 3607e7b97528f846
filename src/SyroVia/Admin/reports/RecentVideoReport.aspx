<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.reports.RecentVideoReport" %>
<html><head><title>Recent Video Report</title></head><body>
<form id="form1" runat="server">
<asp:CheckBoxList ID="WebsiteBrandList" runat="server" />
<asp:TextBox ID="txtTake" runat="server" />
<asp:Button ID="btnSubmit" runat="server" Text="Search" OnClick="search_submit_Click" />
<asp:Button ID="Export" runat="server" Text="Export CSV" OnClick="Export_Click" />
<asp:Button ID="Reset" runat="server" Text="Reset" OnClick="Reset_Click" />
</form>
<% if (searchDone && RecentVideos != null) { %><table><% foreach (var v in RecentVideos) { %><tr><td><%= v.id %></td><td><%: v.cms_name %></td><td><%: v.cms_description %></td><td><%= v.startpublishdate %></td><td><%= v.endpublishdate %></td></tr><% } %></table><% } %>
</body></html>
