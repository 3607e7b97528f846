<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.super_admin" %>
<html><head><title>Super Admin</title></head><body></body></html>
