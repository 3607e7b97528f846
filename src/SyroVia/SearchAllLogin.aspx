<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.SearchAllLogin" %>
<form id="form1" runat="server">
<div id="messagediv" runat="server">
  <%= message %>
</div>
<asp:TextBox ID="osgusername" runat="server" />
<asp:TextBox ID="osgpassword" runat="server" />
<asp:Button ID="SubmitBtn" runat="server" OnClick="LoginSubmit_Click" />
</form>
