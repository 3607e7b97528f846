<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.PhotoPack.GetImageInfo" %>
<html><head><title>Image Info</title></head><body>
<form id="form1" runat="server">
<asp:TextBox ID="ImageUrl" runat="server" />
<asp:Button ID="Submit" runat="server" Text="Submit" />
<asp:Literal ID="FileInfo" runat="server" />
<table><% foreach (var i in imageListing) { %><tr><td><%= i.photo_id %></td><td><%: i.image_type %></td><td><%: i.file_server_path %></td><td><%= i.exists %></td><td><%= i.width %>x<%= i.height %></td><td><%= i.file_length %></td></tr><% } %></table>
</form>
</body></html>
