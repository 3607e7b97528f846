<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.LogoutPremium" MasterPageFile="~/Site.Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
