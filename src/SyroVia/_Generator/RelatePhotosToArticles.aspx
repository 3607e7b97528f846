<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia._Generator.RelatePhotosToArticles" %>
