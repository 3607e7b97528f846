<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.http" %>
<form id="form1" runat="server"></form>
