<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.PhotoPack.controls.MainNav" %>
<button id="createPack" runat="server">Create Photo Pack</button>
