<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.TranscodingReport" %>
<html><head><title>Transcoding Report</title></head><body>
<form id="form1" runat="server">
<p>Uploads last 7 days: <%= view.UploadsLast7Days %>, last 30 days: <%= view.UploadsLast30Days %>, year to date: <%= view.UploadsYtd %></p>
<table><% foreach (var u in view.UploadsTrailing) { %><tr><td><%= u.Month.ToString("yyyy-MM") %></td><td><%= u.Count %></td></tr><% } %></table>
<table><% foreach (var t in view.Transcodes) { %><tr><td><%= t.Id %></td><td><%: t.LinkLine %></td><td><%: t.Status %></td><td><%: t.Filename %></td><td><%: t.FileSize %></td><td><%= t.IdentifiedTime %></td><td><%= t.TranscodedTime %></td><td><%= t.TranscodeDuration %></td><td><%= t.VideoLength %></td></tr><% } %></table>
</form>
</body></html>
