<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia._Generator.WebForm1" %>
<form id="form1" runat="server"></form>
