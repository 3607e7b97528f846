<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.PhotoPack._default" %>
<%@ Register TagPrefix="pp" TagName="Header" Src="~/Admin/PhotoPack/controls/Header.ascx" %>
<%@ Register TagPrefix="pp" TagName="MainNav" Src="~/Admin/PhotoPack/controls/MainNav.ascx" %>
<%@ Register TagPrefix="pp" TagName="Footer" Src="~/Admin/PhotoPack/controls/Footer.ascx" %>
<html><head><title>Photo Packs</title></head><body>
<pp:Header ID="Header" runat="server" />
<form id="frmMain" runat="server">
<pp:MainNav ID="MainNav" runat="server" />
<asp:TextBox ID="username" runat="server" />
<asp:TextBox ID="TextBox1" runat="server" />
<asp:Button ID="submit" runat="server" Text="Submit" OnClick="submit_Click" />
</form>
<pp:Footer ID="Footer" runat="server" />
</body></html>
