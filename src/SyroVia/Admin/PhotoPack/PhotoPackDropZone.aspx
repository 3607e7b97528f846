<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.PhotoPack.PhotoPackDropZone" %>
<%@ Register TagPrefix="pp" TagName="Header" Src="~/Admin/PhotoPack/controls/Header.ascx" %>
<%@ Register TagPrefix="pp" TagName="MainNav" Src="~/Admin/PhotoPack/controls/MainNav.ascx" %>
<%@ Register TagPrefix="pp" TagName="Footer" Src="~/Admin/PhotoPack/controls/Footer.ascx" %>
<%@ Register TagPrefix="pp" TagName="NewPhotoPack" Src="~/Admin/PhotoPack/controls/NewPhotoPack.ascx" %>
<html><head><title>Photo Pack Drop Zone</title></head><body>
<pp:Header ID="Header" runat="server" />
<form id="frmMain" runat="server" enctype="multipart/form-data">
<pp:MainNav ID="MainNav" runat="server" />
<pp:NewPhotoPack ID="NewPhotoPack" runat="server" />
<input type="file" name="file" multiple="multiple" />
<asp:Button ID="start_upload" runat="server" Text="Start upload" />
<asp:Label ID="Message" runat="server" />
</form>
<pp:Footer ID="Footer" runat="server" />
</body></html>
