<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia._Generator.RelateArticlesToStates" %>
<form id="form1" runat="server"></form>
