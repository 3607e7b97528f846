<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.PhotoPack.WebForm2" %>
<html><head><title>Upload</title></head><body>
<form id="frmMain" runat="server" enctype="multipart/form-data">
<input type="file" name="file" multiple="multiple" />
<input type="submit" value="Upload" />
<input type="text" id="Message" runat="server" />
</form>
</body></html>
