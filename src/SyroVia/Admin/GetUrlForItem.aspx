<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.GetUrlForItem" %>
