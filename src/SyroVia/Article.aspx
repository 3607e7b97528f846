<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Article" %>
