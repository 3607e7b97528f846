<%@ WebHandler Language="C#" Class="SyroVia.Admin.PhotoPackReorder" %>
