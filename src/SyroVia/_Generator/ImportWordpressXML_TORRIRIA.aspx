<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia._Generator.ImportWordpressXML_TORRIRIA" %>
<form id="form1" runat="server"><asp:DropDownList ID="WebsiteID" runat="server" /><asp:DropDownList ID="ImportFile" runat="server" /></form>
