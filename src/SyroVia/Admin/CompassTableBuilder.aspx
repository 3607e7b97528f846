<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.CompassTableBuilder" %>
<html><head><title>Compass Table Builder</title></head><body><form id="form1" runat="server"></form></body></html>
