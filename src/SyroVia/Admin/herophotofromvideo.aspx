<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.HeroPhotoFromVideo" %>
<html><head><title>Hero Photo From Video</title></head><body>
<form id="form1" runat="server">
<p>Article: <asp:Literal ID="article" runat="server" /></p>
<p>Video: <asp:Literal ID="video" runat="server" /></p>
<p>Hero photo: <asp:Literal ID="herophoto" runat="server" /></p>
<p><asp:Literal ID="message" runat="server" /></p>
</form>
</body></html>
