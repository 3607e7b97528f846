<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.FlashConfigControl" %>
