<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.PhotoPack.WebForm1" %>
<html><head><title>Upload</title></head><body>
<form id="form1" runat="server" enctype="multipart/form-data">
<input type="file" name="file" multiple="multiple" />
<input type="submit" value="Upload" />
<asp:Label ID="Message" runat="server" />
</form>
</body></html>
