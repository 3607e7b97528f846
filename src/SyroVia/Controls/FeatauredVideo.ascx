<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.FeatauredVideo" %>
<%= FeaturedVideo != null ? FeaturedVideo.display_name_headline : "" %>
