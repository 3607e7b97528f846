<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia._Generator.ImportWordpressXMLPhoto" %>
<form id="form1" runat="server"><asp:DropDownList ID="WebsiteIDDropdownList" runat="server" /><asp:DropDownList ID="ImportFile" runat="server" /></form>
