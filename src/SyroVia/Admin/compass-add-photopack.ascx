<%@ Control Language="C#" AutoEventWireup="true" Inherits="Elsavel.AddPhotoPack" %>
