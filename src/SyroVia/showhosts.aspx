<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.showhosts" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
