<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.SearchAll" %>
<form id="form1" runat="server">
<asp:Button ID="SubmitBtn" runat="server" />
<%= websiteName %>
</form>
