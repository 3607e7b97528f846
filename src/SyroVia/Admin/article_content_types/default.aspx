<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.article_content_types" %>
<html><head><title>Article Content Types</title></head><body>
<form id="form1" runat="server">
<asp:Repeater ID="WebsiteListRepeater" runat="server"><ItemTemplate><a href="?website-id=<%# Eval("id") %>"><%# Eval("linkline") %></a> </ItemTemplate></asp:Repeater>
<h1>Article Content Types<asp:Literal ID="WebsiteName" runat="server" /></h1>
<table><asp:Repeater ID="ACTRepeater" runat="server"><ItemTemplate><tr><td><%# Eval("id") %></td><td><%# Eval("linkline") %></td></tr></ItemTemplate></asp:Repeater></table>
</form>
</body></html>
