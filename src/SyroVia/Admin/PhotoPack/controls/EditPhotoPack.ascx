<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.PhotoPack.controls.EditPhotoPack" %>
