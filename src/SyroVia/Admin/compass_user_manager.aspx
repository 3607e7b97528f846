<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.CompassUserManager" %>
<html><head><title>Compass User Manager</title></head><body>
<form id="form1" runat="server">
<asp:Literal ID="Message" runat="server" />
<asp:Literal ID="Permissions" runat="server" />
<asp:CheckBoxList ID="permissionsCheckBoxList" runat="server" Visible="false" />
User ID <asp:TextBox ID="UserID" runat="server" />
Password <asp:TextBox ID="Password" runat="server" />
First name <asp:TextBox ID="FirstName" runat="server" />
Last name <asp:TextBox ID="LastName" runat="server" />
<asp:CheckBoxList ID="InfoTypesCheckBoxList" runat="server" />
<asp:Button ID="submit" runat="server" Text="Create user" OnClick="Submit_Click" />
</form>
</body></html>
