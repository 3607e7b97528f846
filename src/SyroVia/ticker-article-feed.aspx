<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Ticker_Article_Feed" %>
