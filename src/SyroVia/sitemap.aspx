<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.sitemap" %>
