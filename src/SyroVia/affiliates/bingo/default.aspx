<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.affiliates.bingo._default" %>
<html><head><title>Bingo</title></head><body><form id="form1" runat="server"></form></body></html>
