<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.unlock" %>
<html><head><title>Unlock</title></head><body>
<form id="form1" runat="server">
<input type="text" id="storyID" runat="server" />
<asp:Button ID="Submit" runat="server" Text="Unlock" OnClick="Submit_Click" />
<asp:Literal ID="message" runat="server" />
</form>
</body></html>
