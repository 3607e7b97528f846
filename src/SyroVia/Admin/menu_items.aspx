<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.menu_items" %>
<html><head><title>Menu Items</title></head><body>
<form id="form1" runat="server">
<asp:Repeater ID="WebsiteListRepeater" runat="server"><ItemTemplate><a href="?website-id=<%# Eval("id") %>"><%# Eval("linkline") %></a> </ItemTemplate></asp:Repeater>
<asp:Repeater ID="MenuListRepeater" runat="server"><ItemTemplate><a href="?website-id=<%# Eval("WebsiteId") %>&amp;menu-id=<%# Eval("MenuId") %>"><%# Eval("MenuCMSName") %></a> </ItemTemplate></asp:Repeater>
<table><asp:Repeater ID="SettingRepeater" runat="server" OnItemCommand="SettingRepeater_ItemCommand"><ItemTemplate><tr>
<td><asp:HiddenField ID="WebsiteId" runat="server" Value='<%# Eval("WebsiteId") %>' /><asp:HiddenField ID="MenuId" runat="server" Value='<%# Eval("MenuId") %>' /><asp:HiddenField ID="relatedcontent_id" runat="server" Value='<%# Eval("relatedcontent_id") %>' /><asp:Label ID="CompassMenuItemId" runat="server" Text='<%# Eval("CompassMenuItemId") %>' /></td>
<td><asp:TextBox ID="url" runat="server" Text='<%# Eval("url") %>' /></td>
<td><asp:TextBox ID="alttext" runat="server" Text='<%# Eval("alttext") %>' /></td>
<td><asp:TextBox ID="title" runat="server" Text='<%# Eval("title") %>' /></td>
<td><asp:TextBox ID="cssclass" runat="server" Text='<%# Eval("cssclass") %>' /></td>
<td><asp:TextBox ID="targetwindow" runat="server" Text='<%# Eval("targetwindow") %>' /></td>
<td><asp:HiddenField ID="orig_sequence" runat="server" Value='<%# Eval("sequence") %>' /><asp:TextBox ID="new_sequence" runat="server" Text='<%# Eval("sequence") %>' /></td>
<td><asp:Button ID="update" runat="server" Text="Update" CommandName="update" /></td>
</tr></ItemTemplate></asp:Repeater></table>
</form>
</body></html>
