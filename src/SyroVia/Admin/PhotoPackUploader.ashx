<%@ WebHandler Language="C#" Class="SyroVia.Admin.PhotoPackUploader" %>
