<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.relate_contenttypes" %>
<html><head><title>Relate Content Types</title></head><body><%= _Message %></body></html>
