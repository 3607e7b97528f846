<%@ Application Language="C#" Inherits="SyroVia.Global" %>
