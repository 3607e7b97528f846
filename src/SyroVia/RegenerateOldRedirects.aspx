<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.RegenerateOldRedirects" %>
<form id="form1" runat="server">
</form>
