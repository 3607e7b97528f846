<%@ Page Language="C#" Inherits="Elsavel.AkamaiFormTest" %>
<html><head id="Head1" runat="server"></head><body></body></html>
