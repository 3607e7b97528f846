<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.GenerateSitemap" %>
<html><head><title>Generate Sitemap</title></head><body>
<form id="form1" runat="server">
<asp:DropDownList ID="websiteSelect" runat="server" />
<asp:Button ID="submit" runat="server" Text="Generate Sitemap" OnClick="submit_Click" />
<asp:Literal ID="outputmessage" runat="server" />
<asp:DropDownList ID="websiteURLSelect" runat="server" />
<asp:Button ID="PingGoogle" runat="server" Text="Ping Google" OnClick="PingGoogle_Click" />
<%= googleurl %>
</form>
</body></html>
