<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.article_sub_content_display_name" %>
<html><head><title>Article Sub Content Display Names</title></head><body>
<form id="form1" runat="server">
<asp:Repeater ID="WebsiteListRepeater" runat="server"><ItemTemplate><a href="?website-id=<%# Eval("id") %>"><%# Eval("linkline") %></a> </ItemTemplate></asp:Repeater>
<h1>Article Sub Content Display Names<asp:Literal ID="WebsiteName" runat="server" /></h1>
<table><asp:Repeater ID="LPRepeater" runat="server" OnItemDataBound="LPRepeater_ItemDataBound" OnItemCommand="LPRepeater_ItemCommand"><ItemTemplate><tr>
<td><asp:HiddenField ID="WebsiteId" runat="server" /><asp:HiddenField ID="ASCTID" runat="server" Value='<%# Eval("ListingPageId") %>' /><asp:Label ID="Linkline" runat="server" Text='<%# Eval("linkline") %>' /></td>
<td><asp:TextBox ID="title" runat="server" Text='<%# Eval("title") %>' /></td>
<td><asp:TextBox ID="headline" runat="server" Text='<%# Eval("headline") %>' /></td>
<td><asp:Button ID="update" runat="server" Text="Update" CommandName="update" /></td>
</tr></ItemTemplate></asp:Repeater></table>
</form>
</body></html>
