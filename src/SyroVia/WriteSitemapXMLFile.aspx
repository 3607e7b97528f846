<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.WriteSitemapXMLFile" %>
<asp:Literal ID="outputmessage" runat="server" />
