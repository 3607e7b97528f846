<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia._Generator.ImportWordpressGalleryXML" %>
<form id="form1" runat="server"><asp:DropDownList ID="WebsiteID" runat="server" /><asp:DropDownList ID="ImportFile" runat="server" /></form>
