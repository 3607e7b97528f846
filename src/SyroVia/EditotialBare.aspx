<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.EditotialBare" %>
<asp:Literal ID="BylineandPostedDate" runat="server" />
<div id="hero_photo" runat="server"></div>
<div id="VideoPlayerDiv" runat="server"></div>
<h1><%= articleItem?.display_name_headline %></h1>
<%= articleItem?.story %>
