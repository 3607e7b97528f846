<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ContentRedirect" MasterPageFile="~/Site.Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
