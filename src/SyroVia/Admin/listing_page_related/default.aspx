<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.listing_page_related" %>
<html><head><title>Listing Pages</title></head><body>
<form id="form1" runat="server">
<asp:Repeater ID="WebsiteListRepeater" runat="server"><ItemTemplate><a href="?website-id=<%# Eval("id") %>"><%# Eval("linkline") %></a> </ItemTemplate></asp:Repeater>
<h1>Listing Pages<asp:Literal ID="WebsiteName" runat="server" /></h1>
<table><asp:Repeater ID="ACTRepeater" runat="server"><ItemTemplate><tr><td><%# Eval("ListingPageId") %></td><td><%# Eval("linkline") %></td><td><%# Eval("friendlyurl") %></td><td><%# Eval("listingtype") %></td><td><%# Eval("listingorder") %></td><td><%# Eval("listinglayout") %></td></tr></ItemTemplate></asp:Repeater></table>
</form>
</body></html>
