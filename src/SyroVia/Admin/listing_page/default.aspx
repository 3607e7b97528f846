<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.listing_page" %>
<html><head><title>Listing Pages</title></head><body>
<form id="form1" runat="server">
<asp:Repeater ID="WebsiteListRepeater" runat="server"><ItemTemplate><a href="?website-id=<%# Eval("id") %>"><%# Eval("linkline") %></a> </ItemTemplate></asp:Repeater>
<h1>Listing Pages<asp:Literal ID="WebsiteName" runat="server" /></h1>
<table><asp:Repeater ID="LPRepeater" runat="server" OnItemDataBound="LPRepeater_ItemDataBound" OnItemCommand="LPRepeater_ItemCommand"><ItemTemplate><tr>
<td><asp:HiddenField ID="WebsiteId" runat="server" /><asp:HiddenField ID="ListingPageID" runat="server" Value='<%# Eval("ListingPageId") %>' /><asp:Label ID="Linkline" runat="server" Text='<%# Eval("linkline") %>' /></td>
<td><asp:TextBox ID="friendlyurl" runat="server" Text='<%# Eval("friendlyurl") %>' /></td>
<td><asp:TextBox ID="listingtype" runat="server" Text='<%# Eval("listingtype") %>' /></td>
<td><asp:TextBox ID="listingorder" runat="server" Text='<%# Eval("listingorder") %>' /></td>
<td><asp:TextBox ID="listinglayout" runat="server" Text='<%# Eval("listinglayout") %>' /></td>
<td><asp:Literal ID="RelatedContentTypes" runat="server" /></td><td><asp:Literal ID="RelatedSubContentTypes" runat="server" /></td><td><asp:Literal ID="RelatedMainMenu" runat="server" /></td>
<td><asp:Button ID="update" runat="server" Text="Update" CommandName="update" /></td>
</tr></ItemTemplate></asp:Repeater></table>
</form>
</body></html>
