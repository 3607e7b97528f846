<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.video_search" %>
<html><head><title>Video Search</title></head><body></body></html>
