<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.sitemap_video_page" %>
