<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.Compass_Info_Entry_Builder" %>
<html><head><title>Compass Info Entry Builder</title></head><body><form id="form1" runat="server"></form></body></html>
