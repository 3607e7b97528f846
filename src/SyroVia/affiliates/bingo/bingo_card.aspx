<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.affiliates.bingo.bingo_card" %>
<form id="form1" runat="server"></form>
