<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.showvideos" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
