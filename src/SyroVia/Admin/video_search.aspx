<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.video_search" %>
<html><head><title>Video Search</title></head><body>
<% foreach (System.Data.DataRow row in GetArticleContentTypesByWebsite(Elsavel.ObjectExtensions.ToInt(Request.QueryString["website-id"])).Rows) { %><div><%: row["id"] %> <%: row["linkline"] %></div><% } %>
</body></html>
